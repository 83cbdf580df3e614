/*
 * Runs a goal gate: once it is open, a player reported by TriggerFocus plays a ceremony, is drawn
 * into the goal and sets its clear flag on the game manager. It tracks whether the mongdang and
 * duckchun goals were reached and saves these with the open state, so a load restores the gate's
 * position and particles. GoalEnable opens the gate, and TriggerOn1 and TriggerOn2 hide two UI
 * panels before a replay or a return to the lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using DG.Tweening;
using UnityEngine;

public class Goal : Trigger {
    
    public GameObject gate;
    public bool goalEnabled = false;
    public ParticleSystem goalParticle;
    
    private bool _mongdangGoal;
    private bool _duckchunGoal;
    
    private bool _isOpen;

    /// <summary>
    /// Value holds the open state; ValueList holds the mongdang and duckchun reached flags, in that
    /// order.
    /// </summary>
    protected ValueRepository<bool> _repository = new ValueRepository<bool>();
    
	public override void Init()
	{
	    base.Init();
	}

	void Awake()
    {
		Init();
    }

	void Start ()
    {
	    if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
	    {
            RegisterEvent();

            player = _gameManager.playerClass;

            _mongdangGoal = false;
            _duckchunGoal = false;
            // A gate that the scene leaves open is saved as open, so a load keeps it open.
            _isOpen = goalEnabled;
	    }
	}

	void OnDisable()
	{
	    if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
	    {
		    ReleaseEvent();
	    }

	}

    public override void SaveInformation()
    {
        base.SaveInformation(); 
        _repository.Value = _isOpen;
        _repository.ValueList = new List<bool>();
        _repository.ValueList.Add(_mongdangGoal);
        _repository.ValueList.Add(_duckchunGoal);
    }

    public override void LoadInformation()
    {
        if(_isSave)
        {
            // Stopped by name to match how TriggerFocus starts it; the gate tween is killed so the
            // restore below is not overridden.
            StopCoroutine("GoalIn");
            gate.transform.DOKill();
        
            _isOpen = _repository.Value;

            if(_isOpen)
            {
                _isOpen = true;
                goalEnabled = true;

                gate.transform.DOLocalMoveY(0, 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    goalParticle.Play();
                });
            }
            else
            {
                goalEnabled = false;
                goalParticle.Clear();
                goalParticle.Stop();
                // A closed gate sits 1.4 units below its open height.
                gate.transform.localPosition = new Vector3(0, -1.4f, 0);
            }

            // Read in the order SaveInformation added them.
            _mongdangGoal = _repository.ValueList[0];
            _duckchunGoal = _repository.ValueList[1];
        }
    }

    protected override void TriggerFocus(GameObject obj)
	{
	    base.TriggerFocus(obj);

	    // Any object other than the mongdang object is treated as duckchun.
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

	    // With no duckchun in the scene, an open goal runs GoalIn and hides the load button. The
	    // flags below are read before GoalIn sets the entering player's flag, so that branch sees
	    // only arrivals already made.
	    if (_gameManager.duckchun == null)
	    {
		    if(goalEnabled)
		    {
			    StartCoroutine("GoalIn");
			    _gameManager.ActiveLoadButton(false);
		    }
	    }
	    else if(_mongdangGoal && _duckchunGoal)
	    {
		    if(goalEnabled)
		    {
			    StartCoroutine("GoalIn");
			    _gameManager.ActiveLoadButton(false);
		    }
	    }
	    else
	    {
		    if(goalEnabled)
		    {
			    StartCoroutine("GoalIn");
		    }
	    }
    }

    IEnumerator GoalIn()
    {
        // Copied to locals because a later TriggerFocus can overwrite the fields while this
        // coroutine waits.
        var player = this.player;
        var playerTransform = this.playerTransform;
        _gameManager.FocusOn(playerTransform.position, 0.5f, true);

        // Gravity off, an infinite wait and a quarter of the scaled move speed hold the player for
        // the ceremony.
        player.rigidBody.useGravity = false;
        player.waitTime = float.PositiveInfinity;
        player.GetFSM().ChangeState(PlayerState.Wait.instance);
        player.SetMoveSpeed(_gameManager.moveSpeed * _gameManager.moveSpeedRate * 0.25f);
        player.anim.CrossFade("Ceremony", 0.1f);
        player.anim.SetBool("Ceremony", true);

        if (player.CompareTag("Mongdang"))
        {
            _mongdangGoal = true;
            player.curState = PlayerStateType.GoalIn;
            yield return new WaitForSeconds(1.7f);
            try
            {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.goalTriggerIn);
            }
            catch { }

            playerTransform.DOMove(transform.position + Vector3.up, 0.5f).SetEase(Ease.Linear);
            playerTransform.DOScale(0f, 0.5f).SetEase(Ease.InQuint);
            
            _gameManager.mongdangClear = true;
            yield return new WaitForSeconds(0.5f);
        }
        else if (player.CompareTag("Duckchun"))
        {
            _duckchunGoal = true;
            player.curState = PlayerStateType.GoalIn;
            yield return new WaitForSeconds(2.5f);
            try
            {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.goalTriggerIn);
            }
            catch { }

            playerTransform.DOMove(transform.position + Vector3.up, 0.5f).SetEase(Ease.Linear);
            playerTransform.DOScale(0f, 0.5f).SetEase(Ease.InQuint);
            
            _gameManager.duckchunClear = true;
            yield return new WaitForSeconds(0.5f);
        }
        else if (player.CompareTag("MongdangShadow"))
        {
            // The shadow counts as duckchun: it sets the duckchun flags with the mongdang timing
            // of 1.7 seconds.
            _duckchunGoal = true;
            player.curState = PlayerStateType.GoalIn;
            yield return new WaitForSeconds(1.7f);
            try
            {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.goalTriggerIn);
            }
            catch { }

            playerTransform.DOMove(transform.position + Vector3.up, 0.5f).SetEase(Ease.Linear);
            playerTransform.DOScale(0f, 0.5f).SetEase(Ease.InQuint);
            
            _gameManager.duckchunClear = true;
            yield return new WaitForSeconds(0.5f);
        }
        
        // Frees the player's node for every tag, including one matching no branch, which skips the
        // ceremony.
        player.curPlayerNode.SetNodeCharacter(NodeCharacter.Empty);
    }

    protected override void TriggerOn1()
	{
		StopCoroutine("TriggerFocusCheck");
		_gameManager.ui[7].SetActive(false);
		_gameManager.disableUI[1].SetActive(false);
		_gameManager.uiOn = false;
		_gameManager.Replay();
	}
	
	protected override void TriggerOn2()
	{
		StopCoroutine("TriggerFocusCheck");
		_gameManager.ui[7].SetActive(false);
		_gameManager.disableUI[1].SetActive(false);
		_gameManager.uiOn = false;
		_gameManager.GoToLobby();
	}
	
	
    /// <summary>
    /// Same gate rise as loading an open gate, a one-second linear move to local height 0 before
    /// the particles start, plus the opening sound.
    /// </summary>
    private void GoalEnable()
	{
		try
		{
			Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.goalTriggerOn);
		}
		catch { }

		_isOpen = true;
	    goalEnabled = true;

	    gate.transform.DOLocalMoveY(0, 1).SetEase(Ease.Linear).OnComplete(() =>
	    {
		    goalParticle.Play();
	    });
    }

    ParticleSystem GetParticle()
    {
	    return goalParticle;
    }
}
