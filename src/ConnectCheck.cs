/*
 * Shows, hides and positions two marker objects above a placed map-editor item to indicate whether
 * it is linked to its partner. Start caches the editor singleton and, based on this object's tag,
 * at most one of the Altar, Golem, Warp, OpenWallButton or MovingBlock components. Each frame,
 * Update first turns both markers to match the editor camera's yaw. Then, unless this item is the
 * one being moved, it decides per tag which marker to show and where to place it. For an altar,
 * warp or button, a partner that has become inactive while nothing is moving is cleared from the
 * component, which drops the link.
 */
using UnityEngine;

public class ConnectCheck : MonoBehaviour {
    /// <summary>
    /// Read every frame for the camera pivot, the moving flag and the current selection; when it is
    /// null, Update hides both markers.
    /// </summary>
    private MapEditor _mapEditor;
    /// <summary>
    /// Marker shown while a link exists and this item is selected; some branches place it in world
    /// space at the partner's position.
    /// </summary>
    public GameObject connectUI;
    /// <summary>
    /// Marker shown when a link is missing; every branch places it with a local offset from this
    /// item.
    /// </summary>
    public GameObject disConnectUI;
    /// <summary>
    /// Only the field whose component matches the tag is set in Start. Update reads a field only
    /// under that same tag check.
    /// </summary>
    private Altar _altar;
    private Golem _golem;
    private Warp _warp;
    private OpenWallButton _openWallButton;
    private MovingBlock _movingBlock;

	// Use this for initialization
	void Start () {
        // The tag is read here once to pick the component and again every frame in Update, so a
        // tag changed after Start leaves the matching field null.
        _mapEditor = Singleton<MapEditor>.Instance;

        // Tags are tested in this order and at most one component is fetched.
        if (CompareTag("FireAltar"))
        {
            _altar = GetComponent<Altar>();
        }
        else if (CompareTag("Golem"))
        {
            _golem = GetComponent<Golem>();
        }
        else if (CompareTag("Warp"))
        {
            _warp = GetComponent<Warp>();
        }
        else if(CompareTag("OpenWallButton"))
        {
            _openWallButton = GetComponent<OpenWallButton>();
        }
        else if(CompareTag("Moving"))
        {
            _movingBlock = GetComponent<MovingBlock>();
        }
    }

