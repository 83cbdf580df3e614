/*
 * An altar trigger with two fire sprites: one is shown under the normal camera and the other under
 * the jump-mode camera. When a character focuses the altar, it pops up a prompt over the altar's
 * screen position. It also shows a disabled prompt if the fire is already out or the character has
 * no rain. Activating it with both fire and rain puts the character in a wait state while
 * Extinguish plays the animation and sounds, fades out both fires and clears the rain. The fire
 * state is saved to and restored from a value repository.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Altar : Trigger
{
    public AudioSource _audio;
    public Highlight golemHightlight;

    private Vector3 pos;

    /// <summary>
    /// Static, so it is shared by every altar; it gates the tutorial event in TriggerOn1 to one
    /// firing until some altar's Init clears it again.
    /// </summary>
    private static bool _isAltarTutorial = false;

    ValueRepository<bool> _repository = new ValueRepository<bool>();

    public Transform[] fireSprite = new Transform[2];
    GameObject[] fireSpriteObj = new GameObject[2];
    SpriteRenderer[] fireSpriteRenderer = new SpriteRenderer[2];


    public bool fireOn = true;

    /// <summary>
    /// Tutorial
    /// </summary>
    public delegate void TutorialEvent();
    public event TutorialEvent OnAltar;

    public override void Init()
    {
        base.Init();
        _thisTransform = transform;
        _isAltarTutorial = false;
        // Counts initialised altars in the shared count; TriggerOn1 loops over this many altar
        // highlights, and OnDisable resets it to zero.
        _altarNumber++;
    }

    void Awake()
    {
        Init();
    }

    void Start()
    {
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
        {
            RegisterEvent();

            player = Singleton<GameManager>.Instance.playerClass;
            playerTransform = Singleton<GameManager>.Instance.playerTransform;

            fireSpriteObj[0] = fireSprite[0].gameObject;
            fireSpriteObj[1] = fireSprite[1].gameObject;
            fireSpriteRenderer[0] = fireSprite[0].GetComponent<SpriteRenderer>();
            fireSpriteRenderer[1] = fireSprite[1].GetComponent<SpriteRenderer>();

            // Only the first sprite is placed: 1.5 units above the altar, offset -0.1 on x and z,
            // and turned 45 degrees about y.
            fireSprite[0].position = _thisTransform.position + new Vector3(-0.1f, 1.5f, -0.1f);
            fireSprite[0].eulerAngles = new Vector3(0, 45, 0);

            // Started by name, so it runs as a polling loop for the altar's lifetime.
            StartCoroutine("JumpModeCheck");
        }
        else
        {
            fireSprite[0].gameObject.SetActive(false);
            fireSprite[1].gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
        {
            ReleaseEvent();
        }
        _altarNumber = 0;
    }

    IEnumerator JumpModeCheck()
    {
        // Swaps sprites only when the visible one no longer matches the camera mode, and only
        // while fireOn is true, so an extinguished altar's fading or hidden sprites are left
        // alone.
        if (fireOn && Singleton<GameManager>.Instance.jumpModeCam.gameObject.activeSelf && !fireSpriteObj[1].activeSelf)
        {
            fireSpriteObj[0].SetActive(false);
            fireSpriteObj[1].SetActive(true);
        }
        else if (fireOn && !Singleton<GameManager>.Instance.jumpModeCam.gameObject.activeSelf && !fireSpriteObj[0].activeSelf)
        {
            fireSpriteObj[0].SetActive(true);
            fireSpriteObj[1].SetActive(false);
        }

        yield return new WaitForSeconds(0.1f);
        // Rather than looping, each pass starts a fresh copy of itself, polling every 0.1 seconds.
        StartCoroutine("JumpModeCheck");
    }

    protected override void TriggerFocus(GameObject obj)
    {
        base.TriggerFocus(obj);

        // Any object other than mongdang is treated as duckchun; the chosen class and transform
        // are used later by TriggerOn1 and Extinguish.
        if (obj.Equals(Singleton<GameManager>.Instance.mongdang))
        {
            player = Singleton<GameManager>.Instance.mongdangClass;
            playerTransform = Singleton<GameManager>.Instance.mongdangTransform;
        }
        else
        {
            player = Singleton<GameManager>.Instance.duckchunClass;
            playerTransform = Singleton<GameManager>.Instance.duckchunTransform;
        }

        // Screen position measured from the screen centre; for example, an altar drawn at (960,
        // 700) on a 1920x1080 screen gives (0, 160). The z depth is dropped by the zero scale
        // below.
        pos =
            Singleton<GameManager>.Instance.mainCam.WorldToScreenPoint(transform.position)
                - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

        Singleton<GameManager>.Instance.uiOn = true;

        // Scaled into UI units and lifted 100 above the altar; with rateW and rateH both 1, the
        // offset (0, 160) becomes (0, 260, 0).
        Singleton<GameManager>.Instance.ui[5].transform.localPosition =
            Vector3.Scale(pos,
                new Vector3(Singleton<GameManager>.Instance.rateW, Singleton<GameManager>.Instance.rateH, 0f))
                + (Vector3.up * 100f);
        // Starting from zero scale lets the DOScale below pop the prompt in over 0.1 seconds.
        Singleton<GameManager>.Instance.ui[5].transform.localScale = Vector3.zero;

        Singleton<GameManager>.Instance.ui[5].SetActive(true);

        Singleton<GameManager>.Instance.ui[5].transform.DOScale(1, 0.1f);

        // When extinguishing is not possible, the disabled prompt is laid over the normal one and
        // the rain altar is rim-lit. Otherwise the golem, if any, is rim-lit.
        if (!fireOn || !player.GetRainOn())
        {

            Singleton<GameManager>.Instance.disableUI[0].transform.localPosition =
                Vector3.Scale(pos,
                    new Vector3(Singleton<GameManager>.Instance.rateW, Singleton<GameManager>.Instance.rateH, 0f))
                    + (Vector3.up * 100f);
            Singleton<GameManager>.Instance.disableUI[0].transform.localScale = Vector3.zero;
            Singleton<GameManager>.Instance.disableUI[0].SetActive(true);

            Singleton<GameManager>.Instance.disableUI[0].transform.DOScale(1, 0.1f);
            Singleton<GameManager>.Instance.GetRainAltarHighlight().OnRimColor();
        }else if (golemHightlight != null)
        {
            golemHightlight.OnRimColor();
        }

        // Re-applies the disabled prompt after the frame ends.
        StartCoroutine("TriggerFocusCheck");
    }

    protected override void TriggerOn1()
    {
        StopCoroutine("TriggerFocusCheck");

        Singleton<GameManager>.Instance.ui[5].SetActive(false);
        Singleton<GameManager>.Instance.disableUI[0].SetActive(false);

        Singleton<GameManager>.Instance.uiOn = false;

        if (_highlight != null)
        {
            _highlight.OffOutline();
        }

        // Extinguishing needs both a lit fire and a rain-carrying character. The character is set
        // to wait 3 in the Wait state while Extinguish runs.
        if (fireOn && player.GetRainOn())
        {
            Singleton<GameManager>.Instance.FocusOn(playerTransform.position, 0.5f, false);
            player.waitTime = 3;
            player.GetFSM().ChangeState(PlayerState.Wait.instance);
            StartCoroutine("Extinguish");
        }
        else
        {
            Singleton<GameManager>.Instance.GetRainAltarHighlight().OffRimColor();
        }

        if (golemHightlight != null)
        {
            golemHightlight.OffRimColor();
        }

        // Clears the rim colour on altar highlights 0 to _altarNumber - 1.
        for (int i = 0; i < _altarNumber; i++)
        {
            Singleton<GameManager>.Instance.GetAltarHighlight(i).OffRimColor();
        }

        // The tutorial is recognised by its type name containing "2_1".
        if (Singleton<Tutorial>.Instance != null && Singleton<Tutorial>.Instance.GetType().Name.Contains("2_1")
            && !_isAltarTutorial)
        {
            OnAltar();
            _isAltarTutorial = true;
        }
    }

    IEnumerator Extinguish()
    {
        // Timeline: the animation starts, then after 0.5 s the cloud sound and FireExtinguishOn
        // are sent. After another 0.5 s the character returns to Idle, the fire is put out and the
        // fires fade over 3 s.
        player.anim.CrossFade("FireAltar", 0.1f);
        player.anim.SetBool("FireAltar", true);
        yield return new WaitForSeconds(0.5f);
        
        // An empty catch swallows any exception from the sound lookup, so the coroutine carries on
        // without sound.
        try
        {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.cloudGo);
        }
        catch
        {
        }

        player.SendMessage("FireExtinguishOn");

        yield return new WaitForSeconds(0.5f);
        player.anim.CrossFade("Idle", 0.1f);
        player.anim.SetBool("FireAltar", false);

        try
        {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.fireTurnOff);
        }
        catch
        {
        }


        // Unparenting stops the cloud from moving with the character while it stops.
        player.rainCloud.transform.parent = null;
        player.rainCloud.Stop();
        player.cloudAudio.Stop();

        // Each fire is deactivated only after its 3-second fade completes.
        fireSpriteRenderer[0].DOFade(0, 3).SetEase(Ease.Linear).OnComplete(delegate()
        {
            fireSpriteObj[0].SetActive(false);
        });

        fireSpriteRenderer[1].DOFade(0,3).SetEase(Ease.Linear).OnComplete(delegate()
        {
            fireSpriteObj[1].SetActive(false);
        });

        player.SetRainOn(false);
        // With fireOn false, JumpModeCheck stops toggling the sprites, so the fade-out is not
        // undone.
        fireOn = false;

        if (golemHightlight != null)
        {
            // The temporary camera fix is cleared before the camera is focused on the golem.
            Singleton<GameManager>.Instance.tempCameraFix = false;
            Singleton<GameManager>.Instance.FocusOnPingPong(golemHightlight.transform.position);
        }

        AchievementManager.Instance.UseFireAltar();
    }

    IEnumerator TriggerFocusCheck()
    {
        // Waiting for the end of the frame lets other UI updates in the same frame happen first.
        // The disabled prompt is then re-placed and re-shown only if the UI is still up and
        // extinguishing is still not possible.
        yield return new WaitForEndOfFrame();

        if (Singleton<GameManager>.Instance.uiOn)
        {
            if(!fireOn || !player.GetRainOn())
            {
                Singleton<GameManager>.Instance.disableUI[0].transform.localPosition =
                    Vector3.Scale(pos,
                        new Vector3(Singleton<GameManager>.Instance.rateW, Singleton<GameManager>.Instance.rateH, 0f))
                        + (Vector3.up * 100f);

                Singleton<GameManager>.Instance.disableUI[0].SetActive(true);
            }
        }
    }

    public bool GetFireOnOff()
    {
        return fireOn;
    }

    /// <summary>
    /// Only the alpha is faded back over 3 seconds. JumpModeCheck re-activates whichever sprite
    /// matches the camera, because fireOn is now true.
    /// </summary>
    public void SetFireOn()
    {
        fireOn = true;
        fireSpriteRenderer[0].DOFade(1,3).SetEase(Ease.Linear);
        fireSpriteRenderer[1].DOFade(1, 3).SetEase(Ease.Linear);
    }

    public override void SaveInformation()
    {
        base.SaveInformation();
        // Only fireOn is stored here, on top of whatever the base class saves.
        _repository.Value = fireOn;
    }

    public override void LoadInformation()
    {
        if (_isSave)
        {
            // Stopping Extinguish and killing the fade tweens keeps an interrupted extinguish from
            // changing state after the restore.
            StopCoroutine("Extinguish");

            fireSpriteRenderer[0].DOKill();
            fireSpriteRenderer[1].DOKill();

            Singleton<GameManager>.Instance.ui[5].SetActive(false);
            Singleton<GameManager>.Instance.disableUI[0].SetActive(false);

            Singleton<GameManager>.Instance.uiOn = false;

            // The restored value then drives JumpModeCheck's sprite toggling.
            fireOn = _repository.Value;

            if (fireOn)
            {
                fireSpriteRenderer[0].DOFade(1, 0.5f).SetEase(Ease.Linear).OnComplete(delegate()
                {
                    fireSpriteObj[0].SetActive(false);
                });

                fireSpriteRenderer[1].DOFade(1, 0.5f).SetEase(Ease.Linear).OnComplete(delegate()
                {
                    fireSpriteObj[1].SetActive(false);
                });
            }
            else
            {
                fireSpriteRenderer[0].DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(delegate()
                {
                    fireSpriteObj[0].SetActive(false);
                });

                fireSpriteRenderer[1].DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(delegate()
                {
                    fireSpriteObj[1].SetActive(false);
                });
            }
        }
    }
}
