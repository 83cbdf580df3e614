/*
 * Sets up and runs the UI side of a map editor scene, where the player edits one of their saved
 * map slots against a crystal budget. Start reads the user, grid, map-info and manager singletons,
 * copies the chosen map slot and crystal count into local state, then scales and places the UI and
 * camera for the map's tier. After that it starts the update coroutine, loads the map and opens
 * the tutorial only on the first visit. Guide text, the tutorial book, the tutorial pages and the
 * cost label are driven by methods that fade CanvasGroups with DOTween. Mode flags, selection
 * state and object pools are shared fields that other code can read or set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Analytics;

public partial class MapEditor : Singleton<MapEditor>
{
    /// <summary>
    /// Y value used by every entry of tierCameraPosition, so the camera height is the same for
    /// every tier.
    /// </summary>
    private const float cameraHeight = 50.0f;

    private User _user = null;
    private Manager _manager = null;
    private GridManager _gridManager = null;
    private MapInfo _mapInfo = null;

    private Ray ray;
    private UnityEngine.RaycastHit hit;
    /// <summary>
    /// Fixed 20 by 15 array of GameObjects for grid cells; its size does not change with the map's
    /// tier.
    /// </summary>
    private GameObject[,] _grid = new GameObject[20, 15];
    public Transform upperBar = null;

    ////////////////////////////////////////////////////////////
    ////	카메라 이동 관련 변수	////
    ////////////////////////////////////////////////////////////
    public Transform cameraPivot = null;            //카메라 피벗
    public Transform myCamera = null;               //메인카메라
    private float limitForward = 10.0f;
    private float limitRight = 25.0f;
    private float limitBack = -50.0f;
    private float limitLeft = -50.0f;
    /// <summary>
    /// Indexed by tier minus one and applied in Initialize, so it holds six entries for tiers 1 to
    /// 6. For example, tier 3 puts the camera at (-20, 50, -20).
    /// </summary>
    private Vector3[] tierCameraPosition = { new Vector3(-25.0f, cameraHeight, -25.0f), new Vector3(-20.0f, cameraHeight, -25.0f), new Vector3(-20, cameraHeight, -20.0f), new Vector3(-15, cameraHeight, -20.0f), new Vector3(-15, cameraHeight, -15.0f), new Vector3(-10, cameraHeight, -10.0f) };
    /// <summary>
    /// Pivot position for the same tier index as tierCameraPosition, so the two arrays must stay
    /// the same length. For tier 3 the pivot goes to (15, 0, 15).
    /// </summary>
    private Vector3[] tierCameraPivotPosition = { new Vector3(10.0f, 0, 10.0f), new Vector3(15.0f, 0, 10.0f), new Vector3(15.0f, 0, 15.0f), new Vector3(20.0f, 0, 15.0f), new Vector3(20.0f, 0, 20.0f), new Vector3(25.0f, 0, 25.0f) };

    //////////////////////////////////////////////////////////
    ////	드래그 변수	////
    //////////////////////////////////////////////////////////
    private Vector3 curClickPos, prevClickPos, dragVector, dragNextPosition;
    private float gapY = 0.0f;                              //드래그중 카메라피벗 이동량 계산
    private float cosX, cosZ;                               //드래그 속도 계산
    public Transform _gridObj = null;                       //그리드 이미지
    public GameObject[] _gridTierObjs;                      //층수 이미지
    private GameObject[] _gridObjs;
    private Transform[] _gridTransforms;                    //층별 그리드 Transform
    private float _gridHeight = 0;                          //층 높이
    private bool drag = false;                              //드래그 중인지
    private bool dragOver = false;                          //카메라가 너무 빨리 움직이면 이펙트가 힘들다

    //////////////////////////////////////////////////////////
    ////	강의 책 UI
    //////////////////////////////////////////////////////////
    public GameObject tutorialBook = null;
    public Transform book = null;
    public GameObject tutorial = null;
    public CanvasGroup[] tutorialPage = null;
    public Button[] tutorialPageButton = null;

    //////////////////////////////////////////////////////////
    ////	선택 및 선택 해제 변수	////
    //////////////////////////////////////////////////////////
    private GameObject _buildObj;
    private string _buildObjName;
    private GameObject _selectObj;                  //구조물 선택
    private objType _selectType;
    /// <summary>
    /// ObscuredInt comes from the CodeStage anti-cheat library and keeps the value encoded in
    /// memory, while still converting to and from int.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _selectCost = 0;
    private Node _selectNode;
    private Node _prevSelectNode;
    private Transform _selectTrigger;               //트리거 선택
    private string mapInfo;
    //강의 안내 표시
    private bool guide = false;
    private float moveTimer = 0.0f;
    [System.NonSerialized]
    public bool zoom = false;
    public CanvasGroup guideGroup = null;
    public TextMeshProUGUI guideText = null;
    private bool uiClick = false;
    private bool emptyClick = false;

    //색칠하기 쉐이더
    public Material editorMat;
    ///////////////////////////////
    ////   유니티 체크
    ///////////////////////////////
    public GameObject connectUI = null;                     //유니티 체크 UI
    public GameObject disConnectUI = null;

    ////////////////////////////////////////////////////////////
    ////	상호작용 UI	////
    ////////////////////////////////////////////////////////////
    [System.NonSerialized]
    public int objIndex = 0;                                //방금 만든 Obj 인덱스 저장
    public Transform notice = null;
    public CanvasGroup noticeGroup = null;
    public TextMeshProUGUI noticeText = null;
    public GameObject characterOpenBtn;                     //인벤토리 열기 버튼
    public GameObject blockOpenBtn;
    public GameObject triggerOpenBtn;
    public Transform pauseBtn = null;                       //우상단 일시정지 버튼
    public Transform editorBtns = null;                     //하단 중앙 구조물 수정관련 버튼들
    public Transform inventory = null;
    public Transform costUI = null;                         //좌상단 코인 표시
    public Transform eraseModeUI = null;                    //우측 탭 지우기 버튼

    /// <summary>
    /// Start fills this list with mapBtns followed by sixteen object buttons, seventeen entries in
    /// all, in the order they are added there.
    /// </summary>
    private List<GameObject> BtnsObjs = new List<GameObject>();             //Inventory안에 종류만 있는 오브젝트들 ( 맵 전용, 블럭 전용, 트리거 전용 Etc )

    public GameObject mapBtns = null;                       //맵 오브젝트 리스트

    //맵 오브젝트 리스트
    public GameObject blockBtn;                             //블럭1
    public GameObject blockBtnNoRotate;                     //블럭2
    public GameObject triggerBtn;                           //트리거1
    public GameObject triggerBtnNoRotate;                   //트리거2
    public GameObject waterBtn;                             //물
    public GameObject movingBlockBtn;                       //움직이는블럭
    public GameObject dropTileBtn;
    public GameObject inkPotBtn;
    public GameObject rainAltarBtn;
    public GameObject golemConnectBtn;                      //유니티 Connect버튼
    public GameObject golemDisConnectBtn;                   //유니티 Disconnect버튼
    public GameObject warpBtn;
    public GameObject warpConnectBtn;
    public GameObject warpDisConnectBtn;
    public GameObject openWallConnectBtn;
   
    public GameObject openWallDisConnectBtn;

    public List<Transform> movingBlockTurnPointList = new List<Transform>();
    public GameObject movingBlockTurnPoint;                 //움직이는 블럭 턴포인트1

    public Image eraseModeImage = null;                     //우측 탭  지우기 버튼의 이미지
    public Sprite[] eraseModeSprite = null;                 //온, 오프 2가지

    /// <summary>
    /// Set once in Start from the user's crystal count; CostShow uses it as the upper bound for
    /// remainingCost.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt totalCost = 0;
    [System.NonSerialized]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt remainingCost = 0;
    public Transform changeCostText = null;
    public List<TextMeshProUGUI> changeCostTexts = new List<TextMeshProUGUI>();
    public TextMeshProUGUI penText = null;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt selectedNumber = 0;
    [System.NonSerialized]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt pen = 10;       //펜의 개수
    public TextMeshProUGUI dropTileTime = null;
    public TextMeshProUGUI waterTime = null;
    public TextMeshProUGUI inkPotTime = null;
    public TextMeshProUGUI rainAltarTime = null;

    public Text nicknameText = null;
    public Text costText = null;

    //////////////////////////////////////////////////////////////
    ////   ETC
    //////////////////////////////////////////////////////////////
    public Sprite[] editorButtonSprite = null;              //가이드버튼, 코인충전 버튼 , 기록보기 버튼
    public GameObject editorPopUp = null;
    public Image editorPopUpImage = null;
    public TextMeshProUGUI editorPopUpText = null;
    public Button editorPopUpYesButton = null;
    public GameObject registPopUp = null;

    //////////////////////////////////////////////////////////////
    ////    오브젝트 풀
    //////////////////////////////////////////////////////////////
    [System.NonSerialized]
    public bool inventoryOpenCharacter = false;             //인벤토리 타입을 설정해줌
    [System.NonSerialized]
    public bool inventoryOpenBlock = false;
    [System.NonSerialized]
    public bool inventoryOpenTrigger = false;
    [System.NonSerialized]
    public bool build = false;
    [System.NonSerialized]
    public bool moveItem = false;
    private bool _setTurningPoint = false;
    private bool _connectWarp = false;
    private bool _connectAltar = false;
    private bool _connectOpenWall = false;
    private bool eraseMode = false;                         //지우기 모드
    private List<Highlight> rimOnList = new List<Highlight>();
    private List<Warp> rimOnWarpList = new List<Warp>();

    [System.NonSerialized]
    public GameObject mongdangObjPool = null;
    [System.NonSerialized]
    public GameObject duckchunObjPool = null;

    [System.NonSerialized]
    public List<GameObject> penguinAObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> penguinBObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> penguinCObjPool = new List<GameObject>();
    [System.NonSerialized]
    public GameObject mongdangShadowObjPool = null;
    [System.NonSerialized]
    public GameObject mapEditorGoalObjPool;
    [System.NonSerialized]
    public GameObject goalObjPool;
    [System.NonSerialized]
    public GameObject goalButtonObjPool;
    [System.NonSerialized]
    public List<GameObject>[] grassFloorObjPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    [System.NonSerialized]
    public List<GameObject>[] desertFloorObjPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    [System.NonSerialized]
    public List<GameObject>[] jungleFloorObjPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    [System.NonSerialized]
    public List<GameObject>[] lavaFloorObjPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    [System.NonSerialized]
    public List<GameObject>[] iceFloorObjPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    [System.NonSerialized]
    public List<GameObject>[] chaosFloorObjPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    [System.NonSerialized]
    public List<GameObject> waterObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> muddyWaterObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> lavaObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> slowTileObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> conveyorBeltObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> dropTileObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> jumpingBlockObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> movingBlockObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> inclineObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> wallObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> warpObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> inkPotObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> boxObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> altarObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> rainAltarObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> golemObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> openWallObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> openWallButtonObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> erasePropertyObjPool = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> erasePropertyButtonObjPool = new List<GameObject>();

    /// <summary>
    /// Filled in Start as the manager's reference screen width and height divided by the actual
    /// Screen size in pixels.
    /// </summary>
    [System.NonSerialized]
    public float rateW = 0;
    [System.NonSerialized]
    public float rateH = 0;


    //////////////////////////////////////////////////////////
    ////	Getter & Setter
    //////////////////////////////////////////////////////////
    public GameObject GetSelectObj() { return _selectObj; }
    public Transform GetSelectTrigger() { return _selectTrigger; }
    public bool GetConnectAltar() { return _connectAltar; }
    public bool GetTurningPoint() { return _setTurningPoint; }

	/// <summary>
	/// The order matters here: the singletons must be fetched before selectedNumber, the costs and
	/// Initialize use them, and the map info is set before MapInfo.SetMap loads it.
	/// </summary>
	void Start() {
        _user = Singleton<User>.Instance;
        _gridManager = Singleton<GridManager>.Instance;
        _mapInfo = Singleton<MapInfo>.Instance;
        _manager = Singleton<Manager>.Instance;
        // When no Manager is found, one is added to this GameObject and the singleton is read
        // again, so _manager is expected to be non-null from here on.
        if (_manager == null) {
            gameObject.AddComponent<Manager>();
            _manager = Singleton<Manager>.Instance;
        }
        // selectedNumber picks which of the user's map slots is edited; it is used both for the
        // temporary map info and for the name shown in nicknameText.
        selectedNumber = _user.GetChoiceMyNumber();
        totalCost = _user.GetUserCrystal();
        // The budget starts full: remainingCost equals totalCost until editing spends from it.
        remainingCost = totalCost;

        // Tells the shared Manager that the editor scene is running, not normal play.
        _manager.isEditor = true;

        // The inventory category buttons are collected here so they can be handled as one list
        // instead of seventeen separate fields.
        BtnsObjs.Add(mapBtns);
        BtnsObjs.Add(blockBtn);
        
        BtnsObjs.Add(blockBtnNoRotate);
        BtnsObjs.Add(triggerBtn);
        BtnsObjs.Add(triggerBtnNoRotate);
        BtnsObjs.Add(waterBtn);
        BtnsObjs.Add(movingBlockBtn);
        BtnsObjs.Add(dropTileBtn);
        BtnsObjs.Add(inkPotBtn);
        BtnsObjs.Add(rainAltarBtn);
        BtnsObjs.Add(golemConnectBtn);
        BtnsObjs.Add(golemDisConnectBtn);
        BtnsObjs.Add(warpBtn);
        BtnsObjs.Add(warpConnectBtn);
        BtnsObjs.Add(warpDisConnectBtn);
        BtnsObjs.Add(openWallConnectBtn);
         BtnsObjs.Add(openWallDisConnectBtn);

        // Initialize multiplies UI scales and picks the tier camera position, so it has to run
        // after _user and _manager are set.
        Initialize();
        // The coroutine is started by its string name, so renaming UpdateRoutine without changing
        // this string stops it from starting.
        StartCoroutine("UpdateRoutine");

        // Copies the user's temporary map info for the chosen slot into the play map info, which
        // SetMap then uses to build the map.
        _user.SetPlayMapInfo(_user.GetUserTempMapInfo(selectedNumber));
        _mapInfo.SetMap();

        // Any exception from the cloud fade-in is caught and ignored, so a failing transition does
        // not stop the rest of Start.
        try {
            Singleton<Cloud>.Instance.FadeIn(0.5f);
        } catch {
        }

        // These ratios turn pixel positions into the manager's reference screen units.
        rateW = _manager.screenWidth / Screen.width;
        rateH = _manager.screenHeight / Screen.height;

        // 0.017453292 is pi divided by 180 and turns degrees into radians. These are the cosines
        // of the main camera's yaw (y) and pitch (x), computed once at start, so later camera
        // rotation does not update them.
        cosX = Mathf.Cos(0.017453292f * Camera.main.transform.eulerAngles.y);
        cosZ = Mathf.Cos(0.017453292f * Camera.main.transform.eulerAngles.x);

        nicknameText.text = _user.GetMapname(selectedNumber, true);

        // The ObscuredPrefs key is set before the tutorial opens, so the automatic tutorial
        // appears only on the first entry to the editor; after that it is opened only through
        // OpenTutorial.
        if (!ObscuredPrefs.HasKey("MapEditorEnter")) {
            ObscuredPrefs.SetBool("MapEditorEnter", true);
            OpenTutorial(0);
        }

    }

    /// <summary>
    /// Scales and positions the UI and places the camera for the map's tier. It is called once from
    /// Start.
    /// </summary>
    private void Initialize() {
        //UI 비율 조정
        upperBar.localScale *= _manager.screenRate;
        notice.localScale *= _manager.screenRate;
        editorBtns.localScale *= _manager.screenRate;
        costUI.localScale *= _manager.screenRate;
        eraseModeUI.localScale *= _manager.screenRate;
        inventory.localScale *= _manager.screenRate;
        mapBtns.transform.localScale *= _manager.screenRate;
        blockBtn.transform.localScale *= _manager.screenRate;       //블럭1
         blockBtnNoRotate.transform.localScale *= _manager.screenRate;
        triggerBtn.transform.localScale *= _manager.screenRate;
        triggerBtnNoRotate.transform.localScale *= _manager.screenRate;
        waterBtn.transform.localScale *= _manager.screenRate;
        movingBlockBtn.transform.localScale *= _manager.screenRate;
        dropTileBtn.transform.localScale *= _manager.screenRate;
        inkPotBtn.transform.localScale *= _manager.screenRate;
        rainAltarBtn.transform.localScale *= _manager.screenRate;
        golemConnectBtn.transform.localScale *= _manager.screenRate;       
        golemDisConnectBtn.transform.localScale *= _manager.screenRate;
        warpBtn.transform.localScale *= _manager.screenRate;
        warpConnectBtn.transform.localScale *= _manager.screenRate;
        warpDisConnectBtn.transform.localScale *= _manager.screenRate;
        openWallConnectBtn.transform.localScale *= _manager.screenRate;
        openWallDisConnectBtn.transform.localScale *= _manager.screenRate;
        book.transform.localScale *= _manager.screenRate;
        // Every tutorial page in the array gets the same screen-rate scaling as the rest of the
        // UI.
        for (int i = 0; i < tutorialPage.Length; i++) {
            tutorialPage[i].transform.localScale *= _manager.screenRate;
        }

        //UI 위치조정
        costUI.localPosition = _manager.leftBottom;
        mapBtns.transform.localPosition = _manager.rightBottom;

        //tier 수에 따라 인스펙터에서 설정해놓은 카메라 위치,피벗 포시션의 인덱스가 다르다
        int tier = (int)_user.GetMapTier();
        if (tier == 0) tier = 1;
        // Turns on the first tier floor images. For example, tier 3 activates indices 0, 1 and 2
        // and leaves the rest as they were.
        for (int i = 0; i < tier; i++) {
            _gridTierObjs[i].SetActive(true);
        }
        myCamera.localPosition = tierCameraPosition[tier - 1];
        cameraPivot.localPosition = tierCameraPivotPosition[tier - 1];
    }

    /// <summary>
    /// Clears the guide message and fades the guide panel out over 0.2 seconds.
    /// </summary>
    private void GuideTextEmpty() {
        // Kills any running tween on guideGroup first, so an earlier fade-in cannot finish after
        // this fade-out and leave the panel visible.
        DG.Tweening.ShortcutExtensions.DOKill(guideGroup);
        guideText.text = string.Empty;
        guideGroup.DOFade(0, 0.2f);
    }

    /// <summary>
    /// Shows the prompt to choose a build position, in the language of the app's country code; any
    /// country not listed gets English.
    /// </summary>
    private void GuideTextBuild() {
        DG.Tweening.ShortcutExtensions.DOKill(guideGroup);
        
        switch(Singleton<AppInfomation>.Instance.countryCode) {
            case CountryCode.Korea:
                guideText.text = "설치 할 위치를 선택주세요";
                break;
            case CountryCode.Japan:
                guideText.text = "設置する場所を選択して下さい";
                break;
            case CountryCode.China:
                guideText.text = "請選擇您要建立的位置";
                break;
            default :
                guideText.text = "Please select the location to build";
                break;
        }
        // Fades in over 0.2 seconds after the text is set, with the earlier tween already killed
        // so the two fades do not compete.
        guideGroup.DOFade(1, 0.2f);
    }

    /// <summary>
    /// Same flow as GuideTextBuild, but the prompt asks for a position to move to.
    /// </summary>
    private void GuideTextMove() {
        DG.Tweening.ShortcutExtensions.DOKill(guideGroup);
        
        switch(Singleton<AppInfomation>.Instance.countryCode) {
            case CountryCode.Korea:
                guideText.text = "이동할 위치를 선택주세요";
                break;
            case CountryCode.Japan:
                guideText.text = "移動する場所を選択してください";
                break;
            case CountryCode.China:
                guideText.text = "請選擇去哪裡";
                break;
            default:
                guideText.text = "Please select the location to move";
                break;
        }
        guideGroup.DOFade(1, 0.2f);
    }

    /// <summary>
    /// Toggles the tutorial book. Opening it hides the upper bar, cost, editor buttons, inventory
    /// and map buttons, and closing it shows them again.
    /// </summary>
    public void OpenTutorialBook() {
        if (tutorialBook.activeSelf) {
            tutorialBook.SetActive(false);
            upperBar.gameObject.SetActive(true);
            costUI.gameObject.SetActive(true);
            editorBtns.gameObject.SetActive(true);
            inventory.gameObject.SetActive(true);
            mapBtns.SetActive(true);
            try {
                // Sound calls sit in try blocks, so a missing sound manager or clip does not break
                // the UI toggle.
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
            } catch { }
        } else {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.popUp);
            } catch { }
            // Before the book opens, an in-progress build selection or trigger selection is
            // cancelled, so no selection stays pending behind the book.
            if(_selectObj != null) {
                cancleBuild();
            }
            if (_selectTrigger != null) {
                cancleSelect();
            }
            tutorialBook.SetActive(true);
            upperBar.gameObject.SetActive(false);
            costUI.gameObject.SetActive(false);
            editorBtns.gameObject.SetActive(false);
            inventory.gameObject.SetActive(false);
            mapBtns.SetActive(false);
        }
    }

    /// <summary>
    /// Starts the page tutorial from the first page, closing the book first and restoring the main
    /// UI if the book is open.
    /// </summary>
    public void OpenTutorial() {
        if (tutorialBook.activeSelf) {
            tutorialBook.SetActive(false);
            upperBar.gameObject.SetActive(true);
            costUI.gameObject.SetActive(true);
            editorBtns.gameObject.SetActive(true);
            inventory.gameObject.SetActive(true);
            mapBtns.SetActive(true);
        }
        OpenTutorial(0);
    }
    
    /// <summary>
    /// Steps through seven tutorial pages. Step i fades page i-1 out and page i in, each over one
    /// second; 0 only opens page 0, and 7 only closes page 6. Any other value does nothing, and
    /// both arrays need at least seven entries.
    /// </summary>
    public void OpenTutorial(int i) {
        if (i == 0) {
            //첫 페이지 열기
            tutorial.SetActive(true);
            tutorialPage[0].gameObject.SetActive(true);
            tutorialPage[0].DOFade(1, 1).OnComplete(() => {
                tutorialPageButton[0].enabled = true;
            });
        } else if (i == 1) {
            //두번째 페이지 열기
            tutorialPageButton[0].enabled = false;
            tutorialPage[0].DOFade(0, 1).OnComplete(() => {
                // The outgoing page is deactivated only after its fade-out ends, so for a moment
                // both pages are active and cross-fading.
                tutorialPage[0].gameObject.SetActive(false);
            });
            tutorialPage[1].gameObject.SetActive(true);
            tutorialPage[1].DOFade(1, 1).OnComplete(() => {
                tutorialPageButton[1].enabled = true;
            });
        } else if (i == 2) {
            //세번째 페이지 열기
            tutorialPageButton[1].enabled = false;
            tutorialPage[1].DOFade(0, 1).OnComplete(() => {
                tutorialPage[1].gameObject.SetActive(false);
            });
            tutorialPage[2].gameObject.SetActive(true);
            tutorialPage[2].DOFade(1, 1).OnComplete(() => {
                tutorialPageButton[2].enabled = true;
            });
        } else if (i == 3) {
            //네번째 페이지 열기. editorBtns도 켜둔다.
            editorBtns.gameObject.SetActive(true);
            tutorialPageButton[2].enabled = false;
            tutorialPage[2].DOFade(0, 1).OnComplete(() => {
                tutorialPage[2].gameObject.SetActive(false);
            });
            tutorialPage[3].gameObject.SetActive(true);
            tutorialPage[3].DOFade(1, 1).OnComplete(() => {
                tutorialPageButton[3].enabled = true;
            });
        } else if (i == 4) {
            //다섯번째 페이지 열기
            tutorialPageButton[3].enabled = false;
            tutorialPage[3].DOFade(0, 1).OnComplete(() => {
                tutorialPage[3].gameObject.SetActive(false);
            });
            tutorialPage[4].gameObject.SetActive(true);
            tutorialPage[4].DOFade(1, 1).OnComplete(() => {
                tutorialPageButton[4].enabled = true;
            });
        } else if (i == 5) {
            //여섯번째 페이지 열기.
            tutorialPageButton[4].enabled = false;
            tutorialPage[4].DOFade(0, 1).OnComplete(() => {
                tutorialPage[4].gameObject.SetActive(false);
            });
            tutorialPage[5].gameObject.SetActive(true);
            tutorialPage[5].DOFade(1, 1).OnComplete(() => {
                tutorialPageButton[5].enabled = true;
            });
        } else if (i == 6) {
            //일곱번째 페이지 열기
            tutorialPageButton[5].enabled = false;
            tutorialPage[5].DOFade(0, 1).OnComplete(() => {
                tutorialPage[5].gameObject.SetActive(false);
            });
            tutorialPage[6].gameObject.SetActive(true);
            tutorialPage[6].DOFade(1, 1).OnComplete(() => {
                tutorialPageButton[6].enabled = true;
            });
        } else if (i == 7) {
            //마지막 페이지를 닫는다.
            tutorialPageButton[6].enabled = false;
            tutorialPage[6].DOFade(0, 1).OnComplete(() => {
                tutorialPage[6].gameObject.SetActive(false);
                // The tutorial root is deactivated inside the fade callback, after the last page
                // has fully faded out.
                tutorial.SetActive(false);
            });
        }
    }
    
    /// <summary>
    /// Writes the budget as "remaining / total". If remainingCost is above totalCost it is set to
    /// 0, not to totalCost: total 100 with remaining 120 shows "0 / 100", while remaining 40 shows
    /// "40 / 100".
    /// </summary>
    public void CostShow() {
        if(remainingCost > totalCost) {
            remainingCost = 0;
        }
        // Starting with an empty string makes the + operators build the text by string
        // concatenation of the ObscuredInt values.
        costText.text = "" + remainingCost + " / " + totalCost;
    }
}
