/*
 * Runs a step-by-step tutorial for the ink pot, portal walls and warps. Every registered game
 * event calls GoStep, which reads _stepNumber to pick the next localized hint, shows it with
 * TextOn, and moves the camera focus and rim highlights. The ink pot event goes to InkPotEnd
 * instead, which shows the gauge warning and is the only path off step 0. OnHighlight and
 * OffHighlight share the highlight flags, and at step 4 a coroutine fades the wooden box and
 * removes it from the node grid. Handlers are attached in Start and detached in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial1_2 : Tutorial {
	public InkPot _inkPot;
	public Ink _ink;
	public Warp _warp;
	public Warp _warp2;
	public Wall _wall;
	public Wall _wall2;
	public Box _box;

	public Highlight _boxHightlight;
	public Highlight _inkHightlight;
	public Highlight _wallHightlight;
	public Highlight _wallHightlight2;

	bool _isInkPotHighlight;
	bool _isWallHighlight;
	bool _isWallHighlight2;

	/// <summary>
	/// Maps a CountryCode name to its eight hints, all in the same message order; slot 7 is the
	/// gauge warning, which InkPotEnd shows rather than GoStep.
	/// </summary>
	Dictionary<string,string[]> tutorialTexts = new Dictionary<string, string[]>();

	string[] text_K =
	{
		"잉크통을 사용해\n펜에 잉크를 묻혀보세요",
		"잉크가 없어지기 전에 건너가세요",
		"잉크통은 잉크량에따라\n모습이 다릅니다",
		"문에 포탈을 그려보세요",
		"하늘색 워프를 타고 이동해보세요",
		"문에 포탈을 그려보세요",
		"포탈을 터치하면 방금 그렸던\n포탈로 이동할 수 있습니다\n상자도 이동이 가능합니다\n이제 퍼즐을 풀고\n차원수정을 통과해 봅시다",
		"<sprite=3> => <sprite=2> 게이지가 없어지면\n 잉크를 뿌릴 수 없어요\n빨리 물에 잉크를 뿌려보세요"
	};

	string[] text_J =
	{
		"インク入れを使って\nペンにインクを付けて下さい。",
		"インクが無くなる\n前に渡って下さい。",
		"インク入れはインク\n量によって\n見た目が変わります。",
		"門にポータルを\n描いて下さい。",
		"水色のワープを使って\n移動して下さい。",
		"門にポータルを\n描いて下さい。",
		"ポータルをタッチすればその\n前に描いたポータルに移動する事が出来ます。\n箱の移動も可能です。\nパズルを解いて\n次元水晶を通って下さい。",
		"<sprite=3> => <sprite=2> ゲージが\n無くなったら\nインクを使う事が出来ません。\n水にインクを塗って下さい。"
	};

	string[] text_U =
	{
		"Use ink pot to dip\nyour pen in ink.",
		"Cross before the ink is gone.",
		"The ink pot looks different depending on the amount of ink.",
		"Draw portal on the wall.",
		"Take the sky blue warp\nto travel around.",
		"Draw portal on the wall.",
		"Touch portal to move\nto previously drawn portal.\nYou can also move\na wooden crate.\nNow solve the puzzle\nto enter the dimension crystal.",
		"<sprite=3> => <sprite=2> Once gage is depleted,\nthe ink can't be sprayed.\nTry spraying the ink\non the water quickly."
	};

	string[] text_C =
	{
		"用墨水桶把笔沾上墨水",
		"请在墨水消失之前通过",
		"墨水桶的样子\n根据墨水量有别",
		"在门上画个传送门",
		"用蓝色瞬移移动",
		"请在门上画个传送门",
		"点击传送门,\n就可以移动到刚刚画的传送门\n箱子也可以移动\n现在请解开谜题通过次元水晶。",
		"没有 <sprite=3> => <sprite=2>\n的话不能洒墨水\n请快速在水里洒上墨水"
	};

	// Use this for initialization
	void Start () {
		Init ();
		PositionSetting ();
		RegisterEvent ();
		_isInkPotHighlight = false;
		_isWallHighlight = false;
		_isWallHighlight2 = false;
		// The texts are filled inside Start right after RegisterEvent, so they are ready before
		// any handler can call GoStep; Add throws on a repeated key, so this must run only once
		// per instance.
		tutorialTexts.Add (CountryCode.Korea.ToString(), text_K);
		tutorialTexts.Add (CountryCode.Japan.ToString(), text_J);
		tutorialTexts.Add (CountryCode.USA.ToString(), text_U);
		tutorialTexts.Add (CountryCode.China.ToString(), text_C);
	}

	void OnDisable () {
		// Every += in RegisterEvent needs its -= in RelieveEvent, or the game manager and scene
		// objects would keep calling GoStep on a disabled tutorial.
		RelieveEvent ();
	}

	public override void RegisterEvent () {
		_gameManager.OnTouchGround += GoStep;
		// The ink pot is the one source that goes to InkPotEnd rather than GoStep.
		_inkPot.OnInkPot += InkPotEnd;
		_ink.OnInk += GoStep;
		_gameManager.playerClass.OnInkPot += GoStep;
		_warp.OnWarpEnd2 += GoStep;
		_wall.OnPortalDoor += GoStep;
		_warp2.OnWarpEnd3 += GoStep;
		_wall2.OnPortalDoor2 += GoStep;
	}

	public override void RelieveEvent () {
		_gameManager.OnTouchGround -= GoStep;
		_inkPot.OnInkPot -= InkPotEnd;
		_ink.OnInk -= GoStep;
		_gameManager.playerClass.OnInkPot -= GoStep;
		_warp.OnWarpEnd2 -= GoStep;
		_wall.OnPortalDoor -= GoStep;
		_warp2.OnWarpEnd3 -= GoStep;
		_wall2.OnPortalDoor2 -= GoStep;
	}

	public override void GoStep () {
		base.GoStep ();
		// Each case shows the hint whose index equals the step, and codes other than Korea, Japan
		// and China fall back to the English text. The second TextOn argument differs per language
		// for the same message.
		switch (_stepNumber) {
			case 0:
				switch (Singleton<AppInfomation>.Instance.countryCode) {
					case CountryCode.Korea:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 2);
						break;
					case CountryCode.Japan:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 2);
						break;
					case CountryCode.China:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 1);
						break;
					default:
						TextOn (tutorialTexts [CountryCode.USA.ToString()][0], 2);
						break;
				}
				// Step 0 does not advance _stepNumber here, so further touches repeat this hint
				// and highlight until InkPotEnd moves the tutorial on.
				OnHighlight ("InkPot");
				break;
			case 1:
				switch (Singleton<AppInfomation>.Instance.countryCode) {
					case CountryCode.Korea:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 1);
						break;
					case CountryCode.Japan:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 2);
						break;
					case CountryCode.China:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 1);
						break;
					default:
						TextOn (tutorialTexts [CountryCode.USA.ToString()][1], 1);
						break;
				}
				OffHighlight ();
				// From here each case advances the counter itself: the event that arrives at step
				// 1 shows hint 1 and leaves _stepNumber at 2, so the next event shows hint 2.
				_stepNumber ++;
				break;
			case 2:
				switch (Singleton<AppInfomation>.Instance.countryCode) {
					case CountryCode.Korea:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 2);
						break;
					case CountryCode.Japan:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 3);
						break;
					case CountryCode.China:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 2);
						break;
					default:
						TextOn (tutorialTexts [CountryCode.USA.ToString()][2], 3);
						break;
				}
				_stepNumber ++;
				break;
			case 3:
				switch (Singleton<AppInfomation>.Instance.countryCode) {
					case CountryCode.Korea:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 1);
						break;
					case CountryCode.Japan:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 2);
						break;
					case CountryCode.China:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 1);
						break;
					default:
						TextOn (tutorialTexts [CountryCode.USA.ToString()][3], 1);
						break;
				}
				OnHighlight ("Wall");
				_stepNumber ++;
				break;
			case 4:
				switch (Singleton<AppInfomation>.Instance.countryCode) {
					case CountryCode.Korea:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 1);
						break;
					case CountryCode.Japan:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 2);
						break;
					case CountryCode.China:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 1);
						break;
					default:
						TextOn (tutorialTexts [CountryCode.USA.ToString()][4], 2);
						break;
				}
				// Started by name, so the coroutine is looked up through the method name
				// DisappearBox at run time, and the compiler would not catch a rename.
				StartCoroutine ("DisappearBox");
				_stepNumber ++;
				break;
			case 5:
				switch (Singleton<AppInfomation>.Instance.countryCode) {
					case CountryCode.Korea:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][5], 1);
						break;
					case CountryCode.Japan:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][5], 2);
						break;
					case CountryCode.China:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][5], 1);
						break;
					default:
						TextOn (tutorialTexts [CountryCode.USA.ToString()][5], 1);
						break;
				}
				OnHighlight ("Wall2");
				_stepNumber ++;
				break;
			case 6:
				switch (Singleton<AppInfomation>.Instance.countryCode) {
					case CountryCode.Korea:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][6], 5);
						break;
					case CountryCode.Japan:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][6], 6);
						break;
					case CountryCode.China:
						TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][6], 4);
						break;
					default:
						TextOn (tutorialTexts [CountryCode.USA.ToString()][6], 6);
						break;
				}
				// NextStep gets an 8 second argument; the increment below makes the following call
				// land on case 7, which hides the text.
				StartCoroutine (NextStep (8f));
				_stepNumber ++;
				break;
			case 7:
				// Case 7 does not advance, so any later event just hides the text again.
				TextOff ();
				break;
		}
	}

	/// <summary>
	/// Runs when the ink pot raises OnInkPot. It clears the ink pot highlight, calls Pingpong,
	/// shows hint 7 and moves _stepNumber off 0, which GoStep's case 0 never does.
	/// </summary>
	void InkPotEnd () {
		OffHighlight ();
		Pingpong ();
		switch (Singleton<AppInfomation>.Instance.countryCode) {
			case CountryCode.Korea:
				TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][7], 4);
				break;
			case CountryCode.Japan:
				TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][7], 5);
				break;
			case CountryCode.China:
				TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][7], 4);
				break;
			default:
				TextOn (tutorialTexts [CountryCode.USA.ToString()][7], 6);
				break;
		}
		_stepNumber ++;
	}

	/// <summary>
	/// Each known name releases the temporary camera fix before focusing on a fixed world point. It
	/// then lights the rim and sets the matching flag that OffHighlight reads; unknown names do
	/// nothing.
	/// </summary>
	public override void OnHighlight (string name) {
		switch (name) {
			case "InkPot":
				Singleton<GameManager>.Instance.tempCameraFix = false;
				Singleton<GameManager> .Instance.FocusOn (new Vector3 (-23f, 49f, -3f), 1f, false);
				_inkHightlight.OnRimColor ();
				_isInkPotHighlight = true;
				break;
			case "Wall":
				Singleton<GameManager>.Instance.tempCameraFix = false;
				Singleton<GameManager> .Instance.FocusOn (new Vector3 (-15f, 48f, -1f), 1f, false);
				_wallHightlight.OnRimColor ();
				_isWallHighlight = true;
				break;
			case "Wall2":
				Singleton<GameManager>.Instance.tempCameraFix = false;
				Singleton<GameManager> .Instance.FocusOn (new Vector3 (-10f, 46f, 12f), 1f, false);
				_wallHightlight2.OnRimColor ();
				_isWallHighlight2 = true;
				break;
		}
	}

	/// <summary>
	/// Turns off only the highlights whose flag is set and clears each flag, so a call with nothing
	/// lit does nothing, and one call clears every highlight lit so far.
	/// </summary>
	public override void OffHighlight () {
		if (_isInkPotHighlight) {
			_inkHightlight.OffRimColor ();
			_isInkPotHighlight = false;
		}
		if (_isWallHighlight) {
			_wallHightlight.OffRimColor ();
			_isWallHighlight = false;
		}
		if (_isWallHighlight2) {
			_wallHightlight2.OffRimColor ();
			_isWallHighlight2 = false;
		}
	}

	/// <summary>
	/// Fades the box, waits 1.5 seconds, then removes it from the grid before deactivating it. The
	/// node it stands on is emptied if it has one, and the previous node is emptied only while it
	/// still holds this box, so a node taken by another object is left alone.
	/// </summary>
	IEnumerator DisappearBox () {
		_boxHightlight.OffAlphaTween ();
		yield return new WaitForSeconds (1.5f);
		if (_box.GetThisNode () != null) {
			_box.GetThisNode ().charObj = null;
			_box.GetThisNode ().SetNodeCharacter (NodeCharacter.Empty);
		}
		if (_box.GetPrevNode ().charObj == _box.gameObject) {
			_box.GetPrevNode ().charObj = null;
			_box.GetPrevNode ().SetNodeCharacter (NodeCharacter.Empty);
		}
		_box.gameObject.SetActive (false);
	}
}
