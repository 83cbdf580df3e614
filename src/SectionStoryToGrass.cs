/*
 * Plays the scripted opening cutscene for the first chapter and then loads the next scene. Start
 * fills the per-language title and dialogue tables, records the layout positions that the
 * inherited SectionStory helpers use, shows the localized chapter title and launches Story. Story
 * awaits Open, moves the party through the stepObj waypoints with timed waits, shows two localized
 * lines, then calls FadeOut and starts LoadScene. Start hides the skip button only on the first
 * viewing.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SectionStoryToGrass : SectionStory
{
	#region Name
	/// <summary>
	/// Scene wall on which Story draws a left-side portal before the cutscene opens.
	/// </summary>
	public Wall wall;
	#endregion

	#region Text
	/// <summary>
	/// Indexed by the integer value of the country code, so the entries must stay in CountryCode
	/// enum order; entry 2 is the English fallback used when that index is out of range.
	/// </summary>
	private string[] sectionNames = { "1장 : 여정의 시작", "第一章 : 旅の始まり", "Chapter 1 : The Journey Begins", "第一章 : 旅程的开始" };
	/// <summary>
	/// Filled in Start and keyed by CountryCode names; Dictionary.Add throws on a repeated key, so
	/// the fill must run only once per instance.
	/// </summary>
	private Dictionary<string, string> storyTitles = new Dictionary<string, string>();
	private string storyTitle_K = "오랜 세월 마을 밖으로 나간 적이 없던\n난쟁이 종족은 마을을 지키기 위해\n위대한 여정을 시작한다.";
    private string storyTitle_J = "長い間、村の外に出たことなかった小人達だが\n村を守るために旅を始めた。";
    private string storyTitle_U = "After years of no contact with the outside world,the gnomes were forced to finally journey out\nto defend their village.";
    private string storyTitle_C = "长久以来从未走出过村庄的小矮人\n为了守护村庄,开始了伟大的旅程。";
    /// <summary>
    /// Story reads entries 0 and 1 from whichever array is chosen, so every language needs at least
    /// two lines in the same order.
    /// </summary>
    private Dictionary<string, string[]> storyTexts = new Dictionary<string, string[]>();
	private string[] storyTxt_K = {
		"이제 이 문을 통과하면 한동안 돌아 올 수 없겠지.",
		"하지만 재밌을 거 같아!"
	};
	private string[] storyTxt_J = {
		"このゲートをくぐれば\n当分の間は村に帰ってこれないだろう…",
		"でも村を救うために行くしかない!"
    };
    private string[] storyTxt_U = {
        "Once I pass through that door,\nthere will be no coming back for quite a while.",
        "But it should be fun!"
    };
    private string[] storyTxt_C = {
        "现在如果通过这扇门,\n应该有一段时间回不来了。",
        "但是感觉会很有趣!"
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

		// The starting local positions of the text, title and title background are captured here,
		// before the first ShowText call below.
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
		// A stored 0 means this cutscene has not been seen yet: it is marked as seen and the skip
		// button is hidden, so skipping is offered only on later viewings.
		if (ObscuredPrefs.GetInt("StoryGrass") == 0)
		{
			ObscuredPrefs.SetInt("StoryGrass", 1);
			skipButton.gameObject.SetActive(false);
		}
		#endregion
		// Any exception from audio setup is swallowed so the cutscene still starts.
		try
		{
			SoundManager.Instance.AudioSetting();
		}
		catch { }
		// For example, a country code whose value is 4 is past the last index 3, so the
		// IndexOutOfRangeException is caught and the English name at index 2 is shown.
		try
		{
			sectionText.text = sectionNames[(int)AppInfomation.Instance.countryCode];
		}
		catch
		{
			sectionText.text = sectionNames[2];
		}
		// The branches differ only in ShowText's numeric arguments; any code not listed, USA
		// included, gets the English title.
		switch (AppInfomation.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTitles[AppInfomation.Instance.countryCode.ToString()], null, 4, true, true, 2.5f);
				break;
			case CountryCode.Japan:
				ShowText(storyTitles[AppInfomation.Instance.countryCode.ToString()], null, 3, true, true, 2.5f);
				break;
			case CountryCode.China:
				ShowText(storyTitles[AppInfomation.Instance.countryCode.ToString()], null, 3, true, true, 2.5f);
				break;
			default:
				ShowText(storyTitles[CountryCode.USA.ToString()], null, 4, true, true, 2.5f);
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
    /// The waits set the pacing. tempCameraFix is cleared only around the FocusOnPingPong step and
    /// the final walk, and is set again right after each.
    /// </summary>
    IEnumerator Story()
	{
        wall.DrawPortalForTutorial(Direction.Left);

        yield return StartCoroutine(Open());
		_gameManager.ClickGround(stepObj[0]);
        yield return new WaitForSeconds(1.2f);
        _gameManager.tempCameraFix = false;
		_gameManager.FocusOnPingPong(stepObj[1].transform.position);
        yield return new WaitForSeconds(1.5f);
        _gameManager.tempCameraFix = true;
        _gameManager.ClickGround(stepObj[2]);
        yield return new WaitForSeconds(1f);
        _gameManager.trigger.SendMessageUpwards("TriggerOn2");
        yield return new WaitForSeconds(2f);
		switch (AppInfomation.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], talkTarget[0], 1, true, false, 3.5f);
				break;
			case CountryCode.Japan:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], talkTarget[0], 2, true, false, 3f);
				break;
            case CountryCode.China:
				ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], talkTarget[0], 2, true, false, 2.5f);
				break;
            default:
				ShowText(storyTexts[CountryCode.USA.ToString()][0], talkTarget[0], 2, true, false, 3f);
				break;
		}
		yield return new WaitForSeconds(2.5f);
		HideText();
		yield return new WaitForSeconds(1f);
		// A country code with no entry throws KeyNotFoundException here, and the catch shows the
		// English line instead.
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
        _gameManager.tempCameraFix = false;
        _gameManager.ClickGround(stepObj[2]);
        yield return new WaitForSeconds(2f);
		_gameManager.FocusOn(0.5f, false);
        yield return new WaitForSeconds(0.5f);
        _gameManager.tempCameraFix = true;
        _gameManager.ClickGround(stepObj[3]);
		yield return new WaitForSeconds(0.5f);
		// LoadScene is started by name and not awaited, so Story ends here while the load
		// continues.
		FadeOut();
		StartCoroutine("LoadScene");
	}

	/// <summary>
	/// Sets skip and hides the skip button before loading, waits one second, then loads the loading
	/// scene asynchronously and yields each frame until it reports done.
	/// </summary>
	IEnumerator LoadScene()
	{
		AchievementManager.Instance.EnterGrass();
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
