/*
 * Starts the background music when the loading scene starts, ignoring any exception thrown by the
 * sound manager.
 */
using UnityEngine;

public class LoadingSoundManager : MonoBehaviour {

    
    void Start () {
        
        try
        {
            Singleton<SoundManager>.Instance.BGMPlay();
        }
        catch { }
    }

    void AudioSetting()
    {
        try
        {
            Singleton<SoundManager>.Instance.BGMPlay();
        }
        catch { }
    }
    
}
