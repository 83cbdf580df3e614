using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace PlayerState
{
    /// <summary>
    /// A move of one tile that the player does not steer: a jump-mode swipe (GameManager checked
    /// the landing tile) or a ride along a conveyor. Taps and penguin hits wait while it lasts.
    /// </summary>
    public abstract class AutoMove : State<Player>
    {
        protected abstract Direction Dir { get; }

        public override void Enter(Player player)
        {
            player.curState = PlayerStateType.AutoMove;
            player.playerDir = Dir;
            player.StartCoroutine(Go(player));
        }

        public override void Exit(Player player)
        {
            player.prevState = PlayerStateType.AutoMove;
        }

        IEnumerator Go(Player player)
        {
            Transform transform = player.GetTransform();
            Node node = Next(player.curPlayerNode, Dir);
            bool jump = player.GetJumpMode();
            float time = 2f / player.GetMoveSpeed();

            transform.LookAt(node.position + Vector3.up * transform.position.y);
            player.SetNode(node);

            transform.DOKill();
            transform.DOMoveX(node.position.x, time).SetEase(Ease.Linear);
            transform.DOMoveZ(node.position.z, time).SetEase(Ease.Linear);
            if (jump)
            {
                // A hop of one unit, landing on top of the block there (a moving block keeps the
                // lower floor in its node).
                float landY = node.tileObj != null ? node.tileObj.transform.position.y + 1 : node.GetFloor() + 1;
                player.anim.CrossFade("Jump", 0.1f);
                transform.DOMoveY(transform.position.y + 1, time * 0.5f).OnComplete(() => transform.DOMoveY(landY, time * 0.5f));
            }
            yield return new WaitForSeconds(time);

            player.SetJumpMode(false);
            player.prevEndTrans = transform;

            // Something else (a warp, a load) may have taken over during the move.
            if (player.curState == PlayerStateType.AutoMove)
            {
                // Nothing under the landing spot: the player falls.
                if (node.tileObj == null)
                {
                    player.ChangeToDie();
                }
                else
                {
                    player.GetFSM().ChangeState(Idle.instance);
                }
            }
        }

        /// <summary>
        /// The tile next to node in dir: Forward is col + 1, Back col - 1, Right row + 1, Left row - 1.
        /// </summary>
        public static Node Next(Node node, Direction dir)
        {
            switch (dir)
            {
                case Direction.Forward:
                    return node.GetForwardNode();
                case Direction.Back:
                    return node.GetBackNode();
                case Direction.Right:
                    return node.GetRightNode();
                case Direction.Left:
                    return node.GetLeftNode();
                default:
                    return null;
            }
        }

        /// <summary>
        /// A belt moves the player on only to a free, walkable tile on the same level.
        /// </summary>
        public static bool CanSlide(Node from, Node to)
        {
            return to != null && to.tileObj != null && to.GetNodeCharacter() == NodeCharacter.Empty
                && (to.GetNodeTrigger() == NodeTrigger.Empty || to.GetNodeTrigger() == NodeTrigger.OpenWall || to.GetNodeTrigger() == NodeTrigger.Warp)
                && to.GetNodeType() != NodeType.Water && to.GetNodeType() != NodeType.Moving
                && Mathf.Abs(to.GetFloor() - from.GetFloor()) < 2;
        }
    }
}
