/*
 * Runs the pause menu of the map editor scene. Awake caches the manager singletons and the menu's
 * child images and texts by name, then tints the two sound buttons from the sound manager's flags.
 * Each Escape press closes only the topmost open editor element, and toggles the pause menu only
 * when none is open. PauseCoroutine fades the menu in element by element on a staggered schedule
 * and fades it out in reverse. The buttons toggle sound and save the choice to PlayerPrefs, or
 * fade out and load the Loading scene with the intro scene as its target.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapEditorPause : MonoBehaviour
{
    Manager _manager;
    StageManager _stageManager;
    SoundManager _soundManager;
    Image pausePanel;
    Image pauseBG;
    Image resumeImage;
    Image retryImage;
    Image exitImage;
    Image bgmImage;
    Image fxImage;
    TextMeshProUGUI pauseTitleText;
    TextMeshProUGUI resumeText;
    TextMeshProUGUI retryText;
    TextMeshProUGUI exitText;
    TextMeshProUGUI bgmText;
    TextMeshProUGUI fxText;
    public GameObject pauseUI;
    /// <summary>
    /// Becomes true only in the last fade-in callback and false in the last fade-out callback. If
    /// Escape is pressed while the menu is still fading, neither branch of PauseCoroutine matches,
    /// so the press does nothing.
    /// </summary>
    bool pause = false;

    /// <summary>
    /// Both colours have zero alpha, so the tint set in Awake keeps a button invisible until the
    /// fade-in raises its alpha.
    /// </summary>
    Color whiteAlpha = new Color(1, 1, 1, 0);
    Color grayAlpha = new Color(0.5f, 0.5f, 0.5f, 0);

    private void Awake()
    {
        _manager = Singleton<Manager>.Instance;
        _stageManager = Singleton<StageManager>.Instance;
        _soundManager = Singleton<SoundManager>.Instance;
            // Each child is found by its exact name; if a name does not match, FindChild returns
            // null and the GetComponent call throws here.
            pausePanel = pauseUI.transform.FindChild("Panel").GetComponent<Image>();
            pauseBG = pauseUI.transform.FindChild("BackGround").GetComponent<Image>();
            resumeImage = pauseUI.transform.FindChild("ResumeBtn").GetComponent<Image>();
            exitImage = pauseUI.transform.FindChild("ExitBtn").GetComponent<Image>();
            bgmImage = pauseUI.transform.FindChild("BGMBtn").GetComponent<Image>();
            fxImage = pauseUI.transform.FindChild("FXBtn").GetComponent<Image>();
            pauseTitleText = pauseUI.transform.FindChild("Stage").GetComponent<TextMeshProUGUI>();
            resumeText = resumeImage.transform.FindChild("Text").GetComponent<TextMeshProUGUI>();
            exitText = exitImage.transform.FindChild("Text").GetComponent<TextMeshProUGUI>();
            bgmText = bgmImage.transform.FindChild("Text").GetComponent<TextMeshProUGUI>();
            fxText = fxImage.transform.FindChild("Text").GetComponent<TextMeshProUGUI>();
            // Called last because it needs bgmImage and fxImage to be assigned first.
            SoundImageSetting();
    }
    


    private void SoundImageSetting()
    {
        // Any exception is swallowed, which leaves both buttons with their scene colours.
        try
        {
            if (!_soundManager.soundBGM) { bgmImage.color = grayAlpha; }
            else { bgmImage.color = whiteAlpha; }
            if (!_soundManager.soundFX) { fxImage.color = grayAlpha; }
            else { fxImage.color = whiteAlpha; }
        }
        catch { }
    }

    void Update()
    {
        // Escape is ignored entirely while the Cloud's internet object is active.
        if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<Cloud>.Instance.internet.activeSelf)
        {
            // Checked in this order: the popup, the tutorial book, erase mode, an object being
            // placed, a selected trigger, and only then the pause menu. One press closes only the
            // first match.
            if (Singleton<MapEditor>.Instance.editorPopUp.activeSelf)
            {
                Singleton<MapEditor>.Instance.editorPopUp.SetActive(false);
            }
            else if (Singleton<MapEditor>.Instance.tutorialBook.activeSelf)
            {
                Singleton<MapEditor>.Instance.tutorialBook.SetActive(false);
                // Closing the tutorial book turns the editor bars, cost UI, buttons and inventory
                // back on.
                Singleton<MapEditor>.Instance.upperBar.gameObject.SetActive(true);
                Singleton<MapEditor>.Instance.costUI.gameObject.SetActive(true);
                Singleton<MapEditor>.Instance.editorBtns.gameObject.SetActive(true);
                Singleton<MapEditor>.Instance.inventory.gameObject.SetActive(true);
                Singleton<MapEditor>.Instance.mapBtns.SetActive(true);
            }
            else if (Singleton<MapEditor>.Instance.eraseModeUI.gameObject.activeSelf)
            {
                Singleton<MapEditor>.Instance.EraseMode();
            }
            else if (Singleton<MapEditor>.Instance.GetSelectObj() != null)
            {
                // SendMessage finds the method by its string name, so the name must match a method
                // on MapEditor exactly, including its spelling.
                Singleton<MapEditor>.Instance.SendMessage("cancleBuild");
            }
            else if (Singleton<MapEditor>.Instance.GetSelectTrigger() != null)
            {
                Singleton<MapEditor>.Instance.SendMessage("cancleSelect");
            }
            else
                GamePause();
        }
    }

    #region [ 로비 ]
    public void GoToLobby()
    {
        _soundManager.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
        // Started by its string name, so renaming Lobby breaks this call.
        StartCoroutine("Lobby");
    }
    IEnumerator Lobby()
    {
        // If FadeOut throws, the scene change still happens after the same 0.5 second wait.
        try { Singleton<Cloud>.Instance.FadeOut(0.5f); }
        catch { }
        yield return new WaitForSeconds(0.5f);
        // The section and stage selections are cleared before the editor is left.
        _stageManager.SetSelectSection(Section.None);
        _stageManager.SetSelectStage(0);
        _stageManager.SetSelectLocalStage(0);
        _manager.loadingSceneName = "001_Intro";
        SceneManager.LoadScene("Loading");
    }
    #endregion
    public void GamePause()
    {
        _soundManager.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
        StartCoroutine("PauseCoroutine");
    }
    /// <summary>
    /// When opening, each element fades for 0.2s after a delay that grows by 0.1s per element: the
    /// panel from 0 to 0.2s, the background from 0.1 to 0.3s, and so on up to the FX button from
    /// 0.6 to 0.8s. pause therefore turns true at about 0.8s.
    /// </summary>
    IEnumerator PauseCoroutine()
    {
        // Each MyDOFade call takes the same duration and delay as the image tween beside it, so
        // every text fades together with its button.
        if (!pauseUI.activeSelf && !pause)
        {
            try { _soundManager.PlayOneShotFX(Singleton<GameSoundManager>.Instance.popUp); }
            catch { }
            pauseUI.SetActive(true);
            // The callback sets the final alpha exactly, so the end colour does not depend on how
            // the tween ends.
            pausePanel.DOFade(0.7f, 0.2f).OnComplete(() => {
                pausePanel.color = new Color(pausePanel.color.r, pausePanel.color.g, pausePanel.color.b, 0.7f);
            });
            pauseBG.DOFade(1f, 0.2f).SetDelay(0.1f).OnComplete(() => {
                pauseBG.color = new Color(pauseBG.color.r, pauseBG.color.g, pauseBG.color.b, 1);
            });
            _manager.MyDOFade(pauseTitleText, 1, 0.2f, 0.2f);
            resumeImage.DOFade(1, 0.2f).SetDelay(0.3f).OnComplete(() => {
                resumeImage.color = new Color(resumeImage.color.r, resumeImage.color.g, resumeImage.color.b, 1);
            });
            _manager.MyDOFade(resumeText, 1, 0.2f, 0.3f);
            exitImage.DOFade(1, 0.2f).SetDelay(0.4f).OnComplete(() => {
                exitImage.color = new Color(exitImage.color.r, exitImage.color.g, exitImage.color.b, 1);
            });
            _manager.MyDOFade(exitText, 1, 0.2f, 0.4f);
            bgmImage.DOFade(1, 0.2f).SetDelay(0.5f).OnComplete(() => {
                bgmImage.color = new Color(bgmImage.color.r, bgmImage.color.g, bgmImage.color.b, 1);
            });
            _manager.MyDOFade(bgmText, 1, 0.2f, 0.5f);
            fxImage.DOFade(1, 0.2f).SetDelay(0.6f).OnComplete(() => {
                fxImage.color = new Color(fxImage.color.r, fxImage.color.g, fxImage.color.b, 1);
                // Set here because this tween has the longest delay and so finishes last.
                pause = true;
            });
            _manager.MyDOFade(fxText, 1, 0.2f, 0.6f);
        }
        else if (pauseUI.activeSelf && pause)
        {
            try { _soundManager.PlayOneShotFX(Singleton<GameSoundManager>.Instance.popUp); }
            catch { }
            // When closing, the delays run in reverse: the FX button fades first with no delay and
            // the panel last with a 0.6s delay.
            pausePanel.DOFade(0, 0.2f).SetDelay(0.6f).OnComplete(() => {
                pausePanel.color = new Color(pausePanel.color.r, pausePanel.color.g, pausePanel.color.b, 0);
            });
            pauseBG.DOFade(0, 0.2f).SetDelay(0.5f).OnComplete(() => {
                pauseBG.color = new Color(pauseBG.color.r, pauseBG.color.g, pauseBG.color.b, 0);
            });
            _manager.MyDOFade(pauseTitleText, 0, 0.2f, 0.4f);
            resumeImage.DOFade(0, 0.2f).SetDelay(0.3f).OnComplete(() => {
                resumeImage.color = new Color(resumeImage.color.r, resumeImage.color.g, resumeImage.color.b, 0);
            });
            _manager.MyDOFade(resumeText, 0, 0.2f, 0.3f);
            exitImage.DOFade(0, 0.2f).SetDelay(0.2f).OnComplete(() => {
                exitImage.color = new Color(exitImage.color.r, exitImage.color.g, exitImage.color.b, 0);
            });
            _manager.MyDOFade(exitText, 0, 0.2f, 0.2f);
            bgmImage.DOFade(0, 0.2f).SetDelay(0.1f).OnComplete(() => {
                bgmImage.color = new Color(bgmImage.color.r, bgmImage.color.g, bgmImage.color.b, 0);
            });
            _manager.MyDOFade(bgmText, 0, 0.2f, 0.1f);
            fxImage.DOFade(0, 0.2f).OnComplete(() => {
                fxImage.color = new Color(fxImage.color.r, fxImage.color.g, fxImage.color.b, 0);
                pause = false;
            });
            _manager.MyDOFade(fxText, 0, 0.2f, 0.0f);
            // Waits 0.7s, then deactivates the root, so the next Escape press takes the opening
            // branch again.
            yield return new WaitForSeconds(0.7f);
            pauseUI.SetActive(false);
        }
    }
    /// <summary>
    /// Plays the click first, then flips the BGM flag. The new colours are opaque, because the menu
    /// is already visible when the button is pressed. The choice is saved under "SoundBGM" as 1 or
    /// 0, and only muting notifies AchievementManager.
    /// </summary>
    public void BGMSound()
    {
        _soundManager.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
        if (!_soundManager.soundBGM)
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

            AchievementManager.Instance.SoundMute();

        }
    }
    /// <summary>
    /// The click plays only after FX is switched on, so it is heard when enabling and not played at
    /// all when muting.
    /// </summary>
    public void FXSound()
    {
        if (!_soundManager.soundFX)
        {
            _soundManager.soundFX = true;
            _soundManager.AudioSetting();
            fxImage.color = Color.white;
            PlayerPrefs.SetInt("SoundFX", 1);
            _soundManager.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
        }
        else
        {
            _soundManager.soundFX = false;
            _soundManager.AudioSetting();
            fxImage.color = Color.gray;
            PlayerPrefs.SetInt("SoundFX", 0);

            AchievementManager.Instance.SoundMute();
        }
    }
}
