/*
 * Runs the title and world-select screen. It waits for a first tap, then lets the player move
 * between six land sections, the black-hole map browser and the satellite view, and opens the
 * shop, naming, popup and review windows. Awake caches singletons and stage buttons. Start wires
 * camera and touch events, then either plays the first-entry title flow or, after a restart,
 * restores the last map at once. GetComponents finds each stage's widgets by child index, and
 * InitSection redraws them from StageManager progress while filling the seven-entry stageClearRate
 * array that the review prompts and planet sliders read. Most panels fade through OnAlpha and
 * OffAlpha, which use each CanvasGroup's blocksRaycasts flag as a shared stop signal; scene
 * changes set Manager.loadingSceneName and then load the Loading scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Purchasing;

/// <summary>
/// Fields are declared at the bottom of the class. Most public references are assigned in the
/// scene, while the private per-stage arrays are filled at runtime by Awake and GetComponents.
/// </summary>
public class IntroManager : Singleton<IntroManager>
{
	#region METHOD
	/// <summary>
	/// Returns the price last set by OpenPurchaseSlotPopUp: 500 for a user with one slot, 1000 with
	/// two. If the popup has never been opened it is the initial 500.
	/// </summary>
	public ObscuredInt GetSlotPrice()
	{
		return _slotPrice;
	}

	/// <summary>
	/// Starts true in Awake and is cleared when the random-map tab is entered through
	/// ZoomInBlackSection; SetIsRefresh lets other code set it back.
	/// </summary>
	public bool GetIsRefresh()
	{
		return _isRefresh;
	}
	public void SetIsRefresh(bool isRefresh)
	{
		_isRefresh = isRefresh;
	}

	/// <summary>
	/// True once the black-hole or section camera move completes, or after ZoomOutSection.
	/// ReturnButton and the satellite view clear it.
	/// </summary>
	public bool GetOnDrag()
	{
		return _onDrag;
	}

	/// <summary>
	/// ZoomOut means no land section is focused. ZoomInSection switches to ZoomIn and
	/// ZoomOutSection switches back, and ReturnButton reads the mode to decide whether Back leaves
	/// a section.
	/// </summary>
	public void SetIntroMode(IntroMode mode)
	{
		_mode = mode;
	}

	public IntroMode GetIntroMode()
	{
		return _mode;
	}

	/// <summary>
	/// Returns the camera Euler angles filled by InitSection. Valid indices are 0 to 5, and every
	/// entry is the zero vector until InitSection has run.
	/// </summary>
	public Vector3 GetSectionRotate(int sectionNumber)
	{
		return _sectionRotate[sectionNumber];
	}

	/// <summary>
	/// Runs before Start, so the singleton references and stage button caches are ready before
	/// Start wires events. If no Manager exists yet, one is added to this object so that later
	/// calls have a target.
	/// </summary>
	void Awake()
	{
		_user = Singleton<User>.Instance;
		_manager = Singleton<Manager>.Instance;
		_soundManager = Singleton<SoundManager>.Instance;
		_stageManager = Singleton<StageManager>.Instance;
		_myEveryplay = Singleton<MyEveryPlay>.Instance;
		if (_manager == null)
		{
			gameObject.AddComponent<Manager>();
			_manager = Singleton<Manager>.Instance;
		}
		_myCamera = Singleton<MyCamera>.Instance;
		// -1 marks that no land section is zoomed in. ZoomInSection and ZoomOutSection check this
		// sentinel before indexing the per-section groups.
		_currentSection = -1;
		_screenTouch = false;
		gameStart = false;
		_onDrag = false;
		// OnAlpha and OffAlpha change alpha by 0.01 times this value per frame, so 2.5 gives 0.025
		// per frame and a full fade takes 40 frames.
		_uiFadeSpeed = 2.5f;
		_isRefresh = true;
		_prevBlackSection = -1;

		// Each stage Transform in the scene must carry a Button. The cached buttons are later
		// scaled, punched and enabled per stage.
		for (int i = 0; i < grassStage.Length; i++)
		{
			grassStageBtn[i] = grassStage[i].GetComponent<Button>();
		}
		for (int i = 0; i < desertStage.Length; i++)
		{
			desertStageBtn[i] = desertStage[i].GetComponent<Button>();
		}
		for (int i = 0; i < jungleStage.Length; i++)
		{
			jungleStageBtn[i] = jungleStage[i].GetComponent<Button>();
		}
		for (int i = 0; i < lavaStage.Length; i++)
		{
			lavaStageBtn[i] = lavaStage[i].GetComponent<Button>();
		}
		for (int i = 0; i < iceStage.Length; i++)
		{
			iceStageBtn[i] = iceStage[i].GetComponent<Button>();
		}
		for (int i = 0; i < chaosStage.Length; i++)
		{
			chaosStageBtn[i] = chaosStage[i].GetComponent<Button>();
		}

		// Keys are CountryCode names, so ZoomInSection can look up localized section titles with
		// countryCode.ToString(). A country without a key fails that lookup and falls back to the
		// USA entry there.
		stageTitles.Add(CountryCode.Korea.ToString(), stageTitle_K);
		stageTitles.Add(CountryCode.Japan.ToString(), stageTitle_J);
		stageTitles.Add(CountryCode.USA.ToString(), stageTitle_U);
		stageTitles.Add(CountryCode.China.ToString(), stageTitle_C);

		#region WorldSectionDisplay
		// The extra character object is shown only once the player has at least one Lava stage
		// unlocked.
		if (_stageManager.GetUserMaxStage(Section.Lava) >= 1)
		{
			duckchun.SetActive(true);
		}
		else
		{
			duckchun.SetActive(false);
		}
		#endregion
	}

	/// <summary>
	/// Runs after every Awake, so the singletons fetched there exist. GetComponents must run before
	/// any InitSection call, because InitSection writes through the per-stage arrays it fills.
	/// </summary>
	private void Start()
	{
		GetComponents();

		idText.text = "ID : " + _user.GetUserID();
		// Exactly version 2 prints one decimal, giving 'Ver 2.0'. Any other version prints three,
		// so 1.25 gives 'Ver 1.250'.
		if (Singleton<AppInfomation>.Instance.version == 2f)
		{
			verText.text = "Ver " + Singleton<AppInfomation>.Instance.version.ToString("F1");
		}
		else
		{
			verText.text = "Ver " + Singleton<AppInfomation>.Instance.version.ToString("F3");
		}

		// OnComplete starts the tap-to-start loop, and OnZoomIn fades in the focused section's
		// stage groups. OnDisable removes these same four handlers.
		_myCamera.OnComplete += new MyCamera.CameraEvent(ActiveScreenTouch);
		_myCamera.OnZoomIn += new MyCamera.CameraEvent(ActiveStageButton);
		TouchEvent.OnSectionTouch += new TouchEvent.TouchTouchEvent(SelectSection);
		TouchEvent.OnOtherMapTouch += new TouchEvent.TouchTouchEvent(SelectOtherMap);

		// Restart 되지 않았을 경우 실행
		if (!_manager.GetIsReStart())
		{
			// First entry starts on the main map and scales the UI only after the camera's intro
			// move completes, through SetUIResolution.
			_manager.SetCurrentMap(Map.Main);
			_myCamera.OnComplete += new MyCamera.CameraEvent(SetUIResolution);
		}
		// Restart 되었을 경우 실행
		else // isReStart
		{
			// Restart path: the title is hidden at once. The same scale factors that
			// SetUIResolution applies are applied here directly, because the intro camera move and
			// its OnComplete scaling are not used on this path.
			_titleGroup.alpha = 0;
			_sectionTitle.localScale *= _manager.screenRate;
			_sectionIcons.localScale *= _manager.screenRate;
			_sectionLevel.localScale *= _manager.screenRate;
			_bottomButtons.localScale *= _manager.screenRate;
			settingBtn.localScale *= _manager.screenRate;
			everyBtn.localScale *= _manager.screenRate;
			_blackGroupComponent.localScale *= _manager.screenRate;
			_blackTierComponent.localScale *= _manager.screenRate;
			playStoreWindow.transform.localScale *= _manager.screenRate;
			appStoreWindow.transform.localScale *= _manager.screenRate;
			nicknameWindow.transform.localScale *= _manager.screenRate;
			// The back-key and ad-timer loop is started here because ActiveScreenTouch, which
			// starts it on first entry, is not reached on a restart.
			StartCoroutine("UpdateCoroutine");

			// InitSection must run before the review checks below, because it computes
			// stageClearRate[6], the overall clear percentage they compare against.
			InitSection(true);
			authenticatedCheck();

			// At most one review prompt opens per restart. Prompt 1 needs a Grass max stage of 3
			// or more. Prompt 2 needs 30% overall and prompt 3 needs 70%, each only if its own key
			// was never stored and the previous prompt's key is not true. GoToReview and closing
			// the window both store the key, so each prompt appears once.
			if (_stageManager.GetUserMaxStage(Section.Grass) >= 3 && !ObscuredPrefs.HasKey("Review1"))
			{
                reveiw = 1;
                OpenReview();
			}
			else if (stageClearRate[6] >= 30f && !ObscuredPrefs.HasKey("Review2") && ObscuredPrefs.GetBool("Review1") == false)
			{
                reveiw = 2;
                OpenReview();
			}
			else if (stageClearRate[6] >= 70f && !ObscuredPrefs.HasKey("Review3") && ObscuredPrefs.GetBool("Review2") == false)
			{
                reveiw = 3;
                OpenReview();
			}
		}

		#region MapOpen
		// Restores whichever map Manager last recorded. On first entry it was just set to Main,
		// which matches no case in ConfirmCurrentMap.
		ConfirmCurrentMap();
		#endregion

		//// Cloud On
		try
		{
			// The empty catch ignores any failure here, so a missing cloud object never stops the
			// rest of Start.
			Singleton<Cloud>.Instance.FadeIn(0.5f);
		}
		catch { }

		// Audio Setting
		Singleton<SoundManager>.Instance.AudioSetting();
	}

	/// <summary>
	/// Hooked to the camera's OnComplete on first entry only. Each call multiplies localScale by
	/// screenRate, so every extra call would scale the UI again.
	/// </summary>
	void SetUIResolution()
	{
		_title.localScale *= _manager.screenRate;
		_title.DOLocalMoveY(250, 0);
		StartCoroutine("TitleFadeOn");
		copyright.localPosition = new Vector2(0, -340);
		_sectionTitle.localScale *= _manager.screenRate;
		_sectionIcons.localScale *= _manager.screenRate;
		_sectionLevel.localScale *= _manager.screenRate;
		_bottomButtons.localScale *= _manager.screenRate;
		settingBtn.localScale *= _manager.screenRate;
		everyBtn.localScale *= _manager.screenRate;
		_blackGroupComponent.localScale *= _manager.screenRate;
		_blackTierComponent.localScale *= _manager.screenRate;
		playStoreWindow.transform.localScale *= _manager.screenRate;
		appStoreWindow.transform.localScale *= _manager.screenRate;
		nicknameWindow.transform.localScale *= _manager.screenRate;
	}

	/// <summary>
	/// Removing a newly created delegate works because delegate equality compares target and
	/// method, so these match the handlers added in Start.
	/// </summary>
	void OnDisable()
	{
		_myCamera.OnComplete -= new MyCamera.CameraEvent(ActiveScreenTouch);
		_myCamera.OnZoomIn -= new MyCamera.CameraEvent(ActiveStageButton);
		TouchEvent.OnSectionTouch -= new TouchEvent.TouchTouchEvent(SelectSection);
		TouchEvent.OnOtherMapTouch -= new TouchEvent.TouchTouchEvent(SelectOtherMap);
	}

	/// <summary>
	/// Child order under each stage Transform is a contract: 0 aura, 1 open marker, 2 lock, 3 to 5
	/// the easy, normal and hard clear markers, 6 outline Image, 7 stage text, 8 name text, 9
	/// reward Image, 10 reward text. Reordering children in the scene breaks every per-stage
	/// lookup.
	/// </summary>
	void GetComponents()
	{
		#region Grass
		// Counts are fixed per section: 8 each for Grass, Desert, Jungle and Lava, 6 for Ice and 5
		// for Chaos. They match the array sizes declared in the fields.
		for (int i = 0; i < 8; i++)
		{
			grassStageAura[i] = grassStage[i].GetChild(0).gameObject;
			grassStageOpen[i] = grassStage[i].GetChild(1).gameObject;
			grassStageLock[i] = grassStage[i].GetChild(2).gameObject;
			grassStageEasy[i] = grassStage[i].GetChild(3).gameObject;
			grassStageNormal[i] = grassStage[i].GetChild(4).gameObject;
			grassStageHard[i] = grassStage[i].GetChild(5).gameObject;
			grassStageOutLine[i] = grassStage[i].GetChild(6).GetComponent<Image>();
			grassStageText[i] = grassStage[i].GetChild(7).GetComponent<TextMeshProUGUI>();
			grassStageNameText[i] = grassStage[i].GetChild(8).GetComponent<TextMeshProUGUI>();
			grassStageReward[i] = grassStage[i].GetChild(9).GetComponent<Image>();
			grassStageRewardText[i] = grassStage[i].GetChild(10).GetComponent<TextMeshProUGUI>();
		}
		#endregion
		#region Desert
		for (int i = 0; i < 8; i++)
		{
			desertStageAura[i] = desertStage[i].GetChild(0).gameObject;
			desertStageOpen[i] = desertStage[i].GetChild(1).gameObject;
			desertStageLock[i] = desertStage[i].GetChild(2).gameObject;
			desertStageEasy[i] = desertStage[i].GetChild(3).gameObject;
			desertStageNormal[i] = desertStage[i].GetChild(4).gameObject;
			desertStageHard[i] = desertStage[i].GetChild(5).gameObject;
			desertStageOutLine[i] = desertStage[i].GetChild(6).GetComponent<Image>();
			desertStageText[i] = desertStage[i].GetChild(7).GetComponent<TextMeshProUGUI>();
			desertStageNameText[i] = desertStage[i].GetChild(8).GetComponent<TextMeshProUGUI>();
			desertStageReward[i] = desertStage[i].GetChild(9).GetComponent<Image>();
			desertStageRewardText[i] = desertStage[i].GetChild(10).GetComponent<TextMeshProUGUI>();
		}
		#endregion
		#region Jungle
		for (int i = 0; i < 8; i++)
		{
			jungleStageAura[i] = jungleStage[i].GetChild(0).gameObject;
			jungleStageOpen[i] = jungleStage[i].GetChild(1).gameObject;
			jungleStageLock[i] = jungleStage[i].GetChild(2).gameObject;
			jungleStageEasy[i] = jungleStage[i].GetChild(3).gameObject;
			jungleStageNormal[i] = jungleStage[i].GetChild(4).gameObject;
			jungleStageHard[i] = jungleStage[i].GetChild(5).gameObject;
			jungleStageOutLine[i] = jungleStage[i].GetChild(6).GetComponent<Image>();
			jungleStageText[i] = jungleStage[i].GetChild(7).GetComponent<TextMeshProUGUI>();
			jungleStageNameText[i] = jungleStage[i].GetChild(8).GetComponent<TextMeshProUGUI>();
			jungleStageReward[i] = jungleStage[i].GetChild(9).GetComponent<Image>();
			jungleStageRewardText[i] = jungleStage[i].GetChild(10).GetComponent<TextMeshProUGUI>();
		}
		#endregion
		#region Lava
		for (int i = 0; i < 8; i++)
		{
			lavaStageAura[i] = lavaStage[i].GetChild(0).gameObject;
			lavaStageOpen[i] = lavaStage[i].GetChild(1).gameObject;
			lavaStageLock[i] = lavaStage[i].GetChild(2).gameObject;
			lavaStageEasy[i] = lavaStage[i].GetChild(3).gameObject;
			lavaStageNormal[i] = lavaStage[i].GetChild(4).gameObject;
			lavaStageHard[i] = lavaStage[i].GetChild(5).gameObject;
			lavaStageOutLine[i] = lavaStage[i].GetChild(6).GetComponent<Image>();
			lavaStageText[i] = lavaStage[i].GetChild(7).GetComponent<TextMeshProUGUI>();
			lavaStageNameText[i] = lavaStage[i].GetChild(8).GetComponent<TextMeshProUGUI>();
			lavaStageReward[i] = lavaStage[i].GetChild(9).GetComponent<Image>();
			lavaStageRewardText[i] = lavaStage[i].GetChild(10).GetComponent<TextMeshProUGUI>();
		}
		#endregion
		#region Ice
		for (int i = 0; i < 6; i++)
		{
			iceStageAura[i] = iceStage[i].GetChild(0).gameObject;
			iceStageOpen[i] = iceStage[i].GetChild(1).gameObject;
			iceStageLock[i] = iceStage[i].GetChild(2).gameObject;
			iceStageEasy[i] = iceStage[i].GetChild(3).gameObject;
			iceStageNormal[i] = iceStage[i].GetChild(4).gameObject;
			iceStageHard[i] = iceStage[i].GetChild(5).gameObject;
			iceStageOutLine[i] = iceStage[i].GetChild(6).GetComponent<Image>();
			iceStageText[i] = iceStage[i].GetChild(7).GetComponent<TextMeshProUGUI>();
			iceStageNameText[i] = iceStage[i].GetChild(8).GetComponent<TextMeshProUGUI>();
			iceStageReward[i] = iceStage[i].GetChild(9).GetComponent<Image>();
			iceStageRewardText[i] = iceStage[i].GetChild(10).GetComponent<TextMeshProUGUI>();
		}
		#endregion
		#region Chaos
		for (int i = 0; i < 5; i++)
		{
			chaosStageAura[i] = chaosStage[i].GetChild(0).gameObject;
			chaosStageOpen[i] = chaosStage[i].GetChild(1).gameObject;
			chaosStageLock[i] = chaosStage[i].GetChild(2).gameObject;
			chaosStageEasy[i] = chaosStage[i].GetChild(3).gameObject;
			chaosStageNormal[i] = chaosStage[i].GetChild(4).gameObject;
			chaosStageHard[i] = chaosStage[i].GetChild(5).gameObject;
			chaosStageOutLine[i] = chaosStage[i].GetChild(6).GetComponent<Image>();
			chaosStageText[i] = chaosStage[i].GetChild(7).GetComponent<TextMeshProUGUI>();
			chaosStageNameText[i] = chaosStage[i].GetChild(8).GetComponent<TextMeshProUGUI>();
			chaosStageReward[i] = chaosStage[i].GetChild(9).GetComponent<Image>();
			chaosStageRewardText[i] = chaosStage[i].GetChild(10).GetComponent<TextMeshProUGUI>();
		}
		#endregion
	}

	/// <summary>
	/// The character class covers most ASCII punctuation, including underscore, hyphen, brackets,
	/// quotes, slash and backslash. Letters, digits, spaces and non-ASCII characters pass. For
	/// example, 'ab_c' matches on the underscore, while 'ab c' does not.
	/// </summary>
	bool HasSpecialCharacter(string text)
	{
		string pattern = @"[~`!@\#$%^&*\()_\-{}[\]|\=+|\\/:;?""<>,.']";
		return Regex.IsMatch(text, pattern);
	}

	#region MapOpen
	/// <summary>
	/// Re-opens the map stored in Manager. Section redraws the stage widgets, BlackHole replays the
	/// black-hole camera and UI setup, and Satellite or any other value does nothing here.
	/// </summary>
	void ConfirmCurrentMap()
	{
		Map mapNumber = _manager.GetCurrentMap();
		switch (mapNumber)
		{
			case Map.Section:
				InitSection(true);
				break;
			case Map.BlackHole:
				InitOtherMap("BlackHole");
				break;
			case Map.Satellite:
				break;
		}
	}
	#endregion

	/// <summary>
	/// Redraws every stage widget from StageManager progress and recomputes stageClearRate. Every
	/// call in this class passes true, which fills the rotation and FOV tables used by
	/// ZoomInSection and EnterStageAnimation. False fills an alternate set that also writes
	/// _sectionPosition.
	/// </summary>
	public void InitSection(bool isPerspective)
	{
		if (isPerspective)
		{
			// Section 0 keeps the camera at zero rotation. These angles are passed to
			// _camera.DORotate when a section is focused.
			_sectionRotate[0] = new Vector3(0, 0, 0);

			_sectionRotate[1] = new Vector3(309, 106, 277);
			_sectionRotate[2] = new Vector3(356, 171, 240);
			_sectionRotate[3] = new Vector3(327, 270, 70);
			_sectionRotate[4] = new Vector3(66, 246, 289);
			_sectionRotate[5] = new Vector3(41, 83, 309);

			// Stored per section and widened by 10 in EnterStageAnimation, so section 3 animates
			// from 30 to 40.
			_sectionFOV[0] = 22;
			_sectionFOV[1] = 22;
			_sectionFOV[2] = 24;
			_sectionFOV[3] = 30;
			_sectionFOV[4] = 22;
			_sectionFOV[5] = 22;
		}
		else
		{
			_sectionPosition[0] = new Vector3(0.50f, 1.50f, 1.0f);
			_sectionPosition[1] = new Vector3(-1.6f, 1.5f, 0.1f);

			_sectionRotate[0] = new Vector3(334f, 11f, 338f);
			_sectionRotate[1] = new Vector3(335f, 270f, 344f);
			_sectionRotate[2] = new Vector3(348f, 196f, 3f);
			_sectionRotate[3] = new Vector3(75f, 108f, 128f);
			_sectionRotate[4] = new Vector3(329f, 80f, 160f);
			_sectionRotate[5] = new Vector3(272.8f, 78f, 295f);

			_sectionFOV[0] = .9f;   //Grass
			_sectionFOV[1] = 1f;    //Desert
			_sectionFOV[2] = .9f;   //Junngle
			_sectionFOV[3] = .9f;   //Lava
			_sectionFOV[4] = .9f;   //Ice
			_sectionFOV[5] = .9f;   //Chaos
		}

		#region SelectedScreen
		// The selected difficulty's integer value is the first index into StageManager's
		// cumulative reward tables below.
		Level currentLevel = _stageManager.GetSelectLevel();
		int curLevelNumber = (int)currentLevel;

		// tempStageNumber counts cleared difficulties in the current section and is reset after
		// each section. stageClearCount keeps the running total across all six.
		int tempStageNumber = 0;
		int stageClearCount = 0;

		#region Grass
		// Level Open 수
		for (int i = 0; i < grassStage.Length; i++)
		{
			// Stage names use a global index. Grass stages are 0 to 7, Desert adds 8, Jungle 16,
			// Lava 24, Ice 32 and Chaos 38.
			grassStageNameText[i].text = _stageManager.GetStageName(i);
			// GetUserMaxStage acts as the number of unlocked stages, so a value of 3 unlocks
			// indices 0, 1 and 2. Locked stages only change visuals; their Button enabled state is
			// left as it was.
			if ((int)_stageManager.GetUserMaxStage(Section.Grass) > i)
			{
				grassStageBtn[i].enabled = true;
				grassStageOpen[i].SetActive(true);
				grassStageLock[i].SetActive(false);
				int tempClearCount = 0;
				// A cleared difficulty leaves its marker untouched and hides the open marker,
				// while an uncleared one hides its marker. Each clear adds one to all three
				// counters.
				if (_stageManager.GetStageClear(Section.Grass, Level.EASY, i) == 0)
				{
					grassStageEasy[i].SetActive(false);
				}
				else
				{
					grassStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Grass, Level.NORMAL, i) == 0)
				{
					grassStageNormal[i].SetActive(false);
				}
				else
				{
					grassStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Grass, Level.HARD, i) == 0)
				{
					grassStageHard[i].SetActive(false);
				}
				else
				{
					grassStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				// The aura shows only when all three difficulties of this stage are cleared.
				if (tempClearCount == 3)
				{
					grassStageAura[i].SetActive(true);
				}
				else
				{
					grassStageAura[i].SetActive(false);
				}

				// Colours are reset to white first, so only the currently selected stage keeps the
				// section colour after the check below.
				grassStageOutLine[i].color = Color.white;
				grassStageText[i].color = Color.white;
				grassStageNameText[i].color = Color.white;

				// Before the reward icon is shown, any running tween on it is killed and its
				// colour reset to opaque white, so a fade started elsewhere cannot leave it half
				// transparent.
				if (_stageManager.stageClearCumulativeRewardGrass[curLevelNumber, i] > 0)
				{
					if (DOTween.IsTweening(grassStageReward[i]))
					{
						grassStageReward[i].DOKill();
					}
					grassStageReward[i].color = Color.white;
					grassStageReward[i].gameObject.SetActive(true);
				}
				else
				{
					grassStageReward[i].gameObject.SetActive(false);
				}


				// GetSelectStage is a 1-based global stage number, so Grass index i is selected
				// when it equals i + 1.
				if (_stageManager.GetSelectStage() == i + 1)
				{
					grassStageOutLine[i].color = sectionColor[0];
					grassStageText[i].color = sectionColor[0];
					grassStageNameText[i].color = sectionColor[0];
				}
			}
			else
			{
				// Locked stages show both the open and lock objects and hide all difficulty
				// markers.
				grassStageOpen[i].SetActive(true);
				grassStageLock[i].SetActive(true);
				grassStageEasy[i].SetActive(false);
				grassStageNormal[i].SetActive(false);
				grassStageHard[i].SetActive(false);
			}
		}
		#endregion
		// Grass has 8 stages times 3 difficulties, so 24 clears is 100%. For example, 12 clears
		// gives 12 / 24 * 100 = 50.
		stageClearRate[0] = tempStageNumber / 24.0f * 100;
		tempStageNumber = 0;

		#region Desert
		for (int i = 0; i < desertStage.Length; i++)
		{
			desertStageNameText[i].text = _stageManager.GetStageName(i + 8);
			if ((int)_stageManager.GetUserMaxStage(Section.Desert) > i)
			{
				desertStageBtn[i].enabled = true;
				desertStageOpen[i].SetActive(true);
				desertStageLock[i].SetActive(false);
				int tempClearCount = 0;
				if (_stageManager.GetStageClear(Section.Desert, Level.EASY, i) == 0)
				{
					desertStageEasy[i].SetActive(false);
				}
				else
				{
					desertStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Desert, Level.NORMAL, i) == 0)
				{
					desertStageNormal[i].SetActive(false);
				}
				else
				{
					desertStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Desert, Level.HARD, i) == 0)
				{
					desertStageHard[i].SetActive(false);
				}
				else
				{
					desertStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (tempClearCount == 3)
				{
					desertStageAura[i].SetActive(true);
				}
				else
				{
					desertStageAura[i].SetActive(false);
				}

				desertStageOutLine[i].color = Color.white;
				desertStageText[i].color = Color.white;
				desertStageNameText[i].color = Color.white;

				if (_stageManager.stageClearCumulativeRewardDesert[curLevelNumber, i] > 0)
				{
					if (DOTween.IsTweening(desertStageReward[i]))
					{
						desertStageReward[i].DOKill();
					}
					desertStageReward[i].color = Color.white;
					desertStageReward[i].gameObject.SetActive(true);
				}
				else
				{
					desertStageReward[i].gameObject.SetActive(false);
				}

				// Subtracting the 8 Grass stages maps the global selection to Desert's 1-based
				// index. A selection of 11 gives 3, which highlights Desert index 2.
				if (_stageManager.GetSelectStage() - 8 == i + 1)
				{
					desertStageOutLine[i].color = sectionColor[1];
					desertStageText[i].color = sectionColor[1];
					desertStageNameText[i].color = sectionColor[1];
				}
			}
			else
			{
				desertStageOpen[i].SetActive(true);
				desertStageLock[i].SetActive(true);
				desertStageEasy[i].SetActive(false);
				desertStageNormal[i].SetActive(false);
				desertStageHard[i].SetActive(false);
			}
		}
		#endregion
		stageClearRate[1] = tempStageNumber / 24.0f * 100;
		tempStageNumber = 0;

		#region Jungle
		for (int i = 0; i < jungleStage.Length; i++)
		{
			jungleStageNameText[i].text = _stageManager.GetStageName(i + 8 + 8);
			if ((int)_stageManager.GetUserMaxStage(Section.Jungle) > i)
			{
				jungleStageBtn[i].enabled = true;
				jungleStageOpen[i].SetActive(true);
				jungleStageLock[i].SetActive(false);
				int tempClearCount = 0;
				if (_stageManager.GetStageClear(Section.Jungle, Level.EASY, i) == 0)
				{
					jungleStageEasy[i].SetActive(false);
				}
				else
				{
					jungleStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Jungle, Level.NORMAL, i) == 0)
				{
					jungleStageNormal[i].SetActive(false);
				}
				else
				{
					jungleStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Jungle, Level.HARD, i) == 0)
				{
					jungleStageHard[i].SetActive(false);
				}
				else
				{
					jungleStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (tempClearCount == 3)
				{
					jungleStageAura[i].SetActive(true);
				}
				else
				{
					jungleStageAura[i].SetActive(false);
				}

				jungleStageOutLine[i].color = Color.white;
				jungleStageText[i].color = Color.white;
				jungleStageNameText[i].color = Color.white;

				if (_stageManager.stageClearCumulativeRewardJungle[curLevelNumber, i] > 0)
				{
					if (DOTween.IsTweening(jungleStageReward[i]))
					{
						jungleStageReward[i].DOKill();
					}
					jungleStageReward[i].color = Color.white;
					jungleStageReward[i].gameObject.SetActive(true);
				}
				else
				{
					jungleStageReward[i].gameObject.SetActive(false);
				}

				if (_stageManager.GetSelectStage() - 8 - 8 == i + 1)
				{
					jungleStageOutLine[i].color = sectionColor[2];
					jungleStageText[i].color = sectionColor[2];
					jungleStageNameText[i].color = sectionColor[2];
				}
			}
			else
			{
				jungleStageOpen[i].SetActive(true);
				jungleStageLock[i].SetActive(true);
				jungleStageEasy[i].SetActive(false);
				jungleStageNormal[i].SetActive(false);
				jungleStageHard[i].SetActive(false);
			}
		}
		#endregion
		stageClearRate[2] = tempStageNumber / 24.0f * 100;
		tempStageNumber = 0;

		#region Lava
		for (int i = 0; i < lavaStage.Length; i++)
		{
			lavaStageNameText[i].text = _stageManager.GetStageName(i + 8 + 8 + 8);
			if ((int)_stageManager.GetUserMaxStage(Section.Lava) > i)
			{
				lavaStageBtn[i].enabled = true;
				lavaStageOpen[i].SetActive(true);
				lavaStageLock[i].SetActive(false);
				int tempClearCount = 0;
				if (_stageManager.GetStageClear(Section.Lava, Level.EASY, i) == 0)
				{
					lavaStageEasy[i].SetActive(false);
				}
				else
				{
					lavaStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Lava, Level.NORMAL, i) == 0)
				{
					lavaStageNormal[i].SetActive(false);
				}
				else
				{
					lavaStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Lava, Level.HARD, i) == 0)
				{
					lavaStageHard[i].SetActive(false);
				}
				else
				{
					lavaStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (tempClearCount == 3)
				{
					lavaStageAura[i].SetActive(true);
				}
				else
				{
					lavaStageAura[i].SetActive(false);
				}

				lavaStageOutLine[i].color = Color.white;
				lavaStageText[i].color = Color.white;
				lavaStageNameText[i].color = Color.white;

				if (_stageManager.stageClearCumulativeRewardLava[curLevelNumber, i] > 0)
				{
					if (DOTween.IsTweening(lavaStageReward[i]))
					{
						lavaStageReward[i].DOKill();
					}
					lavaStageReward[i].color = Color.white;
					lavaStageReward[i].gameObject.SetActive(true);
				}
				else
				{
					lavaStageReward[i].gameObject.SetActive(false);
				}

				if (_stageManager.GetSelectStage() - 8 - 8 - 8 == i + 1)
				{
					lavaStageOutLine[i].color = sectionColor[3];
					lavaStageText[i].color = sectionColor[3];
					lavaStageNameText[i].color = sectionColor[3];
				}
			}
			else
			{
				lavaStageOpen[i].SetActive(true);
				lavaStageLock[i].SetActive(true);
				lavaStageEasy[i].SetActive(false);
				lavaStageNormal[i].SetActive(false);
				lavaStageHard[i].SetActive(false);
			}
		}
		#endregion
		stageClearRate[3] = tempStageNumber / 24.0f * 100;
		tempStageNumber = 0;

		#region Ice
		for (int i = 0; i < iceStage.Length; i++)
		{
			iceStageNameText[i].text = _stageManager.GetStageName(i + 8 + 8 + 8 + 8);
			if ((int)_stageManager.GetUserMaxStage(Section.Ice) > i)
			{
				iceStageBtn[i].enabled = true;
				iceStageOpen[i].SetActive(true);
				iceStageLock[i].SetActive(false);
				int tempClearCount = 0;
				if (_stageManager.GetStageClear(Section.Ice, Level.EASY, i) == 0)
				{
					iceStageEasy[i].SetActive(false);
				}
				else
				{
					iceStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Ice, Level.NORMAL, i) == 0)
				{
					iceStageNormal[i].SetActive(false);
				}
				else
				{
					iceStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Ice, Level.HARD, i) == 0)
				{
					iceStageHard[i].SetActive(false);
				}
				else
				{
					iceStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (tempClearCount == 3)
				{
					iceStageAura[i].SetActive(true);
				}
				else
				{
					iceStageAura[i].SetActive(false);
				}

				iceStageOutLine[i].color = Color.white;
				iceStageText[i].color = Color.white;
				iceStageNameText[i].color = Color.white;

				if (_stageManager.stageClearCumulativeRewardIce[curLevelNumber, i] > 0)
				{
					if (DOTween.IsTweening(iceStageReward[i]))
					{
						iceStageReward[i].DOKill();
					}
					iceStageReward[i].color = Color.white;
					iceStageReward[i].gameObject.SetActive(true);
				}
				else
				{
					iceStageReward[i].gameObject.SetActive(false);
				}

				if (_stageManager.GetSelectStage() - 8 - 8 - 8 - 8 == i + 1)
				{
					iceStageOutLine[i].color = sectionColor[4];
					iceStageText[i].color = sectionColor[4];
					iceStageNameText[i].color = sectionColor[4];
				}
			}
			else
			{
				iceStageOpen[i].SetActive(true);
				iceStageLock[i].SetActive(true);
				iceStageEasy[i].SetActive(false);
				iceStageNormal[i].SetActive(false);
				iceStageHard[i].SetActive(false);
			}
		}
		#endregion
		// Ice has 6 stages times 3 difficulties, so 18 clears is 100%.
		stageClearRate[4] = tempStageNumber / 18.0f * 100;
		tempStageNumber = 0;

		#region Chaos
		for (int i = 0; i < chaosStage.Length; i++)
		{
			chaosStageNameText[i].text = _stageManager.GetStageName(i + 8 + 8 + 8 + 8 + 6);
			if ((int)_stageManager.GetUserMaxStage(Section.Chaos) > i)
			{
				chaosStageBtn[i].enabled = true;
				chaosStageOpen[i].SetActive(true);
				chaosStageLock[i].SetActive(false);
				int tempClearCount = 0;
				if (_stageManager.GetStageClear(Section.Chaos, Level.EASY, i) == 0)
				{
					chaosStageEasy[i].SetActive(false);
				}
				else
				{
					chaosStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Chaos, Level.NORMAL, i) == 0)
				{
					chaosStageNormal[i].SetActive(false);
				}
				else
				{
					chaosStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (_stageManager.GetStageClear(Section.Chaos, Level.HARD, i) == 0)
				{
					chaosStageHard[i].SetActive(false);
				}
				else
				{
					chaosStageOpen[i].SetActive(false);
					tempStageNumber += 1;
					stageClearCount += 1;
					tempClearCount += 1;
				}
				if (tempClearCount == 3)
				{
					chaosStageAura[i].SetActive(true);
				}
				else
				{
					chaosStageAura[i].SetActive(false);
				}

				chaosStageOutLine[i].color = Color.white;
				chaosStageText[i].color = Color.white;
				chaosStageNameText[i].color = Color.white;

				if (_stageManager.stageClearCumulativeRewardChaos[curLevelNumber, i] > 0)
				{
					if (DOTween.IsTweening(chaosStageReward[i]))
					{
						chaosStageReward[i].DOKill();
					}
					chaosStageReward[i].color = Color.white;
					chaosStageReward[i].gameObject.SetActive(true);
				}
				else
				{
					chaosStageReward[i].gameObject.SetActive(false);
				}

				if (_stageManager.GetSelectStage() - 8 - 8 - 8 - 8 - 6 == i + 1)
				{
					chaosStageOutLine[i].color = sectionColor[5];
					chaosStageText[i].color = sectionColor[5];
					chaosStageNameText[i].color = sectionColor[5];
				}
			}
			else
			{
				chaosStageOpen[i].SetActive(true);
				chaosStageLock[i].SetActive(true);
				chaosStageEasy[i].SetActive(false);
				chaosStageNormal[i].SetActive(false);
				chaosStageHard[i].SetActive(false);
			}
		}
		#endregion
		// Chaos has 5 stages times 3 difficulties, so 15 clears is 100%.
		stageClearRate[5] = tempStageNumber / 15.0f * 100;

		// 129 is 43 stages times 3 difficulties across all six sections. Entry 6 is the overall
		// rate that the review prompts and planet sliders read.
		stageClearRate[6] = stageClearCount / 129.0f * 100;
		#endregion

		// The planet labels embed the overall rate after a TextMesh Pro sprite tag. Countries
		// without their own case fall back to the English text.
		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				planetNameText.text = "<sprite=0>난쟁이 행성(" + GetStageClearRate(Section.Total) + "%)";
				planetTitleText.text = "<sprite=0>난쟁이 행성(" + GetStageClearRate(Section.Total) + "%)";
				blackholeNameText.text = "<sprite=0>블랙홀";
				break;
			case CountryCode.Japan:
				planetNameText.text = "<sprite=0>小人の惑星(" + GetStageClearRate(Section.Total) + "%)";
				planetTitleText.text = "<sprite=0>小人の惑星(" + GetStageClearRate(Section.Total) + "%)";
				blackholeNameText.text = "<sprite=0>ブラックホール";
				break;
			case CountryCode.China:
				planetNameText.text = "<sprite=0>Gnome Planet(" + GetStageClearRate(Section.Total) + "%)";
				planetTitleText.text = "<sprite=0>Gnome Planet(" + GetStageClearRate(Section.Total) + "%)";
				blackholeNameText.text = "<sprite=0>Blackhole";
				break;
			default:
				planetNameText.text = "<sprite=0>Gnome Planet(" + GetStageClearRate(Section.Total) + "%)";
				planetTitleText.text = "<sprite=0>Gnome Planet(" + GetStageClearRate(Section.Total) + "%)";
				blackholeNameText.text = "<sprite=0>Blackhole";
				break;
		}
		// The sliders receive a fraction, so 50% becomes 0.5.
		planetSlider.value = stageClearRate[6] / 100.0f;
		planetTitleSlider.value = stageClearRate[6] / 100.0f;
	}

	/// <summary>
	/// Returns the rate at the section's integer value as text, so that value must lie within the
	/// seven entries of stageClearRate. Values other than 100 use 'N0', which rounds to a whole
	/// number, so 33.33 gives '33'. Exactly 100 uses the default format and gives '100'.
	/// </summary>
	public string GetStageClearRate(Section section)
	{
		int temp = (int)section;
		if (stageClearRate[temp] != 100)
		{
			string tempText = stageClearRate[temp].ToString("N0");
			return tempText;
		}
		else
		{
			return stageClearRate[temp].ToString();
		}
	}

	/// <summary>
	/// Sets up the camera and UI when Start restores a non-section map. Any tween on the camera's
	/// first child is killed first, so the new local move does not compete with an earlier one.
	/// </summary>
	void InitOtherMap(string name)
	{
		_camera.GetChild(0).DOKill();
		Vector3 tempVec;
		Vector3 tempVec2;
		switch (name)
		{
			case "BlackHole":
				_myCamera.ActiveSparkle(false);
				// Fixed world position for the black-hole view. Dragging is enabled only after the
				// child has reached its local origin.
				tempVec = new Vector3(14.95f, 5.06f, 14.13f);
				tempVec2 = Vector3.zero;
				_camera.GetChild(0).DOLocalMove(new Vector3(0, 0.0f, 0), 1.0f).OnComplete(() =>
				{
					_onDrag = true;
				});
				_manager.SetCurrentMap(Map.BlackHole);
				break;
			case "Satellite":
				// Every branch assigns both vectors because both are read after the switch.
				tempVec = Vector3.zero;
				tempVec2 = Vector3.zero;
				break;
			case "Section":
				tempVec = Vector3.zero;
				tempVec2 = Vector3.zero;
				_camera.GetChild(0).DOLocalMove(new Vector3(0, 0.0f, 0), 1.0f);
				_manager.SetCurrentMap(Map.Section);
				break;
			default:
				tempVec = Vector3.zero;
				tempVec2 = Vector3.zero;
				_camera.GetChild(0).DOLocalMove(new Vector3(0, 0, -5.0f), 1.0f);
				break;
		}

		// Restart되지 않았을 경우 실행
		if (!_manager.GetIsReStart())
		{
			// First entry animates over one second. A restart snaps the camera to the target and
			// tells OpenUIGroup to use the restart layout.
			_camera.DOMove(tempVec, 1.0f);
			_camera.DOLocalRotate(tempVec2, 1.0f, RotateMode.Fast);
			OpenUIGroup(name, false);
		}
		else // _isReStart
		{
			_camera.position = tempVec;
			_camera.localEulerAngles = tempVec2;
			OpenUIGroup(name, true);
		}
	}

	/// <summary>
	/// Fades in the UI groups for the named map and hides the rest. The restart layout for
	/// BlackHole re-enters the stored black-hole tab through ZoomInBlackSectionRestart. For Section
	/// it shows the section group instead of the world buttons.
	/// </summary>
	void OpenUIGroup(string name, bool isReStart)
	{
		// The main button and information groups are hidden for every target map before the
		// map-specific groups are shown.
		StartCoroutine(OffAlpha(_buttonGroup, _uiFadeSpeed));
		StartCoroutine(OffAlpha(_infomationGroup, _uiFadeSpeed));
		// isRestart 일 경우
		if (isReStart)
		{
			switch (name)
			{
				case "BlackHole":
					StartCoroutine(OffAlpha(_worldButtonGroup, 2.0f));
					StartCoroutine(OffAlpha(_satelliteGroup, 2.0f));
					ZoomInBlackSectionRestart(_manager.GetBlackholeSection());
					break;
				case "Satellite":
					StartCoroutine(OffAlpha(_worldSectionGroup, 2.0f));
					StartCoroutine(OffAlpha(_blackButtonGroup, 2.0f));
					StartCoroutine(OnAlpha(_satelliteGroup, 2.0f));
					break;
				case "Section":
					StartCoroutine(OnAlpha(_worldSectionGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_blackButtonGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_satelliteGroup, 2.0f));
					break;
				default:
					StartCoroutine(OnAlpha(_buttonGroup, _uiFadeSpeed));
					StartCoroutine(OnAlpha(_infomationGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_worldSectionGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_satelliteGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_worldSectionGroup, _uiFadeSpeed));
					break;
			}
		}
		else // !isRestart
		{
			switch (name)
			{
				case "BlackHole":
					StartCoroutine(OffAlpha(_worldButtonGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_satelliteGroup, 2.0f));
					StartCoroutine(OnAlpha(_blackButtonGroup, _uiFadeSpeed));
					break;
				case "Satellite":
					StartCoroutine(OffAlpha(_worldButtonGroup, 2.0f));
					StartCoroutine(OffAlpha(_blackButtonGroup, 2.0f));
					StartCoroutine(OnAlpha(_satelliteGroup, 2.0f));
					break;
				case "Section":
					StartCoroutine(OnAlpha(_worldButtonGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_blackButtonGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_satelliteGroup, 2.0f));
					break;
				default:
					StartCoroutine(OnAlpha(_buttonGroup, _uiFadeSpeed));
					StartCoroutine(OnAlpha(_infomationGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_blackButtonGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_satelliteGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_worldButtonGroup, _uiFadeSpeed));
					break;
			}
		}
	}

	public void CloseNotice()
	{
		noticeWindow.SetActive(false);
	}

	/// <summary>
	/// Toggles the exit confirmation. ReturnButton falls through to this only when nothing else is
	/// open and the current map is not black hole, satellite or section.
	/// </summary>
	void OpenQuitWindow()
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
		if (!exitWindow.activeSelf)
		{
			exitWindow.SetActive(true);
		}
		else
		{
			exitWindow.SetActive(false);
		}
	}

	/// <summary>
	/// Handles Back as a priority chain: only the first open layer in this order is closed. The
	/// order is the review window, a zoomed-in section, settings, language, record, name and
	/// purchase windows, the stores, homepage, tier panel and popups. After those, a black-hole,
	/// satellite or section map returns to the main map, and otherwise the exit window toggles.
	/// </summary>
	public void ReturnButton()
	{
        if (reviewWindow.activeSelf)
        {
            OpenReview();
        }
		else if (_mode == IntroMode.ZoomIn)
		{
			_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
			Map tempMap = _manager.GetCurrentMap();
			// In ZoomIn mode only the Section map zooms out. On any other map, Back does nothing
			// further in this branch.
			if (tempMap == Map.Section)
			{
				ZoomOutSection();
			}
		}
		else if (settingWindow.activeSelf)
		{
			// SendMessage calls a SettingOff method on the settings window's own components, which
			// handle the closing.
			settingWindow.SendMessage("SettingOff");
		}
		else if (languageWindow.activeSelf)
		{
			LanguageWindow();
		}
		else if (recordWindow.activeSelf)
		{
			RecordWindow();
		}
		else if (nicknameWindow.activeSelf)
		{
			OpenMapname();
		}
		else if (openPurchase)
		{
			ClosePurchase();
		}
		else if (playStoreWindow.activeSelf || appStoreWindow.activeSelf)
		{
			OpenStore();
		}
		else if (homePageWindow.activeSelf)
		{
			OpenHomepageWindow();
		}
		else if (_tierSystemGroup.alpha == 1)
		{
			// Closes the tier panel only once its fade-in has fully finished, because the check
			// above needs alpha to be exactly 1.
			StartCoroutine(OffAlpha(_tierSystemGroup, _uiFadeSpeed));
		}
		else if (_popUp.activeSelf)
		{
			_popUp.SetActive(false);
		}
		else if (purchaseSlotPopup.activeSelf)
		{
			purchaseSlotPopup.SetActive(false);
		}
		else if(resetMapnamePopup.activeSelf)
		{
			resetMapnamePopup.SetActive(false);
		}
		else if (skinPurchasePopup.activeSelf)
		{
			skinPurchasePopup.SetActive(false);
		}
		else if (_manager.GetCurrentMap() == Map.BlackHole || _manager.GetCurrentMap() == Map.Satellite || _manager.GetCurrentMap() == Map.Section)
		{
			_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);

			if (_manager.GetCurrentMap() == Map.Satellite)
			{
				// Leaving the satellite view asks the skin manager, through SendMessage, to run
				// its RimOff method.
				Singleton<SkinManager>.Instance.SendMessage("RimOff");
			}

			StartCoroutine(OnAlpha(_buttonGroup, _uiFadeSpeed));
			StartCoroutine(OnAlpha(_infomationGroup, _uiFadeSpeed));
			StartCoroutine(OffAlpha(_blackButtonGroup, _uiFadeSpeed));
			StartCoroutine(OffAlpha(_worldButtonGroup, _uiFadeSpeed));
			StartCoroutine(OffAlpha(_satelliteGroup, _uiFadeSpeed));
			// The camera child backs out to z -5. Sparkles are turned back on when it arrives,
			// unless the current map has become BlackHole during the move.
			_camera.GetChild(0).DOLocalMove(new Vector3(0, 0.0f, -5), 1.0f).OnComplete(() =>
			{
				if (_manager.GetCurrentMap() != Map.BlackHole)
				{
					_myCamera.ActiveSparkle(true);
				}
			});

			// The map is set to Main before the tweens finish, so the completion check above sees
			// Main unless the map changes again.
			_manager.SetCurrentMap(Map.Main);
			_camera.DOMove(Vector3.zero, 1.0f);
			_camera.DOLocalRotate(Vector3.zero, 1.0f, RotateMode.Fast);
			_camera.GetChild(0).DOLocalRotate(Vector3.zero, 1.0f, RotateMode.Fast);
			_onDrag = false;
		}
		else
		{
			OpenQuitWindow();
		}
	}

	/// <summary>
	/// The named loop is stopped before Application.Quit, which has no effect when running in the
	/// editor.
	/// </summary>
	public void QuitButton()
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
		StopCoroutine("UpdateCoroutine");
		Application.Quit();
	}

	/// <summary>
	/// Runs every frame while this component is active. It counts down the ad cooldown stored on
	/// Manager, updates the ad button label, and routes the Escape key to ReturnButton.
	/// </summary>
	IEnumerator UpdateCoroutine()
	{
		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				playStoreAdsText.text = "광고시청";
				break;
			case CountryCode.Japan:
				playStoreAdsText.text = "広告見る";
				break;
			case CountryCode.China:
				playStoreAdsText.text = "Watch the Ads";
				break;
			default:
				playStoreAdsText.text = "Watch the Ads";
				break;
		}

		while (true)
		{
			// playStore에서 광고보고 크리스탈 얻기 보여주기
			if ((float)_manager.adsCrystalTimer > 0)
			{
				// The cooldown lives on Manager, so it resumes from its previous value when this
				// scene is re-entered. Rounded seconds are shown, so 12.6 shows 13. When this
				// frame's subtraction takes it to zero or below, the label reverts to the
				// watch-ads text once, and later frames skip the block.
				_manager.adsCrystalTimer -= Time.deltaTime;
				if ((float)_manager.adsCrystalTimer > 0)
				{
					switch (Singleton<AppInfomation>.Instance.countryCode)
					{
						case CountryCode.Korea:
							playStoreAdsText.text = "< " + Mathf.Round((float)_manager.adsCrystalTimer) + "초 >";
							break;
						case CountryCode.Japan:
							playStoreAdsText.text = "< " + Mathf.Round((float)_manager.adsCrystalTimer) + "sec >";
							break;
						case CountryCode.China:
							playStoreAdsText.text = "< " + Mathf.Round((float)_manager.adsCrystalTimer) + "sec >";
							break;
						default:
							playStoreAdsText.text = "< " + Mathf.Round((float)_manager.adsCrystalTimer) + "sec >";
							break;
					}
				}
				else
				{
					switch (Singleton<AppInfomation>.Instance.countryCode)
					{
						case CountryCode.Korea:
							playStoreAdsText.text = "광고시청";
							break;
						case CountryCode.Japan:
							playStoreAdsText.text = "広告見る";
							break;
						case CountryCode.China:
							playStoreAdsText.text = "Watch the Ads";
							break;
						default:
							playStoreAdsText.text = "Watch the Ads";
							break;
					}

				}
			}

			// Escape is ignored while the cloud's internet object is active.
			if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<Cloud>.Instance.internet.activeSelf)
			{
				ReturnButton();
			}
			// Yielding a non-wait value resumes the coroutine on the next frame.
			yield return true;
		}
	}

	/// <summary>
	/// Fades the title image to full alpha over 1.5 seconds. The pulsing touch prompt starts 0.8
	/// seconds in, before the fade ends.
	/// </summary>
	IEnumerator TitleFadeOn()
	{
		_titleImage.DOFade(1, 1.5f).SetEase(Ease.InQuad).OnComplete(() =>
		{
			// Sets alpha to exactly 1 when the fade completes.
			_titleImage.color = new Color(_titleImage.color.r, _titleImage.color.g, _titleImage.color.b, 1f);
		});

		yield return new WaitForSeconds(0.8f);
		StartCoroutine("TouchTextChangeAlpha");
	}

	/// <summary>
	/// Called by the camera's OnComplete event after the intro camera move. If storage permission
	/// is missing, the first visit shows the explanation and records a prefs key, and later visits
	/// request the permission directly.
	/// </summary>
	void ActiveScreenTouch()
	{
		if(!_manager.storagePermission)
        {
			if (ObscuredPrefs.HasKey("WRITE_EXTERNAL_STORAGE"))
			{
				Singleton<PermissionManager>.Instance.CheckPermission("android.permission.WRITE_EXTERNAL_STORAGE");
			}
			else
			{
				Singleton<PermissionManager>.Instance.OnCheckExplain("android.permission.WRITE_EXTERNAL_STORAGE");
				ObscuredPrefs.SetBool("WRITE_EXTERNAL_STORAGE", true);
			}
		}

		// Starts the tap-to-start loop and the per-frame back-key loop together.
		StartCoroutine("ScreenTouchUpdate");
		StartCoroutine("UpdateCoroutine");
	}

	/// <summary>
	/// Pulses the touch prompt's alpha between about 0.1 and 1 at 1.5 per second, until the first
	/// accepted tap sets _screenTouch.
	/// </summary>
	IEnumerator TouchTextChangeAlpha()
	{
		float alpha = 0;
		float speed = 1.5f;
		bool isUp = true;
		while (!_screenTouch)
		{
			_touchText.color = new Color(1, 1, 1, alpha);
			if (isUp)
			{
				alpha += speed * Time.smoothDeltaTime;
				if (alpha >= 1.0f)
				{
					isUp = false;
				}
			}
			else if(!isUp)
			{
				alpha -= speed * Time.smoothDeltaTime;
				if (alpha <= 0.1f)
				{
					isUp = true;
				}
			}
			yield return true;
		}
	}

	/// <summary>
	/// Polls each frame until the player taps while logged in; a tap before login only flashes the
	/// wait text. authenticatedCheck runs every frame here, so the achievement and link buttons
	/// update as soon as sign-in finishes.
	/// </summary>
	IEnumerator ScreenTouchUpdate()
	{
		while (true)
		{
			authenticatedCheck();
			if (Input.GetMouseButtonDown(0) && _user.login)
			{
				if (waitText.gameObject.activeSelf)
				{
					DOTween.Kill(waitText);
					waitText.DOFade(0.0f, 0.2f).OnComplete(() => { waitText.gameObject.SetActive(false); });
				}
				// Setting _screenTouch ends the prompt pulse. The camera is initialised here, and
				// ZoomInSection does nothing until MyCamera reports it is initialised.
				_screenTouch = true;
				_myCamera.InitCamera();
				StartCoroutine(OffAlpha(_titleGroup, _uiFadeSpeed));
				StartCoroutine(OnAlpha(_buttonGroup, _uiFadeSpeed));
				StartCoroutine(OnAlpha(_infomationGroup, _uiFadeSpeed));

				// StopCoroutine with a name stops every coroutine started under that name,
				// including this one. The rest of this iteration still runs, and the loop ends at
				// its next yield.
				StopCoroutine("ScreenTouchUpdate");
				StopCoroutine("ChangeColor");
				CrystalShow();
			}
			else if (Input.GetMouseButtonDown(0))
			{
				StartCoroutine("Wait");
			}
			// Before the main menu appears, Escape quits the app directly instead of going through
			// ReturnButton.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
			yield return true;
		}
	}

	/// <summary>
	/// Shows the other-map group after a delay; the overload below shows it at once.
	/// </summary>
	IEnumerator ShowOtherMap(float time)
	{
		yield return new WaitForSeconds(time);
		_outherMapGroup.SetActive(true);
	}

	void ShowOtherMap()
	{
		_outherMapGroup.SetActive(true);
	}

	/// <summary>
	/// Activates the wait text and fades it in through Manager.MyDOFade. After 0.5 seconds it
	/// starts the fade-out, and 0.2 seconds later it deactivates the text, about 0.7 seconds in
	/// all.
	/// </summary>
	IEnumerator Wait()
	{
		waitText.gameObject.SetActive(true);
		_manager.MyDOFade(waitText, 1.0f, 0.2f, 0.0f);
		yield return new WaitForSeconds(0.5f);
		_manager.MyDOFade(waitText, 0.0f, 0.2f, 0.0f);
		yield return new WaitForSeconds(0.2f);
		waitText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Fades a group in at 0.01 * value per frame, so a value of 2.5 takes 40 frames.
	/// blocksRaycasts doubles as a cancel flag: an OffAlpha on the same group clears it, which ends
	/// this loop at its next check. The final line still sets alpha to 1 however the loop ends.
	/// </summary>
	IEnumerator OnAlpha(CanvasGroup group, float value)
	{
		group.blocksRaycasts = true;
		while (group.alpha < 1 && group.blocksRaycasts)
		{
			group.alpha += 0.01f * value;
			yield return true;
		}
		group.alpha = 1;
	}

	/// <summary>
	/// Mirror of OnAlpha. blocksRaycasts is cleared at once, so the group stops taking input as the
	/// fade begins, and an OnAlpha on the same group ends this loop by setting the flag back.
	/// </summary>
	IEnumerator OffAlpha(CanvasGroup group, float value)
	{
		group.blocksRaycasts = false;
		while (group.alpha > 0 && !group.blocksRaycasts)
		{
			group.alpha -= 0.01f * value;
			yield return true;
		}
		group.alpha = 0;
	}

	/// <summary>
	/// Runs while a section is zoomed in. When the camera is not tweening and no reward panel is
	/// open, a horizontal drag steps to the neighbouring section. While a reward panel is open, it
	/// keeps the shown reward tab matched to the selected difficulty.
	/// </summary>
	IEnumerator SelectedSectionUpdate()
	{
		Vector3 prevClickPos = Vector3.zero;
		Vector3 curClickPos = Vector3.zero;

		while (true)
		{
			if (!DOTween.IsTweening(_camera) && !openReward)
			{
				if (Input.GetMouseButtonDown(0))
				{
					// In the editor the mouse drives the drag. On a device exactly one touch is
					// required, so two-finger input is ignored.
					if (Application.platform == RuntimePlatform.WindowsEditor || Input.touchCount == 1)
					{
						curClickPos = Input.mousePosition;
						prevClickPos = curClickPos;
					}
				}
				else if (Input.GetMouseButton(0))
				{
					if (Application.platform == RuntimePlatform.WindowsEditor || Input.touchCount == 1)
					{
						curClickPos = Input.mousePosition;
						// Distances are measured between consecutive frames, so the threshold is
						// per-frame movement scaled by standardRate. With a rate of 1, moving 15
						// pixels right and 3 vertically in one frame calls
						// ZoomInSection(_currentSection - 1). Leftward movement steps forward, and
						// the index stays within 0 to 5.
						float distanceX = curClickPos.x - prevClickPos.x;
						float distanceY = curClickPos.y - prevClickPos.y;

						if (distanceX > 12.0f * _manager.standardRate && Mathf.Abs(distanceY) < 10.0f * _manager.standardRate)
						{
							if (_currentSection > 0)
							{
								ZoomInSection(_currentSection - 1);
							}
						}
						else if (distanceX < -12.0f * _manager.standardRate && Mathf.Abs(distanceY) < 10.0f * _manager.standardRate)
						{
							if (_currentSection < 5)
							{
								ZoomInSection(_currentSection + 1);
							}
						}
						// The previous position is updated every frame, so a slow drag never
						// builds up enough distance to pass the threshold.
						prevClickPos = curClickPos;
					}
				}
			}
			else if(openReward)
			{
				// Only one of the section's three difficulty reward panels is active at a time.
				// The activeSelf check avoids toggling them again every frame.
				switch (_stageManager.GetSelectSection())
				{
					#region Grass
					case Section.Grass:
						if (_stageManager.GetSelectLevel() == Level.EASY)
						{
							if (!grassLevelReward[0].activeSelf)
							{
								grassLevelReward[0].SetActive(true);
								grassLevelReward[1].SetActive(false);
								grassLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.NORMAL)
						{
							if (!grassLevelReward[1].activeSelf)
							{
								grassLevelReward[0].SetActive(false);
								grassLevelReward[1].SetActive(true);
								grassLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.HARD)
						{
							if (!grassLevelReward[2].activeSelf)
							{
								grassLevelReward[0].SetActive(false);
								grassLevelReward[1].SetActive(false);
								grassLevelReward[2].SetActive(true);
							}
						}
						break;
					#endregion
					#region Desert
					case Section.Desert:
						if (_stageManager.GetSelectLevel() == Level.EASY)
						{
							if (!desertLevelReward[0].activeSelf)
							{
								desertLevelReward[0].SetActive(true);
								desertLevelReward[1].SetActive(false);
								desertLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.NORMAL)
						{
							if (!desertLevelReward[1].activeSelf)
							{
								desertLevelReward[0].SetActive(false);
								desertLevelReward[1].SetActive(true);
								desertLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.HARD)
						{
							if (!desertLevelReward[2].activeSelf)
							{
								desertLevelReward[0].SetActive(false);
								desertLevelReward[1].SetActive(false);
								desertLevelReward[2].SetActive(true);
							}
						}
						break;
					#endregion
					#region Jungle
					case Section.Jungle:
						if (_stageManager.GetSelectLevel() == Level.EASY)
						{
							if (!jungleLevelReward[0].activeSelf)
							{
								jungleLevelReward[0].SetActive(true);
								jungleLevelReward[1].SetActive(false);
								jungleLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.NORMAL)
						{
							if (!jungleLevelReward[1].activeSelf)
							{
								jungleLevelReward[0].SetActive(false);
								jungleLevelReward[1].SetActive(true);
								jungleLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.HARD)
						{
							if (!jungleLevelReward[2].activeSelf)
							{
								jungleLevelReward[0].SetActive(false);
								jungleLevelReward[1].SetActive(false);
								jungleLevelReward[2].SetActive(true);
							}
						}
						break;
					#endregion
					#region Lava
					case Section.Lava:
						if (_stageManager.GetSelectLevel() == Level.EASY)
						{
							if (!lavaLevelReward[0].activeSelf)
							{
								lavaLevelReward[0].SetActive(true);
								lavaLevelReward[1].SetActive(false);
								lavaLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.NORMAL)
						{
							if (!lavaLevelReward[1].activeSelf)
							{
								lavaLevelReward[0].SetActive(false);
								lavaLevelReward[1].SetActive(true);
								lavaLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.HARD)
						{
							if (!lavaLevelReward[2].activeSelf)
							{
								lavaLevelReward[0].SetActive(false);
								lavaLevelReward[1].SetActive(false);
								lavaLevelReward[2].SetActive(true);
							}
						}
						break;
					#endregion
					#region Ice
					case Section.Ice:
						if (_stageManager.GetSelectLevel() == Level.EASY)
						{
							if (!iceLevelReward[0].activeSelf)
							{
								iceLevelReward[0].SetActive(true);
								iceLevelReward[1].SetActive(false);
								iceLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.NORMAL)
						{
							if (!iceLevelReward[1].activeSelf)
							{
								iceLevelReward[0].SetActive(false);
								iceLevelReward[1].SetActive(true);
								iceLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.HARD)
						{
							if (!iceLevelReward[2].activeSelf)
							{
								iceLevelReward[0].SetActive(false);
								iceLevelReward[1].SetActive(false);
								iceLevelReward[2].SetActive(true);
							}
						}
						break;
					#endregion
					#region Chaos
					case Section.Chaos:
						if (_stageManager.GetSelectLevel() == Level.EASY)
						{
							if (!chaosLevelReward[0].activeSelf)
							{
								chaosLevelReward[0].SetActive(true);
								chaosLevelReward[1].SetActive(false);
								chaosLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.NORMAL)
						{
							if (!chaosLevelReward[1].activeSelf)
							{
								chaosLevelReward[0].SetActive(false);
								chaosLevelReward[1].SetActive(true);
								chaosLevelReward[2].SetActive(false);
							}
						}
						else if (_stageManager.GetSelectLevel() == Level.HARD)
						{
							if (!chaosLevelReward[2].activeSelf)
							{
								chaosLevelReward[0].SetActive(false);
								chaosLevelReward[1].SetActive(false);
								chaosLevelReward[2].SetActive(true);
							}
						}
						break;
						#endregion
				}

			}
			yield return true;
		}
	}

	/// <summary>
	/// Entry point for buttons, touches and swipes: it plays the click sound and always rotates the
	/// camera.
	/// </summary>
	public void ZoomInSection(int section)
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
		ZoomInSection(section, true);
	}

	/// <summary>
	/// Focuses land section 0 to 5 once MyCamera reports it is initialised; earlier calls do
	/// nothing. Each case resets stage button scales, records the section in StageManager, sets the
	/// localized title and colours the selected difficulty. InitSection then redraws progress
	/// before the mode-dependent transition.
	/// </summary>
	public void ZoomInSection(int section, bool isRotate)
	{
		if (Singleton<MyCamera>.Instance.GetIsInit())
		{
			switch (section)
			{
				case 0:
					for (int i = 0; i < grassStageBtn.Length; i++)
					{
						if (grassStageBtn[i].transform.localScale.x != 0.8f)
						{
							grassStageBtn[i].transform.localScale = Vector3.one * 0.8f;
						}
					}
					_stageManager.SetSelectSection(Section.Grass);
					try
					{
						// A country without an entry in stageTitles throws on lookup, and the
						// catch falls back to the USA titles.
						stageTitleText.text = stageTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()][(int)Section.Grass];
					}
					catch
					{
						stageTitleText.text = stageTitles[CountryCode.USA.ToString()][(int)Section.Grass];
					}
					#region SelectedScreen
					// Only the selected difficulty's sprite and text colour are set to this
					// section's; the other two keep whatever they had before.
					if (_stageManager.GetSelectLevel() == Level.EASY)
					{
						selectLevels[0].sprite = selectLevelEasySprite[0];
						selectLevelText[0].color = sectionColor[0];
					}
					else if (_stageManager.GetSelectLevel() == Level.NORMAL)
					{
						selectLevels[1].sprite = selectLevelNormalSprite[0];
						selectLevelText[1].color = sectionColor[0];
					}
					else if (_stageManager.GetSelectLevel() == Level.HARD)
					{
						selectLevels[2].sprite = selectLevelHardSprite[0];
						selectLevelText[2].color = sectionColor[0];
					}
					#endregion
					break;
				case 1:
					for (int i = 0; i < desertStageBtn.Length; i++)
					{
						if (desertStageBtn[i].transform.localScale.x != 0.8f)
						{
							desertStageBtn[i].transform.localScale = Vector3.one * 0.8f;
						}
					}
					_stageManager.SetSelectSection(Section.Desert);
					try
					{
						stageTitleText.text = stageTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()][(int)Section.Desert];
					}
					catch
					{
						stageTitleText.text = stageTitles[CountryCode.USA.ToString()][(int)Section.Desert];
					}
					#region SelectedScreen
					if (_stageManager.GetSelectLevel() == Level.EASY)
					{
						selectLevels[0].sprite = selectLevelEasySprite[1];
						selectLevelText[0].color = sectionColor[1];
					}
					else if (_stageManager.GetSelectLevel() == Level.NORMAL)
					{
						selectLevels[1].sprite = selectLevelNormalSprite[1];
						selectLevelText[1].color = sectionColor[1];
					}
					else if (_stageManager.GetSelectLevel() == Level.HARD)
					{
						selectLevels[2].sprite = selectLevelHardSprite[1];
						selectLevelText[2].color = sectionColor[1];
					}
					#endregion
					break;
				case 2:
					for (int i = 0; i < jungleStageBtn.Length; i++)
					{
						if (jungleStageBtn[i].transform.localScale.x != 0.8f)
						{
							jungleStageBtn[i].transform.localScale = Vector3.one * 0.8f;
						}
					}
					_stageManager.SetSelectSection(Section.Jungle);
					try
					{
						stageTitleText.text = stageTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()][(int)Section.Jungle];
					}
					catch
					{
						stageTitleText.text = stageTitles[CountryCode.USA.ToString()][(int)Section.Jungle];
					}
					#region SelectedScreen
					if (_stageManager.GetSelectLevel() == Level.EASY)
					{
						selectLevels[0].sprite = selectLevelEasySprite[2];
						selectLevelText[0].color = sectionColor[2];
					}
					else if (_stageManager.GetSelectLevel() == Level.NORMAL)
					{
						selectLevels[1].sprite = selectLevelNormalSprite[2];
						selectLevelText[1].color = sectionColor[2];
					}
					else if (_stageManager.GetSelectLevel() == Level.HARD)
					{
						selectLevels[2].sprite = selectLevelHardSprite[2];
						selectLevelText[2].color = sectionColor[2];
					}
					#endregion
					break;
				case 3:
					for (int i = 0; i < lavaStageBtn.Length; i++)
					{
						if (lavaStageBtn[i].transform.localScale.x != 0.8f)
						{
							lavaStageBtn[i].transform.localScale = Vector3.one * 0.8f;
						}
					}
					_stageManager.SetSelectSection(Section.Lava);
					try
					{
						stageTitleText.text = stageTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()][(int)Section.Lava];
					}
					catch
					{
						stageTitleText.text = stageTitles[CountryCode.USA.ToString()][(int)Section.Lava];
					}
					#region SelectedScreen
					if (_stageManager.GetSelectLevel() == Level.EASY)
					{
						selectLevels[0].sprite = selectLevelEasySprite[3];
						selectLevelText[0].color = sectionColor[3];
					}
					else if (_stageManager.GetSelectLevel() == Level.NORMAL)
					{
						selectLevels[1].sprite = selectLevelNormalSprite[3];
						selectLevelText[1].color = sectionColor[3];
					}
					else if (_stageManager.GetSelectLevel() == Level.HARD)
					{
						selectLevels[2].sprite = selectLevelHardSprite[3];
						selectLevelText[2].color = sectionColor[3];
					}
					#endregion
					break;
				case 4:
					for (int i = 0; i < iceStageBtn.Length; i++)
					{
						if (iceStageBtn[i].transform.localScale.x != 0.8f)
						{
							iceStageBtn[i].transform.localScale = Vector3.one * 0.8f;
						}
					}
					_stageManager.SetSelectSection(Section.Ice);
					try
					{
						stageTitleText.text = stageTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()][(int)Section.Ice];
					}
					catch
					{
						stageTitleText.text = stageTitles[CountryCode.USA.ToString()][(int)Section.Ice];
					}
					#region SelectedScreen
					if (_stageManager.GetSelectLevel() == Level.EASY)
					{
						selectLevels[0].sprite = selectLevelEasySprite[4];
						selectLevelText[0].color = sectionColor[4];
					}
					else if (_stageManager.GetSelectLevel() == Level.NORMAL)
					{
						selectLevels[1].sprite = selectLevelNormalSprite[4];
						selectLevelText[1].color = sectionColor[4];
					}
					else if (_stageManager.GetSelectLevel() == Level.HARD)
					{
						selectLevels[2].sprite = selectLevelHardSprite[4];
						selectLevelText[2].color = sectionColor[4];
					}
					#endregion
					break;
				case 5:
					for (int i = 0; i < chaosStageBtn.Length; i++)
					{
						if (chaosStageBtn[i].transform.localScale.x != 0.8f)
						{
							chaosStageBtn[i].transform.localScale = Vector3.one * 0.8f;
						}
					}
					_stageManager.SetSelectSection(Section.Chaos);
					try
					{
						stageTitleText.text = stageTitles[Singleton<AppInfomation>.Instance.countryCode.ToString()][(int)Section.Chaos];
					}
					catch
					{
						stageTitleText.text = stageTitles[CountryCode.USA.ToString()][(int)Section.Chaos];
					}
					#region SelectedScreen
					if (_stageManager.GetSelectLevel() == Level.EASY)
					{
						selectLevels[0].sprite = selectLevelEasySprite[5];
						selectLevelText[0].color = sectionColor[5];
					}
					else if (_stageManager.GetSelectLevel() == Level.NORMAL)
					{
						selectLevels[1].sprite = selectLevelNormalSprite[5];
						selectLevelText[1].color = sectionColor[5];
					}
					else if (_stageManager.GetSelectLevel() == Level.HARD)
					{
						selectLevels[2].sprite = selectLevelHardSprite[5];
						selectLevelText[2].color = sectionColor[5];
					}
					#endregion
					break;
				default:
					break;
			}


			InitSection(true);

			// From the world view, the previous section's groups are hidden instantly and the UI
			// switches to zoomed-in mode. Inside a section, a different target fades the old
			// groups over one second. Selecting the current section again changes nothing beyond
			// the redraw above.
			if (_mode == IntroMode.ZoomOut)
			{
				// Changing section clears both the global and the local selected stage.
				_stageManager.SetSelectStage(0);
				_stageManager.SetSelectLocalStage(0);
				if (_currentSection > -1)
				{
					// Instant hide: alpha and raycasts are cleared directly rather than faded.
					_stageGroup[_currentSection].blocksRaycasts = false;
					_stageGroup[_currentSection].alpha = 0;
					stageTitleText.alpha = 0;
					_stageIcons[_currentSection].blocksRaycasts = false;
					_stageIcons[_currentSection].alpha = 0;
				}

				_currentSection = section;
				// Passing false leaves the camera rotation as it is. ActiveStageButton then fades
				// in the new section's stage groups.
				if (isRotate)
				{
					_camera.DORotate(_sectionRotate[_currentSection], 1.0f, RotateMode.Fast);
				}
				ActiveStageButton();

				stageTitleText.DOFade(1, 1.0f);
				StartCoroutine(OffAlpha(_buttonGroup, _uiFadeSpeed));
				StartCoroutine(OffAlpha(_infomationGroup, _uiFadeSpeed));
				StartCoroutine(OffAlpha(_worldButtonGroup, _uiFadeSpeed));
				StartCoroutine(OnAlpha(_worldSectionGroup, _uiFadeSpeed));
				_mode = IntroMode.ZoomIn;
				// The swipe loop is started by name, so ZoomOutSection can stop it with
				// StopCoroutine(string).
				StartCoroutine("SelectedSectionUpdate");
			}
			else
			{
				if (_currentSection != section)
				{
					_stageManager.SetSelectStage(0);
					_stageManager.SetSelectLocalStage(0);
					if (_currentSection > -1)
					{
						_stageGroup[_currentSection].blocksRaycasts = false;
						// DOFade on a CanvasGroup animates its alpha over one second, while
						// blocksRaycasts was already cleared, so the fading group takes no input.
						_stageGroup[_currentSection].DOFade(0, 1.0f);
						_stageIcons[_currentSection].blocksRaycasts = false;
						_stageIcons[_currentSection].DOFade(0, 1.0f);
					}
					_currentSection = section;
					if (isRotate)
					{
						_camera.DORotate(_sectionRotate[_currentSection], 1.0f, RotateMode.Fast);
					}
					ActiveStageButton();

					StartCoroutine(OffAlpha(_buttonGroup, _uiFadeSpeed));
					StartCoroutine(OffAlpha(_infomationGroup, _uiFadeSpeed));
					StartCoroutine(OnAlpha(_worldSectionGroup, _uiFadeSpeed));
					StartCoroutine("SelectedSectionUpdate");
				}
			}
		}
	}

	/// <summary>
	/// Leaves the focused section: refreshes the crystal text, clears the stage selection and
	/// redraws. The fades, the mode change and the reset of _currentSection to -1 happen only if a
	/// section was focused.
	/// </summary>
	public void ZoomOutSection()
	{
		CrystalShow();
		_stageManager.SetSelectStage(0);
		_stageManager.SetSelectLocalStage(0);
		InitSection(true);
		if (_currentSection > -1)
		{
			StartCoroutine(OffAlpha(_stageGroup[_currentSection], _uiFadeSpeed));
			StartCoroutine(OffAlpha(_stageIcons[_currentSection], _uiFadeSpeed));
			StartCoroutine(OffAlpha(_worldSectionGroup, _uiFadeSpeed));
			StartCoroutine(OnAlpha(_worldButtonGroup, _uiFadeSpeed));
			_mode = IntroMode.ZoomOut;
			_currentSection = -1;

			_stageManager.SetSelectSection(Section.None);
			StopCoroutine("SelectedSectionUpdate");
			if (!_onDrag)
			{
				_onDrag = true;
			}
		}
	}

	/// <summary>
	/// Sets the three tab images for the chosen black-hole tab. The chosen tab gets its selected
	/// sprite (1, 3 or 5) and the others their plain sprites (0, 2 or 4). Values outside 0 to 2
	/// change nothing.
	/// </summary>
	private void BlackTab(int number)
	{
		switch (number)
		{
			case 0:
				_blackTabImages[0].sprite = _blackTabSprites[1];
				_blackTabImages[1].sprite = _blackTabSprites[2];
				_blackTabImages[2].sprite = _blackTabSprites[4];
				break;
			case 1:
				_blackTabImages[1].sprite = _blackTabSprites[3];
				_blackTabImages[0].sprite = _blackTabSprites[0];
				_blackTabImages[2].sprite = _blackTabSprites[4];
				break;
			case 2:
				_blackTabImages[2].sprite = _blackTabSprites[5];
				_blackTabImages[1].sprite = _blackTabSprites[2];
				_blackTabImages[0].sprite = _blackTabSprites[0];
				break;
		}
	}

	// 0 : My, 1 : Random, 2 : Friend
	public void ZoomInBlackSection(int section)
	{
		// The player's own map info is refreshed on every call. The rest runs only when the tab
		// changes, except tab 2, whose search popup reopens each time it is pressed.
		MyInfoShow();

		if (_prevBlackSection != section || section == 2)
		{
			_prevBlackSection = section;
			switch (section)
			{
				case 0:
					_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
					// The named coroutine downloads thumbnails one slot at a time.
					StartCoroutine("TakeMyMapThumbnail");
					_manager.SetBlackholeSection(section);
					StartCoroutine(OffAlpha(_blackSectionGroup[1], _uiFadeSpeed));
					StartCoroutine(OffAlpha(_blackSectionGroup[2], _uiFadeSpeed));
					StartCoroutine(OnAlpha(_blackSectionGroup[0], _uiFadeSpeed));
					break;
				case 1:
					// Entering the random tab clears _isRefresh and immediately requests three
					// random maps through EnterRandomMap.
					_isRefresh = false;
					_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
					_manager.SetBlackholeSection(section);
					StartCoroutine(OffAlpha(_blackSectionGroup[0], _uiFadeSpeed));
					StartCoroutine(OffAlpha(_blackSectionGroup[2], _uiFadeSpeed));
					EnterRandomMap();
					StartCoroutine(OnAlpha(_blackSectionGroup[1], _uiFadeSpeed));
					break;
				case 2:
					_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
					_manager.SetBlackholeSection(section);
					// The friend tab starts with an empty search box and hides the previous friend
					// card until FriendInfoShow fills it again.
					friendNickNameInput.text = string.Empty;
					friendSearchPopup.SetActive(true);
					friendCard.SetActive(false);
					StartCoroutine(OffAlpha(_blackSectionGroup[0], _uiFadeSpeed));
					StartCoroutine(OffAlpha(_blackSectionGroup[1], _uiFadeSpeed));
					StartCoroutine(OnAlpha(_blackSectionGroup[2], _uiFadeSpeed));
					break;
			}
			BlackTab(section);
		}
	}

	// 0 : My, 1 : Random, 2 : Friend
	public void ZoomInBlackSectionRestart(int section)
	{
		// Restart variant of ZoomInBlackSection. It plays no sounds and has no same-tab check, and
		// the friend tab keeps its current search popup and card state.
		StartCoroutine(OnAlpha(_blackButtonGroup, _uiFadeSpeed));
		BlackTab(section);
		_prevBlackSection = section;
		MyInfoShow();
		switch (section)
		{
			case 0:
				StartCoroutine("TakeMyMapThumbnail");
				_manager.SetBlackholeSection(section);
				StartCoroutine(OffAlpha(_blackSectionGroup[1], _uiFadeSpeed));
				StartCoroutine(OffAlpha(_blackSectionGroup[2], _uiFadeSpeed));
				StartCoroutine(OnAlpha(_blackSectionGroup[0], _uiFadeSpeed));
				break;
			case 1:
				_manager.SetBlackholeSection(section);
				StartCoroutine(OffAlpha(_blackSectionGroup[0], _uiFadeSpeed));
				StartCoroutine(OffAlpha(_blackSectionGroup[2], _uiFadeSpeed));
				EnterRandomMap();
				StartCoroutine(OnAlpha(_blackSectionGroup[1], _uiFadeSpeed));
				break;
			case 2:
				StartCoroutine(OffAlpha(_blackSectionGroup[0], _uiFadeSpeed));
				StartCoroutine(OffAlpha(_blackSectionGroup[1], _uiFadeSpeed));
				StartCoroutine(OnAlpha(_blackSectionGroup[2], _uiFadeSpeed));
				break;
		}
	}

	/// <summary>
	/// Fills the player's own map cards from User data. Slot 0 is shown when GetUserMapSlot is
	/// above 0. Slots 1 and 2 also swap lock card 0 or 1 for the matching map card, so the card
	/// arrays are offset by one from slot indices.
	/// </summary>
	public void MyInfoShow()
	{
		int tempTier = _user.GetMapTier();
		int tempCry = _user.GetUserCrystal();

		if (_user.GetUserMapSlot() > 0)
		{
			// A running NEW pulse is killed and the scale reset to 1 first. The 1.2x target below
			// is then computed from 1, so repeated calls do not keep growing the text.
			if (DOTween.IsTweening(clearText[0].transform))
			{
				clearText[0].transform.DOKill();
				clearText[0].transform.localScale = new Vector3(1f, 1f, 1f);
			}
			blackholeMyPlanetText[0].text = "[" + _user.GetMapname(0, true) + "]";
			// The clear rate is clears over visitors, rounded, so 7 clears from 20 visitors gives
			// 35. It is displayed only when there is at least one visitor.
			int percent = Mathf.RoundToInt((float)_user.GetClear(0) / (float)_user.GetVisitor(0) * 100);
			if (_user.GetVisitor(0) > 0)
			{
				switch (Singleton<AppInfomation>.Instance.countryCode)
				{
					case CountryCode.Korea:
						clearText[0].text = "클리어 " + percent + "%";
						clearText[0].color = ClearRateColor(percent);
						break;
					default:
						clearText[0].text = "Clear " + percent + "%";
						clearText[0].color = ClearRateColor(percent);
						break;
				}
				clearText[0].fontStyle = FontStyles.Normal;
			}
			else
			{
				// With no visitors yet, the label pulses between its scale and 1.2 times that, 0.5
				// seconds each way, forever, and reads NEW in dark red.
				clearText[0].transform.DOScale(new Vector3(clearText[0].transform.localScale.x * 1.2f, clearText[0].transform.localScale.y * 1.2f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
				clearText[0].text = "NEW";
				clearText[0].color = new Color(0.647058824f, 0.164705882f, 0.164705882f);
				clearText[0].fontStyle = FontStyles.Bold;
			}
			EditorVoteShow(0);
		}
		if (_user.GetUserMapSlot() > 1)
		{
			myCard[0].SetActive(true);
			lockCard[0].SetActive(false);

			if (DOTween.IsTweening(clearText[1].transform))
			{
				clearText[1].transform.DOKill();
				clearText[1].transform.localScale = new Vector3(1f, 1f, 1f);
			}
			blackholeMyPlanetText[1].text = "[" + _user.GetMapname(1, true) + "]";
			int percent = Mathf.RoundToInt((float)_user.GetClear(1) / (float)_user.GetVisitor(1) * 100);
			if (_user.GetVisitor(1) > 0)
			{
				switch (Singleton<AppInfomation>.Instance.countryCode)
				{
					case CountryCode.Korea:
						clearText[1].text = "클리어 " + percent + "%";
						clearText[1].color = ClearRateColor(percent);
						break;
					default:
						clearText[1].text = "Clear " + percent + "%";
						clearText[1].color = ClearRateColor(percent);
						break;
				}
				clearText[1].fontStyle = FontStyles.Normal;
			}
			else
			{
				clearText[1].transform.DOScale(new Vector3(clearText[1].transform.localScale.x * 1.2f, clearText[1].transform.localScale.y * 1.2f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
				clearText[1].text = "NEW";
				clearText[1].color = new Color(0.647058824f, 0.164705882f, 0.164705882f);
				clearText[1].fontStyle = FontStyles.Bold;
			}
			EditorVoteShow(1);
		}
		if (_user.GetUserMapSlot() > 2)
		{
			myCard[1].SetActive(true);
			lockCard[1].SetActive(false);

			if (DOTween.IsTweening(clearText[2].transform))
			{
				clearText[2].transform.DOKill();
				clearText[2].transform.localScale = new Vector3(1f, 1f, 1f);
			}
			blackholeMyPlanetText[2].text = "[" + _user.GetMapname(2, true) + "]";
			int percent = Mathf.RoundToInt((float)_user.GetClear(2) / (float)_user.GetVisitor(2) * 100);
			if (_user.GetVisitor(2) > 0)
			{
				switch (Singleton<AppInfomation>.Instance.countryCode)
				{
					case CountryCode.Korea:
						clearText[2].text = "클리어 " + percent + "%";
						clearText[2].color = ClearRateColor(percent);
						break;
					default:
						clearText[2].text = "Clear " + percent + "%";
						clearText[2].color = ClearRateColor(percent);
						break;
				}
				clearText[2].fontStyle = FontStyles.Normal;
			}
			else
			{
				clearText[2].transform.DOScale(new Vector3(clearText[2].transform.localScale.x * 1.2f, clearText[2].transform.localScale.y * 1.2f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
				clearText[2].text = "NEW";
				clearText[2].color = new Color(0.647058824f, 0.164705882f, 0.164705882f);
				clearText[2].fontStyle = FontStyles.Bold;
			}
			EditorVoteShow(2);
		}

		// All three rows show the same player tier. Tier 0 reuses sprite 0 tinted gray, and tiers
		// 1 to 6 use sprite tier - 1 with the black colour set above. Labels grow from 1F and 10 X
		// 10 at tiers 0 and 1 to 5F and 25 X 25 at tier 6. Any other tier keeps the previous
		// sprite and labels.
		for (int i = 0; i < 3; i++)
		{
			mapTierImage[i].color = Color.black;
			switch (tempTier)
			{
				case 0:
					mapTierImage[i].sprite = mapTierSprite[tempTier];
					mapTierImage[i].color = Color.gray;
					mapFloorText[i].text = "1F";
					mapLayerText[i].text = "10 X 10";
					break;
				case 1:
					mapTierImage[i].sprite = mapTierSprite[tempTier - 1];
					mapFloorText[i].text = "1F";
					mapLayerText[i].text = "10 X 10";
					break;
				case 2:
					mapTierImage[i].sprite = mapTierSprite[tempTier - 1];
					mapFloorText[i].text = "2F";
					mapLayerText[i].text = "15 X 10";
					break;
				case 3:
					mapTierImage[i].sprite = mapTierSprite[tempTier - 1];
					mapFloorText[i].text = "3F";
					mapLayerText[i].text = "15 X 15";
					break;
				case 4:
					mapTierImage[i].sprite = mapTierSprite[tempTier - 1];
					mapFloorText[i].text = "4F";
					mapLayerText[i].text = "20 X 15";
					break;
				case 5:
					mapTierImage[i].sprite = mapTierSprite[tempTier - 1];
					mapFloorText[i].text = "5F";
					mapLayerText[i].text = "20 X 20";
					break;
				case 6:
					mapTierImage[i].sprite = mapTierSprite[tempTier - 1];
					mapFloorText[i].text = "5F";
					mapLayerText[i].text = "25 X 25";
					break;
			}
		}

		// Each tier slider gets the raw crystal count, while its label is capped at that tier's
		// threshold. With 1000 crystals the labels read 200, 800, 1000, 1000, 1000, 1000 and 1000;
		// the last label is never capped.
		mapTierSystemSlider[0].value = tempCry;
		mapTierSystemNowCrystalText[0].text = Mathf.Clamp(tempCry, 0, 200).ToString();
		mapTierSystemSlider[1].value = tempCry;
		mapTierSystemNowCrystalText[1].text = Mathf.Clamp(tempCry, 0, 800).ToString();
		mapTierSystemSlider[2].value = tempCry;
		mapTierSystemNowCrystalText[2].text = Mathf.Clamp(tempCry, 0, 1700).ToString();
		mapTierSystemSlider[3].value = tempCry;
		mapTierSystemNowCrystalText[3].text = Mathf.Clamp(tempCry, 0, 3000).ToString();
		mapTierSystemSlider[4].value = tempCry;
		mapTierSystemNowCrystalText[4].text = Mathf.Clamp(tempCry, 0, 4000).ToString();
		mapTierSystemSlider[5].value = tempCry;
		mapTierSystemNowCrystalText[5].text = Mathf.Clamp(tempCry, 0, 5000).ToString();
		mapTierSystemSlider[6].value = tempCry;
		mapTierSystemNowCrystalText[6].text = tempCry.ToString();
	}

	// 0 ~ 2
	public void RandomInfoShow(int number)
	{
		// Applies the same tier display rules as MyInfoShow to random map 0 to 2.
		int tempTier = _user.GetRandomMapTier(number);
		randomPlanetText[number].text = "[" + _user.GetRandomNickname(number, true) + "]";
		randomMapTierImage[number].color = Color.black;
		switch (tempTier)
		{
			case 0:
				randomMapTierImage[number].sprite = mapTierSprite[tempTier];
				randomMapTierImage[number].color = Color.gray;
				randomMapFloorText[number].text = "1F";
				randomMapLayerText[number].text = "10 X 10";
				break;
			case 1:
				randomMapTierImage[number].sprite = mapTierSprite[tempTier - 1];
				randomMapFloorText[number].text = "1F";
				randomMapLayerText[number].text = "10 X 10";
				break;
			case 2:
				randomMapTierImage[number].sprite = mapTierSprite[tempTier - 1];
				randomMapFloorText[number].text = "2F";
				randomMapLayerText[number].text = "15 X 10";
				break;
			case 3:
				randomMapTierImage[number].sprite = mapTierSprite[tempTier - 1];
				randomMapFloorText[number].text = "3F";
				randomMapLayerText[number].text = "15 X 15";
				break;
			case 4:
				randomMapTierImage[number].sprite = mapTierSprite[tempTier - 1];
				randomMapFloorText[number].text = "4F";
				randomMapLayerText[number].text = "20 X 15";
				break;
			case 5:
				randomMapTierImage[number].sprite = mapTierSprite[tempTier - 1];
				randomMapFloorText[number].text = "5F";
				randomMapLayerText[number].text = "20 X 20";
				break;
			case 6:
				randomMapTierImage[number].sprite = mapTierSprite[tempTier - 1];
				randomMapFloorText[number].text = "5F";
				randomMapLayerText[number].text = "25 X 25";
				break;
		}
		// The percentage is displayed only when the visitor count is above 0; otherwise the NEW
		// pulse is shown instead.
		int percent = Mathf.RoundToInt((float)_user.GetRandomClear(number) / (float)_user.GetRandomVisitor(number) * 100);
		if (DOTween.IsTweening(randomClearText[number].transform))
		{
			randomClearText[number].transform.DOKill();
			randomClearText[number].transform.localScale = new Vector3(1f, 1f, 1f);
		}
		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				if (_user.GetRandomVisitor(number) > 0)
				{
					randomClearText[number].text = "클리어 : " + percent + "%";
					randomClearText[number].color = ClearRateColor(percent);
					randomClearText[number].fontStyle = FontStyles.Normal;
				}
				else
				{
					// The scale is reset to one before pulsing, so the 1.2x target never compounds
					// across calls.
					randomClearText[number].transform.localScale = Vector3.one;
					randomClearText[number].transform.DOScale(new Vector3(randomClearText[number].transform.localScale.x * 1.2f, randomClearText[number].transform.localScale.y * 1.2f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
					randomClearText[number].text = "NEW";
					randomClearText[number].color = new Color(0.647058824f, 0.164705882f, 0.164705882f);
					randomClearText[number].fontStyle = FontStyles.Bold;
				}
				break;
			default:
				if (_user.GetRandomVisitor(number) > 0)
				{
					randomClearText[number].text = "CLEAR : " + percent + "%";
					randomClearText[number].color = ClearRateColor(percent);
					randomClearText[number].fontStyle = FontStyles.Normal;
				}
				else
				{
					randomClearText[number].transform.localScale = Vector3.one;
					randomClearText[number].transform.DOScale(new Vector3(randomClearText[number].transform.localScale.x * 1.2f, randomClearText[number].transform.localScale.y * 1.2f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
					randomClearText[number].text = "NEW";
					randomClearText[number].color = new Color(0.647058824f, 0.164705882f, 0.164705882f);
					randomClearText[number].fontStyle = FontStyles.Bold;
				}
				break;
		}

		EditorRandomVoteShow(number);
	}

	/// <summary>
	/// Hides the search popup, fills the single friend card from User's friend data using the same
	/// tier rules as MyInfoShow, and shows the card last.
	/// </summary>
	public void FriendInfoShow()
	{
		friendSearchPopup.SetActive(false);
		int tempTier = _user.GetFriendMapTier();
		friendPlanetText.text = "[" + _user.GetFriendNickname(true) + "]";
		friendMapTierImage.color = Color.black;
		switch (tempTier)
		{
			case 0:
				friendMapTierImage.sprite = mapTierSprite[tempTier];
				friendMapTierImage.color = Color.gray;
				friendMapFloorText.text = "1F";
				friendMapLayerText.text = "10 X 10";
				break;
			case 1:
				friendMapTierImage.sprite = mapTierSprite[tempTier - 1];
				friendMapFloorText.text = "1F";
				friendMapLayerText.text = "10 X 10";
				break;
			case 2:
				friendMapTierImage.sprite = mapTierSprite[tempTier - 1];
				friendMapFloorText.text = "2F";
				friendMapLayerText.text = "15 X 10";
				break;
			case 3:
				friendMapTierImage.sprite = mapTierSprite[tempTier - 1];
				friendMapFloorText.text = "3F";
				friendMapLayerText.text = "15 X 15";
				break;
			case 4:
				friendMapTierImage.sprite = mapTierSprite[tempTier - 1];
				friendMapFloorText.text = "4F";
				friendMapLayerText.text = "20 X 15";
				break;
			case 5:
				friendMapTierImage.sprite = mapTierSprite[tempTier - 1];
				friendMapFloorText.text = "5F";
				friendMapLayerText.text = "20 X 20";
				break;
			case 6:
				friendMapTierImage.sprite = mapTierSprite[tempTier - 1];
				friendMapFloorText.text = "5F";
				friendMapLayerText.text = "25 X 25";
				break;
		}
		int percent = Mathf.RoundToInt((float)_user.GetFriendClear() / (float)_user.GetFriendVisitor() * 100);
		if (DOTween.IsTweening(friendClearText.transform))
		{
			friendClearText.transform.DOKill();
			friendClearText.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		switch (Singleton<AppInfomation>.Instance.countryCode)
		{
			case CountryCode.Korea:
				if (_user.GetFriendVisitor() > 0)
				{
					friendClearText.text = "클리어 : " + percent + "%";
					friendClearText.color = ClearRateColor(percent);
					friendClearText.fontStyle = FontStyles.Normal;
				}
				else
				{
					friendClearText.transform.DOScale(new Vector3(friendClearText.transform.localScale.x * 1.2f, friendClearText.transform.localScale.y * 1.2f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
					friendClearText.text = "NEW";
					friendClearText.color = new Color(0.647058824f, 0.164705882f, 0.164705882f);
					friendClearText.fontStyle = FontStyles.Bold;
				}
				break;
			default:
				if (_user.GetFriendVisitor() > 0)
				{
					friendClearText.text = "CLEAR : " + percent + "%";
					friendClearText.color = ClearRateColor(percent);
					friendClearText.fontStyle = FontStyles.Normal;
				}
				else
				{
					friendClearText.transform.DOScale(new Vector3(friendClearText.transform.localScale.x * 1.2f, friendClearText.transform.localScale.y * 1.2f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
					friendClearText.text = "NEW";
					friendClearText.color = new Color(0.647058824f, 0.164705882f, 0.164705882f);
					friendClearText.fontStyle = FontStyles.Bold;
				}
				break;
		}

		EditorFriendVoteShow();
		friendCard.SetActive(true);
	}

	private void ZoomOutBlackSection()
	{
		_mode = IntroMode.ZoomOut;
		StartCoroutine(OffAlpha(_blackButtonGroup, _uiFadeSpeed));
	}

	/// <summary>
	/// Maps the touched land object's name to section index 0 to 5; any other name is ignored.
	/// </summary>
	void SelectSection(string name)
	{
		switch (name)
		{
			case "GrassLand":
				ZoomInSection(0);
				break;
			case "DesertLand":
				ZoomInSection(1);
				break;
			case "JungleLand":
				ZoomInSection(2);
				break;
			case "LavaLand":
				ZoomInSection(3);
				break;
			case "IceLand":
				ZoomInSection(4);
				break;
			case "FloatingIsle":
				ZoomInSection(5);
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Moves the camera and UI to another map on touch. Every branch except BlackHole resets
	/// _prevBlackSection to -1, so the next black-hole visit runs the full tab setup in
	/// ZoomInBlackSection even for the tab shown last time.
	/// </summary>
	public void SelectOtherMap(string name)
	{
		_camera.GetChild(0).DOKill();
		Vector3 tempVec;
		Vector3 tempVec2;
		switch (name)
		{
			case "BlackHole":
				_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.planet);
				_myCamera.ActiveSparkle(false);
				tempVec = new Vector3(14.95f, 5.06f, 14.13f);
				tempVec2 = Vector3.zero;
				// Dragging is allowed only after the child reaches its local origin.
				_camera.GetChild(0).DOLocalMove(new Vector3(0, 0.0f, 0), 1.0f).OnComplete(() =>
				{
					_onDrag = true;
				});
				_manager.SetCurrentMap(Map.BlackHole);
				ZoomInBlackSection(_manager.GetBlackholeSection());
				_camera.DOMove(tempVec, 1.0f);
				_camera.DOLocalRotate(tempVec2, 1.0f, RotateMode.Fast);
				OpenUIGroup(name, false);
				break;
			case "Satellite":
				_prevBlackSection = -1;
				tempVec = Vector3.zero;
				tempVec2 = Vector3.zero;
				_camera.DOMove(tempVec, 1.0f);
				_camera.DOLocalRotate(tempVec2, 1.0f, RotateMode.Fast);
				// The satellite view moves the camera child behind the target and turns it 180
				// degrees around Y; dragging stays off.
				_camera.GetChild(0).DOLocalMove(new Vector3(-0.9f, -0.3f, -12.5f), 1.0f);
				_camera.GetChild(0).DOLocalRotate(new Vector3(0f, 180f, 0f), 1.0f, RotateMode.Fast);
				_manager.SetCurrentMap(Map.Satellite);
				_onDrag = false;
				OpenUIGroup(name, false);
				break;
			case "Section":
				_prevBlackSection = -1;
				_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.planet);
				tempVec = Vector3.zero;
				tempVec2 = Vector3.zero;
				// Entering the section map stops the child at z -2, then turns on dragging and
				// sparkles when it arrives.
				_camera.GetChild(0).DOLocalMove(new Vector3(0, 0.0f, -2f), 1.0f).OnComplete(() =>
				{
					_onDrag = true;
					_myCamera.ActiveSparkle(true);
				});
				_manager.SetCurrentMap(Map.Section);
				_camera.DOMove(tempVec, 1.0f);
				_camera.DOLocalRotate(tempVec2, 1.0f, RotateMode.Fast);
				OpenUIGroup(name, false);
				break;
			default:
				_prevBlackSection = -1;
				_myCamera.ActiveSparkle(true);
				tempVec = Vector3.zero;
				tempVec2 = Vector3.zero;
				// Any other name returns to the main view at z -5 and turns sparkles back on at
				// once.
				_camera.GetChild(0).DOLocalMove(new Vector3(0, 0, -5.0f), 1.0f);
				_camera.DOMove(tempVec, 1.0f);
				_camera.DOLocalRotate(tempVec2, 1.0f, RotateMode.Fast);
				OpenUIGroup(name, false);
				break;
		}
	}

	/// <summary>
	/// Requires _currentSection to be 0 to 5, because it indexes the per-section groups. It is also
	/// the camera's OnZoomIn handler.
	/// </summary>
	void ActiveStageButton()
	{
		StartCoroutine(OnAlpha(_stageGroup[_currentSection], _uiFadeSpeed));
		StartCoroutine(OnAlpha(_stageIcons[_currentSection], _uiFadeSpeed));
	}

	/// <summary>
	/// Hides the section UI and widens the camera field of view by 10 over one second, starting
	/// from the focused section's stored value. WaitForSeconds(0) defers the cloud fade to a later
	/// frame. The final 0.4-second wait ends before the one-second FOV tween does.
	/// </summary>
	public IEnumerator EnterStageAnimation()
	{
		StartCoroutine(OffAlpha(_worldSectionGroup, _uiFadeSpeed));
		_buttonGroup.alpha = 0;
		Camera.main.DOFieldOfView(_sectionFOV[_currentSection] + 10.0f, 1.0f).SetEase(Ease.InQuad);

		yield return new WaitForSeconds(0);
		try
		{
			Singleton<Cloud>.Instance.FadeOut(0.5f);
		}
		catch { }
		yield return new WaitForSeconds(0.4f);
	}

	/// <summary>
	/// Tweens any other stage button of the section back to scale 0.8 over 0.2 seconds, then
	/// punches the given local stage index by 0.3. It settles that button at scale 1, so the chosen
	/// stage stays larger than the rest.
	/// </summary>
	public void PunchButton(Section section, int stage)
	{
		float size = 0.3f;
		switch (section)
		{
			case Section.Grass:
				for (int i = 0; i < grassStageBtn.Length; i++)
				{
					if (grassStageBtn[i].transform.localScale.x != 0.8f)
					{
						grassStageBtn[i].transform.DOScale(0.8f, 0.2f);
					}
				}
				// The completion callback captures stage, so each punch settles the same button it
				// started on.
				grassStageBtn[stage].transform.DOPunchScale(new Vector2(size, size), 0.2f, 10, 1f).OnComplete(() =>
				{
					grassStageBtn[stage].transform.DOScale(1f, 0.1f);
				});
				break;
			case Section.Desert:
				for (int i = 0; i < desertStageBtn.Length; i++)
				{
					if (desertStageBtn[i].transform.localScale.x != 0.8f)
					{
						desertStageBtn[i].transform.DOScale(0.8f, 0.2f);
					}
				}
				desertStageBtn[stage].transform.DOPunchScale(new Vector2(size, size), 0.2f, 10, 1f).OnComplete(() =>
				{
					desertStageBtn[stage].transform.DOScale(1f, 0.1f);
				});
				break;
			case Section.Jungle:
				for (int i = 0; i < jungleStageBtn.Length; i++)
				{
					if (jungleStageBtn[i].transform.localScale.x != 0.8f)
					{
						jungleStageBtn[i].transform.DOScale(0.8f, 0.2f);
					}
				}
				jungleStageBtn[stage].transform.DOPunchScale(new Vector2(size, size), 0.2f, 10, 1f).OnComplete(() =>
				{
					jungleStageBtn[stage].transform.DOScale(1f, 0.1f);
				});
				break;
			case Section.Lava:
				for (int i = 0; i < lavaStageBtn.Length; i++)
				{
					if (lavaStageBtn[i].transform.localScale.x != 0.8f)
					{
						lavaStageBtn[i].transform.DOScale(0.8f, 0.2f);
					}
				}
				lavaStageBtn[stage].transform.DOPunchScale(new Vector2(size, size), 0.2f, 10, 1f).OnComplete(() =>
				{
					lavaStageBtn[stage].transform.DOScale(1f, 0.1f);
				});
				break;
			case Section.Ice:
				for (int i = 0; i < iceStageBtn.Length; i++)
				{
					if (iceStageBtn[i].transform.localScale.x != 0.8f)
					{
						iceStageBtn[i].transform.DOScale(0.8f, 0.2f);
					}
				}
				iceStageBtn[stage].transform.DOPunchScale(new Vector2(size, size), 0.2f, 10, 1f).OnComplete(() =>
				{
					iceStageBtn[stage].transform.DOScale(1f, 0.1f);
				});
				break;
			case Section.Chaos:
				for (int i = 0; i < chaosStageBtn.Length; i++)
				{
					if (chaosStageBtn[i].transform.localScale.x != 0.8f)
					{
						chaosStageBtn[i].transform.DOScale(0.8f, 0.2f);
					}
				}
				chaosStageBtn[stage].transform.DOPunchScale(new Vector2(size, size), 0.2f, 10, 1f).OnComplete(() =>
				{
					chaosStageBtn[stage].transform.DOScale(1f, 0.1f);
				});
				break;
		}
	}

	/// <summary>
	/// Looks up the localized stage name with the same global index offsets as InitSection: 8 per
	/// earlier land section, and 38 for Chaos.
	/// </summary>
	public void SelectStageName(Section section, int stage)
	{
		StringBuilder tempIndex = new StringBuilder();

		string tempName = string.Empty;
		switch (section)
		{
			case Section.Grass:
				tempName = _stageManager.GetStageName(Singleton<AppInfomation>.Instance.countryCode, stage);
				break;
			case Section.Desert:
				tempName = _stageManager.GetStageName(Singleton<AppInfomation>.Instance.countryCode, stage + 8);
				break;
			case Section.Jungle:
				tempName = _stageManager.GetStageName(Singleton<AppInfomation>.Instance.countryCode, stage + 8 + 8);
				break;
			case Section.Lava:
				tempName = _stageManager.GetStageName(Singleton<AppInfomation>.Instance.countryCode, stage + 8 + 8 + 8);
				break;
			case Section.Ice:
				tempName = _stageManager.GetStageName(Singleton<AppInfomation>.Instance.countryCode, stage + 8 + 8 + 8 + 8);
				break;
			case Section.Chaos:
				tempName = _stageManager.GetStageName(Singleton<AppInfomation>.Instance.countryCode, stage + 8 + 8 + 8 + 8 + 6);
				break;
			default:
				tempName = string.Empty;
				break;
		}

		tempIndex.Append("-");
		tempIndex.Append(tempName);
		tempIndex.Append("-");
	}

	/// <summary>
	/// Toggles the reward panel of the selected section. openReward follows the panel state, so
	/// SelectedSectionUpdate ignores swipes while the panel is open.
	/// </summary>
	public void ShowStageReward()
	{
		switch(_stageManager.GetSelectSection())
		{
			case Section.Grass:
				if(!grassReward.activeSelf)
				{
					openReward = true;
					grassReward.SetActive(true);
				}
				else
				{
					openReward = false;
					grassReward.SetActive(false);
				}
				break;
			case Section.Desert:
				if (!desertReward.activeSelf)
				{
					openReward = true;
					desertReward.SetActive(true);
				}
				else
				{
					openReward = false;
					desertReward.SetActive(false);
				}
				break;
			case Section.Jungle:
				if (!jungleReward.activeSelf)
				{
					openReward = true;
					jungleReward.SetActive(true);
				}
				else
				{
					openReward = false;
					jungleReward.SetActive(false);
				}
				break;
			case Section.Lava:
				if (!lavaReward.activeSelf)
				{
					openReward = true;
					lavaReward.SetActive(true);
				}
				else
				{
					openReward = false;
					lavaReward.SetActive(false);
				}
				break;
			case Section.Ice:
				if (!iceReward.activeSelf)
				{
					openReward = true;
					iceReward.SetActive(true);
				}
				else
				{
					openReward = false;
					iceReward.SetActive(false);
				}
				break;
			case Section.Chaos:
				if (!chaosReward.activeSelf)
				{
					openReward = true;
					chaosReward.SetActive(true);
				}
				else
				{
					openReward = false;
					chaosReward.SetActive(false);
				}
				break;
		}
	}

	/// <summary>
	/// Clears the stage selection and redraws, but does nothing once gameStart is set.
	/// </summary>
	public void ResetSelectedButton()
	{
		if (!gameStart)
		{
			_stageManager.SetSelectStage(0);
			_stageManager.SetSelectLocalStage(0);
			InitSection(true);
		}
	}

	/// <summary>
	/// The language and record windows open from the settings window and swap with it in both
	/// directions.
	/// </summary>
	public void LanguageWindow()
	{
		if (languageWindow.activeSelf)
		{
			languageWindow.SetActive(false);
			settingWindow.SetActive(true);
		}
		else
		{
			languageWindow.SetActive(true);
			settingWindow.SetActive(false);
		}
	}

	public void RecordWindow()
	{
		if (recordWindow.activeSelf)
		{
			recordWindow.SetActive(false);
			settingWindow.SetActive(true);
		}
		else
		{
			recordWindow.SetActive(true);
			settingWindow.SetActive(false);
		}
	}

	public void OpenHomepageWindow()
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
		if (!homePageWindow.activeSelf)
		{
			homePageWindow.SetActive(true);
		}
		else
		{
			homePageWindow.SetActive(false);
		}
	}

	public void OpenHomepage()
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
		Application.OpenURL("http://community.example/planetgame");
	}



	/// <summary>
	/// Closes any open purchase sub-window first. Opening resets the crystal list to its origin and
	/// toggles it off and on, so its components' OnDisable and OnEnable run again. The other store
	/// window is always hidden.
	/// </summary>
	public void OpenStore()
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);

		openPurchase = false;

		for (int i = 0; i < playStorePurchaseWindow.Length; i++)
		{
			playStorePurchaseWindow[i].SetActive(false);
		}

		if (!playStoreWindow.activeSelf)
		{
			playStoreCrystalWindow.localPosition = Vector3.zero;
			playStoreWindow.SetActive(true);
			playStoreCrystalWindow.gameObject.SetActive(false);
			playStoreCrystalWindow.gameObject.SetActive(true);
		}
		else
		{
			playStoreWindow.SetActive(false);
		}

		appStoreWindow.SetActive(false);
	}

	/// <summary>
	/// Opens the rename flow for a slot that already has a name: the slot becomes the chosen one
	/// and the name field is prefilled. A slot still called NoName, or an already open popup, just
	/// closes the popup.
	/// </summary>
	public void OpenResetMapname(int slot)
	{
		if (!resetMapnamePopup.activeSelf && _user.GetMapname(slot, false) != "NoName")
		{
			_user.SetChoiceMyNumber(slot);
			nicknameInputField.text = _user.GetMapname(slot, false);
			OpenMapname();
		}
		else
		{
			resetMapnamePopup.SetActive(false);
		}
	}

	/// <summary>
	/// Renaming requires at least 10 crystals. The server call is given -10, and the chosen slot's
	/// name is set back to NoName.
	/// </summary>
	public void ResetMapname()
	{
		resetMapnamePopup.SetActive(false);
		if (_user.GetUserCrystal() >= 10)
		{
			Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(-10, 0);
			_user.SetMapname(_user.GetChoiceMyNumber(), "NoName");
		}
		else
		{
			OpenPopUp(PopUpKind.CrystalNotEnough);
		}
	}

	/// <summary>
	/// Toggles the name window. NicknameCheck runs every frame while the window is open, and
	/// closing it stops that loop by name.
	/// </summary>
	public void OpenMapname()
	{
		if (!nicknameWindow.activeSelf)
		{
			StartCoroutine("NicknameCheck");
			_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.popUp);

			switch (Singleton<AppInfomation>.Instance.countryCode)
			{
				case CountryCode.Korea:
					nicknameNotice.text = "한글 최대 8자, 영어 최대 16자 내에 작성하세요.";
					break;
				case CountryCode.Japan:
					nicknameNotice.text = "英語最大16字以内で作成してください.";
					break;
				case CountryCode.China:
					nicknameNotice.text = "請填寫最多英文16個字符.";
					break;
				default:
					nicknameNotice.text = "Please limit to a maximum of 16 characters.";
					break;
			}


			nicknameNotice.color = Color.black;
			nicknameWindow.SetActive(true);
		}
		else
		{
			_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
			nicknameWindow.SetActive(false);
			StopCoroutine("NicknameCheck");
		}
	}

	/// <summary>
	/// Keeps the confirm button disabled while the input field is empty.
	/// </summary>
	IEnumerator NicknameCheck()
	{
		while (true)
		{
			if (nicknameInputField.text == string.Empty)
			{
				nicknameButton.interactable = false;
			}
			else
			{
				nicknameButton.interactable = true;
			}
			yield return null;
		}
	}

	public void OpenAchievement()
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
		GooglePlayGameManager.Instance.ShowAchievmentUI();
	}

	public void LogIn()
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
		GooglePlayGameManager.Instance.InitializeGPGS();
	}

	/// <summary>
	/// Shows the achievement button once signed in, with sprite 0 on Android and sprite 1
	/// elsewhere. When signed out it shows the link button, except on iOS. The activeSelf guards
	/// make each branch act only on a change, which matters because ScreenTouchUpdate calls this
	/// every frame.
	/// </summary>
	public void authenticatedCheck()
	{
		if (Social.localUser.authenticated && !achievemnetBtn.gameObject.activeSelf)
		{
			Image tempImage = achievemnetBtn.GetComponent<Image>();
			if (Singleton<AppInfomation>.Instance.os == OS.ANDROID)
			{
				tempImage.sprite = achievementSprite[0];
			}
			else
			{
				tempImage.sprite = achievementSprite[1];
			}
			achievemnetBtn.gameObject.SetActive(true);
			linkBtn.gameObject.SetActive(false);
		}
		else if (!Social.localUser.authenticated && !linkBtn.gameObject.activeSelf)
		{
			achievemnetBtn.gameObject.SetActive(false);
			if (Singleton<AppInfomation>.Instance.os != OS.IOS)
			{
				linkBtn.gameObject.SetActive(true);
			}
		}

		// On iOS the link button is hidden even if something else turned it on.
		if (Singleton<AppInfomation>.Instance.os == OS.IOS && linkBtn.gameObject.activeSelf)
		{
			linkBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Ignored while a DOTween tween targets the random tab group. Otherwise it requests random
	/// maps 0 to 2 from the server and marks the black hole as not in friend mode.
	/// </summary>
	public void EnterRandomMap()
	{
		if (!DOTween.IsTweening(_blackSectionGroup[1]))
		{
			_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
			_manager.SetBlackholeFriend(false);
			for (int i = 0; i < 3; i++)
			{
				Singleton<ServerInterface_Secure>.Instance.EnterRandomMap(i);
			}

			Singleton<ServerInterface_Secure>.Instance.SetAchievement();
		}
	}

	/// <summary>
	/// Requires the random tab to be fully visible with no loading indicator. Each card flips to
	/// 100 degrees and back, two yoyo loops of 0.5 seconds, while its map is requested. A card that
	/// is still flipping is skipped and not re-requested.
	/// </summary>
	public void RefreshRandomMap()
	{
		if (!DOTween.IsTweening(_blackSectionGroup[1]) && _blackSectionGroup[1].alpha == 1 && Singleton<Cloud>.Instance.isIndicator <= 0)
		{
			_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.refresh);
			for (int i = 0; i < 3; i++)
			{
				if (!DOTween.IsTweening(_userMapCards[i]))
				{
					_userMapCards[i].DOLocalRotate(new Vector3(0, 100f, 0), 0.5f).SetLoops(2, LoopType.Yoyo);
					Singleton<ServerInterface_Secure>.Instance.EnterRandomMap(i);
				}
			}

			Singleton<ServerInterface_Secure>.Instance.SetAchievement();
		}
	}

	// 0 ~ 2
	public void GoToRandomMapPlay(int number)
	{
		// Starts play only when the random tab is fully visible and not tweening.
		if (!DOTween.IsTweening(_blackSectionGroup[1]) && _blackSectionGroup[1].alpha == 1)
		{
			_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
			StartCoroutine(RandomMapPlay(number));
		}
	}

	/// <summary>
	/// Fades the cloud and waits 0.5 seconds. It then stores the chosen random map as the map to
	/// play, records the visit and the achievement, sets Manager.loadingSceneName to MapPlay and
	/// loads the Loading scene.
	/// </summary>
	IEnumerator RandomMapPlay(int number)
	{
		try
		{
			Singleton<Cloud>.Instance.FadeOut(0.5f);
		}
		catch { }
		yield return new WaitForSeconds(0.5f);
		_user.SetChoiceRandomNumber(number);
		_user.SetPlayMapInfo(_user.GetRandomMapInfo(number));
		Singleton<ServerInterface_Secure>.Instance.VisitMap();
		AchievementManager.Instance.MapEditorRandom();
		_manager.loadingSceneName = "MapPlay";
		SceneManager.LoadScene("Loading");
	}

	/// <summary>
	/// An empty name opens the input-name popup instead of searching.
	/// </summary>
	public void EnterFriendMap()
	{
		if (!DOTween.IsTweening(_blackSectionGroup[2]))
		{
			if (friendNickNameInput.text != string.Empty)
			{
				_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
				_manager.SetBlackholeFriend(true);
				Singleton<ServerInterface_Secure>.Instance.EnterFriendMap(friendNickNameInput.text);
			}
			else
			{
				OpenPopUp(PopUpKind.InputName);
			}
		}
	}

	/// <summary>
	/// Playing requires friend map data to be loaded, checked as a non-empty string.
	/// </summary>
	public void GoToFriendMapPlay()
	{
		if (!DOTween.IsTweening(_blackSectionGroup[2]) && _blackSectionGroup[2].alpha == 1 && _user.GetFriendMapInfo() != string.Empty)
		{
			_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
			StartCoroutine("FriendMapPlay");
		}
	}

	IEnumerator FriendMapPlay()
	{
		try
		{
			Singleton<Cloud>.Instance.FadeOut(0.5f);
		}
		catch { }
		yield return new WaitForSeconds(0.5f);
		_user.SetPlayMapInfo(_user.GetFriendMapInfo());
		_manager.loadingSceneName = "MapPlay";
		SceneManager.LoadScene("Loading");
	}

	/// <summary>
	/// Records which slot to edit and sends its edit info. Moving to the editor is a separate call,
	/// GoToMapEditor.
	/// </summary>
	public void EnterMapEditor(int slot)
	{
		_user.SetChoiceMyNumber(slot);
		Singleton<ServerInterface_Secure>.Instance.InsertMapEditInfo();
	}

	public void GoToMapEditor()
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
		StartCoroutine("MapEditor");
	}

	IEnumerator MapEditor()
	{
		try
		{
			Singleton<Cloud>.Instance.FadeOut(0.5f);
		}
		catch { }
		yield return new WaitForSeconds(0.5f);
		_manager.loadingSceneName = "MapEditor";
		SceneManager.LoadScene("Loading");
	}

	/// <summary>
	/// HasSpecialCharacter returns true when the text contains any of the listed punctuation. The name is
	/// therefore sent to the server only when that check is false.
	/// </summary>
	public void CreateNickname()
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
		string text = nicknameInputField.text;

		if (!HasSpecialCharacter(text))
		{
			Singleton<ServerInterface_Secure>.Instance.CreateNick(nicknameInputField.text);
		}
		else
		{
			switch (Singleton<AppInfomation>.Instance.countryCode)
			{
				case CountryCode.Korea:
					nicknameNotice.text = "특수문자는 사용할 수 없습니다.";
					break;
				case CountryCode.Japan:
					nicknameNotice.text = "特殊文字を使用しないでください.";
					break;
				case CountryCode.China:
					nicknameNotice.text = "不要使用特殊字符.";
					break;
				default:
					nicknameNotice.text = "Do not use special characters.";
					break;
			}


			// A rejected name turns the notice red; OpenMapname resets it to black the next time
			// the window opens.
			nicknameNotice.color = Color.red;
		}
	}

	/// <summary>
	/// Window index 0 is gated by the ad cooldown and opens only once Manager.adsCrystalTimer has
	/// reached 0; any other index opens at once. Only one purchase window is active at a time, and
	/// openPurchase lets ReturnButton close it.
	/// </summary>
	public void OpenPurchase(int index)
	{
		if (index != 0 || (index == 0 && (float)_manager.adsCrystalTimer <= 0))
		{
			_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
			openPurchase = true;

			for (int i = 0; i < playStorePurchaseWindow.Length; i++)
			{
				playStorePurchaseWindow[i].SetActive(false);
			}

			// index must be a valid window index; every other window was deactivated just above.
			playStorePurchaseWindow[index].SetActive(true);
		}
	}

	public void ClosePurchase()
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
		openPurchase = false;
		for (int i = 0; i < playStorePurchaseWindow.Length; i++)
		{
			playStorePurchaseWindow[i].SetActive(false);
		}
	}

	/// <summary>
	/// Routes the product id to the purchase manager for the configured market. If the market
	/// matches neither branch, or that manager is missing, nothing happens.
	/// </summary>
	public void PurchaseInApp(string productID)
	{
		_soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);

        if (Singleton<AppInfomation>.Instance.market == Market.ONESTORE && Singleton<OneStoreIapManager>.Instance != null)
        {
            Singleton<OneStoreIapManager>.Instance.CallPaymentRequest(productID);
        }
        else if (Singleton<AppInfomation>.Instance.market == Market.GOOGLE && Singleton<MyInApp>.Instance != null)
        {
            Singleton<MyInApp>.Instance.BuyConsumable(productID);
        }
    }

	public void CrystalShow()
	{
		crystalText.text = _user.GetUserCrystal().ToString();
		satelliteCrystalText.text = _user.GetUserCrystal().ToString();
	}

	/// <summary>
	/// Non-negative amounts get an explicit '+ ', so 20 shows '+ 20'; negative values already carry
	/// their minus sign. Both floating labels start at the main crystal label's position, fade
	/// through Manager.MyDOFade, rise 30 units over one second and are then deactivated.
	/// </summary>
	public void CrystalPlus(ObscuredInt crystal)
	{
		if ((int)crystal >= 0)
		{
			crystalPlusText.text = "+ " + crystal;
			satellitecrystalPlusText.text = "+ " + crystal;
		}
		else
		{
			crystalPlusText.text = crystal.ToString();
			satellitecrystalPlusText.text = crystal.ToString();
		}
		crystalPlusText.transform.localPosition = crystalText.transform.localPosition;
		crystalPlusText.gameObject.SetActive(true);
		crystalPlusText.alpha = 1;

		satellitecrystalPlusText.transform.localPosition = crystalText.transform.localPosition;
		satellitecrystalPlusText.gameObject.SetActive(true);
		satellitecrystalPlusText.alpha = 1;

		_manager.MyDOFade(crystalPlusText, 0, 0.5f, 0.4f);
		_manager.MyDOFade(satellitecrystalPlusText, 0, 0.5f, 0.4f);

		crystalPlusText.transform.DOLocalMoveY(crystalPlusText.transform.localPosition.y + 30, 1f).OnComplete(() =>
		{
			crystalPlusText.gameObject.SetActive(false);
		});
		satellitecrystalPlusText.transform.DOLocalMoveY(satellitecrystalPlusText.transform.localPosition.y + 30, 1f).OnComplete(() =>
		{
			satellitecrystalPlusText.gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// Vote counts are shown as '+n' with a trailing space, so 4 likes show '+4 '.
	/// </summary>
	public void EditorVoteShow(int slot)
	{
		mapVoteLikeText[slot].text = "+" + _user.GetVoteLike(slot).ToString() + " ";
		mapVoteUnlikeText[slot].text = "+" + _user.GetVoteUnlike(slot).ToString() + " ";
		mapVoteHardText[slot].text = "+" + _user.GetVoteHard(slot).ToString() + " ";
		mapVoteEasyText[slot].text = "+" + _user.GetVoteEasy(slot).ToString() + " ";
	}

	public void EditorRandomVoteShow(int number)
	{
		randomMapVoteLikeText[number].text = "+" + _user.GetRandomVoteLike(number).ToString() + " ";
		randomMapVoteUnlikeText[number].text = "+" + _user.GetRandomVoteUnlike(number).ToString() + " ";
		randomMapVoteHardText[number].text = "+" + _user.GetRandomVoteHard(number).ToString() + " ";
		randomMapVoteEasyText[number].text = "+" + _user.GetRandomVoteEasy(number).ToString() + " ";
	}

	public void EditorFriendVoteShow()
	{
		friendMapVoteLikeText.text = "+" + _user.GetFriendVoteLike().ToString() + " ";
		friendMapVoteUnlikeText.text = "+" + _user.GetFriendVoteUnlike().ToString() + " ";
		friendMapVoteHardText.text = "+" + _user.GetFriendVoteHard().ToString() + " ";
		friendMapVoteEasyText.text = "+" + _user.GetFriendVoteEasy().ToString() + " ";
	}

	/// <summary>
	/// Downloads each owned slot's thumbnail in turn, waiting for each request to finish. A null
	/// texture shows the empty placeholder and hides the floor and layer labels. An exception in
	/// one slot is swallowed, so the remaining slots still load.
	/// </summary>
	public IEnumerator TakeMyMapThumbnail()
	{
		for (int i = 0; i < _user.GetUserMapSlot(); i++)
		{
			yield return Singleton<ServerInterface_Secure>.Instance.DownloadThumbnail(i);
			try
			{
				Texture2D tempTexture = Singleton<ServerInterface_Secure>.Instance.MyMapThumbnail(i);
				if (tempTexture != null)
				{
					_myMapThumbnails[i].texture = tempTexture;
					_myMapThumbnailEmptys[i].SetActive(false);
					_myFloor[i].gameObject.SetActive(true);
					_myLayer[i].gameObject.SetActive(true);
				}
				else
				{
					_myMapThumbnails[i].texture = null;
					_myMapThumbnailEmptys[i].SetActive(true);
					_myFloor[i].gameObject.SetActive(false);
					_myLayer[i].gameObject.SetActive(false);
				}
			}
			catch { }
		}
	}

	/// <summary>
	/// Works like the slot version but for one random map index; the obscured index is cast to int
	/// at every use.
	/// </summary>
	public IEnumerator TakeRandomThumbnail(ObscuredInt number)
	{
		yield return Singleton<ServerInterface_Secure>.Instance.DownloadRandomThumbnail((int)number);
		try
		{
			Texture2D tempTexture = Singleton<ServerInterface_Secure>.Instance.RandomMapThumbnail((int)number);
			if (tempTexture != null)
			{
				_randomThumbnails[(int)number].texture = tempTexture;
				_randomThumbnailEmptys[(int)number].SetActive(false);
			}
			else
			{
				_randomThumbnails[(int)number].texture = null;
				_randomThumbnailEmptys[(int)number].SetActive(true);
			}
		}
		catch { }
	}

	public IEnumerator TakeFriendThumbnail()
	{
		yield return Singleton<ServerInterface_Secure>.Instance.DownloadFriendThumbnail();
		try
		{
			Texture2D tempTexture = Singleton<ServerInterface_Secure>.Instance.FriendMapThumbnail();
			if (tempTexture != null)
			{
				_friendThumbnails.texture = tempTexture;
				_friendThumbnailEmptys.SetActive(false);
			}
			else
			{
				_friendThumbnails.texture = null;
				_friendThumbnailEmptys.SetActive(true);
			}
		}
		catch { }
	}

	/// <summary>
	/// Clear rates of 10 or less are red, 60 or more are green, and everything in between is black,
	/// so 35 is black.
	/// </summary>
	Color ClearRateColor(int number)
	{
		if (number <= 10)
		{
			return Color.red;
		}
		else if (number >= 60)
		{
			return Color.green;
		}

		return Color.black;
	}

	public void OpenTierSystem()
	{
		StartCoroutine(OnAlpha(_tierSystemGroup, _uiFadeSpeed));
	}

	/// <summary>
	/// Activates the shared popup and sets its localized text for the given kind. A kind without a
	/// case keeps the previous text.
	/// </summary>
	public void OpenPopUp(PopUpKind kind)
	{
		_popUp.SetActive(true);
		switch (kind)
		{
			case PopUpKind.InputName:
				switch (Singleton<AppInfomation>.Instance.countryCode)
				{
					case CountryCode.Korea:
						_popUpText.text = "맵이름을 입력해 주세요";
						break;
					case CountryCode.Japan:
						_popUpText.text = "マップ名を入力してください";
						break;
					case CountryCode.China:
						_popUpText.text = "请你想玩输入昵称";
						break;
					default:
						_popUpText.text = "Please Input map name\nthat you want to play";
						break;
				}
				break;
			case PopUpKind.NoName:
				switch (Singleton<AppInfomation>.Instance.countryCode)
				{
					case CountryCode.Korea:
						_popUpText.text = "존재하지 않는 맵이름입니다";
						break;
					case CountryCode.Japan:
						_popUpText.text = "存在しないマップ名です";
						break;
					case CountryCode.China:
						_popUpText.text = "暱稱不存在";
						break;
					default:
						_popUpText.text = "The map name that\ndoes not exist";
						break;
				}
				break;
			case PopUpKind.NextSeason:
				switch (Singleton<AppInfomation>.Instance.countryCode)
				{
					case CountryCode.Korea:
						_popUpText.text = "다음 업데이트를\n기다려주세요";
						break;
					case CountryCode.Japan:
						_popUpText.text = "アップデートで\n追加予定です";
						break;
					case CountryCode.China:
						_popUpText.text = "請等待下一次更新";
						break;
					default:
						_popUpText.text = "Please wait for\nthe next update";
						break;
				}
				break;
			case PopUpKind.CrystalNotEnough:
				switch (Singleton<AppInfomation>.Instance.countryCode)
				{
					case CountryCode.Korea:
						_popUpText.text = "차원의 수정이 부족합니다";
						break;
					case CountryCode.Japan:
						_popUpText.text = "次元の水晶が足りません";
						break;
					case CountryCode.China:
						_popUpText.text = "水晶是不夠的";
						break;
					default:
						_popUpText.text = "Not enough crystals.";
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Toggles the slot-purchase popup. The price is 500 with one owned slot and 1000 with two. Any
	/// other count keeps the previous price, which starts at 500.
	/// </summary>
	public void OpenPurchaseSlotPopUp()
	{
		if (purchaseSlotPopup.activeSelf)
		{
			purchaseSlotPopup.SetActive(false);
		}
		else
		{
			purchaseSlotPopup.SetActive(true);

			if (_user.GetUserMapSlot() == 1)
			{
				_slotPrice = 500;
			}
			else if (_user.GetUserMapSlot() == 2)
			{
				_slotPrice = 1000;
			}

			switch (Singleton<AppInfomation>.Instance.countryCode)
			{
				case CountryCode.Korea:
					purchaseSlotPopUpText.text = "<sprite=0>X " + _slotPrice + " 소모";
					break;
				case CountryCode.Japan:
					purchaseSlotPopUpText.text = "<sprite=0>X " + _slotPrice + " 個消耗";
					break;
				case CountryCode.China:
					purchaseSlotPopUpText.text = "<sprite=0>X " + _slotPrice + " Use";
					break;
				default:
					purchaseSlotPopUpText.text = "<sprite=0>X " + _slotPrice + " Use";
					break;
			}
		}
	}



	/// <summary>
	/// Buying needs fewer than 3 slots and at least _slotPrice crystals; the current slot count is
	/// sent to the server. If either check fails, the not-enough-crystals popup is shown, including
	/// when 3 slots are already owned.
	/// </summary>
	public void AddMapSlot()
	{
		purchaseSlotPopup.SetActive(false);
		if (_user.GetUserMapSlot() < 3 && _user.GetUserCrystal() >= _slotPrice)
		{
			Singleton<ServerInterface_Secure>.Instance.AddMapEditorSlot(_user.GetUserMapSlot());
		}
		else
		{
			OpenPopUp(PopUpKind.CrystalNotEnough);
		}
	}

	/// <summary>
	/// Without a network connection nothing happens. If the rewarded ad is shown the purchase
	/// window closes; otherwise purchase window 7 is opened in its place.
	/// </summary>
	public void CrystalAds()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (_manager.ShowRewardedVideoAdsCrystal())
			{
				ClosePurchase();
			}
			else
			{
				ClosePurchase();
				OpenPurchase(7);
			}
		}
	}

    /// <summary>
    /// Stores the current prompt's key as true, which stops the next prompt from opening, then
    /// opens the store page chosen by market and by free or paid build.
    /// </summary>
    public void GoToReview() 
    {    
        ObscuredPrefs.SetBool("Review" + reveiw, true);

        if (Singleton<AppInfomation>.Instance.market == Market.GOOGLE)
        {
            if (Singleton<AppInfomation>.Instance.freeApp)
            {
                Application.OpenURL(Singleton<Manager>.Instance.playStoreAdressFree);
            }
            else
            {
                Application.OpenURL(Singleton<Manager>.Instance.playStoreAdressPaid);
            }
        }
        else if (Singleton<AppInfomation>.Instance.market == Market.ONESTORE)
        {
            if (Singleton<AppInfomation>.Instance.freeApp)
            {
                Application.OpenURL(Singleton<Manager>.Instance.oneStroeAdressFree);
            }
            else
            {
                Application.OpenURL(Singleton<Manager>.Instance.oneStroeAdressPaid);
            }
        }
    }

    /// <summary>
    /// Toggles the review window. Closing it stores the current prompt's key as false, so the
    /// prompt counts as shown but the next prompt can still open.
    /// </summary>
    public void OpenReview()
    {
        if (!reviewWindow.activeSelf)
        {
            _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.popUp);
            reviewWindow.SetActive(true);
        }
        else
        {
            _soundManager.PlayOneShotFX(Singleton<IntroSoundManager>.Instance.menuClick);
            reviewWindow.SetActive(false);
            ObscuredPrefs.SetBool("Review" + reveiw, false);
        }
    }
	#endregion

	#region FIELD
	#region GAMEOBJECT
	public GameObject _popUp;
	public TextMeshProUGUI _popUpText;
	public Transform everyBtn;
	public Transform settingBtn;
	public Transform achievemnetBtn;
	public Transform linkBtn;
	public GameObject duckchun;
	public GameObject[] _stageSelects = new GameObject[6];
	public GameObject noticeWindow;
	public GameObject settingWindow;
	public GameObject languageWindow;
	public GameObject recordWindow;
	public GameObject homePageWindow;
	public Sprite[] storeTabSprite;
	public GameObject playStoreWindow;
	public Transform playStoreCrystalWindow;
	public GameObject[] playStorePurchaseWindow;
	public TextMeshProUGUI playStoreAdsText;
	public GameObject appStoreWindow;
	public Transform appStoreCrystalWindow;
	public GameObject[] appStorePurchaseWindow;
	public TextMeshProUGUI appStoreAdsText;
	public GameObject nicknameWindow;
    public GameObject reviewWindow;
	public GameObject exitWindow;

	#region TITLE
	public CanvasGroup _titleGroup;
	public CanvasGroup _buttonGroup;
	public CanvasGroup _infomationGroup;
	#endregion
	#region Black
	/// <summary>
	/// Index 0 holds the player's own maps, 1 random maps and 2 the friend search, matching the tab
	/// numbers used by ZoomInBlackSection and BlackTab.
	/// </summary>
	public CanvasGroup[] _blackSectionGroup;
	public CanvasGroup _blackButtonGroup;
	public GameObject resetMapnamePopup;
	public GameObject skinPurchasePopup;
	public TextMeshProUGUI skinPurchaseInfoText;
	public TextMeshProUGUI skinPurchasePirceText;
	public GameObject purchaseSlotPopup;
	public TextMeshProUGUI purchaseSlotPopUpText;
	public GameObject[] myCard;
	public GameObject[] lockCard;
	public RawImage[] _myMapThumbnails;
	public GameObject[] _myMapThumbnailEmptys;
	public RawImage[] _randomThumbnails;
	public GameObject[] _randomThumbnailEmptys;
	public RawImage _friendThumbnails;
	public GameObject _friendThumbnailEmptys;
	public Sprite[] _blackTabSprites;
	public Image[] _blackTabImages;
	#endregion
	#region Section CameraMove Targets
	public Transform[] _userMapCards;
	bool _isRefresh;
	/// <summary>
	/// The last black-hole tab shown, or -1 after leaving for another map.
	/// </summary>
	int _prevBlackSection;
	#endregion
	#region Top Ui
	public GameObject[] _myFloor;
	public GameObject[] _myLayer;
	#endregion
	#region World
	public CanvasGroup _tierSystemGroup;
	public CanvasGroup _satelliteGroup;
	public CanvasGroup _worldSectionGroup;
	public CanvasGroup _worldButtonGroup;
	public GameObject _outherMapGroup;
	public TextMeshProUGUI planetNameText;
	public Slider planetSlider;
	public TextMeshProUGUI planetTitleText;
	public Slider planetTitleSlider;
	public TextMeshProUGUI blackholeNameText;
	public TextMeshProUGUI satelliteCharacterText;
	public TextMeshProUGUI satelliteCharacterInfoText;
	public TextMeshProUGUI noticeText;
	#endregion
	#endregion

	#region TEXT
	public TextMeshProUGUI crystalText;
	public TextMeshProUGUI crystalPlusText;
	public TextMeshProUGUI satelliteCrystalText;
	public TextMeshProUGUI satellitecrystalPlusText;
	public TextMeshProUGUI stageTitleText;
	public Text[] blackholeMyPlanetText;
	public TextMeshProUGUI[] clearText;
	public Sprite[] mapTierSprite;
	public Image[] mapTierImage;
	public TextMeshProUGUI[] mapFloorText;
	public TextMeshProUGUI[] mapLayerText;
	public TextMeshProUGUI[] mapVoteLikeText;
	public TextMeshProUGUI[] mapVoteUnlikeText;
	public TextMeshProUGUI[] mapVoteHardText;
	public TextMeshProUGUI[] mapVoteEasyText;
	public GameObject friendSearchPopup;
	public GameObject friendCard;
	public Text friendPlanetText;
	public Image friendMapTierImage;
	public TextMeshProUGUI friendMapFloorText;
	public TextMeshProUGUI friendMapLayerText;
	public TextMeshProUGUI friendClearText;
	public TextMeshProUGUI friendMapVoteLikeText;
	public TextMeshProUGUI friendMapVoteUnlikeText;
	public TextMeshProUGUI friendMapVoteHardText;
	public TextMeshProUGUI friendMapVoteEasyText;
	public Slider[] mapTierSystemSlider;
	public TextMeshProUGUI[] mapTierSystemNowCrystalText;
	#endregion

	#region Level
	public Image[] selectLevels;
	public TextMeshProUGUI[] selectLevelText;
	public Sprite[] selectLevelEasySprite;
	public Sprite[] selectLevelNormalSprite;
	public Sprite[] selectLevelHardSprite;
	/// <summary>
	/// True while a section reward panel is open; see ShowStageReward.
	/// </summary>
	private bool openReward;
	#endregion

	#region Sprite
	public Sprite[] achievementSprite = new Sprite[2];

	#region REWARD
	public GameObject grassReward;
	public GameObject[] grassLevelReward;
	public GameObject desertReward;
	public GameObject[] desertLevelReward;
	public GameObject jungleReward;
	public GameObject[] jungleLevelReward;
	public GameObject lavaReward;
	public GameObject[] lavaLevelReward;
	public GameObject iceReward;
	public GameObject[] iceLevelReward;
	public GameObject chaosReward;
	public GameObject[] chaosLevelReward;
	#endregion
	#endregion

	#region Section 1
	/// <summary>
	/// Each entry is a stage root whose children follow the index order read in GetComponents.
	/// </summary>
	public Transform[] grassStage = new Transform[8];

	private GameObject[] grassStageAura = new GameObject[8];
	private GameObject[] grassStageOpen = new GameObject[8];
	private GameObject[] grassStageLock = new GameObject[8];
	private GameObject[] grassStageEasy = new GameObject[8];
	private GameObject[] grassStageNormal = new GameObject[8];
	private GameObject[] grassStageHard = new GameObject[8];
	private Image[] grassStageOutLine = new Image[8];
	private TextMeshProUGUI[] grassStageText = new TextMeshProUGUI[8];
	private TextMeshProUGUI[] grassStageNameText = new TextMeshProUGUI[8];
	/// <summary>
	/// [NonSerialized] keeps these public arrays out of Unity serialization; GetComponents fills
	/// them at runtime.
	/// </summary>
	[NonSerialized]
	public Image[] grassStageReward = new Image[8];
	[NonSerialized]
	public TextMeshProUGUI[] grassStageRewardText = new TextMeshProUGUI[8];
	#endregion
	#region Section 2
	public Transform[] desertStage = new Transform[8];

	private GameObject[] desertStageAura = new GameObject[8];
	private GameObject[] desertStageOpen = new GameObject[8];
	private GameObject[] desertStageLock = new GameObject[8];
	private GameObject[] desertStageEasy = new GameObject[8];
	private GameObject[] desertStageNormal = new GameObject[8];
	private GameObject[] desertStageHard = new GameObject[8];
	private Image[] desertStageOutLine = new Image[8];
	private TextMeshProUGUI[] desertStageText = new TextMeshProUGUI[8];
	private TextMeshProUGUI[] desertStageNameText = new TextMeshProUGUI[8];
	[NonSerialized]
	public Image[] desertStageReward = new Image[8];
	[NonSerialized]
	public TextMeshProUGUI[] desertStageRewardText = new TextMeshProUGUI[8];
	#endregion
	#region Section 3
	public Transform[] jungleStage = new Transform[8];

	private GameObject[] jungleStageAura = new GameObject[8];
	private GameObject[] jungleStageOpen = new GameObject[8];
	private GameObject[] jungleStageLock = new GameObject[8];
	private GameObject[] jungleStageEasy = new GameObject[8];
	private GameObject[] jungleStageNormal = new GameObject[8];
	private GameObject[] jungleStageHard = new GameObject[8];
	private Image[] jungleStageOutLine = new Image[8];
	private TextMeshProUGUI[] jungleStageText = new TextMeshProUGUI[8];
	private TextMeshProUGUI[] jungleStageNameText = new TextMeshProUGUI[8];
	[NonSerialized]
	public Image[] jungleStageReward = new Image[8];
	[NonSerialized]
	public TextMeshProUGUI[] jungleStageRewardText = new TextMeshProUGUI[8];
	#endregion
	#region Section 4
	public Transform[] lavaStage = new Transform[8];

	private GameObject[] lavaStageAura = new GameObject[8];
	private GameObject[] lavaStageOpen = new GameObject[8];
	private GameObject[] lavaStageLock = new GameObject[8];
	private GameObject[] lavaStageEasy = new GameObject[8];
	private GameObject[] lavaStageNormal = new GameObject[8];
	private GameObject[] lavaStageHard = new GameObject[8];
	private Image[] lavaStageOutLine = new Image[8];
	private TextMeshProUGUI[] lavaStageText = new TextMeshProUGUI[8];
	private TextMeshProUGUI[] lavaStageNameText = new TextMeshProUGUI[8];
	[NonSerialized]
	public Image[] lavaStageReward = new Image[8];
	[NonSerialized]
	public TextMeshProUGUI[] lavaStageRewardText = new TextMeshProUGUI[8];
	#endregion
	#region Section 5
	public Transform[] iceStage = new Transform[6];

	private GameObject[] iceStageAura = new GameObject[6];
	private GameObject[] iceStageOpen = new GameObject[6];
	private GameObject[] iceStageLock = new GameObject[6];
	private GameObject[] iceStageEasy = new GameObject[6];
	private GameObject[] iceStageNormal = new GameObject[6];
	private GameObject[] iceStageHard = new GameObject[6];
	private Image[] iceStageOutLine = new Image[6];
	private TextMeshProUGUI[] iceStageText = new TextMeshProUGUI[6];
	private TextMeshProUGUI[] iceStageNameText = new TextMeshProUGUI[6];
	[NonSerialized]
	public Image[] iceStageReward = new Image[6];
	[NonSerialized]
	public TextMeshProUGUI[] iceStageRewardText = new TextMeshProUGUI[6];
	#endregion
	#region Section 6
	public Transform[] chaosStage = new Transform[5];

	private GameObject[] chaosStageAura = new GameObject[5];
	private GameObject[] chaosStageOpen = new GameObject[5];
	private GameObject[] chaosStageLock = new GameObject[5];
	private GameObject[] chaosStageEasy = new GameObject[5];
	private GameObject[] chaosStageNormal = new GameObject[5];
	private GameObject[] chaosStageHard = new GameObject[5];
	private Image[] chaosStageOutLine = new Image[5];
	private TextMeshProUGUI[] chaosStageText = new TextMeshProUGUI[5];
	private TextMeshProUGUI[] chaosStageNameText = new TextMeshProUGUI[5];
	[NonSerialized]
	public Image[] chaosStageReward = new Image[5];
	[NonSerialized]
	public TextMeshProUGUI[] chaosStageRewardText = new TextMeshProUGUI[5];
	#endregion

	#region BUTTON
	private Button[] grassStageBtn = new Button[8];
	private Button[] desertStageBtn = new Button[8];
	private Button[] jungleStageBtn = new Button[8];
	private Button[] lavaStageBtn = new Button[8];
	private Button[] iceStageBtn = new Button[6];
	private Button[] chaosStageBtn = new Button[5];
	#endregion

	#region Object
	public Transform _title;
	public Transform _camera;
	public Transform _lightTransform;
	public Transform _sectionTitle;
	public Transform _sectionIcons;
	public Transform _sectionButtons;
	public Transform _sectionLevel;
	public Transform _bottomButtons;
	public Transform copyright;
	public Transform _blackGroupComponent;
	public Transform _blackTierComponent;
	#endregion

	#region Manager
	User _user;
	Manager _manager;
	SoundManager _soundManager;
	StageManager _stageManager;
	MyEveryPlay _myEveryplay;
	#endregion
	#region MyCamera
	private MyCamera _myCamera;
	#endregion
	#region Section
	/// <summary>
	/// Per-section camera data for indices 0 to 5, filled by InitSection.
	/// </summary>
	Vector3[] _sectionRotate = new Vector3[6];
	Vector3[] _sectionPosition = new Vector3[6];
	float[] _sectionFOV = new float[6];
	#endregion
	#region Intro Variable
	IntroMode _mode = IntroMode.ZoomOut;
	/// <summary>
	/// -1 or the focused section, 0 to 5.
	/// </summary>
	int _currentSection;
	bool _onDrag;
	float _uiFadeSpeed;
	bool _screenTouch;
	bool openPurchase = false;
	/// <summary>
	/// Which review prompt, 1 to 3, is open; it is appended to the 'Review' prefs key.
	/// </summary>
	int reveiw;
	#endregion
	#region GamePlay Variable
	/// <summary>
	/// Awake clears this flag, and once it is set ResetSelectedButton leaves the stage selection
	/// alone.
	/// </summary>
	[NonSerialized]
	public bool gameStart;
	#endregion

	#region Title Text
	public Image _titleImage;
	#endregion
	#region Touch Text
	public TextMeshProUGUI _touchText;
	#endregion
	#region ID Text
	public TextMeshProUGUI idText;
	#endregion
	#region VER Text
	public TextMeshProUGUI verText;
	#endregion
	#region WAIT Text
	public TextMeshProUGUI waitText;
	#endregion
	#region Nickname
	public InputField friendNickNameInput;
	public InputField nicknameInputField;
	public TextMeshProUGUI nicknameNotice;
	public Button nicknameButton;
	#endregion
	#endregion

	#region GetStageName & GetRewardHas

	/// <summary>
	/// Filled in Awake from the four arrays below and indexed by (int)Section in ZoomInSection, so
	/// each array's order must follow that index.
	/// </summary>
	Dictionary<string, string[]> stageTitles = new Dictionary<string, string[]>();

	string[] stageTitle_K = new string[]
	{
		"초원의 땅", "위대한 사막", "습한 정글", "높은 화산", "얼어붙은 대지", "혼돈의 부유섬"
	};

	string[] stageTitle_J = new string[]
	{
		"草原の大地", "偉大な砂漠", "湿ったジャングル", "高い火山", "凍ってしまった大地", "浮遊島"
	};

	string[] stageTitle_U = new string[]
	{
		"The prairie", "The great desert", "The wet jungle", "The high volcano", "Frozen island", "Floating island"
	};

	string[] stageTitle_C = new string[]
	{
		"草原之地", "伟大的沙漠", "潮湿的丛林", "高的火山", "冻结的大地", "漂浮岛"
	};

	/// <summary>
	/// One colour per section index 0 to 5, used for the selected stage and difficulty highlights.
	/// </summary>
	public Color[] sectionColor = new Color[]
	{
		new Color(0.1f, 0.9f, 0), new Color(0.95f, 0.8f, 0.635f), new Color(0.415f, 0.94f, 0.725f), new Color(1, 0.41f, 0.35f), new Color(0.55f, 1, 1), new Color(0.517f, 0.37f, 0.867f)
	};

    /// <summary>
    /// ObscuredInt keeps the value in obscured form in memory rather than as a plain int.
    /// </summary>
    ObscuredInt _slotPrice = 500;
	#endregion

	/// <summary>
	/// Entries 0 to 5 are the per-section clear percentages and entry 6 is the overall one;
	/// InitSection rewrites all seven.
	/// </summary>
	float[] stageClearRate = new float[7];

	#region WORLD MAP
	/// <summary>
	/// Per-section stage button groups and icon groups, faded by ActiveStageButton, ZoomInSection
	/// and ZoomOutSection.
	/// </summary>
	public CanvasGroup[] _stageGroup = new CanvasGroup[6];
	public CanvasGroup[] _stageIcons = new CanvasGroup[6];
	#endregion

	#region GAMEPLAY MODE
	public Text[] randomPlanetText = new Text[3];
	public Image[] randomMapTierImage = new Image[3];
	public TextMeshProUGUI[] randomMapFloorText = new TextMeshProUGUI[3];
	public TextMeshProUGUI[] randomMapLayerText = new TextMeshProUGUI[3];
	public TextMeshProUGUI[] randomClearText = new TextMeshProUGUI[3];
	public TextMeshProUGUI[] randomMapVoteLikeText = new TextMeshProUGUI[3];
	public TextMeshProUGUI[] randomMapVoteUnlikeText = new TextMeshProUGUI[3];
	public TextMeshProUGUI[] randomMapVoteHardText = new TextMeshProUGUI[3];
	public TextMeshProUGUI[] randomMapVoteEasyText = new TextMeshProUGUI[3];
	#endregion
}
