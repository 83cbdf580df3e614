/*
 * SetBlock commits the object the editor is holding onto the selected node and then prepares the
 * next object of the same kind for placement. It first clears rim highlights from two lists. For a
 * fresh placement it records the object in the _gridManager list or slot that matches its tag, and
 * trigger-like tags also go once into MapInfo's builtTriggerObjs. It then deducts the held cost
 * and clears the selection. If a build prefab is still chosen, it takes the next instance from
 * that type's pool or instantiates one, charges the user's block or trigger count, sets its cost
 * and keeps it inactive; otherwise it leaves build mode. CostShow refreshes the cost display on
 * every call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class MapEditor : Singleton<MapEditor>
{
    //맵 구성
    void SetBlock()
    {
        // With no node selected nothing is placed, highlights are left alone and control falls
        // straight through to CostShow at the end.
        if (_selectNode != null)
        {
            // Only UnityException is caught here; any other exception type thrown while turning
            // rims off escapes SetBlock before anything is placed.
            try
            {
                // Each pass turns off the rim of the first entry and then removes it, so the loop
                // ends with the list empty. If OffRimColor throws a UnityException, that entry
                // stays, the catch below runs, and the second list is not processed on this call.
                while (rimOnWarpList.Count > 0)
                {
                    rimOnWarpList[0].OffRimColor();
                    rimOnWarpList.RemoveAt(0);
                }
                rimOnWarpList.Clear();
                // Same front-first drain for the general highlight list, done after the warp list
                // so both sets of rims are off before the object is registered.
                while (rimOnList.Count > 0)
                {
                    rimOnList[0].OffRimColor();
                    rimOnList.RemoveAt(0);
                }
                rimOnList.Clear();
            }
            catch (UnityException e)
            {
                // print logs the exception to the Unity console, and placement then continues as
                // if the highlight clearing had finished.
                print(e);
            }

            // When moveItem is set, the held object is not added to any grid list or slot here;
            // only a fresh placement is registered, and the moveItem flag is reset further down
            // either way.
            if (!moveItem)
            {
                // The GameObject tag alone decides where the object is recorded. A tag with no
                // matching case records it nowhere, but the rest of the method (cost, next object)
                // still runs.
                switch (_selectObj.tag)
                {
                    case "Floor":
                        // Plain list types are appended without a duplicate check, so placing the
                        // same instance twice without moveItem would list it twice.
                        _gridManager.floorList.Add(_selectObj);
                        break;
                    case "Water":
                        _gridManager.waterList.Add(_selectObj);
                        break;
                    case "SlowTile":
                        _gridManager.slowTileList.Add(_selectObj);
                        break;
                    case "Jumping":
                        _gridManager.jumpingBlockList.Add(_selectObj);
                        break;
                    case "ConveyorBelt":
                        _gridManager.conveyorList.Add(_selectObj);
                        break;
                    case "DropTile":
                        _gridManager.dropTileList.Add(_selectObj);
                        break;
                    case "Moving":
                        _gridManager.movingBlockList.Add(_selectObj);
                        // The moving block's goalPosition starts at the spot where it was dropped,
                        // so before any further setting its start and goal coincide.
                        _selectObj.GetComponent<MovingBlock>().goalPosition = _selectObj.transform.position;
                        break;
                    case "Incline":
                        _gridManager.inclineList.Add(_selectObj);
                        break;
                    case "Wall":
                        _gridManager.wallList.Add(_selectObj);
                        // Unlike the _gridManager lists, builtTriggerObjs is checked before
                        // adding, so each trigger object appears in it at most once however often
                        // this case runs for it.
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    case "Box":
                        _gridManager.boxList.Add(_selectObj);
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    case "InkPot":
                        _gridManager.inkPotList.Add(_selectObj);
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    case "RainAltar":
                        _gridManager.rainAltarList.Add(_selectObj);
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    case "FireAltar":
                        _gridManager.fireAltarList.Add(_selectObj);
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    case "Golem":
                        _gridManager.golemList.Add(_selectObj);
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    case "Warp":
                        _gridManager.warpList.Add(_selectObj);
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    case "OpenWall":
                        _gridManager.openWallList.Add(_selectObj);
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    case "OpenWallButton":
                        _gridManager.openWallButtonList.Add(_selectObj);
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    case "EraseProperty":
                        _gridManager.erasePropertyList.Add(_selectObj);
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    case "ErasePropertyButton":
                        _gridManager.erasePropertyButtonList.Add(_selectObj);
                        if (!Singleton<MapInfo>.Instance.builtTriggerObjs.Contains(_selectObj))
                            Singleton<MapInfo>.Instance.builtTriggerObjs.Add(_selectObj);
                        break;
                    // Property objects go into their own list but, unlike the altar and button
                    // types, are not added to builtTriggerObjs.
                    case "Property":
                        _gridManager.propertyList.Add(_selectObj);
                        break;
                    case "GoalButton":
                        // Single-slot entries are assigned, not appended: placing a second goal
                        // button replaces the stored reference and the earlier object is no longer
                        // held in this field.
                        _gridManager.goalButton = _selectObj;
                        break;
                    case "Goal":
                        _gridManager.goal = _selectObj;
                        break;
                    case "Mongdang":
                        _gridManager.mongdang = _selectObj;
                        break;
                    case "Duckchun":
                        _gridManager.duckchun = _selectObj;
                        break;
                    case "MongdangShadow":
                        _gridManager.mongdangShadow = _selectObj;
                        break;
                    case "PenguinA":
                        // The three penguin variants each keep a separate list and, like Property,
                        // are not recorded in builtTriggerObjs.
                        _gridManager.penguinAList.Add(_selectObj);
                        break;
                    case "PenguinB":
                        _gridManager.penguinBList.Add(_selectObj);
                        break;
                    case "PenguinC":
                        _gridManager.penguinCList.Add(_selectObj);
                        break;
                    case "MapEditorGoal":
                        _gridManager.mapEditorGoal = _selectObj;
                        break;

                }
            }

            // The placed object is released here, so every branch below starts with no object in
            // hand until it assigns a new one.
            _selectObj = null;
            moveItem = false;

            // ChangeCost is called while _selectCost still holds the placed object's cost; it
            // receives that cost truncated to an int.
            ChangeCost(false, (int)_selectCost);

            // The placed object's cost is subtracted even when moveItem was set. Example:
            // remainingCost 20 and _selectCost 3 leave 17, then _selectCost goes to 0 until a
            // branch below charges the next object.
            remainingCost -= _selectCost;
            _selectCost = 0;

            //다음 오브젝트를 위해 setting
            if (_buildObj != null)
            {
                // Floor variants are matched with Contains and carry their pool index after an
                // underscore. Example: "GrassFloor_2" splits into ["GrassFloor","2"], giving
                // grassFloorObjPool[2]; a plain "GrassFloor" has one part and uses pool 0.
                if (_buildObjName.Contains("GrassFloor"))
                {
                    string[] arr = _buildObjName.Split('_');
                    int index;
                    if (arr.Length >= 2)
                        index = Convert.ToInt32(arr[1]);
                    else
                        index = 0;

                    // A pooled instance is reused first, taken from the front of the list, and
                    // keeps whatever name it already has; only a freshly made one is named here.
                    if (grassFloorObjPool[index].Count > 0)
                    {
                        _selectObj = grassFloorObjPool[index][0];
                        grassFloorObjPool[index].RemoveAt(0);
                    }
                    else
                    {
                        // Instantiate returns an Object, so it is cast back to GameObject; the
                        // name is then replaced with _buildObjName so the clone suffix Unity adds
                        // does not remain.
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }

                    // Floors count as blocks rather than triggers: PlusUsedBlock is charged and
                    // every floor costs the single blockCost value, whatever the floor variant.
                    _user.PlusUsedBlock(selectedNumber);
                    _selectCost = _mapInfo.blockCost;
                }
                else if (_buildObjName.Contains("DesertFloor"))
                {
                    // Desert floors follow the grass pattern: index from the part after the
                    // underscore, pool reuse first, then a named new instance.
                    string[] arr = _buildObjName.Split('_');
                    int index;
                    if (arr.Length >= 2)
                        index = Convert.ToInt32(arr[1]);
                    else
                        index = 0;

                    if (desertFloorObjPool[index].Count > 0)
                    {
                        _selectObj = desertFloorObjPool[index][0];
                        desertFloorObjPool[index].RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }

                    _user.PlusUsedBlock(selectedNumber);
                    _selectCost = _mapInfo.blockCost;
                }
                else if (_buildObjName.Contains("JungleFloor"))
                {
                    // Jungle floors use the same index parsing and pool-or-instantiate steps with
                    // their own pool array.
                    string[] arr = _buildObjName.Split('_');
                    int index;
                    if (arr.Length >= 2)
                        index = Convert.ToInt32(arr[1]);
                    else
                        index = 0;

                    if (jungleFloorObjPool[index].Count > 0)
                    {
                        _selectObj = jungleFloorObjPool[index][0];
                        jungleFloorObjPool[index].RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }

                    _user.PlusUsedBlock(selectedNumber);
                    _selectCost = _mapInfo.blockCost;
                }
                else if (_buildObjName.Contains("LavaFloor"))
                {
                    // Lava floors use the same index parsing and pool-or-instantiate steps with
                    // their own pool array.
                    string[] arr = _buildObjName.Split('_');
                    int index;
                    if (arr.Length >= 2)
                        index = Convert.ToInt32(arr[1]);
                    else
                        index = 0;

                    if (lavaFloorObjPool[index].Count > 0)
                    {
                        _selectObj = lavaFloorObjPool[index][0];
                        lavaFloorObjPool[index].RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }

                    _user.PlusUsedBlock(selectedNumber);
                    _selectCost = _mapInfo.blockCost;
                }
                else if (_buildObjName.Contains("IceFloor"))
                {
                    // Ice floors use the same index parsing and pool-or-instantiate steps with
                    // their own pool array.
                    string[] arr = _buildObjName.Split('_');
                    int index;
                    if (arr.Length >= 2)
                        index = Convert.ToInt32(arr[1]);
                    else
                        index = 0;

                    if (iceFloorObjPool[index].Count > 0)
                    {
                        _selectObj = iceFloorObjPool[index][0];
                        iceFloorObjPool[index].RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }

                    _user.PlusUsedBlock(selectedNumber);
                    _selectCost = _mapInfo.blockCost;
                }
                else if (_buildObjName.Contains("ChaosFloor"))
                {
                    // Chaos floors use the same index parsing and pool-or-instantiate steps with
                    // their own pool array.
                    string[] arr = _buildObjName.Split('_');
                    int index;
                    if (arr.Length >= 2)
                        index = Convert.ToInt32(arr[1]);
                    else
                        index = 0;

                    if (chaosFloorObjPool[index].Count > 0)
                    {
                        _selectObj = chaosFloorObjPool[index][0];
                        chaosFloorObjPool[index].RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }

                    _user.PlusUsedBlock(selectedNumber);
                    _selectCost = _mapInfo.blockCost;
                }
                else if (_buildObjName == "Incline")
                {
                    // Triggers are charged with PlusUsedTrigger, and each type reads its own fixed
                    // slot of triggerCost; here Incline uses slot 1.
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[1];

                    if (inclineObjPool.Count > 0)
                    {
                        _selectObj = inclineObjPool[0];
                        inclineObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }
                }
                else if (_buildObjName == "Water")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[4];

                    if (waterObjPool.Count > 0)
                    {
                        _selectObj = waterObjPool[0];
                        waterObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }
                    // resetTime is written after the pool-or-instantiate step, so a reused
                    // instance gets the same value as a new one: 4 for water, 7 for muddy water
                    // and 10 for lava.
                    _selectObj.GetComponent<Ink>().resetTime = 4;
                }
                else if (_buildObjName == "MuddyWater")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[10];

                    if (muddyWaterObjPool.Count > 0)
                    {
                        _selectObj = muddyWaterObjPool[0];
                        muddyWaterObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }
                    _selectObj.GetComponent<Ink>().resetTime = 7;
                }
                else if (_buildObjName == "MovingBlock")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[16];

                    if (movingBlockObjPool.Count > 0)
                    {
                        _selectObj = movingBlockObjPool[0];
                        movingBlockObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                        // The collider is set to a unit cube only on a newly made instance; an
                        // instance taken from the pool keeps its current collider size.
                        _selectObj.GetComponent<BoxCollider>().size = Vector3.one;

                        // A new moving block gets a ConnectCheck holding two UI children, connect
                        // and disconnect, both hidden at first. Pooled instances are reused
                        // without another ConnectCheck being added.
                        ConnectCheck temp = _selectObj.AddComponent<ConnectCheck>();
                        temp.connectUI = Instantiate(connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                        // The UI copies are created at the world origin and then parented to the
                        // object; assigning transform.parent keeps their world position rather
                        // than moving them onto the object.
                        temp.connectUI.transform.parent = _selectObj.transform;
                        temp.connectUI.SetActive(false);
                        temp.disConnectUI = Instantiate(disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                        temp.disConnectUI.transform.parent = _selectObj.transform;
                        temp.disConnectUI.SetActive(false);
                    }
                }
                else if (_buildObjName == "DropTile")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[18];

                    if (dropTileObjPool.Count > 0)
                    {
                        _selectObj = dropTileObjPool[0];
                        dropTileObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }
                    // Drop tiles are reset to a dropTime of 5 whether they came from the pool or
                    // were just made.
                    _selectObj.GetComponent<DropTile>().dropTime = 5;
                }
                else if (_buildObjName == "JumpingBlock")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[15];

                    if (jumpingBlockObjPool.Count > 0)
                    {
                        _selectObj = jumpingBlockObjPool[0];
                        jumpingBlockObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                        // Jumping blocks, like moving blocks and conveyors, get a unit-cube
                        // collider only when newly instantiated.
                        _selectObj.GetComponent<BoxCollider>().size = Vector3.one;
                    }
                }
                else if (_buildObjName == "SlowTile")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[9];

                    if (slowTileObjPool.Count > 0)
                    {
                        _selectObj = slowTileObjPool[0];
                        slowTileObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        // Slow tiles need no extra setup beyond the name, the cost and the trigger
                        // count.
                        _selectObj.name = _buildObjName;
                    }
                }
                else if (_buildObjName == "ConveyorBelt")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[17];

                    if (conveyorBeltObjPool.Count > 0)
                    {
                        _selectObj = conveyorBeltObjPool[0];
                        conveyorBeltObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                        // Conveyor belts are given the same unit-cube collider as jumping blocks,
                        // again only on a new instance.
                        _selectObj.GetComponent<BoxCollider>().size = Vector3.one;
                    }
                }
                else if (_buildObjName == "Lava")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[14];

                    if (lavaObjPool.Count > 0)
                    {
                        _selectObj = lavaObjPool[0];
                        lavaObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }
                    // Lava reuses the Ink component and gets the longest resetTime of the three
                    // ink types, 10.
                    _selectObj.GetComponent<Ink>().resetTime = 10;
                }
                else if (_buildObjName == "Wall")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[2];

                    if (wallObjPool.Count > 0)
                    {
                        _selectObj = wallObjPool[0];
                        wallObjPool.RemoveAt(0);
                        // Numbered types take a shared, ever-growing objIndex suffix. Example: a
                        // pooled object named "Wall" with objIndex 7 becomes "Wall_7", and
                        // objIndex moves to 8 for whichever numbered type is prepared next.
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        // A new instance is named from _buildObjName plus the same counter, so new
                        // and pooled walls draw from one sequence shared with boxes, altars, warps
                        // and the other numbered types.
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;
                    }
                }
                else if (_buildObjName == "Box")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[3];

                    if (boxObjPool.Count > 0)
                    {
                        _selectObj = boxObjPool[0];
                        boxObjPool.RemoveAt(0);
                        // Boxes follow the wall pattern: the suffix is appended to a pooled name
                        // or built into a new one, and objIndex advances once in either case.
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;
                    }
                }
                else if (_buildObjName == "InkPot")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[5];

                    if (inkPotObjPool.Count > 0)
                    {
                        _selectObj = inkPotObjPool[0];
                        inkPotObjPool.RemoveAt(0);
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;
                    }
                    // Ink pots get their resetTime of 10 after naming, so it applies to pooled and
                    // new instances alike.
                    _selectObj.GetComponent<InkPot>().resetTime = 10;
                }
                else if (_buildObjName == "RainAltar")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[12];

                    if (rainAltarObjPool.Count > 0)
                    {
                        _selectObj = rainAltarObjPool[0];
                        rainAltarObjPool.RemoveAt(0);
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;
                    }
                    // Rain altars use a RainBlock component whose resetTime is set to 10 on every
                    // preparation.
                    _selectObj.GetComponent<RainBlock>().resetTime = 10;
                }
                else if (_buildObjName == "FireAltar")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    // Fire altars read triggerCost slot 13 but take instances from altarObjPool.
                    _selectCost = _mapInfo.triggerCost[13];

                    if (altarObjPool.Count > 0)
                    {
                        _selectObj = altarObjPool[0];
                        altarObjPool.RemoveAt(0);
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;

                        // New fire altars, golems, warps, open-wall buttons and moving blocks get
                        // the same hidden pair of connect and disconnect UI children.
                        ConnectCheck temp = _selectObj.AddComponent<ConnectCheck>();
                        temp.connectUI = Instantiate(connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                        temp.connectUI.transform.parent = _selectObj.transform;
                        temp.connectUI.SetActive(false);
                        temp.disConnectUI = Instantiate(disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                        temp.disConnectUI.transform.parent = _selectObj.transform;
                        temp.disConnectUI.SetActive(false);
                    }
                }
                else if (_buildObjName == "Golem")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    // Golems use triggerCost slot 11 and the shared objIndex naming before their
                    // ConnectCheck setup.
                    _selectCost = _mapInfo.triggerCost[11];

                    if (golemObjPool.Count > 0)
                    {
                        _selectObj = golemObjPool[0];
                        golemObjPool.RemoveAt(0);
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;

                        ConnectCheck temp = _selectObj.AddComponent<ConnectCheck>();
                        temp.connectUI = Instantiate(connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                        temp.connectUI.transform.parent = _selectObj.transform;
                        temp.connectUI.SetActive(false);
                        temp.disConnectUI = Instantiate(disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                        temp.disConnectUI.transform.parent = _selectObj.transform;
                        temp.disConnectUI.SetActive(false);
                    }
                }
                else if (_buildObjName == "Warp")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[8];

                    if (warpObjPool.Count > 0)
                    {
                        _selectObj = warpObjPool[0];
                        warpObjPool.RemoveAt(0);
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                        // A pooled warp has its type set back to AB; the check on the Warp tag
                        // further down sets AB again for both pooled and new warps.
                        _selectObj.GetComponent<Warp>().type = WarpType.AB;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;

                        ConnectCheck temp = _selectObj.AddComponent<ConnectCheck>();
                        temp.connectUI = Instantiate(connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                        temp.connectUI.transform.parent = _selectObj.transform;
                        temp.connectUI.SetActive(false);
                        temp.disConnectUI = Instantiate(disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                        temp.disConnectUI.transform.parent = _selectObj.transform;
                        temp.disConnectUI.SetActive(false);
                    }
                }
                else if (_buildObjName == "OpenWall")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    // Open walls use triggerCost slot 6; their buttons use slot 7 and, unlike the
                    // walls, get the connect UI when new.
                    _selectCost = _mapInfo.triggerCost[6];

                    if (openWallObjPool.Count > 0)
                    {
                        _selectObj = openWallObjPool[0];
                        openWallObjPool.RemoveAt(0);
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;
                    }
                }
                else if (_buildObjName == "OpenWallButton")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[7];

                    if (openWallButtonObjPool.Count > 0)
                    {
                        _selectObj = openWallButtonObjPool[0];
                        openWallButtonObjPool.RemoveAt(0);
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;

                        ConnectCheck temp = _selectObj.AddComponent<ConnectCheck>();
                        temp.connectUI = Instantiate(connectUI, Vector3.zero, Quaternion.identity) as GameObject;
                        temp.connectUI.transform.parent = _selectObj.transform;
                        temp.connectUI.SetActive(false);
                        temp.disConnectUI = Instantiate(disConnectUI, Vector3.zero, Quaternion.identity) as GameObject;
                        temp.disConnectUI.transform.parent = _selectObj.transform;
                        temp.disConnectUI.SetActive(false);
                    }
                }
                else if (_buildObjName == "EraseProperty")
                {
                    // Neither erase-property branch calls PlusUsedTrigger or sets _selectCost, so
                    // these objects carry the zero cost set above and add nothing to the trigger
                    // count.
                    if (erasePropertyObjPool.Count > 0)
                    {
                        _selectObj = erasePropertyObjPool[0];
                        erasePropertyObjPool.RemoveAt(0);
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;
                    }
                }
                else if (_buildObjName == "ErasePropertyButton")
                {
                    if (erasePropertyButtonObjPool.Count > 0)
                    {
                        _selectObj = erasePropertyButtonObjPool[0];
                        erasePropertyButtonObjPool.RemoveAt(0);
                        _selectObj.name += "_" + objIndex;
                        ++objIndex;
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName + "_" + objIndex;
                        ++objIndex;
                    }
                }

                else if (_buildObjName == "Mongdang")//원래는 장비타입을 넣어줬는데 오브젝트가 넣어져버림 오브젝트에 맞는 타입을 리턴해주도록 하드코딩해버림
                {
                    // Single-character pieces are not repeated: the build prefab, its name and the
                    // held object are all cleared, ReturnType runs, build mode ends, and the
                    // inventory is told to clear its equipment display.
                    _buildObj = null;
                    _buildObjName = string.Empty;
                    _selectObj = null;
                    ReturnType(); // 인벤토리에서 타입을 맞춰주기 위함
                    build = false;
                    // SendMessage invokes EquipShowClear by name on the inventory object's
                    // components; with the default options Unity logs an error if no component has
                    // that method.
                    inventory.SendMessage("EquipShowClear");
                }
                else if (_buildObjName == "Duckchun")//집어서 이동할 때 인벤토리에서 해당 오브젝트에 맞는 타입을 리턴해주도록 하드코딩해버림
                {
                    _buildObj = null;
                    _buildObjName = string.Empty;
                    _selectObj = null;
                    ReturnType(); // 인벤토리에서 타입을 맞춰주기 위함
                    build = false;
                    inventory.SendMessage("EquipShowClear");
                }
                else if (_buildObjName == "MongdangShadow")// 집어서 이동할 때 인벤토리에서 해당 오브젝트에 맞는 타입을 리턴해주도록 하드코딩해버림
                {
                    _buildObj = null;
                    _buildObjName = string.Empty;
                    _selectObj = null;
                    ReturnType(); // 인벤토리에서 타입을 맞춰주기 위함
                    build = false;
                    inventory.SendMessage("EquipShowClear");
                }
                else if (_buildObjName == "PenguinA")
                {
                    // Penguin variants take triggerCost slots 19, 20 and 21 in turn and keep the
                    // plain build name, with no objIndex suffix.
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[19];

                    if (penguinAObjPool.Count > 0)
                    {
                        _selectObj = penguinAObjPool[0];
                        penguinAObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }
                }
                else if (_buildObjName == "PenguinB")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[20];

                    if (penguinBObjPool.Count > 0)
                    {
                        _selectObj = penguinBObjPool[0];
                        penguinBObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }
                }
                else if (_buildObjName == "PenguinC")
                {
                    _user.PlusUsedTrigger(selectedNumber);
                    _selectCost = _mapInfo.triggerCost[21];

                    if (penguinCObjPool.Count > 0)
                    {
                        _selectObj = penguinCObjPool[0];
                        penguinCObjPool.RemoveAt(0);
                    }
                    else
                    {
                        _selectObj = Instantiate(_buildObj) as GameObject;
                        _selectObj.name = _buildObjName;
                    }
                }
                else if (_buildObjName == "MapEditorGoal")
                {
                    // The map-editor goal ends build mode the same way the characters do, so only
                    // one is prepared per selection.
                    _buildObj = null;
                    _buildObjName = string.Empty;
                    _selectObj = null;
                    ReturnType();
                    build = false;
                    inventory.SendMessage("EquipShowClear");
                }
                else
                {
                    // Any build name not matched above ends build mode as well, so an unknown
                    // prefab is never instantiated here.
                    _buildObj = null;
                    _buildObjName = string.Empty;
                    _selectObj = null;
                    ReturnType(); // 인벤토리에서 타입을 맞춰주기 위함
                    build = false;
                    inventory.SendMessage("EquipShowClear");
                }
                // _selectObj is null at this point only when a branch above ended build mode.
                if (_selectObj != null)
                {
                    // Any warp about to be held, pooled or new, starts with type AB.
                    if (_selectObj.CompareTag("Warp"))
                    {
                        _selectObj.GetComponent<Warp>().type = WarpType.AB;
                    }
                    // The next object is kept inactive after preparation, so it is not shown or
                    // active in the scene while it is only held.
                    _selectObj.SetActive(false);
                }

                // Both node references are cleared, so the next SetBlock call does nothing but
                // refresh costs until a node is selected again.
                _selectNode = null;
                _prevSelectNode = null;
                // SetBlockList runs after the placed object has been registered above, so it sees
                // the new entry.
                _gridManager.SetBlockList();
            }
            else if (_selectObj == null && _buildObj == null)
            {
                ReturnType();
                _gridManager.SetBlockList();
            }
        }

        // CostShow runs on every call, including when no node was selected, so the display
        // reflects the latest remainingCost and _selectCost.
        CostShow();
    }
}
