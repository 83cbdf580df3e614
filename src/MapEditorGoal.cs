/*
 * Plays the goal ceremony when a character enters this trigger. On focus it takes that character's
 * class and transform from the game manager and starts a coroutine. The coroutine parks the
 * character in a wait state and plays the ceremony animation. It then shrinks the character away,
 * empties its node and raises a clear flag. Meanwhile the crystal bobs without end.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MapEditorGoal : Trigger
{
    public Transform crystal;

    public override void Init()
    {
        base.Init();
    }

    private void Awake()
    {
        Init();
        // A loop count of -1 repeats forever, and Yoyo swings the crystal between its start height
        // and local y -1.3.
        crystal.DOLocalMoveY(-1.3f, 1f)
            .SetLoops(-1, LoopType.Yoyo);
    }

    protected override void TriggerFocus(GameObject obj)
    {
        base.TriggerFocus(obj);

        // Any object other than mongdang is handled as duckchun here.
        if (obj.Equals(_gameManager.mongdang))
        {
            player = _gameManager.mongdangClass;
            playerTransform = _gameManager.mongdangTransform;
        }
        else
        {
            player = _gameManager.duckchunClass;
            playerTransform = _gameManager.duckchunTransform;
        }

        // Started by name after player and playerTransform are set, because GoalIn reads them when
        // it starts.
        StartCoroutine("GoalIn");
    }

    private IEnumerator GoalIn()
    {
        // Copying the fields into locals ties this run to one character even if another trigger
        // overwrites the fields during the waits.
        var player = this.player;
        var playerTransform = this.playerTransform;
        _gameManager.FocusOn(playerTransform.position, 0.5f, true);
        player.rigidBody.useGravity = false;
        // With gravity off and an endless wait time, the character stays parked in the Wait state
        // for the ceremony.
        player.waitTime = float.PositiveInfinity;
        player.GetFSM().ChangeState(PlayerState.Wait.instance);
        player.SetMoveSpeed(_gameManager.moveSpeed * _gameManager.moveSpeedRate * 0.25f);
        player.anim.CrossFade("Ceremony", 0.1f);
        player.anim.SetBool("Ceremony", true);
        if (player.CompareTag("Mongdang"))
        {
            player.curState = PlayerStateType.GoalIn;
            yield return new WaitForSeconds(1.7f);

            // The empty catch keeps a failing sound call from stopping the coroutine, so the clear
            // flag is still set.
            try
            {
                SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.goalTriggerIn);
            }
            catch
            {
            }

            playerTransform.DOMove(playerTransform.position + Vector3.up, 0.5f).SetEase(Ease.Linear);
            playerTransform.DOScale(0f, 0.5f).SetEase(Ease.InQuint);
            player.curPlayerNode.SetNodeCharacter(NodeCharacter.Empty);

            _gameManager.mongdangClear = true;

            // This 0.5-second wait matches the move and scale tweens so they finish first.
            yield return new WaitForSeconds(0.5f);
        }
        else if (player.CompareTag("Duckchun"))
        {
            player.curState = PlayerStateType.GoalIn;
            yield return new WaitForSeconds(2.5f);

            try
            {
                SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.goalTriggerIn);
            }
            catch
            {
            }

            playerTransform.DOMove(playerTransform.position + Vector3.up, 0.5f).SetEase(Ease.Linear);
            playerTransform.DOScale(0f, 0.5f).SetEase(Ease.InQuint);
            player.curPlayerNode.SetNodeCharacter(NodeCharacter.Empty);

            _gameManager.duckchunClear = true;

            yield return new WaitForSeconds(0.5f);
        }
        else if (player.CompareTag("MongdangShadow"))
        {
            player.curState = PlayerStateType.GoalIn;
            yield return new WaitForSeconds(1.7f);

            try
            {
                SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.goalTriggerIn);
            }
            catch
            {
            }

            playerTransform.DOMove(playerTransform.position + Vector3.up, 0.5f).SetEase(Ease.Linear);
            playerTransform.DOScale(0f, 0.5f).SetEase(Ease.InQuint);
            player.curPlayerNode.SetNodeCharacter(NodeCharacter.Empty);

            _gameManager.duckchunClear = true;

            yield return new WaitForSeconds(0.5f);
        }

        // Runs after every branch, and also when no tag matched.
        player.curPlayerNode.SetNodeCharacter(NodeCharacter.Empty);
    }
}
