/*
 * Shows a single localized hint about the purple warp on the first ground touch. It hides the hint
 * once the tutorial reaches step 1, after NextStep is started with a 3 second argument.
 */
using UnityEngine;

public class Tutorial2_5 : Tutorial {
	string[] tutorialTexts = new string[4];

	string text_K ="보라색 워프는 출입이\n가능한 워프입니다.";
	string text_J ="紫色のワープは出入りが\n可能なワープです。";
	string text_U ="A purple warp\ncan be entered";
	string text_C ="紫色瞬移是可以进出的瞬移";

	void Awake () {

	}

	// Use this for initialization
	void Start () {
		Init ();
		PositionSetting ();
		RegisterEvent ();
		tutorialTexts[0] = text_K;
		tutorialTexts[1] = text_J;
		tutorialTexts[2] = text_U;
		tutorialTexts[3] = text_C;
	}

	void OnDisable () {
		RelieveEvent ();
	}

	public override void RegisterEvent () {
		_gameManager.OnTouchGround += GoStep;
	}

	public override void RelieveEvent () {
		_gameManager.OnTouchGround -= GoStep;
	}

	public override void GoStep () {
		base.GoStep ();
		switch (_stepNumber) {
			case 0:
				// Slots follow Korea, Japan, English, China. The lookup casts the country code to
				// int, so it relies on Korea, Japan and China having the values 0, 1 and 3, while
				// every other code reads slot 2.
				switch (Singleton<AppInfomation>.Instance.countryCode) {
					case CountryCode.Korea:
						TextOn (tutorialTexts [(int)Singleton<AppInfomation>.Instance.countryCode], 2);
						break;
					case CountryCode.Japan:
						TextOn (tutorialTexts [(int)Singleton<AppInfomation>.Instance.countryCode], 2);
						break;
					case CountryCode.China:
						TextOn (tutorialTexts [(int)Singleton<AppInfomation>.Instance.countryCode], 1);
						break;
					default:
						TextOn (tutorialTexts [2], 2);
						break;
				}
				_stepNumber ++;
				StartCoroutine ("NextStep", 3f);
				break;
			case 1:
				TextOff ();
				break;
		}
	}
}
