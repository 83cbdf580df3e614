/*
 * Fades in the splash image, warms up shaders and turns off screen sleep. It then holds, fades out
 * and loads the initialization scene, about two seconds plus warmup time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Splash : MonoBehaviour
{
    public Image splashImage;

    private void Start()
    {
        StartCoroutine("SplashCoroutine");
    }

    IEnumerator SplashCoroutine()
    {
        splashImage.DOFade(1, 0.5f);

        yield return new WaitForSeconds(0.5f);
        
        Shader.WarmupAllShaders();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        yield return new WaitForSeconds(1);

        // The scene loads only after the fade-out completes.
        splashImage.DOFade(0, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("000_Initialization");
        });        
    }    
}
