/*
 * Gives a grid-bound penguin character its sight and the feedback around it. CheckTarget snaps the
 * transform's heading to one of eight grid directions through SelectDirection. It then tests the
 * side cells and a cone or square of cells that way, and passes each cell that survives to the
 * virtual SelectTarget. VisiblePlace and ConfirmVisibleNode share a per-call list of blocking
 * cells and a set of hidden "row,col" keys, which every case empties before returning. Init must
 * run first, and curPenguinNode must be set before any sight check.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// Eight grid headings plus None. None is the first member, so a field of this type starts as None,
/// and CheckTarget's switch has no case for it.
/// </summary>
public enum CharacterDirection
{
	None,
	/// <summary>
	/// SelectDirection builds its test vectors with row on world x and col on world z, so Forward
	/// is the step to col+1.
	/// </summary>
	Forward,
	/// <summary>
	/// Offset (-1, +1) in (row, col): one row down, one column up.
	/// </summary>
	ForwardLeft,
	/// <summary>
	/// Offset (+1, +1) in (row, col).
	/// </summary>
	ForwardRight,
	/// <summary>
	/// Offset (0, -1), the reverse of Forward.
	/// </summary>
	Back,
	/// <summary>
	/// Offset (-1, -1) in (row, col).
	/// </summary>
	BackLeft,
	/// <summary>
	/// Offset (+1, -1) in (row, col).
	/// </summary>
	BackRight,
	/// <summary>
	/// Offset (-1, 0): the row index falls.
	/// </summary>
	Left,
	/// <summary>
	/// Offset (+1, 0): the row index rises.
	/// </summary>
	Right
}

/// <summary>
/// Extends Character with sight and alert logic. The _transform and anim members used here are not
/// declared in this class, so they come from the base type.
/// </summary>
public class Penguin : Character
{
	public AudioClip _lookSound;
	public AudioClip _fightSound;
	/// <summary>
	/// Plain reference behind GetTarget and SetTarget; nothing in this class chooses it.
	/// </summary>
	public GameObject _target;
	protected bool _isFar;
	/// <summary>
	/// Set to 2 by Init. CheckTarget takes its range as an argument and does not read this field,
	/// so callers must pass the value in themselves.
	/// </summary>
	protected int _searchDistance;
	/// <summary>
	/// Starts at 0 in Init; here it is only stored and returned.
	/// </summary>
	protected int _currentPriority;
	/// <summary>
	/// True while a DOPunchScale on the notice mark is running, so ShowNoticeMark does not start a
	/// second punch on top of it. The tween's OnComplete clears it.
	/// </summary>
	private bool _isPunchScale;
	protected GridManager _gridManager;
	/// <summary>
	/// Gate flag. SetIsCheck(false) and OffCheckTarget clear it, and a WaitActiveCheck coroutine
	/// sets it back to true after a delay.
	/// </summary>
	protected bool _isCheck;
	public AudioSource _audio;
	/// <summary>
	/// Heading last chosen by SelectDirection. IsVisbleIncline reads it in the middle of a scan, so
	/// it must already hold the current heading when ConfirmVisibleNode runs.
	/// </summary>
	protected CharacterDirection _direction;
	/// <summary>
	/// Copied from _direction at the end of every CheckTarget case, so it holds the heading of the
	/// last completed sight check.
	/// </summary>
	protected CharacterDirection _prevDirection;
	protected Player _playerScript;
    public TextMeshPro _noticeMark;
    public Transform _noticeMarkTransform;

	/// <summary>
	/// Two slots per array. InitPenguinTargetRowCol writes slot 0 and InitPlayerTargetRowCol writes
	/// slot 1, each to 10000 in both row and column.
	/// </summary>
	protected int[] _targetRow = new int[2];
	protected int[] _targetCol = new int[2];
	protected PenguinRepository _repository = new PenguinRepository ();
	protected List<Node> surroundNode = new List<Node> ();
	protected List<Node> movableNode = new List<Node> ();
	/// <summary>
	/// Cell the penguin stands on. Every offset in CheckTarget, VisiblePlace and SelectDirection is
	/// taken from its row and col, so it must be assigned before any of them runs.
	/// </summary>
	[System.NonSerialized]
	public Node curPenguinNode;
	[System.NonSerialized]
	public Node prevPenguinNode;
	public PenguinStateType prevState;
	public PenguinStateType curState;
	/// <summary>
	/// Cells found to block sight during the current CheckTarget, stored with row in x and col in
	/// y. VisiblePlace appends to it while scanning, and ConfirmVisibleNode compares each later
	/// cell against every entry. It is emptied at the end of each case.
	/// </summary>
	private List<Vector2> _obstacles = new List<Vector2> ();
	/// <summary>
	/// Set of hidden cells keyed "row,col", for example "4,7". Every stored value is true and only
	/// the presence of a key matters. Dictionary.Add throws on a key already present, which is why
	/// VisiblePlace and ConfirmVisibleNode test ContainsKey before adding.
	/// </summary>
	private Dictionary<string,bool> _dontVisbleNodes = new Dictionary<string,bool> ();
	/// <summary>
	/// Public list that is emptied at the start of every CheckTarget, so its contents last only
	/// until the next sight check.
	/// </summary>
	public List<Node> _list = new List<Node> ();
	public List<Vector2> _patrolPositions = new List<Vector2> ();
	public Queue<Node> _patrolNodes = new Queue<Node> ();
	/// <summary>
	/// Base delay in seconds for re-arming _isCheck. SetIsCheck(false) waits _searchTime + 0.1 and
	/// OffCheckTarget waits _searchTime + 1, which is 2.1 s and 3 s with the default of 2.
	/// </summary>
	public float _searchTime = 2f;

	/// <summary>
	/// Runs the base initialisation first, then resolves the grid singleton, audio source and
	/// defaults. CheckTarget uses _gridManager without a null test, so it depends on this having
	/// run.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		// Keeps an Animator that is already assigned and only searches the children when none is
		// set.
		if (anim == null) {
			anim = GetComponentInChildren<Animator> ();
		}
		_gridManager = Singleton<GridManager>.Instance;
		_searchDistance = 2;
		_isPunchScale = false;
		// Sets the notice mark's fixed tilt before it is ever shown.
		RotationNoticeMark ();
		_audio = GetComponent<AudioSource> ();
		_currentPriority = 0;
	}

	public GameObject GetTarget ()
	{
		return _target;
	}

	public void SetTarget (GameObject gameObject)
	{
		_target = gameObject;
	}

	/// <summary>
	/// CheckTarget calls this for each cell it accepts, passing the cell. The body is empty, so a
	/// plain Penguin accepts nothing and subclasses decide what a seen cell means.
	/// </summary>
	public virtual void SelectTarget (Node _node)
	{
	}

	public Player GetPlayer(){
		return _playerScript;
	}

	public void SetPlayer(Player playerScript){
		_playerScript = playerScript;
	}

	/// <summary>
	/// Default route: yields a single value and ends.
	/// </summary>
	public virtual IEnumerator GoHome ()
	{
		yield return true;
	}

	/// <summary>
	/// Writes slot 1 of both arrays and leaves slot 0 to InitPenguinTargetRowCol, so the two slots
	/// can be reset independently.
	/// </summary>
	public void InitPlayerTargetRowCol ()
	{
		_targetRow [1] = 10000;
		_targetCol [1] = 10000;
	}

	public void InitPenguinTargetRowCol ()
	{
		_targetRow [0] = 10000;
		_targetCol [0] = 10000;
	}

	public void SetIsFar (bool isFar)
	{
		_isFar = isFar;
	}

	public bool GetIsFar ()
	{
		return _isFar;
	}

	/// <summary>
	/// Reads the mark's text length: 0 after EmptyNoticeMark and 1 after ShowNoticeMark, since "!"
	/// and "?" are single characters. Callers can use it to tell whether a mark is up.
	/// </summary>
	public int GetNoticeMarkLength ()
	{
		return _noticeMark.text.Length;
	}

	public void SetSearchDistance (int searchDistance)
	{
		_searchDistance = searchDistance;
	}

	public int GetSearchDistance ()
	{
		return _searchDistance;
	}

	public int GetCurrentPriority ()
	{
		return _currentPriority;
	}

	public void SetCurrentPriority (int priority)
	{
		_currentPriority = priority;
	}

	public bool GetIsCheck ()
	{
		return _isCheck;
	}

	/// <summary>
	/// Passing false also schedules re-arming: after _searchTime + 0.1 seconds, WaitActiveCheck
	/// sets _isCheck back to true. Passing true schedules nothing. Each false call starts its own
	/// coroutine, and no later call stops one that is already running.
	/// </summary>
	public void SetIsCheck (bool isCheck)
	{
		_isCheck = isCheck;
		if (!isCheck) {
			StartCoroutine (WaitActiveCheck (_searchTime + 0.1f));
		}
	}

	/// <summary>
	/// Works like SetIsCheck(false) but with the longer delay of _searchTime + 1 seconds, for
	/// example 3 s when _searchTime is 2.
	/// </summary>
	public void OffCheckTarget ()
	{
		_isCheck = false;
		StartCoroutine (WaitActiveCheck (_searchTime + 1));
	}



	/// <summary>
	/// Collects what the penguin sees within distance cells of curPenguinNode in its current
	/// heading. First it tests the two side cells across the heading, which may be offered directly
	/// or may hide a diagonal behind them. Then it scans a cone (straight headings) or a square
	/// (diagonal headings) nearest-first through VisiblePlace, and passes surviving non-Jumping
	/// cells to SelectTarget. Obstacles and hidden keys from earlier steps carry forward within the
	/// call, so the order of steps decides what can cover what.
	/// </summary>
	public void CheckTarget (int distance)
	{
		// _list is emptied at the start of every sight check.
		_list.Clear ();
		// The heading is refreshed first, because every case below reads _direction, and so does
		// IsVisbleIncline during the scan.
		_direction = SelectDirection ();
		switch (_direction) {
		case CharacterDirection.Forward:
			// Side cell at row+1. With f as the penguin's floor and g as the cell's, it counts as
			// blocking if any of three things holds: g >= f with a trigger or box, g >= f+1 with
			// no trigger, or g > f on an incline. Because && binds tighter than ||, the three
			// parts are joined by OR. Example: f=0 and an empty flat cell with g=1 meets the
			// second part, so it blocks.
			if (curPenguinNode.row + 1 < _gridManager.numOfRows) {
				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
					// The side cell is exactly one step up and is empty, flat and free of boxes.
					// It is still offered as a target unless it is Jumping.
					if (curPenguinNode.GetFloor () + 1 == _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty &&
					    _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Incline && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () != NodeCharacter.Box) {
						if (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetRightNode ());
						}

						// Behind a one-step rise, the forward-right diagonal is recorded as an
						// obstacle and hidden when it lies below the penguin. Example: f=1, side
						// g=2 and diagonal floor 0 give 1 > 0, so "row+1,col+1" is hidden. The Add
						// has no ContainsKey test; it relies on the set starting each call empty.
						if (curPenguinNode.col + 1 < _gridManager.numOfColumns && curPenguinNode.GetFloor () > _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetFloor ()) {
							_obstacles.Add (new Vector2 (curPenguinNode.row + 1, curPenguinNode.col + 1));
							_dontVisbleNodes.Add ((curPenguinNode.row + 1).ToString () + "," + (curPenguinNode.col + 1).ToString (), true);
						}
					} else {					
						// Any other blocking side cell is still offered when it is at most one
						// floor up, empty, not Jumping, and its Direction is not Right.
						if (curPenguinNode.GetFloor () + 1 >= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty &&
						    _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetDirection () != Direction.Right) {
							SelectTarget (curPenguinNode.GetRightNode ());
						}
						// The forward-right diagonal is hidden when the forward cell blocks under
						// the two-floor rule. That happens when the forward cell is two or more
						// floors up, holds a trigger or box at or above the penguin's floor, or is
						// a rising incline.
						if (curPenguinNode.col + 1 < _gridManager.numOfColumns) {
							if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty)
							    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () == NodeType.Incline)) {
								_obstacles.Add (new Vector2 (curPenguinNode.row + 1, curPenguinNode.col + 1));
								_dontVisbleNodes.Add ((curPenguinNode.row + 1).ToString () + "," + (curPenguinNode.col + 1).ToString (), true);
							}
						}
	
					}

				} else {
					// A non-blocking side cell is offered when it is at most one floor below.
					// Example: f=2 with g=1 gives 2 >= 2, so it is accepted; g=0 gives 1 >= 2, so
					// it is rejected.
					if (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () + 1 >= curPenguinNode.GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping)
						SelectTarget (curPenguinNode.GetRightNode ());
				}
			}
			// Mirror of the row+1 block for the row-1 side. Left replaces Right in the Direction
			// test, and the diagonal that may be hidden is forward-left.
			if (curPenguinNode.row - 1 >= 0) {
				

				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
					if (curPenguinNode.GetFloor () + 1 == _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty &&
					    _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Incline && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () != NodeCharacter.Box) {
						if (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetLeftNode ());
						}

						if (curPenguinNode.col + 1 < _gridManager.numOfColumns && curPenguinNode.GetFloor () > _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetFloor ()) {
							_obstacles.Add (new Vector2 (curPenguinNode.row - 1, curPenguinNode.col + 1));
							_dontVisbleNodes.Add ((curPenguinNode.row - 1).ToString () + "," + (curPenguinNode.col + 1).ToString (), true);
						}
					} else {
						// Counterpart of the rule on the other side: a blocking row-1 cell is
						// offered when it is reachable and its Direction is not Left.
						if (curPenguinNode.GetFloor () + 1 >= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty &&
						    _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetDirection () != Direction.Left) {
							SelectTarget (curPenguinNode.GetLeftNode ());
						}
						if (curPenguinNode.col + 1 < _gridManager.numOfColumns) {
							if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty)
							    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () == NodeType.Incline)) {
								_obstacles.Add (new Vector2 (curPenguinNode.row - 1, curPenguinNode.col + 1));
								_dontVisbleNodes.Add ((curPenguinNode.row - 1).ToString () + "," + (curPenguinNode.col + 1).ToString (), true);
							}
						}
					}

				} else {
					if (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () + 1 >= curPenguinNode.GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping)
						SelectTarget (curPenguinNode.GetLeftNode ());
				}
			}


			// Cone ahead toward col+1. r=0 runs neither inner loop, and r=1 and r=2 each cover
			// rows row-1 to row+1. From r=3 on, the cone spreads r-1 rows to each side, so with
			// distance 3 the columns hold 3, 3 and 5 cells. Nearer columns are scanned first, so
			// obstacles recorded there can hide cells farther out.
			for (int r = 0; r <= distance; r++) {
				// For r=1 the cells are row and row+1 (i=0..1), then row-1 (i=-1), all in column
				// col+1.
				if (r == 1) { 
					for (int i = 0; i <= r; i++) { 
						// The bounds tests come before VisiblePlace in the && chain, so
						// VisiblePlace only sees in-range indices. The Jumping test comes after
						// it, so a Jumping cell is still recorded as an obstacle or hidden even
						// though it is never offered.
						if (curPenguinNode.row + i < _gridManager.numOfRows && curPenguinNode.col + r < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row + i, curPenguinNode.col + r) && _gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r]);
						}
					}

					for (int i = -r; i < 0; i++) { 
						if (curPenguinNode.row + i >= 0 && curPenguinNode.col + r < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row + i, curPenguinNode.col + r) && _gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r]);
						}
					}

				} else {

					// For r >= 2 the rows span i = -(r-1) to r-1. Example: r=2 gives rows row-1,
					// row and row+1 in column col+2.
					for (int i = 0; i <= r - 1; i++) {
						if (curPenguinNode.row + i < _gridManager.numOfRows && curPenguinNode.col + r < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row + i, curPenguinNode.col + r) && _gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r]);
						}
					}

					for (int i = -(r - 1); i < 0; i++) { 
						if (curPenguinNode.row + i >= 0 && curPenguinNode.col + r < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row + i, curPenguinNode.col + r) && _gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r]);
						}
					}
				}
			}
			// Closing steps, repeated in every case: record the heading and empty both per-call
			// collections. This lets the next call start clean, so its unguarded Add calls cannot
			// meet a leftover key.
			_prevDirection = _direction;
			_obstacles.Clear ();
			_dontVisbleNodes.Clear ();
			break;
		// Diagonal heading (-row, +col). The two cells flanking the diagonal, forward (row, col+1)
		// and left (row-1, col), are tested with the two-floor rule. When both block, the corner
		// is sealed and only an incline flank can still be offered.
		case CharacterDirection.ForwardLeft:
			if (curPenguinNode.col + 1 < _gridManager.numOfColumns && curPenguinNode.row - 1 >= 0) {
				bool isBlocked = false;

				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () == NodeType.Incline)) {
					if ((curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box)) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
						// Inside a sealed corner, a flanking incline at or above the penguin's
						// floor is still offered.
						if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () == NodeType.Incline && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetLeftNode ());
						}
						if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () == NodeType.Incline && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetForwardNode ());
						}
						// Marks the corner as sealed, which skips the whole scan below.
						isBlocked = true;
					}
				}

				// Open corner. Flanks that block under the stricter one-floor rule, where an
				// incline at the same floor also counts, are recorded as obstacles before the
				// scan, so the diagonal cells behind them can be hidden.
				if (!isBlocked) {
					if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () == NodeType.Incline)) {
						_obstacles.Add (new Vector2 (curPenguinNode.row, curPenguinNode.col + 1));
					}

					if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
						_obstacles.Add (new Vector2 (curPenguinNode.row - 1, curPenguinNode.col));
					}



					// Scans a square of distance by distance cells up and to the left: columns
					// col+1 to col+distance, rows row-1 to row-distance. Example with distance 2:
					// (row-1,col+1), (row-2,col+1), (row-1,col+2), (row-2,col+2).
					for (int r = 1; r <= distance; r++) {
						for (int i = -1; i >= -distance; i--) {
							if (curPenguinNode.row + i >= 0 && curPenguinNode.col + r < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row + i, curPenguinNode.col + r) && _gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r].GetNodeType () != NodeType.Jumping) {
								SelectTarget (_gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r]);
							}
						}
					}
	

					// The flanking cells are checked after the square, each through VisiblePlace
					// like the scanned cells.
					if (curPenguinNode.row - 1 >= 0 && VisiblePlace (curPenguinNode.row - 1, curPenguinNode.col) && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
						SelectTarget (curPenguinNode.GetLeftNode ());
					}

					if (curPenguinNode.col + 1 < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row, curPenguinNode.col + 1) && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping) {
						SelectTarget (curPenguinNode.GetForwardNode ());
					}

					// The forward-right cell is offered when it can be reached past the forward
					// cell. Both cells must be within one floor of the penguin, empty and free of
					// boxes, and the diagonal must not be Jumping or have Direction None or Right.
					// Example: with f=1, floors 0, 1 and 2 pass the range test and 3 fails.
					if (curPenguinNode.row + 1 < _gridManager.numOfRows && curPenguinNode.col + 1 < _gridManager.numOfColumns && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () != NodeCharacter.Box
					    && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetFloor () + 1 
					    && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetNodeCharacter () != NodeCharacter.Box
					    && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetDirection () != Direction.None && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetDirection () != Direction.Right) {
						SelectTarget (curPenguinNode.GetForwardRightNode ());
					}

					// The same test on the other side uses the left cell and the back-left cell
					// (row-1, col-1), and rejects Direction None or Left.
					if (curPenguinNode.row - 1 >= 0 && curPenguinNode.col - 1 >= 0 && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () != NodeCharacter.Box
					    && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetFloor () + 1 
					    && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetNodeCharacter () != NodeCharacter.Box
					    && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetDirection () != Direction.None && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetDirection () != Direction.Left) {
						SelectTarget (curPenguinNode.GetBackLeftNode ());
					}
				}
			}
			_prevDirection = _direction;
			_obstacles.Clear ();
			_dontVisbleNodes.Clear ();
			break;
		// Mirror of ForwardLeft for heading (+row, +col), with the right cell (row+1, col) as the
		// second flank.
		case CharacterDirection.ForwardRight:
			if (curPenguinNode.col + 1 < _gridManager.numOfColumns && curPenguinNode.row + 1 < _gridManager.numOfRows) {
				bool isBlocked = false;

				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () == NodeType.Incline)) {
					if ((curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box)) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
						// Inside a sealed corner, a rising right or forward incline is still
						// offered.
						if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () == NodeType.Incline && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetRightNode ());
						}
						if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () == NodeType.Incline && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetForwardNode ());
						}
						isBlocked = true;

					}
				}

				// Open corner: blocking flanks are recorded as obstacles before the square scan,
				// as in ForwardLeft.
				if (!isBlocked) {
					if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () == NodeType.Incline)) {
						_obstacles.Add (new Vector2 (curPenguinNode.row, curPenguinNode.col + 1));
					}

					if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
						_obstacles.Add (new Vector2 (curPenguinNode.row + 1, curPenguinNode.col));
					}

					// Scans a square down and to the right: rows row+1 to row+distance and columns
					// col+1 to col+distance. Here the r loop walks rows and the i loop walks
					// columns.
					for (int r = 1; r <= distance; r++) {
						for (int i = 1; i <= distance; i++) {
							if (curPenguinNode.row + r < _gridManager.numOfRows && curPenguinNode.col + i < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row + r, curPenguinNode.col + i) && _gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i].GetNodeType () != NodeType.Jumping) {
								SelectTarget (_gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i]);
							}
						}
					}

					if (curPenguinNode.row + 1 < _gridManager.numOfRows && VisiblePlace (curPenguinNode.row + 1, curPenguinNode.col) && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
						SelectTarget (curPenguinNode.GetRightNode ());
					}

					if (curPenguinNode.col + 1 < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row, curPenguinNode.col + 1) && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping) {
						SelectTarget (curPenguinNode.GetForwardNode ());
					}

					// The forward-left cell (row-1, col+1) is offered past the forward cell, using
					// the same one-floor window as in ForwardLeft, and rejects Direction None or
					// Left.
					if (curPenguinNode.row - 1 >= 0 && curPenguinNode.col + 1 < _gridManager.numOfColumns && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () != NodeCharacter.Box
					    && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetFloor () + 1 
					    && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetDirection () != Direction.None && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetDirection () != Direction.Left) {
						SelectTarget (curPenguinNode.GetForwardLeftNode ());
					}

					// The back-right cell (row+1, col-1) is offered past the right cell. The right
					// cell must be at the penguin's floor or one below (f >= g and f <= g+1). The
					// diagonal uses the full one-floor window and rejects Direction Back or Right.
					if (curPenguinNode.row + 1 < _gridManager.numOfRows && curPenguinNode.col - 1 >= 0 && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () != NodeCharacter.Box
					    && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetDirection () != Direction.Back && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetDirection () != Direction.Right) {
						SelectTarget (curPenguinNode.GetBackRightNode ());
					}
				}
			}
			_prevDirection = _direction;
			_obstacles.Clear ();
			_dontVisbleNodes.Clear ();
			break;
		// Back heading (-col). It tests the same two side cells as Forward (row+1 and row-1), but
		// the diagonals that may be hidden sit at col-1 instead of col+1.
		case CharacterDirection.Back:
			if (curPenguinNode.row + 1 < _gridManager.numOfRows) {

				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
					if (curPenguinNode.GetFloor () + 1 == _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty &&
					    _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Incline && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () != NodeCharacter.Box) {
						if (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetRightNode ());
						}

						// Behind a one-step rise on the row+1 side, the back-right diagonal
						// (row+1, col-1) is hidden when it lies below the penguin.
						if (curPenguinNode.col - 1 >= 0 && curPenguinNode.GetFloor () > _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetFloor ()) {
							_obstacles.Add (new Vector2 (curPenguinNode.row + 1, curPenguinNode.col - 1));
							_dontVisbleNodes.Add ((curPenguinNode.row + 1).ToString () + "," + (curPenguinNode.col - 1).ToString (), true);
						}
					} else {
						if (curPenguinNode.GetFloor () + 1 >= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty &&
						    _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetDirection () != Direction.Right) {
							SelectTarget (curPenguinNode.GetRightNode ());
						}
						// The back-right diagonal is also hidden when the back cell (row, col-1)
						// blocks under the two-floor rule.
						if (curPenguinNode.col - 1 >= 0) {
							if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty)
							    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () == NodeType.Incline)) {
								_obstacles.Add (new Vector2 (curPenguinNode.row + 1, curPenguinNode.col - 1));
								_dontVisbleNodes.Add ((curPenguinNode.row + 1).ToString () + "," + (curPenguinNode.col - 1).ToString (), true);
							}
						}
	
					}

				} else {
					if (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () + 1 >= curPenguinNode.GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping)
						SelectTarget (curPenguinNode.GetRightNode ());
				}
			}


			// Mirror for the row-1 side, where the diagonal is back-left (row-1, col-1) and
			// Direction Left is rejected.
			if (curPenguinNode.row - 1 >= 0) {
				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
					if (curPenguinNode.GetFloor () + 1 == _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty &&
					    _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Incline && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () != NodeCharacter.Box) {
						if (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetLeftNode ());
						}

						if (curPenguinNode.col - 1 >= 0 && curPenguinNode.GetFloor () > _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetFloor ()) {
							_obstacles.Add (new Vector2 (curPenguinNode.row - 1, curPenguinNode.col - 1));
							_dontVisbleNodes.Add ((curPenguinNode.row - 1).ToString () + "," + (curPenguinNode.col - 1).ToString (), true);
						}
					} else {
						if (curPenguinNode.GetFloor () + 1 >= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty &&
						    _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetDirection () != Direction.Left) {
							SelectTarget (curPenguinNode.GetLeftNode ());
						}
						if (curPenguinNode.col - 1 >= 0) {
							if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty)
							    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () == NodeType.Incline)) {
								_obstacles.Add (new Vector2 (curPenguinNode.row - 1, curPenguinNode.col - 1));
								_dontVisbleNodes.Add ((curPenguinNode.row - 1).ToString () + "," + (curPenguinNode.col - 1).ToString (), true);
							}
						}
	
					}

				} else {
					if (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () + 1 >= curPenguinNode.GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping)
						SelectTarget (curPenguinNode.GetLeftNode ());
				}
			}



			// Cone behind, toward col-1, with the same shape as Forward's: r=-1 and r=-2 cover
			// rows row-1 to row+1, and r=-3 covers row-2 to row+2. Unlike Forward, this loop
			// starts at -1.
			for (int r = -1; r >= -distance; r--) {
				if (r == -1) { 
					// For r=-1 the cells are row and row+1, then row-1, all in column col-1.
					for (int i = 0; i <= -r; i++) { 
						if (curPenguinNode.row + i < _gridManager.numOfRows && curPenguinNode.col + r >= 0 && VisiblePlace (curPenguinNode.row + i, curPenguinNode.col + r) && _gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r]);
						}
					}

					for (int i = r; i < 0; i++) { 
						if (curPenguinNode.row + i >= 0 && curPenguinNode.col + r >= 0 && VisiblePlace (curPenguinNode.row + i, curPenguinNode.col + r) && _gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r]);
						}
					}

				} else {
					// For r <= -2 the upper rows run i = 0 to -(r+1). Example: r=-2 gives i=0..1
					// here and i=-1 in the loop below.
					for (int i = 0; i <= -(r + 1); i++) {
						if (curPenguinNode.row + i < _gridManager.numOfRows && curPenguinNode.col + r >= 0 && VisiblePlace (curPenguinNode.row + i, curPenguinNode.col + r) && _gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r]);
						}
					}

					for (int i = r + 1; i < 0; i++) { 
						if (curPenguinNode.row + i >= 0 && curPenguinNode.col + r >= 0 && VisiblePlace (curPenguinNode.row + i, curPenguinNode.col + r) && _gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r]);
						}
					}
				}
			}
			_prevDirection = _direction;
			_obstacles.Clear ();
			_dontVisbleNodes.Clear ();
			break;
		// BackLeft heading (-row, -col). The flanks are the back cell (row, col-1) and the left
		// cell (row-1, col), with the same sealed-corner rule as ForwardLeft.
		case CharacterDirection.BackLeft:
			if (curPenguinNode.col - 1 >= 0 && curPenguinNode.row - 1 >= 0) {
				bool isBlocked = false;

				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () == NodeType.Incline)) {
					if ((curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box)) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
						if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () == NodeType.Incline && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetLeftNode ());
						}
						if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () == NodeType.Incline && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetBackNode ());
						}
						isBlocked = true;
					}
				}

				// Open corner: blocking flanks are recorded as obstacles before the square scan.
				if (!isBlocked) {
					if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () == NodeType.Incline)) {
						_obstacles.Add (new Vector2 (curPenguinNode.row, curPenguinNode.col - 1));
					}

					if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
						_obstacles.Add (new Vector2 (curPenguinNode.row - 1, curPenguinNode.col));
					}

					// Scans a square up and back: rows row-1 to row-distance and columns col-1 to
					// col-distance.
					for (int r = -1; r >= -distance; r--) {
						for (int i = -1; i >= -distance; i--) {
							if (curPenguinNode.row + i >= 0 && curPenguinNode.col + r >= 0 && VisiblePlace (curPenguinNode.row + i, curPenguinNode.col + r) && _gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r].GetNodeType () != NodeType.Jumping) {
								SelectTarget (_gridManager.nodes [curPenguinNode.row + i, curPenguinNode.col + r]);
							}
						}
					}

					if (curPenguinNode.row - 1 >= 0 && VisiblePlace (curPenguinNode.row - 1, curPenguinNode.col) && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
						SelectTarget (curPenguinNode.GetLeftNode ());
					}

					if (curPenguinNode.col - 1 >= 0 && VisiblePlace (curPenguinNode.row, curPenguinNode.col - 1) && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping) {
						SelectTarget (curPenguinNode.GetBackNode ());
					}

					// The forward-left cell (row-1, col+1) is offered past the left cell, and
					// rejects Direction None or Left.
					if (curPenguinNode.row - 1 >= 0 && curPenguinNode.col + 1 < _gridManager.numOfColumns && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () != NodeCharacter.Box
					    && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetFloor () + 1 
					    && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetDirection () != Direction.None && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetDirection () != Direction.Left) {
						SelectTarget (curPenguinNode.GetForwardLeftNode ());
					}

					// The back-right cell (row+1, col-1) is offered past the back cell, and
					// rejects Direction Back or Right.
					if (curPenguinNode.row + 1 < _gridManager.numOfRows && curPenguinNode.col - 1 >= 0 && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () != NodeCharacter.Box
					    && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetFloor () + 1 
					    && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetDirection () != Direction.Back && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetDirection () != Direction.Right) {
						SelectTarget (curPenguinNode.GetBackRightNode ());
					}
				}
			}
			_prevDirection = _direction;
			_obstacles.Clear ();
			_dontVisbleNodes.Clear ();
			break;
		// BackRight heading (+row, -col). The flanks are the back cell and the right cell (row+1,
		// col).
		case CharacterDirection.BackRight:
			if (curPenguinNode.col - 1 >= 0 && curPenguinNode.row + 1 < _gridManager.numOfRows) {
				bool isBlocked = false;

				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () == NodeType.Incline)) {
					if ((curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box)) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
						if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () == NodeType.Incline && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetRightNode ());
						}
						if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () == NodeType.Incline && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetBackNode ());
						}
						isBlocked = true;

					}
				}

				// Open corner: blocking flanks are recorded as obstacles before the square scan.
				if (!isBlocked) {
					if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () == NodeType.Incline)) {
						_obstacles.Add (new Vector2 (curPenguinNode.row, curPenguinNode.col - 1));
					}

					if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
					    || (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
						_obstacles.Add (new Vector2 (curPenguinNode.row + 1, curPenguinNode.col));
					}


					// Scans a square down and back: rows row+1 to row+distance and columns col-1
					// to col-distance.
					for (int r = 1; r <= distance; r++) {
						for (int i = -1; i >= -distance; i--) {
							if (curPenguinNode.row + r < _gridManager.numOfRows && curPenguinNode.col + i >= 0 && VisiblePlace (curPenguinNode.row + r, curPenguinNode.col + i) && _gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i].GetNodeType () != NodeType.Jumping) {
								SelectTarget (_gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i]);
							}
						}
					}

					if (curPenguinNode.row + 1 < _gridManager.numOfRows && VisiblePlace (curPenguinNode.row + 1, curPenguinNode.col) && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () != NodeType.Jumping) {
						SelectTarget (curPenguinNode.GetRightNode ());
					}

					if (curPenguinNode.col - 1 >= 0 && VisiblePlace (curPenguinNode.row, curPenguinNode.col - 1) && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping) {
						SelectTarget (curPenguinNode.GetBackNode ());
					}

					// The forward-right cell is offered past the right cell, and rejects Direction
					// None or Right.
					if (curPenguinNode.row + 1 < _gridManager.numOfRows && curPenguinNode.col + 1 < _gridManager.numOfColumns && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () != NodeCharacter.Box
					    && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetDirection () != Direction.None && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetDirection () != Direction.Right) {
						SelectTarget (curPenguinNode.GetForwardRightNode ());
					}

					// The back-left cell (row-1, col-1) is offered past the back cell, and rejects
					// Direction Back or Left.
					if (curPenguinNode.row - 1 >= 0 && curPenguinNode.col - 1 >= 0 && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () != NodeCharacter.Box
					    && curPenguinNode.GetFloor () >= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetFloor () - 1 && curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetFloor () + 1  
					    && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetDirection () != Direction.Back && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetDirection () != Direction.Left) {
						SelectTarget (curPenguinNode.GetBackLeftNode ());
					}
				}
			}
			_prevDirection = _direction;
			_obstacles.Clear ();
			_dontVisbleNodes.Clear ();
			break;
		// Left heading (-row). The side cells are now the forward cell (row, col+1) and the back
		// cell (row, col-1), and the diagonals that may be hidden sit at row-1.
		case CharacterDirection.Left:
			if (curPenguinNode.col + 1 < _gridManager.numOfColumns) {
	
				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () == NodeType.Incline)) {
					if (curPenguinNode.GetFloor () + 1 == _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty &&
					    _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Incline && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () != NodeCharacter.Box) {
						if (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetForwardNode ());
						}

						if (curPenguinNode.row - 1 >= 0 && curPenguinNode.GetFloor () > _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col + 1].GetFloor ()) {
							_obstacles.Add (new Vector2 (curPenguinNode.row - 1, curPenguinNode.col + 1));
							_dontVisbleNodes.Add ((curPenguinNode.row - 1).ToString () + "," + (curPenguinNode.col + 1).ToString (), true);
						}
					} else {
						// Here the forward side cell is rejected when its Direction is None. The
						// Forward case instead rejects Right on its row+1 side.
						if (curPenguinNode.GetFloor () + 1 >= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty &&
						    _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetDirection () != Direction.None) {
							SelectTarget (curPenguinNode.GetForwardNode ());
						}
						if (curPenguinNode.row - 1 >= 0) {
							if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
							    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
								_obstacles.Add (new Vector2 (curPenguinNode.row - 1, curPenguinNode.col + 1));
								_dontVisbleNodes.Add ((curPenguinNode.row - 1).ToString () + "," + (curPenguinNode.col + 1).ToString (), true);
							}
						}
	
					}

				} else {
					if (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () + 1 >= curPenguinNode.GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping)
						SelectTarget (curPenguinNode.GetForwardNode ());
				}
			}


			// The back side cell follows the same rules, with Direction Back rejected in the
			// second branch.
			if (curPenguinNode.col - 1 >= 0) {
				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () == NodeType.Incline)) {
					if (curPenguinNode.GetFloor () + 1 == _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty &&
					    _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Incline && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () != NodeCharacter.Box) {
						if (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetBackNode ());
						}

						if (curPenguinNode.row - 1 >= 0 && curPenguinNode.GetFloor () > _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col - 1].GetFloor ()) {
							_obstacles.Add (new Vector2 (curPenguinNode.row - 1, curPenguinNode.col - 1));
							_dontVisbleNodes.Add ((curPenguinNode.row - 1).ToString () + "," + (curPenguinNode.col - 1).ToString (), true);
						}
					} else {
						if (curPenguinNode.GetFloor () + 1 >= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty &&
						    _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetDirection () != Direction.Back) {
							SelectTarget (curPenguinNode.GetBackNode ());
						}
						if (curPenguinNode.row - 1 >= 0) {
							if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
							    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row - 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
								_obstacles.Add (new Vector2 (curPenguinNode.row - 1, curPenguinNode.col - 1));
								_dontVisbleNodes.Add ((curPenguinNode.row - 1).ToString () + "," + (curPenguinNode.col - 1).ToString (), true);
							}
						}
	
					}
				} else {
					if (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () + 1 >= curPenguinNode.GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping)
						SelectTarget (curPenguinNode.GetBackNode ());
				}
			}		


			// Cone toward row-1. Here r is the row offset and i the column offset, with the same
			// widths of 3, 3 and then 5 as the other straight headings.
			for (int r = -1; r >= -distance; r--) {
				if (r == -1) { 
					for (int i = 0; i <= -r; i++) { 
						// For r=-1 the cells are columns col and col+1, then col-1, all in row
						// row-1.
						if (curPenguinNode.row + r >= 0 && curPenguinNode.col + i < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row + r, curPenguinNode.col + i) && _gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i]);
						}
					}

					for (int i = r; i < 0; i++) { 
						if (curPenguinNode.row + r >= 0 && curPenguinNode.col + i >= 0 && VisiblePlace (curPenguinNode.row + r, curPenguinNode.col + i) && _gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i]);
						}
					}

				} else {
					for (int i = 0; i <= -(r + 1); i++) {
						if (curPenguinNode.row + r >= 0 && curPenguinNode.col + i < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row + r, curPenguinNode.col + i) && _gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i]);
						}
					}

					for (int i = r + 1; i < 0; i++) { 
						if (curPenguinNode.row + r >= 0 && curPenguinNode.col + i >= 0 && VisiblePlace (curPenguinNode.row + r, curPenguinNode.col + i) && _gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i]);
						}
					}
				}
			}
			_prevDirection = _direction;
			_obstacles.Clear ();
			_dontVisbleNodes.Clear ();
			break;
		// Right heading (+row). It uses the same side cells as Left, with the diagonals at row+1.
		case CharacterDirection.Right:
			if (curPenguinNode.col + 1 < _gridManager.numOfColumns) {
				
				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () == NodeType.Incline)) {
					if (curPenguinNode.GetFloor () + 1 == _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty &&
					    _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Incline && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeCharacter () != NodeCharacter.Box) {
						if (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetForwardNode ());
						}
						if (curPenguinNode.row + 1 < _gridManager.numOfRows && curPenguinNode.GetFloor () > _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col + 1].GetFloor ()) {
							_obstacles.Add (new Vector2 (curPenguinNode.row + 1, curPenguinNode.col + 1));
							_dontVisbleNodes.Add ((curPenguinNode.row + 1).ToString () + "," + (curPenguinNode.col + 1).ToString (), true);
						}
					} else {
						if (curPenguinNode.GetFloor () + 1 >= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeTrigger () == NodeTrigger.Empty &&
						    _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetDirection () != Direction.None) {
							SelectTarget (curPenguinNode.GetForwardNode ());
						}
						if (curPenguinNode.row + 1 < _gridManager.numOfRows) {
							if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
							    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
								_obstacles.Add (new Vector2 (curPenguinNode.row + 1, curPenguinNode.col + 1));
								_dontVisbleNodes.Add ((curPenguinNode.row + 1).ToString () + "," + (curPenguinNode.col + 1).ToString (), true);
							}
						}
	
					}
				} else {
					if (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetFloor () + 1 >= curPenguinNode.GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col + 1].GetNodeType () != NodeType.Jumping)
						SelectTarget (curPenguinNode.GetForwardNode ());
				}
			}


			if (curPenguinNode.col - 1 >= 0) {
				if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty)
				    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () == NodeType.Incline)) {
					if (curPenguinNode.GetFloor () + 1 == _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty &&
					    _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Incline && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeCharacter () != NodeCharacter.Box) {
						if (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping) {
							SelectTarget (curPenguinNode.GetBackNode ());
						}
						if (curPenguinNode.row + 1 < _gridManager.numOfRows && curPenguinNode.GetFloor () > _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col - 1].GetFloor ()) {
							_obstacles.Add (new Vector2 (curPenguinNode.row + 1, curPenguinNode.col - 1));
							_dontVisbleNodes.Add ((curPenguinNode.row + 1).ToString () + "," + (curPenguinNode.col - 1).ToString (), true);
						}
					} else {
						if (curPenguinNode.GetFloor () + 1 >= _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeTrigger () == NodeTrigger.Empty &&
						    _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetDirection () != Direction.Back) {
							SelectTarget (curPenguinNode.GetBackNode ());
						}
						if (curPenguinNode.row + 1 < _gridManager.numOfRows) {
							if (curPenguinNode.GetFloor () <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && (_gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeTrigger () == NodeTrigger.Empty)
							    || (curPenguinNode.GetFloor () < _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetFloor () && _gridManager.nodes [curPenguinNode.row + 1, curPenguinNode.col].GetNodeType () == NodeType.Incline)) {
								_obstacles.Add (new Vector2 (curPenguinNode.row + 1, curPenguinNode.col - 1));
								_dontVisbleNodes.Add ((curPenguinNode.row + 1).ToString () + "," + (curPenguinNode.col - 1).ToString (), true);
							}
						}
	
					}
				} else {
					if (_gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetFloor () + 1 >= curPenguinNode.GetFloor () && _gridManager.nodes [curPenguinNode.row, curPenguinNode.col - 1].GetNodeType () != NodeType.Jumping)
						SelectTarget (curPenguinNode.GetBackNode ());
				}
			}		

			// Cone toward row+1. As in Forward, the loop starts at r=0, which adds no cells.
			for (int r = 0; r <= distance; r++) {
				if (r == 1) { 
					for (int i = 0; i <= r; i++) { 
						if (curPenguinNode.row + r < _gridManager.numOfRows && curPenguinNode.col + i < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row + r, curPenguinNode.col + i) && _gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i]);
						}
					}

					for (int i = -r; i < 0; i++) { 
						if (curPenguinNode.row + r < _gridManager.numOfRows && curPenguinNode.col + i >= 0 && VisiblePlace (curPenguinNode.row + r, curPenguinNode.col + i) && _gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i]);
						}
					}

				} else {
					for (int i = 0; i <= r - 1; i++) {
						if (curPenguinNode.row + r < _gridManager.numOfRows && curPenguinNode.col + i < _gridManager.numOfColumns && VisiblePlace (curPenguinNode.row + r, curPenguinNode.col + i) && _gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i]);
						}
					}

					for (int i = -(r - 1); i < 0; i++) { 
						if (curPenguinNode.row + r < _gridManager.numOfRows && curPenguinNode.col + i >= 0 && VisiblePlace (curPenguinNode.row + r, curPenguinNode.col + i) && _gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i].GetNodeType () != NodeType.Jumping) {
							SelectTarget (_gridManager.nodes [curPenguinNode.row + r, curPenguinNode.col + i]);
						}
					}
				}
			}
			_prevDirection = _direction;
			_obstacles.Clear ();
			_dontVisbleNodes.Clear ();
			break;
		}
	}

	/// <summary>
	/// This snaps the transform's forward vector to one of eight grid headings, using a ±15°
	/// window. Vector3.Angle never returns a negative number, so the &gt;= -15 tests are always
	/// true. Each branch is skipped while _direction already equals it. If nothing
	/// matches, the previous value is kept.
	/// </summary>
	private CharacterDirection SelectDirection ()
	{
		// Row is put on world x and col on world z in every test vector. The headings are tried in
		// the order written, and the first one within the window wins.
		if (_direction != CharacterDirection.Forward && Vector3.Angle (
			    new Vector3 (curPenguinNode.row, 0, curPenguinNode.col + 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) >= -15f && Vector3.Angle (
			    new Vector3 (curPenguinNode.row, 0, curPenguinNode.col + 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) <= 15) {
			_direction = CharacterDirection.Forward;
		} else if (_direction != CharacterDirection.ForwardLeft && Vector3.Angle (
			           new Vector3 (curPenguinNode.row - 1, 0, curPenguinNode.col + 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) >= -15f && Vector3.Angle (
			           new Vector3 (curPenguinNode.row - 1, 0, curPenguinNode.col + 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) <= 15) {
			_direction = CharacterDirection.ForwardLeft;
		} else if (_direction != CharacterDirection.ForwardRight && Vector3.Angle (
			           new Vector3 (curPenguinNode.row + 1, 0, curPenguinNode.col + 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) >= -15f && Vector3.Angle (
			           new Vector3 (curPenguinNode.row + 1, 0, curPenguinNode.col + 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) <= 15) {
			_direction = CharacterDirection.ForwardRight;
		} else if (_direction != CharacterDirection.Back && Vector3.Angle (
			           new Vector3 (curPenguinNode.row, 0, curPenguinNode.col - 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) >= -15f && Vector3.Angle (
			           new Vector3 (curPenguinNode.row, 0, curPenguinNode.col - 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) <= 15) {
			_direction = CharacterDirection.Back;
		} else if (_direction != CharacterDirection.BackLeft && Vector3.Angle (
			           new Vector3 (curPenguinNode.row - 1, 0, curPenguinNode.col - 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) >= -15f && Vector3.Angle (
			           new Vector3 (curPenguinNode.row - 1, 0, curPenguinNode.col - 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) <= 15) {
			_direction = CharacterDirection.BackLeft;
		} else if (_direction != CharacterDirection.BackRight && Vector3.Angle (
			           new Vector3 (curPenguinNode.row + 1, 0, curPenguinNode.col - 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) >= -15f && Vector3.Angle (
			           new Vector3 (curPenguinNode.row + 1, 0, curPenguinNode.col - 1) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) <= 15) {
			_direction = CharacterDirection.BackRight;
		} else if (_direction != CharacterDirection.Left && Vector3.Angle (
			           new Vector3 (curPenguinNode.row - 1, 0, curPenguinNode.col) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) >= -15f && Vector3.Angle (
			           new Vector3 (curPenguinNode.row - 1, 0, curPenguinNode.col) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) <= 15) {
			_direction = CharacterDirection.Left;
		} else if (_direction != CharacterDirection.Right && Vector3.Angle (
			           new Vector3 (curPenguinNode.row + 1, 0, curPenguinNode.col) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) >= -15f && Vector3.Angle (
			           new Vector3 (curPenguinNode.row + 1, 0, curPenguinNode.col) - new Vector3 (curPenguinNode.row, 0, curPenguinNode.col), _transform.forward) <= 15) {
			_direction = CharacterDirection.Right;
		}

		return _direction;
	}

	/// <summary>
	/// Decides whether the cell at (row, col) can be seen. It has side effects: it may add the cell
	/// to _dontVisbleNodes and to _obstacles. It returns false once the cell's key is in the hidden
	/// set, whether the key was put there now or earlier in the same call.
	/// </summary>
	private bool VisiblePlace (int row, int col)
	{
		// A cell exactly three rows and three columns away is always hidden.
		if (Mathf.Abs (curPenguinNode.row - row) == 3 && Mathf.Abs (curPenguinNode.col - col) == 3 && !_dontVisbleNodes.ContainsKey (row.ToString () + "," + col.ToString ())) {
			_dontVisbleNodes.Add (row.ToString () + "," + col.ToString (), true);
		}
		// Cells two or more floors below are hidden. An incline passes at two floors below and is
		// hidden from three. Example: with f=4, a flat cell at floor 2 is hidden, an incline at
		// floor 2 is not, and an incline at floor 1 is.
		if (curPenguinNode.GetFloor () - 2 >= _gridManager.nodes [row, col].GetFloor ()) {
			if (_gridManager.nodes [row, col].GetNodeType () == NodeType.Incline) {
				if (curPenguinNode.GetFloor () - 3 >= _gridManager.nodes [row, col].GetFloor () && !_dontVisbleNodes.ContainsKey (row.ToString () + "," + col.ToString ())) {
					_dontVisbleNodes.Add (row.ToString () + "," + col.ToString (), true);
				}
			} else if (!_dontVisbleNodes.ContainsKey (row.ToString () + "," + col.ToString ())) {
				_dontVisbleNodes.Add (row.ToString () + "," + col.ToString (), true);
			}
		}
		// The same rule applies upward: flat cells are hidden from two floors above and inclines
		// from three.
		if (curPenguinNode.GetFloor () + 2 <= _gridManager.nodes [row, col].GetFloor ()) {
			if (_gridManager.nodes [row, col].GetNodeType () == NodeType.Incline) {
				if (curPenguinNode.GetFloor () + 3 <= _gridManager.nodes [row, col].GetFloor () && !_dontVisbleNodes.ContainsKey (row.ToString () + "," + col.ToString ())) {
					_dontVisbleNodes.Add (row.ToString () + "," + col.ToString (), true);
				}
			} else if (!_dontVisbleNodes.ContainsKey (row.ToString () + "," + col.ToString ())) {
				_dontVisbleNodes.Add (row.ToString () + "," + col.ToString (), true);
			}
		}
		// Blocking test with the one-floor rule. A blocking cell is recorded before
		// ConfirmVisibleNode runs, so the cell is compared against itself. The zero angle then
		// hides it unless IsVisbleIncline excuses it. Non-blocking cells are still checked against
		// obstacles recorded earlier.
		if (curPenguinNode.GetFloor () <= _gridManager.nodes [row, col].GetFloor () && (_gridManager.nodes [row, col].GetNodeTrigger () != NodeTrigger.Empty || _gridManager.nodes [row, col].GetNodeCharacter () == NodeCharacter.Box) || (curPenguinNode.GetFloor () + 1 <= _gridManager.nodes [row, col].GetFloor () && _gridManager.nodes [row, col].GetNodeTrigger () == NodeTrigger.Empty)
		    || (curPenguinNode.GetFloor () < _gridManager.nodes [row, col].GetFloor () && _gridManager.nodes [row, col].GetNodeType () == NodeType.Incline)) {
			_obstacles.Add (new Vector2 (row, col));
			ConfirmVisibleNode (row, col);
		} else {
			ConfirmVisibleNode (row, col);
		}


		// The result depends only on the key's presence, so a cell hidden by any earlier step of
		// the same call stays hidden.
		if (_dontVisbleNodes.ContainsKey (row.ToString () + "," + col.ToString ())) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Hides (row, col) when a recorded obstacle lies no farther out than the cell on both axes and
	/// in nearly the same direction from the penguin. The allowed angle shrinks with the obstacle's
	/// distance: under 30 degrees within one cell, under 19 within two, and under 10 beyond.
	/// </summary>
	private void ConfirmVisibleNode (int row, int col)
	{
		for (int i = 0; i < _obstacles.Count; i++) {
			// Testing stops once the cell is hidden. This also keeps the Add below from meeting an
			// existing key.
			if (!_dontVisbleNodes.ContainsKey (row.ToString () + "," + col.ToString ())) {
				// Only an obstacle no farther out than the cell on both the row and column axes
				// can cover it.
				if (Mathf.Abs (curPenguinNode.row - _obstacles [i].x) <= Mathf.Abs (curPenguinNode.row - row)) {
					if (Mathf.Abs (curPenguinNode.col - _obstacles [i].y) <= Mathf.Abs (curPenguinNode.col - col)) {
						// Example: the penguin is at (5,5), an obstacle is at (5,6), and the cell
						// is (6,8). The offsets (0,1) and (1,3) are about 18.4 degrees apart,
						// under 30, so the cell is hidden. Cell (7,7) at 45 degrees stays visible.
						if (Mathf.Abs (curPenguinNode.row - _obstacles [i].x) <= 1 && Mathf.Abs (curPenguinNode.col - _obstacles [i].y) <= 1) {
							if (Vector2.Angle ((_obstacles [i] - new Vector2 (curPenguinNode.row, curPenguinNode.col)).normalized, (new Vector2 (row, col) - new Vector2 (curPenguinNode.row, curPenguinNode.col)).normalized) < 30f) {
								// The only exception is the obstacle cell itself, when
								// IsVisbleIncline returns true for its Direction.
								if (!(row == _obstacles [i].x && col == _obstacles [i].y && IsVisbleIncline (_gridManager.nodes [row, col].GetDirection (), _obstacles [i].x, _obstacles [i].y))) {
									_dontVisbleNodes.Add (row.ToString () + "," + col.ToString (), true);
								}
							}
							// Each obstacle is judged by one ring only; continue skips the wider
							// tests.
							continue;
						}

						// Second-ring example: with the penguin at (5,5) and an obstacle at (5,7),
						// cell (6,9) has offset (1,4), about 14 degrees from (0,2). That is under
						// 19, so it is hidden.
						if (Mathf.Abs (curPenguinNode.row - _obstacles [i].x) <= 2 && Mathf.Abs (curPenguinNode.col - _obstacles [i].y) <= 2) {
							if (Vector2.Angle ((_obstacles [i] - new Vector2 (curPenguinNode.row, curPenguinNode.col)).normalized, (new Vector2 (row, col) - new Vector2 (curPenguinNode.row, curPenguinNode.col)).normalized) < 19f) {
								if (!(row == _obstacles [i].x && col == _obstacles [i].y && IsVisbleIncline (_gridManager.nodes [row, col].GetDirection (), _obstacles [i].x, _obstacles [i].y))) {
									_dontVisbleNodes.Add (row.ToString () + "," + col.ToString (), true);
								}
							}
							continue;
						}
						// Farther obstacles hide only within 10 degrees. From (5,5), an obstacle
						// at (5,8) hides (5,9) at 0 degrees but not (6,9), whose offset (1,4) is
						// about 14 degrees off.
						if (Vector2.Angle ((_obstacles [i] - new Vector2 (curPenguinNode.row, curPenguinNode.col)).normalized, (new Vector2 (row, col) - new Vector2 (curPenguinNode.row, curPenguinNode.col)).normalized) < 10f) {
							// The same self-exception as above, written as nested tests.
							if (row == _obstacles [i].x) {
								if (col == _obstacles [i].y) {
									if (IsVisbleIncline (_gridManager.nodes [row, col].GetDirection (), _obstacles [i].x, _obstacles [i].y)) {
										continue;
									}
								}
							}
							_dontVisbleNodes.Add (row.ToString () + "," + col.ToString (), true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets a fixed world rotation of (45, 0, -20) on the mark; Init calls it before the mark is
	/// first used.
	/// </summary>
	public void RotationNoticeMark ()
	{
        _noticeMarkTransform.eulerAngles = new Vector3 (45, 0, -20);
	}

	/// <summary>
	/// Shows "!" when isExclamation is true and "?" otherwise; isGo picks red, and otherwise
	/// yellow. A punch plays only when prevState is not already Targetting (for red) or Look (for
	/// yellow) and no punch is running.
	/// </summary>
	public void ShowNoticeMark (bool isExclamation, bool isGo)
	{
		if (isExclamation) {
			_noticeMark.text = "!";
		} else {
			_noticeMark.text = "?";
		}
		// Resets the scale to 1 on every call so the mark starts from its rest size.
		_noticeMarkTransform.localScale = new Vector3 (1, 1, 1);
		if (isGo) {
			_noticeMark.color = new Color(1,0,0);
			if (prevState != PenguinStateType.Targetting && !_isPunchScale) {
				// DOTween punch lasting 0.23 s with vibrato 10 and elasticity 1; OnComplete clears
				// the flag so a later call can punch again.
				_noticeMarkTransform.DOPunchScale (new Vector3 (1.2f, 1.2f, 1f), 0.23f, 10, 1).OnComplete(()=>{
					_isPunchScale = false;
				});
				// The flag is set right after the tween starts, so another call before the tween
				// ends cannot start a second punch.
				_isPunchScale = true;
			}
		} else {
			_noticeMark.color = new Color (1, 1, 0);
			if (prevState != PenguinStateType.Look && !_isPunchScale) {
				_noticeMarkTransform.DOPunchScale (new Vector3 (1.2f, 1.2f, 1f), 0.23f, 10, 1).OnComplete(()=>{
					_isPunchScale = false;
				});
				_isPunchScale = true;
			}
		}
	}

	/// <summary>
	/// Clears the text, so GetNoticeMarkLength then returns 0.
	/// </summary>
	public void EmptyNoticeMark ()
	{
		_noticeMark.text = string.Empty;
	}

	/// <summary>
	/// Copies the sound manager's effects mute state onto this penguin's own AudioSource, so it
	/// must be called again whenever that setting may have changed.
	/// </summary>
	public void CheckSound ()
	{
		if (Singleton<SoundManager>.Instance.fxAudio.mute) {
			_audio.mute = true;
		} else {
			_audio.mute = false;
		}
	}

	/// <summary>
	/// Waits the given number of seconds, then sets _isCheck to true without looking at its current
	/// value, even if another call set it since.
	/// </summary>
	public IEnumerator WaitActiveCheck (float time)
	{
		yield return new WaitForSeconds (time);
		_isCheck = true;
	}

	/// <summary>
	/// Called only by ConfirmVisibleNode's self-exception. x and y are the obstacle's row and col,
	/// and dir is the cell's Direction. It returns false for the combinations listed per heading
	/// and true otherwise, including when _direction is None.
	/// </summary>
	private bool IsVisbleIncline (Direction dir, float x, float y)
	{
		switch (_direction) {
		// The three forward headings share one rule set: reject Direction None, reject Left when
		// the penguin's row is greater than x, and reject Right when it is smaller.
		case CharacterDirection.Forward:
			if (dir == Direction.None) {
				return false;
			}
			if (dir == Direction.Left && curPenguinNode.row > x) {
				return false;
			}
			if (dir == Direction.Right && curPenguinNode.row < x) {
				return false;
			}
			break;
		case CharacterDirection.ForwardLeft:
			if (dir == Direction.None) {
				return false;
			}
			if (dir == Direction.Left && curPenguinNode.row > x) {
				return false;
			}
			if (dir == Direction.Right && curPenguinNode.row < x) {
				return false;
			}
			break;
		case CharacterDirection.ForwardRight:
			if (dir == Direction.None) {
				return false;
			}
			if (dir == Direction.Left && curPenguinNode.row > x) {
				return false;
			}
			if (dir == Direction.Right && curPenguinNode.row < x) {
				return false;
			}
			break;
		// The back headings reject Direction Back instead of None; the Left and Right row tests
		// are unchanged.
		case CharacterDirection.Back:
			if (dir == Direction.Back) {
				return false;
			}
			if (dir == Direction.Left && curPenguinNode.row > x) {
				return false;
			}
			if (dir == Direction.Right && curPenguinNode.row < x) {
				return false;
			}
			break;
		case CharacterDirection.BackLeft:
			if (dir == Direction.Back) {
				return false;
			}
			if (dir == Direction.Left && curPenguinNode.row > x) {
				return false;
			}
			if (dir == Direction.Right && curPenguinNode.row < x) {
				return false;
			}
			break;
		case CharacterDirection.BackRight:
			if (dir == Direction.Back) {
				return false;
			}
			if (dir == Direction.Left && curPenguinNode.row > x) {
				return false;
			}
			if (dir == Direction.Right && curPenguinNode.row < x) {
				return false;
			}
			break;
		// Straight Left and Right headings compare columns instead. They always reject their own
		// Direction, reject Back when the penguin's col exceeds y, and reject None when it is
		// smaller.
		case CharacterDirection.Left:
			if (dir == Direction.Left) {
				return false;
			}
			if (dir == Direction.Back && curPenguinNode.col > y) {
				return false;
			}
			if (dir == Direction.None && curPenguinNode.col < y) {
				return false;
			}
			break;
		case CharacterDirection.Right:
			if (dir == Direction.Right) {
				return false;
			}
			if (dir == Direction.Back && curPenguinNode.col > y) {
				return false;
			}
			if (dir == Direction.None && curPenguinNode.col < y) {
				return false;
			}
			break;
		}
		return true;
	}
}
