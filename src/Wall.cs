/*
 * A wall tile that the player can turn into a door or a portal by spending a pen charge, and turn
 * back into a wall in eraser mode. TriggerFocus shows a draw or erase popup chosen from the grid
 * node's trigger and the eraser mode. TriggerOn1 to TriggerOn4 hide that popup, charge the pen and
 * play the character animation, then call DrawDoor, DrawPortal, EraseDoor or ErasePortal. Those
 * methods set the node's trigger and facing and switch the collider between trigger and solid.
 * Portals are paired through the game manager's shared portalIndexList and portalList.
 * SaveInformation and LoadInformation snapshot the wall kind and portal facing, and a restore
 * erases and redraws to match.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Wall : Trigger
{
    /// <summary>
    /// Tutorial hooks raised by the draw and erase methods: OnDoorEnd and OnDoorEnd5 from DrawDoor,
    /// OnPortalDoor and OnPortalDoor2 from DrawPortal, and OnDoorErase from ErasePortal.
    /// </summary>
    public delegate void TutorialEvent();
    public event TutorialEvent OnDoorEnd; // 튜토리얼 1-1
    public event TutorialEvent OnDoorEnd5; // 튜토리얼 5-1
    public event TutorialEvent OnDoorErase;
    public event TutorialEvent OnPortalDoor;
    public event TutorialEvent OnPortalDoor2;

    /// <summary>
    /// Switched to a trigger while the wall is a door or portal, so characters can pass, and back
    /// to solid when erased.
    /// </summary>
    public Collider col;
    public float resetTime;
    public SpriteRenderer doorSprite1, doorSprite2;
    public ParticleSystem protal;

    /// <summary>
    /// Static, so they are shared by every wall: each tutorial event is raised by at most one wall
    /// until Init clears the flags again.
    /// </summary>
    private static bool _isDoorEnd = false;
    private static bool _isDoorEnd5 = false;
    private static bool _isDoorErase = false;

    private static bool _isPortalDoor = false;
    private static bool _isPortalDoor2 = false;

    /// <summary>
    /// Set from the scene name in Start. In scene 1_1 portal drawing is blocked, in 1_2 door
    /// drawing is blocked, and in both the draw popup gets the disabled overlay.
    /// </summary>
    private bool tutorial1 = false, tutorial2 = false;

    /// <summary>
    /// Count of drawn doors shared by all walls: DrawDoor adds one, EraseDoor removes one, and the
    /// three-door achievement is checked against it.
    /// </summary>
    private static int doorNumber = 0;
    /// <summary>
    /// 0 for a plain wall, 1 for a door (set by DrawDoor), 2 for a portal (set by AddPortal); the
    /// erase methods set it back to 0.
    /// </summary>
    private int _doorKind = 0;

    /// <summary>
    /// _portalDir keeps the facing a portal was drawn with, for saving. playerDir holds the
    /// player's facing only until DrawPortal uses it and resets it to Common.
    /// </summary>
    private Direction _portalDir = Direction.Common;
    private Direction playerDir = Direction.Common;

    //저장
    protected ValueRepository<int> _repository = new ValueRepository<int>();

    /// <summary>
    /// Every wall's Awake calls this, so loading a scene clears the shared tutorial flags as well
    /// as this wall's kind.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _doorKind = 0;
        _isDoorEnd = false;
        _isDoorErase = false;
        _isPortalDoor = false;
        _isPortalDoor2 = false;
        _isDoorEnd5 = false;
    }
    void Awake()
    {
        Init();
    }
    void Start()
    {
        // All setup and event registration is skipped in editor mode; OnDisable applies the same
        // check before releasing.
        if (Manager.Instance != null && !Manager.Instance.isEditor)
        {
            RegisterEvent();

            _thisTransform = this.transform;
            player = _gameManager.playerClass;
            // The grid node under the wall holds the trigger type and facing that the rest of the
            // game reads.
            _thisNode = GridManager.Instance.GetNode(_thisTransform.position);
            // A zero in the inspector falls back to 10.
            if (resetTime == 0f) resetTime = 10f;
            if (col == null) col = this.GetComponent<Collider>();

            if (SceneManager.GetActiveScene().name == "1_1")
            {
                tutorial1 = true;
                // In tutorial 1-1 the wall whose name contains Wall_0 starts as a portal.
                // Direction.Forward matches no facing branch in DrawPortalForTutorial, so this
                // only registers the portal and sets the node trigger and _portalDir.
                if (Tutorial.Instance != null && Tutorial.Instance.GetType().Name.Contains("1_1")
                 && this.name.Contains("Wall_0"))
                {
                    DrawPortalForTutorial(Direction.Forward);
                }
            }
            else if (SceneManager.GetActiveScene().name == "1_2")
            {
                tutorial2 = true;
            }
        }
    }
    void OnDisable()
    {
        if (Manager.Instance != null && !Manager.Instance.isEditor)
        {
            ReleaseEvent();
        }
    }
    public override void SaveInformation()
    {
        // A fresh list each time, so the snapshot replaces the previous one; LoadInformation reads
        // the values back in the same order.
        _repository.ValueList = new System.Collections.Generic.List<int>();
        _repository.ValueList.Add(_doorKind);
        _repository.ValueList.Add((int)_portalDir);

    }

    public override void LoadInformation()
    {
        // Pending coroutines are stopped so a delayed fade or tutorial event from before the
        // restore cannot fire afterwards.
        StopAllCoroutines();

        // Hides every popup this wall may have opened before the state is rebuilt.
        if (_doorKind == 1)
        {
            if (_gameManager.ui[1].activeSelf)
            {
                _gameManager.ui[1].SetActive(false);
            }
        }
        else if (_doorKind == 2)
        {
            if (_gameManager.ui[2].activeSelf)
            {
                _gameManager.ui[2].SetActive(false);
            }
        }
        if (_gameManager.ui[0].activeSelf)
        {
            _gameManager.ui[0].SetActive(false);
        }
        if (_gameManager.disableUI[1].activeSelf)
        {
            _gameManager.disableUI[1].SetActive(false);
        }
        if (_gameManager.disableUI[0].activeSelf)
        {
            _gameManager.disableUI[0].SetActive(false);
        }
        _gameManager.uiOn = false;

        if (_highlight != null)
        {
            _highlight.OffOutline();
        }

        if (_repository.ValueList != null)
        {
            var dir1 = _repository.ValueList[0];
            // The saved portal facing is put into playerDir because DrawPortal takes its facing
            // from there.
            playerDir = (Direction)_repository.ValueList[1];

            // Compares the saved kind with the current one and changes only what differs. Example:
            // saved 2 while the wall is a door, so EraseDoor runs, then DrawPortal with the saved
            // facing. Saved 1 while already a door does nothing.
            switch (dir1)
            {
                case 0:
                    if (_doorKind == 1)
                    {
                        EraseDoor();
                    }
                    else if (_doorKind == 2)
                    {
                        ErasePortal();
                    }
                    break;
                case 1:
                    if (_doorKind == 2)
                        ErasePortal();
                    if (_doorKind != 1)
                        DrawDoor();
                    break;
                case 2:
                    if (_doorKind == 1)
                        EraseDoor();
                    if (_doorKind != 2)
                        DrawPortal();
                    // DrawPortal clears playerDir itself; this also clears it when the wall was
                    // already a portal and DrawPortal was skipped.
                    playerDir = Direction.Common;
                    break;
            }
        }
    }

    protected override void TriggerFocus(GameObject obj)
    {
        base.TriggerFocus(obj);

        // The focusing object picks the character: mongdang, or duckchun for any other object. The
        // TriggerOn methods then animate this character.
        if (obj.Equals(_gameManager.mongdang))
        {
            player = _gameManager.mongdangClass; playerTransform = _gameManager.mongdangTransform;
        }
        else
        {
            player = _gameManager.duckchunClass; playerTransform = _gameManager.duckchunTransform;
        }

        // Three popups: ui[0] offers drawing on a plain node outside eraser mode, ui[1] erases a
        // door and ui[2] erases a portal, both only in eraser mode.
        if (_thisNode.GetNodeTrigger() == NodeTrigger.Common && !_gameManager.eraserMode)
        {

            // The wall's screen position is made relative to the screen centre, scaled by rateW
            // and rateH, and raised 100 units. Example: a wall at (960, 540) on a 1920x1080 screen
            // gives (0, 0), so the popup sits at (0, 100) and scales up from zero over 0.1.
            Vector3 screenPos = _gameManager.mainCam.WorldToScreenPoint(_thisTransform.position) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            _gameManager.uiOn = true;
            _gameManager.ui[0].transform.localPosition = Vector3.Scale(screenPos, new Vector3(_gameManager.rateW, _gameManager.rateH, 0f)) + Vector3.up * 100f;
            _gameManager.ui[0].transform.localScale = Vector3.zero;
            _gameManager.ui[0].SetActive(true);
            _gameManager.ui[0].transform.DOScale(1f, 0.1f);

            // The disabled overlay covers the draw menu when the pen is empty or in either
            // tutorial scene.
            if (_gameManager.penCapacity == Capacity.Empty || tutorial1 || tutorial2)
            {
                _gameManager.disableUI[1].transform.localPosition = Vector3.Scale(screenPos, new Vector3(_gameManager.rateW, _gameManager.rateH, 0f)) + Vector3.up * 100f;
                _gameManager.disableUI[1].transform.localScale = Vector3.zero;
                _gameManager.disableUI[1].SetActive(true);
                _gameManager.disableUI[1].transform.DOScale(1f, 0.1f);
            }
        }
        else if (_thisNode.GetNodeTrigger() == NodeTrigger.Door && _gameManager.eraserMode)
        {

            Vector3 screenPos = _gameManager.mainCam.WorldToScreenPoint(_thisTransform.position) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            _gameManager.uiOn = true;
            _gameManager.ui[1].transform.localPosition = Vector3.Scale(screenPos, new Vector3(_gameManager.rateW, _gameManager.rateH, 0f)) + Vector3.up * 100f;
            _gameManager.ui[1].transform.localScale = Vector3.zero;
            _gameManager.ui[1].SetActive(true);
            _gameManager.ui[1].transform.DOScale(1f, 0.1f);

            if (_gameManager.penCapacity == Capacity.Empty)
            {
                _gameManager.disableUI[0].transform.localPosition = Vector3.Scale(screenPos, new Vector3(_gameManager.rateW, _gameManager.rateH, 0f)) + Vector3.up * 100f;
                _gameManager.disableUI[0].transform.localScale = Vector3.zero;
                _gameManager.disableUI[0].SetActive(true);
                _gameManager.disableUI[0].transform.DOScale(1f, 0.1f);
            }
        }
        else if (_thisNode.GetNodeTrigger() == NodeTrigger.Portal && _gameManager.eraserMode)
        {

            Vector3 screenPos = _gameManager.mainCam.WorldToScreenPoint(_thisTransform.position) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            _gameManager.uiOn = true;
            _gameManager.ui[2].transform.localPosition = Vector3.Scale(screenPos, new Vector3(_gameManager.rateW, _gameManager.rateH, 0f)) + Vector3.up * 100f;
            _gameManager.ui[2].transform.localScale = Vector3.zero;
            _gameManager.ui[2].SetActive(true);
            _gameManager.ui[2].transform.DOScale(1f, 0.1f);

            if (_gameManager.penCapacity == Capacity.Empty)
            {
                _gameManager.disableUI[0].transform.localPosition = Vector3.Scale(screenPos, new Vector3(_gameManager.rateW, _gameManager.rateH, 0f)) + Vector3.up * 100f;
                _gameManager.disableUI[0].transform.localScale = Vector3.zero;
                _gameManager.disableUI[0].SetActive(true);
                _gameManager.disableUI[0].transform.DOScale(1f, 0.1f);
            }
        }
    }

    //문 그리기
    protected override void TriggerOn1()
    {
        // Stops the focus check, which works only for a coroutine started by that string name. The
        // popup closes even when the draw below does not go ahead.
        StopCoroutine("TriggerFocusCheck");

        _gameManager.ui[0].SetActive(false);
        _gameManager.disableUI[1].SetActive(false);
        _gameManager.uiOn = false;
        if (_highlight != null)
        {
            _highlight.OffOutline();
        }


        // Draws only if the node is still plain, the pen has at least one charge and the scene is
        // not 1_2.
        if (_thisNode.GetNodeTrigger() == NodeTrigger.Common && _gameManager.penCapacity > Capacity.Empty && !tutorial2)
        {

            _gameManager.FocusOn(playerTransform.position, 0.5f, false);

            player.anim.CrossFade("WallDraw", 0.1f);
            player.anim.SetBool("WallDraw", true);
            // The character is held in the Wait state for 1.5 while the drawing animation plays;
            // the sound is scheduled by name 0.5 later.
            player.waitTime = 1.5f;
            player.GetFSM().ChangeState(PlayerState.Wait.instance);

            Invoke("DrawDoorSound", 0.5f);

            // Each draw, and each erase below, costs one pen charge, and the display is refreshed
            // right after.
            _gameManager.penCapacity--;
            _gameManager.UpdatePenCapacity();

            AchievementManager.Instance.UsePen();

            DrawDoor();

        }
    }
    //포탈 그리기
    protected override void TriggerOn2()
    {
        StopCoroutine("TriggerFocusCheck");

        // The player's facing is captured before drawing, because DrawPortal uses it to orient the
        // portal.
        playerDir = player.playerDir;
        _gameManager.ui[0].SetActive(false);
        _gameManager.disableUI[1].SetActive(false);
        _gameManager.uiOn = false;
        if (_highlight != null)
        {
            _highlight.OffOutline();
        }

        // Same checks as drawing a door, except that portals are blocked in scene 1_1 rather than
        // 1_2.
        if (_thisNode.GetNodeTrigger() == NodeTrigger.Common && _gameManager.penCapacity > Capacity.Empty && !tutorial1)
        {

            _gameManager.FocusOn(playerTransform.position, 0.5f, false);

            player.anim.CrossFade("TitleDraw", 0.1f);
            player.anim.SetBool("TitleDraw", true);
            player.waitTime = 1.5f;
            player.GetFSM().ChangeState(PlayerState.Wait.instance);

            Invoke("DrawPortalSound", 0.5f);

            _gameManager.penCapacity--;
            _gameManager.UpdatePenCapacity();

            AchievementManager.Instance.UsePen();

            DrawPortal();

        }
    }
    //문 지우기
    void TriggerOn3()
    {
        StopCoroutine("TriggerFocusCheck");

        _gameManager.ui[1].SetActive(false);
        _gameManager.disableUI[0].SetActive(false);
        _gameManager.uiOn = false;
        if (_highlight != null)
        {
            _highlight.OffOutline();
        }

        // Erasing needs eraser mode, a door on the node, and at least one pen charge, which it
        // also spends.
        if (_thisNode.GetNodeTrigger() == NodeTrigger.Door && _gameManager.penCapacity > Capacity.Empty && _gameManager.eraserMode)
        {
            try
            {
                SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.erase);
            }
            catch { }
            player.anim.CrossFade("Erase", 0.1f);
            player.anim.SetBool("Erase", true);
            player.waitTime = 1.5f;
            player.GetFSM().ChangeState(PlayerState.Wait.instance);

            Invoke("EraseSound", 0.5f);

            _gameManager.penCapacity--;
            _gameManager.UpdatePenCapacity();

            AchievementManager.Instance.UsePen();

            EraseDoor();
            _gameManager.ChangeMode(true);
        }

    }
    //포탈 지우기
    void TriggerOn4()
    {
        StopCoroutine("TriggerFocusCheck");

        _gameManager.ui[2].SetActive(false);
        _gameManager.disableUI[0].SetActive(false);
        _gameManager.uiOn = false;
        if (_highlight != null)
        {
            _highlight.OffOutline();
        }

        // Same as erasing a door, but the node must hold a portal.
        if (_thisNode.GetNodeTrigger() == NodeTrigger.Portal && _gameManager.penCapacity > Capacity.Empty && _gameManager.eraserMode)
        {
            try
            {
                SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.erase);
            }
            catch { }
            player.anim.CrossFade("Erase", 0.1f);
            player.anim.SetBool("Erase", true);
            player.waitTime = 1.5f;
            player.GetFSM().ChangeState(PlayerState.Wait.instance);

            Invoke("EraseSound", 0.5f);

            _gameManager.penCapacity--;
            _gameManager.UpdatePenCapacity();

            AchievementManager.Instance.UsePen();

            ErasePortal();
            _gameManager.ChangeMode(true);
        }
    }

    /// <summary>
    /// Like DrawPortal, but the facing is given directly and the node's current direction is not
    /// checked. Back gives yaw 0 and node Forward, Common gives 180 and Back, Left gives 90 and
    /// Right, Right gives 270 and Left. Any other value changes only the trigger and the pairing.
    /// </summary>
    public void DrawPortalForTutorial(Direction _dir)
    {
        col.isTrigger = true;

        AddPortal();

        _thisNode.SetNodeTrigger(NodeTrigger.Portal);

        if (_dir == Direction.Back)
        {
            // Rounding makes the check hold despite float noise, such as a yaw read back as
            // 179.9999.
            if (Mathf.Round(_thisTransform.eulerAngles.y) != 0f)
            {
                _thisTransform.eulerAngles = new Vector3(_thisTransform.eulerAngles.x, 0f, _thisTransform.eulerAngles.z);
            }

            protal.Clear();
            protal.Play();

            _thisNode.SetDirection(Direction.Forward);
        }
        else if (_dir == Direction.Common)
        {
            if (Mathf.Round(_thisTransform.eulerAngles.y) != 180f)
            {
                _thisTransform.eulerAngles = new Vector3(_thisTransform.eulerAngles.x, 180f, _thisTransform.eulerAngles.z);
            }

            protal.Clear();
            protal.Play();

            _thisNode.SetDirection(Direction.Back);
        }
        else if (_dir == Direction.Left)
        {
            if (Mathf.Round(_thisTransform.eulerAngles.y) != 90f)
            {
                _thisTransform.eulerAngles = new Vector3(_thisTransform.eulerAngles.x, 90f, _thisTransform.eulerAngles.z);
            }

            protal.Clear();
            protal.Play();

            _thisNode.SetDirection(Direction.Right);
        }
        else if (_dir == Direction.Right)
        {
            if (Mathf.Round(_thisTransform.eulerAngles.y) != 270f)
            {
                _thisTransform.eulerAngles = new Vector3(_thisTransform.eulerAngles.x, 270f, _thisTransform.eulerAngles.z);
            }

            protal.Clear();
            protal.Play();

            _thisNode.SetDirection(Direction.Left);
        }


        _portalDir = _dir;
    }

    //문 그리기
    void DrawDoorSound()
    {
        try
        {
            SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.drawDoor);
        }
        catch { }
    }

    //포탈 그리기
    void DrawPortalSound()
    {
        try
        {
            SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.drawPortal);
        }
        catch { }
    }

    //지우기
    void EraseSound()
    {
        try
        {
            SoundManager.Instance.PlayOneShotFX(GameSoundManager.Instance.erase);
        }
        catch { }
    }


    //문
    void DrawDoor()
    {
        // Marks the wall as a door and adds it to the shared door count before the visuals change.
        _doorKind = 1;
        doorNumber++;

        // Turns off the highlight's alpha tween after 0.5, which matches the door sprite fade.
        StartCoroutine("WaitDrawDoor");

        doorSprite1.DOFade(1f, 0.5f);
        doorSprite2.DOFade(1f, 0.5f);
        DrawDoorSound();

        // The collider becomes a trigger and the node a Door, so characters can move through.
        col.isTrigger = true;
        _thisNode.SetNodeTrigger(NodeTrigger.Door);

        //튜토리얼1-1
        if (Tutorial.Instance != null && Tutorial.Instance.GetType().Name.Contains("1_1")
        && !_isDoorEnd)
        {
            _isDoorEnd = true;
            StartCoroutine("WaitTutorial");
        }
        //튜토리얼5-1
        else if (Tutorial.Instance != null && Tutorial.Instance.GetType().Name.Contains("5_1")
        && !_isDoorEnd5)
        {
            OnDoorEnd5();
            _isDoorEnd5 = true;
        }

        // Runs on every draw while three or more doors exist, not just when the count first
        // reaches three.
        if (doorNumber >= 3)
        {
            AchievementManager.Instance.Open3Door();
        }
    }
    IEnumerator WaitDrawDoor()
    {
        yield return new WaitForSeconds(0.5f);
        _highlight.OffAlphaTween();
    }


    IEnumerator WaitTutorial()
    {
        yield return new WaitForSeconds(1f);
        OnDoorEnd();
    }

    //문 지우기
    void EraseDoor()
    {
        // Reverses DrawDoor: the count goes down, the sprites fade out, the highlight's alpha
        // tween returns, and the node and collider become a solid wall again.
        _doorKind = 0;
        doorNumber--;

        doorSprite1.DOFade(0f, 0.5f);
        doorSprite2.DOFade(0f, 0.5f);

        if (_highlight != null)
        {
            _highlight.OnAlphaTween();
        }

        _thisNode.SetNodeTrigger(NodeTrigger.Wall);

        col.isTrigger = false;
    }
    //포탈
    void DrawPortal()
    {
        // The trigger and pairing are set before the facing check, so they apply even when no
        // facing branch matches.
        col.isTrigger = true;

        DrawPortalSound();

        AddPortal();

        _thisNode.SetNodeTrigger(NodeTrigger.Portal);

        // The player's facing picks the yaw and the node's new direction only when the node's
        // current direction allows it. Example: facing Left on a RightLeft node gives yaw 90 and
        // node Right. Facing Back on a RightLeft node leaves the rotation and the node direction
        // unchanged, and the particle does not start.
        if (playerDir == Direction.Back)
        {
            if (_thisNode.GetDirection() == Direction.ForwardBack || _thisNode.GetDirection() == Direction.Common)
            {
                if (Mathf.Round(_thisTransform.eulerAngles.y) != 0f)
                {
                    _thisTransform.eulerAngles = new Vector3(_thisTransform.eulerAngles.x, 0f, _thisTransform.eulerAngles.z);
                }
                StartCoroutine("WaitDrawPortal");
                _thisNode.SetDirection(Direction.Forward);
            }
        }
        else if (playerDir == Direction.Common)
        {
            if (_thisNode.GetDirection() == Direction.ForwardBack || _thisNode.GetDirection() == Direction.Back)
            {
                if (Mathf.Round(_thisTransform.eulerAngles.y) != 180f)
                {
                    _thisTransform.eulerAngles = new Vector3(_thisTransform.eulerAngles.x, 180f, _thisTransform.eulerAngles.z);
                }
                StartCoroutine("WaitDrawPortal");
                _thisNode.SetDirection(Direction.Back);
            }
        }
        else if (playerDir == Direction.Left)
        {
            if (_thisNode.GetDirection() == Direction.RightLeft || _thisNode.GetDirection() == Direction.Right)
            {
                if (Mathf.Round(_thisTransform.eulerAngles.y) != 90f)
                {
                    _thisTransform.eulerAngles = new Vector3(_thisTransform.eulerAngles.x, 90f, _thisTransform.eulerAngles.z);
                }
                StartCoroutine("WaitDrawPortal");
                _thisNode.SetDirection(Direction.Right);
            }
        }
        else if (playerDir == Direction.Right)
        {
            if (_thisNode.GetDirection() == Direction.RightLeft || _thisNode.GetDirection() == Direction.Left)
            {
                if (Mathf.Round(_thisTransform.eulerAngles.y) != 270f)
                {
                    _thisTransform.eulerAngles = new Vector3(_thisTransform.eulerAngles.x, 270f, _thisTransform.eulerAngles.z);
                }
                StartCoroutine("WaitDrawPortal");
                _thisNode.SetDirection(Direction.Left);
            }
        }

        // The facing is kept for SaveInformation and the captured player facing is cleared so it
        // is not reused.
        _portalDir = playerDir;
        playerDir = Direction.Common;

        // In tutorial 1-2 the first portal drawn raises OnPortalDoor and the second raises
        // OnPortalDoor2; later portals raise nothing.
        if (Tutorial.Instance != null && Tutorial.Instance.GetType().Name.Contains("1_2") && !_isPortalDoor)
        {
            OnPortalDoor();
            _isPortalDoor = true;
        }
        else if (Tutorial.Instance != null && Tutorial.Instance.GetType().Name.Contains("1_2") && !_isPortalDoor2)
        {
            OnPortalDoor2();
            _isPortalDoor2 = true;
        }
    }
    /// <summary>
    /// Restarts the portal particle after 0.5, once the drawing has played.
    /// </summary>
    IEnumerator WaitDrawPortal()
    {
        yield return new WaitForSeconds(0.5f);
        protal.Clear();
        protal.Play();
    }

    //포탈 지우기
    void ErasePortal()
    {
        // Stops the particle, makes the collider solid, marks the node as Wall and removes the rim
        // colour before unpairing.
        _doorKind = 0;

        protal.Stop();

        col.isTrigger = false;
        _thisNode.SetNodeTrigger(NodeTrigger.Wall);
        _highlight.OffRimColor();

        // The node's two-way direction is rebuilt from the yaw: 0 or 180 gives ForwardBack, 90 or
        // 270 gives RightLeft, and any other angle leaves it as it is.
        var angle = Mathf.Round(_thisTransform.eulerAngles.y);

        if (angle == 0f || angle == 180f)
        {
            _thisNode.SetDirection(Direction.ForwardBack);
        }
        else if (angle == 90f || angle == 270f)
        {
            _thisNode.SetDirection(Direction.RightLeft);
        }

        RemovePortal();

        // Erasing the Wall_0 portal in tutorial 1-1 raises OnDoorErase once.
        if (Tutorial.Instance != null && Tutorial.Instance.GetType().Name.Contains("1_1") && !_isDoorErase && this.name.Contains("Wall_0"))
        {
            _isDoorErase = true;
            OnDoorErase();
        }
    }

    /// <summary>
    /// Pairs portals through two parallel lists: portalIndexList holds node indexes as [first,
    /// second or -1], and portalList holds the matching walls. A new portal fills the first pair
    /// whose second slot is empty and takes that pair's rim colour index; otherwise it starts a new
    /// pair.
    /// </summary>
    void AddPortal()
    {
        _doorKind = 2;

        int num = _gameManager.portalIndexList.Count;

        if (num == 0)
        {
            _gameManager.portalIndexList.Add(new int[] { _thisNode.index, -1 });
            _gameManager.portalList.Add(new Wall[] { this, null });
            _highlight.OnRimColor(0);
        }
        else
        {
            for (int i = 0; i < num; i++)
            {
                // Example: with pairs [5, 9] and [12, -1], a portal at node 20 fills pair 1,
                // giving [12, 20], and both walls get rim colour 1.
                if (_gameManager.portalIndexList[i][1] == -1)
                {
                    _gameManager.portalIndexList[i][1] = _thisNode.index;
                    _gameManager.portalList[i][1] = this;
                    _highlight.OnRimColor(i);

                    // The partner's rim is switched off and on again with the same index, so both
                    // ends show the same colour.
                    _gameManager.portalList[i][0].GetHighlight().OffRimColor();
                    _gameManager.portalList[i][0].GetHighlight().OnRimColor(i);
                    return;
                }
            }

            _gameManager.portalIndexList.Add(new int[] { _thisNode.index, -1 });
            _gameManager.portalList.Add(new Wall[] { this, null });
            _highlight.OnRimColor(num);
        }
    }

    /// <summary>
    /// Removes this wall from its pair. If it held the first slot, the partner moves into that slot
    /// so it becomes the waiting end. A pair is removed only when both slots end up -1, which
    /// happens when this portal was alone.
    /// </summary>
    void RemovePortal()
    {
        _doorKind = 0;

        int num = _gameManager.portalIndexList.Count;
        if (num == 0) return;

        for (int i = 0; i < num; i++)
        {
            if (_gameManager.portalIndexList[i][0] == _thisNode.index)
            {
                // Example: removing node 12 from [12, 20] leaves [20, -1]; removing 20 after that
                // leaves [-1, -1], and the pair is deleted.
                _gameManager.portalIndexList[i][0] = _gameManager.portalIndexList[i][1];
                _gameManager.portalList[i][0] = _gameManager.portalList[i][1];

                _gameManager.portalIndexList[i][1] = -1;
                _gameManager.portalList[i][1] = null;

                if (_gameManager.portalIndexList[i][0] == -1 && _gameManager.portalIndexList[i][1] == -1)
                {
                    // The loop breaks straight after RemoveAt, so the shifted list is never read
                    // with the old count.
                    _gameManager.portalIndexList.RemoveAt(i);
                    _gameManager.portalList.RemoveAt(i);
                    break;
                }
            }
            else if (_gameManager.portalIndexList[i][1] == _thisNode.index)
            {
                _gameManager.portalIndexList[i][1] = -1;
                _gameManager.portalList[i][1] = null;

                if (_gameManager.portalIndexList[i][0] == -1 && _gameManager.portalIndexList[i][1] == -1)
                {
                    _gameManager.portalIndexList.RemoveAt(i);
                    _gameManager.portalList.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
