using UnityEngine;

/// <summary>
/// Android runtime permissions, kept in Manager's flags. Off Android, Unity's check answers that
/// a permission is held; on Android the device answers, and this build has none to ask.
/// </summary>
public class PermissionManager : Singleton<PermissionManager>
{
    public void CheckPermission(string permission)
    {
        bool granted = Application.platform != RuntimePlatform.Android;
        Manager manager = Singleton<Manager>.Instance;
        if (permission == "android.permission.CAMERA")
            manager.cameraPermission = granted;
        else if (permission == "android.permission.RECORD_AUDIO")
            manager.audioPermission = granted;
        else if (permission == "android.permission.WRITE_EXTERNAL_STORAGE")
            manager.storagePermission = granted;
    }

    /// <summary>
    /// The first request, after the explanation of why the permission is needed.
    /// </summary>
    public void OnCheckExplain(string permission)
    {
        Debug.Log("Permission needed: " + permission);
        CheckPermission(permission);
    }
}
