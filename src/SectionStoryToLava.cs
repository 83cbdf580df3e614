/*
 * Plays a scripted story cutscene and then loads the loading scene. Start fills per-language title
 * and dialogue tables keyed by country-code name, fixes the camera, records text positions and
 * shows the title, then launches the Story coroutine. Story alternates GameManager moves and
 * character swaps with timed ShowText/HideText pairs, looking up the language from AppInfomation's
 * country code at every line. Korean, Japanese and Chinese use their own text; any other code uses
 * the USA entries. Story ends by fading out and starting LoadScene, which turns skipping off and
 * loads the next scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Members used here but not declared here (text, skipButton, ShowText, HideText, Open, FadeOut,
/// skip and others) come from SectionStory.
/// </summary>
public class SectionStoryToLava : SectionStory {

    /// <summary>
    /// Picked by the numeric value of the country code, so the entry order must follow that enum's
    /// order; any exception during the lookup falls back to index 2.
    /// </summary>
    string[] sectionNames = new string[] {
        "4장 : 불길속에서 친구와",
        "第四章 : 炎の道と仲間",
        "Chapter 4 : In the Flames with Friends",
        "第四章 : 在火焰中同朋友一起"
    };

    /// <summary>
    /// Keys are CountryCode enum names as strings, so lookups must use ToString() of the same enum
    /// values added in Start.
    /// </summary>
    System.Collections.Generic.Dictionary<string, string> storyTitles = new System.Collections.Generic.Dictionary<string, string>();

    string storyTitle_K = "몽당은 극지방으로 가는 차원문을\n찾기 위해 뜨거운 산에 도착했다.";
    string storyTitle_J = "カークは極地に繋がる次元ゲートを\n探すため熱い山に到着した。";
    /// <summary>
    /// Also used for every country code other than Korea, Japan and China.
    /// </summary>
    string storyTitle_U = "In order to find the dimension door to the polar region, Mongdang arrived at the Fire Mountains.";
    /// <summary>
    /// The title shown to Chinese players.
    /// </summary>
    string storyTitle_C = "萌当儿为了寻找通往极地的次元门,\n来到了炎热的山。";

    /// <summary>
    /// Story reads entries 0 through 11 by index, so each language array must keep the same order
    /// and hold at least 12 lines. In the switch blocks a missing index throws and ends the
    /// coroutine, because those calls have no try/catch.
    /// </summary>
    System.Collections.Generic.Dictionary<string, string[]> storyTexts = new System.Collections.Generic.Dictionary<string, string[]>();

    string[] storyTxt_K = new string[]
    {
        "또 길이 막혀있네?!",
        "흐음.. 너는 혹시 제정신 이니?",
        "제정신??",
        "우리 종족은 원래 검정색이며\n여유를 즐길 줄 아는 우아한 종족이었어.",
        "어느날 갑작스럽게 열린 문으로 인해\n이 곳까지 오게 됐지.",
        "더군다나 색깔도 촌스러워지고\n몇몇 친구들은 매우 포악해 지고 말았어.",
        "대체 무슨 일이 생긴거지?",
        "아무도 안물어봤지만..",
        "노란색 새는 갑작스럽게 그들이\n이 곳으로 오게 된 이유를 설명했다.",
        "몽당도 새가 민망할까봐 아무도 물어보진 않았지만\n그 동안 있던 일들을 설명했다.",
        "그랬군.. 그렇다면 나도 너를 도와\n우리 종족을 원래 살던 곳으로 돌려 놔야겠어.",
        "뜬금없이 동료가 생긴 순간이었다."
    };
    string[] storyTxt_J = new string[]
    {
        "また道が塞がっている!",
        "ホホウ、お前さんもおかしくなっ\nちまったのか?",
        "おかしくなった?",
        "私達の種族は元々黒い色でな、\nのんびり静かに暮らしていた。",
        "だが少し前にいきなりゲートが開いて\nここまで来てしまったんだ。",
        "それに色までこんなにダサくなって仲間の\nペンギンも反抗的になってしまった。",
        "一体何が起きているんだ?",
        "だれも聞いてないんだけど…",
        "黄色い鳥はどうやって\n彼らがここに来たのかいきなり説明を始めた。",
        "カークも鳥に気を使い、誰にも聞かれていないが\nこれまでの出来事を説明した。",
        "そうか…それなら私もお前さんに協力して\n私達の種族をつれて故郷に帰るとしよう。",
        "急に仲間が出来た瞬間だった。"
    };
    /// <summary>
    /// The English lines are the fallback in every try/catch in Story and in every default branch.
    /// </summary>
    string[] storyTxt_U = new string[]
    {
        "The road is blocked again?!",
        "Hm .. Are you out of your mind?",
        "Crazy??",
        "Our race was originally black.\n We were a prosperous and elegant race.",
        "Then one day, a dimensional door suddenly opened and brought us to this place.",
        "And to make matters worse,\nwe changed to this ugly color,\nand some of our friends became dangerous.",
        "What the heck is happening?",
        "No one ever asked, but ...",
        "All of a sudden, the yellow bird explained\nhow they suddenly ended up here.",
        "Afraid that the bird might be embarrassed,\nMongdang didn't ask. but the bird explained everything from the very beginning.",
        "I see.. If that's the case, I will help you.\nI will take my friends back to home,\nand we will live there peacefully.",
        "It was the moment where we added a few unexpected new friends."
    };
    string[] storyTxt_C = new string[]
    {
        "路又被堵上了?!",
        "恩…你没失去理智吧?",
        "理智??",
        "我们种族原来就是黑色,\n并且是很会享受闲暇的种族。",
        "有一天由于突然开启的门到了这里。",
        "在加上颜色也变得土气,\n几个朋友也变得非常凶恶。",
        "到底是发生什么事了呢?",
        "虽然什么都没有问…",
        "黄色的鸟突然开始说明他们到这里来的理由。",
        "萌当儿担心鸟会觉得尴尬,\n所以什么都没有问  说明了期间发生的事情",
        "原来如此…\n那么我也要帮你将我们的种族送回原来的地方了。",
        "突然多了个伴。"
    };

    //시작 함수
    void Start()
    {
        //글자들 저장
        storyTitles.Add(CountryCode.Korea.ToString(), storyTitle_K);
        storyTitles.Add(CountryCode.Japan.ToString(), storyTitle_J);
        storyTitles.Add(CountryCode.USA.ToString(), storyTitle_U);
        storyTitles.Add(CountryCode.China.ToString(), storyTitle_C);

        // As with the titles, Dictionary.Add throws on a duplicate key, so these tables can only
        // be filled once per instance.
        storyTexts.Add(CountryCode.Korea.ToString(), storyTxt_K);
        storyTexts.Add(CountryCode.Japan.ToString(), storyTxt_J);
        storyTexts.Add(CountryCode.USA.ToString(), storyTxt_U);
        storyTexts.Add(CountryCode.China.ToString(), storyTxt_C);

        //게임메니저 싱글톤으로 참조
        _gameManager = Singleton<GameManager>.Instance;
        //카메라를 고정해둔다
        _gameManager.SetCameraFix(true);
        // Stays true for the whole cutscene except the short windows around each CharacterSwap in
        // Story.
        _gameManager.tempCameraFix = true;
        //스토리 텍스트 오브젝트 트랜스폼 저장
        _textTransform = text.transform;
        //스토리 타이틀 오브젝트 트랜스폼 저장
        _titleTransform = titleText.transform;
        //스토리 섹션번호 오브젝트 트랜스폼 저장
        _sectionTransform = sectionText.transform;
        //스킵 버튼 사이즈 조절
        skipButton.localScale *= Singleton<Manager>.Instance.screenRate;

        //텍스트 트랜스폼을 vector2로 형변환하여 저장
        _textStartPosition = new Vector2(_textTransform.localPosition.x, _textTransform.localPosition.y);
        // Read before ShowText and SetLayout run later in Start, so these hold the scene's
        // authored positions.
        _titleStartPosition = new Vector2(_titleTransform.localPosition.x, _titleTransform.localPosition.y);
        _titleBackgroundStartPosition = new Vector2(_titleBackGroundTransform.localPosition.x, _titleBackGroundTransform.localPosition.y);

        //화면 비율 계산
        rateW = Singleton<Manager>.Instance.screenWidth / Screen.width;
        // Ratio of the manager's reference size to the actual screen size in pixels, kept
        // separately for width and height.
        rateH = Singleton<Manager>.Instance.screenHeight / Screen.height;

        //이 스테이지 스토리를 처음 보는 경우
        if (ObscuredPrefs.GetInt("StoryLava") == 0)
        {
            //클리어 기록 저장후 스킵버튼 비활성함
            ObscuredPrefs.SetInt("StoryLava", 1);
            // The skip button is hidden only on this first viewing; on later runs the stored 1
            // leaves it active.
            skipButton.gameObject.SetActive(false);
        }
        
        // Any failure in audio setup is swallowed so that the cutscene still starts.
        try { Singleton<SoundManager>.Instance.AudioSetting(); }
        catch { }
        
        // The catch covers an out-of-range code and a failed singleton lookup, and shows the
        // English name in both cases.
        try { sectionText.text = sectionNames[(int)Singleton<AppInfomation>.Instance.countryCode]; }
        catch { sectionText.text = sectionNames[2]; }

        // Korea, Japan and China look up their own title; every other code, USA included, takes
        // the default branch. All branches pass the same arguments.
        switch(Singleton<AppInfomation>.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()], null, 3, true, true, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()], null, 3, true, true, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()], null, 3, true, true, 2.5f);
                break;
            default:
                ShowText(storyTitles[CountryCode.USA.ToString()], null, 3, true, true, 2.5f);
                break;
        }
        //코루틴으로 스토리 출력
        StartCoroutine(Story());

        // StartCoroutine runs Story up to its first yield straight away, so Open has already
        // started by the time SetLayout runs.
        SetLayout();
    }

    void Update()
    {
        // Counts presses anywhere in the scene for the whole cutscene.
        if (Input.GetMouseButtonDown(0))
        {
            touchCount++;

            // There is no upper bound or latch, so Touch10 is called again on every press from the
            // tenth onward.
            if (touchCount >= 10)
            {
                AchievementManager.Instance.Touch10();
            }
        }
    }

    //코루틴으로 실행되는 스토리 함수
    IEnumerator Story()
    {
        //오픈으로 가림막을 연다
        yield return StartCoroutine(Open());
        
        //참조한 게임매니저의 플레이어 이동함수 실행
        _gameManager.ClickGround(stepObj[0]);
        //플레이어가 이동을 시작한 후 대기
        yield return new WaitForSeconds(4f);
        //현재 국가코드에 맞는 텍스트 출력
        try { ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], talkTarget[0], 1, true, false, 2.5f); }
        catch { ShowText(storyTexts[CountryCode.USA.ToString()][0], talkTarget[0], 1, true, false, 2.5f); }
        //텍스트를 출력한 후 대기
        yield return new WaitForSeconds(1.5f);

        //텍스트 감추기
        HideText();
        //감춘 후 대기 시간
        yield return new WaitForSeconds(0.5f);

        // The camera is released only while CharacterSwap runs and is fixed again after the wait.
        // The same release, swap, wait and re-fix pattern repeats below.
        _gameManager.tempCameraFix = false;
        //참조한 게임매니저의 캐릭터를 교체하는 함수 실행
        _gameManager.CharacterSwap();
        yield return new WaitForSeconds(0.5f);
        _gameManager.tempCameraFix = true;

        // If the country-code key is not in storyTexts, the KeyNotFoundException is caught and the
        // English line is shown instead.
        try { ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], talkTarget[1], 1, true, false, 2.5f); }
        catch { ShowText(storyTexts[CountryCode.USA.ToString()][1], talkTarget[1], 1, true, false, 2.5f); }
        
        //텍스트를 출력한 후 대기
        yield return new WaitForSeconds(1.5f);
        HideText();
        yield return new WaitForSeconds(0.5f);

        _gameManager.tempCameraFix = false;
        _gameManager.CharacterSwap();
        yield return new WaitForSeconds(0.5f);
        _gameManager.tempCameraFix = true;

        try { ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], talkTarget[0], 1, true, false, 2.5f); }
        catch { ShowText(storyTexts[CountryCode.USA.ToString()][2], talkTarget[0], 1, true, false, 2.5f); }

        //텍스트를 출력한 후 대기
        yield return new WaitForSeconds(1.5f);
        HideText();
        yield return new WaitForSeconds(1f);

        _gameManager.tempCameraFix = false;
        _gameManager.CharacterSwap();
        yield return new WaitForSeconds(1f);
        _gameManager.tempCameraFix = true;

        // stepObj entries 0 to 3 are used in order as movement targets, each followed by a wait
        // long enough for the move.
        _gameManager.ClickGround(stepObj[1]);
        yield return new WaitForSeconds(2f);

        _gameManager.tempCameraFix = false;
        _gameManager.CharacterSwap();
        yield return new WaitForSeconds(1f);
        _gameManager.tempCameraFix = true;

        _gameManager.ClickGround(stepObj[2]);
        yield return new WaitForSeconds(3f);

        // Turns talkTarget[0] to 180 degrees around the Y axis over 0.5 seconds, while the
        // coroutine continues without waiting for the tween.
        talkTarget[0].transform.DORotate(Vector3.up * 180f, .5f);

        _gameManager.tempCameraFix = false;
        _gameManager.CharacterSwap();
        yield return new WaitForSeconds(1f);
        _gameManager.tempCameraFix = true;
        _gameManager.ClickGround(stepObj[3]);
        yield return new WaitForSeconds(2f);

        //현재 국가코드에 맞는 텍스트를 타겟 1에 출력
        switch (Singleton<AppInfomation>.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][3], talkTarget[1], 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][3], talkTarget[1], 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][3], talkTarget[1], 2, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][3], talkTarget[1], 2, true, false, 3f);
                break;
        }

        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1f);

        switch(Singleton<AppInfomation>.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], talkTarget[1], 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], talkTarget[1], 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], talkTarget[1], 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][4], talkTarget[1], 2, true, false, 2.5f);
                break;
        }

        yield return new WaitForSeconds(2.5f);
        HideText();
        yield return new WaitForSeconds(1f);

        // Shown for 3 seconds before hiding, longer than the 1.5 seconds used for the short lines
        // above.
        try { ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][5], talkTarget[1], 2, true, false, 2.5f); }
        catch { ShowText(storyTexts[CountryCode.USA.ToString()][5], talkTarget[1], 2, true, false, 2.5f); }

        yield return new WaitForSeconds(3f);
        HideText();
        yield return new WaitForSeconds(1f);

        try { ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][6], talkTarget[1], 1, true, false, 2.5f); }
        catch { ShowText(storyTexts[CountryCode.USA.ToString()][6], talkTarget[1], 1, true, false, 2.5f); }

        yield return new WaitForSeconds(1.5f);
        HideText();
        yield return new WaitForSeconds(1f);

        //타겟 없이 전체를 대상으로 글자 출력
        try { ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][7], null, 1, true, false, 2.5f); }
        catch { ShowText(storyTexts[CountryCode.USA.ToString()][7], null, 1, true, false, 2.5f); }

        // This narration line, like the other null-target lines, is shown without a speaker.
        yield return new WaitForSeconds(1.5f);
        HideText();
        yield return new WaitForSeconds(1f);

        switch (Singleton<AppInfomation>.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][8], null, 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][8], null, 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][8], null, 1, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][8], null, 2, true, false, 2.5f);
                break;
        }
        
        yield return new WaitForSeconds(3f);
        HideText();
        yield return new WaitForSeconds(1f);

        switch (Singleton<AppInfomation>.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][9], null, 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][9], null, 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][9], null, 2, true, false, 2.5f);
                break;
            default:
                // Only the English default passes 3 instead of 2 for this line.
                ShowText(storyTexts[CountryCode.USA.ToString()][9], null, 3, true, false, 2.5f);
                break;
        }

        // The two longest explanation lines get 3.5 seconds before HideText.
        yield return new WaitForSeconds(3.5f);
        HideText();
        yield return new WaitForSeconds(1f);

        switch (Singleton<AppInfomation>.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][10], talkTarget[1], 2, true, false, 2.5f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][10], talkTarget[1], 2, true, false, 2.5f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][10], talkTarget[1], 2, true, false, 2.5f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][10], talkTarget[1], 3, true, false, 2.5f);
                break;
        }

        yield return new WaitForSeconds(3.5f);
        HideText();
        yield return new WaitForSeconds(1f);

        try { ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][11], null, 1, true, false, 2.5f); }
        catch { ShowText(storyTexts[CountryCode.USA.ToString()][11], null, 1, true, false, 2.5f); }

        yield return new WaitForSeconds(3f);
        HideText();
        // FadeOut is started and LoadScene begins right after it; the one-second wait inside
        // LoadScene gives the fade time to run before loading.
        FadeOut();
        // Started by method name, so renaming LoadScene would stop the call from finding it.
        StartCoroutine("LoadScene");
    }

    //코루틴으로 실행되는 로드 씬 함수
    IEnumerator LoadScene()
    {
        // Reported each time LoadScene runs.
        AchievementManager.Instance.EnterLava();
        loadingImage.gameObject.SetActive(true);
        // Skipping is switched off here so the button cannot be pressed during the load.
        skipButton.gameObject.SetActive(false);
        skip = true;
        yield return new WaitForSeconds(1f);
        // Loads the scene named by the Manager rather than a fixed scene.
        AsyncOperation async = SceneManager.LoadSceneAsync(Singleton<Manager>.Instance.loadingSceneName);
        // Yields once per frame until the async load reports done.
        while (!async.isDone)
            yield return true;
    }
}
