/*
 * Plays the scripted cutscene that leads into the desert chapter. Start fills the per-language
 * title and line tables, fixes the camera, records layout start positions and screen rates, shows
 * the localized title, and then starts the Story coroutine. Story walks the player through the
 * ground points in stepObj and shows and hides localized lines in a fixed, timed order. It ends by
 * fading out and starting LoadScene, which switches to the scene the manager names.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SectionStoryToDesert : SectionStory
{
	/// <summary>
	/// Section heading per language, indexed by the integer value of the country code; Start falls
	/// back to entry 2 when that index throws.
	/// </summary>
	private string[] sectionNames = new string[] { "2장 : 유적의 수호자", "第二章 : 砂漠の遺跡", "Chapter 2 : Guardian of the Ruins", "第二章 : 遗迹的守护者" }; 

	/// <summary>
	/// Keyed by CountryCode names as strings and filled only in Start, so any lookup made before
	/// Start would throw.
	/// </summary>
	Dictionary<string, string> storyTitles = new Dictionary<string, string>();
	string storyTitle_K = "난쟁이 마을을 떠난 몽당은\n위대한 사막에 도착한다.";
	string storyTitle_J = "小人の村を去ったカークは大\nきな砂漠地帯に足を入れる。";
	string storyTitle_U = "After leaving the gnome village,\nMongdang arrived at the great desert.";
	string storyTitle_C = "离开小矮人村庄的萌当儿\n来到了伟大的沙漠。";

	/// <summary>
	/// Each language's array holds the seven story lines in play order; Story reads indexes 0 to 6,
	/// so every array must keep that length and order.
	/// </summary>
	Dictionary<string, string[]> storyTexts = new Dictionary<string, string[]>();
	string[] storyTxt_K = { "사막의 유적으로 가는 길을 골렘이 지키고 있다.", "골렘은 공격적이진 않지만\n제자리에서 움직일 생각이 없는 것 같다.", "난 유적까지 가야해. 길을 비켜줘.", "지킨다!! 불!!", "어떻게 해야 할까..", "불을 끄니까 골렘이 움직였어!", "빨리 지나가자." };
	string[] storyTxt_J = { "砂漠の遺跡への道を\nゴーレムが守っているな…", "ゴーレムは攻撃してこないみたいだけど、\nあそこから動く気配もないな。", "俺は遺跡に行かなきゃならないんだ。\nどいてくれ!", "ホノウ…マ…モル!", "どうしたいいかな…", "火を消したらゴーレムが動いたぞ!", "早く行こう!" };
	string[] storyTxt_U = { "A Golem is guarding the way\nto the ruins of the desert.", 
							"The Golem doesn't look like it wants to fight.\nBut it also doesn't look like it wants move\nfrom the middle of the road.", 
							"I must go to the ruin.\nPlease move aside.", "Guard! Fire!", "What should I do ...", 
							"The Golem moves when the fire is extinguished!", 
							"Let's pass quickly." };
	string[] storyTxt_C = { "沙漠中通往遗迹的路有傀儡在守护。", "傀儡虽然不带有攻击性,\n但是似乎没有离开原有位子的想法。", "我要到遗迹那边去,快让路。", "守护!! 火!!", "要怎么办呢….", "把火灭掉后傀儡就动了!", "快走吧。" };

	private void Start()
	{
		storyTitles.Add(CountryCode.Korea.ToString(), storyTitle_K);
		storyTitles.Add(CountryCode.Japan.ToString(), storyTitle_J);
		storyTitles.Add(CountryCode.USA.ToString(), storyTitle_U);
		storyTitles.Add(CountryCode.China.ToString(), storyTitle_C);

		storyTexts.Add(CountryCode.Korea.ToString(), storyTxt_K);
		storyTexts.Add(CountryCode.Japan.ToString(), storyTxt_J);
		storyTexts.Add(CountryCode.USA.ToString(), storyTxt_U);
		storyTexts.Add(CountryCode.China.ToString(), storyTxt_C);

		// Keeps the camera fixed while the scripted walk plays, setting both the manager call and
		// its temporary flag.
		_gameManager = Singleton<GameManager>.Instance;
		_gameManager.SetCameraFix(true);
		_gameManager.tempCameraFix = true;

		_textTransform = text.transform;
		_titleTransform = titleText.transform;
		_sectionTransform = sectionText.transform;

		// Multiplies rather than assigns, so the result is relative to the scale set in the scene.
		skipButton.localScale *= Singleton<Manager>.Instance.screenRate;

		// Recorded before any text is shown, so these hold the positions laid out in the scene.
		_textStartPosition = new Vector2(_textTransform.localPosition.x, _textTransform.localPosition.y);
		_titleStartPosition = new Vector2(_titleTransform.localPosition.x, _titleTransform.localPosition.y);
		_titleBackgroundStartPosition = new Vector2(_titleBackGroundTransform.localPosition.x, _titleBackGroundTransform.localPosition.y);

		// Ratio of the manager's reference size to the real screen; for example, a 1280 reference
		// on a 640-pixel-wide screen gives 2.
		rateW = Singleton<Manager>.Instance.screenWidth / Screen.width;
		rateH = Singleton<Manager>.Instance.screenHeight / Screen.height;

		// On the first viewing the flag is set at once and the skip button is hidden, so only
		// later viewings can skip.
		if(ObscuredPrefs.GetInt("StoryDesert") == 0)
		{
			ObscuredPrefs.SetInt("StoryDesert", 1);
			skipButton.gameObject.SetActive(false);
		}

		// Sound setup failures are swallowed so the cutscene still starts.
		try
		{
			Singleton<SoundManager>.Instance.AudioSetting();
		}

		catch { }

		try
		{
			sectionText.text = sectionNames[(int)Singleton<AppInfomation>.Instance.countryCode];
		}
		catch
		{
			sectionText.text = sectionNames[2];
		}

		// Korean and Japanese pass 3 as the third argument and Chinese passes 2; any other country
		// shows the English title.
		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()], null, 3, true, true);
				break;
			case CountryCode.Japan:
				ShowText(storyTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()], null, 3, true, true);
				break;
			case CountryCode.China:
				ShowText(storyTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()], null, 2, true, true);
				break;
			default:
				ShowText(storyTitles[CountryCode.USA.ToString()], null, 3, true, true);
				break;
		}

		// Story runs synchronously up to its first yield inside Open before SetLayout is called.
		StartCoroutine(Story());

		SetLayout();
	}

	private void Update()
	{
		// Counts taps; from the tenth tap on, every further tap calls Touch10 again.
		if(Input.GetMouseButtonDown(0))
		{
			touchCount++;
			if(touchCount >= 10)
			{
				AchievementManager.Instance.Touch10();
			}
		}
	}

	/// <summary>
	/// Each line follows the same pattern: ShowText, a wait sized to that line, HideText, and then
	/// a one-second gap before the next step.
	/// </summary>
	IEnumerator Story()
	{
		yield return StartCoroutine(Open());

		_gameManager.ClickGround(stepObj[0]);

		yield return new WaitForSeconds(1.0f);

		// The switch blocks send unsupported countries to English explicitly, while the try blocks
		// rely on the dictionary lookup throwing for an unknown key.
		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], null, 1);
				break;
			case CountryCode.Japan:
				ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], null, 2);
				break;
			case CountryCode.China:
				ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], null, 1);
				break;
			default:
				ShowText(storyTexts[CountryCode.USA.ToString()][0], null, 2);
				break;
		}

		yield return new WaitForSeconds(2.0f);

		HideText();

		yield return new WaitForSeconds(1.0f);

		try
		{
			ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], null, 2);
		}
		catch
		{
			ShowText(storyTexts[CountryCode.USA.ToString()][1], null, 2);
		}
		yield return new WaitForSeconds(2.5f);

		HideText();

		yield return new WaitForSeconds(1.0f);

		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], talkTarget[0], 1);
				break;
			case CountryCode.Japan:
				ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], talkTarget[0], 2);
				break;
			case CountryCode.China:
				ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], talkTarget[0], 1);
				break;
			default:
				ShowText(storyTexts[CountryCode.USA.ToString()][2], talkTarget[0], 2);
				break;
		}

		yield return new WaitForSeconds(2.0f);

		HideText();

		yield return new WaitForSeconds(1.0f);

		try
		{
			ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][3], talkTarget[1], 1);
		}
		catch
		{
			ShowText(storyTexts[CountryCode.USA.ToString()][3], talkTarget[1], 1);
		}

		yield return new WaitForSeconds(2.0f);

		HideText();

		yield return new WaitForSeconds(1.0f);

		try
		{
			ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], talkTarget[0], 1);
		}
		catch
		{
			ShowText(storyTexts[CountryCode.USA.ToString()][4], talkTarget[0], 1);
		}

		yield return new WaitForSeconds(1.5f);

		HideText();

		yield return new WaitForSeconds(1.0f);

		// Each of these two step moves is followed a second later by TriggerOn1, sent through
		// SendMessageUpwards to the manager's trigger object and its ancestors.
		_gameManager.ClickGround(stepObj[1]);
		yield return new WaitForSeconds(1.0f);
		_gameManager.trigger.SendMessageUpwards("TriggerOn1");

		yield return new WaitForSeconds(2.0f);

		_gameManager.ClickGround(stepObj[2]);
		yield return new WaitForSeconds(1.0f);
		_gameManager.trigger.SendMessageUpwards("TriggerOn1");


		yield return new WaitForSeconds(2.0f);

		// Turns talkTarget[0] to 89 degrees about the Y axis over half a second; the half-second
		// wait that follows lets the turn finish before the next line appears.
		talkTarget[0].transform.DORotate(Vector3.up * 89, 0.5f);

		yield return new WaitForSeconds(0.5f);

		try
		{
			ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][5], talkTarget[0], 1);
		}
		catch
		{
			ShowText(storyTexts[CountryCode.USA.ToString()][5], talkTarget[0], 1);
		}

		yield return new WaitForSeconds(2.0f);

		HideText();

		yield return new WaitForSeconds(1.0f);

		try
		{
			ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][6], talkTarget[0], 1);
		}
		catch
		{
			ShowText(storyTexts[CountryCode.USA.ToString()][6], talkTarget[0], 1);
		}

		yield return new WaitForSeconds(2.0f);

		HideText();

		yield return new WaitForSeconds(1.0f);

		_gameManager.ClickGround(stepObj[3]);



		yield return new WaitForSeconds(1.5f);

		// FadeOut and LoadScene start in the same frame; LoadScene waits one second before
		// loading.
		FadeOut();
		StartCoroutine("LoadScene");
	}

	/// <summary>
	/// Awards the desert achievement, shows the loading image, hides skip and sets skip before
	/// loading.
	/// </summary>
	IEnumerator LoadScene()
	{
		AchievementManager.Instance.EnterDesert();

		loadingImage.gameObject.SetActive(true);

		skipButton.gameObject.SetActive(false);

		skip = true;
		yield return new WaitForSeconds(1.0f);

		// The scene name comes from the manager, and the loop yields each frame until the load
		// finishes.
		AsyncOperation async = SceneManager.LoadSceneAsync(Singleton<Manager>.Instance.loadingSceneName);

		while (!async.isDone)
		{
			yield return true;
		}
	}
}
