using UnityEngine;
using DG.Tweening;

/// <summary>
/// The cloud that covers the screen between scenes: FadeOut closes it before a scene is left,
/// FadeIn opens it once the next one has started. It also shows the internet notice while the
/// network is unreachable, the indicator while server requests are in flight (isIndicator counts
/// them) and the on-air mark while a recording runs.
/// </summary>
public class Cloud : Singleton<Cloud>
{
    public CanvasGroup cloud;
    public GameObject internet;
    public GameObject indicator;
    public GameObject onAir;

    [System.NonSerialized] public int isIndicator = 0;

    public bool OnAir
    {
        get { return onAir.activeSelf; }
        set { onAir.SetActive(value); }
    }

    void Update()
    {
        internet.SetActive(Application.internetReachability == NetworkReachability.NotReachable);
        indicator.SetActive(isIndicator > 0);
    }

    public void FadeIn(float duration = 0.5f)
    {
        Fade(0, duration);
    }

    /// <summary>
    /// stage is true when Loading heads for a play scene; the cloud closes the same way either way.
    /// </summary>
    public void FadeOut(float duration, bool stage = true)
    {
        Fade(1, duration);
    }

    void Fade(float alpha, float duration)
    {
        cloud.DOKill();
        cloud.blocksRaycasts = alpha > 0;
        cloud.DOFade(alpha, duration);
    }
}
