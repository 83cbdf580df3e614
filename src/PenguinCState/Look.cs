/*
 * Makes a PenguinC stop and face a Mongdang, Duckchun or MongdangShadow target lying between 5.5
 * and 7.5 units away. Enter plays the look sound, claims the current grid node, halts the MovePath
 * coroutine and any tween, and sets the animator. It also shows the notice mark when the target is
 * farther than 5.5. Each Excute re-measures the node-to-node distance: beyond 7.5 it returns to
 * Idle, at 5.5 or less it goes to Targetting, and in between it keeps turning toward the target. A
 * player on a Jumping node forces Idle, and PenguinA or PenguinB targets go straight to
 * Targetting.
 */
using UnityEngine;
using DG.Tweening;

namespace PenguinCState
{
    public class Look : State<PenguinC>
    {
        private int index;
        private Node node;
        /// <summary>
        /// Starts at infinity until the first measurement. Afterwards it holds the last measured
        /// distance of whichever penguin used the shared instance.
        /// </summary>
        private float targetDist = Mathf.Infinity;

        private static Look _ins = null;
        public static Look instance
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new Look();
                }
                return _ins;
            }
        }

        public override void Enter(PenguinC penguinC)
        {
            // Any exception from playing the sound is caught and ignored, so Enter still goes on
            // to position and animate the penguin.
            try
            {
                SoundManager.Instance.PlayOneShotFX(penguinC._lookSound);
            }
            catch { }

            // Positions are refreshed and the node is claimed before curPenguinNode is used for
            // the distance below.
            PositionSetting(penguinC);

            SetType(penguinC);

            penguinC.curState = PenguinStateType.Look;
            penguinC.StopCoroutine("MovePath");
            DOTween.Kill(penguinC.transform, false);
            penguinC.SetIsMoveTo(false);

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

            // Reads the target without a null check, so this state relies on a target already
            // being set when it is entered.
            Node target_node = GridManager.Instance.GetNode(penguinC.GetTarget().transform.position);
            targetDist = Vector3.Distance(penguinC.curPenguinNode.position, target_node.position);

            // For example, a target at 6.5 units gets the mark. At 5 units no mark is shown, and
            // the next Excute moves to Targetting.
            if (targetDist > 5.5f)
            {
                penguinC.ShowNoticeMark(true, false);
            }

        }

        public override void Excute(PenguinC penguinC)
        {
            if (penguinC.GetTarget() != null)
            {
                if (penguinC.GetTarget().CompareTag("Mongdang") || penguinC.GetTarget().CompareTag("Duckchun") ||
                    penguinC.GetTarget().CompareTag("MongdangShadow"))
                {
                    Node target_node = GridManager.Instance.GetNode(penguinC.GetTarget().transform.position);
                    targetDist = Vector3.Distance(penguinC.curPenguinNode.position, target_node.position);

                    // The thresholds split three ways. At 8 units the penguin returns to Idle. At
                    // 5 units it goes to Targetting. At 6.5 units it stays in Look and keeps
                    // facing the target.
                    if (targetDist > 7.5f)
                    {
                        penguinC.GetFSM().ChangeState(Idle.instance);
                    }
                    else if (targetDist <= 5.5f)
                    {
                        penguinC.GetFSM().ChangeState(Targetting.instance);
                    }
                    else
                    {
						if (!penguinC.GetIsMoveTo())
						{
							// Faces the target on the horizontal plane by keeping the penguin's
							// own y, then turns the notice mark to match.
							penguinC.GetTransform().LookAt(new Vector3(penguinC.GetTarget().transform.position.x, penguinC.GetTransform().position.y, penguinC.GetTarget().transform.position.z));
							penguinC.RotationNoticeMark();
						}
                    }

                    // Checked after the distance branches, so a change made above can be followed
                    // by a second change to Idle in the same call.
                    if (penguinC.GetPlayer() != null && penguinC.GetPlayer().curPlayerNode.GetNodeType() == NodeType.Jumping)
                    {
                        penguinC.GetFSM().ChangeState(Idle.instance);
                    }

                }
                else if (penguinC.GetTarget().CompareTag("PenguinA") || penguinC.GetTarget().CompareTag("PenguinB"))
                {
                    penguinC.GetFSM().ChangeState(Targetting.instance);
                }
            }
        }

        public override void Exit(PenguinC penguinC)
        {
            // Recorded so that Idle.Enter can tell it came from Look when deciding about the
            // notice mark. The mark itself is left untouched here.
            penguinC.prevState = PenguinStateType.Look;

            if (penguinC.anim.GetBool("Idle"))
            {
                penguinC.anim.SetBool("Idle", false);
            }
            if (penguinC.anim.GetBool("Walk"))
            {
                penguinC.anim.SetBool("Walk", false);
            }
        }
		/// <summary>
		/// Same node bookkeeping as in Idle. Both nodes are set on the first state, and otherwise
		/// they shift only when the grid index changed.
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
        /// Claims the current node if it is Empty and frees a different previous node still marked
        /// PenguinC. It then aligns prev with cur.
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
