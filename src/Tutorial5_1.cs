/*
 * Runs a five-message tutorial that advances on ground-touch, OnShadow, block-removal and door
 * events, all of which call GoStep. Messages come from per-language tables chosen by the
 * AppInfomation country code, with English as the fallback. The fourth step also highlights the
 * removable block by moving the camera to it and starting a NextStep coroutine, and the fifth step
 * restores the camera before its own NextStep. AlphaYoYo is a coroutine that pulses the red and
 * blue of the block's shared material between its starting value and 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial5_1 : Tutorial
{
    bool _isRemoveBlockHighlight;
    public Wall _wall;
    /// <summary>
    /// AlphaYoYo edits this renderer's sharedMaterial, so the color change affects every renderer
    /// using that material and, in the editor, the material asset itself.
    /// </summary>
    public MeshRenderer _removeBlockMeshRenderer;
    Dictionary<string, string[]> tutorialTexts = new Dictionary<string, string[]>();
    string[] text_K = new string[]{
        "얼음 스테이지에는 '그림자'\n         캐릭터가 등장합니다\n<sprite=6>버튼을 터치하여\n            '그림자'를 선택해보세요",
        "'그림자'는 '몽당이'가 하는\n모든 행동을 똑같이\n할 수 있습니다",
        "계속 진행해 보세요",
        "녹색 블럭은 플레이어가\n특정위치로 가면\n사라지는 블럭입니다",
        "이제 '그림자'와 함께\n차원수정을 통과하세요"
    };

    string[] text_J = new string[]{
        "氷のステージは\n         '影'が登場します。\n<sprite=6>ボタンをタッチし\n            '影'を選択してみてください。",
        "影はカークと全く同じ動きを行います。",
        "それでは進んでみましょう。",
        "緑色のブロックはプレイヤーが特定の位置に立てば\n消えるブロックです。",
        "それでは'影'と一緒に\n次元水晶を通って下さい。"
    };

    string[] text_U = new string[]{
        "In Ice stage, the 'Shadow' \n                  character has joined\n<sprite=6>, Press the button\n                to select 'Shadow'.",
        "The 'Shadow' can\ndo anything\n'Mongdang' does.",
        "Continue playing",
        "The Green Block will disappear\nif the player takes it to a specific area.",
        "Enter the dimension crystal\nwith 'Shadow'"
    };

    string[] text_C = new string[]{
        "冰雪关卡里会有\n“影子”角色登场。\n请点击\n<sprite=6>按键选择“影子",
        "“影子”可以照着“萌当儿”\n的所有动作,同样做出来",
        "请继续进行",
        "绿色板块是玩家到了特定\n的位置后就消失的板块",
        "现在请同“影子”一\n起通过次元的水晶"
    };

    /// <summary>
    /// Start runs once per component, so the four Add calls cannot hit a duplicate key; events
    /// removed in OnDisable are not restored on re-enable.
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
        _gameManager.OnShadow += GoStep;
        _gameManager.playerClass.OnRemoveBlock += GoStep;
        _wall.OnDoorEnd5 += GoStep;
    }

    public override void RelieveEvent()
    {
        _gameManager.OnTouchGround -= GoStep;
        _gameManager.OnShadow -= GoStep;
        _gameManager.playerClass.OnRemoveBlock -= GoStep;
        _wall.OnDoorEnd5 -= GoStep;
    }

    public override void GoStep()
    {
        base.GoStep();

        switch(_stepNumber)
        {
            case 0:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 4);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 5);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0], 4);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][0], 4);
                        break;
                }

                _stepNumber++;
                break;
            case 1:
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 3);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], 2);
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
            case 2:
                // ETC has no key, so tutorialTexts["ETC"] throws KeyNotFoundException and the
                // catch retries with "USA". Any exception thrown inside TextOn also lands there
                // and triggers the same retry.
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    default:
                        try
                        {
                            TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], 1);
                        }
                        catch
                        {
                            TextOn(tutorialTexts[CountryCode.USA.ToString()][2], 1);
                        }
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
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 3);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][3], 2);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][3], 3);
                        break;
                }

                // OnHighlight moves the camera to the block and starts NextStep with 2.5f;
                // _stepNumber reads 4 before that coroutine resumes.
                OnHighlight("RemoveBlock");
                _stepNumber++;
                break;
            case 4:
                // Undoes the block focus from step 3 before showing the last message.
                OffHighlight();
                switch (Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 2);
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 2);
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], 2);
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][4], 2);
                        break;
                }
                // Starts NextStep with 3f; the counter already reads 5, the terminal step, when it
                // resumes.
                StartCoroutine(NextStep(3f));
                _stepNumber++;
                break;
            // No increment: further events only repeat TextOff.
            case 5:
                TextOff();
                break;
        }
    }

    /// <summary>
    /// Only "RemoveBlock" is handled; any other name does nothing and starts no coroutine.
    /// </summary>
    public override void OnHighlight(string name)
    {
        switch (name)
        {
            case "RemoveBlock":
                Singleton<GameManager>.Instance.tempCameraFix = false;
                // The point (-1, 46, -11) is a literal rather than read from the block's renderer.
                _gameManager.FocusOn(new Vector3(-1, 46, -11), 1f);
                StartCoroutine(NextStep(2.5f));
                break;
        }
    }

    public override void OffHighlight()
    {
        // Clears tempCameraFix on _gameManager, then calls the FocusOn overload that takes only a
        // float, here 0.5f, with no target point.
        _gameManager.tempCameraFix = false;
        _gameManager.FocusOn(0.5f);
    }

    /// <summary>
    /// Never ends on its own; it must be stopped with StopCoroutine or by disabling the component.
    /// </summary>
    IEnumerator AlphaYoYo(Color materialColor)
    {
        Color color = materialColor;
        float speed = 0.3f;
        bool isUp = true;

        while(true)
        {
            // Writes the color from before this frame's update, so the first frame sets the
            // starting color unchanged. Green and alpha never change.
            _removeBlockMeshRenderer.sharedMaterial.SetColor("_Color", new Color(color.r, color.g, color.b, color.a));

            if (isUp)
            {
                // Example: starting at r = 0.4 and rising 0.3 per second, red takes about 2
                // seconds to reach 1, then about 2 more to fall back to 0.4. Blue moves by the
                // same amounts.
                color.r += speed * Time.smoothDeltaTime;
                color.b += speed * Time.smoothDeltaTime;

                if (color.r >= 1)
                    isUp = false;
            }
            else if (!isUp)
            {
                color.r -= speed * Time.smoothDeltaTime;
                color.b -= speed * Time.smoothDeltaTime;

                if (color.r <= materialColor.r)
                    isUp = true;
            }
            // Yielding an ordinary object such as true waits one frame, so the pulse advances once
            // per frame.
            yield return true;
        }
    }
}
