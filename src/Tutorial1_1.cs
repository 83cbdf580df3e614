/*
 * Runs a scripted tutorial level by reacting to game, player, wall, box, goal-button, load-button
 * and warp events. On each event it shows a prompt taken from one of four per-language string
 * arrays and advances the integer _stepNumber. GoStep chooses what to do from the current step,
 * and the side handlers show their own prompt and raise the step themselves, sometimes after a
 * coroutine delay. The step number is therefore the state that every handler shares. Highlight
 * flags track which rim highlights are lit so that OffHighlight turns off only those.
 * RegisterEvent and RelieveEvent must subscribe and unsubscribe the same handler list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Tutorial subclass for this level. The fields below are scene objects assigned in the inspector,
/// and every handler dereferences them without a null check.
/// </summary>
public class Tutorial1_1 : Tutorial
{
    /// <summary>
    /// Object that EndLoadButtonHighlight hides and unlinks from its board node once the load
    /// button has been used.
    /// </summary>
    public GameObject _eraseBox;
    /// <summary>
    /// Dimming overlay for the load-button step. It is activated and faded in by
    /// LoadButtonHighlight, then faded out and deactivated by EndLoadButtonHighlight.
    /// </summary>
    public Image _loadBackground;
    /// <summary>
    /// Button image that pulses grey while the load-button prompt is shown and is reset to white
    /// when the prompt ends.
    /// </summary>
    public Image _loadBaseImage;

    public GoalButton _goalButton;
    public Box _box;
    public Box _box2;
    public Warp _warp;
    public Wall _wall;
    public Wall _wall2;
    public Highlight _doorHighlight;
    public Highlight _openWallHighlight;
    public Highlight _boxHighlight;
    public Highlight _goalHighlight;
    /// <summary>
    /// Each flag is set by OnHighlight and cleared by OffHighlight, so a highlight that was never
    /// lit is not switched off.
    /// </summary>
    bool _isDoorHighlight;
    bool _isOpenWallHighlight;
    bool _isBoxHighlight;
    bool _isGoalHighlight;
 
    /// <summary>
    /// Keyed by the CountryCode enum name as a string and filled in Start. Looking up a code with
    /// no entry throws KeyNotFoundException, which is why prompt lookups either switch on the code
    /// with a USA default or wrap the lookup in try/catch.
    /// </summary>
    Dictionary<string, string[]> tutorialTexts = new Dictionary<string, string[]>();
    /// <summary>
    /// Korean prompts. All four arrays hold 14 entries in the same order, indices 0 to 13, because
    /// the handlers pick a prompt by index regardless of language. Adding a prompt means adding it
    /// at the same index in every array.
    /// </summary>
    string[] text_K = {
        "지면을 터치하여 이동해보세요\n만약, 길이 없으면 이동을 하지 않습니다",          // 0
        "벽에 그림을 그리면\n<sprite=1>이 소모됩니다\n계속 전진해 보세요",                // 1
        "버튼을 밟으면 문이 열립니다",                                                  // 2
        "상자를 터치하여 밀어보세요",                                                    // 3
        "<sprite=1>을 터치하여 <sprite=0>로 바꿔보세요\n벽에 그려진 그림은 <sprite=0>로 지울 수 있습니다",  //4
        "금색 발판을 밟아서\n차원수정을 활성화 시켜보세요",                               // 5
        "스크롤을 펼치면\n현재 상황이 저장됩니다.\n상자를 밀고 계속 진행해보세요",        // 6
        "왼쪽 하단의 스크롤 아이콘을 누르면 저장된 시점으로 돌아갑니다",                     // 7
        "하늘색 워프를 타고 이동하세요",                                                 // 8
        "이제 퍼즐을 풀고\n차원수정을 통과하세요", // 9
        "벽을 터치하여 문을 그려보세요\n문을 그리면 벽을 통과할 수 있습니다", // 10
        "계속 전진해 봅시다", // 11
        "다시 문을 그려서 통과하세요", // 12,
        "빨간색 워프는 출구입니다" // 13
    };

    string[] text_J = {
        "地面をタッチして移動\nしてみて下さい。\nもしそこまで道が\nなければ移動しません。", // 0
        "壁に絵を描いたら\n<sprite=1>を消耗します。\n        続けて進んでみて下さい。", // 1
        "ボタンを踏めば\nドアが開きます。", // 2 
        "箱をタッチして\n押してみて下さい。", // 3
        "<sprite=1>をタッチして\n<sprite=0>に変えて下さい。\n壁に書かれた絵は\n<sprite=0>で消すことが出来ます。", // 4
        "金色の板を踏んで\n次元水晶を起動させて下さい。", // 5
        "メモを拾えば今までの状態をセーブします。\n木箱を押して進んでください", // 6
        "左下にスクロールアイコンをクリックすると、保存された時点に戻ります", // 7
        "水色のワープを使\nって移動して下さい、", // 8
        "パズルを解いて\n次元水晶を通って下さい。", // 9
        "壁をタッチして\n門を描いて下さい\n門を描いたら壁を\n通る事が出来ます。", // 10
        "さぁ、進んでみましょう。", // 11
        "もう一度門を描いて\n進んで下さい。", // 12
        "赤いワープは出口です。" // 13
    };

    string[] text_U = {
        "Touch the surface to move.\nIf there's no road,\nyou are not able to move\nin that direction.", // 0
        "When a picture is drawn on the wall, <sprite=1>is used. Keep on going.", // 1
        "If you step on the button,\nthe door opens.", // 2
        "Touch wooden crate to push", // 3
        "Touch<sprite=1> to change into <sprite=0>\nYou can erase the picture drawn on the wall with <sprite=0>", // 4
        "Step on the gold stone (pad) to activate the dimension crystal.", // 5
        "Opening the scroll will save all current settings and states.\nPush the box and keep progressing.", // 6
        "When you click the scroll icon in the lower left, to return to the time that has been saved",// 7
        "Take skyblue warp\nto travel around.", // 8
        "Now solve the puzzle\nto enter the dimension crystal.", // 9
        "Touch the wall and draw door.\nIf you draw a door, you are able to pass through the wall.", // 10 
        "Let's keep going.", // 11
        "Draw door again to enter.", // 12
        "The red warp is entrance." // 13
    };

    string[] text_C = {
        "点击地面移动\n如果,没有路就不移动。",            // 0
        "在墙上画画会消耗<sprite=1>,\n请继续前进。",    // 1
        "踩按钮门就会开。",                            // 2
        "点击箱子进行移动。",                           // 3
        "点击<sprite=1>并换成<sprite=0>\n画在墙上的画可以用<sprite=0>擦掉。",     // 4
        "请踩踏金色踏板将\n次元水晶激活。",             // 5
        "扩大滚动存储在当前形势。",                      // 6
        "按压在左下角涡旋图标返回到节省的时间。",          // 7
        "请用蓝色瞬移移动。",                           // 8
        "现在请解开谜题\n通过次元水晶。",               // 9
        "请点击墙壁然后画门。\n画完门就可以通过墙壁。",   // 10
        "请继续前进。",                                 // 11
        "请重新画门后通过。",                            // 12
        "红色瞬移是出口。",                              // 13
    };

    /// <summary>
    /// Unity entry point. It sets up the base tutorial, subscribes the handlers, clears the
    /// highlight flags and builds the language table.
    /// </summary>
    void Start()
    {
        // Init and PositionSetting come from the Tutorial base class. RegisterEvent runs before
        // the table is filled, so any handler that fires inside this method would find the
        // dictionary empty.
        Init();
        PositionSetting();
        RegisterEvent();
        _isDoorHighlight = false;
        _isOpenWallHighlight = false;
        _isBoxHighlight = false;
        _isGoalHighlight = false;
        // Dictionary.Add throws ArgumentException on a duplicate key, so this block must run only
        // once per instance.
        tutorialTexts.Add(CountryCode.Korea.ToString(), text_K);
        tutorialTexts.Add(CountryCode.Japan.ToString(), text_J);
        tutorialTexts.Add(CountryCode.USA.ToString(), text_U);
        tutorialTexts.Add(CountryCode.China.ToString(), text_C);
    }

    /// <summary>
    /// Wires each scene and player event to the handler that moves the tutorial on. Most events go
    /// to GoStep, which ignores any event arriving at a step it has no case for, apart from the
    /// base-class work.
    /// </summary>
    public override void RegisterEvent()
    {
        _gameManager.OnTouchGround += GoStep;
        _gameManager.playerClass.OnTouchGroundEnd += GroundEnd;
        // OnNearDoor, OnDoorEnd, OnNearBox, OnEraser and OnOpenGoal all share GoStep. The current
        // _stepNumber decides which prompt, if any, they produce.
        _gameManager.playerClass.OnNearDoor += GoStep;
        _gameManager.OnDrawWall += ExitStep;
        _wall.OnDoorEnd += GoStep;
        // OnOpenWall has two handlers, and a multicast delegate calls them in subscription order.
        // GoStep therefore runs first, followed by OpenWallControl, which pauses the game and
        // later calls ExitStep.
        _gameManager.playerClass.OnOpenWall += GoStep;
        _gameManager.playerClass.OnOpenWall += OpenWallControl;
        _gameManager.playerClass.OnNearBox += GoStep;
        // The first box finishing its push calls GoOn, while the second box's OnBoxEnd2 opens the
        // load-button prompt.
        _box.OnBoxEnd += GoOn;
        _gameManager.playerClass.OnEraser += GoStep;
        _wall2.OnDoorErase += DrawDoor;
        _gameManager.playerClass.OnOpenGoal += GoStep;
        _goalButton.OnGoalButtonEnd += ExitStep;
        _gameManager.OnGoalEnd += GoStep;
        _gameManager.OnSaveScroll += GoStep;
        _box2.OnBoxEnd2 += LoadButtonHighlight;
        _gameManager.OnLoadButton += EndLoadButtonHighlight;
        // Reaching the end of the warp shows the exit prompt and, two seconds later, calls GoStep
        // again.
        _warp.OnWarpEnd += WarfEnd;
    }

    /// <summary>
    /// Removes exactly the subscriptions added in RegisterEvent. A handler left subscribed here
    /// would keep this object referenced by, and reacting to, the game manager and player events.
    /// </summary>
    public override void RelieveEvent()
    {
        _gameManager.OnTouchGround -= GoStep;
        _gameManager.playerClass.OnTouchGroundEnd -= GroundEnd;
        _gameManager.playerClass.OnNearDoor -= GoStep;
        _gameManager.OnDrawWall -= ExitStep;
        _wall.OnDoorEnd -= GoStep;
        _gameManager.playerClass.OnOpenWall -= GoStep;
        _gameManager.playerClass.OnOpenWall -= OpenWallControl;
        _gameManager.playerClass.OnNearBox -= GoStep;
        _box.OnBoxEnd -= GoOn;
        _gameManager.playerClass.OnEraser -= GoStep;
        _wall2.OnDoorErase -= DrawDoor;
        _gameManager.playerClass.OnOpenGoal -= GoStep;
        _goalButton.OnGoalButtonEnd -= ExitStep;
        _gameManager.OnGoalEnd -= GoStep;
        _gameManager.OnSaveScroll -= GoStep;
        _box2.OnBoxEnd2 -= LoadButtonHighlight;
        _gameManager.OnLoadButton -= EndLoadButtonHighlight;
        _warp.OnWarpEnd -= WarfEnd;
    }

    /// <summary>
    /// Step dispatcher. After the base step logic runs, it shows the prompt tied to the current
    /// _stepNumber. Steps 2, 5, 8, 9 and 13 raise the step themselves; the other steps rely on a
    /// later event or a side handler to do so.
    /// </summary>
    public override void GoStep()
    {
        // Runs before the switch, so the case taken reflects whatever _stepNumber holds once the
        // base class has run.
        base.GoStep();

        // No case exists for 1, 6, 10 or 11. Those steps are covered by ShowOpenDoorText,
        // OpenWallControl with ExitStep, the load-button handlers and DrawDoor, which raise the
        // step until the next event lands on a case here.
        switch (_stepNumber)
        {
            // Step 0 shows prompt 0. The second argument to TextOn differs per language and is
            // passed through unchanged.
            case 0:
                switch (AppInfomation.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][0], 3);  //0
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][0], 4);  //0
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][0], 2);  //0
                        break;
                    // Any country code other than Korea, Japan or China uses the USA text, so
                    // there is no dictionary lookup that could miss here.
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][0], 4);  //0
                        break;
                }
                break;
            case 2:
                switch (AppInfomation.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][1], 3);  //1
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][1], 3);  //1
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][1], 2);  //1
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][1], 2);  //1
                        break;
                }
                // Raising the step here means the next event that calls GoStep lands on case 3,
                // the door-button prompt.
                _stepNumber++;
                break;
            case 3:
                switch (AppInfomation.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][2], 1);  //2
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][2], 2);  //2
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][2], 1);  //2
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][2], 2);  //2
                        break;
                }
                break;
            case 4:
                switch (AppInfomation.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][3], 1);  //3
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][3], 2);  //3
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][3], 1);  //3
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][3], 1);  //3
                        break;
                }
                // Prompt 3 goes together with the box highlight. GoOn clears the highlight once
                // the box push ends.
                OnHighlight("box");

                break;
            case 5:
                switch (AppInfomation.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][4], 3);  //4
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][4], 4);  //4
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][4], 2);  //4
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][4], 3);  //4
                        break;
                 }
                // This moves past step 6, so the next GoStep call after the eraser prompt reaches
                // case 7.
                _stepNumber++;
                break;
            case 7:
                switch (AppInfomation.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][5], 2);  //5
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][5], 2);  //5
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][5], 2);  //5
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][5], 2);  //5
                        break;
                }
                // Lights the goal pad and moves the camera to it. No later handler in this class
                // turns the goal highlight off.
                OnHighlight("goal");
                break;
            // For this step, a language without an entry in the table makes the lookup throw, and
            // the catch falls back to the USA prompt. The USA key is always present after Start.
            case 8:
                try
                {
                    TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][11], 1); 
                }
                catch
                {
                    TextOn(tutorialTexts[CountryCode.USA.ToString()][11], 1);
                }
                _stepNumber++;
                break;
            case 9:
                switch(AppInfomation.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][6], 3);  //6
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][6], 2);  //6
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][6], 1);  //6
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][6], 4);  //6
                        break;
                }
                // Step 9 shows the save-scroll prompt. The next step is raised from
                // LoadButtonHighlight after the second box has been pushed.
                _stepNumber++;
                break;
            // Reached through EndLoadButtonHighlight, which raises the step and calls GoStep once
            // the overlay has faded out, and this shows the warp prompt.
            case 12:
                switch (AppInfomation.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][8], 1);  //8
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][8], 2);  //8
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][8], 1);  //8
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][8], 2);  //8
                        break;
                }
                break;
            case 13:
                switch (AppInfomation.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][9], 2);  //9
                        break;
                    case CountryCode.Japan:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][9], 2);  //9
                        break;
                    case CountryCode.China:
                        TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][9], 2);  //9
                        break;
                    default:
                        TextOn(tutorialTexts[CountryCode.USA.ToString()][9], 2);  //9
                        break;
                }
                
                // NextStep belongs to the base class and receives a 4-second value, while the step
                // is raised to 14 here for the call that comes later.
                StartCoroutine(NextStep(4.0f));
                _stepNumber ++;
                break;
            // Final step: it hides the prompt text.
            case 14:
                TextOff();
                break;
        }
    }

    /// <summary>
    /// Points the camera at a fixed world position for the named target, turns on that target's rim
    /// highlight and records it in the matching flag. A name not listed here does nothing.
    /// </summary>
    public override void OnHighlight(string name)
    {
        switch (name)
        {
            case "door":
                // Cleared before every FocusOn call so the camera is free to move to the given
                // position.
                GameManager.Instance.tempCameraFix = false;
                GameManager.Instance.FocusOn(new Vector3(-18.637f, 48f, -26.637f), 1f, false);
                _doorHighlight.OnRimColor();
                _isDoorHighlight = true;
                break;
            case "openWall":
                GameManager.Instance.tempCameraFix = false;
                GameManager.Instance.FocusOn(new Vector3(-16f, 52, -26), 1f, false);
                _openWallHighlight.OnRimColor();
                _isOpenWallHighlight = true;
                break;
            case "box":
                GameManager.Instance.tempCameraFix = false;
                GameManager.Instance.FocusOn(new Vector3(-9, 57, -27), 1f, false);
                _boxHighlight.OnRimColor();
                _isBoxHighlight = true;
                break;
            case "goal":
                GameManager.Instance.tempCameraFix = false;
                GameManager.Instance.FocusOn(new Vector3(-9, 59, -23), 1f, false);
                _goalHighlight.OnRimColor();
                _isGoalHighlight = true;
                break;
        }
    }

    /// <summary>
    /// Turns off only the highlights whose flag is set and then clears the flag. A second call in a
    /// row therefore makes no OffRimColor calls.
    /// </summary>
    public override void OffHighlight()
    {
        if (_isDoorHighlight)
        {
            _doorHighlight.OffRimColor();
            _isDoorHighlight = false;
        }
        if (_isOpenWallHighlight)
        {
            _openWallHighlight.OffRimColor();
            _isOpenWallHighlight = false;
        }
        if (_isBoxHighlight)
        {
            _boxHighlight.OffRimColor();
            _isBoxHighlight = false;
        }
        if (_isGoalHighlight)
        {
            _goalHighlight.OffRimColor();
            _isGoalHighlight = false;
        }
    }

    /// <summary>
    /// Handler for the player's ground-move end. It starts the open-door prompt by coroutine name
    /// rather than calling it directly.
    /// </summary>
    void GroundEnd()
    {
        // The string form of StartCoroutine lets the coroutine be stopped later by the same name.
        StartCoroutine("ShowOpenDoorText");
    }

    /// <summary>
    /// After a short delay, shows the draw-a-door prompt (index 10), highlights the door and raises
    /// the step.
    /// </summary>
    IEnumerator ShowOpenDoorText()
    {
        // The half-second wait keeps the prompt from appearing in the same frame that movement
        // ends.
        yield return new WaitForSeconds(0.5f);
        Pingpong();
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][10], 3);  //10
                break;
            case CountryCode.Japan:
                TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][10], 4);  //10
                break;
            case CountryCode.China:
                TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][10], 2);  //10
                break;
            default:
                TextOn(tutorialTexts[CountryCode.USA.ToString()][10], 3);  //10
                break;
        }
        OnHighlight("door");
        // Raised after the yield, so the step changes only once the prompt and highlight have been
        // shown.
        _stepNumber++;
    }

    /// <summary>
    /// Second handler on OnOpenWall. It highlights the opened wall and pauses the game while the
    /// camera focuses on it.
    /// </summary>
    void OpenWallControl()
    {
        OnHighlight("openWall");
        GameManager.Instance.pause = true;
        StartCoroutine("PlayerPlay");
    }

    /// <summary>
    /// Holds the pause for 0.8 seconds, lifts it, waits a further 0.2 seconds and then lets the
    /// base class end the step.
    /// </summary>
    IEnumerator PlayerPlay()
    {
        yield return new WaitForSeconds(0.8f);
        GameManager.Instance.pause = false;
        yield return new WaitForSeconds(0.2f);
        // ExitStep is also bound directly to OnDrawWall and OnGoalButtonEnd, so here it ends the
        // step for the wall-opening path.
        ExitStep();
    }

    /// <summary>
    /// Runs when the first box finishes its push. It clears the box highlight, shows the keep-going
    /// prompt (index 11) and raises the step.
    /// </summary>
    void GoOn()
    {
        Pingpong();
        OffHighlight();
        try
        {
            TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][11], 1);  //11
        }
        catch
        {
            TextOn(tutorialTexts[CountryCode.USA.ToString()][11], 1);  //11
        }
        // This raise, together with the next GoStep-bound event, moves the tutorial toward the
        // eraser prompt at case 5.
        _stepNumber++;
    }

    /* ------------------------------------------------------------------------------------------------- */
    // load button tutorial Highlight
    void LoadButtonHighlight()
    {
        // Passes zero to SetLoadTimer before pointing the player at the load button.
        GameManager.Instance.SetLoadTimer(0.0f);
        _loadBackground.gameObject.SetActive(true);

        // Fades the overlay to two-thirds alpha over one second. The pulse on the button starts
        // only after this fade completes.
        _loadBackground.DOFade(0.6666667f, 1.0f).OnComplete(() =>
        {
            // A loop count of -1 means the tween repeats forever. Yoyo makes the image swing
            // between its current color and light grey until EndLoadButtonHighlight kills it.
            _loadBaseImage.DOColor(new Color(0.78f, 0.78f, 0.78f, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
        });
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][7], 2);  //7
                break;
            case CountryCode.Japan:
                TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][7], 3);  //7
                break;
            case CountryCode.China:
                TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][7], 2);  //7
                break;
            default:
                TextOn(tutorialTexts[CountryCode.USA.ToString()][7], 3);  //7
                break;
        }
        // Raises the step so that EndLoadButtonHighlight's later increment lands on case 12.
        _stepNumber++;
    }

    /// <summary>
    /// Runs when the load button is pressed. It removes the erase box from the board, fades the
    /// overlay out, then raises the step and calls GoStep.
    /// </summary>
    void EndLoadButtonHighlight()
    {
        // Besides hiding the object, its board node drops the trigger reference and is marked
        // Empty, so the node stops acting as that object.
        _eraseBox.SetActive(false);
        Property property;
        property = _eraseBox.GetComponent<Property>();
        property.GetThisNode().triggerObj = null;
        property.GetThisNode().SetNodeTrigger(NodeTrigger.Empty);
        // The step is raised and GoStep called only after the one-second fade completes, so the
        // warp prompt appears once the overlay is gone.
        _loadBackground.DOFade(0.0f, 1.0f).OnComplete(() =>
        {
            _loadBackground.gameObject.SetActive(false);
            _stepNumber++;
            GoStep();
        });
        // The button color is reset first and then the infinite pulse tween is killed, so that the
        // button stays white rather than keeping a grey value left by the tween.
        _loadBaseImage.color = new Color(1f, 1f, 1f, 1f);
        _loadBaseImage.DOKill();
    }
    /* ------------------------------------------------------------------------------------------------- */

    // warp tutorial
    void DrawDoor()
    {
        Pingpong();
        OffHighlight();
        switch (AppInfomation.Instance.countryCode)
        {
            case CountryCode.Korea:
                TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][12], 1);  //12
                break;
            case CountryCode.Japan:
                TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][12], 2);  //12
                break;
            case CountryCode.China:
                TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][12], 1);  //12
                break;
            default:
                TextOn(tutorialTexts[CountryCode.USA.ToString()][12], 1);  //12
                break;
        }
        _stepNumber++;
    }

    /// <summary>
    /// Runs at the end of the warp. It shows the exit prompt (index 13), falling back to USA text
    /// if the language has no entry, raises the step and schedules the next GoStep.
    /// </summary>
    void WarfEnd()
    {
        Pingpong();
        try
        {
            TextOn(tutorialTexts[AppInfomation.Instance.countryCode.ToString()][13], 1);  //13
        }
        catch
        {
            TextOn(tutorialTexts[CountryCode.USA.ToString()][13], 1);  //13
        }
        _stepNumber++;
        // Started by name like the other coroutines in this class. The step is already raised, so
        // the delayed GoStep sees the new value.
        StartCoroutine("EndWarf");
    }

    /// <summary>
    /// Waits two seconds and then calls GoStep. With the step at 13, that call shows the puzzle
    /// prompt and starts the four-second NextStep coroutine.
    /// </summary>
    IEnumerator EndWarf()
    {
        yield return new WaitForSeconds(2.0f);
        GoStep();
    }
}
