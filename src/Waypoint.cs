/*
 * Places a marker at a position, then fades, spins and shrinks it over about one second; calling
 * again restarts the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WayPoint : MonoBehaviour
{
    public SpriteRenderer render;
    public Transform _transform;
    float alpha;
    float _scaleSpeed = 1f;
    float _rotateSpeed = 360f;
    float _alphaSpeed = 1f;

    void SetWayPoint(Vector3 pos)
    {
        transform.position = pos;
        alpha = 1;
        render.color = new Color(1, 1, 1, alpha);
        _transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        StopCoroutine("AlphaDecrease");
        StartCoroutine("AlphaDecrease");
    }

    IEnumerator AlphaDecrease()
    {
        while(alpha > 0)
        {
            // Example: alpha falls from 1 at 1 per second, so the loop lasts about a second,
            // spinning one full turn and shrinking the scale from 1.5 to about 0.5.
            alpha -= _alphaSpeed * Time.smoothDeltaTime;
            render.color = new Color(1, 1, 1, alpha);
            _transform.eulerAngles += new Vector3(0, _rotateSpeed * Time.smoothDeltaTime, 0);
            _transform.localScale -= new Vector3(_scaleSpeed * Time.smoothDeltaTime, _scaleSpeed * Time.smoothDeltaTime, _scaleSpeed * Time.smoothDeltaTime);
            yield return true;
        }
    }
}
