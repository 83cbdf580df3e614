/*
 * Pulses the object's scale forever using a DOTween yoyo loop.
 */
using DG.Tweening;
using UnityEngine;

public class PingPong : MonoBehaviour
{
    Transform _transform;
    float _value;

    void Awake()
    {
        _transform = transform;
    }

    void Start()
    {       
        // -1 loops endlessly; e.g. scale (1,1,1) swings to (1.2,1.2,1) over 0.5s, z fixed at 1.
        _transform.DOScale(new Vector3((_transform.localScale.x * 1.2f), (_transform.localScale.y * 1.2f), 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
    }
}
