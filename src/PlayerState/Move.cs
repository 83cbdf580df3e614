/*
 * Drives a Player's walking state on the grid. On entry it runs A* from the node under startTrans
 * to the node under endTrans and, if a path exists, starts MovePath, which takes one step toward
 * element 1 of the path. What happens next depends on that node's type, trigger and occupant:
 * walk, push a box, pass a door, teleport through a portal, or stop. After each walking step it
 * calls FindPath again while the state is still Move, so the route is re-planned after every tile.
 * Grid occupancy, the current and previous player nodes, pathArray and the box-touch flag all live
 * on the Player and its nodes, so every branch keeps them in step.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace PlayerState
{
    public class Move : State<Player>
    {
        /// <summary>
        /// Created lazily by the instance getter; the state keeps no per-player fields, so this one
        /// object serves every Player that enters Move.
        /// </summary>
        private static Move _ins;
        /// <summary>
        /// The first access creates the instance; every later access returns that same object.
        /// </summary>
        public static Move instance
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new Move();
                }

                return _ins;
            }
        }

        public Move()
        {
        }

        /// <summary>
        /// curState is set before FindPath because FindPath can start MovePath at once, and
        /// MovePath reads curState to decide whether to re-plan after a step.
        /// </summary>
        public override void Enter(Player player)
        {
            player.curState = PlayerStateType.Move;

            FindPath(player);

            // The animator runs at the player's speed factor while walking; Exit puts it back to
            // 1.0.
            player.anim.speed = player.GetAnimationSpeed();

            // The walk sound starts only if it is not already playing and the previous state was
            // neither Move nor AutoMove, so a chain of steps or a portal does not restart it.
            if (player.walkAudio.isPlaying == false && player.prevState != PlayerStateType.Move && player.prevState != PlayerStateType.AutoMove )
            {
                player.walkAudio.Play();
            }
        }

        /// <summary>
        /// Checked every frame: turning on jump mode forces Idle, and Exit then stops MoveTo and
        /// clears the path.
        /// </summary>
        public override void Excute(Player player) {

            //jump mode
            if (player.GetJumpMode() == true)
            {
                player.GetFSM().ChangeState(Idle.instance);
            }
        }

        /// <summary>
        /// StopCoroutine with a string stops only coroutines started by that name on this player,
        /// which is how every MoveTo in this file is started.
        /// </summary>
        public override void Exit(Player player)
        {
            player.StopCoroutine("MoveTo");
            // Enter reads this value to decide whether to start the walk sound.
            player.prevState = PlayerStateType.Move;
            // pathArray is null until FindPath has run once, so it is checked before it is
            // cleared.
            if (player.pathArray != null)
            {
                player.pathArray.Clear();
            }
            player.anim.speed = 1.0f;
            player.walkAudio.Stop();

        }

        /// <summary>
        /// Gets grid indices for the start and end transforms and passes A* the objects returned by
        /// Copy, not the grid's own nodes. MovePath reads element 0 of the result as the start node
        /// and element 1 as the next step. A null or empty result takes the failure branch.
        /// </summary>
        void FindPath(Player player)
        {
            int startNodeIndex = GridManager.Instance.GetGridIndex(player.startTrans.position);
            int goalNodeIndex = GridManager.Instance.GetGridIndex(player.endTrans.position);

            // Because MovePath calls this again after each step, the start index is read from
            // wherever startTrans is at that moment.
            player.startNode = GridManager.Instance.GetNode(startNodeIndex).Copy();
            player.goalNode = GridManager.Instance.GetNode(goalNodeIndex).Copy();

            player.pathArray = AStar.FindPath(player.openList, player.closedList, player.startNode, player.goalNode);

			// A single-element path still goes to MovePath, which treats it as "already at the
			// goal."
			if ( player.pathArray != null && player.pathArray.Count >= 1)
            {
                // prevEndTrans holds the player's transform while a route exists and is set back
                // to null when no route is found.
                player.prevEndTrans = player.GetTransform();
                player.StartCoroutine(MovePath(player));
            }
            else
            {
                // Only players tagged Mongdang or MongdangShadow shake their heads and play the
                // "can't go" sound; all players clear the box flag and go to Idle.
                if(player.CompareTag("Mongdang") || player.CompareTag("MongdangShadow")){
                    player.anim.Play("ShakeHead");
                    player.anim.SetBool("ShakeHead", true);
                    player.StartCoroutine(WaitShakeHeadAnimation(player));
                    // Any exception from the sound call is swallowed, so a missing sound manager
                    // does not stop the state change below.
                    try{ SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.dontGo); }
                    catch{}
                }
					
                player.SetBoxTouch(false);
                player.GetFSM().ChangeState(Idle.instance);
                player.prevEndTrans = null;
            }
        }

        /// <summary>
        /// Clears the ShakeHead bool 0.5 s after it is set, so the animator can leave that
        /// animation.
        /// </summary>
        private IEnumerator WaitShakeHeadAnimation(Player player)
        {
            yield return new WaitForSeconds(0.5f);
            player.anim.SetBool("ShakeHead", false);
        }

        IEnumerator MovePath(Player player)
        {
            // While the game is paused, waits one frame at a time before acting on the path.
            while (GameManager.Instance.pause)
            {
                yield return null;
            }
            // More than one element means there is a next node beyond the start, at element 1.
            if (player.pathArray != null && player.pathArray.Count > 1)
            {
                Node path = (Node)player.pathArray[1];

                NodeType pathType = path.GetNodeType();
                NodeTrigger pathTriggerType = path.GetNodeTrigger();
                NodeCharacter pathCharacterType = path.GetNodeCharacter();

                // The look target is the next node's position raised by the player's current
                // height.
                player.GetTransform().LookAt(path.position + Vector3.up * player.GetTransform().position.y);
                // This must run before MarkObstacle, because it compares curPlayerNode, which is
                // still the tile being left, with the next node.
                SetDirection(player, path);

                // Plain walking step: the floor type is one of the listed walkable kinds, the
                // trigger is Empty, OpenWall or Warp, and no character is on the node.
                if ((pathType == NodeType.Empty || pathType == NodeType.WaterFloor || pathType == NodeType.SlowTile || pathType == NodeType.Incline  || pathType == NodeType.Conveyor || pathType == NodeType.Jumping || pathType == NodeType.DropTile)
                        && (pathTriggerType == NodeTrigger.Empty || pathTriggerType == NodeTrigger.OpenWall || pathTriggerType == NodeTrigger.Warp)
                        && pathCharacterType == NodeCharacter.Empty)
                {
                    // Any successful step clears the box flag, so the next bump into a box counts
                    // as a first bump again.
                    if (player.GetBoxTouch() == true)
                    {
                        player.SetBoxTouch(false);
                    }

                    // Occupancy moves to the target node before the walk animation, so the tile is
                    // already marked as taken while the player travels to it.
                    MarkObstacle(player, path);

                    player.moveGoal = path.position;
                    // MoveTo runs on the player toward moveGoal. It is started by name so Exit can
                    // stop it.
                    yield return player.StartCoroutine("MoveTo", 0f);

                    // Re-plans only if nothing switched the state during MoveTo, for example jump
                    // mode in Excute.
                    if (player.curState == PlayerStateType.Move)
                    {
                        FindPath(player);
                    }

                }
                //밀기
                else if (pathCharacterType == NodeCharacter.Box)
                {
                    var playerTransform = player.GetTransform();
                    var playerNode = player.curPlayerNode;
                    // The time is the distance to the tile centre divided by move speed, at the
                    // player's current height. For example, 0.5 units at speed 2 gives a 0.25 s
                    // slide.
                    var dist = Vector3.Distance(playerTransform.position, playerNode.position + Vector3.up * playerTransform.position.y);
                    var time = dist / player.GetMoveSpeed();

                    // DOKill stops tweens already running on the transform, so the snap-back does
                    // not fight a half-finished move.
                    playerTransform.DOKill();
                    playerTransform.DOMove(playerNode.position + Vector3.up * playerTransform.position.y, time);
                    yield return new WaitForSeconds(time);
                    if (player.GetBoxTouch() == false)
                    {
                        player.SetBoxTouch(true);
                        player.GetFSM().ChangeState(Idle.instance);
                    }
                    else
                    {
                        player.SetBoxTouch(false);
                        GameManager.Instance.trigger.SendMessage("TriggerOn1");
                    }
                }
                //door
                else if(pathTriggerType == NodeTrigger.Door && pathCharacterType == NodeCharacter.Empty){
                    if(player.CompareTag("Mongdang") || player.CompareTag("MongdangShadow"))
                    {
                        if(GameManager.Instance.eraserMode && path.index == player.goalNode.index)
                        {
                            var playerTransform = player.GetTransform();
                            var playerNode = player.curPlayerNode;
                            var dist = Vector3.Distance(playerTransform.position, playerNode.position + Vector3.up * playerTransform.position.y);
                            var time = dist / player.GetMoveSpeed();

                            playerTransform.DOKill();
                            playerTransform.DOMove(playerNode.position + Vector3.up * playerTransform.position.y, time);
                            yield return new WaitForSeconds(time);

                            player.GetFSM().ChangeState(Idle.instance);
                            GameManager.Instance.TriggerOn(player.gameObject);
                        }
                        else
                        {
                            if(player.GetBoxTouch() == true)
                            {
                                player.SetBoxTouch(false);
                            }

                            MarkObstacle(player, path);

                            player.moveGoal = path.position;
                            yield return player.StartCoroutine("MoveTo", 0f);

                            if (player.curState == PlayerStateType.Move)
                            {
                                FindPath(player);
                            }
                        }
                    }
                    else{
                        if(player.GetBoxTouch() == true)
                        {
                            player.SetBoxTouch(false);
                        }

                        MarkObstacle(player, path);

                        player.moveGoal = path.position;
                        yield return player.StartCoroutine("MoveTo", 0f);

                        if (player.curState == PlayerStateType.Move)
                        {
                            FindPath(player);
                        }
                    }
                }
                // 포탈
                else if (pathTriggerType == NodeTrigger.Portal)
                {
                    if(GameManager.Instance.eraserMode && path.index == player.goalNode.index){
                        player.GetFSM().ChangeState(Idle.instance);
                        GameManager.Instance.TriggerOn(player.gameObject);
                    }
                    else
                    {
                        // Scans every pair and copies into the select lists the one that contains
                        // this node's index; if more than one pair matches, the last one wins.
                        for (int i = 0; i < GameManager.Instance.portalIndexList.Count; i++)
                        {

                            if (GameManager.Instance.portalIndexList[i][0] == path.index || GameManager.Instance.portalIndexList[i][1] == path.index)
                            {
                                GameManager.Instance.selectPortalIndexList.Clear();
                                GameManager.Instance.selectPortalList.Clear();
                                GameManager.Instance.selectPortalIndexList.Add(GameManager.Instance.portalIndexList[i][0]);
                                GameManager.Instance.selectPortalIndexList.Add(GameManager.Instance.portalIndexList[i][1]);
                                GameManager.Instance.selectPortalList.Add(GameManager.Instance.portalList[i][0]);
                                GameManager.Instance.selectPortalList.Add(GameManager.Instance.portalList[i][1]);
                            }
                        }

                        // A value of -1 marks a pair end that is unset; either one blocks the
                        // teleport.
                        if (GameManager.Instance.selectPortalIndexList[0] != -1 && GameManager.Instance.selectPortalIndexList[1] != -1)
                        {
                            Node portalNode;

                            // The exit end is whichever portal of the pair is not
                            // GameManager.trigger: the second end if the first is the trigger,
                            // otherwise the first.
                            if (GameManager.Instance.selectPortalList[0].gameObject == GameManager.Instance.trigger)
                            {
                                portalNode = GridManager.Instance.GetNode(GameManager.Instance.selectPortalIndexList[1]);
                            }
                            else
                            {
                                portalNode = GridManager.Instance.GetNode(GameManager.Instance.selectPortalIndexList[0]);
                            }

                            Node portalNextNode;
                            Vector3 playerDirection;
                            var direction = portalNode.GetDirection();

                            // The landing tile is the neighbour of the exit portal in its facing
                            // direction, and the yaw matches it. Forward is col+1 at 0°, Back is
                            // col-1 at 180°, Right is row+1 at 90° and Left is row-1 at 270°. Any
                            // other direction lands on the portal node itself.
                            switch (direction)
                            {
                                case Direction.Forward:
                                    portalNextNode = GridManager.Instance.nodes[portalNode.row, portalNode.col + 1];
                                    playerDirection = Vector3.zero;
                                    break;
                                case Direction.Back:
                                    portalNextNode = GridManager.Instance.nodes[portalNode.row, portalNode.col - 1];
                                    playerDirection = Vector3.up * 180;
                                    break;
                                case Direction.Right:
                                    portalNextNode = GridManager.Instance.nodes[portalNode.row + 1, portalNode.col];
                                    playerDirection = Vector3.up * 90;
                                    break;
                                case Direction.Left:
                                    portalNextNode = GridManager.Instance.nodes[portalNode.row - 1, portalNode.col];
                                    playerDirection = Vector3.up * 270;
                                    break;
                                default:
                                    portalNextNode = portalNode;
                                    playerDirection = Vector3.zero;
                                    break;
                            }

                            if (player.anim.GetBool("Run") == false) {
                                player.anim.Play("Run");
                                player.anim.SetBool("Run", true);
                            }
                            // The teleport needs the landing tile to be free, to have an Empty,
                            // OpenWall or Warp trigger, and to be an Empty, SlowTile or DropTile
                            // floor, which is a narrower set than a walking step allows. Anything
                            // else ends in Idle.
                            if (portalNextNode.GetNodeCharacter() == NodeCharacter.Empty)
                            {
                                if (portalNextNode.GetNodeTrigger() == NodeTrigger.Empty ||
                                    portalNextNode.GetNodeTrigger() == NodeTrigger.OpenWall ||
                                    portalNextNode.GetNodeTrigger() == NodeTrigger.Warp)
                                {
                                    if (portalNextNode.GetNodeType() == NodeType.Empty ||
                                        portalNextNode.GetNodeType() == NodeType.SlowTile ||
                                        portalNextNode.GetNodeType() == NodeType.DropTile)
                                    {
                                        try{ SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.portalIn); }
                                        catch{}
                                        // Gravity is turned off so the scripted rise and drop are
                                        // not pulled down by physics.
                                        player.rigidBody.useGravity = false;

                                        // Occupancy moves straight to the landing tile here,
                                        // bypassing MarkObstacle, so the warp and slow-tile flags
                                        // are not checked on this move.
                                        player.prevPlayerNode = player.curPlayerNode;
                                        player.curPlayerNode = portalNextNode;
                                        if(player.isMongdang)
                                            player.curPlayerNode.SetNodeCharacter(NodeCharacter.Player);
                                        else
                                            player.curPlayerNode.SetNodeCharacter(NodeCharacter.Duckchun);
                                        player.curPlayerNode.charObj = player.gameObject;
                                        player.prevPlayerNode.SetNodeCharacter(NodeCharacter.Empty);
                                        player.prevPlayerNode.charObj = null;

                                        // While the portal animation plays, curState is AutoMove,
                                        // so the walking branches' curState check does not see
                                        // Move.
                                        player.curState = PlayerStateType.AutoMove;

                                        // Timeline: rise to 2 above the entry portal's floor over
                                        // 1 s. Shrink to 0 from 0.3 s. At 1.0 s appear above the
                                        // exit portal facing outward and focus the camera. At 1.5
                                        // s grow to scale 2 and slide to the landing tile at
                                        // floor+1 over 1 s, then go Idle when the Y tween
                                        // completes.
                                        player.GetTransform().DOMove(path.position + Vector3.up * (path.GetFloor() + 2), 1f);
                                        yield return new WaitForSeconds(0.3f);
                                        player.GetTransform().DOScale(0, 0.3f);
                                        yield return new WaitForSeconds(0.7f);
                                        GameManager.Instance.tempCameraFix = false;
                                        player.GetTransform().position = portalNode.position + Vector3.up * (portalNode.GetFloor() + 2);
                                        player.GetTransform().eulerAngles = playerDirection;
                                        GameManager.Instance.FocusOn(0.5f);
                                        try{ SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.portalOut); }
                                        catch{}
                                        yield return new WaitForSeconds(0.5f);
                                        player.GetTransform().DOScale(2.0f, 0.3f);
                                        player.GetTransform().DOMoveX(portalNextNode.position.x, 1);
                                        player.GetTransform().DOMoveZ(portalNextNode.position.z, 1);
                                        player.GetTransform().DOMoveY(portalNextNode.GetFloor() + 1, 1).OnComplete(() => player.GetFSM().ChangeState(Idle.instance));
                                    }
                                    else
                                    {
                                        player.GetFSM().ChangeState(Idle.instance);
                                    }
                                }
                                else
                                {
                                    player.GetFSM().ChangeState(Idle.instance);
                                }
                            }
                            else
                            {
                                player.GetFSM().ChangeState(Idle.instance);
                            }
                        }
                        else
                        {
                            player.GetFSM().ChangeState(Idle.instance);
                        }

                    }
                }
                else if ((pathCharacterType == NodeCharacter.Empty || pathType == NodeType.Water) && pathTriggerType != NodeTrigger.Property)
                {
                    var playerTransform = player.GetTransform();
                    var playerNode = player.curPlayerNode;

                    var dist = Vector3.Distance(playerTransform.position, playerNode.position + Vector3.up * playerTransform.position.y);
                    var time = dist / player.GetMoveSpeed();

                    playerTransform.DOKill();
                    playerTransform.DOMove(playerNode.position + Vector3.up * playerTransform.position.y, time);
                    yield return new WaitForSeconds(time);

                    // Goal triggers fire TriggerOn for any player; Mongdang-tagged players fire it
                    // for every node that reaches this branch.
                    if (pathTriggerType == NodeTrigger.Goal || pathTriggerType == NodeTrigger.MapEditorGoal)
                    {
                        player.GetFSM().ChangeState(Idle.instance);
                        GameManager.Instance.TriggerOn(player.gameObject);
                    }
                    else if (player.CompareTag("Mongdang") || player.CompareTag("MongdangShadow"))
                    {
                        player.GetFSM().ChangeState(Idle.instance);
                        GameManager.Instance.TriggerOn(player.gameObject);
                    }
                    else
                    {
                        player.GetFSM().ChangeState(Idle.instance);
                    }
                }
                // wall에 막히는 경우
                else
                {
                    var playerTransform = player.GetTransform();
                    var playerNode = player.curPlayerNode;

                    var dist = Vector3.Distance(playerTransform.position, playerNode.position + Vector3.up * playerTransform.position.y);
                    var time = dist / player.GetMoveSpeed();

                    playerTransform.DOKill();
                    playerTransform.DOMove(playerNode.position + Vector3.up * playerTransform.position.y, time);
                    yield return new WaitForSeconds(time);

                    player.GetFSM().ChangeState(Idle.instance);
                }
            }
            else
            {
                // One element means the start and goal are the same node, so the player settles on
                // its tile centre and stops. Any other count here, an empty list, shakes the head
                // instead.
                if (player.pathArray.Count == 1)
                {
                    // 시작 위치랑 목표 위치가 같을 때 상태 종료
                    player.moveGoal = player.curPlayerNode.position;
                    yield return player.StartCoroutine("MoveTo", 0f);
                    player.SetBoxTouch(false);
                    player.GetFSM().ChangeState(Idle.instance);
                }
                else
                {
                    player.anim.Play("ShakeHead");
                    player.anim.SetBool("ShakeHead", true);
                    player.StartCoroutine(WaitShakeHeadAnimation(player));
                    try{ SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.dontGo); }
                    catch{}
                    player.GetFSM().ChangeState(Idle.instance);

                }

            }
        }

        /// <summary>
        /// Only shifts the current node into the previous one; it does not touch the occupancy
        /// marks on either node.
        /// </summary>
        private void changeIndex(Player player, Node node)
        {
            player.prevPlayerNode = player.curPlayerNode;
            player.curPlayerNode = node;
        }

        /// <summary>
        /// Moves the player's occupancy mark one tile. For a step from A to B with Z as the
        /// previous node: Z is cleared if it still holds a player mark. Then prev becomes A and cur
        /// becomes B. A is cleared unless it is a Conveyor, which keeps its mark until the next
        /// step's first check. B is claimed only if it is empty.
        /// </summary>
        void MarkObstacle(Player player, Node node)
        {
            // Only Player or Duckchun marks are cleared here; any other character type on the node
            // is left alone.
            if (player.prevPlayerNode.GetNodeCharacter() == NodeCharacter.Player || player.prevPlayerNode.GetNodeCharacter() == NodeCharacter.Duckchun)
            {
                player.prevPlayerNode.SetNodeCharacter(NodeCharacter.Empty);
                player.prevPlayerNode.charObj = null;
            }

            player.prevPlayerNode = player.curPlayerNode;
            player.curPlayerNode = node;

            if (player.prevPlayerNode.GetNodeCharacter() == NodeCharacter.Player || player.prevPlayerNode.GetNodeCharacter() == NodeCharacter.Duckchun)
            {
                if(player.prevPlayerNode.GetNodeType() != NodeType.Conveyor)
                {
                    player.prevPlayerNode.SetNodeCharacter(NodeCharacter.Empty);
                    player.prevPlayerNode.charObj = null;
                }
            }

            if (player.curPlayerNode.GetNodeCharacter() == NodeCharacter.Empty)
            {
                if (player.isMongdang)
                    player.curPlayerNode.SetNodeCharacter(NodeCharacter.Player);
                else
                    player.curPlayerNode.SetNodeCharacter(NodeCharacter.Duckchun);
                player.curPlayerNode.charObj = player.gameObject;
            }

            // The warp flag stays on only while the player is still on the warp whose index was
            // recorded; stepping off it, or onto a different warp, clears it.
            if (player.GetOnWarp() == true)
            {
                if (player.curPlayerNode.GetNodeTrigger() != NodeTrigger.Warp)
                {
                    player.SetOnWarp(false);
                }
                else
                {
                    var playerOnWarp = player.curPlayerNode.triggerObj.GetComponent<Warp>();
                    if (playerOnWarp.GetThisNode().index != player.GetWarpIndex())
                    {
                        player.SetOnWarp(false);
                    }
                }
            }

            // Leaving a slow tile restores the base speed as moveSpeed times moveSpeedRate. For
            // example, 4 × 1.5 gives 6.
            if (player.GetOnSlowTile() && player.curPlayerNode.GetNodeType() != NodeType.SlowTile)
            {
                player.SetOnSlowTile(false);
                player.SetMoveSpeed((float)GameManager.Instance.moveSpeed * (float)GameManager.Instance.moveSpeedRate);
            }
        }

        /// <summary>
        /// Maps the step from curPlayerNode to node onto a direction. Rows decreasing is Left and
        /// rows increasing is Right; columns decreasing is Back and columns increasing is Forward.
        /// Steps where both change give the diagonals. If the nodes share a row and column, no case
        /// matches and playerDir is left as it was.
        /// </summary>
        void SetDirection(Player player, Node node)
        {

            if (player.curPlayerNode.row > node.row && player.curPlayerNode.col == node.col)
            {
                player.playerDir = Direction.Left;
            }
            else if (player.curPlayerNode.row < node.row && player.curPlayerNode.col == node.col)
            {
                player.playerDir = Direction.Right;
            }
            else if (player.curPlayerNode.col > node.col && player.curPlayerNode.row == node.row)
            {
                player.playerDir = Direction.Back;
            }
            else if (player.curPlayerNode.col < node.col && player.curPlayerNode.row == node.row)
            {
                player.playerDir = Direction.Forward;
            }
            else if (player.curPlayerNode.col > node.col && player.curPlayerNode.row > node.row)
            {
                player.playerDir = Direction.BackLeft;
            }
            else if (player.curPlayerNode.col > node.col && player.curPlayerNode.row < node.row)
            {
                player.playerDir = Direction.BackRight;
            }
            else if (player.curPlayerNode.col < node.col && player.curPlayerNode.row > node.row)
            {
                player.playerDir = Direction.ForwardLeft;
            }
            else if (player.curPlayerNode.col < node.col && player.curPlayerNode.row < node.row)
            {
                player.playerDir = Direction.ForwardRight;
            }
        }
    }
}
