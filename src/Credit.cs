using UnityEngine;
using DG.Tweening;

/// <summary>
/// The credits roll: it rises from below the screen to above it, and isScrolling stays true
/// until it has gone.
/// </summary>
public class Credit : Singleton<Credit>
{
    public RectTransform credits;
    public float duration = 20f;

    [System.NonSerialized] public bool isScrolling = false;

    public void CreditStart()
    {
        float half = Singleton<Manager>.Instance.screenHalfHeight + credits.sizeDelta.y * 0.5f;
        isScrolling = true;
        credits.gameObject.SetActive(true);
        credits.localPosition = new Vector3(0, -half, 0);
        credits.DOLocalMoveY(half, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            credits.gameObject.SetActive(false);
            isScrolling = false;
        });
    }
}
