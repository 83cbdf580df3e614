/*
 * Builds the intro scene in code. Every root object starts inactive, gets its manager components,
 * and has its buttons, windows and touch targets wired straight into their public fields; all
 * roots are switched on together at the end, in creation order. For each component, Fill then runs
 * over its public engine-typed fields by reflection and gives a blank placeholder to any field
 * still null. It must come after that component's explicit wiring, which it keeps. Button
 * callbacks close over the intro, skin, setting and opening components, so pressing a button calls
 * straight into them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    // The title with its opening, the planet (lands, black hole, satellite) under a turning camera
    // rig, and the lobby's windows. Each root wakes once its fields are set, in the order made.
    [Scene("001_Intro")]
    static void Intro()
    {
        // Every root is collected here so the final loop can switch it on; a root made with Root
        // and left out of that loop would never wake.
        var roots = new List<GameObject>();
        GameObject Root(string name)
        {
            var g = new GameObject(name);
            // While a root is inactive, components added to it and its children do not run Awake
            // or OnEnable until the final activation.
            g.SetActive(false);
            roots.Add(g);
            return g;
        }
        Button Btn(string name, Transform parent, UnityAction call, string label = null, bool active = true)
        {
            // The Image is added first so the Button has a graphic; a label adds a TextMeshProUGUI
            // child of that name, which callers later find with GetComponentInChildren.
            var b = UiWith<Image>(name, parent, active).gameObject.AddComponent<Button>();
            if (call != null) b.onClick.AddListener(call);
            if (label != null) UiWith<TextMeshProUGUI>(label, b.transform);
            return b;
        }
        // What the inspector holds: each serialized engine-typed field still unset gets a blank
        // placeholder under the component (an unsized array 8 of them); canvas groups start clear,
        // taking no touch until the code fades them in.
        object Blank(Type t, string name, Transform parent, bool active)
        {
            // The type checks run in order: GameObject returns the new object itself and is the
            // only case that uses active, other non-component types get a
            // parameterless-constructed instance, Transform types get a new active object's
            // transform, and any other component is added to a new active object.
            if (t == typeof(GameObject)) return Ui(name, parent, active);
            if (!typeof(Component).IsAssignableFrom(t)) return Activator.CreateInstance(t);
            var g = Ui(name, parent);
            if (typeof(Transform).IsAssignableFrom(t)) return g.transform;
            var c = g.AddComponent(t);
            // Placeholder groups start invisible and let touches pass through, so a section stays
            // hidden until the code fades its group in.
            if (c is CanvasGroup group) { group.alpha = 0; group.blocksRaycasts = false; }
            return c;
        }
        // Every group made through Group, such as each section's stage group, starts clear and
        // untouchable in the same way.
        CanvasGroup Group(string name, Transform parent) => (CanvasGroup)Blank(typeof(CanvasGroup), name, parent, true);
        void Fill(Component c, bool objectsActive = true)
        {
            // Only public instance fields are visited, so private fields are never given
            // placeholders.
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // For arrays the element type is what the filter and Blank work with.
                var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                // Fields marked NonSerialized, types defined outside the assembly that holds
                // GameObject, and types not derived from UnityEngine.Object are left as they are.
                if (f.IsDefined(typeof(NonSerializedAttribute)) || t.Assembly != typeof(GameObject).Assembly || !typeof(UnityEngine.Object).IsAssignableFrom(t)) continue;
                if (!f.FieldType.IsArray)
                {
                    // Only a null field is replaced, so anything wired earlier in this method
                    // survives Fill.
                    if (f.GetValue(c) == null) f.SetValue(c, Blank(t, f.Name, c.transform, objectsActive));
                    continue;
                }
                // An existing array keeps its length and its set entries; a null array becomes 8
                // placeholders named after the field plus 0 to 7, so a field named icons would get
                // icons0 to icons7.
                var a = (Array)f.GetValue(c) ?? Array.CreateInstance(t, 8);
                for (int i = 0; i < a.Length; i++)
                    if (a.GetValue(i) == null) a.SetValue(Blank(t, f.Name + i, c.transform, objectsActive), i);
                // Writing back is needed when the array was just created; for an existing array it
                // stores the same instance again.
                f.SetValue(c, a);
            }
        }

        // These five roots, and the IntroSoundManager root made next, wake in exactly this order
        // in the final loop.
        GameObject rig = Root("CameraRig"), world = Root("WorldMap"), ui = Root("IntroManager"),
            skinRoot = Root("SkinManager"), op = Root("Opening");
        var intro = ui.AddComponent<IntroManager>();
        var skin = skinRoot.AddComponent<IntroSkinManager>();
        var opening = op.AddComponent<Opening>();
        // Nothing in the sound manager is wired by hand, so Fill alone supplies all of its fields.
        Fill(Root("IntroSoundManager").AddComponent<IntroSoundManager>());

        // The camera looks at the planet from 5 units; the rig turns around it. MyCamera and the
        // touch wait for the end of the opening.
        var touch = rig.AddComponent<TouchEvent>();
        touch.enabled = false;
        var cam = new GameObject("Main Camera");
        cam.transform.SetParent(rig.transform, false);
        // The rig sits at the origin with the planet, so turning the rig swings the camera, 5
        // units back along its local z, around the planet.
        cam.transform.localPosition = new Vector3(0, 0, -5);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var myCamera = cam.AddComponent<MyCamera>();
        myCamera.enabled = false;
        myCamera._touch = touch;
        myCamera._camera = cam.transform;
        myCamera._worldMap = world.transform;
        myCamera._background = UiWith<SpriteRenderer>("Sparkle", rig.transform).transform;
        // One chained assignment gives the touch handler, the intro and the opening the same rig
        // transform, so each of them turns the same camera.
        touch._camera = intro._camera = opening._camera = rig.transform;

        // Touch targets, named and tagged as TouchEvent reads them: a tag names a map.
        Transform Body(string name, string tag, Vector3 at, float size)
        {
            var g = Ui(name, world.transform);
            g.tag = tag;
            g.transform.localPosition = at;
            // The collider is what touch raycasts hit; its size is a cube edge, 2 for the planet
            // and 0.4 for a land.
            g.AddComponent<BoxCollider>().size = Vector3.one * size;
            return g.transform;
        }
        Body("Planet", "Section", Vector3.zero, 2);
        string[] lands = { "GrassLand", "DesertLand", "JungleLand", "LavaLand", "IceLand", "FloatingIsle" };
        // Integer division lays the six lands out in a 2 by 3 grid: x is i%2-0.5, giving -0.5 or
        // 0.5, and y is 0.5-(i/2)*0.5, giving 0.5, 0 or -0.5. So GrassLand sits at (-0.5, 0.5) and
        // FloatingIsle at (0.5, -0.5), and z of -1.05 places them just in front of the planet's
        // collider face at -1.
        for (int i = 0; i < 6; i++) Body(lands[i], "Section", new Vector3(i % 2 - 0.5f, 0.5f - i / 2 * 0.5f, -1.05f), 0.4f);
        // Of the three extra bodies, only the black hole's transform is kept, on the touch
        // handler.
        touch._blackhole = Body("BlackHole", "BlackHole", new Vector3(-1.2f, 2, 0), 0.5f);
        Body("Satellite", "Satellite", new Vector3(1.2f, 2, 0), 0.5f);

        // Stage buttons (a first touch selects, a second enters), in the section's group, children in
        // the order IntroManager reads them, built switched off: InitSection switches on the open
        // ones. The zoomed-in section's window holds the level buttons and the reward button.
        var u = ui.transform;
        ui.AddComponent<Canvas>();
        string[] parts = { "Aura", "Open", "Lock", "Easy", "Normal", "Hard", "OutLine", "Number", "Name", "Reward", "RewardText" };
        Transform[] Stages(Section section, int count)
        {
            var r = new Transform[count];
            // The group is stored at the section's enum value, so _stageGroup must already be an
            // array that reaches every section before this runs.
            var group = (intro._stageGroup[(int)section] = Group(section + "Stages", u)).transform;
            for (int i = 0; i < count; i++)
            {
                // Buttons are named by section and 1-based number, for example Grass1 to Grass8.
                var b = Btn(section.ToString() + (i + 1), group, null);
                b.enabled = false;
                var stage = b.gameObject.AddComponent<Stage>();
                stage.section = section;
                stage.localStage = i + 1;
                b.onClick.AddListener(stage.SelectStage);
                r[i] = b.transform;
                // The parts become children in array order: OutLine (6) and Reward (9) get an
                // Image, Number, Name and RewardText (7, 8, 10) get text, and the first six stay
                // bare objects.
                for (int k = 0; k < parts.Length; k++)
                {
                    var p = Ui(parts[k], r[i]);
                    if (k == 6 || k == 9) p.AddComponent<Image>();
                    else if (k > 6) p.AddComponent<TextMeshProUGUI>();
                }
            }
            return r;
        }
        // The counts 8, 8, 8, 8, 6 and 5 give 43 stage buttons in all.
        intro.grassStage = Stages(Section.Grass, 8);
        intro.desertStage = Stages(Section.Desert, 8);
        intro.jungleStage = Stages(Section.Jungle, 8);
        intro.lavaStage = Stages(Section.Lava, 8);
        intro.iceStage = Stages(Section.Ice, 6);
        intro.chaosStage = Stages(Section.Chaos, 5);
        var zoomed = (intro._worldSectionGroup = Group("WorldSection", u)).transform;
        Btn("RewardBtn", zoomed, intro.ShowStageReward);
        intro.selectLevels = new Image[3];
        intro.selectLevelText = new TextMeshProUGUI[3];
        for (int i = 0; i < 3; i++)
        {
            // A per-iteration copy is needed because the loop variable i is shared, and a lambda
            // capturing it would see 3 when clicked.
            int level = i;
            var b = Btn(((Level)i).ToString(), zoomed, null, "Text");
            // Each level button carries its own Stage only so that SelectLevel can be called on
            // it.
            var stage = b.gameObject.AddComponent<Stage>();
            b.onClick.AddListener(() => stage.SelectLevel(level));
            intro.selectLevels[i] = b.GetComponent<Image>();
            // The true argument also finds the text while the button is inactive.
            intro.selectLevelText[i] = b.GetComponentInChildren<TextMeshProUGUI>(true);
        }

        // Settings, with the language and recording windows beside it.
        var setting = UiWith<Setting>("SettingWindow", u);
        var s = setting.transform;
        intro.settingWindow = setting.gameObject;
        intro.settingBtn = Btn("SettingBtn", u, setting.OpenSetting).transform;
        UiWith<Image>("Panel", s);
        UiWith<Image>("BackGround", s);
        Btn("Return", s, setting.OpenSetting);
        UiWith<TextMeshProUGUI>("Stage", s);
        setting._bgmBtn = Btn("BgmBtn", s, setting.BGMSound, "Text").transform;
        setting._fxBtn = Btn("FxBtn", s, setting.FXSound, "Text").transform;
        setting._languageBtn = Btn("LanguageBtn", s, setting.LanguageWindow, "Text").transform;
        setting._recordBtn = Btn("RecordBtn", s, setting.RecordingWindow, "Text").transform;
        // One LanguageWindow object goes into both the intro's and the setting's field, so either
        // one opens and closes the same window.
        var l = (intro.languageWindow = setting.languageWindow = Ui("LanguageWindow", u, false)).transform;
        UiWith<Image>("Panel", l);
        UiWith<Image>("BackGround", l);
        string[] countries = { "KoreaBtn", "JapanBtn", "UsaBtn", "ChinaBtn" };
        for (int i = 0; i < 4; i++)
        {
            // The copy gives each country button its own index, 0 to 3 in the countries order.
            int code = i;
            Btn(countries[i], l, () => setting.ChangeCountry(code));
        }
        Btn("Return", l, setting.LanguageWindow);
        UiWith<TextMeshProUGUI>("Stage", l).gameObject.AddComponent<TextLanguageChange>().str = new[] { "언어", "言語", "Language", "语言" };
        // The record window is likewise one object shared by the intro and the setting.
        var rec = (intro.recordWindow = setting.recordingWindow = Ui("RecordWindow", u, false)).transform;
        Btn("RecordActiveBtn", rec, setting.RecordingActive);
        setting._faceCamButton = Btn("FaceCamBtn", rec, setting.FaceCamToggle);
        setting._micButton = Btn("MicBtn", rec, setting.AudioToggle);
        Btn("Return", rec, setting.RecordingWindow);

        // The popups of a skin to buy and of a map to name.
        var buy = (intro.skinPurchasePopup = Ui("SkinPurchasePopup", u, false)).transform;
        intro.skinPurchaseInfoText = UiWith<TextMeshProUGUI>("Info", buy);
        intro.skinPurchasePirceText = UiWith<TextMeshProUGUI>("Price", buy);
        Btn("Yes", buy, skin.PurchaseSkin);
        Btn("No", buy, skin.ClosePurchasePopup);
        var nick = (intro.nicknameWindow = Ui("NicknameWindow", u, false)).transform;
        intro.nicknameInputField = UiWith<InputField>("Input", nick);
        intro.nicknameNotice = UiWith<TextMeshProUGUI>("Notice", nick);
        intro.nicknameButton = Btn("Confirm", nick, intro.CreateNickname);
        Btn("Cancel", nick, intro.OpenMapname);

        // The lobby's buttons; the achievement and link buttons stay hidden until authenticatedCheck
        // shows the one that fits the sign-in.
        var bottom = intro._bottomButtons = Ui("BottomButtons", (intro._buttonGroup = Group("Buttons", u)).transform).transform;
        Btn("StoreBtn", bottom, intro.OpenStore);
        Btn("HomepageBtn", bottom, intro.OpenHomepageWindow);
        intro.achievemnetBtn = Btn("AchievementBtn", bottom, intro.OpenAchievement, active: false).transform;
        intro.linkBtn = Btn("LinkBtn", bottom, intro.LogIn, active: false).transform;

        // The store: the ad entry and a crystal pack each open their purchase window (0 the ad,
        // 1..6 the packs, 7 the notice that no ad came).
        var store = (intro.playStoreWindow = Ui("PlayStoreWindow", u, false)).transform;
        Btn("Close", store, intro.OpenStore);
        var crystals = intro.playStoreCrystalWindow = Ui("Crystals", store).transform;
        // Purchase index 0 is the ad entry; its text is kept so the intro can rewrite the label.
        intro.playStoreAdsText = Btn("Ads", crystals, () => intro.OpenPurchase(0), "Text").GetComponentInChildren<TextMeshProUGUI>(true);
        string[] packs = { GooglePlugInManager.cash3000, GooglePlugInManager.cash5000, GooglePlugInManager.cash10000,
            GooglePlugInManager.cash30000, GooglePlugInManager.cash50000, GooglePlugInManager.cash100000 };
        intro.playStorePurchaseWindow = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            int index = i;
            // For i = 0 the window gets Watch; for i = 1 to 6 it sells packs[i-1], so i = 1 pairs
            // Purchase1 with the cash3000 product; i = 7 gets only Close.
            var w = (intro.playStorePurchaseWindow[i] = Ui("Purchase" + i, store, false)).transform;
            if (i == 0) Btn("Watch", w, intro.CrystalAds);
            else if (i < 7)
            {
                string product = packs[i - 1];
                // The pack's opening button goes into the crystal list, while its Buy button lives
                // inside the purchase window.
                Btn(product, crystals, () => intro.OpenPurchase(index));
                Btn("Buy", w, () => intro.PurchaseInApp(product));
            }
            Btn("Close", w, intro.ClosePurchase);
        }

        // Notices and links.
        var popUp = UiWith<PopUp>("PopUp", u, false);
        intro._popUp = popUp.gameObject;
        intro._popUpText = UiWith<TextMeshProUGUI>("Text", popUp.transform);
        Btn("Close", popUp.transform, popUp.CloseWindow);
        var notice = (intro.noticeWindow = Ui("NoticeWindow", u, false)).transform;
        intro.noticeText = UiWith<TextMeshProUGUI>("Text", notice);
        Btn("Close", notice, intro.CloseNotice);
        var home = (intro.homePageWindow = Ui("HomePageWindow", u, false)).transform;
        Btn("Homepage", home, intro.OpenHomepage);
        Btn("Close", home, intro.OpenHomepageWindow);
        var review = (intro.reviewWindow = Ui("ReviewWindow", u, false)).transform;
        Btn("Review", review, intro.GoToReview);
        Btn("Later", review, intro.OpenReview);

        // The black hole's tabs, each a group that ZoomInBlackSection fades in: my maps (edit,
        // rename, the tiers, a locked slot's card that sells the slot), random maps and a friend's.
        var black = (intro._blackButtonGroup = Group("BlackButtons", u)).transform;
        intro._blackSectionGroup = new CanvasGroup[3];
        intro._blackTabImages = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            int tab = i;
            // The tab index is copied so each tab button zooms into its own section, 0 to 2.
            intro._blackTabImages[i] = Btn("Tab" + i, black, () => intro.ZoomInBlackSection(tab)).GetComponent<Image>();
            intro._blackSectionGroup[i] = Group("BlackSection" + i, black);
        }
        var mine = intro._blackSectionGroup[0].transform;
        Btn("TierBtn", mine, intro.OpenTierSystem);
        intro.myCard = new GameObject[2];
        intro.lockCard = new GameObject[2];
        intro.blackholeMyPlanetText = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            int slot = i;
            // Slot 0's card is always shown and kept in no array. Slots 1 and 2 go into myCard[0]
            // and myCard[1], hidden, each with a LockCard button that opens the slot purchase
            // popup.
            var card = i == 0 ? Ui("MyCard0", mine).transform : (intro.myCard[i - 1] = Ui("MyCard" + i, mine, false)).transform;
            if (i > 0) intro.lockCard[i - 1] = Btn("LockCard" + i, mine, intro.OpenPurchaseSlotPopUp).gameObject;
            intro.blackholeMyPlanetText[i] = UiWith<Text>("Name", card);
            // slot holds this card's 0-based index for both the edit and the rename callbacks.
            Btn("MapEditBtn" + i, card, () => intro.EnterMapEditor(slot));
            Btn("Rename", card, () => intro.OpenResetMapname(slot));
        }
        var slotBuy = (intro.purchaseSlotPopup = Ui("PurchaseSlotPopup", u, false)).transform;
        intro.purchaseSlotPopUpText = UiWith<TextMeshProUGUI>("Price", slotBuy);
        Btn("Yes", slotBuy, intro.AddMapSlot);
        // No calls the same method that opened the popup.
        Btn("No", slotBuy, intro.OpenPurchaseSlotPopUp);
        var random = intro._blackSectionGroup[1].transform;
        Btn("Refresh", random, intro.RefreshRandomMap);
        intro._userMapCards = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            int number = i;
            intro._userMapCards[i] = Btn("RandomCard" + i, random, () => intro.GoToRandomMapPlay(number)).transform;
            intro.randomPlanetText[i] = UiWith<Text>("Name", intro._userMapCards[i]);
        }
        var friend = intro._blackSectionGroup[2].transform;
        // The search box is shown from the start, while the friend card stays hidden.
        var search = (intro.friendSearchPopup = Ui("FriendSearch", friend)).transform;
        intro.friendNickNameInput = UiWith<InputField>("MapName", search);
        Btn("Search", search, intro.EnterFriendMap);
        var found = (intro.friendCard = Ui("FriendCard", friend, false)).transform;
        intro.friendPlanetText = UiWith<Text>("Name", found);
        Btn("Play", found, intro.GoToFriendMapPlay);

        // The title.
        intro._titleImage = UiWith<Image>("Title", u);
        // Every field of TitleChange comes from Fill's placeholders.
        Fill(intro._titleImage.gameObject.AddComponent<TitleChange>());
        // With false, placeholders for the intro's GameObject fields start inactive; placeholders
        // of other types are still created active, and the fields wired above are kept.
        Fill(intro, false);
        // This has to follow Fill, which gives an unset _titleGroup its clear placeholder; the
        // title then shows at full alpha, while a placeholder group still lets touches pass
        // through.
        intro._titleGroup.alpha = 1;

        // The satellite's costume lists: per character a button per skin, and the models.
        var sk = skinRoot.transform;
        // Two lists, Mongdang's and Duckchun's; only Mongdang's (t == 0) starts shown.
        skin.skinList = new GameObject[2];
        skin._mongdangButtonTexts = new TextMeshProUGUI[(int)MongdangSkin.Count];
        skin._duckchunButtonTexts = new TextMeshProUGUI[(int)DuckchunSkin.Count];
        for (int t = 0; t < 2; t++)
        {
            var tab = skin.skinList[t] = Ui(t == 0 ? "MongdangList" : "DuckchunList", sk, t == 0);
            var list = Ui("Buttons", tab.transform).transform;
            Ui("Particle", Ui("Effect", tab.transform).transform);
            var texts = t == 0 ? skin._mongdangButtonTexts : skin._duckchunButtonTexts;
            for (int i = 0; i < texts.Length; i++)
            {
                string form = ((MongdangSkin)i).ToString();
                // t is read when the lambda is chosen, not when it runs, and form is a fresh local
                // for each button, so each callback keeps its own skin name.
                UnityAction select = t == 0 ? () => skin.SelectMongdangSkin(form) : () => skin.SelectDuckchunSkin(form);
                texts[i] = Btn(form, list, select, "Text").GetComponentInChildren<TextMeshProUGUI>(true);
            }
            // index is copied because a lambda capturing t would see 2 after the loop.
            int index = t;
            Btn(t == 0 ? "MongdangTab" : "DuckchunTab", sk, () => skin.OpenSkinList(index));
        }
        Transform Models(string name, int count)
        {
            var m = Ui(name, sk).transform;
            for (int i = 0; i < count; i++)
            {
                var g = Ui(((MongdangSkin)i).ToString(), m);
                // Each model is tagged with its set's name, for example Mongdang or
                // MongdangShadow.
                g.tag = name;
                // Highlight works on a SkinnedMeshRenderer on the same object.
                g.AddComponent<Highlight>()._renderer = g.AddComponent<SkinnedMeshRenderer>();
            }
            return m;
        }
        skin.mongdangSkinObject = Models("Mongdang", (int)MongdangSkin.Count);
        skin.duckchunSkinObject = Models("Duckchun", (int)DuckchunSkin.Count);
        // The shadow set gets as many models as the Mongdang set.
        skin.shadowSkinObject = Models("MongdangShadow", (int)MongdangSkin.Count);

        // The opening's panels, with its skip button.
        op.AddComponent<Canvas>();
        opening._myCamera = myCamera;
        opening._skipButton = Btn("SkipButton", op.transform, opening.Skip).gameObject;
        // The opening's camera and skip button are set above, so Fill only supplies the remaining
        // fields.
        Fill(opening);

        // Activation follows creation order: CameraRig, WorldMap, IntroManager, SkinManager,
        // Opening, then IntroSoundManager.
        foreach (var g in roots) g.SetActive(true);
    }
}
