/*
 * Raises and lowers a gate on a grid node in response to pressure buttons. Each OpenWallButton
 * passes itself to WallOpen or WallClose, and the set of buttons still pressing decides whether
 * the wall stays open. Opening tweens the gate down, marks the node OpenWall, disables the
 * collider and sets _open. Closing undoes this, but only once the node holds nothing. CloseCheck
 * polls as a fallback, and Start must resolve the node before any of this runs.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class OpenWall : Trigger
{
    
    /// <summary>
    /// Local Y 0 is the closed height and -0.85 is the open height.
    /// </summary>
    public GameObject gate;
    public Collider col;
    public bool _open;
    public AudioSource _audio;

    float time = 0.45f;

    /// <summary>
    /// Holds each distinct button currently pressing; the wall closes only when this is empty.
    /// </summary>
    List<OpenWallButton> _onButtons = new List<OpenWallButton>();

    public bool GetOpen ()
    {
        return _open;
    }

	void Start ()
    {
        if (Manager.Instance != null)
        {
            if (!Manager.Instance.isEditor)
            {
                player = Singleton<GameManager>.Instance.playerClass;

                _thisNode = GridManager.Instance.GetNode(this.transform.position);

                StartCoroutine ("CloseCheck");
            }
        }
	}

    /// <summary>
    /// Restarts itself every 0.1 s instead of looping, and closes the wall only when no button is
    /// held, the node still reads OpenWall and no character stands on it.
    /// </summary>
    IEnumerator CloseCheck ()
    {
        if (_onButtons.Count == 0)
        {
            if (_thisNode.GetNodeTrigger() == NodeTrigger.OpenWall)
            {
                if (_thisNode.GetNodeCharacter() == NodeCharacter.Empty)
                {
                    gate.transform.DOLocalMoveY(0f, time).SetEase(Ease.InExpo);
                    _thisNode.SetNodeTrigger(NodeTrigger.CloseWall);
                    col.enabled = true;
                    _open = false;
                }
            }
        }

        yield return new WaitForSeconds(0.1f);

        StartCoroutine("CloseCheck");
    }

    IEnumerator WallOpen (OpenWallButton button)
    {
        if (!_onButtons.Contains(button))
        {
            _onButtons.Add(button);
        }

        if (_onButtons.Count > 0)
        {
            StopCoroutine("WallClose");
            gate.transform.DOLocalMoveY(-0.85f, time).SetEase(Ease.InExpo);

            // The node opens and the collider is released after 0.4 s, just before the 0.45 s
            // tween ends.
            yield return new WaitForSeconds(0.4f);

            _thisNode.SetNodeTrigger(NodeTrigger.OpenWall);
            col.enabled = false;
            _open = true;
        }
    }

    IEnumerator WallClose (OpenWallButton button)
    {
        if (_onButtons.Contains(button))
        {
            _onButtons.Remove(button);
        }

        // With two buttons held and one released, the count is 1, so the wall stays open.
        if (_onButtons.Count == 0)
        {
            float timer = 0;

            while (_thisNode.charObj != null)
            {
                timer += Time.deltaTime;
                yield return null;
            }

            StopCoroutine("WallOpen"); 

            _thisNode.SetNodeTrigger(NodeTrigger.CloseWall);

            // The extra pause equals the time spent waiting, capped at 0.3 s: waiting 0.5 s gives
            // a 0.3 s pause, and no wait closes at once.
            if (timer > 0)
            {
                timer = Mathf.Clamp(timer, 0f, 0.3f);
                yield return new WaitForSeconds(timer);
            }

            gate.transform.DOLocalMoveY(0f, time).SetEase(Ease.InExpo);
            col.enabled = true;
            _open = false;
        }
    }

    public void PlaySound(bool isPlayer)
    {
        if (isPlayer)
        {
            try{ Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.openWallButton); } catch {}
        }

        else
        {
            try{ _audio.PlayOneShot(Singleton<GameSoundManager>.Instance.openWallButton); } catch {}
        }
    }
}
