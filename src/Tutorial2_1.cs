/*
 * Runs the altar and moving-block tutorial. Every registered event calls GoStep: ground touch, the
 * two altars, nearing the moving block, entering jump mode and the block's tutorial event. GoStep
 * uses _stepNumber to pick the next localized hint and advance. Steps 0 and 1 also steer the
 * camera to the water altar and then the fire altar, with a flag tracking the water altar's rim
 * highlight. The last step starts TutorialExitStep.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial2_1 : Tutorial {
	public RainBlock _waterAltar;
	public Altar _altar;
	public MovingBlock _movingBlock;

	bool _isWaterAltarHighlight;

	public Highlight _waterAltarHightlight;

	/// <summary>
	/// Keyed by CountryCode name; each array holds the six hints in step order, so index n is shown
	/// at step n.
	/// </summary>
	Dictionary<string,string[]> tutorialTexts = new Dictionary<string, string[]>();

	string[] text_K =
	{
		"물제단을 사용해 구름을\n소환해 보세요",
		"불제단을 사용해 불을 끄세요",
		"골렘이 불을 붙이러\n간 사이에 지나가세요\n골렘은 주인공을 때리지않습니다",
		"동그라미 문양이 그려진\n블럭위에 올라가 봅시다",
		"점프 모드에서는 스와이프로\n캐릭터를 움직일 수 있습니다.\n타이밍에 맞춰서 블럭위로\n뛰어보세요(스와이프 해보세요)",
		"이제 퍼즐을 풀고\n차원수정을 통과해 봅시다"
	};

	string[] text_J =
	{
		"水の祭壇を使って\n雲を召喚してみましょう。",
		"火の祭壇を使って\n火を消してみましょう。",
		"ゴーレムが火を点ける\n間に進みましょう。\nゴーレムは主人公に\n攻撃しません。",
		"丸い模様が描かれた\nブロックの上に\n上がってみましょう。",
		"ジャンプモードではスワイプで\nキャラクターを動\nかす事が出来ます。\nタイミングをあわ\nせてブロックの上で\n飛んでみてください。",
		"パズルを解いて\n次元水晶を通って下さい。"
	};

	string[] text_U =
	{
		"Use altar of rain\nto summon cloud.",
		"Use altar of fire\nto put out the fire.",
		"Quickly pass through while the golem is busy lighting the fire.\nGolem will not hurt you.",
		"Let's jump on the block\nwith circle drawn on it.",
		"In jump mode,\nswipe to move character.\nTime your swipe carefully ot jump on the block.",
		"Now solve the puzzle\nto enter the dimension crystal."
	};

	string[] text_C =
	{
		"请用水祭坛召唤云彩",
		"请用水祭坛把火扑灭",
		"请在傀儡去点火时通过\n傀儡不会打主人公",
		"请到画圈圈的板块上",
		"在跳跃模式中可以\n通过拖拽移动角色。\n请对准时机跳到板块上。",
		"现在请解开谜题\n通过次元水晶。"
	};

	// Use this for initialization
	void Start () {
		Init ();
		PositionSetting ();
		RegisterEvent ();
		_isWaterAltarHighlight = false;
		// Filled inside Start right after RegisterEvent, before any event can call GoStep; a
		// second Add with the same key would throw.
		tutorialTexts.Add (CountryCode.Korea.ToString(), text_K);
		tutorialTexts.Add (CountryCode.Japan.ToString(), text_J);
		tutorialTexts.Add (CountryCode.USA.ToString(), text_U);
		tutorialTexts.Add (CountryCode.China.ToString(), text_C);
	}

	void OnDisable () {
		// Detaches every handler added in RegisterEvent, so a disabled tutorial stops reacting to
		// game events.
		RelieveEvent ();
	}

	public override void RegisterEvent () {
		_gameManager.OnTouchGround += GoStep;
		_waterAltar.OnWaterAltar += GoStep;
		_altar.OnAltar += GoStep;
		_gameManager.playerClass.OnNearMovingBlock += GoStep;
		_gameManager.OnJumpMode += GoStep;
		_movingBlock.OnMovingBlockTutorial += GoStep;
	}

	public override void RelieveEvent () {
		_gameManager.OnTouchGround -= GoStep;
		_waterAltar.OnWaterAltar -= GoStep;
		_altar.OnAltar -= GoStep;
		_gameManager.playerClass.OnNearMovingBlock -= GoStep;
		_gameManager.OnJumpMode -= GoStep;
		_movingBlock.OnMovingBlockTutorial -= GoStep;
	}

	public override void GoStep () {
		base.GoStep ();
		// Every case advances the counter itself, so each event shows the hint for the current
		// step. For example, the third event arrives at step 2, shows the golem hint and leaves
		// _stepNumber at 3. Codes other than Korea, Japan and China get the English text.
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
				OnHighlight ("WaterAltar");
				_stepNumber ++;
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
					TextOn (tutorialTexts [CountryCode.USA.ToString()][1], 2);
					break;
				}
				// The water altar rim is turned off before the camera moves to the fire altar,
				// which gets a focus but no rim highlight.
				OffHighlight ();
				OnHighlight ("FireAltar");
				_stepNumber ++;
				break;
			case 2:
				switch (Singleton<AppInfomation>.Instance.countryCode) {
				case CountryCode.Korea:
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 3);
					break;
				case CountryCode.Japan:
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 4);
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
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 2);
					break;
				case CountryCode.Japan:
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 3);
					break;
				case CountryCode.China:
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 1);
					break;
				default:
					TextOn (tutorialTexts [CountryCode.USA.ToString()][3], 2);
					break;
				}
				_stepNumber ++;
				break;
			case 4:
				switch (Singleton<AppInfomation>.Instance.countryCode) {
				case CountryCode.Korea:
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 4);
					break;
				case CountryCode.Japan:
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 6);
					break;
				case CountryCode.China:
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 3);
					break;
				default:
					TextOn (tutorialTexts [CountryCode.USA.ToString()][4], 4);
					break;
				}
				_stepNumber ++;
				break;
			case 5:
				switch (Singleton<AppInfomation>.Instance.countryCode) {
				case CountryCode.Korea:
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][5], 2);
					break;
				case CountryCode.Japan:
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][5], 2);
					break;
				case CountryCode.China:
					TextOn (tutorialTexts [Singleton<AppInfomation>.Instance.countryCode.ToString()][5], 2);
					break;
				default:
					TextOn (tutorialTexts [CountryCode.USA.ToString()][5], 2);
					break;
				}
				// After this _stepNumber is 6, which no case handles, so later events only run the
				// base step. TutorialExitStep is started by name and must keep that method name.
				_stepNumber ++;
				StartCoroutine ("TutorialExitStep");
				break;
		}
	}

	/// <summary>
	/// Both names release the temporary camera fix and focus on a fixed point; only WaterAltar
	/// lights a rim and sets the flag, and unknown names do nothing.
	/// </summary>
	public override void OnHighlight (string name) {
		switch (name) {
			case "WaterAltar":
				Singleton<GameManager>.Instance.tempCameraFix = false;
				Singleton<GameManager> .Instance.FocusOn (new Vector3 (-26.5f, 52f, -24f), 1f, false);
				_waterAltarHightlight.OnRimColor ();
				_isWaterAltarHighlight = true;
				break;
			case "FireAltar":
				Singleton<GameManager>.Instance.tempCameraFix = false;
				Singleton<GameManager> .Instance.FocusOn (new Vector3 (-27f, 47f, -19f), 1f, false);
				break;
		}
	}

	/// <summary>
	/// Clears the water altar rim only while the flag says it is lit, so repeated calls do nothing.
	/// </summary>
	public override void OffHighlight () {
		if (_isWaterAltarHighlight) {
			_waterAltarHightlight.OffRimColor ();
			_isWaterAltarHighlight = false;
		}
	}
}
