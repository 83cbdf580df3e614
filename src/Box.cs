/*
 * Lets the player push a grid box one cell away from the side they stand on, or through a linked
 * portal pair to the cell beyond the exit portal. TriggerOn1 checks the player's side, the grid
 * bounds and the target node, holds the player in a wait state with the push animation, and starts
 * PushBox. After a delay, PushBox claims the destination node and tweens the box there. Nodes
 * record the box through their character flag and charObj, and each move frees the node left
 * behind when its tween completes. LoadInformation cancels any move in progress, frees the nodes
 * the box holds and restores the saved transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Box : Trigger
{
    /// <summary>
    /// Absolute floor difference between the box's node and the target; any value other than
    /// exactly 0 blocks the push.
    /// </summary>
    private float _floorGap;
    /// <summary>
    /// Node the pending push leads to; reset to _thisNode whenever a push is refused, which PushBox
    /// reads as nothing to move.
    /// </summary>
    private Node _targetNode;
    /// <summary>
    /// Node the box left on its last ordinary move; it keeps the box claim until that move's tween
    /// completes, and PushBox or LoadInformation free it if that never happened.
    /// </summary>
    private Node _thisPrevNode;
    /// <summary>
    /// Exit-side node claimed for a portal trip, kept so LoadInformation can release it if the trip
    /// is cut short.
    /// </summary>
    private Node _claimedExitNode;
    /// <summary>
    /// Set by TriggerOn1 when the target is a portal that accepts the box from this side; PushBox
    /// then takes the portal branch.
    /// </summary>
    private bool _targetIsPortal;
    private int _thisRow;
    private int _thisCol;
    /// <summary>
    /// Set in Awake to 1.625 times the game's move speed; move tweens last 2 / _moveSpeed seconds.
    /// </summary>
    private float _moveSpeed;
    /// <summary>
    /// Static and so shared by every box: each tutorial step fires once across all boxes, and each
    /// box's Awake clears them again.
    /// </summary>
    private static bool _isEndBox;
    private static bool _isEndBox2;
    private static bool _isEndBox3_1;
    /// <summary>
    /// While true, TriggerOn1 ignores pushes; set through SetOnConveyor.
    /// </summary>
    public bool _onConveyor;
    /// <summary>
    /// True from an accepted push until the move tween completes, and blocks any further push
    /// meanwhile.
    /// </summary>
    private bool _isPush;
    public delegate void TutorialEvent();
    public event TutorialEvent OnBoxEnd;
    public event TutorialEvent OnBoxEnd2;
    public event TutorialEvent OnBoxEnd3_1;
    
    protected TransformRepository _repository = new TransformRepository();
    /// <summary>
    /// Scale at Init; a portal trip shrinks the box to zero and grows it back to this, and
    /// LoadInformation restores it.
    /// </summary>
    private Vector3 firstScale;

    public bool GetIsPush()
    {
        return _isPush;
    }
    
    public void SetIsPush(bool push)
    {
        _isPush = push;
    }

    public bool GetOnConveyor()
    {
        return _onConveyor;
    }

    public void SetOnConveyor(bool on)
    {
        _onConveyor = on;
    }

    public int GetRow()
    {
        return _thisRow;
    }

    public void SetRow(int row)
    {
        _thisRow = row;
    }

    public int GetCol()
    {
        return _thisCol;
    }

    public void SetCol(int col)
    {
        _thisCol = col;
    }

    public Node GetPrevNode()
    {
        return _thisPrevNode;
    }
    
    public void SetPrevNode(Node prevNode)
    {
        _thisPrevNode = prevNode;
    }

    public override void Init()
    {
        base.Init();
        // Caches the transform and starting scale, which Start, the portal tweens and
        // LoadInformation rely on.
        _thisTransform = transform;
        firstScale = _thisTransform.localScale;
    }

    void Awake()
    {
        // Skipped when no Manager exists or it is in editor mode, so no transform, speed or flag
        // setup happens there.
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
        {
            Init();
            _isEndBox = false;
            _isEndBox2 = false;
            _isEndBox3_1 = false;
            // With moveSpeed 4 this gives 6.5, so a one-cell push takes 2 / 6.5, about 0.31
            // seconds.
            _moveSpeed = _gameManager.moveSpeed * 1.625f;
        }
    }

    void Start()
    {
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
        {
            RegisterEvent();

            player = _gameManager.playerClass;

            // Prev and target start equal to the starting node, so the first PushBox finds no
            // stale node to free and no move unless TriggerOn1 picks one.
            _thisNode = Singleton<GridManager>.Instance.GetNode(_thisTransform.position);
            _thisPrevNode = _thisNode;
            _targetNode = _thisNode;

            _thisRow = _thisNode.row;
            _thisCol = _thisNode.col;
        }
    }

    void OnDisable()
    {
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
        {
            ReleaseEvent();
        }
    }

    public override void SaveInformation()
    {
        base.SaveInformation();

        // Only local position and rotation are stored; scale comes back from firstScale on load.
        _repository.SaveInformation(_thisTransform.localPosition, _thisTransform.localRotation);
    }

    public override void LoadInformation()
    {
        if(_isSave)
        {
            _isPush = false;
            // A conveyor carry cut short by the load never clears this in its OnComplete.
            _onConveyor = false;

            // Stopped by name, matching the string StartCoroutine uses in TriggerOn1.
            StopCoroutine("PushBox");
            _thisTransform.DOKill();

            // A killed tween never frees the node it was leaving or the portal exit it claimed.
            if (_thisPrevNode.charObj == gameObject)
            {
                _thisPrevNode.SetNodeCharacter(NodeCharacter.Empty);
                _thisPrevNode.charObj = null;
            }
            if (_claimedExitNode != null && _claimedExitNode.charObj == gameObject)
            {
                _claimedExitNode.SetNodeCharacter(NodeCharacter.Empty);
                _claimedExitNode.charObj = null;
            }

            // Cleared before the saved position is looked up; if the box returns to the same node,
            // the claim below sets it again.
            _thisNode.SetNodeCharacter(NodeCharacter.Empty);
            _thisNode.charObj = null;

            _thisTransform.localPosition = _repository.Position;
            _thisTransform.localRotation = _repository.Rotation;
            // A portal trip cut short can leave the box shrunk, so scale is reset here.
            _thisTransform.localScale = firstScale;
            _thisNode = Singleton<GridManager>.Instance.GetNode(_thisTransform.position);
            _thisNode.SetNodeCharacter(NodeCharacter.Box);
            _thisNode.charObj = gameObject;
            _thisPrevNode = _thisNode;
            _targetNode = _thisNode;
            _thisRow = _thisNode.row;
            _thisCol = _thisNode.col;
        }
    }
    /// <summary>
    /// Picks the move from where the player stands: on one of the four neighbours, the box heads
    /// for the opposite one, e.g. a player on the forward node sends it to the back node. A refused
    /// push resets _isPush and _targetNode, yet the animation, PushBox and tutorial events below
    /// still run; PushBox then moves nothing.
    /// </summary>
    protected override void TriggerOn1()
    {
        if (!_isPush && !_onConveyor)
        {
            if (!DOTween.IsTweening(_thisTransform))
            {
                // Accepted provisionally; each branch below clears it when the target is refused.
                _isPush = true;
                _targetIsPortal = false;

                player = _gameManager.playerClass;
                playerTransform = _gameManager.playerTransform;

                if (player.curPlayerNode == _thisNode.GetForwardNode())
                {
                    // At col 0 the box cannot move back, so the push is refused.
                    if (_thisCol > 0)
                    {
                        _targetNode = _thisNode.GetBackNode();
                        _floorGap = Mathf.Abs(_thisNode.GetFloor() - _targetNode.GetFloor());

                        // A portal accepts the box only on a Normal node at the same floor whose
                        // direction faces the side the box comes from: moving back needs a Forward
                        // portal.
                        if (_thisCol > 0 && _targetNode.GetNodeTrigger() == NodeTrigger.Portal
                            && _targetNode.GetNodeType() == NodeType.Normal
                            && _floorGap == 0
                            && _targetNode.GetDirection() == Direction.Forward)
                        {
                            _targetIsPortal = true;
                        }
                        else if ((_targetNode.GetNodeTrigger() != NodeTrigger.Empty && _targetNode.GetNodeTrigger() != NodeTrigger.Warp) ||
                                 (_targetNode.GetNodeType() != NodeType.Normal &&
                                  _targetNode.GetNodeType() != NodeType.SlowTile &&
                                  _targetNode.GetNodeType() != NodeType.WaterFloor &&
                                  _targetNode.GetNodeType() != NodeType.Conveyor) ||
                                 _targetNode.GetNodeCharacter() != NodeCharacter.Empty ||
                                 _floorGap != 0)
                        {
                            // Refused when the target has a trigger other than a warp, a tile type
                            // outside Normal, SlowTile, WaterFloor and Conveyor, any character, or
                            // another floor.
                            _isPush = false;
                            _targetIsPortal = false;
                            _targetNode = _thisNode;
                        }
                    }
                    else
                    {
                        _isPush = false;
                        _targetIsPortal = false;
                        _targetNode = _thisNode;
                    }
                }
                else if (player.curPlayerNode == _thisNode.GetBackNode())
                {
                    if (_thisCol < Singleton<GridManager>.Instance.numOfColumns - 1)
                    {
                        _targetNode = _thisNode.GetForwardNode();
                        _floorGap = Mathf.Abs(_thisNode.GetFloor() - _targetNode.GetFloor());

                        // Same portal rule, mirrored: moving forward needs a Back-facing portal.
                        if (_targetNode.GetNodeTrigger() == NodeTrigger.Portal
                            && _targetNode.GetNodeType() == NodeType.Normal
                            && _floorGap == 0
                            && _targetNode.GetDirection() == Direction.Back)
                        {
                            _targetIsPortal = true;
                        }
                        else if ((_targetNode.GetNodeTrigger() != NodeTrigger.Empty && _targetNode.GetNodeTrigger() != NodeTrigger.Warp) ||
                            (_targetNode.GetNodeType() != NodeType.Normal && 
                             _targetNode.GetNodeType() != NodeType.SlowTile &&
                             _targetNode.GetNodeType() != NodeType.WaterFloor &&
                             _targetNode.GetNodeType() != NodeType.Conveyor) ||
                            _targetNode.GetNodeCharacter() != NodeCharacter.Empty ||
                            _floorGap != 0)
                        {
                            _isPush = false;
                            _targetIsPortal = false;
                            _targetNode = _thisNode;
                        }
                    }
                    else
                    {
                        _isPush = false;
                        _targetIsPortal = false;
                        _targetNode = _thisNode;
                    }
                }
                else if (player.curPlayerNode == _thisNode.GetRightNode())
                {
                    if (_thisRow > 0)
                    {
                        _targetNode = _thisNode.GetLeftNode();
                        _floorGap = Mathf.Abs(_thisNode.GetFloor() - _targetNode.GetFloor());

                        if (_targetNode.GetNodeTrigger() == NodeTrigger.Portal
                            && _targetNode.GetNodeType() == NodeType.Normal
                            && _floorGap == 0
                            && _targetNode.GetDirection() == Direction.Right)
                        {
                            _targetIsPortal = true;
                        }
                        else if ((_targetNode.GetNodeTrigger() != NodeTrigger.Empty && _targetNode.GetNodeTrigger() != NodeTrigger.Warp) ||
                            (_targetNode.GetNodeType() != NodeType.Normal && 
                             _targetNode.GetNodeType() != NodeType.SlowTile &&
                             _targetNode.GetNodeType() != NodeType.WaterFloor &&
                             _targetNode.GetNodeType() != NodeType.Conveyor) ||
                            _targetNode.GetNodeCharacter() != NodeCharacter.Empty ||
                            _floorGap != 0)
                        {
                            _isPush = false;
                            _targetIsPortal = false;
                            _targetNode = _thisNode;
                        }
                    }
                    else
                    {
                        _isPush = false;
                        _targetIsPortal = false;
                        _targetNode = _thisNode;
                    }
                }
                else if (player.curPlayerNode == _thisNode.GetLeftNode())
                {
                    if (_thisRow < Singleton<GridManager>.Instance.numOfRows - 1)
                    {
                        _targetNode = _thisNode.GetRightNode();
                        _floorGap = Mathf.Abs(_thisNode.GetFloor() - _targetNode.GetFloor());

                        if (_thisRow < Singleton<GridManager>.Instance.numOfRows - 1 &&
                            _targetNode.GetNodeTrigger() == NodeTrigger.Portal
                            && _targetNode.GetNodeType() == NodeType.Normal
                            && _floorGap == 0
                            && _targetNode.GetDirection() == Direction.Left)
                        {
                            _targetIsPortal = true;
                        }
                        else if ((_targetNode.GetNodeTrigger() != NodeTrigger.Empty && _targetNode.GetNodeTrigger() != NodeTrigger.Warp) ||
                            (_targetNode.GetNodeType() != NodeType.Normal && 
                             _targetNode.GetNodeType() != NodeType.SlowTile &&
                             _targetNode.GetNodeType() != NodeType.WaterFloor &&
                             _targetNode.GetNodeType() != NodeType.Conveyor) ||
                            _targetNode.GetNodeCharacter() != NodeCharacter.Empty ||
                            _floorGap != 0)
                        {
                            _isPush = false;
                            _targetIsPortal = false;
                            _targetNode = _thisNode;
                        }
                    }
                    else
                    {
                        _isPush = false;
                        _targetIsPortal = false;
                        _targetNode = _thisNode;
                    }
                }
                
                // A player already waiting or riding a conveyor cancels the push before any
                // animation or coroutine starts.
                if (player.curState == PlayerStateType.Wait || player.GetOnConveyor())
                {
                    _isPush = false;
                    _targetNode = _thisNode;
                    return;
                }

                player.waitTime = 0.8f;

                // The animation is replayed only when the Push flag is not already set, so
                // back-to-back pushes don't restart it.
                if (!player.anim.GetBool("Push"))
                {
                    player.anim.Play("Push");
                    player.anim.SetBool("Run", false);
                    player.anim.SetBool("Push", true);
                }


                player.GetFSM().ChangeState(PlayerState.Wait.instance);
                StartCoroutine("PushBox");

                // Steps are chosen by the tutorial's type name: in a 1_1 tutorial the first push
                // raises OnBoxEnd and the second OnBoxEnd2, in a 3_1 tutorial the first raises
                // OnBoxEnd3_1; later pushes raise nothing.
                if (Singleton<Tutorial>.Instance != null)
                {
                    if (Singleton<Tutorial>.Instance.GetType().Name.Contains("1_1"))
                    {
                        if (!_isEndBox)
                        {
                            OnBoxEnd();
                            _isEndBox = true;
                        }
                        else if (!_isEndBox2)
                        {
                            OnBoxEnd2();
                            _isEndBox2 = true;
                        }
                    }
                    else if (Singleton<Tutorial>.Instance.GetType().Name.Contains("3_1"))
                    {
                        if (!_isEndBox3_1)
                        {
                            OnBoxEnd3_1();
                            _isEndBox3_1 = true;
                        }
                    }

                }
            }

        }
    }
    /// <summary>
    /// Performs the move TriggerOn1 chose after a 0.4-second delay: it frees a previous node still
    /// held by this box, then either claims the target and slides there or runs the portal
    /// sequence. When the target equals the current node, it moves nothing.
    /// </summary>
    IEnumerator PushBox()
    {

        yield return new WaitForSeconds(0.4f);
        
        // Any exception from the sound call is swallowed so it cannot stop the move.
        try
        {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.pushBox);
        }
        catch { }
        
        // A killed tween skips its OnComplete, so its node may still be claimed; the check below
        // handles that.
        _thisTransform.DOKill();

        // Frees only a node that still points at this box.
        if (_thisPrevNode.index != _thisNode.index)
        {
            if (_thisPrevNode.charObj == gameObject)
            {
                _thisPrevNode.charObj = null;
                _thisPrevNode.SetNodeCharacter(NodeCharacter.Empty);
            }
        }

        Node portalNextNode;

        if (_targetNode.index != _thisNode.index)
        {

            if (!_targetIsPortal)
            {
                // The target is claimed before the tween starts, so code reading the node's
                // character sees it taken during the move; the old node stays claimed until
                // OnComplete frees it.
                _thisPrevNode = _thisNode;
                _thisNode = _targetNode;
                _thisNode.SetNodeCharacter(NodeCharacter.Box);
                _thisNode.charObj = gameObject;
                _thisRow = _thisNode.row;
                _thisCol = _thisNode.col;
                var time = 2f / _moveSpeed;
                // X and Z tween separately with the same duration, leaving height unchanged; only
                // the Z tween's OnComplete finishes the move.
                _thisTransform.DOMoveX(_thisNode.position.x, time);
                _thisTransform.DOMoveZ(_thisNode.position.z, time).OnComplete(() =>
                {
                    _isPush = false;
                    _thisPrevNode.charObj = null;
                    _thisPrevNode.SetNodeCharacter(NodeCharacter.Empty);
                });
            }
            else
            {
                // Copies the linked pair containing the target portal's index into the selection
                // lists, cleared first; if no pair matches, the lists keep their earlier contents.
                for (var i = 0; i < _gameManager.portalIndexList.Count; i++)
                {
                    if (_gameManager.portalIndexList[i][0] == _targetNode.index || _gameManager.portalIndexList[i][1] == _targetNode.index)
                    {
                        _gameManager.selectPortalIndexList.Clear();
                        _gameManager.selectPortalList.Clear();

                        _gameManager.selectPortalIndexList.Add(_gameManager.portalIndexList[i][0]);
                        _gameManager.selectPortalIndexList.Add(_gameManager.portalIndexList[i][1]);
                        
                        _gameManager.selectPortalList.Add(_gameManager.portalList[i][0]);
                        _gameManager.selectPortalList.Add(_gameManager.portalList[i][1]);
                    }
                }

                // A -1 at either end of the selected pair ends the push with the box in place.
                if (_gameManager.selectPortalIndexList[0] != -1 && _gameManager.selectPortalIndexList[1] != -1)
                {
                    var time = 2f / _moveSpeed;
                    Node portalNode;
                    
                    // The exit is whichever end of the pair is not the portal object on the target
                    // node.
                    if(_gameManager.selectPortalList[0].gameObject == _targetNode.triggerObj)
                    {
                        portalNode = Singleton<GridManager>.Instance.
                            GetNode(_gameManager.selectPortalIndexList[1]);
                    }
                    else
                    {
                        portalNode = Singleton<GridManager>.Instance.
                            GetNode(_gameManager.selectPortalIndexList[0]);
                    }
                    
                    // The exit cell is the neighbour the exit portal faces: forward col + 1, back
                    // col - 1, right row + 1, left row - 1, the same sense the entry check uses.
                    // With no such direction, the portal node itself is taken.
                    switch(portalNode.GetDirection())
                    {
                        case Direction.Forward :
                            portalNextNode = Singleton<GridManager>.Instance.nodes[portalNode.row, portalNode.col + 1];
                            break;
                        case Direction.Back :
                            portalNextNode = Singleton<GridManager>.Instance.nodes[portalNode.row, portalNode.col - 1];
                            break;
                        case Direction.Right :
                            portalNextNode = Singleton<GridManager>.Instance.nodes[portalNode.row + 1, portalNode.col];
                            break;
                        case Direction.Left :
                            portalNextNode = Singleton<GridManager>.Instance.nodes[portalNode.row - 1, portalNode.col];
                            break;
                        default :
                            portalNextNode = portalNode;
                            break;
                    }
                    
                    // The exit cell must be free of triggers and characters and be Normal,
                    // SlowTile or DropTile; otherwise the box stays put.
                    if (portalNextNode.GetNodeTrigger() == NodeTrigger.Empty &&
                        portalNextNode.GetNodeCharacter() == NodeCharacter.Empty)
                    {
                        if (portalNextNode.GetNodeType() == NodeType.Normal || 
                            portalNextNode.GetNodeType() == NodeType.SlowTile || 
                            portalNextNode.GetNodeType() == NodeType.DropTile) 
                        {
                            try
                            {
                                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.portalIn);
                            }
                            catch { }

                            // The exit is claimed and recorded and the current node freed before
                            // the animation; _thisNode itself is updated only in the final
                            // OnComplete.
                            portalNextNode.SetNodeCharacter(NodeCharacter.Box);
                            portalNextNode.charObj = gameObject;
                            _claimedExitNode = portalNextNode;
                            _thisNode.SetNodeCharacter(NodeCharacter.Empty);
                            _thisNode.charObj = null;

                            // Shrinks to zero while moving onto the entry portal two units above
                            // its floor, over the move time.
                            _thisTransform.DOScale(0f, time);
                            _thisTransform.DOMoveX(_targetNode.position.x, time);
                            _thisTransform.DOMoveZ(_targetNode.position.z, time);
                            _thisTransform.DOMoveY(_targetNode.GetFloor() + 2f, time);
                            yield return new WaitForSeconds(time);

                            _thisTransform.position =
                                portalNode.position + Vector3.up * (portalNode.GetFloor() + 2f);
                            _gameManager.tempCameraFix = false;
                            _gameManager.FocusOnPingPong(_thisTransform.position);
                            try
                            {
                                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.portalOut);
                            }
                            catch { }

                            yield return new WaitForSeconds(0.5f);
                            
                            // Grows back to the first scale while moving onto the exit cell one
                            // unit above its floor; OnComplete adopts that cell and allows the
                            // next push.
                            _thisTransform.DOScale(firstScale, time);
                            _thisTransform.DOMoveX(portalNextNode.position.x, time);
                            _thisTransform.DOMoveZ(portalNextNode.position.z, time);
                            _thisTransform.DOMoveY(portalNextNode.GetFloor() + 1f, time).OnComplete(() =>
                            {
                                _isPush = false;
                                _thisNode = portalNextNode;
                                _targetNode = _thisNode;
                                _thisRow = _thisNode.row;
                                _thisCol = _thisNode.col;
                            });
                        }
                        else
                        {
                            _isPush = false;
                            _targetNode = _thisNode;
                        }
                    }
                    else
                    {
                        _isPush = false;
                        _targetNode = _thisNode;
                    }
                }
                else
                {
                    _isPush = false;
                    _targetNode = _thisNode;
                }
            }
        }
    }
}
