using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // A user's planet: MapInfo builds the map that User holds from its prefabs, and GameManager runs
    // it. MapRegist (the owner's try before registering) and MapPlay (another's planet) share it.
    [Scene("MapRegist")]
    [Scene("MapPlay")]
    static void MapPlay()
    {
        GameObject Go(string name, Transform parent = null, string tag = "Untagged")
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.SetParent(parent);
            return go;
        }
        GameObject Ui(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }
        T UiWith<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Ui(name, parent, active).AddComponent<T>();
        }
        Button UiButton(string name, Transform parent)
        {
            var go = Ui(name, parent);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }
        // Prefabs are inactive objects of the scene, so only their clones run.
        var prefabs = Go("Prefabs");
        prefabs.SetActive(false);
        BoxCollider Block(string name, string tag, float size = 2, float height = 2)
        {
            var box = Go(name, prefabs.transform, tag).AddComponent<BoxCollider>();
            box.size = new Vector3(size, height, size);
            box.gameObject.AddComponent<MeshRenderer>();
            return box;
        }
        T Prefab<T>(string name, string tag, float size = 2, float height = 2) where T : Component
        {
            return Block(name, tag, size, height).gameObject.AddComponent<T>();
        }
        T Child<T>(Component parent, string name) where T : Component
        {
            return Go(name, parent.transform).AddComponent<T>();
        }
        Highlight Outline(Component c)
        {
            var h = c.gameObject.AddComponent<Highlight>();
            h._renderer = c.GetComponent<MeshRenderer>();
            // A trigger's own outline is a serialized reference of its prefab.
            if (c is Trigger) typeof(Trigger).GetField("_highlight", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, h);
            return h;
        }
        Rigidbody Body(Component c)
        {
            return c.gameObject.AddComponent<Rigidbody>();
        }
        GameObject Hero(string tag)
        {
            var hero = Prefab<Player>(tag, tag, 0.5f, 1);
            hero.transform.localScale = Vector3.one * 2;
            hero.rigidBody = Body(hero);
            hero.anim = hero.gameObject.AddComponent<Animator>();
            hero.walkAudio = hero.gameObject.AddComponent<AudioSource>();
            hero.cloudAudio = hero.gameObject.AddComponent<AudioSource>();
            hero.rainCloud = Child<ParticleSystem>(hero, "RainCloud");
            hero.rainCloud.transform.localPosition = Vector3.up * 2;
            hero._selectMark = Go("SelectMark", hero.transform).transform;
            return hero.gameObject;
        }
        T Penguin<T>(string tag) where T : Penguin
        {
            var p = Prefab<T>(tag, tag, 1);
            p.rigidBody = Body(p);
            p.anim = p.gameObject.AddComponent<Animator>();
            p._audio = p.gameObject.AddComponent<AudioSource>();
            p._noticeMark = Child<TextMeshPro>(p, "NoticeMark");
            p._noticeMarkTransform = p._noticeMark.transform;
            return p;
        }
        GameObject[] Floors(string name, int count)
        {
            var floors = new GameObject[count];
            for (int i = 0; i < count; i++) floors[i] = Block(name + "_" + i, "Floor").gameObject;
            return floors;
        }

        // The grid is sized and cut before it wakes.
        var grid = Go("GridManager");
        grid.SetActive(false);
        var gridManager = grid.AddComponent<GridManager>();
        gridManager.numOfRows = 16;
        gridManager.numOfColumns = 16;
        gridManager.gridCellSize = 2;
        grid.SetActive(true);

        // MapInfo comes before GameManager, so the heroes exist when GameManager starts.
        var mapInfo = Go("MapInfo").AddComponent<MapInfo>();
        mapInfo.mongdangObj = Hero("Mongdang");
        mapInfo.duckchunObj = Hero("Duckchun");
        mapInfo.mongdangShadowObj = Hero("MongdangShadow");
        mapInfo.penguinAObj = Penguin<PenguinAB>("PenguinA").gameObject;
        mapInfo.penguinBObj = Penguin<PenguinAB>("PenguinB").gameObject;
        mapInfo.penguinCObj = Penguin<PenguinC>("PenguinC").gameObject;
        mapInfo.grassFloorObj = Floors("GrassFloor", MapInfo.GrassBlockMax);
        mapInfo.desertFloorObj = Floors("DesertFloor", MapInfo.DesertBlockMax);
        mapInfo.jungleFloorObj = Floors("JungleFloor", MapInfo.JungleBlockMax);
        mapInfo.lavaFloorObj = Floors("LavaFloor", MapInfo.LavaBlockMax);
        mapInfo.iceFloorObj = Floors("IceFloor", MapInfo.IceBlockMax);
        mapInfo.chaosFloorObj = Floors("ChaosFloor", MapInfo.ChaosBlockMax);
        Ink Water(string name)
        {
            var ink = Prefab<Ink>(name, "Water");
            ink.inkParticle = Child<ParticleSystem>(ink, "InkParticle");
            Outline(ink);
            return ink;
        }
        mapInfo.waterObj = Water("Water").gameObject;
        mapInfo.muddyWaterObj = Water("MuddyWater").gameObject;
        mapInfo.lavaObj = Water("Lava").gameObject;
        mapInfo.slowTileObj = Prefab<SlowTile>("SlowTile", "SlowTile").gameObject;
        mapInfo.conveyorBeltObj = Prefab<ConveyorBelt>("ConveyorBelt", "ConveyorBelt").gameObject;
        mapInfo.dropTileObj = Prefab<DropTile>("DropTile", "DropTile").gameObject;
        mapInfo.jumpingBlockObj = Prefab<Jumping>("JumpingBlock", "Jumping").gameObject;
        mapInfo.movingBlockObj = Prefab<MovingBlock>("MovingBlock", "Moving").gameObject;
        mapInfo.inclineObj = Block("Incline", "Incline").gameObject;
        var goal = Prefab<MapEditorGoal>("MapEditorGoal", "MapEditorGoal", 1);
        goal.crystal = Go("Crystal", goal.transform).transform;
        mapInfo.mapEditorGoalObj = goal.gameObject;
        var wall = Prefab<Wall>("Wall", "Wall", 2, 4);
        wall.col = wall.GetComponent<Collider>();
        wall.doorSprite1 = Child<SpriteRenderer>(wall, "Door1");
        wall.doorSprite2 = Child<SpriteRenderer>(wall, "Door2");
        wall.protal = Child<ParticleSystem>(wall, "Portal");
        Outline(wall);
        mapInfo.wallObj = wall.gameObject;
        var warp = Prefab<Warp>("Warp", "Warp", 1);
        warp.GetComponent<Collider>().isTrigger = true;
        warp.warpSprite = new[] { Child<SpriteRenderer>(warp, "Sprite"), Child<SpriteRenderer>(warp, "Rim") };
        warp.warpTransform = new[] { warp.warpSprite[0].transform, warp.warpSprite[1].transform };
        mapInfo.warpObj = warp.gameObject;
        var inkPot = Prefab<InkPot>("InkPot", "InkPot", 1);
        inkPot.ink = Go("Ink", inkPot.transform);
        inkPot.waterfall = Go("Waterfall", inkPot.transform);
        Outline(inkPot);
        mapInfo.inkPotObj = inkPot.gameObject;
        var box = Prefab<Box>("Box", "Box", 1.6f);
        Body(box);
        Outline(box);
        mapInfo.boxObj = box.gameObject;
        var fireAltar = Prefab<Altar>("FireAltar", "FireAltar", 1);
        fireAltar._audio = fireAltar.gameObject.AddComponent<AudioSource>();
        fireAltar.fireSprite = new[] { Child<SpriteRenderer>(fireAltar, "Fire0").transform, Child<SpriteRenderer>(fireAltar, "Fire1").transform };
        Outline(fireAltar);
        mapInfo.fireAltarObj = fireAltar.gameObject;
        var rainAltar = Prefab<RainBlock>("RainAltar", "RainAltar", 1);
        rainAltar.rainSprite = new[] { Go("Rain0", rainAltar.transform).transform, Go("Rain1", rainAltar.transform).transform };
        Outline(rainAltar);
        mapInfo.rainAltarObj = rainAltar.gameObject;
        var golem = Prefab<Golem>("Golem", "Golem", 1);
        golem.gameObject.AddComponent<Animator>();
        golem._audio = golem.gameObject.AddComponent<AudioSource>();
        Body(golem);
        Outline(golem);
        mapInfo.golemObj = golem.gameObject;
        var openWall = Prefab<OpenWall>("OpenWall", "OpenWall");
        openWall.col = openWall.GetComponent<Collider>();
        openWall.gate = Go("Gate", openWall.transform);
        openWall._audio = openWall.gameObject.AddComponent<AudioSource>();
        mapInfo.openWallObj = openWall.gameObject;
        var openWallButton = Prefab<OpenWallButton>("OpenWallButton", "OpenWallButton", 1);
        openWallButton.GetComponent<Collider>().isTrigger = true;
        mapInfo.openWallButtonObj = openWallButton.gameObject;
        mapInfo.erasePropertyObj = Prefab<Property>("EraseProperty", "EraseProperty").gameObject;
        var eraseButton = Prefab<ErasePropertyButton>("ErasePropertyButton", "ErasePropertyButton", 1);
        eraseButton.GetComponent<Collider>().isTrigger = true;
        mapInfo.erasePropertyButtonObj = eraseButton.gameObject;
        var goalRoot = Go("Goal", prefabs.transform);
        var gate = Prefab<Goal>("Goal", "Goal", 2, 4);
        gate.transform.SetParent(goalRoot.transform);
        gate.gate = Go("Gate", gate.transform);
        gate.goalParticle = Child<ParticleSystem>(gate, "GoalParticle");
        mapInfo.goalObj = goalRoot;
        var goalButton = Prefab<GoalButton>("GoalButton", "GoalButton", 1);
        goalButton.GetComponent<Collider>().isTrigger = true;
        mapInfo.goalButtonObj = goalButton.gameObject;
        mapInfo.background = new Sprite[6];

        var background = Go("Bg_Canvas");
        var backgroundCanvas = background.AddComponent<Canvas>();
        UiWith<Image>("Background", background.transform);

        // The cameras look down on the board as the stages' do.
        var mainCam = Go("MainCamera", null, "MainCamera").AddComponent<Camera>();
        mainCam.orthographic = true;
        mainCam.orthographicSize = 8.5f;
        mainCam.transform.position = new Vector3(-34, 50, -34);
        mainCam.transform.eulerAngles = new Vector3(45, 45, 0);
        mainCam.gameObject.AddComponent<CameraZoomPinch>();
        var jumpModeCam = Go("JumpModeCamera").AddComponent<Camera>();
        jumpModeCam.transform.eulerAngles = new Vector3(90, 0, 0);
        jumpModeCam.gameObject.SetActive(false);

        var wayPoint = Go("WayPoint").AddComponent<WayPoint>();
        wayPoint.render = Child<SpriteRenderer>(wayPoint, "Sprite");
        wayPoint._transform = wayPoint.render.transform;

        var canvas = Go("UICanvas");
        var uiCanvas = canvas.AddComponent<Canvas>();
        var ui = canvas.transform;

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
        game.penSprite = new Sprite[2];
        game.swapBtnObj = Ui("SwapBtn", ui);
        game.swapFrontGruop = Ui("Front", game.swapBtnObj.transform).transform;
        game.swapBackGruop = Ui("Back", game.swapBtnObj.transform).transform;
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
                icon.onClick.AddListener(() => game.ClickGround(icon.gameObject));
            }
        }
        game.disableUI = new[] { Ui("Disable0", ui, false), Ui("Disable1", ui, false) };

        var vote = game.gameObject.AddComponent<MapVote>();
        vote.voteImage = new Image[4];
        for (int i = 0; i < 4; i++) vote.voteImage[i] = UiButton("Vote" + i, clearUI.transform).GetComponent<Image>();

        // Its Start reads the StageManager that GameManager's Start makes when none is kept.
        Go("GameSoundManager").AddComponent<GameSoundManager>();
    }
}
