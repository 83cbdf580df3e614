/*
 * Chases a sensed target until it is close enough to fight. Enter measures the grid distance to
 * the target's cell and plans an A* path when the target is over 3.5 away, when the player or
 * enemy penguin is exactly two floors off, or when the penguin stands on an Incline. The path goal
 * is the player's cell for Mongdang, Duckchun or MongdangShadow targets and the enemy penguin's
 * cell for rival penguins. MovePath takes one step at a time and plans again while isFar stays
 * set. Excute rechecks the distance every tick. It switches to Fight at 3.5 or less once no step
 * is in progress, or drops to Idle when a Mongdang-type target is over 5.5 away or the player is
 * jumping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace PenguinABState
{
    public class Targetting : State<PenguinAB>
    {
        /// <summary>
        /// Created on first access and shared by every PenguinAB, so targetDist holds the last
        /// value measured for whichever penguin ran most recently.
        /// </summary>
        private static Targetting _ins = null;

        public static Targetting instance
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new Targetting();
                }
                return _ins;
            }
        }

        private GameObject tempNode;
        /// <summary>
        /// Starts at infinity, so an Excute that skips the measurement before any value is taken
        /// treats a Mongdang-type target as out of range and idles.
        /// </summary>
        private float targetDist = float.PositiveInfinity;

        public override void Enter(PenguinAB penguinAB)
        {
            penguinAB.curState = PenguinStateType.Targetting;
            // A true isFar lets MovePath keep planning after each step. In this class, only the
            // hand-off to Fight clears it.
            penguinAB.SetIsFar(true);
            if (penguinAB.GetTarget() != null)
            {
                Node node = GridManager.Instance.GetNode(penguinAB.GetTarget().transform.position);
                this.targetDist = Vector3.Distance(penguinAB.curPenguinNode.position, node.position);

                // Over 3.5 the penguin must close in, so any walk in progress is stopped and its
                // tween killed before a new path starts.
                if (targetDist > 3.5f)
                {
                    penguinAB.StopCoroutine("MoveTo");
                    penguinAB.transform.DOKill();
                    penguinAB.SetIsMoveTo(false);
                    FindPath(penguinAB);
                }
                else
                {
                    // Within 3.5 no path is needed unless the two stand exactly two floors apart,
                    // for example floor 1 against floor 3. A difference of 0 or 1 plans nothing
                    // here.
                    if (penguinAB.GetTarget() != null)
                    {
                        if (penguinAB.GetTarget().CompareTag("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
                        {
                            // For Mongdang-type targets the player must exist and must not be
                            // standing on a Jumping node.
                            if (penguinAB.GetPlayer() != null &&
                                penguinAB.GetPlayer().curPlayerNode.GetNodeType() != NodeType.Jumping &&
                                Mathf.Abs(penguinAB.curPenguinNode.GetFloor() - penguinAB.GetPlayer().curPlayerNode.GetFloor()) == 2)
                            {
                                FindPath(penguinAB);
                            }
                        }
                        else if (penguinAB.GetEnemyPenguin() != null)
                        {
                            if (Mathf.Abs(penguinAB.curPenguinNode.GetFloor() - penguinAB.GetEnemyPenguin().curPenguinNode.GetFloor()) == 2)
                            {
                                FindPath(penguinAB);
                            }
                        }
                    }

                    // Standing on an Incline forces a fresh path whatever the floors, after
                    // halting any walk in progress.
                    if (penguinAB.curPenguinNode.GetNodeType() == NodeType.Incline)
                    {
                        penguinAB.StopCoroutine("MoveTo");
                        penguinAB.SetIsMoveTo(false);
                        penguinAB.transform.DOKill();
                        FindPath(penguinAB);
                    }
                }
            }

            // Mongdang-type targets get the notice mark with its second flag set, which Look
            // leaves false. Rival penguin targets clear the mark.
            if (penguinAB.GetTarget().CompareTag("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
            {
                penguinAB.ShowNoticeMark(true, true);
            }
            else
            {
                penguinAB.EmptyNoticeMark();

            }
        }

        public override void Excute(PenguinAB penguinAB)
        {
            if (penguinAB.GetTarget() != null)
            {
                // The distance refresh is skipped when GetTransform returns null, leaving the last
                // stored targetDist in use.
                if (penguinAB.GetTransform() != null)
                {
                    Node node = GridManager.Instance.GetNode(penguinAB.GetTarget().transform.position);
                    this.targetDist = Vector3.Distance(penguinAB.curPenguinNode.position, node.position);
                }

                if (penguinAB.GetTarget().CompareTag("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
                {
                    // Fight waits for the current step to finish. For example, at distance 3.0
                    // with a move still running, nothing changes until isMoveTo is false on a
                    // later tick.
                    if (targetDist <= 3.5f)
                    {
                        if (!penguinAB.GetIsMoveTo())
                        {
                            penguinAB.SetIsFar(false);
                            penguinAB.GetFSM().ChangeState(Fight.instance);
                            return;
                        }
                    }
                    else if (targetDist <= 5.5f)
                    {
                        // Between 3.5 and 5.5, for example 4.5, the chase goes on and isFar stays
                        // true, so MovePath plans again after each step.
                        penguinAB.SetIsFar(true);
                    }
                    else
                    {
                        // Past 5.5, for example 6.0, the chase is dropped for Idle. Look's wider
                        // 7.5 limit does not apply here.
                        if (targetDist > 5.5f)
                        {
                            penguinAB.SetIsFar(true);
                            penguinAB.GetFSM().ChangeState(Idle.instance);
                            return;
                        }
                    }
                    // A jumping player also ends the chase. This is checked only when no hand-off
                    // above has already returned.
                    if (penguinAB.GetPlayer() != null && penguinAB.GetPlayer().curPlayerNode.GetNodeType() == NodeType.Jumping)
                    {
                        penguinAB.SetIsFar(true);
                        penguinAB.GetFSM().ChangeState(Idle.instance);
                        return;
                    }
                }
                else if (penguinAB.GetTarget().CompareTag("PenguinA") || penguinAB.GetTarget().CompareTag("PenguinB"))
                {
                    // Rival penguin targets carry no notice mark, so any leftover mark is cleared.
                    if(penguinAB.GetNoticeMarkLength()>0)
                    {
                        penguinAB.EmptyNoticeMark();
                    }
                    // Only the 3.5 fight test applies to penguin targets; no distance here sends
                    // them back to Idle.
                    if (targetDist <= 3.5f)
                    {
                        if (!penguinAB.GetIsMoveTo())
                        {
                            penguinAB.SetIsFar(false);
                            penguinAB.GetFSM().ChangeState(Fight.instance);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Losing the target always returns the penguin to Idle.
                penguinAB.GetFSM().ChangeState(Idle.instance);
            }
        }

        public override void Exit(PenguinAB penguinAB)
        {
            penguinAB.prevState = PenguinStateType.Targetting;
            penguinAB.pathArray = null;

            // Only the Run flag is reset on exit.
            if (penguinAB.anim.GetBool("Run") == true)
            {
                penguinAB.anim.SetBool("Run", false);
            }
        }

        private void FindPath(PenguinAB penguinAB)
        {
            // Plans only when endTrans exists and sits at height 0 or above.
            if (penguinAB.endTrans != null)
            {
                if (penguinAB.endTrans.position.y >= 0)
                {
                    int start = GridManager.Instance.GetGridIndex(penguinAB.startTrans.position);
                    // goal stays 0 when the needed player or enemy penguin is null, so the path
                    // then leads to grid index 0.
                    int goal = 0;
                    if (penguinAB.GetTarget().CompareTag("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
                    {
                        if (penguinAB.GetPlayer() != null)
                        {
                            goal = GridManager.Instance.GetGridIndex(penguinAB.GetPlayer().curPlayerNode.position);
                        }
                    }
                    else if (penguinAB.GetTarget().CompareTag("PenguinA") || penguinAB.GetTarget().CompareTag("PenguinB"))
                    {
                        if (penguinAB.GetEnemyPenguin() != null)
                        {
                            goal = GridManager.Instance.GetGridIndex(penguinAB.GetEnemyPenguin().curPenguinNode.position);
                        }
                    }

                    penguinAB.startNode = GridManager.Instance.GetNode(start).Copy();
                    penguinAB.goalNode = GridManager.Instance.GetNode(goal).Copy();

                    // Uses the same A* call as Move, with the penguin's own open and closed lists
                    // and copied endpoint nodes.
                    penguinAB.pathArray = AStar.FindPathPenguin(penguinAB.openList, penguinAB.closedList, penguinAB.startNode, penguinAB.goalNode);
                    // MovePath starts on both outcomes. With a missing or one-cell path it runs
                    // its else branch: it faces the target, idles, then leaves for Idle.
                    if (penguinAB.pathArray != null && penguinAB.pathArray.Count > 1)
                    {
                        penguinAB.StartCoroutine(MovePath(penguinAB));
                    }
                    else
                    {
                        penguinAB.StartCoroutine(MovePath(penguinAB));
                    }
                }
            }
        }

        private IEnumerator MovePath(PenguinAB penguinAB)
        {
            // Uses the same single-step scheme as Move: element 1 is the next cell, and a
            // walkable, trigger-free, unoccupied cell is reserved and walked into.
            if (penguinAB.pathArray != null && penguinAB.pathArray.Count > 1)
            {
                Node goalNode = (Node)penguinAB.pathArray[1];

                penguinAB.GetTransform().LookAt(goalNode.position + Vector3.up * penguinAB.GetTransform().position.y);

                penguinAB.RotationNoticeMark();
                if (goalNode.GetNodeType() == NodeType.Ground || goalNode.GetNodeType() == NodeType.SlowTile || goalNode.GetNodeType() == NodeType.Incline)
                {
                    if (goalNode.GetNodeTrigger() == NodeTrigger.Empty || goalNode.GetNodeTrigger() == NodeTrigger.Warp)
                    {
                        if (goalNode.GetNodeCharacter() == NodeCharacter.Empty)
                        {
                            changeIndex(penguinAB, goalNode);
                            MarkObstacle(penguinAB, goalNode.position);
                            penguinAB.moveGoal = goalNode.position;
                            yield return penguinAB.StartCoroutine("MoveTo", penguinAB);
                            // Plans again only while still chasing and still far. Otherwise the
                            // coroutine ends and Excute decides the next state.
                            if (penguinAB.curState == PenguinStateType.Targetting && penguinAB.GetIsFar())
                            {
                                FindPath(penguinAB);
                            }
                            yield break;
                        }
                    }
                }
                // An occupied cell whose charObj is not the target gives up the chase; a cell with
                // no charObj waits below and plans again.
                if (goalNode.charObj != null && (goalNode.GetNodeCharacter() == NodeCharacter.Empty || goalNode.GetNodeCharacter() == NodeCharacter.Duckchun || goalNode.GetNodeCharacter() == NodeCharacter.PenguinC))
                {
                    // When the occupant is the target itself, matched by game object name, nothing
                    // happens and the coroutine ends without a new path.
                    if (!goalNode.charObj.name.Equals(penguinAB.GetTarget().name))
                    {
                        penguinAB.SetCurrentPriority(0);
                        penguinAB.GetFSM().ChangeState(Idle.instance);
                    }
                }
                else if (goalNode.GetNodeCharacter() == NodeCharacter.PenguinA)
                {
                    // A PenguinA cell matters only to a PenguinB chaser. For a PenguinA chaser
                    // this branch does nothing, and the coroutine ends.
                    if (penguinAB.CompareTag("PenguinB"))
                    {
                        if (!goalNode.charObj.name.Equals(penguinAB.GetTarget().name))
                        {
                            penguinAB.SetCurrentPriority(0);
                            penguinAB.GetFSM().ChangeState(Idle.instance);
                        }
                    }
                }
                else if (goalNode.GetNodeCharacter() == NodeCharacter.PenguinB)
                {
                    if (penguinAB.CompareTag("PenguinA"))
                    {
                        // A PenguinB cell matters only to a PenguinA chaser, and only when it
                        // holds something other than the target.
                        if (!goalNode.charObj.name.Equals(penguinAB.GetTarget().name))
                        {
                            penguinAB.SetCurrentPriority(0);
                            penguinAB.GetFSM().ChangeState(Idle.instance);
                        }
                    }
                }
                else
                {
                    // Idles for 0.5 seconds, then goes back into Targetting through the state
                    // machine, but only if no other state took over during the wait.
                    penguinAB.anim.CrossFade("Idle", 0.1f);
                    penguinAB.anim.SetBool("Idle", true);
                    yield return new WaitForSeconds(0.5f);
                    if (penguinAB.curState == PenguinStateType.Targetting)
                    {
                        penguinAB.GetFSM().ChangeState(Targetting.instance);
                    }
                }
            }
            else
            {
                if (penguinAB.GetTarget() != null)
                {
                    // With no step to take, the penguin turns toward the target at its own height,
                    // idles for 0.5 seconds and, if still Targetting, gives up for Idle.
                    penguinAB.GetTransform().LookAt(new Vector3(penguinAB.GetTarget().transform.position.x, penguinAB.GetTransform().position.y,
                    penguinAB.GetTarget().transform.position.z));
                    penguinAB.RotationNoticeMark();
                }
                penguinAB.anim.CrossFade("Idle", 0.1f);
                penguinAB.anim.SetBool("Idle", true);
                yield return new WaitForSeconds(0.5f);
                if (penguinAB.curState == PenguinStateType.Targetting)
                {
                    penguinAB.GetFSM().ChangeState(Idle.instance);
                }
            }
        }

        private void changeIndex(PenguinAB penguinAB, Node node)
        {
            // Must run before MarkObstacle, which reads both cells.
            penguinAB.prevPenguinNode = penguinAB.curPenguinNode;
            penguinAB.curPenguinNode = node;
        }

        private void MarkObstacle(PenguinAB penguinAB, Vector3 pos)
        {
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

            // Frees the cell just left when it still carries this chaser's kind.
            if (penguinAB.CompareTag("PenguinA") && penguinAB.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinA ||
                penguinAB.CompareTag("PenguinB") && penguinAB.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinB)
            {
                penguinAB.prevPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
                penguinAB.prevPenguinNode.charObj = null;
            }
            // Uses the same slow-tile reset as Move: speed returns to 0.75 of
            // GameManager.moveSpeed.
            if (penguinAB.curPenguinNode.GetNodeType() != NodeType.SlowTile && penguinAB.GetOnSlowTile())
            {
                penguinAB.SetOnSlowTile(false);
                penguinAB.SetMoveSpeed(GameManager.Instance.moveSpeed * 0.75f);
            }
        }
    }
}
