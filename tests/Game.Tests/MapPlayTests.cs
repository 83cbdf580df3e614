/*
 * Plays whole maps through the engine's frame stepper and checks the game's singleton state. Each
 * test builds a map text with Floors plus placed objects and hands it to Play, which loads the
 * MapPlay scene and presses start. The test then taps tiles, triggers or action icons, running
 * simulated time after each input so walks and animations settle before the asserts. Touches reach
 * the game through Input.SetTouches, one frame at a time. The server-backed tests start the
 * program at its initialization scene against a local GameServer named by GAME_SERVER, and Dispose
 * tears that down after every test.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapPlayTests : IDisposable
{
    /// <summary>
    /// Runs after every test. Login starts a server only while GAME_SERVER is unset, so clearing
    /// the variable here makes the next test's first Login start a fresh, empty one.
    /// </summary>
    public void Dispose() { GameServer.Stop(); Environment.SetEnvironmentVariable("GAME_SERVER", null); }

    // The map User holds is played and its start button pressed.
    internal static void Play(string map)
    {
        Run.MapPlay(map);
        // The two seconds after the press let the start play out before the test's first input.
        Press(Game.startUI.transform.Find("Button"), 2);
    }

    /// <summary>
    /// Each space of an "x z" pair becomes ",0,", so Floors("3 5", "5 5") gives
    /// "0;10;GrassFloor_3,0,5_0;GrassFloor_5,0,5_0". Tests append further ";"-separated objects
    /// after it.
    /// </summary>
    static string Floors(params string[] xz)
    {
        string s = "0;10";
        foreach (var p in xz) s += ";GrassFloor_" + p.Replace(" ", ",0,") + "_0";
        return s;
    }

    static GameManager Game => GameManager.Instance;
    /// <summary>
    /// The character taps move unless a swap button has handed them to Duckchun.
    /// </summary>
    static Player Hero => Game.mongdangClass;
    static Vector3 HeroAt => Game.mongdangTransform.position;
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Nodes are looked up by x and z at height 0, so a floor written "3 5" is At(3, 5) whatever
    /// height its objects stand at.
    /// </summary>
    internal static Node At(float x, float z) => GridManager.Instance.GetNode(new Vector3(x, 0, z));
    static PenguinAB Penguin(string tag) => GameObject.FindWithTag(tag).GetComponent<PenguinAB>();
    /// <summary>
    /// Invokes onClick directly rather than through a screen hit, then runs the given seconds so
    /// the click's effect has played out.
    /// </summary>
    static void Press(Component button, float seconds = 1) { button.GetComponent<Button>().onClick.Invoke(); Engine.Run(seconds); }
    /// <summary>
    /// Goes through ClickGround, the same entry a screen tap reaches. The default three seconds
    /// lets a walk of a few tiles finish.
    /// </summary>
    static void Tap(GameObject obj, float seconds = 3) { Game.ClickGround(obj); Engine.Run(seconds); }
    /// <summary>
    /// Taps the tile's floor object. Walls, pots and altars are tapped through triggerObj instead.
    /// </summary>
    static void Tap(float x, float z, float seconds = 3) => Tap(At(x, z).tileObj, seconds);
    // The action icon shown over the trigger the hero faces.
    static void Icon(int ui, string name, float seconds = 3) => Press(Game.ui[ui].transform.Find(name), seconds);
    /// <summary>
    /// The 0.05 tolerance absorbs float drift left by movement, and the message shows both vectors
    /// on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected + " != " + actual);

    static void Until(System.Func<bool> done, float seconds = 10)
    {
        // Counts 60 steps to a second, so the default of 10 allows at most 600 steps. The loop
        // stops early once done holds.
        for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step();
        // Checked once more so that running out of steps fails the test instead of passing
        // silently.
        Assert.True(done());
    }

    /// <summary>
    /// deltaTime is one frame, so the delta reads as motion made within a single step.
    /// </summary>
    static Touch Finger(int id, Vector2 at, Vector2 moved, TouchPhase phase) =>
        new Touch { fingerId = id, position = at, deltaPosition = moved, deltaTime = Engine.FrameTime, phase = phase };

    // The fingers on the screen for one frame.
    static void Fingers(params Touch[] touches) { Input.SetTouches(touches); Engine.Step(); }

    // One finger strokes over the screen from the middle.
    static void Swipe(float dx, float dy)
    {
        // Frame one puts the finger down, frame two moves it the whole (dx, dy) at once, and the
        // empty frame three lifts it.
        var from = new Vector2(540, 960);
        Fingers(Finger(0, from, Vector2.zero, TouchPhase.Began));
        Fingers(Finger(0, from + new Vector2(dx, dy), new Vector2(dx, dy), TouchPhase.Moved));
        Fingers();
    }

    [Fact]
    public void SwapHandsTheTapsToTheOtherCharacter()
    {
        Play(Floors("3 5", "5 5", "3 9", "5 9") + ";Mongdang_3,1,5_0,0,0;Duckchun_3,1,9_0,0,0");
        // swapImage[0] hands the taps to Duckchun. The hero staying on 3,5 shows that only
        // Duckchun walked.
        Press(Game.swapImage[0]);
        Tap(5, 9);
        Near(new Vector3(5, 1, 9), Game.duckchunTransform.position);
        Near(new Vector3(3, 1, 5), HeroAt);
        // swapImage[1] hands the taps back, and Duckchun now keeps his place.
        Press(Game.swapImage[1]);
        Tap(5, 5);
        Near(new Vector3(5, 1, 5), HeroAt);
        Near(new Vector3(5, 1, 9), Game.duckchunTransform.position);
    }

    [Fact]
    public void DuckchunWhoTapsAWallStopsInFrontOfIt()
    {
        Play(Floors("3 5", "3 9", "5 9") + ";Wall_5,1,9_0,90,0_0;Mongdang_3,1,5_0,0,0;Duckchun_3,1,9_0,90,0");
        Press(Game.swapImage[0]);
        // Tapping the wall's trigger walks Duckchun toward it. He must stay on 3,9, idle, with his
        // walk sound stopped.
        Tap(At(5, 9).triggerObj);
        Near(new Vector3(3, 1, 9), Game.duckchunTransform.position);
        Assert.Equal(PlayerStateType.Idle, Game.duckchunClass.curState);
        Assert.False(Game.duckchunClass.walkAudio.isPlaying);
    }

    [Fact]
    public void AHeroWhoShookHisHeadWalksAtTheNextTap()
    {
        // No path reaches the tile raised to height 4.
        Play("0;10;GrassFloor_3,0,5_0;GrassFloor_5,0,5_0;GrassFloor_3,4,7_0;Mongdang_3,1,5_0,90,0");
        // The tap on the unreachable tile ends in the head shake. The next tap must still walk the
        // hero to 5,5.
        Tap(3, 7, 2);
        Tap(5, 5, 2);
        Near(new Vector3(5, 1, 5), HeroAt);
    }

    [Fact]
    public void PensDrawADoorToWalkThroughAndAPortalPairToStepInto()
    {
        Play(Floors("3 5", "3 7", "5 5", "5 7", "5 9", "7 5", "7 7", "7 9") + ";Wall_5,1,5_0,90,0_0;Wall_5,1,7_0,90,0_1;Wall_5,1,9_0,90,0_2;Mongdang_3,1,5_0,90,0");
        // Facing the wall at 5,5 and pressing UI1 draws a door. penCapacity reads 9 after the door
        // and 7 after the two portals, so each drawing here costs one pen.
        Tap(At(5, 5).triggerObj);
        Icon(0, "UI1");
        Assert.Equal(9, (int)Game.penCapacity);
        Assert.Equal(NodeTrigger.Door, At(5, 5).GetNodeTrigger());
        // The door makes 5,5 passable, so the hero can walk around to 7,9. Five seconds covers the
        // longer path.
        Tap(7, 9, 5);
        Near(new Vector3(7, 1, 9), HeroAt);
        // A portal opens on the side it is drawn from; stepping into one comes out of the other.
        Tap(At(5, 9).triggerObj);
        Icon(0, "UI2");
        // From 3,7 the hero faces the wall at 5,7 from the west, where the second portal opens.
        Tap(3, 7, 6);
        Tap(At(5, 7).triggerObj);
        Icon(0, "UI2");
        Assert.Equal(7, (int)Game.penCapacity);
        Assert.Equal(NodeTrigger.Portal, At(5, 7).GetNodeTrigger());
        // Stepping into the portal at 5,7 brings the hero out at 7,9, beside the first portal.
        Tap(At(5, 7).triggerObj, 5);
        Near(new Vector3(7, 1, 9), HeroAt);
    }

    [Fact]
    public void InkFromThePotBridgesTheWaterForItsTime()
    {
        Play(Floors("3 5", "3 7", "9 5") + ";Water_5,0,5_4;Water_7,0,5_4;InkPot_3,1,7_0,0,0_10_0;Mongdang_3,1,5_0,90,0");
        Tap(At(3, 7).triggerObj);
        // Icon 3 takes ink from the pot, which GetInkOn then reports.
        Icon(3, "UI1");
        Assert.True(Hero.GetInkOn());
        Tap(5, 5);
        // Icon 4 drops the ink on the water, and the hero no longer holds it. One drop turns both
        // connected water tiles into WaterFloor.
        Icon(4, "UI1", 2);
        Assert.False(Hero.GetInkOn());
        Assert.Equal(NodeType.WaterFloor, At(5, 5).GetNodeType());
        Assert.Equal(NodeType.WaterFloor, At(7, 5).GetNodeType());
        Tap(9, 5);
        Near(new Vector3(9, 1, 5), HeroAt);
        // Two more seconds and the bridge has lapsed, so 5,5 is plain Water again.
        Engine.Run(2);
        Assert.Equal(NodeType.Water, At(5, 5).GetNodeType());
    }

    [Fact]
    public void InkDroppedOnWaterAtTheGridEdgeFacingOutwardBridgesIt()
    {
        // The water at 31,5 lies past the last floor column, and the hero at 29,5 faces it.
        Play(Floors("29 5", "29 7") + ";Water_31,0,5_4;InkPot_29,1,7_0,0,0_10_0;Mongdang_29,1,5_0,90,0");
        Tap(At(29, 7).triggerObj);
        Icon(3, "UI1");
        Tap(31, 5);
        Icon(4, "UI1", 2);
        Assert.Equal(NodeType.WaterFloor, At(31, 5).GetNodeType());
        // The drop ends the pulse of the water's rim that taking the ink started.
        Assert.Equal(0, At(31, 5).tileObj.GetComponent<MeshRenderer>().sharedMaterial.GetColor("_RimColor").a);
    }

    [Fact]
    public void RainFromTheAltarPutsOutTheFireAndItsGolemWalksToRelightIt()
    {
        Play(Floors("3 3", "3 5", "3 7", "5 5", "5 7", "7 5", "9 5", "11 5") + ";RainAltar_3,1,3_0,0,0_10_0;FireAltar_5,1,7_0,0,0_1_2;Golem_11,1,5_0,270,0_2_1;Mongdang_3,1,5_0,90,0");
        var altar = At(5, 7).triggerObj.GetComponent<Altar>();
        var golem = GameObject.FindWithTag("Golem").transform;
        Tap(At(3, 3).triggerObj);
        // Icon 6 takes rain from the altar. The pen count falls to 9, so taking rain costs one
        // pen.
        Icon(6, "UI1");
        Assert.True(Hero.GetRainOn());
        Assert.Equal(9, (int)Game.penCapacity);
        Tap(3, 7);
        Tap(At(5, 7).triggerObj, 1);
        // At the lit fire altar, icon 5 pours the rain. The fire goes out and the hero's rain is
        // spent.
        Icon(5, "UI1", 2);
        Assert.False(altar.GetFireOnOff());
        Assert.False(Hero.GetRainOn());
        // minX records how far toward the altar the golem came while the fire was out. The loop
        // allows 900 steps, fifteen seconds at 60 steps a second.
        float minX = 11;
        for (int i = 0; i < 900 && !altar.GetFireOnOff(); i++)
        {
            Engine.Step();
            minX = Mathf.Min(minX, golem.position.x);
        }
        Assert.True(altar.GetFireOnOff());
        // The golem's x came down to 5, the column of the fire altar at 5,7.
        Assert.Equal(5, minX, 1);
        Engine.Run(10);
        // Ten seconds after relighting, the golem is back on its own tile at 11,5.
        Near(new Vector3(11, 1, 5), golem.position);
    }

    [Fact]
    public void RainOfBothHeroesFromOneAltarEndsAfterItsTime()
    {
        Play(Floors("3 3", "3 5", "5 3") + ";RainAltar_3,1,3_0,0,0_20_0;Mongdang_3,1,5_0,180,0;MongdangShadow_5,1,3_0,270,0");
        Tap(At(3, 3).triggerObj);
        Icon(6, "UI1");
        // MongdangShadow plays as duckchunClass here. After the swap it takes rain from the same
        // altar.
        Press(Game.swapImage[0]);
        Tap(At(3, 3).triggerObj);
        Icon(6, "UI1");
        Assert.True(Hero.GetRainOn() && Game.duckchunClass.GetRainOn());
        // Twenty seconds later neither character holds rain.
        Engine.Run(20);
        Assert.False(Hero.GetRainOn());
        Assert.False(Game.duckchunClass.GetRainOn());
    }

    [Fact]
    public void TheHeroOnTheGoalButtonOpensTheGoalGate()
    {
        Play(Floors("3 5", "5 5", "7 5", "9 5") + ";Goal_9,1,5_0,270,0;GoalButton_5,1,5;Mongdang_3,1,5_0,90,0");
        // Six seconds lets the hero reach 5,5 and stand on the button.
        Tap(5, 5, 6);
        Assert.True(UnityEngine.Object.FindObjectOfType<Goal>().goalEnabled);
    }

    [Fact]
    public void SlowTileHalvesTheStepsAndDropTileFallsWithTheHero()
    {
        Play(Floors("3 5", "7 5") + ";SlowTile_5,0,5;DropTile_9,0,5_1;Mongdang_3,1,5_0,90,0");
        // ClickGround is called directly, not through Tap, so the loop below can sample the speed
        // every frame of the walk.
        Game.ClickGround(At(7, 5).tileObj);
        float slowest = Hero.GetMoveSpeed();
        // 180 steps, three seconds at 60 a second, is enough to cross the slow tile and reach 7,5.
        for (int i = 0; i < 180; i++)
        {
            Engine.Step();
            slowest = Mathf.Min(slowest, Hero.GetMoveSpeed());
        }
        Near(new Vector3(7, 1, 5), HeroAt);
        // The slowest sampled speed is half of moveSpeed. After the walk the speed is back to
        // full.
        Assert.Equal(Game.moveSpeed * 0.5f, slowest, 2);
        Assert.Equal((float)Game.moveSpeed, Hero.GetMoveSpeed(), 2);
        // The drop tile falls a second after the hero stepped on it, and the hero with it.
        Tap(9, 5, 1.5f);
        // After 1.5 seconds the drop tile's object is gone and the hero is in Die.
        Assert.Null(At(9, 5).tileObj);
        Assert.Equal(PlayerStateType.Die, Hero.curState);
        // Two seconds later the hero is back on his start tile, 3,5, and idle.
        Engine.Run(2);
        Near(new Vector3(3, 1, 5), HeroAt);
        Assert.Equal(PlayerStateType.Idle, Hero.curState);
    }

    // The rewind lands 0.3 s after the pay button, here while the second push slides the box.
    [Fact]
    public void ARewindDuringAPushLeavesNoBoxOnTheTilesItPassed()
    {
        Play(Floors("3 5", "5 5", "7 5", "9 5") + ";Box_5,1,5_0;Mongdang_3,1,5_0,90,0");
        Game.OnSavePoint += n => { };
        // Save point 0 holds the start layout, with the box on 5,5. LoadPaid below rewinds to it.
        Game.Save(0);
        Tap(5, 5);
        Tap(7, 5);
        Game.ClickGround(At(7, 5).tileObj);
        // Wait marks the hero mid-push. The extra 0.2 seconds places the rewind inside the box's
        // slide.
        Until(() => Hero.curState == PlayerStateType.Wait);
        Engine.Run(0.2f);
        Game.LoadPaid();
        Engine.Run(1);
        // After the rewind, only 5,5 holds the box. The tiles it crossed or was heading for are
        // Empty.
        Assert.Equal(NodeCharacter.Box, At(5, 5).GetNodeCharacter());
        Assert.Equal(NodeCharacter.Empty, At(7, 5).GetNodeCharacter());
        Assert.Equal(NodeCharacter.Empty, At(9, 5).GetNodeCharacter());
    }

    // The rewind lands while the box is pushed onto the conveyor, or while the conveyor carries it.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ARewindDuringAConveyorRideLeavesTheBoxWhereItWasAndFreeToPush(bool carried)
    {
        Play(Floors("3 5", "5 5", "9 5", "11 5") + ";ConveyorBelt_7,0,5_0,90,0;Box_5,1,5_0;Mongdang_3,1,5_0,90,0");
        var box = GameObject.FindWithTag("Box").GetComponent<Box>();
        Game.OnSavePoint += n => { };
        Game.Save(0);
        // The push from 3,5 sends the box from 5,5 onto the conveyor at 7,5.
        Game.ClickGround(At(5, 5).tileObj);
        Until(() => carried ? box.GetOnConveyor() : Hero.curState == PlayerStateType.Wait);
        // In the pushed case, the rewind lands 0.2 seconds into the push. In the carried case it
        // lands as soon as the belt holds the box.
        if (!carried) Engine.Run(0.2f);
        Game.LoadPaid();
        Engine.Run(1);
        Near(new Vector3(5, 1, 5), box.transform.position);
        Assert.Equal(NodeCharacter.Empty, At(9, 5).GetNodeCharacter());
        // A fresh push still moves the box, and the belt delivers it to 9,5.
        Tap(5, 5);
        Near(new Vector3(9, 1, 5), box.transform.position);
    }

    [Fact]
    public void JumpModeSwipesHopOntoTheMovingBlockWhichCarriesTheHero()
    {
        Play(Floors("3 5", "7 11") + ";JumpingBlock_5,0,5;MovingBlock_5,0,7_5,0,11;Mongdang_3,1,5_0,90,0");
        var block = GameObject.FindWithTag("Moving").transform;
        // Stepping onto the jumping block turns on jump mode and switches to the jump camera.
        Tap(5, 5);
        Assert.True(Hero.GetJumpMode());
        Assert.True(Game.jumpModeCam.gameObject.activeSelf);
        // The swipe waits until the moving block is at 5,7, next to the hero. Otherwise the upward
        // hop would have nothing to land on.
        Until(() => Vector3.Distance(block.position, new Vector3(5, 0, 7)) < 0.01f);
        Swipe(0, 100);
        // The block carries the hero to 5,11. The rightward swipe then hops him onto the floor at
        // 7,11, which ends jump mode and restores the main camera.
        Until(() => Vector3.Distance(HeroAt, new Vector3(5, 1, 11)) < 0.01f);
        Swipe(100, 0);
        Engine.Run(1);
        Near(new Vector3(7, 1, 11), HeroAt);
        Assert.False(Hero.GetJumpMode());
        Assert.True(Game.mainCam.gameObject.activeSelf);
    }

    [Fact]
    public void WarpSendsTheHeroToItsPairAndAButtonHoldsItsWallOpen()
    {
        Play(Floors("3 5", "5 5", "7 5", "5 13", "7 13", "9 13", "11 13") + ";Warp_5,1,5_0_A_1;Warp_5,1,13_1_B_0;OpenWallButton_7,1,13_2_3;OpenWall_9,1,13_0,90,0_3;Mongdang_3,1,5_0,90,0");
        // The hero is tapped toward 7,5 but ends on 5,13, because crossing the warp at 5,5 sends
        // him to its pair.
        Tap(7, 5);
        Near(new Vector3(5, 1, 13), HeroAt);
        Assert.Equal(NodeTrigger.CloseWall, At(9, 13).GetNodeTrigger());
        // Standing on the button at 7,13 opens the wall at 9,13.
        Tap(7, 13);
        Assert.Equal(NodeTrigger.OpenWall, At(9, 13).GetNodeTrigger());
        // Walking on through 9,13 to 11,13 leaves the button, and the wall is closed again.
        Tap(11, 13);
        Near(new Vector3(11, 1, 13), HeroAt);
        Assert.Equal(NodeTrigger.CloseWall, At(9, 13).GetNodeTrigger());
    }

    [Fact]
    public void ReplayStartsTheMapAgainAndTheLobbyButtonGoesBackToTheIntro()
    {
        // The program's own start keeps the services; the intro hands the map to MapPlay.
        Run.Start("000_Initialization", 0.5f);
        // The initialization scene leads into the intro by itself. Waiting for it leaves its
        // services in place.
        Until(() => Scene == "001_Intro");
        User.Instance.SetPlayMapInfo(Floors("3 5", "5 5", "7 5") + ";Mongdang_3,1,5_0,90,0");
        SceneManager.LoadScene("MapPlay");
        Engine.Run(0.5f);
        Press(Game.startUI.transform.Find("Button"), 2);
        Tap(7, 5);
        Near(new Vector3(7, 1, 5), HeroAt);
        // The old GameManager is kept so the wait below can tell the reloaded scene's manager
        // apart.
        var first = Game;
        Game.Replay();
        Until(() => Scene == "MapPlay" && Game != first && Game.mongdangTransform != null);
        // The replay puts the hero back on his start tile, 3,5.
        Near(new Vector3(3, 1, 5), HeroAt);
        Game.GoToLobby();
        Until(() => Scene == "001_Intro");
    }

    [Fact]
    public void TheRewindOfferedOfflineComesBackWithTheNetwork()
    {
        Play(Floors("3 5", "5 5") + ";Mongdang_3,1,5_0,90,0");
        AppInfomation.Instance.freeApp = true;
        Application.internetReachability = NetworkReachability.NotReachable;
        // With freeApp set and no network, Load puts the network notice up instead of rewinding.
        Game.Load();
        Engine.Run(0.5f);
        Assert.Equal("< Please check your network connection >", Game.savePointNoticeText.text);
        // The open popup keeps polling: once the network is back the notice goes.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Run(0.5f);
        Assert.Equal("", Game.savePointNoticeText.text);
    }

    [Fact]
    public void PenguinSeesTheHeroComingChasesItAndHitsIt()
    {
        Play(Floors("3 5", "5 5", "7 5", "9 5") + ";PenguinB_9,1,5_0,270,0;Mongdang_3,1,5_0,90,0");
        var penguin = Penguin("PenguinB");
        // Facing the hero along row 5, the penguin starts in Look.
        Assert.Equal(PenguinStateType.Look, penguin.curState);
        // At 5,5 the hero comes into the penguin's view. Within three seconds it has chased him to
        // 7,5 and the hero is in Die.
        Tap(5, 5, 0.5f);
        Until(() => Hero.curState == PlayerStateType.Die, 3);
        Near(new Vector3(7, 1, 5), penguin.transform.position);
        // Two seconds later both are reset: the hero to 3,5 and the penguin to 9,5.
        Engine.Run(2);
        Near(new Vector3(3, 1, 5), HeroAt);
        Near(new Vector3(9, 1, 5), penguin.transform.position);
    }

    [Fact]
    public void PenguinCBreaksUpTheFightOfPenguinsAAndB()
    {
        // A and B face each other across 7,5 and C stands at 7,9. The hero is parked far off at
        // 21,21, out of their way.
        Play(Floors("5 5", "7 5", "7 7", "7 9", "9 5", "21 21") + ";PenguinA_5,1,5_0,90,0;PenguinB_9,1,5_0,270,0;PenguinC_7,1,9_0,180,0;Mongdang_21,1,21_0,0,0");
        var a = Penguin("PenguinA");
        var b = Penguin("PenguinB");
        Assert.Equal(PenguinStateType.Fight, a.curState);
        Assert.Equal(PenguinStateType.Fight, b.curState);
        // Within five seconds C has ended the fight, and both fighters report that it came.
        Until(() => a.curState != PenguinStateType.Fight && b.curState != PenguinStateType.Fight, 5);
        Assert.True(a.GetIsExistPolice() && b.GetIsExistPolice());
    }

    [Theory]
    [InlineData("PenguinA")]
    [InlineData("PenguinC")]
    public void AWanderingPenguinWhoseGoalsWereAllBlockedWalksAgainOnceFreed(string tag)
    {
        // On a jumping block its own tile is no goal; both goals lie past the box on 11,5.
        Run.MapPlay(Floors("11 5", "13 5", "21 21") + ";JumpingBlock_9,0,5;" + tag + "_9,1,5_0,90,0;Mongdang_21,1,21_0,0,0");
        // The box is set before start is pressed, so the penguin finds every goal blocked from its
        // first frame.
        At(11, 5).SetNodeCharacter(NodeCharacter.Box);
        Press(Game.startUI.transform.Find("Button"), 8);
        // Freeing 11,5 must let the penguin walk again, past x 9.5 off its jumping block.
        At(11, 5).SetNodeCharacter(NodeCharacter.Empty);
        var penguin = GameObject.FindWithTag(tag).transform;
        Until(() => penguin.position.x > 9.5f);
    }

    [Theory]
    [InlineData("PenguinA")]
    [InlineData("PenguinC")]
    public void AWanderingPenguinWithNoTileInReachStandsWithoutAnError(string tag)
    {
        // On a jumping block its own tile is no goal either.
        Assert.DoesNotContain("Exception", Run.Output(() => Play(Floors("21 21") + ";JumpingBlock_9,0,5;" + tag + "_9,1,5_0,90,0;Mongdang_21,1,21_0,0,0")));
    }

    [Theory]
    [InlineData("PenguinB")]
    [InlineData("PenguinC")]
    public void AChasingPenguinWaitsBeforeAnInkedTileItCannotStepOn(string tag)
    {
        Play(Floors("3 5", "5 5", "7 5", "9 5") + ";" + tag + "_9,1,5_0,270,0;Mongdang_3,1,5_0,90,0");
        // The WaterFloor on 7,5 lies between the penguin at 9,5 and the hero.
        At(7, 5).SetNodeType(NodeType.WaterFloor);
        // The chase must print no exception, and the penguin stays in Targetting before the tile.
        Assert.DoesNotContain("Exception", Run.Output(() => Tap(5, 5, 2)));
        Assert.Equal(PenguinStateType.Targetting, GameObject.FindWithTag(tag).GetComponent<Penguin>().curState);
    }

    [Fact]
    public void CameraPansUnderADragZoomsToAPinchAndRefocusesOnADoubleTap()
    {
        Play(Floors("9 11", "11 11", "13 11") + ";Mongdang_11,1,11_0,0,0");
        var cam = Game.mainCam;
        // The camera's place at start, to which the double tap must return it.
        var focused = cam.transform.position;
        // One finger drags to the right: the view follows it, at its height, and nothing is tapped.
        var at = new Vector2(540, 960);
        Fingers(Finger(0, at, Vector2.zero, TouchPhase.Began));
        // Ten frames of 30 pixels each drag the finger 300 pixels to the right.
        for (int i = 0; i < 10; i++)
            Fingers(Finger(0, at += new Vector2(30, 0), new Vector2(30, 0), TouchPhase.Moved));
        Fingers();
        Engine.Run(0.5f);
        // The view has moved more than a unit, its height stays at 50, and the hero did not walk.
        Assert.True(Vector3.Distance(focused, cam.transform.position) > 1);
        Assert.Equal(50, cam.transform.position.y, 2);
        Assert.Equal(PlayerStateType.Idle, Hero.curState);
        // Two fingers spread apart: the view zooms in, and springs back to the nearest allowed size.
        var zoom = cam.GetComponent<CameraZoomPinch>();
        Vector2 a = new Vector2(440, 960), b = new Vector2(640, 960), step = new Vector2(20, 0);
        // Each finger moves 20 pixels outward per frame, so the gap widens from 200 to 600 pixels
        // and the size drops below minScale.
        for (int i = 0; i < 10; i++)
            Fingers(Finger(0, a -= step, -step, TouchPhase.Moved), Finger(1, b += step, step, TouchPhase.Moved));
        Assert.True(cam.orthographicSize < zoom.minScale);
        Fingers(Finger(0, a, Vector2.zero, TouchPhase.Ended), Finger(1, b, Vector2.zero, TouchPhase.Ended));
        Fingers();
        Engine.Run(0.5f);
        // After both fingers lift, the size springs back to minScale.
        Assert.Equal(zoom.minScale, cam.orthographicSize, 2);
        Assert.Equal(PlayerStateType.Idle, Hero.curState);
        // Two quick taps on empty sky bring the view back onto the hero.
        for (int i = 0; i < 2; i++)
        {
            // Both taps land at (10, 10), each lasting one frame followed by one empty frame.
            Fingers(Finger(0, new Vector2(10, 10), Vector2.zero, TouchPhase.Began));
            Fingers();
        }
        Engine.Run(1);
        Near(focused, cam.transform.position);
        // The refocus restores both the start position and a size of 8.5.
        Assert.Equal(8.5f, cam.orthographicSize, 2);
    }

    // A start on a new device against the game's server stand-in (started empty on a free port
    // at the first start of a test), signed in as that user if one is named.
    static string Login(string uid = null)
    {
        // The server is started at most once per test. Dispose stops it and clears the variable.
        if (Environment.GetEnvironmentVariable("GAME_SERVER") == null)
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + GameServer.Start(0));
        // Run.Start makes a fresh data folder, so each Login is a new device.
        Run.Start("000_Initialization", 0);
        // One step has the User service made, so a named id is set before the login that the
        // following second runs.
        Engine.Step();
        if (uid != null) User.Instance.SetUserID(uid);
        Engine.Run(1);
        return User.Instance.GetUserID();
    }

    // A new user who has named slot 0 "Pebble".
    static string Owner()
    {
        string uid = Login();
        // The nick is created for slot 0, the slot chosen here.
        User.Instance.SetChoiceMyNumber(0);
        ServerInterface_Secure.Instance.CreateNick("Pebble");
        Engine.Run(0.2f);
        return uid;
    }

    // Plays the map in the scene up to its goal and on to the clear screen.
    static void Clear(string scene, string map)
    {
        // Clear loads the given scene with the map, as the intro would, and presses start.
        User.Instance.SetPlayMapInfo(map);
        SceneManager.LoadScene(scene);
        Engine.Run(1);
        Press(Game.startUI.transform.Find("Button"), 2);
        // mapEditorGoal is the goal object the loaded map placed. Tapping it walks the hero there.
        Tap(GridManager.Instance.mapEditorGoal, 1);
        Until(() => Game.clearUI.activeSelf);
    }

    [Fact]
    public void TheClearScreenOfTheOwnersTryRegistersTheMap()
    {
        // map is the draft in the owner's slot 0, read before clearing it.
        string owner = Owner(), map = User.Instance.GetUserTempMapInfo(0);
        Clear("MapRegist", map);
        // On the owner's own try, YesBtn registers the map and returns to the intro.
        Press(Game.clearUI.transform.Find("YesBtn"), 2);
        Until(() => Scene == "001_Intro");
        Assert.Equal(1, ObscuredPrefs.GetInt("MapEditorRegist"));

        // A second new user finds the map by its name and gets back the owner's id, the same map
        // text and a thumbnail.
        Login();
        ServerInterface_Secure.Instance.EnterFriendMap("Pebble");
        Engine.Run(0.2f);
        Assert.Equal(owner, (string)User.Instance.GetFriendID());
        Assert.Equal(map, User.Instance.GetFriendMapInfo());
        Assert.NotNull(ServerInterface_Secure.Instance.FriendMapThumbnail());
    }

    [Fact]
    public void TheClearScreenOfAnothersPlanetSendsTheClearAndTheVotes()
    {
        string owner = Owner();
        // The owner registers the map directly, so the random pool holds it for the second user.
        ServerInterface_Secure.Instance.RegistMap();
        Engine.Run(0.2f);
        Login();
        ServerInterface_Secure.Instance.EnterRandomMap(0);
        Engine.Run(0.2f);
        User.Instance.SetChoiceRandomNumber(0);
        Clear("MapPlay", User.Instance.GetRandomMapInfo(0));
        // Vote0 and Vote3 are both pressed before OkBtn sends the clear and the votes. The owner's
        // counts show them as one like and one easy.
        Press(Game.clearUI.transform.Find("Vote0"));
        Press(Game.clearUI.transform.Find("Vote3"));
        Press(Game.clearUI.transform.Find("OkBtn"), 2);
        Until(() => Scene == "001_Intro");
        Assert.Equal(1, ObscuredPrefs.GetInt("MapEditorClear"));
        Assert.Equal(1, ObscuredPrefs.GetInt("MapEditorVote"));

        // Logging in as the owner on a fresh folder shows the counts the server now holds.
        Login(owner);
        Assert.Equal(1, (int)User.Instance.GetClear(0));
        Assert.Equal(1, (int)User.Instance.GetVoteLike(0));
        Assert.Equal(1, (int)User.Instance.GetVoteEasy(0));
    }
}
