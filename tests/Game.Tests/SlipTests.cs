using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The slips of the first commit that a job rests on, each through the project's classes.
public class SlipTests
{
    static GridManager Grid()
    {
        var go = new GameObject("GridManager");
        go.SetActive(false);
        var grid = go.AddComponent<GridManager>();
        grid.numOfRows = 16;
        grid.numOfColumns = 16;
        grid.gridCellSize = 2;
        go.SetActive(true);
        return grid;
    }

    static NumberWall Wall(float answer)
    {
        var go = new GameObject("NumberWall") { tag = "NumberWall" };
        go.transform.position = new Vector3(3, 1, 5);
        go.SetActive(false);
        var wall = go.AddComponent<NumberWall>();
        wall._answer = answer;
        wall._text = new GameObject("Answer").AddComponent<TextMeshPro>();
        wall._gate = new GameObject("Gate");
        wall._col = go.AddComponent<BoxCollider>();
        go.SetActive(true);
        return wall;
    }

    static NumberWall NumberStage(float answer)
    {
        Run.Start("SlipTests", Engine.FrameTime);
        Grid();
        return Wall(answer);
    }

    // The rule bar over the wall, started.
    static CalculateDisplay Bar(params string[] rules)
    {
        var go = new GameObject("CalculateDisplay");
        go.SetActive(false);
        var bar = go.AddComponent<CalculateDisplay>();
        bar._fourRules = rules;
        bar._backgroundTransform = new GameObject("Background", typeof(RectTransform)).GetComponent<RectTransform>();
        bar._image = new Image[5];
        bar._termText = new TextMeshProUGUI[5];
        for (int i = 0; i < 5; i++)
        {
            bar._image[i] = new GameObject("Slot", typeof(RectTransform)).AddComponent<Image>();
            bar._termText[i] = new GameObject("Term", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        }
        go.SetActive(true);
        Engine.Step();
        return bar;
    }

    [Theory]
    [InlineData("*", "+", 2, 3, 4, 10)]
    [InlineData("-", "+", 5, 3, 1, 3)]
    [InlineData("/", "*", 8, 4, 2, 4)]
    [InlineData("+", "*", 2, 3, 4, 14)]
    public void TwoRulesOpenTheWallOfTheirValue(string op1, string op2, int a, int b, int c, float value)
    {
        var wall = NumberStage(value);
        var bar = Bar(op1, op2);
        bar.InputNumber(a);
        bar.InputNumber(b);
        bar.InputNumber(c);
        Engine.Run(1);
        Assert.False(wall._col.enabled);
    }

    [Fact]
    public void ReopenedWallIsNotShutByTheCloseThatWaited()
    {
        var wall = NumberStage(10);
        var node = GridManager.Instance.GetNode(wall.transform.position);
        node.charObj = new GameObject("Hero");
        wall.CheckAnswer(14);
        wall.CheckAnswer(10);
        Engine.Run(1);
        node.charObj = null;
        Engine.Run(1);
        Assert.False(wall._col.enabled);
        Assert.Equal(NodeTrigger.OpenWall, node.GetNodeTrigger());
    }

    // The editor objects that MapInfo and ConnectCheck use, with the map the User holds; the
    // MapEditor's own Start (its whole UI) does not run. MapInfo's Start saves the empty map.
    static MapInfo Editor(string map, out MapEditor editor)
    {
        Run.Start("SlipTests", Engine.FrameTime);
        new GameObject("AppInfomation").AddComponent<AppInfomation>();
        new GameObject("User").AddComponent<User>().SetPlayMapInfo(map);
        new GameObject("Manager").AddComponent<Manager>().isEditor = true;
        editor = new GameObject("MapEditor").AddComponent<MapEditor>();
        editor.enabled = false;
        editor.penText = new GameObject("Pen").AddComponent<TextMeshProUGUI>();
        editor.costText = new GameObject("Cost").AddComponent<Text>();
        editor.guideText = new GameObject("Guide").AddComponent<TextMeshProUGUI>();
        editor.guideGroup = editor.guideText.gameObject.AddComponent<CanvasGroup>();
        editor.mapBtns = new GameObject("MapBtns");
        editor.cameraPivot = new GameObject("CameraPivot").transform;
        editor.connectUI = new GameObject("Connect");
        editor.disConnectUI = new GameObject("DisConnect");
        Grid();
        new GameObject("Bg").AddComponent<Image>().transform.SetParent(new GameObject("Bg_Canvas").transform);

        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject Prefab(string name, string tag)
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.SetParent(prefabs.transform);
            return go;
        }
        var mapInfo = new GameObject("MapInfo").AddComponent<MapInfo>();
        mapInfo.duckchunObj = Prefab("Duckchun", "Duckchun");
        mapInfo.mongdangShadowObj = Prefab("MongdangShadow", "MongdangShadow");
        mapInfo.waterObj = Prefab("Water", "Water");
        mapInfo.muddyWaterObj = Prefab("MuddyWater", "Water");
        mapInfo.lavaObj = Prefab("Lava", "Water");
        foreach (var water in new[] { mapInfo.waterObj, mapInfo.muddyWaterObj, mapInfo.lavaObj })
            water.AddComponent<Ink>();
        mapInfo.fireAltarObj = Prefab("FireAltar", "FireAltar");
        var altar = mapInfo.fireAltarObj.AddComponent<Altar>();
        altar.fireSprite = new[] { new GameObject("Fire").transform, new GameObject("JumpFire").transform };
        altar.fireSprite[0].SetParent(altar.transform);
        altar.fireSprite[1].SetParent(altar.transform);
        mapInfo.golemObj = Prefab("Golem", "Golem");
        mapInfo.golemObj.AddComponent<Golem>();
        mapInfo.golemObj.AddComponent<Highlight>()._renderer = mapInfo.golemObj.AddComponent<MeshRenderer>();
        Engine.Step();
        return mapInfo;
    }

    [Fact]
    public void SavedUsedCostIsWhatLoadingTheMapCharges()
    {
        var mapInfo = Editor("0;10;Duckchun_3,1,5_0,0,0;MongdangShadow_5,1,5_0,0,0;Water_3,0,7_4;MuddyWater_5,0,7_7;Lava_7,0,7_10", out var editor);
        mapInfo.SetMap();
        int charged = -editor.remainingCost;
        Assert.Equal(mapInfo.characterCost[1] + mapInfo.characterCost[2] + mapInfo.triggerCost[4] + mapInfo.triggerCost[10] + mapInfo.triggerCost[14], charged);
        mapInfo.GetMapInfo();
        Assert.Equal(charged, (int)User.Instance.GetUsedCost());
    }

    [Fact]
    public void MapSavesAfterTheAltarOfAGolemIsErased()
    {
        var mapInfo = Editor("0;10;FireAltar_3,1,5_0,0,0_0_1;Golem_7,1,5_0,0,0_1_0", out _);
        mapInfo.SetMap();
        Engine.Step();
        var altar = GameObject.Find("FireAltar_0");
        Assert.Same(altar.GetComponent<Altar>(), GameObject.Find("Golem_1").GetComponent<Golem>().altar[0]);

        // What the editor's erase does to the altar (MapEditor.EraseObj).
        altar.GetComponent<Altar>().golemHightlight = null;
        altar.SetActive(false);
        altar.name = "FireAltar";
        mapInfo.builtTriggerObjs.Remove(altar);
        GridManager.Instance.fireAltarList.Remove(altar);
        Engine.Step();

        mapInfo.GetMapInfo();
        Assert.Equal("1;10;Golem_7,1,5_0,0,0_0", User.Instance.GetUserTempMapInfo(0));
    }
}
