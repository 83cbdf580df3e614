/*
 * Makes a sprite pulse by fading its material to 0.6 alpha and back every second, forever. An
 * object named "A" starts at once, while others wait a random 0.5–1 second, which puts them out of
 * step.
 */
using UnityEngine;
using DG.Tweening;

public class Twinkle : MonoBehaviour
{
    SpriteRenderer _renderer;
    Material _material;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
        _material = _renderer.material;
    }

    // Use this for initialization
    void Start()
    {
        float startFloat;
        if (this.name.Equals("A"))
        {
            startFloat = 0f;
        }
        else
        {
            startFloat = Random.Range(0.5f, 1f);
        }
        _material.DOFade(0.6f, 1f).SetLoops(-1, LoopType.Yoyo).SetDelay(startFloat);

    }

}
