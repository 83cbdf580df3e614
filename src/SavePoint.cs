/*
 * Save point that stores the game when a hero walks in, then plays a rise, write and return
 * sequence. Awake gives each instance a registration number from a static counter, and that number
 * is passed to GameManager.Save. The OnSavePoint event reports the active number: the matching
 * point opens and the others close their written paper. _isCreate blocks saving until the sequence
 * ends, and _isLoad blocks it for 0.1 s after a load.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SavePoint : Trigger
{
    Animator _animation;

    GameObject _pen;

    SkinnedMeshRenderer _gulRenderer;
    SkinnedMeshRenderer _penRenderer;

    bool _isCreate;
    
    /// <summary>
    /// Seconds the pen stays shown before the object returns to rest.
    /// </summary>
    public float _createTime = 1f;
    public Transform _startTransform;
    Vector3 _startPosition;

    float _dirY;

    /// <summary>
    /// Compared with _registerNumber in OnOffGul to show the paper already written at start.
    /// </summary>
    int _inputNumber = -1;
    bool _isLoad;

    int _registerNumber;

    /// <summary>
    /// Static, so instances number themselves 0, 1, 2... in the order Awake runs.
    /// </summary>
    static int _number = 0;

    /// <summary>
    /// True while the paper shows writing, with its _Cutoff at 0.
    /// </summary>
    bool _isWrite;

	void Awake ()
    {
        _isLoad = false;
        _isWrite = false;

        InitObject ();

        _startPosition = _startTransform.localPosition;
        transform.rotation = Quaternion.Euler (Vector3.zero);

        _dirY = 1f;
        _registerNumber = _number;
        _number++;

        Init ();
    }

    /// <summary>
    /// Expects a first child with an Animator, a renderer at child(0).child(0) and a child named
    /// "pen". Failures are swallowed and leave those fields null.
    /// </summary>
    void InitObject ()
    {
        try
        {
            Transform bibi = transform.GetChild (0);

            _animation = bibi.GetComponent <Animator> ();

            _gulRenderer = bibi.GetChild (0).GetChild (0).GetComponent <SkinnedMeshRenderer> ();

            _pen = bibi.FindChild ("pen").gameObject;
        }

        catch
        {}
    }

    void Start ()
    {
        if (Manager.Instance != null)
        {
            if (!Manager.Instance.isEditor)
            {
                Idle ();

                RegisterEvent ();
            }
        }
    }

    void OnDisable ()
    {
        if (Manager.Instance != null)
        {
            if (!Manager.Instance.isEditor)
            {
                ReleaseEvent ();
            }
        }
    }

    void Idle ()
    {
        _isCreate = true;

        OnOffGul ();

        MoveY (true);
    }

    new void RegisterEvent ()
    {
        _gameManager.OnLoad += new GameManager.SaveEvent (Load);
        _gameManager.OnSavePoint += new GameManager.SavePointEvent (ShowMark);
    }

    new void ReleaseEvent ()
    {
        _gameManager.OnLoad -= new GameManager.SaveEvent (Load);
        _gameManager.OnSavePoint -= new GameManager.SavePointEvent (ShowMark);
    }

    void Load ()
    {
        StartCoroutine ("WaitLoad");
    }

    /// <summary>
    /// For 0.1 s after a load, OnTriggerEnter is ignored, so a hero restored on the point does not
    /// save again.
    /// </summary>
    IEnumerator WaitLoad ()
    {
        _isLoad = true;

        yield return new WaitForSeconds (0.1f);

        _isLoad = false;
    }

    /// <summary>
    /// Other save points with written paper play the close animation and fade _Cutoff to 1; the
    /// point whose number matches plays Open.
    /// </summary>
    void ShowMark (int number)
    {
        if (_registerNumber != number)
        {
            if (_isWrite)
            {
                _animation.SetBool ("Idle", false);
                _animation.SetBool ("Open", false);
                _animation.Play ("CloseState");
                _animation.SetBool ("Close", true);
                _pen.SetActive (false);

                _gulRenderer.material.DOFloat (1f, "_Cutoff", 0.5f);
                _isWrite = false;
            }
        }

        else
        {
            _animation.SetBool ("Idle", false);
            _animation.SetBool ("Close", false);
            _animation.SetBool ("Open", true);
        }
    }

    void OnOffGul ()
    {
        if (_registerNumber != _inputNumber)
        {
        }

        else
        {
            _gulRenderer.material.SetFloat ("_Cutoff", 0f);
            _isWrite = true;
        }
    }

    void OnTriggerEnter (Collider col)
    {
        if (_isCreate && !_isLoad)
        {
            // Accepts tags containing "Mongdang" or exactly "Duckchun".
            if (col.tag.Contains ("Mongdang") || col.tag.Equals ("Duckchun"))
            {
                try{Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.savePoint);} catch {}

                Player player = col.GetComponent<Player>();
                
                // In jump mode, the hero's node is refreshed from its position before the save.
                if (player.GetJumpMode())
                {
                    player.curPlayerNode = GridManager.Instance.GetNode(col.transform.position);
                }

                Singleton<GameManager>.Instance.Save (_registerNumber);

                // Stops the endless idle bob so the rise tween starts from a still position.
                _startTransform.DOKill ();
                MoveY (false);

                _isCreate = false;
            }
        }
    }

    /// <summary>
    /// Idle bobs 0.2 up and back forever. Activation rises 1.5, scales to 7 over 0.5 s and opens
    /// the animator.
    /// </summary>
    void MoveY (bool isYoyo)
    {
        if (isYoyo)
        {
            _startTransform.DOLocalMoveY (_startTransform.localPosition.y + 0.2f * _dirY, 0.5f).SetLoops (-1, LoopType.Yoyo);
        }
        
        else
        {
            _startTransform.DOLocalMoveY (_startTransform.localPosition.y + 1.5f, 0.5f);
            _startTransform.DOScale (7.0f, 0.5f);

            _animation.SetBool ("Open", true);
            _animation.SetBool ("Idle", false);

            StartCoroutine ("WaitWritePapaer", 0.6f);
        }
    }

    void TurnY (float value)
    {
        // Adds the rotation every 0.05 s and queues itself again on completion, so it never ends.
        _startTransform.DORotate (new Vector3 (0, _startTransform.localRotation.y + value, 0), 0.05f, RotateMode.LocalAxisAdd).OnComplete(delegate()
        {
            TurnY (value);
        });
    }

    IEnumerator WaitWritePapaer (float time)
    {
        // Records whether the paper was already written on entry; only fresh paper shows the pen
        // and fades _Cutoff to 0.
        bool tempIsWrite = false;

        if (!_isWrite)
        {
            _isWrite = true;
        }

        else
        {
            tempIsWrite = true;
        }

        yield return new WaitForSeconds (time);

        if (!tempIsWrite)
        {
            try
            {
                _pen.SetActive (true);

                _gulRenderer.material.DOFloat (0f, "_Cutoff", 0.5f);
            }

            catch
            {}
        }

        // CreateSaveObject waits _createTime.
        StartCoroutine ("CreateSaveObject");
    }

    /// <summary>
    /// With defaults the full sequence is 0.6 + 1 + 0.5 = 2.1 s. Idle then sets _isCreate again,
    /// which re-enables saving.
    /// </summary>
    IEnumerator CreateSaveObject ()
    {
        yield return new WaitForSeconds (_createTime);

        try
        {
            _pen.SetActive (false);
        }

        catch
        {}

        _startTransform.DOLocalMove (_startPosition, 0.5f);
        _startTransform.DOScale (5.0f, 0.5f);

        yield return new WaitForSeconds (0.5f);

        Idle ();
    }
}
