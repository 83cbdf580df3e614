/*
 * Chases a target with A* and hands over to Fight once the penguin's node is within 3.5 units of
 * the target's node and the penguin is not moving. Enter sets the far flag and may cancel motion
 * and call FindPath, either because the target is beyond 3.5 units or because of floor or Incline
 * conditions at close range. Enter also shows or clears the notice mark by tag. FindPath aims at
 * the player's node for Mongdang, Duckchun and MongdangShadow targets, or at PenguinA's or
 * PenguinB's node, and starts MovePath. MovePath takes one Run step and repeats FindPath while the
 * penguin is still Targetting and far. Excute drops back to Idle when the target is gone, too far,
 * or the player is jumping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace PenguinCState
{
    public class Targetting : State<PenguinC>
    {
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

        GameObject tempNode;
        /// <summary>
        /// Infinity until measured. Excute reuses the last value when it cannot refresh it.
        /// </summary>
        private float targetDist = Mathf.Infinity;

        public override void Enter(PenguinC penguinC)
        {
            penguinC.curState = PenguinStateType.Targetting;

            // A true IsFar lets MovePath keep replanning after each step. Only the switch to Fight
            // clears it.
            penguinC.SetIsFar(true);

            if (penguinC.GetTarget() != null)
            {
                Node target_node = GridManager.Instance.GetNode(penguinC.GetTarget().transform.position);
                targetDist = Vector3.Distance(penguinC.curPenguinNode.position, target_node.position);

                // For example, a target 5 units away exceeds 3.5, so current motion is cancelled
                // and a path is planned. At 3 units the floor and Incline checks below decide
                // instead.
                if (targetDist > 3.5f)
                {
                    // MoveTo is stopped by name and tweens are killed, so the new path starts from
                    // a standstill.
                    penguinC.StopCoroutine("MoveTo");
                    DOTween.Kill(penguinC.transform, false);
                    penguinC.SetIsMoveTo(false);
                    FindPath(penguinC);
                }
                else
                {
                    if (penguinC.GetTarget() != null)
                    {
                        if (penguinC.GetTarget().CompareTag("PenguinA"))
                        {
                            // Within 3.5 units, a floor difference of exactly 2 still triggers a
                            // path search. For example, floors 1 and 3 give 2 and FindPath runs,
                            // while floors 1 and 2 give 1 and nothing happens.
                            if (penguinC.GetPenguinA() != null && Mathf.Abs(penguinC.curPenguinNode.GetFloor() - penguinC.GetPenguinA().curPenguinNode.GetFloor()) == 2)
                            {
                                FindPath(penguinC);
                            }
                        }
                        else if (penguinC.GetTarget().CompareTag("PenguinB"))
                        {
                            if (penguinC.GetPenguinB() != null && Mathf.Abs(penguinC.curPenguinNode.GetFloor() - penguinC.GetPenguinB().curPenguinNode.GetFloor()) == 2)
                            {
                                FindPath(penguinC);
                            }
                        }
                        else if (penguinC.GetPlayer() != null && penguinC.GetPlayer().curPlayerNode.GetNodeType() != NodeType.Jumping && Mathf.Abs(penguinC.curPenguinNode.GetFloor() - penguinC.GetPlayer().curPlayerNode.GetFloor()) == 2)
                        {
                            FindPath(penguinC);
                        }
                    }

                    // Standing on an Incline cuts the current step and plans again, even at close
                    // range. Unlike the far case, IsMoveTo is not reset here.
                    if (penguinC.curPenguinNode.GetNodeType() == NodeType.Incline)
                    {
                        penguinC.StopCoroutine("MoveTo");
                        DOTween.Kill(penguinC.transform, false);
                        FindPath(penguinC);
                    }

                }

                // Runs on every Enter that has a target. Mongdang, Duckchun and MongdangShadow
                // targets get the mark shown with both flags true, and any other target has it
                // cleared.
                if (penguinC.GetTarget().CompareTag("Mongdang") || penguinC.GetTarget().CompareTag("Duckchun") || penguinC.GetTarget().CompareTag("MongdangShadow"))
                {
                    penguinC.ShowNoticeMark(true, true);
                }
                else
                {
                    penguinC.EmptyNoticeMark();
                }
            }
        }

        public override void Excute(PenguinC penguinC)
        {
            if (penguinC.GetTarget() != null)
            {
                // The distance is refreshed only when the penguin's transform is available.
                // Otherwise the previous value is reused for the checks below.
                if (penguinC.GetTransform() != null)
                {
                    Node target_node = GridManager.Instance.GetNode(penguinC.GetTarget().transform.position);
                    targetDist = Vector3.Distance(penguinC.curPenguinNode.position, target_node.position);
                }

                // Example outcomes: at 3 units while standing still, the penguin enters Fight. At
                // 3 units while still moving, it stays with IsFar set to true. At 5 units IsFar is
                // true, and at 6 units it returns to Idle.
                if (penguinC.GetTarget().CompareTag("Mongdang") || penguinC.GetTarget().CompareTag("Duckchun") || penguinC.GetTarget().CompareTag("MongdangShadow"))
                {
                    if (targetDist <= 3.5f && !penguinC.GetIsMoveTo())
                    {
                        penguinC.SetIsFar(false);
                        penguinC.GetFSM().ChangeState(Fight.instance);
                    }
                    else if (targetDist <= 5.5f)
                    {
                        penguinC.SetIsFar(true);
                    }
                    else if (targetDist > 5.5f)
                    {
                        penguinC.SetIsFar(true);
                        penguinC.GetFSM().ChangeState(Idle.instance);
                    }

                    // Checked after the distance branches, so it can override a switch to Fight
                    // made in the same call.
                    if (penguinC.GetPlayer() != null && penguinC.GetPlayer().curPlayerNode.GetNodeType() == NodeType.Jumping)
                    {
                        penguinC.SetIsFar(true);
                        penguinC.GetFSM().ChangeState(Idle.instance);
                    }
                }
                else if (penguinC.GetTarget().CompareTag("PenguinA") || penguinC.GetTarget().CompareTag("PenguinB"))
                {
                    // Penguin targets never show a mark here and have no distance-based exit. The
                    // state holds until Fight is reached or the target becomes null.
                    if (penguinC.GetNoticeMarkLength() > 0)
                    {
                        penguinC.EmptyNoticeMark();
                    }

                    if (targetDist <= 3.5f && !penguinC.GetIsMoveTo())
                    {
                        penguinC.SetIsFar(false);
                        penguinC.GetFSM().ChangeState(Fight.instance);
                    }
                }
            }
            else
            {
                penguinC.GetFSM().ChangeState(Idle.instance);
            }
        }

        public override void Exit(PenguinC penguinC)
        {
            // Recorded so that Idle.Enter can tell it came from Targetting when deciding about the
            // notice mark.
            penguinC.prevState = PenguinStateType.Targetting;

            penguinC.pathArray = null;

            // Only the Run flag is cleared. Idle flags that MovePath may have set are left for the
            // next state to overwrite.
            if (penguinC.anim.GetBool("Run"))
            {
                penguinC.anim.SetBool("Run", false);
            }
        }
		
		private void FindPath(PenguinC penguinC)
        {
            // When endTrans is missing or below y = 0, no search runs and MovePath is not started.
            if (penguinC.endTrans != null) {
                if (penguinC.endTrans.position.y >= 0)
                {
                    int start = GridManager.Instance.GetGridIndex(penguinC.startTrans.position);
                    // If the reference matching the target's tag is null, goal stays 0 and the
                    // search runs toward grid index 0.
                    int goal = 0;

                    if (penguinC.GetTarget().CompareTag("Mongdang") || penguinC.GetTarget().CompareTag("Duckchun") || penguinC.GetTarget().CompareTag("MongdangShadow"))
                    {
                        if (penguinC.GetPlayer() != null)
                        {
                            // For these tags the goal is the player's current node, not the tagged
                            // object's own position.
                            goal = GridManager.Instance.GetGridIndex(penguinC.GetPlayer().curPlayerNode.position);
                        }
                    }
                    else if (penguinC.GetTarget().CompareTag("PenguinA"))
                    {
                        if (penguinC.GetPenguinA() != null)
                        {
                            goal = GridManager.Instance.GetGridIndex(penguinC.GetPenguinA().curPenguinNode.position);
                        }
                    }
                    else if (penguinC.GetTarget().CompareTag("PenguinB"))
                    {
                        if (penguinC.GetPenguinB() != null)
                        {
                            goal = GridManager.Instance.GetGridIndex(penguinC.GetPenguinB().curPenguinNode.position);
                        }
                    }
                    penguinC.startNode = GridManager.Instance.GetNode(start).Copy();
                    penguinC.goalNode = GridManager.Instance.GetNode(goal).Copy();

                    penguinC.pathArray = AStar.FindPathPenguin(penguinC.openList, penguinC.closedList, penguinC.startNode, penguinC.goalNode);

                    // MovePath is started whether or not a usable path came back. With a null or
                    // one-node path it takes its final branch: it faces the target and returns to
                    // Idle after half a second. The handle is not kept, so Exit does not stop it.
                    if (penguinC.pathArray != null && penguinC.pathArray.Count > 1)
                    {
                        penguinC.StartCoroutine(MovePath(penguinC));
                    }
                    else
                    {
                        penguinC.StartCoroutine(MovePath(penguinC));
                    }
                }
            }
        }

        private IEnumerator MovePath(PenguinC penguinC)
        {
            if (penguinC.pathArray != null && penguinC.pathArray.Count > 1)
            {
                // Index 1 is the next step, as in Move's walk.
                Node nextNode = (Node)penguinC.pathArray[1];

                penguinC.GetTransform().LookAt(nextNode.position + Vector3.up * penguinC.GetTransform().position.y);
                penguinC.RotationNoticeMark();

                // Same walkability test as Move: Empty, SlowTile or Incline type, no trigger or a
                // Warp, and no character.
                if (nextNode.GetNodeType() == NodeType.Empty || nextNode.GetNodeType() == NodeType.SlowTile || nextNode.GetNodeType() == NodeType.Incline)
                {
                    if (nextNode.GetNodeTrigger() == NodeTrigger.Empty || nextNode.GetNodeTrigger() == NodeTrigger.Warp)
                    {
                        if (nextNode.GetNodeCharacter() == NodeCharacter.Empty)
                        {
                            changeIndex(penguinC, nextNode);

                            MarkObstacle(penguinC, nextNode.position);

							penguinC.moveGoal = nextNode.position;

							penguinC.anim.CrossFade("Run", .1f);
							penguinC.anim.SetBool("Run", true);
							// Runs and waits for MoveTo. The chain continues only while the state
							// is still Targetting with IsFar true, so switching to Fight, which
							// clears IsFar, ends the walk after the current step.
							yield return penguinC.StartCoroutine("MoveTo", penguinC);

                            if (penguinC.curState == PenguinStateType.Targetting && penguinC.GetIsFar())
                            {
                                FindPath(penguinC);
                            }
                            yield break;
                        }
                    }
                }
                // The step is blocked for one of these characters, or for a type or trigger
                // blocker with an empty character. If the occupant is missing or differs from the
                // target (compared by GameObject name), the penguin idles for 0.5 s and asks the
                // FSM to change to this same state. If the occupant is the target itself, the
                // coroutine simply ends.
                if (nextNode.GetNodeCharacter() == NodeCharacter.Empty || nextNode.GetNodeCharacter() == NodeCharacter.Duckchun ||
                    nextNode.GetNodeCharacter() == NodeCharacter.PenguinA || nextNode.GetNodeCharacter() == NodeCharacter.PenguinB ||
                    nextNode.GetNodeCharacter() == NodeCharacter.PenguinC)
                {
                    if (nextNode.charObj == null || !nextNode.charObj.name.Equals(penguinC.GetTarget().name))
                    {
						penguinC.anim.CrossFade("Idle", .1f);
						penguinC.anim.SetBool("Idle", true);
						yield return new WaitForSeconds(.5f);

                        if (penguinC.curState == PenguinStateType.Targetting)
                        {
                            penguinC.GetFSM().ChangeState(instance);
                        }
                    }
                }
                else
                {
					// Any other occupant, such as a Box or Golem, likewise causes a 0.5 s pause
					// and a change to this same state while still Targetting.
					penguinC.anim.CrossFade("Idle", .1f);
					penguinC.anim.SetBool("Idle", true);

                    yield return new WaitForSeconds(.5f);

                    if (penguinC.curState == PenguinStateType.Targetting)
                    {
                        penguinC.GetFSM().ChangeState(instance);
                    }
                }
            }
            else
            {
                // With no usable path, the penguin faces the target horizontally. Penguin targets
                // also get OffCheckTarget called. After 0.5 s it returns to Idle, unless the state
                // has changed meanwhile.
                if (penguinC.GetTarget() != null)
                {
                    penguinC.GetTransform().LookAt(new Vector3(penguinC.GetTarget().transform.position.x, penguinC.GetTransform().position.y, penguinC.GetTarget().transform.position.z));
                    penguinC.RotationNoticeMark();

                    if (!penguinC.GetTarget().CompareTag("Mongdang") && !penguinC.GetTarget().CompareTag("Duckchun") && !penguinC.GetTarget().CompareTag("MongdangShadow"))
                    {
                        penguinC.OffCheckTarget();
                    }
                }
				
				penguinC.anim.CrossFade("Idle", .1f);
				penguinC.anim.SetBool("Idle", true);

                yield return new WaitForSeconds(.5f);

                if (penguinC.curState == PenguinStateType.Targetting)
                {
                    penguinC.GetFSM().ChangeState(Idle.instance);
                }
            }
        }

        /// <summary>
        /// Shifts the node pair forward by one step. Occupancy is handled by MarkObstacle right
        /// after.
        /// </summary>
        private void changeIndex(PenguinC penguinC, Node node)
        {
            penguinC.prevPenguinNode = penguinC.curPenguinNode;

            penguinC.curPenguinNode = node;
        }

        /// <summary>
        /// Claims the new node if it is Empty and frees the previous node whenever it is still
        /// marked PenguinC. Leaving a slow tile sets speed to 0.75 × GameManager.moveSpeed, so a
        /// moveSpeed of 4 gives 3.
        /// </summary>
        private void MarkObstacle(PenguinC penguinC, Vector3 pos)
        {
            if (penguinC.curPenguinNode.GetNodeCharacter() == NodeCharacter.Empty)
            {
                penguinC.curPenguinNode.SetNodeCharacter(NodeCharacter.PenguinC);
                penguinC.curPenguinNode.charObj = penguinC.gameObject;
            }

            if (penguinC.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinC)
            {
                penguinC.prevPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
                penguinC.prevPenguinNode.charObj = null;
            }

            if (penguinC.curPenguinNode.GetNodeType() != NodeType.SlowTile && penguinC.GetOnSlowTile())
            {
                penguinC.SetOnSlowTile(false);
                penguinC.SetMoveSpeed((float) Singleton<GameManager>.Instance.moveSpeed * 0.75f);
            }
        }
    }
}
