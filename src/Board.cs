/*
 * Holds a sprite renderer reference for other code to use.
 */
using UnityEngine;
using DG.Tweening;

public class Board : MonoBehaviour
{
    public SpriteRenderer _spriteRenderer;
}
