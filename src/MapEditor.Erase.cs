/*
 * Erases the selected placed object (_selectTrigger) from the map editor and lets the user toggle
 * erase mode and set a moving block's turn point. EraseObj takes the type from the object's name
 * and runs one branch for that type. The branch refunds the object's cost, returns the GameObject
 * to that type's pool, deactivates it and drops it from the grid manager's tracking list or slot.
 * A shared tail then deselects, reindexes triggers, refreshes block lists and redraws the cost.
 * EraseMode switches the erase UI on or off. movingBlockTurningPoint is a two-press toggle driven
 * by _setTurningPoint: the first press clears the turn-point marker at the block's goal, and the
 * second places a new one there.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MapEditor : Singleton<MapEditor>
{
    /// <summary>
    /// 만들어 놓은 오브젝트들 지우기
    /// </summary>
    public void EraseObj()
    {
        // SetBlockList runs here and again after the erase, so whatever it derives is taken once
        // from the state that still holds the object and once from the state without it.
        _gridManager.SetBlockList();

        // The type key that picks the branch below: the part of the selected object's name before
        // its first underscore.
        string _name;

        try
        {
            // For a name like "GrassFloor_3" this gives "GrassFloor". A name with no '_' comes
            // back whole, because Split returns a one-element array, so index 0 always exists.
            _name = _selectTrigger.name.Split('_')[0];
        }
        catch
        {
            // If the split throws, the full name is used as the key instead.
            _name = _selectTrigger.name;
        }


        // Floor names carry a pool index after the underscore. For "GrassFloor_3", k is 3 and the
        // object goes back into grassFloorObjPool[3]. The suffix must be an integer, since
        // Convert.ToInt32 throws on anything else.
        if(_name == "GrassFloor")
        {
            // Floors count against the user's used-block total. Every other counted type below
            // goes through MinusUsedTrigger instead.
            _user.MinusUsedBlock(selectedNumber);
            int k = System.Convert.ToInt32(_selectTrigger.name.Split('_')[1]);
            grassFloorObjPool[k].Add(_selectTrigger.gameObject);

            // Passing true with the block price and adding the same amount to remainingCost gives
            // the price back; CostShow at the end of the method displays the new figures.
            ChangeCost(true, _mapInfo.blockCost);
            remainingCost += _mapInfo.blockCost;

            // The object is deactivated, not destroyed, so the pool entry added above can be
            // reused later.
            _selectTrigger.gameObject.SetActive(false);

            // Remove runs only when the object is tracked; an untracked floor leaves floorList as
            // it was.
            if (_gridManager.floorList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.floorList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "DesertFloor")
        {
            // Same steps as the grass floor, with the desert pool; every floor branch shares
            // floorList and _mapInfo.blockCost.
            _user.MinusUsedBlock(selectedNumber);

            int k = System.Convert.ToInt32(_selectTrigger.name.Split('_')[1]);
            desertFloorObjPool[k].Add(_selectTrigger.gameObject);

            ChangeCost(true, _mapInfo.blockCost);
            remainingCost += _mapInfo.blockCost;

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.floorList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.floorList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "JungleFloor")
        {
            _user.MinusUsedBlock(selectedNumber);

            // The jungle pool is indexed by the same numeric name suffix.
            int k = System.Convert.ToInt32(_selectTrigger.name.Split('_')[1]);
            jungleFloorObjPool[k].Add(_selectTrigger.gameObject);

            ChangeCost(true, _mapInfo.blockCost);
            remainingCost += _mapInfo.blockCost;

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.floorList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.floorList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "LavaFloor")
        {
            _user.MinusUsedBlock(selectedNumber);

            // The lava floor is a floor block, separate from the "Lava" trigger further down,
            // which uses a single pool.
            int k = System.Convert.ToInt32(_selectTrigger.name.Split('_')[1]);
            lavaFloorObjPool[k].Add(_selectTrigger.gameObject);

            ChangeCost(true, _mapInfo.blockCost);
            remainingCost += _mapInfo.blockCost;

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.floorList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.floorList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "IceFloor")
        {
            _user.MinusUsedBlock(selectedNumber);

            // The ice floor returns to iceFloorObjPool at the suffix index.
            int k = System.Convert.ToInt32(_selectTrigger.name.Split('_')[1]);
            iceFloorObjPool[k].Add(_selectTrigger.gameObject);

            ChangeCost(true, _mapInfo.blockCost);
            remainingCost += _mapInfo.blockCost;

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.floorList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.floorList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "ChaosFloor")
        {
            _user.MinusUsedBlock(selectedNumber);

            // The chaos floor is the last floor type; after it, pools are single lists with no
            // index.
            int k = System.Convert.ToInt32(_selectTrigger.name.Split('_')[1]);
            chaosFloorObjPool[k].Add(_selectTrigger.gameObject);

            ChangeCost(true, _mapInfo.blockCost);
            remainingCost += _mapInfo.blockCost;

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.floorList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.floorList.Remove(_selectTrigger.gameObject);
            }
        }

        // 물
        else if (_name == "Water")
        {
            // Each trigger refunds a fixed slot of _mapInfo.triggerCost; water reads slot 4.
            _user.MinusUsedTrigger(selectedNumber);
            ChangeCost(true, _mapInfo.triggerCost[4]);
            remainingCost += _mapInfo.triggerCost[4];

            // Trigger pools are flat lists, so no name suffix is parsed here.
            waterObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            // Water, muddy water and lava share one tracking list, waterList.
            if (_gridManager.waterList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.waterList.Remove(_selectTrigger.gameObject);
            }
        }

        // 진흙
        else if (_name == "MuddyWater")
        {
            _user.MinusUsedTrigger(selectedNumber);

            // Muddy water refunds slot 10.
            ChangeCost(true, _mapInfo.triggerCost[10]);
            remainingCost += _mapInfo.triggerCost[10];

            muddyWaterObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.waterList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.waterList.Remove(_selectTrigger.gameObject);
            }
        }

        // 용암
        else if (_name == "Lava")
        {
            _user.MinusUsedTrigger(selectedNumber);

            // Lava refunds slot 14 and is tracked in waterList like water.
            ChangeCost(true, _mapInfo.triggerCost[14]);
            remainingCost += _mapInfo.triggerCost[14];

            lavaObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.waterList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.waterList.Remove(_selectTrigger.gameObject);
            }
        }

        // 경사면
        else if (_name == "Incline")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // An incline refunds slot 1 and is tracked in inclineList.
            ChangeCost(true, _mapInfo.triggerCost[1]);
            remainingCost += _mapInfo.triggerCost[1];

            inclineObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.inclineList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.inclineList.Remove(_selectTrigger.gameObject);
            }
        }

        // 느린 타일
        else if (_name == "SlowTile")
        {
            _user.MinusUsedTrigger(selectedNumber);

            // A slow tile refunds slot 9.
            ChangeCost(true, _mapInfo.triggerCost[9]);
            remainingCost += _mapInfo.triggerCost[9];

            slowTileObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.slowTileList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.slowTileList.Remove(_selectTrigger.gameObject);
            }
        }

        // 컨베이어 벨트
        else if (_name == "ConveyorBelt")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // A conveyor belt refunds slot 17 and is tracked in conveyorList.
            ChangeCost(true, _mapInfo.triggerCost[17]);
            remainingCost += _mapInfo.triggerCost[17];

            conveyorBeltObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.conveyorList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.conveyorList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "JumpingBlock")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // A jumping block refunds slot 15.
            ChangeCost(true, _mapInfo.triggerCost[15]);
            remainingCost += _mapInfo.triggerCost[15];

            jumpingBlockObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.jumpingBlockList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.jumpingBlockList.Remove(_selectTrigger.gameObject);
            }
        }
        else if (_name == "MovingBlock")
        {
            _user.MinusUsedTrigger(selectedNumber);
            ChangeCost(true, _mapInfo.triggerCost[16]);
            remainingCost += _mapInfo.triggerCost[16];

            // A moving block also owns a turn-point marker at its goalPosition, which is removed
            // before the block is pooled.
            MovingBlock f = _selectTrigger.GetComponent<MovingBlock>();
            
            // 움직이는 발판 회전 지점 삭제, 리스트에서 제거
            for (int a = 0; a < movingBlockTurnPointList.Count; a++)
            {
                // Unity's Vector3 == compares within a small tolerance, so this finds the marker
                // placed exactly at the goal; movingBlockTurningPoint matches within a distance of
                // 1 instead.
                if(movingBlockTurnPointList[a].position == f.goalPosition)
                {
                    Singleton<GridManager>.Instance.GetNode(f.goalPosition).SetNodeType(NodeType.Empty);
                    Destroy(movingBlockTurnPointList[a].gameObject);
                    // The marker is removed while iterating, which only works because the loop
                    // breaks right after, so at most one marker is removed.
                    movingBlockTurnPointList.RemoveAt(a);
                    break;
                }
            }
            // The goal node is set to Empty even when no marker matched, so the cell is freed
            // either way.
            Singleton<GridManager>.Instance.GetNode(f.goalPosition).SetNodeType(NodeType.Empty);

            movingBlockObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.movingBlockList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.movingBlockList.Remove(_selectTrigger.gameObject);
            }
        }

        // 떨어지는 타일
        else if (_name == "DropTile")
        {
            _user.MinusUsedTrigger(selectedNumber);

            // A drop tile refunds slot 18.
            ChangeCost(true, _mapInfo.triggerCost[18]);
            remainingCost += _mapInfo.triggerCost[18];

            dropTileObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.dropTileList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.dropTileList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "Wall")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // A wall refunds slot 2.
            ChangeCost(true, _mapInfo.triggerCost[2]);
            remainingCost += _mapInfo.triggerCost[2];

            wallObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            // The suffix is stripped from the name, so the pooled object goes back under its bare
            // type name.
            _selectTrigger.name = _name;

            // Taking the wall out of builtTriggerObjs before the TriggerIndexing call at the end
            // keeps it out of the new indexing.
            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.wallList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.wallList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "Box")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // A box refunds slot 3 and follows the same rename and builtTriggerObjs removal as the
            // wall.
            ChangeCost(true, _mapInfo.triggerCost[3]);
            remainingCost += _mapInfo.triggerCost[3];

            boxObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            _selectTrigger.name = _name;

            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.boxList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.boxList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "InkPot")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // An ink pot refunds slot 5.
            ChangeCost(true, _mapInfo.triggerCost[5]);
            remainingCost += _mapInfo.triggerCost[5];

            inkPotObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            _selectTrigger.name = _name;

            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.inkPotList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.inkPotList.Remove(_selectTrigger.gameObject);
            }
        }

        // 비 사원
        else if (_name == "RainAltar")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // A rain altar refunds slot 12 and has its own pool, separate from the fire altar's.
            ChangeCost(true, _mapInfo.triggerCost[12]);
            remainingCost += _mapInfo.triggerCost[12];

            rainAltarObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            _selectTrigger.name = _name;

            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.rainAltarList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.rainAltarList.Remove(_selectTrigger.gameObject);
            }
        }

        // 화염의 사원
        else if (_name == "FireAltar")
        {
            _user.MinusUsedTrigger(selectedNumber);
            ChangeCost(true, _mapInfo.triggerCost[13]);
            remainingCost += _mapInfo.triggerCost[13];

            // The golem highlight held by this altar is cleared before it is pooled.
            Altar f = _selectTrigger.GetComponent<Altar>();
            f.golemHightlight = null;
            // The erased altar also leaves the golems that link it, so the next save finds only placed altars.
            foreach (GameObject golem in _gridManager.golemList)
            {
                // Example: a golem linked to [A, B] with A erased keeps [B].
                Altar[] rest = golem.GetComponent<Golem>().altar.Where(a => a != f).ToArray();
                // If no altar is left, the golem gets a new one-element array holding null, the
                // same shape the Golem branch resets to.
                golem.GetComponent<Golem>().altar = rest.Length > 0 ? rest : new Altar[1];
            }

            // Fire altars return to altarObjPool, while the tracking list is fireAltarList.
            altarObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            _selectTrigger.name = _name;

            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.fireAltarList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.fireAltarList.Remove(_selectTrigger.gameObject);
            }
        }


        else if (_name == "Golem")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // A golem refunds slot 11.
            ChangeCost(true, _mapInfo.triggerCost[11]);
            remainingCost += _mapInfo.triggerCost[11];


            Golem f = _selectTrigger.GetComponent<Golem>();
            // The golem's altar links are reset to a single null entry, so a reused golem starts
            // with no altars.
            f.altar = new Altar[1];

            golemObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            _selectTrigger.name = _name;

            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.golemList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.golemList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "Warp")
        {
            _user.MinusUsedTrigger(selectedNumber);
            ChangeCost(true, _mapInfo.triggerCost[8]);
            // A warp refunds slot 8.
            remainingCost += _mapInfo.triggerCost[8];

            Warp f = _selectTrigger.GetComponent<Warp>();
            // The pooled warp is reset to type AB with no connected warp, so it comes back
            // unlinked.
            f.type = WarpType.AB;
            f.connectWarp = null;

            warpObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            _selectTrigger.name = _name;

            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.warpList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.warpList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "OpenWall")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // An open wall refunds slot 6.
            ChangeCost(true, _mapInfo.triggerCost[6]);
            remainingCost += _mapInfo.triggerCost[6];

            openWallObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            _selectTrigger.name = _name;

            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.openWallList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.openWallList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "OpenWallButton")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // An open-wall button refunds slot 7.
            ChangeCost(true, _mapInfo.triggerCost[7]);
            remainingCost += _mapInfo.triggerCost[7];

            OpenWallButton f = _selectTrigger.GetComponent<OpenWallButton>();
            // The button's link to its wall is dropped before it is pooled.
            f.openWall = null;

            openWallButtonObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            _selectTrigger.name = _name;

            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.openWallButtonList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.openWallButtonList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "EraseProperty")
        {
            // Neither this branch nor ErasePropertyButton calls _user or ChangeCost; only the
            // pool, name, builtTriggerObjs and tracking list change.
            erasePropertyObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            _selectTrigger.name = _name;

            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.erasePropertyList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.erasePropertyList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "ErasePropertyButton")
        {
            // The button is tracked in erasePropertyButtonList, separate from the property
            // objects.
            erasePropertyButtonObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            _selectTrigger.name = _name;

            _mapInfo.builtTriggerObjs.Remove(_selectTrigger.gameObject);

            if (_gridManager.erasePropertyButtonList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.erasePropertyButtonList.Remove(_selectTrigger.gameObject);
            }
        }


        else if (_name == "Mongdang")
        {
            // Each character has a single pool slot instead of a list, and its price is slot 0 of
            // characterCost.
            ChangeCost(true, _mapInfo.characterCost[0]);

            // The erased character becomes the one pooled instance, replacing whatever the slot
            // held.
            mongdangObjPool = _selectTrigger.gameObject;
            mongdangObjPool.SetActive(false);

            // The grid manager's reference is cleared only if it points at this same object.
            if (_gridManager.mongdang == _selectTrigger.gameObject)
            {
                _gridManager.mongdang = null;
            }
        }

        else if (_name == "Duckchun")
        {
            ChangeCost(true, _mapInfo.characterCost[1]);
            // Duckchun refunds characterCost slot 1, and the amount is also added to
            // remainingCost.
            remainingCost += _mapInfo.characterCost[1];

            duckchunObjPool = _selectTrigger.gameObject;
            duckchunObjPool.SetActive(false);

            if (_gridManager.duckchun == _selectTrigger.gameObject)
            {
                _gridManager.duckchun = null;
            }
        }

        else if (_name == "MongdangShadow")
        {
            ChangeCost(true, _mapInfo.characterCost[2]);
            // MongdangShadow uses characterCost slot 2.
            remainingCost += _mapInfo.characterCost[2];

            mongdangShadowObjPool = _selectTrigger.gameObject;
            mongdangShadowObjPool.SetActive(false);

            if (_gridManager.mongdangShadow == _selectTrigger.gameObject)
            {
                _gridManager.mongdangShadow = null;
            }
        }

        else if (_name == "PenguinA")
        {
            _user.MinusUsedTrigger(selectedNumber);
            // Penguins A, B and C refund trigger slots 19, 20 and 21 and each have their own pool
            // and list.
            ChangeCost(true, _mapInfo.triggerCost[19]);
            remainingCost += _mapInfo.triggerCost[19];

            penguinAObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.penguinAList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.penguinAList.Remove(_selectTrigger.gameObject);
            }
        }
        else if (_name == "PenguinB")
        {
            _user.MinusUsedTrigger(selectedNumber);
            ChangeCost(true, _mapInfo.triggerCost[20]);
            remainingCost += _mapInfo.triggerCost[20];

            penguinBObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.penguinBList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.penguinBList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "PenguinC")
        {
            _user.MinusUsedTrigger(selectedNumber);
            ChangeCost(true, _mapInfo.triggerCost[21]);
            remainingCost += _mapInfo.triggerCost[21];

            penguinCObjPool.Add(_selectTrigger.gameObject);

            _selectTrigger.gameObject.SetActive(false);

            if (_gridManager.penguinCList.Contains(_selectTrigger.gameObject))
            {
                _gridManager.penguinCList.Remove(_selectTrigger.gameObject);
            }
        }

        else if (_name == "MapEditorGoal")
        {
            // The editor goal uses triggerCost slot 0 and, like the characters, a single pool
            // slot.
            ChangeCost(true, _mapInfo.triggerCost[0]);

            mapEditorGoalObjPool = _selectTrigger.gameObject;
            mapEditorGoalObjPool.SetActive(false);

            if (_gridManager.mapEditorGoal == _selectTrigger.gameObject)
            {
                _gridManager.mapEditorGoal = null;
            }
        }

        else if (_name == "Goal")
        {
            // Goal and GoalButton change no cost; only their single slot and the grid reference
            // are updated.
            goalObjPool = _selectTrigger.gameObject;
            goalObjPool.SetActive(false);

            if (_gridManager.goal == _selectTrigger.gameObject)
            {
                _gridManager.goal = null;
            }
        }

        else if (_name == "GoalButton")
        {
            goalButtonObjPool = _selectTrigger.gameObject;
            goalButtonObjPool.SetActive(false);

            if (_gridManager.goalButton == _selectTrigger.gameObject)
            {
                _gridManager.goalButton = null;
            }
        }

        // This tail runs after every branch, and also when no name matched; then only deselection,
        // reindexing and refresh happen.
        cancleSelect();
        // Reindexing comes after the branch above has removed the object from builtTriggerObjs.
        _mapInfo.TriggerIndexing();
        _gridManager.SetBlockList();

        // Redraws the cost after the refund has been applied.
        CostShow();
    }


    /// <summary>
    /// 지우개 모드 진입 & 탈출
    /// </summary>
    public void EraseMode()
    {
        try
        {
            // The click sound is best effort: any exception is swallowed, so the toggle below
            // always runs.
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
        }
        catch
        {

        }


        // Leaving erase mode swaps the icon back to sprite 0 and shows the upper bar and inventory
        // again.
        if (eraseMode)
        {
            eraseMode = false;
            eraseModeImage.sprite = eraseModeSprite[0];

            upperBar.gameObject.SetActive(true);
            inventory.gameObject.SetActive(true);
            eraseModeUI.gameObject.SetActive(false);
        }

        else
        {
            // Entering erase mode shows sprite 1.
            eraseMode = true;
            eraseModeImage.sprite = eraseModeSprite[1];

            if (_selectObj != null)
            {
                // A pending build is cancelled so no build preview stays while erasing.
                cancleBuild();
            }

            if (_selectTrigger != null)
            {
                // Any current selection is cleared before erase mode starts.
                cancleSelect();
            }

            upperBar.gameObject.SetActive(false);
            // The editor buttons are hidden along with the upper bar and inventory.
            editorBtns.gameObject.SetActive(false);
            inventory.gameObject.SetActive(false);
            eraseModeUI.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 움직이는 발판 회전 지점 설정
    /// </summary>
    public void movingBlockTurningPoint()
    {
        // First press: clear the existing turn-point marker at the block's goal and turn the
        // button into a cancel action.
        if (!_setTurningPoint)
        {
            // _selectTrigger must be a moving block here, since its MovingBlock component is read
            // directly.
            MovingBlock f = _selectTrigger.GetComponent<MovingBlock>();

            for (int a = 0; a < movingBlockTurnPointList.Count; a++)
            {
                // Logs each marker position next to the goal for comparison.
                print(movingBlockTurnPointList[a].position + ", " + f.goalPosition);
                // The match allows a tolerance: a marker at (2,0,5) and a goal at (2,0,5.4) are
                // 0.4 apart, so that marker is removed.
                if (Vector3.Distance(movingBlockTurnPointList[a].position, f.goalPosition) < 1)
                {
                    Singleton<GridManager>.Instance.GetNode(f.goalPosition).SetNodeType(NodeType.Empty);
                    Destroy(movingBlockTurnPointList[a].gameObject);
                    // Removing during the loop is safe only because of the break that follows.
                    movingBlockTurnPointList.RemoveAt(a);
                    break;
                }
            }

            // The button label is picked by the app's country code, with a fallback label for
            // every other code.
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
            {
                movingBlockBtn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "취 소";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                movingBlockBtn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "キャンセル";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China)
            {
                movingBlockBtn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "取消";
            }
            else
            {
                movingBlockBtn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Cancle";
            }

            // The next press takes the placing branch below.
            _setTurningPoint = true;
        }
        else
        {
            MovingBlock f = _selectTrigger.GetComponent<MovingBlock>();
            // A marker is placed only if the goal differs from the block's own position and its
            // node is Empty. Example: a goal still at the block's position places nothing, but the
            // label and flag still reset.
            if (f.goalPosition != _selectTrigger.position && Singleton<GridManager>.Instance.GetNode(f.goalPosition).GetNodeType() == NodeType.Empty)
            {
                // A new marker is instantiated from the movingBlockTurnPoint prefab.
                GameObject g = Instantiate(movingBlockTurnPoint);
                // The goal node is marked Moving; EraseObj and the first press set it back to
                // Empty when the marker goes.
                Singleton<GridManager>.Instance.GetNode(f.goalPosition).SetNodeType(NodeType.Moving);
                g.transform.position = f.goalPosition;
                g.SetActive(true);
                // Tracking the marker in this list is what lets both removal loops find it later.
                movingBlockTurnPointList.Add(g.transform);
            }

            // The button label goes back to its turn-point text, again chosen by country code.
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea)
            {
                movingBlockBtn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "왕복 전환점 선택";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan)
            {
                movingBlockBtn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "ターニングポイント";
            }
            else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China)
            {
                movingBlockBtn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "TurningPoint";
            }
            else
            {
                movingBlockBtn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "TurningPoint";
            }

            // The next press clears the marker again.
            _setTurningPoint = false;
        }
    }
}
