/*
 * Builds a grid of Node objects, with rows laid out along world x and columns along world z. It
 * stamps scene objects onto the grid and answers which adjacent cells a path search may enter.
 * Awake makes sure a Manager singleton exists, allocates the grid with Initialize and, in some
 * scenes, calls SetBlockList. SetBlockList gathers tagged objects into the public lists and calls
 * CalculateObstacles to reset and restamp every node. ClearBlockList empties the lists and
 * rebuilds the same way. The GetNeighbours variants read the shared nodes array and add Copy()
 * results of enterable cells to a caller's ArrayList, each variant with its own movement rules.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A Grid Generator that generates a 2D grid of nodes for pathfinding
/// </summary>
public class GridManager : Singleton<GridManager> 
{

    /// <summary>
    /// Number of rows. GetGridCellPosition lays rows out along world x, so this count times
    /// gridCellSize is the x extent that IsInBounds tests and DebugDrawGrid draws.
    /// </summary>
    public int numOfRows;
    /// <summary>
    /// Number of columns, laid out along world z. It is also the stride of the flat index, so every
    /// cell satisfies index = row * numOfColumns + column.
    /// </summary>
    public int numOfColumns;

    /// <summary>
    /// Edge length of one square cell in world units. Every conversion between positions and
    /// indices multiplies or divides by it, so it must be positive for those conversions to give
    /// cells.
    /// </summary>
    public float gridCellSize;

    /// <summary>
    /// Turns the blue cell lines drawn by OnDrawGizmos on or off.
    /// </summary>
    public bool showGrid = true;
    /// <summary>
    /// Turns on or off the cubes that OnDrawGizmos draws over character, Property and Moving cells.
    /// </summary>
    public bool showObstacleBlocks = true;
    /// <summary>
    /// Corner of cell (0, 0) in world space. It starts as the zero vector and nothing in this class
    /// reassigns it. OnDrawGizmos draws its lines from transform.position instead, so the drawn
    /// grid matches the cells only while that position is also zero.
    /// </summary>
    private Vector3 origin = new Vector3();

    /// <summary>
    /// The single objects and lists below are NonSerialized, so Unity does not save them with the
    /// component. SetBlockList fills them at runtime by tag, and ClearBlockList empties or nulls
    /// them.
    /// </summary>
    [System.NonSerialized]
    public GameObject goal;
    [System.NonSerialized]
    public GameObject goalButton;
    /// <summary>
    /// Looked up by tag only while this field is null, so a reference set before SetBlockList runs
    /// is kept. CalculateObstacles marks its cell as NodeCharacter.Player and hands the object to
    /// GameManager.
    /// </summary>
    [System.NonSerialized]
    public GameObject mongdang;
    /// <summary>
    /// Stamped as NodeCharacter.Duckchun. When a GameManager exists, the object, its Player
    /// component and its transform are copied into that manager's duckchun fields.
    /// </summary>
    [System.NonSerialized]
    public GameObject duckchun;
    /// <summary>
    /// Also stamped as NodeCharacter.Duckchun. It goes into GameManager's duckchun fields only when
    /// duckchun is null. ClearBlockList does not reset this field, so an active shadow is still
    /// stamped after a clear.
    /// </summary>
    [System.NonSerialized]
    public GameObject mongdangShadow;

    /// <summary>
    /// Stamped as NodeTrigger.MapEditorGoal on its cell, with no height test.
    /// </summary>
    [System.NonSerialized]
    public GameObject mapEditorGoal;

    /// <summary>
    /// The lists from here through dropTileList, apart from wallList and inkPotList, feed the tile
    /// pass of CalculateObstacles. They are public, so when SetBlockList skips its tag search,
    /// CalculateObstacles uses whatever they already hold.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> floorList = new List<GameObject>();
    /// <summary>
    /// Inclines claim their cell by height and also set its facing from their yaw; that facing
    /// drives the ramp rules in the neighbour searches.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> inclineList = new List<GameObject>();
    /// <summary>
    /// Walls go through the trigger pass. They set NodeTrigger.Wall and a ForwardBack or RightLeft
    /// facing from their yaw, with no height comparison.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> wallList = new List<GameObject>();
    /// <summary>
    /// Water claims its cell by height and resets its facing to Common.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> waterList = new List<GameObject>();
    /// <summary>
    /// Moving blocks mark their cell NodeType.Moving without changing its stored floor. In editor
    /// mode the cell at each block's MovingBlock.goalPosition is marked Moving as well.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> movingBlockList = new List<GameObject>();
    /// <summary>
    /// Drop tiles claim their cell by height as NodeType.DropTile. AssignNeighbour lets paths enter
    /// them, while the penguin and golem searches reject that kind.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> dropTileList = new List<GameObject>();
    /// <summary>
    /// Jumping blocks claim their cell as NodeType.Jumping. The orthogonal neighbour checks reject
    /// that kind unless the cell is the goal.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> jumpingBlockList = new List<GameObject>();
    /// <summary>
    /// Conveyors claim their cell and take a facing from their yaw. AssignNeighbour exempts
    /// conveyors from several facing checks.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> conveyorList = new List<GameObject>();
    /// <summary>
    /// Slow tiles claim their cell as NodeType.SlowTile, a kind that all three walking searches
    /// accept.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> slowTileList = new List<GameObject>();
    /// <summary>
    /// Ink pots set NodeTrigger.InkPot, with no height test.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> inkPotList = new List<GameObject>();
    /// <summary>
    /// Boxes set NodeCharacter.Box. Every walking search rejects that character, and the golem and
    /// penguin searches reject it even on the goal cell.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> boxList = new List<GameObject>();
    /// <summary>
    /// Fire altars are stamped as triggers (NodeTrigger.FireAltar), not as characters, even though
    /// SetBlockList gathers them with the character lists.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> fireAltarList = new List<GameObject>();
    /// <summary>
    /// Rain altars are stamped as NodeTrigger.RainAltar, which the walking searches reject unless
    /// the cell is the goal.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> rainAltarList = new List<GameObject>();
    /// <summary>
    /// Golems set NodeCharacter.Golem. The penguin and golem searches reject it even on the goal
    /// cell.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> golemList = new List<GameObject>();
    /// <summary>
    /// After SetBlockList this list holds both OpenWall- and NumberWall-tagged objects.
    /// CalculateObstacles registers every active one as NodeTrigger.CloseWall.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> openWallList = new List<GameObject>();
    /// <summary>
    /// Each active button sets NodeButton.OpenWallButton and buttonObj on its cell; buttons do not
    /// take part in the neighbour checks.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> openWallButtonList = new List<GameObject>();
    /// <summary>
    /// Warps set NodeTrigger.Warp, one of the triggers the walking searches let through.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> warpList = new List<GameObject>();
    /// <summary>
    /// Registered as NodeTrigger.Property, the same trigger propertyList produces, so the grid
    /// alone cannot tell the two apart; triggerObj holds the actual object.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> erasePropertyList = new List<GameObject>();
    /// <summary>
    /// Sets NodeButton.ErasePropertyButton and buttonObj on its cell.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> erasePropertyButtonList = new List<GameObject>();
    /// <summary>
    /// Sets NodeTrigger.Property. Goal placement also produces this trigger on the goal's side
    /// cells.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> propertyList = new List<GameObject>();
    /// <summary>
    /// The three penguin lists mark cells as NodeCharacter.PenguinA, PenguinB or PenguinC. The main
    /// and penguin searches block those cells unless they are the goal, while the golem search lets
    /// them through.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> penguinAList = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> penguinBList = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> penguinCList = new List<GameObject>();

    // Manager
    private Manager _manager;

    /// <summary>
    /// Grid of nodes indexed [row, column]. CalculateObstacles puts a new Node into every element
    /// on each rebuild, so Node references taken before a rebuild no longer match the array.
    /// </summary>
    public Node[,] nodes
    {
        get;
        set;
    }

    /// <summary>
    /// Read-only access to origin. GetGridCellPosition, GetGridIndex and IsInBounds all offset by
    /// it.
    /// </summary>
    public Vector3 Origin
    {
        get
        {
            return this.origin;
        }
    }

    /// <summary>
    /// Unity calls this when the component loads. It makes sure a Manager singleton exists, builds
    /// the empty grid, and in qualifying scenes also fills the block lists and stamps obstacles. In
    /// other scenes every node keeps its defaults until SetBlockList is called.
    /// </summary>
    private void Awake()
    {
        // When no Manager instance exists, one is added to a new GameObject named "Manager" before
        // the instance is read below.
        if (Singleton<Manager>.Instance == null)
        {
            GameObject obj = new GameObject();
            obj.AddComponent<Manager>();
            obj.name = "Manager";
        }

        // Cached for the isEditor checks in SetBlockList and CalculateObstacles. The moving-block
        // branch reads isEditor without a null check, so this must be non-null whenever moving
        // blocks are stamped.
        _manager = Singleton<Manager>.Instance;

        // Initialize must run before SetBlockList, because CalculateObstacles writes into the
        // existing nodes array and never allocates it.
        Initialize();

        // The first two tests are substring matches, so any scene name containing "GoTo" or "s_"
        // qualifies; only "BaseMap" must match exactly.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("GoTo") || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("s_") || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "BaseMap")
        {
            SetBlockList();
        }
    }

    /// <summary>
    /// Allocates a fresh numOfRows by numOfColumns array and fills it with default nodes. Each
    /// holds its cell-centre position, flat index, row, column, floor -2, and Empty or Common in
    /// every category. Calling it again discards all stamped data.
    /// </summary>
    public void Initialize()
    {
        nodes = new Node[numOfRows, numOfColumns];

        // The counter runs across columns first, so it always equals row * numOfColumns + col.
        // With 8 columns, row 3, column 5 is index 29.
        int index = 0;

        // Set Default Node Stat
        for (int row = 0; row < numOfRows; row++)
        {
            for (int col = 0; col < numOfColumns; col++)
            {
                // GetGridCellCenter splits the index back into row and column, so x comes from the
                // row, z from the column, and y is Origin's height.
                Vector3 cellPosition = GetGridCellCenter(index);
                // Floor -2 is the baseline height. Any tile whose rounded y is -2 or more can
                // claim this cell in the tile pass of CalculateObstacles.
                Node node = new Node(cellPosition, index, row, col, -2, NodeType.Empty, Direction.Common, NodeTrigger.Empty, NodeCharacter.Empty, NodeButton.Empty);

                nodes[row, col] = node;

                index++;
            }
        }
    }

    /// <summary>
    /// Refills the scene lists by tag and then rebuilds the grid. The tag search runs only when
    /// _manager exists, the Manager is not in editor mode, and the active scene is neither
    /// "MapRegist" nor "MapPlay". Otherwise the lists keep their current contents and
    /// CalculateObstacles still runs on them.
    /// </summary>
    public void SetBlockList()
    {
        if (_manager != null)
        {
            if (!_manager.isEditor)
            {
                if (SceneManager.GetActiveScene().name != "MapRegist" && SceneManager.GetActiveScene().name != "MapPlay")
                {
                    // Set Obstacle Block List
                    floorList = GameObject.FindGameObjectsWithTag("Floor").ToList();
                    // FindGameObjectsWithTag returns active objects only, so blocks that are
                    // inactive at this moment never enter the lists. Each ToList call replaces the
                    // list object rather than appending to it.
                    inclineList = GameObject.FindGameObjectsWithTag("Incline").ToList();
                    waterList = GameObject.FindGameObjectsWithTag("Water").ToList();
                    movingBlockList = GameObject.FindGameObjectsWithTag("Moving").ToList();
                    slowTileList = GameObject.FindGameObjectsWithTag("SlowTile").ToList();
                    jumpingBlockList = GameObject.FindGameObjectsWithTag("Jumping").ToList();
                    conveyorList = GameObject.FindGameObjectsWithTag("ConveyorBelt").ToList();
                    dropTileList = GameObject.FindGameObjectsWithTag("DropTile").ToList();

                    // Set Trigger Block List
                    wallList = GameObject.FindGameObjectsWithTag("Wall").ToList();
                    inkPotList = GameObject.FindGameObjectsWithTag("InkPot").ToList();

                    // Set Character Block List
                    boxList = GameObject.FindGameObjectsWithTag("Box").ToList();
                    fireAltarList = GameObject.FindGameObjectsWithTag("FireAltar").ToList();
                    rainAltarList = GameObject.FindGameObjectsWithTag("RainAltar").ToList();
                    golemList = GameObject.FindGameObjectsWithTag("Golem").ToList();
                    openWallList = GameObject.FindGameObjectsWithTag("OpenWall").ToList();
                    // NumberWall objects are appended to the OpenWall list, so CalculateObstacles
                    // stamps them exactly like OpenWall objects.
                    openWallList.AddRange(GameObject.FindGameObjectsWithTag("NumberWall").ToList());
                    openWallButtonList = GameObject.FindGameObjectsWithTag("OpenWallButton").ToList();
                    warpList = GameObject.FindGameObjectsWithTag("Warp").ToList();
                    erasePropertyList = GameObject.FindGameObjectsWithTag("EraseProperty").ToList();
                    erasePropertyButtonList = GameObject.FindGameObjectsWithTag("ErasePropertyButton").ToList();
                    propertyList = GameObject.FindGameObjectsWithTag("Property").ToList();
                    // FindGameObjectWithTag returns one match or null, so at most one goal button,
                    // goal, duckchun, shadow and map-editor goal is tracked. Any further objects
                    // with those tags are not stamped.
                    goalButton = GameObject.FindGameObjectWithTag("GoalButton");
                    goal = GameObject.FindGameObjectWithTag("Goal");

                    // A mongdang already assigned is kept; the tag lookup only fills the field
                    // while it is null.
                    if (mongdang == null)
                    {
                        mongdang = GameObject.FindGameObjectWithTag("Mongdang");
                    }
                    duckchun = GameObject.FindGameObjectWithTag("Duckchun");
                    mongdangShadow = GameObject.FindGameObjectWithTag("MongdangShadow");

                    penguinAList = GameObject.FindGameObjectsWithTag("PenguinA").ToList();
                    penguinBList = GameObject.FindGameObjectsWithTag("PenguinB").ToList();
                    penguinCList = GameObject.FindGameObjectsWithTag("PenguinC").ToList();

                    mapEditorGoal = GameObject.FindGameObjectWithTag("MapEditorGoal");
                }
            }
        }

        // Runs on every call, whether or not the tag search above was skipped.
        CalculateObstacles();
    }

    /// <summary>
    /// Empties every list and nulls the tracked single objects except mongdangShadow, then
    /// rebuilds. This leaves all nodes at their defaults except the cell of an active shadow. Clear
    /// empties the existing list objects, so any other holder of the same list sees it empty too.
    /// </summary>
    public void ClearBlockList()
    {
        floorList.Clear();
        inclineList.Clear();
        wallList.Clear();
        waterList.Clear();
        movingBlockList.Clear();
        slowTileList.Clear();
        inkPotList.Clear();
        boxList.Clear();
        fireAltarList.Clear();
        rainAltarList.Clear();
        golemList.Clear();
        openWallList.Clear();
        openWallButtonList.Clear();
        jumpingBlockList.Clear();
        conveyorList.Clear();
        dropTileList.Clear();
        warpList.Clear();
        erasePropertyList.Clear();
        erasePropertyButtonList.Clear();
        propertyList.Clear();
        goalButton = null;
        goal = null;
        mongdang = null;
        duckchun = null;
        penguinAList.Clear();
        penguinBList.Clear();
        penguinCList.Clear();
        mapEditorGoal = null;

        CalculateObstacles();
    }


    /// <summary>
    /// Resets every node, then stamps objects in a fixed order: tiles (floor, incline, water,
    /// conveyor, jumping, moving, slow, drop), triggers, characters, buttons, and finally the goal.
    /// In the tile pass a block claims a cell only when its rounded height is at least the cell's
    /// current floor. So the highest block wins, and an equal-height block processed later replaces
    /// an earlier one. The later passes have no height test, so each simply overwrites earlier
    /// values of its own category on the same cell.
    /// </summary>
    private void CalculateObstacles()
    {
        int nodeIndex = 0;
        // Performs the same reset as Initialize, but into the existing array, so nodes must
        // already be allocated with the current row and column counts.
        for (int row = 0; row < numOfRows; row++)
        {
            for (int col = 0; col < numOfColumns; col++)
            {
                var cellPosition = GetGridCellCenter(nodeIndex);
                Node node = new Node(cellPosition, nodeIndex, row, col, -2, NodeType.Empty, Direction.Common, NodeTrigger.Empty, NodeCharacter.Empty, NodeButton.Empty);

                nodes[row, col] = node;

                nodeIndex++;
            }
        }

        // Set NodeType
        if (floorList != null && floorList.Count > 0)
        {
            // Each active object must lie inside the grid, because the index from GetGridIndex
            // goes straight into GetRow and GetColumn here. The same holds for every loop below.
            for (int i = 0; i < floorList.Count; i++)
            {
                if (floorList[i].activeSelf == true)
                {
                    int index = GetGridIndex(floorList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // The test uses the rounded height but SetFloor stores the raw y, so later
                    // tests on this cell compare against the unrounded value. A floor at y 0.4
                    // stores 0.4. Water at y 0.3 then rounds to 0 and fails 0.4 <= 0.
                    if (nodes[row, column].GetFloor() <= Mathf.Round(floorList[i].transform.position.y))
                    {
                        nodes[row, column].SetNodeType(NodeType.Floor);
                        nodes[row, column].SetFloor(floorList[i].transform.position.y);
                        nodes[row, column].tileObj = floorList[i];
                    }

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            // Outside editor mode the object is flagged static. The same happens
                            // for inclines, jumping and slow tiles, and for walls, ink pots,
                            // altars, erase-property objects, their buttons and property objects.
                            // Water, conveyors, moving and drop tiles, boxes, golems, open walls
                            // and warps are not flagged.
                            floorList[i].isStatic = true;
                        }
                    }
                }
            }
        }

        if (inclineList != null && inclineList.Count > 0)
        {
            for (int i = 0; i < inclineList.Count; i++)
            {
                if (inclineList[i].activeSelf == true)
                {
                    int index = GetGridIndex(inclineList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // The same height claim as for floors, so an incline at or above the current
                    // cell height replaces it.
                    if (nodes[row, column].GetFloor() <= Mathf.Round(inclineList[i].transform.position.y))
                    {
                        nodes[row, column].SetNodeType(NodeType.Incline);
                        nodes[row, column].SetFloor(inclineList[i].transform.position.y);
                        nodes[row, column].tileObj = inclineList[i];

                        // eulerAngles reports yaw from 0 to 360 and it is rounded here: 0 maps to
                        // Forward, 90 to Right, 180 to Back, 270 to Left. A block rotated -90
                        // reads 270 and becomes Left. Any other angle, such as 45 or 359.7
                        // (rounded to 360), leaves the facing unchanged, which is Common unless an
                        // earlier tile on this cell set one.
                        float y = Mathf.Round(inclineList[i].transform.eulerAngles.y);
                        //렌더러에서는 y축을 중심으로 회전시키되 보는방향은 z+값 체크
                        //렌더러만 회전 & 실제 Block 회전이 어긋나있음.
                        if (y == 0)
                        {
                            nodes[row, column].SetDirection(Direction.Forward);
                        }
                        else if (y == 90)
                        {
                            nodes[row, column].SetDirection(Direction.Right);
                        }
                        else if (y == 180)
                        {
                            nodes[row, column].SetDirection(Direction.Back);
                        }
                        else if (y == 270)
                        {
                            nodes[row, column].SetDirection(Direction.Left);
                        }
                    }

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            inclineList[i].isStatic = true;
                        }
                    }
                }
            }
        }

        if (waterList != null && waterList.Count > 0)
        {
            for (int i = 0; i < waterList.Count; i++)
            {
                if (waterList[i].activeSelf == true)
                {
                    int index = GetGridIndex(waterList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);

                    if (nodes[row, column].GetFloor() <= Mathf.Round(waterList[i].transform.position.y))
                    {
                        nodes[row, column].SetNodeType(NodeType.Water);
                        nodes[row, column].SetFloor(waterList[i].transform.position.y);
                        nodes[row, column].tileObj = waterList[i];
                        // Water clears any facing an earlier incline or conveyor set on this cell,
                        // so later ramp checks treat it as Common.
                        nodes[row, column].SetDirection(Direction.Common);
                    }
                }
            }
        }

        if (conveyorList != null && conveyorList.Count > 0)
        {
            for (int i = 0; i < conveyorList.Count; i++)
            {
                if (conveyorList[i].activeSelf == true)
                {
                    int index = GetGridIndex(conveyorList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);

                    if (nodes[row, column].GetFloor() <= Mathf.Round(conveyorList[i].transform.position.y))
                    {
                        nodes[row, column].SetNodeType(NodeType.Conveyor);
                        nodes[row, column].SetFloor(conveyorList[i].transform.position.y);
                        nodes[row, column].tileObj = conveyorList[i];
                        // Conveyors use the same yaw-to-facing mapping as inclines. The extra
                        // Mathf.Round calls below act on a value that is already rounded.
                        float y = Mathf.Round(conveyorList[i].transform.eulerAngles.y);
                        //렌더러에서는 y축을 중심으로 회전시키되 보는방향은 z+값 체크
                        //렌더러만 회전 & 실제 Block 회전이 어긋나있음.
                        if (Mathf.Round(y) == 0)
                        {
                            nodes[row, column].SetDirection(Direction.Forward);
                        }
                        else if (Mathf.Round(y) == 90)
                        {
                            nodes[row, column].SetDirection(Direction.Right);
                        }
                        else if (Mathf.Round(y) == 180)
                        {
                            nodes[row, column].SetDirection(Direction.Back);
                        }
                        else if (Mathf.Round(y) == 270)
                        {
                            nodes[row, column].SetDirection(Direction.Left);
                        }
                    }
                }
            }
        }

        if (jumpingBlockList != null && jumpingBlockList.Count > 0)
        {
            for (int i = 0; i < jumpingBlockList.Count; i++)
            {
                if (jumpingBlockList[i].activeSelf == true)
                {
                    int index = GetGridIndex(jumpingBlockList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);

                    if (nodes[row, column].GetFloor() <= Mathf.Round(jumpingBlockList[i].transform.position.y))
                    {
                        // A claimed jumping cell keeps the direction set by earlier tiles, because
                        // this branch does not touch the facing.
                        nodes[row, column].SetNodeType(NodeType.Jumping);
                        nodes[row, column].SetFloor(jumpingBlockList[i].transform.position.y);
                        nodes[row, column].tileObj = jumpingBlockList[i];
                    }

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            jumpingBlockList[i].isStatic = true;
                        }
                    }
                }
            }
        }

        if (movingBlockList != null && movingBlockList.Count > 0)
        {
            for (int i = 0; i < movingBlockList.Count; i++)
            {
                if (movingBlockList[i].activeSelf == true)
                {
                    int index = GetGridIndex(movingBlockList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);

                    // Unlike the other tile kinds, a moving block does not call SetFloor. The cell
                    // keeps the height of the tile stamped before it, or -2, so a later tile at
                    // that height or above can still take the cell over.
                    if (nodes[row, column].GetFloor() <= Mathf.Round(movingBlockList[i].transform.position.y))
                    {
                        nodes[row, column].SetNodeType(NodeType.Moving);
                        nodes[row, column].SetDirection(Direction.Common);
                        nodes[row, column].tileObj = movingBlockList[i];
                    }
                    // 목표지점 Node NodeType Moving으로 변경
                    if (_manager.isEditor)
                    {
                        // In editor mode the cell at the block's goalPosition is also marked
                        // Moving, with no height test and whether or not the block claimed its own
                        // cell. The object must carry a MovingBlock component. That destination is
                        // then drawn by the Moving gizmo and rejected by the walking searches like
                        // any Moving cell.
                        MovingBlock movingBlockScript = movingBlockList[i].GetComponent<MovingBlock>();
                        Node goalNode = GetNode(movingBlockScript.goalPosition);
                        goalNode.SetNodeType(NodeType.Moving);
                    }
                }
            }
        }

        if (slowTileList != null && slowTileList.Count > 0)
        {
            for (int i = 0; i < slowTileList.Count; i++)
            {
                if (slowTileList[i].activeSelf == true)
                {
                    int index = GetGridIndex(slowTileList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);

                    if (nodes[row, column].GetFloor() <= Mathf.Round(slowTileList[i].transform.position.y))
                    {
                        // Slow tiles follow the same claim rule as floors, so a slow tile level
                        // with an earlier floor replaces it.
                        nodes[row, column].SetNodeType(NodeType.SlowTile);
                        nodes[row, column].SetFloor(slowTileList[i].transform.position.y);
                        nodes[row, column].tileObj = slowTileList[i];
                    }

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            slowTileList[i].isStatic = true;
                        }
                    }
                }
            }
        }

        if (dropTileList != null && dropTileList.Count > 0)
        {
            for (int i = 0; i < dropTileList.Count; i++)
            {
                if (dropTileList[i].activeSelf == true)
                {
                    int index = GetGridIndex(dropTileList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);

                    if (nodes[row, column].GetFloor() <= Mathf.Round(dropTileList[i].transform.position.y))
                    {
                        // Drop tiles are stamped last in the tile pass, so they win ties against
                        // every other tile kind at the same rounded height.
                        nodes[row, column].SetNodeType(NodeType.DropTile);
                        nodes[row, column].SetFloor(dropTileList[i].transform.position.y);
                        nodes[row, column].tileObj = dropTileList[i];
                    }
                }
            }
        }

        // Set NodeTrigger
        if (wallList != null && wallList.Count > 0)
        {
            // Triggers have no height test. Each wall writes NodeTrigger.Wall and overwrites the
            // facing left by the tile pass, so a wall on an incline cell replaces the incline's
            // facing.
            for (int i = 0; i < wallList.Count; i++)
            {
                if (wallList[i].activeSelf == true)
                {
                    int index = GetGridIndex(wallList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);

                    nodes[row, column].SetNodeTrigger(NodeTrigger.Wall);
                    nodes[row, column].triggerObj = wallList[i];
                    // Yaw 0 or 180 gives ForwardBack and 90 or 270 gives RightLeft. The axis
                    // checks in the neighbour searches read that pair as the only way across; any
                    // other angle keeps the previous facing.
                    float y = Mathf.Round(wallList[i].transform.eulerAngles.y);
                    if (y == 0 || y == 180)
                    {
                        nodes[row, column].SetDirection(Direction.ForwardBack);
                    }
                    else if (y == 90 || y == 270)
                    {
                        nodes[row, column].SetDirection(Direction.RightLeft);
                    }

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            wallList[i].isStatic = true;
                        }
                    }
                }
            }

        }

        if (inkPotList != null && inkPotList.Count > 0)
        {
            for (int i = 0; i < inkPotList.Count; i++)
            {
                if (inkPotList[i].activeSelf == true)
                {
                    int index = GetGridIndex(inkPotList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // A later trigger on the same cell, such as a warp or property, replaces this
                    // InkPot trigger and triggerObj.
                    nodes[row, column].SetNodeTrigger(NodeTrigger.InkPot);
                    nodes[row, column].triggerObj = inkPotList[i];

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            inkPotList[i].isStatic = true;
                        }
                    }
                }
            }
        }

        // Set NodeCharacter
        if (boxList != null && boxList.Count > 0)
        {
            for (int i = 0; i < boxList.Count; i++)
            {
                if (boxList[i].activeSelf == true)
                {
                    int index = GetGridIndex(boxList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // Character pass: later entries overwrite the character and charObj of the
                    // same cell, so only the last object stamped there is recorded. Boxes come
                    // first, then golems, the players, the shadow and the penguins.
                    nodes[row, column].SetNodeCharacter(NodeCharacter.Box);
                    nodes[row, column].charObj = boxList[i];
                }
            }
        }

        if (fireAltarList != null && fireAltarList.Count > 0)
        {
            for (int i = 0; i < fireAltarList.Count; i++)
            {
                if (fireAltarList[i].activeSelf == true)
                {
                    int index = GetGridIndex(fireAltarList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // Altars go into the trigger slot and can be overwritten by the open-wall,
                    // warp or property passes that follow.
                    nodes[row, column].SetNodeTrigger(NodeTrigger.FireAltar);
                    nodes[row, column].triggerObj = fireAltarList[i];

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            fireAltarList[i].isStatic = true;
                        }
                    }
                }
            }
        }

        if (rainAltarList != null && rainAltarList.Count > 0)
        {
            for (int i = 0; i < rainAltarList.Count; i++)
            {
                if (rainAltarList[i].activeSelf == true)
                {
                    int index = GetGridIndex(rainAltarList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // Same as the fire altar, but with NodeTrigger.RainAltar.
                    nodes[row, column].SetNodeTrigger(NodeTrigger.RainAltar);
                    nodes[row, column].triggerObj = rainAltarList[i];

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            rainAltarList[i].isStatic = true;
                        }
                    }
                }
            }
        }

        if (golemList != null && golemList.Count > 0)
        {
            for (int i = 0; i < golemList.Count; i++)
            {
                if (golemList[i].activeSelf == true)
                {
                    int index = GetGridIndex(golemList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // Golems are stamped after boxes, so a golem on a box's cell replaces the Box
                    // character.
                    nodes[row, column].SetNodeCharacter(NodeCharacter.Golem);
                    nodes[row, column].charObj = golemList[i];
                }
            }
        }

        if (openWallList != null && openWallList.Count > 0)
        {
            for (int i = 0; i < openWallList.Count; i++)
            {
                if (openWallList[i].activeSelf == true)
                {
                    int index = GetGridIndex(openWallList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // The trigger is CloseWall, which none of the walking searches accept on a
                    // non-goal cell; NodeTrigger.OpenWall itself is never set in this method.
                    nodes[row, column].SetNodeTrigger(NodeTrigger.CloseWall);
                    nodes[row, column].triggerObj = openWallList[i];
                }
            }
        }

        if (openWallButtonList != null && openWallButtonList.Count > 0)
        {
            for (int i = 0; i < openWallButtonList.Count; i++)
            {
                if (openWallButtonList[i].activeSelf == true)
                {
                    int index = GetGridIndex(openWallButtonList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // Button pass: a cell keeps only the last button stamped, and the goal button
                    // comes later in this method.
                    nodes[row, column].SetNodeButton(NodeButton.OpenWallButton);
                    nodes[row, column].buttonObj = openWallButtonList[i];
                }
            }
        }

        if (warpList != null && warpList.Count > 0)
        {
            for (int i = 0; i < warpList.Count; i++)
            {
                if (warpList[i].activeSelf == true)
                {
                    int index = GetGridIndex(warpList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // Warp replaces any earlier trigger on this cell, including a wall or altar.
                    nodes[row, column].SetNodeTrigger(NodeTrigger.Warp);
                    nodes[row, column].triggerObj = warpList[i];
                }
            }
        }

        if (erasePropertyList != null && erasePropertyList.Count > 0)
        {
            for (int i = 0; i < erasePropertyList.Count; i++)
            {
                if (erasePropertyList[i].activeSelf == true)
                {
                    int index = GetGridIndex(erasePropertyList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // Shares NodeTrigger.Property with propertyList; the object is kept in
                    // triggerObj.
                    nodes[row, column].SetNodeTrigger(NodeTrigger.Property);
                    nodes[row, column].triggerObj = erasePropertyList[i];

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            erasePropertyList[i].isStatic = true;
                        }
                    }
                }
            }
        }

        if (erasePropertyButtonList != null && erasePropertyButtonList.Count > 0)
        {
            for (int i = 0; i < erasePropertyButtonList.Count; i++)
            {
                if (erasePropertyButtonList[i].activeSelf == true)
                {
                    int index = GetGridIndex(erasePropertyButtonList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    nodes[row, column].SetNodeButton(NodeButton.ErasePropertyButton);
                    nodes[row, column].buttonObj = erasePropertyButtonList[i];

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            erasePropertyButtonList[i].isStatic = true;
                        }
                    }
                }
            }
        }

        if (propertyList != null && propertyList.Count > 0)
        {
            for (int i = 0; i < propertyList.Count; i++)
            {
                if (propertyList[i].activeSelf == true)
                {
                    int index = GetGridIndex(propertyList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // Property objects come after erase-property objects, so a property on the
                    // same cell replaces the erase-property triggerObj.
                    nodes[row, column].SetNodeTrigger(NodeTrigger.Property);
                    nodes[row, column].triggerObj = propertyList[i];

                    if (_manager != null)
                    {
                        if (!_manager.isEditor)
                        {
                            propertyList[i].isStatic = true;
                        }
                    }
                }
            }
        }

        if (mongdang != null)
        {
            if (mongdang.activeSelf == true)
            {
                int index = GetGridIndex(mongdang.transform.position);
                int column = GetColumn(index);
                int row = GetRow(index);
                // The player cell is stamped after boxes and golems, so it replaces their
                // character value on a shared cell.
                nodes[row, column].SetNodeCharacter(NodeCharacter.Player);
                nodes[row, column].charObj = mongdang;

                // Publishes the object, its Player component and its transform to GameManager, but
                // only when a GameManager instance exists.
                if (Singleton<GameManager>.Instance != null)
                {
                    Singleton<GameManager>.Instance.mongdang = mongdang;
                    Singleton<GameManager>.Instance.mongdangClass = mongdang.GetComponent<Player>();
                    Singleton<GameManager>.Instance.mongdangTransform = mongdang.transform;

                    // The player fields get the same values as the mongdang fields, so after a
                    // rebuild both sets of GameManager fields point at mongdang.
                    Singleton<GameManager>.Instance.player = Singleton<GameManager>.Instance.mongdang;
                    Singleton<GameManager>.Instance.playerClass = Singleton<GameManager>.Instance.mongdangClass;
                    Singleton<GameManager>.Instance.playerTransform = Singleton<GameManager>.Instance.mongdangTransform;
                }
            }
        }

        if (duckchun != null)
        {
            if (duckchun.activeSelf == true)
            {
                int index = GetGridIndex(duckchun.transform.position);
                int column = GetColumn(index);
                int row = GetRow(index);
                // The duckchun is stamped after mongdang, so on a shared cell charObj ends up
                // holding duckchun.
                nodes[row, column].SetNodeCharacter(NodeCharacter.Duckchun);
                nodes[row, column].charObj = duckchun;

                if (Singleton<GameManager>.Instance != null)
                {
                    Singleton<GameManager>.Instance.duckchun = duckchun;
                    Singleton<GameManager>.Instance.duckchunClass = duckchun.GetComponent<Player>();
                    Singleton<GameManager>.Instance.duckchunTransform = duckchun.transform;
                }
            }
        }

        if (mongdangShadow != null)
        {
            if (mongdangShadow.activeSelf == true)
            {
                int index = GetGridIndex(mongdangShadow.transform.position);
                int column = GetColumn(index);
                int row = GetRow(index);
                // The shadow uses the Duckchun character value as well, so the searches and gizmos
                // treat it exactly like duckchun.
                nodes[row, column].SetNodeCharacter(NodeCharacter.Duckchun);
                nodes[row, column].charObj = mongdangShadow;

                // The shadow fills GameManager's duckchun fields only when no duckchun object is
                // tracked, so a real duckchun keeps priority.
                if (Singleton<GameManager>.Instance != null && duckchun == null)
                {
                    Singleton<GameManager>.Instance.duckchun = mongdangShadow;
                    Singleton<GameManager>.Instance.duckchunClass = mongdangShadow.GetComponent<Player>();
                    Singleton<GameManager>.Instance.duckchunTransform = mongdangShadow.transform;
                }
            }
        }

        if (penguinAList != null && penguinAList.Count > 0)
        {
            for (int i = 0; i < penguinAList.Count; i++)
            {
                if (penguinAList[i].activeSelf == true)
                {
                    int index = GetGridIndex(penguinAList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    // Penguins are stamped after the players, so a penguin on the same cell
                    // replaces the Player or Duckchun value.
                    nodes[row, column].SetNodeCharacter(NodeCharacter.PenguinA);
                    nodes[row, column].charObj = penguinAList[i];
                }
            }
        }

        if (penguinBList != null && penguinBList.Count > 0)
        {
            for (int i = 0; i < penguinBList.Count; i++)
            {
                if (penguinBList[i].activeSelf == true)
                {
                    int index = GetGridIndex(penguinBList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    nodes[row, column].SetNodeCharacter(NodeCharacter.PenguinB);
                    nodes[row, column].charObj = penguinBList[i];
                }
            }
        }

        if (penguinCList != null && penguinCList.Count > 0)
        {
            for (int i = 0; i < penguinCList.Count; i++)
            {
                if (penguinCList[i].activeSelf == true)
                {
                    int index = GetGridIndex(penguinCList[i].transform.position);
                    int column = GetColumn(index);
                    int row = GetRow(index);
                    nodes[row, column].SetNodeCharacter(NodeCharacter.PenguinC);
                    nodes[row, column].charObj = penguinCList[i];
                }
            }
        }

        if (mapEditorGoal != null)
        {
            if (mapEditorGoal.activeSelf == true)
            {
                int index = GetGridIndex(mapEditorGoal.transform.position);
                int column = GetColumn(index);
                int row = GetRow(index);
                // The map-editor goal is stamped after every other trigger except the goal and its
                // side marks, so it replaces them on its own cell.
                nodes[row, column].SetNodeTrigger(NodeTrigger.MapEditorGoal);
                nodes[row, column].triggerObj = mapEditorGoal;
            }
        }

        if (goalButton != null)
        {
            if (goalButton.activeSelf == true)
            {
                int index = GetGridIndex(goalButton.transform.position);
                int column = GetColumn(index);
                int row = GetRow(index);
                // Sets the goal-button slot, replacing any button stamped earlier on this cell.
                nodes[row, column].SetNodeButton(NodeButton.GoalButton);
                nodes[row, column].buttonObj = goalButton;
            }
        }

        // The goal is processed last, so its trigger and the Property marks it places on its side
        // cells overwrite any trigger set earlier on those cells.
        if (goal != null)
        {
            if (goal.activeSelf == true)
            {
                int index = GetGridIndex(goal.transform.position);
                int column = GetColumn(index);
                int row = GetRow(index);
                nodes[row, column].SetNodeTrigger(NodeTrigger.Goal);
                nodes[row, column].triggerObj = goal;

                // The goal's yaw picks its facing and the two side cells that become Property
                // triggers. Yaw 0 or 180 marks the cells one row before and after (world x), 90 or
                // 270 the cells one column before and after (world z). Edge tests skip sides
                // outside the grid. A goal at row 4, column 6 with yaw 0 marks nodes[3,6] and
                // nodes[5,6].
                float y = Mathf.Round(goal.transform.eulerAngles.y);
                //렌더러에서는 y축을 중심으로 회전시키되 보는방향은 z+값 체크
                //렌더러만 회전 & 실제 Block 회전이 어긋나있음.
                if (y == 0)
                {
                    nodes[row, column].SetDirection(Direction.Forward);
                    // AssignNeighbour, AssignNeighbourPenguin and AssignNeighbourGolem all reject
                    // a Property cell; the first and last make an exception only when it is the
                    // goal node. So these side marks close the goal's flanks to the orthogonal and
                    // diagonal steps of those searches.
                    if (row > 0) nodes[row - 1, column].SetNodeTrigger(NodeTrigger.Property);
                    if (row < numOfRows - 1) nodes[row + 1, column].SetNodeTrigger(NodeTrigger.Property);
                }
                else if (y == 90)
                {
                    nodes[row, column].SetDirection(Direction.Right);
                    if (column > 0) nodes[row, column - 1].SetNodeTrigger(NodeTrigger.Property);
                    if (column < numOfColumns - 1) nodes[row, column + 1].SetNodeTrigger(NodeTrigger.Property);
                }
                else if (y == 180)
                {
                    nodes[row, column].SetDirection(Direction.Back);
                    if (row > 0) nodes[row - 1, column].SetNodeTrigger(NodeTrigger.Property);
                    if (row < numOfRows - 1) nodes[row + 1, column].SetNodeTrigger(NodeTrigger.Property);
                }
                else if (y == 270)
                {
                    nodes[row, column].SetDirection(Direction.Left);
                    if (column > 0) nodes[row, column - 1].SetNodeTrigger(NodeTrigger.Property);
                    if (column < numOfColumns - 1) nodes[row, column + 1].SetNodeTrigger(NodeTrigger.Property);
                }
            }
        }
    }

    /// <summary>
    /// Adds half a cell on x and z to the cell's corner and leaves y at Origin's height. With cell
    /// size 2 and 8 columns, index 29 is row 3, column 5: corner (6, 0, 10), centre (7, 0, 11).
    /// </summary>
    public Vector3 GetGridCellCenter(int index)
    {
        Vector3 cellPosition = GetGridCellPosition(index);
        cellPosition.x += (gridCellSize / 2.0f);
        cellPosition.z += (gridCellSize / 2.0f);

        return cellPosition;
    }

    /// <summary>
    /// Returns a cell's corner: the row scales along world x and the column along world z, offset
    /// by Origin. Negative or too-large indices are not rejected and give positions outside the
    /// grid.
    /// </summary>
    public Vector3 GetGridCellPosition(int index)
    {
        int row = GetRow(index);
        int col = GetColumn(index);

        float xPosInGrid = row * gridCellSize;
        float zPosInGrid = col * gridCellSize;
        return Origin + new Vector3(xPosInGrid, 0.0f, zPosInGrid);
    }

    /// <summary>
    /// Reverses GetGridCellPosition. It returns -1 for positions outside IsInBounds, otherwise it
    /// cuts the offsets from Origin down to whole cells.
    /// </summary>
    public int GetGridIndex(Vector3 pos)
    {
        if (!IsInBounds(pos))
        {
            return -1;
        }

        pos -= Origin;
        // The local called col is the x cell count, which GetGridCellPosition treats as the row,
        // so the result still equals row * numOfColumns + column. With 8 columns and size 1,
        // position (3.5, 0, 5.2) gives 3 and 5, so index 29. Casting to int truncates toward zero,
        // and the bounds check keeps the offsets non-negative, so this acts as a floor.
        int col = (int)(pos.x / gridCellSize);
        int row = (int)(pos.z / gridCellSize);
        return (col * numOfColumns) + row;
    }

    /// <summary>
    /// Returns the node based on grid index
    /// </summary>
    /// <param name="index">grid index of the node</param>
    /// <returns></returns>
    public Node GetNode(int index)
    {
        // C# division and remainder truncate toward zero. So -1 with 8 columns gives quotient 0
        // and remainder -1, and every negative index gives a negative quotient or remainder,
        // returning null. Only negative indices are filtered; an index of numOfRows * numOfColumns
        // or more goes straight to the array.
        if (index / numOfColumns < 0 || index % numOfColumns < 0)
        {
            return null;
        }
        else
        {
            return nodes[index / numOfColumns, index % numOfColumns];
        }
    }

    /// <summary>
    /// Returns the node based on vector
    /// </summary>
    /// <param name="position">Vector3 value</param>
    /// <returns></returns>
    public Node GetNode(Vector3 position)
    {
        // Any position outside IsInBounds makes GetGridIndex return -1, which the check below
        // turns into null.
        int index = GetGridIndex(position);

        if (index / numOfColumns < 0 || index % numOfColumns < 0)
        {
            return null;
        }
        else
        {
            return nodes[index / numOfColumns, index % numOfColumns];
        }
    }

    /// <summary>
    /// Retrieved row index
    /// </summary>
    /// <param name="index">row of nodes[row, col]</param>
    /// <returns></returns>
    public int GetRow(int index)
    {
        // Integer division by the column count: with 8 columns, index 29 gives row 3 and index -1
        // gives row 0.
        int row = index / numOfColumns;
        return row;
    }

    /// <summary>
    /// Retrieved col index
    /// </summary>
    /// <param name="index">col of nodes[row, col]</param>
    /// <returns></returns>
    public int GetColumn(int index)
    {
        // Remainder by the column count: with 8 columns, index 29 gives column 5. An index of -1
        // gives -1, so callers that index nodes directly must never pass the -1 from GetGridIndex.
        int col = index % numOfColumns;
        return col;
    }

    /// <summary>
    /// Check false if grid is out of bounds
    /// </summary>
    /// <param name="pos">position of gameobject</param>
    /// <returns></returns>
    public bool IsInBounds(Vector3 pos)
    {
        // Width covers the rows along x and depth the columns along z, matching
        // GetGridCellPosition. Both the lower and upper ends of each range count as inside.
        float width = numOfRows * gridCellSize;
        float depth = numOfColumns * gridCellSize;
        return (pos.x >= Origin.x && pos.x <= Origin.x + width && pos.z >= Origin.z && pos.z <= Origin.z + depth);
    }

    /// <summary>
    /// Gets all the neighbours of the specific node
    /// </summary>
    /// <param name="node">the node to check</param>
    /// <param name="neighbors">Outputs the neighbors</param>
    public void GetNeighbours(Node node, ArrayList neighbors, Node goalNode)
    {
        // Row and column are recomputed from the node's stored position rather than its row and
        // column fields. This depends on that position lying inside its cell, as the cell centres
        // from Initialize and CalculateObstacles do.
        Vector3 index = node.position;
        int idx = GetGridIndex(index);
        int row = GetRow(idx);
        int col = GetColumn(idx);

        // Probes the eight surrounding cells and labels each step for AssignNeighbour: column +1
        // is Forward, column -1 Back, row -1 Left, row +1 Right. Each probe is bounds-checked
        // first, and accepted nodes are added to neighbors in probe order.
        int nextRow = row;
        int nextCol = col + 1;

        if (nextCol < numOfColumns)
        {
            AssignNeighbour(nextRow, nextCol, neighbors, node, Direction.Forward, goalNode);
        }

        nextRow = row;
        nextCol = col - 1;

        if (nextCol >= 0)
        {
            AssignNeighbour(nextRow, nextCol, neighbors, node, Direction.Back, goalNode);
        }

        nextRow = row - 1;
        nextCol = col;

        if (nextRow >= 0)
        {
            AssignNeighbour(nextRow, nextCol, neighbors, node, Direction.Left, goalNode);
        }

        nextRow = row + 1;
        nextCol = col;
        if (nextRow < numOfRows)
        {
            AssignNeighbour(nextRow, nextCol, neighbors, node, Direction.Right, goalNode);
        }

        // The diagonal labels combine those axes: row +1 with column +1 is ForwardRight, row -1
        // with column +1 ForwardLeft, row +1 with column -1 BackRight, and row -1 with column -1
        // BackLeft. AssignNeighbour relies on these exact pairings to find the two corner cells
        // each diagonal passes.
        nextRow = row + 1;
        nextCol = col + 1;

        if (nextRow < numOfRows && nextCol < numOfColumns)
        {
            AssignNeighbour(nextRow, nextCol, neighbors, node, Direction.ForwardRight, goalNode);
        }

        nextRow = row - 1;
        nextCol = col + 1;

        if (nextRow >= 0 && nextCol < numOfColumns)
        {
            AssignNeighbour(nextRow, nextCol, neighbors, node, Direction.ForwardLeft, goalNode);
        }

        nextRow = row + 1;
        nextCol = col - 1;

        if (nextRow < numOfRows && nextCol >= 0)
        {
            AssignNeighbour(nextRow, nextCol, neighbors, node, Direction.BackRight, goalNode);
        }

        nextRow = row - 1;
        nextCol = col - 1;

        if (nextRow >= 0 && nextCol >= 0)
        {
            AssignNeighbour(nextRow, nextCol, neighbors, node, Direction.BackLeft, goalNode);
        }
    }

    /// <summary>
    /// Makes the same eight probes with the same labels as GetNeighbours, but sends them to the
    /// stricter penguin rules.
    /// </summary>
    public void GetNeighboursPenguin(Node node, ArrayList neighbors, Node goalNode)
    {
        Vector3 index = node.position;
        int idx = GetGridIndex(index);
        int row = GetRow(idx);
        int col = GetColumn(idx);

        int nextRow = row;
        int nextCol = col + 1;

        if (nextCol < numOfColumns)
        {
            AssignNeighbourPenguin(nextRow, nextCol, neighbors, node, Direction.Forward, goalNode);
        }

        nextRow = row;
        nextCol = col - 1;

        if (nextCol >= 0)
        {
            AssignNeighbourPenguin(nextRow, nextCol, neighbors, node, Direction.Back, goalNode);
        }

        nextRow = row - 1;
        nextCol = col;

        if (nextRow >= 0)
        {
            AssignNeighbourPenguin(nextRow, nextCol, neighbors, node, Direction.Left, goalNode);
        }

        nextRow = row + 1;
        nextCol = col;
        if (nextRow < numOfRows)
        {
            AssignNeighbourPenguin(nextRow, nextCol, neighbors, node, Direction.Right, goalNode);
        }

        nextRow = row + 1;
        nextCol = col + 1;

        if (nextRow < numOfRows && nextCol < numOfColumns)
        {
            AssignNeighbourPenguin(nextRow, nextCol, neighbors, node, Direction.ForwardRight, goalNode);
        }

        nextRow = row - 1;
        nextCol = col + 1;

        if (nextRow >= 0 && nextCol < numOfColumns)
        {
            AssignNeighbourPenguin(nextRow, nextCol, neighbors, node, Direction.ForwardLeft, goalNode);
        }

        nextRow = row + 1;
        nextCol = col - 1;

        if (nextRow < numOfRows && nextCol >= 0)
        {
            AssignNeighbourPenguin(nextRow, nextCol, neighbors, node, Direction.BackRight, goalNode);
        }

        nextRow = row - 1;
        nextCol = col - 1;

        if (nextRow >= 0 && nextCol >= 0)
        {
            AssignNeighbourPenguin(nextRow, nextCol, neighbors, node, Direction.BackLeft, goalNode);
        }
    }

    /// <summary>
    /// Probes only the four orthogonal cells, so a golem path never moves diagonally.
    /// </summary>
    public void GetNeighboursGolem(Node node, ArrayList neighbors, Node goalNode)
    {
        Vector3 index = node.position;
        int idx = GetGridIndex(index);
        int row = GetRow(idx);
        int col = GetColumn(idx);

        int nextRow = row;
        int nextCol = col + 1;

        if (nextCol < numOfColumns)
        {
            AssignNeighbourGolem(nextRow, nextCol, neighbors, node, Direction.Forward, goalNode);
        }

        nextRow = row;
        nextCol = col - 1;

        if (nextCol >= 0)
        {
            AssignNeighbourGolem(nextRow, nextCol, neighbors, node, Direction.Back, goalNode);
        }

        nextRow = row - 1;
        nextCol = col;

        if (nextRow >= 0)
        {
            AssignNeighbourGolem(nextRow, nextCol, neighbors, node, Direction.Left, goalNode);
        }

        nextRow = row + 1;
        nextCol = col;
        if (nextRow < numOfRows)
        {
            AssignNeighbourGolem(nextRow, nextCol, neighbors, node, Direction.Right, goalNode);
        }
    }

    /// <summary>
    /// Probes the four orthogonal cells for a moving block. No direction is passed, because
    /// AssignNeighbourMoving only compares heights and occupants. The floor argument is the block's
    /// height, not node's stored floor.
    /// </summary>
    public void GetNeighboursMoving(Node node, ArrayList neighbors, Node goalNode, float floor)
    {
        Vector3 index = node.position;
        int idx = GetGridIndex(index);
        int row = GetRow(idx);
        int col = GetColumn(idx);

        int nextRow = row;
        int nextCol = col + 1;

        if (nextCol < numOfColumns)
        {
            AssignNeighbourMoving(nextRow, nextCol, neighbors, node, floor);
        }

        nextRow = row;
        nextCol = col - 1;

        if (nextCol >= 0)
        {
            AssignNeighbourMoving(nextRow, nextCol, neighbors, node, floor);
        }

        nextRow = row - 1;
        nextCol = col;

        if (nextRow >= 0)
        {
            AssignNeighbourMoving(nextRow, nextCol, neighbors, node, floor);
        }

        nextRow = row + 1;
        nextCol = col;
        if (nextRow < numOfRows)
        {
            AssignNeighbourMoving(nextRow, nextCol, neighbors, node, floor);
        }
    }

    /// <summary>
    /// Decides whether the search may step from prevNode to nodes[row, column] in direction dir,
    /// and if so adds that node's Copy() to neighbors. The checks run in order: occupant, trigger
    /// and tile kind; height gap; axis crossing; ramp entry and exit by facing; incline-to-incline
    /// steps; and for diagonals the two corner cells. The first check that fails returns without
    /// adding. The goal node is exempt from the first three checks only.
    /// </summary>
    private void AssignNeighbour(int row, int column, ArrayList neighbors, Node prevNode, Direction dir, Node goalNode)
    {
        // Set to false only just before a return, so reaching the Add at the end means every check
        // passed.
        bool isConnected = true;

        // The callers already keep row and column within 0 to count minus 1, so this guard matters
        // only for direct calls.
        if (row != -1 && column != -1 && row < numOfRows && column < numOfColumns)
        {
            // The node examined and added is the result of Copy(), not the element stored in the
            // grid.
            Node neighbor = nodes[row, column].Copy();
            // Any character blocks the cell unless it is the goal node, so a path may end on an
            // occupied goal but cannot pass through occupants.
            if (neighbor.GetNodeCharacter() != NodeCharacter.Empty && neighbor.index != goalNode.index)
            {
                isConnected = false;
                return;

            }
            else if (neighbor.GetNodeTrigger() != NodeTrigger.Empty && neighbor.GetNodeTrigger() != NodeTrigger.Door 
                && neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp 
                && neighbor.index != goalNode.index)
            {
                // Reached for triggers other than Empty, Door, OpenWall and Warp on a non-goal
                // cell, such as Wall, InkPot, the altars, CloseWall and Property.
                isConnected = false;

                return;
            }
            else if (neighbor.GetNodeType() != NodeType.Empty && neighbor.GetNodeType() != NodeType.WaterFloor && neighbor.GetNodeType() != NodeType.SlowTile 
                && neighbor.GetNodeType() != NodeType.Conveyor && neighbor.GetNodeType() != NodeType.Incline && neighbor.GetNodeType() != NodeType.DropTile 
                && neighbor.index != goalNode.index)
            {
                // Reached for tile kinds other than Empty, WaterFloor, SlowTile, Conveyor, Incline
                // and DropTile on a non-goal cell, so Floor, Water, Jumping and Moving cells are
                // not entered.
                isConnected = false;

                return;
            }

            float neighborFloor = neighbor.GetFloor();
            float prevFloor = prevNode.GetFloor();
            // Height rule: a gap above 2 always fails, a gap of exactly 2 passes only onto an
            // Incline, and anything smaller passes. From floor 0 to an empty cell at the default
            // -2, the gap is 2, so only an incline there would connect.
            float floorGap = Mathf.Abs(prevFloor - neighborFloor);
            if (floorGap > 2)
            {
                isConnected = false;
                return;
            }
            else if (floorGap == 2 )
            {
                if (neighbor.GetNodeType() != NodeType.Incline)
                {
                    isConnected = false;
                    return;
                }
            }
            // 왔었던 방향으로 못되돌아감.
            Direction neighborDir = neighbor.GetDirection();
            Direction prevDir = prevNode.GetDirection();

            //이웃 블럭으로 넘어갈 때 통과 방향을 체크해여 길 여부 확인
            if (neighbor.GetNodeTrigger() == NodeTrigger.Empty || neighbor.GetNodeTrigger() == NodeTrigger.Door || neighbor.GetNodeType() == NodeType.Conveyor && prevFloor == neighborFloor)
            {
                // && binds tighter than ||, so this branch applies when the neighbour's trigger is
                // Empty or Door, or when it is a conveyor at the same height. Then a
                // ForwardBack-facing neighbour admits only Common or Back steps, and a RightLeft
                // one only Right or Left steps.
                if (neighborDir == Direction.ForwardBack)
                {
                    if (dir != Direction.Common && dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }

                if (neighborDir == Direction.RightLeft)
                {
                    if (dir != Direction.Right && dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }
            // 이웃 Door의 경우
            else if (prevNode.GetNodeTrigger() == NodeTrigger.Door)
            {
                // Otherwise, if the node being left has a Door trigger, the same two axis rules
                // are applied to that node's own facing.
                if (prevDir == Direction.ForwardBack)
                {
                    if (dir != Direction.Common && dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }

                if (prevDir == Direction.RightLeft)
                {
                    if (dir != Direction.Right && dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }

            // Climbing to a higher neighbour, or entering a Portal or Goal: a non-conveyor
            // neighbour facing Common admits only a Back step, Back only Common, Right only Left,
            // and Left only Right. Other facings, such as Forward, add no limit. So stepping Left
            // onto a higher incline that faces Right passes, while stepping Forward onto it fails.
            if (prevFloor < neighborFloor || neighbor.GetNodeTrigger() == NodeTrigger.Portal || neighbor.GetNodeTrigger() == NodeTrigger.Goal)
            {
                //이전 방향이 무방향일 때
                if (neighbor.GetNodeType() != NodeType.Conveyor && neighborDir == Direction.Common)
                {
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighbor.GetNodeType() != NodeType.Conveyor && neighborDir == Direction.Back)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighbor.GetNodeType() != NodeType.Conveyor && neighborDir == Direction.Right)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighbor.GetNodeType() != NodeType.Conveyor && neighborDir == Direction.Left)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }

                //이전 블럭이 경사면일 때
                if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Common)
                {
                    // The same opposite-direction pairing applies to an incline being left, so a
                    // climb must also leave the previous ramp in the matching direction.
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Back)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Right)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Left)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }
            else if (prevFloor > neighborFloor || prevNode.GetNodeTrigger() == NodeTrigger.Portal || prevNode.GetNodeTrigger() == NodeTrigger.Goal)
            {
                // Descending to a lower neighbour, or leaving a Portal or Goal: the step must
                // match the neighbour's facing instead (Common with Common, Back with Back, Right
                // with Right, Left with Left), again except for conveyors. Stepping Right down
                // onto a lower cell facing Right passes; stepping Left onto it fails.
                if (neighbor.GetNodeType() != NodeType.Conveyor && neighborDir == Direction.Common)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighbor.GetNodeType() != NodeType.Conveyor && neighborDir == Direction.Back)
                {
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighbor.GetNodeType() != NodeType.Conveyor && neighborDir == Direction.Right)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighbor.GetNodeType() != NodeType.Conveyor && neighborDir == Direction.Left)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }

                // 모서리 예외처리 경사면에서 오는 케이스
                if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Common)
                {
                    // While descending, an incline being left must also be left along its own
                    // facing.
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Back)
                {
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Right)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Left)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }

            // Same-height incline to incline, listed by the facing of the node being left. A step
            // across the slope needs the neighbour to share that facing: from Right, a Common or
            // Back step needs a Right-facing neighbour. A step along the slope needs the neighbour
            // to face the step: from Right, a Left step needs a Left-facing neighbour.
            // Combinations not listed add no limit.
            if (floorGap == 0 && prevNode.GetNodeType() == NodeType.Incline && neighbor.GetNodeType() == NodeType.Incline)
            {
                if (prevDir == Direction.Common)
                {
                    if (dir == Direction.Back)
                    {
                        if (neighborDir != Direction.Back)
                        {
                            // print writes the rejected neighbour facing to the Unity console
                            // before the step fails.
                            print(neighborDir);
                            isConnected = false;
                            return;
                        }
                    }

                    else if (dir == Direction.Right || dir == Direction.Left)
                    {
                        if (neighborDir != Direction.Common)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
                else if (prevDir == Direction.Back)
                {
                    if (dir == Direction.Common)
                    {
                        if (neighborDir != Direction.Common)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                    else if (dir == Direction.Right || dir == Direction.Left)
                    {
                        if (neighborDir != Direction.Back)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
                else if (prevDir == Direction.Right)
                {
                    if (dir == Direction.Left)
                    {
                        if (neighborDir != Direction.Left)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                    else if (dir == Direction.Common || dir == Direction.Back)
                    {
                        if (neighborDir != Direction.Right)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
                else if (prevDir == Direction.Left)
                {
                    if (dir == Direction.Right)
                    {
                        if (neighborDir != Direction.Right)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                    else if (dir == Direction.Common || dir == Direction.Back)
                    {
                        if (neighborDir != Direction.Left)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
            }

            // A diagonal step must not cut a corner. For ForwardRight the neighbour is at row +1,
            // column +1 from prevNode, so nodes[row - 1, column] and nodes[row, column - 1] are
            // the two cells beside both nodes. Despite their variable names, they are prevNode's
            // forward and right cells: from (2,3) to (3,4) the cells checked are (2,4) and (3,3).
            if (dir == Direction.ForwardRight)
            { 
                Node prevRightNode = nodes[row - 1, column];
                Node prevForwardNode = nodes[row, column - 1];
                float prevRightFloorGap = Mathf.Abs(prevFloor - prevRightNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());
                // && binds before ||. So a corner cell fails when its kind is outside Empty,
                // WaterFloor, SlowTile and DropTile, when its trigger is neither Empty nor
                // OpenWall, when it holds any character, or when its height differs from
                // prevNode's by 2 or more.
                if (prevRightNode.GetNodeType() != NodeType.Empty && prevRightNode.GetNodeType() != NodeType.WaterFloor && prevRightNode.GetNodeType() !=
                    NodeType.SlowTile && prevRightNode.GetNodeType() != NodeType.DropTile || prevRightNode.GetNodeTrigger() != NodeTrigger.Empty && prevRightNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevRightNode.GetNodeCharacter() != NodeCharacter.Empty || prevRightFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile && prevForwardNode.GetNodeType() != NodeType.DropTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty && neighbor.GetNodeType() != NodeType.WaterFloor && neighbor.GetNodeType() !=
                    NodeType.Jumping && neighbor.GetNodeType() != NodeType.SlowTile && neighbor.GetNodeType() != NodeType.DropTile || neighbor.GetNodeTrigger() != NodeTrigger.Empty && 
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    // The diagonal target itself must be Empty, WaterFloor, Jumping, SlowTile or
                    // DropTile, with trigger Empty, OpenWall or Warp and no character, and the
                    // goal gets no exception here. Conveyor and Incline cells, accepted for
                    // orthogonal steps, fail as diagonal targets.
                    isConnected = false;
                    return;
                }
            }
            else if (dir == Direction.ForwardLeft)
            {
                // ForwardLeft targets row -1, column +1. Here nodes[row + 1, column] is prevNode's
                // forward cell and nodes[row, column - 1] its left cell, and they are checked with
                // the same corner rule.
                Node prevLeftNode = nodes[row + 1, column];
                Node prevForwardNode = nodes[row, column - 1];

                float prevLeftFloorGap = Mathf.Abs(prevFloor - prevLeftNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());
                if (prevLeftNode.GetNodeType() != NodeType.Empty && prevLeftNode.GetNodeType() != NodeType.WaterFloor && prevLeftNode.GetNodeType() !=
                    NodeType.SlowTile && prevLeftNode.GetNodeType() != NodeType.DropTile || prevLeftNode.GetNodeTrigger() != NodeTrigger.Empty && prevLeftNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevLeftNode.GetNodeCharacter() != NodeCharacter.Empty || prevLeftFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile && prevForwardNode.GetNodeType() != NodeType.DropTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty && neighbor.GetNodeType() != NodeType.WaterFloor && neighbor.GetNodeType() !=
                    NodeType.Jumping && neighbor.GetNodeType() != NodeType.SlowTile && neighbor.GetNodeType() != NodeType.DropTile || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    isConnected = false;
                    return;
                }
            }
            else if (dir == Direction.BackRight)
            {
                // BackRight targets row +1, column -1. Here nodes[row - 1, column] is prevNode's
                // back cell and nodes[row, column + 1] its right cell.
                Node prevRightNode = nodes[row - 1, column];
                Node prevForwardNode = nodes[row, column + 1];

                float prevRightFloorGap = Mathf.Abs(prevFloor - prevRightNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());
                if (prevRightNode.GetNodeType() != NodeType.Empty && prevRightNode.GetNodeType() != NodeType.WaterFloor && prevRightNode.GetNodeType() !=
                    NodeType.SlowTile && prevRightNode.GetNodeType() != NodeType.DropTile || prevRightNode.GetNodeTrigger() != NodeTrigger.Empty && prevRightNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevRightNode.GetNodeCharacter() != NodeCharacter.Empty || prevRightFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile && prevForwardNode.GetNodeType() != NodeType.DropTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty && neighbor.GetNodeType() != NodeType.WaterFloor && neighbor.GetNodeType() !=
                    NodeType.Jumping && neighbor.GetNodeType() != NodeType.SlowTile && neighbor.GetNodeType() != NodeType.DropTile || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    isConnected = false;
                    return;
                }
            }
            else if (dir == Direction.BackLeft)
            {
                // BackLeft targets row -1, column -1. Here nodes[row + 1, column] is prevNode's
                // back cell and nodes[row, column + 1] its left cell.
                Node prevLeftNode = nodes[row + 1, column];
                Node prevForwardNode = nodes[row, column + 1];

                float prevLeftFloorGap = Mathf.Abs(prevFloor - prevLeftNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());

                if (prevLeftNode.GetNodeType() != NodeType.Empty && prevLeftNode.GetNodeType() != NodeType.WaterFloor && prevLeftNode.GetNodeType() !=
                    NodeType.SlowTile && prevLeftNode.GetNodeType() != NodeType.DropTile || prevLeftNode.GetNodeTrigger() != NodeTrigger.Empty && prevLeftNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevLeftNode.GetNodeCharacter() != NodeCharacter.Empty || prevLeftFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile && prevForwardNode.GetNodeType() != NodeType.DropTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty && neighbor.GetNodeType() != NodeType.WaterFloor && neighbor.GetNodeType() !=
                    NodeType.Jumping && neighbor.GetNodeType() != NodeType.SlowTile && neighbor.GetNodeType() != NodeType.DropTile || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    isConnected = false;
                    return;
                }
            }
            if (isConnected)
            {
                // Only reached when every check above passed.
                neighbors.Add(neighbor);
            }
        }
    }

    /// <summary>
    /// Penguin version of AssignNeighbour, with the same order of checks but narrower acceptance.
    /// Conveyor, DropTile, Floor, Water, Jumping and Moving cells are never entered. Door and
    /// OpenWall triggers block. The goal exception applies only to characters other than boxes and
    /// golems. Diagonal targets must be plain Empty tiles.
    /// </summary>
    private void AssignNeighbourPenguin(int row, int column, ArrayList neighbors, Node prevNode, Direction dir, Node goalNode)
    {
        bool isConnected = true;

        if (row != -1 && column != -1 && row < numOfRows && column < numOfColumns)
        {
            Node neighbor = nodes[row, column].Copy();
            // && binds tighter than ||, so the test reads: Golem, or Box, or any other character
            // on a non-goal cell. Boxes and golems therefore block even on the goal.
            if (neighbor.GetNodeCharacter() == NodeCharacter.Golem || 
                neighbor.GetNodeCharacter() == NodeCharacter.Box || 
                neighbor.GetNodeCharacter() != NodeCharacter.Empty && neighbor.index != goalNode.index)
            {
                isConnected = false;
                return;
            }
            else if (neighbor.GetNodeTrigger() != NodeTrigger.Empty && neighbor.GetNodeTrigger() != NodeTrigger.Warp )
            {
                // Only Empty and Warp triggers pass, with no goal exception, so a cell with a
                // Goal, Door or OpenWall trigger also stops a penguin.
                isConnected = false;

                return;
            }
            else if (neighbor.GetNodeType() != NodeType.Empty && neighbor.GetNodeType() != NodeType.WaterFloor && neighbor.GetNodeType() != NodeType.SlowTile 
                && neighbor.GetNodeType() != NodeType.Incline)
            {
                // Accepted tile kinds are Empty, WaterFloor, SlowTile and Incline, with no goal
                // exception.
                isConnected = false;

                return;
            }

            float neighborFloor = neighbor.GetFloor();
            float prevFloor = prevNode.GetFloor();
            float floorGap = Mathf.Abs(prevFloor - neighborFloor);
            // After the > 2 test, the >= 2 branch can only see a gap of exactly 2, so the height
            // rule matches AssignNeighbour: above 2 fails, and exactly 2 needs an Incline.
            if (floorGap > 2)
            {
                isConnected = false;
                return;
            }
            else if (floorGap >= 2)
            {
                if (neighbor.GetNodeType() != NodeType.Incline)
                {
                    isConnected = false;
                    return;
                }
            }
            // 왔었던 방향으로 못되돌아감.
            Direction neighborDir = neighbor.GetDirection();
            Direction prevDir = prevNode.GetDirection();

            //이웃 블럭으로 넘어갈 때 통과 방향을 체크해여 길 여부 확인
            if (neighbor.GetNodeTrigger() == NodeTrigger.Empty || neighbor.GetNodeTrigger() == NodeTrigger.Door)
            {
                // These are the axis rules for neighbours whose trigger is Empty or Door, as in
                // AssignNeighbour; conveyor cells never get this far here.
                if (neighborDir == Direction.ForwardBack)
                {
                    if (dir != Direction.Common && dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }

                if (neighborDir == Direction.RightLeft)
                {
                    if (dir != Direction.Right && dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }
            // 이웃 Door의 경우
            else if (prevNode.GetNodeTrigger() == NodeTrigger.Door)
            {
                // Leaving a Door cell applies the axis rule to the door's own facing; this is
                // reached only when the neighbour's trigger is Warp.
                if (prevDir == Direction.ForwardBack)
                {
                    if (dir != Direction.Common && dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }

                if (prevDir == Direction.RightLeft)
                {
                    if (dir != Direction.Right && dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }

            // Climb and entry rules as in AssignNeighbour, without the conveyor exemption, since
            // conveyor cells were already rejected above.
            if (prevFloor < neighborFloor || neighbor.GetNodeTrigger() == NodeTrigger.Portal || neighbor.GetNodeTrigger() == NodeTrigger.Goal)
            {
                //이전 방향이 무방향일 때
                if (neighborDir == Direction.Common)
                {
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Back)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Right)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Left)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }

                //이전 블럭이 경사면일 때
                if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Common)
                {
                    // A penguin climbing off an incline must leave it in the direction opposite to
                    // that incline's facing pairing, as in the main search.
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Back)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Right)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Left)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }
            else if (prevFloor > neighborFloor || prevNode.GetNodeTrigger() == NodeTrigger.Portal || prevNode.GetNodeTrigger() == NodeTrigger.Goal)
            {
                // Descending rules: the step must match the lower neighbour's facing, and below
                // that, the facing of any incline being left.
                if (neighborDir == Direction.Common)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Back)
                {
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Right)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Left)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }

                // 모서리 예외처리 경사면에서 오는 케이스
                if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Common)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Back)
                {
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Right)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Left)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }

            // The same-height incline-to-incline table as in AssignNeighbour, including the
            // console print on the first rejection.
            if (floorGap == 0 && prevNode.GetNodeType() == NodeType.Incline && neighbor.GetNodeType() == NodeType.Incline)
            {
                if (prevDir == Direction.Common)
                {
                    if (dir == Direction.Back)
                    {
                        if (neighborDir != Direction.Back)
                        {
                            print(neighborDir);
                            isConnected = false;
                            return;
                        }
                    }

                    else if (dir == Direction.Right || dir == Direction.Left)
                    {
                        if (neighborDir != Direction.Common)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
                else if (prevDir == Direction.Back)
                {
                    if (dir == Direction.Common)
                    {
                        if (neighborDir != Direction.Common)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                    else if (dir == Direction.Right || dir == Direction.Left)
                    {
                        if (neighborDir != Direction.Back)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
                else if (prevDir == Direction.Right)
                {
                    if (dir == Direction.Left)
                    {
                        if (neighborDir != Direction.Left)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                    else if (dir == Direction.Common || dir == Direction.Back)
                    {
                        if (neighborDir != Direction.Right)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
                else if (prevDir == Direction.Left)
                {
                    if (dir == Direction.Right)
                    {
                        if (neighborDir != Direction.Right)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                    else if (dir == Direction.Common || dir == Direction.Back)
                    {
                        if (neighborDir != Direction.Left)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
            }

            if (dir == Direction.ForwardRight)
            {
                Node prevRightNode = nodes[row - 1, column];
                Node prevForwardNode = nodes[row, column - 1];
                float prevRightFloorGap = Mathf.Abs(prevFloor - prevRightNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());
                // Corner cells for penguins accept only the Empty, WaterFloor and SlowTile kinds,
                // so a DropTile beside the diagonal blocks it, unlike in AssignNeighbour.
                if (prevRightNode.GetNodeType() != NodeType.Empty && prevRightNode.GetNodeType() != NodeType.WaterFloor && prevRightNode.GetNodeType() !=
                    NodeType.SlowTile || prevRightNode.GetNodeTrigger() != NodeTrigger.Empty && prevRightNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevRightNode.GetNodeCharacter() != NodeCharacter.Empty || prevRightFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty  || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || 
                    neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    // The diagonal target must be an Empty tile with no character. Given the
                    // earlier trigger check, its trigger can only be Empty or Warp here, so
                    // WaterFloor, SlowTile and Incline targets fail diagonally.
                    isConnected = false;
                    return;
                }
            }
            else if (dir == Direction.ForwardLeft)
            {
                // ForwardLeft corner cells: nodes[row + 1, column] is prevNode's forward cell and
                // nodes[row, column - 1] its left cell.
                Node prevLeftNode = nodes[row + 1, column];
                Node prevForwardNode = nodes[row, column - 1];

                float prevLeftFloorGap = Mathf.Abs(prevFloor - prevLeftNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());
                if (prevLeftNode.GetNodeType() != NodeType.Empty && prevLeftNode.GetNodeType() != NodeType.WaterFloor && prevLeftNode.GetNodeType() !=
                    NodeType.SlowTile || prevLeftNode.GetNodeTrigger() != NodeTrigger.Empty && prevLeftNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevLeftNode.GetNodeCharacter() != NodeCharacter.Empty || prevLeftFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty  || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || 
                    neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    isConnected = false;
                    return;
                }
            }
            else if (dir == Direction.BackRight)
            {
                // BackRight corner cells: nodes[row - 1, column] is prevNode's back cell and
                // nodes[row, column + 1] its right cell.
                Node prevRightNode = nodes[row - 1, column];
                Node prevForwardNode = nodes[row, column + 1];

                float prevRightFloorGap = Mathf.Abs(prevFloor - prevRightNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());
                if (prevRightNode.GetNodeType() != NodeType.Empty && prevRightNode.GetNodeType() != NodeType.WaterFloor && prevRightNode.GetNodeType() !=
                    NodeType.SlowTile || prevRightNode.GetNodeTrigger() != NodeTrigger.Empty && prevRightNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevRightNode.GetNodeCharacter() != NodeCharacter.Empty || prevRightFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty  || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || 
                    neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    isConnected = false;
                    return;
                }
            }
            else if (dir == Direction.BackLeft)
            {
                // BackLeft corner cells: nodes[row + 1, column] is prevNode's back cell and
                // nodes[row, column + 1] its left cell.
                Node prevLeftNode = nodes[row + 1, column];
                Node prevForwardNode = nodes[row, column + 1];

                float prevLeftFloorGap = Mathf.Abs(prevFloor - prevLeftNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());

                if (prevLeftNode.GetNodeType() != NodeType.Empty && prevLeftNode.GetNodeType() != NodeType.WaterFloor && prevLeftNode.GetNodeType() !=
                    NodeType.SlowTile || prevLeftNode.GetNodeTrigger() != NodeTrigger.Empty && prevLeftNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevLeftNode.GetNodeCharacter() != NodeCharacter.Empty || prevLeftFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty  || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || 
                    neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    isConnected = false;
                    return;
                }
            }
            if (isConnected)
            {
                // Only reached when every penguin check passed.
                neighbors.Add(neighbor);
            }
        }
    }

    /// <summary>
    /// Golem version of AssignNeighbour. Only boxes and other golems block as characters, so a
    /// golem may step onto a cell holding the player, duckchun or a penguin. Triggers Empty, Door
    /// and OpenWall pass, and tiles Empty, WaterFloor, SlowTile and Incline pass, each also on the
    /// goal node. The height, axis, ramp, incline and corner rules follow the penguin version.
    /// </summary>
    private void AssignNeighbourGolem(int row, int column, ArrayList neighbors, Node prevNode, Direction dir, Node goalNode)
    {
        bool isConnected = true;

        if (row != -1 && column != -1 && row < numOfRows && column < numOfColumns)
        {
            Node neighbor = nodes[row, column].Copy();
            // Box and Golem block even on the goal node; every other character is allowed.
            if (neighbor.GetNodeCharacter() == NodeCharacter.Box || neighbor.GetNodeCharacter() == NodeCharacter.Golem)
            {
                isConnected = false;
                return;
            }
            else if (neighbor.GetNodeTrigger() != NodeTrigger.Empty && neighbor.GetNodeTrigger() != NodeTrigger.Door && neighbor.GetNodeTrigger() != NodeTrigger.OpenWall 
                && neighbor.index != goalNode.index)
            {
                // Warp is not among the accepted triggers here, unlike in the main and penguin
                // searches, so a warp cell stops a golem unless it is the goal.
                isConnected = false;

                return;
            }
            else if (neighbor.GetNodeType() != NodeType.Empty && neighbor.GetNodeType() != NodeType.WaterFloor && neighbor.GetNodeType() != NodeType.SlowTile 
                && neighbor.GetNodeType() != NodeType.Incline && neighbor.index != goalNode.index)
            {
                // Conveyor, DropTile, Floor, Water, Jumping and Moving cells block a golem unless
                // the cell is the goal.
                isConnected = false;

                return;
            }

            float neighborFloor = neighbor.GetFloor();
            float prevFloor = prevNode.GetFloor();
            float floorGap = Mathf.Abs(prevFloor - neighborFloor);
            // Height rule as in the other searches: above 2 fails, and exactly 2 needs an Incline
            // neighbour.
            if (floorGap > 2)
            {
                isConnected = false;
                return;
            }
            else if (floorGap == 2)
            {
                if (neighbor.GetNodeType() != NodeType.Incline)
                {
                    isConnected = false;
                    return;
                }
            }
            // 왔었던 방향으로 못되돌아감.
            Direction neighborDir = neighbor.GetDirection();
            Direction prevDir = prevNode.GetDirection();

            //이웃 블럭으로 넘어갈 때 통과 방향을 체크해여 길 여부 확인
            if (neighbor.GetNodeTrigger() == NodeTrigger.Empty || neighbor.GetNodeTrigger() == NodeTrigger.Door)
            {
                // These are the axis rules for wall-like facings on neighbours whose trigger is
                // Empty or Door.
                if (neighborDir == Direction.ForwardBack)
                {
                    if (dir != Direction.Common && dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }

                if (neighborDir == Direction.RightLeft)
                {
                    if (dir != Direction.Right && dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }
            // 이웃 Door의 경우
            else if (prevNode.GetNodeTrigger() == NodeTrigger.Door)
            {
                if (prevDir == Direction.ForwardBack)
                {
                    if (dir != Direction.Common && dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }

                if (prevDir == Direction.RightLeft)
                {
                    if (dir != Direction.Right && dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }

            // The climb and entry pairing is the same as in the penguin search, with no conveyor
            // exemption.
            if (prevFloor < neighborFloor || neighbor.GetNodeTrigger() == NodeTrigger.Portal || neighbor.GetNodeTrigger() == NodeTrigger.Goal)
            {
                //이전 방향이 무방향일 때
                if (neighborDir == Direction.Common)
                {
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Back)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Right)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Left)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }

                //이전 블럭이 경사면일 때
                if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Common)
                {
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Back)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Right)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Left)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }
            else if (prevFloor > neighborFloor || prevNode.GetNodeTrigger() == NodeTrigger.Portal || prevNode.GetNodeTrigger() == NodeTrigger.Goal)
            {
                // The descending pairing is the same as in the penguin search: the step matches
                // the lower neighbour's facing.
                if (neighborDir == Direction.Common)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Back)
                {
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Right)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (neighborDir == Direction.Left)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }

                // 모서리 예외처리 경사면에서 오는 케이스
                if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Common)
                {
                    if (dir != Direction.Common)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Back)
                {
                    if (dir != Direction.Back)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Right)
                {
                    if (dir != Direction.Right)
                    {
                        isConnected = false;
                        return;
                    }
                }
                else if (prevNode.GetNodeType() == NodeType.Incline && prevDir == Direction.Left)
                {
                    if (dir != Direction.Left)
                    {
                        isConnected = false;
                        return;
                    }
                }
            }

            // The same-height incline table, shared unchanged with the other two walking searches.
            if (floorGap == 0 && prevNode.GetNodeType() == NodeType.Incline && neighbor.GetNodeType() == NodeType.Incline)
            {
                if (prevDir == Direction.Common)
                {
                    if (dir == Direction.Back)
                    {
                        if (neighborDir != Direction.Back)
                        {
                            print(neighborDir);
                            isConnected = false;
                            return;
                        }
                    }

                    else if (dir == Direction.Right || dir == Direction.Left)
                    {
                        if (neighborDir != Direction.Common)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
                else if (prevDir == Direction.Back)
                {
                    if (dir == Direction.Common)
                    {
                        if (neighborDir != Direction.Common)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                    else if (dir == Direction.Right || dir == Direction.Left)
                    {
                        if (neighborDir != Direction.Back)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
                else if (prevDir == Direction.Right)
                {
                    if (dir == Direction.Left)
                    {
                        if (neighborDir != Direction.Left)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                    else if (dir == Direction.Common || dir == Direction.Back)
                    {
                        if (neighborDir != Direction.Right)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
                else if (prevDir == Direction.Left)
                {
                    if (dir == Direction.Right)
                    {
                        if (neighborDir != Direction.Right)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                    else if (dir == Direction.Common || dir == Direction.Back)
                    {
                        if (neighborDir != Direction.Left)
                        {
                            isConnected = false;
                            return;
                        }
                    }
                }
            }

            // These are the corner checks for ForwardRight, with the same cells and rules as the
            // penguin version.
            if (dir == Direction.ForwardRight)
            {
                Node prevRightNode = nodes[row - 1, column];
                Node prevForwardNode = nodes[row, column - 1];
                float prevRightFloorGap = Mathf.Abs(prevFloor - prevRightNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());
                // A corner cell fails on a kind outside Empty, WaterFloor and SlowTile, a trigger
                // other than Empty or OpenWall, any character, or a height gap of 2 or more.
                if (prevRightNode.GetNodeType() != NodeType.Empty && prevRightNode.GetNodeType() != NodeType.WaterFloor && prevRightNode.GetNodeType() !=
                    NodeType.SlowTile || prevRightNode.GetNodeTrigger() != NodeTrigger.Empty && prevRightNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevRightNode.GetNodeCharacter() != NodeCharacter.Empty || prevRightFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    // The diagonal target must be an Empty tile with no character and trigger
                    // Empty, OpenWall or Warp.
                    isConnected = false;
                    return;
                }
            }
            else if (dir == Direction.ForwardLeft)
            {
                Node prevLeftNode = nodes[row + 1, column];
                Node prevForwardNode = nodes[row, column - 1];

                float prevLeftFloorGap = Mathf.Abs(prevFloor - prevLeftNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());
                if (prevLeftNode.GetNodeType() != NodeType.Empty && prevLeftNode.GetNodeType() != NodeType.WaterFloor && prevLeftNode.GetNodeType() !=
                    NodeType.SlowTile || prevLeftNode.GetNodeTrigger() != NodeTrigger.Empty && prevLeftNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevLeftNode.GetNodeCharacter() != NodeCharacter.Empty || prevLeftFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    isConnected = false;
                    return;
                }
            }
            else if (dir == Direction.BackRight)
            {
                Node prevRightNode = nodes[row - 1, column];
                Node prevForwardNode = nodes[row, column + 1];

                float prevRightFloorGap = Mathf.Abs(prevFloor - prevRightNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());
                if (prevRightNode.GetNodeType() != NodeType.Empty && prevRightNode.GetNodeType() != NodeType.WaterFloor && prevRightNode.GetNodeType() !=
                    NodeType.SlowTile || prevRightNode.GetNodeTrigger() != NodeTrigger.Empty && prevRightNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevRightNode.GetNodeCharacter() != NodeCharacter.Empty || prevRightFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    isConnected = false;
                    return;
                }
            }
            else if (dir == Direction.BackLeft)
            {
                Node prevLeftNode = nodes[row + 1, column];
                Node prevForwardNode = nodes[row, column + 1];

                float prevLeftFloorGap = Mathf.Abs(prevFloor - prevLeftNode.GetFloor());
                float prevForwardFloorGap = Mathf.Abs(prevFloor - prevForwardNode.GetFloor());

                if (prevLeftNode.GetNodeType() != NodeType.Empty && prevLeftNode.GetNodeType() != NodeType.WaterFloor && prevLeftNode.GetNodeType() !=
                    NodeType.SlowTile || prevLeftNode.GetNodeTrigger() != NodeTrigger.Empty && prevLeftNode.GetNodeTrigger() != NodeTrigger.OpenWall
                    || prevLeftNode.GetNodeCharacter() != NodeCharacter.Empty || prevLeftFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (prevForwardNode.GetNodeType() != NodeType.Empty && prevForwardNode.GetNodeType() != NodeType.WaterFloor && prevForwardNode.GetNodeType() !=
                         NodeType.SlowTile || prevForwardNode.GetNodeTrigger() != NodeTrigger.Empty && prevForwardNode.GetNodeTrigger() != NodeTrigger.OpenWall
                         || prevForwardNode.GetNodeCharacter() != NodeCharacter.Empty || prevForwardFloorGap >= 2)
                {
                    isConnected = false;
                    return;
                }
                else if (neighbor.GetNodeType() != NodeType.Empty || neighbor.GetNodeTrigger() != NodeTrigger.Empty &&
                    neighbor.GetNodeTrigger() != NodeTrigger.OpenWall && neighbor.GetNodeTrigger() != NodeTrigger.Warp || neighbor.GetNodeCharacter() != NodeCharacter.Empty)
                {
                    isConnected = false;
                    return;
                }
            }
            if (isConnected)
            {
                neighbors.Add(neighbor);
            }
        }
    }

    /// <summary>
    /// Decides whether a moving block at height floor can slide over nodes[row, column]. The cell
    /// must have tile kind Empty and lie at least 2 below floor, because floorGap is signed (floor
    /// minus the neighbour's height). With floor 1: a cell at -2 (gap 3) passes with no occupant
    /// checks, a cell at -1 (gap 2) passes only if its occupant and trigger allow it, and a cell at
    /// 0 (gap 1) fails.
    /// </summary>
    private void AssignNeighbourMoving(int row, int column, ArrayList neighbors, Node prevNode, float floor)
    {
        bool isConnected = true;

        if (row != -1 && column != -1 && row < numOfRows && column < numOfColumns)
        {
            // Trigger, character and kind are read once from the Copy() result; the kind is
            // checked first.
            Node neighbor = nodes[row, column].Copy();
            NodeTrigger neighborTrigger = neighbor.GetNodeTrigger();
            NodeCharacter neighborCharacter = neighbor.GetNodeCharacter();
            NodeType neighborType = neighbor.GetNodeType();

            // Any stamped tile, including Floor, Incline or another Moving cell, blocks the moving
            // block.
            if (neighborType != NodeType.Empty)
            {
                isConnected = false;
                return;
            }

            float neighborFloor = neighbor.GetFloor();
            float floorGap = floor - neighborFloor;
            // A gap below 2, or a higher neighbour that makes the gap negative, fails at once.
            if (floorGap < 2)
            {
                isConnected = false;
                return;
            }
            else if (floorGap == 2)
            {
                // At a gap of exactly 2 the block may pass over an empty cell, the player,
                // duckchun or a penguin, but not a box, golem or any other character.
                if (neighborCharacter != NodeCharacter.Empty
                    && neighborCharacter != NodeCharacter.Player
                    && neighborCharacter != NodeCharacter.Duckchun
                    && neighborCharacter != NodeCharacter.PenguinA
                    && neighborCharacter != NodeCharacter.PenguinB
                    && neighborCharacter != NodeCharacter.PenguinC)
                {
                    isConnected = false;
                    return;
                }
                else if (neighborTrigger != NodeTrigger.Empty && neighborTrigger != NodeTrigger.OpenWall && neighborTrigger != NodeTrigger.Warp)
                {
                    // At that gap, only Empty, OpenWall and Warp triggers let the block through.
                    isConnected = false;
                    return;
                }
                else if (neighborType == NodeType.Incline)
                {
                    isConnected = false;
                    return;
                }
            }

            if (isConnected)
            {
                neighbors.Add(neighbor);
            }
        }
    }

    /// <summary>
    /// Scene-view debug drawing. It draws the cell lines from DebugDrawGrid and, once nodes exists,
    /// cubes two units up over marked cells. Player, duckchun and golem cells get full-size cubes;
    /// enemy, penguin and box cells get half-size ones; Property triggers and Moving tiles get
    /// full-size ones. One cell can receive several cubes.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (showGrid)
        {
            // Lines start at transform.position, while the cubes below follow Origin.
            DebugDrawGrid(transform.position, numOfRows, numOfColumns, gridCellSize, Color.blue);
        }

        if (showObstacleBlocks)
        {
            Vector3 obstacleSize = new Vector3(gridCellSize, 1, gridCellSize);
            // nodes stays null until Initialize has run, for example in edit mode before play
            // starts, so no cubes are drawn then.
            if (nodes != null && nodes.Length > 0)
            {
                for (int i = 0; i < numOfRows; i++)
                {
                    for (int j = 0; j < numOfColumns; j++)
                    {
                        if (nodes[i, j].GetNodeCharacter() == NodeCharacter.Player || nodes[i, j].GetNodeCharacter() == NodeCharacter.Duckchun || nodes[i, j].GetNodeCharacter() == NodeCharacter.Golem)
                        {
                            // Each cube is re-snapped through GetGridIndex and GetGridCellCenter
                            // and drawn 2 units above the grid plane, whatever floor the cell
                            // stores.
                            Gizmos.DrawCube(GetGridCellCenter(GetGridIndex(nodes[i, j].position)) + Vector3.up * 2, obstacleSize);
                        }

                        if (nodes[i, j].GetNodeCharacter() == NodeCharacter.Enemy || nodes[i, j].GetNodeCharacter() == NodeCharacter.PenguinA
                            || nodes[i, j].GetNodeCharacter() == NodeCharacter.PenguinB || nodes[i, j].GetNodeCharacter() == NodeCharacter.PenguinC
                            || nodes[i, j].GetNodeCharacter() == NodeCharacter.Box)
                        {
                            // Half-size cubes tell enemies, penguins and boxes apart from the
                            // full-size player and golem cubes at the same spot.
                            Gizmos.DrawCube(GetGridCellCenter(GetGridIndex(nodes[i, j].position)) + Vector3.up * 2, obstacleSize * 0.5f);
                        }

                        if (nodes[i, j].GetNodeTrigger() == NodeTrigger.Property)
                        {
                            Gizmos.DrawCube(GetGridCellCenter(GetGridIndex(nodes[i, j].position)) + Vector3.up * 2, obstacleSize);
                        }

                        if (nodes[i, j].GetNodeType() == NodeType.Moving)
                        {
                            Gizmos.DrawCube(GetGridCellCenter(GetGridIndex(nodes[i, j].position)) + Vector3.up * 2, obstacleSize);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws numRows + 1 lines along z, spaced along x and each numCols cells long, and numCols + 1
    /// lines along x, spaced along z and each numRows cells long. This matches the layout with rows
    /// on x and columns on z. With 3 rows, 2 columns and size 1 there are four lines of length 2
    /// and three of length 3.
    /// </summary>
    public void DebugDrawGrid(Vector3 origin, int numRows, int numCols, float cellSize, Color color)
    {
        float width = (numRows * cellSize);
        float height = (numCols * cellSize);

        // Draw row
        for (int i = 0; i < numRows + 1; ++i)
        {
            var startPos = origin + i * cellSize * new Vector3(1, 0, 0);
            var endPos = startPos + (height) * new Vector3(0, 0, 1);
            // Debug.DrawLine with no duration lasts a single frame, so the grid appears only
            // because OnDrawGizmos redraws it on every pass.
            Debug.DrawLine(startPos, endPos, color);
        }

        // Draw column
        for (int j = 0; j < numCols + 1; ++j)
        {
            var startPos = origin + j * cellSize * new Vector3(0, 0, 1);
            var endPos = startPos + width * new Vector3(1, 0, 0);
            Debug.DrawLine(startPos, endPos, color);
        }
    }

}
