/*
 * Builds both the MapRegist and the MapPlay scene with one method. It creates a 16 by 16 grid, the
 * map from MapInfoPrefabs, a background canvas, an orthographic main camera and a top-down jump
 * camera, a waypoint marker, and a UI canvas whose buttons all call into GameManager. Only the
 * grid is held inactive while it is sized. The name of the active scene decides the clear screen:
 * register buttons for MapRegist, or voting buttons backed by a MapVote component otherwise.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    // A user's planet: MapInfo builds the map that User holds from its prefabs, and GameManager runs
    // it. MapRegist (the owner's try before registering) and MapPlay (another's planet) share it.
    [Scene("MapRegist")]
    [Scene("MapPlay")]
    static void MapPlay()
    {
        // The object starts active; a null parent leaves it at the scene root.
        GameObject Go(string name, Transform parent = null, string tag = "Untagged")
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.SetParent(parent);
            return go;
        }
        Button UiButton(string name, Transform parent)
        {
            // A bare button with no label; its Image serves as the button's graphic.
            var go = Ui(name, parent);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }
        // The grid is sized and cut before it wakes.
        var grid = Go("GridManager");
        grid.SetActive(false);
        var gridManager = grid.AddComponent<GridManager>();
        // 16 rows and 16 columns of 2-unit cells give a board 32 units on a side.
        gridManager.numOfRows = 16;
        gridManager.numOfColumns = 16;
        gridManager.gridCellSize = 2;
        grid.SetActive(true);

        // MapInfo comes before GameManager, so the heroes exist when GameManager starts.
        var mapInfo = MapInfoPrefabs();

        var background = Go("Bg_Canvas");
        var backgroundCanvas = background.AddComponent<Canvas>();
        UiWith<Image>("Background", background.transform);

        // The cameras look down on the board as the stages' do.
        var mainCam = Go("MainCamera", null, "MainCamera").AddComponent<Camera>();
        mainCam.orthographic = true;
        // An orthographic size of 8.5 shows 17 world units from the top of the screen to the
        // bottom.
        mainCam.orthographicSize = 8.5f;
        // With pitch 45 and yaw 45, the line of sight points along about (0.5, -0.71, 0.5), so
        // from (-34, 50, -34) it meets the ground near (1.4, 0, 1.4).
        mainCam.transform.position = new Vector3(-34, 50, -34);
        mainCam.transform.eulerAngles = new Vector3(45, 45, 0);
        mainCam.gameObject.AddComponent<CameraZoomPinch>();
        var jumpModeCam = Go("JumpModeCamera").AddComponent<Camera>();
        // A pitch of 90 looks straight down; this camera stays off until something switches it on.
        jumpModeCam.transform.eulerAngles = new Vector3(90, 0, 0);
        jumpModeCam.gameObject.SetActive(false);

        var wayPoint = Go("WayPoint").AddComponent<WayPoint>();
        wayPoint.render = Go("Sprite", wayPoint.transform).AddComponent<SpriteRenderer>();
        // _transform is the sprite child's transform, not the waypoint root's.
        wayPoint._transform = wayPoint.render.transform;

        var canvas = Go("UICanvas");
        var uiCanvas = canvas.AddComponent<Canvas>();
        var ui = canvas.transform;

        // The fields set below are assigned on the same frame, so they are in place by the time
        // GameManager's Start runs.
        var game = Go("GameManager").AddComponent<GameManager>();
        game.mainCam = mainCam;
        game.jumpModeCam = jumpModeCam;
        game.uiCanvas = uiCanvas;
        game.backgroundCanvas = backgroundCanvas;
        game.wayPoint = wayPoint.gameObject;

        var startUI = UiWith<CanvasGroup>("StartUI", ui);
        UiButton("Button", startUI.transform).onClick.AddListener(game.GameStart);
        UiWith<Image>("Image", startUI.transform);
        UiWith<Image>("Icon", startUI.transform);
        UiWith<Image>("LineUp", startUI.transform);
        UiWith<Image>("LineDown", startUI.transform);
        UiWith<Text>("StageText", startUI.transform);
        UiWith<Text>("HintText", startUI.transform);
        game.startUI = startUI.gameObject;
        // ClearUI is hidden, but its children are active, so they appear together with it.
        var clearUI = UiWith<CanvasGroup>("ClearUI", ui, false);
        UiWith<Image>("Thumbnail", clearUI.transform, false);
        UiWith<Text>("StageText", clearUI.transform);
        UiWith<Text>("HintText", clearUI.transform);
        game.clearUI = clearUI.gameObject;
        game.stageNameUI = Ui("StageName", ui).transform;
        UiWith<Text>("Text", game.stageNameUI);

        game.pauseBtn = UiButton("PauseBtn", ui);
        game.penBtn = UiButton("PenBtn", ui);
        game.penImage = game.penBtn.GetComponent<Image>();
        game.penCapacityTxt = UiWith<TextMeshProUGUI>("PenCapacityTxt", game.penBtn.transform);
        game.penMask = Ui("PenMask", game.penBtn.transform).transform;
        game.penValue = UiWith<Image>("PenValue", game.penMask);
        // Both pen sprite slots are left empty here.
        game.penSprite = new Sprite[2];
        game.swapBtnObj = Ui("SwapBtn", ui);
        game.swapFrontGruop = Ui("Front", game.swapBtnObj.transform).transform;
        game.swapBackGruop = Ui("Back", game.swapBtnObj.transform).transform;
        // Index 0 holds Mongdang on the front group and index 1 Duckchun on the back group; both
        // buttons call CharacterSwap.
        game.swapImage = new[] { UiButton("Mongdang", game.swapFrontGruop).GetComponent<Image>(), UiButton("Duckchun", game.swapBackGruop).GetComponent<Image>() };
        game.swapImage[0].GetComponent<Button>().onClick.AddListener(game.CharacterSwap);
        game.swapImage[1].GetComponent<Button>().onClick.AddListener(game.CharacterSwap);

        game._loadUI = Ui("LoadUI", ui);
        UiWith<Image>("Background", game._loadUI.transform);
        UiWith<Image>("Base", game._loadUI.transform);
        UiButton("LoadButton", game._loadUI.transform).onClick.AddListener(game.Load);
        game.loadText = UiWith<TextMeshProUGUI>("LoadText", game._loadUI.transform);
        game.loadImage = UiWith<Image>("LoadImage", ui);
        game.savePointPopUp = Ui("SavePointPopUp", ui, false);
        // PayBtn is the only button that calls LoadPaid.
        UiButton("PayBtn", game.savePointPopUp.transform).onClick.AddListener(game.LoadPaid);
        game.savePointPayText = UiWith<TextMeshProUGUI>("PayText", game.savePointPopUp.transform);
        game.savePointNoticeText = UiWith<TextMeshProUGUI>("NoticeText", game.savePointPopUp.transform);
        game._solutionPopUp = Ui("SolutionPopUp", ui, false);
        game._calculateUI = Ui("CalculateUI", ui, false);

        // The action icons over a trigger: each is tagged UI and hands itself to ClickGround, which
        // sends TriggerOn1..4 for UI1..UI4.
        game.ui = new GameObject[9];
        for (int i = 0; i < game.ui.Length; i++)
        {
            game.ui[i] = Ui("Icons" + i, ui, false);
            for (int n = 1; n <= 4; n++)
            {
                var icon = UiButton("UI" + n, game.ui[i].transform);
                icon.tag = "UI";
                // icon is declared inside the loop body, so each listener passes its own button to
                // ClickGround.
                icon.onClick.AddListener(() => game.ClickGround(icon.gameObject));
            }
        }
        game.disableUI = new[] { Ui("Disable0", ui, false), Ui("Disable1", ui, false) };

        // The clear screen: the owner's try asks to register the map; another's planet takes the
        // votes and sends them with the clear.
        if (SceneManager.GetActiveScene().name == "MapRegist")
        {
            UiButton("YesBtn", clearUI.transform).onClick.AddListener(() => game.Regist(true));
            UiButton("NoBtn", clearUI.transform).onClick.AddListener(() => game.Regist(false));
        }
        else
        {
            var vote = game.gameObject.AddComponent<MapVote>();
            // The array order sets the button names: Vote0 like, Vote1 unlike, Vote2 hard, Vote3
            // easy, and voteImage keeps the same order.
            UnityAction[] votes = { vote.ClickLike, vote.ClickUnlike, vote.ClickHard, vote.ClickEasy };
            vote.voteImage = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                var button = UiButton("Vote" + i, clearUI.transform);
                button.onClick.AddListener(votes[i]);
                vote.voteImage[i] = button.GetComponent<Image>();
            }
            // OkBtn sends the votes with game.Vote.
            UiButton("OkBtn", clearUI.transform).onClick.AddListener(game.Vote);
        }

        // Its Start reads the StageManager that GameManager's Start makes when none is kept.
        Go("GameSoundManager").AddComponent<GameSoundManager>();
    }
}
