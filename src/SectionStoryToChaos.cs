/*
 * Plays the chapter 6 story cutscene and then loads the next scene. Start builds per-country title
 * and dialogue tables keyed by CountryCode names, fixes the camera, records UI positions and marks
 * the story as seen, then shows the localized chapter title and starts the Story coroutine. Story
 * steps through the dialogue with timed ShowText/HideText pairs, turns speakers with DOTween, and
 * moves characters by briefly swapping the GameManager's player references around ClickGround. It
 * ends with FadeOut and LoadScene, which loads the loading scene asynchronously, while Update
 * counts taps for an achievement.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Start dereferences the inherited text, titleText, sectionText, skipButton and title-background
/// transform, and Story indexes the inherited talkTarget and stepObj arrays, so all of these must
/// be set in the scene.
/// </summary>
public class SectionStoryToChaos : SectionStory 
{
	/// <summary>
	/// The shadow's GameObject, Player component and Transform are put into the GameManager's
	/// player fields together for one ClickGround call in Story, so all three should refer to the
	/// same actor.
	/// </summary>
	public GameObject shadowObj;
	public Player shadowClass;
	public Transform shadowTransform;

	/// <summary>
	/// Indexed by the integer value of the country code in Start, in the order Korean, Japanese,
	/// English, Chinese; index 2 is the fallback when that lookup throws.
	/// </summary>
	string[] sectionNames = {
		"6장 : 마지막 모험",	// Korean
		"第六章 : カークは二人の仲間と",	// Japanese
		"Chapter 6 : Final Adventure",	// English
		"第六章 : 最后的冒险"	// Chinese
	};

	/// <summary>
	/// Filled in Start under the keys "Korea", "Japan", "USA" and "China", which must match
	/// CountryCode names as returned by ToString, because every lookup builds its key that way.
	/// </summary>
	Dictionary<string, string> storyTitles = new Dictionary<string, string>();
	string storyTitle_K = "몽당은 두 동료들과 함께 부유섬에 도착했다\n이곳에서 그들은 모든 일을 바로잡을 모험을 시작한다.";	// Korean
	string storyTitle_J = "カークは二人の仲間と一緒に浮遊島に到着した。\n全てを取り戻す冒険がまた始まる。";	// Japanese
	string storyTitle_U = "Mongdang arrived on floating island\nwith two friends.\nFrom here, they start their quest\nto return everything to normal.";	// English
	string storyTitle_C = "萌当儿和两个同伴一起到达了漂浮岛。\n在这里,他们开始了让一切恢复原状的冒险。";	// Chinese

	/// <summary>
	/// Uses the same four keys as storyTitles and maps each one to that language's dialogue array.
	/// </summary>
	Dictionary<string, string[]> storyTexts = new Dictionary<string, string[]>();

	/// <summary>
	/// Story reads each language array by position from 0 to 16, so all four arrays must keep 17
	/// entries in the same speaking order.
	/// </summary>
	string[] storyTxt_K = new string[]{ // Korean
		"드디어 부유섬에 도착했어.", 
		"지우개를 찾으면 이 별도 안정을 되찾을거야.",
		"우리 종족도 고향으로 돌아갈 수 있겠지.",
		" ..나도 원래대로 돌아갈 수 있을거야.",
		"말을 할 수 있었어?",
		"음.. 좀 과묵하지만 그런거 같아.",
		"자.. 어서 가자!",
		"쟤 좀 기분나빠",
		"쟤는 나인데..?",
		"음...",
		"음...",
		"미안..?",
		"아..아냐..",
		"음...",
		"음...",
		"일단..",
		"갈까..?"
	};
	string[] storyTxt_J = new string[]{ // Japanese
		"ついに浮遊島に着いた。", 
		"消しゴムを探せばこの\n星も安全になるはずだ。",
		"私達の種族も故郷に帰れるだろう。",
		"…俺も元に戻れるはず…",
		"しゃべれたのか?",
		"うん‥.少し無口だけどそうみたいだな。",
		"それじゃあ、早く行こう!",
		"あの影、何か好きになれんなぁ。",
		"あいつって俺の事なんだけど。",
		"あぁ…",
		"うん…",
		"なんか…すまなかった…",
		"まぁ…いいさ…",
		"そうか…",
		"うん…",
		"それじゃぁ…",
		"行こうか…?"
	};
	string[] storyTxt_U = new string[]{ // English
		"We finally reached the floating island.", 
		"Once I find the eraser, this planet will return to normal.",
		"Maybe our race could return home too.",
		" .. And I can return back to my old self.",
		"Can you talk?",
		"Well, a little quiet but I think he can.",
		"Okay. Let's go!",
		"He gets on my nerves.",
		"But he is me though..?",
		"hmm...",
		"hmm...",
		"sorry..?",
		"Oh..no..",
		"hmm...",
		"hmm...",
		"Well...",
		"Shall we go..?"
	};
	string[] storyTxt_C = new string[]{ // Chinese
		"终于到了悬浮到。", 
		"找到橡皮擦,这个星球也会找回安定的。",
		"我们的种族也会回到故乡吧。",
		"…我也会回到原来的样子。",
		"可以说话来着?",
		"恩…虽然话不多,但是好像是那样。",
		"好…快走吧!",
		"他是不是心情不好啊。",
		"他不就是我吗…?",
		"额…",
		"额…",
		"对不起…?",
		"额… 没什么…",
		"额…",
		"额…",
		"首先…",
		"走吗…?"
	};

	void Start ()
	{
		storyTitles.Add("Korea", storyTitle_K);
		storyTitles.Add("Japan", storyTitle_J);
		storyTitles.Add("USA", storyTitle_U);
		storyTitles.Add("China", storyTitle_C);

		storyTexts.Add("Korea", storyTxt_K);
		storyTexts.Add("Japan", storyTxt_J);
		storyTexts.Add("USA", storyTxt_U);
		storyTexts.Add("China", storyTxt_C);

		// The camera stays fixed for the whole cutscene and is only released briefly while Story
		// moves a character.
		_gameManager = GameManager.Instance;		
		_gameManager.SetCameraFix(true);
		_gameManager.tempCameraFix = true;

		_textTransform = text.transform;	
		_titleTransform = titleText.transform;

		_sectionTransform = sectionText.transform;
		skipButton.localScale *= Manager.Instance.screenRate;

		_textStartPosition 		= new Vector2(_textTransform.localPosition.x, _textTransform.localPosition.y);
		_titleStartPosition 		= new Vector2(_titleTransform.localPosition.x, _titleTransform.localPosition.y);
		_titleBackgroundStartPosition = new Vector2(	_titleBackGroundTransform.localPosition.x, 
													_titleBackGroundTransform.localPosition.y);

		rateW = Manager.Instance.screenWidth/Screen.width;
		rateH = Manager.Instance.screenHeight/Screen.height;
		
		
		// A stored 0 means this is the first viewing, so the flag is set and the skip button is
		// hidden; on later viewings the button stays as the scene set it.
		if(ObscuredPrefs.GetInt("StoryChaos") == 0)
		{
			ObscuredPrefs.SetInt("StoryChaos", 1);
			skipButton.gameObject.SetActive(false);
		}

		// Sound setup errors are swallowed so the cutscene still runs.
		try{ SoundManager.Instance.AudioSetting(); }catch{}

		try
		{
			// This relies on the enum's integer values following the sectionNames order; any value
			// outside 0 to 3 throws and lands on the English entry.
			sectionText.text = sectionNames[(int)(AppInfomation.Instance.countryCode)];
		}
		catch
		{
			sectionText.text = sectionNames[2];
		}

		// Korea, Japan and China show their own title with 3 as the fourth argument, and any other
		// country code falls to the English title with 4.
		switch(AppInfomation.Instance.countryCode)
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
			ShowText(storyTitles[CountryCode.USA.ToString()], null, 4, true, true, 2.5f);
			break;	
		}

		
		
		// Story starts before SetLayout runs, so layout is applied after the start positions above
		// have been recorded.
		StartCoroutine(Story());	

		SetLayout();
	}

	void Update()
	{
		// Every press increments touchCount, so from the tenth press onward Touch10 is called
		// again on each further press.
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
	/// Each dialogue step shows one line over a talkTarget speaker, waits, hides it and pauses 1
	/// second before the next line.
	/// </summary>
	IEnumerator Story()
	{		
		
		// Scene fade in
		yield return StartCoroutine(Open());

		// In each try/catch pair, a missing country key or a short array makes the catch show the
		// English line at the same index.
		yield return new WaitForSeconds(1f);
		// Texts
		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][0], talkTarget[0], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][0], talkTarget[0], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(2f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		switch(AppInfomation.Instance.countryCode)
		{
		case CountryCode.Korea:
			ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][1], talkTarget[0], 1, true, false, 2.5f);
			break;
		case CountryCode.Japan:
			ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][1], talkTarget[0], 1, true, false, 2.5f);
			break;
			
		case CountryCode.China:
			ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][1], talkTarget[0], 1, true, false, 2.5f);
			break;

		default:
			ShowText(storyTexts[CountryCode.USA.ToString()][1], talkTarget[0], 2, true, false, 2.5f);
			break;
		}
		yield return new WaitForSeconds(2f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][2], talkTarget[1], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][2], talkTarget[1], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(2f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][3], talkTarget[2], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][3], talkTarget[2], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(2f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		// Over 0.5 seconds, speakers 0 and 1 turn to 45 and 135 degrees around the vertical axis
		// before they exchange lines.
		talkTarget[0].transform.DORotate(Vector3.up*45f, 0.5f );
		talkTarget[1].transform.DORotate(Vector3.up*135f, 0.5f );

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][4], talkTarget[1], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][4], talkTarget[1], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(2f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][5], talkTarget[0], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][5], talkTarget[0], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(2f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][6], talkTarget[2], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][6], talkTarget[2], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(2f);
		
		HideText();		
		yield return new WaitForSeconds(1f);		
		
		
		// Character Actions
		_gameManager.tempCameraFix = false;
		
		// ClickGround acts on whatever GameManager.player currently holds, so the shadow is
		// swapped in for one move toward stepObj[0] and the mongdang references are put back right
		// after.
		_gameManager.player			= shadowObj;
		_gameManager.playerClass		= shadowClass;
		_gameManager.playerTransform	= shadowTransform;
		_gameManager.ClickGround(stepObj[0]);	
		
		_gameManager.player			= _gameManager.mongdang;
		_gameManager.playerClass		= _gameManager.mongdangClass;
		_gameManager.playerTransform	= _gameManager.mongdangTransform;
		
		_gameManager.tempCameraFix = true;
		

		// Both speakers turn to the same 90 degree heading for the short exchange that follows.
		talkTarget[0].transform.DORotate(Vector3.up*90f, 0.5f );
		talkTarget[1].transform.DORotate(Vector3.up*90f, 0.5f );


		// From here each line stays on screen for 1 second instead of the 2 seconds used earlier.
		yield return new WaitForSeconds(1f);
		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][7], talkTarget[1], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][7], talkTarget[1], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(1f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][8], talkTarget[0], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][8], talkTarget[0], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(1f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][9], talkTarget[1], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][9], talkTarget[1], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(1f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][10], talkTarget[0], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][10], talkTarget[0], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(1f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][11], talkTarget[1], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][11], talkTarget[1], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(1f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][12], talkTarget[0], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][12], talkTarget[0], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(1f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][13], talkTarget[1], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][13], talkTarget[1], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(1f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][14], talkTarget[0], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][14], talkTarget[0], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(1f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][15], talkTarget[1], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][15], talkTarget[1], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(1f);
		
		HideText();		
		yield return new WaitForSeconds(1f);

		try{ ShowText(storyTexts[AppInfomation.Instance.countryCode.ToString()][16], talkTarget[0], 1, true, false, 2.5f); }
		catch{ ShowText(storyTexts[CountryCode.USA.ToString()][16], talkTarget[0], 1, true, false, 2.5f);  }
		yield return new WaitForSeconds(1f);
		
		HideText();		
		yield return new WaitForSeconds(1f);									
		
		
		// Character Actions
		_gameManager.tempCameraFix = false;
		
		// duckchun is sent to stepObj[1] through the same swap, then mongdang, now restored as the
		// player, is sent to stepObj[2].
		_gameManager.player			= _gameManager.duckchun;
		_gameManager.playerClass		= _gameManager.duckchunClass;
		_gameManager.playerTransform	= _gameManager.duckchunTransform;
		_gameManager.ClickGround(stepObj[1]);	
		
		_gameManager.player			= _gameManager.mongdang;
		_gameManager.playerClass		= _gameManager.mongdangClass;
		_gameManager.playerTransform	= _gameManager.mongdangTransform;
		
		_gameManager.tempCameraFix = true;
		
		_gameManager.ClickGround(stepObj[2]);	
				
		// The half-second pause lets the moves begin before the screen fades and the scene load
		// starts.
		yield return new WaitForSeconds(0.5f);

		// Screen fade out
		FadeOut();

		// Start load scene
		StartCoroutine("LoadScene");
	}
	
	/// <summary>
	/// The entry achievement is reported first, then the skip button is hidden and skip is set to
	/// true before any loading starts.
	/// </summary>
	IEnumerator LoadScene()
	{
		AchievementManager.Instance.EnterChaos();

		loadingImage.gameObject.SetActive(true);

		skipButton.gameObject.SetActive(false);
		skip = true;
		yield return new WaitForSeconds(1f);

		// The wait loop yields a non-null value, which Unity treats as one frame, so the coroutine
		// checks isDone once per frame until the load finishes.
		AsyncOperation async = SceneManager.LoadSceneAsync(Manager.Instance.loadingSceneName);
		
		while (!async.isDone) 
		{
			yield return true;
		}
	}
}
