using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using Services;

/// <summary>
/// Keeps what outlives a scene: the editor flag, the scene that Loading opens next, the screen
/// metrics of the 720 x 1280 reference layout, the intro's map state, the permissions and the ad
/// timer. Ads go through the ad service, recording support through the device's recorder.
/// </summary>
public class Manager : Singleton<Manager>
{
    public bool isEditor = false;
    public string loadingSceneName = "001_Intro";

    // The UI canvas keeps the reference height of 1280; its width follows the screen's aspect.
    // screenRate scales UI made for the 720-wide reference, standardRate turns reference units
    // into screen pixels.
    [NonSerialized] public float screenWidth, screenHeight, screenHalfHeight, screenRate, standardRate;
    [NonSerialized] public Vector3 leftBottom, rightBottom;

    [NonSerialized] public DateTime connectDate;
    [NonSerialized] public ObscuredFloat adsCrystalTimer = 0;
    [NonSerialized] public bool cameraPermission, audioPermission, storagePermission;

    public string playStoreAdressFree, playStoreAdressPaid, oneStroeAdressFree, oneStroeAdressPaid;

    bool _isReStart, _isRetry, _blackholeFriend;
    Map _currentMap = Map.Main;
    int _blackholeSection;

    void Awake()
    {
        screenHeight = 1280;
        screenHalfHeight = screenHeight * 0.5f;
        screenWidth = screenHeight * Screen.width / Screen.height;
        screenRate = screenWidth / 720;
        standardRate = Screen.height / screenHeight;
        leftBottom = new Vector3(-screenWidth * 0.5f, -screenHalfHeight, 0);
        rightBottom = new Vector3(screenWidth * 0.5f, -screenHalfHeight, 0);
    }

    /// <summary>
    /// In 000_Initialization the start goes on from here: the sign-in begins (a refusal or its
    /// time-out connects to the game server, which sets User.login) and the intro opens.
    /// </summary>
    void Start()
    {
        if (SceneManager.GetActiveScene().name != "000_Initialization")
            return;
        GooglePlayGameManager.Instance.InitializeGPGS();
        SceneManager.LoadScene("001_Intro");
    }

    public bool GetIsReStart() { return _isReStart; }
    public void SetIsReStart(bool isReStart) { _isReStart = isReStart; }
    public bool GetIsRetry() { return _isRetry; }
    public void SetIsRetry(bool isRetry) { _isRetry = isRetry; }
    public bool GetIsSupportRecording() { return VideoRecorder.isSupported; }
    public bool GetIsSupportFaceCam() { return VideoRecorder.faceCamSupported; }
    public Map GetCurrentMap() { return _currentMap; }
    public void SetCurrentMap(Map map) { _currentMap = map; }
    public int GetBlackholeSection() { return _blackholeSection; }
    public void SetBlackholeSection(int section) { _blackholeSection = section; }
    public bool GetBlackholeFriend() { return _blackholeFriend; }
    public void SetBlackholeFriend(bool friend) { _blackholeFriend = friend; }

    /// <summary>
    /// True when a UI element lies under the pointer, as the scene's EventSystem finds it.
    /// </summary>
    public bool IsPointerOverUIObject()
    {
        if (EventSystem.current == null)
            return false;
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Fades a text's alpha after the delay; the final alpha is set exactly when the fade ends.
    /// </summary>
    public void MyDOFade(TextMeshProUGUI text, float alpha, float duration, float delay = 0)
    {
        text.DOFade(alpha, duration).SetDelay(delay).OnComplete(() => text.alpha = alpha);
    }

    public void ShowInterstitialAds()
    {
        Ads.Show(false);
    }

    /// <summary>
    /// A rewarded ad; for the solution, the video plays only once the ad was watched.
    /// </summary>
    public void ShowRewardedVideoAds(bool solution = false)
    {
        if (Ads.Show(true) && solution)
            Singleton<Solution>.Instance.PlayVideo();
    }

    /// <summary>
    /// The crystal ad: false when no ad could be shown, and then nothing is rewarded.
    /// </summary>
    public bool ShowRewardedVideoAdsCrystal()
    {
        return Ads.Show(true);
    }
}
