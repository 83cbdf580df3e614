/*
 * Turns a toolbar choice, given as an index from 0 to 21, into the map editor's current build
 * selection. Each index is tied to one prefab on _mapInfo, one slot of _mapInfo.triggerCost and
 * one pool of preview objects. Pressing the item that is already held cancels the build.
 * Otherwise, unless an item is being moved, any previously held item is cancelled, the usage
 * counter and cost are updated, and a hidden preview GameObject is taken from the item's pool or
 * instantiated from the prefab. The shared fields build, _buildObj, _buildObjName, _selectObj,
 * _selectCost, _selectType and objIndex then carry the choice to the rest of MapEditor. The goal
 * (index 0) is special: only one may exist on the grid, and its preview is a single cached
 * instance rather than a list pool.
 */
using UnityEngine;

public partial class MapEditor : Singleton<MapEditor>
{
    /// <summary>
    /// Every case compares the prefab reference held in _buildObj with its own prefab, so choosing
    /// the same index twice acts as a toggle: the second press cancels instead of rebuilding. An
    /// index outside 0 to 21 matches no case, so only the deselect step below has any effect. The
    /// method returns nothing; its whole result is the state left in the shared build fields.
    /// </summary>
    public void SetObjectTrigger(int i) // 0 - 21
    {
        // A placed object that is currently selected is released first. Without this, picking a
        // new item would leave an old selection active alongside the new build. This step runs for
        // every index, including the toggle-off presses.
        if (_selectTrigger != null)
        {
            cancleSelect();
        }

        // Each case reads triggerCost at its own case number, so the array must hold at least 22
        // entries. Case 21 reads triggerCost[21], the highest index used.
        switch (i)
        {
            case 0://중 승리지점
                // If _buildObj already holds the goal prefab, the goal is the current choice and
                // this press turns the build off.
                if (_buildObj == _mapInfo.mapEditorGoalObj)
                {

                    // The select sound is wrapped so that any exception thrown while reaching the
                    // sound singletons or playing the clip is discarded. Selection then continues
                    // regardless, and every sound call in this method is guarded the same way.
                    try
                    {
                        Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                    }
                    catch
                    {

                    }
                    // On the toggle-off path the sound plays before the cancel. Later in this
                    // case, the goal's sound plays only after the goal-exists check has passed.
                    cancleBuild();
                }
                else
                {
                    // While an item is being moved, no new build starts. The else branch below
                    // sends a message to the inventory instead.
                    if (moveItem == false)
                    {
                        #region 세이브 삭제
                        // moveItem is already false at this point. The cancel runs only when both
                        // a prefab and a preview are held, which means some other item is
                        // currently being built.
                        if (_buildObj != null && _selectObj != null && moveItem == false)
                        {
                            // cancleBuild runs while _buildObj and _selectObj still refer to the
                            // previous item, before either is overwritten below.
                            cancleBuild();
                        }
                        #endregion
                        // Only one goal may be placed. If _gridManager already records a goal, the
                        // else branch shows a notice instead of starting a build. Unlike indices 1
                        // to 21, the goal path never calls PlusUsedTrigger.
                        if (_gridManager.mapEditorGoal == null && moveItem == false)
                        {
                            try
                            {
                                // The sound plays only when the goal can actually be built, so
                                // pressing the goal while one already exists makes no select
                                // sound.
                                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                            }
                            catch
                            {
                                
                            }
                            // _selectCost is assigned before GuideTextBuild runs, so that call
                            // runs with the goal's cost already stored.
                            _selectCost = _mapInfo.triggerCost[0];
                            GuideTextBuild();

                            // Setting build to true marks the editor as holding an item. The
                            // fields set after it describe which item that is.
                            build = true;

                            _buildObj = _mapInfo.mapEditorGoalObj;
                            // The goal preview keeps the plain name MapEditorGoal with no objIndex
                            // suffix, and objIndex is left unchanged.
                            _buildObjName = "MapEditorGoal";

                            // The goal preview is a single cached instance. Once created, it stays
                            // in mapEditorGoalObjPool and is handed out again on every later
                            // selection, because nothing here clears that field.
                            if (mapEditorGoalObjPool != null)
                            {
                                _selectObj = mapEditorGoalObjPool;
                            }
                            else
                            {
                                // The first selection builds the preview from the prefab, renames
                                // it and caches it. It then strips its Collider and Rigidbody;
                                // Unity's Destroy removes them at the end of the current frame,
                                // not at once.
                                _selectObj = Instantiate(_buildObj) as GameObject;
                                _selectObj.name = _buildObjName;
                                mapEditorGoalObjPool = _selectObj;
                                Destroy(_selectObj.GetComponent<Collider>());
                                Destroy(_selectObj.GetComponent<Rigidbody>());
                            }

                            // The preview starts hidden, whether it came from the cache or was
                            // just created.
                            _selectObj.SetActive(false);

                            // The goal is classed as a Trigger, as are walls, boxes, pots, altars
                            // and penguins. Tiles such as incline, water and lava use
                            // objType.Block.
                            _selectType = objType.Trigger;
                        }
                        else
                        {
                            // build is cleared here, but the cancel above may already have dropped
                            // another held item. A press while a goal exists can therefore leave
                            // the editor holding nothing.
                            build = false;

                            // The notice text is chosen by the app's country code. China and any
                            // unlisted code get the same English message.
                            switch (Singleton<AppInfomation>.Instance.countryCode)
                            {
                                case CountryCode.Korea:
                                    noticeText.text = "이미 설치 되어있습니다.";
                                    break;
                                case CountryCode.Japan:
                                    noticeText.text = "既にインストールされています.";
                                    break;
                                case CountryCode.China:
                                    noticeText.text = "Already installed.";
                                    break;
                                default:
                                    noticeText.text = "Already installed.";
                                    break;
                            }
                            // Stopping the coroutine by name before starting it means repeated
                            // presses restart ShowNotice from the beginning rather than run two
                            // copies at once. A string-based StopCoroutine only stops coroutines
                            // started through the string overload, which is how it is started
                            // here.
                            StopCoroutine("ShowNotice");
                            StartCoroutine("ShowNotice");
                        }
                    }
                    else
                    {
                        // While moveItem is true the goal is not selected. Unity's SendMessage
                        // calls a method named EquipShowClear on the components of the inventory
                        // object.
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 1://상
                // The same toggle as for the goal: if the incline prefab is already held, this
                // press cancels it.
                if (_buildObj == _mapInfo.inclineObj)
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
                else
                {
                    // moveItem gates the build here just as it does for the goal. The else branch
                    // sends EquipShowClear instead.
                    if (moveItem == false)
                    {
                        try
                        {
                            // For every item except the goal, the select sound plays as soon as
                            // moveItem is false, before any cancel and with no further condition.
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        // An item held from an earlier selection is cancelled before the incline
                        // replaces it. Otherwise _selectObj and _buildObj would be overwritten
                        // below without cancleBuild ever seeing the old values.
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        // PlusUsedTrigger receives selectedNumber, a field this method does not
                        // assign, so it gets whatever value that field holds at the time of the
                        // call. Every index from 1 to 21 makes this same call at this same point,
                        // after the cancel and before the cost.
                        _user.PlusUsedTrigger(selectedNumber);
                        // Index 1 reads triggerCost[1]. In every case the cost index equals the
                        // case number.
                        _selectCost = _mapInfo.triggerCost[1];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.inclineObj;
                        _buildObjName = "Incline";

                        // The incline pool is a list. The first entry is taken and removed, so
                        // each pooled preview is handed out only once until something adds it
                        // back. If the pool is empty, a fresh copy is instantiated and keeps all
                        // of its components.
                        if (inclineObjPool.Count > 0)
                        {
                            _selectObj = inclineObjPool[0];
                            inclineObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            // Only a freshly instantiated incline is renamed. A pooled one keeps
                            // whatever name it already had, and objIndex is not used.
                            _selectObj.name = _buildObjName;
                        }

                        // Hiding the preview also covers pooled objects that may have been left
                        // active.
                        _selectObj.SetActive(false);

                        // The incline is classed as objType.Block, not Trigger.
                        _selectType = objType.Block;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 2://벽
                // The wall toggle works like the others: holding wallObj already means this press
                // cancels.
                if (_buildObj == _mapInfo.wallObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            // The earlier item is cancelled before any wall field is written.
                            cancleBuild();
                        }
                        #endregion

                        // Usage is counted before the cost is read, as in every indexed case.
                        _user.PlusUsedTrigger(selectedNumber);
                        _selectCost = _mapInfo.triggerCost[2];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.wallObj;
                        _buildObjName = "Wall";

                        // Wall previews come from wallObjPool when it has entries. Otherwise a new
                        // instance has only its Rigidbody destroyed, so its Collider remains.
                        if (wallObjPool.Count > 0)
                        {
                            _selectObj = wallObjPool[0];
                            wallObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            Destroy(_selectObj.GetComponent<Rigidbody>());
                        }
                        // Walls are renamed on every selection, pooled or not. With objIndex at 7,
                        // the preview is named Wall_7 and objIndex becomes 8. Box, ink pot, open
                        // wall, open wall button, warp, golem and both altars share this counter,
                        // so their suffixes are unique across all of these items, not per item.
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        objIndex++;
                        _selectObj.SetActive(false);

                        // Walls are classed as Trigger even though the new instance keeps its
                        // Collider.
                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 3://箱
                // The box follows the wall steps: toggle, cancel, count, cost triggerCost[3], pool
                // or a new copy without Rigidbody, then an indexed name.
                if (_buildObj == _mapInfo.boxObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The box cost comes from slot 3, the same number as the case.
                        _selectCost = _mapInfo.triggerCost[3];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.boxObj;
                        _buildObjName = "Box";

                        // A pooled box is removed from boxObjPool so it cannot be handed out
                        // twice.
                        if (boxObjPool.Count > 0)
                        {
                            _selectObj = boxObjPool[0];
                            boxObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            Destroy(_selectObj.GetComponent<Rigidbody>());
                        }
                        // Because the counter is shared, if a wall has just taken Wall_7, the next
                        // box becomes Box_8 and objIndex moves to 9.
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        objIndex++;
                        _selectObj.SetActive(false);

                        // Boxes are classed as Trigger, the same as walls.
                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 4://水
                // If the water prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.waterObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The water cost comes from triggerCost[4].
                        _selectCost = _mapInfo.triggerCost[4];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.waterObj;
                        _buildObjName = "Water";

                        if (waterObjPool.Count > 0)
                        {
                            _selectObj = waterObjPool[0];
                            waterObjPool.RemoveAt(0);
                        }
                        else
                        {
                            // A new water instance keeps its physics components. It takes the
                            // plain name Water and does not advance objIndex.
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            _selectObj.name = _buildObjName;
                        }

                        // resetTime is written on every selection, whether the preview came from
                        // the pool or was just created. A reused water preview therefore always
                        // leaves here set to 4 seconds, whatever value it held before. Water,
                        // muddy water and lava all use the Ink component, with 4, 7 and 10 seconds
                        // respectively.
                        _selectObj.GetComponent<Ink>().resetTime = 4.0f;

                        _selectObj.SetActive(false);

                        // Water is classed as Block, as are the other Ink items, muddy water and
                        // lava.
                        _selectType = objType.Block;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 5:
                // If the ink pot prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.inkPotObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The ink pot cost comes from triggerCost[5].
                        _selectCost = _mapInfo.triggerCost[5];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.inkPotObj;
                        _buildObjName = "InkPot";

                        // Pooled ink pots are taken from the front of the list and removed from
                        // it.
                        if (inkPotObjPool.Count > 0)
                        {
                            _selectObj = inkPotObjPool[0];
                            inkPotObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            // A fresh ink pot loses only its Rigidbody.
                            Destroy(_selectObj.GetComponent<Rigidbody>());
                        }

                        // The InkPot component gets resetTime 10. This runs after the
                        // pool-or-create step, so both paths get the same value.
                        _selectObj.GetComponent<InkPot>().resetTime = 10.0f;

                        // The ink pot takes an indexed name and advances the shared counter, as
                        // walls and boxes do.
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        objIndex++;
                        _selectObj.SetActive(false);

                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 6:
                // If the open wall prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.openWallObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The open wall cost comes from triggerCost[6].
                        _selectCost = _mapInfo.triggerCost[6];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.openWallObj;
                        _buildObjName = "OpenWall";

                        // A pooled open wall is reused without any further component changes.
                        if (openWallObjPool.Count > 0)
                        {
                            _selectObj = openWallObjPool[0];
                            openWallObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            // On a new open wall, the object referenced by OpenWall.col is
                            // destroyed instead of a Rigidbody. The prefab must carry an OpenWall
                            // component; otherwise GetComponent returns null and this line throws
                            // before the preview is named or hidden.
                            Destroy(_selectObj.GetComponent<OpenWall>().col);
                        }

                        // The name gets a suffix from the shared counter, for example OpenWall_12
                        // with objIndex then 13.
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        objIndex++;
                        _selectObj.SetActive(false);

                        // Open walls are classed as Trigger.
                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 7:
                // If the open wall button prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.openWallButtonObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The button cost comes from triggerCost[7].
                        _selectCost = _mapInfo.triggerCost[7];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.openWallButtonObj;
                        _buildObjName = "OpenWallButton";

                        // Only an empty pool leads to the creation and setup steps below.
                        if (openWallButtonObjPool.Count > 0)
                        {
                            _selectObj = openWallButtonObjPool[0];
                            openWallButtonObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            Destroy(_selectObj.GetComponent<Rigidbody>());

                            // A fresh button gets a ConnectCheck plus two indicator objects cloned
                            // from the connectUI and disConnectUI templates. Pooled buttons skip
                            // this block and are reused with whatever they already carry.
                            var connectCheck = _selectObj.AddComponent<ConnectCheck>();
                            // The clone is made at world origin and then parented. Assigning
                            // transform.parent keeps the world position, so the indicator's local
                            // offset depends on where _selectObj is at that moment.
                            connectCheck.connectUI = Instantiate(connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                            connectCheck.connectUI.transform.parent = _selectObj.transform;
                            // The connected indicator starts hidden.
                            connectCheck.connectUI.SetActive(false);
                            connectCheck.disConnectUI = Instantiate(disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                            connectCheck.disConnectUI.transform.parent = _selectObj.transform;
                            // The disconnected indicator also starts hidden, so a new button shows
                            // neither state until something else switches one on.
                            connectCheck.disConnectUI.SetActive(false);
                        }

                        // The name is indexed, and the shared counter advances for the button as
                        // well.
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        objIndex++;
                        _selectObj.SetActive(false);

                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 8:
                // If the warp prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.warpObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The warp cost comes from triggerCost[8].
                        _selectCost = _mapInfo.triggerCost[8];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.warpObj;
                        _buildObjName = "Warp";

                        if (warpObjPool.Count > 0)
                        {
                            _selectObj = warpObjPool[0];
                            warpObjPool.RemoveAt(0);
                        }
                        else
                        {
                            // A fresh warp loses its Rigidbody, then receives the same
                            // ConnectCheck indicator setup as the open wall button.
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            Destroy(_selectObj.GetComponent<Rigidbody>());
                            
                            // This setup runs only for freshly instantiated warps, never for
                            // pooled ones.
                            var connectCheck = _selectObj.AddComponent<ConnectCheck>();
                            connectCheck.connectUI = Instantiate(connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                            connectCheck.connectUI.transform.parent = _selectObj.transform;
                            connectCheck.connectUI.SetActive(false);
                            connectCheck.disConnectUI = Instantiate(disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                            connectCheck.disConnectUI.transform.parent = _selectObj.transform;
                            connectCheck.disConnectUI.SetActive(false);
                        }

                        // The warp takes an indexed name from the shared counter.
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        objIndex++;
                        _selectObj.SetActive(false);

                        _selectType = objType.Trigger;
                        // The warp type is forced to AB on every selection, pooled or new.
                        // GetComponent still finds the Warp component after SetActive(false),
                        // because it works on inactive objects.
                        _selectObj.GetComponent<Warp>().type = WarpType.AB;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 9:
                // If the slow tile prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.slowTileObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The slow tile cost comes from triggerCost[9].
                        _selectCost = _mapInfo.triggerCost[9];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.slowTileObj;
                        _buildObjName = "SlowTile";

                        // Slow tiles are handled like the incline: pooled or fresh, physics kept,
                        // named only when created, and classed as Block.
                        if (slowTileObjPool.Count > 0)
                        {
                            _selectObj = slowTileObjPool[0];
                            slowTileObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            _selectObj.name = _buildObjName;
                        }

                        _selectObj.SetActive(false);

                        // Slow tiles are classed as Block.
                        _selectType = objType.Block;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 10:
                // If the muddy water prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.muddyWaterObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The muddy water cost comes from triggerCost[10].
                        _selectCost = _mapInfo.triggerCost[10];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.muddyWaterObj;
                        _buildObjName = "MuddyWater";

                        if (muddyWaterObjPool.Count > 0)
                        {
                            _selectObj = muddyWaterObjPool[0];
                            muddyWaterObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            // A new copy takes the plain name MuddyWater, and objIndex is left
                            // unchanged.
                            _selectObj.name = _buildObjName;
                        }

                        // Muddy water uses the Ink component with a 7 second resetTime, between
                        // water's 4 and lava's 10. Like water, it is reset on every selection.
                        _selectObj.GetComponent<Ink>().resetTime = 7.0f;

                        _selectObj.SetActive(false);

                        _selectType = objType.Block;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 11:
                // If the golem prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.golemObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The golem cost comes from triggerCost[11].
                        _selectCost = _mapInfo.triggerCost[11];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.golemObj;
                        _buildObjName = "Golem";

                        if (golemObjPool.Count > 0)
                        {
                            _selectObj = golemObjPool[0];
                            golemObjPool.RemoveAt(0);
                        }
                        else
                        {
                            // A fresh golem loses both its Collider and its Rigidbody and then
                            // gets the ConnectCheck indicators. It is the only item that goes
                            // through both of these steps.
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            Destroy(_selectObj.GetComponent<Collider>());
                            Destroy(_selectObj.GetComponent<Rigidbody>());

                            var connectCheck = _selectObj.AddComponent<ConnectCheck>();
                            connectCheck.connectUI = Instantiate(connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                            connectCheck.connectUI.transform.parent = _selectObj.transform;
                            connectCheck.connectUI.SetActive(false);
                            connectCheck.disConnectUI = Instantiate(disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                            connectCheck.disConnectUI.transform.parent = _selectObj.transform;
                            connectCheck.disConnectUI.SetActive(false);
                        }

                        // The golem takes an indexed name from the shared counter.
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        objIndex++;
                        _selectObj.SetActive(false);

                        // Golems are classed as Trigger.
                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 12:
                // If the rain altar prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.rainAltarObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The rain altar cost comes from triggerCost[12].
                        _selectCost = _mapInfo.triggerCost[12];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.rainAltarObj;
                        _buildObjName = "RainAltar";

                        if (rainAltarObjPool.Count > 0)
                        {
                            _selectObj = rainAltarObjPool[0];
                            rainAltarObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            // A fresh rain altar loses only its Rigidbody and gets no connection
                            // indicators.
                            Destroy(_selectObj.GetComponent<Rigidbody>());
                        }

                        // The RainBlock component on the rain altar gets resetTime 10 on every
                        // selection.
                        _selectObj.GetComponent<RainBlock>().resetTime = 10.0f;

                        // The rain altar takes an indexed name from the shared counter.
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        objIndex++;
                        _selectObj.SetActive(false);

                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 13:
                // If the fire altar prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.fireAltarObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The fire altar cost comes from triggerCost[13].
                        _selectCost = _mapInfo.triggerCost[13];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.fireAltarObj;
                        _buildObjName = "FireAltar";

                        // The fire altar draws its previews from altarObjPool.
                        if (altarObjPool.Count > 0)
                        {
                            _selectObj = altarObjPool[0];
                            altarObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            Destroy(_selectObj.GetComponent<Rigidbody>());

                            // Fresh fire altars get the ConnectCheck indicators, but rain altars
                            // do not.
                            var connectCheck = _selectObj.AddComponent<ConnectCheck>();
                            connectCheck.connectUI = Instantiate(connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                            connectCheck.connectUI.transform.parent = _selectObj.transform;
                            connectCheck.connectUI.SetActive(false);
                            connectCheck.disConnectUI = Instantiate(disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                            connectCheck.disConnectUI.transform.parent = _selectObj.transform;
                            connectCheck.disConnectUI.SetActive(false);
                        }

                        // The fire altar takes an indexed name and advances the counter.
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        objIndex++;
                        _selectObj.SetActive(false);

                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 14:
                // If the lava prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.lavaObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The lava cost comes from triggerCost[14].
                        _selectCost = _mapInfo.triggerCost[14];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.lavaObj;
                        _buildObjName = "Lava";

                        if (lavaObjPool.Count > 0)
                        {
                            _selectObj = lavaObjPool[0];
                            lavaObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            // A new lava copy takes the plain name Lava, and objIndex is left
                            // unchanged.
                            _selectObj.name = _buildObjName;
                        }

                        // Lava uses Ink with resetTime 10, the longest of the three Ink items, and
                        // it is set on every selection.
                        _selectObj.GetComponent<Ink>().resetTime = 10.0f;

                        _selectObj.SetActive(false);

                        _selectType = objType.Block;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 15:
                // If the jumping block prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.jumpingBlockObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The jumping block cost comes from triggerCost[15].
                        _selectCost = _mapInfo.triggerCost[15];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.jumpingBlockObj;
                        _buildObjName = "JumpingBlock";

                        if (jumpingBlockObjPool.Count > 0)
                        {
                            _selectObj = jumpingBlockObjPool[0];
                            jumpingBlockObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            _selectObj.name = _buildObjName;
                            // A new jumping block has its BoxCollider resized to a unit cube (1,
                            // 1, 1). Pooled ones are not resized here. The prefab must carry a
                            // BoxCollider for this line to succeed.
                            _selectObj.GetComponent<BoxCollider>().size = Vector3.one;
                        }

                        _selectObj.SetActive(false);

                        // Jumping blocks are classed as Block.
                        _selectType = objType.Block;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 16:
                // If the moving block prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.movingBlockObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The moving block cost comes from triggerCost[16].
                        _selectCost = _mapInfo.triggerCost[16];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.movingBlockObj;
                        _buildObjName = "MovingBlock";

                        if (movingBlockObjPool.Count > 0)
                        {
                            _selectObj = movingBlockObjPool[0];
                            movingBlockObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            _selectObj.name = _buildObjName;
                            // The same unit-size BoxCollider change as for the jumping block, made
                            // before the indicators are added.
                            _selectObj.GetComponent<BoxCollider>().size = Vector3.one;
                            
                            // The moving block is the only item classed as Block that also
                            // receives ConnectCheck indicators.
                            var connectCheck = _selectObj.AddComponent<ConnectCheck>();
                            connectCheck.connectUI = Instantiate(connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                            connectCheck.connectUI.transform.parent = _selectObj.transform;
                            connectCheck.connectUI.SetActive(false);
                            connectCheck.disConnectUI = Instantiate(disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                            connectCheck.disConnectUI.transform.parent = _selectObj.transform;
                            connectCheck.disConnectUI.SetActive(false);
                        }

                        // The preview is hidden with both of its indicators already inactive.
                        _selectObj.SetActive(false);

                        _selectType = objType.Block;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 17:
                // If the conveyor belt prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.conveyorBeltObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The conveyor belt cost comes from triggerCost[17].
                        _selectCost = _mapInfo.triggerCost[17];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.conveyorBeltObj;
                        _buildObjName = "ConveyorBelt";

                        if (conveyorBeltObjPool.Count > 0)
                        {
                            _selectObj = conveyorBeltObjPool[0];
                            conveyorBeltObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            _selectObj.name = _buildObjName;
                            // The same unit BoxCollider resize as for the jumping and moving
                            // blocks, done only on creation.
                            _selectObj.GetComponent<BoxCollider>().size = Vector3.one;
                        }

                        _selectObj.SetActive(false);

                        // Conveyor belts are classed as Block.
                        _selectType = objType.Block;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 18:
                // If the drop tile prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.dropTileObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The drop tile cost comes from triggerCost[18].
                        _selectCost = _mapInfo.triggerCost[18];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.dropTileObj;
                        _buildObjName = "DropTile";

                        if (dropTileObjPool.Count > 0)
                        {
                            _selectObj = dropTileObjPool[0];
                            dropTileObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            // A new drop tile takes the plain name DropTile and keeps its physics
                            // components.
                            _selectObj.name = _buildObjName;
                        }

                        // DropTile.dropTime is set to 5 seconds on every selection, for pooled and
                        // new previews alike.
                        _selectObj.GetComponent<DropTile>().dropTime = 5.0f;

                        _selectObj.SetActive(false);

                        _selectType = objType.Block;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 19:
                // If the first penguin prefab is already held, this press cancels the build.
                if (_buildObj == _mapInfo.penguinAObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // The cost comes from triggerCost[19].
                        _selectCost = _mapInfo.triggerCost[19];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.penguinAObj;
                        _buildObjName = "PenguinA";

                        if (penguinAObjPool.Count > 0)
                        {
                            _selectObj = penguinAObjPool[0];
                            penguinAObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            _selectObj.name = _buildObjName;
                            // The penguin preview loses its Collider and Rigidbody as the goal
                            // does. Unlike the goal, it comes from a list pool that loses one
                            // entry per selection.
                            Destroy(_selectObj.GetComponent<Collider>());
                            Destroy(_selectObj.GetComponent<Rigidbody>());
                        }

                        _selectObj.SetActive(false);

                        // All three penguin variants are classed as Trigger.
                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 20:
                // PenguinB goes through the same steps as PenguinA, with its own prefab, its own
                // pool and cost triggerCost[20].
                if (_buildObj == _mapInfo.penguinBObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        _selectCost = _mapInfo.triggerCost[20];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.penguinBObj;
                        _buildObjName = "PenguinB";

                        // Pooled PenguinB previews are taken from the front of penguinBObjPool and
                        // removed from it.
                        if (penguinBObjPool.Count > 0)
                        {
                            _selectObj = penguinBObjPool[0];
                            penguinBObjPool.RemoveAt(0);
                        }
                        else
                        {
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            _selectObj.name = _buildObjName;
                            // The physics components are stripped only on a fresh instance.
                            Destroy(_selectObj.GetComponent<Collider>());
                            Destroy(_selectObj.GetComponent<Rigidbody>());
                        }

                        _selectObj.SetActive(false);

                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                break;
            case 21:
                // PenguinC, the last index, has the same toggle check against its own prefab.
                if (_buildObj == _mapInfo.penguinCObj)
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
                else
                {
                    if (moveItem == false)
                    {
                        try
                        {
                            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
                        }
                        catch
                        {

                        }
                        #region 세이브 삭제
                        if (_buildObj != null && _selectObj != null)
                        {
                            cancleBuild();
                        }
                        #endregion

                        _user.PlusUsedTrigger(selectedNumber);
                        // triggerCost[21] is the highest slot read anywhere in the switch, which
                        // sets the minimum array length of 22.
                        _selectCost = _mapInfo.triggerCost[21];
                        GuideTextBuild();

                        build = true;

                        _buildObj = _mapInfo.penguinCObj;
                        _buildObjName = "PenguinC";

                        if (penguinCObjPool.Count > 0)
                        {
                            _selectObj = penguinCObjPool[0];
                            penguinCObjPool.RemoveAt(0);
                        }
                        else
                        {
                            // A new PenguinC copy takes the plain name, and objIndex is left
                            // unchanged.
                            _selectObj = Instantiate(_buildObj) as GameObject;
                            _selectObj.name = _buildObjName;
                            Destroy(_selectObj.GetComponent<Collider>());
                            Destroy(_selectObj.GetComponent<Rigidbody>());
                        }

                        _selectObj.SetActive(false);

                        // PenguinC is classed as Trigger, like the other two penguins.
                        _selectType = objType.Trigger;
                    }
                    else
                    {
                        inventory.SendMessage("EquipShowClear");
                    }
                }
                // Every case ends here, so only the chosen index's fields change on a single call.
                break;
        }
    }
}
