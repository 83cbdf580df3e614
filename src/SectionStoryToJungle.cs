/*
 * Plays a scripted cutscene before the jungle stage, then loads the next scene. Start fills two
 * dictionaries, keyed by CountryCode names, with the title and the ten dialogue lines for each
 * language. It then caches transforms and start positions, records the first viewing in
 * ObscuredPrefs, shows the chapter and title text, and launches the Story coroutine. Story runs a
 * fixed timeline of path moves, rotations, attack coroutines and ShowText/HideText pairs. It picks
 * each line by the current country code and falls back to the USA entry. When the timeline ends it
 * fades out and starts LoadScene, which loads Manager's loading scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads and calls text, talkTarget, stepObj, skipButton, ShowText, HideText, Open, FadeOut and
/// skip, none of which are declared in this class.
/// </summary>
public class SectionStoryToJungle : SectionStory
{

    /// <summary>
    /// Start indexes this array by the integer value of the country code, so its order must follow
    /// the CountryCode enum order. An out-of-range index is caught there and falls back to entry 2.
    /// </summary>
    string[] sectionNames = {"3장 : 거대한 새",
                            "第三章 : 大きな鳥",
                            "Chapter 3 : An Enormous Bird",
                            "第三章 : 巨鸟"};

    /// <summary>
    /// Keys are CountryCode names produced by ToString(), so every lookup must build its key the
    /// same way.
    /// </summary>
    Dictionary<string, string> storyTitles = new Dictionary<string, string>();
    string storyTitle_K = "사막을 벗어나 정글에 도착한 몽당은\n이제 껏 본적 없는 거대한 새들을 만난다.";
    string storyTitle_J = "砂漠から出てジャングルに到着したカークは\n今まで見た事ない大きな鳥達に出会った。";
    string storyTitle_U = "After leaving the desert,\nMongdang arrived at the jungle to see a species of giant bird that he had never seen before.";
    /// <summary>
    /// The Chinese title, shown to Chinese players.
    /// </summary>
    string storyTitle_C = "离开沙漠来到丛林的萌当儿\n遇到了从未见过的巨大鸟群。";

    /// <summary>
    /// Story reads indexes 0 through 9 from whichever array matches the country, so each language
    /// must keep ten lines in the same order.
    /// </summary>
    Dictionary<string, string[]> storyTexts = new Dictionary<string, string[]>();
    string[] storyTxt_K = { "왜 자꾸 쫓아오는 거야!",
                          "짜증난다!! 여기는 왜 이렇게\n더운거야 짜증나게!!",
                          "!!!",
                          "!!!!!",
                          "!!!!!",
                          "????",
                          "이 새들은 마을의 차원문이 열릴 때\n다른 차원으로 부터 온 새들인 것 같다.",
                          "이 행성의 환경이 마음에 들지 않아\n매우 난폭해 져 있는 것 같다.",
                          "둘이 싸우느라 날 더이상 쫓아오지 않는 군!",
                          "도망가자!"};
    string[] storyTxt_J = { "なんで俺の後をついてくるんだ。",
                          "あー!ムカムカッチャ!\nなしてココはこんなに熱いッチャ!",
                          "!!!",
                          "!!!!!",
                          "!!!!!",
                          "????",
                          "この鳥達は村の次元ゲートが空いた時\n他の次元からやってきた鳥みたいだ。",
                          "この惑星の環境が気に入らなくて\nイライラしているみたいだ。",
                          "二人がケンカしていてこっちに\n気づいてないぞ。",
                          "今のうちに逃げよう!"};
    string[] storyTxt_U = { "Why are you keep chasing me!",
                          "Sheesh! Why is this place way too hot!!!",
                          "!!!",
                          "!!!!!",
                          "!!!!!",
                          "????",
                          "I think these birds came from another dimension\nwhen the dimensional door was created\nat the village.",
                          "I don't like the feel of this planet. \nIt is definitely too violent.",
                          "They're so busy fighting each other that they stopped chasing me!",
                          "Run!"};
    string[] storyTxt_C = { "为什么总是跟着来!",
                          "真讨厌! 这里为什么这么热,讨厌死了!",
                          "!!!",
                          "!!!!!",
                          "!!!!!",
                          "????",
                          "这些鸟应该是村庄的次元门开启时从其他次元来的。",
                          "似乎不是很喜欢这个星球的环境,\n变得很暴力。",
                          "两个忙着吵架,不再来追我了!",
                          "赶紧跑!"};

    void Start()
    {
        // Dictionary.Add throws on a duplicate key, so these fills depend on Start running only
        // once per instance.
        storyTitles.Add(CountryCode.Korea.ToString(), storyTitle_K);
        storyTitles.Add(CountryCode.Japan.ToString(), storyTitle_J);
        storyTitles.Add(CountryCode.USA.ToString(), storyTitle_U);
        storyTitles.Add(CountryCode.China.ToString(), storyTitle_C);

        storyTexts.Add(CountryCode.Korea.ToString(), storyTxt_K);
        storyTexts.Add(CountryCode.Japan.ToString(), storyTxt_J);
        storyTexts.Add(CountryCode.USA.ToString(), storyTxt_U);
        storyTexts.Add(CountryCode.China.ToString(), storyTxt_C);

        // The camera is fixed both through SetCameraFix and through the tempCameraFix flag before
        // any character moves.
        _gameManager = GameManager.Instance;
        _gameManager.SetCameraFix(true);
        _gameManager.tempCameraFix = true;
        _textTransform = text.transform;
        _titleTransform = titleText.transform;
        _sectionTransform = sectionText.transform;
        // Scales the skip button by the shared screen rate so it keeps its relative size on
        // different resolutions.
        skipButton.localScale = skipButton.localScale * Manager.Instance.screenRate;

        // Only x and y are kept; z is dropped when the local positions are stored as Vector2.
        _textStartPosition = new Vector2(_textTransform.localPosition.x, _textTransform.localPosition.y);
        _titleStartPosition = new Vector2(_titleTransform.localPosition.x, _titleTransform.localPosition.y);
        _titleBackgroundStartPosition = new Vector2(_titleBackGroundTransform.localPosition.x, _titleBackGroundTransform.localPosition.y);

        rateW = Manager.Instance.screenWidth / UnityEngine.Screen.width;
        rateH = Manager.Instance.screenHeight / UnityEngine.Screen.height;

        // A stored 0 marks this story as not yet seen. The value is set to 1 and the skip button
        // hidden, so only that viewing runs without a skip option; later runs read 1 and leave the
        // button as it was.
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("StoryJungle") == 0)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("StoryJungle", 1);
            skipButton.gameObject.SetActive(false);
        }

        //Setting
        try
        {
            // Any exception from audio setup is swallowed so the cutscene still starts.
            SoundManager.Instance.AudioSetting();
        }
        catch { }

        try
        {
            // If the cast country code is outside the array, the catch shows entry 2 instead.
            sectionText.text = sectionNames[(int)AppInfomation.Instance.countryCode];
        }
        catch
        {
            sectionText.text = sectionNames[2];
        }

        // Korea, Japan and China each show their own title. Any other code takes the default
        // branch and uses the USA title, because only these four keys were added above.
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTitles[AppInfomation.Instance.countryCode.ToString()], null, 3, true, true, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTitles[AppInfomation.Instance.countryCode.ToString()], null, 3, true, true, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTitles[AppInfomation.Instance.countryCode.ToString()], null, 3, true, true, 2.5f);
                break;
            default:
                ShowText(storyTitles[CountryCode.USA.ToString()], null, 3, true, true, 2.5f);
                break;
        }

        // StartCoroutine runs Story at once up to its first yield, so the GetComponent calls and
        // the start of Open happen before SetLayout runs.
        StartCoroutine(Story());
        SetLayout();
    }

    void Update()
    {
        // Counts every left click or tap during the cutscene.
        if (Input.GetMouseButtonDown(0))
        {
            touchCount++;
            // The check is >= rather than ==, so Touch10 is called on the tenth click and again on
            // every click after it.
            if (touchCount >= 10)
            {
                AchievementManager.Instance.Touch10();
            }
        }
    }

    IEnumerator Story()
    {
        // talkTarget needs at least four entries, with StoryPenguin components on indexes 1 to 3.
        // Index 0 is only rotated and used as a speech target. stepObj must hold at least twelve
        // entries, indexes 0 to 11.
        StoryPenguin penguin1 = talkTarget[1].GetComponent<StoryPenguin>();
        StoryPenguin penguin2 = talkTarget[2].GetComponent<StoryPenguin>();
        StoryPenguin penguin3 = talkTarget[3].GetComponent<StoryPenguin>();

        // Waits until Open has fully finished before the first click marker and move.
        yield return StartCoroutine(Open());

        
        //클릭체크
        _gameManager.ClickGround(stepObj[0]);

        // Story never checks whether a move has finished; each step is spaced only by the
        // WaitForSeconds after it, so changing a path needs its wait changed to match.
        penguin1.PathMove(stepObj[1].transform);
        yield return new WaitForSeconds(4f);

        talkTarget[0].transform.DORotate(new Vector3(0f, 315f, 0f), 0.5f);
        talkTarget[1].transform.DORotate(new Vector3(0f, 135f, 0f), 0.5f);
        yield return new WaitForSeconds(0.5f);

        // If the country code's name is not a key, the lookup throws and the catch shows the USA
        // line instead. Every try/catch pair below follows this pattern.
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], talkTarget[0], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][0], talkTarget[0], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(1.5f);

        //텍스트 내리기
        HideText();
        yield return new WaitForSeconds(1f);

        // Korea and Japan pass 2 as the third argument for this line, while China and the default
        // branch pass 1. The default branch also uses the USA text for any other code.
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][1], talkTarget[1], 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][1], talkTarget[1], 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][1], talkTarget[1], 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][1], talkTarget[1], 1, true, false, 2.5f);
                break;
        }

        yield return new WaitForSeconds(2f);

        //텍스트 내리기
        HideText();
        yield return new WaitForSeconds(1f);
        // Penguin 2 walks in while the first two lines are already hidden.
        penguin2.PathMove(stepObj[2].transform);
        yield return new WaitForSeconds(3f);

        //둘이 바라보게하기
        talkTarget[0].transform.DORotate(new Vector3(0f, 225f, 0f), 0.5f);
        talkTarget[1].transform.DORotate(new Vector3(0f, 180f, 0f), 0.5f);

        yield return new WaitForSeconds(.5f);

        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][2], talkTarget[0], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][2], talkTarget[0], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(0.8f);


        //텍스트 내리기
        HideText();
        yield return new WaitForSeconds(1f);

        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][3], talkTarget[1], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][3], talkTarget[1], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(0.8f);

        //텍스트 내리기
        HideText();
        yield return new WaitForSeconds(1f);

        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][4], talkTarget[2], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][4], talkTarget[2], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(0.8f);

        //텍스트 내리기
        HideText();
        yield return new WaitForSeconds(1f);

        talkTarget[0].transform.DORotate(new Vector3(0f, 270f, 0f), 0.5f);

        //S -> T
        penguin2.PathMove(stepObj[3].transform);
        yield return new WaitForSeconds(0.6f);
        // The coroutine is started by name so the later StopCoroutine("Attack") calls can stop it,
        // because stopping by string only affects coroutines started by string.
        penguin2.StartCoroutine("Attack");

        talkTarget[1].transform.DORotate(new Vector3(0f, 180f, 0f), 0.5f);
        yield return new WaitForSeconds(0.5f);
        // Penguin 1 starts attacking 0.5 s after penguin 2, after turning to face it.
        penguin1.StartCoroutine("Attack");

        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][5], talkTarget[0], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][5], talkTarget[0], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(1.8f);

        //텍스트 내리기
        HideText();
        yield return new WaitForSeconds(1f);
        // Only China passes 1 for this narration line; Korea, Japan and the USA default pass 2. A
        // null target is passed, as for the next line.
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][6], null, 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][6], null, 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][6], null, 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][6], null, 2, true, false, 2.5f);
                break;
        }

        yield return new WaitForSeconds(3f);

        //텍스트 내리기
        HideText();
        yield return new WaitForSeconds(1f);

        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][7], null, 2, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][7], null, 2, true, false, 2.5f);
        }
        yield return new WaitForSeconds(3f);

        //텍스트 내리기
        HideText();
        yield return new WaitForSeconds(1f);

        // Korea and China pass 1 here, while Japan and the default branch pass 2.
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][8], talkTarget[0], 1, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][8], talkTarget[0], 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][8], talkTarget[0], 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][8], talkTarget[0], 2, true, false, 2.5f);
                break;
        }
        yield return new WaitForSeconds(2f);

        //텍스트 내리기
        HideText();
        yield return new WaitForSeconds(1f);


        // Penguin 3 arrives and shows its notice mark for 0.5 s before EmptyNoticeMark clears it.
        penguin3.PathMove(stepObj[4].transform);
        yield return new WaitForSeconds(1.5f);
        penguin3.RotationNoticeMark();
        penguin3.ShowNoticeMark(true, false);

        yield return new WaitForSeconds(0.5f);
        penguin3.EmptyNoticeMark();


        // ★에서 F로 수정
        penguin3.PathMove(stepObj[5].transform);
        yield return new WaitForSeconds(1f);

        // ★에서 G로 수정
        penguin3.PathMove(stepObj[6].transform);
        yield return new WaitForSeconds(1f);

        talkTarget[3].transform.DORotate(new Vector3(0f, 90f, 0f), 0.5f);
        //G위치에서 쪼으기 시작한다.
        yield return new WaitForSeconds(0.5f);
        // Penguin 3 pecks at point G for 0.9 s. After that, both it and penguin 1 are stopped with
        // StopAttack and with StopCoroutine on the named coroutine.
        penguin3.StartCoroutine("Attack");

        //기존에 쪼던 펭귄은 멈춘다
        yield return new WaitForSeconds(0.9f);
        penguin3.StopAttack();
        penguin1.StopAttack();
        penguin3.StopCoroutine("Attack");
        penguin1.StopCoroutine("Attack");

        // ★에서 E로 이동
        penguin3.PathMove(stepObj[7].transform);
        yield return new WaitForSeconds(1f);

        talkTarget[3].transform.DORotate(new Vector3(0f, 90f, 0f), 0.5f);
        yield return new WaitForSeconds(0.5f);
        penguin3.StartCoroutine("Attack");

        yield return new WaitForSeconds(0.9f);
        penguin3.StopAttack();
        penguin2.StopAttack();
        penguin3.StopCoroutine("Attack");
        penguin2.StopCoroutine("Attack");

        //펭귄들이 마을을 바라보게한후 느낌표를 띄움
        talkTarget[1].transform.DORotate(new Vector3(0f, 135f, 0f), 0.3f);
        talkTarget[2].transform.DORotate(new Vector3(0f, 90f, 0f), 0.3f);
        talkTarget[3].transform.DORotate(new Vector3(0f, 90f, 0f), 0.3f);

        yield return new WaitForSeconds(0.3f);

        penguin1.RotationNoticeMark();
        penguin2.RotationNoticeMark();
        penguin3.RotationNoticeMark();

        penguin1.ShowNoticeMark(true, true);
        penguin2.ShowNoticeMark(true, true);
        penguin3.ShowNoticeMark(true, true);
        talkTarget[0].transform.DORotate(new Vector3(0f, 90f, 0f), 0.5f);

        yield return new WaitForSeconds(0.3f);

        //펭귄의 대사를 출력합니다
        try
        {
            ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][9], talkTarget[0], 1, true, false, 2.5f);
        }
        catch
        {
            ShowText(storyTexts[CountryCode.USA.ToString()][9], talkTarget[0], 1, true, false, 2.5f);
        }
        yield return new WaitForSeconds(0.3f);

        // The second click marker appears at stepObj[8] just as the final line is shown, and the
        // notice marks are cleared.
        _gameManager.ClickGround(stepObj[8]);
        penguin1.EmptyNoticeMark();
        penguin2.EmptyNoticeMark();
        penguin3.EmptyNoticeMark();

        yield return new WaitForSeconds(0.3f);

        // H, I, J로 이동합니다.
        penguin1.PathMove(stepObj[9].transform);
        penguin2.PathMove(stepObj[10].transform);
        yield return new WaitForSeconds(0.1f);
        penguin3.PathMove(stepObj[11].transform);

        yield return new WaitForSeconds(1.5f);

        HideText();

        // FadeOut is called without waiting, so LoadScene's own one-second delay is what gives the
        // fade time before the load begins.
        FadeOut();

        StartCoroutine("LoadScene");
    }

    /// <summary>
    /// Records the jungle achievement, shows the loading image and hides the skip button before any
    /// loading starts.
    /// </summary>
    IEnumerator LoadScene()
    {
        AchievementManager.Instance.EnterJungle();
        loadingImage.gameObject.SetActive(true);
        skipButton.gameObject.SetActive(false);

        // Sets the inherited skip flag to true once the story has reached its end.
        skip = true;
        yield return new WaitForSeconds(1f);
        AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(Manager.Instance.loadingSceneName);

        // Yields one frame at a time until the asynchronous load of the loading scene reports
        // done.
        while (!async.isDone)
        {
            yield return true;
        }
    }
}
