/*
 * Plays a three-phase intro sequence. Each phase is a coroutine that swaps localized captions and
 * fades, moves and punches UI elements with DOTween tweens on fixed timers. Start fills a caption
 * table keyed by country code name and lays the UI out for the current screen, using the sizes
 * held by the shared Manager. It then either runs the phases in order or, when the Manager reports
 * a restart, jumps straight to the end state. Captions follow the app info country code and fall
 * back to the USA set when that code has no entry. The last phase and Skip both rotate the camera
 * back to zero, re-enable MyCamera once that rotation completes, and deactivate this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Opening : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. Supplies screenRate, screenWidth, screenHeight and screenHalfHeight for
	/// layout, and the restart flag read in Start.
	/// </summary>
	private Manager _manager;

	public MyCamera _myCamera;
	public Transform _camera;
	public GameObject _background;
	public CanvasGroup _textGroup;
	public GameObject _skipButton;
	public CanvasGroup _canvas1;
	public CanvasGroup _canvas2;
	public CanvasGroup _canvas3;
	public Transform _backgroundTransform;
	public CanvasGroup _startGroup;
	public CanvasGroup _peopleGroup;
	/// <summary>
	/// SetUIResolution scales every element, then positions indices 0 to 3, so the array needs at
	/// least four entries.
	/// </summary>
	public RectTransform[] _op1ResolutionObjects;

	public TextMeshProUGUI _text;
	public Image _sky;
	public Image _monster;
	public Image _crash;
	public Image _object;
	public Transform _crashTransform;
	public Transform _objectTransform;
	public Transform _boyAndGirl;
	public Transform _people;
	/// <summary>
	/// Cached in Awake so ShowText can punch the caption without looking up the transform each
	/// time.
	/// </summary>
	private Transform _textTransform;

	public Transform _open2;
	public Image _grand;
	public Image _storm;
	public Image _people2;
	/// <summary>
	/// Indices 0 to 2 are positioned in SetUIResolution. The scaling loop there leaves out the last
	/// element.
	/// </summary>
	public RectTransform[] _transforms2;

	public CanvasGroup _lights;
	public RectTransform _objects;
	public RectTransform _mongdang;
	public RectTransform _eraser;
	public RectTransform _stair;
	public RectTransform _leftLight;
	public RectTransform _rightLight;

	/// <summary>
	/// Filled in Start and read with indices 0 to 9 by the phases, so every caption array must hold
	/// ten entries.
	/// </summary>
	private Dictionary<string, string[]> openingTexts = new Dictionary<string, string[]>();

	// K
	private string[] openingText_K = 
	new string[] {
		"먼 우주에 차원연필을 사용하는 난쟁이들이\n결계를 치고 은밀하게 살고 있었습니다.",
		"그러던 어느날",
		"결계가 깨지고 마물들이\n난쟁이 마을로 침략했습니다.",
		"마을은 혼란에 휩싸이고...",
		"마을의 장로는 거대한 차원문을 열어\n마물을 다른 차원으로 보내는데 성공했습니다.",
		"슈우우웅~~",
		"와아아~~",
		"하지만 너무 크게 열려버린\n차원문을 지울 수가 없었습니다.",
		"차원문을 지울 수 있는 방법은 혼돈의\n부유섬에 봉인된 거대한 지우개 뿐...",
		"마을의 청년 몽당은 지우개를\n찾기위해 모험을 떠나게 됩니다.",
	};

	// J
	private string[] openingText_J =
		new string[]
		{
			"遠い星に次元エンピツを使う小人達が\n結界の中で静かに暮らしていました。",
			"そんなある日…",
			"結界が破られ、魔物達が\n小人の村を侵略してきました。",
			"村は混乱の渦に巻き込まれ…",
			"村の長老は巨大な次元ゲートを開き\n村を違う次元に移動するのに成功しました。",
			"シュィィィ～ン!",
			"ワァァ～!",
			"ですがあまりに大きく開き過ぎて\nゲートを消す事が出来なくなってしまいました。",
			"次元ゲートを消すには混沌の\n浮遊島に封印された大きな消しゴムが必要です。",
			"村の青年、カークは消しゴムを\n探すため冒険に出発します。",
		};

	// U
	private string[] openingText_U =
		new string[]
		{
			"In a far away distant galaxy, there was\na secret land of dimensional pencil-wielding gnomes protected by a magical barrier.",
			"Then one day",
			"The magical barrier was broken,\nand monsters invaded the gnome land.",
			"The gnomes'village was engulfed in chaos...",
			"The elders of the village were able to open up\ngiant demension door\nand succeeded in sending the monsters\ninto another dimension.",
			"BZZZZ",
			"ZOOOOOM",
			"However, the dimensional door got too big\nfor the gnomes to handle.",
			"The only way for the gnomes to close the dimensional door was to use the giant eraser sealed away on the Floating Island. ",
			"One of the younger gnomes, Mongdang,\ntook on the quest to find the eraser...",
		};

	// C
	private string[] openingText_C =
		new string[]
		{
			"在遥远的宇宙生活着可以使用次元铅笔的小矮人,\n他们打着结界隐蔽的生活在那里。",
			"突然有一天",
			"魔物打破结界侵入到了小矮人的村庄。",
			"村庄卷入一片混乱…",
			"村庄的长老打开巨大的次元门\n成功的将魔物送进其他的次元。",
			"嘘嗡~~",
			"哇哦~",
			"但是已被开的太大的次元门,\n已经无法擦掉。",
			"可以擦掉次元门的方法只有利用封印在\n混沌的漂浮岛中的巨大橡皮擦…",
			"村庄里的青年全部为了寻找橡皮擦开\n始了冒险的旅程。",
		};

	private void Awake()
	{
		_manager = Singleton<Manager>.Instance;

		// When no Manager instance is found, one is added to this object and the instance is read
		// again.
		if (_manager == null)
		{
			gameObject.AddComponent<Manager>();
			_manager = Singleton<Manager>.Instance;
		}

		// Read here in Awake, so _text must be assigned in the inspector before the object wakes.
		_textTransform = _text.transform;
	}

	private void Start()
	{
		// Keys are enum names, matching the countryCode.ToString() lookups below. Add throws on a
		// duplicate key, so the table must be filled only once.
		openingTexts.Add(CountryCode.Korea.ToString(), openingText_K);
		openingTexts.Add(CountryCode.Japan.ToString(), openingText_J);
		openingTexts.Add(CountryCode.USA.ToString(), openingText_U);
		openingTexts.Add(CountryCode.China.ToString(), openingText_C);
		
		SetUIResolution();

		// On a restart the intro is skipped without running any tween: the camera rotation is
		// zeroed at once and MyCamera is switched on.
		if (!_manager.GetIsReStart())
		{
			StartCoroutine("Open");
		}
		else
		{
			_camera.eulerAngles = new Vector3(0f, 0f, 0f);
			gameObject.SetActive(false);
			_myCamera.enabled = true;
		}
	}

	void SetUIResolution()
	{
		// Multiplies the inspector scale by screenRate, so the inspector values act as the
		// reference-resolution scale.
		for (int i = 0; i < _op1ResolutionObjects.Length; i++)
		{
			var t = _op1ResolutionObjects[i];
			t.localScale = t.localScale * _manager.screenRate;
		}

		// Sets y to -halfHeight plus half the scaled height, which rests the element's bottom edge
		// on the screen bottom. For example, with halfHeight 640, scale 1 and height 200, y is
		// -540. Each x is a fixed fraction of the screen width from the center.
		_op1ResolutionObjects[0].localPosition = new Vector3(_manager.screenWidth * 0.17f,
			-_manager.screenHalfHeight + _op1ResolutionObjects[0].localScale.y *
			_op1ResolutionObjects[0].sizeDelta.y * 0.5f);
		_op1ResolutionObjects[1].localPosition = new Vector3(-_manager.screenWidth * 0.386f,
			-_manager.screenHalfHeight + _op1ResolutionObjects[1].localScale.y *
			_op1ResolutionObjects[1].sizeDelta.y * 0.5f);
		_op1ResolutionObjects[2].localPosition = new Vector3(_manager.screenWidth * 0.387f,
			-_manager.screenHalfHeight + _op1ResolutionObjects[2].localScale.y *
			_op1ResolutionObjects[2].sizeDelta.y * 0.5f);
		_op1ResolutionObjects[3].localPosition = new Vector3(-_manager.screenWidth * 0.199f,
			-_manager.screenHalfHeight + _op1ResolutionObjects[3].localScale.y *
			_op1ResolutionObjects[3].sizeDelta.y * 0.5f);

		for (int i = 0; i < _transforms2.Length - 1; i++)
		{
			var t = _transforms2[i];
			t.localScale = t.localScale * _manager.screenRate;
		}

		// The minus sign starts this element fully below the screen. Open2 later tweens it up so
		// its bottom edge rests on the screen bottom.
		_transforms2[0].localPosition = new Vector3(-_manager.screenWidth * 0.69f,
			-_manager.screenHalfHeight - _transforms2[0].localScale.y * _transforms2[0].sizeDelta.y * 0.5f);
		// These two hang from the top edge: y is halfHeight minus half the scaled height.
		_transforms2[1].localPosition = new Vector3(-_manager.screenWidth * 0.263f,
			_manager.screenHalfHeight - _transforms2[1].localScale.y * _transforms2[1].sizeDelta.y * 0.5f);
		_transforms2[2].localPosition = new Vector3(_manager.screenWidth * 0.16f,
			_manager.screenHalfHeight - _transforms2[2].localScale.y * _transforms2[2].sizeDelta.y * 0.5f);

		_mongdang.localScale *= _manager.screenRate;
		_objects.localScale *= _manager.screenRate;
		_lights.transform.localScale *= _manager.screenRate;

		// Starts below the bottom edge. Open3 raises it until its bottom edge meets the screen
		// bottom.
		_mongdang.localPosition = new Vector3(_mongdang.localPosition.x,
			-_manager.screenHalfHeight - _mongdang.localScale.y * _mongdang.sizeDelta.y * 0.5f);
		// Placed 0.8 of the screen height above center, out of view, until Open3 drops it to 0.
		_objects.localPosition = new Vector3(_objects.localPosition.x, _manager.screenHeight * 0.8f);
		// Uses the light group's scale rather than _rightLight's own, and 0.7 of the height rather
		// than half. The light therefore rests higher than the bottom-edge alignment used above.
		_rightLight.localPosition = new Vector3(_rightLight.localPosition.x,
			-_manager.screenHalfHeight + _lights.transform.localScale.y * _rightLight.sizeDelta.y * 0.7f);

		_textGroup.transform.localScale *= _manager.screenRate;
	}

	/// <summary>
	/// Runs the phases one after another: each yield waits for the nested coroutine to finish. The
	/// string names must match the method names exactly.
	/// </summary>
	IEnumerator Open()
	{
		yield return StartCoroutine("Open1");
		yield return StartCoroutine("Open2");
		yield return StartCoroutine("Open3");
	}

	IEnumerator Open1()
	{
		// The catch sends any failed lookup, such as a country code with no table entry, to the
		// USA caption.
		try
		{
			_text.text = openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][0];
		}
		catch
		{
			_text.text = openingTexts[CountryCode.USA.ToString()][0];
		}

		// Waits 3.5 s for the first caption to be read. The caption then fades out over 0.5 s
		// while the first scene fades in over 2 s.
		yield return new WaitForSeconds(3.5f);

		_textGroup.DOFade(0f, 0.5f).OnComplete(() => _textGroup.alpha = 0f);
		_canvas1.DOFade(1f, 2f).OnComplete(() => _canvas1.alpha = 1f);

		yield return new WaitForSeconds(1f);

		_sky.DOFade(1f, 2f).OnComplete(() => _sky.color = new Color(_sky.color.r, _sky.color.g, _sky.color.b, 1f));

		yield return new WaitForSeconds(1.5f);
		
		// Korea, Japan and China read their own captions. Every other code reads the USA caption,
		// so no lookup here can miss.
		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], false, 1, 1.5f, isback: true);
				break;
			case CountryCode.Japan:
				ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], false, 1, 1.5f, isback: true);
				break;
			case CountryCode.China:
				ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][1], false, 1, 1.5f, isback: true);
				break;
			default:
				ShowText(openingTexts[CountryCode.USA.ToString()][1], false, 1, 1.5f, isback: true);
				break;
		}

		yield return new WaitForSeconds(1f);

		_textGroup.DOFade(0f, 1f).OnComplete(() => _textGroup.alpha = 0f);

		// The crash and object images pulse in scale over 1 s with 10 vibrations while they fade
		// in.
		_crashTransform.DOPunchScale(new Vector2(1.2f, 1.2f), 1f, 10, 1f);
		_objectTransform.DOPunchScale(new Vector2(1.2f, 1.2f), 1f, 10, 1f);
		
		_crash.DOFade(1f, 1f).OnComplete(() => _crash.color = new Color(_crash.color.r, _crash.color.g, _crash.color.b, 1f));
		_object.DOFade(1f, 1f).OnComplete(() => _object.color = new Color(_object.color.r, _object.color.g, _object.color.b, 1f));

		yield return new WaitForSeconds(1.5f);

		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], false, 2, 3f, isback: true);
				break;
			case CountryCode.Japan:
				ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], false, 2, 3f, isback: true);
				break;
			case CountryCode.China:
				// China uses a one-line panel height here, while Korea, Japan and the fallback use
				// two.
				ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][2], false, 1, 3f, isback: true);
				break;
			default:
				ShowText(openingTexts[CountryCode.USA.ToString()][2], false, 2, 3f, isback: true);
				break;
		}

		_monster.DOFade(1f, 1.5f).OnComplete(() => _monster.color = new Color(_monster.color.r, _monster.color.g, _monster.color.b, 1f));

		yield return new WaitForSeconds(1f);

		_peopleGroup.DOFade(1f, 2f).OnComplete(() => _peopleGroup.alpha = 1f);
		// The y targets tween over 5 s, which runs past the 2 s wait below. The movement therefore
		// overlaps the fade-out that starts next.
		_boyAndGirl.DOLocalMoveY(-20f * _manager.screenRate, 5f);
		_people.DOLocalMoveY(0f, 5f);

		yield return new WaitForSeconds(2f);

		_textGroup.DOFade(0f, 2f).OnComplete(() => _textGroup.alpha = 0f);

		_crash.DOFade(0f, 1f).OnComplete(() => _crash.color = new Color(_crash.color.r, _crash.color.g, _crash.color.b, 0f));
		_object.DOFade(0f, 1f).OnComplete(() => _object.color = new Color(_object.color.r, _object.color.g, _object.color.b, 0f));

		_sky.DOFade(0f, 1.5f).OnComplete(() => _sky.color = new Color(_sky.color.r, _sky.color.g, _sky.color.b, 0f));

		yield return new WaitForSeconds(0.5f);

		// Starts 0.5 s after the images begin fading. The trailing 2 s wait lets this canvas fade
		// fully before Open2 begins.
		_canvas1.DOFade(0f, 2f).OnComplete(() => _canvas1.alpha = 0f);

		yield return new WaitForSeconds(2f);
	}

	IEnumerator Open2()
	{
		// This caption is shown without the background panel, so the panel is hidden.
		try
		{
			ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][3], false, 1, isback: false);
		}
		catch
		{
			ShowText(openingTexts[CountryCode.USA.ToString()][3], false, 1, isback: false);
		}

		yield return new WaitForSeconds(2f);

		_textGroup.DOFade(0f, 1.5f).OnComplete(() => _textGroup.alpha = 0f);
		_canvas2.DOFade(1f, 2f).OnComplete(() => _canvas2.alpha = 1f);

		yield return new WaitForSeconds(2f);

		// Turned off once the second canvas has had 2 s of its 2 s fade-in.
		_background.SetActive(false);

		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], false, 2, isback: true);
				break;
			case CountryCode.Japan:
				ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], false, 2, isback: true);
				break;
			case CountryCode.China:
				ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][4], false, 2, isback: true);
				break;
			default:
				// The fallback caption is longer, so it gets a four-line panel 3.5 wide. The named
				// languages use two lines at the default width of 2.5.
				ShowText(openingTexts[CountryCode.USA.ToString()][4], false, 4, 3.5f, isback: true);
				break;
		}
		
		_grand.DOFade(1f, 0.5f).OnComplete(() => _grand.color = new Color(_grand.color.r, _grand.color.g, _grand.color.b, 1f));

		yield return new WaitForSeconds(4f);

		_storm.DOFade(1f, 1f).OnComplete(() => _storm.color = new Color(_storm.color.r, _storm.color.g, _storm.color.b, 1f));
		try
		{
			ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][5], false, 1, 1.5f, isback: true);
		}
		catch
		{
			ShowText(openingTexts[CountryCode.USA.ToString()][5], false, 1, 1.5f, isback: true);
		}

		yield return new WaitForSeconds(1.5f);

		try
		{
			ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][6], false, 1, 1.5f, isback: true);
		}
		catch
		{
			ShowText(openingTexts[CountryCode.USA.ToString()][6], false, 1, 1.5f, isback: true);
		}

		// Moves the element that SetUIResolution parked below the screen to x = -403 × screenRate,
		// with its bottom edge resting on the screen bottom, over 0.5 s.
		_transforms2[0].DOLocalMoveX(-403f * _manager.screenRate, 0.5f);
		_transforms2[0].DOLocalMoveY(
			-_manager.screenHalfHeight + _transforms2[0].localScale.y * _transforms2[0].sizeDelta.y * 0.5f, 0.5f);
		
		yield return new WaitForSeconds(1.5f);

		_textGroup.DOFade(0f, 2f).OnComplete(() => _textGroup.alpha = 0f);
		_canvas2.DOFade(0f, 2f).OnComplete(() => _canvas2.alpha = 0f);

		yield return new WaitForSeconds(2f);
	}

	IEnumerator Open3()
	{
		try
		{
			ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][7], false, 2, isback: false);
		}
		catch
		{
			ShowText(openingTexts[CountryCode.USA.ToString()][7], false, 2, isback: false);
		}

		yield return new WaitForSeconds(2f);

		// Each caption in this phase is faded out for 1 s before the next one is set, so ShowText
		// finds the group at alpha 0 and fades it in again.
		_textGroup.DOFade(0f, 1f).OnComplete(() => _textGroup.alpha = 0f);

		yield return new WaitForSeconds(1f);
		try
		{
			ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][8], false, 2, isback: false);
		}
		catch
		{
			ShowText(openingTexts[CountryCode.USA.ToString()][8], false, 2, isback: false);
		}

		yield return new WaitForSeconds(4f);

		_textGroup.DOFade(0f, 1f).OnComplete(() => _textGroup.alpha = 0f);

		yield return new WaitForSeconds(1f);

		_lights.DOFade(1f, 1f).OnComplete(() => _lights.alpha = 1f);
		// The light descents run for 8 s, so they are still moving when the falling tweens below
		// replace their targets.
		_leftLight.DOLocalMoveY(-25f * _manager.screenRate, 8f);
		_rightLight.DOLocalMoveY(-25f * _manager.screenRate, 8f);

		yield return new WaitForSeconds(0.5f);

		_objects.DOLocalMoveY(0f, 1.5f).SetEase(Ease.OutSine);
		// Raises the character until its bottom edge meets the screen bottom, using the same
		// half-height formula as SetUIResolution.
		_mongdang.DOLocalMoveY(-_manager.screenHalfHeight + _mongdang.localScale.y * _mongdang.sizeDelta.y * 0.5f, 1.5f).SetEase(Ease.OutSine);
		_stair.DOLocalMoveY(70f * _manager.screenRate, 1f);
		_eraser.DOLocalMoveY(210f * _manager.screenRate, 1f);

		yield return new WaitForSeconds(0.5f);

		try
		{
			ShowText(openingTexts[Singleton<AppInfomation>.Instance.countryCode.ToString()][9], false, 2, isback: true);
		}
		catch
		{
			ShowText(openingTexts[CountryCode.USA.ToString()][9], false, 2, isback: true);
		}

		yield return new WaitForSeconds(2.5f);

		_textGroup.DOFade(0f, 2f).OnComplete(() => _textGroup.alpha = 0f);

		// Each element eases down with InQuint over 2 s, then jumps to a far-off y in 0.1 s to
		// leave the view. These targets are not multiplied by screenRate.
		_objects.DOLocalMoveY(-100f, 2f).SetEase(Ease.InQuint).OnComplete(() => _objects.DOLocalMoveY(-750f, 0.1f));
		_mongdang.DOLocalMoveY(-250f, 2f).SetEase(Ease.InQuint).OnComplete(() => _mongdang.DOLocalMoveY(-750f, 0.1f));
		_leftLight.DOLocalMoveY(-40f, 2f).SetEase(Ease.InQuint).OnComplete(() => _leftLight.DOLocalMoveY(-480f, 0.1f));
		_rightLight.DOLocalMoveY(-40f, 2f).SetEase(Ease.InQuint).OnComplete(() => _rightLight.DOLocalMoveY(-480f, 0.1f));

		yield return new WaitForSeconds(2f);

		_skipButton.SetActive(false);


		// The same camera move as in Skip: stretch on Z, push back, and rotate to zero, with
		// MyCamera re-enabled only when the 3 s rotation completes.
		Transform cameraTransform = _myCamera.transform;
		cameraTransform.DOScaleZ(5f, 3f);
		cameraTransform.DOLocalMoveZ(-5f, 3f);
		_camera.DOLocalRotate(new Vector3(0f, 0f, 0f), 3f).SetEase(Ease.OutCirc).OnComplete(() =>
		{
			_myCamera.enabled = true;
		});

		yield return new WaitForSeconds(0.1f);
		// Runs 0.1 s after the camera tweens start, so the rest of the camera move is carried only
		// by those tweens.
		gameObject.SetActive(false);
		AchievementManager.Instance.ShowOpening();
	}

	/// <summary>
	/// Shows the caption panel sized by line count and width when isback is true, and hides it
	/// otherwise. It then sets the caption, fading the group in first if it is transparent.
	/// </summary>
	private void ShowText(string text, bool isEffect, int line, float width = 2.5f, bool isback = false)
	{
		if (isback)
		{
			_backgroundTransform.gameObject.SetActive(true);
			SetBackgroundScale(line, width);
		}
		else
		{
			_backgroundTransform.gameObject.SetActive(false);
		}

		// The fade-in starts only when alpha is effectively 0. At any other alpha, the group's
		// current tween is left as it is.
		if (Math.Abs(_textGroup.alpha - 0f) < Mathf.Epsilon)
		{
			_textGroup.DOFade(1f, 0.5f).OnComplete(() => _textGroup.alpha = 1f);
		}
		
		_text.text = text;

		if (isEffect)
		{
			_textTransform.DOPunchScale(new Vector2(1.2f, 1.2f), 1f, 10, 1f);
		}
	}

	/// <summary>
	/// Performs the same camera move as the end of Open3 and starts the intro BGM. Deactivating
	/// this object stops the coroutines started on it, so the remaining phases do not run.
	/// </summary>
	public void Skip()
	{
		Transform cameraTransform = _myCamera.transform;
		cameraTransform.DOScaleZ(5f, 3f);
		cameraTransform.DOLocalMoveZ(-5f, 3f);
		_camera.DOLocalRotate(new Vector3(0f, 0f, 0f), 3f).SetEase(Ease.OutCirc).OnComplete(() =>
		{
			_myCamera.enabled = true;
		});

		Singleton<SoundManager>.Instance.BGMPlay(Singleton<IntroSoundManager>.Instance.introBgm, null);
		_skipButton.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Panel height is 2.5 per line: for example, 2 lines at width 1.5 give a scale of (1.5, 5, 1).
	/// A line count outside 1 to 4 leaves the scale unchanged.
	/// </summary>
	private void SetBackgroundScale(int lineCount, float width)
	{
		if (lineCount == 1)
		{
			_backgroundTransform.localScale = new Vector3(width, 2.5f, 1f);
		}
		else if (lineCount == 2)
		{
			_backgroundTransform.localScale = new Vector3(width, 5f, 1f);
		}
		else if (lineCount == 3)
		{
			_backgroundTransform.localScale = new Vector3(width, 7.5f, 1f);
		}
		else if (lineCount == 4)
		{
			_backgroundTransform.localScale = new Vector3(width, 10f, 1f);
		}
	}
}
