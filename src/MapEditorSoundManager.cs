/*
 * Holds the map editor's audio clips on a singleton. On Start it asks SoundManager to play the bgm
 * clip and ignores any exception that call throws.
 */
using UnityEngine;

public class MapEditorSoundManager : Singleton<MapEditorSoundManager>
{
    [Tooltip("배경음악")]
    public AudioClip bgm;
    public AudioClip save;
    public AudioClip regist;
    public AudioClip select;
    public AudioClip quickBarOn;
    public AudioClip quickBarOff;
    public AudioClip quickBarOpen;
    public AudioClip mapButton;
    public AudioClip claim;
    public AudioClip popUp;
    
    void Start()
    {
        AudioSetting();
    }
    void AudioSetting()
    {
        try
        {
            Singleton<SoundManager>.Instance.BGMPlay(bgm);
        }
        catch { }
    }
}
