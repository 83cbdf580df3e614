/*
 * Runs the attack behaviour of a PenguinAB while its state machine is in Fight. Enter records the
 * penguin's grid tile and marks it as occupied, then starts the FightAnimation coroutine. Excute
 * runs on each update: it turns the penguin toward its target and measures the tile distance, then
 * hands over to Targetting or Idle when the target moves away, changes floor or dies.
 * FightAnimation plays one of two attack clips and waits for its hit moment. If the penguin is
 * still fighting, it either kills the player and sends the penguin home, or makes the enemy
 * penguin turn toward it. Exit stops that coroutine and clears the attack animator bools.
 */
using System.Collections;
using UnityEngine;

namespace PenguinABState
{
    public class Fight : State<PenguinAB>
    {
        /// <summary>
        /// Written by PositionSetting on each Enter, together with node.
        /// </summary>
        private int index;
        private int row;
        private int col;

        private Node node;

        /// <summary>
        /// Updated by Excute only when GetTransform is not null; otherwise Excute compares the
        /// value left by an earlier call.
        /// </summary>
        private float targetDist = Mathf.Infinity;

        /// <summary>
        /// Only one Fight exists for all penguins, so index, row, col, node and targetDist are
        /// shared. One penguin entering can overwrite another penguin's values.
        /// </summary>
        private static Fight _ins = null;
        /// <summary>
        /// Created lazily on first access and reused afterwards.
        /// </summary>
        public static Fight instance
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new Fight();
                }
                return _ins;
            }
        }

        /// <summary>
        /// PositionSetting must run before SetType, because SetType reads the curPenguinNode and
        /// prevPenguinNode that PositionSetting has just updated.
        /// </summary>
        public override void Enter(PenguinAB penguinAB)
        {
            penguinAB.curState = PenguinStateType.Fight;

            PositionSetting(penguinAB);
            SetType(penguinAB);
            penguinAB.EmptyNoticeMark();

            if (penguinAB.GetTarget() != null)
            {
                // For a player-type target, the attack starts only if the player exists and is not
                // dead, and the penguin is not on a Jumping tile. Any other target, such as an
                // enemy penguin, always starts it. The stored handle is what Exit stops.
                if (penguinAB.GetTarget().CompareTag("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
                {
                    if (penguinAB.GetPlayer() != null && penguinAB.GetPlayer().curState != PlayerStateType.Die && penguinAB.curPenguinNode.GetNodeType() != NodeType.Jumping)
                    {
                        penguinAB.fightRoutine = penguinAB.StartCoroutine(FightAnimation(penguinAB));
                    }
                }
                else
                {
                    penguinAB.fightRoutine = penguinAB.StartCoroutine(FightAnimation(penguinAB));
                }
            }
        }

        public override void Excute(PenguinAB penguinAB)
        {
            if (penguinAB.GetTarget() != null)
            {
                // A dead player ends the fight before any distance work is done: the target is
                // cleared so Idle starts without it.
                if (penguinAB.GetPlayer() != null && penguinAB.GetPlayer().curState == PlayerStateType.Die)
                {
                    penguinAB.SetTarget(null);
                    penguinAB.GetFSM().ChangeState(Idle.instance);
                    return;
                }

                if (penguinAB.GetTransform() != null)
                {
                    // The distance is measured between tile positions rather than raw transforms,
                    // so small moves inside one tile do not change it.
                    Node targetNode = GridManager.Instance.GetNode(penguinAB.GetTarget().transform.position);

                    targetDist = Vector3.Distance(penguinAB.curPenguinNode.position, targetNode.position);

                    // Uses the penguin's own height as the look point, so the turn stays
                    // horizontal and the model does not tilt up or down.
                    penguinAB.GetTransform().LookAt(new Vector3(penguinAB.GetTarget().transform.position.x, penguinAB.GetTransform().position.y, penguinAB.GetTarget().transform.position.z));
                    penguinAB.RotationNoticeMark();
                }

                // A tile distance above 3.5, for example two tiles apart diagonally at a larger
                // spacing, makes the penguin chase again through Targetting.
                if (targetDist > 3.5f)
                {
                    penguinAB.GetFSM().ChangeState(Targetting.instance);
                    return;
                }
                else if (targetDist > 5.5f)
                {
                    penguinAB.GetFSM().ChangeState(Idle.instance);
                    return;
                }

                if (penguinAB.GetTarget().CompareTag("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
                {
                    if (penguinAB.GetPlayer() != null)
                    {
                        if (penguinAB.curPenguinNode.GetNodeType() != NodeType.Jumping)
                        {
                            // A floor gap of exactly 2, for example floor 1 against floor 3, sends
                            // the penguin back to Targetting. A gap of 0 or 1 keeps it fighting.
                            if (Mathf.Abs(penguinAB.curPenguinNode.GetFloor() - penguinAB.GetPlayer().curPlayerNode.GetFloor()) == 2)
                            {
                                penguinAB.GetFSM().ChangeState(Targetting.instance);
                            }
                        }
                        else
                        {
                            // A penguin standing on a Jumping tile gives up the fight and goes
                            // Idle.
                            penguinAB.GetFSM().ChangeState(Idle.instance);
                            Debug.Log("Idle");
                        }
                    }
                }
                else
                {
                    // Applies the same floor-gap rule of exactly 2 when the target is an enemy
                    // penguin.
                    if (penguinAB.GetEnemyPenguin() != null)
                    {
                        if (Mathf.Abs(penguinAB.curPenguinNode.GetFloor() - penguinAB.GetEnemyPenguin().curPenguinNode.GetFloor()) == 2)
                        {
                            penguinAB.GetFSM().ChangeState(Targetting.instance);
                        }
                    }
                }
            }
            else
            {
                // With no target at all, the penguin falls back to Idle.
                penguinAB.GetFSM().ChangeState(Idle.instance);
            }
        }

        public override void Exit(PenguinAB penguinAB)
        {
            penguinAB.prevState = PenguinStateType.Fight;

            // StopCoroutine with a string only stops coroutines started by that name. The handle
            // kept from Enter stops this penguin's FightAnimation.
            penguinAB.StopCoroutine("FightAnimation");
            if (penguinAB.fightRoutine != null)
            {
                penguinAB.StopCoroutine(penguinAB.fightRoutine);
                penguinAB.fightRoutine = null;
            }

            // Clears the bool for each variant, since each attack picks its own.
            for (int i = 1; i <= 2; i++)
            {
                // FightAnimation only picks variant 1 or 2, so clearing Attack01 and Attack02
                // covers every bool it sets.
                if (penguinAB.anim.GetBool("Attack0" + i))
                {
                    penguinAB.anim.SetBool("Attack0" + i, false);
                }
            }
        }

        private IEnumerator FightAnimation(PenguinAB penguinAB)
        {
            // Random.Range with int arguments excludes the maximum, so kind is "1" or "2".
            string kind = Random.Range(1, 3).ToString();

            penguinAB.anim.CrossFade("Attack0" + kind, 0.1f);
            penguinAB.anim.SetBool("Attack0" + kind, true);

            if (penguinAB.GetTarget() != null)
            {
                // Both branches wait 0.46 s for variant 1 and 0.5 s for variant 2. Only a
                // non-player target plays the fight sound after the wait, and any exception from
                // PlayOneShot is swallowed so the coroutine continues.
                if (penguinAB.GetTarget().tag.Equals("Mongdang") || penguinAB.GetTarget().CompareTag("Duckchun") || penguinAB.GetTarget().CompareTag("MongdangShadow"))
                {
                    if (kind.Equals("1"))
                    {
                        yield return new WaitForSeconds(0.46f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.5f);
                    }
                }
                else
                {
                    if (kind.Equals("1"))
                    {
                        yield return new WaitForSeconds(0.46f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.5f);
                    }

                    try
                    {
                        penguinAB._audio.PlayOneShot(penguinAB._fightSound);
                    }
                    catch
                    {

                    }
                }
            }

            // The penguin may have left Fight during the wait, so its state is checked again
            // before any hit is applied.
            if (penguinAB.curState == PenguinStateType.Fight)
            {
                if (penguinAB.GetTarget() != null)
                {
                    // Here the target is compared with the two GameManager objects directly, not
                    // by tag. Any other target takes the else branch below.
                    if (penguinAB.GetTarget().Equals(GameManager.Instance.mongdang) || penguinAB.GetTarget().Equals(GameManager.Instance.duckchun))
                    {
                        if (penguinAB.GetPlayer() != null)
                        {
                            // A hit needs the player to be within one floor and not in GoalIn.
                            // Before the hit there is a further 0.23 s or 0.25 s wait, matching
                            // the chosen variant.
                            if (penguinAB.GetPlayer().curState != PlayerStateType.GoalIn && Mathf.Abs(penguinAB.curPenguinNode.GetFloor() - penguinAB.GetPlayer().curPlayerNode.GetFloor()) < 2)
                            {
                                if (kind.Equals("1"))
                                {
                                    yield return new WaitForSeconds(0.23f);
                                }
                                else
                                {
                                    yield return new WaitForSeconds(0.25f);
                                }

                                // While the player is in Wait or AutoMove, the hit is held back
                                // one frame at a time.
                                while (penguinAB.GetPlayer() != null && (penguinAB.GetPlayer().curState == PlayerStateType.Wait || penguinAB.GetPlayer().curState == PlayerStateType.AutoMove))
                                {
                                    yield return null;
                                }

                                if (penguinAB.GetPlayer() == null)
                                {
                                    yield break;
                                }

                                // Every condition is checked again after the frame waits, because
                                // the penguin's state, the player's state or the loading flag may
                                // have changed in the meantime.
                                if (penguinAB.curState == PenguinStateType.Fight && penguinAB.GetPlayer().curState != PlayerStateType.Wait && penguinAB.GetPlayer().curState != PlayerStateType.AutoMove && penguinAB.GetPlayer().curState != PlayerStateType.GoalIn && !GameManager.Instance._isLoading)
                                {
                                    // The player dies, this penguin starts returning home and its
                                    // stored player target tile is reset. A failure in the
                                    // achievement counter is swallowed.
                                    penguinAB.GetPlayer().ChangeToDie();
                                    penguinAB.StartCoroutine(penguinAB.GoHome());
                                    penguinAB.InitPlayerTargetRowCol();
                                    try
                                    {
                                        AchievementManager.Instance.DamagedCount();
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (penguinAB.GetEnemyPenguin() != null)
                        {
                            // An enemy penguin that has no target, or that is chasing the player,
                            // loses that target and is turned to face this penguin.
                            if (penguinAB.GetEnemyPenguin().GetTarget() == null || penguinAB.GetEnemyPenguin().GetTarget().CompareTag("Mongdang") || penguinAB.GetEnemyPenguin().GetTarget().CompareTag("Duckchun") || penguinAB.GetEnemyPenguin().GetTarget().CompareTag("MongdangShadow"))
                            {
                                if (penguinAB.GetEnemyPenguin().GetTarget() != null)
                                {
                                    if (penguinAB.GetEnemyPenguin().GetTarget().CompareTag("Mongdang") || penguinAB.GetEnemyPenguin().GetTarget().CompareTag("Duckchun") || penguinAB.GetEnemyPenguin().GetTarget().CompareTag("MongdangShadow"))
                                    {
                                        penguinAB.GetEnemyPenguin().SetTarget(null);
                                    }
                                }

                                penguinAB.GetEnemyPenguin().GetTransform().LookAt(penguinAB.gameObject.transform);
                                penguinAB.RotationNoticeMark();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The tile index comes from the penguin's current world position. On the first entry
        /// (prevState None), both node references point at that tile. Later entries shift cur into
        /// prev only when the index has changed, so entering again on the same tile keeps
        /// prevPenguinNode.
        /// </summary>
        private void PositionSetting(PenguinAB penguinAB)
        {
            index = GridManager.Instance.GetGridIndex(penguinAB.GetTransform().position);
            node = GridManager.Instance.GetNode(index);

            if (penguinAB.prevState == PenguinStateType.None)
            {
                penguinAB.prevPenguinNode = node;
                penguinAB.curPenguinNode = node;
            }
            else
            {
                if (penguinAB.curPenguinNode.index != index)
                {
                    penguinAB.prevPenguinNode = penguinAB.curPenguinNode;
                    penguinAB.curPenguinNode = node;
                }
            }
        }

        /// <summary>
        /// Claims the current tile if it is empty, writing the penguin's tag type and its object
        /// into the tile. It then frees the previous tile if that tile carries this penguin's type
        /// and is a different tile.
        /// </summary>
        private void SetType(PenguinAB penguinAB)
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

            if (penguinAB.CompareTag("PenguinA") && penguinAB.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinA ||
                penguinAB.CompareTag("PenguinB") && penguinAB.prevPenguinNode.GetNodeCharacter() == NodeCharacter.PenguinB)
            {
                if (penguinAB.prevPenguinNode.index != penguinAB.curPenguinNode.index)
                {
                    penguinAB.prevPenguinNode.SetNodeCharacter(NodeCharacter.Empty);
                    penguinAB.prevPenguinNode.charObj = null;
                }
            }

            // Making prev equal to cur means a later SetType will not free the tile the penguin is
            // standing on.
            penguinAB.prevPenguinNode = penguinAB.curPenguinNode;
        }
    }
}
