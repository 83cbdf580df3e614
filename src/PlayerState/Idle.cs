using UnityEngine;

namespace PlayerState
{
    /// <summary>
    /// Standing still. One shared instance serves every player, so everything is read from the
    /// player passed in.
    /// </summary>
    public class Idle : State<Player>
    {
        private static Idle _ins;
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

        public override void Enter(Player player)
        {
            player.curState = PlayerStateType.Idle;
            // Marks the node the player is standing on as taken by it.
            player.curPlayerNode.charObj = player.gameObject;
        }

        public override void Excute(Player player)
        {
            // The Idle flag guards the CrossFade so it runs once on entry instead of every frame.
            if (!player.anim.GetBool("Idle"))
            {
                player.anim.SetBool("Run", false);
                player.anim.SetBool("Idle", true);
                player.anim.CrossFade("Idle", 0.1f);
            }

            Node node = player.curPlayerNode;

            // A jumping or moving block puts the player in jump mode, where GameManager's swipes
            // move it.
            if ((node.GetNodeType() == NodeType.Jumping || node.GetNodeType() == NodeType.Moving) && !player.GetJumpMode())
            {
                player.SetJumpMode(true);
            }

            // A conveyor carries a player standing on it one tile along the belt while the tile
            // ahead is free.
            player.SetOnConveyor(node.GetNodeType() == NodeType.Conveyor);
            if (player.GetOnConveyor() && AutoMove.CanSlide(node, AutoMove.Next(node, node.GetDirection())))
            {
                switch (node.GetDirection())
                {
                    case Direction.Forward:
                        player.GetFSM().ChangeState(AutoMoveForward.instance);
                        break;
                    case Direction.Back:
                        player.GetFSM().ChangeState(AutoMoveBack.instance);
                        break;
                    case Direction.Right:
                        player.GetFSM().ChangeState(AutoMoveRight.instance);
                        break;
                    case Direction.Left:
                        player.GetFSM().ChangeState(AutoMoveLeft.instance);
                        break;
                }
            }
        }

        public override void Exit(Player player)
        {
            player.prevState = PlayerStateType.Idle;
        }
    }
}
