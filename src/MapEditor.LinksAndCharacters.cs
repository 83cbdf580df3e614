/*
 * Handles map-editor actions that link the selected trigger object to a partner (a warp to an exit
 * warp, a golem to an altar, an open-wall button to a wall) and that pick a character to place.
 * The Connect methods make no link themselves. They flip a pending flag (_connectWarp,
 * _connectAltar, _connectOpenWall) and relabel the button between a cancel label and a connect
 * label chosen by the app's country code. The DisConnect methods clear the link on the component
 * found on _selectTrigger and swap which of the connect and disconnect buttons is shown.
 * SetObjectCharacter first drops any selection, then either cancels the current build or prepares
 * a pooled, collider-free preview object. It refuses when that character, or one that excludes it,
 * is already on the grid.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class MapEditor : Singleton<MapEditor> {
    /// <summary>
    /// Maps i to a warp type: 0 gives A, 1 gives B, and 2 or any other value gives AB, so i = 7
    /// behaves like i = 2. It needs _selectTrigger to be non-null and to carry a Warp component.
    /// For A and AB it shows the connect button when there is no active linked warp and the
    /// disconnect button otherwise. For B it shows neither.
    /// </summary>
    public void WarpTypeChange(int i)
    {
        Warp warp = _selectTrigger.GetComponent<Warp>();
        switch (i)
        {
            case 0:
                warp.type = WarpType.A;

                // A connectWarp whose GameObject has been deactivated counts as unconnected here,
                // so the connect button appears even though the reference is still set.
                if (warp.connectWarp == null || !warp.connectWarp.gameObject.activeSelf)
                {
                    warpConnectBtn.SetActive(true);
                    warpDisConnectBtn.SetActive(false);
                } 
                else
                {
                    warpConnectBtn.SetActive(false);
                    warpDisConnectBtn.SetActive(true);
                }
                break;
            case 1:
                warp.type = WarpType.B;
                // Type B hides both link buttons but leaves any existing connectWarp reference in
                // place; only DisConnectWarp clears it.
                warpConnectBtn.SetActive(false);
                warpDisConnectBtn.SetActive(false);
                break;
            case 2:
                warp.type = WarpType.AB;
                if (warp.connectWarp == null || !warp.connectWarp.gameObject.activeSelf)
                {
                    warpConnectBtn.SetActive(true);
                    warpDisConnectBtn.SetActive(false);
                }
                else
                {
                    warpConnectBtn.SetActive(false);
                    warpDisConnectBtn.SetActive(true);
                }
                break;
            // The fallback branch repeats case 2 exactly, so out-of-range indices become AB rather
            // than being rejected.
            default:
                warp.type = WarpType.AB;
                if (warp.connectWarp == null || !warp.connectWarp.gameObject.activeSelf)
                {
                    warpConnectBtn.SetActive(true);
                    warpDisConnectBtn.SetActive(false);
                }
                else
                {
                    warpConnectBtn.SetActive(false);
                    warpDisConnectBtn.SetActive(true);
                }
                break;
        }
        // Recoloring runs after the switch, so the colour reflects the type just assigned. The
        // Warp is fetched again here, and it is the same component held in warp.
        _selectTrigger.GetComponent<Warp>().ChangeColor();
    }

    /// <summary>
    /// Toggles the pending warp-link state. The first call sets _connectWarp and turns the button
    /// into a cancel button. The next call restores the connect label and clears the flag. Neither
    /// call reads or writes warp.connectWarp.
    /// </summary>
    public void ConnectWarp()
    {
        if (!_connectWarp)
        {
            // The label is chosen on each call from the AppInfomation country code. It is written
            // through GetComponentInChildren, so the button must have a TextMeshProUGUI in its
            // hierarchy.
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
            {
                warpConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "취 소";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                warpConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "キャンセル";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China)
            {
                warpConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "取消";
            }
            else
            {
                warpConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "Cancle";
            }
            _connectWarp = true;
        }
        else
        {
            // The restore branch has Korea and Japan cases only, so with the China code the button
            // gets the default "Connect exit" text.
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
            {
                warpConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "출구 연결";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                warpConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "出口接続";
            }
            else
            {
                warpConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "Connect exit";
            }
            _connectWarp = false;
        }
    }

    /// <summary>
    /// Clears only the selected warp's own connectWarp field. The partner warp is not touched here.
    /// As in WarpTypeChange, the connect button comes back only for types other than B.
    /// </summary>
    public void DisConnectWarp()
    {
        Warp warp = _selectTrigger.GetComponent<Warp>();
        
        warp.connectWarp = null;
        warpDisConnectBtn.SetActive(false);
        if(warp.type != WarpType.B)
        {
            warpConnectBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Same two-state toggle as ConnectWarp, applied to golemConnectBtn and the _connectAltar flag.
    /// Each call alternates between the cancel label and the altar-connect label.
    /// </summary>
    public void ConnectAltar()
    {
        if(!_connectAltar)
        {
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
            {
                golemConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "취 소";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                golemConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "キャンセル";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China)
            {
                golemConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "取消";
            }
            else
            {
                golemConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "Cancle";
            }
            _connectAltar = true;
        }
        else
        {
            // Again only Korea and Japan get their own restore label; every other country code,
            // China included, gets the default "Connect Altar of fire" text.
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
            {
                golemConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "불의제단 연결";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                golemConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "火の祭壇接続";
            }
            else
            {
                golemConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "Connect Altar of fire";
            }
            _connectAltar = false;
        }
    }

    /// <summary>
    /// Breaks a golem–altar link from both sides. First it reads altar[0], then clears that altar's
    /// golemHightlight back-reference, then replaces the golem's array. It requires the selected
    /// trigger to have a Golem whose altar array has a non-null first element; otherwise the
    /// golemHightlight access throws before any button state changes.
    /// </summary>
    public void DisConnectAltar()
    {
        Golem golem = _selectTrigger.GetComponent<Golem>();
        // The altar must be read before the array is replaced on the next lines, or the
        // back-reference on the old altar could no longer be reached.
        Altar altar = _selectTrigger.GetComponent<Golem>().altar[0];
        altar.golemHightlight = null;
        // The fresh array still has length one, with slot 0 null, so indexing altar[0] afterwards
        // yields null rather than an index error.
        golem.altar = new Altar[1];
        golemDisConnectBtn.SetActive(false);
        golemConnectBtn.SetActive(true);
    }

    /// <summary>
    /// Same two-state toggle again, for openWallConnectBtn and _connectOpenWall; China gets its own
    /// cancel label but the default "Connect openWall" restore label.
    /// </summary>
    public void ConnectOpenWall()
    {
        if(!_connectOpenWall)
        {
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
            {
                openWallConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "취 소";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                openWallConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "キャンセル";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China)
            {
                openWallConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "取消";
            }
            else
            {
                openWallConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "Cancle";
            }
            _connectOpenWall = true;
        }
        else
        {
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
            {
                openWallConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "열리는문 연결";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                openWallConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "石門接続";
            }
            else
            {
                openWallConnectBtn.GetComponentInChildren<TextMeshProUGUI>().text = "Connect openWall";
            }
            _connectOpenWall = false;
        }
    }

    /// <summary>
    /// Nulls only the button's openWall reference; the wall object itself keeps its state. Assumes
    /// the selected trigger carries an OpenWallButton.
    /// </summary>
    public void DisConnectOpenWall()
    {
        OpenWallButton button = _selectTrigger.GetComponent<OpenWallButton>();
        button.openWall = null;
        openWallDisConnectBtn.SetActive(false);
        openWallConnectBtn.SetActive(true);
    }

    /// <summary>
    /// Chooses a character to place: i = 0, 1 and 2 map to mongdangObj, duckchunObj and
    /// mongdangShadowObj. Any other value does nothing beyond the deselect below.
    /// </summary>
    public void SetObjectCharacter(int i)
    {
        if (_selectTrigger != null)
        {
            // Any selected trigger is deselected first, for every value of i, so choosing a
            // character always ends trigger editing.
            cancleSelect();
        }
        
        switch (i)
        {
            case 0:  // 몽당
                {
                    // Choosing the character already being built works as a toggle: it plays the
                    // select sound and cancels the build instead of restarting it.
                    if (_buildObj == _mapInfo.mongdangObj)
                    {
                        // The empty catch means a failure to play the sound never blocks the
                        // cancel or the build setup that follows.
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        cancleBuild();
                    }
                    else if(!moveItem)
                    {
                        // A build of a different object that is already in progress is cancelled
                        // before this one is set up, so only one preview is active at a time.
                        if (_buildObj != null && _selectObj != null && !moveItem)
                        {
                            cancleBuild();
                        }

                        // The Mongdang can be placed only once. A non-null _gridManager.mongdang
                        // sends control to the refusal notice.
                        if(_gridManager.mongdang == null && !moveItem)
                        {
                            try
                            {
                                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                            }
                            catch
                            {

                            }

                            // characterCost is indexed by the same value as i, so slot 0 is this
                            // character's cost. The cost is set before GuideTextBuild runs and
                            // before build is turned on.
                            _selectCost = _mapInfo.characterCost[0];
                            GuideTextBuild();
                            build = true;
                            _buildObj = _mapInfo.mongdangObj;
                            _buildObjName = "Mongdang";

                            // Each character keeps one preview instance in its own pool field,
                            // reused on later selections. On the first use it is instantiated,
                            // named, and stripped of Collider and Rigidbody so the preview neither
                            // collides nor falls. Unity's Destroy takes effect at the end of the
                            // frame, not immediately.
                            if (mongdangObjPool != null)
                            {
                                _selectObj = mongdangObjPool;
                            }
                            else
                            {
                                _selectObj = Instantiate(_buildObj);
                                _selectObj.name = _buildObjName;
                                mongdangObjPool = _selectObj;
                                Destroy(_selectObj.GetComponent<Collider>());
                                Destroy(_selectObj.GetComponent<Rigidbody>());
                            }
                            // The preview starts hidden, whether newly made or taken from the
                            // pool.
                            _selectObj.SetActive(false);
                            _selectType = objType.Trigger; 
                        }
                        else
                        {
                            build = false;
                            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
                            {
                                noticeText.text = "이미 설치 되어있습니다.";
                            }
                            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
                            {
                                noticeText.text = "既に設置されています.";
                            }
                            else
                            {
                                noticeText.text = "Already installed.";
                            }
                            // Stopping the coroutine by name before starting it restarts the
                            // notice instead of stacking runs when the user is refused repeatedly.
                            // This works only because both calls use the string form.
                            StopCoroutine("ShowNotice");
                            StartCoroutine("ShowNotice");
                        }
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                    break;
                }
            case 1:  // 덕춘
                {
                    if (_buildObj == _mapInfo.duckchunObj)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        cancleBuild();
                    }
                    else if (!moveItem)
                    {
                        if (_buildObj != null && _selectObj != null && !moveItem)
                        {
                            cancleBuild();
                        }

                        // Duckchun and MongdangShadow exclude each other: either one already on
                        // the grid blocks both, so at most one of the two can be placed.
                        if(_gridManager.duckchun == null && _gridManager.mongdangShadow == null && !moveItem)
                        {
                            try
                            {
                                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                            }
                            catch
                            {

                            }

                            // Index 1 of characterCost belongs to Duckchun, matching case 1.
                            _selectCost = _mapInfo.characterCost[1];
                            GuideTextBuild();
                            build = true;
                            _buildObj = _mapInfo.duckchunObj;
                            _buildObjName = "Duckchun";
                            // Duckchun uses its own pool field, so its preview is never shared
                            // with the other characters.
                            if (duckchunObjPool != null)
                            {
                                _selectObj = duckchunObjPool;
                            }
                            else
                            {
                                _selectObj = Instantiate(_buildObj);
                                _selectObj.name = _buildObjName;
                                duckchunObjPool = _selectObj;
                                Destroy(_selectObj.GetComponent<Collider>());
                                Destroy(_selectObj.GetComponent<Rigidbody>());
                            }
                            _selectObj.SetActive(false);
                            _selectType = objType.Trigger;
                        }
                        else
                        {
                            build = false;
                            // The notice names the blocker. Duckchun is checked first, so if both
                            // were somehow present the "already installed" text wins over the
                            // shadow text.
                            if (_gridManager.duckchun != null)
                            {
                                if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
                                {
                                    noticeText.text = "이미 설치 되어있습니다.";
                                }
                                else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
                                {
                                    noticeText.text = "既に設置されています.";
                                }
                                else
                                {
                                    noticeText.text = "Already installed.";
                                }
                            }
                            else
                            {
                                if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
                                {
                                    noticeText.text = "그림자가 설치 되어있습니다.";
                                }
                                else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
                                {
                                    noticeText.text = "影が置かれています.";
                                }
                                else
                                {
                                    noticeText.text = "Shadow is already installed.";
                                }
                            }

                            StopCoroutine("ShowNotice");
                            StartCoroutine("ShowNotice");
                        }
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                    break;
                }
            // Mirrors case 1 with the roles swapped, using characterCost[2], mongdangShadowObj and
            // mongdangShadowObjPool.
            case 2:  // 몽당이그림자
                {
                    if (_buildObj == _mapInfo.mongdangShadowObj)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        cancleBuild();
                    }
                    else if (!moveItem)
                    {
                        if (_buildObj != null && _selectObj != null && !moveItem)
                        {
                            cancleBuild();
                        }

                        // The same exclusivity check as case 1, so placing the shadow is refused
                        // while a Duckchun exists and the reverse.
                        if(_gridManager.duckchun == null && _gridManager.mongdangShadow == null && !moveItem)
                        {
                            try
                            {
                                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                            }
                            catch
                            {

                            }

                            _selectCost = _mapInfo.characterCost[2];
                            GuideTextBuild();
                            build = true;
                            _buildObj = _mapInfo.mongdangShadowObj;
                            _buildObjName = "MongdangShadow";
                            if (mongdangShadowObjPool != null)
                            {
                                _selectObj = mongdangShadowObjPool;
                            }
                            else
                            {
                                _selectObj = Instantiate(_buildObj);
                                _selectObj.name = _buildObjName;
                                mongdangShadowObjPool = _selectObj;
                                Destroy(_selectObj.GetComponent<Collider>());
                                Destroy(_selectObj.GetComponent<Rigidbody>());
                            }
                            _selectObj.SetActive(false);
                            _selectType = objType.Trigger;
                        }
                        else
                        {
                            build = false;
                            // Here the shadow itself is checked first; only when it is absent does
                            // the notice blame the Duckchun.
                            if (_gridManager.mongdangShadow != null)
                            {
                                if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
                                {
                                    noticeText.text = "이미 설치 되어있습니다.";
                                }
                                else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
                                {
                                    noticeText.text = "既に設置されています.";
                                }
                                else
                                {
                                    noticeText.text = "Already installed.";
                                }
                            }
                            else
                            {
                                if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
                                {
                                    noticeText.text = "덕춘이가 설치 되어있습니다.";
                                }
                                else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
                                {
                                    noticeText.text = "タクアンが置かれています.";
                                }
                                else
                                {
                                    noticeText.text = "Duckchun is already installed.";
                                }
                            }

                            StopCoroutine("ShowNotice");
                            StartCoroutine("ShowNotice");
                        }
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                    break;
                }
            // Unknown indices leave build state unchanged, though any trigger selection was
            // already cleared at the top.
            default:
                break; 
        }
    }
}
