/*
 * Runs a three-message conveyor-belt tutorial, advancing one step each time the ground-touch or
 * conveyor-belt event calls GoStep. Each step picks its message from a per-language table using
 * the AppInfomation country code, falling back to English for any code without its own branch. The
 * first step also moves the camera, and the last two chain forward through NextStep coroutines
 * instead of waiting on gameplay events.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial3_4 : Tutorial
{
    public ConveyorBelt _conveyorBelt;
    /// <summary>
    /// Filled in Start with one array per language; every array needs three entries, since step N
    /// reads index N.
    /// </summary>
    Dictionary<string, string[]> tutorialTexts = new Dictionary<string, string[]>();
    string[] text_K = new string[]{
        "컨베이어 벨트위로 올라가 보세요",
        "컨베이어 벨트위에 있으면\n자동으로 움직입니다.",
        "이제 퍼즐을 풀고\n차원수정을 통과하세요"
    };

    string[] text_J = new string[]{
        "ベルトコンベアー\nに乗って下さい。",
        "ベルトコンベアー\nの上にいれば\n自動で動きます。",
        "パズルを解いて\n次元水晶を通って下さい。"
    };

    string[] text_U = new string[]{
        "Step on the conveyor belt.",
        "The conveyor belt will start\nmoving once you're on it.",
        "Now solve the puzzle\nto enter dimension crystal."
    };

    string[] text_C = new string[]{
        "请上到传送带上",
        "在传送带上,会自动移动",
        "现在请解开谜题\n通过次元水晶。"
    };

    /// <summary>
    /// Subscribes before filling the table. Start runs once per component, so re-enabling after
    /// OnDisable does not resubscribe.
    /// </summary>
    void Start()
    {
        Init();
        PositionSetting();
        RegisterEvent();

        tutorialTexts.Add(CountryCode.Korea.ToString(), text_K);
        tutorialTexts.Add(CountryCode.Japan.ToString(), text_J);
        tutorialTexts.Add(CountryCode.USA.ToString(), text_U);
        tutorialTexts.Add(CountryCode.China.ToString(), text_C);
    }

    private void OnDisable()
    {
        RelieveEvent();
    }

    public override void RegisterEvent()
    {
        _gameManager.OnTouchGround += GoStep;
        // Both events share GoStep, so a ground touch advances the tutorial just as the belt event
        // does.
        _conveyorBelt.OnConveyorBelt += GoStep;
    }

    public override void RelieveEvent()
    {
        _gameManager.OnTouchGround -= GoStep;
        _conveyorBelt.OnConveyorBelt -= GoStep;
    }

    public override void GoStep()
    {
        base.GoStep();

        switch (_stepNumber)
        {
            case 0:
                // Korea and China pass 1 and Japan passes 2 with the first message; USA and ETC
                // share the English default.
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 1);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 1);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 2);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][0], 1);
                        break;
                }

                // tempCameraFix is cleared before FocusOn is called with the literal point (-18,
                // 48, -6), 1f and false; the point is not taken from _conveyorBelt.
                Singleton<GameManager>.Instance.tempCameraFix = false;
                Singleton<GameManager>.Instance.FocusOn(new Vector3(-18, 48, -6), 1f, false);

                _stepNumber++;
                break;
            case 1:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 2);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 3);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 1);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][1], 2);
                        break;
                }
                // The next step is not tied to an event: NextStep is started with 5f, and
                // _stepNumber already reads 2 when it resumes.
                StartCoroutine(NextStep(5f));
                _stepNumber++;
                break;
            case 2:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 2);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 2);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 2);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][2], 2);
                        break;
                }
                // Same chaining with 2f, leaving the counter at 3.
                StartCoroutine(NextStep(2f));
                _stepNumber++;
                break;
            // End state: the counter stays at 3, so later events only repeat TextOff.
            case 3:
                TextOff();
                break;
        }
    }
}
