/*
 * Converts a built map between live scene objects and a single text string, in both directions.
 * GetMapInfo walks the GridManager object lists and writes each active object as an
 * underscore-separated entry holding its rounded position plus type-specific fields. It joins the
 * entries with semicolons behind a two-field header, totals their costs and passes the string, the
 * dominant floor biome and the cost to User. SetMap does the reverse: it reads the string from
 * User, rebuilds each entry from a MapEditor pool or a prefab, registers it in the GridManager
 * lists, then links warps, altars, golems and wall buttons by finding objects by name. Both
 * directions depend on the numeric suffix in object names, which TriggerIndexing renumbers before
 * GetMapInfo reads it back.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene singleton that holds the prefabs, price tables and per-map counters for both directions of
/// conversion. Its inspector fields must hold a prefab for every entry type SetMap can meet. Each
/// floor array needs a slot for every variant number that appears in a map string, because SetMap
/// indexes the arrays by that number without a range check.
/// </summary>
public class MapInfo : Singleton<MapInfo>
{
    public const int CharacterMax = 3;
    public const int BlockMax = 32;
    public const int TriggerMax = 22;
    public const int GrassBlockMax = 3;
    public const int DesertBlockMax = 6;
    public const int JungleBlockMax = 5;
    public const int LavaBlockMax = 4;
    public const int IceBlockMax = 7;
    public const int ChaosBlockMax = 7;

    // Reference
    private User _user;
    /// <summary>
    /// Owns the per-type lists of placed objects. GetMapInfo reads these lists and SetMap fills
    /// them, so both methods must agree on which list each type lives in; for example Water,
    /// MuddyWater and Lava all share waterList.
    /// </summary>
    private GridManager _gridManager;
    /// <summary>
    /// Null when no MapEditor singleton exists. Its presence decides whether link indices are read
    /// from existing names or freshly assigned, whether pooled objects are reused, and which values
    /// go into the header. In SetMap the isEditor branches dereference it without a null check, so
    /// editor mode assumes a MapEditor is present.
    /// </summary>
    private MapEditor _mapEditor;
    // Map data String
    private string mapInfo;

    /// <summary>
    /// Character prefabs. Mongdang, Duckchun and MongdangShadow are held as single GridManager
    /// fields and single MapEditor pool references, while each penguin prefab can be placed many
    /// times through its own list.
    /// </summary>
    public GameObject mongdangObj;
    public GameObject duckchunObj;
    public GameObject mongdangShadowObj;
    public GameObject penguinAObj;
    public GameObject penguinBObj;
    public GameObject penguinCObj;
    // Block objects
    public GameObject[] grassFloorObj;
    /// <summary>
    /// Floor prefab arrays, one per biome, indexed by the variant number stored as the third field
    /// of a floor entry. For example, DesertFloor_1,0,2_3 instantiates desertFloorObj[3] at (1,0,2)
    /// when no pooled tile of that variant is available.
    /// </summary>
    public GameObject[] desertFloorObj;
    public GameObject[] jungleFloorObj;
    public GameObject[] lavaFloorObj;
    public GameObject[] iceFloorObj;
    public GameObject[] chaosFloorObj;
    // Trigger objects
    public GameObject waterObj;
    /// <summary>
    /// Muddy water and lava are rebuilt into the same GridManager waterList as plain water. When
    /// saving, the only thing that tells them apart is the object name, which SetMap sets to the
    /// bare tag.
    /// </summary>
    public GameObject muddyWaterObj;
    public GameObject lavaObj;
    public GameObject slowTileObj;
    public GameObject conveyorBeltObj;
    public GameObject dropTileObj;
    public GameObject jumpingBlockObj;
    public GameObject movingBlockObj;
    public GameObject mapEditorGoalObj;
    public GameObject inclineObj;
    public GameObject wallObj;
    public GameObject warpObj;
    public GameObject inkPotObj;
    public GameObject boxObj;
    public GameObject fireAltarObj;
    public GameObject rainAltarObj;
    public GameObject golemObj;
    public GameObject openWallObj;
    public GameObject openWallButtonObj;
    public GameObject erasePropertyObj;
    public GameObject erasePropertyButtonObj;
    public GameObject goalObj;
    public GameObject goalButtonObj;
    /// <summary>
    /// Six sprites in the same biome order as floorIndex (Grass, Desert, Jungle, Lava, Ice, Chaos).
    /// After each conversion the sprite for the biome with the most floor tiles is placed on the
    /// first child Image of Bg_Canvas.
    /// </summary>
    public Sprite[] background = new Sprite[6];

    /// <summary>
    /// Next free link index when no MapEditor exists. TriggerIndexing sets it to the number of
    /// rebuilt linked objects. Each linked object that GetMapInfo renames takes the current value
    /// and advances it, and the final value is written as the first header field.
    /// </summary>
    private int idx;
    /// <summary>
    /// Per-biome count of floor tiles, zeroed at the start of both GetMapInfo and SetMap and
    /// incremented once per tile. Its order, Grass, Desert, Jungle, Lava, Ice, Chaos, must match
    /// background.
    /// </summary>
    private int[] floorIndex = new int[6];
    private enum objType
    {
        Null,
        Block,
        Trigger
    }

    /// <summary>
    /// Linked objects that SetMap rebuilt: walls, boxes, ink pots, rain and fire altars, golems,
    /// warps, open walls and their buttons, and erase properties and their buttons. TriggerIndexing
    /// renumbers them by list position. The attribute keeps Unity from serializing this public
    /// list.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> builtTriggerObjs = new List<GameObject>();

    /// <summary>
    /// Character prices by slot. Slot 1 (200) is charged for Duckchun and slot 2 (250) for
    /// MongdangShadow, both when saving and when loading in the editor. Mongdang is never charged.
    /// </summary>
    public readonly ObscuredInt[] characterCost = { 0, 200, 250 };
    /// <summary>
    /// Flat price of every floor tile in any biome. GetMapInfo adds it once per active tile of the
    /// six known biomes, and SetMap subtracts it from MapEditor.remainingCost once per rebuilt tile
    /// in editor mode.
    /// </summary>
    public readonly ObscuredInt blockCost = 3;
    /// <summary>
    /// Trigger prices by slot, 22 entries matching TriggerMax. Slots used here: 1 incline, 2 wall,
    /// 3 box, 4 water, 5 ink pot, 6 open wall, 7 open wall button, 8 warp, 9 slow tile, 10 muddy
    /// water, 11 golem, 12 rain altar, 13 fire altar, 14 lava, 15 jumping block, 16 moving block,
    /// 17 conveyor belt, 18 drop tile, 19 to 21 penguins A to C.
    /// </summary>
    public readonly ObscuredInt[] triggerCost = { 0, 25, 25, 25, 5, 35, 35, 35, 35, 35, 6, 50, 50, 50, 7, 65, 65, 75, 75, 125, 125, 150 };
    /// <summary>
    /// The user's map slot being edited or played. It is read once in Start, and every User counter
    /// and temp-map call passes it, so it must be set before either conversion runs.
    /// </summary>
    private ObscuredInt selectedNumber;

    // Use this for initialization
    void Start()
    {
        // Creates a bare GameObject carrying a User component when no User is registered, so that
        // _user can be read on the following line and the conversions always have a User to report
        // to.
        if (Singleton<User>.Instance == null)
        {
            GameObject temp = new GameObject();
            temp.AddComponent<User>();
        }
        _user = Singleton<User>.Instance;
        _gridManager = Singleton<GridManager>.Instance;
        _mapEditor = Singleton<MapEditor>.Instance;
        // Captured once here. If the user's choice changes after Start, later conversions still
        // write to the slot chosen at load time.
        selectedNumber = _user.GetChoiceMyNumber();

        // Chooses the direction by scene name. MapRegist and MapPlay rebuild objects from the
        // stored string. The MapEditor scene does neither here. Every other scene serializes
        // whatever is already in the grid.
        if (SceneManager.GetActiveScene().name == "MapRegist" || SceneManager.GetActiveScene().name == "MapPlay")
        {
            SetMap();
        }
        else if (SceneManager.GetActiveScene().name != "MapEditor")
        {
            GetMapInfo();
        }
    }

    /// <summary>
    /// Gets the map info.
    /// </summary>
    public void GetMapInfo()
    {
        // These locals shadow the price fields of the same names. Inside this method
        // this.blockCost and this.triggerCost read the prices, while these two accumulate the
        // totals for this pass, both starting at zero.
        ObscuredInt blockCost = 0;
        ObscuredInt triggerCost = 0;
        // Both counters are zeroed first and then rebuilt by one Plus call per counted object.
        // Calling GetMapInfo twice therefore gives the same counts instead of doubling them.
        _user.SetUsedBlock(selectedNumber, 0);
        _user.SetUsedTrigger(selectedNumber, 0);

        // Biome counts start from zero so the background choice below reflects only the tiles
        // counted in this pass.
        for (int i = 0; i < 6; i++)
        {
            floorIndex[i] = 0;
        }

        // Must run before any name is read. It renumbers every object SetMap built to suffixes 0
        // to n-1 and sets idx to n, so objects given fresh indices below continue from n.
        TriggerIndexing();

        // Collects entries shaped like Tag_x,y,z followed by any extra fields, each ending in ';'.
        // The trailing ';' of the last entry is removed after all lists are walked.
        string tempMapData = string.Empty;
        string tempStr;
        // Shared by every loop below. Each branch sets it before use, so a value left over from
        // one list never reaches another list's entry.
        int intValue = 0;

        // Refreshes the GridManager lists before they are walked. Each loop then writes only
        // objects whose activeSelf is true, so deactivated objects, such as ones sitting in a
        // pool, stay out of the string.
        _gridManager.SetBlockList();
        // Input Block datas.
        if (_gridManager.floorList != null && _gridManager.floorList.Count > 0)
        {
            for (int i = 0; i < _gridManager.floorList.Count; i++)
            {
                if (_gridManager.floorList[i].activeSelf)
                {
                    // Every active floor tile counts toward the used-block total, even one whose
                    // prefix matches none of the six biome tags checked below.
                    _user.PlusUsedBlock(selectedNumber);

                    // Floor names have the form Biome_variant. If the suffix is missing or not
                    // numeric, Convert or the array access throws; the catch then renames the tile
                    // to variant 0, so the saved entry and the object agree.
                    string[] tempSplit = _gridManager.floorList[i].name.Split('_');
                    try
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    catch
                    {
                        _gridManager.floorList[i].name = tempSplit[0] + "_0";
                        intValue = 0;
                    }

                    // Example: GrassFloor_2 at (1.4, 0, 2.6) becomes GrassFloor_1,0,3_2. Positions
                    // are rounded to whole units, so SetMap later places the tile on the integer
                    // grid even if it had drifted.
                    tempStr = tempSplit[0] + "_"
                        + Mathf.Round(_gridManager.floorList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.floorList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.floorList[i].transform.position.z)
                        + "_" + intValue;

                    tempMapData += tempStr + ";";
                    // Type1 ( Grass ) Count Plus 
                    if (tempSplit[0] == "GrassFloor")
                    {
                        // Each biome branch adds the same flat block price; the branches differ
                        // only in which floorIndex slot they increment.
                        blockCost += this.blockCost;
                        floorIndex[0]++;
                    }
                    // type2 ( Desert ) Count Plus.s
                    else if (tempSplit[0] == "DesertFloor")
                    {
                        blockCost += this.blockCost;
                        floorIndex[1]++;
                    }
                    //type3 ( Jungle ) Count Plus
                    else if (tempSplit[0] == "JungleFloor")
                    {
                        blockCost += this.blockCost;
                        floorIndex[2]++;
                    }
                    //type4 ( Lava ) Count Plus
                    else if (tempSplit[0] == "LavaFloor")
                    {
                        blockCost += this.blockCost;
                        floorIndex[3]++;
                    }
                    //type5 ( Ice ) Count Plus
                    else if (tempSplit[0] == "IceFloor")
                    {
                        blockCost += this.blockCost;
                        floorIndex[4]++;
                    }
                    //type6 ( Chaos ) Count Plus
                    else if (tempSplit[0] == "ChaosFloor")
                    {
                        blockCost += this.blockCost;
                        floorIndex[5]++;
                    }
                }
            }
        }
        //Input Incline1 datas.
        if (_gridManager.inclineList != null && _gridManager.inclineList.Count > 0)
        {
            // Inclines store their rotation as rounded Euler degrees after the position, for
            // example Incline_2,1,0_0,90,0. Each one is priced at slot 1 and rebuilt with that
            // rotation by SetMap.
            for (int i = 0; i < _gridManager.inclineList.Count; i++)
            {
                if (_gridManager.inclineList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[1];
                    tempStr = "Incline_"
                        + Mathf.Round(_gridManager.inclineList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.inclineList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.inclineList[i].transform.position.z) + "_"
                        + Mathf.Round(_gridManager.inclineList[i].transform.eulerAngles.x) + ","
                        + Mathf.Round(_gridManager.inclineList[i].transform.eulerAngles.y) + ","
                        + Mathf.Round(_gridManager.inclineList[i].transform.eulerAngles.z);

                    tempMapData += tempStr + ";";
                }
            }
        }
        // Input Water datas.
        if (_gridManager.waterList != null && _gridManager.waterList.Count > 0)
        {
            for (int i = 0; i < _gridManager.waterList.Count; i++)
            {
                if (_gridManager.waterList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    // The price slot is chosen by exact object name. Lava picks 14 and MuddyWater
                    // picks 10. Any other name, including plain Water, falls through to slot 4.
                    triggerCost += this.triggerCost[_gridManager.waterList[i].name == "Lava" ? 14 : _gridManager.waterList[i].name == "MuddyWater" ? 10 : 4];

                    // Every object in waterList must carry an Ink component, since its resetTime
                    // becomes the third field and is read without a null check.
                    Ink temp = _gridManager.waterList[i].GetComponent<Ink>();

                    // Water-type entries use the object's own name as the tag, so Water,
                    // MuddyWater and Lava from the same list keep their type and price (slots 4,
                    // 10 and 14).
                    tempStr = _gridManager.waterList[i].name + "_"
                        + Mathf.Round(_gridManager.waterList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.waterList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.waterList[i].transform.position.z) + "_"
                        + temp.resetTime;

                    tempMapData += tempStr + ";";
                }
            }
        }
        // Input Moving blocks datas.
        if (_gridManager.movingBlockList != null && _gridManager.movingBlockList.Count > 0)
        {
            // The third field of a moving block is its goal position, not a rotation. SetMap reads
            // it back into MovingBlock.goalPosition; for example, MovingBlock_0,1,0_4,1,0 travels
            // from (0,1,0) toward (4,1,0).
            for (int i = 0; i < _gridManager.movingBlockList.Count; i++)
            {
                if (_gridManager.movingBlockList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[16];

                    MovingBlock temp = _gridManager.movingBlockList[i].GetComponent<MovingBlock>();

                    tempStr = "MovingBlock_"
                        + Mathf.Round(_gridManager.movingBlockList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.movingBlockList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.movingBlockList[i].transform.position.z) + "_"
                        + Mathf.Round(temp.goalPosition.x) + ","
                        + Mathf.Round(temp.goalPosition.y) + ","
                        + Mathf.Round(temp.goalPosition.z);

                    tempMapData += tempStr + ";";
                }
            }
        }
        //Slow Tiles data input.
        if (_gridManager.slowTileList != null && _gridManager.slowTileList.Count > 0)
        {
            for (int i = 0; i < _gridManager.slowTileList.Count; i++)
            {
                if (_gridManager.slowTileList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[9];

                    // Slow tiles carry only a position. SetMap rebuilds them with the prefab's own
                    // rotation.
                    tempStr = "SlowTile_"
                        + Mathf.Round(_gridManager.slowTileList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.slowTileList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.slowTileList[i].transform.position.z);

                    tempMapData += tempStr + ";";
                }
            }
        }
        //Jumping blocks data input.
        if (_gridManager.jumpingBlockList != null && _gridManager.jumpingBlockList.Count > 0)
        {
            for (int i = 0; i < _gridManager.jumpingBlockList.Count; i++)
            {
                if (_gridManager.jumpingBlockList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[15];

                    // Jumping blocks carry only a position and are priced at slot 15.
                    tempStr = "JumpingBlock_"
                        + Mathf.Round(_gridManager.jumpingBlockList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.jumpingBlockList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.jumpingBlockList[i].transform.position.z);

                    tempMapData += tempStr + ";";
                }
            }
        }
        //Conveyor belts data input.
        if (_gridManager.conveyorList != null && _gridManager.conveyorList.Count > 0)
        {
            for (int i = 0; i < _gridManager.conveyorList.Count; i++)
            {
                if (_gridManager.conveyorList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[17];

                    // Conveyor belts store their rotation. The direction a belt faces is therefore
                    // restored exactly, apart from rounding each Euler angle to a whole degree.
                    tempStr = "ConveyorBelt_"
                        + Mathf.Round(_gridManager.conveyorList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.conveyorList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.conveyorList[i].transform.position.z) + "_"
                        + Mathf.Round(_gridManager.conveyorList[i].transform.eulerAngles.x) + ","
                        + Mathf.Round(_gridManager.conveyorList[i].transform.eulerAngles.y) + ","
                        + Mathf.Round(_gridManager.conveyorList[i].transform.eulerAngles.z);

                    tempMapData += tempStr + ";";
                }
            }
        }
        // Drop tile data input.
        if (_gridManager.dropTileList != null && _gridManager.dropTileList.Count > 0)
        {
            for (int i = 0; i < _gridManager.dropTileList.Count; i++)
            {
                if (_gridManager.dropTileList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[18];

                    DropTile temp = _gridManager.dropTileList[i].GetComponent<DropTile>();

                    // DropTile must exist on the object. Its drop time is rounded to a whole
                    // number, so 2.6 is saved as 3, and a later SetMap restores 3 rather than 2.6.
                    tempStr = "DropTile_"
                        + Mathf.Round(_gridManager.dropTileList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.dropTileList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.dropTileList[i].transform.position.z) + "_"
                        + Mathf.Round(temp.dropTime);

                    tempMapData += tempStr + ";";
                }
            }
        }
        //walls
        if (_gridManager.wallList != null && _gridManager.wallList.Count > 0)
        {
            // Linked objects carry an index suffix that other entries use to refer to them. This
            // pattern repeats for every linked type below, and the shared idx keeps the indices
            // unique across all of those types.
            for (int i = 0; i < _gridManager.wallList.Count; i++)
            {
                if (_gridManager.wallList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[2];

                    string[] tempSplit = _gridManager.wallList[i].name.Split('_');
                    // In the editor, the suffix already on the name is kept; Convert throws if it
                    // is missing or not numeric. Otherwise every active object is renamed with the
                    // running idx, which then advances. For example, with idx at 2, Wall_0 becomes
                    // Wall_2 and a new suffix-less Wall becomes Wall_3.
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.wallList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                    // Walls are written as Wall_position_rotation_index. SetMap reads the index
                    // from the fourth field and puts it back on the object name.
                    tempStr = "Wall_"
                        + Mathf.Round(_gridManager.wallList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.wallList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.wallList[i].transform.position.z) + "_"
                        + Mathf.Round(_gridManager.wallList[i].transform.eulerAngles.x) + ","
                        + Mathf.Round(_gridManager.wallList[i].transform.eulerAngles.y) + ","
                        + Mathf.Round(_gridManager.wallList[i].transform.eulerAngles.z) + "_"
                        + intValue;
                    tempMapData += tempStr + ";";
                }
            }
        }
        // Ink pots data input.
        if (_gridManager.inkPotList != null && _gridManager.inkPotList.Count > 0)
        {
            for (int i = 0; i < _gridManager.inkPotList.Count; i++)
            {
                if (_gridManager.inkPotList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[5];

                    // InkPot must exist on the object. The entry is
                    // InkPot_position_rotation_resetTime_index, and SetMap reads the index from
                    // the fifth field.
                    InkPot temp = _gridManager.inkPotList[i].GetComponent<InkPot>();
                    string[] tempSplit = _gridManager.inkPotList[i].name.Split('_');
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.inkPotList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                    tempStr = "InkPot_"
                        + Mathf.Round(_gridManager.inkPotList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.inkPotList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.inkPotList[i].transform.position.z) + "_"
                        + Mathf.Round(_gridManager.inkPotList[i].transform.eulerAngles.x) + ","
                        + Mathf.Round(_gridManager.inkPotList[i].transform.eulerAngles.y) + ","
                        + Mathf.Round(_gridManager.inkPotList[i].transform.eulerAngles.z) + "_"
                        + temp.resetTime + "_"
                        + intValue;

                    tempMapData += tempStr + ";";
                }
            }
        }
        //boxes
        if (_gridManager.boxList != null && _gridManager.boxList.Count > 0)
        {
            for (int i = 0; i < _gridManager.boxList.Count; i++)
            {
                if (_gridManager.boxList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[3];

                    // Boxes carry no rotation. The entry is Box_position_index, and the index is
                    // the third field SetMap reads.
                    string[] tempSplit = _gridManager.boxList[i].name.Split('_');
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.boxList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                    tempStr = "Box_"
                        + Mathf.Round(_gridManager.boxList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.boxList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.boxList[i].transform.position.z) + "_"
                        + intValue;
                    tempMapData += tempStr + ";";
                }
            }
        }
        //Fire altar data input.
        if (_gridManager.fireAltarList != null && _gridManager.fireAltarList.Count > 0)
        {
            // This first fire-altar pass only prices, counts and renames the altars. Their entries
            // are written in a later pass, after every golem has been renamed, because an altar
            // entry may carry its linked golem's suffix.
            for (int i = 0; i < _gridManager.fireAltarList.Count; i++)
            {
                if (_gridManager.fireAltarList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[13];

                    string[] tempSplit = _gridManager.fireAltarList[i].name.Split('_');
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.fireAltarList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                }
            }
        }
        //Rain altar data input.
        if (_gridManager.rainAltarList != null && _gridManager.rainAltarList.Count > 0)
        {
            for (int i = 0; i < _gridManager.rainAltarList.Count; i++)
            {
                if (_gridManager.rainAltarList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[12];

                    // RainBlock must exist on the object. Its resetTime sits between the rotation
                    // and the index in the entry.
                    RainBlock temp = _gridManager.rainAltarList[i].GetComponent<RainBlock>();
                    string[] tempSplit = _gridManager.rainAltarList[i].name.Split('_');
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.rainAltarList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                    tempStr = "RainAltar_"
                        + Mathf.Round(_gridManager.rainAltarList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.rainAltarList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.rainAltarList[i].transform.position.z) + "_"
                        + Mathf.Round(_gridManager.rainAltarList[i].transform.eulerAngles.x) + ","
                        + Mathf.Round(_gridManager.rainAltarList[i].transform.eulerAngles.y) + ","
                        + Mathf.Round(_gridManager.rainAltarList[i].transform.eulerAngles.z) + "_"
                        + temp.resetTime + "_"
                        + intValue;

                    tempMapData += tempStr + ";";
                }
            }
        }
        //golems
        if (_gridManager.golemList != null && _gridManager.golemList.Count > 0)
        {
            for (int i = 0; i < _gridManager.golemList.Count; i++)
            {
                if (_gridManager.golemList[i].activeSelf)
                {
                    // This first golem pass only prices, counts and renames the golems. Their
                    // entries are written later, once every fire altar has its final name, because
                    // a golem entry lists its altars' suffixes.
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[11];

                    string[] tempSplit = _gridManager.golemList[i].name.Split('_');
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.golemList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                }
            }
        }
        //openWalls
        if (_gridManager.openWallList != null && _gridManager.openWallList.Count > 0)
        {
            for (int i = 0; i < _gridManager.openWallList.Count; i++)
            {
                if (_gridManager.openWallList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[6];

                    string[] tempSplit = _gridManager.openWallList[i].name.Split('_');
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.openWallList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                    // Open walls are written here, in the first pass, because they hold no links
                    // of their own. Buttons refer to them by suffix in the later button pass.
                    tempStr = "OpenWall_"
                        + Mathf.Round(_gridManager.openWallList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.openWallList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.openWallList[i].transform.position.z) + "_"
                        + Mathf.Round(_gridManager.openWallList[i].transform.eulerAngles.x) + ","
                        + Mathf.Round(_gridManager.openWallList[i].transform.eulerAngles.y) + ","
                        + Mathf.Round(_gridManager.openWallList[i].transform.eulerAngles.z) + "_"
                        + intValue;

                    tempMapData += tempStr + ";";
                }
            }
        }
        //openWallButtons
        if (_gridManager.openWallButtonList != null && _gridManager.openWallButtonList.Count > 0)
        {
            for (int i = 0; i < _gridManager.openWallButtonList.Count; i++)
            {
                if (_gridManager.openWallButtonList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    // This first button pass only prices, counts and renames the buttons. Entries
                    // that name their open wall are written after every open wall has its final
                    // name.
                    triggerCost += this.triggerCost[7];

                    string[] tempSplit = _gridManager.openWallButtonList[i].name.Split('_');
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.openWallButtonList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                }
            }
        }
        //Warp data input.
        if (_gridManager.warpList != null && _gridManager.warpList.Count > 0)
        {
            for (int i = 0; i < _gridManager.warpList.Count; i++)
            {
                if (_gridManager.warpList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    // Warps are priced and renamed here; their entries come in a later pass
                    // because a warp may name the index of its connected warp.
                    triggerCost += this.triggerCost[8];

                    string[] tempSplit = _gridManager.warpList[i].name.Split('_');
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.warpList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                    // Forces the name to Warp_N whatever prefix it had. SetMap finds connected
                    // warps with GameObject.Find("Warp_" + suffix), so a warp with any other
                    // prefix could not be found.
                    _gridManager.warpList[i].name = "Warp_" + intValue;
                }
            }
        }
        //erase properties
        if (_gridManager.erasePropertyList != null && _gridManager.erasePropertyList.Count > 0)
        {
            for (int i = 0; i < _gridManager.erasePropertyList.Count; i++)
            {
                // Erase properties and their buttons are written with an index but add no cost.
                // Unlike every other trigger type, they also do not raise the used-trigger
                // counter.
                if (_gridManager.erasePropertyList[i].activeSelf)
                {
                    string[] tempSplit = _gridManager.erasePropertyList[i].name.Split('_');
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.erasePropertyList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                    tempStr = "EraseProperty_"
                        + Mathf.Round(_gridManager.erasePropertyList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.erasePropertyList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.erasePropertyList[i].transform.position.z) + "_"
                        + intValue;

                    tempMapData += tempStr + ";";
                }
            }
        }
        //erasepropertybuttons
        if (_gridManager.erasePropertyButtonList != null && _gridManager.erasePropertyButtonList.Count > 0)
        {
            for (int i = 0; i < _gridManager.erasePropertyButtonList.Count; i++)
            {
                if (_gridManager.erasePropertyButtonList[i].activeSelf)
                {
                    string[] tempSplit = _gridManager.erasePropertyButtonList[i].name.Split('_');
                    if (_mapEditor != null)
                    {
                        intValue = System.Convert.ToInt32(tempSplit[1]);
                    }
                    else
                    {
                        _gridManager.erasePropertyButtonList[i].name = tempSplit[0] + "_" + idx;
                        intValue = idx;
                        idx++;
                    }
                    tempStr = "ErasePropertyButton_"
                        + Mathf.Round(_gridManager.erasePropertyButtonList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.erasePropertyButtonList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.erasePropertyButtonList[i].transform.position.z) + "_"
                        + intValue;

                    tempMapData += tempStr + ";";
                }
            }
        }

        // Mongdang is written without any cost. Duckchun and MongdangShadow below add
        // characterCost[1] and [2], as SetMap charges for them.
        if (_gridManager.mongdang != null && _gridManager.mongdang.activeSelf)
        {
            GameObject obj = _gridManager.mongdang;
            tempStr = "Mongdang_"
                + Mathf.Round(obj.transform.position.x) + ","
                + Mathf.Round(obj.transform.position.y) + ","
                + Mathf.Round(obj.transform.position.z) + "_"
                + Mathf.Round(obj.transform.eulerAngles.x) + ","
                + Mathf.Round(obj.transform.eulerAngles.y) + ","
                + Mathf.Round(obj.transform.eulerAngles.z);

            tempMapData += tempStr + ";";
        }
       
        // Character prices go into the same running total as trigger prices. Unlike triggers,
        // characters do not raise the used-trigger counter.
        if (_gridManager.duckchun != null && _gridManager.duckchun.activeSelf)
        {
            triggerCost += this.characterCost[1];
            GameObject obj = _gridManager.duckchun;
            tempStr = "Duckchun_"
                + Mathf.Round(obj.transform.position.x) + ","
                + Mathf.Round(obj.transform.position.y) + ","
                + Mathf.Round(obj.transform.position.z) + "_"
                + Mathf.Round(obj.transform.eulerAngles.x) + ","
                + Mathf.Round(obj.transform.eulerAngles.y) + ","
                + Mathf.Round(obj.transform.eulerAngles.z);

            tempMapData += tempStr + ";";
        }

        if (_gridManager.mongdangShadow != null && _gridManager.mongdangShadow.activeSelf)
        {
            triggerCost += this.characterCost[2];
            GameObject obj = _gridManager.mongdangShadow;
            tempStr = "MongdangShadow_"
                + Mathf.Round(obj.transform.position.x) + ","
                + Mathf.Round(obj.transform.position.y) + ","
                + Mathf.Round(obj.transform.position.z) + "_"
                + Mathf.Round(obj.transform.eulerAngles.x) + ","
                + Mathf.Round(obj.transform.eulerAngles.y) + ","
                + Mathf.Round(obj.transform.eulerAngles.z);

            tempMapData += tempStr + ";";
        }

        // Each active penguin is one entry with position and rotation, priced at slot 19, 20 or 21
        // by kind. Penguins carry no index and cannot be linked.
        if (_gridManager.penguinAList != null && _gridManager.penguinAList.Count > 0)
        {
            for (int i = 0; i < _gridManager.penguinAList.Count; i++)
            {
                if (_gridManager.penguinAList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[19];

                    tempStr = "PenguinA_"
                        + Mathf.Round(_gridManager.penguinAList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.penguinAList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.penguinAList[i].transform.position.z) + "_"
                        + Mathf.Round(_gridManager.penguinAList[i].transform.eulerAngles.x) + ","
                        + Mathf.Round(_gridManager.penguinAList[i].transform.eulerAngles.y) + ","
                        + Mathf.Round(_gridManager.penguinAList[i].transform.eulerAngles.z);

                    tempMapData += tempStr + ";";
                }
            }
        }

        if (_gridManager.penguinBList != null && _gridManager.penguinBList.Count > 0)
        {
            for (int i = 0; i < _gridManager.penguinBList.Count; i++)
            {
                if (_gridManager.penguinBList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[20];

                    tempStr = "PenguinB_"
                        + Mathf.Round(_gridManager.penguinBList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.penguinBList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.penguinBList[i].transform.position.z) + "_"
                        + Mathf.Round(_gridManager.penguinBList[i].transform.eulerAngles.x) + ","
                        + Mathf.Round(_gridManager.penguinBList[i].transform.eulerAngles.y) + ","
                        + Mathf.Round(_gridManager.penguinBList[i].transform.eulerAngles.z);

                    tempMapData += tempStr + ";";
                }
            }
        }

        if (_gridManager.penguinCList != null && _gridManager.penguinCList.Count > 0)
        {
            for (int i = 0; i < _gridManager.penguinCList.Count; i++)
            {
                if (_gridManager.penguinCList[i].activeSelf)
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    triggerCost += this.triggerCost[21];

                    tempStr = "PenguinC_"
                        + Mathf.Round(_gridManager.penguinCList[i].transform.position.x) + ","
                        + Mathf.Round(_gridManager.penguinCList[i].transform.position.y) + ","
                        + Mathf.Round(_gridManager.penguinCList[i].transform.position.z) + "_"
                        + Mathf.Round(_gridManager.penguinCList[i].transform.eulerAngles.x) + ","
                        + Mathf.Round(_gridManager.penguinCList[i].transform.eulerAngles.y) + ","
                        + Mathf.Round(_gridManager.penguinCList[i].transform.eulerAngles.z);

                    tempMapData += tempStr + ";";
                }
            }
        }

        // The editor goal and the regular goal are separate single objects. Each is written only
        // when it exists and is active.
        if (_gridManager.mapEditorGoal != null && _gridManager.mapEditorGoal.activeSelf)
        {
            GameObject obj = _gridManager.mapEditorGoal;
            tempStr = "MapEditorGoal_"
                + Mathf.Round(obj.transform.position.x) + ","
                + Mathf.Round(obj.transform.position.y) + ","
                + Mathf.Round(obj.transform.position.z) + "_"
                + Mathf.Round(obj.transform.eulerAngles.x) + ","
                + Mathf.Round(obj.transform.eulerAngles.y) + ","
                + Mathf.Round(obj.transform.eulerAngles.z);

            tempMapData += tempStr + ";";
        }

        if (_gridManager.goal != null && _gridManager.goal.activeSelf)
        {
            GameObject obj = _gridManager.goal;
            tempStr = "Goal_"
                + Mathf.Round(obj.transform.position.x) + ","
                + Mathf.Round(obj.transform.position.y) + ","
                + Mathf.Round(obj.transform.position.z) + "_"
                + Mathf.Round(obj.transform.eulerAngles.x) + ","
                + Mathf.Round(obj.transform.eulerAngles.y) + ","
                + Mathf.Round(obj.transform.eulerAngles.z);

            tempMapData += tempStr + ";";
        }

        // The goal button carries only a position. SetMap gives it the prefab's own rotation.
        if (_gridManager.goalButton != null && _gridManager.goalButton.activeSelf)
        {
            GameObject obj = _gridManager.goalButton;
            tempStr = "GoalButton_"
                + Mathf.Round(obj.transform.position.x) + ","
                + Mathf.Round(obj.transform.position.y) + ","
                + Mathf.Round(obj.transform.position.z);

            tempMapData += tempStr + ";";
        }

        // Second golem pass. It runs after every fire altar has been renamed, so the suffixes read
        // from the altar names below are the same ones the altar entries carry.
        if (_gridManager.golemList != null && _gridManager.golemList.Count > 0)
        {
            for (int i = 0; i < _gridManager.golemList.Count; i++)
            {
                if (_gridManager.golemList[i].activeSelf)
                {
                    string[] tempSplit = _gridManager.golemList[i].name.Split('_');
                    // Reads back the suffix the first golem pass gave this golem. In the editor
                    // this is the suffix the golem already had, so the two passes always agree.
                    intValue = System.Convert.ToInt32(tempSplit[1]);

                    Golem temp = _gridManager.golemList[i].GetComponent<Golem>();

                    // A golem with no altars, or with a single empty altar slot, gets no link
                    // field. SetMap then sees only four fields and leaves that golem's altar array
                    // unchanged.
                    if (temp.altar.Length == 0 || (temp.altar.Length == 1 && temp.altar[0] == null))
                    {
                        tempStr = "Golem_"
                            + Mathf.Round(_gridManager.golemList[i].transform.position.x) + ","
                            + Mathf.Round(_gridManager.golemList[i].transform.position.y) + ","
                            + Mathf.Round(_gridManager.golemList[i].transform.position.z) + "_"
                            + Mathf.Round(_gridManager.golemList[i].transform.eulerAngles.x) + ","
                            + Mathf.Round(_gridManager.golemList[i].transform.eulerAngles.y) + ","
                            + Mathf.Round(_gridManager.golemList[i].transform.eulerAngles.z) + "_"
                            + intValue;
                    }
                    else
                    {
                        // Starts as null; string concatenation treats null as empty. Two altars
                        // named FireAltar_4 and FireAltar_7 build "4^7^", and the Remove below
                        // drops the last '^' to give "4^7".
                        string tempStr1 = null;
                        for (int j = 0; j < temp.altar.Length; j++)
                        {
                            // Each altar slot must be non-null here and its name must contain '_'.
                            // Only the single-empty-slot case is filtered out above, so a null in
                            // any other slot fails on this line.
                            tempStr1 += temp.altar[j].name.Split('_')[1] + "^";
                        }

                        tempStr1 = tempStr1.Remove(tempStr1.Length - 1);
                        // Example: Golem_3,0,5_0,180,0_6_4^7 is golem 6, linked to fire altars 4
                        // and 7.
                        tempStr = "Golem_"
                            + Mathf.Round(_gridManager.golemList[i].transform.position.x) + ","
                            + Mathf.Round(_gridManager.golemList[i].transform.position.y) + ","
                            + Mathf.Round(_gridManager.golemList[i].transform.position.z) + "_"
                            + Mathf.Round(_gridManager.golemList[i].transform.eulerAngles.x) + ","
                            + Mathf.Round(_gridManager.golemList[i].transform.eulerAngles.y) + ","
                            + Mathf.Round(_gridManager.golemList[i].transform.eulerAngles.z) + "_"
                            + intValue + "_"
                            + tempStr1;
                    }
                    tempMapData += tempStr + ";";
                }
            }
        }

        // Second fire-altar pass. The altar is written with its own index and, if it has one, the
        // suffix of its highlighted golem. SetMap resolves that suffix through
        // GameObject.Find("Golem_" + suffix).
        if (_gridManager.fireAltarList != null && _gridManager.fireAltarList.Count > 0)
        {
            for (int i = 0; i < _gridManager.fireAltarList.Count; i++)
            {
                if (_gridManager.fireAltarList[i].activeSelf)
                {
                    string[] tempSplit = _gridManager.fireAltarList[i].name.Split('_');
                    intValue = System.Convert.ToInt32(tempSplit[1]);

                    // Altar must exist on the object. Its golemHightlight decides whether a fifth
                    // field is written.
                    Altar temp = _gridManager.fireAltarList[i].GetComponent<Altar>();

                    if (temp.golemHightlight == null)
                    {
                        tempStr = "FireAltar_"
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.position.x) + ","
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.position.y) + ","
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.position.z) + "_"
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.eulerAngles.x) + ","
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.eulerAngles.y) + ","
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.eulerAngles.z) + "_"
                            + intValue;
                    }
                    else
                    {
                        string tempStr1 = temp.golemHightlight.name.Split('_')[1];

                        tempStr = "FireAltar_"
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.position.x) + ","
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.position.y) + ","
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.position.z) + "_"
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.eulerAngles.x) + ","
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.eulerAngles.y) + ","
                            + Mathf.Round(_gridManager.fireAltarList[i].transform.eulerAngles.z) + "_"
                            + intValue + "_"
                            + tempStr1;
                    }
                    tempMapData += tempStr + ";";
                }
            }
        }

        // Second warp pass. Entries are Warp_x,y,z_index_type, plus _linkedIndex when the warp is
        // connected. The type is written by its enum name and parsed back with Enum.Parse.
        if (_gridManager.warpList != null && _gridManager.warpList.Count > 0)
        {
            for (int i = 0; i < _gridManager.warpList.Count; i++)
            {
                if (_gridManager.warpList[i].activeSelf)
                {
                    string[] tempSplit = _gridManager.warpList[i].name.Split('_');
                    intValue = System.Convert.ToInt32(tempSplit[1]);

                    Warp temp = _gridManager.warpList[i].GetComponent<Warp>();

                    if (temp.connectWarp == null)
                    {
                        tempStr = "Warp_"
                            + Mathf.Round(_gridManager.warpList[i].transform.position.x) + ","
                            + Mathf.Round(_gridManager.warpList[i].transform.position.y) + ","
                            + Mathf.Round(_gridManager.warpList[i].transform.position.z) + "_"
                            + intValue + "_"
                            + temp.type;
                    }

                    else
                    {
                        // The connected warp's name was forced to Warp_N in the first pass, so
                        // element 1 of this split is its numeric index.
                        tempSplit = temp.connectWarp.name.Split('_');
                        tempStr = "Warp_"
                            + Mathf.Round(_gridManager.warpList[i].transform.position.x) + ","
                            + Mathf.Round(_gridManager.warpList[i].transform.position.y) + ","
                            + Mathf.Round(_gridManager.warpList[i].transform.position.z) + "_"
                            + intValue + "_"
                            + temp.type + "_"
                            + tempSplit[1];
                    }

                    tempMapData += tempStr + ";";
                }
            }
        }

        // Second button pass. A button linked to an open wall gets a fourth field with that wall's
        // suffix, for example OpenWallButton_1,0,1_9_5 is button 9 opening wall 5.
        if (_gridManager.openWallButtonList != null && _gridManager.openWallButtonList.Count > 0)
        {
            for (int i = 0; i < _gridManager.openWallButtonList.Count; i++)
            {
                if (_gridManager.openWallButtonList[i].activeSelf)
                {
                    string[] tempSplit = _gridManager.openWallButtonList[i].name.Split('_');
                    intValue = System.Convert.ToInt32(tempSplit[1]);

                    OpenWallButton temp = _gridManager.openWallButtonList[i].GetComponent<OpenWallButton>();

                    if (temp.openWall != null)
                    {
                        tempStr = "OpenWallButton_"
                            + Mathf.Round(_gridManager.openWallButtonList[i].transform.position.x) + ","
                            + Mathf.Round(_gridManager.openWallButtonList[i].transform.position.y) + ","
                            + Mathf.Round(_gridManager.openWallButtonList[i].transform.position.z) + "_"
                            + intValue + "_"
                            + temp.openWall.name.Split('_')[1];
                    }

                    else
                    {
                        tempStr = "OpenWallButton_"
                            + Mathf.Round(_gridManager.openWallButtonList[i].transform.position.x) + ","
                            + Mathf.Round(_gridManager.openWallButtonList[i].transform.position.y) + ","
                            + Mathf.Round(_gridManager.openWallButtonList[i].transform.position.z) + "_"
                            + intValue;
                    }

                    tempMapData += tempStr + ";";
                }
            }
        }

        // Drops the trailing ';' of the last entry. With no entries the string stays empty, and
        // the header added below then ends with ';', which SetMap reads as one empty entry and
        // skips.
        if (tempMapData.Length > 1)
        {
            tempMapData = tempMapData.Remove(tempMapData.Length - 1);
        }
        
        if (_mapEditor != null)
        {
            // Header fields are the index counter followed by the pen count, for example
            // "3;10;GrassFloor_0,0,0_0". In the editor both values come from MapEditor, and
            // ReturnType is called after the string is built.
            tempMapData = _mapEditor.objIndex + ";" + _mapEditor.pen + ";" + tempMapData;

            _mapEditor.ReturnType();
        }
        else
        {
            // Outside the editor the header takes the running idx and the GameManager pen
            // capacity, or 10 when no GameManager exists.
            int pens = 0;
            if (Singleton<GameManager>.Instance != null)
            {
                pens = Singleton<GameManager>.Instance.penCapacity;
            }
            else
            {
                pens = 10;
            }
            tempMapData = idx + ";" + pens + ";" + tempMapData;
        }
        mapInfo = tempMapData;

        Debug.Log(mapInfo);
        Debug.Log("BC" + blockCost + ", TC" + triggerCost);

        // Picks the biome with the most tiles. The strict comparison keeps the earlier biome on a
        // tie, so counts {3,5,5,0,0,0} give 1 (Desert), and an empty map gives 0 (Grass).
        int tempIdx = 0;
        for (int i = 0; i < 6; i++)
        {
            if (floorIndex[i] > floorIndex[tempIdx])
            {
                tempIdx = i;
            }
        }

        // Stores the finished string and biome index in the selected slot. These are the values
        // SetMap and other screens read back.
        if (_user != null)
        {
            _user.SetUserTempMapInfo(selectedNumber, mapInfo);
            _user.SetUserTempMapType(selectedNumber, tempIdx);
        }

        // Requires a scene object named Bg_Canvas whose first child has an Image component;
        // GameObject.Find returns null otherwise and this line throws.
        GameObject.Find("Bg_Canvas").transform.GetChild(0).GetComponent<Image>().sprite = background[tempIdx];
        // Only the trigger-and-character total is reported as used cost. The block total stays in
        // the local and appears only in the log line above.
        _user.SetUsedCost(triggerCost);
    }

    /// <summary>
    /// Sets the map.
    /// </summary>
    public void SetMap()
    {
        // In editor mode the counters are zeroed here and rebuilt by one Plus call per entry
        // below, the same way GetMapInfo rebuilds them, so both directions report equal counts for
        // the same map.
        if (Singleton<Manager>.Instance.isEditor)
        {
            _user.SetUsedBlock(selectedNumber, 0);
            _user.SetUsedTrigger(selectedNumber, 0);
        }

        for (int i = 0; i < 6; i++)
        {
            floorIndex[i] = 0;
        }

        // Get mapinfo from user.
        if (_user != null)
        {
            // If _user is null, mapInfo keeps whatever value it held before this call.
            mapInfo = _user.GetPlayMapInfo();
        }

        Debug.Log(mapInfo);

        // An empty or null string builds nothing and leaves the background and editor cost display
        // untouched.
        if (mapInfo != null && !string.IsNullOrEmpty(mapInfo))
        {
            // This local shadows the field. It is the position of the first entry to parse, 2 by
            // default so the two header fields are skipped.
            int idx = 2;
            string[] splitted = mapInfo.Split(';');
            // Parallel lists of component and partner suffix. Links are resolved only after every
            // entry exists, because a partner can appear later in the string than the object that
            // names it.
            List<Warp> warpList = new List<Warp>();
            List<string> warpNameList = new List<string>();
            List<Altar> altarList = new List<Altar>();
            List<string> altarNameList = new List<string>();
            List<Golem> golemList = new List<Golem>();
            List<string[]> golemNameList = new List<string[]>();
            List<OpenWallButton> openWallButtonList = new List<OpenWallButton>();
            List<string> openWallButtonNameList = new List<string>();

            if (_mapEditor != null)
            {
                // In the editor a missing or non-numeric header field is treated as absent: pen
                // falls back to 10 and the start position moves back by one, so that field is
                // parsed as an entry. A string that begins directly with entries fails both parses
                // and is read from position 0.
                try
                {
                    _mapEditor.pen = System.Convert.ToInt32(splitted[1]);
                    _mapEditor.penText.text = splitted[1];
                }
                catch
                {
                    _mapEditor.pen = 10;
                    _mapEditor.penText.text = "10";
                    idx--;
                }

                try
                {
                    _mapEditor.objIndex = System.Convert.ToInt32(splitted[0]);
                }
                catch
                {
                    _mapEditor.objIndex = 0;
                    idx--;
                }
            }
            else if (Singleton<GameManager>.Instance != null)
            {
                // Outside the editor the pen count is required to be numeric; no fallback applies.
                // The index field is ignored on this path.
                Singleton<GameManager>.Instance.penCapacity = System.Convert.ToInt32(splitted[1]);
            }
            for (int i = idx; i < splitted.Length; i++)
            {

                // Divide Object as Name and Position.
                string[] tempSplit = splitted[i].Split('_');
                if (tempSplit.Length >= 2)
                {
                    // Change Vector String to Vector3.
                    string[] tempPosition = tempSplit[1].Split(',');
                    // The position is the second field, three comma-separated numbers. GetMapInfo
                    // wrote them rounded, so they come back as whole values.
                    Vector3 position = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                        System.Convert.ToSingle(tempPosition[1]),
                        System.Convert.ToSingle(tempPosition[2]));

                    // Block data output. ( Create Block )
                    if (tempSplit[0] == "GrassFloor")
                    {
                        int grassType;
                        // The variant is the optional third field. An entry such as
                        // GrassFloor_1,0,1 with no variant uses grassFloorObj[0].
                        if (tempSplit.Length >= 3)
                        {
                            grassType = System.Convert.ToInt32(tempSplit[2]);
                        }
                        else
                        {
                            grassType = 0;
                        }

                        // In editor mode each rebuilt tile raises the used-block counter and takes
                        // the flat block price from the editor budget, mirroring how GetMapInfo
                        // prices tiles.
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedBlock(selectedNumber);
                            _mapEditor.remainingCost -= blockCost;
                        }
                        floorIndex[0]++;
                        GameObject tempObj;
                        // Reuses the first pooled tile of this variant if the editor has one and
                        // repositions it; the Contains check keeps floorList free of duplicates
                        // when that tile is still listed. Otherwise a new instance is made with
                        // the prefab's own rotation.
                        if (_mapEditor != null && _mapEditor.grassFloorObjPool[grassType].Count > 0)
                        {
                            tempObj = _mapEditor.grassFloorObjPool[grassType][0];
                            _mapEditor.grassFloorObjPool[grassType].RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.floorList.Contains(tempObj))
                            {
                                _gridManager.floorList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(grassFloorObj[grassType], position, grassFloorObj[grassType].transform.rotation) as GameObject;
                            _gridManager.floorList.Add(tempObj);
                        }

                        // Restores the Biome_variant name that GetMapInfo splits on, so saving the
                        // rebuilt tile writes the same variant again.
                        tempObj.name = tempSplit[0] + "_" + grassType;

                        // Activated last. Pooled objects are usually inactive, and GetMapInfo
                        // skips inactive objects, so a tile left inactive would silently drop out
                        // of the next save.
                        tempObj.SetActive(true);
                    }

                    // Tags are tested with separate if statements rather than else-if. Each tag is
                    // distinct, so at most one branch acts on any entry.
                    if (tempSplit[0] == "DesertFloor")
                    {
                        int desertType;
                        if (tempSplit.Length >= 3)
                        {
                            desertType = System.Convert.ToInt32(tempSplit[2]);
                        }
                        else
                        {
                            desertType = 0;
                        }

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedBlock(selectedNumber);
                            _mapEditor.remainingCost -= blockCost;
                        }
                        floorIndex[1]++;
                        GameObject tempObj;
                        // Same pooling scheme as grass, using the desert pool for this variant;
                        // the variant must be within desertFloorObj when no pooled tile is
                        // available.
                        if (_mapEditor != null && _mapEditor.desertFloorObjPool[desertType].Count > 0)
                        {
                            tempObj = _mapEditor.desertFloorObjPool[desertType][0];
                            _mapEditor.desertFloorObjPool[desertType].RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.floorList.Contains(tempObj))
                            {
                                _gridManager.floorList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(desertFloorObj[desertType], position, desertFloorObj[desertType].transform.rotation) as GameObject;
                            _gridManager.floorList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0] + "_" + desertType;

                        tempObj.SetActive(true);
                    }

                    if (tempSplit[0] == "JungleFloor")
                    {
                        int jungleType;
                        if (tempSplit.Length >= 3)
                        {
                            jungleType = System.Convert.ToInt32(tempSplit[2]);
                        }
                        else
                        {
                            jungleType = 0;
                        }

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedBlock(selectedNumber);
                            _mapEditor.remainingCost -= blockCost;
                        }
                        floorIndex[2]++;
                        GameObject tempObj;

                        // Jungle tiles follow the same reuse-or-instantiate pattern, and their
                        // variant also picks the pool list inside jungleFloorObjPool.
                        if (_mapEditor != null && _mapEditor.jungleFloorObjPool[jungleType].Count > 0)
                        {
                            tempObj = _mapEditor.jungleFloorObjPool[jungleType][0];
                            _mapEditor.jungleFloorObjPool[jungleType].RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.floorList.Contains(tempObj))
                            {
                                _gridManager.floorList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(jungleFloorObj[jungleType], position, jungleFloorObj[jungleType].transform.rotation) as GameObject;
                            _gridManager.floorList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0] + "_" + jungleType;

                        tempObj.SetActive(true);
                    }

                    if (tempSplit[0] == "LavaFloor")
                    {
                        int lavaType;
                        if (tempSplit.Length >= 3)
                        {
                            lavaType = System.Convert.ToInt32(tempSplit[2]);
                        }
                        else
                        {
                            lavaType = 0;
                        }

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedBlock(selectedNumber);
                            _mapEditor.remainingCost -= blockCost;
                        }
                        floorIndex[3]++;
                        GameObject tempObj;

                        // Lava floor tiles are blocks in floorList. They are separate from the
                        // Lava trigger entries that go into waterList.
                        if (_mapEditor != null && _mapEditor.lavaFloorObjPool[lavaType].Count > 0)
                        {
                            tempObj = _mapEditor.lavaFloorObjPool[lavaType][0];
                            _mapEditor.lavaFloorObjPool[lavaType].RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.floorList.Contains(tempObj))
                            {
                                _gridManager.floorList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(lavaFloorObj[lavaType], position, lavaFloorObj[lavaType].transform.rotation) as GameObject;
                            _gridManager.floorList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0] + "_" + lavaType;

                        tempObj.SetActive(true);
                    }

                    if (tempSplit[0] == "IceFloor")
                    {
                        int iceType;
                        if (tempSplit.Length >= 3)
                        {
                            iceType = System.Convert.ToInt32(tempSplit[2]);
                        }
                        else
                        {
                            iceType = 0;
                        }

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedBlock(selectedNumber);
                            _mapEditor.remainingCost -= blockCost;
                        }
                        floorIndex[4]++;
                        GameObject tempObj;
                        // Ice tiles reuse the desert-style layout; the variant indexes both
                        // iceFloorObjPool and iceFloorObj.
                        if (_mapEditor != null && _mapEditor.iceFloorObjPool[iceType].Count > 0)
                        {
                            tempObj = _mapEditor.iceFloorObjPool[iceType][0];
                            _mapEditor.iceFloorObjPool[iceType].RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.floorList.Contains(tempObj))
                            {
                                _gridManager.floorList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(iceFloorObj[iceType], position, iceFloorObj[iceType].transform.rotation) as GameObject;
                            _gridManager.floorList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0] + "_" + iceType;

                        tempObj.SetActive(true);
                    }

                    if (tempSplit[0] == "ChaosFloor")
                    {
                        int chaosType;
                        if (tempSplit.Length >= 3)
                        {
                            chaosType = System.Convert.ToInt32(tempSplit[2]);
                        }
                        else
                        {
                            chaosType = 0;
                        }

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedBlock(selectedNumber);
                            _mapEditor.remainingCost -= blockCost;
                        }
                        floorIndex[5]++;
                        GameObject tempObj;

                        // Chaos tiles finish the six biome branches. Each branch increments a
                        // different floorIndex slot, and those counts pick the background after
                        // all entries are read.
                        if (_mapEditor != null && _mapEditor.chaosFloorObjPool[chaosType].Count > 0)
                        {
                            tempObj = _mapEditor.chaosFloorObjPool[chaosType][0];
                            _mapEditor.chaosFloorObjPool[chaosType].RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.floorList.Contains(tempObj))
                            {
                                _gridManager.floorList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(chaosFloorObj[chaosType], position, chaosFloorObj[chaosType].transform.rotation) as GameObject;
                            _gridManager.floorList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0] + "_" + chaosType;

                        tempObj.SetActive(true);
                    }

                    // Trigger data output. ( Create Trigger Obj )
                    if (tempSplit[0] == "Incline")
                    {
                        // Trigger entries in editor mode raise the used-trigger counter and
                        // subtract their price slot from the budget. Slot numbers here must match
                        // the ones GetMapInfo adds.
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[1];
                        }
                        
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        // The third field holds the rotation as Euler degrees. It is set directly
                        // on pooled objects and converted with Quaternion.Euler for new instances,
                        // which gives the same orientation.
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        // Instantiate Incline object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.inclineObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.inclineObjPool[0];
                            _mapEditor.inclineObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.inclineList.Contains(tempObj))
                            {
                                _gridManager.inclineList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(inclineObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.inclineList.Add(tempObj);
                        }
                        // The name is the bare tag with no index. Inclines are not linked to
                        // anything, so no suffix is needed.
                        tempObj.name = tempSplit[0];

                        tempObj.SetActive(true);
                    }

                    if (tempSplit[0] == "Water")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[4];
                        }
                        
                        // Grab reset time and set it to float value.
                        float resetTime = System.Convert.ToSingle(tempSplit[2]);

                        // Instantiate Water object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.waterObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.waterObjPool[0];
                            _mapEditor.waterObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.waterList.Contains(tempObj))
                            {
                                _gridManager.waterList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(waterObj, position, waterObj.transform.rotation) as GameObject;
                            _gridManager.waterList.Add(tempObj);
                        }
                        // The reset time goes onto the Ink component, which GetMapInfo reads back
                        // as the third field.
                        tempObj.GetComponent<Ink>().resetTime = resetTime;
                        // The bare tag becomes the name. GetMapInfo uses this name both as the
                        // saved tag and to choose the price slot.
                        tempObj.name = tempSplit[0];

                        tempObj.SetActive(true);
                    }

                    if (tempSplit[0] == "MuddyWater")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[10];
                        }

                        // Grab reset time and set it to float value.
                        float resetTime = System.Convert.ToSingle(tempSplit[2]);

                        // Instantiate Muddy water object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.muddyWaterObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.muddyWaterObjPool[0];
                            _mapEditor.muddyWaterObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.waterList.Contains(tempObj))
                            {
                                _gridManager.waterList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(muddyWaterObj, position, muddyWaterObj.transform.rotation) as GameObject;
                            _gridManager.waterList.Add(tempObj);
                        }
                        tempObj.GetComponent<Ink>().resetTime = resetTime;
                        tempObj.name = tempSplit[0];

                        tempObj.SetActive(true);
                    }
                    
                    if (tempSplit[0] == "Lava")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[14];
                        }

                        // Grab reset time and set it to float value.
                        float resetTime = System.Convert.ToSingle(tempSplit[2]);

                        // Instantiate Lava object.
                        GameObject tempObj;
                        // Lava triggers come from lavaObjPool and join waterList, which is why
                        // GetMapInfo must tell them apart by name.
                        if (_mapEditor != null && _mapEditor.lavaObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.lavaObjPool[0];
                            _mapEditor.lavaObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.waterList.Contains(tempObj))
                            {
                                _gridManager.waterList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(lavaObj, position, lavaObj.transform.rotation) as GameObject;
                            _gridManager.waterList.Add(tempObj);
                        }
                        tempObj.GetComponent<Ink>().resetTime = resetTime;
                        tempObj.name = tempSplit[0];

                        tempObj.SetActive(true);
                    }

                    if (tempSplit[0] == "MovingBlock")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[16];
                        }

                        // Grab goal position and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        // The third field is the goal position. It is stored on MovingBlock rather
                        // than applied to the transform, so the block starts at the first
                        // position.
                        Vector3 goalPosition = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        // Instantiate Moving block object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.movingBlockObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.movingBlockObjPool[0];
                            _mapEditor.movingBlockObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.movingBlockList.Contains(tempObj))
                            {
                                _gridManager.movingBlockList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(movingBlockObj, position, movingBlockObj.transform.rotation) as GameObject;
                            _gridManager.movingBlockList.Add(tempObj);

                            // Only newly instantiated moving blocks in editor mode get a
                            // ConnectCheck. Its connect and disconnect UI are parented to the
                            // block and start hidden. Pooled blocks are assumed to have one
                            // already.
                            if (Singleton<Manager>.Instance != null && Singleton<Manager>.Instance.isEditor)
                            {
                                ConnectCheck tempCheck = tempObj.AddComponent<ConnectCheck>();
                                tempCheck.connectUI = Instantiate(_mapEditor.connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                                tempCheck.connectUI.transform.parent = tempObj.transform;
                                tempCheck.connectUI.SetActive(false);

                                tempCheck.disConnectUI = Instantiate(_mapEditor.disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                                tempCheck.disConnectUI.transform.parent = tempObj.transform;
                                tempCheck.disConnectUI.SetActive(false);
                            }
                        }

                        MovingBlock movingBlockS = tempObj.GetComponent<MovingBlock>();
                        movingBlockS.goalPosition = goalPosition;
                        tempObj.name = tempSplit[0];

                        tempObj.SetActive(true);

                        // Make goal position visible in the editor.
                        if (Singleton<Manager>.Instance != null && Singleton<Manager>.Instance.isEditor)
                        {
                            GameObject temp = Instantiate(Singleton<MapEditor>.Instance.movingBlockTurnPoint);
                            temp.transform.position = movingBlockS.goalPosition;
                            temp.SetActive(true);
                            Singleton<MapEditor>.Instance.movingBlockTurnPointList.Add(temp.transform);
                        }
                    }
                    
                    if (tempSplit[0] == "JumpingBlock")
                    {
                        // Jumping blocks carry only a position and are priced at slot 15, matching
                        // GetMapInfo.
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[15];
                        }
                        
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.jumpingBlockObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.jumpingBlockObjPool[0];
                            _mapEditor.jumpingBlockObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.jumpingBlockList.Contains(tempObj))
                            {
                                _gridManager.jumpingBlockList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(jumpingBlockObj, position, jumpingBlockObj.transform.rotation) as GameObject;
                            _gridManager.jumpingBlockList.Add(tempObj);
                        }
                        tempObj.name = tempSplit[0];

                        tempObj.SetActive(true);
                    }
                    
                    if (tempSplit[0] == "SlowTile")
                    {
                        // Slow tiles carry only a position and are priced at slot 9.
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[9];
                        }
                        
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.slowTileObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.slowTileObjPool[0];
                            _mapEditor.slowTileObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.slowTileList.Contains(tempObj))
                            {
                                _gridManager.slowTileList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(slowTileObj, position, slowTileObj.transform.rotation) as GameObject;
                            _gridManager.slowTileList.Add(tempObj);
                        }
                        tempObj.name = tempSplit[0];

                        tempObj.SetActive(true);
                    }

                    if (tempSplit[0] == "ConveyorBelt")
                    {
                        // Conveyor belts read their rotation from the third field, the same way
                        // inclines do.
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[17];
                        }
                        
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        // Instantiate Conveyor belt object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.conveyorBeltObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.conveyorBeltObjPool[0];
                            _mapEditor.conveyorBeltObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.conveyorList.Contains(tempObj))
                            {
                                _gridManager.conveyorList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(conveyorBeltObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.conveyorList.Add(tempObj);
                        }
                        tempObj.name = tempSplit[0];

                        tempObj.SetActive(true);
                    }

                    if (tempSplit[0] == "DropTile")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[18];
                        }
                        
                        // Grab drop time and set it to float value.
                        float dropTime;
                        // The drop time is an optional third field, defaulting to 5 seconds when
                        // the entry has only a position.
                        if (tempSplit.Length > 2)
                        {
                            dropTime = System.Convert.ToSingle(tempSplit[2]);
                        }
                        else
                        {
                            dropTime = 5f;
                        }

                        // Instantiate Drop tile object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.dropTileObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.dropTileObjPool[0];
                            _mapEditor.dropTileObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.dropTileList.Contains(tempObj))
                            {
                                _gridManager.dropTileList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(dropTileObj, position, dropTileObj.transform.rotation) as GameObject;
                            _gridManager.dropTileList.Add(tempObj);
                        }
                        DropTile tempDropTile = tempObj.GetComponent<DropTile>();
                        tempDropTile.dropTime = dropTime;
                        tempObj.name = tempSplit[0];
                        tempObj.SetActive(true);
                    }

                    if (tempSplit[0] == "Wall")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[2];
                        }

                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        // The wall's index is the fourth field, after position and rotation. It is
                        // put back on the name so other entries and the next TriggerIndexing can
                        // find it.
                        string indexStr = tempSplit[3];

                        // Instantiate Wall object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.wallObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.wallObjPool[0];
                            _mapEditor.wallObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.wallList.Contains(tempObj))
                            {
                                _gridManager.wallList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(wallObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.wallList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        // Recorded so that TriggerIndexing can renumber it before the next save.
                        // Every linked type below is added to this list the same way.
                        builtTriggerObjs.Add(tempObj);

                        // In the editor, the collider is removed so the placed wall does not
                        // physically block anything while the map is being edited.
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }

                    if (tempSplit[0] == "Box")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[3];
                        }

                        // Boxes have no rotation field, so their index is the third field.
                        string indexStr = tempSplit[2];

                        // Instantiate Box object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.boxObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.boxObjPool[0];
                            _mapEditor.boxObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.boxList.Contains(tempObj))
                            {
                                _gridManager.boxList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(boxObj, position, boxObj.transform.rotation) as GameObject;
                            _gridManager.boxList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        builtTriggerObjs.Add(tempObj);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            // Boxes also lose their Rigidbody in the editor, so they stay where
                            // they were placed rather than being simulated.
                            Destroy(tempObj.GetComponent<Collider>());
                            Destroy(tempObj.GetComponent<Rigidbody>());
                        }
                    }

                    if (tempSplit[0] == "InkPot")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[5];
                        }
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        // Ink pot entries are InkPot_position_rotation_resetTime_index, the layout
                        // GetMapInfo writes.
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        float resetTime;
                        // With at most three fields the reset time falls back to 10; the index is
                        // still read from the fifth field on the next statement.
                        if (tempSplit.Length > 3)
                        {
                            resetTime = System.Convert.ToSingle(tempSplit[3]);
                        }
                        else
                        {
                            resetTime = 10;
                        }

                        string indexStr = tempSplit[4];

                        // Instantiate InkPot object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.inkPotObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.inkPotObjPool[0];
                            _mapEditor.inkPotObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.inkPotList.Contains(tempObj))
                            {
                                _gridManager.inkPotList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(inkPotObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.inkPotList.Add(tempObj);
                        }

                        tempObj.GetComponent<InkPot>().resetTime = resetTime;
                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        builtTriggerObjs.Add(tempObj);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }

                    if (tempSplit[0] == "RainAltar")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[12];
                        }

                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        // Rain altars need both the reset time (fourth field) and the index (fifth
                        // field); neither has a default.
                        float resetTime = System.Convert.ToSingle(tempSplit[3]);
                        string indexStr = tempSplit[4];

                        // Instantiate RainAltar object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.rainAltarObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.rainAltarObjPool[0];
                            _mapEditor.rainAltarObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.rainAltarList.Contains(tempObj))
                            {
                                _gridManager.rainAltarList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(rainAltarObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.rainAltarList.Add(tempObj);
                        }

                        tempObj.GetComponent<RainBlock>().resetTime = resetTime;
                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        builtTriggerObjs.Add(tempObj);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }

                    if (tempSplit[0] == "FireAltar")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[13];
                        }

                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        // The fire altar's own index is the fourth field. An optional fifth field
                        // names its golem's suffix.
                        string indexStr = tempSplit[3];

                        // Instantiate FireAltar object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.altarObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.altarObjPool[0];
                            _mapEditor.altarObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.fireAltarList.Contains(tempObj))
                            {
                                _gridManager.fireAltarList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(fireAltarObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.fireAltarList.Add(tempObj);

                            if (Singleton<Manager>.Instance != null && Singleton<Manager>.Instance.isEditor)
                            {
                                ConnectCheck tempCheck = tempObj.AddComponent<ConnectCheck>();
                                tempCheck.connectUI = Instantiate(_mapEditor.connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                                tempCheck.connectUI.transform.parent = tempObj.transform;
                                tempCheck.connectUI.SetActive(false);

                                tempCheck.disConnectUI = Instantiate(_mapEditor.disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                                tempCheck.disConnectUI.transform.parent = tempObj.transform;
                                tempCheck.disConnectUI.SetActive(false);
                            }
                        }

                        // Altars with a golem link are queued. Their golemHightlight is looked up
                        // by name after all entries are built.
                        if (tempSplit.Length > 4)
                        {
                            Altar tempAltar = tempObj.GetComponent<Altar>();
                            altarList.Add(tempAltar);
                            altarNameList.Add(tempSplit[4]);
                        }

                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        builtTriggerObjs.Add(tempObj);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }
                    
                    if (tempSplit[0] == "Golem")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[11];
                        }

                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        // The golem's own index is the fourth field. The optional fifth field
                        // lists altar suffixes joined by '^'.
                        string indexStr = tempSplit[3];

                        // Instantiate Golem object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.golemObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.golemObjPool[0];
                            _mapEditor.golemObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.golemList.Contains(tempObj))
                            {
                                _gridManager.golemList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(golemObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.golemList.Add(tempObj);

                            if (Singleton<Manager>.Instance != null && Singleton<Manager>.Instance.isEditor)
                            {
                                ConnectCheck tempCheck = tempObj.AddComponent<ConnectCheck>();
                                tempCheck.connectUI = Instantiate(_mapEditor.connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                                tempCheck.connectUI.transform.parent = tempObj.transform;
                                tempCheck.connectUI.SetActive(false);

                                tempCheck.disConnectUI = Instantiate(_mapEditor.disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                                tempCheck.disConnectUI.transform.parent = tempObj.transform;
                                tempCheck.disConnectUI.SetActive(false);
                            }
                        }

                        if (tempSplit.Length > 4)
                        {
                            Golem tempGolem = tempObj.GetComponent<Golem>();
                            golemList.Add(tempGolem);
                            // Splits the altar list, so "4^7" becomes ["4", "7"], and the golem is
                            // later wired to FireAltar_4 and FireAltar_7 in that order.
                            golemNameList.Add(tempSplit[4].Split('^'));
                        }

                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        builtTriggerObjs.Add(tempObj);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                            Destroy(tempObj.GetComponent<Rigidbody>());
                        }
                    }

                    if (tempSplit[0] == "Warp")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[8];
                        }

                        // Warps store their index as the third field and their type name as the
                        // fourth. A fifth field, when present, is the connected warp's index.
                        string indexStr = tempSplit[2];

                        // Instantiate Warp object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.warpObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.warpObjPool[0];
                            _mapEditor.warpObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.warpList.Contains(tempObj))
                            {
                                _gridManager.warpList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(warpObj, position, warpObj.transform.rotation) as GameObject;
                            _gridManager.warpList.Add(tempObj);

                            if (Singleton<Manager>.Instance != null && Singleton<Manager>.Instance.isEditor)
                            {
                                ConnectCheck tempCheck = tempObj.AddComponent<ConnectCheck>();
                                tempCheck.connectUI = Instantiate(_mapEditor.connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                                tempCheck.connectUI.transform.parent = tempObj.transform;
                                tempCheck.connectUI.SetActive(false);

                                tempCheck.disConnectUI = Instantiate(_mapEditor.disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                                tempCheck.disConnectUI.transform.parent = tempObj.transform;
                                tempCheck.disConnectUI.SetActive(false);
                            }
                        }

                        Warp tempWarp = tempObj.GetComponent<Warp>();
                        if (tempSplit.Length >= 5)
                        {
                            warpList.Add(tempWarp);
                            warpNameList.Add(tempSplit[4]);
                        }

                        // Enum.Parse throws on a type name WarpType does not define. ChangeColor
                        // runs after the type is set so the colour matches it.
                        tempWarp.type = (WarpType)System.Enum.Parse(typeof(WarpType), tempSplit[3]);
                        tempWarp.ChangeColor();

                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        builtTriggerObjs.Add(tempObj);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }

                    if (tempSplit[0] == "OpenWall")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[6];
                        }
                        
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        // Open walls store their index as the fourth field, after position and
                        // rotation.
                        string indexStr = tempSplit[3];

                        // Instantiate OpenWall object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.openWallObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.openWallObjPool[0];
                            _mapEditor.openWallObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.openWallList.Contains(tempObj))
                            {
                                _gridManager.openWallList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(openWallObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.openWallList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        builtTriggerObjs.Add(tempObj);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            // In the editor, the collider held in OpenWall.col is removed rather
                            // than one found through GetComponent.
                            Destroy(tempObj.GetComponent<OpenWall>().col);
                        }
                    }

                    if (tempSplit[0] == "OpenWallButton")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[7];
                        }

                        // The button's own index is the third field. An optional fourth field
                        // names the open wall it operates.
                        string indexStr = tempSplit[2];

                        // Instantiate OpenWallbutton object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.openWallButtonObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.openWallButtonObjPool[0];
                            _mapEditor.openWallButtonObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.openWallButtonList.Contains(tempObj))
                            {
                                _gridManager.openWallButtonList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(openWallButtonObj, position, openWallButtonObj.transform.rotation) as GameObject;
                            _gridManager.openWallButtonList.Add(tempObj);

                            if (Singleton<Manager>.Instance != null && Singleton<Manager>.Instance.isEditor)
                            {
                                ConnectCheck tempCheck = tempObj.AddComponent<ConnectCheck>();
                                tempCheck.connectUI = Instantiate(_mapEditor.connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                                tempCheck.connectUI.transform.parent = tempObj.transform;
                                tempCheck.connectUI.SetActive(false);

                                tempCheck.disConnectUI = Instantiate(_mapEditor.disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                                tempCheck.disConnectUI.transform.parent = tempObj.transform;
                                tempCheck.disConnectUI.SetActive(false);
                            }
                        }

                        if (tempSplit.Length > 3)
                        {
                            OpenWallButton tempOpenWallButton = tempObj.GetComponent<OpenWallButton>();
                            openWallButtonList.Add(tempOpenWallButton);
                            openWallButtonNameList.Add(tempSplit[3]);
                        }

                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        builtTriggerObjs.Add(tempObj);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }

                    if (tempSplit[0] == "EraseProperty")
                    {
                        // Erase properties and their buttons are rebuilt with their index but,
                        // unlike other triggers, neither raise the trigger counter nor charge the
                        // budget.
                        string indexStr = tempSplit[2];

                        // Instantiate erase property object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.erasePropertyObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.erasePropertyObjPool[0];
                            _mapEditor.erasePropertyObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.erasePropertyList.Contains(tempObj))
                            {
                                _gridManager.erasePropertyList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(erasePropertyObj, position, erasePropertyObj.transform.rotation) as GameObject;
                            _gridManager.erasePropertyList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        builtTriggerObjs.Add(tempObj);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }
                    
                    if (tempSplit[0] == "ErasePropertyButton")
                    {
                        string indexStr = tempSplit[2];

                        // Instantiate erase button object.
                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.erasePropertyButtonObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.erasePropertyButtonObjPool[0];
                            _mapEditor.erasePropertyButtonObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            if (!_gridManager.erasePropertyButtonList.Contains(tempObj))
                            {
                                _gridManager.erasePropertyButtonList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(erasePropertyButtonObj, position, erasePropertyButtonObj.transform.rotation) as GameObject;
                            _gridManager.erasePropertyButtonList.Add(tempObj);
                        }
                        tempObj.name = tempSplit[0] + "_" + indexStr;

                        tempObj.SetActive(true);
                        builtTriggerObjs.Add(tempObj);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }
                    
                    // Mongdang is free. It is a single object: the editor keeps at most one pooled
                    // instance and reuses it on every load.
                    if (tempSplit[0] == "Mongdang")
                    {
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.mongdangObjPool != null)
                        {
                            tempObj = _mapEditor.mongdangObjPool;
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            // Repoints the GridManager field only if it refers to another object,
                            // so GetMapInfo writes this instance next time.
                            if (_gridManager.mongdang != tempObj)
                            {
                                _gridManager.mongdang = tempObj;
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(mongdangObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.mongdang = tempObj;

                            if (_mapEditor != null)
                            {
                                // The new instance becomes the editor's pooled Mongdang, so later
                                // loads reposition it instead of making a second one.
                                _mapEditor.mongdangObjPool = tempObj;
                            }
                        }

                        tempObj.name = tempSplit[0];
                        tempObj.SetActive(true);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                            Destroy(tempObj.GetComponent<Rigidbody>());
                        }
                    }

                    if (tempSplit[0] == "Duckchun")
                    {
                        // Duckchun is charged characterCost[1] in the editor but does not raise
                        // the trigger counter, matching GetMapInfo.
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _mapEditor.remainingCost -= characterCost[1];
                        }
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.duckchunObjPool != null)
                        {
                            tempObj = _mapEditor.duckchunObjPool;
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (_gridManager.duckchun != tempObj)
                            {
                                _gridManager.duckchun = tempObj;
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(duckchunObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.duckchun = tempObj;

                            if (_mapEditor != null)
                            {
                                _mapEditor.duckchunObjPool = tempObj;
                            }
                        }

                        tempObj.name = tempSplit[0];
                        tempObj.SetActive(true);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                            Destroy(tempObj.GetComponent<Rigidbody>());
                        }
                    }

                    if (tempSplit[0] == "MongdangShadow")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            // MongdangShadow is charged characterCost[2] in the editor. Like
                            // Duckchun, it is kept as a single pooled object.
                            _mapEditor.remainingCost -= characterCost[2];
                        }
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.mongdangShadowObjPool != null)
                        {
                            tempObj = _mapEditor.mongdangShadowObjPool;
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (_gridManager.mongdangShadow != tempObj)
                            {
                                _gridManager.mongdangShadow = tempObj;
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(mongdangShadowObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.mongdangShadow = tempObj;

                            if (_mapEditor != null)
                            {
                                _mapEditor.mongdangShadowObjPool = tempObj;
                            }
                        }

                        tempObj.name = tempSplit[0];
                        tempObj.SetActive(true);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                            Destroy(tempObj.GetComponent<Rigidbody>());
                        }
                    }

                    if (tempSplit[0] == "PenguinA")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[19];
                        }
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        GameObject tempObj;
                        // Penguins use list pools like triggers, so any number can be placed. Each
                        // is charged its own slot (19, 20 or 21) in the editor.
                        if (_mapEditor != null && _mapEditor.penguinAObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.penguinAObjPool[0];
                            _mapEditor.penguinAObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.penguinAList.Contains(tempObj))
                            {
                                _gridManager.penguinAList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(penguinAObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.penguinAList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0];
                        tempObj.SetActive(true);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                            Destroy(tempObj.GetComponent<Rigidbody>());
                        }
                    }

                    if (tempSplit[0] == "PenguinB")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[20];
                        }
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.penguinBObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.penguinBObjPool[0];
                            _mapEditor.penguinBObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.penguinBList.Contains(tempObj))
                            {
                                _gridManager.penguinBList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(penguinBObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.penguinBList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0];
                        tempObj.SetActive(true);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                            Destroy(tempObj.GetComponent<Rigidbody>());
                        }
                    }

                    if (tempSplit[0] == "PenguinC")
                    {
                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            _user.PlusUsedTrigger(selectedNumber);
                            _mapEditor.remainingCost -= triggerCost[21];
                        }
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.penguinCObjPool.Count > 0)
                        {
                            tempObj = _mapEditor.penguinCObjPool[0];
                            _mapEditor.penguinCObjPool.RemoveAt(0);
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (!_gridManager.penguinCList.Contains(tempObj))
                            {
                                _gridManager.penguinCList.Add(tempObj);
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(penguinCObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.penguinCList.Add(tempObj);
                        }

                        tempObj.name = tempSplit[0];
                        tempObj.SetActive(true);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                            Destroy(tempObj.GetComponent<Rigidbody>());
                        }
                    }

                    // Either tag rebuilds the editor goal, and the object is always renamed
                    // MapEditorGoal, so the next save writes it under that tag.
                    if (tempSplit[0] == "MongdangGoal" || tempSplit[0] == "MapEditorGoal")
                    {
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        GameObject tempObj;
                        if (_mapEditor != null && _mapEditor.mapEditorGoalObjPool != null)
                        {
                            tempObj = _mapEditor.mapEditorGoalObjPool;
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (_gridManager.mapEditorGoal != tempObj)
                            {
                                _gridManager.mapEditorGoal = tempObj;
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(mapEditorGoalObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.mapEditorGoal = tempObj;

                            if (_mapEditor != null)
                            {
                                _mapEditor.mapEditorGoalObjPool = tempObj;
                            }
                        }

                        tempObj.name = "MapEditorGoal";
                        tempObj.SetActive(true);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }

                    if (tempSplit[0] == "Goal")
                    {
                        // Grab rotation and set it to Vector3.
                        tempPosition = tempSplit[2].Split(',');
                        Vector3 rotation = new Vector3(System.Convert.ToSingle(tempPosition[0]),
                            System.Convert.ToSingle(tempPosition[1]),
                            System.Convert.ToSingle(tempPosition[2]));

                        GameObject tempObj;
                        // The regular goal is a single pooled object, handled separately from the
                        // editor goal.
                        if (_mapEditor != null && _mapEditor.goalObjPool != null)
                        {
                            tempObj = _mapEditor.goalObjPool;
                            tempObj.transform.position = position;
                            tempObj.transform.eulerAngles = rotation;
                            if (_gridManager.goal != tempObj)
                            {
                                _gridManager.goal = tempObj;
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(goalObj, position, Quaternion.Euler(rotation)) as GameObject;
                            _gridManager.goal = tempObj;

                            if (_mapEditor != null)
                            {
                                _mapEditor.goalObjPool = tempObj;
                            }
                        }

                        tempObj.name = tempSplit[0];
                        tempObj.SetActive(true);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }

                    if (tempSplit[0] == "GoalButton")
                    {

                        GameObject tempObj;
                        // The goal button has no rotation field and uses the prefab's rotation.
                        if (_mapEditor != null && _mapEditor.goalButtonObjPool != null)
                        {
                            tempObj = _mapEditor.goalButtonObjPool;
                            tempObj.transform.position = position;
                            if (_gridManager.goalButton != tempObj)
                            {
                                _gridManager.goalButton = tempObj;
                            }
                        }
                        else
                        {
                            tempObj = Instantiate(goalButtonObj, position, goalButtonObj.transform.rotation) as GameObject;
                            _gridManager.goalButton = tempObj;

                            if (_mapEditor != null)
                            {
                                _mapEditor.goalButtonObjPool = tempObj;
                            }
                        }

                        tempObj.name = tempSplit[0];
                        tempObj.SetActive(true);

                        if (Singleton<Manager>.Instance.isEditor)
                        {
                            Destroy(tempObj.GetComponent<Collider>());
                        }
                    }
                }
            }
            // Links are resolved only after every entry is built and active. GameObject.Find sees
            // only active objects, and the partner must exist, or GetComponent is called on null.
            for (int i = 0; i < warpList.Count; i++)
            {
                // A name like Warp_5 is matched by the first active object Find returns, so each
                // warp index must be unique in the map for the connection to be certain.
                warpList[i].connectWarp = GameObject.Find("Warp_" + warpNameList[i]).GetComponent<Warp>();
            }
            for (int i = 0; i < altarList.Count; i++)
            {
                // The altar's link is the Highlight component on the named golem, not the Golem
                // component itself.
                altarList[i].golemHightlight = GameObject.Find("Golem_" + altarNameList[i]).GetComponent<Highlight>();
            }
            for (int i = 0; i < golemList.Count; i++)
            {
                // The altar array is replaced with one slot per listed suffix. A suffix that
                // converts to a negative number, such as -1, leaves its slot null.
                golemList[i].altar = new Altar[golemNameList[i].Length];
                for (int j = 0; j < golemNameList[i].Length; j++)
                {
                    if (golemNameList[i][j] != null && System.Convert.ToInt32(golemNameList[i][j]) >= 0)
                    {
                        golemList[i].altar[j] = GameObject.Find("FireAltar_" + golemNameList[i][j]).GetComponent<Altar>();
                    }
                }
            }
            for (int i = 0; i < openWallButtonList.Count; i++)
            {
                // The button stores the open wall GameObject itself, so GetMapInfo can later read
                // the wall's name suffix back from it.
                openWallButtonList[i].openWall = GameObject.Find("OpenWall_" + openWallButtonNameList[i]);
            }
            // Refreshes the GridManager lists after all objects are created and active, so later
            // reads see the rebuilt map.
            _gridManager.SetBlockList();
            // The same tie rule as GetMapInfo applies: the earliest biome with the highest tile
            // count picks the background.
            int tempIdx = 0;
            for (int i = 0; i < 6; i++)
            {
                if (floorIndex[i] > floorIndex[tempIdx])
                {
                    tempIdx = i;
                }
            }

            GameObject.Find("Bg_Canvas").transform.GetChild(0).GetComponent<Image>().sprite = background[tempIdx];
            
            // In the editor, the cost display is refreshed from the budget reduced above, and the
            // chosen biome is stored for the slot.
            if (Singleton<Manager>.Instance.isEditor)
            {
                _mapEditor.CostShow();
                _user.SetUserTempMapType(selectedNumber, tempIdx);
            }
        }
    }

    /// <summary>
    /// Triggers the indexing.
    /// </summary>
    public void TriggerIndexing()
    {
        // Renames each recorded object to its tag plus its position in the list. For example,
        // [Wall_7, Box_2, Warp_5] become Wall_0, Box_1, Warp_2. Links held as object references
        // are unaffected; GetMapInfo rebuilds the saved suffixes from the new names.
        for (int i = 0; i < builtTriggerObjs.Count; i++)
        {
            string[] tempSplit = builtTriggerObjs[i].name.Split('_');
            builtTriggerObjs[i].name = tempSplit[0] + "_" + i;
        }
        // The next fresh index follows the renumbered objects, so objects placed after the load
        // receive n, n+1 and so on in GetMapInfo.
        idx = builtTriggerObjs.Count;
        if (_mapEditor != null)
        {
            // Keeps the editor's counter in step with idx, because the editor header writes
            // objIndex rather than idx.
            _mapEditor.objIndex = builtTriggerObjs.Count;
        }
    }

}
