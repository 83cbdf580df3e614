/*
 * Walks a PenguinC one grid node at a time along an A* path from startTrans to endTrans. Enter
 * clears the target and companion references, sets search distance to 2 and calls FindPath.
 * FindPath builds start and goal nodes, asks AStar.FindPathPenguin for a path, and starts MovePath
 * when the path has at least two nodes. MovePath steps to the next node through the penguin's
 * MoveTo coroutine and then calls FindPath again, so the route is replanned after every step while
 * the state is still Move. Excute only waits for a target to appear, and Exit stops the walk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace PenguinCState
{
    public class Move : State<PenguinC>
    {
        GameObject tempNode;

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

        public override void Enter(PenguinC penguinC)
        {
            penguinC.curState = PenguinStateType.Move;

            // A search distance of 2 here compares with 3 in Idle.
            penguinC.SetSearchDistance(2);
            penguinC.SetTarget(null);
            if (penguinC.GetPlayer() != null)
            {
                penguinC.SetPlayer(null);
            }
            if (penguinC.GetPenguinA() != null)
            {
                penguinC.SetPenguinA(null);
            }
            if (penguinC.GetPenguinB() != null)
            {
                penguinC.SetPenguinB(null);
            }
            penguinC.pathArray = null;

            // Planning begins immediately. If no usable path is found, FindPath may switch
            // straight to Idle from inside Enter.
            FindPath(penguinC);
        }

        public override void Excute(PenguinC penguinC)
        {
            if (penguinC.GetTarget() != null)
            {
                // Mongdang, Duckchun and MongdangShadow targets lead to Look. PenguinA and
                // PenguinB targets lead to Targetting.
                if (penguinC.GetTarget().CompareTag("Mongdang") || penguinC.GetTarget().CompareTag("Duckchun") || penguinC.GetTarget().CompareTag("MongdangShadow"))
                {
                    penguinC.GetFSM().ChangeState(Look.instance);
                }
                else if (penguinC.GetTarget().CompareTag("PenguinA") || penguinC.GetTarget().CompareTag("PenguinB"))
                {
                    // Marks the current node Empty before Targetting takes over. The movement code
                    // there marks nodes again as the penguin steps.
                    penguinC.curPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
                    penguinC.GetFSM().ChangeState(Targetting.instance);
                }
            }
        }

        public override void Exit(PenguinC penguinC)
        {
            penguinC.prevState = PenguinStateType.Move;

            // Clearing the path prevents a leftover route from being read by the next state.
            penguinC.pathArray = null;

            // Stopping by name only affects coroutines that were started by name; MovePath here is
            // started from an IEnumerator, so it is stopped through its stored handle.
            penguinC.StopCoroutine("MovePath");
            if (penguinC.moveRoutine != null)
            {
                penguinC.StopCoroutine(penguinC.moveRoutine);
                penguinC.moveRoutine = null;
            }
            DOTween.Kill(penguinC.transform, false);
            penguinC.SetIsMoveTo(false);

			// Only the Walk flag is reset here; other animator flags are left as they are.
			penguinC.anim.SetBool("Walk", false);
        }

        private void FindPath(PenguinC penguinC)
        {
            // When endTrans is below y = 0, no search runs and the penguin stays in Move without a
            // path.
            if (penguinC.endTrans.position.y >= 0)
            {
                int start = GridManager.Instance.GetGridIndex(penguinC.startTrans.position);
                int goal = GridManager.Instance.GetGridIndex(penguinC.endTrans.position);

                penguinC.startNode = GridManager.Instance.GetNode(start).Copy();
                penguinC.goalNode = GridManager.Instance.GetNode(goal).Copy();

                penguinC.pathArray = AStar.FindPathPenguin(penguinC.openList, penguinC.closedList, penguinC.startNode, penguinC.goalNode);
                
                // A null path, or a one-node path, does not start a walk. With no target set, the
                // penguin falls back to Idle. With a target set, it stays in Move and Excute
                // handles the handover.
                if (penguinC.pathArray != null && penguinC.pathArray.Count > 1)
                {
                    // The handle is stored so Exit can stop this coroutine directly.
                    penguinC.moveRoutine = penguinC.StartCoroutine(MovePath(penguinC));
                }
                else
                {
                    if (penguinC.GetTarget() == null)
                    {
                        penguinC.GetFSM().ChangeState(Idle.instance);
                    }
                }
            }
        }


        private IEnumerator MovePath(PenguinC penguinC)
        {
            if (penguinC.pathArray != null && penguinC.pathArray.Count > 1)
            {
                // Index 1 is used as the next step, skipping the first entry of the path.
                Node nextNode = (Node) penguinC.pathArray[1];

                // Turns toward the next node while keeping the current height, so the penguin does
                // not tilt.
                penguinC.GetTransform().LookAt(nextNode.position + Vector3.up * penguinC.GetTransform().position.y);
                penguinC.RotationNoticeMark();

                // A step is taken only onto a walkable type (Empty, SlowTile or Incline), with no
                // trigger or only a Warp, and with no character on it.
                if (nextNode.GetNodeType() == NodeType.Empty || nextNode.GetNodeType() == NodeType.SlowTile || nextNode.GetNodeType() == NodeType.Incline)
                {
                    if (nextNode.GetNodeTrigger() == NodeTrigger.Empty || nextNode.GetNodeTrigger() == NodeTrigger.Warp)
                    {
                        if (nextNode.GetNodeCharacter() == NodeCharacter.Empty)
                        {
                            // Occupancy moves to the next node before the walk starts, so that
                            // node already reads as PenguinC while MoveTo runs.
                            changeIndex(penguinC, nextNode);

                            MarkObstacle(penguinC, nextNode.position);

							penguinC.moveGoal = nextNode.position;
							
							penguinC.anim.CrossFade("Walk", .1f);
							penguinC.anim.SetBool("Walk", true);
							// Waits for MoveTo to reach moveGoal. The state check afterwards ends
							// the chain if something switched the state during the step.
							yield return penguinC.StartCoroutine("MoveTo", penguinC);

                            if (penguinC.curState == PenguinStateType.Move)
                            {
                                FindPath(penguinC);
                            }
                            yield break;
                        }
                    }
                }
                // If another penguin, a Box or a Golem blocks the step, the penguin goes Idle.
                // Other blocked cases, such as a wall type with no character, just end the
                // coroutine with no state change.
                if (nextNode.GetNodeCharacter() == NodeCharacter.PenguinA || nextNode.GetNodeCharacter() == NodeCharacter.PenguinB || nextNode.GetNodeCharacter() == NodeCharacter.PenguinC ||
                    nextNode.GetNodeCharacter() == NodeCharacter.Box || nextNode.GetNodeCharacter() == NodeCharacter.Golem)
                {
                    penguinC.GetFSM().ChangeState(Idle.instance);
                }
            }
        }

        /// <summary>
        /// Shifts the node pair forward by one step. Grid occupancy is updated separately in
        /// MarkObstacle.
        /// </summary>
        private void changeIndex(PenguinC penguinC, Node node)
        {
            penguinC.prevPenguinNode = penguinC.curPenguinNode;

            penguinC.curPenguinNode = node;
        }

        /// <summary>
        /// Unlike Idle's SetType, this frees the previous node whenever it is still marked
        /// PenguinC, without comparing indices. The position argument is not read.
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

            // Leaving a slow tile restores speed to three quarters of GameManager.moveSpeed. For
            // example, a moveSpeed of 4 gives 3.
            if (penguinC.curPenguinNode.GetNodeType() != NodeType.SlowTile && penguinC.GetOnSlowTile())
            {
                penguinC.SetOnSlowTile(false);
                penguinC.SetMoveSpeed((float) Singleton<GameManager>.Instance.moveSpeed * 0.75f);
            }
        }
    }
}
