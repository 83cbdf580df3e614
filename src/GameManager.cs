/*
 * Runs one stage scene. Start creates any missing manager singletons, finds the two characters and
 * caches the start, clear and stage-name UI, then starts the MyUpdate coroutine. Each frame,
 * MyUpdate sends input to one of two paths: camera dragging and tile picking (BasicControl and
 * ClickGround), or swipe steps in jump mode (JumpModeControl). It also drives the pen gauge and
 * the load cooldown, and it detects the moment both characters have cleared. Flags such as
 * gameStart, moveEnable, pause and _isLoading, together with the player, trigger and clickedNode
 * references, are shared state that these paths and outside scripts read and write through the
 * singleton. Save and LoadPaid raise OnSave and OnLoad, which snapshot and restore pen capacity,
 * while the post-clear buttons fade out and load the next scene through the Loading scene.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Diagnostics;

/// <summary>
/// Derives from Singleton&lt;GameManager&gt;, so other scripts reach this component as
/// Singleton&lt;GameManager&gt;.Instance; BasicControl uses that same path when it recenters on
/// playerTransform.
/// </summary>
public class GameManager : Singleton<GameManager> {
    /// <summary>
    /// Tutorial events are raised only when _tutorial is set and its runtime type name contains a
    /// given stage label. Most are also guarded by a one-shot flag that Start resets. They are
    /// invoked without a null check, so a tutorial that reaches one of these points must have
    /// subscribed to it.
    /// </summary>
    public delegate void TutorialEvent();
    public event TutorialEvent OnTouchGround;
    public event TutorialEvent OnDrawWall;
    public event TutorialEvent OnGoalEnd;
    public event TutorialEvent OnJumpMode;
    public event TutorialEvent OnDuckchun;
    public event TutorialEvent OnShadow;
    public event TutorialEvent OnLoadButton;
    public event TutorialEvent OnSaveScroll;

    /// <summary>
    /// RegisterEvent attaches SaveInformation and LoadInformation to these events. Save raises
    /// OnSave right away; LoadPaid raises OnLoad only when the load-effect material tween
    /// completes.
    /// </summary>
    public delegate void SaveEvent();
    public event SaveEvent OnSave;
    public event SaveEvent OnLoad;

    /// <summary>
    /// Carries the number passed to Save. No handler in this class subscribes to it, yet Save
    /// invokes it without a null check, so a save point object must be listening before Save runs.
    /// </summary>
    public delegate void SavePointEvent(int number);
    public event SavePointEvent OnSavePoint;

    // Cashing
    private Manager _manager;
    /// <summary>
    /// These cached singletons are assigned in Start only after any missing manager objects have
    /// been created, so they are valid from then on.
    /// </summary>
    private StageManager _stageManager;
    private MyEveryPlay _myEveryPlay;

    // 객체
    [System.NonSerialized] public GameObject player;
    /// <summary>
    /// The player, playerClass and playerTransform fields always describe the character currently
    /// under control. Start points them at mongdang when they are unset, and CharacterSwap switches
    /// all three together.
    /// </summary>
    [System.NonSerialized] public Player playerClass;
    [System.NonSerialized] public Transform playerTransform;

    /// <summary>
    /// Can be assigned in the inspector; otherwise Start looks it up by the "Mongdang" tag. Start
    /// reads mongdangTransform unconditionally, so a scene without this character fails during
    /// Start.
    /// </summary>
    public GameObject mongdang;
    [System.NonSerialized] public Player mongdangClass;
    [System.NonSerialized] public Transform mongdangTransform;

    /// <summary>
    /// Start looks this up by the "Duckchun" tag and then by the "MongdangShadow" tag. When neither
    /// is found, the swap button is hidden and duckchunClear is preset, so the clear check waits
    /// only on mongdang.
    /// </summary>
    public GameObject duckchun;
    [System.NonSerialized] public Player duckchunClass;
    [System.NonSerialized] public Transform duckchunTransform;

    public Camera mainCam, jumpModeCam;
    public Canvas uiCanvas, backgroundCanvas;
    /// <summary>
    /// The grid node under the last object ClickGround accepted. TriggerOn reads it to check
    /// whether that node is next to the player.
    /// </summary>
    public Node clickedNode;
    /// <summary>
    /// target is the object hit by the last accepted tap and is null after a tap that hits nothing;
    /// double-tap focusing needs it to be null. trigger is the object whose action icons are shown
    /// and which receives the TriggerOnN messages.
    /// </summary>
    [System.NonSerialized] public GameObject target;
    [System.NonSerialized] public GameObject trigger;
    /// <summary>
    /// Remembers the last selected trigger, so that choosing a different one can remove its outline
    /// and hide the action icons first.
    /// </summary>
    [System.NonSerialized] private GameObject _prevTouchTrigger;
    public GameObject wayPoint;

    // UI
    public GameObject startUI;
    /// <summary>
    /// Faded out by GameStart. blocksRaycasts is switched off at the start of the fade, so taps
    /// pass through while it disappears.
    /// </summary>
    private CanvasGroup startUIGroup;
    private Image _startUIButtonImage;
    private Image _startUIImage;
    private TextMeshProUGUI _startStageText;
    private TextMeshProUGUI _startLevelText;
    private TextMeshProUGUI _startHintText;
    private TextMeshProUGUI _startRewardText;
    private TextMeshProUGUI _startReadyText;
    
    private Image _lineUp;
    private Image _lineDown;

    /// <summary>
    /// The "forMapPlay" fields are legacy Text components, filled only in the MapRegist and MapPlay
    /// scenes. The TextMeshPro fields above serve regular stages.
    /// </summary>
    private Text _startStageTextforMapPlay;
    private Text _startHintTextforMapPlay;

    private GameObject _solutionObject;
    private Button _solutionButton;

    /// <summary>
    /// clearUI is activated, and its group faded in over 1 s, when MyUpdate first sees both clear
    /// flags set.
    /// </summary>
    public GameObject clearUI;
    [System.NonSerialized] public CanvasGroup clearUIGroup;
    private TextMeshProUGUI _clearStageText;
    private TextMeshProUGUI _clearLevelText;
    private TextMeshProUGUI _clearRewardText;
    private Text _clearStageTextforMapPlay;
    private Text _clearHintTextforMapPlay;
    private Image _clearThumbnail;
    /// <summary>
    /// The third child of _loadUI is the load button. Whether _loadUI was active at Start is kept
    /// in _loadEnable, which decides whether it is shown again when jump mode ends.
    /// </summary>
    public GameObject _loadUI;
    /// <summary>
    /// Becomes true at the first Save. Until then MyUpdate leaves loadText untouched and
    /// ActiveLoadButton(true) does nothing.
    /// </summary>
    private bool _isSave;
    private bool _loadEnable;
    private string _text = string.Empty;

    public Transform stageNameUI;
    private TextMeshProUGUI _stageNameText;
    private Text _stageNameTextforMapPlay;

    public Button pauseBtn;
    public Button penBtn;
    /// <summary>
    /// penCapacityTxt is looked up under penBtn when it is not assigned. penMask slides upward in
    /// proportion to the remaining ink time, measured from the rest position that LayoutSetting
    /// stores in penMaskLocalPosition.
    /// </summary>
    public TextMeshProUGUI penCapacityTxt;
    public Image penImage;
    public Image penValue;
    private Vector3 penMaskLocalPosition;
    public Transform penMask;
    
    public GameObject swapBtnObj;
    public Transform swapFrontGruop;
    public Transform swapBackGruop;

    public GameObject _calculateUI;

    /// <summary>
    /// During a load, loadImage shows a screenshot taken by OnPostRender, and its material's
    /// _EffectAmount is tweened to 1 before OnLoad fires.
    /// </summary>
    public Image loadImage;
    public TextMeshProUGUI loadText;
    private Button _loadButton;
    private Image _loadButtonImage;
    private Material _loadImageMaterial;

    /// <summary>
    /// Opened and closed by Load. While it is open, CheckNetwork rewrites its texts and the state
    /// of its pay button every 0.333 s.
    /// </summary>
    public GameObject savePointPopUp;
    public TextMeshProUGUI savePointPayText;
    public TextMeshProUGUI savePointNoticeText;
    private Image savePointPayImage;
    private Button savePointPayButton;

    public GameObject _solutionPopUp;
    private TextMeshProUGUI _solutionNoticeText;
    private Image _solutionPayImage;
    private Button _solutionPayButton;

    // 변수 [체크]
    [System.NonSerialized] public bool gameStart;
    /// <summary>
    /// MyUpdate handles gameplay input only while gameStart and moveEnable are true and pause,
    /// _isSectionStory and _isLoading are all false. gameStart is set by GameStart, or at once in
    /// scenes whose name contains "GoTo".
    /// </summary>
    [System.NonSerialized] public bool moveEnable;
    /// <summary>
    /// The stage counts as cleared once both flags are true. Only duckchunClear is set here, in
    /// Start, when there is no second character.
    /// </summary>
    [System.NonSerialized] public bool mongdangClear;
    [System.NonSerialized] public bool duckchunClear;
    [System.NonSerialized] public bool pause;
    /// <summary>
    /// While uiOn is true and a trigger exists, MyUpdate pins the visible action icons above the
    /// trigger's screen position. UIOff clears the flag.
    /// </summary>
    [System.NonSerialized] public bool uiOn;
    [System.NonSerialized] public bool eraserMode;
    /// <summary>
    /// True while a FocusOn or FocusOnPingPong camera move is pending. BasicControl ignores drags
    /// while it is set.
    /// </summary>
    [System.NonSerialized] public bool isfocusing;

    /// <summary>
    /// Selects which character's jump mode MyUpdate checks. CharacterSwap toggles it between
    /// Mongdang and Duckchun.
    /// </summary>
    private PlayerType _curPlayerType;
    private Ray ray;
    private RaycastHit hit;

    /// <summary>
    /// zoom is only read in this class: while it is true, BasicControl ignores drags and taps.
    /// dragOver is set when a drag tries to leave the camera limits, and the release then tweens
    /// the camera back inside.
    /// </summary>
    [System.NonSerialized] public bool zoom;
    [System.NonSerialized] public bool dragOver;
    /// <summary>
    /// drag turns true once the pointer has moved past the threshold. focus marks the first tap of
    /// a possible double tap. uiClick marks a press that began over UI; it suppresses dragging and
    /// ground picking until a release clears it.
    /// </summary>
    private bool drag;
    private bool focus;
    private bool uiClick;

    // 변수 [Int, float, Vector3]
    // 이동값
    [System.NonSerialized] public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat moveSpeed = 4.8f;
    /// <summary>
    /// In this class these speed values are used only by ConveyorBeltActive, to scale how fast the
    /// belt texture scrolls.
    /// </summary>
    [System.NonSerialized] public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat moveSpeedRate = 1f;
    /// <summary>
    /// Camera x/z bounds for dragging. Forward and right start at infinity, so they stay open until
    /// something assigns them; back and left are fixed at -30.
    /// </summary>
    public float limitForward = Mathf.Infinity;
    public float limitRight = Mathf.Infinity;
    private float limitBack = -30f;
    private float limitLeft = -30f;
    private Vector3 dragNextPosition;
    private Vector3 prevClickPos;
    private Vector3 curClickPos;
    private Vector3 dragVector;
    /// <summary>
    /// gapY is how far a drag target has drifted from height 50. The drag code adds it back along
    /// cosX and cosZ, so the camera stays on the y = 50 plane.
    /// </summary>
    private float gapY;
    /// <summary>
    /// Time of the first tap of a possible double tap, compared against doubleClickDelay.
    /// </summary>
    private float clickTime;
    /// <summary>
    /// Cosines of the main camera's yaw and pitch, computed in Start. BasicControl uses them to
    /// turn a height drift into an x/z shift.
    /// </summary>
    private float cosX;
    private float cosZ;

    // Jump Move Variables
    private bool jumpSwipe;
    /// <summary>
    /// distanceX and distanceY hold the pointer movement in pixels since the previous frame of the
    /// press. jumpSwipe is set once a swipe has started a move and cleared on release, so one press
    /// makes at most one step.
    /// </summary>
    private float distanceX;
    private float distanceY;

    // 튜토리얼
    public Tutorial _tutorial;
    /// <summary>
    /// _tutorial, assigned in the inspector, is matched by its type name. These flags make each
    /// tutorial milestone event fire at most once per scene.
    /// </summary>
    private bool _isEndDrawWall;
    private bool _isEndGoal;
    private bool _isJumpMode;
    private bool _isDuckchun;
    private bool _isShadow;
    private bool _isSaveScroll;

    // 스테이지 리셋
    [System.NonSerialized] public bool stageClear;
    /// <summary>
    /// Start captures the respawn positions from where the characters sit when the scene opens.
    /// stageClear, set once by MyUpdate, blocks BasicControl and ClickGround afterwards.
    /// </summary>
    [System.NonSerialized] public Vector3 mongdangRespawnPos;
    [System.NonSerialized] public Vector3 duckchunRespawnPos;
    /// <summary>
    /// A second tap must be released within this many seconds of the first release to count as a
    /// double tap.
    /// </summary>
    private float doubleClickDelay = 0.2f;

    // UI 레이아웃 크기
    [System.NonSerialized] public float rateW;
    /// <summary>
    /// rateW and rateH are the Manager's reference screen size divided by the real screen size.
    /// They scale the start UI and turn screen-space offsets into canvas units for the action
    /// icons.
    /// </summary>
    [System.NonSerialized] public float rateH;

    // Pen 기능
    [System.NonSerialized] public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt penCapacity;

    // Highlight
    private Highlight _waterHighlight;
    /// <summary>
    /// These highlights are registered by stage objects through the setters below. UIOff switches
    /// off the rim colour of the inkpot, the rain altar and every registered golem.
    /// </summary>
    private Highlight _inkpotHighlight;
    private List<Highlight> _altarHighlight = new List<Highlight>();
    private Highlight _rainAltarHighlight;
    private List<Highlight> _golemHightlight = new List<Highlight>();
    /// <summary>
    /// The conveyor belt material whose main texture offset ConveyorBeltActive scrolls.
    /// </summary>
    private Material _conveyorBeltMaterial;

    /// <summary>
    /// Reset and started when the start UI finishes fading out. While gameplay input runs, MyUpdate
    /// reports its elapsed seconds to AchievementManager every frame.
    /// </summary>
    [System.NonSerialized] public System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

    // Section Story (중간 스토리)
    [System.NonSerialized] public bool _isSectionStory;

    // 카메라 무빙
    public Sprite[] penSprite = new Sprite[2];
    /// <summary>
    /// The main camera's position and orthographic size at Start. ClearZoomOut tweens back to them
    /// after a clear.
    /// </summary>
    private Vector3 cameraZoomOutPosition;
    private float cameraZoomOutSize;
    /// <summary>
    /// While tempCameraFix is true, FocusOn and FocusOnPingPong do nothing. It is cleared by drags
    /// and swaps and restored from _cameraFix when a focus tween finishes.
    /// </summary>
    [System.NonSerialized] public bool tempCameraFix;
    /// <summary>
    /// _cameraFix is set through SetCameraFix. When it is true, releasing a drag tweens the camera
    /// back onto the player. cameraPingPong is read by FocusOnPingPong but never assigned here.
    /// </summary>
    private bool _cameraFix;
    private bool cameraPingPong;

    [System.NonSerialized] public List<int[]> portalIndexList = new List<int[]>();
    [System.NonSerialized] public List<Wall[]> portalList = new List<Wall[]>();
    [System.NonSerialized] public List<int> selectPortalIndexList = new List<int>();
    [System.NonSerialized] public List<Wall> selectPortalList = new List<Wall>();

    // SwapBtn
    [System.NonSerialized] public Button[] swapBtns = new Button[2];
    /// <summary>
    /// Start takes the Button components of these images into swapBtns. LayoutSetting disables
    /// those buttons and GameStart enables them.
    /// </summary>
    public Image[] swapImage = new Image[2];
    /// <summary>
    /// ui and disableUI hold the action icons placed above the selected trigger. UIOff deactivates
    /// every entry, so no slot may be left empty.
    /// </summary>
    public GameObject[] ui = new GameObject[9];     // 기본 ui
    public GameObject[] disableUI = new GameObject[2];      // 비활성화 ui

    // Load(로드 기능)
    [System.NonSerialized] public bool _isLoading;
	/// <summary>
	/// Load cooldown in seconds. LoadPaid sets it to 60 and MyUpdate subtracts Time.deltaTime each
	/// frame. While it is positive, Load and CheckNetwork show a countdown and grey out the pay
	/// button. _isLoading, declared just above, pauses gameplay input while the load popup or the
	/// load effect is active.
	/// </summary>
	private float loadTimer;
	
    // Ingame Data Save (게임 중 혼용 데이타 저장)
    private ValueRepository<int> _repository = new ValueRepository<int>();

    #region Getter, Setter
    public void SetWaterHighlight(Highlight waterHighlight)
    {
        _waterHighlight = waterHighlight;
    }

    public Highlight GetWaterHighlight()
    {
        return _waterHighlight;
    }

    public void SetInkPotHighlight(Highlight inkpotHighlight)
    {
        _inkpotHighlight = inkpotHighlight;
    }

    public Highlight GetInkPotHighlight()
    {
        return _inkpotHighlight;
    }

    public void AddAltarHighlight(Highlight altarHighlight)
    {
        _altarHighlight.Add(altarHighlight);
    }

    /// <summary>
    /// Indexes highlights in the order AddAltarHighlight registered them. An index outside that
    /// range throws ArgumentOutOfRangeException.
    /// </summary>
    public Highlight GetAltarHighlight(int number)
    {
        return _altarHighlight[number];
    }

    public void SetRainAltarHighlight(Highlight rainAltarHighlight)
    {
        _rainAltarHighlight = rainAltarHighlight;
    }

    public Highlight GetRainAltarHighlight()
    {
        return _rainAltarHighlight;
    }

    public void SetConveyorBeltMaterial(Material conveyorBeltHighlight)
    {
        _conveyorBeltMaterial = conveyorBeltHighlight;
    }

    public Material GetConveyorBeltMaterial()
    {
        return _conveyorBeltMaterial;
    }

    /// <summary>
    /// Golem highlights only accumulate; UIOff iterates all of them.
    /// </summary>
    public void AddGolemHighlight(Highlight golemHighlight)
    {
        _golemHightlight.Add(golemHighlight);
    }

    public GameObject GetSolutionObject()
    {
        return _solutionObject;
    }

    /// <summary>
    /// Does not affect tempCameraFix directly. The new value is copied there when the next focus
    /// tween completes or a drag is released.
    /// </summary>
    public void SetCameraFix(bool fix)
    {
        _cameraFix = fix;
    }

    public void SetLoadTimer(float timer)
    {
        loadTimer = timer;
    }

    public float GetLoadTimer()
    {
        return loadTimer;
    }
    #endregion

    /// <summary>
    /// The order of steps matters. Missing singletons are created before they are cached, UI is
    /// cached before LayoutSetting scales it, and RegisterEvent and MyUpdate come last, so the loop
    /// only ever sees initialized state.
    /// </summary>
    void Start()
    {
        // Manager Play
        if(Singleton<Manager>.Instance == null)
        {
            // Any missing manager singleton is created on a new GameObject, so the Instance
            // lookups below succeed even when the scene is opened on its own. MyEveryPlay is added
            // on the same object as Manager.
            GameObject tempManager = new GameObject();
            tempManager.AddComponent<Manager>();
            tempManager.AddComponent<MyEveryPlay>();
            tempManager.name = "Manager";
        }

        // AppInfo Play
        if(Singleton<AppInfomation>.Instance == null)
        {
            GameObject tempObject = new GameObject();
            tempObject.AddComponent<AppInfomation>();
            tempObject.name = "AppInfomation";
        }

        // StageManager Play
        if(Singleton<StageManager>.Instance == null)
        {
            GameObject tempObject = new GameObject();
            tempObject.AddComponent<StageManager>();
            tempObject.name = "StageManager";
        }

        // User Play
        if(Singleton<User>.Instance == null)
        {
            GameObject tempObject = new GameObject();
            tempObject.AddComponent<User>();
            tempObject.name = "User";
        }

        _manager = Singleton<Manager>.Instance;
        _stageManager = Singleton<StageManager>.Instance;
        _myEveryPlay = Singleton<MyEveryPlay>.Instance;

        // Scenes whose name contains "GoTo" start gameplay immediately, with no start UI. They are
        // flagged as section-story scenes, which skip input handling, waypoints and zoom tweens.
        if(SceneManager.GetActiveScene().name.Contains("GoTo"))
        {
            gameStart = true;
            moveEnable = true;
            _isSectionStory = true;
        }
        else
            _isSectionStory = false;
        
        _prevTouchTrigger = null;
        #region Player Setting
            // Inspector assignments win; tag lookups only fill fields that are still null.
            if (mongdang == null)
                mongdang = GameObject.FindWithTag("Mongdang");

            if(mongdang != null)
            {
                mongdangClass = mongdang.GetComponent<Player>();
                mongdangTransform = mongdang.transform;
            }

            // FindWithTag throws UnityException when a tag is not defined in the project. The
            // empty catches let the lookup fall through to the next tag instead of aborting Start.
            if (duckchun == null)
                try{duckchun = GameObject.FindWithTag("Duckchun");}catch{}

            if (duckchun == null)
                try{duckchun = GameObject.FindWithTag("MongdangShadow");}catch{}

            if(duckchun != null)
            {
                duckchunClass = duckchun.GetComponent<Player>();
                duckchunTransform = duckchun.transform;
            }

            // The controlled character defaults to mongdang unless another script set these fields
            // before Start.
            if (player == null)
                player = mongdang;

            if (playerClass == null)
                playerClass = mongdangClass;

            if (playerTransform == null)
                playerTransform = mongdangTransform;
        #endregion
       
        // Start and clear UI exist only outside "GoTo" scenes, so all the UI caching is skipped
        // there.
        if(!SceneManager.GetActiveScene().name.Contains("GoTo"))
        {
        #region UI Setting
            Transform StartUIChild = startUI.transform;
            Transform tempChild = clearUI.transform;

            startUIGroup = startUI.GetComponent<CanvasGroup>();
            clearUIGroup = clearUI.GetComponent<CanvasGroup>();

            _startUIButtonImage = StartUIChild.FindChild("Button").GetComponent<Image>();
            _startUIImage = StartUIChild.FindChild("Image").GetComponent<Image>();
            
            // Regular stages use TextMeshPro children; MapRegist and MapPlay use legacy Text
            // children with the same names.
            if(SceneManager.GetActiveScene().name != "MapRegist" && SceneManager.GetActiveScene().name != "MapPlay")
            {
                _stageNameText = stageNameUI.GetComponentInChildren<TextMeshProUGUI>();
                _startStageText = StartUIChild.Find("StageText").GetComponent<TextMeshProUGUI>();
                _startLevelText = StartUIChild.Find("LevelText").GetComponent<TextMeshProUGUI>();
                _startHintText = StartUIChild.Find("HintText").GetComponent<TextMeshProUGUI>();
                _startRewardText = StartUIChild.Find("RewardText").GetComponent<TextMeshProUGUI>();
                _startReadyText = StartUIChild.Find("ReadyText").GetComponent<TextMeshProUGUI>();

                _lineUp = StartUIChild.FindChild("LineUp").GetComponent<Image>();
                _lineDown = StartUIChild.FindChild("LineDown").GetComponent<Image>();

                _clearStageText = tempChild.Find("StageText").GetComponent<TextMeshProUGUI>();
                _clearLevelText = tempChild.Find("LevelText").GetComponent<TextMeshProUGUI>();
                _clearRewardText = tempChild.Find("RewardText").GetComponent<TextMeshProUGUI>();

                // Thumbnail and Solution are optional children. If any lookup in this block
                // throws, the rest is skipped silently, including the analytics start or retry
                // report.
                try{
                    _clearThumbnail = tempChild.Find("Thumbnail").GetComponent<Image>();

                    _solutionObject = stageNameUI.FindChild("Solution").gameObject;
                    _solutionNoticeText = _solutionObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    _solutionButton = _solutionObject.GetComponent<Button>();

                    // Again sets the retry flag before it reloads the scene. The solution button
                    // is shown only on a retry, and the flag is cleared so the next normal load
                    // reports StageStart.
                    if(_manager.GetIsRetry())
                    {
                        _solutionObject.SetActive(true);

                        if(Singleton<MyAnalytics>.Instance != null)
                            Singleton<MyAnalytics>.Instance.StageRetry();

                        _manager.SetIsRetry(false);
                    }
                    else
                    {
                        if(Singleton<MyAnalytics>.Instance != null)
                            Singleton<MyAnalytics>.Instance.StageStart();
                    }
                }catch{}
            }
            else
            {
                if(SceneManager.GetActiveScene().name != "MapRegist")
                    _clearThumbnail = tempChild.Find("Thumbnail").GetComponent<Image>();
                
                _stageNameTextforMapPlay = stageNameUI.GetComponentInChildren<Text>();
                _startStageTextforMapPlay = StartUIChild.Find("StageText").GetComponent<Text>();
                _startHintTextforMapPlay = StartUIChild.Find("HintText").GetComponent<Text>();
                
                _lineUp = StartUIChild.FindChild("LineUp").GetComponent<Image>();
                _lineDown = StartUIChild.FindChild("LineDown").GetComponent<Image>();
                
                _clearStageTextforMapPlay = tempChild.Find("StageText").GetComponent<Text>();
                _clearHintTextforMapPlay = tempChild.Find("HintText").GetComponent<Text>();
            }
        #endregion
        }
        
        // Captured before any movement, so it is the character's placement in the scene.
        mongdangRespawnPos = mongdangTransform.position;
        swapBtns[0] = swapImage[0].GetComponent<Button>();
        swapBtns[1] = swapImage[1].GetComponent<Button>();

        // The pay button components are cached only in scenes that have a save point popup.
        // CheckNetwork and Load rely on them whenever that popup exists.
        if(savePointPopUp != null)
        {
            savePointPayImage = savePointPopUp.transform.FindChild("PayBtn").GetComponent<Image>();
            savePointPayButton = savePointPopUp.transform.FindChild("PayBtn").GetComponent<Button>();
        }

        #region Other Setting
        // With no second character, duckchunClear is preset so the clear check in MyUpdate depends
        // only on mongdang.
        if (duckchun == null)
        {
            swapBtnObj.SetActive(false);
            duckchunClear = true;
        }  
        else
        {
            // The map editor scenes force the swap button visible; elsewhere it keeps its scene
            // state.
            if(SceneManager.GetActiveScene().name == "MapRegist" || SceneManager.GetActiveScene().name == "MapPlay")
                swapBtnObj.SetActive(true);

            duckchunRespawnPos = duckchunTransform.position;
        }     
        
        _isSave = false;
        stageClear = false;
        
        // Scenes without load UI throw here and skip the rest of this block. penCapacityTxt is
        // looked up inside the same try, so it stays unset if an earlier lookup fails.
        try{
            _loadEnable = _loadUI.activeSelf;

            Transform loadUITr = _loadUI.transform;

            if(_loadButton == null)
                _loadButton = loadUITr.GetChild(2).GetComponent<Button>();

            if(_loadButtonImage == null)
                _loadButtonImage = _loadButton.GetComponent<Image>();

            if(_loadImageMaterial == null)
                _loadImageMaterial = loadImage.GetComponent<Image>().material;

            if(penCapacityTxt == null)
                penCapacityTxt = penBtn.transform.FindChild("PenCapacityTxt").GetComponent<TextMeshProUGUI>();
        }
        catch{}

        // Ink Setting
        if (penCapacity == 0)
            penCapacity = 5;
        // A penCapacity that is still zero becomes 5; a nonzero value set before Start is kept and
        // displayed as is.
        UpdatePenCapacity();
        
        // LayoutSetting disables the control buttons until GameStart and, outside "GoTo" scenes,
        // starts the DirectStartUI animation.
        LayoutSetting();
        try{Singleton<Cloud>.Instance.FadeIn(0.5f);}catch{}

        SetStageNameTextChange();
        
        // Stages 1_1 and 1_2 make one of the disabled-state icons fully transparent by setting its
        // alpha to 0.
        if(SceneManager.GetActiveScene().name == "1_1")
        {
            Image UI = disableUI[1].transform.FindChild("UI1").GetComponent<Image>();
            UI.color = new Color(UI.color.r, UI.color.g, UI.color.b, 0.0f);
        }

        if(SceneManager.GetActiveScene().name == "1_2")
        {
            Image UI = disableUI[1].transform.FindChild("UI2").GetComponent<Image>();
            UI.color = new Color(UI.color.r, UI.color.g, UI.color.b, 0.0f);
        }
        #endregion

        #region Tutorial 상태 초기화
        _isEndDrawWall = false;
        _isEndGoal = false;
        _isJumpMode = false;
        _isDuckchun = false;
        _isShadow = false;
        _isSaveScroll = false;
        #endregion

        // 맥스줌인포스
        cameraZoomOutPosition = mainCam.transform.position;
        // The zoom-out reference must be taken here, before any focus tween moves the camera.
        cameraZoomOutSize = mainCam.orthographicSize;

        // Example: a yaw of 45 degrees gives cosX ≈ 0.707, so a unit of height drift shifts the
        // drag target about 0.707 along x.
        cosX = Mathf.Cos(Mathf.Deg2Rad * mainCam.transform.eulerAngles.y);
        cosZ = Mathf.Cos(Mathf.Deg2Rad * mainCam.transform.eulerAngles.x);

        try{Singleton<SoundManager>.Instance.AudioSetting();}catch{}

        // In scene 2_5, holding a press on the title object before the game starts opens the
        // credits; see CreaditCheck.
        if(!gameStart)
        {
            if(SceneManager.GetActiveScene().name.Contains("2_5"))
                StartCoroutine(CreaditCheck(0.0f, true));
        }

        try{loadText.text = string.Empty;}catch{}

        // Handlers are attached before MyUpdate begins, so a Save on the first frame already
        // snapshots pen capacity.
        RegisterEvent();
        StartCoroutine("MyUpdate");
    }

    private void OnDisable()
    {
        // Handlers stay attached when Manager.isEditor is true. Recording stops here only outside
        // MapRegist, once the intro has not started and recording is supported.
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
            ReleaseEvent();
        
        if(SceneManager.GetActiveScene().name != "MapRegist")
        {
            if(_myEveryPlay != null)
            {
                if(!_myEveryPlay.GetIntroStart())
                {
                    if(_manager.GetIsSupportRecording())
                        _myEveryPlay.StopRecording();
                }
            }
        }
    }
    
    /// <summary>
    /// Each call adds another pair of subscriptions, so a second call would make every save and
    /// load run its handler twice.
    /// </summary>
    public void RegisterEvent()
    {
        OnSave += SaveInformation;
        OnLoad += LoadInformation;
    }

    public void ReleaseEvent()
    {
        OnSave -= SaveInformation;
        OnLoad -= LoadInformation;
    }

    #region Setting
    private void LayoutSetting()
    {
        // Both ratios come from the Manager's reference dimensions and the current Screen size.
        rateW = _manager.screenWidth / Screen.width;
        rateH = _manager.screenHeight / Screen.height;

        // Control buttons stay disabled until GameStart enables them, so nothing can be pressed
        // during the start UI.
        pauseBtn.enabled = false;
        penBtn.enabled = false;
        swapBtns[0].enabled = false;
        swapBtns[1].enabled = false;

        // penMaskLocalPosition is captured only on this path, so in "GoTo" scenes the pen gauge's
        // rest position stays at the zero vector.
        if(!SceneManager.GetActiveScene().name.Contains("GoTo"))
        {
            _startUIButtonImage.transform.localScale = new Vector3(rateW, rateH, 1.0f);
            if(SceneManager.GetActiveScene().name != "MapRegist" && SceneManager.GetActiveScene().name != "MapPlay")
            {
                try{
                    _startLevelText.transform.localScale = new Vector3(rateW, rateH, 1.0f);
                    _startHintText.transform.localScale = new Vector3(rateW, rateH, 1.0f);
                    _startRewardText.transform.localScale = new Vector3(rateW, rateH, 1.0f);
                    _startReadyText.transform.localScale = new Vector3(rateW, rateH, 1.0f);

                    _lineUp.transform.localScale = new Vector3(rateW, rateH, 1.0f);
                    _lineDown.transform.localScale = new Vector3(rateW, rateH, 1.0f);
                }catch{}
            }
            else
            {
                try{
                    _startStageTextforMapPlay.transform.localScale = new Vector3(rateW, rateH, 1.0f);
                    _startHintTextforMapPlay.transform.localScale = new Vector3(rateW, rateH, 1.0f);

                    _lineUp.transform.localScale = new Vector3(rateW, rateH, 1.0f);
                    _lineDown.transform.localScale = new Vector3(rateW, rateH, 1.0f);
                }catch{}
            }

            penMaskLocalPosition = penMask.transform.localPosition;

            StartCoroutine("DirectStartUI");
        }
    }

    private IEnumerator DirectStartUI()
    {
        // Timeline: the texts fade in over 2.6 to 3 s. After 1 s the cover image starts a 2 s fade
        // out, and 0.8 s later it stops blocking raycasts and the start button fades in.
        startUI.SetActive(true);

        if(SceneManager.GetActiveScene().name != "MapRegist" && SceneManager.GetActiveScene().name != "MapPlay")
        {
            _manager.MyDOFade(_startStageText, 1.0f, 2.6f);
            _manager.MyDOFade(_startLevelText, 1.0f, 2.6f);

            _manager.MyDOFade(_startReadyText, 1.0f, 2.6f);
            _manager.MyDOFade(_startHintText, 1.0f, 3.0f);

            _lineUp.DOFade(1.0f, 3.0f);
            _lineDown.DOFade(1.0f, 3.0f);

            // Local stages are 1-based, hence the -1. The start reward text fades in only when
            // GetStageClear returns 0; otherwise the clear screen's reward text is hidden.
            if(Singleton<StageManager>.Instance.GetStageClear(_stageManager.GetSelectSection(), _stageManager.GetSelectLevel(), _stageManager.GetSelectLocalStage() - 1) == 0)
                _manager.MyDOFade(_startRewardText, 1.0f, 3.0f);
            else
                _clearRewardText.gameObject.SetActive(false);
        }
        else
        {
            _startStageTextforMapPlay.DOFade(1.0f, 2.6f);
            _startHintTextforMapPlay.DOFade(1.0f, 3.0f);
            
            startUI.transform.FindChild("Icon").GetComponent<Image>().DOFade(1.0f, 3.0f);
            
            _lineUp.DOFade(1.0f, 3.0f);
            _lineDown.DOFade(1.0f, 3.0f);
        }

        yield return new WaitForSeconds(1.0f);
        // The OnComplete callback pins the final alpha exactly, whatever the last tween step left.
        _startUIImage.DOFade(0.0f, 2.0f).OnComplete(() => { _startUIImage.color = new Color(_startUIImage.color.r, _startUIImage.color.g, _startUIImage.color.b, 0f); });

        yield return new WaitForSeconds(0.8f);
        // Switching off raycastTarget lets taps reach the start button, which is fading in beneath
        // it.
        _startUIImage.raycastTarget = false;
        _startUIButtonImage.DOFade(1.0f, 2.0f).OnComplete(() => { _startUIButtonImage.color = new Color(_startUIButtonImage.color.r, _startUIButtonImage.color.g, _startUIButtonImage.color.b, 1f); });
    }


	// 게임 타이틀 게임오브젝트 3초 터치
    private IEnumerator CreaditCheck(float timer, bool check)
    {
        // Each invocation handles one frame, then starts a fresh coroutine carrying the timer and
        // the arm flag. The chain ends once gameStart is true. Holding on a "UI"-tagged collider
        // accumulates Time.deltaTime; at 60 fps, 3 s is about 180 frames, and the next frame of
        // holding starts the credits.
        if(!gameStart)
        {
            float _timer = timer;
            bool _check = check;

            ray = mainCam.ScreenPointToRay(Input.mousePosition);

            // Holding counts only while the credits are not already scrolling and the press is
            // still armed.
            if(Input.GetMouseButton(0) && Physics.Raycast(ray, out hit) && _check && !Singleton<Credit>.Instance.isScrolling)
            {
                // Once the timer reaches 3 s, the next branch fires no matter what tag the press
                // is over.
                if(hit.collider.CompareTag("UI") && _timer < 3.0f)
                    _timer += Time.deltaTime;
                else if(_timer >= 3.0f)
                {
                    Singleton<Credit>.Instance.CreditStart();
                    _timer = 0;
                    _check = false;
                }
                else
                {
                    // Moving off the title object resets the timer and disarms the press, so the
                    // credits need a fresh press held for the full 3 s.
                    _timer = 0;
                    _check = false;
                }
            }
            else if(Input.GetMouseButtonUp(0))
            {
                // Releasing always rearms the press with a zero timer.
                _timer = 0;
                _check = true;
            }
            
            yield return null;
            StartCoroutine(CreaditCheck(_timer, _check));
        }
    }
    #endregion

    // Update Loop
    #region Update
    private IEnumerator MyUpdate()
    {
        // Runs once per frame for the whole scene; `yield return true` at the bottom waits one
        // frame. Each pass handles the load label, gameplay input for the current mode, the pen
        // gauge, the load cooldown and clear detection, in that order.
        while(true)
        {
            // The 1 and 2 number keys call Save(0) and LoadPaid directly, skipping the popup.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                Save(0);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                LoadPaid();
            }

            if (_isSave)
            {
                // While the cooldown runs, the label shows rounded seconds; for example, loadTimer
                // 42.6 shows "- 43". At zero or below, it shows a localized label chosen by
                // country code.
                if (loadTimer <= 0.0f)
                {
                    switch (Singleton<AppInfomation>.Instance.countryCode)
                    {
                        case CountryCode.Korea:
                            loadText.text = "되돌리기";
                            break;

                        case CountryCode.Japan:
                            loadText.text = "戻る";
                            break;

                        case CountryCode.China:
                            loadText.text = "Go back";
                            break;

                        default:
                            loadText.text = "Go back";
                            break;
                    }
                }
                else
                {
                    loadText.text = "- " + Mathf.Round(loadTimer).ToString();
                }
            }

            if(gameStart && moveEnable && !pause && !_isSectionStory && !_isLoading)
            {
                // Reported every frame of active play, as seconds from the stopwatch's
                // milliseconds.
                AchievementManager.Instance.StayStage(sw.ElapsedMilliseconds * 0.001f);
                
                // && binds tighter than ||, so this reads as: the selected character is Mongdang
                // and not in jump mode, or it is Duckchun and not in jump mode.
                if(_curPlayerType == PlayerType.Mongdang && !mongdangClass.GetJumpMode() ||
                _curPlayerType == PlayerType.Duckchun && !duckchunClass.GetJumpMode())
                {
                    // An inactive main camera means the game is just returning from jump mode. The
                    // UI that jump mode hid is restored, and the canvases are pointed back at the
                    // main camera.
                    if(mainCam.gameObject.activeSelf == false)
                    {
                        pauseBtn.gameObject.SetActive(true);
                        penBtn.gameObject.SetActive(true);
                        _loadUI.SetActive(_loadEnable);
                        
                        if(duckchun != null)
                        {
                            swapBtns[0].gameObject.SetActive(true);
                            swapBtns[1].gameObject.SetActive(true);
                        }
                        
                        mainCam.gameObject.SetActive(true);
                        playerClass._selectMark.gameObject.SetActive(true);
                        jumpModeCam.gameObject.SetActive(false);

                        uiCanvas.worldCamera = mainCam;
                        backgroundCanvas.worldCamera = mainCam;
                    }

                    // After a clear, the camera and picking stop, but the action icons below still
                    // follow their trigger.
                    if(!stageClear)
                        BasicControl();
                    
                    if(uiOn && trigger != null)
                    {
                        // The trigger's screen position is taken relative to the screen centre,
                        // scaled into canvas units and raised 100. Example: a 1920x1080 screen,
                        // the trigger at pixel (1060, 640) and both rates at 1 place the icons at
                        // (100, 200).
                        Vector3 pos = mainCam.WorldToScreenPoint(trigger.transform.position) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

                        for(int i=0; i<ui.Length; i++)
                        {
                            if(ui[i].activeSelf == true)
                                ui[i].transform.localPosition = Vector3.Scale(pos, new Vector3(rateW, rateH, 0f)) + (Vector3.up * 100);
                        }
                        for(int i=0; i<disableUI.Length; i++)
                        {
                            if(disableUI[i].activeSelf == true)
                                disableUI[i].transform.localPosition = Vector3.Scale(pos, new Vector3(rateW, rateH, 0f)) + (Vector3.up * 100);
                        }
                    }
                    else if(uiOn && trigger == null)
                        UIOff();
                }
                else if(_curPlayerType == PlayerType.Mongdang && mongdangClass.GetJumpMode() ||
                _curPlayerType == PlayerType.Duckchun && duckchunClass.GetJumpMode())
                {
                    // Entering jump mode is detected by the jump camera still being inactive, so
                    // this setup runs once per entry. The game UI is hidden, and the perspective
                    // camera is placed 17 above the player with its field of view tweened from 30
                    // to 60.
                    if(jumpModeCam.gameObject.activeSelf == false)
                    {
                        pauseBtn.gameObject.SetActive(false);
                        penBtn.gameObject.SetActive(false);
                        _loadUI.SetActive(false);
                        savePointPopUp.SetActive(false);

                        uiCanvas.worldCamera = jumpModeCam;
                        backgroundCanvas.worldCamera = jumpModeCam;

                        jumpModeCam.transform.position = new Vector3(playerTransform.position.x, playerTransform.position.y + 17.0f, playerTransform.position.z);

                        jumpModeCam.gameObject.SetActive(true);
                        mainCam.gameObject.SetActive(false);

                        playerClass._selectMark.gameObject.SetActive(false);
                        jumpModeCam.orthographic = false;
                        jumpModeCam.fieldOfView = 30.0f;
                        jumpModeCam.DOFieldOfView(60.0f, 0.5f);

                        // Stages 2_1 and 3_1 raise OnJumpMode the first time jump mode is entered.
                        if(_tutorial != null)
                        {
                            if(_tutorial.GetType().Name.Contains("2_1") || _tutorial.GetType().Name.Contains("3_1"))
                            {
                                if(!_isJumpMode)
                                {
                                    OnJumpMode();
                                    _isJumpMode = true;
                                }
                            }
                        }
                    }

                    // The main camera keeps tracking the player, so it is already in place when
                    // jump mode ends. Example: a player at (10, 4, 20) gives tempNumber 2.828 and
                    // a camera at (-21.172, 50, -11.172), the same offset FocusOn uses.
                    float tempNumber = playerTransform.position.y * 0.5f * 1.414f;
                    mainCam.transform.position = new Vector3(playerTransform.position.x - 34 + tempNumber, 50, playerTransform.position.z - 34 + tempNumber);
                    // The jump camera follows the player on x and z but keeps the height it was
                    // given on entry.
                    jumpModeCam.transform.position = new Vector3(playerTransform.position.x, jumpModeCam.transform.position.y, playerTransform.position.z);

                    // JumpModeControl runs only in this branch; BasicControl runs only in the
                    // normal branch, so the two input paths never share a frame.
                    JumpModeControl();
                }
            }

            #region 잉크 관련
            // Runs whether or not gameplay input is active, so playerClass must be set from Start
            // onward. While ink is on, the mask rises by 152 times the remaining fraction;
            // inkTimer 3 of inkTime 6 places it 76 units above rest.
            if(playerClass.GetInkOn() && playerClass.inkTimer > 0)
            {
                float temp = playerClass.inkTimer / playerClass.inkTime;
                penMask.localPosition = penMaskLocalPosition + (Vector3.up * (152 * temp));
                // penValue is put back on penImage's world position after the mask moves, keeping
                // the fill graphic aligned with the pen icon.
                penValue.transform.position = penImage.transform.position;
            }
            else if(penMask.transform.localPosition != penMaskLocalPosition)
            {
                // When ink is off, the mask is snapped back to rest, but only if it has moved.
                penMask.localPosition = penMaskLocalPosition;
                penValue.transform.position = penImage.transform.position;
            }
            #endregion
			
			#region Load
            // Counts down only while positive, so the value can end slightly below zero; every
            // check compares against zero.
            if(loadTimer > 0)
                loadTimer -= Time.deltaTime;
			#endregion
			
            #region 클리어 확인
            // The !stageClear guard makes this block run once. stageClear is set before anything
            // else, so later frames skip it.
            if(mongdangClear && duckchunClear && !stageClear)
            {
                Singleton<SoundManager>.Instance.BGMPlay(Singleton<GameSoundManager>.Instance._clearBGM);
                stageClear = true;

                // Regular stages record the clear in StageManager; MapPlay reports a map-editor
                // achievement; MapRegist does neither.
                if(SceneManager.GetActiveScene().name != "MapRegist" && SceneManager.GetActiveScene().name != "MapPlay")
                    _stageManager.StageClear();
                else if(SceneManager.GetActiveScene().name == "MapPlay")
                    AchievementManager.Instance.MapEditorClear();

                // 마지막 클리어시 엔딩스토리로 이동
                if(_stageManager.GetSelectStage() == StageManager.TOTAL)
                {
                    // After the final stage, the selection resets and the ending story scene
                    // loads. loadingSceneName is set to the intro, the scene that follows the
                    // ending.
                    _stageManager.SetSelectStage(0);
                    _stageManager.SetSelectLocalStage(0);
                    _manager.loadingSceneName = "001_Intro";
                    SceneManager.LoadScene("GoToEnding1");
                }
                else
                {
                    // The recorded thumbnail is shown on the clear screen only when a recording
                    // was running, that is, supported and not in the intro.
                    if(SceneManager.GetActiveScene().name != "MapRegist")
                    {
                        if(_myEveryPlay != null)
                        {
                            if(!_myEveryPlay.GetIntroStart() && _manager.GetIsSupportRecording())
                                _clearThumbnail.gameObject.SetActive(true);
                        }
                    }

                    ClearZoomOut();
                    clearUI.SetActive(true);

                    // Recording stops only after the clear UI has faded in, so the clip includes
                    // the clear moment.
                    clearUIGroup.DOFade(1.0f, 1.0f).OnComplete(() => 
                    { 
                        if(SceneManager.GetActiveScene().name != "MapRegist")
                        {
                            if(_myEveryPlay != null)
                            {
                                if(!_myEveryPlay.GetIntroStart() && _manager.GetIsSupportRecording())
                                    _myEveryPlay.StopRecording(); 
                            }
                        }
                    });
                }
            }
            #endregion

            yield return true;
        }
    }

    #region 8.15 인게임씬 배경 변화 컨트롤
    // 벨트
    private IEnumerator ConveyorBeltActive()
    {
        // Scrolls the texture down at moveSpeed × moveSpeedRate × 0.25 units per second; with the
        // defaults that is 1.2 per second, about 0.02 per frame at 60 fps.
        _conveyorBeltMaterial.mainTextureOffset += Vector2.down * Time.deltaTime * (moveSpeed * moveSpeedRate * 0.25f);
        // Adding 1 once the offset passes -1 keeps it in a small range; the texture repeats, so
        // the jump is invisible.
        if(_conveyorBeltMaterial.mainTextureOffset.y < -1.0f)
            _conveyorBeltMaterial.mainTextureOffset += Vector2.up;
        yield return null;

        // Restarts itself by name every frame, so StopCoroutine("ConveyorBeltActive") is the way
        // to end the scroll.
        StartCoroutine("ConveyorBeltActive");
    }
    #endregion
    #endregion

    // Button Function
    #region Botton Function
    public void GameStart()
    {
        // Recording and the delayed clear thumbnail start only when recording is supported, the
        // intro has not started and the scene is not MapRegist.
        if(_myEveryPlay != null)
        {
            if(!_myEveryPlay.GetIntroStart())
            {
                if(SceneManager.GetActiveScene().name != "MapRegist" && _manager.GetIsSupportRecording())
                {
                    _myEveryPlay.StartRecording();
                    StartCoroutine("TakeThumbnail");
                }
            }
        }

        // The tutorial path applies only to the first call. Its controls stay disabled until the
        // 1.4 s fade ends, and then the tutorial starts and OnTouchGround fires. Later calls take
        // the else path.
        if(_tutorial != null && !gameStart)
        {
            // gameStart is set before FocusOn because FocusOn does nothing while gameStart is
            // false.
            gameStart = true;
            FocusOn(1.5f, true);

            startUIGroup.blocksRaycasts = false;
            startUIGroup.DOFade(0, 1.4f).SetEase(Ease.Linear).OnComplete(() => 
            { 
                startUIGroup.alpha = 0;
                startUI.SetActive(false);
                moveEnable = true;
                pauseBtn.enabled = true;
                penBtn.enabled = true;
                swapBtns[0].enabled = true;
                swapBtns[1].enabled = true;
                
                try{_solutionButton.enabled = true;}catch{}

                _tutorial.StartTutorial();
                OnTouchGround();

                // The stopwatch starts only once the start UI has fully faded, so stage time
                // excludes the intro fade.
                sw.Reset();
                sw.Start();
            });
        }
        else
        {
            // Without a tutorial, controls unlock immediately and only the UI fade waits.
            gameStart = true;
            moveEnable = true;
            pauseBtn.enabled = true;
            penBtn.enabled = true;
            swapBtns[0].enabled = true;
            swapBtns[1].enabled = true;
            
            try{_solutionButton.enabled = true;}catch{}

            FocusOn(1.5f, true);
            
            startUIGroup.blocksRaycasts = false;
            startUIGroup.DOFade(0, 1.4f).SetEase(Ease.Linear).OnComplete(() => 
            { 
                startUIGroup.alpha = 0;
                startUI.SetActive(false);
                sw.Reset();
                sw.Start();
            });
        }
    }

    /// <summary>
    /// Swapping is refused while any tween targets the Camera component itself, such as an
    /// orthographic zoom. FocusOn(0.5f) below additionally skips if the transform is still moving.
    /// </summary>
    public void CharacterSwap()
    {
        if(gameStart && moveEnable && !pause && !DOTween.IsTweening(mainCam))
        {
            // Without a second character, UIOff is not reached and nothing changes.
            if(duckchun == null)
                return;

            // Action icons belong to the previous character's selection, so they are hidden before
            // switching.
            UIOff();
            
            if(_curPlayerType == PlayerType.Mongdang)
            {
                try{Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.charChange);}catch{}
                // tempCameraFix is cleared so the FocusOn call below is not blocked; the focus
                // tween restores it from _cameraFix.
                tempCameraFix = false;
                _curPlayerType = PlayerType.Duckchun;
                player = duckchun;
                
                // The old character's selection mark is turned off before playerClass is
                // reassigned; the mark turned on afterwards belongs to the new one.
                playerClass._selectMark.gameObject.SetActive(false);
                playerClass = duckchunClass;
                playerClass._selectMark.gameObject.SetActive(true);
                
                playerTransform = duckchunTransform;
                // prevEndTrans is set to the character's own transform when it becomes active.
                playerClass.prevEndTrans = playerTransform;

                // The active character's icon moves to the front group at (-70, -15) and the other
                // to the back group at (0, 35), each over 0.5 s.
                swapImage[0].rectTransform.SetParent(swapBackGruop);
                swapImage[1].rectTransform.SetParent(swapFrontGruop);

                swapImage[0].transform.DOLocalMove(new Vector3(0,35,0), 0.5f);
                swapImage[1].transform.DOLocalMove(new Vector3(-70,-15,0), 0.5f);
                
                FocusOn(0.5f);

                // In stages 4_1 and 5_1, switching to the second character raises OnDuckchun or
                // OnShadow once.
                if(_tutorial != null)
                {
                    if(_tutorial.GetType().Name.Contains("4_1") && !_isDuckchun)
                    {
                        OnDuckchun();
                        _isDuckchun = true;

                    }
                    else if(_tutorial.GetType().Name.Contains("5_1") && !_isShadow)
                    {
                        OnShadow();
                        _isShadow = true;
                    }
                }
            }
            else if(_curPlayerType == PlayerType.Duckchun)
            {
                try{Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.charChange);}catch{}
                tempCameraFix = false;
                _curPlayerType = PlayerType.Mongdang;
                player = mongdang;
                
                playerClass._selectMark.gameObject.SetActive(false);
                playerClass = mongdangClass;
                playerClass._selectMark.gameObject.SetActive(true);
                
                playerTransform = mongdangTransform;
                playerClass.prevEndTrans = playerTransform;

                // The same layout in reverse, with world position kept while reparenting.
                swapImage[0].rectTransform.SetParent(swapFrontGruop, true);
                swapImage[1].rectTransform.SetParent(swapBackGruop, true);
                
                swapImage[0].transform.DOLocalMove(new Vector3(-70,-15,0), 0.5f);
                swapImage[1].transform.DOLocalMove(new Vector3(0,35,0), 0.5f);

                FocusOn(0.5f);
            }
        }
    }

    // 기본 컨트롤
    #region 기본 컨트롤
    private void BasicControl()
    {
        // Press: a new ray and the start point are recorded. In a build, only single-finger
        // presses count; in the Windows editor, every mouse press counts.
        if(Input.GetMouseButtonDown(0))
        {
            if(Application.platform == RuntimePlatform.WindowsEditor || Input.touchCount == 1)
            {
                ray = mainCam.ScreenPointToRay(Input.mousePosition);
                curClickPos = Input.mousePosition;
                prevClickPos = curClickPos;

                // A press that starts over UI sets uiClick, which blocks dragging and ground
                // picking until a release clears it.
                if(_manager.IsPointerOverUIObject())
                    uiClick = true;
                else
                    uiClick = false;
            }
        }

        // Camera XZ Drag Move
        if(Input.GetMouseButton(0) && !zoom && !uiClick)
        {
            // Dragging is ignored while a focus tween is in progress; drag is reset then and
            // during multi-touch.
            if((Application.platform == RuntimePlatform.WindowsEditor || Input.touchCount == 1) && !isfocusing)
            {
                curClickPos = Input.mousePosition;
                
                // The pointer must move more than 10 × standardRate pixels from the last accepted
                // position before the camera moves. Smaller movements build up until they cross
                // that distance.
                if((prevClickPos - curClickPos).magnitude > 10.0f * _manager.standardRate)
                {
                    tempCameraFix = false;
                    drag = true;
                    // The world-space difference between the previous and current pointer
                    // positions. Moving the camera by it makes the ground follow the finger.
                    dragVector = mainCam.ScreenToWorldPoint(prevClickPos) - mainCam.ScreenToWorldPoint(curClickPos);
                    dragNextPosition = mainCam.transform.position + dragVector;
                    gapY = dragNextPosition.y - 50.0f;
                    // With a pitched camera, the world delta carries a y component. gapY times
                    // cosX and cosZ moves that drift into x and z, and y is pinned to 50. Example:
                    // a target at y = 51 with cosX = 0.7 moves x by +0.7.
                    dragNextPosition = new Vector3(dragNextPosition.x + gapY * cosX, 50.0f, dragNextPosition.z + gapY * cosZ);

                    // Inside the limits the camera moves the full step. Outside, it moves half the
                    // step and dragOver is set, so the release tweens it back inside.
                    if(dragNextPosition.x < limitRight && dragNextPosition.x > limitLeft && dragNextPosition.z < limitForward && dragNextPosition.z > limitBack)
                        mainCam.transform.position = dragNextPosition;
                    else
                    {
                        if(!dragOver)
                            dragOver = true;

                        dragNextPosition = mainCam.transform.position + (dragVector * 0.5f);
                        gapY = dragNextPosition.y - 50.0f;
                        dragNextPosition = new Vector3(dragNextPosition.x + gapY * cosX, 50.0f, dragNextPosition.z + gapY * cosZ);

                        mainCam.transform.position = dragNextPosition;
                    }
                
                    // Updated only after an accepted step, so the threshold is always measured
                    // from the last camera move.
                    prevClickPos = curClickPos;
                }
            }
            else
                drag = false;
        }

        if(Input.GetMouseButtonUp(0))
        {
            // A release over UI keeps the ray from the press, so a drag that ends over UI still
            // picks what the press was aimed at.
            if(!_manager.IsPointerOverUIObject())
                ray = mainCam.ScreenPointToRay(Input.mousePosition);

            // A tap with no drag or zoom picks the hit object, unless the character is waiting or
            // auto-moving. A tap that hits no collider clears target.
            if(Physics.Raycast(ray, out hit) && !drag && !zoom)
            {
                if(playerClass.curState != PlayerStateType.Wait && playerClass.curState != PlayerStateType.AutoMove)
                    ClickGround(hit.collider.gameObject);
            }
            else
                target = null;

            // Double-tap focus counts only releases that leave target null: taps that hit no
            // collider, or that ClickGround ignored while target was already null. It needs no
            // drag, no zoom and no camera fix.
            if(!focus && !drag && !zoom && target == null && !_cameraFix)
            {
                clickTime = Time.time;
                focus = true;

                uiClick = false;
            }
            else if(focus && !drag && !zoom && target == null && !_cameraFix)
            {
                // A second qualifying release within the delay consumes the pair and refocuses
                // with zoom, but only during play and before a clear.
                focus = false;

                uiClick = false;

                if(gameStart && !stageClear)
                {
                    FocusOn(0.5f, true);
                    AchievementManager.Instance.Focusing();
                }
            }
            else if(dragOver)
            {
                // After a drag pushed past the limits, each axis outside its bound is tweened back
                // to that bound over 0.3 s. With a camera fix, the camera tweens back onto the
                // player instead.
                drag = false;
                dragOver = false;

                if(!_cameraFix)
                {
                    if(mainCam.transform.position.x > limitRight)
                        mainCam.transform.DOMoveX(limitRight, 0.3f);
                    else if(mainCam.transform.position.x < limitLeft)
                        mainCam.transform.DOMoveX(limitLeft, 0.3f);

                    if(mainCam.transform.position.z > limitForward)
                        mainCam.transform.DOMoveZ(limitForward, 0.3f);
                    else if(mainCam.transform.position.z < limitBack)
                        mainCam.transform.DOMoveZ(limitBack, 0.3f);
                }
                else
                {
                    // The same player offset as FocusOn. tempCameraFix is restored only when the
                    // tween completes, so FocusOn stays usable during the return.
                    float tempNumber = Singleton<GameManager>.Instance.playerTransform.position.y / 2.0f * 1.414f;
                    mainCam.transform.DOMove(new Vector3(Singleton<GameManager>.Instance.playerTransform.position.x - 34 + tempNumber, 50, Singleton<GameManager>.Instance.playerTransform.position.z - 34 + tempNumber), 0.5f).OnComplete(() => { tempCameraFix = _cameraFix; });
                }
            }
            else if(drag)
            {
                drag = false;
                focus = false;
                dragOver = false;
                uiClick = false;

                // Even an in-bounds drag snaps back to the player when the camera is fixed.
                if(_cameraFix)
                {
                    float tempNumber = Singleton<GameManager>.Instance.playerTransform.position.y / 2.0f * 1.414f;
                    mainCam.transform.DOMove(new Vector3(Singleton<GameManager>.Instance.playerTransform.position.x - 34 + tempNumber, 50, Singleton<GameManager>.Instance.playerTransform.position.z - 34 + tempNumber), 0.5f).OnComplete(() => { tempCameraFix = _cameraFix; });
                }
            }
			else
            {
                // Any other release only clears the gesture flags.
                drag = false;
                focus = false;
                dragOver = false;
                uiClick = false;
            }
        }

        if(focus) {
            // The armed first tap expires after doubleClickDelay. Example: a release at 5.00 s
            // arms it, so a release at 5.15 s focuses, but at 5.21 s it has expired and a tap at
            // 5.25 s arms a new pair.
            if(Time.time - clickTime > doubleClickDelay)
                focus = false;
        }
    }

    /// <summary>
    /// Picks what a tap hit and updates the selection. There are three cases: interactive objects
    /// (any tag outside the ground list), ground tiles (resolved through their grid node), and
    /// action icons named UI1 to UI4, which forward a TriggerOnN message to the current trigger.
    /// The first two cases end by sending PathMove to the controlled character.
    /// </summary>
    public void ClickGround(GameObject _obj)
    {
        // Objects tagged "UI", taps after a clear and taps that began over UI skip selection and
        // fall through to the icon name checks.
        if(!uiClick && !_obj.CompareTag("UI") && !stageClear)
        {
            target = _obj;
            // The node is looked up from the hit object's world position, so every pickable object
            // must sit inside the grid.
            clickedNode = Singleton<GridManager>.Instance.GetNode(Singleton<GridManager>.Instance.GetGridIndex(target.transform.position));

            // Any tag not in this list counts as an interactive object; Untagged and Property
            // objects are treated like ground.
            if(!target.CompareTag("Floor") && !target.CompareTag("Incline") && !target.CompareTag("Golem") && !target.CompareTag("PenguinA") && !target.CompareTag("PenguinB") && !target.CompareTag("PenguinC") && !target.CompareTag("Moving") && !target.CompareTag("Warp") && !target.CompareTag("ConveyorBelt") && !target.CompareTag("Property") && !target.CompareTag("Untagged"))
            {
                // Water, jumping, slow and colour-board tiles are still walkable, so they get a
                // waypoint at the node position raised by the node's floor plus 1.1. They also
                // play the ground sound.
                if (target.CompareTag("Water") || target.CompareTag("Jumping") ||
                    target.CompareTag("SlowTile") || target.CompareTag("ColorBoard"))
                {
                    if (!_isSectionStory)
                        wayPoint.SendMessage("SetWayPoint", clickedNode.position + Vector3.up * (clickedNode.GetFloor() + 1.1f));

                    try { Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.pickGround); } catch { }
                }

                trigger = target;
                // A box only becomes the trigger when one of the four neighbouring nodes of the
                // tapped node is the player's current node. In that case the player also gets
                // box-touch mode.
                if (clickedNode.GetNodeCharacter() == NodeCharacter.Box && clickedNode.charObj.name.Contains("Box"))
                {
                    if (clickedNode.GetForwardNode() != null && clickedNode.GetForwardNode().index == playerClass.curPlayerNode.index ||
                        clickedNode.GetBackNode() != null && clickedNode.GetBackNode().index == playerClass.curPlayerNode.index ||
                        clickedNode.GetRightNode() != null && clickedNode.GetRightNode().index == playerClass.curPlayerNode.index ||
                        clickedNode.GetLeftNode() != null && clickedNode.GetLeftNode().index == playerClass.curPlayerNode.index)
                    {
                        playerClass.SetBoxTouch(true);
                        trigger = clickedNode.charObj;
                    }
                }

                // Choosing a different trigger removes the old outline and hides its icons first,
                // so only one selection is shown at a time.
                if (_prevTouchTrigger != null)
                {
                    if (!trigger.Equals(_prevTouchTrigger))
                    {
                        if(_prevTouchTrigger.GetComponent<Highlight>() != null)
                            _prevTouchTrigger.GetComponent<Highlight>().OffOutline();

                        UIOff();
                    }
                }

                // Mongdang and its shadow outline any trigger that has a Highlight; Duckchun
                // outlines only a Goal.
                if (player.CompareTag("Mongdang") || player.CompareTag("MongdangShadow"))
                {
                    if(trigger.GetComponent<Highlight>() != null)
                        trigger.GetComponent<Highlight>().OnOutline();
                }
                else if (player.CompareTag("Duckchun") && trigger.CompareTag("Goal"))
                {
                    if(trigger.GetComponent<Highlight>() != null)
                        trigger.GetComponent<Highlight>().OnOutline();
                }

                _prevTouchTrigger = trigger;
            }
            else if(target.CompareTag("Floor") || target.CompareTag("Incline") || target.CompareTag("ConveyorBelt"))
            {
                // A ground tile holding a trigger object (other than Property) and no character
                // selects that trigger, with the same outline rules as above.
                if (clickedNode.GetNodeTrigger() != NodeTrigger.Empty &&
                    clickedNode.GetNodeTrigger() != NodeTrigger.Property &&
                    clickedNode.GetNodeCharacter() == NodeCharacter.Empty)
                {
                    trigger = clickedNode.triggerObj;

                    if (_prevTouchTrigger != null)
                    {
                        if (!trigger.Equals(_prevTouchTrigger))
                        {
                            if(_prevTouchTrigger.GetComponent<Highlight>() != null)
                                _prevTouchTrigger.GetComponent<Highlight>().OffOutline();

                            UIOff();
                        }
                    }

                    if (player.CompareTag("Mongdang") || player.CompareTag("MongdangShadow"))
                    {
                        if(trigger.GetComponent<Highlight>() != null)
                            trigger.GetComponent<Highlight>().OnOutline();
                    }
                    else if (player.CompareTag("Duckchun") && trigger.CompareTag("Goal"))
                    {
                        if(trigger.GetComponent<Highlight>() != null)
                            trigger.GetComponent<Highlight>().OnOutline();
                    }

                    _prevTouchTrigger = trigger;
                }
                else if (clickedNode.GetNodeCharacter() == NodeCharacter.Box)
                {
                    // A box on a ground tile becomes the trigger without an outline. Box-touch is
                    // set only when the player stands next to it.
                    trigger = clickedNode.charObj;
                    if (clickedNode.GetNodeCharacter() == NodeCharacter.Box)
                    {
                        if (clickedNode.GetForwardNode() != null && clickedNode.GetForwardNode().index == playerClass.curPlayerNode.index ||
                            clickedNode.GetBackNode() != null && clickedNode.GetBackNode().index == playerClass.curPlayerNode.index ||
                            clickedNode.GetRightNode() != null && clickedNode.GetRightNode().index == playerClass.curPlayerNode.index ||
                            clickedNode.GetLeftNode() != null && clickedNode.GetLeftNode().index == playerClass.curPlayerNode.index)
                                playerClass.SetBoxTouch(true);
                    }

                    if (_prevTouchTrigger != null)
                    {
                        if (!trigger.Equals(_prevTouchTrigger))
                        {
                            if(_prevTouchTrigger.GetComponent<Highlight>() != null)
                                _prevTouchTrigger.GetComponent<Highlight>().OffOutline();

                            UIOff();
                        }
                    }

                    _prevTouchTrigger = trigger;
                }
                else
                {
                    // A plain ground tap clears the trigger. A waypoint is placed only on Floor or
                    // ConveyorBelt nodes with no trigger, never on Incline. The previous
                    // selection's outline and icons are dropped.
                    trigger = null;
                    try { Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.pickGround); } catch { }

                    if (target.CompareTag("Floor") || target.CompareTag("ConveyorBelt"))
                    {
                        if(clickedNode.GetNodeTrigger() == NodeTrigger.Empty && !_isSectionStory)
                            wayPoint.SendMessage("SetWayPoint", clickedNode.position + Vector3.up * (clickedNode.GetFloor() + 1.1f));
                    }

                    if (_prevTouchTrigger != null)
                    {
                        if(_prevTouchTrigger.GetComponent<Highlight>() != null)
                            _prevTouchTrigger.GetComponent<Highlight>().OffOutline();

                        _prevTouchTrigger = null;
                        UIOff();
                    }
                }
            }

            // PathMove goes to the controlled character for every accepted tap, including taps on
            // triggers, so it does the path following after each selection.
            player.SendMessage("PathMove");
        }
        else if (_obj.name == "UI1")
        {
            // In stage 1_1, the first UI1 press on a Wall raises OnDrawWall once.
            if (_tutorial != null && _tutorial.GetType().Name.Contains("1_1") && trigger.tag.Equals("Wall") && !_isEndDrawWall)
            {
                OnDrawWall();
                _isEndDrawWall = true;
            }

            // The icon handlers assume a trigger is selected; SendMessageUpwards reaches the
            // trigger and its parents.
            trigger.SendMessageUpwards("TriggerOn1");
            try { Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.iconSelect); } catch { }
        }
        else if (_obj.name == "UI2")
        {
            trigger.SendMessageUpwards("TriggerOn2");
            try { Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.iconSelect); } catch { }
        }
        else if (_obj.name == "UI3")
        {
            trigger.SendMessageUpwards("TriggerOn3");
            try { Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.iconSelect); } catch { }
        }
        else if (_obj.name == "UI4")
        {
            trigger.SendMessageUpwards("TriggerOn4");
            try { Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.iconSelect); } catch { }
        }
    }

    private void UIOff()
    {
        // Only rim colours and icons are cleared here; outlines are switched off by ClickGround
        // when the selection changes.
        uiOn = false;

        if(_inkpotHighlight != null)
            _inkpotHighlight.OffRimColor();

        if(_rainAltarHighlight != null)
            _rainAltarHighlight.OffRimColor();

        for(int i=0; i<_golemHightlight.Count; i++)
            _golemHightlight[i].OffRimColor();
        
        for(int i=0; i<ui.Length; i++)
            ui[i].SetActive(false);

        for(int i=0; i<disableUI.Length; i++)
            disableUI[i].SetActive(false);
    }
    #endregion

    // 점프 모드 컨트롤
    private void JumpModeControl()
    {
        // 마우스 클릭
        if (Input.GetMouseButtonDown(0) && playerClass.curState == PlayerStateType.Idle)
        {
            // Swipes count only while the character is idle. The press records its start, then
            // each frame's movement is tested once per axis in the order up, down, right, left;
            // releasing rearms.
            if (Application.platform == RuntimePlatform.WindowsEditor || Input.touchCount == 1)
            {
                curClickPos = Input.mousePosition;
                prevClickPos = curClickPos;
            }
        }
        // 마우스 이동
        else if(Input.GetMouseButton(0) && !jumpSwipe && playerClass.curState == PlayerStateType.Idle)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Input.touchCount == 1)
            {
                curClickPos = Input.mousePosition;

                // Distances are measured from the previous frame, because prevClickPos is updated
                // every frame below. A slow swipe whose per-frame movement stays under the
                // threshold never triggers.
                distanceX = curClickPos.x - prevClickPos.x;
                distanceY = curClickPos.y - prevClickPos.y;

                // UP
                if(distanceY > (20 * _manager.standardRate) && Mathf.Abs(distanceX) < (50 * _manager.standardRate))
                {
                    // The swipe needs more than 20 × standardRate pixels along its axis and under
                    // 50 × standardRate across it. Grid cells are 2 units apart, so forward is
                    // allowed while z + 2 < numOfColumns × 2; with 10 columns, up to z = 16.
                    if(playerTransform.position.z + 2 < Singleton<GridManager>.Instance.numOfColumns * 2)
                    {
                        Node tempNode = Singleton<GridManager>.Instance.GetNode(playerTransform.position + new Vector3(0, 0, 2));

                        // The target cell's floor must be lower than the player's height, hold no
                        // character, and have an empty or open-wall trigger.
                        if (tempNode.GetFloor() < playerTransform.position.y && tempNode.GetNodeCharacter() == NodeCharacter.Empty)
                        {
                            if (tempNode.GetNodeTrigger() == NodeTrigger.Empty ||
                                tempNode.GetNodeTrigger() == NodeTrigger.OpenWall) 
                            {
                                // Moving is handed to the player's state machine; jumpSwipe then
                                // blocks further steps until release.
                                playerClass.GetFSM().ChangeState(PlayerState.AutoMoveForward.instance);
                                jumpSwipe = true;
                            }
                        }
                    }
                }
                // DOWN
                else if(distanceY < (-20 * _manager.standardRate) && Mathf.Abs(distanceX) < (50 * _manager.standardRate))
                {
                    // The lower bound is strict, so a player at z = 2 cannot step to z = 0; the
                    // same holds for x below.
                    if(playerTransform.position.z - 2 > 0)
                    {
                        Node tempNode = Singleton<GridManager>.Instance.GetNode(playerTransform.position + new Vector3(0, 0, -2));

                        if (tempNode.GetFloor() < playerTransform.position.y && tempNode.GetNodeCharacter() == NodeCharacter.Empty)
                        {
                            if (tempNode.GetNodeTrigger() == NodeTrigger.Empty ||
                                tempNode.GetNodeTrigger() == NodeTrigger.OpenWall)
                            {
                                playerClass.GetFSM().ChangeState(PlayerState.AutoMoveBack.instance);
                                jumpSwipe = true;
                            }
                        }
                    }
                }
                // RIGHT
                else if(distanceX > (20 * _manager.standardRate) && Mathf.Abs(distanceY) < (50 * _manager.standardRate))
                {
                    // Rightward moves are bounded by numOfRows × 2 on x, mirroring the forward
                    // check on z.
                    if(playerTransform.position.x + 2 < Singleton<GridManager>.Instance.numOfRows * 2)
                    {
                        Node tempNode = Singleton<GridManager>.Instance.GetNode(playerTransform.position + new Vector3(2, 0, 0));

                        if (tempNode.GetFloor() < playerTransform.position.y && tempNode.GetNodeCharacter() == NodeCharacter.Empty)
                        {
                            if (tempNode.GetNodeTrigger() == NodeTrigger.Empty ||
                                tempNode.GetNodeTrigger() == NodeTrigger.OpenWall)
                            {
                                playerClass.GetFSM().ChangeState(PlayerState.AutoMoveRight.instance);
                                jumpSwipe = true;
                            }
                        }
                    }
                }
                // LEFT
                else if(distanceX < (-20 * _manager.standardRate) && Mathf.Abs(distanceY) < (50 * _manager.standardRate))
                {
                    if(playerTransform.position.x - 2 > 0)
                    {
                        Node tempNode = Singleton<GridManager>.Instance.GetNode(playerTransform.position + new Vector3(-2, 0, 0));

                        if (tempNode.GetFloor() < playerTransform.position.y && tempNode.GetNodeCharacter() == NodeCharacter.Empty)
                        {
                            if (tempNode.GetNodeTrigger() == NodeTrigger.Empty ||
                                tempNode.GetNodeTrigger() == NodeTrigger.OpenWall)
                            {
                                playerClass.GetFSM().ChangeState(PlayerState.AutoMoveLeft.instance);
                                jumpSwipe = true;
                            }
                        }
                    }
                }

                // Updated every frame of the press, which is what makes the distances per-frame
                // deltas.
                prevClickPos = curClickPos;
            }
        }
        // 마우스 클릭 해제
        else if(Input.GetMouseButtonUp(0))
            jumpSwipe = false;
    }
    #endregion

    #region Focus, Zoom 관련
    // 클리어 당했을때의 줌아웃
    public void ClearZoomOut()
    {
        // Section-story scenes keep their camera; elsewhere, position and orthographic size return
        // to their Start values with an OutCubic ease over 1 s.
        if(!_isSectionStory)
        {
            mainCam.transform.DOMove(cameraZoomOutPosition, 1.0f).SetEase(Ease.OutCubic);
            mainCam.DOOrthoSize(cameraZoomOutSize, 1.0f).SetEase(Ease.OutCubic);
        }
    }

    /// <summary>
    /// Calls made while tempCameraFix is set, before gameStart, or during any camera or transform
    /// tween are dropped, not queued.
    /// </summary>
    public void FocusOn(float time = 0.5f, bool zoom = false)
    {
        if(gameStart && !tempCameraFix && !DOTween.IsTweening(mainCam.transform) && !DOTween.IsTweening(mainCam))
        {
            // Each unit of player height shifts the camera 0.707 along both x and z from the base
            // (x - 34, 50, z - 34). Example: a player at y = 2 gives a shift of 1.414.
            float tempNumber = playerTransform.position.y / 2.0f * 1.414f;

            isfocusing = true;
            mainCam.transform.DOMove(new Vector3(playerTransform.position.x - 34 + tempNumber, 50, playerTransform.position.z - 34 + tempNumber), time);
            // With zoom, isfocusing clears when the 8.5 orthographic zoom completes; without it,
            // it clears at once while the move tween is still running. In section-story scenes
            // neither branch runs.
            if(!_isSectionStory && zoom)
                mainCam.DOOrthoSize(8.5f, time).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    isfocusing = false;
                    tempCameraFix = _cameraFix;
                });
            else if(!_isSectionStory)
            {
                isfocusing = false;
                tempCameraFix = _cameraFix;
            }
        }
    }

    public void FocusOn(Vector3 pos, float time = 0.5f, bool zoom = false)
    {
        if(gameStart && !tempCameraFix && !DOTween.IsTweening(mainCam.transform) && !DOTween.IsTweening(mainCam))
        {
            // The same offset as the overload above, but per-axis OutCubic tweens toward an
            // arbitrary point, with the zoom lasting 1.5 times longer than the move.
            float tempNumber = pos.y / 2.0f * 1.414f;
            
            isfocusing = true;
            mainCam.transform.DOMoveX(pos.x - 34 + tempNumber, time).SetEase(Ease.OutCubic);
            mainCam.transform.DOMoveY(50, time).SetEase(Ease.OutCubic);
            mainCam.transform.DOMoveZ(pos.z - 34 + tempNumber, time).SetEase(Ease.OutCubic);

            if(!_isSectionStory && zoom)
                mainCam.DOOrthoSize(8.5f, time * 1.5f).SetEase(Ease.OutCubic).OnComplete(() => 
                { 
                    isfocusing = false; 
                    tempCameraFix = _cameraFix;
                });
            else if(!_isSectionStory)
            {
                isfocusing = false;
                tempCameraFix = _cameraFix;
            }
        }
    }

    public void FocusOnPingPong(Vector3 pos)
    {
        // A ping-pong is refused while the camera is fixed or before the game starts.
        if(gameStart && !tempCameraFix && !cameraPingPong)
            StartCoroutine("FocusPingPong", pos);
    }

    private IEnumerator FocusPingPong(Vector3 pos)
    {
        // The starting position is saved so the camera can return after showing the point for one
        // second.
        Vector3 originPos = mainCam.transform.position;

        float tempNumber = pos.y / 2.0f * 1.414f;

        isfocusing = true;
        mainCam.transform.DOMoveX(pos.x - 34 + tempNumber, 0.5f).SetEase(Ease.OutCubic);
        mainCam.transform.DOMoveY(50, 0.5f).SetEase(Ease.OutCubic);
        mainCam.transform.DOMoveZ(pos.z - 34 + tempNumber, 0.5f).SetEase(Ease.OutCubic);
        
        yield return new WaitForSeconds(1);

        // The camera returns only if nothing else has taken it over in the meantime; otherwise
        // isfocusing stays as it is.
        if(isfocusing && !DOTween.IsTweening(mainCam.transform))
        {
            if(_tutorial == null)
                mainCam.transform.DOMove(originPos, 0.5f).SetEase(Ease.OutCubic).OnComplete(() => 
                { 
                    isfocusing = false; 
                    tempCameraFix = _cameraFix;
                });
            else
            {
                mainCam.transform.DOMove(originPos, 0.5f).SetEase(Ease.OutCubic).OnComplete(() => 
                { 
                    // In stage 1_1, the first completed return raises OnGoalEnd once.
                    if(!_isEndGoal && _tutorial.GetType().Name.Contains("1_1"))
                    {
                        OnGoalEnd();
                        _isEndGoal = true;
                    }

                    isfocusing = false; 
                    tempCameraFix = _cameraFix;
                });
            }
        }
    }
    #endregion

    #region Pen 관련
    public void UpdatePenCapacity()
    {
        // Must be called after every change to penCapacity; nothing refreshes the text
        // automatically.
        penCapacityTxt.text = penCapacity.ToString();
    }

    public void ChangeMode(bool auto = false)
    {
        // Toggles between pen and eraser only during active, unpaused play. penSprite[0] is the
        // pen icon and penSprite[1] the eraser icon.
        if(eraserMode && gameStart && moveEnable && !pause)
        {
            try{Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.changeMode);}catch{}
            eraserMode = false;
            penImage.sprite = penSprite[0];
            penImage.SetNativeSize();
        }
        else if(gameStart && moveEnable && !pause)
        {
            try{Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.changeMode);}catch{}
            eraserMode = true;
            penImage.sprite = penSprite[1];
            penImage.SetNativeSize();
        }
    }
    #endregion

    #region TriggerOn 함수
    public void TriggerOn(GameObject obj)
    {
        // Acts only when a trigger is selected, its icons are not shown yet, the tapped node holds
        // no character, and the node is one of the four neighbours of the player's node.
        if (trigger != null)
        {
            try
            {
                // Water nodes are asked through their tile object; other nodes through their
                // trigger object. The object passed in goes along with the TriggerFocus message.
                if (clickedNode.GetNodeType() == NodeType.Water && clickedNode.charObj == null && !uiOn)
                {
                    if (clickedNode == playerClass.curPlayerNode.GetForwardNode() ||
                        clickedNode == playerClass.curPlayerNode.GetBackNode() ||
                        clickedNode == playerClass.curPlayerNode.GetRightNode() ||
                        clickedNode == playerClass.curPlayerNode.GetLeftNode())

                        clickedNode.tileObj.SendMessageUpwards("TriggerFocus", obj);
                }
                else if (clickedNode.charObj == null && !uiOn)
                {
                    if (clickedNode == playerClass.curPlayerNode.GetForwardNode() ||
                        clickedNode == playerClass.curPlayerNode.GetBackNode() ||
                        clickedNode == playerClass.curPlayerNode.GetRightNode() ||
                        clickedNode == playerClass.curPlayerNode.GetLeftNode())

                        clickedNode.triggerObj.SendMessageUpwards("TriggerFocus", obj);
                }
            }
            catch (UnityEngine.UnityException)
            {
            }
        }
    }
    #endregion

    #region Save & Load
    private void SaveInformation()
    {
        // Pen capacity is the only in-game value snapshotted here; LoadInformation restores it.
        _repository.Value = penCapacity;

        // In stage 1_1, the first save raises OnSaveScroll once.
        if(_isSaveScroll == false)
        {
            if(_tutorial != null)
            {
                if(_tutorial.GetType().Name.Contains("1_1"))
                {
                    OnSaveScroll();
                    _isSaveScroll = true;
                }
            }
        }
    }

    private void LoadInformation()
    {
        // The camera refocuses on the restored player 0.1 s later, after pen capacity has been
        // restored and shown.
        StartCoroutine("WaitFocus");
        penCapacity = _repository.Value;
        UpdatePenCapacity();

        // For Analytics
        if(Singleton<MyAnalytics>.Instance != null)
            Singleton<MyAnalytics>.Instance.StageLoadCount();
    }

    private IEnumerator WaitFocus()
    {
        // tempCameraFix is cleared first, so the FocusOn call after the wait is not dropped.
        tempCameraFix = false;
        yield return new WaitForSeconds(0.1f);
        FocusOn();
    }
    #endregion

    #region 스테이지 클리어 이후
    public void Regist(bool yesno)
    {
        // WaitForSeconds uses scaled time, so Time.timeScale is reset to 1 before the coroutine,
        // or its waits would not elapse.
        Time.timeScale = 1.0f;
        StartCoroutine("RegistRoutine", yesno);
    }

    private IEnumerator RegistRoutine(bool yesno)
    {
        // When registering, the thumbnail is captured first, while the map is still visible and
        // before the fade.
        if(yesno == true)
            yield return StartCoroutine(TakeMapThumbnail());

        try{Singleton<Cloud>.Instance.FadeOut(0.5f);}catch{}

        // Achievements are sent, then 0.5 s later the section is cleared. The map is registered
        // only for a yes, and the game returns to the intro through the Loading scene.
        Singleton<ServerInterface_Secure>.Instance.SetAchievement();
        yield return new WaitForSeconds(0.5f);
        _stageManager.SetSelectSection(Section.None);

        if(yesno == true)
            Singleton<ServerInterface_Secure>.Instance.RegistMap();

        _stageManager.SetSelectStage(0);
        _stageManager.SetSelectLocalStage(0);
        
        _manager.loadingSceneName = "001_Intro";
        SceneManager.LoadScene("Loading");
    }

    public void Vote()
    {
        // Free-app users who have not bought anything see an interstitial and continue only while
        // online; offline the call does nothing. Other users continue directly.
        if(Singleton<AppInfomation>.Instance.freeApp && Singleton<User>.Instance.GetUserBuyNumber() == 0)
        {
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                _manager.ShowInterstitialAds();

                Time.timeScale = 1.0f;
                StartCoroutine("VoteRoutine");
            }
        }
        else
        {
            Time.timeScale = 1.0f;
            StartCoroutine("VoteRoutine");
        }
    }

    private IEnumerator VoteRoutine()
    {
        // Votes are skipped for a friend's map. Otherwise "clear" is always sent, with like
        // winning over unlike and hard over easy when both are set on the MapVote component on
        // this object.
        if(!Singleton<Manager>.Instance.GetBlackholeFriend())
        {
            Singleton<ServerInterface_Secure>.Instance.VoteMap("clear");
            AchievementManager.Instance.MapEditorVote();
            MapVote vote = GetComponent<MapVote>();

            if(vote.like == true)
                Singleton<ServerInterface_Secure>.Instance.VoteMap("like");
            else if(vote.unlike == true)
                Singleton<ServerInterface_Secure>.Instance.VoteMap("unlike");
                
            if(vote.hard == true)
                Singleton<ServerInterface_Secure>.Instance.VoteMap("hard");
            else if(vote.easy == true)
                Singleton<ServerInterface_Secure>.Instance.VoteMap("easy");
        }		

        try{Singleton<Cloud>.Instance.FadeOut(0.5f);}catch{}
        
        Singleton<ServerInterface_Secure>.Instance.SetAchievement();

        yield return new WaitForSeconds(0.5f);

        _stageManager.SetSelectSection(Section.None);
        _stageManager.SetSelectStage(0);
        _stageManager.SetSelectLocalStage(0);
        _manager.loadingSceneName = "001_Intro";
        SceneManager.LoadScene("Loading");
    }

    public void GoToLobby()
    {
        // The same ad and network gate as Vote, before returning to the lobby.
        if(Singleton<AppInfomation>.Instance.freeApp && Singleton<User>.Instance.GetUserBuyNumber() == 0)
        {
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                _manager.ShowInterstitialAds();

                Time.timeScale = 1.0f;
                StartCoroutine("Lobby");
            }
        }
        else
        {
            Time.timeScale = 1.0f;
            StartCoroutine("Lobby");
        }
    }

    private IEnumerator Lobby()
    {
        try{Singleton<Cloud>.Instance.FadeOut(0.5f);}catch{}

        yield return new WaitForSeconds(0.5f);
        _stageManager.SetSelectStage(0);
        _stageManager.SetSelectLocalStage(0);
        _manager.loadingSceneName = "001_Intro";
        SceneManager.LoadScene("Loading");
    }

    public void Replay()
    {
        // Restores normal time so the fade wait in Again can elapse.
        Time.timeScale = 1.0f;
        StartCoroutine("Again");
    }

    private IEnumerator Again()
    {
        try{Singleton<Cloud>.Instance.FadeOut(0.5f);}catch{}

        yield return new WaitForSeconds(0.5f);

        // Reloads this same scene through Loading and sets the retry flag, so the next Start shows
        // the solution button and reports a retry.
        _manager.loadingSceneName = SceneManager.GetActiveScene().name;
        _manager.SetIsRetry(true);
        SceneManager.LoadScene("Loading");
    }

    public void NextStage()
    {
        // The same ad and network gate as GoToLobby. Time.timeScale is left unchanged here.
        if(Singleton<AppInfomation>.Instance.freeApp && Singleton<User>.Instance.GetUserBuyNumber() == 0)
        {
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                _manager.ShowInterstitialAds();
				
                StartCoroutine("Next");
            }
        }
        else
            StartCoroutine("Next");
    }

    private IEnumerator Next()
    {
        try{Singleton<Cloud>.Instance.FadeOut(0.5f);}catch{}

        yield return new WaitForSeconds(0.5f);

        // Stage numbers are 1-based and global. Past TOTAL the game returns to the intro.
        if(_stageManager.GetSelectStage() + 1 <= StageManager.TOTAL)
        {
            int stage = _stageManager.GetSelectStage() + 1;
            // Advances StageManager's own counter; the local copy in stage drives the section
            // mapping below.
            _stageManager.AddSelectStage();

            string stageName = string.Empty;

            // Sections 1 to 4 hold 8 stages each, Ice holds 6 (33 to 38), and Chaos takes the rest
            // up to TOTAL. Example: from stage 16 the next is 17, Jungle local 1, scene "3_1";
            // stage 35 gives Ice local 3, scene "5_3".
            if(stage <= 8)
            {
                int localStage = stage;
                _stageManager.SetSelectSection(Section.Grass);
                _stageManager.SetSelectLocalStage(localStage);
                stageName = "1_" + localStage;
            }
            else if(stage <= 16)
            {
                int localStage = stage - 8;
                _stageManager.SetSelectSection(Section.Desert);
                _stageManager.SetSelectLocalStage(localStage);
                stageName = "2_" + localStage;
            }
            else if(stage <= 24)
            {
                int localStage = stage - 8 - 8;
                _stageManager.SetSelectSection(Section.Jungle);
                _stageManager.SetSelectLocalStage(localStage);
                stageName = "3_" + localStage;
            }
            else if(stage <= 32)
            {
                int localStage = stage - 8 - 8 - 8;
                _stageManager.SetSelectSection(Section.Lava);
                _stageManager.SetSelectLocalStage(localStage);
                stageName = "4_" + localStage;
            }
            else if(stage <= 38)
            {
                int localStage = stage - 8 - 8 - 8 - 8;
                _stageManager.SetSelectSection(Section.Ice);
                _stageManager.SetSelectLocalStage(localStage);
                stageName = "5_" + localStage;
            }
            else if(stage <= StageManager.TOTAL)
            {
                int localStage = stage - 8 - 8 - 8 - 8 - 6;
                _stageManager.SetSelectSection(Section.Chaos);
                _stageManager.SetSelectLocalStage(localStage);
                stageName = "6_" + localStage;
            }
            else
                stageName = "001_Intro";

            // The stage scene loads through the Loading scene, which reads loadingSceneName.
            _manager.loadingSceneName = stageName;
            SceneManager.LoadScene("Loading");
        }
        else
        {
            _manager.loadingSceneName = "001_Intro";
            SceneManager.LoadScene("Loading");
        }
    }
    #endregion

    // Commmon
    #region StageTitle, Calculate
    // 스테이지 이름
    private void SetStageNameTextChange()
    {
        // Builds the start, clear and stage-name texts. Regular stages read names, hints and
        // rewards from StageManager. Map scenes build the name from the map owner's name plus "'s
        // Planet" and a localized prompt. Any exception while building falls back to a placeholder
        // name and hint.
        string stageNameText = string.Empty;
        string stageNameTextforMapPlay = string.Empty;
        string stageLevelText = string.Empty;
        string stageHintText = string.Empty;
        int stageReward = 0;

        try
        {
            if(SceneManager.GetActiveScene().name != "MapRegist" && SceneManager.GetActiveScene().name != "MapPlay")
            {
                // The section index becomes a TextMeshPro sprite tag in front of the name. Names
                // and hints are indexed by the 1-based global stage minus one.
                stageNameText = "<sprite=\"Section_" + (int)_stageManager.GetSelectSection() + "\">" + _stageManager.GetStageName(Singleton<AppInfomation>.Instance.countryCode, _stageManager.GetSelectStage() - 1);
                stageNameTextforMapPlay = _stageManager.GetStageName(Singleton<AppInfomation>.Instance.countryCode, _stageManager.GetSelectStage() - 1);
                stageHintText = _stageManager.GetStageHint(Singleton<AppInfomation>.Instance.countryCode, _stageManager.GetSelectStage() - 1);
                
                switch(_stageManager.GetSelectSection())
                {
                    case Section.Grass:
                        // Each section's reward table is indexed by level, then by the 0-based
                        // local stage. A section outside the six gets a reward of 0.
                        stageReward = (int)_stageManager.stageClearRewardGrass[(int)_stageManager.GetSelectLevel(), (_stageManager.GetSelectLocalStage() - 1)];
                        break;
                    case Section.Desert:
                        stageReward = (int)_stageManager.stageClearRewardDesert[(int)_stageManager.GetSelectLevel(), (_stageManager.GetSelectLocalStage() - 1)];
                        break;
                    case Section.Jungle:
                        stageReward = (int)_stageManager.stageClearRewardJungle[(int)_stageManager.GetSelectLevel(), (_stageManager.GetSelectLocalStage() - 1)];
                        break;
                    case Section.Lava:
                        stageReward = (int)_stageManager.stageClearRewardLava[(int)_stageManager.GetSelectLevel(), (_stageManager.GetSelectLocalStage() - 1)];
                        break;
                    case Section.Ice:
                        stageReward = (int)_stageManager.stageClearRewardIce[(int)_stageManager.GetSelectLevel(), (_stageManager.GetSelectLocalStage() - 1)];
                        break;
                    case Section.Chaos:
                        stageReward = (int)_stageManager.stageClearRewardChaos[(int)_stageManager.GetSelectLevel(), (_stageManager.GetSelectLocalStage() - 1)];
                        break;
                    default:
                        stageReward = 0;
                        break;
                }
            }
            else
            {
                if(SceneManager.GetActiveScene().name == "MapRegist")
                {
                    // MapRegist shows the player's own chosen map name and asks for confirmation
                    // in the player's language.
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt myMapNumber = Singleton<User>.Instance.GetChoiceMyNumber();

                    stageNameText = (string)Singleton<User>.Instance.GetMapname(myMapNumber) + "'s Planet";
                    stageNameTextforMapPlay = (string)Singleton<User>.Instance.GetMapname(myMapNumber) + "'s Planet";
                    stageHintText = string.Empty;

                    switch(Singleton<AppInfomation>.Instance.countryCode)
                    {
                        case CountryCode.Korea:
                            stageHintText = "등록 하시겠습니까?";
                            break;

                        case CountryCode.Japan:
                            stageHintText = "登録しますか?";
                            break;
                            
                        case CountryCode.China:
                            stageHintText = "你想註冊?";
                            break;

                        default:
                            stageHintText = "Do you want to register?";
                            break;
                    }
                }
                else if(SceneManager.GetActiveScene().name == "MapPlay")
                {
                    // A friend's planet cannot be rated, so the hint says so; random maps ask the
                    // player to rate the owner's planet.
                    if(_manager.GetBlackholeFriend())
                    {
                        stageNameText = (string)Singleton<User>.Instance.GetFriendNickname() + "'s Planet";
                        stageNameTextforMapPlay = (string)Singleton<User>.Instance.GetFriendNickname() + "'s Planet";

                        switch(Singleton<AppInfomation>.Instance.countryCode)
                        {
                            case CountryCode.Korea:
                                stageHintText = "친구의 행성은 평가할 수 없어요.";
                                break;

                            case CountryCode.Japan:
                                stageHintText = "友達の惑星は, 評価することができません.";
                                break;
                                
                            case CountryCode.China:
                                stageHintText = "朋友星球無法評估.";
                                break;

                            default:
                                stageHintText = "Can not rate friend's planet.";
                                break;
                        }
                    }
                    else
                    {
                        stageNameText = (string)Singleton<User>.Instance.GetRandomNickname(Singleton<User>.Instance.GetChoiceRandomNumber()) + "'s Planet";
                        stageNameTextforMapPlay = (string)Singleton<User>.Instance.GetRandomNickname(Singleton<User>.Instance.GetChoiceRandomNumber()) + "'s Planet";

                        switch(Singleton<AppInfomation>.Instance.countryCode)
                        {
                            case CountryCode.Korea:
                                stageHintText = (string)Singleton<User>.Instance.GetRandomNickname(Singleton<User>.Instance.GetChoiceRandomNumber()) + "의 행성을 평가해주세요.";
                                break;

                            case CountryCode.Japan:
                                stageHintText = (string)Singleton<User>.Instance.GetRandomNickname(Singleton<User>.Instance.GetChoiceRandomNumber()) + "の惑星を評価して下さい.";
                                break;
                                
                            case CountryCode.China:
                                stageHintText = (string)Singleton<User>.Instance.GetRandomNickname(Singleton<User>.Instance.GetChoiceRandomNumber()) + "請評價的星球.";
                                break;

                            default:
                                stageHintText = "Please rate " + (string)Singleton<User>.Instance.GetRandomNickname(Singleton<User>.Instance.GetChoiceRandomNumber()) + "'s planet.";
                                break;
                        }
                    }
                }
            }
        }
        catch
        {
            // The placeholder texts are used whenever any lookup above throws, for example when
            // the stage index is out of range.
            stageNameText = "No name(Test&Incomplete)";
            stageNameTextforMapPlay = "No name(Test&Incomplete)";
            stageHintText = "테스트 및 완성이 안된 맵입니다.";
        }

        // The stage-name banner gets the name without the sprite tag.
        try{
            if(stageNameUI != null)
                SetStageName(stageNameTextforMapPlay);            
        }catch{}
                
        if(SceneManager.GetActiveScene().name != "MapRegist" && SceneManager.GetActiveScene().name != "MapPlay")
        {       
            // The level label combines difficulty, the 1-based section number and the local stage.
            // Example: section value 2, local stage 4 and NORMAL give "NORMAL  3-4".
            if((int)_stageManager.GetSelectLevel() == 0)
                stageLevelText = "EASY" + "  " + ((int)_stageManager.GetSelectSection() + 1) + "-" + _stageManager.GetSelectLocalStage();
            else if(_stageManager.GetSelectLevel() == Level.NORMAL)
                stageLevelText = "NORMAL" + "  " + ((int)_stageManager.GetSelectSection() + 1) + "-" + _stageManager.GetSelectLocalStage();
            else if(_stageManager.GetSelectLevel() == Level.HARD)
                stageLevelText = "HARD" + "  " + ((int)_stageManager.GetSelectSection() + 1) + "-" + _stageManager.GetSelectLocalStage();

            try{
                _startStageText.text = stageNameText;
                _startLevelText.text = stageLevelText;
                _startHintText.text = stageHintText;

                // The <sprite=0> tag draws the reward icon before the amount.
                _startRewardText.text = "Clear reward : <sprite=0>x " + stageReward;

                _clearStageText.text = stageNameText;
                _clearLevelText.text = stageLevelText;
                _clearRewardText.text = "Reward : <sprite=0>x " + stageReward;
            }catch{}
        }
        else
        {
            try{
                _startStageTextforMapPlay.text = stageNameText;
                // In the map scenes the start screen's hint is left blank, and the hint appears on
                // the clear screen instead.
                _startHintTextforMapPlay.text = string.Empty;

                _clearStageTextforMapPlay.text = stageNameText;
                _clearHintTextforMapPlay.text = stageHintText;
            }
            catch{}
        }
    }

    private void SetStageName(string stageText)
    {
        string stageLevelText = string.Empty;
        string stageSectionText = string.Empty;

        // Regular stages show "section-local level" above the name. Example: Grass local 3 at EASY
        // gives "1-3 EASY" and the name on the next line. Map scenes show the name alone.
        if(SceneManager.GetActiveScene().name != "MapRegist" && SceneManager.GetActiveScene().name != "MapPlay")
        {
            if((int)_stageManager.GetSelectLevel() == 0)
                stageLevelText = " EASY";
            else if(_stageManager.GetSelectLevel() == Level.NORMAL)
                stageLevelText = " NORMAL";
            else if(_stageManager.GetSelectLevel() == Level.HARD)
                stageLevelText = " HARD";
            else
                stageLevelText = string.Empty;

            switch(_stageManager.GetSelectSection())
            {
                case Section.Grass:
                    stageSectionText = "1-" + _stageManager.GetSelectLocalStage();
                    break;
                case Section.Desert:
                    stageSectionText = "2-" + _stageManager.GetSelectLocalStage();
                    break;
                case Section.Jungle:
                    stageSectionText = "3-" + _stageManager.GetSelectLocalStage();
                    break;
                case Section.Lava:
                    stageSectionText = "4-" + _stageManager.GetSelectLocalStage();
                    break;
                case Section.Ice:
                    stageSectionText = "5-" + _stageManager.GetSelectLocalStage();
                    break;
                case Section.Chaos:
                    stageSectionText = "6-" + _stageManager.GetSelectLocalStage();
                    break;
                default:
                    stageSectionText = string.Empty;
                    break;
            }
        
            _stageNameText.text = stageSectionText + stageLevelText + "\n" + stageText;
        }
        else
        {
            stageLevelText = string.Empty;
            stageSectionText = string.Empty;

            _stageNameTextforMapPlay.text = stageText;
        }
    }

    public void ActiveCalculateDisplay()
    {
        _calculateUI.SetActive(true);
    }

    public bool IsActiveCalcculateDispaly()
    {
        return _calculateUI.activeSelf;
    }

    public void ActiveLoadButton(bool isActive)
    {
        // A true argument re-enables the load button only after a save exists. A false one greys
        // it out at half brightness and closes an open save-point popup.
        if(isActive) // 저장지점 생성됐을때
        {
            if(_isSave)
            {
                _loadButton.enabled = true;
                _loadButtonImage.color = new Color(1, 1, 1, 1);
            }
        }
        else // 저장지점 생성안됐을때
        {
            if(_loadButton != null)
            {
                _loadButton.enabled = false;
                _loadButtonImage.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }

            if(savePointPopUp != null)
            {
                if(savePointPopUp.activeSelf)
                    savePointPopUp.SetActive(false);
            }
        }        
    }

    #region Network check
    /// <summary>
    /// Polls every 0.333 s while the save-point or solution popup is open; Load, LoadPaid and
    /// OpenSolution start and stop it by name. It picks one of three states in priority order:
    /// offline ad user, cooldown running, or ready.
    /// </summary>
    private IEnumerator CheckNetwork()
    {
        while(true)
        {
            // The offline check applies only to free-app users who have bought nothing, outside
            // stage 1_1, because only their load goes through an ad.
            if(Application.internetReachability == NetworkReachability.NotReachable && Singleton<AppInfomation>.Instance.freeApp && Singleton<User>.Instance.GetUserBuyNumber() == 0 &&
                SceneManager.GetActiveScene().name != "1_1")
            {
                switch(Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        savePointNoticeText.text = "< 네트워크 연결을 확인하세요 >";
                        break;

                    case CountryCode.Japan:
                        savePointNoticeText.text = "< ネットワーク接続を確認してください >";
                        break;
                        
                    case CountryCode.China:
                        savePointNoticeText.text = "< 請檢查您的網絡連接 >";
                        break;

                    default:
                        savePointNoticeText.text = "< Please check your network connection >";
                        break;
                }
                // The solution popup, where the scene has one, shows the same notice.
                if(_solutionNoticeText != null)
                    _solutionNoticeText.text = savePointNoticeText.text;
                
                // Offline ad users cannot pay, so the save-point and solution pay buttons are
                // greyed and disabled.
                if(savePointPopUp != null)
                {
                    savePointPayImage.color = Color.gray;
                    savePointPayButton.enabled = false;
                }
                
                if(_solutionPopUp != null && _solutionPayImage != null && _solutionPayButton != null)
                {
                    _solutionPayImage.color = Color.gray;
                    _solutionPayButton.enabled = false;
                }
            }
            else if(loadTimer > 0)
            {
                // While the cooldown runs, the pay text shows rounded seconds, e.g. loadTimer 12.4
                // shows 12, and the button stays disabled.
                switch(Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        savePointPayText.text = "< 재사용 대기시간 " + Mathf.Round(loadTimer).ToString() + "초 >";
                        break;
                    
                    case CountryCode.Japan:
                        savePointPayText.text = "< クールタイム " + Mathf.Round(loadTimer).ToString() + "sec >";
                        break;
                        
                    case CountryCode.China:
                        savePointPayText.text = "< Standby to reuse " + Mathf.Round(loadTimer).ToString() + "sec >";
                        break;
                    
                    default:
                        savePointPayText.text = "< Standby to reuse " + Mathf.Round(loadTimer).ToString() + "sec >";
                        break;
                }

                if(savePointPopUp != null)
                {
                    savePointPayImage.color = Color.gray;
                    savePointPayButton.enabled = false;
                }
            }
            else
            {
                // Ready state: the network notice is cleared, and the pay text says whether an ad
                // will be shown, using the same user test as the offline branch.
                savePointNoticeText.text = string.Empty;

                if(Singleton<AppInfomation>.Instance != null && Singleton<AppInfomation>.Instance.freeApp && Singleton<User>.Instance.GetUserBuyNumber() == 0 &&
                    SceneManager.GetActiveScene().name != "1_1")
                {
                    switch(Singleton<AppInfomation>.Instance.countryCode)
                    {
                        case CountryCode.Korea:
                            savePointPayText.text = "광고 보고 시간을 되돌립니다";
                            break;
                        
                        case CountryCode.Japan:
                            savePointPayText.text = "広告を見てセーブ地点まで戻ります";
                            break;
                            
                        case CountryCode.China:
                            savePointPayText.text = "View ads to revert the time";
                            break;
                        
                        default:
                            savePointPayText.text = "View ads to revert the time";
                            break;
                    }

                    if(savePointPopUp != null)
                    {
                        savePointPayImage.color = Color.white;
                        savePointPayButton.enabled = true;
                    }
                }
                else
                {
                    switch(Singleton<AppInfomation>.Instance.countryCode)
                    {
                        case CountryCode.Korea:
                            savePointPayText.text = "마지막 저장지점으로 시간을 되돌립니다";
                            break;

                        case CountryCode.Japan:
                            savePointPayText.text = "セーブ地点まで時間を戻します";
                            break;
                            
                        case CountryCode.China:
                            savePointPayText.text = "Revert time to last saved point";
                            break;

                        default:
                            savePointPayText.text = "Revert time to last saved point";
                            break;
                    }

                    if(savePointPopUp != null)
                    {
                        savePointPayImage.color = Color.white;
                        savePointPayButton.enabled = true;
                    }
                }
            }

            // A 0.333 s wait, so the countdown text refreshes about three times per second.
            yield return new WaitForSeconds(0.333f);
        }
    } 
    #endregion
	
    // 세이브 포인트 생성/변경
    public void Save(int number)
    {
        // Order matters: OnSave snapshots pen capacity before OnSavePoint lets listeners mark the
        // new save point, and then the load button is enabled.
        _isSave = true;
        OnSave();
        OnSavePoint(number);
        _loadButton.enabled = true;
        _loadButtonImage.color = new Color(1, 1, 1, 1);
    }
    
    // 세이브 포인트로 되돌리기 창 켜기/끄기
    public void Load()
    {
        // Toggles the save-point popup. Opening it starts CheckNetwork and sets _isLoading, which
        // pauses gameplay input in MyUpdate; closing it undoes both.
        if(savePointPopUp.activeSelf)
        {
            StopCoroutine("CheckNetwork");
            savePointPopUp.SetActive(false);
            _isLoading = false;
        }
        else
        {
            StartCoroutine("CheckNetwork");
            _isLoading = true;

            // The first block chooses the pay text: an ad prompt, a plain revert prompt, or the
            // cooldown countdown. The second block below sets the network notice and the final
            // button state, overriding the first.
            if(Singleton<AppInfomation>.Instance != null && Singleton<AppInfomation>.Instance.freeApp && Singleton<User>.Instance.GetUserBuyNumber() == 0 && loadTimer <= 0 &&
                SceneManager.GetActiveScene().name != "1_1")
            {
                switch(Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        savePointPayText.text = "광고 보고 시간을 되돌립니다";
                        break;

                    case CountryCode.Japan:
                        savePointPayText.text = "広告を見てセーブ地点まで戻ります";
                        break;
                        
                    case CountryCode.China:
                        savePointPayText.text = "View ads to revert the time";
                        break;

                    default:
                        savePointPayText.text = "View ads to revert the time";
                        break;
                }

                if(savePointPopUp != null)
                {
                    savePointPayImage.color = Color.white;
                    savePointPayButton.enabled = true;
                }
            }
            else if(loadTimer <= 0)
            {
                switch(Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        savePointPayText.text = "마지막 저장지점으로 시간을 되돌립니다";
                        break;

                    case CountryCode.Japan:
                        savePointPayText.text = "セーブ地点まで時間を戻します";
                        break;
                        
                    case CountryCode.China:
                        savePointPayText.text = "Revert time to last saved point";
                        break;

                    default:
                        savePointPayText.text = "Revert time to last saved point";
                        break;
                }

                if(savePointPopUp != null)
                {
                    savePointPayImage.color = Color.white;
                    savePointPayButton.enabled = true;
                }
            }
            else
            {
                switch(Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        savePointPayText.text = "< 재사용 대기시간 " + Mathf.Round(loadTimer).ToString() + "초 >";
                        break;
                    
                    case CountryCode.Japan:
                        savePointPayText.text = "< クールタイム " + Mathf.Round(loadTimer).ToString() + "sec >";
                        break;
                        
                    case CountryCode.China:
                        savePointPayText.text = "< Standby to reuse " + Mathf.Round(loadTimer).ToString() + "sec >";
                        break;
                    
                    default:
                        savePointPayText.text = "< Standby to reuse " + Mathf.Round(loadTimer).ToString() + "sec >";
                        break;
                }

                if(savePointPopUp != null)
                {
                    savePointPayImage.color = Color.gray;
                    savePointPayButton.enabled = false;
                }
            }

            // Example: a free user online with loadTimer 0 ends with the ad prompt, an empty
            // notice and an enabled white button.
            if(Application.internetReachability == NetworkReachability.NotReachable && Singleton<AppInfomation>.Instance.freeApp && Singleton<User>.Instance.GetUserBuyNumber() == 0 &&
                SceneManager.GetActiveScene().name != "1_1")
            {
                switch(Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        savePointNoticeText.text = "< 네트워크 연결을 확인하세요 >";
                        break;

                    case CountryCode.Japan:
                        savePointNoticeText.text = "< ネットワーク接続を確認してください >";
                        break;
                        
                    case CountryCode.China:
                        savePointNoticeText.text = "< 請檢查您的網絡連接 >";
                        break;

                    default:
                        savePointNoticeText.text = "< Please check your network connection >";
                        break;
                }
                
                if(savePointPopUp != null)
                {
                    savePointPayImage.color = Color.gray;
                    savePointPayButton.enabled = false;
                }
            }
            else if(loadTimer > 0)
            {
                switch(Singleton<AppInfomation>.Instance.countryCode)
                {
                    case CountryCode.Korea:
                        savePointPayText.text = "< 재사용 대기시간 " + Mathf.Round(loadTimer).ToString() + "초 >";
                        break;
                    
                    case CountryCode.Japan:
                        savePointPayText.text = "< クールタイム " + Mathf.Round(loadTimer).ToString() + "sec >";
                        break;
                        
                    case CountryCode.China:
                        savePointPayText.text = "< Standby to reuse " + Mathf.Round(loadTimer).ToString() + "sec >";
                        break;
                    
                    default:
                        savePointPayText.text = "< Standby to reuse " + Mathf.Round(loadTimer).ToString() + "sec >";
                        break;
                }

                if(savePointPopUp != null)
                {
                    savePointPayImage.color = Color.gray;
                    savePointPayButton.enabled = false;
                }
            }
            else
            {
                savePointNoticeText.text = string.Empty;

                if(savePointPopUp != null)
                {
                    savePointPayImage.color = Color.white;
                    savePointPayButton.enabled = true;
                }
            }

            // The popup is shown only after its texts and button are set, so it never opens with
            // stale content.
            savePointPopUp.SetActive(true);
        }
    }

    // 세이브 포인트로 되돌리기 (구매 기능)
    public void LoadPaid()
    {
        // In stage 1_1, OnLoadButton fires on every load, and the load button stays disabled until
        // the effect ends.
        if (_tutorial != null)
        {
            if (_tutorial.GetType().Name.Contains("1_1"))
            {
                OnLoadButton();
                _loadButton.enabled = false;
            }
        }

        savePointPopUp.SetActive(false);

        try{Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.loadPoint);}catch{}

        if(Singleton<AppInfomation>.Instance != null)
        {
            // The rewarded ad is requested for free users outside stage 1_1, and the load
            // continues right after, without a result from the ad call.
            if(Singleton<AppInfomation>.Instance.freeApp && Singleton<User>.Instance.GetUserBuyNumber() == 0)
            {
                if(SceneManager.GetActiveScene().name != "1_1")
                    _manager.ShowRewardedVideoAds();
            }
        }

        // Polling stops so it cannot overwrite the popup's state while the load runs; the button
        // is disabled until WaitForTime re-enables it.
        StopCoroutine("CheckNetwork");
        _loadButton.enabled = false;

        // The screenshot is taken at the end of this frame, before the restored state is drawn, so
        // loadImage shows the moment being undone.
        StartCoroutine("OnPostRender");
        loadImage.transform.DOScale(new Vector3(1.05f, 1.1f, 1.05f), 0.1f).SetEase(Ease.OutQuad).OnComplete(() => { loadImage.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.2f); });
        // OnLoad fires only when the 0.3 s material tween completes, and that is also when
        // gameplay input resumes.
        _loadImageMaterial.DOFloat(1.0f, "_EffectAmount", 0.3f).OnComplete(() =>
        {
            OnLoad();
            _isLoading = false;
        });

        // After 0.5 s, loadImage fades out over 1 s and the load button comes back.
        StartCoroutine("WaitForTime", 0.5f);
		
		// Starts the 60 s cooldown that MyUpdate counts down and Load and CheckNetwork display.
		loadTimer = 60;
    }
    #endregion

    #region 솔루션 기능
    public void OpenSolution(bool isOpen)
    {
        // Network polling runs only while the solution popup is open.
        _solutionPopUp.SetActive(isOpen);

        if(isOpen)
            StartCoroutine("CheckNetwork");
        else
            StopCoroutine("CheckNetwork");
    }

    public void GoSolution()
    {
        // An open popup is closed along with its polling; otherwise polling starts. In both cases
        // the solution video is then requested: through a rewarded ad for free users who bought
        // nothing, or played directly for others.
        if(_solutionPopUp.activeSelf)
        {
            StopCoroutine("CheckNetwork");
            OpenSolution(false);
        }
        else
            StartCoroutine("CheckNetwork");

        if (Singleton<AppInfomation>.Instance.freeApp && Singleton<User>.Instance.GetUserBuyNumber() == 0)
            _manager.ShowRewardedVideoAds(true);
        else
            Singleton<Solution>.Instance.PlayVideo();
    }
    #endregion

    #region Thumbnail
    private IEnumerator OnPostRender()
    {
        // Waiting for the end of the frame ensures the frame is fully rendered before ReadPixels
        // copies the screen.
        yield return new WaitForEndOfFrame();

        // A full-screen RGB24 copy becomes a sprite with a bottom-left pivot.
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        // Tweens still running on loadImage are killed so its colour and scale can be reset to
        // fully visible and unscaled.
        loadImage.DOKill();

        loadImage.sprite = Sprite.Create(texture, new Rect(0, 0, Screen.width, Screen.height), new Vector2(0, 0));
        loadImage.color = new Color(1, 1, 1, 1);
        loadImage.transform.localScale = new Vector3(1, 1, 1);
        // The effect amount starts from 0, ready for the DOFloat tween started in LoadPaid.
        _loadImageMaterial.SetFloat("_EffectAmount", 0.0f);
    }

    private IEnumerator TakeMapThumbnail()
    {
        // The clear, stage-name, pen and pause UI are hidden first, so the thumbnail shows only
        // the map.
        clearUI.SetActive(false);
        stageNameUI.gameObject.SetActive(false);
        penBtn.gameObject.SetActive(false);
        pauseBtn.gameObject.SetActive(false);

        yield return new WaitForEndOfFrame();

        // Captures 75% of each dimension, starting 10% from the left and 20% from the bottom.
        // Example: a 1920x1080 screen gives a 1440x810 region from pixel (192, 216).
        int screenWidth = (int)(Screen.width * 0.75f);
        int screenHeight = (int)(Screen.height * 0.75f);

        Texture2D texture = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(Screen.width * 0.1f, Screen.height * 0.2f, screenWidth, screenHeight), 0, 0, false);
        texture.Apply();

        // The texture is handed to ServerInterface_Secure, which holds it for the map registration
        // that follows.
        Singleton<ServerInterface_Secure>.Instance.TakeThumbnail(texture);
    }

    // Effect Time
    private IEnumerator WaitForTime(float time)
    {
        yield return new WaitForSeconds(time);
        // The load button is re-enabled only once loadImage has fully faded out.
        loadImage.DOFade(0, 1.0f).OnComplete(() => 
        {
            _loadButton.enabled = true;
        });
    }

    private IEnumerator TakeThumbnail()
    {
        // The 1.4 s wait matches the start UI fade in GameStart, so the capture shows the stage
        // without the start screen.
        yield return new WaitForSeconds(1.4f);
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        _clearThumbnail.sprite = Sprite.Create(texture, new Rect(0, 0, Screen.width, Screen.height), new Vector2(0, 0));
        // The clear-screen thumbnail is tinted mid grey, sized to its native texture and then
        // shrunk to 30%.
        _clearThumbnail.color = new Color(0.627451f, 0.627451f, 0.627451f, 1);
        _clearThumbnail.SetNativeSize();
        _clearThumbnail.transform.localScale *= 0.3f;
    }
    #endregion
}
