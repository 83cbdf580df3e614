/*
 * Runs a three-message tutorial that steps forward whenever the game manager's ground-touch or
 * OnDuckchun event calls GoStep. Each message comes from a per-language table keyed by the
 * AppInfomation country code, with English for codes that have no branch. The first message waits
 * for an event. The second and third each start a NextStep coroutine before the counter moves on.
 */
using System.Collections.Generic;

public class Tutorial4_1 : Tutorial
{
    /// <summary>
    /// Keyed by CountryCode names and empty until Start runs, so a GoStep before Start would throw
    /// on lookup.
    /// </summary>
    Dictionary<string, string[]> tutorialTexts = new Dictionary<string, string[]>();
    string[] text_K = new string[]{
        "새로운 친구 덕춘이가 등장했습니다\n<sprite=4>(오른쪽하단 버튼)을\n     터치하여 덕춘이를\n선택해보세요",
        "덕춘이는 연필로 하는\n행동을 하지 못합니다",
        "덕춘이와 함께\n차원수정을 통과하세요"
    };

    string[] text_J = new string[]{
        "'タクアン'が新しい仲間になりました。\n<sprite=4>右下のボタンを\n                    タッチしてタクアンを\n                    選択してみて下さい。",
        "タクアンはエンピツを使った行動を行う事が出来ません。",
        "タクアンと一緒に\n次元水晶を通って下さい。"
    };

    string[] text_U = new string[]{
        "A new friend, 'Duckchun',\nhas joined. Press button\n<sprite=4> on the lower right corner\nto select 'Duckchun'.",
        "'Duckchun' cannot use\nthe pencil.",
        "Enter the dimension crystal\nwith 'Duckchun'"
    };
    string[] text_C = new string[]{
         "新的朋友小黄登场了\n<sprite=4>请按右下端的按键\n选择小黄",
        "小黄不能使用用铅笔的行动",
        "请跟小黄一起通过次元的水晶"
    };

    /// <summary>
    /// Dictionary.Add would throw on a repeated key, which cannot happen because Start runs once
    /// per component. The same rule means re-enabling after OnDisable leaves the events
    /// unsubscribed.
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
        // Either event advances the step; the counter, not the source, picks the message.
        _gameManager.OnTouchGround += GoStep;
        _gameManager.OnDuckchun += GoStep;
    }

    public override void RelieveEvent()
    {
        _gameManager.OnTouchGround -= GoStep;
        _gameManager.OnDuckchun -= GoStep;
    }

    public override void GoStep()
    {
        base.GoStep();
        switch (_stepNumber)
        {
            case 0:
                // For this first message Japanese passes 5, Korean and English 4, and Chinese 3.
                // USA and ETC both go to the default English branch.
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 4);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 5);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 3);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][0], 4);
                        break;
                }

                // No coroutine here: step 1 waits for the next ground-touch or OnDuckchun event.
                _stepNumber++;
                break;
            case 1:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 2);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 2);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 1);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][1], 2);
                        break;
                }
                // From here on NextStep is started with 3f. The counter is incremented right
                // after, so it already reads 2 when the coroutine resumes.
                StartCoroutine(NextStep(3f));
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
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 1);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][2], 2);
                        break;
                }
                // Started with 4f after the final message; _stepNumber becomes 3, so the next
                // GoStep only hides the text.
                StartCoroutine(NextStep(4f));
                _stepNumber++;
                break;
            // Terminal step: no increment, so extra events keep calling TextOff.
            case 3:
                TextOff();
                break;
        }
    }
}
