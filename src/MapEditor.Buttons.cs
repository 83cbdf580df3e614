/*
 * Handles the map editor's button actions: cancelling a pending placement, clearing a selection,
 * moving the build grid and camera, opening inventory panels, rotating and relocating placed
 * pieces, tuning per-piece timers, and saving or loading the map. cancleBuild sends the object
 * being placed back to a pool picked from the part of its name before the first underscore. It
 * refunds usage through _user and resets the shared build state. cancleSelect hides the action
 * buttons, turns off rim highlights and drops _selectTrigger. BlockMove and TriggerMove copy the
 * selected piece into _selectObj and _selectType before calling cancleSelect, so the piece goes
 * back into placement. Grid, camera and piece rotations ignore presses while a DOTween tween on
 * the same transform is running, and camera rotations end in CameraLimit, which sets the pan
 * limits from the pivot's yaw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using DG.Tweening;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class MapEditor : Singleton<MapEditor> {
    /// <summary>
    /// Picks the return pool from the name prefix; for example "GrassFloor_3" gives prefix
    /// "GrassFloor" and pool index 3. Floor kinds go into one of several lists chosen by that
    /// number, keep their full name, and are refunded with MinusUsedBlock. Most other kinds go into
    /// a single list, are refunded with MinusUsedTrigger, and are renamed to the bare prefix. A
    /// name that matches no branch returns nothing to a pool, but the build state is still reset at
    /// the end.
    /// </summary>
    void cancleBuild() {
        _selectCost = 0;
        string obj_name;

        try {
            obj_name = _selectObj.name.Split('_')[0];
        } catch {
            obj_name = _selectObj.name;
        }

        if(obj_name == "GrassFloor") {
            // The number after the underscore picks which of the per-variant floor lists gets the
            // object back, so "GrassFloor_0" and "GrassFloor_2" land in different lists.
            int index = Convert.ToInt32(_selectObj.name.Split('_')[1]);
            grassFloorObjPool[index].Add(_selectObj);
            _user.MinusUsedBlock(selectedNumber);
            _selectObj.SetActive(false);
        } else if(obj_name == "DesertFloor") {
            int index = Convert.ToInt32(_selectObj.name.Split('_')[1]);
            desertFloorObjPool[index].Add(_selectObj);
            _user.MinusUsedBlock(selectedNumber);
            _selectObj.SetActive(false);
        } else if (obj_name == "JungleFloor") {
            int index = Convert.ToInt32(_selectObj.name.Split('_')[1]);
            jungleFloorObjPool[index].Add(_selectObj);
            _user.MinusUsedBlock(selectedNumber);
            _selectObj.SetActive(false);
        } else if (obj_name == "LavaFloor") {
            int index = Convert.ToInt32(_selectObj.name.Split('_')[1]);
            lavaFloorObjPool[index].Add(_selectObj);
            _user.MinusUsedBlock(selectedNumber);
            _selectObj.SetActive(false);
        } else if (obj_name == "IceFloor") {
            int index = Convert.ToInt32(_selectObj.name.Split('_')[1]);
            iceFloorObjPool[index].Add(_selectObj);
            _user.MinusUsedBlock(selectedNumber);
            _selectObj.SetActive(false);
        } else if (obj_name == "ChaosFloor") {
            int index = Convert.ToInt32(_selectObj.name.Split('_')[1]);
            chaosFloorObjPool[index].Add(_selectObj);
            _user.MinusUsedBlock(selectedNumber);
            _selectObj.SetActive(false);
        } else if(obj_name == "Water") {
            // Trigger kinds are refunded as triggers against the same selectedNumber slot that
            // floors use for block refunds.
            _user.MinusUsedTrigger(selectedNumber);
            waterObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            // Cutting the name back to the bare prefix means a later Split('_')[0] on this object
            // gives the kind name alone.
            _selectObj.name = obj_name;
        } else if(obj_name == "MuddyWater") {
            _user.MinusUsedTrigger(selectedNumber);
            muddyWaterObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "Lava") {
            _user.MinusUsedTrigger(selectedNumber);
            lavaObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "Incline") {
            _user.MinusUsedTrigger(selectedNumber);
			inclineObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "JumpingBlock") {
            _user.MinusUsedTrigger(selectedNumber);
            jumpingBlockObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "MovingBlock") {
            _user.MinusUsedTrigger(selectedNumber);
            movingBlockObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "SlowTile") {
            _user.MinusUsedTrigger(selectedNumber);
            slowTileObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "ConveyorBelt") {
            _user.MinusUsedTrigger(selectedNumber);
            conveyorBeltObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if (obj_name == "DropTile") {
            _user.MinusUsedTrigger(selectedNumber);
            dropTileObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "Wall") {
            _user.MinusUsedTrigger(selectedNumber);
			wallObjPool.Add(_selectObj);
			_selectObj.SetActive(false);
			_selectObj.name = obj_name;
            // objIndex is lowered only for the kinds from Wall through ErasePropertyButton;
            // floors, the water-like tiles, moving pieces and penguins leave it unchanged.
            objIndex--;
        } else if(obj_name == "InkPot") {
            _user.MinusUsedTrigger(selectedNumber);
            inkPotObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
            objIndex--;
        } else if(obj_name == "Box") {
            _user.MinusUsedTrigger(selectedNumber);
            boxObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
            objIndex--;
        } else if(obj_name == "FireAltar") {
            _user.MinusUsedTrigger(selectedNumber);
            altarObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
            objIndex--;
        } else if(obj_name == "RainAltar") {
            _user.MinusUsedTrigger(selectedNumber);
            rainAltarObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
            objIndex--;
        } else if(obj_name == "Golem") {
            _user.MinusUsedTrigger(selectedNumber);
            golemObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
            objIndex--;
        } else if(obj_name == "OpenWall") {
            _user.MinusUsedTrigger(selectedNumber);
            openWallObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
            objIndex--;
        } else if(obj_name == "OpenWallButton") {
            _user.MinusUsedTrigger(selectedNumber);
            openWallButtonObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
            objIndex--;
        } else if(obj_name == "Warp") {
            _user.MinusUsedTrigger(selectedNumber);
			warpObjPool.Add(_selectObj);
			_selectObj.SetActive(false);
			_selectObj.name = obj_name;
            objIndex--;
        } else if(obj_name == "EraseProperty") {
            // The erase-property pieces go back to their pools without any refund to _user.
            erasePropertyObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
            objIndex--;
        } else if(obj_name == "ErasePropertyButton") {
            erasePropertyButtonObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
            objIndex--;
        } else if(obj_name == "Mongdang") {
            // Mongdang, Duckchun, MongdangShadow and the goal objects are single instances: the
            // field is assigned the object itself rather than having it added to a list.
            mongdangObjPool = _selectObj;
            mongdangObjPool.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "Duckchun") {
            duckchunObjPool = _selectObj;
            duckchunObjPool.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "MongdangShadow") {
            mongdangShadowObjPool = _selectObj;
            mongdangShadowObjPool.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "PenguinA") {
            // Penguins are refunded and pooled like triggers but, unlike Wall and the kinds after
            // it, do not lower objIndex.
            _user.MinusUsedTrigger(selectedNumber);
            penguinAObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "PenguinB") {
            _user.MinusUsedTrigger(selectedNumber);
            penguinBObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "PenguinC") {
            _user.MinusUsedTrigger(selectedNumber);
            penguinCObjPool.Add(_selectObj);
            _selectObj.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "MapEditorGoal") {
            mapEditorGoalObjPool = _selectObj;
            mapEditorGoalObjPool.SetActive(false);
            _selectObj.name = obj_name;
        } else if (obj_name == "Goal") {
            goalObjPool = _selectObj;
            goalObjPool.SetActive(false);
            _selectObj.name = obj_name;
        } else if(obj_name == "GoalButton") {
            goalButtonObjPool = _selectObj;
            goalButtonObjPool.SetActive(false);
            _selectObj.name = obj_name;
        }

        // Runs after every branch, including a name that matched nothing, so no half-finished
        // placement state survives a cancel.
        _buildObj = null;
        _buildObjName = string.Empty;
        _selectObj = null;
        _selectType = objType.Null;
        _selectNode = null;
        _prevSelectNode = null;
        build = false;

        // Unity's SendMessage calls EquipShowClear on the components of the inventory GameObject
        // to clear what the inventory shows as equipped.
        inventory.SendMessage("EquipShowClear");
        GuideTextEmpty();
    }

    /// <summary>
    /// Hides every entry in BtnsObjs and shows mapBtns again. Each highlighted piece has its rim
    /// turned off before it is removed from its list. Only a UnityException is caught and printed;
    /// other exceptions pass on. _selectTrigger is cleared last, so rotate, move and timer actions
    /// have nothing to act on until a new selection is made.
    /// </summary>
    void cancleSelect() {
        for(int i = 0; i < BtnsObjs.Count; ++i) {
            BtnsObjs[i].SetActive(false);
        }
        mapBtns.SetActive(true);

        try {
            while(rimOnWarpList.Count > 0) {
                rimOnWarpList[0].OffRimColor();
                rimOnWarpList.RemoveAt(0);
            }
            rimOnWarpList.Clear();

            while(rimOnList.Count > 0) {
                rimOnList[0].OffRimColor();
                rimOnList.RemoveAt(0);
            }
            rimOnList.Clear();
        } catch(UnityException e) {
            print(e);
        }

        _selectTrigger = null;
    }

    /// <summary>
    /// Toggles the editor button panel. The click sound is wrapped in an empty catch so a missing
    /// sound singleton cannot stop the toggle.
    /// </summary>
    public void ShowMenu() {
        try{
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
        } catch{}
        if(editorBtns.gameObject.activeSelf) {
            editorBtns.gameObject.SetActive(false);
        } else {
            editorBtns.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Raises the grid in steps of 2 up to (map tier − 1) × 2, capped at 8. For example, tier 3
    /// gives a limit of 4, so the grid can go 0 → 2 → 4. Tier 6 gives 10, which is capped to 8. At
    /// tier 1 the limit is 0, so the grid cannot rise and the refusal sound plays.
    /// </summary>
    public void GridUp() {
        // _gridHeight changes at once but the move takes 0.3 s, so presses during the tween are
        // ignored rather than stacking a second tween.
        if(!DOTween.IsTweening(_gridObj)) {
            int maxHeight = (_user.GetMapTier() - 1) * 2;
            if(maxHeight > 8) {
                maxHeight = 8;
            }
            if(_gridHeight + 2 <= maxHeight) {
                try {
                    Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.mapButton);
                } catch{}
                _gridHeight += 2f;
                _gridObj.DOMoveY(_gridHeight, 0.3f);
            } else {
                try {
                    Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.claim);
                } catch{}
            }
        }
    }
    /// <summary>
    /// Lowers the grid by 2 per press, never below 0; from 0 only the refusal sound plays.
    /// </summary>
    public void GridDown() {
        if(!DOTween.IsTweening(_gridObj)) {
            if(_gridHeight - 2 >= 0) {
                try {
                    Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.mapButton);
                } catch{}
                _gridHeight -= 2f;
                _gridObj.DOMoveY(_gridHeight, 0.3f);
            } else {
                try {
                    Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.claim);
                } catch{}
            }
        }
    }
    /// <summary>
    /// The camera is made a child of the pivot so it orbits with it. The pivot yaw is rounded
    /// before subtracting 90 so small float drift does not build up over many turns; for example, a
    /// yaw of 89.99 becomes a target of 0.
    /// </summary>
    public void RotateRight() {
        if(!DOTween.IsTweening(cameraPivot) && !DOTween.IsTweening(myCamera)) {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.mapButton);
            } catch { }
            myCamera.parent = cameraPivot;
            // CameraLimit runs only after the turn ends; it detaches the camera and sets the pan
            // limits for the new quarter-turn.
            cameraPivot.DORotate(new Vector3(0, Mathf.Round(cameraPivot.eulerAngles.y - 90), 0), 0.3f).OnComplete(CameraLimit);
        }
    }

    /// <summary>
    /// Same as RotateRight but turns the pivot +90 degrees; for example, a yaw of 270 gives a
    /// target of 360, which reads back as 0.
    /// </summary>
    public void RotateLeft() {
        if(!DOTween.IsTweening(cameraPivot) && !DOTween.IsTweening(myCamera)) {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.mapButton);
            } catch{}
            myCamera.parent = cameraPivot;
            cameraPivot.DORotate(new Vector3(0, Mathf.Round(cameraPivot.eulerAngles.y + 90), 0), 0.3f).OnComplete(CameraLimit);
        }
    }
    /// <summary>
    /// Map tier 0 is treated as tier 1, so the arrays are read at index 0; tier n reads element n −
    /// 1 of both tierCameraPivotPosition and tierCameraPosition. The pivot snaps into place with
    /// zero yaw at once, while the camera is tweened over 0.2 s.
    /// </summary>
    public void CameraHome() {
        if(!DOTween.IsTweening(cameraPivot) && !DOTween.IsTweening(myCamera)) {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.mapButton);
            } catch{}
            int tier = _user.GetMapTier();
            if(tier == 0) {
                tier = 1;
            }
            cameraPivot.position = tierCameraPivotPosition[tier - 1];
            cameraPivot.eulerAngles = Vector3.zero;
            // CameraLimit is attached to both the rotate and the move tween, so it runs twice.
            // With the pivot yaw at zero, both runs set the 0-degree limits.
            myCamera.DORotate(new Vector3(45, 45, 0), .2f).OnComplete(CameraLimit);
            myCamera.DOMove(tierCameraPosition[tier - 1], .2f).OnComplete(CameraLimit);
        }
    }

    /// <summary>
    /// Detaches the camera from the pivot and picks the four pan limits for the rounded pivot yaw.
    /// Only 0, 90, 180 and 270 are matched; any other yaw keeps the previous limits. The limits
    /// swap as the view turns; for example, forward is 10 at 0 degrees and 80 at 180.
    /// </summary>
    void CameraLimit() {
        myCamera.parent = null;
        if(Mathf.Round(cameraPivot.eulerAngles.y) == 0) {
            limitForward = 10;
            limitRight = 20;
            limitBack = -50;
            limitLeft = -50;
        } else if(Mathf.Round(cameraPivot.eulerAngles.y) == 90) {
            limitForward = 80;
            limitRight = 20;
            limitBack = 20;
            limitLeft = -50;
        } else if(Mathf.Round(cameraPivot.eulerAngles.y) == 180) {
            limitForward = 80;
            limitRight = 90;
            limitBack = 20;
            limitLeft = 20;
        } else if(Mathf.Round(cameraPivot.eulerAngles.y) == 270) {
            limitForward = 10;
            limitRight = 90;
            limitBack = -50;
            limitLeft = 20;
        }
    }

    /// <summary>
    /// Toggles the character inventory panel. In both directions, a placement in progress is
    /// cancelled first, but only when both _buildObj and _selectObj are set. When opening, the
    /// panel is activated before its list is built, and the open button is hidden while the panel
    /// shows.
    /// </summary>
    public void ClickInventoryCharacter() {
        if(inventoryOpenCharacter) {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOpen);
            } catch {}
            if(_buildObj != null && _selectObj != null) {
                cancleBuild();
            }
            inventoryOpenCharacter = false;
            Singleton<MapEditorInventory>.Instance.characterInventory.gameObject.SetActive(false);
            characterOpenBtn.SetActive(true);
        } else {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
            } catch {}
            if(_buildObj != null && _selectObj != null) {
                cancleBuild();
            }
            inventoryOpenCharacter = true;
            Singleton<MapEditorInventory>.Instance.characterInventory.gameObject.SetActive(true);
            characterOpenBtn.SetActive(false);
            Singleton<MapEditorInventory>.Instance.InitializeCharacterList();
        }
    }

    /// <summary>
    /// Same open and close pattern as the character panel, for the block inventory and its list.
    /// </summary>
    public void ClickInventoryBlock() {
        if(inventoryOpenBlock) {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOpen);
            } catch {}
            if(_buildObj != null && _selectObj != null) {
                cancleBuild();
            }
            inventoryOpenBlock = false;
            Singleton<MapEditorInventory>.Instance.blockInventory.gameObject.SetActive(false);
            blockOpenBtn.SetActive(true);
        } else {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
            } catch {}
            if(_buildObj != null && _selectObj != null) {
                cancleBuild();
            }
            inventoryOpenBlock = true;
            Singleton<MapEditorInventory>.Instance.blockInventory.gameObject.SetActive(true);
            blockOpenBtn.SetActive(false);
            Singleton<MapEditorInventory>.Instance.InitializeBlockList();
        }
    }

    /// <summary>
    /// Same open and close pattern, for the trigger inventory and its list.
    /// </summary>
    public void ClickInventoryTrigger() {
        if(inventoryOpenTrigger) {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOpen);
            } catch{}
            if(_buildObj != null && _selectObj != null) {
                cancleBuild();
            }
            inventoryOpenTrigger = false;
            Singleton<MapEditorInventory>.Instance.triggerInventory.gameObject.SetActive(false);
            triggerOpenBtn.SetActive(true);
        } else {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
            } catch {}
            if(_buildObj != null && _selectObj != null) {
                cancleBuild();
            }
            inventoryOpenTrigger = true;
            Singleton<MapEditorInventory>.Instance.triggerInventory.gameObject.SetActive(true);
            triggerOpenBtn.SetActive(false);
            Singleton<MapEditorInventory>.Instance.InitializeTriggerList();
        }
    }
    /// <summary>
    /// Backs out of both an active placement and a piece selection, in that order, and then
    /// restores the map buttons and clears the guide text.
    /// </summary>
    public void ReturnType() {
        if(_buildObj != null && _selectObj != null) {
            cancleBuild();
        }
        if(_selectTrigger != null) {
            cancleSelect();
        }
        mapBtns.SetActive(true);
        GuideTextEmpty();
    }

    /// <summary>
    /// Walls have only two orientations: a wall at 90 degrees goes to 0, and any other wall goes to
    /// 90. Other pieces turn −90 degrees about the y axis. A press during a running rotation tween
    /// is ignored.
    /// </summary>
    public void TriggerRotateRight() {
        if(_selectTrigger != null && !DOTween.IsTweening(_selectTrigger)) {
            if(_selectTrigger.name.Split('_')[0] == "Wall") {
                if(Mathf.Round(_selectTrigger.eulerAngles.y) == 90) {
                    _selectTrigger.DORotate(Vector3.zero, 0.3f);
                } else {
                    _selectTrigger.DORotate(Vector3.up * 90f, 0.3f);
                }
            } else {
                // The target is built from the current Euler angles; for example, a yaw of 0 gives
                // a target of −90.
                _selectTrigger.DORotate(_selectTrigger.eulerAngles + Vector3.down * 90f, 0.3f);
            }
        }
    }
    /// <summary>
    /// For walls this toggles between 0 and 90 just like TriggerRotateRight, checking for 0 instead
    /// of 90. Other pieces turn +90 degrees.
    /// </summary>
    public void TriggerRotateLeft() {
        if(_selectTrigger != null && !DOTween.IsTweening(_selectTrigger)) {
            if(_selectTrigger.name.Split('_')[0] == "Wall") {
                if(Mathf.Round(_selectTrigger.eulerAngles.y) == 0) {
                    _selectTrigger.DORotate(Vector3.up * 90f, 0.3f);
                } else {
                    _selectTrigger.DORotate(Vector3.zero, 0.3f);
                }
            } else {
                _selectTrigger.DORotate(_selectTrigger.eulerAngles + Vector3.up * 90f, 0.3f);
            }
        }
    }

    /// <summary>
    /// Starts moving a selected block. The rim highlights are turned off and the block is hidden
    /// before _gridManager.SetBlockList runs. Then the block becomes the object being placed, with
    /// moveItem marking the placement as a move.
    /// </summary>
    public void BlockMove() {
        if(_selectTrigger != null) {
            GuideTextMove();
            moveItem = true;

            try {
                while(rimOnList.Count > 0) {
                    rimOnList[0].OffRimColor();
                    rimOnList.RemoveAt(0);
                }
                rimOnList.Clear();
            } catch(UnityException e) {
                print(e);
            }

            _selectTrigger.gameObject.SetActive(false);
            _gridManager.SetBlockList();
            // _selectTrigger has to be read here, because the cancleSelect call just below sets it
            // to null.
            _selectObj = _selectTrigger.gameObject;
            _selectType = objType.Block;
            cancleSelect();
            blockBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Same sequence as BlockMove, for triggers. It also clears the warp highlights, sets the type
    /// to Trigger, and hides both the rotating and the non-rotating trigger button sets.
    /// </summary>
    public void TriggerMove() {
        if(_selectTrigger != null) {
            GuideTextMove();
            moveItem = true;

            try {
                while(rimOnWarpList.Count > 0) {
                    rimOnWarpList[0].OffRimColor();
                    rimOnWarpList.RemoveAt(0);
                }
                rimOnWarpList.Clear();

                while(rimOnList.Count > 0) {
                    rimOnList[0].OffRimColor();
                    rimOnList.RemoveAt(0);
                }
                rimOnList.Clear();
            } catch(UnityException e) {
                print(e);
            }

            _selectTrigger.gameObject.SetActive(false);
            _gridManager.SetBlockList();
            _selectObj = _selectTrigger.gameObject;
            _selectType = objType.Trigger;
            cancleSelect();
            triggerBtn.SetActive(false);
            triggerBtnNoRotate.SetActive(false);
        }
    }
    /// <summary>
    /// Keeps pen between 1 and 20. A step is applied only if the result stays in range; otherwise
    /// pen is clamped if it is already outside. For example, pen 20 with +1 stays at 20, and pen 25
    /// with −1 becomes 20.
    /// </summary>
    public void PenSetting(int i) {
        int min = 1;
        int max = 20;
        if(pen + i >= min && pen + i <= max) {
            pen += i;
        } else if(pen < min) {
            pen = min;
        } else if(pen > max) {
            pen = max;
        }
        penText.text = pen.ToString();
    }
    /// <summary>
    /// The range depends on the exact name of the selected trigger: Water allows 3–5, MuddyWater
    /// 3–10, and any other name 3–15. The check uses resetTime truncated to an int; for example,
    /// Water at 5 with +1 would give 6, so the change is refused and the label still shows 5.
    /// </summary>
    public void WaterTime(int i) {
        int min, max;
        Ink ink = _selectTrigger.GetComponent<Ink>();
        if(_selectTrigger.name == "Water") {
            min = 3;
            max = 5;
        } else if(_selectTrigger.name == "MuddyWater") {
            min = 3;
            max = 10;
        } else {
            min = 3;
            max = 15;
        }
        if((int)ink.resetTime + i >= min && (int)ink.resetTime + i <= max) {
            ink.resetTime += i;
        }
        waterTime.text = ((int)ink.resetTime).ToString();
    }
    /// <summary>
    /// Keeps dropTime between 1 and 10 using the same truncate-and-check rule; a refused step still
    /// refreshes the label.
    /// </summary>
    public void DropTileTime(int i) {
        int min = 1;
        int max = 10;
        DropTile dt = _selectTrigger.GetComponent<DropTile>();
        if((int)dt.dropTime + i >= min && (int)dt.dropTime + i <= max) {
            dt.dropTime += i;
        }
        dropTileTime.text = ((int)dt.dropTime).ToString();
    }

    /// <summary>
    /// Keeps the ink pot resetTime between 3 and 15, refusing any step that would leave that range.
    /// </summary>
    public void InkPotTime(int i) {
        int min = 3;
        int max = 15;
        InkPot ip = _selectTrigger.GetComponent<InkPot>();
        if((int)ip.resetTime + i >= min && (int)ip.resetTime + i <= max) {
            ip.resetTime += i;
        }
        inkPotTime.text = ((int)ip.resetTime).ToString();
    }

    /// <summary>
    /// Keeps the rain altar resetTime between 3 and 15 using the same rule as the other timer
    /// controls.
    /// </summary>
    public void RainAltarTime(int i) {
        int min = 3;
        int max = 15;
        RainBlock ra = _selectTrigger.GetComponent<RainBlock>();
        if((int)ra.resetTime + i >= min && (int)ra.resetTime + i <= max) {
            ra.resetTime += i;
        }
        rainAltarTime.text = ((int)ra.resetTime).ToString();
    }

    /// <summary>
    /// Plays the save sound, closes the popup and then hands off to _mapInfo.GetMapInfo.
    /// </summary>
    public void SaveMapInfo() {
        try {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.save); } catch {}
        editorPopUp.SetActive(false);
        _mapInfo.GetMapInfo();
    }

    /// <summary>
    /// The temporary map in slot selectedNumber is stored as the play map info first; the current
    /// map is then cleared before _mapInfo.SetMap runs.
    /// </summary>
    public void LoadMapInfo() {
        _user.SetPlayMapInfo(_user.GetUserTempMapInfo(selectedNumber));
        editorPopUp.SetActive(false);
        ClearMap();
        _mapInfo.SetMap();
    }
}
