using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The hero (Mongdang, Duckchun or Mongdang's shadow), driven by its own state machine. A tap makes
/// GameManager send PathMove, which walks the A* path to GameManager.target one tile at a time.
/// </summary>
public class Player : Character
{
    public delegate void TutorialEvent();
    public event TutorialEvent OnTouchGroundEnd;
    public event TutorialEvent OnNearDoor;
    public event TutorialEvent OnOpenWall;
    public event TutorialEvent OnNearBox;
    public event TutorialEvent OnEraser;
    public event TutorialEvent OnOpenGoal;
    public event TutorialEvent OnInkPot;
    public event TutorialEvent OnNearMovingBlock;
    public event TutorialEvent OnNearSwamp;
    public event TutorialEvent OnGoWarp;
    public event TutorialEvent OnRemoveBlock;

    private StateMachine<Player> stateMachine;

    public AudioSource walkAudio;
    public AudioSource cloudAudio;
    public ParticleSystem rainCloud;
    public Transform _selectMark;

    public PriorityQueue closedList;
    public PriorityQueue openList;

    // Mongdang marks its tile Player; Duckchun and the shadow mark theirs Duckchun.
    [System.NonSerialized]
    public bool isMongdang;

    [System.NonSerialized]
    public float waitTime = 0.5f; // 대기시간
    [System.NonSerialized]
    public float waitTimer;
    [System.NonSerialized]
    public float inkTimer;
    [System.NonSerialized]
    public float inkTime;
    [System.NonSerialized]
    public Node curPlayerNode;
    [System.NonSerialized]
    public Node prevPlayerNode;

    public Transform startTrans;
    public Transform endTrans;
    public Transform prevEndTrans;
    [System.NonSerialized]
    public ArrayList pathArray;

    [System.NonSerialized]
    public Vector3 moveGoal;

    [System.NonSerialized]
    public Direction playerDir = Direction.Common;

    public PlayerStateType prevState;
    public PlayerStateType curState;

    public Node startNode { get; set; }
    public Node goalNode { get; set; }

    private bool _jumpMode;
    private bool _inkOn;
    private bool _boxTouch;
    private bool _rainOn;
    private bool _onSlowTile;
    private bool _onWarp;
    private bool _onConveyor;
    private int _warpIndex;
    private Vector3 _firstScale;
    private Vector3 _cloudPosition;
    private TransformRepository _repository = new TransformRepository();

    public bool GetJumpMode() { return _jumpMode; }
    public void SetJumpMode(bool jumpMode) { _jumpMode = jumpMode; }
    public bool GetInkOn() { return _inkOn; }
    public void SetInkOn(bool inkOn) { _inkOn = inkOn; }
    public bool GetBoxTouch() { return _boxTouch; }
    public void SetBoxTouch(bool boxTouch) { _boxTouch = boxTouch; }
    public bool GetRainOn() { return _rainOn; }
    public void SetRainOn(bool rainOn) { _rainOn = rainOn; }
    public bool GetOnSlowTile() { return _onSlowTile; }
    public void SetOnSlowTile(bool onSlowTile) { _onSlowTile = onSlowTile; }
    public bool GetOnWarp() { return _onWarp; }
    public void SetOnWarp(bool onWarp) { _onWarp = onWarp; }
    public int GetWarpIndex() { return _warpIndex; }
    public void SetWarpIndex(int index) { _warpIndex = index; }
    public bool GetOnConveyor() { return _onConveyor; }
    public void SetOnConveyor(bool onConveyor) { _onConveyor = onConveyor; }

    public StateMachine<Player> GetFSM()
    {
        return stateMachine;
    }

    void Awake()
    {
        Init();
        _transform = transform;
        _firstScale = _transform.localScale;
        _cloudPosition = rainCloud.transform.localPosition;
        isMongdang = CompareTag("Mongdang");
        stateMachine = new StateMachine<Player>(this);
    }

    // Start runs after MapInfo has built the map, so the node read here is the final grid's.
    void Start()
    {
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
        {
            startTrans = _transform;
            endTrans = null;
            // The hero's own spot as the last goal: a PathMove to where it stands starts no move,
            // unless the goal is a Box or Wall.
            prevEndTrans = _transform;
            _moveSpeed = _gameManager.moveSpeed * _gameManager.moveSpeedRate;
            _homePosition = _transform.position;
            _homeRotation = _transform.localRotation;
            prevState = PlayerStateType.None;
            pathArray = new ArrayList();
            curPlayerNode = Singleton<GridManager>.Instance.GetNode(_transform.position);
            prevPlayerNode = curPlayerNode;

            RegisterEvent();
            stateMachine.SetCurrentState(PlayerState.Idle.instance);
            StartCoroutine("MyUpdate");
        }
    }

    void OnDisable()
    {
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
        {
            ReleaseEvent();
        }
    }

    IEnumerator MyUpdate()
    {
        while (true)
        {
            stateMachine.Update();

            if (curState != PlayerStateType.Move && walkAudio.isPlaying)
                walkAudio.Stop();

            // The pen's ink runs out inkTime seconds after the pot; GameManager shows inkTimer /
            // inkTime on the pen.
            if (_inkOn && !_gameManager.pause)
            {
                inkTimer -= Time.deltaTime;
                if (inkTimer <= 0)
                {
                    inkTimer = 0;
                    _inkOn = false;
                    if (_gameManager.GetWaterHighlight() != null)
                        _gameManager.GetWaterHighlight().OffRimColor();
                }
            }

            CheckTutorial();
            yield return true;
        }
    }

    /// <summary>
    /// Sent by GameManager.ClickGround after it set GameManager.target.
    /// </summary>
    public void PathMove()
    {
        endTrans = _gameManager.target.transform;

        if (prevEndTrans == null)
        {
            prevEndTrans = _transform;
        }

        if (curState == PlayerStateType.Idle)
        {
            if (endTrans.position != prevEndTrans.position || endTrans.tag.Equals("Box") || endTrans.tag.Equals("Wall"))
            {
                if (pathArray == null)
                    pathArray = new ArrayList();
                else
                    pathArray.Clear();
                stateMachine.ChangeState(PlayerState.Move.instance);
            }
        }
        else if (curState == PlayerStateType.Move)
        {
            if (endTrans.position != prevEndTrans.position)
            {
                // Passing through Idle makes Move plan again from a fresh, empty path.
                stateMachine.ChangeState(PlayerState.Idle.instance);
                pathArray.Clear();
                stateMachine.ChangeState(PlayerState.Move.instance);
            }
        }
    }

    /// <summary>
    /// One step toward moveGoal, started by name so StopCoroutine("MoveTo") ends it. The height
    /// follows the floor of the tile being entered (curPlayerNode), standing in for gravity.
    /// </summary>
    public IEnumerator MoveTo(float y = 0)
    {
        Vector3 moveDir = Vector3.Normalize(moveGoal + Vector3.up * y - new Vector3(_transform.position.x, 0, _transform.position.z));
        float time = Vector3.Distance(new Vector3(_transform.position.x, 0, _transform.position.z), moveGoal) / _moveSpeed;
        _transform.DOMoveY(curPlayerNode.GetFloor() + 1 + y, time);

        if (!anim.GetBool("Run"))
        {
            anim.SetBool("Idle", false);
            anim.Play("Run");
            anim.SetBool("Run", true);
        }

        // It waits a frame before each move, so the first move lands on the next frame.
        while (NotThere())
        {
            yield return null;
            _isMoveTo = true;
            _transform.position += moveDir * Time.deltaTime * _moveSpeed;
        }

        if (Mathf.Abs(_transform.position.x - moveGoal.x) < 0.1f && Mathf.Abs(_transform.position.z - moveGoal.z) < 0.1f)
        {
            _transform.position = new Vector3(moveGoal.x, _transform.position.y, moveGoal.z);
        }

        _isMoveTo = false;
    }

    // A step ends within 0.1 of the goal on the facing axis, or once it has passed the goal; a
    // diagonal one as soon as either axis is within 0.1.
    bool NotThere()
    {
        Vector3 pos = _transform.position;
        switch (playerDir)
        {
            case Direction.Common:
                return Mathf.Abs(pos.z - moveGoal.z) > 0.1f && pos.z <= moveGoal.z;
            case Direction.Back:
                return Mathf.Abs(pos.z - moveGoal.z) > 0.1f && pos.z >= moveGoal.z;
            case Direction.Right:
                return Mathf.Abs(pos.x - moveGoal.x) > 0.1f && pos.x <= moveGoal.x;
            case Direction.Left:
                return Mathf.Abs(pos.x - moveGoal.x) > 0.1f && pos.x >= moveGoal.x;
            default:
                return Mathf.Abs(pos.x - moveGoal.x) > 0.1f && Mathf.Abs(pos.z - moveGoal.z) > 0.1f;
        }
    }

    /// <summary>
    /// Moves the hero's mark on the grid to node, as a step does.
    /// </summary>
    public void SetNode(Node node)
    {
        if (curPlayerNode.charObj == gameObject)
        {
            curPlayerNode.SetNodeCharacter(NodeCharacter.Empty);
            curPlayerNode.charObj = null;
        }
        prevPlayerNode = curPlayerNode;
        curPlayerNode = node;
        curPlayerNode.SetNodeCharacter(isMongdang ? NodeCharacter.Player : NodeCharacter.Duckchun);
        curPlayerNode.charObj = gameObject;
    }

    /// <summary>
    /// A penguin's hit. The hero is held in the Die state, then comes back where the stage started
    /// it.
    /// </summary>
    public void ChangeToDie()
    {
        waitTime = float.PositiveInfinity;
        stateMachine.ChangeState(PlayerState.Wait.instance);
        curState = PlayerStateType.Die;
        StartCoroutine("Die");
    }

    IEnumerator Die()
    {
        _transform.DOKill();
        anim.CrossFade("Die", 0.1f);
        // With no tile below (a dropped tile or a jump into the air) the hero falls.
        if (curPlayerNode.tileObj == null)
            _transform.DOMoveY(_transform.position.y - 10, 1f);
        yield return new WaitForSeconds(1.5f);

        _transform.DOKill();
        _transform.position = gameObject == _gameManager.mongdang ? _gameManager.mongdangRespawnPos : _gameManager.duckchunRespawnPos;
        _transform.localScale = _firstScale;
        SetNode(Singleton<GridManager>.Instance.GetNode(_transform.position));
        _jumpMode = false;
        prevEndTrans = _transform;
        stateMachine.ChangeState(PlayerState.Idle.instance);
    }

    public override void SaveInformation()
    {
        base.SaveInformation();
        // x and z of the grid node and the live height, so a restore lands on a tile centre.
        _repository.SaveInformation(new Vector3(curPlayerNode.position.x, _transform.position.y, curPlayerNode.position.z), _transform.rotation);
    }

    public override void LoadInformation()
    {
        if (_isSave)
        {
            StopCoroutine("Die");
            StopCoroutine("MoveTo");
            _transform.DOKill();
            _transform.position = _repository.Position;
            _transform.rotation = _repository.Rotation;
            _transform.localScale = _firstScale;
            rigidBody.useGravity = true;
            _moveSpeed = _gameManager.moveSpeed * _gameManager.moveSpeedRate;
            _onSlowTile = false;
            _onWarp = false;
            _boxTouch = false;
            SetNode(Singleton<GridManager>.Instance.GetNode(_transform.position));
            _jumpMode = curPlayerNode.GetNodeType() == NodeType.Jumping;
            prevEndTrans = _transform;
            stateMachine.ChangeState(PlayerState.Idle.instance);
        }
    }

    // The rain altar's cloud: back over the hero's head (Altar detaches it) and raining.
    void RainCloudOn()
    {
        rainCloud.transform.parent = _transform;
        rainCloud.transform.localPosition = _cloudPosition;
        rainCloud.Play();
        cloudAudio.Play();
    }

    // A load resumes a rain that was running when the save was made.
    void RainCloudOnForLoad()
    {
        RainCloudOn();
    }

    // The cloud goes one tile ahead, over the fire altar the hero faces.
    void FireExtinguishOn()
    {
        rainCloud.transform.DOMove(rainCloud.transform.position + _transform.forward * 2f, 0.5f);
    }

    /// <summary>
    /// The tutorials count their steps by these events, so each one is raised once, the first time
    /// its condition holds, and then dropped.
    /// </summary>
    void CheckTutorial()
    {
        Node node = curPlayerNode;
        Fire(ref OnTouchGroundEnd, curState == PlayerStateType.Idle && prevState == PlayerStateType.Move);
        Fire(ref OnNearDoor, Near(n => n.GetNodeTrigger() == NodeTrigger.Wall));
        Fire(ref OnOpenWall, node.GetNodeButton() == NodeButton.OpenWallButton);
        Fire(ref OnNearBox, Near(n => n.GetNodeCharacter() == NodeCharacter.Box));
        Fire(ref OnEraser, Near(n => n.GetNodeTrigger() == NodeTrigger.Door));
        Fire(ref OnOpenGoal, node.GetNodeButton() == NodeButton.GoalButton);
        Fire(ref OnInkPot, Near(n => n.GetNodeTrigger() == NodeTrigger.InkPot));
        Fire(ref OnNearMovingBlock, Near(n => n.GetNodeType() == NodeType.Moving));
        Fire(ref OnNearSwamp, Near(n => n.GetNodeType() == NodeType.SlowTile));
        Fire(ref OnGoWarp, Near(n => n.GetNodeTrigger() == NodeTrigger.Warp));
        Fire(ref OnRemoveBlock, Near(n => n.triggerObj != null && n.triggerObj.CompareTag("EraseProperty")));
    }

    static void Fire(ref TutorialEvent tutorialEvent, bool condition)
    {
        if (tutorialEvent != null && condition)
        {
            TutorialEvent temp = tutorialEvent;
            tutorialEvent = null;
            temp();
        }
    }

    // True when one of the four tiles next to the hero matches.
    bool Near(System.Predicate<Node> match)
    {
        Node[] nodes = { curPlayerNode.GetForwardNode(), curPlayerNode.GetBackNode(), curPlayerNode.GetRightNode(), curPlayerNode.GetLeftNode() };
        return System.Array.Exists(nodes, n => n != null && match(n));
    }
}
