/*
 * Refills the player's ink: using the pot turns ink on, sets the player's ink timers and lights
 * the water highlight's rim. A finite pot loses one capacity per use and lowers its ink mesh to
 * match; an infinite pot shows its waterfall and never runs out. TriggerFocus shows the prompt,
 * TriggerOn1 performs the refill, and save and load keep the ink timers, ink state and capacity.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class InkPot : Trigger
{
	public GameObject	ink;
	public GameObject	waterfall;
	/// <summary>
	/// Uses left for a finite pot; 0 in the Inspector becomes 3.
	/// </summary>
	public int			capacity;
	public float 		resetTime;
	public bool			infinity;
	
	public delegate void TutorialEvent();
	public event TutorialEvent	OnInkPot;
	
	private Transform	_inkTransform;
	private float		_inkHeight;
	
	private ValueRepository<float> _repository = new ValueRepository<float>();
	private ValueRepository<bool> _keepInkRepository = new ValueRepository<bool>();
	
	private static bool _isInkPotTutorial;
	
	public override void Init()
	{
		base.Init();
		
		_isInkPotTutorial = false;
		_thisTransform = transform;
		_inkTransform = ink.transform;
	}
	
	void Awake()
	{
		Init();
	}
	
	void Start()
	{
		if (Manager.Instance != null)
			if (Manager.Instance.isEditor == false)
			{
				player = _gameManager.playerClass;
				if (infinity == false)
				{
					waterfall.SetActive(false);
					if (capacity == 0)
						capacity = 3;
				}
				RegisterEvent();
				if (resetTime == 0)
					resetTime = 10;
				// Height of one use on the ink mesh: with capacity 3 each use lowers it 0.12, from
				// 0 when full to -0.36 when empty. With infinity set and capacity 0 this is a
				// float division by zero giving infinity, but _inkHeight is only read when
				// infinity is false.
				_inkHeight = 0.36f / capacity;
				
			}
	}
	
	void OnDisable()
	{
		if (Manager.Instance != null)
			if (Manager.Instance.isEditor == false)
				ReleaseEvent();
	}
	
	protected override void TriggerFocus(GameObject obj)
	{
		base.TriggerFocus(obj);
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
		
		Vector3 pos = _gameManager.mainCam.WorldToScreenPoint(transform.position) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f);
		_gameManager.uiOn = true;
		_gameManager.ui[3].transform.localPosition = Vector3.Scale(pos, new Vector3(_gameManager.rateW, _gameManager.rateH)) + Vector3.up * 100;
		_gameManager.ui[3].transform.localScale = Vector3.zero;
		_gameManager.ui[3].SetActive(true);
		_gameManager.ui[3].transform.DOScale(Vector3.one, 0.1f);
		
		// An empty finite pot shows the disabled icon; TriggerOn1 then only hides the prompt.
		if (infinity == false && capacity == 0)
		{
			_gameManager.disableUI[0].transform.localPosition = Vector3.Scale(pos, new Vector3(_gameManager.rateW, _gameManager.rateH)) + Vector3.up * 100;
			_gameManager.disableUI[0].transform.localScale = Vector3.zero;
			_gameManager.disableUI[0].SetActive(true);
			_gameManager.disableUI[0].transform.DOScale(Vector3.one, 0.1f);
		}
	}
	
	protected override void TriggerOn1()
	{
		StopCoroutine("TriggerFocusCheck");
		_gameManager.ui[3].SetActive(false);
		_gameManager.disableUI[0].SetActive(false);
		_gameManager.uiOn = false;
		
		if (_highlight != null)
			_highlight.OffOutline();
		if ((infinity == false && capacity > 0) || infinity == true)
		{
			// wait
			_gameManager.FocusOn(playerTransform.position, 0.5f, false);
			player.anim.CrossFade("Ink", 0.1f);
			player.anim.SetBool("Ink", true);
			try {
				Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.inkCharge, 0.6f);
			}
			catch {}
			player.waitTime = 1.7f;
			player.GetFSM().ChangeState(PlayerState.Wait.instance);
			
			if (infinity == false)
			{
				// Capacity drops before ReduceInk reads it, so the mesh moves to the level for the
				// uses left, 0.67 seconds in and over 1 second.
				capacity--;
				

				StartCoroutine("ReduceInk");
			}
			player.SetInkOn(true);
			
			// The timer is only raised, never lowered, so a player with more time left than
			// resetTime keeps it.
			if (player.inkTimer < resetTime)
			{
				player.inkTime = resetTime;
				player.inkTimer = resetTime;
			}
			
			// Ink turns this rim off again once the ink is spent.
			_gameManager.GetWaterHighlight().OnRimColor();
			
			if (Tutorial.Instance != null)
			{
				if (Tutorial.Instance.GetType().Name.Contains("1_2") && !_isInkPotTutorial)
				{
					OnInkPot();
					_isInkPotTutorial = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Turns ink and the water rim off after the given seconds.
	/// </summary>
	private IEnumerator ResetInk(float time)
	{
		yield return new WaitForSeconds(time);
		player.SetInkOn(false);
		_gameManager.GetWaterHighlight().OffRimColor();
	}
	
	private IEnumerator ReduceInk()
	{
		yield return new WaitForSeconds(0.67f);
		_inkTransform.DOLocalMoveY(-0.36f + _inkHeight * capacity, 1);
	}

	public override void SaveInformation()
	{
		base.SaveInformation();
		_repository.ValueList = new List<float>();
		// A fresh list each save, holding inkTime then inkTimer, which LoadInformation reads back
		// by index.
		_repository.ValueList.Add(player.inkTime);
		_repository.ValueList.Add(player.inkTimer);
		if (infinity == false)
			_repository.Value = capacity;
		_keepInkRepository.Value = player.GetInkOn();
	}
	
	public override void LoadInformation()
	{
		if (_isSave == true)
		{
			_gameManager.ui[3].SetActive(false);
			_gameManager.disableUI[0].SetActive(false);
			_gameManager.uiOn = false;

			if (_highlight != null)
				_highlight.OffOutline();
			
			// The list is null only if no save has run; the player's ink state is then left as is.
			if (_repository.ValueList != null)
			{
				player.inkTime = _repository.ValueList[0];
				player.inkTimer = _repository.ValueList[1];
				player.SetInkOn(_keepInkRepository.Value);
			}
			
			if (infinity == false)
			{
				capacity = (int)_repository.Value;
				_inkTransform.DOLocalMoveY(-0.36f + _inkHeight * capacity, 1);
			}
			
			// The rim follows the restored ink state.
			if (player.GetInkOn() == false)
				_gameManager.GetWaterHighlight().OffRimColor();
			else _gameManager.GetWaterHighlight().OnRimColor();
		}
	}
}
