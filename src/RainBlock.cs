/*
 * Rain altar trigger. Focusing it places a prompt over the altar, and triggering it spends one pen
 * to start rain on the chosen hero, restarting a per-hero timer that clears the rain after
 * resetTime. A shared CheckTime clock counts elapsed rain seconds. SaveInformation stores that
 * count, and LoadInformation either resumes the rain for the remaining time or clears it. Altar
 * rim colours stay on while either hero has rain.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class RainBlock : Trigger
{
    /// <summary>
    /// Static, so it is shared by every RainBlock; each block's Awake clears it through Init.
    /// </summary>
    private static bool _isWaterAltarTutorial;
    
    public delegate void TutorialEvent ();

    public event TutorialEvent OnWaterAltar;

    /// <summary>
    /// Rain duration in seconds; a value of 0 is replaced with 10 in Start.
    /// </summary>
    public float resetTime;

    /// <summary>
    /// Seconds elapsed in the current rain, counted by CheckTime and copied into _repository on
    /// save.
    /// </summary>
    float _time;
    /// <summary>
    /// Holds one ResetRain coroutine per hero, so each hero's rain expires on its own.
    /// </summary>
    Dictionary<Player, Coroutine> _rainTimers = new Dictionary<Player, Coroutine>();
    ValueRepository<float> _repository = new ValueRepository<float>();

    /// <summary>
    /// Index 0 is shown in the normal view and index 1 in jump mode; both must be assigned.
    /// </summary>
    public Transform[] rainSprite = new Transform[2];
    GameObject[] rainSpriteObj = new GameObject[2];

	public override void Init ()
    {
        base.Init ();

        _isWaterAltarTutorial = false;
    }

    void Awake ()
    {
        Init ();
    }

    void Start ()
    {
        if (Manager.Instance != null)
        {
            if (!Manager.Instance.isEditor)
            {
                RegisterEvent();

                player = _gameManager.playerClass;

                rainSpriteObj[0] = rainSprite[0].gameObject;
                rainSpriteObj[1] = rainSprite[1].gameObject;
                rainSprite[0].eulerAngles = new Vector3(45f, 45f, 0f);

                if (resetTime == 0)
                {
                    resetTime = 10f;
                }

                StartCoroutine("JumpModeCheck");
            }
        }

        else
        {
            rainSprite[0].gameObject.SetActive(false);
            rainSprite[1].gameObject.SetActive(false);
        }
    }

    void OnDisable ()
    {
        if (Manager.Instance != null)
        {
            if (!Manager.Instance.isEditor)
            {
                ReleaseEvent();
            }
        }
    }

    /// <summary>
    /// Every 0.1 s, shows sprite 1 while the jump-mode camera is active and sprite 0 otherwise. It
    /// only switches when the wanted sprite is hidden.
    /// </summary>
    IEnumerator JumpModeCheck ()
    {
        if (_gameManager.jumpModeCam.gameObject.activeSelf)
        {
            if (!rainSpriteObj[1].activeSelf)
            {
                rainSpriteObj[0].SetActive(false);
                rainSpriteObj[1].SetActive(true);
            }
        }

        else
        {
            if (!rainSpriteObj[0].activeSelf)
            {
                rainSpriteObj[0].SetActive(true);
                rainSpriteObj[1].SetActive(false);
            }
        }

        yield return new WaitForSeconds(0.1f);

        StartCoroutine("JumpModeCheck");
    }

    protected override void TriggerFocus (GameObject obj)
    {
        base.TriggerFocus(obj);

        // Any object other than mongdang selects the duckchun hero.
        if (obj.Equals(_gameManager.mongdang))
        {
            player = _gameManager.mongdangClass;
            playerTransform = _gameManager.mongdangTransform;
        }

        else
        {
            player = _gameManager.duckchunClass;
            playerTransform = _gameManager.duckchunTransform;
        }

        if (!player.GetRainOn())
        {
            // The altar's screen position is made relative to the screen centre, then scaled into
            // UI space and raised 100 units. An altar at the screen centre gets its prompt at
            // (0,100).
            Vector3 pos = _gameManager.mainCam.WorldToScreenPoint(transform.position) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
            
            _gameManager.uiOn = true;
            _gameManager.ui[6].transform.localPosition = Vector3.Scale(pos, new Vector3(_gameManager.rateW, _gameManager.rateH, 0f)) + Vector3.up * 100f;
            _gameManager.ui[6].transform.localScale = Vector3.zero;
            _gameManager.ui[6].SetActive (true);

            _gameManager.ui[6].transform.DOScale(1f, 0.1f);

            // With no pens left, a disabled overlay is shown at the same spot.
            if (_gameManager.penCapacity == 0)
            {
                _gameManager.disableUI[0].transform.localPosition = Vector3.Scale(pos, new Vector3(_gameManager.rateW, _gameManager.rateH, 0f)) + Vector3.up * 100f;
                _gameManager.disableUI[0].SetActive (true);
                _gameManager.disableUI[0].transform.localScale = Vector3.zero;
                _gameManager.disableUI[0].SetActive (true);

                _gameManager.disableUI[0].transform.DOScale(1f, 0.1f);
            }
        }
    }

    protected override void TriggerOn1 ()
    {
        StopCoroutine("TriggerFocusCheck");
        _gameManager.ui[6].SetActive (false);
        _gameManager.disableUI[0].SetActive(false);

        _gameManager.uiOn = false;

        if (_highlight != null)
        {
            _highlight.OffOutline();
        }

        // A pen is spent only when one is available and this hero is not already raining.
        if (_gameManager.penCapacity > 0)
        {
            if (!player.GetRainOn())
            {
                _gameManager.FocusOn (playerTransform.position, 0.5f, false);

                player.anim.CrossFade ("WaterAltar",0.1f);
                player.anim.SetBool("WaterAltar", true);

                try{Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.rainAltar);} catch {}

                // Holds the hero in the Wait state for 1.6 s while the altar animation plays.
                player.waitTime = 1.6f;
                player.GetFSM().ChangeState(PlayerState.Wait.instance);

                _gameManager.penCapacity--;
                _gameManager.UpdatePenCapacity();
                AchievementManager.Instance.UsePen();

                player.SendMessage ("RainCloudOn");
                player.SetRainOn (true);

                // This hero's older timer is stopped first so a fresh use restarts the full
                // resetTime instead of racing it; the other hero's timer runs on.
                Coroutine older;
                if (_rainTimers.TryGetValue(player, out older))
                    StopCoroutine(older);

                _rainTimers[player] = StartCoroutine ("ResetRain", player);

                // Lights the rim of every altar, with the count taken from the shared
                // _altarNumber.
                for (int i = 0; i < _altarNumber; i++)
                {
                    Singleton<GameManager>.Instance.GetAltarHighlight(i).OnRimColor();
                }

                if (Tutorial.Instance != null)
                {
                    // Fires the tutorial event once, in a tutorial whose type name contains "2_1".
                    if (Tutorial.Instance.GetType().Name.Contains("2_1"))
                    {
                        if (!_isWaterAltarTutorial)
                        {
                            OnWaterAltar();
                            _isWaterAltarTutorial = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits resetTime, then clears rainPlayer's rain. The altar rims turn off only if neither hero
    /// is still raining, where duckchun may be absent.
    /// </summary>
    IEnumerator ResetRain (Player rainPlayer)
    {
        // CheckTime is a single clock restarted by name, so _time counts from the most recent rain
        // start.
        StopCoroutine("CheckTime");
        StartCoroutine("CheckTime");
        yield return new WaitForSeconds(resetTime);
        StopCoroutine("CheckTime");

        rainPlayer.rainCloud.Stop ();
        rainPlayer.cloudAudio.Stop ();
        rainPlayer.SetRainOn (false);

        if (!_gameManager.mongdangClass.GetRainOn())
        {
            if (_gameManager.duckchunClass == null || (_gameManager.duckchunClass != null && !_gameManager.duckchunClass.GetRainOn()))
            {
                for (int i = 0; i < _altarNumber; i++)
                {
                    _gameManager.GetAltarHighlight(i).OffRimColor();
                }
            }
        }
    }

    /// <summary>
    /// Adds smoothDeltaTime each frame until stopped by name, and starts from zero on every start.
    /// </summary>
    IEnumerator CheckTime ()
    {
        _time = 0f;

        while (true)
        {
            _time += Time.smoothDeltaTime;
            yield return true;
        }
    }

    public override void SaveInformation ()
    {
        base.SaveInformation ();
        _repository.Value = _time;
    }

    /// <summary>
    /// Does nothing unless a save has happened since Init. A saved time above 0 means rain was
    /// active, so it is restored; otherwise rain is cleared.
    /// </summary>
    public override void LoadInformation ()
    {
        if (_isSave)
        {
            _gameManager.ui[6].SetActive (false);
            _gameManager.disableUI[0].SetActive(false);
            _gameManager.uiOn = false;

            if (_repository.Value > 0)
            {
                if (_highlight != null)
                {
                    _highlight.OffOutline();
                }

                player.SendMessage ("RainCloudOnForLoad");

                // All three coroutines are stopped by name so that no earlier timer ends the
                // restored rain.
                StopCoroutine("ResetRainForLoad");
                StopCoroutine("ResetRain");
                StopCoroutine("CheckTime");

                _rainTimers[player] = StartCoroutine ("ResetRainForLoad", player);

                for (int i = 0; i < _altarNumber; i++)
                {
                    _gameManager.GetAltarHighlight(i).OnRimColor();
                }

                player.SetRainOn (true);
            }

            else
            {
                StopCoroutine("ResetRainForLoad");
                StopCoroutine("ResetRain");
                StopCoroutine("CheckTime");
                _time = 0f;

                player.rainCloud.Stop ();
                player.cloudAudio.Stop ();
                player.SetRainOn (false);

                if (_gameManager.duckchunClass == null || (_gameManager.duckchunClass != null && !_gameManager.duckchunClass.GetRainOn()))
                {
                    for (int i = 0; i < _altarNumber; i++)
                    {
                        _gameManager.GetAltarHighlight(i).OffRimColor();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits only the remaining time: with resetTime 10 and 3.5 s saved, the rain ends 6.5 s later.
    /// </summary>
    IEnumerator ResetRainForLoad (Player rainPlayer)
    {
        // The clock goes on from the saved time, as in ResetRain, so a later save records this rain.
        StartCoroutine("CheckTime");
        // This must come after StartCoroutine, because CheckTime zeroes _time before its first
        // yield. The overwrite then resumes the clock from the saved value.
        _time = _repository.Value;
        yield return new WaitForSeconds(resetTime - _repository.Value);
        StopCoroutine("CheckTime");

        rainPlayer.rainCloud.Stop ();
        rainPlayer.cloudAudio.Stop ();
        rainPlayer.SetRainOn (false);

        if (!_gameManager.mongdangClass.GetRainOn())
        {
            if (_gameManager.duckchunClass == null || (_gameManager.duckchunClass != null && !_gameManager.duckchunClass.GetRainOn()))
            {
                for (int i = 0; i < _altarNumber; i++)
                {
                    _gameManager.GetAltarHighlight(i).OffRimColor();
                }
            }
        }
    }
}
