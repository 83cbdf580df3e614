/*
 * Tests that drive the intro and lobby scene from a first launch, through a simulated engine, the
 * way a player would. Each test launches the game, then clicks buttons, taps screen points and
 * sends Escape, advancing Engine time after each so that fades, logins and scene loads have run
 * before the assertions. These assertions read scene objects, PlayerPrefs, ObscuredPrefs and the
 * singletons. The helpers build on one another: Launch starts the game, Enter skips the opening
 * and touches the title, and Lobby does both. After a scene load or a restart, the tests fetch the
 * singletons again rather than reuse references taken earlier.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class IntroTests
{
    // A first launch with the game server up; the intro opens after the services are made.
    static IntroManager Launch()
    {
        Run.Launch();
        return IntroManager.Instance;
    }

    // A finger presses a button only where it is shown and switched on, under groups that take touches.
    static void Click(Component c)
    {
        // A button that is hidden, switched off, not interactable or under a group that blocks no
        // touches is quietly not pressed. The 0.2 s still run, so a press that failed only shows
        // at the test's next assertion.
        var b = c.GetComponent<Button>();
        bool shown = b.isActiveAndEnabled && b.interactable;
        for (var t = b.transform; t != null; t = t.parent)
            shown &= t.GetComponent<CanvasGroup>() is not { blocksRaycasts: false };
        if (shown) b.onClick.Invoke();
        Engine.Run(0.2f);
    }

    static void Tap(Vector3 at)
    {
        // The mouse is down for exactly one frame and released on the next, so the game sees a
        // press and a release on separate frames; the 1.5 s afterwards give time to any camera
        // move or fade the tap starts.
        Input.SetMouse(at, true);
        Engine.Step();
        Input.SetMouse(at, false);
        Engine.Run(1.5f);
    }

    /// <summary>
    /// The tap lands on the screen point where the named object's position projects through the
    /// main camera, so the game receives ordinary screen input rather than a direct call on the
    /// object.
    /// </summary>
    static void TapOn(string name) { Tap(Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position)); }

    static void Back()
    {
        // Like Tap, the key is held for one frame and then released, and 1.5 s let the zoom-out or
        // map change play.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Input.SetKey(KeyCode.Escape, false);
        Engine.Run(1.5f);
    }

    // The opening is skipped and the title touched: the lobby, whose touches start a second later.
    static IntroManager Lobby()
    {
        Launch();
        return Enter();
    }

    /// <summary>
    /// Enter works only where an Opening was made, because it clicks that object's skip button.
    /// After a restart into the intro it serves the same purpose as Lobby.
    /// </summary>
    static IntroManager Enter()
    {
        Click(UnityEngine.Object.FindObjectOfType<Opening>()._skipButton.transform);
        // 3.5 s after the skip the login has finished; TouchAfterLoginOpensTheLobby checks that
        // the title is fully shown by then.
        Engine.Run(3.5f);
        // With the default 1080 by 1920 screen this taps 540, 960, the center.
        Tap(new Vector3(Screen.width / 2, Screen.height / 2));
        return IntroManager.Instance;
    }

    /// <summary>
    /// Read again at each use, so it gives the scene that is active after the latest load.
    /// </summary>
    static string Active => SceneManager.GetActiveScene().name;

    [Fact]
    public void OpeningPlaysOnFirstLaunchAndNotWhenTheIntroOpensAgain()
    {
        Launch();
        var opening = UnityEngine.Object.FindObjectOfType<Opening>();
        Assert.True(opening.isActiveAndEnabled);
        Assert.Same(IntroSoundManager.Instance.openingBgm, SoundManager.Instance.bgmAudio.clip);
        Assert.False(MyCamera.Instance.enabled);
        // 45 s cover the whole opening. Afterwards it must be hidden, the camera must have
        // control, and ShowOpening must hold 1.
        Engine.Run(45f);
        Assert.False(opening.gameObject.activeSelf);
        Assert.True(MyCamera.Instance.enabled);
        Assert.Equal(1, ObscuredPrefs.GetInt("ShowOpening"));

        // Reloading the intro scene instead of restarting keeps the prefs written above, so no
        // Opening is made and the intro music plays instead of the opening music.
        SceneManager.LoadScene("001_Intro");
        Engine.Run(1.5f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Opening>());
        Assert.True(MyCamera.Instance.enabled);
        Assert.Same(IntroSoundManager.Instance.introBgm, SoundManager.Instance.bgmAudio.clip);
    }

    [Fact]
    public void TouchAfterLoginOpensTheLobby()
    {
        var intro = Launch();
        Click(UnityEngine.Object.FindObjectOfType<Opening>()._skipButton.transform);
        Engine.Run(3.5f);
        // The login is checked before the touch so that the tap lands on the title; the tap then
        // swaps the title group for the lobby buttons and shows a new user's crystal count of
        // zero.
        Assert.True(User.Instance.login);
        Assert.Equal(1, intro._titleGroup.alpha);
        Tap(new Vector3(Screen.width / 2, Screen.height / 2));
        Assert.Equal(0, intro._titleGroup.alpha);
        Assert.Equal(1, intro._buttonGroup.alpha);
        Assert.Equal("0", intro.crystalText.text);
        Assert.True(MyCamera.Instance.GetIsInit());
    }

    [Fact]
    public void SettingsSaveTheSoundSwitchesAndRelabelInTheChosenLanguage()
    {
        var intro = Lobby();
        var setting = intro.settingWindow.GetComponent<Setting>();
        Click(intro.settingBtn);
        Engine.Run(1f);
        // Each switch turns its sound off and stores 0 under its PlayerPrefs key. The restart at
        // the end of the test shows that these values are read back.
        Click(setting._bgmBtn);
        Click(setting._fxBtn);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundBGM"));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundFX"));
        Assert.True(SoundManager.Instance.bgmAudio.mute);
        Click(setting._languageBtn);
        // Choosing Korea stores 0 under CountryCode and relabels the planet name and the language
        // window's title in Korean at once, within the half second that follows.
        Click(intro.languageWindow.transform.Find("KoreaBtn"));
        Engine.Run(0.5f);
        Assert.Equal(CountryCode.Korea, AppInfomation.Instance.countryCode);
        Assert.Equal(0, ObscuredPrefs.GetInt("CountryCode"));
        Assert.StartsWith("<sprite=0>난쟁이 행성", intro.planetNameText.text);
        Assert.Equal("언어", intro.languageWindow.transform.Find("Stage").GetComponent<TextMeshProUGUI>().text);

        // A restart from the initialization scene; both sound flags must come back off from the
        // saved prefs.
        Scenes.Start("000_Initialization", 1f);
        Assert.False(SoundManager.Instance.soundBGM);
        Assert.False(SoundManager.Instance.soundFX);
    }

    [Fact]
    public void SkinIsSelectedAndBoughtWithCrystalsOnlyWhenThereAreEnough()
    {
        var intro = Lobby();
        var skin = (IntroSkinManager)SkinManager.Instance;
        TapOn("Satellite");
        Assert.Equal(Map.Satellite, Manager.Instance.GetCurrentMap());
        TextMeshProUGUI label = skin._mongdangButtonTexts[1];
        Assert.Equal("Purchase", label.text);

        Click(label.GetComponentInParent<Button>());
        Assert.True(intro.skinPurchasePopup.activeSelf);
        // With no crystals, Yes opens _popUp instead of buying, and the label keeps reading
        // Purchase.
        Click(intro.skinPurchasePopup.transform.Find("Yes"));
        Assert.True(intro._popUp.activeSelf);
        Assert.Equal("Purchase", label.text);

        // 300 crystals are granted, and the buy then leaves 100, so this skin costs 200; the
        // lobby's crystal text and the label follow at once.
        ServerInterface_Secure.Instance.ChangeCrystal(300, 0);
        Engine.Run(0.2f);
        Click(label.GetComponentInParent<Button>());
        Click(intro.skinPurchasePopup.transform.Find("Yes"));
        Assert.Equal(100, (int)User.Instance.GetUserCrystal());
        Assert.Equal("100", intro.crystalText.text);
        Assert.Equal("Select", label.text);

        // Selecting stores Form01 under MongdangSkin and shows child 1 of the skin object in place
        // of child 0.
        Click(label.GetComponentInParent<Button>());
        Assert.Equal(MongdangSkin.Form01, skin.GetSelectedMongdangSkin());
        Assert.Equal("Form01", ObscuredPrefs.GetString("MongdangSkin"));
        Assert.True(skin.mongdangSkinObject.GetChild(1).gameObject.activeSelf);
        Assert.False(skin.mongdangSkinObject.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void MapEditorOpensThroughLoadingOnceTheMapIsNamed()
    {
        var intro = Lobby();
        TapOn("BlackHole");
        Assert.Equal(Map.BlackHole, Manager.Instance.GetCurrentMap());
        var edit = GameObject.Find("MapEditBtn0").transform;
        Click(edit);
        // Editing a slot whose map has no name first asks for one. The button is pressed only
        // after a frame, once the name is in the field, and the name is stored as slot 0's map
        // name.
        Assert.True(intro.nicknameWindow.activeSelf);
        intro.nicknameInputField.text = "Planet";
        Engine.Step();   // the name check switches the button on at the next frame
        Click(intro.nicknameButton);
        Assert.False(intro.nicknameWindow.activeSelf);
        Assert.Equal("Planet", (string)User.Instance.GetMapname(0));

        // The second press on the same slot, now named, goes to the Loading scene. 1.5 s in, it
        // shows its hint, a dot sprite from its set, and no music; 3 more seconds bring up
        // MapEditor.
        Click(edit);
        Engine.Run(1.5f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        var loading = UnityEngine.Object.FindObjectOfType<Loading>();
        Assert.Equal("Map editor contents will be updated.", loading.hintText.text);
        Assert.Contains(loading.loadingDot[0].sprite, loading.loadingDotSprite);
        Assert.Null(SoundManager.Instance.bgmAudio.clip);
        Engine.Run(3f);
        Assert.Equal("MapEditor", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AStoreBuyStaysUnpaidAndAnAdThatDoesNotComeOpensTheNotice()
    {
        var intro = Lobby();
        Click(intro._bottomButtons.Find("StoreBtn"));
        Assert.True(intro.playStoreWindow.activeSelf);
        Click(intro.playStoreCrystalWindow.Find("cash3000"));
        var pack = intro.playStorePurchaseWindow[1];
        Assert.True(pack.activeSelf);
        // cash3000 is bought through the store, and 1 s later nothing has been credited, neither
        // in User nor on the lobby's crystal text.
        Click(pack.transform.Find("Buy"));
        Engine.Run(1f);
        Assert.Equal(0, (int)User.Instance.GetUserCrystal());
        Assert.Equal("0", intro.crystalText.text);

        // The ads row is reached through the parent of its label. An ad that does not come closes
        // the pack window and opens window 7, and still gives no crystals.
        Click(intro.playStoreAdsText.transform.parent);
        Click(intro.playStorePurchaseWindow[0].transform.Find("Watch"));
        Assert.True(intro.playStorePurchaseWindow[7].activeSelf);
        Assert.False(pack.activeSelf);
        Assert.Equal(0, (int)User.Instance.GetUserCrystal());
    }

    [Fact]
    public void AnotherUsersMapOpensMapPlayFromARandomCardAndByItsName()
    {
        // Three users each register the map drafted in their first slot; then a new user comes.
        Launch();
        // Each pass names slot 0 under a new nickname and registers it, then restarts for the next
        // user. The assertion checks that every user drafted the same map, so the one map later
        // played is known.
        string[] names = { "Pebble", "Cobble", "Gravel" };
        string map = null;
        foreach (string name in names)
        {
            User.Instance.SetChoiceMyNumber(0);
            ServerInterface_Secure.Instance.CreateNick(name);
            ServerInterface_Secure.Instance.RegistMap();
            Engine.Run(0.2f);
            Assert.True(map == null || map == User.Instance.GetUserTempMapInfo(0));
            map = User.Instance.GetUserTempMapInfo(0);
            Run.Start("000_Initialization", 1f);
        }
        var intro = Enter();
        TapOn("BlackHole");
        Click(intro._blackTabImages[1]);
        Engine.Run(1f);
        // The random card shows a registered user's nickname in square brackets; Trim strips them
        // before the match.
        Assert.Contains(intro.randomPlanetText[0].text.Trim('[', ']'), names);
        Click(intro._userMapCards[0]);
        Engine.Run(4.5f);
        Assert.Equal("MapPlay", Active);
        Assert.Equal(map, User.Instance.GetPlayMapInfo());
        Assert.Equal(1, ObscuredPrefs.GetInt("MapEditorRandom"));

        // A second restart, this time through the friend tab: searching for Cobble shows that
        // user's card, and its Play button opens the same map.
        Run.Start("000_Initialization", 1f);
        intro = Enter();
        TapOn("BlackHole");
        Click(intro._blackTabImages[2]);
        Engine.Run(1f);
        intro.friendNickNameInput.text = "Cobble";
        Click(intro.friendSearchPopup.transform.Find("Search"));
        Assert.Equal("[Cobble]", intro.friendPlanetText.text);
        Click(intro.friendCard.transform.Find("Play"));
        Engine.Run(4.5f);
        Assert.Equal("MapPlay", Active);
        Assert.Equal(map, User.Instance.GetPlayMapInfo());
    }

    [Fact]
    public void ALockedSlotIsBoughtWithCrystals()
    {
        var intro = Lobby();
        ServerInterface_Secure.Instance.ChangeCrystal(600, 0);
        Engine.Run(0.2f);
        TapOn("BlackHole");
        Click(intro.lockCard[0].transform);
        // The slot costs 500: 600 granted leave 100 after the buy, the user's map slot count
        // becomes 2, and the first locked card turns into a map card.
        Assert.Equal("<sprite=0>X 500 Use", intro.purchaseSlotPopUpText.text);
        Click(intro.purchaseSlotPopup.transform.Find("Yes"));
        Assert.Equal(100, (int)User.Instance.GetUserCrystal());
        Assert.Equal(2, (int)User.Instance.GetUserMapSlot());
        Assert.True(intro.myCard[0].activeSelf);
        Assert.False(intro.lockCard[0].activeSelf);
    }

    [Fact]
    public void ALockedStageIsNotEntered()
    {
        var intro = Lobby();
        TapOn("Planet");
        TapOn("GrassLand");
        // Stage card 0 selects stage 1. Card 4 is locked, so two presses leave stage 1 selected
        // and keep the intro active.
        Click(intro.grassStage[0]);
        Assert.Equal(1, StageManager.Instance.GetSelectStage());
        Click(intro.grassStage[4]);
        Click(intro.grassStage[4]);
        Assert.Equal(1, StageManager.Instance.GetSelectStage());
        Assert.Equal("001_Intro", Active);
    }

    [Fact]
    public void TheRecordButtonStartsAndStopsARecording()
    {
        var intro = Lobby();
        var setting = intro.settingWindow.GetComponent<Setting>();
        Click(intro.settingBtn);
        Engine.Run(1f);
        // The recording button is switched on in the record window, and Return leads back to
        // settings. The button RecordManager then shows starts the recorder on the first press and
        // stops it on the second, keeping the video.
        Click(setting._recordBtn);
        Click(setting._recordActiveBtn);
        Click(intro.recordWindow.transform.Find("Return"));
        Assert.True(intro.settingWindow.activeSelf);
        var rec = RecordManager.Instance._recButton;
        Click(rec);
        Assert.True(Services.VideoRecorder.isRecording);
        Click(rec);
        Assert.False(Services.VideoRecorder.isRecording);
        Assert.True(Services.VideoRecorder.hasVideo);
    }

    [Fact]
    public void SkinsAreLabelledAndSelectedOfflineAndOnASecondLobbyVisit()
    {
        // Form01 was owned before; with no server answering, the offline login owns only the defaults.
        Launch();
        // Form01 is owned on the server before it stops, so the offline start that follows cannot
        // know it: only the default Form00 reads Select.
        SkinManager.Instance.SetMongdangSkin(MongdangSkin.Form01, 1);
        GameServer.Stop();
        Run.Start("000_Initialization", 1f);
        Enter();
        var skin = (IntroSkinManager)SkinManager.Instance;
        Assert.Equal("Select", skin._mongdangButtonTexts[0].text);
        Assert.Equal("Purchase", skin._mongdangButtonTexts[1].text);
        Click(skin._mongdangButtonTexts[0].GetComponentInParent<Button>());
        Assert.Equal("Form00", ObscuredPrefs.GetString("MongdangSkin"));

        // The lobby again, as MapEditor's Exit or a stage's lobby button opens it.
        SceneManager.LoadScene("001_Intro");
        Engine.Run(1.5f);
        skin = (IntroSkinManager)SkinManager.Instance;
        // On the reload the first Duckchun skin is selectable. The Mongdang tab relabels the
        // character, and a Mongdang skin that is not owned (index 2) opens the buy popup.
        Assert.Equal("Select", skin._duckchunButtonTexts[0].text);
        Click(GameObject.Find("MongdangTab").transform);
        Assert.Equal("Mongdang", IntroManager.Instance.satelliteCharacterText.text);
        Click(skin._mongdangButtonTexts[2].GetComponentInParent<Button>());
        Assert.True(IntroManager.Instance.skinPurchasePopup.activeSelf);
    }

    [Fact]
    public void BackZoomsOutOfASectionAndLeavesTheSatellite()
    {
        var intro = Lobby();
        // The first tap on a section zooms toward it and the second zooms in. From ZoomOut a
        // single tap on another section zooms in at once, and the second Back leaves for the main
        // map.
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
        // On the satellite a single Back returns to the main map.
        TapOn("Satellite");
        Assert.Equal(Map.Satellite, Manager.Instance.GetCurrentMap());
        Back();
        Assert.Equal(Map.Main, Manager.Instance.GetCurrentMap());
    }
}
