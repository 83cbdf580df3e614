/*
 * Drives a settings panel for sound, language and screen recording, with two sub-windows for
 * language and recording. Awake caches the child images and texts, tints the sound and language
 * buttons from saved state, then hides the panel. OpenSetting shows it, and SettingOn fades the
 * parts in one after another. The settingAcitve flag only becomes true when the last fade
 * finishes, and every button handler except OpenSetting ignores input until then. Sound choices go
 * to SoundManager and PlayerPrefs, the country goes to AppInfomation and ObscuredPrefs, and
 * recording choices go to RecordManager and MyEveryPlay, which keep face cam and mic mutually
 * exclusive.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Setting : MonoBehaviour
{
    /// <summary>
    /// Singleton instances cached in Awake, so Awake must run before any handler uses them.
    /// </summary>
    Manager _manager;
    SoundManager _soundManager;
    RecordManager _recordManager;
    MyEveryPlay _myEveryPlay;

    /// <summary>
    /// Images and texts found by child name in Awake; renaming a child in the hierarchy breaks
    /// these lookups.
    /// </summary>
    Image pausePanel;
    Image pauseBG;
    Image bgmImage;
    Image fxImage;
    Image languageImage;
    Image pauseReturnImage;
    Image recordImage;

    TextMeshProUGUI pauseTitleText;
    TextMeshProUGUI bgmText;
    TextMeshProUGUI fxText;
    TextMeshProUGUI languageText;
    TextMeshProUGUI recordText;

    /// <summary>
    /// Inspector-assigned button roots; InitPosition moves them and switches them on or off
    /// depending on platform support.
    /// </summary>
    public Transform _bgmBtn;
    public Transform _fxBtn;
    public Transform _languageBtn;
    public Transform _recordBtn;
    /// <summary>
    /// Overwritten in Awake with the "RecordActiveBtn" child of recordingWindow, so any Inspector
    /// value here is replaced.
    /// </summary>
    public Transform _recordActiveBtn;
    public Transform _faceCamTransform;
    public Transform _micTransform;

    /// <summary>
    /// Sub-windows that take the place of this panel while they are open; LanguageWindow and
    /// RecordingWindow swap which one is active.
    /// </summary>
    public GameObject languageWindow;
    public GameObject recordingWindow;

    Image languagePanel;
    Image languageBG;
    Image koreaImage;
    Image usaImage;
    Image japanImage;
    Image chinaImage;
    Image languageReturnImage;

    /// <summary>
    /// Tint shows state: white means on, gray means off, and the 0.3-alpha variants mean the option
    /// is disabled because recording is off.
    /// </summary>
    Image recActiveImage;
    Image faceCamImage;
    Image micImage;

    TextMeshProUGUI languageTitleText;


    /// <summary>
    /// Set true only by the OnComplete of the last SettingOn tween and false at the start of
    /// SettingOff; it gates every setting handler.
    /// </summary>
    bool settingAcitve = false;
    
    /// <summary>
    /// Zero-alpha tints for the sound buttons, so SettingOn's DOFade raises only the alpha and
    /// keeps the on/off tint.
    /// </summary>
    Color whiteAlpha = new Color(1, 1, 1, 0);
    Color grayAlpha = new Color(0.5f, 0.5f, 0.5f, 0);
    /// <summary>
    /// Alpha 0.3 dims the face cam and mic buttons while recording is off but still shows their
    /// saved on/off state.
    /// </summary>
    Color whiteHalfAlpha = new Color(1, 1, 1, 0.3f);
    Color grayHalfAlpha = new Color(0.5f, 0.5f, 0.5f, 0.3f);

    /// <summary>
    /// Their transforms are copied into _faceCamTransform and _micTransform in Awake and replace
    /// any Inspector value.
    /// </summary>
    public Button _faceCamButton;
    public Button _micButton;

    /// <summary>
    /// One-time setup that caches references, tints the language and sound buttons, and leaves the
    /// panel hidden until OpenSetting shows it.
    /// </summary>
    private void Awake()
    {
        _manager = Singleton<Manager>.Instance;
        _soundManager = Singleton<SoundManager>.Instance;
        _recordManager = Singleton<RecordManager>.Instance;
        _myEveryPlay = Singleton<MyEveryPlay>.Instance;

        // Each name passed to FindChild must exist as a direct child; a missing one returns null
        // and the GetComponent call throws.
        pausePanel = transform.FindChild("Panel").GetComponent<Image>();
        pauseBG = transform.FindChild("BackGround").GetComponent<Image>();
        bgmImage = _bgmBtn.GetComponent<Image>();
        fxImage = _fxBtn.GetComponent<Image>();
        languageImage = _languageBtn.GetComponent<Image>();
        pauseReturnImage = transform.FindChild("Return").GetComponent<Image>();
        recordImage = _recordBtn.GetComponent<Image>();

        pauseTitleText = transform.FindChild("Stage").GetComponent<TextMeshProUGUI>();
        bgmText = bgmImage.transform.FindChild("Text").GetComponent<TextMeshProUGUI>();
        fxText = fxImage.transform.FindChild("Text").GetComponent<TextMeshProUGUI>();
        languageText = languageImage.transform.FindChild("Text").GetComponent<TextMeshProUGUI>();
        recordText = recordImage.transform.FindChild("Text").GetComponent<TextMeshProUGUI>();

        languagePanel = languageWindow.transform.FindChild("Panel").GetComponent<Image>();
        languageBG = languageWindow.transform.FindChild("BackGround").GetComponent<Image>();
        koreaImage = languageWindow.transform.FindChild("KoreaBtn").GetComponent<Image>();
        usaImage = languageWindow.transform.FindChild("UsaBtn").GetComponent<Image>();
        japanImage = languageWindow.transform.FindChild("JapanBtn").GetComponent<Image>();
        chinaImage = languageWindow.transform.FindChild("ChinaBtn").GetComponent<Image>();
        languageReturnImage = languageWindow.transform.FindChild("Return").GetComponent<Image>();

        languageTitleText = languageWindow.transform.FindChild("Stage").GetComponent<TextMeshProUGUI>();

        // Must run before RecordInit and InitPosition, which tint and move this button.
        _recordActiveBtn = recordingWindow.transform.FindChild("RecordActiveBtn");
        recActiveImage = _recordActiveBtn.GetComponent<Image>();
        faceCamImage = _faceCamButton.GetComponent<Image>();
        micImage = _micButton.GetComponent<Image>();

        _faceCamTransform = _faceCamButton.transform;
        _micTransform = _micButton.transform;

        // Sound buttons start at alpha 0, so the tint is right before SettingOn fades them in.
        soundInit();

        // Only the button for the current country is white. Any code other than Korea, Japan or
        // China highlights the USA button, matching the default branch of ChangeCountry.
        if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
        {
            koreaImage.color = Color.white;
            japanImage.color = Color.gray;
            usaImage.color = Color.gray;
            chinaImage.color = Color.gray;
        }
        else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
        {
            koreaImage.color = Color.gray;
            japanImage.color = Color.white;
            usaImage.color = Color.gray;
            chinaImage.color = Color.gray;
        }
        else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China)
        {
            koreaImage.color = Color.gray;
            japanImage.color = Color.gray;
            usaImage.color = Color.gray;
            chinaImage.color = Color.white;
        }
        else
        {
            koreaImage.color = Color.gray;
            japanImage.color = Color.gray;
            usaImage.color = Color.white;
            chinaImage.color = Color.gray;
        }

        // The panel stays hidden until OpenSetting activates it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs on each activation, including reactivation from LanguageWindow and RecordingWindow, so
    /// layout and recording tints are refreshed every time.
    /// </summary>
    void OnEnable()
    {
        EventInit();
        InitPosition();
        RecordInit();
    }

    /// <summary>
    /// Pairs with EventInit so each activation adds exactly one handler and nothing stays
    /// subscribed while hidden.
    /// </summary>
    private void OnDisable()
    {
        MyEveryPlay.OnFaceCamRecordingPermission -= FaceCamRecording;
    }

    /// <summary>
    /// Lays out the main row and the recording window row from platform support, re-evaluated on
    /// each enable.
    /// </summary>
    private void InitPosition()
    {
        // With recording supported, three buttons sit at x = -160, 0 and 160; without it, the two
        // sound buttons spread to -90 and 90.
        if (_manager.GetIsSupportRecording() == true)
        {
            _bgmBtn.localPosition = new Vector3(-160, 10, 0);
            _fxBtn.localPosition = new Vector3(0, 10, 0);

            if (_recordBtn.gameObject.activeSelf == false)
            {
                _recordBtn.gameObject.SetActive(true);
            }

            
            
            _recordBtn.localPosition = new Vector3(160, 10, 0);
        }
        else
        {
            _recordBtn.gameObject.SetActive(false);

            _bgmBtn.localPosition = new Vector3(-90, 10, 0);
            _fxBtn.localPosition = new Vector3(90, 10, 0);
        }

        // With face cam support, the recording row shows three buttons at x = -130, 0 and 130;
        // without it, only the record toggle remains, centred at x = 0.
        if (_manager.GetIsSupportFaceCam() == true)
        {
            if (_faceCamButton.gameObject.activeSelf == false)
            {
                _faceCamButton.gameObject.SetActive(true);
            }

            if (_micButton.gameObject.activeSelf == false)
            {
                _micButton.gameObject.SetActive(true);
            }

            _recordActiveBtn.localPosition = new Vector3(-130, -15, 0);
            _faceCamTransform.localPosition = new Vector3(0, -15, 0);
            _micTransform.localPosition = new Vector3(130, -15, 0);
        }
        else
        {
            _faceCamButton.gameObject.SetActive(false);
            _micButton.gameObject.SetActive(false);

            _recordActiveBtn.localPosition = new Vector3(0, -15, 0);
        }
    }

    /// <summary>
    /// Reflects SoundManager's BGM and FX flags as gray or white at zero alpha; SettingOn supplies
    /// the visible alpha.
    /// </summary>
    private void soundInit()
    {
        // Re-fetches the singleton in case the cached reference is null.
        if (_soundManager == null)
        {
            _soundManager = Singleton<SoundManager>.Instance;
        }

        if (_soundManager.soundBGM == false)
        {
            bgmImage.color = grayAlpha;
        }
        else
        {
            bgmImage.color = whiteAlpha;
        }

        if (_soundManager.soundFX == false)
        {
            fxImage.color = grayAlpha;
        }
        else
        {
            fxImage.color = whiteAlpha;
        }
    }

    #region Record

    /// <summary>
    /// Subscribes to the static face cam permission event; OnDisable removes the same handler.
    /// </summary>
    void EventInit()
    {

        MyEveryPlay.OnFaceCamRecordingPermission += FaceCamRecording;
    }

    /// <summary>
    /// Tints the recording window from RecordManager's stored values; it shows those values as they
    /// are and does not apply face cam and mic exclusivity.
    /// </summary>
    void RecordInit()
    {
        // Recording on enables the face cam and mic buttons and restores the face cam through
        // MyEveryPlay when it was saved as on.
        if (_recordManager.GetRec() == (int)RecordingOption.On)
        {
            recActiveImage.color = Color.white;
            _faceCamButton.enabled = true;

            if (_recordManager.GetFaceCam() == (int)RecordingOption.On)
            {
                faceCamImage.color = Color.white;
                _myEveryPlay.FaceCamToggle(true);
            }
            else
            {
                faceCamImage.color = Color.gray;
            }

            _micButton.enabled = true;

            if (_recordManager.GetMic() == (int)RecordingOption.On)
            {
                micImage.color = Color.white;
            }
            else
            {
                micImage.color = Color.gray;
            }
        }
        else
        {
            // Recording off keeps the saved state visible in the tint but at 0.3 alpha, and
            // disables both buttons so they cannot be toggled.
            recActiveImage.color = Color.gray;

            if (_recordManager.GetFaceCam() == (int)RecordingOption.On)
            {
                faceCamImage.color = whiteHalfAlpha;
            }
            else
            {
                faceCamImage.color = grayHalfAlpha;
            }

            if (_recordManager.GetMic() == (int)RecordingOption.On)
            {
                micImage.color = whiteHalfAlpha;
            }
            else
            {
                micImage.color = grayHalfAlpha;
            }

            _faceCamButton.enabled = false;
            _micButton.enabled = false;
        }
    }

    #endregion

    /// <summary>
    /// Entry point that shows the panel when it is hidden or starts hiding it when fully shown.
    /// </summary>
    public void OpenSetting()
    {
        if (_soundManager == null)
        {
            _soundManager = Singleton<SoundManager>.Instance;
        }
        #region Sound
        // The click plays on every call, before the open or close state is checked.
        _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
        #endregion

        // settingAcitve stays false during the 0.8 s fade-in, so a second call in that time takes
        // this branch again and restarts SettingOn.
        if (!settingAcitve)
        {
            gameObject.SetActive(true);
            SettingOn();
        }
        else if (settingAcitve)
        {
            SettingOff();
        }
    }

    #region OpenCondition

    /// <summary>
    /// Staggers fade-ins 0.1 s apart: the panel to 0.7 alpha at 0 s, then the background, the
    /// return button, the title, BGM, FX and record at 0.6 s. The last one ends at 0.8 s and only
    /// then sets settingAcitve.
    /// </summary>
    public void SettingOn()
    {
        // Each OnComplete writes the end alpha into the colour directly, keeping RGB, so the final
        // value is exact.
        pausePanel.DOFade(0.7f, 0.2f).OnComplete(() => pausePanel.color = new Color(pausePanel.color.r, pausePanel.color.g, pausePanel.color.b, 0.7f));
        pauseBG.DOFade(1f, 0.2f).SetDelay(0.1f).OnComplete(() => pauseBG.color = new Color(pauseBG.color.r, pauseBG.color.g, pauseBG.color.b, 1f));
        pauseReturnImage.DOFade(1f, 0.2f).SetDelay(0.2f).OnComplete(() => pauseReturnImage.color = new Color(pauseReturnImage.color.r, pauseReturnImage.color.g, pauseReturnImage.color.b, 1f));
        // Called with the same end value, duration and delay numbers as the neighbouring image
        // tween, so the text fades with its button.
        _manager.MyDOFade(pauseTitleText, 1f, 0.2f, 0.3f);
        bgmImage.DOFade(1f, 0.2f).SetDelay(0.4f).OnComplete(() => bgmImage.color = new Color(bgmImage.color.r, bgmImage.color.g, bgmImage.color.b, 1f));
        _manager.MyDOFade(bgmText, 1f, 0.2f, 0.4f);
        fxImage.DOFade(1f, 0.2f).SetDelay(0.5f).OnComplete(() => fxImage.color = new Color(fxImage.color.r, fxImage.color.g, fxImage.color.b, 1f));
        _manager.MyDOFade(fxText, 1f, 0.2f, 0.5f);
        // Setting the flag here, and not at the start, keeps the setting buttons inert until every
        // element is visible.
        recordImage.DOFade(1f, 0.2f).SetDelay(0.6f).OnComplete(() => { recordImage.color = new Color(recordImage.color.r, recordImage.color.g, recordImage.color.b, 1f); settingAcitve = true; } );
        _manager.MyDOFade(recordText, 1f, 0.2f, 0.6f);
    }

    /// <summary>
    /// Runs the fade-in sequence in reverse, so the record button goes first at 0 s and the panel
    /// last at 0.6 s.
    /// </summary>
    public void SettingOff()
    {
        // Cleared at once so no handler acts while the panel fades out.
        settingAcitve = false;

        // The panel tween ends last, at 0.8 s, and it deactivates the object, which fires
        // OnDisable and unsubscribes the permission event.
        pausePanel.DOFade(0f, 0.2f).SetDelay(0.6f).OnComplete(() => { pausePanel.color = new Color(pausePanel.color.r, pausePanel.color.g, pausePanel.color.b, 0f); gameObject.SetActive(false); });
        pauseBG.DOFade(0f, 0.2f).SetDelay(0.5f).OnComplete(() => pauseBG.color = new Color(pauseBG.color.r, pauseBG.color.g, pauseBG.color.b, 0f));
        pauseReturnImage.DOFade(0f, 0.2f).SetDelay(0.4f).OnComplete(() => pauseReturnImage.color = new Color(pauseReturnImage.color.r, pauseReturnImage.color.g, pauseReturnImage.color.b, 0f));
        _manager.MyDOFade(pauseTitleText, 0f, 0.2f, 0.3f);
        bgmImage.DOFade(0f, 0.2f).SetDelay(0.2f).OnComplete(() => bgmImage.color = new Color(bgmImage.color.r, bgmImage.color.g, bgmImage.color.b, 0f));
        _manager.MyDOFade(bgmText, 0f, 0.2f, 0.2f);
        fxImage.DOFade(0f, 0.2f).SetDelay(0.1f).OnComplete(() => fxImage.color = new Color(fxImage.color.r, fxImage.color.g, fxImage.color.b, 0f));
        _manager.MyDOFade(fxText, 0f, 0.2f, 0.1f);
        recordImage.DOFade(0f, 0.2f).OnComplete(() => recordImage.color = new Color(recordImage.color.r, recordImage.color.g, recordImage.color.b, 0f));
        _manager.MyDOFade(recordText, 0f, 0.2f, 0);
    }

    #endregion

    #region Setting Function
    /// <summary>
    /// Toggles background music, applies it through AudioSetting, saves "SoundBGM" as 1 or 0, and
    /// tints the button white or gray at full alpha.
    /// </summary>
    public void BGMSound()
    {
        #region Sound
        _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
        #endregion

        // The click plays even when the panel is not fully open, but the toggle only runs once
        // settingAcitve is true.
        if (settingAcitve)
        {
            if (_soundManager.soundBGM == false)
            {
                _soundManager.soundBGM = true;
                _soundManager.AudioSetting();
                bgmImage.color = Color.white;

                PlayerPrefs.SetInt("SoundBGM", 1);
            }
            else
            {
                _soundManager.soundBGM = false;
                _soundManager.AudioSetting();
                bgmImage.color = Color.gray;

                PlayerPrefs.SetInt("SoundBGM", 0);

                // Muting is reported to AchievementManager each time BGM is switched off.
                AchievementManager.Instance.SoundMute();
            }
        }
    }

    /// <summary>
    /// Toggles effects and saves "SoundFX" as 1 or 0. Unlike the other handlers, it plays the click
    /// only after effects are switched on, and plays none when muting them.
    /// </summary>
    public void FXSound()
    {
        if (settingAcitve)
        {
            if (_soundManager.soundFX == false)
            {
                _soundManager.soundFX = true;
                _soundManager.AudioSetting();
                fxImage.color = Color.white;

                PlayerPrefs.SetInt("SoundFX", 1);

                #region Sound
                _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
                #endregion
            }
            else
            {
                _soundManager.soundFX = false;
                _soundManager.AudioSetting();
                fxImage.color = Color.gray;

                PlayerPrefs.SetInt("SoundFX", 0);

                // The same achievement call is made when effects are muted.
                AchievementManager.Instance.SoundMute();
            }
        }
    }

    /// <summary>
    /// Swaps this panel for the language window or back. Deactivating this object runs OnDisable,
    /// and reactivating it runs OnEnable again, while settingAcitve keeps its value because it is a
    /// field.
    /// </summary>
    public void LanguageWindow()
    {
        if (settingAcitve)
        {
            #region Sound
            _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
            #endregion

            // The close path relies on this method being called while this object is inactive;
            // only the language window is visible then.
            if (languageWindow.activeSelf)
            {
                languageWindow.SetActive(false);
                gameObject.SetActive(true);
            }
            else
            {
                languageWindow.SetActive(true);
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies a country picked in the language window. code is compared against CountryCode
    /// values, and any value that matches none of Korea, Japan or China becomes USA.
    /// </summary>
    public void ChangeCountry(int code)
    {
        if (settingAcitve)
        {
            #region Sound
            _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
            #endregion

            // Each case sets the runtime country and saves it under "CountryCode" in
            // ObscuredPrefs. It then highlights the chosen button, grays the others, and rewrites
            // the IntroManager planet and black hole labels in the chosen language.
            switch (code)
            {
                case (int)CountryCode.Korea:
                    Singleton<AppInfomation>.Instance.countryCode = CountryCode.Korea;
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CountryCode", (int)CountryCode.Korea);
                    koreaImage.color = Color.white;
                    japanImage.color = Color.gray;
                    usaImage.color = Color.gray;
                    chinaImage.color = Color.gray;
                    // The planet label embeds the total stage clear rate as a percentage after a
                    // TextMeshPro sprite tag, and the title text gets the same string.
                    Singleton<IntroManager>.Instance.planetNameText.text = "<sprite=0>난쟁이 행성(" + Singleton<IntroManager>.Instance.GetStageClearRate(Section.Total)+ "%)";
                    Singleton<IntroManager>.Instance.planetTitleText.text = "<sprite=0>난쟁이 행성(" + Singleton<IntroManager>.Instance.GetStageClearRate(Section.Total)+ "%)";
                    Singleton<IntroManager>.Instance.blackholeNameText.text = "<sprite=0>블랙홀";
                    break;

                case (int)CountryCode.Japan:
                    Singleton<AppInfomation>.Instance.countryCode = CountryCode.Japan;
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CountryCode", (int)CountryCode.Japan);
                    koreaImage.color = Color.gray;
                    japanImage.color = Color.white;
                    usaImage.color = Color.gray;
                    chinaImage.color = Color.gray;
                    Singleton<IntroManager>.Instance.planetNameText.text = "<sprite=0>小人の惑星(" + Singleton<IntroManager>.Instance.GetStageClearRate(Section.Total)+ "%)";
                    Singleton<IntroManager>.Instance.planetTitleText.text = "<sprite=0>小人の惑星(" + Singleton<IntroManager>.Instance.GetStageClearRate(Section.Total)+ "%)";
                    Singleton<IntroManager>.Instance.blackholeNameText.text = "<sprite=0>ブラックホール";
                    break;

                case (int)CountryCode.China:
                    Singleton<AppInfomation>.Instance.countryCode = CountryCode.China;
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CountryCode", (int)CountryCode.China);
                    koreaImage.color = Color.gray;
                    japanImage.color = Color.gray;
                    usaImage.color = Color.gray;
                    chinaImage.color = Color.white;
                    Singleton<IntroManager>.Instance.planetNameText.text = "<sprite=0>Gnome Planet(" + Singleton<IntroManager>.Instance.GetStageClearRate(Section.Total)+ "%)";
                    Singleton<IntroManager>.Instance.planetTitleText.text = "<sprite=0>Gnome Planet(" + Singleton<IntroManager>.Instance.GetStageClearRate(Section.Total)+ "%)";
                    Singleton<IntroManager>.Instance.blackholeNameText.text = "<sprite=0>Blackhole";
                    break;

                default:
                    Singleton<AppInfomation>.Instance.countryCode = CountryCode.USA;
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CountryCode", (int)CountryCode.USA);
                    koreaImage.color = Color.gray;
                    japanImage.color = Color.gray;
                    usaImage.color = Color.white;
                    chinaImage.color = Color.gray;
                    Singleton<IntroManager>.Instance.planetNameText.text = "<sprite=0>Gnome Planet(" + Singleton<IntroManager>.Instance.GetStageClearRate(Section.Total)+ "%)";
                    Singleton<IntroManager>.Instance.planetTitleText.text = "<sprite=0>Gnome Planet(" + Singleton<IntroManager>.Instance.GetStageClearRate(Section.Total)+ "%)";
                    Singleton<IntroManager>.Instance.blackholeNameText.text = "<sprite=0>Blackhole";
                    break;
            }
        }
    }

    /// <summary>
    /// Swaps this panel for the recording window in the same way as LanguageWindow, so OnEnable
    /// re-runs InitPosition and RecordInit when it comes back.
    /// </summary>
    public void RecordingWindow()
    {
        if (settingAcitve)
        {

            #region Sound
            _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
            #endregion

            if (recordingWindow.activeSelf)
            {
                recordingWindow.SetActive(false);
                gameObject.SetActive(true);
            }
            else
            {
                recordingWindow.SetActive(true);
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Flips the master recording option, updates RecordManager's record button and the face cam
    /// and mic buttons to match, and saves the new Rec value at the end.
    /// </summary>
    public void RecordingActive()
    {
        if (settingAcitve)
        {
            #region Sound
            _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
            #endregion

            if (_recordManager.GetRec() == (int)RecordingOption.On)
            {
                // Turning off dims face cam and mic to 0.3 alpha with their saved tint and
                // disables them, as RecordInit does.
                _recordManager.ActiveRecButton(false);

                recActiveImage.color = Color.gray;
                _faceCamButton.enabled = false;
                _micButton.enabled = false;

                if (_recordManager.GetFaceCam() == (int)RecordingOption.On)
                {
                    faceCamImage.color = whiteHalfAlpha;
                }
                else
                {
                    faceCamImage.color = grayHalfAlpha;
                }

                if (_recordManager.GetMic() == (int)RecordingOption.On)
                {
                    micImage.color = whiteHalfAlpha;
                }
                    else
                {
                    micImage.color = grayHalfAlpha;
                }

                _recordManager.SetRec((int)RecordingOption.Off);
            }
            else
            {
                // Turning on resets both tints to gray and then re-enables whichever option was
                // saved as on.
                _recordManager.ActiveRecButton(true);

                recActiveImage.color = Color.white;

                faceCamImage.color = Color.gray;
                micImage.color = Color.gray;

                _faceCamButton.enabled = true;

                // Face cam takes precedence: if it is on, mic is forced off. Example: face cam On
                // and mic On gives face cam white and mic saved Off, so the mic check below is
                // then false.
                if (_recordManager.GetFaceCam() == (int)RecordingOption.On)
                {
                    _myEveryPlay.FaceCamToggle(true);
                    faceCamImage.color = Color.white;
                    micImage.color = Color.gray;
                    _recordManager.SetMic((int)RecordingOption.Off);
                }
                _micButton.enabled = true;

                // Only reached as true when face cam was off, since the branch above saves mic as
                // Off; this turns audio recording on.
                if (_recordManager.GetMic() == (int)RecordingOption.On)
                {
                    _myEveryPlay.AudioRecordingToggle(true);
                    micImage.color = Color.white;
                    faceCamImage.color = Color.gray;
                    _recordManager.SetFaceCam((int)RecordingOption.Off);
                }
                _recordManager.SetRec((int)RecordingOption.On);
            }
        }
    }

    void ReadyForRecording(bool enabled)
    {
    }

    void FaceCamRecording(bool enabled)
    {
    }

    /// <summary>
    /// Toggles face cam recording while the panel is open. Turning it off always succeeds; turning
    /// it on needs camera permission and switches the mic off.
    /// </summary>
    public void FaceCamToggle()
    {
        if (settingAcitve)
        {

            #region Sound
            _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
            #endregion

            // Switching off saves Off and stops the face cam through MyEveryPlay.
            if (_recordManager.GetFaceCam() == (int)RecordingOption.On)
            {
                faceCamImage.color = Color.gray;
                _recordManager.SetFaceCam((int)RecordingOption.Off);
                _myEveryPlay.FaceCamToggle(false);
            }
            else
            {
                // The camera permission is requested, and Manager.cameraPermission is read
                // straight after; while it is false, nothing changes and the button stays gray.
                Singleton<PermissionManager>.Instance.CheckPermission("android.permission.CAMERA");
                if (Singleton<Manager>.Instance.cameraPermission)
                {
                    faceCamImage.color = Color.white;
                    _recordManager.SetFaceCam((int)RecordingOption.On);

                    // Face cam and mic are exclusive, so an active mic is saved Off and stopped
                    // before the face cam starts.
                    if (_recordManager.GetMic() == (int)RecordingOption.On)
                    {
                        micImage.color = Color.gray;
                        _recordManager.SetMic((int)RecordingOption.Off);
                        _myEveryPlay.AudioRecordingToggle(false);
                    }

                    _myEveryPlay.FaceCamToggle(true);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of FaceCamToggle for the microphone: switching off is unconditional, and switching on
    /// needs RECORD_AUDIO permission and turns off the face cam.
    /// </summary>
    public void AudioToggle()
    {
        if (settingAcitve)
        {

            #region Sound
            _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
            #endregion

            if (_recordManager.GetMic() == (int)RecordingOption.On)
            {
                micImage.color = Color.gray;
                _recordManager.SetMic((int)RecordingOption.Off);
                _myEveryPlay.AudioRecordingToggle(false);
            }
            else
            {
                // Manager.audioPermission is read right after the request; if it is false, the mic
                // stays off.
                Singleton<PermissionManager>.Instance.CheckPermission("android.permission.RECORD_AUDIO");

                if (Singleton<Manager>.Instance.audioPermission)
                {
                    micImage.color = Color.white;
                    _recordManager.SetMic((int)RecordingOption.On);

                    // An active face cam is saved Off and stopped before audio recording starts,
                    // keeping only one recording source on.
                    if (_recordManager.GetFaceCam() == (int)RecordingOption.On)
                    {
                        faceCamImage.color = Color.gray;
                        _recordManager.SetFaceCam((int)RecordingOption.Off);
                        _myEveryPlay.FaceCamToggle(false);
                    }

                    _myEveryPlay.AudioRecordingToggle(true);
                }
            }
        }
    }

    #endregion
}
