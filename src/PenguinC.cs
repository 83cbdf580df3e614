/*
 * Drives a prisoner penguin through its own StateMachine from the MyUpdate coroutine. On each
 * unpaused frame, MyUpdate checks sound, scans for targets when _isCheck is set and updates the
 * state machine. Awake names the penguin, reads its starting tile and creates the state machine.
 * Start, which depends on those values, resets target data and prepares either wander tiles
 * (surroundNode) or a patrol queue, then enters Idle and starts MyUpdate. IdleGetGoalPath picks a
 * goal tile and asks AStar.FindPathPenguin for a path, retrying on failure and switching to Move
 * on success, while MoveTo tweens the transform. SelectTarget ranks the characters it sees with a
 * priority counter that CheckPenguinAB and GoHome interact with. All setup is skipped unless
 * Manager exists and isEditor is false.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using PenguinCState;
using PenguinABState;

/// <summary>
/// 죄수 펭귄 클래스
/// 죄수 펭귄 객체들을 관리하는 부모 클래스
/// 고유의 속성 및 행동을 관리
/// </summary>
public class PenguinC : Penguin
{
    /// <summary>
    /// Passed, together with the start and goal nodes, to every AStar.FindPathPenguin call in this
    /// class.
    /// </summary>
    public PriorityQueue closedList; // 닫힌 목록
    public PriorityQueue openList; // 열린 목록
    public Node startNode { get; set; } // 시작 노드
    /// <summary>
    /// In patrol mode, null means "take the next patrol node". A non-null value is reused as the
    /// goal of a retry.
    /// </summary>
    public Node goalNode { get; set; } // 목표(도착) 노드

    private StateMachine<PenguinC> stateMachine = null; // 펭귄의 FSM
    [System.NonSerialized]
    public Transform startTrans;
    [System.NonSerialized]
    public Transform endTrans;
    [System.NonSerialized]
    public ArrayList pathArray; // 길 찾기 결과 경로
    [System.NonSerialized]
    public Vector3 moveGoal; // 이동 목표
    [System.NonSerialized]
    public Coroutine moveRoutine;

    /// <summary>
    /// Static, so the count is shared by every PenguinC. The first penguin gets "1" appended to its
    /// name, the second "2", and so on.
    /// </summary>
    private static int _number = 0;

    /// <summary>
    /// Added to 2 to form the priority threshold that SelectTarget checks for penguin A and B
    /// targets.
    /// </summary>
    private int _priorityIntensity;

    private PenguinAB _penguinA;
    /// <summary>
    /// Name of the last penguin A resolved, so GetComponent runs again only when a different object
    /// is seen. _prevBName does the same for penguin B.
    /// </summary>
    private string _prevAName;
    private PenguinAB _penguinB;
    private string _prevBName;

    private bool _onSlowTile;

    [System.NonSerialized]
    public Vector3 moveDir;
    [System.NonSerialized]
    public Coroutine fightRoutine;

    /// <summary>
    /// 추가 타겟 우선순위를 설정
    /// </summary>
    public void SetPriorityIntensity(int intensity)
    {
        _priorityIntensity = intensity;
    }
    /// <summary>
    /// 추가 타겟 우선순위를 반환
    /// </summary>
    public int GetPriorityIntensity()
    {
        return _priorityIntensity;
    }

    public void SetOnSlowTile(bool on)
    {
        _onSlowTile = on;
    }
    public bool GetOnSlowTile()
    {
        return _onSlowTile;
    }

    /// <summary>
    /// 세팅된 팽귄A 객체 정보를 펭귄C 객체로 보내는 인자
    /// </summary>
    public void SetPenguinA(PenguinAB penguinA)
    {
        _penguinA = penguinA;
    }
    /// <summary>
    /// 세팅된 팽귄B 객체 정보를 펭귄C 객체로 보내는 인자
    /// </summary>
    public void SetPenguinB(PenguinAB penguinB)
    {
        _penguinB = penguinB;
    }
    /// <summary>
    /// 펭귄A 정보 반환 메소드
    /// </summary>
    public PenguinAB GetPenguinA()
    {
        return _penguinA;
    }
    /// <summary>
    /// 펭귄B 정보 반환 메소드
    /// </summary>
    public PenguinAB GetPenguinB()
    {
        return _penguinB;
    }

    /// <summary>
    /// 죄수 펭귄 객체의 FSM을 반환하는 메소드
    /// </summary>
    public StateMachine<PenguinC> GetFSM()
    {
        return stateMachine;
    }

    /// <summary>
    /// All initialisation is gated on Manager existing and not being in editor mode. Start and
    /// OnDisable use the same gate.
    /// </summary>
    private void Awake()
    {
        if (Manager.Instance != null)
        {
            if (Manager.Instance.isEditor == false)
            {
                Init();

                _priorityIntensity = 0;

                _transform = transform;
                startTrans = transform;
                endTrans = startTrans; // 초기화

                _number++;
                name += _number.ToString(); // 죄수 펭귄 객체의 식별을 위함

                curPenguinNode = GridManager.Instance.GetNode(startTrans.position).Copy();
                prevPenguinNode = GridManager.Instance.GetNode(startTrans.position).Copy();

                _prevAName = string.Empty;
                _prevBName = string.Empty;

                if (stateMachine == null)
                {
                    stateMachine = new StateMachine<PenguinC>(this);
                }
            }
        }
    }

    private void Start()
    {
        if (Manager.Instance != null)
        {
            if (Manager.Instance.isEditor == false)
            {
                RegisterEvent();

                _target = null;

                // Both slots start at (10000,10000). SelectTarget compares a seen node's row and
                // column distance against the stored slot, so the first real tile, for example row
                // 3 and column 4, always counts as nearer.
                _targetRow[1] = 10000;
                _targetCol[1] = 10000;
                _targetRow[0] = 10000;
                _targetCol[0] = 10000;

                _isFar = true;
                _isCheck = true;

                prevState = PenguinStateType.None;
                curState = PenguinStateType.Idle;

                _homePosition = _transform.position;
                _homeRotation = _transform.localRotation;

                // For example, a global speed of 4 gives this penguin 3 units per second.
                _moveSpeed = GameManager.Instance.moveSpeed * 0.75f; // 이동 속도

                if (pathArray == null)
                {
                    pathArray = new ArrayList(); // 초기화
                }
                else
                {
                    pathArray.Clear(); // 초기화
                }

                // Without patrol offsets, the penguin wanders among reachable nearby tiles. With
                // offsets, it cycles through fixed patrol tiles.
                if (_patrolPositions.Count == 0)
                {
                    SetSurroundNode();
                }
                else
                {
                    SetPatrolNode();
                }

                stateMachine.SetCurrentState(PenguinCState.Idle.instance); // 초기 상태

                // 매 순환 호출되는 코루틴 함수 타입들
                StartCoroutine("MyUpdate");
            }
        }
    }

    private void OnDisable()
    {
        if (Manager.Instance != null)
        {
            if (Manager.Instance.isEditor == false)
            {
                // Releases the events that Start registered.
                ReleaseEvent();
            }
        }
    }

    public override void SaveInformation()
    {
        base.SaveInformation();

        // Saves the tile centre's x and z with the current height, so a load puts the penguin back
        // on its tile centre.
        _repository.SaveInformation(new Vector3(curPenguinNode.position.x, _transform.position.y, curPenguinNode.position.z), _transform.rotation);
    }

    /// <summary>
    /// Both coroutines are stopped first so nothing runs during the restore. The tile is released
    /// only if this penguin holds it. Then the transform is restored, the FSM is set to Idle,
    /// running tweens are killed and MyUpdate is restarted.
    /// </summary>
    public override void LoadInformation()
    {
        if (_isSave)
        {
            // 코루틴 함수 타입들의 중단 호출
            StopCoroutine("MyUpdate");
            StopCoroutine("IdleGetGoalPath");

            if (curPenguinNode.charObj == gameObject)
            {
                curPenguinNode.charObj = null;
                curPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
            }

            _transform.position = _repository.Position;
            _transform.localRotation = _repository.Rotation;

            _isMoveTo = false;

            stateMachine.SetCurrentState(PenguinCState.Idle.instance); // 초기 상태

            _transform.DOKill(); // 이동 중단

            EmptyNoticeMark();

            // 코루틴 함수 타입들의 시작 호출
            StartCoroutine("MyUpdate");
        }
    }

    /// <summary>
    /// 코루틴 FSM
    /// </summary>
    private IEnumerator MyUpdate()
    {
        while (true)
        {
            if (!_gameManager.pause)
            {
                // Any exception from CheckSound is swallowed so the loop keeps running.
                try
                {
                    CheckSound();
                }
                catch
                {

                }

                if (_isCheck) // 길 찾기 검색을 사전에 막는 인자, 합류 시점에 true
                {
                    CheckTarget(_searchDistance); // 매 순환 고정 타겟 검색
                }
                stateMachine.Update(); // 유한 상태 기계의 업데이트를 통해 의사 결정
            }
            // Yielding any non-instruction value waits one frame, the same as yielding null.
            yield return true;
        }
    }

    /// <summary>
    /// 초기 이동 노드 규격
    /// </summary>
    private void SetSurroundNode()
    {
        startNode = GridManager.Instance.GetNode(_transform.position).Copy();

        // Rows 0 to +3: first columns 0 to +3, then columns -3 to -1.
        for (int i = 0; i <= 3; i++)
        {
            for (int j = 0; j <= 3; j++)
            {
                if (curPenguinNode.row + i < GridManager.Instance.numOfRows && curPenguinNode.col + j < GridManager.Instance.numOfColumns)
                {
                    if (GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].GetNodeType() == NodeType.Nothing || GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].GetNodeType() == NodeType.SlowTile)
                    {
                        goalNode = GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].Copy();

                        pathArray = AStar.FindPathPenguin(openList, closedList, startNode, goalNode);

                        if (pathArray != null)
                        {
                            if (pathArray.Count > 1)
                            {
                                surroundNode.Add(goalNode);
                            }
                        }
                    }
                }
            }

            for (int j = -3; j < 0; j++)
            {
                if (curPenguinNode.row + i < GridManager.Instance.numOfRows && curPenguinNode.col + j >= 0)
                {
                    if (GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].GetNodeType() == NodeType.Nothing || GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].GetNodeType() == NodeType.SlowTile)
                    {
                        goalNode = GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].Copy();

                        pathArray = AStar.FindPathPenguin(openList, closedList, startNode, goalNode);

                        if (pathArray != null)
                        {
                            if (pathArray.Count > 1)
                            {
                                surroundNode.Add(goalNode);
                            }
                        }
                    }
                }
            }
        }

        // Rows -3 to -1, with the same two column ranges.
        for (int i = -3; i < 0; i++)
        {
            for (int j = 0; j <= 3; j++)
            {
                if (curPenguinNode.row + i >= 0 && curPenguinNode.col + j < GridManager.Instance.numOfColumns)
                {
                    if (GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].GetNodeType() == NodeType.Nothing || GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].GetNodeType() == NodeType.SlowTile)
                    {
                        goalNode = GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].Copy();

                        pathArray = AStar.FindPathPenguin(openList, closedList, startNode, goalNode);

                        if (pathArray != null)
                        {
                            if (pathArray.Count > 1)
                            {
                                surroundNode.Add(goalNode);
                            }
                        }
                    }
                }
            }

            for (int j = -3; j < 0; j++)
            {
                if (curPenguinNode.row + i >= 0 && curPenguinNode.col + j >= 0)
                {
                    if (GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].GetNodeType() == NodeType.Nothing || GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].GetNodeType() == NodeType.SlowTile)
                    {
                        goalNode = GridManager.Instance.nodes[curPenguinNode.row + i, curPenguinNode.col + j].Copy();

                        pathArray = AStar.FindPathPenguin(openList, closedList, startNode, goalNode);

                        if (pathArray != null)
                        {
                            if (pathArray.Count > 1)
                            {
                                surroundNode.Add(goalNode);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each patrol position's x is a row offset and y a column offset from the current tile. For
    /// example, (2,0) from row 5 and column 4 gives tile (7,4). Offsets that leave the grid, or
    /// that land on a null node, are dropped, and the queue keeps list order.
    /// </summary>
    private void SetPatrolNode()
    {
        for (int i = 0; i < _patrolPositions.Count; i++)
        {
            if (curPenguinNode.row + (int)_patrolPositions[i].x >= 0 && curPenguinNode.row + (int)_patrolPositions[i].x < GridManager.Instance.numOfRows)
            {
                if (curPenguinNode.col + (int)_patrolPositions[i].y >= 0 && curPenguinNode.col + (int)_patrolPositions[i].y < GridManager.Instance.numOfColumns)
                {
                    if (GridManager.Instance.nodes[curPenguinNode.row + (int)_patrolPositions[i].x, curPenguinNode.col + (int)_patrolPositions[i].y] != null)
                    {
                        _patrolNodes.Enqueue(GridManager.Instance.nodes[curPenguinNode.row + (int)_patrolPositions[i].x, curPenguinNode.col + (int)_patrolPositions[i].y].Copy());
                    }
                }
            }
        }
    }

    public void PriorityUp()
    {
        _priorityIntensity = 2;
    }

    /// <summary>
    /// 펭귄A와 펭귄B 중 근처에 있는 펭귄 객체들만 검색
    /// </summary>
    private void CheckPenguinAB()
    {
        if (_penguinA != null)
        {
            float dist = Vector3.Distance(curPenguinNode.position, _penguinA.curPenguinNode.position);

            if (dist > 7.5f)
            {
                _penguinA = null;
                _currentPriority = 0;
            }
        }

        if (_penguinB != null)
        {
            float dist = Vector3.Distance(curPenguinNode.position, _penguinB.curPenguinNode.position);

            if (dist > 7.5f)
            {
                _penguinB = null;
                _currentPriority = 0;
            }
        }
    }

    /// <summary>
    /// 대기 상태일 때 펭귄의 경로처리들을 제어
    /// </summary>
    public IEnumerator IdleGetGoalPath(bool retry = false)
    {
        // 과부하 방지를 위해 경로 이동이 끝난 다음 경로처리 로직 진행
        while (pathArray != null && pathArray.Count > 1)
        {
            yield return null;
        }

        // A retry keeps the reduced movableNode list, so tiles that failed are not tried again,
        // until it has run empty. A fresh run refills it from surroundNode.
        if (retry == false || movableNode.Count == 0)
        {
            // 이전 무브 노드 제거 시도
            movableNode.Clear();

            // 최초 이동 노드를 채움
            for (int i = 0; i < surroundNode.Count; i++)
            {
                movableNode.Add(surroundNode[i]);
            }
        }

        // 펭귄의 현재 위치 참조
        int startIndex = GridManager.Instance.GetGridIndex(startTrans.position);
        startNode = GridManager.Instance.GetNode(startIndex).Copy();

        // 알맞은 목표 노드 추출
        if (_patrolPositions.Count == 0)
        {
            // If surroundNode was empty, movableNode is empty too: with no tile to wander to, the
            // penguin stays where it is.
            if (movableNode.Count == 0)
            {
                yield break;
            }
            goalNode = movableNode[Random.Range(0, movableNode.Count)];
        }
        else
        {
            // Dequeuing and then enqueuing rotates the queue: with A, B, C, goal A is taken and
            // the queue becomes B, C, A, so the patrol cycles.
            if (_patrolPositions.Count != 0 && goalNode == null)
            {
                goalNode = _patrolNodes.Dequeue();
                _patrolNodes.Enqueue(goalNode);
            }
        }

        // Only walkable goal types are searched. Any other type is handled by the final else
        // branch.
        if (goalNode.GetNodeType() == NodeType.Nothing || goalNode.GetNodeType() == NodeType.SlowTile)
        {
            endTrans = goalNode.tileObj.transform;

            // 펭귄의 현재 위치와 펭귄의 목표 노드를 넘겨줌. 경로가 있으면 모든 경로의 노드가 포함되어 오고 없으면 null임.
            pathArray = AStar.FindPathPenguin(openList, closedList, startNode, goalNode);
            // No path: after waiting _searchTime, wander mode drops the goal. Patrol mode moves
            // the goal one tile according to where it lies relative to the penguin; for example,
            // from row 2 and column 5, a goal at row 6 and column 5 becomes that goal's left node.
            if (pathArray == null)
            {
                yield return new WaitForSeconds(_searchTime);

                if (_patrolPositions.Count == 0)
                {
                    // 이전 목표 노드가 사용 가능 노드에서 제외
                    movableNode.Remove(goalNode);
                }
                else
                {
                    // 시계 방향 로직 개선 시도

                    if (curPenguinNode.col == goalNode.col && curPenguinNode.row < goalNode.row)
                    {
                        goalNode = goalNode.GetLeftNode();
                    }
                    else if (curPenguinNode.col == goalNode.col && curPenguinNode.row > goalNode.row)
                    {
                        goalNode = goalNode.GetRightNode();
                    }
                    else if (curPenguinNode.row == goalNode.row && curPenguinNode.col < goalNode.col)
                    {
                        goalNode = goalNode.GetBackNode();
                    }
                    else if (curPenguinNode.row == goalNode.row && curPenguinNode.col > goalNode.col)
                    {
                        goalNode = goalNode.GetForwardNode();
                    }
                    else if (curPenguinNode.col < goalNode.col && curPenguinNode.row < goalNode.row)
                    {
                        goalNode = goalNode.GetBackLeftNode();
                    }
                    else if (curPenguinNode.col < goalNode.col && curPenguinNode.row > goalNode.row)
                    {
                        goalNode = goalNode.GetBackRightNode();
                    }
                    else if (curPenguinNode.col > goalNode.col && curPenguinNode.row < goalNode.row)
                    {
                        goalNode = goalNode.GetForwardLeftNode();
                    }
                    else if (curPenguinNode.col > goalNode.col && curPenguinNode.row > goalNode.row)
                    {
                        goalNode = goalNode.GetForwardRightNode();
                    }
                }

                // Started by name so that LoadInformation can stop it. This run ends after the
                // call, and the new run keeps the reduced movableNode list.
                StartCoroutine("IdleGetGoalPath", true); // 목표 재선정
            }
            else if (pathArray.Count <= 1)
            {
                // With a single movable tile left, the 0.5 s wait stops the same one-node result
                // from being recomputed every frame. The restart with retry false refills the
                // list.
                if (movableNode.Count == 1)
                {
                    yield return new WaitForSeconds(0.5f);
                }

                goalNode = null;

                StartCoroutine("IdleGetGoalPath", false); // 목표 재선정
            }
            else
            {
                // Clearing the goal makes the next patrol run take a new queue entry. pathArray
                // keeps the path that was found. The switch to Move happens only if no target
                // appeared during the wait.
                goalNode = null;

                yield return new WaitForSeconds(_searchTime);

                if (_target == null)
                {
                    stateMachine.ChangeState(PenguinCState.Move.instance);
                }
            }
        }
        else
        {
            // A goal that cannot be walked on is dropped in wander mode, and the search is retried
            // after _searchTime.
            yield return new WaitForSeconds(_searchTime);

            if (_patrolPositions.Count == 0)
            {
                // 이전 목표 노드가 사용 가능 노드에서 제외
                if (movableNode.Contains(goalNode))
                {
                    movableNode.Remove(goalNode);
                }
            }
            goalNode = null;

            StartCoroutine("IdleGetGoalPath", true); // 목표 재선정
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;

        for (int i = 0; i < _list.Count; i++)
        {
        }

        if (pathArray == null)
        {
            return;
        }

        if (pathArray.Count > 0)
        {
            int index = 1;
            // index runs one ahead of i, so n path nodes give n-1 red segments. DrawLine uses its
            // own colour, not the Gizmos colour.
            for (int i = 0; i < pathArray.Count; i++)
            {
                if (index < pathArray.Count)
                {
                    Node nextNode = (Node)pathArray[index];

                    Debug.DrawLine(((Node)pathArray[i]).position, nextNode.position, Color.red);

                    index++;
                }
            }
        }
    }

    /// <summary>
    /// 펭귄의 이동 및 회전 중첩 처리 코루틴 함수
    /// </summary>
    public IEnumerator MoveTo()
    {
        // _isMoveTo stays true until the tweens have had time to finish.
        _isMoveTo = true;

        float my_dist = Vector3.Distance(moveGoal, new Vector3(_transform.position.x, 0, _transform.position.z));
        moveDir = Vector3.Normalize(moveGoal - new Vector3(_transform.position.x, 0, _transform.position.z));

        // Walk plays only in Move and Run only in Targetting. Neither bool is cleared here.
        if (curState == PenguinStateType.Move && anim.GetBool("Walk") != true)
        {
            anim.CrossFade("Walk", .1f);
            anim.SetBool("Walk", true);
        }
        else if (curState == PenguinStateType.Targetting && anim.GetBool("Run") != true)
        {
            anim.CrossFade("Run", .1f);
            anim.SetBool("Run", true);
        }

        // X and Z are tweened separately with duration distance ÷ speed, for example 3 units at
        // speed 3 takes 1 s, leaving y free. The wait below has the same length.
        _transform.DOMoveX(moveGoal.x, my_dist / _moveSpeed).SetEase(Ease.Linear);
        _transform.DOMoveZ(moveGoal.z, my_dist / _moveSpeed).SetEase(Ease.Linear);

        yield return new WaitForSeconds(my_dist / _moveSpeed);

        // Snaps exactly onto the goal only when both axes ended within 0.1 of it.
        if (Mathf.Abs(_transform.position.x - moveGoal.x) < 0.1f)
        {
            if (Mathf.Abs(_transform.position.z - moveGoal.z) < 0.1f)
            {
                _transform.position = new Vector3(moveGoal.x, _transform.position.y, moveGoal.z);
            }
        }

        moveDir = Vector3.zero;

        _isMoveTo = false;
    }

    /// <summary>
    /// Trace: priority 0 and intensity 0, the player is seen, so priority becomes 1. Then a penguin
    /// A fighting a B is seen: 1 &lt; 2 + 0, so it becomes the target, intensity is set to 2 and
    /// priority to 4. Further A or B checks then fail (4 &lt; 4), until CheckPenguinAB resets the
    /// priority.
    /// </summary>
    public override void SelectTarget(Node _node)
    {
        _list.Add(_node);

        switch (_node.GetNodeCharacter())
        {
            case NodeCharacter.PenguinA:
                {
                    if (_currentPriority < 2 + _priorityIntensity)
                    {
                        // GetComponent runs only when no penguin is cached or the object's name
                        // differs from the last one resolved.
                        if (_penguinA == null || !_prevAName.Equals(_node.charObj.name))
                        {
                            _penguinA = _node.charObj.GetComponent<PenguinAB>();

                            if (_penguinA != null)
                            {
                                _prevAName = _penguinA.name;
                            }
                        }

                        if (_penguinA != null)
                        {
                            if (_penguinA.curState == PenguinStateType.Fight)
                            {
                                if (_penguinA.GetTarget() != null)
                                {
                                    if (_penguinA.GetTarget().CompareTag("PenguinB"))
                                    {
                                        // Compares row and column distances: the seen tile wins
                                        // only if it is nearer than the stored slot 0 coordinates.
                                        if (Vector3.Distance(new Vector2(curPenguinNode.row, curPenguinNode.col), new Vector2(_node.row, _node.col)) < Vector3.Distance(new Vector2(curPenguinNode.row, curPenguinNode.col), new Vector2(_targetRow[0], _targetCol[0])))
                                        {
                                            _target = _node.charObj;

                                            _targetRow[0] = _node.row;
                                            _targetCol[0] = _node.col;

                                            _priorityIntensity = 2;
                                            _currentPriority = 2 + _priorityIntensity;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
            case NodeCharacter.PenguinB:
                {
                    if (_currentPriority < 2 + _priorityIntensity)
                    {
                        if (_penguinB == null || !_prevBName.Equals(_node.charObj.name))
                        {
                            _penguinB = _node.charObj.GetComponent<PenguinAB>();

                            if (_penguinB != null)
                            {
                                _prevBName = _penguinB.name;
                            }
                        }

                        if (_penguinB != null)
                        {
                            if (_penguinB.curState == PenguinStateType.Fight)
                            {
                                if (_penguinB.GetTarget() != null)
                                {
                                    if (_penguinB.GetTarget().CompareTag("PenguinA"))
                                    {
                                        if (Vector3.Distance(new Vector2(curPenguinNode.row, curPenguinNode.col), new Vector2(_node.row, _node.col)) < Vector3.Distance(new Vector2(curPenguinNode.row, curPenguinNode.col), new Vector2(_targetRow[0], _targetCol[0])))
                                        {
                                            _target = _node.charObj;

                                            _targetRow[0] = _node.row;
                                            _targetCol[0] = _node.col;

                                            _priorityIntensity = 2;
                                            _currentPriority = 2 + _priorityIntensity;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
            case NodeCharacter.Player:
                {
                    if (_currentPriority < 1)
                    {
                        // The Player component must be present on charObj. A dead player is
                        // ignored, and the Duckchun case follows the same path using slot 1.
                        if (_node.charObj.GetComponent<Player>().curState != PlayerStateType.Die)
                        {
                            _target = _node.charObj;

                            _targetRow[1] = _node.row;
                            _targetCol[1] = _node.col;

                            if (_target != null)
                            {
                                // The Player component is fetched only once and cached afterwards.
                                if (_playerScript == null)
                                {
                                    _playerScript = _target.GetComponent<Player>();
                                }
                            }

                            if (_currentPriority != 1)
                            {
                                _currentPriority = 1;
                            }
                        }
                    }

                    break;
                }
            case NodeCharacter.Duckchun:
                {
                    if (_currentPriority < 1)
                    {
                        if (_node.charObj.GetComponent<Player>().curState != PlayerStateType.Die)
                        {
                            _target = _node.charObj;

                            _targetRow[1] = _node.row;
                            _targetCol[1] = _node.col;

                            if (_target != null)
                            {
                                if (_playerScript == null)
                                {
                                    _playerScript = _target.GetComponent<Player>();
                                }
                            }

                            if (_currentPriority != 1)
                            {
                                _currentPriority = 1;
                            }
                        }
                    }

                    break;
                }
        }
    }

    public override IEnumerator GoHome()
    {
        // Clearing goalNode makes patrol pick a fresh node after the reset.
        goalNode = null;

        stateMachine.ChangeState(PenguinCState.Idle.instance);

        // After 1.333 s, the penguin is placed back on the position and rotation captured in
        // Start, and Idle is entered again from there.
        yield return new WaitForSeconds(1.333f);

        _transform.position = _homePosition;
        _transform.localRotation = _homeRotation;

        stateMachine.ChangeState(PenguinCState.Idle.instance);
    }
}
