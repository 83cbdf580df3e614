using System;
using UnityEngine;
using Services;

/// <summary>
/// Video recording through the device's recorder. A recording started from the intro's record
/// button (introStart) runs across stages, so the stages then neither start nor stop their own.
/// StartTime and StopTime time a recording into its metadata.
/// </summary>
public class MyEveryPlay : Singleton<MyEveryPlay>
{
    public static event Action<bool> OnFaceCamRecordingPermission;

    bool _introStart;
    float _startTime;

    public bool GetIntroStart() { return _introStart; }

    public void StartRecording(bool introStart = false)
    {
        _introStart = introStart;
        VideoRecorder.StartRecording();
    }

    public void StopRecording()
    {
        _introStart = false;
        VideoRecorder.StopRecording();
    }

    public void StartTime() { _startTime = Time.time; }
    public void StopTime() { SetMetaData("time", Time.time - _startTime); }

    public void SetMetaData(string key, float value)
    {
        VideoRecorder.metadata[key] = value;
    }

    /// <summary>
    /// Turning the face cam on asks for the camera, and the answer is the camera permission.
    /// </summary>
    public void FaceCamToggle(bool on)
    {
        VideoRecorder.faceCam = on;
        if (on && OnFaceCamRecordingPermission != null)
            OnFaceCamRecordingPermission(Singleton<Manager>.Instance.cameraPermission);
    }

    public void AudioRecordingToggle(bool on) { VideoRecorder.audio = on; }
    public void OpenEveryplay() { VideoRecorder.Show(); }
    public void ShareVideo() { VideoRecorder.Share(); }
}
