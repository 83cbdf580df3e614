/*
 * Runs the game against a GameServer started empty on a free local port, named by GAME_SERVER.
 * Each Login starts the program on a fresh data folder, so every call is a new device. Tests
 * change state through ServerInterface_Secure or the managers, run briefly so the requests
 * complete, then log in again as the same user and check what came back. Dispose stops the server
 * and clears the variable.
 */
using System;
using UnityEngine;
using Xunit;

// The game against the stand-in of its server, started empty on a free local port that the
// server address setting names.
public class ServerTests : IDisposable
{
    /// <summary>
    /// Each test gets its own empty server, so users and names from one test never meet another's.
    /// </summary>
    public ServerTests() { Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + GameServer.Start(0)); }
    public void Dispose() { GameServer.Stop(); Environment.SetEnvironmentVariable("GAME_SERVER", null); }

    static User user { get { return Singleton<User>.Instance; } }
    static ServerInterface_Secure server { get { return Singleton<ServerInterface_Secure>.Instance; } }
    static IntroManager intro { get { return Singleton<IntroManager>.Instance; } }
    static StageManager stages { get { return Singleton<StageManager>.Instance; } }

    // A start on a new device, signed in as that user if one is named (before the game connects).
    static string Login(string uid = null)
    {
        Run.Start("000_Initialization", 0);
        Engine.Step();
        // Set after one step and before the login runs, so the game signs in as that user.
        if (uid != null)
            user.SetUserID(uid);
        Engine.Run(1);
        Assert.True(user.login);
        return user.GetUserID();
    }

    // A user who names slot 0 and registers the map drafted there; returns the map's text.
    static string Register(string name)
    {
        Login();
        user.SetChoiceMyNumber(0);
        server.CreateNick(name);
        // RegistMap follows CreateNick with no run in between. The run after them lets both
        // complete.
        server.RegistMap();
        Engine.Run(0.2f);
        return user.GetUserTempMapInfo(0);
    }

    [Fact]
    public void LoginOnANewDeviceBringsBackCrystalsSkinsAndSlots()
    {
        string uid = Login();
        server.ChangeCrystal(1500, 1);
        Engine.Run(0.2f);
        Singleton<SkinManager>.Instance.SetMongdangSkin(MongdangSkin.Form02, 1);
        server.SetSkinInfo();
        intro.OpenPurchaseSlotPopUp();
        intro.AddMapSlot();
        Engine.Run(0.2f);

        // A fresh folder holds nothing locally, so every value below comes from the server.
        Login(uid);
        Assert.Equal(1000, (int)user.GetUserCrystal());
        Assert.Equal(1, (int)user.GetUserBuyNumber());
        Assert.Equal(1, (int)Singleton<SkinManager>.Instance.GetMongdangSkin(MongdangSkin.Form02));
        Assert.Equal(0, (int)Singleton<SkinManager>.Instance.GetMongdangSkin(MongdangSkin.Form01));
        Assert.Equal(2, (int)user.GetUserMapSlot());
    }

    [Fact]
    public void CrystalsPayForASkin()
    {
        Login();
        server.ChangeCrystal(800, 0);
        Engine.Run(0.2f);
        var skins = (IntroSkinManager)Singleton<SkinManager>.Instance;
        skins.SelectMongdangSkin("Form01");
        skins.PurchaseSkin();
        Engine.Run(0.2f);
        // 800 crystals falling to 600 means Form01 cost 200 here.
        Assert.Equal(600, (int)user.GetUserCrystal());
        Assert.Equal(1, (int)skins.GetMongdangSkin(MongdangSkin.Form01));
    }

    [Fact]
    public void AMapNameIsCreatedOnceAcrossUsers()
    {
        Login();
        intro.EnterMapEditor(0);
        Engine.Run(0.2f);
        Assert.True(intro.nicknameWindow.activeSelf);
        intro.nicknameInputField.text = "Pebble";
        intro.CreateNickname();
        Engine.Run(0.2f);
        Assert.Equal("Pebble", (string)user.GetMapname(0));

        // The second user tries the same name for slot 0, gets the notice, and the name is not
        // taken.
        Login();
        user.SetChoiceMyNumber(0);
        intro.nicknameInputField.text = "Pebble";
        intro.CreateNickname();
        Engine.Run(0.2f);
        Assert.Equal("This map name is\nalready in use.", intro.nicknameNotice.text);
        Assert.NotEqual("Pebble", (string)user.GetMapname(0));
    }

    [Fact]
    public void VotesAndVisitsReachTheOwner()
    {
        Register("Pebble");
        string owner = user.GetUserID();
        Login();
        server.EnterRandomMap(0);
        Engine.Run(0.2f);
        user.SetChoiceRandomNumber(0);
        server.VisitMap();
        server.VoteMap("clear");
        server.VoteMap("like");
        server.VoteMap("hard");
        Engine.Run(0.2f);

        Login(owner);
        Assert.Equal(1, (int)user.GetVisitor(0));
        Assert.Equal(1, (int)user.GetClear(0));
        Assert.Equal(1, (int)user.GetVoteLike(0));
        Assert.Equal(1, (int)user.GetVoteHard(0));
        Assert.Equal(0, (int)user.GetVoteEasy(0));
    }

    [Fact]
    public void RandomCardsStopAskingWhenThePoolHoldsNoOtherMap()
    {
        Register("Pebble");
        Login();
        server.EnterRandomMap(0);
        server.EnterRandomMap(1);
        // Both requests find only the user's own map missing from the pool. After five seconds the
        // loading indicator must be down.
        Engine.Run(5f);
        Assert.Equal(0, Singleton<Cloud>.Instance.isIndicator);
    }

    [Fact]
    public void StageProgressAndAchievementsComeBackAtTheNextLogin()
    {
        string uid = Login();
        stages.AddUserMaxStage(Section.Grass);
        AchievementManager.Instance.usePen = 5;
        stages.SetStageClear(Section.Grass, Level.NORMAL, 0, 1);
        Engine.Run(0.2f);

        Login(uid);
        Assert.Equal(2, (int)stages.GetUserMaxStage(Section.Grass));
        Assert.Equal(1, stages.GetStageClear(Section.Grass, Level.NORMAL, 0));
        Assert.Equal(0, stages.GetStageClear(Section.Grass, Level.EASY, 0));
        Assert.Equal(5, (int)AchievementManager.Instance.usePen);
    }

    // The same user starts again on the same data folder and server.
    [Fact]
    public void StageClearsComeBackAtTheSecondLaunch()
    {
        Login();
        stages.SetStageClear(Section.Desert, Level.EASY, 0, 1);
        Engine.Run(0.2f);
        // Scenes.Start keeps the same data folder and GAME_SERVER, so this is the same user's
        // second launch.
        Scenes.Start("000_Initialization", 1f);
        Assert.True(user.login);
        Assert.Equal(1, stages.GetStageClear(Section.Desert, Level.EASY, 0));
    }
}
