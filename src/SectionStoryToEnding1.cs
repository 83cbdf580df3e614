/*
 * Plays the epilogue cutscene. Start switches the background music, fills the per-language title
 * and line tables, frees the camera, records layout positions, sets the localized title, and then
 * starts Story. Story sends eight penguins one at a time along paths to the stepObj points, each
 * finishing with a Jump in a set direction, and shows the single epilogue line partway through.
 * After the fifth penguin it fades out and starts LoadScene, while the remaining penguins keep
 * moving during the load to GoToEnding2.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class SectionStoryToEnding1 : SectionStory
{
	/// <summary>
	/// Story reads only index 0 of each text array.
	/// </summary>
	Dictionary<string, string> storyTitles = new Dictionary<string, string>();
	string storyTitle_K = "- 에필로그 -";
	string storyTitle_J = "- エピローグ -";
	string storyTitle_U = "- Epilogue -";
	string storyTitle_C = "- 结尾 -";

	Dictionary<string, string[]> storyTexts = new Dictionary<string, string[]>();
	string[] storyTxt_K = { "몽당은 세상을 구할 지우개를 구했고\n거대한 새들을 고향으로 돌려보낸다." };
	string[] storyTxt_J = { "カークは世界を救う消しゴムを手に入れ\n大きな鳥達は彼らの故郷に帰って行った。" };
	string[] storyTxt_U = { "Mondang retrieved the eraser to save the world\nand returned the giant birds back home." };
	string[] storyTxt_C = { "萌当儿找到了拯救世界的橡皮擦\n让巨鸟返回故乡。" };

	private void Start()
	{
		try
		{
			Singleton<SoundManager>.Instance.BGMPlay("Audio/BGM/stage3");
		}
		catch { }

		storyTitles.Add(CountryCode.Korea.ToString(), storyTitle_K);
		storyTitles.Add(CountryCode.Japan.ToString(), storyTitle_J);
		storyTitles.Add(CountryCode.USA.ToString(), storyTitle_U);
		storyTitles.Add(CountryCode.China.ToString(), storyTitle_C);

		storyTexts.Add(CountryCode.Korea.ToString(), storyTxt_K);
		storyTexts.Add(CountryCode.Japan.ToString(), storyTxt_J);
		storyTexts.Add(CountryCode.USA.ToString(), storyTxt_U);
		storyTexts.Add(CountryCode.China.ToString(), storyTxt_C);

		_gameManager = Singleton<GameManager>.Instance;
		// Unlike the desert cutscene, the camera is left free here.
		_gameManager.SetCameraFix(false);
		_gameManager.tempCameraFix = false;

		_textTransform = text.transform;
		_titleTransform = titleText.transform;
		_sectionTransform = sectionText.transform;

		skipButton.localScale *= Singleton<Manager>.Instance.screenRate;

		_textStartPosition = new Vector2(_textTransform.localPosition.x, _textTransform.localPosition.y);
		_titleStartPosition = new Vector2(_titleTransform.localPosition.x, _titleTransform.localPosition.y);
		_titleBackgroundStartPosition = new Vector2(_titleBackGroundTransform.localPosition.x, _titleBackGroundTransform.localPosition.y);

		rateW = Singleton<Manager>.Instance.screenWidth / Screen.width;
		rateH = Singleton<Manager>.Instance.screenHeight / Screen.height;

		// Skip stays hidden while the StoryEnding flag is 0; this class reads the flag but does
		// not set it.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("StoryEnding") == 0)
		{
			skipButton.gameObject.SetActive(false);
		}

		try
		{
			Singleton<SoundManager>.Instance.AudioSetting();
		}

		catch { }

		// The title is assigned directly rather than through ShowText; an unknown country key
		// throws, and the English title is used instead.
		try
		{
			titleText.text = storyTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()];
		}
		catch
		{
			titleText.text = storyTitles[CountryCode.USA.ToString()];
		}

		StartCoroutine(Story());

		SetLayout();
	}

	IEnumerator Story()
	{
		// talkTarget needs at least eight objects carrying StoryPenguin, and stepObj needs at
		// least eight points, one per penguin.
		StoryPenguin penguin0 = talkTarget[0].GetComponent<StoryPenguin>();
		StoryPenguin penguin1 = talkTarget[1].GetComponent<StoryPenguin>();
		StoryPenguin penguin2 = talkTarget[2].GetComponent<StoryPenguin>();
		StoryPenguin penguin3 = talkTarget[3].GetComponent<StoryPenguin>();
		StoryPenguin penguin4 = talkTarget[4].GetComponent<StoryPenguin>();
		StoryPenguin penguin5 = talkTarget[5].GetComponent<StoryPenguin>();
		StoryPenguin penguin6 = talkTarget[6].GetComponent<StoryPenguin>();
		StoryPenguin penguin7 = talkTarget[7].GetComponent<StoryPenguin>();

		yield return StartCoroutine(Open());

		yield return new WaitForSeconds(2.0f);

		// Each penguin gets 2.5 seconds on its path before its Jump; the directions cycle through
		// Right, Back, Left and Forward.
		penguin0.PathMove(stepObj[0].transform);

		yield return new WaitForSeconds(2.5f);

		Jump(penguin0, Direction.Right);

		penguin1.PathMove(stepObj[1].transform);

		yield return new WaitForSeconds(2.5f);

		Jump(penguin1, Direction.Back);

		penguin2.PathMove(stepObj[2].transform);

		yield return new WaitForSeconds(2.5f);

		Jump(penguin2, Direction.Left);

		penguin3.PathMove(stepObj[3].transform);

		yield return new WaitForSeconds(2.5f);

		Jump(penguin3, Direction.Forward);

		// Only English passes extra arguments to ShowText, including 3.5; the other languages use
		// the defaults.
		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], null, 2);
				break;
			case CountryCode.Japan:
				ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], null, 2);
				break;
			case CountryCode.China:
				ShowText(storyTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], null, 2);
				break;
			default:
				ShowText(storyTexts[CountryCode.USA.ToString()][0], null, 2, true, false, 3.5f);
				break;
		}


		// The line stays up through penguin4's walk and jump, about 4.5 seconds, before HideText.
		penguin4.PathMove(stepObj[4].transform);
		yield return new WaitForSeconds(2.5f);

		Jump(penguin4, Direction.Right);

		yield return new WaitForSeconds(2.0f);

		HideText();

		penguin5.PathMove(stepObj[5].transform);

		// Loading starts here, yet Story keeps running, so penguins 5 to 7 continue their moves
		// while LoadScene waits and loads.
		FadeOut();
		StartCoroutine("LoadScene");

		yield return new WaitForSeconds(2.5f);

		Jump(penguin5, Direction.Back);

		penguin6.PathMove(stepObj[6].transform);

		yield return new WaitForSeconds(2.5f);

		Jump(penguin6, Direction.Left);

		penguin7.PathMove(stepObj[7].transform);

		yield return new WaitForSeconds(2.5f);

		Jump(penguin7, Direction.Forward);
	}

	/// <summary>
	/// Shows the loading image, hides skip, sets skip, waits one second, then loads GoToEnding2
	/// asynchronously and yields each frame until it finishes.
	/// </summary>
	IEnumerator LoadScene()
	{
		loadingImage.gameObject.SetActive(true);

		skipButton.gameObject.SetActive(false);

		skip = true;
		yield return new WaitForSeconds(1.0f);

		AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("GoToEnding2");

		while (!async.isDone)
		{
			yield return true;
		}
	}
}
