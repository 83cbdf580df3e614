/*
 * Handles an ink tile on the grid: when a player carrying ink uses it, ink is dropped here and
 * spreads tile by tile in the player's facing direction. TriggerFocus shows the prompt UI, and
 * TriggerOn1 spends the player's ink, starts DropInk on this tile and messages the next Water
 * tile. That tile's Diffusion restarts its own DropInk and passes the message on. DropInk turns
 * the node into WaterFloor for resetTime seconds, then back to Water, with the particle system
 * showing the ink meanwhile. Save and load keep only the particle playback time, from which
 * DropInkForLoad rebuilds the remaining duration.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class Ink : Trigger
{
	/// <summary>
	/// Seconds a node stays WaterFloor after ink reaches it; 0 in the Inspector becomes 10 in
	/// Start.
	/// </summary>
	public float	resetTime;
	
	public ParticleSystem 	inkParticle;
	
	public delegate void TutorialEvent();
	public event TutorialEvent	OnInk;
	
	private Vector3			pos;
	
	private ValueRepository<float> _repository = new ValueRepository<float>();
	private ValueRepository<bool> _repository2 = new ValueRepository<bool>();
	
	/// <summary>
	/// Static, so it is shared by every Ink: once one raises OnInk, no other raises it until an
	/// Init clears the flag again.
	/// </summary>
	private static bool 	_isInkTutorial;
	private bool			_isDiffuse;
	
	public override void Init()
	{
		base.Init();
		
		_isInkTutorial = false;
		// SaveInformation reuses this list, so it must exist before the first save.
		_repository.ValueList = new List<float>();
	}
	
	void Awake()
	{
		Init();
	}
	
	void Start()
	{
		if (Manager.Instance != null)
		{
			if (Manager.Instance.isEditor == false)
			{
				_gameManager = GameManager.Instance;
				_thisTransform = transform;
				player = _gameManager.playerClass;
				playerTransform = _gameManager.playerTransform;
				_isDiffuse = false;
				
				// RegisterEvent is only called when resetTime was nonzero in the Inspector.
				if (resetTime == 0)
					resetTime = 10;
				else
					RegisterEvent();
				
				// Particles live as long as the ink lasts, matching the node's WaterFloor time.
				inkParticle.startLifetime = resetTime;
			}
		}
	}
	
	void OnDisable()
	{
		if (Manager.Instance != null)
			if (Manager.Instance.isEditor == false && resetTime > 0)
				ReleaseEvent();
	}
	
	protected override void TriggerFocus(GameObject obj)
	{
		base.TriggerFocus(obj);
		// Any object other than the mongdang object is treated as the duckchun one.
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
		player.prevEndTrans = playerTransform;
		// Converts to a position relative to the screen centre, then scales it into UI space and
		// lifts it 100 units; on a 1920 by 1080 screen a tile at pixel (1200, 700) gives pos (240,
		// 160), and with both rates at 1 the prompt sits at (240, 260).
		pos = _gameManager.mainCam.WorldToScreenPoint(transform.position) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f);
		_gameManager.uiOn = true;
		_gameManager.ui[4].transform.localPosition = Vector3.Scale(pos, new Vector3(_gameManager.rateW, _gameManager.rateH)) + Vector3.up * 100;
		_gameManager.ui[4].transform.localScale = Vector3.zero;
		_gameManager.ui[4].SetActive(true);
		_gameManager.ui[4].transform.DOScale(Vector3.one, 0.1f);
		
		// Without ink the disabled icon is shown over the prompt and the water rim is turned off.
		if (player.GetInkOn() == false)
		{
			_gameManager.disableUI[0].transform.localPosition = Vector3.Scale(pos, new Vector3(_gameManager.rateW, _gameManager.rateH)) + Vector3.up * 100;
			_gameManager.disableUI[0].transform.localScale = Vector3.zero;
			_gameManager.disableUI[0].SetActive(true);
			_gameManager.disableUI[0].transform.DOScale(Vector3.one, 0.1f);
			_gameManager.GetWaterHighlight().OffRimColor();
		}
		
		// Started by name so TriggerOn1 can stop it by name.
		StartCoroutine("TriggerFocusCheck");
	}
	
	private IEnumerator TriggerFocusCheck()
	{
		// Polls once per frame while the prompt stays open: if the player loses ink meanwhile the
		// disabled icon appears, otherwise a fresh check starts for the next frame; the loop ends
		// when uiOn turns false or the icon has been shown.
		yield return new WaitForEndOfFrame();
		
		if (_gameManager.uiOn == true && player.GetInkOn() == false)
		{
			_gameManager.disableUI[0].transform.localPosition = Vector3.Scale(pos, new Vector3(_gameManager.rateW, _gameManager.rateH)) + Vector3.up * 100;
			_gameManager.disableUI[0].SetActive(true);
			_gameManager.GetWaterHighlight().OffRimColor();
		}
		else if (_gameManager.uiOn == true)
		{
			StartCoroutine("TriggerFocusCheck");
		}
	}
	
	protected override void TriggerOn1()
	{
		StopCoroutine("TriggerFocusCheck");
		_gameManager.ui[4].SetActive(false);
		_gameManager.disableUI[0].SetActive(false);
		_gameManager.uiOn = false;
		
		// With no ink, using the tile only hides the prompt.
		if (player.GetInkOn() == true)
		{
			// wait
			_gameManager.FocusOn(playerTransform.position, 0.5f, false);
			player.anim.CrossFade("Water_Draw", 0.1f);
			player.anim.SetBool("Water_Draw", true);
			try {
				Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.dropInk, 0.6f);
				Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.spreadInk, 1.0f);
			}
			catch {}
			player.waitTime = 1.6f;
			player.GetFSM().ChangeState(PlayerState.Wait.instance);
			_thisNode = GridManager.Instance.GetNode(transform.position);
			
			// Ink is spent and the timer cleared before the spread starts; restarting DropInk
			// resets this tile's countdown if it was already inked.
			player.SetInkOn(false);
			player.inkTimer = 0;
			StopCoroutine("DropInk");
			StartCoroutine("DropInk", resetTime);
			
			// CheckDiffuse runs first and forwards along Water and WaterFloor tiles, while the
			// InkDiffusion message below only follows Water tiles.
			CheckDiffuse(player.playerDir);
			
			// Forward and Back move along columns, Right and Left along rows; CheckDiffuse and
			// Diffusion use the same mapping.
			if (player.playerDir == Direction.Forward)
			{	
				// As in CheckDiffuse and Diffusion, these neighbour lookups are bounds-checked first.
				if (_thisNode.col + 1 < GridManager.Instance.numOfColumns &&
					Singleton<GridManager>.Instance.nodes[_thisNode.row, _thisNode.col + 1].GetNodeType() == NodeType.Water)
					GridManager.Instance.nodes[_thisNode.row, _thisNode.col + 1].tileObj.SendMessage("InkDiffusion", player.playerDir);
			}
			else if (player.playerDir == Direction.Back)
			{	
				if (_thisNode.col - 1 >= 0 &&
					Singleton<GridManager>.Instance.nodes[_thisNode.row, _thisNode.col - 1].GetNodeType() == NodeType.Water)
					GridManager.Instance.nodes[_thisNode.row, _thisNode.col - 1].tileObj.SendMessage("InkDiffusion", player.playerDir);
			}
			else if (player.playerDir == Direction.Right)
			{	
				if (_thisNode.row + 1 < GridManager.Instance.numOfRows &&
					Singleton<GridManager>.Instance.nodes[_thisNode.row + 1, _thisNode.col].GetNodeType() == NodeType.Water)
					GridManager.Instance.nodes[_thisNode.row + 1, _thisNode.col].tileObj.SendMessage("InkDiffusion", player.playerDir);
			}
			else if (player.playerDir == Direction.Left)
			{	
				if (_thisNode.row - 1 >= 0 &&
					Singleton<GridManager>.Instance.nodes[_thisNode.row - 1, _thisNode.col].GetNodeType() == NodeType.Water)
					GridManager.Instance.nodes[_thisNode.row - 1, _thisNode.col].tileObj.SendMessage("InkDiffusion", player.playerDir);
			}
			
			_gameManager.GetWaterHighlight().OffRimColor();
			
			if (Tutorial.Instance != null)
			{
				// The tutorial is recognised by its type name containing "1_2"; OnInk is invoked
				// without a null check, so it needs a subscriber there.
				if (Tutorial.Instance.GetType().Name.Contains("1_2") && !_isInkTutorial)
				{
					OnInk();
					_isInkTutorial = true;
				}
			}
		}
	}
	
	private void InkDiffusion(Direction dir)
	{
		StartCoroutine(Diffusion(dir));
	}
	
	/// <summary>
	/// Zero-delay variant of InkDiffusion.
	/// </summary>
	private void InkDiffusionForLoad(Direction dir)
	{
		StartCoroutine(Diffusion(dir, 0));
	}
	
	private void CheckDiffuse(Direction dir)
	{
		_thisNode = GridManager.Instance.GetNode(_thisTransform.position);
		// SaveInformation stores this playback time, and any value above 0 is read on load as ink
		// being active.
		inkParticle.time = 0.01f;
		
		// Each direction also needs the neighbour inside the grid; the message continues through
		// Water and WaterFloor tiles and stops at the first other tile or the grid edge.
		if (dir == Direction.Forward && _thisNode.col + 1 < GridManager.Instance.numOfColumns)
		{
			if (Singleton<GridManager>.Instance.nodes[_thisNode.row, _thisNode.col + 1].GetNodeType() == NodeType.Water ||
				Singleton<GridManager>.Instance.nodes[_thisNode.row, _thisNode.col + 1].GetNodeType() == NodeType.WaterFloor)
				GridManager.Instance.nodes[_thisNode.row, _thisNode.col + 1].tileObj.SendMessage("CheckDiffuse", dir);
		}
		else if (dir == Direction.Back && _thisNode.col - 1 >= 0)
		{
			if (Singleton<GridManager>.Instance.nodes[_thisNode.row, _thisNode.col - 1].GetNodeType() == NodeType.Water ||
				Singleton<GridManager>.Instance.nodes[_thisNode.row, _thisNode.col - 1].GetNodeType() == NodeType.WaterFloor)
				GridManager.Instance.nodes[_thisNode.row, _thisNode.col - 1].tileObj.SendMessage("CheckDiffuse", dir);
		}
		else if (dir == Direction.Right && _thisNode.row + 1 < GridManager.Instance.numOfRows)
		{
			if (Singleton<GridManager>.Instance.nodes[_thisNode.row + 1, _thisNode.col].GetNodeType() == NodeType.Water ||
				Singleton<GridManager>.Instance.nodes[_thisNode.row + 1, _thisNode.col].GetNodeType() == NodeType.WaterFloor)
				GridManager.Instance.nodes[_thisNode.row + 1, _thisNode.col].tileObj.SendMessage("CheckDiffuse", dir);
		}
		else if (dir == Direction.Left && _thisNode.row - 1 >= 0)
		{
			if (Singleton<GridManager>.Instance.nodes[_thisNode.row - 1, _thisNode.col].GetNodeType() == NodeType.Water ||
				Singleton<GridManager>.Instance.nodes[_thisNode.row - 1, _thisNode.col].GetNodeType() == NodeType.WaterFloor)
				GridManager.Instance.nodes[_thisNode.row - 1, _thisNode.col].tileObj.SendMessage("CheckDiffuse", dir);
		}
	}
	
	private IEnumerator Diffusion(Direction dir, float time = 0.3f)
	{
		// Each tile waits before acting, 0.3 seconds by default, so ink advances one tile per 0.3
		// seconds: with the player facing Forward from column 3, column 4 drops ink 0.3 seconds
		// after the use and column 5 0.6 seconds after it.
		yield return new WaitForSeconds(time);
		
		_thisNode = GridManager.Instance.GetNode(_thisTransform.position);
		StopCoroutine("DropInk");
		StartCoroutine("DropInk", resetTime);

		// Only Water neighbours receive the message, so a tile already turned to WaterFloor by
		// earlier ink stops the spread.
		if (dir == Direction.Forward && _thisNode.col + 1 < GridManager.Instance.numOfColumns &&
			GridManager.Instance.nodes[_thisNode.row, _thisNode.col + 1].GetNodeType() == NodeType.Water)
			GridManager.Instance.nodes[_thisNode.row, _thisNode.col + 1].tileObj.SendMessage("InkDiffusion", dir);
		else if (dir == Direction.Back && _thisNode.col - 1 >= 0 &&
			GridManager.Instance.nodes[_thisNode.row, _thisNode.col - 1].GetNodeType() == NodeType.Water)
			GridManager.Instance.nodes[_thisNode.row, _thisNode.col - 1].tileObj.SendMessage("InkDiffusion", dir);
		else if (dir == Direction.Right && _thisNode.row + 1 < GridManager.Instance.numOfRows &&
			GridManager.Instance.nodes[_thisNode.row + 1, _thisNode.col].GetNodeType() == NodeType.Water)
			GridManager.Instance.nodes[_thisNode.row + 1, _thisNode.col].tileObj.SendMessage("InkDiffusion", dir);
		else if (dir == Direction.Left && _thisNode.row - 1 >= 0 &&
			GridManager.Instance.nodes[_thisNode.row - 1, _thisNode.col].GetNodeType() == NodeType.Water)
			GridManager.Instance.nodes[_thisNode.row - 1, _thisNode.col].tileObj.SendMessage("InkDiffusion", dir);
	}

	private IEnumerator DropInk(float time)
	{
		// The node becomes WaterFloor 0.9 seconds after this starts and returns to Water resetTime
		// seconds later; with resetTime 10 that is from 0.9 to 10.9 seconds.
		yield return new WaitForSeconds(0.9f);
		
		_isDiffuse = true;
		inkParticle.Clear();
		inkParticle.Play();
		_thisNode.SetNodeType(NodeType.WaterFloor);
		
		yield return new WaitForSeconds(time);
		
		_isDiffuse = false;
		inkParticle.Stop();
		_thisNode.SetNodeType(NodeType.Water);
	}
	
	private IEnumerator DropInkForLoad()
	{
		// With resetTime 10 and a saved time of 4 the node stays WaterFloor for 6 more seconds,
		// without the 0.9 second lead-in.
		float remainTime = resetTime - inkParticle.time;
		
		inkParticle.Clear();
		// Simulate fast-forwards the cleared particles to the saved time so the restored effect
		// looks as it did.
		inkParticle.Simulate(inkParticle.time);
		inkParticle.Play();
		_thisNode.SetNodeType(NodeType.WaterFloor);
		
		yield return new WaitForSeconds(remainTime);
		
		inkParticle.Stop();
		_thisNode.SetNodeType(NodeType.Water);
	}

	public override void SaveInformation()
	{
		base.SaveInformation();
		_repository.ValueList.Clear();
		// Only the playback time is kept; a value above 0 means ink was active at the save.
		_repository.ValueList.Add(inkParticle.time);
	}
	
	public override void LoadInformation()
	{
		if (_isSave == true)
		{
			// The time must be restored before DropInkForLoad reads it.
			if (_repository.ValueList[0] > 0)
				inkParticle.time = _repository.ValueList[0];
			else
			{
				inkParticle.Clear();
				inkParticle.Stop();
				if (_thisNode != null)
					_thisNode.SetNodeType(NodeType.Water);
			}
			_gameManager.ui[4].SetActive(false);
			_gameManager.disableUI[0].SetActive(false);
			// Stops any running DropInk, Diffusion or focus check; it must come before the
			// restored countdown starts, or that would be stopped too.
			StopAllCoroutines();
			if (_repository.ValueList[0] > 0)
				StartCoroutine("DropInkForLoad");
		}
	}
}
