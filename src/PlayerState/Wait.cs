using UnityEngine;

namespace PlayerState
{
    /// <summary>
    /// Holds the player still for waitTime seconds while an action plays (push, draw, ink, rain,
    /// warp, goal), then returns it to Idle. An infinite waitTime holds it until something else
    /// changes the state.
    /// </summary>
    public class Wait : State<Player>
    {
        private static Wait _ins;
        public static Wait instance
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new Wait();
                }

                return _ins;
            }
        }

        public override void Enter(Player player)
        {
            player.curState = PlayerStateType.Wait;
            player.waitTimer = 0;
            player.anim.SetBool("Run", false);
        }

        public override void Excute(Player player)
        {
            player.waitTimer += Time.deltaTime;
            if (player.waitTimer >= player.waitTime)
            {
                player.GetFSM().ChangeState(Idle.instance);
            }
        }

        public override void Exit(Player player)
        {
            player.prevState = PlayerStateType.Wait;
            // The callers play their action clips only while these flags are off.
            player.anim.SetBool("Push", false);
            player.anim.SetBool("Idle", false);
        }
    }
}
