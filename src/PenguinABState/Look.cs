/*
 * Puts a penguin into a watching stance when a Mongdang, Duckchun or MongdangShadow target is
 * sensed at middle range. On entry it plays a sound, records the grid cell it stands on, marks
 * that cell as held by its kind, stops any walking coroutine and tween, and switches the animator
 * to Idle. Each Excute call measures the distance from its cell to the target's cell. It hands off
 * to Targetting when the target comes within 5.5, drops to Idle when the target moves past 7.5,
 * and otherwise keeps turning to face it. A rival penguin target goes straight to Targetting.
 */
using UnityEngine;
using DG.Tweening;

namespace PenguinABState
{
    public class Look : State<PenguinAB>
    {
        /// <summary>
        /// One instance is created on first access and shared by every PenguinAB, so index, node
        /// and targetDist are scratch values rewritten on each call, not per-penguin state.
        /// </summary>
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

        private int index;
        private Node node;

        /// <summary>
        /// Starts at infinity, so any read before the first measurement counts as far away.
        /// </summary>
        private float targetDist = float.PositiveInfinity;

        public override void Enter(PenguinAB penguinAB)
        {
            // Any exception from playing the look sound is swallowed, so entering still goes
            // ahead.
            try
            {
                penguinAB._audio.PlayOneShot(penguinAB._lookSound);
            }
            catch
            {

            }

            // Cell bookkeeping runs first because SetType reads the curPenguinNode and
            // prevPenguinNode that PositionSetting has just set.
            PositionSetting(penguinAB);
            SetType(penguinAB);

            penguinAB.curState = PenguinStateType.Look;
            // Halts walking by coroutine name and kills tweens, so the penguin stands still while
            // it watches.
            penguinAB.StopCoroutine("MovePath");
            penguinAB.transform.DOKill();
            penguinAB.SetIsMoveTo(false);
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

            Node node = GridManager.Instance.GetNode(penguinAB.GetTarget().transform.position);
            this.targetDist = Vector3.Distance(penguinAB.curPenguinNode.position, node.position);

            // Past 5.5 the notice mark is shown. At 5.5 or less, Excute hands off to Targetting on
            // its first call.
            if (targetDist > 5.5f)
            {
                penguinAB.ShowNoticeMark(true, false);
            }
        }

        public override void Excute(PenguinAB penguinAB)
        {
            if (penguinAB.GetTarget() != null)
            {
                if (penguinAB.GetTarget().CompareTag("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
                {
                    Node node = GridManager.Instance.GetNode(penguinAB.GetTarget().transform.position);
                    this.targetDist = Vector3.Distance(penguinAB.curPenguinNode.position, node.position);

                    // The band between 5.5 and 7.5 keeps the watch. For example, a distance of 6.0
                    // fails both tests, so the penguin only turns toward the target, keeping its
                    // own height so it does not tilt.
                    if (targetDist > 7.5f)
                    {
                        penguinAB.GetFSM().ChangeState(Idle.instance);
                    }
                    else if (targetDist <= 5.5f)
                    {
                        penguinAB.GetFSM().ChangeState(Targetting.instance);
                    }
                    else
                    {
                        if (penguinAB.GetIsMoveTo() == false)
                        {
                            penguinAB.GetTransform().LookAt(new Vector3(penguinAB.GetTarget().transform.position.x, penguinAB.GetTransform().position.y,
                            penguinAB.GetTarget().transform.position.z));
                            penguinAB.RotationNoticeMark();
                        }
                    }
                    // A player standing on a Jumping node also drops the watch back to Idle.
                    if (penguinAB.GetPlayer() != null && penguinAB.GetPlayer().curPlayerNode.GetNodeType() == NodeType.Jumping)
                    {
                        penguinAB.GetFSM().ChangeState(Idle.instance);
                    }
                }
                else if (penguinAB.GetTarget().CompareTag("PenguinA") || penguinAB.GetTarget().CompareTag("PenguinB"))
                {
                    penguinAB.GetFSM().ChangeState(Targetting.instance);
                }
            }
            else
            {
                penguinAB.GetFSM().ChangeState(Idle.instance);
            }
        }

        public override void Exit(PenguinAB penguinAB)
        {
            penguinAB.prevState = PenguinStateType.Look;

            if (penguinAB.anim.GetBool("Idle") == true)
            {
                penguinAB.anim.SetBool("Idle", false);
            }
            if (penguinAB.anim.GetBool("Walk") == true)
            {
                penguinAB.anim.SetBool("Walk", false);
            }
        }

        private void PositionSetting(PenguinAB penguinAB)
        {
            index = GridManager.Instance.GetGridIndex(penguinAB.GetTransform().position);
            node = GridManager.Instance.GetNode(index);
            // None means the penguin has had no earlier state, so both cells start as the current
            // one. Otherwise the cells shift only when the grid index has actually changed.
            if (penguinAB.prevState == PenguinStateType.None)
            {
                penguinAB.prevPenguinNode = node;
                penguinAB.curPenguinNode = node;
            }
            else if (penguinAB.curPenguinNode.index != index)
            {
                penguinAB.prevPenguinNode = penguinAB.curPenguinNode;
                penguinAB.curPenguinNode = node;
            }
        }

        private void SetType(PenguinAB penguinAB)
        {
            // Claims the cell for this penguin's kind, and records its game object, only if no one
            // holds the cell.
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

            // The previous cell is released only if it still carries this penguin's kind and is a
            // different cell, so standing still never clears the cell just claimed.
            if (penguinAB.CompareTag("PenguinA") && penguinAB.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinA ||
                penguinAB.CompareTag("PenguinB") && penguinAB.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinB)
            {
                if (penguinAB.prevPenguinNode.index != penguinAB.curPenguinNode.index)
                {
                    penguinAB.prevPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
                    penguinAB.prevPenguinNode.charObj = null;
                }
            }
            // Leaves prev equal to cur, so a later move frees exactly this cell.
            penguinAB.prevPenguinNode = penguinAB.curPenguinNode;
        }
    }
}
