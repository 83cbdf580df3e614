/*
 * Plays the scripted cutscene that opens the fifth chapter and then loads the next scene. Start
 * builds the per-language title and dialogue tables, records the layout positions used by the
 * inherited SectionStory helpers, shows the localized chapter title and launches Story. Story
 * awaits Open and walks two characters to waypoints. It turns the talkTarget objects with tweens,
 * reveals a third speaker and shows twelve dialogue entries in a fixed order, most followed by
 * HideText and a one-second pause. It ends with FadeOut and LoadScene, which records the
 * achievement and loads the loading scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SectionStoryToIce : SectionStory
{
	#region Text
	/// <summary>
	/// Indexed by the integer value of the country code, so the entries must follow CountryCode
	/// enum order; when the index is out of range, Start falls back to entry 2.
	/// </summary>
	private string[] sectionNames = { "5장 : 얼어붙은 섬", "第五章 : 凍ってしまった島", " Chapter 5 : Frozen Island", "第五章 : 冻结的岛" };
	/// <summary>
	/// Keyed by CountryCode names in Start; Dictionary.Add throws on a repeated key, so the fill
	/// must run only once per instance.
	/// </summary>
	private Dictionary<string, string> storyTitles = new Dictionary<string, string>();
	private string storyTitle_K = "몽당은 덕춘이의 도움으로\n얼어붙은 섬에 도착했다.";
    private string storyTitle_J = "カークはタクアンの助けを借り\n凍っている島に到着した。";
    private string storyTitle_U = "Mongdang arrived on the Frozen Island\nwith the help of Duckchun.";
    private string storyTitle_C = "萌当儿在小黄的帮助下\n到达了冻结的岛。";
    /// <summary>
    /// Story reads entries 0 through 11 by the same index from whichever array is chosen, so every
    /// language must keep twelve lines in the same order as the others.
    /// </summary>
    private Dictionary<string, string[]> storyTexts = new Dictionary<string, string[]>();
    private string[] storyTxt_K = {
		"이 곳의 온도는 나에게 딱 맞는걸? 아주 쾌적해",
		"으으으으.. 나는 추워 죽겠는데",
		"아무튼. 나는 수영을 할 수 있으니\n섬의 반대편에 먼저 가서 있을게",
		"기분이 좋아진 듯한 덕춘은 먼저 사라져 버렸다.",
		"이곳의 소용돌이는 색깔이 조금 특이한걸?",
		"검은 소용돌이를 통과하자 몽당은\n자신의 형태를 띈 검은색의 자신과 마주했다.",
		"몽당은 그에게 물었다.",
		"너는... 누구지?",
		"나는..",
		"검은 형체는 잠시 생각에 잠긴듯 했다.",
		"그리고 무엇인가 깨달은 듯 씨익 웃으며 대답했다.",
		"나는 너야."
	};
	private string[] storyTxt_J = {
		"ここの温度は私にはちょうどいいなぁ。\nとても快適だ。",
		"ウゥゥゥ…俺は寒くて\n死にそうだってのに。",
		"頑張るんだな。私は泳ぐのが得意だから\n島の反対側にいくとしよう。",
		"気分が良さそうなタクアンは\n先に行ってしまった。",
		"ここの渦巻きの色は少し変だなぁ。",
		"黒い渦巻きを通ったカークは\n自分と同じ姿の黒い影と出会った。",
		"カークは彼に聞いた。",
		"お前は…誰だ?",
		"俺は…",
		"黒い影は少し考え込んだようだった。",
		"そして何か悟ったようにニヤニヤ\n笑いながら答えた。",
		"俺はお前だ。"
	};
    private string[] storyTxt_U = {
        "I love the weather here. Perfect!",
        "Shiver… I'm freezing to death.",
        "Anyway. Since I can swim,\nI'll be at the other side of the island.",
        "The suddenly happy Duckchun\nwas quick to leave.",
        "The color of the warp in this place\nis a little unusual?",
        "Once Mongdang passed through the black warp, he faced a dark clone('Shadow')of himself.",
        "Mondang asked it a question.",
        "Who are you...?",
        "I'm..",
        "The 'Shadow' seemed to be immersed in thought.",
        "He grinned as if he came to\na realization.",
        "I am you."
    };
    private string[] storyTxt_C = {
        "这里的温度刚好适合我!非常惬当。",
        "额……我快冻死了。",
        "反正,我会游泳,\n我先到岛的对面去了。",
        "心情变好的小黄先离开了。",
        "这里的漩涡颜色好像有点特别吧?",
        "通过黑色漩涡后萌当儿 发现了跟自己形态一样的黑的的自己。",
        "萌当儿问他。",
        "你是…谁?",
        "我是…",
        "黑色的形体好像进入了思考。",
        "然后好像领悟到什么,咧嘴笑着回答道。",
        "我是你。"
    };
    #endregion

    // Use this for initialization
    void Start()
	{
		storyTitles.Add(CountryCode.Korea.ToString(), storyTitle_K);
		storyTitles.Add(CountryCode.Japan.ToString(), storyTitle_J);
		storyTitles.Add(CountryCode.USA.ToString(), storyTitle_U);
		storyTitles.Add(CountryCode.China.ToString(), storyTitle_C);
		storyTexts.Add(CountryCode.Korea.ToString(), storyTxt_K);
		storyTexts.Add(CountryCode.Japan.ToString(), storyTxt_J);
		storyTexts.Add(CountryCode.USA.ToString(), storyTxt_U);
		storyTexts.Add(CountryCode.China.ToString(), storyTxt_C);
		// The starting local positions of the text, title and title background are captured before
		// the first ShowText call below.
		_gameManager = GameManager.Instance;
        _gameManager.SetCameraFix(true);
        _gameManager.tempCameraFix = true;
        _textTransform = text.transform;
		_titleTransform = titleText.transform;
		_sectionTransform = sectionText.transform;
		skipButton.localScale *= Manager.Instance.screenRate;
		_textStartPosition = new Vector2(_textTransform.localPosition.x, _textTransform.localPosition.y);
		_titleStartPosition = new Vector2(_titleTransform.localPosition.x, _titleTransform.localPosition.y);
		_titleBackgroundStartPosition = new Vector2(_titleBackGroundTransform.localPosition.x, _titleBackGroundTransform.localPosition.y);
		rateW = Manager.Instance.screenWidth / Screen.width;
		rateH = Manager.Instance.screenHeight / Screen.height;
		#region If already did the story
		// A stored 0 means the cutscene is unseen: it is marked as seen and the skip button is
		// hidden, so skipping is offered only on later viewings.
		if (ObscuredPrefs.GetInt("StoryIce") == 0)
		{
			ObscuredPrefs.SetInt("StoryIce", 1);
			skipButton.gameObject.SetActive(false);
		}
		#endregion
		// Audio setup failures are swallowed so the cutscene still runs.
		try
		{
			SoundManager.Instance.AudioSetting();
		}
		catch { }
		// For example, a country code whose value is 4 is past the last index 3, so the catch
		// shows the English name at index 2.
		try
		{
			sectionText.text = sectionNames[(int)AppInfomation.Instance.countryCode];
		}
		catch
		{
			sectionText.text = sectionNames[2];
		}
		// All four branches pass the same numeric arguments; any code not listed, USA included,
		// reads the USA entry.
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
		StartCoroutine(Story());
        SetLayout();
	}

    void Update()
    {
        // Counts every left click or tap; once the count reaches 10, Touch10 is called again on
        // each further click, not only on the tenth.
        if (Input.GetMouseButtonDown(0))
        {
            ++touchCount;
            if (touchCount >= 10)
            {
                AchievementManager.Instance.Touch10();
            }
        }
    }

    /// <summary>
    /// DORotate and DOScale tweens are started without being awaited, so the WaitForSeconds calls
    /// between steps both pace the dialogue and give each half-second tween time to finish.
    /// </summary>
    IEnumerator Story()
	{
        yield return StartCoroutine(Open());
		_gameManager.tempCameraFix = false;
		// The GameManager player fields point at the duckchun objects only for the next
		// ClickGround call. They are restored to the mongdang objects before ClickGround on
		// stepObj[0], so every later step runs with the mongdang references.
		_gameManager.player = _gameManager.duckchun;
		_gameManager.playerClass = _gameManager.duckchunClass;
		_gameManager.playerTransform = _gameManager.duckchunTransform;
        _gameManager.ClickGround(stepObj[1]);
		_gameManager.player = _gameManager.mongdang;
		_gameManager.playerClass = _gameManager.mongdangClass;
		_gameManager.playerTransform = _gameManager.mongdangTransform;
		_gameManager.tempCameraFix = true;
        _gameManager.ClickGround(stepObj[0]);
        yield return new WaitForSeconds(2f);
		// Rotations are absolute y angles: talkTarget[0] turns to 180 degrees and talkTarget[1] to
		// 0 degrees, each over 0.5 seconds.
		talkTarget[0].transform.DORotate(Vector3.up * 180f, 0.5f);
		talkTarget[1].transform.DORotate(Vector3.up * 0f, 0.5f);
		// Across languages only ShowText's numeric arguments and display time change; this first
		// entry is attached to talkTarget[1].
		switch (AppInfomation.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], talkTarget[1], 1, true, false, 3f);
				break;
			case CountryCode.Japan:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], talkTarget[1], 2, true, false, 3f);
				break;
            case CountryCode.China:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], talkTarget[1], 1, true, false, 3f);
				break;
            default:
				ShowText(storyTexts[CountryCode.USA.ToString()][0], talkTarget[1], 1, true, false, 3f);
				break;
		}
		yield return new WaitForSeconds(1.5f);
		HideText();
		yield return new WaitForSeconds(1f);
		// A country code with no entry throws KeyNotFoundException, and the catch shows the
		// English entry instead; the switches reach the same English text through their default
		// branch.
		try
		{
			ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][1], talkTarget[0], 1, true, false, 2.5f);
		}
		catch
		{
			ShowText(storyTexts[CountryCode.USA.ToString()][1], talkTarget[0], 1, true, false, 2.5f);
		}
		yield return new WaitForSeconds(2f);
		HideText();
		yield return new WaitForSeconds(1f);
		switch (AppInfomation.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][2], talkTarget[1], 2, true, false, 2.5f);
				break;
			case CountryCode.Japan:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][2], talkTarget[1], 2, true, false, 2.5f);
				break;
            case CountryCode.China:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][2], talkTarget[1], 2, true, false, 2.5f);
				break;
            default:
				ShowText(storyTexts[CountryCode.USA.ToString()][2], talkTarget[1], 2, true, false, 3f);
				break;
		}
		yield return new WaitForSeconds(2.5f);
		HideText();
		yield return new WaitForSeconds(1f);
		// talkTarget[1] turns back to 180 degrees, and one second later the duckchun class jumps
		// with Direction.Back.
		talkTarget[1].transform.DORotate(Vector3.up * 180f, 0.5f);
		yield return new WaitForSeconds(1f);
		Jump(_gameManager.duckchunClass, Direction.Back);
		yield return new WaitForSeconds(1f);

        // Entry 3 gets a null target, as the chapter title does in Start.
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][3], null, 1, true, false, 3f);
                break;
            case CountryCode.Japan:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][3], null, 2, true, false, 3f);
                break;
            case CountryCode.China:
                ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][3], null, 1, true, false, 3f);
                break;
            default:
                ShowText(storyTexts[CountryCode.USA.ToString()][3], null, 1, true, false, 3.5f);
                break;
        }
        yield return new WaitForSeconds(2f);
		HideText();
		yield return new WaitForSeconds(1f);
		// talkTarget[0] turns to 135 degrees before speaking entry 4.
		talkTarget[0].transform.DORotate(Vector3.up * 135f, 0.5f);
		switch (AppInfomation.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][4], talkTarget[0], 1, true, false, 2.5f);
				break;
			case CountryCode.Japan:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][4], talkTarget[0], 1, true, false, 2.5f);
				break;
            case CountryCode.China:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][4], talkTarget[0], 1, true, false, 2.5f);
				break;
            default:
				ShowText(storyTexts[CountryCode.USA.ToString()][4], talkTarget[0], 1, true, false, 3.5f);
				break;
		}
		yield return new WaitForSeconds(2f);
		HideText();
		yield return new WaitForSeconds(1f);
		// The camera fix is cleared for the walk to stepObj[2] and the FocusOn call, then set
		// again after the half-second wait.
		_gameManager.tempCameraFix = false;
		_gameManager.ClickGround(stepObj[2]);
		yield return new WaitForSeconds(1.3f);
		// talkTarget[2] is activated and, after a 0.5 second delay, scales to 2 over 0.3 seconds;
		// the tween ends 0.8 seconds in, inside the one-second wait that follows.
		talkTarget[2].SetActive(true);
		talkTarget[2].transform.DOScale(2f, 0.3f).SetDelay(0.5f);
		yield return new WaitForSeconds(1f);
		_gameManager.FocusOn(0.5f, false);
        yield return new WaitForSeconds(0.5f);
        _gameManager.tempCameraFix = true;
        // talkTarget[0] turns to 270 degrees while entry 5 is shown with a null target.
        talkTarget[0].transform.DORotate(Vector3.up * 270f, 0.5f);
		switch (AppInfomation.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][5], null, 2, true, false, 2.5f);
				break;
			case CountryCode.Japan:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][5], null, 2, true, false, 2.5f);
				break;
			case CountryCode.China:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][5], null, 1, true, false, 2.5f);
				break;
            default:
				ShowText(storyTexts[CountryCode.USA.ToString()][5], null, 3, true, false, 3.5f);
				break;
		}
		yield return new WaitForSeconds(2.5f);
		HideText();
		yield return new WaitForSeconds(1f);
		try
		{
			ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][6], null, 1, true, false, 2.5f);
		}
		catch
		{
			ShowText(storyTexts[CountryCode.USA.ToString()][6], null, 1, true, false, 2.5f);
		}
		yield return new WaitForSeconds(1.5f);
		HideText();
		yield return new WaitForSeconds(1f);
		// Entries 7, 8 and 11 alternate between talkTarget[0] and the newly shown talkTarget[2],
		// while entries 6, 9 and 10 are given a null target.
		try
		{
			ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][7], talkTarget[0], 1, true, false, 2.5f);
		}
		catch
		{
			ShowText(storyTexts[CountryCode.USA.ToString()][7], talkTarget[0], 1, true, false, 2.5f);
		}
		yield return new WaitForSeconds(1.5f);
		HideText();
		yield return new WaitForSeconds(1f);
		try
		{
			ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][8], talkTarget[2], 1, true, false, 2.5f);
		}
		catch
		{
			ShowText(storyTexts[CountryCode.USA.ToString()][8], talkTarget[2], 1, true, false, 2.5f);
		}
		yield return new WaitForSeconds(1.5f);
		HideText();
		yield return new WaitForSeconds(1f);
		switch (AppInfomation.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][9], null, 1, true, false, 2.5f);
				break;
			case CountryCode.Japan:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][9], null, 1, true, false, 2.5f);
				break;
			case CountryCode.China:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][9], null, 1, true, false, 2.5f);
				break;
			default:
				ShowText(storyTexts[CountryCode.USA.ToString()][9], null, 2, true, false, 2.5f);
				break;
		}
		yield return new WaitForSeconds(2f);
		HideText();
		yield return new WaitForSeconds(1f);
		switch (AppInfomation.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][10], null, 1, true, false, 2.5f);
				break;
			case CountryCode.Japan:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][10], null, 2, true, false, 2.5f);
				break;
			case CountryCode.China:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][10], null, 1, true, false, 2.5f);
				break;
			default:
				ShowText(storyTexts[CountryCode.USA.ToString()][10], null, 1, true, false, 3f);
				break;
		}
		yield return new WaitForSeconds(2f);
		HideText();
		yield return new WaitForSeconds(1f);
		try
		{
			ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][11], talkTarget[2], 1, true, false, 2.5f);
		}
		catch
		{
			ShowText(storyTexts[CountryCode.USA.ToString()][11], talkTarget[2], 1, true, false, 2.5f);
		}
		yield return new WaitForSeconds(1.5f);
		HideText();
		// HideText runs with no pause before FadeOut; LoadScene is started by name and Story ends
		// while it runs.
		FadeOut();
		StartCoroutine("LoadScene");
	}

	/// <summary>
	/// Records the achievement, shows the loading image, sets skip and hides the skip button, waits
	/// one second, then loads the loading scene asynchronously and yields each frame until it
	/// reports done.
	/// </summary>
	IEnumerator LoadScene()
	{
        AchievementManager.Instance.EnterIce();
        loadingImage.gameObject.SetActive(true);
        skipButton.gameObject.SetActive(false);
		skip = true;
		yield return new WaitForSeconds(1f);
		AsyncOperation async = SceneManager.LoadSceneAsync(Manager.Instance.loadingSceneName);
		while (!async.isDone)
		{
			yield return true;
		}
	}
}