    // Update is called once per frame
    void Update () {

        // ==========================
        // 연결 UI 회전값 수정.
        // ==========================

        if (Mathf.Round(_mapEditor.cameraPivot.eulerAngles.y) == 0)
        {
            // The pivot yaw is rounded to whole degrees, and only 0, 90, 180 or 270 match. Each
            // match gives both markers a 45 degree pitch and a yaw 45 degrees past the camera's,
            // so 90 gives (45, 135, 0). A mid-turn yaw such as 44.6, which rounds to 45, matches
            // nothing and keeps the last rotation.
            connectUI.transform.eulerAngles = new Vector3(45, 45, 0);
            disConnectUI.transform.eulerAngles = new Vector3(45, 45, 0);
        }
        else if (Mathf.Round(_mapEditor.cameraPivot.eulerAngles.y) == 90)
        {
            connectUI.transform.eulerAngles = new Vector3(45, 135, 0);
            disConnectUI.transform.eulerAngles = new Vector3(45, 135, 0);
        }
        else if (Mathf.Round(_mapEditor.cameraPivot.eulerAngles.y) == 180)
        {
            connectUI.transform.eulerAngles = new Vector3(45, 225, 0);
            disConnectUI.transform.eulerAngles = new Vector3(45, 225, 0);
        }
        else if (Mathf.Round(_mapEditor.cameraPivot.eulerAngles.y) == 270)
        {
            connectUI.transform.eulerAngles = new Vector3(45, 315, 0);
            disConnectUI.transform.eulerAngles = new Vector3(45, 315, 0);
        }



        // ==========================

        if (_mapEditor != null)
        {
            // Per-item logic runs when nothing is being moved, or when some other object is
            // selected. If this item is selected while moveItem is true, both markers are hidden
            // below.
            if (_mapEditor.moveItem == false || _mapEditor.GetSelectTrigger() != transform)
            {
                // 제단의 경우
                if (CompareTag("FireAltar"))
                {
                    // 만약 골램과 제단이 연결되어 있으면
                    if (_altar.golemHightlight != null && _mapEditor.GetSelectTrigger() == _altar.golemHightlight.transform)
                    {
                        // Taken when the golem linked to this altar is the current selection. The
                        // connected marker then sits 1.5 units forward in local space.
                        disConnectUI.SetActive(false);
                        connectUI.SetActive(true);

                        connectUI.transform.localPosition = Vector3.forward * 1.5f;
                    }
                    // 그렇지 않으면
                    else
                    {
                        // The disconnected marker appears only while the editor is in
                        // altar-connect mode and the linked golem is active.
                        if(_mapEditor.GetConnectAltar() && _altar.golemHightlight != null && _altar.golemHightlight.gameObject.activeSelf == true)
                        {
                            connectUI.SetActive(false);
                            disConnectUI.SetActive(true);

                            disConnectUI.transform.localPosition = Vector3.forward * 1.5f;
                        }
                        else
                        {
                            connectUI.SetActive(false);
                            disConnectUI.SetActive(false);

                            // A linked golem that was deactivated while nothing is moving is
                            // unlinked here, so later frames take the plain hidden path.
                            if (_altar.golemHightlight != null && _altar.golemHightlight.gameObject.activeSelf == false && _mapEditor.moveItem == false)
                            {
                                _altar.golemHightlight = null;
                            }
                        }
                    }
                }

                // 골렘의 경우
                if (CompareTag("Golem"))
                {
                    // The golem shows its disconnected marker 2 units up when no slot holds a
                    // non-null, active altar.
                    if(_golem.altar.Length > 0)
                    {
                        // 제단 활성화가 false임.
                        bool golemState = false;
                        // Any single active altar is enough: [null, activeAltar] hides the marker,
                        // while [null] shows it.
                        for (int i = 0; i < _golem.altar.Length; i++)
                        {
                            if (_golem.altar[i] != null && _golem.altar[i].gameObject.activeSelf)
                            {
                                golemState = true;
                            }
                        }
                        if (golemState)
                        {
                            // Only disConnectUI is set in the golem branch; connectUI keeps
                            // whatever state it had.
                            disConnectUI.SetActive(false);
                        }
                        else
                        {
                            disConnectUI.SetActive(true);

                            disConnectUI.transform.localPosition = Vector3.up * 2;
                            // With no active altar left and nothing being moved, the golem gets a
                            // fresh one-slot array.
                            if (_mapEditor.moveItem == false) _golem.altar = new Altar[1];
                        }
                    }
                    else if(_golem.altar.Length == 0)
                    {
                        // An empty array shows the marker but, unlike the branch above, leaves the
                        // array as it is.
                        disConnectUI.SetActive(true);

                        disConnectUI.transform.localPosition = Vector3.up * 2;
                    }
                }
                // 워프타입이 입구이거나 입/출구 타입인 경우, 워프의 경우
                else if (CompareTag("Warp"))
                {
                    // Entrance and AB warps carry the link. Their connected marker is placed in
                    // world space, 2 units above the target warp rather than above this one.
                    if (_warp.type == WarpType.Entrance || _warp.type == WarpType.AB)
                    {
                        // 워프와 연결대상이 연결되어있으면
                        if (_warp.connectWarp != null && _mapEditor.GetSelectTrigger() == _warp.transform && _warp.connectWarp.gameObject.activeSelf)
                        {
                            // Reached only while this warp is selected and its target is active.
                            disConnectUI.SetActive(false);
                            connectUI.SetActive(true);

                            connectUI.transform.position = _warp.connectWarp.transform.position + Vector3.up * 2.0f;
                        }
                        // 워프와 연결대상이 연결되지 않았으면
                        else
                        {
                            // Shows the disconnected marker when there is no target, or when the
                            // target is inactive while nothing moves; in that case the target is
                            // also cleared. An active but unselected target, or an inactive one
                            // during a move, hides both markers.
                            if (_warp.connectWarp == null || ( _warp.connectWarp.gameObject.activeSelf == false && _mapEditor.moveItem == false))
                            {
                                connectUI.SetActive(false);
                                disConnectUI.SetActive(true);

                                disConnectUI.transform.localPosition = Vector3.forward * 0.75f;

                                if (_warp.connectWarp != null)
                                {
                                    _warp.connectWarp = null;
                                }
                            }
                            else
                            {
                                connectUI.SetActive(false);
                                disConnectUI.SetActive(false);
                            }
                        }
                    }
                    // 워프타입이 입구 타입이 아니거나 입/출구 타입이 아닌경우
                    else
                    {
                        // Other warp types hide both markers only when the type is B or an active
                        // target exists. In every other case the markers keep last frame's state.
                        if (_warp.type == WarpType.B || (_warp.connectWarp != null && _warp.connectWarp.gameObject.activeSelf))
                        {
                            connectUI.SetActive(false);
                            disConnectUI.SetActive(false);
                        }
                    }

                }
                // 버튼의 경우
                else if (CompareTag("OpenWallButton"))
                {
                    // Follows the same pattern as the warp, but the partner is the openWall
                    // GameObject. The connected marker goes 2.5 units above the wall, and the
                    // disconnected one 1 unit forward.
                    if (_openWallButton.openWall != null && _mapEditor.GetSelectTrigger() == _openWallButton.transform)
                    {
                        disConnectUI.SetActive(false);
                        connectUI.SetActive(true);

                        connectUI.transform.position = _openWallButton.openWall.transform.position + Vector3.up * 2.5f;
                    }
                    else
                    {
                        if (_openWallButton.openWall == null || (_openWallButton.openWall.activeSelf == false && _mapEditor.moveItem == false))
                        {
                            connectUI.SetActive(false);
                            disConnectUI.SetActive(true);

                            disConnectUI.transform.localPosition = Vector3.forward;

                            if (_openWallButton.openWall != null)
                            {
                                _openWallButton.openWall = null;
                            }
                        }
                        else
                        {
                            connectUI.SetActive(false);
                            disConnectUI.SetActive(false);
                        }
                    }
                }
                else if(CompareTag("Moving"))
                {
                    // A goal equal to the block's own position means no destination is set
                    // (Unity's Vector3 equality is approximate). The connected marker goes 2.5
                    // above the goal only while this block is selected and the editor is not in
                    // turning-point mode.
                    if(_movingBlock.goalPosition != transform.position && _mapEditor.GetSelectTrigger() == _movingBlock.transform && _mapEditor.GetTurningPoint() == false)
                    {
                        disConnectUI.SetActive(false);
                        connectUI.SetActive(true);

                        connectUI.transform.position = _movingBlock.goalPosition + Vector3.up * 2.5f;
                    }
                    else if(_movingBlock.goalPosition == transform.position)
                    {
                        // An unset goal shows the disconnected marker 1 unit up in local space.
                        connectUI.SetActive(false);
                        disConnectUI.SetActive(true);

                        disConnectUI.transform.localPosition = Vector3.up * 1;
                    }
                    else
                    {
                        connectUI.SetActive(false);
                        disConnectUI.SetActive(false);
                    }
                }
            }
            else
            {
                // This item is being moved, so both markers stay hidden until it is released.
                connectUI.SetActive(false);
                disConnectUI.SetActive(false);
            }
        }
        else
        {
            // With no editor singleton, neither marker is ever shown.
            connectUI.SetActive(false);
            disConnectUI.SetActive(false);
        }
    }
}
