/*
 * Owns the music and effect AudioSources, loads their on/off flags from PlayerPrefs at Start, and
 * applies those flags as mute states. AudioSetting mutes or unmutes every AudioSource in the scene
 * at call time, so sources created later keep their own state until it runs again. Music changes
 * fade out and in with DOTween over timer seconds. Effects play as immediate one-shots, delayed
 * one-shots, or a timed loop on the shared fxAudio.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
public class SoundManager : Singleton<SoundManager>
{
	public AudioSource bgmAudio;
	public AudioSource fxAudio; 
	private AudioSource[] sources;

    //사운드 관련    
    [System.NonSerialized] public bool soundFX = true;
	[System.NonSerialized] public bool soundBGM = true;

	/// <summary>
	/// This is the duration of each fade in seconds, so a full track swap takes about 1 s.
	/// </summary>
	private float timer = 0.5f;

	private void Start()
	{
        // Keeps this GameObject and its audio alive across scene loads.
        DontDestroyOnLoad(this);

        // A missing key means no stored choice, so the flag defaults to on and 1 is saved for
        // later reads.
        if (PlayerPrefs.HasKey("SoundBGM") == false) {
            soundBGM = true;
            PlayerPrefs.SetInt("SoundBGM", 1);
        }
        else {
            // Convert.ToBoolean maps 0 to false and any other int to true.
            soundBGM = System.Convert.ToBoolean(PlayerPrefs.GetInt("SoundBGM"));
        }

        if (PlayerPrefs.HasKey("SoundFX") == false) {
            soundFX = true;
            PlayerPrefs.SetInt("SoundFX", 1);
        }
        else {
            soundFX = System.Convert.ToBoolean(PlayerPrefs.GetInt("SoundFX"));
        }

		AudioSetting();
	}

	public void AudioSetting() //사운드 온오프
    {
		if (soundFX) {
            sources = GameObject.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

            for (int i = 0; i < sources.Length; i++)
                sources[i].mute = false;

            fxAudio.mute = false;
        }
        else {
            sources = GameObject.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

            for (int i = 0; i < sources.Length; i++)
                sources[i].mute = true;

            fxAudio.mute = true;
        }

        // This runs after the scene-wide loop, which also set bgmAudio, so the music flag has the
        // final say over the music source.
        if (soundBGM) {
            bgmAudio.mute = false;
        }
        else {
            bgmAudio.mute = true;
        }
	}

	public void BGMPlay(AudioClip clip, AudioClip underClip = null) //배경음악 재생
    {
        if (clip == null) {
            // A null request with nothing loaded does nothing; otherwise the current track fades
            // out and its clip is cleared afterwards.
            if (bgmAudio.clip != clip && bgmAudio.clip != null) //중간에 음악이 없을 때
            {
                bgmAudio.DOFade(0, timer).SetEase(Ease.OutSine).OnComplete(() =>
                {
                    bgmAudio.clip = null;
                    bgmAudio.Stop();
                });
            }
        }
        else {
            // Requesting the clip that is already loaded does nothing, so repeated calls do not
            // restart the track.
            if (bgmAudio.clip != clip) {
                if (bgmAudio.clip != null) //음악이 있을 때 음악 바꾸기
                {
                    // The old track fades to 0, then the new one starts silent and fades back to
                    // 1.
                    bgmAudio.DOFade(0, timer).SetEase(Ease.OutSine).OnComplete(() =>
                    {
                        bgmAudio.clip = clip;
                        bgmAudio.Play();
                        bgmAudio.DOFade(1, timer).SetEase(Ease.InSine);
                    });
                }
                else //음악이 없을 때
                {
                    bgmAudio.clip = clip;
                    bgmAudio.Play();
                    // Volume is set to 0 so the fade-in always starts from silence, including
                    // after an earlier fade-out.
                    bgmAudio.volume = 0f;
                    bgmAudio.DOFade(1, timer).SetEase(Ease.InSine);
                }
            }
        }
    }

	// No clip: the music fades out.
	public void BGMPlay() { BGMPlay((AudioClip)null); }

	/// <summary>
	/// Resources.Load returns null when no clip is found, which falls into the fade-out branch.
	/// </summary>
	public void BGMPlay(string path) { BGMPlay(Resources.Load<AudioClip>(path)); }

	public void PlayOneShotFX(AudioClip clip) //Fx 한번 재생
    {
		if(soundFX)
			fxAudio.PlayOneShot(clip);
	}

	public void PlayTermFX(AudioClip clip, float time) //Fx 시간 설정 재생
    {
		StartCoroutine(FXLoop(clip, time));
	}

	/// <summary>
	/// Takes over fxAudio's clip and loop settings for time seconds, then clears them.
	/// </summary>
	IEnumerator FXLoop(AudioClip clip, float time)
    {
        fxAudio.clip = clip;
        fxAudio.loop = true;

        fxAudio.Play();

		yield return new WaitForSeconds(time);

		fxAudio.Stop();
        fxAudio.clip = null;
        fxAudio.loop = false;
	}

	public void PlayOneShotFX(AudioClip clip, float time) //Fx 한번 재생 (딜레이)
    {
		// The soundFX flag is checked when this is called, not when the delay ends.
		if(soundFX)
			StartCoroutine(Wait(clip, time));
	}

	IEnumerator Wait(AudioClip clip, float time)
    {
		yield return new WaitForSeconds(time);

		fxAudio.PlayOneShot(clip);
	}
}
