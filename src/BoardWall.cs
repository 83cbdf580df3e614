/*
 * A wall that sinks to open and rises to close. WallOpen stops any pending close, sinks the wall
 * to local y -0.85 over 0.6 s, marks the node open after 0.4 s and turns the collider off.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BoardWall : Trigger
{
    public Collider _col;
    public AudioSource _audio;

    public GameObject _gate;

    public IEnumerator WallOpen()
    {
        StopCoroutine("WallClose");
        _thisTransform.DOLocalMoveY(-0.85f, 0.6f).SetEase(Ease.InExpo);

        yield return new WaitForSeconds(0.4f);

        _thisNode.SetNodeTrigger(NodeTrigger.OpenWall);
        _col.enabled = false;
    }

    public IEnumerator WallClose()
    {
        StopCoroutine("WallOpen");

        float time = 0;
        // The wall waits while a character stands on its node, timing how long that lasts.
        while (_thisNode.charObj != null)
        {
            time += Time.deltaTime;
            yield return null;
        }

        _thisNode.SetNodeTrigger(NodeTrigger.CloseWall);

        if (time > 0)
        {
            // The extra delay is capped at 0.3 s; for example, an occupancy of 1.2 s waits only
            // 0.3 s before rising.
            time = Mathf.Clamp(time, 0, 0.3f);
            yield return new WaitForSeconds(time);
        }

        _thisTransform.DOLocalMoveY(0, 0.6f).SetEase(Ease.InExpo);

        _col.enabled = true;
    }
}
