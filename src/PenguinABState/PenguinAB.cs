/*
 * A grid-based enemy penguin is driven by a per-instance state machine that the MyUpdate coroutine
 * ticks each frame while the game is not paused. Awake records the starting tiles and builds the
 * machine, and Start resets the targets and enters Idle. Idle's Enter launches IdleGetGoalPath,
 * which picks a reachable tile (a random tile within three cells, or the next tile in a patrol
 * queue), runs A* into pathArray, and after a delay asks for the Move state. SelectTarget ranks
 * whatever the scan sees by priority, and Idle.Excute turns a close target into Look or
 * Targetting. SaveInformation and LoadInformation snapshot and restore the position, rotation and
 * patrol queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PenguinAB : Penguin
{
	#region Variables

	#region AStar
	/// <summary>
	/// Static, so one counter is shared by every PenguinAB. Awake increments it for each
	/// "PenguinA"-tagged instance and appends it to the name, so the third such penguin gets "3"
	/// appended. Nothing in this class resets it.
	/// </summary>
	private static int _aNumber = 0;

	/// <summary>
	/// The same two queues are handed to every AStar.FindPathPenguin call in this class.
	/// </summary>
	public PriorityQueue closedList = null;
	public PriorityQueue openList = null;

	private StateMachine<PenguinAB> stateMachine;

	[NonSerialized] public Transform startTrans = null;
	[NonSerialized] public Transform endTrans = null;

	/// <summary>
	/// Holds the result of the latest A* search. IdleGetGoalPath waits while it has more than one
	/// node, and Idle.Enter nulls it so that wait ends.
	/// </summary>
	[NonSerialized] public ArrayList pathArray = null;

	/// <summary>
	/// MoveTo tweens toward this point's x and z only; its y is ignored and the transform keeps its
	/// own height.
	/// </summary>
	[NonSerialized] public Vector3 moveGoal = Vector3.zero;

	[NonSerialized] public Coroutine moveRoutine = null;
	#endregion

	#region State
	/// <summary>
	/// When true, SelectTarget drops any penguin target and chases only the player at priority 4.
	/// CheckPolice clears it again.
	/// </summary>
	private bool _isExistPolice = false;

	private PenguinC _police = null;
	private PenguinAB _enemyPenguinScript = null;

	[NonSerialized] public Coroutine fightRoutine = null;
	#endregion

	#region Player
	/// <summary>
	/// Counts every instance that is not tagged "PenguinA", not only "PenguinB" ones.
	/// </summary>
	private static int _bNumber = 0;
	#endregion

	#region Slow Tile
	private bool _onSlowTile = false;
	#endregion

	#region Pencil
	/// <summary>
	/// Set by MoveTo to the normalized horizontal direction of the current step, and back to zero
	/// when the step ends.
	/// </summary>
	[NonSerialized] public Vector3 moveDir = Vector3.zero;
	#endregion
	#endregion

	#region Properties
	public Node startNode { get; set; }

	public Node goalNode { get; set; }

	public void SetIsExistPolice(bool isExistPolice) { _isExistPolice = isExistPolice; }

	public bool GetIsExistPolice() { return _isExistPolice; }

	public void SetOnSlowTile(bool on) { _onSlowTile = on; }

	public bool GetOnSlowTile() { return _onSlowTile; }
	#endregion

	#region Methods
	#region PenguinAB
	// 인스턴스의 참조를 얻는다.
	public PenguinAB GetEnemyPenguin()
	{
		return _enemyPenguinScript;
	}

	// 인스턴스의 참조를 셋팅
	public void SetEnemyPenguin(PenguinAB enemyPenguinScript)
	{
		_enemyPenguinScript = enemyPenguinScript;
	}
	#endregion

	// 생성되었을 때, 데이터 셋팅을 위해 한번 실행된다. 씬 시작과 동시에 실행.
	void Awake()
	{
		// Setup runs only when a Manager exists and it is not in editor mode. Start and OnDisable
		// use the same guard, so events are registered and released as a pair.
		if (Singleton<Manager>.Instance != null)
		{
			if (!Singleton<Manager>.Instance.isEditor)
			{
				this.Init();
				this._isExistPolice = false;

				this._transform = this.transform;
				this.startTrans = this.transform;
				this.endTrans = this.startTrans;

				if (this.CompareTag("PenguinA"))
				{
					_aNumber++;
					this.name += _aNumber.ToString();
				}
				else
				{
					_bNumber++;
					this.name += _bNumber.ToString();
				}
				// Both tiles start as the tile under the spawn point. Idle.PositionSetting later
				// replaces them with the grid's own node, because prevState is None on the first
				// Enter.
				this.curPenguinNode = Singleton<GridManager>.Instance.GetNode(this.startTrans.position).Copy();
				this.prevPenguinNode = Singleton<GridManager>.Instance.GetNode(this.startTrans.position).Copy();
				// Created only once, so the state machine survives a second Awake.
				if (this.stateMachine == null)
				{
					this.stateMachine = new StateMachine<PenguinAB>(this);
				}
			}
		}
	}

	// 생성과 동시에 단 한번실행된다. 씬 시작과 동시에 실행, Awake() 다음으로 실행.
	void Start()
	{
		if (Singleton<Manager>.Instance != null)
		{
			if (!Singleton<Manager>.Instance.isEditor)
			{
				RegisterEvent();
				this._target = null;

				// 10000 acts as a far-away sentinel, so any rival seen nearby counts as closer in
				// SelectTarget. For a penguin at (5,5), a rival at (6,6) is about 1.41 away,
				// against about 14135 to (10000,10000).
				this._targetRow[1] = 10000;
				this._targetCol[1] = 10000;
				this._targetRow[0] = 10000;
				this._targetCol[0] = 10000;

				this._isFar = true;
				this.prevState = PenguinStateType.None;
				this.curState = PenguinStateType.Idle;
				this._homePosition = this.startTrans.position;
				this._homeRotation = this._transform.localRotation;

				// Runs at 75% of the global speed; a GameManager speed of 4 gives 3 units per
				// second.
				this._moveSpeed = Singleton<GameManager>.Instance.moveSpeed * 0.75f;

				if (this.pathArray == null)
				{
					this.pathArray = new ArrayList();
				}
				else
				{
					this.pathArray.Clear();
				}

				// With no patrol offsets the penguin wanders among reachable tiles within three
				// cells; otherwise it cycles a fixed patrol queue.
				if (this._patrolPositions.Count == 0)
				{
					this.SetSurroundNode();
				}
				else
				{
					this.SetPatrolNode();
				}

				// The state is set before MyUpdate starts, so the first tick already has a current
				// state to update.
				this.stateMachine.SetCurrentState(PenguinABState.Idle.instance);
				StartCoroutine("MyUpdate");
			}
		}
	}

	// 오브젝트가 비활성화 될 때, 호출.
	void OnDisable()
	{
		if (Singleton<Manager>.Instance != null)
		{
			if (!Singleton<Manager>.Instance.isEditor)
			{
				ReleaseEvent();
			}
		}
	}

	/// <summary>
	/// The saved position uses the current tile's x and z with the transform's height, so a penguin
	/// saved mid-step reloads snapped to its tile.
	/// </summary>
	public override void SaveInformation()
	{
		base.SaveInformation();

		this._repository.SaveInformation(new Vector3(this.curPenguinNode.position.x, this._transform.position.y, this.curPenguinNode.position.z), this._transform.rotation);
		// IdleGetGoalPath dequeues a goal and re-enqueues it at the back, so during Move the goal
		// being walked to is last. Rotating it to the front makes it come out first after loading.
		// For example, [B, C, A] is saved as [A, B, C]. An empty queue leaves the repository's
		// patrol array untouched.
		if (this._patrolNodes.Count > 0)
		{
			Node[] tempPatrolNodes = new Node[this._patrolNodes.Count];
			this._patrolNodes.CopyTo(tempPatrolNodes, 0);

			int count = this._patrolNodes.Count;
			this._repository._patrolNodes = new Node[count];
			if (this.curState == PenguinStateType.Move)
			{
				for (int i = 0; i < count - 1; i++)
				{
					this._repository._patrolNodes[i + 1] = tempPatrolNodes[i];
				}
				this._repository._patrolNodes[0] = tempPatrolNodes[count - 1];
			}
			else
			{
				this._repository._patrolNodes = tempPatrolNodes;
			}
		}
	}

	public override void LoadInformation()
	{
		// Only acts when _isSave is set. Both loops are stopped by their string names, which works
		// because they were started by name.
		if (this._isSave)
		{
			StopCoroutine("MyUpdate");
			StopCoroutine("IdleGetGoalPath");
			// Frees the occupied tile only if it still points at this penguin, so another
			// character standing there is not cleared.
			if (this.curPenguinNode.charObj == this.gameObject)
			{
				this.curPenguinNode.charObj = null;
				this.curPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
			}

			// The queue is rebuilt only if it already had entries. A wandering penguin's empty
			// queue stays empty.
			if (this._patrolNodes.Count > 0)
			{
				this._patrolNodes.Clear();
				for (int i = 0; i < this._repository._patrolNodes.Length; i++)
				{
					this._patrolNodes.Enqueue(this._repository._patrolNodes[i]);
				}
			}

			this._transform.localRotation = this._repository.Rotation;
			this._transform.position = this._repository.Position;

			this.stateMachine.SetCurrentState(PenguinABState.Idle.instance);

			this._targetRow[1] = 10000;
			this._targetCol[1] = 10000;
			this._targetRow[0] = 10000;
			this._targetCol[0] = 10000;

			// Kills any running MoveTo tweens, which would otherwise keep sliding the penguin away
			// from the restored position.
			this._transform.DOKill();

			this.EmptyNoticeMark();

			StartCoroutine("MyUpdate");
		}
	}

	/// <summary>
	/// The per-frame driver. Each tick runs sound check, target scan, police check, then the state
	/// update, in that order, so the state sees this frame's target and priority.
	/// </summary>
	private IEnumerator MyUpdate()
	{
		while (true)
		{
			if (!this._gameManager.pause)
			{
				try
				{
					// Exceptions from CheckSound are swallowed so one failure cannot end the loop.
					CheckSound();
				}
				catch
				{

				}
				CheckTarget(this._searchDistance);
				if (this._isExistPolice)
					CheckPolice();
				this.stateMachine.Update();
			}
			// Yielding a plain value makes Unity resume the loop on the next frame.
			yield return true;
		}
	}

	// Idle, Follow
	void CheckPolice()
	{
		// Police are dropped once they are more than 7.5 units away or more than 90 degrees off
		// the facing, for example directly behind at 180 degrees. The priority drops to 0 so
		// lower-ranked targets can be chosen again.
		if (this._police != null)
		{
			if (Vector3.Distance(this._transform.position, this._police.GetTransform().position) > 7.5f ||
				Vector3.Angle(this._transform.forward, this._police.GetTransform().position - this._transform.position) > 90.0f)
			{
				this._police = null;
				this._isExistPolice = false;
				this._currentPriority = 0;
			}
		}
		else
		{
			this._isExistPolice = false;
			this._currentPriority = 0;
		}
	}

	public StateMachine<PenguinAB> GetFSM()
	{
		return this.stateMachine;
	}

	public void ChangeIdle()
	{
		this.stateMachine.SetCurrentState(PenguinABState.Idle.instance);
	}

	/// <summary>
	/// Only turns police mode back on. The next SelectTarget then drops any penguin target.
	/// </summary>
	public void StopFight()
	{
		this._isExistPolice = true;
	}

	// Idle State에서 갈 수 있는 주변의 node를 셋팅.
	private void SetSurroundNode()
	{
		// Scans a 7x7 square of offsets from -3 to 3 in four quadrant loops. Each quadrant
		// bounds-checks only the sides its signs can overflow; at row 1, offset -3 gives -2 and is
		// skipped. Every Empty or SlowTile cell with a non-empty path is added to surroundNode. As
		// a side effect, goalNode and pathArray are left holding the last candidate's values.
		this.startNode = Singleton<GridManager>.Instance.GetNode(this._transform.position).Copy();
		for (int i = 0; i <= 3; i++)
		{
			for (int j = 0; j <= 3; j++)
			{
				if (this.curPenguinNode.row + i < Singleton<GridManager>.Instance.numOfRows && this.curPenguinNode.col + j < Singleton<GridManager>.Instance.numOfColumns)
				{
					if (Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].GetNodeType() == NodeType.Empty || Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].GetNodeType() == NodeType.SlowTile)
					{
						this.goalNode = Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].Copy();
						this.pathArray = AStar.FindPathPenguin(this.openList, this.closedList, this.startNode, this.goalNode);
						if (this.pathArray != null && this.pathArray.Count >= 1)
						{
							this.surroundNode.Add(this.goalNode);
						}
					}
				}
			}

			for (int j = -3; j < 0; j++)
			{
				if (this.curPenguinNode.row + i < Singleton<GridManager>.Instance.numOfRows && this.curPenguinNode.col + j >= 0)
				{
					if (Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].GetNodeType() == NodeType.Empty || Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].GetNodeType() == NodeType.SlowTile)
					{
						this.goalNode = Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].Copy();
						this.pathArray = AStar.FindPathPenguin(this.openList, this.closedList, this.startNode, this.goalNode);
						if (this.pathArray != null && this.pathArray.Count >= 1)
						{
							this.surroundNode.Add(this.goalNode);
						}
					}
				}
			}
		}

		for (int i = -3; i < 0; i++)
		{
			for (int j = 0; j <= 3; j++)
			{
				if (this.curPenguinNode.row + i >= 0 && this.curPenguinNode.col + j < Singleton<GridManager>.Instance.numOfColumns)
				{
					if (Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].GetNodeType() == NodeType.Empty || Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].GetNodeType() == NodeType.SlowTile)
					{
						this.goalNode = Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].Copy();
						this.pathArray = AStar.FindPathPenguin(this.openList, this.closedList, this.startNode, this.goalNode);
						if (this.pathArray != null && this.pathArray.Count >= 1)
						{
							this.surroundNode.Add(this.goalNode);
						}
					}
				}
			}

			for (int j = -3; j < 0; j++)
			{
				if (this.curPenguinNode.row + i >= 0 && this.curPenguinNode.col + j >= 0)
				{
					if (Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].GetNodeType() == NodeType.Empty || Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].GetNodeType() == NodeType.SlowTile)
					{
						this.goalNode = Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + i, this.curPenguinNode.col + j].Copy();
						this.pathArray = AStar.FindPathPenguin(this.openList, this.closedList, this.startNode, this.goalNode);
						if (this.pathArray != null && this.pathArray.Count >= 1)
						{
							this.surroundNode.Add(this.goalNode);
						}
					}
				}
			}
		}
	}

	// Idle State에서 갈 수 있는 지정된 node를 셋팅.
	private void SetPatrolNode()
	{
		// Each entry is an offset, with x added to the row and y to the column of the current
		// tile. At (4,4), the entry (2,-1) names tile (6,3). Off-grid or null cells are skipped,
		// and the rest are queued in list order.
		for (int i = 0; i < this._patrolPositions.Count; i++)
		{
			if (this.curPenguinNode.row + (int)this._patrolPositions[i].x >= 0)
			{
				if (this.curPenguinNode.row + (int)this._patrolPositions[i].x < Singleton<GridManager>.Instance.numOfRows)
				{
					if (this.curPenguinNode.col + (int)this._patrolPositions[i].y >= 0)
					{
						if (this.curPenguinNode.col + (int)this._patrolPositions[i].y < Singleton<GridManager>.Instance.numOfColumns)
						{
							if (Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + (int)this._patrolPositions[i].x, this.curPenguinNode.col + (int)this._patrolPositions[i].y] != null)
							{
								this._patrolNodes.Enqueue(Singleton<GridManager>.Instance.nodes[this.curPenguinNode.row + (int)this._patrolPositions[i].x, this.curPenguinNode.col + (int)this._patrolPositions[i].y].Copy());
							}
						}
					}
				}
			}
		}
	}

	public IEnumerator IdleGetGoalPath(bool retry = false)
	{
		// Waits while pathArray holds more than one node, which is a path still in use.
		while (this.pathArray != null && this.pathArray.Count > 1)
		{
			yield return null;
		}

		// On a retry the movable list is not refilled unless it has run empty, so goals removed as
		// unreachable stay out of the random pick.
		if (!retry || this.movableNode.Count == 0)
		{
			// Only wandering penguins refill movableNode from surroundNode. A patrol penguin takes
			// its goals from the queue instead.
			if (this._patrolPositions.Count == 0)
			{
				#region PenguinAB 일때 코드.
				this.movableNode.Clear();
				for (int i = 0; i < this.surroundNode.Count; i++)
				{
					this.movableNode.Add(this.surroundNode[i]);
				}
				#endregion
			}
		}

		#region PenguinAB 일때 코드
		// startTrans is this transform, so the search starts from the tile currently under the
		// penguin.
		int startIndex = Singleton<GridManager>.Instance.GetGridIndex(this.startTrans.position);
		this.startNode = Singleton<GridManager>.Instance.GetNode(startIndex).Copy();
		#endregion

		if (this._patrolPositions.Count == 0)
		{
			// Random.Range with ints excludes its upper bound, so any index from 0 to Count-1 can
			// come out. If surroundNode is empty, movableNode is too: with no tile to wander to,
			// the penguin stays where it is.
			if (this.movableNode.Count == 0)
			{
				// Ending here leaves no goal search running until Idle is entered again.
				yield break;
			}
			this.goalNode = movableNode[UnityEngine.Random.Range(0, this.movableNode.Count)];
		}
		else if (this._patrolPositions.Count > 0 && this.goalNode == null)
		{
			if (this.goalNode == null)
			{
				this.goalNode = this._patrolNodes.Dequeue();
				this._patrolNodes.Enqueue(this.goalNode);
			}
			else if (this.curPenguinNode.row != this.goalNode.row || this.curPenguinNode.col != this.goalNode.col)
			{
				this.goalNode = this._patrolNodes.Dequeue();
				this._patrolNodes.Enqueue(this.goalNode);
			}
		}

		#region PenguinAB 일때 코드
		// Only Empty or SlowTile goals are searched. Anything else falls to the last branch and is
		// discarded.
		if (this.goalNode.GetNodeType() == NodeType.Empty || this.goalNode.GetNodeType() == NodeType.SlowTile)
		{
			this.endTrans = this.goalNode.tileObj.transform;
			this.pathArray = AStar.FindPathPenguin(this.openList, this.closedList, this.startNode, this.goalNode);

			// A null path means the goal is unreachable. After a half-second pause, a wandering
			// penguin removes it from movableNode. A patrol penguin replaces it with a neighbour
			// picked from the goal's row and column offset to the penguin; on the same tile no
			// branch matches and the goal stays. The retry keeps that goal, because goalNode is
			// non-null.
			if (this.pathArray == null)
			{
				yield return new WaitForSeconds(0.5f);
				if (this._patrolPositions.Count == 0)
				{
					this.movableNode.Remove(this.goalNode);
				}
				else
				{
					if (this.curPenguinNode.col == this.goalNode.col && this.curPenguinNode.row < this.goalNode.row)
					{
						this.goalNode = this.goalNode.GetLeftNode();
					}
					else if (this.curPenguinNode.col == this.goalNode.col && this.curPenguinNode.row > this.goalNode.row)
					{
						this.goalNode = this.goalNode.GetRightNode();
					}
					else if (this.curPenguinNode.row == this.goalNode.row && this.curPenguinNode.col < this.goalNode.col)
					{
						this.goalNode = this.goalNode.GetBackNode();
					}
					else if (this.curPenguinNode.row == this.goalNode.row && this.curPenguinNode.col > this.goalNode.col)
					{
						this.goalNode = this.goalNode.GetForwardNode();
					}
					else if (this.curPenguinNode.col < this.goalNode.col && this.curPenguinNode.row < this.goalNode.row)
					{
						this.goalNode = this.goalNode.GetBackLeftNode();
					}
					else if (this.curPenguinNode.col < this.goalNode.col && this.curPenguinNode.row > this.goalNode.row)
					{
						this.goalNode = this.goalNode.GetBackRightNode();
					}
					else if (this.curPenguinNode.col > this.goalNode.col && this.curPenguinNode.row < this.goalNode.row)
					{
						this.goalNode = this.goalNode.GetForwardLeftNode();
					}
					else if (this.curPenguinNode.col > this.goalNode.col && this.curPenguinNode.row > this.goalNode.row)
					{
						this.goalNode = this.goalNode.GetForwardRightNode();
					}
				}
				// The search restarts as a fresh coroutine, and this one ends because no code
				// follows in its branch.
				StartCoroutine("IdleGetGoalPath", true);
			}

			else
			{
				// A path of one node or fewer gives nothing to walk. With a single candidate, the
				// half-second pause stops the restart from spinning every frame.
				if (this.pathArray.Count <= 1)
				{
					if (this.movableNode.Count == 1)
					{
						yield return new WaitForSeconds(0.5f);
					}

					this.goalNode = null;
					StartCoroutine("IdleGetGoalPath", false);
				}
				else
				{
					// Clearing goalNode lets a patrol penguin take the next queued tile next time.
					// pathArray is kept for the Move state, which is entered only if no target
					// appeared during the search delay.
					this.goalNode = null;
					yield return new WaitForSeconds(this._searchTime);

					if (this._target == null)
					{
						this.stateMachine.ChangeState(PenguinABState.Move.instance);
					}
				}
			}
		}

		else if (this.goalNode.GetNodeType() != NodeType.Empty)
		{
			// The goal tile is no longer walkable, so it is dropped from the candidates and a
			// retry begins after a short pause.
			yield return new WaitForSeconds(0.5f);
			if (this._patrolPositions.Count == 0)
			{
				if (this.movableNode.Contains(this.goalNode))
				{
					this.movableNode.Remove(this.goalNode);
				}
			}
			this.goalNode = null;
			StartCoroutine("IdleGetGoalPath", true);
		}
		#endregion
	}

	// P의 이동.
	public IEnumerator MoveTo()
	{
		_isMoveTo = true;
		// Distance and direction are measured on the ground plane, with y set to 0.
		float dist = Vector3.Distance(this.moveGoal, new Vector3(this._transform.position.x, 0.0f, this._transform.position.z));
		this.moveDir = Vector3.Normalize(this.moveGoal - new Vector3(this._transform.position.x, 0.0f, this._transform.position.z));

		if (this.curState == PenguinStateType.Move)
		{
			if (!this.anim.GetBool("Walk"))
			{
				this.anim.CrossFade("Walk", 0.1f);
				this.anim.SetBool("Walk", true);
			}
		}
		else if (this.curState == PenguinStateType.Targetting)
		{
			if (!this.anim.GetBool("Run"))
			{
				this.anim.CrossFade("Run", 0.1f);
				this.anim.SetBool("Run", true);
			}
		}
		// X and Z tween linearly over distance divided by speed, so 2 units at speed 3 take about
		// 0.67 seconds. The wait below matches that duration.
		this._transform.DOMoveX(this.moveGoal.x, dist / this._moveSpeed).SetEase(Ease.Linear);
		this._transform.DOMoveZ(this.moveGoal.z, dist / this._moveSpeed).SetEase(Ease.Linear);
		yield return new WaitForSeconds(dist / this._moveSpeed);
		// The penguin snaps exactly onto the goal only when it is within 0.1 on both axes.
		// Otherwise the position is left where the tweens stopped.
		if (Mathf.Abs(this._transform.position.x - this.moveGoal.x) < 0.1f)
		{
			if (Mathf.Abs(this._transform.position.z - this.moveGoal.z) < 0.1f)
			{
				this._transform.position = new Vector3(this.moveGoal.x, this._transform.position.y, this.moveGoal.z);
			}
		}
		this.moveDir = Vector3.zero;
		_isMoveTo = false;
	}

	// Target 선정.
	public override void SelectTarget(Node _node)
	{
		// Every scanned node is recorded for the gizmo display, and nothing here clears the list.
		this._list.Add(_node);

		#region PenguinAB 일때 코드
		if (!this._isExistPolice)
		{
			switch (_node.GetNodeCharacter())
			{
				case NodeCharacter.PenguinC:
					// Police win when the current priority is below 3 and they are within two rows
					// and two columns. The police flag is not raised during a fight, but the
					// priority still becomes 3.
					if (this._currentPriority < 3 && Mathf.Abs(this.curPenguinNode.row - _node.row) < 3 && Mathf.Abs(this.curPenguinNode.col - _node.col) < 3)
					{
						if (this._police == null)
						{
							this._police = _node.charObj.GetComponent<PenguinC>();
						}
						if (this.curState != PenguinStateType.Fight)
						{
							this._isExistPolice = true;
						}
						this._currentPriority = 3;
					}
					break;
				case NodeCharacter.PenguinA:
					// A rival penguin is taken only if it has the opposite tag, is within two
					// cells, and is closer in grid distance than the stored target. The Vector2
					// values widen to Vector3 with z set to 0.
					if (!this.CompareTag("PenguinA") && this._currentPriority < 2 && Mathf.Abs(this.curPenguinNode.row - _node.row) < 3 && Mathf.Abs(this.curPenguinNode.col - _node.col) < 3
						&& Vector3.Distance(new Vector2(this.curPenguinNode.row, this.curPenguinNode.col), new Vector2(_node.row, _node.col)) < Vector3.Distance(new Vector2(this.curPenguinNode.row, this.curPenguinNode.col), new Vector2(this._targetRow[0], this._targetCol[0])))
					{
						this._target = _node.charObj;
						this._targetRow[0] = _node.row;
						this._targetCol[0] = _node.col;

						if (this._target != null)
						{
							if (this._enemyPenguinScript == null)
							{
								this._enemyPenguinScript = this._target.GetComponent<PenguinAB>();
							}
						}

						this._currentPriority = 2;
					}
					break;
				case NodeCharacter.PenguinB:
					if (!this.CompareTag("PenguinB") && this._currentPriority < 2 && Mathf.Abs(this.curPenguinNode.row - _node.row) < 3 && Mathf.Abs(this.curPenguinNode.col - _node.col) < 3
						&& Vector3.Distance(new Vector2(this.curPenguinNode.row, this.curPenguinNode.col), new Vector2(_node.row, _node.col)) < Vector3.Distance(new Vector2(this.curPenguinNode.row, this.curPenguinNode.col), new Vector2(this._targetRow[0], this._targetCol[0])))
					{
						this._target = _node.charObj;
						this._targetRow[0] = _node.row;
						this._targetCol[0] = _node.col;

						if (this._target != null)
						{
							if (this._enemyPenguinScript == null)
							{
								this._enemyPenguinScript = this._target.GetComponent<PenguinAB>();
							}
						}

						this._currentPriority = 2;
					}
					break;
				case NodeCharacter.Player:
					// The player, at priority 1, can replace only an empty choice, so a penguin
					// already chasing a rival at priority 2 ignores the player.
					if (this._currentPriority < 1 && _node.charObj.GetComponent<Player>().curState != PlayerStateType.Die)
					{
						this._target = _node.charObj;
						this._targetRow[1] = _node.row;
						this._targetCol[1] = _node.col;

						if (this._target != null)
						{
							if (this._playerScript == null)
							{
								this._playerScript = this._target.GetComponent<Player>();
							}
						}

						if (this._currentPriority != 1)
						{
							this._currentPriority = 1;
						}
					}
					break;
				case NodeCharacter.Duckchun:
					if (this._currentPriority < 1 && _node.charObj.GetComponent<Player>().curState != PlayerStateType.Die)
					{
						this._target = _node.charObj;
						this._targetRow[1] = _node.row;
						this._targetCol[1] = _node.col;

						if (this._target != null)
						{
							if (this._playerScript == null)
							{
								this._playerScript = this._target.GetComponent<Player>();
							}
						}

						if (this._currentPriority != 1)
						{
							this._currentPriority = 1;
						}
					}
					break;
				default:
					break;
			}
		}
		else
		{
			// With police near, any penguin target is abandoned. The player is then chased at
			// priority 4, which no other branch can outrank.
			if (this._target != null)
			{
				if (this._target.CompareTag("PenguinA") || this._target.CompareTag("PenguinB"))
				{
					if (this._enemyPenguinScript != null)
					{
						this._enemyPenguinScript = null;
					}
					this._target = null;
				}
			}

			switch (_node.GetNodeCharacter())
			{
				case NodeCharacter.Player:
					if (this._currentPriority < 4 && _node.charObj.GetComponent<Player>().curState != PlayerStateType.Die)
					{
						// The target is always the GameManager's player object, even when the seen
						// node holds Duckchun.
						this._target = this._gameManager.player;
						this._targetRow[1] = _node.row;
						this._targetCol[1] = _node.col;

						if (this._target != null)
						{
							if (this._playerScript == null)
							{
								this._playerScript = this._target.GetComponent<Player>();
							}
						}

						if (this._currentPriority != 4)
						{
							this._currentPriority = 4;
						}
					}
					break;
				case NodeCharacter.Duckchun:
					if (this._currentPriority < 4 && _node.charObj.GetComponent<Player>().curState != PlayerStateType.Die)
					{
						this._target = this._gameManager.player;
						this._targetRow[1] = _node.row;
						this._targetCol[1] = _node.col;

						if (this._target != null)
						{
							if (this._playerScript == null)
							{
								this._playerScript = this._target.GetComponent<Player>();
							}
						}

						if (this._currentPriority != 4)
						{
							this._currentPriority = 4;
						}
					}
					break;
				default:
					break;
			}
		}
		#endregion
	}

	// Search Distance를 표시.
	void OnDrawGizmos()
	{
		#region PenguinAB 일때 코드
		// Scanned nodes are drawn as flat 2x2 magenta squares. The path is drawn as red segments
		// between consecutive nodes, raised 2 units above the ground.
		Gizmos.color = Color.magenta;
		for (int i = 0; i < this._list.Count; i++)
		{
			Gizmos.DrawCube(this._list[i].position, new Vector3(2, 0, 2));
		}

		if (this.pathArray == null)
		{
			return;
		}
		if (this.pathArray.Count > 0)
		{
			int cnt = 1;
			for (int i = 0; i < this.pathArray.Count; i++)
			{
				if (cnt < this.pathArray.Count)
				{
					Node nextNode = (Node)this.pathArray[cnt];
					Debug.DrawLine(((Node)this.pathArray[i]).position + Vector3.up * 2, nextNode.position + Vector3.up * 2, Color.red);
					cnt++;
				}
			}
		}
		#endregion
	}

	public override IEnumerator GoHome()
	{
		// goalNode is cleared so a patrol penguin takes a fresh goal from its queue. The teleport
		// home happens 1.333 seconds after Idle is requested.
		this.goalNode = null;
		this.stateMachine.ChangeState(PenguinABState.Idle.instance);
		yield return new WaitForSeconds(1.333f);
		_transform.position = _homePosition;
		_transform.localRotation = _homeRotation;
		this.stateMachine.ChangeState(PenguinABState.Idle.instance);
	}
	#endregion
}

namespace PenguinABState
{
	/// <summary>
	/// One shared instance serves every penguin, so index, node and targetDist are only scratch
	/// values. Each is written and read within a single call.
	/// </summary>
	public class Idle : State<PenguinAB>
	{
		#region Variables
		private int index;
		private Node node;
		private float targetDist;
		#endregion

		#region Properties
		private static Idle _ins = null;
		public static Idle instance
		{
			get
			{
				if (_ins == null)
				{
					_ins = new Idle();
				}
				return _ins;
			}
		}
		#endregion

		#region Pacman State Machine
		public override void Enter(PenguinAB penguinAB)
		{
			penguinAB.curState = PenguinStateType.Idle;
			this.targetDist = 0.0f;

			#region PenguinAB 일때 코드
			this.PositionSetting(penguinAB);

			if (penguinAB.GetTarget())
			{
				// Coming back from Look or Targetting, Mongdang-type targets keep a notice mark,
				// and any other target clears it.
				if (penguinAB.prevState == PenguinStateType.Look || penguinAB.prevState == PenguinStateType.Targetting)
				{
					if (penguinAB.GetTarget().CompareTag("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
					{
						penguinAB.ShowNoticeMark(false, false);
					}
					else
					{
						penguinAB.EmptyNoticeMark();
					}
				}
			}
			penguinAB.RotationNoticeMark();
			penguinAB.SetSearchDistance(3);
			penguinAB.SetTarget(null);
			penguinAB.InitPlayerTargetRowCol();
			penguinAB.InitPenguinTargetRowCol();

			if (penguinAB.GetEnemyPenguin() != null)
			{
				penguinAB.SetEnemyPenguin(null);
			}

			if (penguinAB.GetPlayer() != null)
			{
				penguinAB.SetPlayer(null);
			}

			// Nulling the path lets the wait loop in IdleGetGoalPath pass at once.
			penguinAB.pathArray = null;
			penguinAB.SetCurrentPriority(0);
			// Marks the current tile as holding this penguin before the goal search starts.
			penguinAB.curPenguinNode.charObj = penguinAB.gameObject;
			penguinAB.StartCoroutine("IdleGetGoalPath", false);

			if (penguinAB.GetTarget() != null)
			{
				Debug.Log(penguinAB.GetIsMoveTo());
			}

			// A step tween may still be running when Idle is entered, so the walk animation is
			// kept until it finishes.
			if (!penguinAB.GetIsMoveTo())
			{
				penguinAB.anim.SetBool("Walk", false);
				penguinAB.anim.SetBool("Idle", true);
				penguinAB.anim.CrossFade("Idle", 0.1f);
			}
			else
			{
				penguinAB.anim.SetBool("Idle", false);
				penguinAB.anim.SetBool("Walk", true);
				penguinAB.anim.CrossFade("Walk", 0.1f);
			}
			#endregion
		}

		public override void Excute(PenguinAB penguinAB)
		{
			#region Player.
			// Tile and occupancy updates wait until a step ends, so the penguin is never booked
			// onto a tile it is still crossing.
			if (penguinAB.GetIsMoveTo() == false)
			{
				this.PositionSetting(penguinAB);
				this.SetType(penguinAB);
				if (!penguinAB.anim.GetBool("Idle"))
				{
					penguinAB.anim.SetBool("Walk", false);
					penguinAB.anim.SetBool("Idle", true);
					penguinAB.anim.CrossFade("Idle", 0.1f);
				}
			}
			#endregion

			#region PenguinAB 일때 코드
			if (penguinAB.GetTarget() != null)
			{
				Node tempNode = Singleton<GridManager>.Instance.GetNode(penguinAB.GetTarget().transform.position);
				this.targetDist = Vector3.Distance(penguinAB.curPenguinNode.position, tempNode.position);

				// A target within 7.5 units of the current tile stops all movement. Mongdang-type
				// targets lead to Look. A rival penguin leads to Targetting only when no police
				// are present.
				if (targetDist <= 7.5f)
				{
					penguinAB.StopCoroutine("MovePath");
					penguinAB.transform.DOKill();
					penguinAB.SetIsMoveTo(false);

					if (penguinAB.GetTarget().CompareTag("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
					{
						penguinAB.GetFSM().ChangeState(Look.instance);
					}
					else if (penguinAB.GetTarget().CompareTag("PenguinA"))
					{
						if (penguinAB.CompareTag("PenguinB") && !penguinAB.GetIsExistPolice() && !penguinAB.GetIsMoveTo())
						{
							penguinAB.GetFSM().ChangeState(Targetting.instance);
						}
					}
					else if (penguinAB.GetTarget().CompareTag("PenguinB"))
					{
						if (penguinAB.CompareTag("PenguinA") && !penguinAB.GetIsExistPolice() && !penguinAB.GetIsMoveTo())
						{
							penguinAB.GetFSM().ChangeState(Targetting.instance);
						}
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Records Idle as the previous state, which the next Enter reads for its notice-mark check
		/// and tile bookkeeping.
		/// </summary>
		public override void Exit(PenguinAB penguinAB)
		{
			penguinAB.StopCoroutine("IdleGetGoalPath");
			penguinAB.transform.DOKill();
			penguinAB.SetIsMoveTo(false);
			penguinAB.prevState = PenguinStateType.Idle;

			if (penguinAB.anim.GetBool("Idle"))
			{
				penguinAB.anim.SetBool("Idle", false);
			}
			if (penguinAB.anim.GetBool("Walk"))
			{
				penguinAB.anim.SetBool("Walk", false);
			}

			penguinAB.EmptyNoticeMark();
		}
		#endregion

		#region Methods
		// Idle state 가 될 때 Penguin 정보 작성
		void PositionSetting(PenguinAB penguinAB)
		{
			#region PenguinAB 일때 코드
			// On the first Idle after Start, prevState is None and both tiles are set to the
			// grid's node. Later, the tiles shift only when the index changes, so prevPenguinNode
			// holds the last different tile.
			this.index = Singleton<GridManager>.Instance.GetGridIndex(penguinAB.GetTransform().position);
			this.node = Singleton<GridManager>.Instance.GetNode(this.index);

			if (penguinAB.prevState == PenguinStateType.None)
			{
				penguinAB.prevPenguinNode = this.node;
				penguinAB.curPenguinNode = this.node;
			}
			else
			{
				if (penguinAB.curPenguinNode.index != this.index)
				{
					penguinAB.prevPenguinNode = penguinAB.curPenguinNode;
					penguinAB.curPenguinNode = this.node;
				}
			}
			#endregion
		}

		// Node Type
		void SetType(PenguinAB penguinAB)
		{
			#region PenguinAB 일때 코드
			// Claims the current tile only if it is empty, so another character's claim is not
			// overwritten.
			if (penguinAB.curPenguinNode.GetNodeCharacter() == NodeCharacter.Empty)
			{
				if (penguinAB.CompareTag("PenguinA"))
				{
					penguinAB.curPenguinNode.SetNodeCharacter(NodeCharacter.PenguinA);
				}
				else if (penguinAB.CompareTag("PenguinB"))
				{
					penguinAB.curPenguinNode.SetNodeCharacter(NodeCharacter.PenguinB);
				}
				penguinAB.curPenguinNode.charObj = penguinAB.gameObject;
			}

			// The old tile is released only if it still shows this penguin's kind and is a
			// different tile. Moving from tile 12 to 13 claims 13, empties 12, and sets prev to
			// 13, so the release happens once per move.
			if ((penguinAB.CompareTag("PenguinA") && penguinAB.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinA)
				|| (penguinAB.CompareTag("PenguinB") && penguinAB.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinB))
			{
				if (penguinAB.prevPenguinNode.index != penguinAB.curPenguinNode.index)
				{
					penguinAB.prevPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
					penguinAB.prevPenguinNode.charObj = null;
				}
			}

			penguinAB.prevPenguinNode = penguinAB.curPenguinNode;
			#endregion
		}
		#endregion
	}
}
