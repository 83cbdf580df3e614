/*
 * Builds the map editor scene in code when the host loads it: a 16 by 16 grid manager, a MapInfo
 * pointing at bare prefab objects, tappable grid cells sorted into tier groups, an isometric
 * camera, and a canvas whose buttons are wired straight to the handlers of the editor, the
 * tutorial book, the inventory and the pause menu. MapEditor is one pass whose order matters: the
 * grid is activated before MapInfoPrefabs creates MapInfo, the editor component is added before
 * its fields are filled, the UI canvas exists before any Panel call reads ui, and the pause object
 * is activated only after its named parts exist. MapInfoPrefabs keeps every prefab under one
 * inactive root and returns the MapInfo that references them.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    // The editor of the user's planet: MapInfo builds the slot's map from its prefabs, taps reach
    // the editor through the grid cells' colliders, and its panels are blank UI objects.
    [Scene("MapEditor")]
    static void MapEditor()
    {
        // Opened straight from the host, the editor still needs the services the first scene keeps.
        if (Singleton<Manager>.Instance == null) Initialization();

        // Captured by Panel and read when Panel runs, so every Panel call must come after the
        // canvas is assigned below.
        Transform ui = null;
        // Plain world objects with no RectTransform; SetParent without false keeps the world
        // position, and a null parent leaves the object at the scene root.
        GameObject Go(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }
        // A UI object with an Image and a Button; with no click given, the caller wires the button
        // later, as the pause and Yes buttons are.
        GameObject Btn(string name, Transform parent, UnityAction click = null, bool active = true)
        {
            var go = Ui(name, parent, active);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            if (click != null) button.onClick.AddListener(click);
            return go;
        }
        // A panel of buttons over a selection, with the label or number its code writes; a link
        // panel is itself the button that its code relabels.
        GameObject Panel(string name, out TextMeshProUGUI label, UnityAction click = null)
        {
            // Every panel starts inactive under the canvas, and its label is always made even when
            // the caller discards it with out _.
            var go = Ui(name, ui, false);
            label = UiWith<TextMeshProUGUI>("Text", go.transform);
            if (click != null)
            {
                go.AddComponent<Image>();
                go.AddComponent<Button>().onClick.AddListener(click);
            }
            return go;
        }
        // Buttons are made under parent in the order the pairs are given, one per pair.
        void Btns(Transform parent, params (string name, UnityAction click)[] buttons)
        {
            foreach (var (name, click) in buttons) Btn(name, parent, click);
        }
        // The - and + buttons of a time or count.
        void Steps(Transform parent, Action<int> step) => Btns(parent, ("MinusBtn", () => step(-1)), ("PlusBtn", () => step(1)));

        // The grid is sized and cut before it wakes; MapInfo starts before the editor.
        var grid = Go("GridManager", null, false);
        // The object is still inactive, so these sizes are in place when GridManager wakes on
        // activation; 16 cells of size 2 match the cell loop below, whose centres run from 1 to
        // 31.
        var gridManager = grid.AddComponent<GridManager>();
        gridManager.numOfRows = 16;
        gridManager.numOfColumns = 16;
        gridManager.gridCellSize = 2;
        grid.SetActive(true);
        // The returned MapInfo is not kept here; the object it created stays in the scene.
        MapInfoPrefabs();

        // A canvas of its own, separate from the UI canvas made later.
        var background = Go("Bg_Canvas");
        background.AddComponent<Canvas>();
        UiWith<Image>("Background", background.transform);

        // global:: is needed because inside this method the name MapEditor would mean the method,
        // not the component type.
        var editor = Go("MapEditor").AddComponent<global::MapEditor>();
        // The cells a tap lands on lie one unit under the build layer; tier t opens a square of
        // 6 + 2t cells.
        editor._gridObj = Go("Grid").transform;
        // Six tier groups, all inactive, so their cells' colliders take no taps until the editor
        // activates a tier.
        editor._gridTierObjs = new GameObject[6];
        for (int t = 0; t < 6; t++) editor._gridTierObjs[t] = Go("Tier" + (t + 1), editor._gridObj, false);
        for (int x = 0; x < 16; x++)
            for (int z = 0; z < 16; z++)
            {
                // The group index is (max(x, z) - 6) / 2 with integer division, clamped to 0..5:
                // cell (3, 5) gives -1 / 2 = 0, cell (8, 2) gives 1, cell (15, 0) gives 9 / 2 = 4,
                // so index 0 holds the cells with max(x, z) up to 7 and index 5 receives none.
                var cell = Go("Grid" + x + "-" + z, editor._gridTierObjs[Math.Min(5, Math.Max(0, (Math.Max(x, z) - 6) / 2))].transform);
                cell.tag = "Grid";
                // Cell (x, z) is centred at (2x + 1, -1, 2z + 1) under the Grid object, so cell 0
                // covers 0 to 2 on each axis.
                cell.transform.localPosition = new Vector3(x * 2 + 1, -1, z * 2 + 1);
                // A thin 2 by 2 slab that covers exactly one cell's footprint.
                cell.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
            }

        editor.cameraPivot = Go("CameraPivot").transform;
        var cam = Go("MainCamera").AddComponent<Camera>();
        // The MainCamera tag makes this the camera Camera.main returns.
        cam.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = 10;
        // The orthographic camera tilted 45 degrees on both axes gives the isometric view.
        cam.transform.eulerAngles = new Vector3(45, 45, 0);
        cam.gameObject.AddComponent<CameraZoomPinch>();
        editor.myCamera = cam.transform;

        // Blank stand-ins of the prefabs the editor clones: a moving block's turning point and the
        // link marks.
        editor.movingBlockTurnPoint = Go("TurnPoint", null, false);
        editor.connectUI = Go("ConnectUI", null, false);
        editor.disConnectUI = Go("DisConnectUI", null, false);

        ui = Go("Canvas").transform;
        ui.gameObject.AddComponent<Canvas>();
        editor.upperBar = Ui("UpperBar", ui).transform;
        // No click here; the listener is added at the end, once the pause menu exists.
        editor.pauseBtn = Btn("PauseBtn", editor.upperBar).transform;
        editor.nicknameText = UiWith<Text>("Nickname", editor.upperBar);
        editor.notice = Ui("Notice", ui, false).transform;
        editor.noticeGroup = editor.notice.gameObject.AddComponent<CanvasGroup>();
        editor.noticeText = UiWith<TextMeshProUGUI>("Text", editor.notice);
        editor.guideGroup = UiWith<CanvasGroup>("Guide", ui);
        editor.guideText = UiWith<TextMeshProUGUI>("Text", editor.guideGroup.transform);
        editor.costUI = Ui("CostUI", ui).transform;
        editor.costText = UiWith<Text>("CostText", editor.costUI);
        editor.changeCostText = Ui("ChangeCost", editor.costUI).transform;
        // One inactive text is put into the editor's list rather than assigned to a field.
        editor.changeCostTexts.Add(UiWith<TextMeshProUGUI>("Text", editor.changeCostText, false));
        editor.eraseModeUI = Ui("EraseModeUI", ui, false).transform;
        // The button sits directly under the canvas, and its Image is kept so the editor can swap
        // between the two sprite slots, which stay null here.
        editor.eraseModeImage = Btn("EraseModeBtn", ui, editor.EraseMode).GetComponent<Image>();
        editor.eraseModeSprite = new Sprite[2];
        editor.editorBtns = Ui("EditorBtns", ui).transform;
        for (int i = 1; i <= 3; i++)
        {
            // A copy per pass; the lambdas would otherwise share the loop variable and all pass 4
            // after the loop ends, so buttons 1, 2 and 3 pass 1, 2 and 3.
            int n = i;
            Btn("EditorButton" + n, editor.editorBtns, () => editor.EditorButton(n));
        }
        editor.editorButtonSprite = new Sprite[3];
        editor.penText = UiWith<TextMeshProUGUI>("PenText", editor.editorBtns);
        // PenSetting receives -1 from the minus button and +1 from the plus button.
        Steps(editor.editorBtns, editor.PenSetting);
        // RegistOpenBtn and the popup's CloseBtn share OpenRegistButton, and BookBtn and the
        // book's CloseBtn share OpenTutorialBook.
        Btns(editor.upperBar, ("BookBtn", editor.OpenTutorialBook), ("RegistOpenBtn", editor.OpenRegistButton));
        // These handlers are also used by the CloseBtn of each inventory catalog further down.
        editor.characterOpenBtn = Btn("CharacterOpenBtn", ui, editor.ClickInventoryCharacter);
        editor.blockOpenBtn = Btn("BlockOpenBtn", ui, editor.ClickInventoryBlock);
        editor.triggerOpenBtn = Btn("TriggerOpenBtn", ui, editor.ClickInventoryTrigger);

        // The buttons over a selection, hidden until a tap selects something.
        editor.mapBtns = Ui("MapBtns", ui);
        Btns(editor.mapBtns.transform, ("RotateLeftBtn", editor.RotateLeft), ("RotateRightBtn", editor.RotateRight), ("CameraHomeBtn", editor.CameraHome),
            ("GridUpBtn", editor.GridUp), ("GridDownBtn", editor.GridDown), ("MenuBtn", editor.ShowMenu));
        editor.blockBtn = Panel("BlockBtn", out _);
        editor.blockBtnNoRotate = Panel("BlockBtnNoRotate", out _);
        editor.triggerBtn = Panel("TriggerBtn", out _);
        editor.triggerBtnNoRotate = Panel("TriggerBtnNoRotate", out _);
        // Only the rotating variants get rotate buttons, and block and trigger panels alike call
        // the Trigger rotate handlers.
        foreach (var panel in new[] { editor.blockBtn, editor.triggerBtn })
            Btns(panel.transform, ("RotateLeftBtn", editor.TriggerRotateLeft), ("RotateRightBtn", editor.TriggerRotateRight));
        foreach (var panel in new[] { editor.blockBtn, editor.blockBtnNoRotate, editor.triggerBtn, editor.triggerBtnNoRotate })
        {
            // Chosen by name: BlockBtn and BlockBtnNoRotate start with Block and get BlockMove;
            // the two trigger panels get TriggerMove.
            UnityAction move = panel.name.StartsWith("Block") ? editor.BlockMove : editor.TriggerMove;
            Btns(panel.transform, ("MoveBtn", move), ("EraseBtn", editor.EraseObj), ("ReturnBtn", editor.ReturnType));
        }
        // The panel's label becomes the editor's water time text, and its minus and plus buttons
        // pass -1 and +1 to WaterTime.
        editor.waterBtn = Panel("WaterBtn", out editor.waterTime);
        Steps(editor.waterBtn.transform, editor.WaterTime);
        // A link panel: the whole panel is the button, and its label goes unused.
        editor.movingBlockBtn = Panel("MovingBlockBtn", out _, editor.movingBlockTurningPoint);
        editor.dropTileBtn = Panel("DropTileBtn", out editor.dropTileTime);
        Steps(editor.dropTileBtn.transform, editor.DropTileTime);
        editor.inkPotBtn = Panel("InkPotBtn", out editor.inkPotTime);
        Steps(editor.inkPotBtn.transform, editor.InkPotTime);
        editor.rainAltarBtn = Panel("RainAltarBtn", out editor.rainAltarTime);
        Steps(editor.rainAltarBtn.transform, editor.RainAltarTime);
        editor.golemConnectBtn = Panel("GolemConnectBtn", out _, editor.ConnectAltar);
        editor.golemDisConnectBtn = Panel("GolemDisConnectBtn", out _, editor.DisConnectAltar);
        editor.warpBtn = Panel("WarpBtn", out _);
        for (int i = 0; i < 3; i++)
        {
            // Copied per pass so the three buttons pass 0, 1 and 2.
            int type = i;
            Btn("TypeBtn" + type, editor.warpBtn.transform, () => editor.WarpTypeChange(type));
        }
        editor.warpConnectBtn = Panel("WarpConnectBtn", out _, editor.ConnectWarp);
        editor.warpDisConnectBtn = Panel("WarpDisConnectBtn", out _, editor.DisConnectWarp);
        editor.openWallConnectBtn = Panel("OpenWallConnectBtn", out _, editor.ConnectOpenWall);
        editor.openWallDisConnectBtn = Panel("OpenWallDisConnectBtn", out _, editor.DisConnectOpenWall);

        editor.editorPopUp = Ui("EditorPopUp", ui, false);
        editor.editorPopUpImage = UiWith<Image>("Image", editor.editorPopUp.transform);
        editor.editorPopUpText = UiWith<TextMeshProUGUI>("Text", editor.editorPopUp.transform);
        // The Yes button gets no listener here.
        editor.editorPopUpYesButton = Btn("YesButton", editor.editorPopUp.transform).GetComponent<Button>();
        editor.registPopUp = Ui("RegistPopUp", ui, false);
        Btns(editor.registPopUp.transform, ("RegistButton", editor.MapPlay), ("CloseBtn", editor.OpenRegistButton));

        editor.tutorialBook = Ui("TutorialBook", ui, false);
        editor.book = Ui("Book", editor.tutorialBook.transform).transform;
        Btn("CloseBtn", editor.tutorialBook.transform, editor.OpenTutorialBook);
        // The book's tabs, and per tab a list of items that each open their page.
        var guide = editor.book.gameObject.AddComponent<TutorialBook>();
        // Only the Character list starts active; each item is a button whose Image is kept as its
        // background and which passes its own index to click, and each item's page is an inactive
        // child of the book, not of the list.
        GameObject List(string name, int count, Action<int> click, out Image[] backgrounds, out GameObject[] pages)
        {
            var list = Ui(name + "List", editor.book, name == "Character");
            backgrounds = new Image[count];
            pages = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                int n = i;
                backgrounds[i] = Btn(name + i, list.transform, () => click(n)).GetComponent<Image>();
                pages[i] = Ui(name + "Page" + i, editor.book, false);
            }
            return list;
        }
        // Item counts come from MapInfo's maxima, the same counts the inventory catalogs use.
        guide.characterList = List("Character", MapInfo.CharacterMax, guide.ClickCharacter, out guide.characterBackGround, out guide.characterPages);
        guide.blockList = List("Block", MapInfo.BlockMax, guide.ClickBlock, out guide.blockBackGround, out guide.blockPages);
        guide.triggerList = List("Trigger", MapInfo.TriggerMax, guide.ClickTrigger, out guide.triggerBackGround, out guide.triggerPages);
        for (int i = 0; i < 3; i++)
        {
            int tab = i;
            Btn("Tab" + tab, editor.book, () => guide.ClickTab(tab));
        }
        editor.tutorial = Ui("Tutorial", ui, false);
        editor.tutorialPage = new CanvasGroup[7];
        editor.tutorialPageButton = new Button[7];
        for (int i = 0; i < 7; i++)
        {
            // Page i's button opens page i + 1, so page 0 calls OpenTutorial(1) and the last, page
            // 6, calls OpenTutorial(7).
            int next = i + 1;
            editor.tutorialPage[i] = UiWith<CanvasGroup>("Page" + i, editor.tutorial.transform, false);
            // Each page starts inactive, fully transparent and with its button disabled.
            editor.tutorialPage[i].alpha = 0;
            editor.tutorialPageButton[i] = Btn("Button", editor.tutorialPage[i].transform, () => editor.OpenTutorial(next)).GetComponent<Button>();
            editor.tutorialPageButton[i].enabled = false;
        }

        // The quick bar: catalog items (background, -, -, cost) and equip slots (-, image, -,
        // cost, selection mark), read by child index.
        var inventory = Ui("Inventory", ui).AddComponent<MapEditorInventory>();
        editor.inventory = inventory.transform;
        // The button's own Image is the item background; children are made in index order, so with
        // 4 children they are Image0, Image1, Image2 and Cost, and 5 adds Image4 after Cost.
        GameObject Item(string name, Transform parent, int children, UnityAction click)
        {
            var item = Btn(name, parent, click);
            for (int c = 0; c < children; c++)
                if (c == 3) UiWith<TextMeshProUGUI>("Cost", item.transform);
                else UiWith<Image>("Image" + c, item.transform);
            return item;
        }
        GameObject[] Items(string name, Transform parent, int count, int children, Action<int> click)
        {
            var items = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                int n = i;
                items[i] = Item(name + i, parent, children, () => click(n));
            }
            return items;
        }
        inventory.characterInventory = Ui("CharacterInventory", inventory.transform, false).transform;
        inventory.blockInventory = Ui("BlockInventory", inventory.transform, false).transform;
        inventory.triggerInventory = Ui("TriggerInventory", inventory.transform, false).transform;
        inventory.characterSprite = new Sprite[MapInfo.CharacterMax];
        inventory.blockSprite = new Sprite[MapInfo.BlockMax];
        inventory.triggerSprite = new Sprite[MapInfo.TriggerMax];
        inventory.characterList = Items("Character", inventory.characterInventory, MapInfo.CharacterMax, 4, inventory.ClickItemCharacter);
        inventory.blockList = Items("Block", inventory.blockInventory, MapInfo.BlockMax, 4, inventory.ClickItemBlock);
        inventory.triggerList = Items("Trigger", inventory.triggerInventory, MapInfo.TriggerMax, 4, inventory.ClickItemTrigger);
        // One character, four block and six trigger equip slots, each with five children, sit
        // directly under the inventory and so stay visible while the three catalogs are inactive.
        inventory.equipListCharacter = Items("EquipCharacter", inventory.transform, 1, 5, inventory.ClickEquipCharacter);
        inventory.equipListBlock = Items("EquipBlock", inventory.transform, 4, 5, inventory.ClickEquipBlock);
        inventory.equipListTrigger = Items("EquipTrigger", inventory.transform, 6, 5, inventory.ClickEquipTrigger);
        // Each catalog's close button comes after its items, so it is the last child.
        Btn("CloseBtn", inventory.characterInventory, editor.ClickInventoryCharacter);
        Btn("CloseBtn", inventory.blockInventory, editor.ClickInventoryBlock);
        Btn("CloseBtn", inventory.triggerInventory, editor.ClickInventoryTrigger);

        Go("MapEditorSoundManager").AddComponent<MapEditorSoundManager>();

        // The pause menu finds its parts by name when it wakes.
        var pauseObj = Go("MapEditorPause", null, false);
        var pause = pauseObj.AddComponent<MapEditorPause>();
        pause.pauseUI = Ui("PauseUI", ui, false);
        var pauseUI = pause.pauseUI.transform;
        UiWith<Image>("Panel", pauseUI);
        UiWith<Image>("BackGround", pauseUI);
        UiWith<TextMeshProUGUI>("Stage", pauseUI);
        // Parallel arrays: the i-th name gets the i-th handler, and each button gets a Text child.
        UnityAction[] clicks = { pause.GamePause, pause.GoToLobby, pause.BGMSound, pause.FXSound };
        string[] names = { "ResumeBtn", "ExitBtn", "BGMBtn", "FXBtn" };
        for (int i = 0; i < 4; i++) UiWith<TextMeshProUGUI>("Text", Btn(names[i], pauseUI, clicks[i]).transform);
        // The upper bar's pause button shares GamePause with ResumeBtn.
        editor.pauseBtn.GetComponent<Button>().onClick.AddListener(pause.GamePause);
        pauseObj.SetActive(true);
    }

    // MapInfo with the prefabs it and the editor clone: blank blocks with the tags, colliders,
    // children and components their code reads, under an inactive root so only clones run.
    internal static MapInfo MapInfoPrefabs()
    {
        // Inactivating the root before adding children keeps every prefab component from waking.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject Go(string name, Transform parent, string tag = "Untagged")
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.SetParent(parent);
            return go;
        }
        // Each prefab is a size by height by size box collider with a MeshRenderer; a Transform is
        // fetched rather than added, since an object already has one, so
        // Prefab<Transform>("Incline", "Incline") returns a bare 2 by 2 by 2 block.
        T Prefab<T>(string name, string tag, float size = 2, float height = 2) where T : Component
        {
            var box = Go(name, prefabs.transform, tag).AddComponent<BoxCollider>();
            box.size = new Vector3(size, height, size);
            box.gameObject.AddComponent<MeshRenderer>();
            return typeof(T) == typeof(Transform) ? box.GetComponent<T>() : box.gameObject.AddComponent<T>();
        }
        // Same Transform rule as Prefab, for an untagged child with no collider or renderer.
        T Child<T>(Component parent, string name) where T : Component
        {
            var go = Go(name, parent.transform);
            return typeof(T) == typeof(Transform) ? go.GetComponent<T>() : go.AddComponent<T>();
        }
        // Relies on the MeshRenderer that Prefab adds; here it is only called on Prefab results.
        T Outline<T>(T c) where T : Component
        {
            var h = c.gameObject.AddComponent<Highlight>();
            h._renderer = c.GetComponent<MeshRenderer>();
            // A trigger's own outline is a serialized reference of its prefab.
            if (c is Trigger) typeof(Trigger).GetField("_highlight", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, h);
            return c;
        }
        Rigidbody Body(Component c) => c.gameObject.AddComponent<Rigidbody>();
        GameObject Hero(string tag)
        {
            // The object's name and tag are both the argument; the 0.5 by 1 collider is doubled by
            // the scale to 1 by 2, and the RainCloud's local offset of 2 is likewise doubled.
            var hero = Prefab<Player>(tag, tag, 0.5f, 1);
            hero.transform.localScale = Vector3.one * 2;
            hero.rigidBody = Body(hero);
            hero.anim = hero.gameObject.AddComponent<Animator>();
            hero.walkAudio = hero.gameObject.AddComponent<AudioSource>();
            hero.cloudAudio = hero.gameObject.AddComponent<AudioSource>();
            hero.rainCloud = Child<ParticleSystem>(hero, "RainCloud");
            hero.rainCloud.transform.localPosition = Vector3.up * 2;
            hero._selectMark = Child<Transform>(hero, "SelectMark");
            return hero.gameObject;
        }
        GameObject Penguin<T>(string tag) where T : Penguin
        {
            // A 1 by 2 by 1 collider, tagged and named by the argument.
            var p = Prefab<T>(tag, tag, 1);
            p.rigidBody = Body(p);
            p.anim = p.gameObject.AddComponent<Animator>();
            p._audio = p.gameObject.AddComponent<AudioSource>();
            p._noticeMark = Child<TextMeshPro>(p, "NoticeMark");
            p._noticeMarkTransform = p._noticeMark.transform;
            return p.gameObject;
        }
        GameObject[] Floors(string name, int count)
        {
            var floors = new GameObject[count];
            // Floors are named name_0, name_1 and so on, all tagged Floor, so they are told apart
            // only by name.
            for (int i = 0; i < count; i++) floors[i] = Prefab<Transform>(name + "_" + i, "Floor").gameObject;
            return floors;
        }
        GameObject Water(string name)
        {
            // Water, MuddyWater and Lava all carry the Water tag and an Ink component, and differ
            // only in name.
            var ink = Outline(Prefab<Ink>(name, "Water"));
            ink.inkParticle = Child<ParticleSystem>(ink, "InkParticle");
            return ink.gameObject;
        }
        GameObject Button<T>(string name) where T : Component
        {
            // The name doubles as the tag, and the collider is a trigger, so bodies pass through
            // instead of colliding.
            var button = Prefab<T>(name, name, 1);
            button.GetComponent<Collider>().isTrigger = true;
            return button.gameObject;
        }

        // MapInfo sits outside the inactive root, so it runs, and its fields are filled before the
        // frame loop starts.
        var mapInfo = new GameObject("MapInfo").AddComponent<MapInfo>();
        mapInfo.mongdangObj = Hero("Mongdang");
        mapInfo.duckchunObj = Hero("Duckchun");
        mapInfo.mongdangShadowObj = Hero("MongdangShadow");
        // PenguinA and PenguinB share the PenguinAB component; only the tag and name tell them
        // apart.
        mapInfo.penguinAObj = Penguin<PenguinAB>("PenguinA");
        mapInfo.penguinBObj = Penguin<PenguinAB>("PenguinB");
        mapInfo.penguinCObj = Penguin<PenguinC>("PenguinC");
        mapInfo.grassFloorObj = Floors("GrassFloor", MapInfo.GrassBlockMax);
        mapInfo.desertFloorObj = Floors("DesertFloor", MapInfo.DesertBlockMax);
        mapInfo.jungleFloorObj = Floors("JungleFloor", MapInfo.JungleBlockMax);
        mapInfo.lavaFloorObj = Floors("LavaFloor", MapInfo.LavaBlockMax);
        mapInfo.iceFloorObj = Floors("IceFloor", MapInfo.IceBlockMax);
        mapInfo.chaosFloorObj = Floors("ChaosFloor", MapInfo.ChaosBlockMax);
        mapInfo.waterObj = Water("Water");
        mapInfo.muddyWaterObj = Water("MuddyWater");
        mapInfo.lavaObj = Water("Lava");
        mapInfo.slowTileObj = Prefab<SlowTile>("SlowTile", "SlowTile").gameObject;
        mapInfo.conveyorBeltObj = Prefab<ConveyorBelt>("ConveyorBelt", "ConveyorBelt").gameObject;
        mapInfo.dropTileObj = Prefab<DropTile>("DropTile", "DropTile").gameObject;
        mapInfo.jumpingBlockObj = Prefab<Jumping>("JumpingBlock", "Jumping").gameObject;
        mapInfo.movingBlockObj = Prefab<MovingBlock>("MovingBlock", "Moving").gameObject;
        mapInfo.inclineObj = Prefab<Transform>("Incline", "Incline").gameObject;
        var goal = Outline(Prefab<MapEditorGoal>("MapEditorGoal", "MapEditorGoal", 1));
        goal.crystal = Child<Transform>(goal, "Crystal");
        mapInfo.mapEditorGoalObj = goal.gameObject;
        // A 2 by 4 by 2 box, twice as tall as a floor block, and col is that same collider.
        var wall = Outline(Prefab<Wall>("Wall", "Wall", 2, 4));
        wall.col = wall.GetComponent<Collider>();
        wall.doorSprite1 = Child<SpriteRenderer>(wall, "Door1");
        wall.doorSprite2 = Child<SpriteRenderer>(wall, "Door2");
        wall.protal = Child<ParticleSystem>(wall, "Portal");
        mapInfo.wallObj = wall.gameObject;
        var warp = Prefab<Warp>("Warp", "Warp", 1);
        warp.GetComponent<Collider>().isTrigger = true;
        // Parallel arrays: warpTransform[i] is the transform of warpSprite[i].
        warp.warpSprite = new[] { Child<SpriteRenderer>(warp, "Sprite"), Child<SpriteRenderer>(warp, "Rim") };
        warp.warpTransform = new[] { warp.warpSprite[0].transform, warp.warpSprite[1].transform };
        mapInfo.warpObj = warp.gameObject;
        var inkPot = Outline(Prefab<InkPot>("InkPot", "InkPot", 1));
        inkPot.ink = Go("Ink", inkPot.transform);
        inkPot.waterfall = Go("Waterfall", inkPot.transform);
        mapInfo.inkPotObj = inkPot.gameObject;
        // 1.6 wide, a little narrower than a 2-unit cell, with a Rigidbody.
        var box = Outline(Prefab<Box>("Box", "Box", 1.6f));
        Body(box);
        mapInfo.boxObj = box.gameObject;
        var fireAltar = Outline(Prefab<Altar>("FireAltar", "FireAltar", 1));
        fireAltar._audio = fireAltar.gameObject.AddComponent<AudioSource>();
        fireAltar.fireSprite = new[] { Child<SpriteRenderer>(fireAltar, "Fire0").transform, Child<SpriteRenderer>(fireAltar, "Fire1").transform };
        mapInfo.fireAltarObj = fireAltar.gameObject;
        var rainAltar = Outline(Prefab<RainBlock>("RainAltar", "RainAltar", 1));
        rainAltar.rainSprite = new[] { Child<Transform>(rainAltar, "Rain0"), Child<Transform>(rainAltar, "Rain1") };
        mapInfo.rainAltarObj = rainAltar.gameObject;
        var golem = Outline(Prefab<Golem>("Golem", "Golem", 1));
        // The Animator is added but not stored on the golem.
        golem.gameObject.AddComponent<Animator>();
        golem._audio = golem.gameObject.AddComponent<AudioSource>();
        Body(golem);
        mapInfo.golemObj = golem.gameObject;
        var openWall = Outline(Prefab<OpenWall>("OpenWall", "OpenWall"));
        openWall.col = openWall.GetComponent<Collider>();
        openWall.gate = Go("Gate", openWall.transform);
        openWall._audio = openWall.gameObject.AddComponent<AudioSource>();
        mapInfo.openWallObj = openWall.gameObject;
        mapInfo.openWallButtonObj = Button<OpenWallButton>("OpenWallButton");
        mapInfo.erasePropertyObj = Prefab<Property>("EraseProperty", "EraseProperty").gameObject;
        mapInfo.erasePropertyButtonObj = Button<ErasePropertyButton>("ErasePropertyButton");
        // goalObj is this untagged root; the Goal component lives on its Gate child, which is
        // tagged Goal and moved here from the prefab root.
        var goalRoot = Go("Goal", prefabs.transform);
        var gate = Prefab<Goal>("Gate", "Goal", 2, 4);
        gate.transform.SetParent(goalRoot.transform);
        gate.gate = Go("Gate", gate.transform);
        gate.goalParticle = Child<ParticleSystem>(gate, "GoalParticle");
        mapInfo.goalObj = goalRoot;
        mapInfo.goalButtonObj = Button<GoalButton>("GoalButton");
        // Six background slots, all left null.
        mapInfo.background = new Sprite[6];
        return mapInfo;
    }
}
