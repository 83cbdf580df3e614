using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Faults seen running the program from its start as a new user would.
public class UseFaultTests : IDisposable
{
    public void Dispose() { GameServer.Stop(); }

    static void Click(Component c)
    {
        c.GetComponent<Button>().onClick.Invoke();
        Engine.Run(0.2f);
    }

    static void Tap(Vector3 at)
    {
        Input.SetMouse(at, true);
        Engine.Step();
        Input.SetMouse(at, false);
        Engine.Run(1.5f);
    }

    static void TapOn(string name) { Tap(Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position)); }

    static void Back()
    {
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Input.SetKey(KeyCode.Escape, false);
        Engine.Run(1.5f);
    }

    // The game server's address names a fresh stand-in, or a port where none answers.
    static void Server(bool up)
    {
        int port = GameServer.Start(0);
        if (!up)
            GameServer.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port);
    }

    // A first launch; the opening is skipped and the title touched.
    static IntroManager Lobby()
    {
        Run.Start("000_Initialization", 1f);
        Click(UnityEngine.Object.FindObjectOfType<Opening>()._skipButton.transform);
        Engine.Run(3.5f);
        Tap(new Vector3(Screen.width / 2, Screen.height / 2));
        return IntroManager.Instance;
    }

    [Fact]
    public void AHeroWhoShookHisHeadWalksAtTheNextTap()
    {
        // No path reaches the tile raised to height 4.
        MapPlayTests.Play("0;10;GrassFloor_3,0,5_0;GrassFloor_5,0,5_0;GrassFloor_3,4,7_0;Mongdang_3,1,5_0,90,0");
        GameManager.Instance.ClickGround(MapPlayTests.At(3, 7).tileObj);
        Engine.Run(2);
        GameManager.Instance.ClickGround(MapPlayTests.At(5, 5).tileObj);
        Engine.Run(2);
        Assert.Equal(5, GameManager.Instance.mongdangTransform.position.x, 1);
    }

    [Fact]
    public void SkinsAreLabelledAndSelectedOfflineAndOnASecondLobbyVisit()
    {
        // Form01 owned before: the offline login owns only the default skins.
        Server(false);
        Run.Start("000_Initialization", 0.2f);
        SkinManager.Instance.SetMongdangSkin(MongdangSkin.Form01, 1);
        Lobby();
        var skin = (IntroSkinManager)SkinManager.Instance;
        Assert.Equal("Select", skin._mongdangButtonTexts[0].text);
        Assert.Equal("Purchase", skin._mongdangButtonTexts[1].text);
        Click(skin._mongdangButtonTexts[0].GetComponentInParent<Button>());
        Assert.Equal("Form00", (string)ObscuredPrefs.GetString("MongdangSkin"));

        // The lobby again, as MapEditor's Exit or a stage's lobby button opens it.
        SceneManager.LoadScene("001_Intro");
        Engine.Run(1.5f);
        skin = (IntroSkinManager)SkinManager.Instance;
        Assert.Equal("Select", skin._duckchunButtonTexts[0].text);
        Click(GameObject.Find("MongdangTab").transform);
        Assert.Equal("Mongdang", IntroManager.Instance.satelliteCharacterText.text);
        Click(skin._mongdangButtonTexts[2].GetComponentInParent<Button>());
        Assert.True(IntroManager.Instance.skinPurchasePopup.activeSelf);
    }

    [Fact]
    public void StageClearsComeBackAtTheSecondLaunch()
    {
        Server(true);
        Lobby();
        StageManager.Instance.SetStageClear(Section.Desert, Level.EASY, 0, 1);
        Engine.Run(0.2f);
        // The same user starts again on the same data folder and server.
        Scenes.Start("000_Initialization", 1f);
        Assert.True(User.Instance.login);
        Assert.Equal(1, StageManager.Instance.GetStageClear(Section.Desert, Level.EASY, 0));
    }

    [Fact]
    public void BackZoomsOutOfASectionAndLeavesTheSatellite()
    {
        Server(true);
        var intro = Lobby();
        TapOn("GrassLand");
        TapOn("GrassLand");
        Assert.Equal(IntroMode.ZoomIn, intro.GetIntroMode());
        Back();
        Assert.Equal(IntroMode.ZoomOut, intro.GetIntroMode());
        TapOn("DesertLand");
        Assert.Equal(IntroMode.ZoomIn, intro.GetIntroMode());
        Back();
        Back();
        Assert.Equal(Map.Main, Manager.Instance.GetCurrentMap());
        TapOn("Satellite");
        Assert.Equal(Map.Satellite, Manager.Instance.GetCurrentMap());
        Back();
        Assert.Equal(Map.Main, Manager.Instance.GetCurrentMap());
    }

    [Fact]
    public void MapAchievementsCountARegisteredMapAndAnotherUsersMapEnteredClearedAndVoted()
    {
        // Three users register the map of their slot 0 from MapRegist's clear screen, so that the
        // random tab has three maps to show.
        Server(true);
        foreach (var name in new[] { "Pebble", "Cobble", "Gravel" })
        {
            Run.Start("000_Initialization", 1f);
            User.Instance.SetChoiceMyNumber(0);
            ServerInterface_Secure.Instance.CreateNick(name);
            Engine.Run(0.2f);
            SceneManager.LoadScene("MapRegist");
            Engine.Run(1);
            GameManager.Instance.Regist(true);
            Engine.Run(2);
            Assert.Equal(1, ObscuredPrefs.GetInt("MapEditorRegist"));
        }

        // Another user enters one from the black hole's random tab, clears it and votes.
        var intro = Lobby();
        TapOn("BlackHole");
        intro.ZoomInBlackSection(1);
        Engine.Run(1);
        intro.GoToRandomMapPlay(0);
        Engine.Run(5);
        Click(GameManager.Instance.startUI.transform.Find("Button"));
        Engine.Run(2);
        GameManager.Instance.ClickGround(GameObject.FindWithTag("MapEditorGoal"));
        Engine.Run(4);
        GameManager.Instance.Vote();
        Engine.Run(1);
        Assert.Equal(1, ObscuredPrefs.GetInt("MapEditorRandom"));
        Assert.Equal(1, ObscuredPrefs.GetInt("MapEditorClear"));
        Assert.Equal(1, ObscuredPrefs.GetInt("MapEditorVote"));
    }
}
