/*
 * Drives a grid-walking penguin through a per-instance state machine. OnEnable resets the start
 * and goal transforms, the path and the current grid node, sets the machine to Idle and starts
 * MyUpdate, which ticks the machine every frame. PathMove is how a caller sends the penguin to a
 * new goal transform, and it switches the machine into Move. MoveTo is a coroutine that steps the
 * transform toward moveGoal along playerDir. Attack repeats random attack animations, and the
 * notice-mark methods show, colour or clear a "!" or "?" label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class StoryPenguin : Character
{
    /// <summary>
    /// Created in Awake only when null; Unity runs Awake before OnEnable, so the machine exists
    /// when OnEnable sets its state.
    /// </summary>
    private StateMachine<StoryPenguin> stateMachine;

    public Collider col;

    public AudioSource walkAudio;

    public PriorityQueue closedList;
    public PriorityQueue openList;

    [System.NonSerialized]
    public float waitTime = 0.5f; // 대기시간

    [System.NonSerialized]
    public float waitTimer;
    [System.NonSerialized]
    public float autoTimer;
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

    /// <summary>
    /// Goal of the previous request; PathMove compares each new goal's position with it, and a null
    /// value falls back to the penguin's own transform.
    /// </summary>
    public Transform prevEndTrans;
    [System.NonSerialized]
    public ArrayList pathArray;

    [System.NonSerialized]
    public Vector3 moveGoal;
    [System.NonSerialized]
    public Coroutine moveRoutine;

    [System.NonSerialized]
    public Direction playerDir = Direction.Common;

    [System.NonSerialized]
    public Tween[] chaseTween = new Tween[2];


    public PlayerStateType prevState;
    public PlayerStateType curState;

    public Node startNode { get; set; }
    public Node goalNode { get; set; }

    private Vector3 _moveDir;
    private int _curWarpIndex;
    public TextMeshPro _noticeMark;
    public Transform _noticeMarkTransform;
    private bool _isPunchScale = false;
    public int GetWarpIndex()
    {
        return _curWarpIndex;
    }
    public void SetWarpIndex(int index)
    {
        _curWarpIndex = index;
    }
    public Vector3 GetMoveDir()
    {
        return _moveDir;
    }
    public override void Init()
    {
        base.Init();
    }
    void Awake()
    {
        Init();

        if (stateMachine == null)
        {
            stateMachine = new StateMachine<StoryPenguin>(this);
        }
    }

    void OnEnable()
    {
        _transform = transform;
        startTrans = _transform;
        endTrans = null;
        prevEndTrans = _transform;
        _moveSpeed = Singleton<GameManager>.Instance.moveSpeed;
        _homePosition = _transform.position;
        _homeRotation = _transform.localRotation;
        prevState = PlayerStateType.None;
        curState = PlayerStateType.Idle;


        // The field keeps its list across disable and enable, so it is cleared here to stop an old
        // path being reused.
        if (pathArray == null)
        {
            pathArray = new ArrayList();
        }
        else
        {
            pathArray.Clear();
        }
        curPlayerNode = Singleton<GridManager>.Instance.GetNode(transform.position);
        
        stateMachine.SetCurrentState(StoryPenguinState.Idle.instance);


        StartCoroutine("MyUpdate");
    }
    IEnumerator MyUpdate()
    {
        while(true)
        {
            stateMachine.Update();

            // Runs after the state update, so the walk sound stops in the same frame the state
            // leaves Move; walkAudio must be assigned or this throws each frame.
            if (curState != PlayerStateType.Move && walkAudio.isPlaying)
                walkAudio.Stop();

            yield return true;
        }
    }
    public StateMachine<StoryPenguin> GetFSM()
    {
        return stateMachine;
    }

    /// <summary>
    /// Stores the goal first; in any state other than Idle or Move nothing else happens.
    /// prevEndTrans is read here but never updated.
    /// </summary>
    public void PathMove(Transform goal)
    {
        endTrans = goal;

        if (curState == PlayerStateType.Idle)
        {
            if(prevEndTrans == null)
            {
                prevEndTrans = _transform;
            }

            if (endTrans.position != prevEndTrans.position)
            {
                if (pathArray == null)
                {
                    pathArray = new ArrayList();
                }
                else
                {
                    pathArray.Clear();
                }
                stateMachine.ChangeState(StoryPenguinState.Move.instance);
            }
            else
            {
                // A request to an unchanged position is ignored unless the target's tag is Box or
                // Wall.
                if (endTrans.tag.Equals("Box") || endTrans.tag.Equals("Wall"))
                    stateMachine.ChangeState(StoryPenguinState.Move.instance);
            }
        }
        else if (curState == PlayerStateType.Move)
        {
            if (prevEndTrans == null)
            {
                prevEndTrans = _transform;
            }

            if (endTrans.position != prevEndTrans.position)
            {
                // Going through Idle before Move makes the machine enter Move again for the new
                // goal instead of carrying on along the cleared path.
                stateMachine.ChangeState(StoryPenguinState.Idle.instance);

                if (pathArray == null)
                {
                    pathArray = new ArrayList();
                }
                else
                {
                    pathArray.Clear();
                }
                stateMachine.ChangeState(StoryPenguinState.Move.instance);
            }
        }
    }
    /// <summary>
    /// The start point has its y set to 0, so the direction's vertical part comes from moveGoal.y
    /// plus y. Each loop walks along one axis until the penguin is within 0.1 of the goal or has
    /// passed it. For example, Common from z 0 to goal z 3 steps until z is above 2.9.
    /// </summary>
    public IEnumerator MoveTo(float y = 0)
    {
        _moveDir = Vector3.Normalize(moveGoal + Vector3.up * y - new Vector3(transform.position.x, 0, transform.position.z));

        if (playerDir == Direction.Common)
        {
            while (Mathf.Abs(transform.position.z - moveGoal.z) > 0.1f && transform.position.z <= moveGoal.z)
            {
                yield return null;
                // Set after the first frame's wait, so it is true only while steps are being
                // applied.
                _isMoveTo = true;
                transform.position += _moveDir * Time.smoothDeltaTime * _moveSpeed;
            }
        }
        else if (playerDir == Direction.Back)
        {
            while (Mathf.Abs(transform.position.z - moveGoal.z) > 0.1f && transform.position.z >= moveGoal.z)
            {
                yield return null;
                _isMoveTo = true;
                transform.position += _moveDir * Time.smoothDeltaTime * _moveSpeed;
            }
        }
        else if (playerDir == Direction.Right)
        {
            while (Mathf.Abs(transform.position.x - moveGoal.x) > 0.1f && transform.position.x <= moveGoal.x)
            {
                yield return null;
                _isMoveTo = true;
                transform.position += _moveDir * Time.deltaTime * _moveSpeed;
            }
        }
        else if (playerDir == Direction.Left)
        {
            while (Mathf.Abs(transform.position.x - moveGoal.x) > 0.1f && transform.position.x >= moveGoal.x)
            {
                yield return null;
                _isMoveTo = true;
                transform.position += _moveDir * Time.deltaTime * _moveSpeed;
            }
        }
        else
        {
            // For any other direction the loop ends as soon as either axis is within 0.1.
            while (Mathf.Abs(transform.position.x - moveGoal.x) > 0.1f && Mathf.Abs(transform.position.z - moveGoal.z) > 0.1f)
            {
                yield return null;
                _isMoveTo = true;
                transform.position += _moveDir * Time.deltaTime * _moveSpeed;
            }
        }


        // Snaps to the goal only when both axes are within 0.1. An overshoot larger than that
        // leaves the penguin where it stopped.
        if (Mathf.Abs(transform.position.x - moveGoal.x) < 0.1f)
        {
            if (Mathf.Abs(transform.position.z - moveGoal.z) < 0.1f)
            {
                // The height is the current height plus y, not the goal's height.
                transform.position = new Vector3(moveGoal.x, transform.position.y + y, moveGoal.z);
            }
        }


        _isMoveTo = false;
        _moveDir = Vector3.zero;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so each clip has an even chance. One cycle
    /// lasts 1.7 seconds: 0.7 on the attack and 1.0 on Idle.
    /// </summary>
    public IEnumerator Attack()
    {
        if (Random.Range(0, 2) == 0)
        {
            anim.CrossFade("Attack01", 0.1f);
            yield return new WaitForSeconds(0.7f);
            
            anim.CrossFade("Idle", 0.1f);
            yield return new WaitForSeconds(1.0f);
        }
        else
        {
            anim.CrossFade("Attack02", 0.1f);
            yield return new WaitForSeconds(0.7f);

            anim.CrossFade("Idle", 0.1f);
            yield return new WaitForSeconds(1.0f);
        }


        // Each run starts the next one by name, so the loop continues until
        // StopCoroutine("Attack") or the object's deactivation ends it.
        StartCoroutine("Attack");
    }

    /// <summary>
    /// Sinks the penguin through the water tile, its collider already off. Idle starts one each
    /// frame on water, so the fall speeds up until the penguin is below 0 and hidden.
    /// </summary>
    IEnumerator Drop(float speed)
    {
        while (true)
        {
            _transform.position += Vector3.down * speed * Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Only resets animator state and bools; it does not end the Attack coroutine chain.
    /// </summary>
    public void StopAttack()
    {
        anim.CrossFade("Idle", 0.1f);
        anim.SetBool("Idle", true);
        anim.SetBool("Attack01", false);
        anim.SetBool("Attack02", false);
    }


    /// <summary>
    /// Sets a fixed world rotation, so the mark keeps the same angle whichever way the penguin
    /// faces.
    /// </summary>
    public void RotationNoticeMark()
    {
        _noticeMarkTransform.eulerAngles = new Vector3(45f, 0, -20f);
    }

    /// <summary>
    /// Scale is reset to 1 on each call. isGo picks red, otherwise yellow.
    /// </summary>
    public void ShowNoticeMark(bool isExclamation, bool isGo)
    {
        if (isExclamation)
            _noticeMark.text = "!";
        else
            _noticeMark.text = "?";

        _noticeMarkTransform.localScale = new Vector3(1f, 1f, 1f);

        if (isGo)
            _noticeMark.color = new Color(1f, 0f, 0f);
        else
            _noticeMark.color = new Color(1f, 1f, 0f);
    }

    /// <summary>
    /// Clears only the text; scale and colour stay as the last ShowNoticeMark call left them.
    /// </summary>
    public void EmptyNoticeMark()
    {
        _noticeMark.text = string.Empty;
    }
}
