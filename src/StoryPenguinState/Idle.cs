/*
 * Idle state for a story penguin: on entry it records the state and claims the current node. Each
 * frame it keeps the idle animation playing, hides the penguin once it falls below y = 0, and
 * starts dropping it when it stands on a water node.
 */
using UnityEngine;

namespace StoryPenguinState
{
    public class Idle : State<StoryPenguin>
    {
        /// <summary>
        /// Created on first access and then shared by every StoryPenguin.
        /// </summary>
        static Idle _ins = null;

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

        public override void Enter(StoryPenguin player)
        {
            player.curState = PlayerStateType.Idle;
            // Marks the penguin's current node as occupied by this object.
            player.curPlayerNode.charObj = player.gameObject;
        }

        public override void Excute(StoryPenguin player)
        {
            // The Idle bool guards the CrossFade so that it runs only once per entry into idling.
            if (!player.anim.GetBool("Idle"))
            {
                player.anim.SetBool("Run", false);
                player.anim.SetBool("Idle", true);

                player.anim.CrossFade("Idle", 0.1f);
            }

            if (player.GetTransform().position.y < 0f)
            {
                player.gameObject.SetActive(false);
            }
            
            // This check runs on every Execute call, so the collider is disabled and Drop is
            // started again for each frame spent on water.
            if (player.curPlayerNode.GetNodeType() == NodeType.Water)
            {
                player.col.enabled = false;
                player.StartCoroutine("Drop", 0.5f);
            }
        }

        public override void Exit(StoryPenguin player)
        {
            player.prevState = PlayerStateType.Idle;
        }
    }
}
