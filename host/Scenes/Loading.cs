/*
 * Builds the loading screen on one canvas root. The root stays inactive while the Loading
 * component gets its hint, its hint text and three dot images, each with a sprite of the same
 * name. It is then switched on, so the Loading and LoadingSoundManager components wake with these
 * fields already set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The loading screen: the hint, three dots with their sprites, and the loading sound.
    [Scene("Loading")]
    static void LoadingScreen()
    {
        var root = new GameObject("Loading");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        var loading = root.AddComponent<global::Loading>();
        root.AddComponent<LoadingSoundManager>();
        loading.hint = Ui("Hint", root.transform).transform;
        loading.hintText = Ui("HintText", loading.hint).AddComponent<TextMeshProUGUI>();
        loading.loadingDot = new Image[3];
        loading.loadingDotSprite = new Sprite[3];
        for (int i = 0; i < 3; i++)
        {
            loading.loadingDot[i] = Ui("Dot" + i, root.transform).AddComponent<Image>();
            // Each dot has a sprite at the same index, Dot0 to Dot2.
            loading.loadingDotSprite[i] = new Sprite { name = "Dot" + i };
        }
        root.SetActive(true);
    }
}
