/*
 * Runs the resting state of the PenguinC state machine. A single lazily created instance is shared
 * by every penguin, so its fields hold whichever penguin ran last. Enter clears the target, player
 * and penguin references, resets priority to 0 and search distance to 3, drops the path and starts
 * the IdleGetGoalPath coroutine. While the penguin is not moving, Excute refreshes and claims its
 * grid node. Once a target is within 7.5 units, Excute hands over to Look or Targetting depending
 * on the target's tag. Exit stops that coroutine and any tween, records Idle as the previous state
 * and clears the animator flags and the notice mark.
 */
using UnityEngine;
using DG.Tweening;

namespace PenguinCState
{
    public class Idle : State<PenguinC>
    {
        /// <summary>
        /// Scratch values written by PositionSetting and read within the same call.
        /// </summary>
        private int index;
        private Node node;
        /// <summary>
        /// Distance from the penguin's node to the target's node. It is reset to 0 on Enter and
        /// recomputed in Excute whenever a target is set.
        /// </summary>
        private float targetDist;

        private static Idle _ins = null;
        /// <summary>
        /// Created on first access and reused afterwards. Each callback receives the penguin as an
        /// argument, so one object serves all penguins.
        /// </summary>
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

        public override void Enter(PenguinC penguinC)
        {
            penguinC.curState = PenguinStateType.Idle;
            targetDist = 0;

            // Refreshes prev and cur nodes first, because curPenguinNode is used further down in
            // Enter and later in Excute.
            PositionSetting(penguinC);

            // The mark is adjusted only when a target is still set on arrival from Look or
            // Targetting. Mongdang, Duckchun and MongdangShadow targets keep a mark shown with
            // both flags false; any other target has the mark cleared.
            if (penguinC.GetTarget())
            {
                if (penguinC.prevState == PenguinStateType.Look || penguinC.prevState == PenguinStateType.Targetting)
                {
                    if (penguinC.GetTarget().CompareTag("Mongdang") || penguinC.GetTarget().CompareTag("Duckchun") ||
                        penguinC.GetTarget().CompareTag("MongdangShadow"))
                    {
                        penguinC.ShowNoticeMark(false, false);
                    }
                    else
                    {
                        penguinC.EmptyNoticeMark();
                    }
                }
            }

            penguinC.SetCurrentPriority(0);
            penguinC.SetSearchDistance(3);
           
            penguinC.InitPenguinTargetRowCol();
            
            // The target has to be inspected above before it is cleared here.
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

            // Puts this penguin back as the occupant object of its current node. SetType also
            // stamps the node's character once the penguin stands still.
            penguinC.curPenguinNode.charObj = penguinC.gameObject;

            // Started by name so that Exit can stop it with the same string.
            penguinC.StartCoroutine("IdleGetGoalPath", false);

            // A move may still be in flight on entry, so the animator is matched to GetIsMoveTo
            // instead of being forced to Idle.
            if (!penguinC.GetIsMoveTo())
            {
				penguinC.anim.SetBool("Walk", false);
				penguinC.anim.SetBool("Idle", true);
				penguinC.anim.CrossFade("Idle", .1f);
            }
            else
            {
				penguinC.anim.SetBool("Idle", false);
				penguinC.anim.SetBool("Walk", true);
				penguinC.anim.CrossFade("Walk", .1f);
            }
        }

        public override void Excute(PenguinC penguinC)
        {
            // The node is refreshed and claimed only while standing still. The Idle animation is
            // applied only when the flag is not already set, so it does not restart every frame.
            if (!penguinC.GetIsMoveTo())
            {
                PositionSetting(penguinC);

                SetType(penguinC);

				if (!penguinC.anim.GetBool("Idle"))
				{
					penguinC.anim.SetBool("Walk", false);
					penguinC.anim.SetBool("Idle", true);
					penguinC.anim.CrossFade("Idle", .1f);
				}
            }

            // For example, a target node 6 units away is within 7.5, so movement is cancelled and
            // the state changes. At 8 units the penguin simply stays Idle.
            if (penguinC.GetTarget() != null)
            {
                Node target_node = GridManager.Instance.GetNode(penguinC.GetTarget().transform.position);
                targetDist = Vector3.Distance(penguinC.curPenguinNode.position, target_node.position);

                if (targetDist <= 7.5f)
                {
                    penguinC.StopCoroutine("MovePath");
                    DOTween.Kill(penguinC.transform, false);
                    penguinC.SetIsMoveTo(false);

                    if (penguinC.GetTarget().CompareTag("Mongdang") || penguinC.GetTarget().CompareTag("Duckchun") || penguinC.GetTarget().CompareTag("MongdangShadow"))
                    {
						penguinC.GetFSM().ChangeState(Look.instance);
                    }
                    else if (penguinC.GetTarget().CompareTag("PenguinA") || penguinC.GetTarget().CompareTag("PenguinB"))
                    {
                        if (!penguinC.GetIsMoveTo())
                            penguinC.GetFSM().ChangeState(Targetting.instance);
                    }
                }
            }
        }

        public override void Exit(PenguinC penguinC)
        {
            // Stops the coroutine started by name in Enter and cancels any tween on the transform
            // before the next state begins.
            penguinC.StopCoroutine("IdleGetGoalPath");
            DOTween.Kill(penguinC.transform, false);
            penguinC.SetIsMoveTo(false);

            penguinC.prevState = PenguinStateType.Idle;

            if (penguinC.anim.GetBool("Idle"))
            {
                penguinC.anim.SetBool("Idle", false);
            }

            if (penguinC.anim.GetBool("Walk"))
            {
                penguinC.anim.SetBool("Walk", false);
            }

            penguinC.EmptyNoticeMark();
        }
		/// <summary>
		/// Maps the world position to a grid index and node. On the very first state (prevState
		/// None), prev and cur both point at that node. Otherwise they shift only when the index
		/// changed, so standing still leaves both unchanged.
		/// </summary>
		private void PositionSetting(PenguinC penguinC)
        {
            index = GridManager.Instance.GetGridIndex(penguinC.GetTransform().position);
            node = GridManager.Instance.GetNode(index);

            if (penguinC.prevState == PenguinStateType.None)
            {
                penguinC.prevPenguinNode = node;
                penguinC.curPenguinNode = node;
            }
            else
            {
                if (penguinC.curPenguinNode.index != index)
                {
                    penguinC.prevPenguinNode = penguinC.curPenguinNode;
                    penguinC.curPenguinNode = node;
                }
            }
        }

        /// <summary>
        /// Claims the current node if it is Empty. It frees the previous node only if that node is
        /// still marked PenguinC and differs from the current one. Setting prev to cur at the end
        /// means a repeat call frees nothing until PositionSetting moves cur again.
        /// </summary>
        private void SetType(PenguinC penguinC)
        {
            if (penguinC.curPenguinNode.GetNodeCharacter() == NodeCharacter.Empty)
            {
                penguinC.curPenguinNode.SetNodeCharacter(NodeCharacter.PenguinC);
                penguinC.curPenguinNode.charObj = penguinC.gameObject;
            }

            if (penguinC.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinC && penguinC.prevPenguinNode.index != penguinC.curPenguinNode.index)
            {
                penguinC.prevPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
                penguinC.prevPenguinNode.charObj = null;
            }

            penguinC.prevPenguinNode = penguinC.curPenguinNode;
        }
    }
}
