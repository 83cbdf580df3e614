using System;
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
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + GameServer.Start(0));
        Run.Start("000_Initialization", 1f);
        return IntroManager.Instance;
    }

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

    static void TapOn(string tag) { Tap(Camera.main.WorldToScreenPoint(GameObject.FindWithTag(tag).transform.position)); }

    // The opening is skipped and the title touched: the lobby, whose touches start a second later.
    static IntroManager Lobby()
    {
        var intro = Launch();
        Click(UnityEngine.Object.FindObjectOfType<Opening>()._skipButton.transform);
        Engine.Run(3.5f);
        Tap(new Vector3(Screen.width / 2, Screen.height / 2));
        return intro;
    }

    [Fact]
    public void OpeningPlaysOnFirstLaunchAndNotWhenTheIntroOpensAgain()
    {
        Launch();
        var opening = UnityEngine.Object.FindObjectOfType<Opening>();
        Assert.True(opening.isActiveAndEnabled);
        Assert.Same(IntroSoundManager.Instance.openingBgm, SoundManager.Instance.bgmAudio.clip);
        Assert.False(MyCamera.Instance.enabled);
        Engine.Run(45f);
        Assert.False(opening.gameObject.activeSelf);
        Assert.True(MyCamera.Instance.enabled);
        Assert.Equal(1, ObscuredPrefs.GetInt("ShowOpening"));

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
        Click(setting._bgmBtn);
        Click(setting._fxBtn);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundBGM"));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundFX"));
        Assert.True(SoundManager.Instance.bgmAudio.mute);
        Click(setting._languageBtn);
        Click(intro.languageWindow.transform.Find("KoreaBtn"));
        Engine.Run(0.5f);
        Assert.Equal(CountryCode.Korea, AppInfomation.Instance.countryCode);
        Assert.Equal(0, ObscuredPrefs.GetInt("CountryCode"));
        Assert.StartsWith("<sprite=0>난쟁이 행성", intro.planetNameText.text);
        Assert.Equal("언어", intro.languageWindow.transform.Find("Stage").GetComponent<TextMeshProUGUI>().text);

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
        Click(intro.skinPurchasePopup.transform.Find("Yes"));
        Assert.True(intro._popUp.activeSelf);
        Assert.Equal("Purchase", label.text);

        ServerInterface_Secure.Instance.ChangeCrystal(300, 0);
        Engine.Run(0.2f);
        Click(label.GetComponentInParent<Button>());
        Click(intro.skinPurchasePopup.transform.Find("Yes"));
        Assert.Equal(100, (int)User.Instance.GetUserCrystal());
        Assert.Equal("100", intro.crystalText.text);
        Assert.Equal("Select", label.text);

        Click(label.GetComponentInParent<Button>());
        Assert.Equal(MongdangSkin.Form01, skin.GetSelectedMongdangSkin());
        Assert.Equal("Form01", (string)ObscuredPrefs.GetString("MongdangSkin"));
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
        Assert.True(intro.nicknameWindow.activeSelf);
        intro.nicknameInputField.text = "Planet";
        Click(intro.nicknameButton);
        Assert.False(intro.nicknameWindow.activeSelf);
        Assert.Equal("Planet", (string)User.Instance.GetMapname(0));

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
}
