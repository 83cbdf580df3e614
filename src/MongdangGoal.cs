/*
 * A goal trigger: when a character enters, it freezes that character, plays a ceremony, then lifts
 * and shrinks it away, frees its board node and sets a clear flag on the game manager. In the
 * MapRegist and MapPlay scenes, Start also shows a speech bubble above the goal, with text chosen
 * by the app's country code. A polling coroutine then hides the bubble while the player is in jump
 * mode. TriggerFocus stores the entering character in the inherited player fields and starts
 * GoalIn, which copies them into locals first.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class MongdangGoal : Trigger
{
    public Transform speechBubble;
    public TextMeshPro speechText;

    /// <summary>
    /// Start fills this in a fixed order, so the country code maps to an entry by position: 0 to
    /// speech_K, 1 to speech_J, 2 to speech_U and 3 to speech_C.
    /// </summary>
    System.Collections.Generic.List<string> speechs = new System.Collections.Generic.List<string> ();

    string speech_K = "Hi !";
    string speech_J = "Hi !";
    string speech_U = "Hi !";
    string speech_C = "Hi !";

    public override void Init ()
    {
        base.Init ();
    }
    private void Awake ()
    {
        Init ();
    }

    private void Start ()
    {
        speechs.Add (speech_K);
        speechs.Add (speech_J);
        speechs.Add (speech_U);
        speechs.Add (speech_C);

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "MapRegist" || UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "MapPlay") {
            speechBubble.gameObject.SetActive (true);
            speechBubble.localPosition = Vector3.up * 2;
            speechBubble.eulerAngles = new Vector3 (45, 45, 0);
            try {
                // The country code is cast to a list index. A value past 3 throws, and any
                // exception here falls back to index 2.
                speechText.text = speechs[(int)Singleton<AppInfomation>.Instance.countryCode];
            } catch {
                speechText.text = speechs[2];
            }

            StartCoroutine ("UpdateRoutine");
        }
    }
    IEnumerator UpdateRoutine ()
    {

        // Polls every 0.2 seconds for the object's lifetime. The activeSelf checks mean SetActive
        // is called only when visibility must actually change.
        while (true) {
            if (!Singleton<GameManager>.Instance.playerClass.GetJumpMode () && !speechBubble.gameObject.activeSelf)
                speechBubble.gameObject.SetActive (true);
            else if (Singleton<GameManager>.Instance.playerClass.GetJumpMode () && speechBubble.gameObject.activeSelf)
                speechBubble.gameObject.SetActive (false);
            yield return new WaitForSeconds (0.2f);
        }
    }

    protected override void TriggerFocus (GameObject obj)
    {
        base.TriggerFocus (obj);

        // Any object other than the mongdang object is treated as the duckchun character.
        if (obj.Equals (_gameManager.mongdang)) {
            player = _gameManager.mongdangClass;
            playerTransform = _gameManager.mongdangTransform;

        } else {
            player = _gameManager.duckchunClass;
            playerTransform = _gameManager.duckchunTransform;

        }

        StartCoroutine ("GoalIn");
    }

    IEnumerator GoalIn ()
    {
        // Copied into locals so that this run keeps acting on its own character even if a later
        // trigger event overwrites the shared fields.
        var player = this.player;
        var playerTransform = this.playerTransform;
        _gameManager.FocusOn (playerTransform.position, 0.5f, true);

        player.rigidBody.useGravity = false;
        // An infinite wait time keeps the character in the Wait state until other code moves it
        // out.
        player.waitTime = float.PositiveInfinity;
        player.GetFSM ().ChangeState (PlayerState.Wait.instance);
        // Moves at a quarter of normal speed; for example, moveSpeed 4 at rate 1 gives 1.
        player.SetMoveSpeed ((float)_gameManager.moveSpeed * (float)_gameManager.moveSpeedRate * 0.25f);
        player.anim.CrossFade ("Ceremony", 0.1f);
        player.anim.SetBool ("Ceremony", true);

        if (player.CompareTag ("Mongdang")) {

            player.curState = PlayerStateType.GoalIn;
            // The ceremony delay is 1.7 s here and for the shadow, and 2.5 s for duckchun, before
            // the sound and the vanish.
            yield return new WaitForSeconds (1.7f);

            try {
                // A failed sound lookup is swallowed so the vanish tweens still run.
                Singleton<SoundManager>.Instance.PlayOneShotFX (Singleton<GameSoundManager>.Instance.goalTriggerIn);
            } catch {
            }
            // The move and scale tweens run in parallel over 0.5 s, and the 0.5 s wait below lets
            // both finish before the coroutine continues.
            playerTransform.DOMove (playerTransform.position + Vector3.up, 0.5f).SetEase (Ease.Linear);

            playerTransform.DOScale (0, 0.5f).SetEase (Ease.InQuint);
            player.curPlayerNode.SetNodeCharacter (NodeCharacter.Empty);
            _gameManager.mongdangClear = true;
            yield return new WaitForSeconds (0.5f);

        } else if (player.CompareTag ("Duckchun")) {
            player.curState = PlayerStateType.GoalIn;

            yield return new WaitForSeconds (2.5f);

            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX (Singleton<GameSoundManager>.Instance.goalTriggerIn);
            } catch {
            }
            playerTransform.DOMove (playerTransform.position + Vector3.up, 0.5f).SetEase (Ease.Linear);
            playerTransform.DOScale (0, 0.5f).SetEase (Ease.InQuint);
            player.curPlayerNode.SetNodeCharacter (NodeCharacter.Empty);
            _gameManager.duckchunClear = true;
            yield return new WaitForSeconds (0.5f);
        } else if (player.CompareTag ("MongdangShadow")) {
            player.curState = PlayerStateType.GoalIn;

            yield return new WaitForSeconds (1.7f);

            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX (Singleton<GameSoundManager>.Instance.goalTriggerIn);
            } catch {
            }
            playerTransform.DOMove (playerTransform.position + Vector3.up, 0.5f).SetEase (Ease.Linear);

            playerTransform.DOScale (0, 0.5f).SetEase (Ease.InQuint);
            player.curPlayerNode.SetNodeCharacter (NodeCharacter.Empty);
            _gameManager.duckchunClear = true;
            yield return new WaitForSeconds (0.5f);
        }

        // Runs even when the tag matches none of the three branches, so the node is cleared in
        // every case.
        player.curPlayerNode.SetNodeCharacter (NodeCharacter.Empty);
    }
}
