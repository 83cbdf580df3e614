/*
 * Walks a penguin toward endTrans one grid cell at a time with no target in mind. Entering clears
 * the target, enemy, player, path and priority, then plans an A* path from startTrans to endTrans.
 * Each step reserves the next cell, moves there through the penguin's MoveTo coroutine, and plans
 * again while the state is still Move. Excute watches for a target and diverts to Look for
 * Mongdang, Duckchun or MongdangShadow, or to Targetting for rival penguins. A blocked next cell
 * ends the walk in Idle or Fight, depending on what stands there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace PenguinABState
{
    public class Move : State<PenguinAB>
    {
        /// <summary>
        /// Created on first access and shared by every PenguinAB, so all per-penguin data lives on
        /// the penguin passed in.
        /// </summary>
        private static Move _ins = null;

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

        private GameObject tempNode;

        public override void Enter(PenguinAB penguinAB)
        {
            penguinAB.curState = PenguinStateType.Move;
            // Resets the search distance to 2 and drops every remembered target, so a fresh walk
            // starts with nothing to chase.
            penguinAB.SetSearchDistance(2);
            penguinAB.SetTarget(null);
            if (penguinAB.GetEnemyPenguin() != null)
            {
                penguinAB.SetEnemyPenguin(null);
            }
            if (penguinAB.GetPlayer() != null)
            {
                penguinAB.SetPlayer(null);
            }
            penguinAB.pathArray = null;

            // Planning comes last, after all target data is cleared.
            penguinAB.SetCurrentPriority(0);
            FindPath(penguinAB);
        }

        public override void Excute(PenguinAB penguinAB)
        {
            // A non-null target ends walking on the next tick.
            if (penguinAB.GetTarget() != null)
            {
                if (penguinAB.GetTarget().CompareTag("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
                {
                    penguinAB.GetFSM().ChangeState(Look.instance);
                }
                else if (penguinAB.GetTarget().CompareTag("PenguinA") || penguinAB.GetTarget().CompareTag("PenguinB"))
                {
                    // Frees the held cell before chasing a rival penguin, since Targetting moves
                    // the penguin along a new path.
                    penguinAB.curPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
                    penguinAB.GetFSM().ChangeState(Targetting.instance);
                }
            }
        }

        public override void Exit(PenguinAB penguinAB)
        {
            penguinAB.prevState = PenguinStateType.Move;
            penguinAB.pathArray = null;
            // Stopping by name only cancels a coroutine started with the string overload, so the
            // MovePath started here by enumerator is stopped through its stored handle.
            penguinAB.StopCoroutine("MovePath");
            if (penguinAB.moveRoutine != null)
            {
                penguinAB.StopCoroutine(penguinAB.moveRoutine);
                penguinAB.moveRoutine = null;
            }
            penguinAB.transform.DOKill();
            // Walk is switched off here. The next state sets its own animation.
            penguinAB.SetIsMoveTo(false);
            penguinAB.anim.SetBool("Walk", false);
        }

        private void FindPath(PenguinAB penguinAB)
        {
            // Plans only when endTrans is at or above height 0. Otherwise no walk starts and the
            // penguin stays in Move.
            if (penguinAB.endTrans.position.y >= 0)
            {
                int start = GridManager.Instance.GetGridIndex(penguinAB.startTrans.position);
                int goal = GridManager.Instance.GetGridIndex(penguinAB.endTrans.position);

                // AStar receives copies of the grid nodes, together with the penguin's own open
                // and closed lists.
                penguinAB.startNode = GridManager.Instance.GetNode(start).Copy();
                penguinAB.goalNode = GridManager.Instance.GetNode(goal).Copy();

                penguinAB.pathArray = AStar.FindPathPenguin(penguinAB.openList, penguinAB.closedList, penguinAB.startNode, penguinAB.goalNode);
                // A path of one element holds only a single cell, so there is no step to take and
                // the penguin falls back to Idle. The coroutine handle is kept so Exit can stop
                // the walk.
                if (penguinAB.pathArray != null && penguinAB.pathArray.Count > 1)
                {
                    penguinAB.moveRoutine = penguinAB.StartCoroutine(MovePath(penguinAB));
                }
                else
                {
                    penguinAB.GetFSM().ChangeState(Idle.instance);
                }
            }
        }

        private IEnumerator MovePath(PenguinAB penguinAB)
        {
            // Takes exactly one step: element 1 is the next cell after element 0. The rest of the
            // path is not used, because FindPath plans again after the step.
            if (penguinAB.pathArray != null && penguinAB.pathArray.Count > 1)
            {
                Node goalNode = (Node)penguinAB.pathArray[1];

                // Adds the penguin's own height to the cell position before turning toward it.
                penguinAB.GetTransform().LookAt(goalNode.position + Vector3.up * penguinAB.GetTransform().position.y);

                penguinAB.RotationNoticeMark();
                // A step is taken only onto a Ground, SlowTile or Incline cell whose trigger is
                // Empty or Warp and that no character holds.
                if (goalNode.GetNodeType() == NodeType.Ground || goalNode.GetNodeType() == NodeType.SlowTile || goalNode.GetNodeType() == NodeType.Incline)
                {
                    if (goalNode.GetNodeTrigger() == NodeTrigger.Empty || goalNode.GetNodeTrigger() == NodeTrigger.Warp)
                    {
                        if (goalNode.GetNodeCharacter() == NodeCharacter.Empty)
                        {
                            // The cell is reserved before walking, so other characters see it as
                            // taken during the move.
                            changeIndex(penguinAB, goalNode);
                            MarkObstacle(penguinAB, goalNode.position);
                            penguinAB.moveGoal = goalNode.position;
                            // Waits for MoveTo, which is started by name, to finish. The walk
                            // continues only if no other state took over in the meantime.
                            yield return penguinAB.StartCoroutine("MoveTo", penguinAB);
                            if (penguinAB.curState == PenguinStateType.Move)
                            {
                                FindPath(penguinAB);
                            }
                            yield break;
                        }
                    }
                }
                // A cell that fails the walkability test but holds none of the characters checked
                // below ends the coroutine with no state change.
                if (goalNode.GetNodeCharacter() == NodeCharacter.PenguinC || goalNode.GetNodeCharacter() == NodeCharacter.Box || goalNode.GetNodeCharacter() == NodeCharacter.Golem)
                {
                    penguinAB.GetFSM().ChangeState(Idle.instance);
                }
                else if (goalNode.GetNodeCharacter() == NodeCharacter.PenguinA || goalNode.GetNodeCharacter() == NodeCharacter.PenguinB)
                {
                    // When police are present the penguin idles instead of fighting. Otherwise a
                    // PenguinA meeting a PenguinB, or the reverse, fights, and two of the same
                    // kind just idle.
                    if (penguinAB.GetIsExistPolice())
                    {
                        penguinAB.GetFSM().ChangeState(Idle.instance);
                    }
                    else if (penguinAB.CompareTag("PenguinA"))
                    {
                        if (goalNode.GetNodeCharacter() == NodeCharacter.PenguinB)
                        {
                            penguinAB.GetFSM().ChangeState(Fight.instance);
                        }
                        else
                        {
                            penguinAB.GetFSM().ChangeState(Idle.instance);
                        }
                    }
                    else if (penguinAB.CompareTag("PenguinB"))
                    {
                        if (goalNode.GetNodeCharacter() == NodeCharacter.PenguinA)
                        {
                            penguinAB.GetFSM().ChangeState(Fight.instance);
                        }
                        else
                        {
                            penguinAB.GetFSM().ChangeState(Idle.instance);
                        }
                    }       
                }
            }
        }

        private void changeIndex(PenguinAB penguinAB, Node node)
        {
            // Must run before MarkObstacle, which claims the new curPenguinNode and frees the old
            // cell now held in prevPenguinNode.
            penguinAB.prevPenguinNode = penguinAB.curPenguinNode;
            penguinAB.curPenguinNode = node;
        }

        private void MarkObstacle(PenguinAB penguinAB, Vector3 pos)
        {
            // Claims the newly entered cell for this penguin's kind, and records its game object,
            // if the cell is empty.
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

            // Frees the cell just left when it still carries this penguin's kind.
            if (penguinAB.CompareTag("PenguinA") && penguinAB.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinA ||
                penguinAB.CompareTag("PenguinB") && penguinAB.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinB)
            {
                penguinAB.prevPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
                penguinAB.prevPenguinNode.charObj = null;
            }
            // Leaving a slow tile resets speed to 0.75 of GameManager.moveSpeed; for example, 4
            // becomes 3. The slow-tile flag is cleared at the same time.
            if (penguinAB.curPenguinNode.GetNodeType() != NodeType.SlowTile && penguinAB.GetOnSlowTile())
            {
                penguinAB.SetOnSlowTile(false);
                penguinAB.SetMoveSpeed(GameManager.Instance.moveSpeed * 0.75f);
            }
        }
    }
}
