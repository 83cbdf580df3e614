/*
 * Teleports the two player characters between paired warp pads on the grid. A warp of type A or AB
 * sends to a connected warp of type B or AB. OnTriggerEnter checks that the character is not
 * already warping and that the destination cell is empty, then runs WarpMove. WarpMove slides the
 * character onto the pad, shrinks it, moves grid occupancy, places it on the destination and grows
 * it back, then raises tutorial events. These events fire once per scene through static flags
 * shared by every warp, and each warp's Start resets those flags. Update spins two sprite layers,
 * and OnRimColor/OffRimColor start and stop a pulsing rim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Warp : Trigger
{
    public WarpType type;

    public Warp connectWarp;
    public SpriteRenderer[] warpSprite;
    public Transform[] warpTransform;

    public delegate void TutorialEvent();

    public event TutorialEvent OnWarpEnd;
    /// <summary>
    /// Static, so whichever warp finishes first claims the event for all instances.
    /// </summary>
    private static bool _isWarpEnd = false;
    public event TutorialEvent OnWarpEnd2;
    private static bool _isWarpEnd2 = false;
    public event TutorialEvent OnWarpEnd3;
    private static bool _isWarpEnd3 = false;
    public event TutorialEvent OnWarpEnd3_1;
    private static bool _isWarpEnd3_1 = false;
    public event TutorialEvent OnWarpEnd3_1_2;
    private static bool _isWarpEnd3_1_2 = false;

    private Node connectWarpNode;
        /// <summary>
        /// Degrees per second about the y axis. The two different speeds make the layers drift
        /// against each other.
        /// </summary>
        float _rotateSpeed1 = 180f;
        float _rotateSpeed2 = 150f;

    /// <summary>
    /// Dark grey at alpha 190/255 (about 0.75), used as the rim's idle color and as the pulse's
    /// starting point.
    /// </summary>
    Color backColor = new Color(50 / (float)255, 50 / (float)255, 50 / (float)255, 190 / (float)255);

    public override void Init()
    {
        base.Init();
    }
    void Awake()
    {
        Init();
    }
    // Use this for initialization
    void Start()
    {
        if (Manager.Instance != null && Manager.Instance.isEditor == false)
        {
            RegisterEvent();
            _isWarpEnd = false;
            _isWarpEnd2 = false;
            _isWarpEnd3 = false;
            _isWarpEnd3_1 = false;
            _isWarpEnd3_1_2 = false;
            // The destination node is looked up from the partner's position rather than from its
            // _thisNode, so the result does not depend on which warp's Start runs first.
            _thisNode = GridManager.Instance.GetNode(transform.position);
            _thisTransform = transform;

            if (_gameManager._isSectionStory == false) // 스토리모드가 아닐시
            {
                ChangeColor();
            }
            else { warpSprite[0].color = new Color(0f, 0f, 0f); }
            if (connectWarp != null)
            {
                connectWarpNode = GridManager.Instance.GetNode(connectWarp.transform.position);
            }
        }
    }

    private void OnDisable()
    {
        if (Manager.Instance != null && Manager.Instance.isEditor == false)
        {
            ReleaseEvent();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // smoothDeltaTime keeps the spin tied to time rather than frame rate: 180 and 150 degrees
        // per second.
        warpTransform[0].eulerAngles += new Vector3(0f, _rotateSpeed1 * Time.smoothDeltaTime, 0f);
        warpTransform[1].eulerAngles += new Vector3(0f, _rotateSpeed2 * Time.smoothDeltaTime, 0f);
    }

    public void ChangeColor()
    {
        // A is cyan, B is light red and AB is purple. Any other type keeps the sprite's current
        // color.
        switch (type)
        {
            case WarpType.A:
                warpSprite[0].color = new Color(0f, 1f, 1f);
                break;
            case WarpType.B:
                warpSprite[0].color = new Color(1f, (100 / (float)255), (100 / (float)255));
                break;
            case WarpType.AB:
                warpSprite[0].color = new Color((220 / (float)255), (110 / (float)255), (210 / (float)255));
                break;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (Manager.Instance != null && Manager.Instance.isEditor == false)
        {
            if (col.gameObject.Equals(_gameManager.mongdang))
            {
                if ((type == WarpType.A) || (type == WarpType.AB))
                {
                    if ((connectWarp != null) && ((connectWarp.type == WarpType.B) || (connectWarp.type == WarpType.AB)))
                    {
                        // The onWarp flag stops a character already in transit from starting a
                        // second warp. Stopping MoveTo keeps grid movement from fighting the warp
                        // tween.
                        if ((connectWarp != null) && (_gameManager.mongdangClass.GetOnWarp() == false) && (connectWarp.GetThisNode().GetNodeCharacter() == NodeCharacter.Empty))
                        {
                            _gameManager.mongdangClass.StopCoroutine("MoveTo");
                            _gameManager.mongdangClass.SetOnWarp(true);
                            _gameManager.mongdangClass.SetWarpIndex(connectWarp.GetThisNode().index);
                            StartCoroutine("WarpMove", col.gameObject);
                        }
                    }
                }
            }
            // Same checks as for mongdang above, applied to the second character.
            if (col.gameObject.Equals(_gameManager.duckchun))
            {
                if ((type == WarpType.A) || (type == WarpType.AB))
                {
                    if ((connectWarp != null) && ((connectWarp.type == WarpType.B) || (connectWarp.type == WarpType.AB)))
                    {
                        if ((connectWarp != null) && (_gameManager.duckchunClass.GetOnWarp() == false) && (connectWarp.GetThisNode().GetNodeCharacter() == NodeCharacter.Empty))
                        {
                            _gameManager.duckchunClass.StopCoroutine("MoveTo");
                            _gameManager.duckchunClass.SetOnWarp(true);
                            _gameManager.duckchunClass.SetWarpIndex(connectWarp.GetThisNode().index);
                            StartCoroutine("WarpMove", col.gameObject);
                        }
                    }
                }
            }
        }
    }

    IEnumerator WarpExit()
    {
        yield return new WaitForSeconds(0.5f);
        if (_gameManager.playerClass.curPlayerNode.GetNodeTrigger() != NodeTrigger.Warp)
        {
            _gameManager.playerClass.SetOnWarp(false);
        }
    }

    IEnumerator WarpMove(GameObject obj)
    {
        player = obj.GetComponent<Player>();
        playerTransform = player.GetTransform();

        // For example, a move speed of 4 gives 0.5 s to shrink and 0.5 s to regrow. The slide onto
        // the pad lasts the distance divided by that speed.
        float time = 2f / player.GetMoveSpeed();

        float dist = Vector3.Distance(playerTransform.position, _thisTransform.position);

        playerTransform.DOKill();
        playerTransform.DOMove(_thisTransform.position, dist / player.GetMoveSpeed());

        // A failure to play the sound is swallowed so the warp still completes.
        try
        {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.warpIn);
        }
        catch { }

        // Gravity stays off until the regrow tween ends, so the character does not fall while it
        // is scaled down or being moved. The Wait state holds it for 1.1 s.
        player.rigidBody.useGravity = false;
        player.waitTime = 1.1f;
        player.GetFSM().ChangeState(PlayerState.Wait.instance);

        // Occupancy moves to the destination before the visible move, so other checks already see
        // that cell as taken. prev is captured before cur is overwritten so the old cell can be
        // cleared afterwards.
        player.prevPlayerNode = player.curPlayerNode;
        player.curPlayerNode = connectWarpNode;
        if (player.isMongdang) { player.curPlayerNode.SetNodeCharacter(NodeCharacter.Player); }
        else { player.curPlayerNode.SetNodeCharacter(NodeCharacter.Duckchun); }
        player.curPlayerNode.charObj = player.gameObject;
        player.prevPlayerNode.SetNodeCharacter(NodeCharacter.Empty);
        player.prevPlayerNode.charObj = null;

        obj.transform.DOScale(0f, time);

        if (player.anim.GetBool("Run"))
        {
            player.anim.CrossFade("Idle", 0.1f);
            player.anim.SetBool("Run", false);
        }

        yield return new WaitForSeconds(time);


        Singleton<GameManager>.Instance.tempCameraFix = false;
        // Places the character one unit above the destination's floor height, so floor 0 gives y
        // plus 1.
        obj.transform.position = connectWarpNode.position + Vector3.up*(connectWarpNode.GetFloor()+1);
        _gameManager.FocusOn(obj.transform.position);
        // Grows to scale 2 after a 0.5 s pause, and gravity returns only when that tween
        // completes.
        obj.transform.DOScale(2f, time).SetDelay(0.5f).OnComplete(() => { player.rigidBody.useGravity = true; });


        yield return new WaitForSeconds(time - 0.1f);

        try
        {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.warpOut);
        }
        catch { }

        if (Singleton<Tutorial>.Instance != null)
        {
            yield return new WaitForSeconds(0.4f);

            // In a "1_2" tutorial the first warp raises OnWarpEnd2 and the next raises OnWarpEnd3.
            // In a "3_1" tutorial the else-if chain stops at the first unset flag, so
            // OnWarpEnd3_1_2 can fire only after OnWarpEnd3_1.
            if ((_isWarpEnd2 == false) && (Singleton<Tutorial>.Instance.GetType().Name.Contains("1_2")))
            {
                OnWarpEnd2();
                _isWarpEnd2 = true;
            }
            else if ((_isWarpEnd3 == false) && (Singleton<Tutorial>.Instance.GetType().Name.Contains("1_2")))
            {
                OnWarpEnd3();
                _isWarpEnd3 = true;
            }
            else if ((_isWarpEnd3_1 == false) && (Singleton<Tutorial>.Instance.GetType().Name.Contains("3_1")))
            {
                if (this.name.Equals("Warp2_1_A"))
                {
                    OnWarpEnd3_1();
                    _isWarpEnd3_1 = true;
                }
            }
            else if ((_isWarpEnd3_1_2 == false) && (Singleton<Tutorial>.Instance.GetType().Name.Contains("3_1")))
            {
                if (this.name.Equals("Warp1_1_A"))
                {
                    OnWarpEnd3_1_2();
                    _isWarpEnd3_1_2 = true;
                }
            }
            yield return new WaitForSeconds(0.4f);

            // Checked separately from the chain above and after a further 0.4 s, so it runs
            // whichever branch was taken.
            if ((_isWarpEnd == false) && (Singleton<Tutorial>.Instance.GetType().Name.Contains("1_1")))
            {
                OnWarpEnd();
                _isWarpEnd = true;
            }
        }
    }

    public void OnRimColor()
    {
        // Stopped first so that repeated calls never leave two pulses running.
        StopCoroutine("AlphaYoYo");
        StartCoroutine("AlphaYoYo");
    }

    public void OffRimColor()
    {
        warpSprite[1].color = backColor;
        StopCoroutine("AlphaYoYo");

    }

    /// <summary>
    /// Pulses the rim's RGB brightness between about 0.1 and 1 at 1 unit per second, keeping alpha
    /// at 1. Starting from about 0.2, it rises for roughly 0.8 s, then falls for about 0.9 s.
    /// Yielding hands back control once per frame until the coroutine is stopped.
    /// </summary>
    IEnumerator AlphaYoYo()
    {
        Color rimColor = backColor;

        float speed = 1f;
        bool isUp = true;
        while (true)
        {
            warpSprite[1].color = new Color(rimColor.r, rimColor.g, rimColor.b, 1f);
            if (isUp == true)
            {
                rimColor.r += speed * Time.smoothDeltaTime;
                rimColor.g += speed * Time.smoothDeltaTime;
                rimColor.b += speed * Time.smoothDeltaTime;
                if (rimColor.r >= 1f)
                {
                    isUp = false;
                }
            }
            else if (isUp == false)
            {
                rimColor.r -= speed * Time.smoothDeltaTime;
                rimColor.g -= speed * Time.smoothDeltaTime;
                rimColor.b -= speed * Time.smoothDeltaTime;
                if (rimColor.r <= 0.1f)
                {
                    isUp = true;
                }
            }
            yield return true;
        }
    }
}
