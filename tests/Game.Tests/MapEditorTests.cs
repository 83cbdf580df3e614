using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The map editor as a user works it: taps on the board and the buttons the editor shows.
public class MapEditorTests
{
    static MapEditor Editor => MapEditor.Instance;
    static GridManager Grid => GridManager.Instance;

    // Opens the editor of slot 0 with crystals to spend; the slot starts with three grass
    // blocks (3 crystals each), Mongdang and the goal.
    static void Open()
    {
        Run.Start("MapEditor", 0.5f);
        User.Instance.SetUserCrystal(1000);
        SceneManager.LoadScene("MapEditor");
        Engine.Run(0.5f);
    }

    // A finger down, held a frame and lifted on the top of cell (x, z) at height y. The point is
    // nudged off the cell's diagonal so the ray never grazes a neighbour's edge.
    static void Tap(float x, float y, float z)
    {
        var screen = Camera.main.WorldToScreenPoint(new Vector3(x + 0.3f, y, z - 0.3f));
        foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Stationary, TouchPhase.Ended })
        {
            Input.SetTouches(new Touch { position = screen, phase = phase });
            Engine.Step();
        }
        Input.SetTouches();
        Engine.Step();
    }

    // Presses a button that is shown: the panel itself or its child of that name.
    static void Press(GameObject panel, string name = null)
    {
        var button = name == null ? panel.transform : panel.transform.Find(name);
        Assert.True(button.gameObject.activeInHierarchy, button.name);
        button.GetComponent<Button>().onClick.Invoke();
    }

    // Picks a piece as its inventory button does and taps where it goes, on the grid (y -0.9)
    // or on a block's top (y 1).
    static void Place(Action pick, float x, float y, float z)
    {
        pick();
        Tap(x, y, z);
    }

    // Paints a row of grass blocks along x at z.
    static void Row(float z, params float[] xs)
    {
        Editor.SetObjectBlock(0);
        foreach (var x in xs) Tap(x, -0.9f, z);
        Editor.SetObjectBlock(0);
    }

    [Fact]
    public void PlacesBlocksTriggersAndCharactersForTheirCost()
    {
        Open();
        Assert.Equal(991, (int)Editor.remainingCost);
        Place(() => Editor.SetObjectBlock(0), 9, -0.9f, 9);
        Tap(11, -0.9f, 9);
        Editor.SetObjectBlock(0);
        Assert.Equal(5, Grid.floorList.Count);
        Assert.Equal(985, (int)Editor.remainingCost);

        Place(() => Editor.SetObjectTrigger(5), 9, 1, 9);
        Assert.Equal(new Vector3(9, 1, 9), Grid.inkPotList[0].transform.position);
        Place(() => Editor.SetObjectCharacter(1), 5, 1, 5);
        Assert.Equal(new Vector3(5, 1, 5), Grid.duckchun.transform.position);
        Place(() => Editor.SetObjectTrigger(19), 11, 1, 9);
        Assert.Single(Grid.penguinAList);
        Assert.Equal(985 - 35 - 200 - 125, (int)Editor.remainingCost);

        // Duckchun and the shadow exclude each other.
        Editor.SetObjectCharacter(2);
        Assert.Null(Editor.GetSelectObj());
        Assert.Equal("Duckchun is already installed.", Editor.noticeText.text);
    }

    [Fact]
    public void ErasesMovesRotatesAndBuildsOnTheLayerAbove()
    {
        Open();
        Place(() => Editor.SetObjectBlock(3), 9, -0.9f, 9);
        Tap(13, -0.9f, 9);
        Editor.SetObjectBlock(3);
        Place(() => Editor.SetObjectTrigger(12), 9, 1, 9);
        int cost = Editor.remainingCost;

        Editor.EraseMode();
        Tap(13, 1, 9);
        Editor.EraseMode();
        Assert.False(Grid.GetNode(new Vector3(13, 0, 9)).tileObj);
        Assert.Equal(cost + 3, (int)Editor.remainingCost);

        // A tap selects the rain altar; it turns a quarter, then moves onto Mongdang's row.
        Tap(9, 1, 9);
        var altar = Editor.GetSelectTrigger();
        Assert.Equal("RainAltar", altar.tag);
        Press(Editor.triggerBtn, "RotateLeftBtn");
        Engine.Run(0.5f);
        Assert.Equal(90, Mathf.Round(altar.eulerAngles.y));
        Press(Editor.triggerBtn, "MoveBtn");
        Tap(5, 1, 5);
        Assert.Equal(new Vector3(5, 1, 5), altar.position);
        Assert.Equal(NodeTrigger.RainAltar, Grid.GetNode(altar.position).GetNodeTrigger());

        // A tier 3 planet builds up to height 4: a block goes on the desert block the altar left.
        User.Instance.SetMapTier(3);
        Press(Editor.mapBtns, "GridUpBtn");
        Engine.Run(0.5f);
        Place(() => Editor.SetObjectBlock(0), 9, 1, 9);
        Editor.SetObjectBlock(0);
        Assert.Equal(2, Grid.GetNode(new Vector3(9, 0, 9)).GetFloor());
        Press(Editor.mapBtns, "GridDownBtn");
        Engine.Run(0.5f);
        Assert.Equal(0, Editor._gridObj.position.y);
    }

    [Fact]
    public void TheGoalAndAnOpenWallAreSelectedAndTheGoalMovesByItsButton()
    {
        Open();
        Tap(7, 1, 5);
        var goal = Editor.GetSelectTrigger();
        Assert.Same(Grid.mapEditorGoal.transform, goal);
        Press(Editor.triggerBtnNoRotate, "MoveBtn");
        Tap(5, 1, 5);
        Assert.Equal(new Vector3(5, 1, 5), goal.position);
        Assert.Equal(NodeTrigger.MapEditorGoal, Grid.GetNode(goal.position).GetNodeTrigger());

        // An open wall where the goal stood is selected, and after it the goal again.
        Place(() => Editor.SetObjectTrigger(6), 7, 1, 5);
        Editor.ReturnType();
        Tap(7, 1, 5);
        Assert.Equal("OpenWall", Editor.GetSelectTrigger().tag);
        Tap(5, 1, 5);
        Assert.Same(goal, Editor.GetSelectTrigger());
    }

    [Fact]
    public void SetsTheTimesOfWaterDropTileInkPotAndRainAltarAndThePens()
    {
        Open();
        Row(9, 9, 11);
        Place(() => Editor.SetObjectTrigger(4), 5, -0.9f, 13);
        Place(() => Editor.SetObjectTrigger(18), 9, -0.9f, 13);
        Place(() => Editor.SetObjectTrigger(5), 9, 1, 9);
        Place(() => Editor.SetObjectTrigger(12), 11, 1, 9);
        Editor.ReturnType();

        // Each selection shows its panel, whose - and + buttons step the time.
        Tap(5, 1, 13);
        Press(Editor.waterBtn, "PlusBtn");
        Press(Editor.waterBtn, "PlusBtn");
        Assert.Equal("5", Editor.waterTime.text);
        Tap(9, 0.5f, 13);
        Press(Editor.dropTileBtn, "MinusBtn");
        Press(Editor.dropTileBtn, "MinusBtn");
        Assert.Equal("3", Editor.dropTileTime.text);
        Tap(9, 1, 9);
        Press(Editor.inkPotBtn, "PlusBtn");
        Press(Editor.inkPotBtn, "PlusBtn");
        Assert.Equal("12", Editor.inkPotTime.text);
        Tap(11, 1, 9);
        Press(Editor.rainAltarBtn, "MinusBtn");
        Assert.Equal("9", Editor.rainAltarTime.text);
        Press(Editor.editorBtns.gameObject, "PlusBtn");
        Assert.Equal("11", Editor.penText.text);

        Editor.SaveMapInfo();
        string map = User.Instance.GetUserTempMapInfo(0);
        Assert.StartsWith("2;11;", map);
        Assert.Contains("Water_5,0,13_5", map);
        Assert.Contains("DropTile_9,0,13_3", map);
    }

    [Fact]
    public void LinksWarpsGolemAndAltarButtonAndWallAndAMovingBlocksGoal()
    {
        Open();
        Row(9, 5, 7, 9, 11, 13);
        Row(13, 5, 7, 9);
        Place(() => Editor.SetObjectTrigger(8), 5, 1, 9);
        Tap(9, 1, 9);
        Place(() => Editor.SetObjectTrigger(11), 11, 1, 9);
        Place(() => Editor.SetObjectTrigger(13), 13, 1, 9);
        Place(() => Editor.SetObjectTrigger(6), 5, 1, 13);
        Place(() => Editor.SetObjectTrigger(7), 9, 1, 13);
        Place(() => Editor.SetObjectTrigger(16), 13, -0.9f, 13);
        Editor.ReturnType();
        Warp Warp(float x) => Grid.GetNode(new Vector3(x, 1, 9)).triggerObj.GetComponent<Warp>();

        // Each link: select by a tap, press the link button, tap the other end.
        Tap(5, 1, 9);
        Press(Editor.warpConnectBtn);
        Tap(9, 1, 9);
        Assert.Same(Warp(9), Warp(5).connectWarp);

        Tap(11, 1, 9);
        Press(Editor.golemConnectBtn);
        Tap(13, 1, 9);
        Assert.Same(Grid.fireAltarList[0].GetComponent<Altar>(), Grid.golemList[0].GetComponent<Golem>().altar[0]);

        Tap(9, 1, 13);
        Press(Editor.openWallConnectBtn);
        Tap(5, 1, 13);
        Assert.Same(Grid.openWallList[0], Grid.openWallButtonList[0].GetComponent<OpenWallButton>().openWall);

        Tap(13, 0.5f, 13);
        Press(Editor.movingBlockBtn);
        Tap(15, -0.9f, 13);
        Assert.Equal(new Vector3(15, 0, 13), Grid.movingBlockList[0].GetComponent<MovingBlock>().goalPosition);
        Assert.Single(Editor.movingBlockTurnPointList);

        Editor.SaveMapInfo();
        Assert.Contains("MovingBlock_13,0,13_15,0,13", User.Instance.GetUserTempMapInfo(0));
    }

    // Erasing one of two altars that a golem links leaves the golem the other one, and the map saves.
    [Fact]
    public void ErasedAltarLeavesItsGolemAndTheMapSaves()
    {
        Open();
        Row(9, 9, 11, 13);
        Place(() => Editor.SetObjectTrigger(11), 9, 1, 9);
        Place(() => Editor.SetObjectTrigger(13), 11, 1, 9);
        Tap(13, 1, 9);
        Editor.ReturnType();
        Tap(9, 1, 9);
        Press(Editor.golemConnectBtn);
        Tap(11, 1, 9);
        // A loaded map can link a golem to two altars (MapInfo.SetMap); the editor's button links one.
        var golem = Grid.golemList[0].GetComponent<Golem>();
        golem.altar = new[] { golem.altar[0], Grid.GetNode(new Vector3(13, 1, 9)).triggerObj.GetComponent<Altar>() };

        Tap(11, 1, 9);
        Press(Editor.triggerBtn, "EraseBtn");
        Editor.SaveMapInfo();
        Assert.Equal(new Vector3(13, 1, 9), Assert.Single(golem.altar).transform.position);
        Assert.Contains("Golem_9,1,9", User.Instance.GetUserTempMapInfo(0));
    }

    // A loaded piece without a rim (an erase property) is selected, and the editor still takes taps.
    [Fact]
    public void SelectingATriggerWithoutARimKeepsTheEditorGoing()
    {
        Open();
        Row(9, 9);
        Editor.SaveMapInfo();
        User.Instance.SetUserTempMapInfo(0, User.Instance.GetUserTempMapInfo(0) + ";EraseProperty_9,1,9_0");
        Editor.EditorButton(2);
        Editor.editorPopUpYesButton.onClick.Invoke();
        Tap(9, 1, 9);
        Assert.Equal("EraseProperty", Editor.GetSelectTrigger().tag);
        Place(() => Editor.SetObjectBlock(0), 11, -0.9f, 9);
        Assert.Equal(5, Grid.floorList.Count);
    }

    [Fact]
    public void SavesToTheSlotClearsAndLoadsItBack()
    {
        Open();
        Row(9, 9, 11);
        Place(() => Editor.SetObjectTrigger(8), 9, 1, 9);
        Tap(11, 1, 9);
        Editor.ReturnType();
        Tap(9, 1, 9);
        Press(Editor.warpConnectBtn);
        Tap(11, 1, 9);
        Editor.EditorButton(1);
        Editor.editorPopUpYesButton.onClick.Invoke();
        string map = ObscuredPrefs.GetString("TempMapInfo0");
        Assert.Contains("GrassFloor_11,0,9_0", map);
        Assert.Contains("Warp_9,1,9_0_AB_1", map);

        Editor.EditorButton(3);
        Editor.editorPopUpYesButton.onClick.Invoke();
        Assert.Empty(Grid.floorList);
        Assert.Null(Grid.mongdang);
        Assert.Equal(1000, (int)Editor.remainingCost);

        Editor.EditorButton(2);
        Editor.editorPopUpYesButton.onClick.Invoke();
        Assert.Equal(5, Grid.floorList.Count);
        Assert.NotNull(Grid.mongdang);
        Assert.Equal(new Vector3(11, 1, 9), Grid.GetNode(new Vector3(9, 1, 9)).triggerObj.GetComponent<Warp>().connectWarp.transform.position);

        // The next start of the program opens the editor on the saved slot.
        Scenes.Start("MapEditor", 0.5f);
        Assert.Equal(5, Grid.floorList.Count);
        Assert.Equal(2, Grid.warpList.Count);
    }

    [Fact]
    public void TheQuickBarKeepsWhatIsEquipped()
    {
        Open();
        var inventory = MapEditorInventory.Instance;
        Press(Editor.blockOpenBtn);
        inventory.ClickItemBlock(5);
        Press(inventory.blockInventory.gameObject, "CloseBtn");
        Press(Editor.triggerOpenBtn);
        inventory.ClickItemTrigger(8);
        inventory.ClickItemTrigger(4);
        inventory.ClickItemTrigger(8);
        Press(inventory.triggerInventory.gameObject, "CloseBtn");
        Assert.True(Editor.blockOpenBtn.activeSelf && Editor.triggerOpenBtn.activeSelf);
        Assert.Equal("5;-1;-1;-1", ObscuredPrefs.GetString("EquipInfoBlock"));
        Assert.Equal("-1;4;-1;-1;-1;-1", ObscuredPrefs.GetString("EquipInfoTrigger"));

        Scenes.Start("MapEditor", 0.5f);
        MapEditorInventory.Instance.ClickEquipBlock(0);
        Assert.True(Editor.build);
        Tap(9, -0.9f, 9);
        Assert.Equal("DesertFloor_2", Grid.GetNode(new Vector3(9, 0, 9)).tileObj.name);
        MapEditorInventory.Instance.ClickEquipTrigger(1);
        Tap(11, -0.9f, 9);
        Assert.Equal("Water", Grid.GetNode(new Vector3(11, 0, 9)).tileObj.name);
    }

    [Fact]
    public void PausesSwitchesTheSoundAndGoesBackToTheLobby()
    {
        Open();
        var pause = UnityEngine.Object.FindObjectOfType<MapEditorPause>();
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Input.SetKey(KeyCode.Escape, false);
        Engine.Run(1f);
        Assert.True(pause.pauseUI.activeSelf);

        pause.BGMSound();
        pause.FXSound();
        Assert.False(SoundManager.Instance.soundBGM);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundBGM"));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundFX"));
        pause.FXSound();
        Assert.True(SoundManager.Instance.soundFX);

        pause.GoToLobby();
        Engine.Run(0.6f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Equal("001_Intro", Manager.Instance.loadingSceneName);
        Assert.False(Manager.Instance.isEditor);
    }

    [Fact]
    public void TestPlayOpensMapRegistWithTheSavedMap()
    {
        Open();
        Row(9, 9);
        Place(() => Editor.SetObjectCharacter(1), 9, 1, 9);
        Press(Editor.upperBar.gameObject, "RegistOpenBtn");
        Press(Editor.registPopUp, "RegistButton");
        Engine.Run(0.6f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Contains("Duckchun_9,1,9", User.Instance.GetPlayMapInfo());
        Engine.Run(10f);
        Assert.Equal("MapRegist", SceneManager.GetActiveScene().name);
        Assert.NotNull(GridManager.Instance.duckchun);
    }
}
