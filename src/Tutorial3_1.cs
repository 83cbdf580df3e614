/*
 * Drives an eight-message tutorial. Every gameplay event it subscribes to calls GoStep, which
 * shows the message for the current _stepNumber in the player's language and then advances the
 * counter. Which event fires does not matter, only how many have fired, so the messages always
 * appear in array order. After the last message a NextStep coroutine is started instead of waiting
 * for an event, and the step past the end only hides the text.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial3_1 : Tutorial
{
    /// <summary>
    /// Each of these objects raises one event hooked in RegisterEvent, and RelieveEvent removes it
    /// from the same reference, so swapping a reference while enabled would leave the old object
    /// still subscribed.
    /// </summary>
    public Warp _warp;
    public Warp _warp2;
    public Box _box;
    public Jumping _jumping;
    /// <summary>
    /// Keyed by CountryCode names ("Korea", "Japan", "USA", "China") and filled in Start, so it is
    /// empty until Start has run and any lookup before then throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, string[]> tutorialTexts = new Dictionary<string, string[]>();
    /// <summary>
    /// All four language arrays must keep the same order and length, because GoStep reads index N
    /// at step N; a missing entry throws IndexOutOfRangeException.
    /// </summary>
    string[] text_K = new string[]{
        "펭귄의 공격을 피해서\n계단까지 달려보세요",
        "늪에서는 속도가 느려집니다\n망설이지말고 계속 달려보세요",
        "워프를 타고 계속 진행해 보세요",
        "몽당이는 펭귄 등 뒤에 있거나\n점핑블럭에 있으면\n공격을 받지 않습니다",
        "펭귄은 몽당이와 일정거리(<color=yellow>!</color>)에\n떨어져있으면 지켜 보다가\n가까워지면(<color=red>!</color>) 공격하러 달려옵니다",
        "경찰펭귄은 몽당이를 쫓다가도\n싸우고있는 펭귄들을 보면\n말리러 갑니다. 상자를 밀어보세요",
        "펭귄들이 쫓아오기전에\n빨리 도망가세요",
        "이제 퍼즐을 풀고\n차원수정을 통과하세요"
    };

    string[] text_J = new string[]{
        "ペンギンの攻撃を避けて\n階段まで走り抜けましょう。",
        "沼では行動が\n遅くなってしまいます。\n早く通りぬけましょう。",
        "ワープを使って\n進んでみて下さい。",
        "カークはペンギンの\n後ろにいたり、\nジャンプブロックの上\nにいれば攻撃を受けません。",
        "ペンギンはカークが離れていたら(<color=yellow>!</color>)様子を見ていますが、近づいたら(<color=red>!</color>)攻撃をしてきます。",
        "警察ペンギンはカークを追いかけてきますが、ケンカしているペンギンを見たら止めに行きます。箱を押してみてください。",
        "ペンギン達が\n追いかけてくる前に\n早く逃げて下さい。",
        "パズルを解いて\n次元水晶を通って下さい。"
    };

    string[] text_U = new string[]{
        "Avoid penguin's attack\nand run to the stairs",
        "In the swamp, your movement is slowed. Don't hesitate.\nKeep running.",
        "Get on the warp\nand keep going.",
        "If Mongdang is in the back of a penguin or on a jumping block,\nhe will not be attacked.",
        "Penguins will keep watch\nif you are at a certain distance(<color=yellow>!</color>)\nOnce Mondang gets closer(<color=red>!</color>), they will charge and attack.",
        "Police penguins will stop chasing Mondang to handle other fighting penguins.\nTry pushing the wooden crate.",
        "Run away before the penguins chase after you.",
        "Now solve the puzzle\nto enter the dimension crystal."
    };

    string[] text_C = new string[]{
        "请避开企鹅的\n攻击跑到阶梯上",
        "在沼泽中速度会变慢,\n请不要紧张,继续跑。",
        "请用瞬移继续前进",
        "萌当儿在企鹅的后\n面或在踢跳跃板块\n上时不会受到攻击",
        "企鹅在离萌当儿有一\n定距离时盯着看(<color=yellow>!</color>),\n等距离近了就跑来攻击(<color=red>!</color>)",
        "警方企鹅去美元马里看着\n企鹅侦探也在争取的萌当。\n点击箱子进行移动",
        "请在企鹅追来\n前赶紧逃跑",
        "现在请解开谜题\n通过次元水晶。"
    };

    /// <summary>
    /// Events are subscribed before the table is filled. Dictionary.Add throws on a duplicate key,
    /// but Unity calls Start only once per component, so that cannot happen here.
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

    /// <summary>
    /// Unsubscribes every handler added in RegisterEvent. Because Start runs only once, enabling
    /// the component again does not resubscribe them.
    /// </summary>
    private void OnDisable()
    {
        RelieveEvent();
    }

    public override void RegisterEvent()
    {
        // All eight sources share one handler; the step counter, not the event, decides what is
        // shown.
        _gameManager.OnTouchGround += GoStep;
        _gameManager.playerClass.OnNearSwamp += GoStep;
        _gameManager.playerClass.OnGoWarp += GoStep;
        _warp.OnWarpEnd3_1 += GoStep;
        _gameManager.OnJumpMode += GoStep;
        _warp2.OnWarpEnd3_1_2 += GoStep;
        _box.OnBoxEnd3_1 += GoStep;
        _jumping.OnJumping += GoStep;
    }

    public override void RelieveEvent()
    {
        // Removes from the same objects as RegisterEvent. Removing a handler that was never added
        // leaves a C# event unchanged.
        _gameManager.OnTouchGround -= GoStep;
        _gameManager.playerClass.OnNearSwamp -= GoStep;
        _gameManager.playerClass.OnGoWarp -= GoStep;
        _warp.OnWarpEnd3_1 -= GoStep;
        _gameManager.OnJumpMode -= GoStep;
        _warp2.OnWarpEnd3_1_2 -= GoStep;
        _box.OnBoxEnd3_1 -= GoStep;
        _jumping.OnJumping -= GoStep;
    }

    public override void GoStep()
    {
        base.GoStep();

        // Steps 0 to 7 each show the matching array entry and advance; step 8 is reached only
        // after the last message.
        switch (_stepNumber)
        {
            case 0:
                // Korea, Japan and China look up their own key, while USA and ETC both fall to the
                // default English branch. The second TextOn argument is chosen per language and
                // per step, so change it together with its text.
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 2);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 2);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 2);
                        break;
                    default:
                        // ETC has no key of its own and would throw if used for the lookup; naming
                        // USA explicitly avoids that.
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][0], 2);
                        break;
                }

                // Incrementing after TextOn means the next event shows entry 1, so two events in
                // one frame would show two messages in turn.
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
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 2);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][1], 3);
                        break;
                }

                _stepNumber++;
                break;
            // Example: on a Japanese device the third GoStep call lands here and shows
            // tutorialTexts["Japan"][2] with 2. On a French device countryCode is ETC, so the
            // default branch shows tutorialTexts["USA"][2] with 2.
            case 2:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 1);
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

                _stepNumber++;
                break;
            case 3:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 3);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 4);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 3);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][3], 3);
                        break;
                }

                _stepNumber++;
                break;
            case 4:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 3);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 3);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 3);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][4], 5);
                        break;
                }

                _stepNumber++;
                break;
            case 5:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][5], 3);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][5], 4);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][5], 3);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][5], 4);
                        break;
                }

                _stepNumber++;
                break;
            case 6:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][6], 2);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][6], 3);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][6], 2);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][6], 2);
                        break;
                }

                _stepNumber++;
                break;
            case 7:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][7], 2);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][7], 2);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][7], 2);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][7], 2);
                        break;
                }

                // Final message: rather than waiting for another gameplay event, NextStep is
                // started as a coroutine with 3f. The counter already reads 8 before that
                // coroutine resumes.
                StartCoroutine(NextStep(3f));
                _stepNumber++;
                break;
            // Terminal step: _stepNumber is not incremented, so any further event lands here again
            // and only calls TextOff.
            case 8:
                TextOff();
                break;
        }
    }
}
