/*
 * Keeps the screen-recording options (recording enabled, face camera, microphone) and whether a
 * recording is running, and writes each to PlayerPrefs so they survive a scene reload. Awake reads
 * the stored values and, on a restart, restores the running flag and the record button sprite.
 * Start then shows the button and turns on face cam and audio, but only when the stored option is
 * 1. ActiveRec switches between starting and stopping a recording through MyEveryPlay, swapping
 * the sprite and Cloud's OnAir flag; after a stop it waits half a second and then shares the
 * video.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecordManager : Singleton<RecordManager>
{
    
    private Manager _manager;
    private MyEveryPlay _myEveryPlay;
    private SoundManager _soundManager;

    public Button _recButton;
    private Image _recImage;

    /// <summary>
    /// Options are stored as ints where 1 means on; PlayerPrefs.GetInt returns 0 for a missing key,
    /// so a first run starts with every option off.
    /// </summary>
    private int _rec;
    private int _faceCam;
    private int _mic;
    private int _playRec;

    /// <summary>
    /// Index 0 is the idle button image and index 1 the recording image.
    /// </summary>
    public Sprite[] _recSprites = new Sprite[2];

    public void SetRec(int rec)
    {
        _rec = rec;
        PlayerPrefs.SetInt("rec",rec);
    }
    
    public int GetRec()
    {
        return _rec;
    }
    
    public void SetFaceCam(int faceCam)
    {
        _faceCam = faceCam;
        PlayerPrefs.SetInt("faceCam",faceCam);
    }
    
    public int GetFaceCam()
    {
        return _faceCam;
    }
    
    public void SetMic(int mic)
    {
        _mic = mic;
        PlayerPrefs.SetInt("mic",mic);
    }

    public int GetMic()
    {
        return _mic;
    }

    public int GetPlayRec()
    {
        return _playRec;
    }

    private void Awake()
    {
        _manager = Manager.Instance;
        _myEveryPlay = MyEveryPlay.Instance;
        _soundManager = SoundManager.Instance;
        _recImage = _recButton.GetComponent<Image>();
        _rec = PlayerPrefs.GetInt("rec");
        _faceCam = PlayerPrefs.GetInt("faceCam");
        _mic = PlayerPrefs.GetInt("mic");
        // Outside a restart the running flag is reset to 0 and the sprite keeps whatever the scene
        // set.
        if (_manager.GetIsReStart())
        {
            _playRec = PlayerPrefs.GetInt("playRec");
            if (_playRec == 1)
                _recImage.sprite = _recSprites[1];
            else
                _recImage.sprite = _recSprites[0];
        }
        else
            _playRec = 0;
        
    }

    void Start()
    {
        if (_rec.Equals(1))
        {
            // The button shows only when the device also supports recording, as Manager reports
            // it.
            _recButton.gameObject.SetActive(_manager.GetIsSupportRecording());
            if (_faceCam == 1)
                _myEveryPlay.FaceCamToggle(true);
            if(_mic == 1)
                _myEveryPlay.AudioRecordingToggle(true);
        }
        else
            _recButton.gameObject.SetActive(false);

    }

    public void ActiveRecButton(bool isOn)
    {
        _recButton.gameObject.SetActive(isOn);
    }

    public void ActiveRec()
    {
        _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
        if (_playRec == 0)
        {
            _myEveryPlay.StartRecording(true);
            _myEveryPlay.StartTime();
            _recImage.sprite = _recSprites[1];
            _playRec = 1;
            Singleton<Cloud>.Instance.OnAir = true;
        }
        else
        {
            _myEveryPlay.StopRecording();
            _myEveryPlay.StopTime();
            StartCoroutine("Wait");
            _recImage.sprite = _recSprites[0];
            _playRec = 0;
            Singleton<Cloud>.Instance.OnAir = false;
        }
        
        // Stored so that Awake after a restart can restore the running state.
        PlayerPrefs.SetInt("playRec",_playRec);
    }

    public void OpenEveryplay()
    {
        _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
        
        _myEveryPlay.OpenEveryplay();
    }

    /// <summary>
    /// Started by name from ActiveRec after StopRecording; the wait is 0.5 seconds of scaled game
    /// time before ShareVideo.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        _myEveryPlay.ShareVideo();
        StopCoroutine("Wait");
    }
    
}
