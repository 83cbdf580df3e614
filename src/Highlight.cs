/*
 * Drives shader-based feedback on an object's materials: an outline colour, a pulsing rim colour,
 * a _Cutoff value and the main colour alpha. Awake picks which material to drive, by scene and by
 * tag, and hands some instances to GameManager. SettingHighlight then records the authored outline
 * and rim colours and hides them with zero alpha. The public On/Off methods later restore those
 * colours or use a given one. The rim pulse runs as the AlphaYoYo coroutine, which each rim call
 * stops before restarting, so only one pulse runs at a time.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Highlight : MonoBehaviour
{
	public Renderer	_renderer;
	public Renderer	_renderer2;
	
	private Material	_material;
	private Material	_material2;
	
	private Color		_outlineColor;
	private Color		_rimColor;
	/// <summary>
	/// Palette for the int overloads, indexed 0 to 9; OnOutline(int) absorbs an index outside that
	/// range in its catch, while OnRimColor(int) throws after stopping the running pulse.
	/// </summary>
	private Color[]		colorOrder = {Color.red, new Color(1, 0.4f, 0), Color.yellow, Color.green, Color.blue,
										Color.magenta, new Color(0.45f, 0, 1), Color.cyan, Color.gray, Color.white};
	
	/// <summary>
	/// Three cases: with an IntroManager the shared material is driven, so edits reach every
	/// renderer sharing it; in a running game the choice depends on the tag; otherwise (no Manager,
	/// or the editor flag set) per-renderer material instances are taken for both renderers.
	/// </summary>
	void Awake()
	{
		// manager != null : 게임, manager == null : IntroScene
		if (IntroManager.Instance != null)
		{
			_material = _renderer.sharedMaterial;
		}
		else if (Manager.Instance != null && Manager.Instance.isEditor == false)
		{
			// Water, Goal and RainAltar edit the shared material; a Water or RainAltar instance
			// becomes GameManager's highlight for that tag only while none is registered, and Ink
			// and InkPot drive the water rim through it.
			if (CompareTag("Water") || CompareTag("Goal") || CompareTag("RainAltar"))
			{
				_material = _renderer.sharedMaterial;
				if (CompareTag("Water") && GameManager.Instance.GetWaterHighlight() == false)
					GameManager.Instance.SetWaterHighlight(this);
				if (CompareTag("RainAltar") && GameManager.Instance.GetRainAltarHighlight() == false)
					GameManager.Instance.SetRainAltarHighlight(this);
			}
			else if (CompareTag("Box") == false && CompareTag("ConveyorBelt") == false &&
					CompareTag("Mongdang") == false && CompareTag("Duckchun") == false &&
					CompareTag("MongdangShadow") == false &&
					CompareTag("Floor") == false)
			{
				_material = _renderer.material;
				if (CompareTag("Golem"))
					GameManager.Instance.AddGolemHighlight(this);
				if (CompareTag("FireAltar"))
					GameManager.Instance.AddAltarHighlight(this);
				if (CompareTag("Wall") || CompareTag("OpenWall"))
				{
					// Only Wall and OpenWall pick up the second renderer here; it receives rim
					// colour and _Cutoff changes but never outline or main colour.
					if (_renderer2 != null)
						_material2 = _renderer2.material;
				}
			}
			
			// In a tutorial, Box gets a material instance of its own and ConveyorBelt the shared
			// one; the other tags excluded above keep a null _material, so SettingHighlight skips
			// them and the try-wrapped calls do nothing.
			if (Tutorial.Instance != null)
			{
				if (CompareTag("Box"))
				{
					_material = _renderer.material;
				}
				else if (CompareTag("ConveyorBelt"))
				{
					_material = _renderer.sharedMaterial;
				}
			}
		}
		else
		{
			_material = _renderer.material;
			if (_renderer2 != null)
				_material2 = _renderer2.material;
		}
		// Must run after _material is chosen, since it reads the authored colours from that
		// material.
		SettingHighlight();
	}
	
	public void SetMaterialColor(Color color)
	{
		_material.SetColor("_Color", color);
	}
	
	public void OnOutline()
	{
		try
		{
			// Restores the outline recorded by SettingHighlight at full alpha; the catch absorbs a
			// null material.
			_material.SetColor ("_OutlineColor", new Color (_outlineColor.r, _outlineColor.g, _outlineColor.b, 1));
		}
		catch
		{
		}
	}
	
	public void OnOutline(Color color)
	{
		try
		{
			_material.SetColor("_OutlineColor", new Color(color.r, color.g, color.b, 1));
		}
		catch
		{
		}
	}
	
	public void OnOutline(int order)
	{
		try
		{
			_material.SetColor("_OutlineColor", new Color(colorOrder[order].r, colorOrder[order].g, colorOrder[order].b, 1));
		}
		catch
		{
		}
	}
	
	public void OffOutline()
	{
		try
		{
			_material.SetColor("_OutlineColor", new Color(_outlineColor.r, _outlineColor.g, _outlineColor.b, 0));
		}
		catch
		{
		}
	}
	
	public void OnRimColor()
	{
		// StopCoroutine with a name only stops coroutines started with that name, so AlphaYoYo is
		// always started with a string here.
		StopCoroutine("AlphaYoYo");
		StartCoroutine("AlphaYoYo", _rimColor);
	}
	
	public void OnRimColor(Color color)
	{
		StopCoroutine("AlphaYoYo");
		StartCoroutine("AlphaYoYo", color);
	}
	
	public void OnRimColor(int order)
	{
		StopCoroutine("AlphaYoYo");
		StartCoroutine("AlphaYoYo", colorOrder[order]);
	}
	
	public void OffRimColor()
	{
		// Zero alpha hides the rim on both materials; stopping the coroutine keeps the pulse from
		// writing a visible alpha back on its next frame.
		_material.SetColor("_RimColor", new Color(_rimColor.r, _rimColor.g, _rimColor.b, 0));
		if (_material2 != null)
			_material2.SetColor("_RimColor", new Color(_rimColor.r, _rimColor.g, _rimColor.b, 0));
		StopCoroutine("AlphaYoYo");
	}

	public void OffAlphaTween()
	{
		// Raises _Cutoff to 0.85 with DOTween, over 1 second on the first material and 2.5 seconds
		// on the second; OnAlphaTween only brings the second material back to 0, over 2 seconds.
		if (_material != null)
		{
			try
			{
				if (_material.HasProperty ("_Cutoff")) {
					_material.DOFloat (0.85f, "_Cutoff", 1);
				}
			}
			catch
			{
			}
		}
		if (_material2 != null)
		{
			try
			{
				if (_material2.HasProperty ("_Cutoff")) {
					_material2.DOFloat (0.85f, "_Cutoff", 2.5f);
				}
			}
			catch
			{
			}
		}
	}
	
	public void OnAlphaTween()
	{
		if (_material2 != null)
		{
			try
			{
				if (_material2.HasProperty ("_Cutoff")) {
					_material2.DOFloat (0f, "_Cutoff", 2);
				}
			}
			catch
			{
			}
		}
	}
	
	private void SettingHighlight()
	{
		if (_material != null)
		{
			// The outline is hidden only outside the intro and for tags not containing Penguin,
			// Save or Golem; those keep their authored outline, and _outlineColor stays at its
			// all-zero default, so a later OnOutline() on them sets opaque black.
			if (IntroManager.Instance == null && _material.HasProperty("_OutlineColor") == true &&
				tag.Contains("Penguin") == false && tag.Contains("Save") == false &&
				tag.Contains("Golem") == false)
			{
				_outlineColor = _material.GetColor("_OutlineColor");
				_material.SetColor("_OutlineColor", new Color(_outlineColor.r, _outlineColor.g, _outlineColor.b, 0));
			}
			
			// The rim is recorded and hidden on the first material alone; a second material keeps
			// its own rim value until a rim call writes to it.
			if (_material.HasProperty("_RimColor") == true)
			{
				_rimColor = _material.GetColor("_RimColor");
				_material.SetColor("_RimColor", new Color(_rimColor.r, _rimColor.g, _rimColor.b, 0));
			}
			
			// _Cutoff starts at 0, the value OnAlphaTween returns to.
			if (_material.HasProperty("_Cutoff") == true)
				_material.SetFloat("_Cutoff", 0);
		}
	}
	
	private IEnumerator AlphaYoYo(Color materialColor)
	{
		Color rimColor = materialColor;
		// Alpha moves 1 unit per second: from the colour's own alpha it rises until it reaches 1,
		// then falls until 0.1, so a swing from 0.1 to 1 and back takes about 1.8 seconds. The
		// colour is written before the step, so the alpha shown can pass 1 or drop below 0.1 by
		// one frame's step.
		float speed = 1;
		bool isUp = true;
		
		while (true)
		{
			_material.SetColor("_RimColor", new Color(rimColor.r, rimColor.g, rimColor.b, rimColor.a));
			if (_material2 != null)
				_material2.SetColor("_RimColor", new Color(rimColor.r, rimColor.g, rimColor.b, rimColor.a));
			
			if (isUp)
			{
				rimColor.a += speed * Time.smoothDeltaTime;
				if (rimColor.a >= 1)
					isUp = false;
			}
			else if (isUp == false)
			{
				rimColor.a -= speed * Time.smoothDeltaTime;
				if (rimColor.a <= 0.1f)
					isUp = true;
			}
			yield return true;
		}
	}
	
	public void OnColor(Color color, bool isTween)
	{
		try
		{
			if (isTween)
			{
				// With isTween the given colour is ignored and only the current _Color alpha is
				// tweened to 1 over 0.3 seconds; otherwise the colour is set at once with alpha 1.
				_material.DOFade(1, "_Color", 0.3f);
			}
			else
				_material.SetColor("_Color", new Color(color.r, color.g, color.b, 1));
		}
		catch
		{
		}
	}
	
	public void OffColor(Color color, bool isTween)
	{
		try
		{
			if (isTween)
			{
				_material.DOFade(0, "_Color", 0.3f);
			}
			else
				_material.SetColor("_Color", new Color(color.r, color.g, color.b, 0));
		}
		catch
		{
		}
	}
}
