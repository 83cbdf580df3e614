/*
 * Builds the splash scene: a Splash component with one child image, white at alpha 0.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("Splash")]
    static void Splash()
    {
        var splash = new GameObject("Splash").AddComponent<global::Splash>();
        splash.splashImage = UiWith<Image>("SplashImage", splash.transform);
        splash.splashImage.color = new Color(1, 1, 1, 0);
    }
}
