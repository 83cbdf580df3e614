/*
 * Tears down everything placed in the map editor, returning each object to a pool in an inactive
 * state and, for most kinds, crediting its build cost back. ClearMap walks each placement list
 * held by the grid manager in turn. For each object it refunds the cost, undoes links to other
 * objects, restores its base name, deactivates it and pools it. Each list is cleared only after
 * its whole loop has run. Single-instance objects move into one-object pool fields and their grid
 * references are set to null, and the refreshed cost is shown at the end.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class MapEditor : Singleton<MapEditor>
{
	/// <summary>
	/// Empties the edited map in one pass. The grid manager's lists are read only after
	/// SetBlockList has run, and ClearBlockList and CostShow run only after every category has been
	/// pooled. A list that is null or empty is skipped, so calling this on an already empty map
	/// only resets the popup, the usage counters and the cost display.
	/// </summary>
	public void ClearMap()
	{
		editorPopUp.SetActive(false);
		ReturnType();

		_gridManager.SetBlockList();
		// Resets the used-block and used-trigger counters for the current selection to zero,
		// because every placed object is about to be taken back.
		_user.SetUsedBlock(selectedNumber, 0);
		_user.SetUsedTrigger(selectedNumber, 0);
		// Shared by every trigger branch below; each branch assigns it before use.
		string objectName;

		if (_gridManager.floorList != null && _gridManager.floorList.Count > 0)
		{
			for (int i = 0; i < _gridManager.floorList.Count; i++)
			{
				if (_gridManager.floorList[i].name.Contains("GrassFloor"))
				{
					// Floor names are expected in the form Kind_N, and N picks the sub-pool, so
					// "GrassFloor_2" goes into grassFloorObjPool[2]. A floor name with no part
					// after its first underscore, or a part that is not a whole number, makes this
					// line throw.
					int index = System.Convert.ToInt32(_gridManager.floorList[i].name.Split('_')[1]);
					grassFloorObjPool[index].Add(_gridManager.floorList[i]);
					// Each pooled floor credits blockCost twice over: once through ChangeCost and
					// once straight into remainingCost. A floor whose name matches none of the six
					// kinds gets neither credit, is not pooled and stays active.
					ChangeCost(true, _mapInfo.blockCost);
					remainingCost += _mapInfo.blockCost;
					_gridManager.floorList[i].SetActive(false);
				}
				else if (_gridManager.floorList[i].name.Contains("DesertFloor"))
				{
					int index = System.Convert.ToInt32(_gridManager.floorList[i].name.Split('_')[1]);
					desertFloorObjPool[index].Add(_gridManager.floorList[i]);
					ChangeCost(true, _mapInfo.blockCost);
					remainingCost += _mapInfo.blockCost;
					_gridManager.floorList[i].SetActive(false);
				}
				else if (_gridManager.floorList[i].name.Contains("JungleFloor"))
				{
					int index = System.Convert.ToInt32(_gridManager.floorList[i].name.Split('_')[1]);
					jungleFloorObjPool[index].Add(_gridManager.floorList[i]);
					ChangeCost(true, _mapInfo.blockCost);
					remainingCost += _mapInfo.blockCost;
					_gridManager.floorList[i].SetActive(false);
				}
				else if (_gridManager.floorList[i].name.Contains("LavaFloor"))
				{
					int index = System.Convert.ToInt32(_gridManager.floorList[i].name.Split('_')[1]);
					lavaFloorObjPool[index].Add(_gridManager.floorList[i]);
					ChangeCost(true, _mapInfo.blockCost);
					remainingCost += _mapInfo.blockCost;
					_gridManager.floorList[i].SetActive(false);
				}
				else if (_gridManager.floorList[i].name.Contains("IceFloor"))
				{
					int index = System.Convert.ToInt32(_gridManager.floorList[i].name.Split('_')[1]);
					iceFloorObjPool[index].Add(_gridManager.floorList[i]);
					ChangeCost(true, _mapInfo.blockCost);
					remainingCost += _mapInfo.blockCost;
					_gridManager.floorList[i].SetActive(false);
				}
				else if (_gridManager.floorList[i].name.Contains("ChaosFloor"))
				{
					int index = System.Convert.ToInt32(_gridManager.floorList[i].name.Split('_')[1]);
					chaosFloorObjPool[index].Add(_gridManager.floorList[i]);
					ChangeCost(true, _mapInfo.blockCost);
					remainingCost += _mapInfo.blockCost;
					_gridManager.floorList[i].SetActive(false);
				}
			}
			// Clearing only after the loop keeps the indexes valid while iterating. This also
			// drops unmatched floors from the list without pooling them.
			_gridManager.floorList.Clear();
		}

		if (_gridManager.waterList != null && _gridManager.waterList.Count > 0)
		{
			for (int i = 0; i < _gridManager.waterList.Count; i++)
			{
				// These names are matched exactly, unlike the floors' substring test, so a renamed
				// or suffixed water object gets no refund and stays active.
				if (_gridManager.waterList[i].name == "Water")
				{
					// The trigger cost table is indexed by fixed slots per kind. Here 4 is water,
					// 10 is muddy water and 14 is lava, and these slots must line up with whatever
					// fills triggerCost.
					ChangeCost(true, (int) _mapInfo.triggerCost[4]);
					remainingCost += _mapInfo.triggerCost[4];
					waterObjPool.Add(_gridManager.waterList[i]);
					_gridManager.waterList[i].SetActive(false);
				}
				else if (_gridManager.waterList[i].name == "MuddyWater")
				{
					ChangeCost(true, (int) _mapInfo.triggerCost[10]);
					remainingCost += _mapInfo.triggerCost[10];
					muddyWaterObjPool.Add(_gridManager.waterList[i]);
					_gridManager.waterList[i].SetActive(false);
				}
				else if (_gridManager.waterList[i].name == "Lava")
				{
					ChangeCost(true, (int) _mapInfo.triggerCost[14]);
					remainingCost += _mapInfo.triggerCost[14];
					lavaObjPool.Add(_gridManager.waterList[i]);
					_gridManager.waterList[i].SetActive(false);
				}
			}
			_gridManager.waterList.Clear();
		}

		if (_gridManager.inclineList != null && _gridManager.inclineList.Count > 0)
		{
			for (int i = 0; i < _gridManager.inclineList.Count; i++)
			{
				// Every incline is refunded the same slot-1 cost with no name check, as are the
				// other single-pool lists below.
				ChangeCost(true, (int) _mapInfo.triggerCost[1]);
				remainingCost += _mapInfo.triggerCost[1];
				inclineObjPool.Add(_gridManager.inclineList[i]);
				_gridManager.inclineList[i].SetActive(false);
			}
			_gridManager.inclineList.Clear();
		}

		if (_gridManager.movingBlockList != null && _gridManager.movingBlockList.Count > 0)
		{
			for (int i = 0; i < _gridManager.movingBlockList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[16]);
				remainingCost += _mapInfo.triggerCost[16];

				// Each moving block records its destination in goalPosition, and a turn point
				// marker may sit at that same position.
				MovingBlock q = _gridManager.movingBlockList[i].GetComponent<MovingBlock>();

				for (int j = 0; j < movingBlockTurnPointList.Count; j++)
				{
					// Only the first turn point at this block's goal is destroyed and removed. The
					// break also keeps the index from running past the shortened list after
					// RemoveAt.
					if (movingBlockTurnPointList[j].position == q.goalPosition)
					{
						Singleton<GridManager>.Instance.GetNode(q.goalPosition).SetNodeType(NodeType.Empty);
						Destroy(movingBlockTurnPointList[j].gameObject);
						movingBlockTurnPointList.RemoveAt(j);
						break;
					}
				}

				// The goal node is reset to Empty whether or not a turn point was found, so a
				// block with no marker still frees its destination cell.
				Singleton<GridManager>.Instance.GetNode(q.goalPosition).SetNodeType(NodeType.Empty);
				movingBlockObjPool.Add(_gridManager.movingBlockList[i]);
				_gridManager.movingBlockList[i].SetActive(false);
			}
			_gridManager.movingBlockList.Clear();
		}

		if (_gridManager.slowTileList != null && _gridManager.slowTileList.Count > 0)
		{
			for (int i = 0; i < _gridManager.slowTileList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[9]);
				remainingCost += _mapInfo.triggerCost[9];
				slowTileObjPool.Add(_gridManager.slowTileList[i]);
				_gridManager.slowTileList[i].SetActive(false);
			}
			_gridManager.slowTileList.Clear();
		}

		if (_gridManager.jumpingBlockList != null && _gridManager.jumpingBlockList.Count > 0)
		{
			for (int i = 0; i < _gridManager.jumpingBlockList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[15]);
				remainingCost += _mapInfo.triggerCost[15];
				jumpingBlockObjPool.Add(_gridManager.jumpingBlockList[i]);
				_gridManager.jumpingBlockList[i].SetActive(false);
			}
			_gridManager.jumpingBlockList.Clear();
		}

		if (_gridManager.conveyorList != null && _gridManager.conveyorList.Count > 0)
		{
			for (int i = 0; i < _gridManager.conveyorList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[17]);
				remainingCost += _mapInfo.triggerCost[17];
				conveyorBeltObjPool.Add(_gridManager.conveyorList[i]);
				_gridManager.conveyorList[i].SetActive(false);
			}
			_gridManager.conveyorList.Clear();
		}

		if (_gridManager.dropTileList != null && _gridManager.dropTileList.Count > 0)
		{
			for (int i = 0; i < _gridManager.dropTileList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[18]);
				remainingCost += _mapInfo.triggerCost[18];
				dropTileObjPool.Add(_gridManager.dropTileList[i]);
				_gridManager.dropTileList[i].SetActive(false);
			}
			_gridManager.dropTileList.Clear();
		}

		if (_gridManager.wallList != null && _gridManager.wallList.Count > 0)
		{
			for (int i = 0; i < _gridManager.wallList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[2]);
				remainingCost += _mapInfo.triggerCost[2];

				// The text before the first underscore becomes the pooled name, so "Wall_5" is
				// renamed "Wall". A name with no underscore comes back whole, so it is kept
				// unchanged.
				try
				{
					objectName = _gridManager.wallList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.wallList[i].name;
				}

				_gridManager.wallList[i].name = objectName;
				wallObjPool.Add(_gridManager.wallList[i]);
				_gridManager.wallList[i].SetActive(false);
				// The object is also dropped from the map's list of built triggers. The same
				// removal follows every suffixed kind below.
				_mapInfo.builtTriggerObjs.Remove(_gridManager.wallList[i]);
			}
			_gridManager.wallList.Clear();
		}

		if (_gridManager.boxList != null && _gridManager.boxList.Count > 0)
		{
			for (int i = 0; i < _gridManager.boxList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[3]);
				remainingCost += _mapInfo.triggerCost[3];

				try
				{
					objectName = _gridManager.boxList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.boxList[i].name;
				}

				_gridManager.boxList[i].name = objectName;
				boxObjPool.Add(_gridManager.boxList[i]);
				_gridManager.boxList[i].SetActive(false);
				_mapInfo.builtTriggerObjs.Remove(_gridManager.boxList[i]);
			}
			_gridManager.boxList.Clear();
		}

		if (_gridManager.inkPotList != null && _gridManager.inkPotList.Count > 0)
		{
			for (int i = 0; i < _gridManager.inkPotList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[5]);
				remainingCost += _mapInfo.triggerCost[5];

				try
				{
					objectName = _gridManager.inkPotList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.inkPotList[i].name;
				}

				_gridManager.inkPotList[i].name = objectName;
				inkPotObjPool.Add(_gridManager.inkPotList[i]);
				_gridManager.inkPotList[i].SetActive(false);
				_mapInfo.builtTriggerObjs.Remove(_gridManager.inkPotList[i]);
			}
			_gridManager.inkPotList.Clear();
		}

		if (_gridManager.rainAltarList != null && _gridManager.rainAltarList.Count > 0)
		{
			for (int i = 0; i < _gridManager.rainAltarList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[12]);
				remainingCost += _mapInfo.triggerCost[12];

				try
				{
					objectName = _gridManager.rainAltarList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.rainAltarList[i].name;
				}

				_gridManager.rainAltarList[i].name = objectName;
				rainAltarObjPool.Add(_gridManager.rainAltarList[i]);
				_gridManager.rainAltarList[i].SetActive(false);
				_mapInfo.builtTriggerObjs.Remove(_gridManager.rainAltarList[i]);
			}
			_gridManager.rainAltarList.Clear();
		}

		if (_gridManager.fireAltarList != null && _gridManager.fireAltarList.Count > 0)
		{
			for (int i = 0; i < _gridManager.fireAltarList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[13]);
				remainingCost += _mapInfo.triggerCost[13];

				// The altar's golem highlight reference is cleared so a pooled altar does not keep
				// pointing at a golem from this map.
				_gridManager.fireAltarList[i].GetComponent<Altar>().golemHightlight = null;
				try
				{
					objectName = _gridManager.fireAltarList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.fireAltarList[i].name;
				}

				_gridManager.fireAltarList[i].name = objectName;
				altarObjPool.Add(_gridManager.fireAltarList[i]);
				_gridManager.fireAltarList[i].SetActive(false);
				_mapInfo.builtTriggerObjs.Remove(_gridManager.fireAltarList[i]);
			}
			_gridManager.fireAltarList.Clear();
		}

		if (_gridManager.golemList != null && _gridManager.golemList.Count > 0)
		{
			for (int i = 0; i < _gridManager.golemList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[11]);
				remainingCost += _mapInfo.triggerCost[11];

				// Each golem gets a fresh one-slot altar array, which breaks its links to this
				// map's altars before it is pooled.
				_gridManager.golemList[i].GetComponent<Golem>().altar = new Altar[1];
				try
				{
					objectName = _gridManager.golemList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.golemList[i].name;
				}

				_gridManager.golemList[i].name = objectName;
				golemObjPool.Add(_gridManager.golemList[i]);
				_gridManager.golemList[i].SetActive(false);
				_mapInfo.builtTriggerObjs.Remove(_gridManager.golemList[i]);
			}
			_gridManager.golemList.Clear();
		}

		if (_gridManager.warpList != null && _gridManager.warpList.Count > 0)
		{
			for (int i = 0; i < _gridManager.warpList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[8]);
				remainingCost += _mapInfo.triggerCost[8];

				Warp warp = _gridManager.warpList[i].GetComponent<Warp>();
				// Warps are reset to type AB with no partner, so a warp taken from the pool later
				// starts unpaired.
				warp.type = WarpType.AB;
				warp.connectWarp = null;

				try
				{
					objectName = _gridManager.warpList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.warpList[i].name;
				}

				_gridManager.warpList[i].name = objectName;
				warpObjPool.Add(_gridManager.warpList[i]);
				_gridManager.warpList[i].SetActive(false);
				_mapInfo.builtTriggerObjs.Remove(_gridManager.warpList[i]);
			}
			_gridManager.warpList.Clear();
		}

		if (_gridManager.openWallList != null && _gridManager.openWallList.Count > 0)
		{
			for (int i = 0; i < _gridManager.openWallList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[6]);
				remainingCost += _mapInfo.triggerCost[6];

				try
				{
					objectName = _gridManager.openWallList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.openWallList[i].name;
				}

				_gridManager.openWallList[i].name = objectName;
				openWallObjPool.Add(_gridManager.openWallList[i]);
				_gridManager.openWallList[i].SetActive(false);
				_mapInfo.builtTriggerObjs.Remove(_gridManager.openWallList[i]);
			}
			_gridManager.openWallList.Clear();
		}

		if (_gridManager.openWallButtonList != null && _gridManager.openWallButtonList.Count > 0)
		{
			for (int i = 0; i < _gridManager.openWallButtonList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[7]);
				remainingCost += _mapInfo.triggerCost[7];

				// The button's reference to its wall is cleared so a reused button does not keep
				// control of a wall from this map.
				_gridManager.openWallButtonList[i].GetComponent<OpenWallButton>().openWall = null;
				try
				{
					objectName = _gridManager.openWallButtonList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.openWallButtonList[i].name;
				}

				_gridManager.openWallButtonList[i].name = objectName;
				openWallButtonObjPool.Add(_gridManager.openWallButtonList[i]);
				_gridManager.openWallButtonList[i].SetActive(false);
				_mapInfo.builtTriggerObjs.Remove(_gridManager.openWallButtonList[i]);
			}
			_gridManager.openWallButtonList.Clear();
		}

		if (_gridManager.erasePropertyList != null && _gridManager.erasePropertyList.Count > 0)
		{
			// Erase-property objects and their buttons are renamed, pooled and removed from the
			// built triggers, but no cost is credited for them.
			for (int i = 0; i < _gridManager.erasePropertyList.Count; i++)
			{
				try
				{
					objectName = _gridManager.erasePropertyList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.erasePropertyList[i].name;
				}

				_gridManager.erasePropertyList[i].name = objectName;
				erasePropertyObjPool.Add(_gridManager.erasePropertyList[i]);
				_gridManager.erasePropertyList[i].SetActive(false);
				_mapInfo.builtTriggerObjs.Remove(_gridManager.erasePropertyList[i]);
			}
			_gridManager.erasePropertyList.Clear();
		}

		if (_gridManager.erasePropertyButtonList != null && _gridManager.erasePropertyButtonList.Count > 0)
		{
			for (int i = 0; i < _gridManager.erasePropertyButtonList.Count; i++)
			{
				try
				{
					objectName = _gridManager.erasePropertyButtonList[i].name.Split('_')[0];
				}
				catch
				{
					objectName = _gridManager.erasePropertyButtonList[i].name;
				}

				_gridManager.erasePropertyButtonList[i].name = objectName;
				erasePropertyButtonObjPool.Add(_gridManager.erasePropertyButtonList[i]);
				_gridManager.erasePropertyButtonList[i].SetActive(false);
				_mapInfo.builtTriggerObjs.Remove(_gridManager.erasePropertyButtonList[i]);
			}
			_gridManager.erasePropertyButtonList.Clear();
		}

		// Characters are single objects, not lists. The pool field holds just that one object, and
		// the grid reference is nulled so the next placement starts empty.
		if (_gridManager.mongdang != null)
		{
			// Character cost uses characterCost slot 0 here, while the next two characters use
			// slots 1 and 2. This branch only goes through ChangeCost and adds nothing to
			// remainingCost directly.
			ChangeCost(true, (int) _mapInfo.characterCost[0]);
			mongdangObjPool = _gridManager.mongdang;
			mongdangObjPool.SetActive(false);
			_gridManager.mongdang = null;
		}

		if (_gridManager.duckchun != null)
		{
			ChangeCost(true, (int) _mapInfo.characterCost[1]);
			remainingCost += _mapInfo.characterCost[1];
			duckchunObjPool = _gridManager.duckchun;
			duckchunObjPool.SetActive(false);
			_gridManager.duckchun = null;
		}

		if (_gridManager.mongdangShadow != null)
		{
			ChangeCost(true, (int) _mapInfo.characterCost[2]);
			remainingCost += _mapInfo.characterCost[2];
			mongdangShadowObjPool = _gridManager.mongdangShadow;
			mongdangShadowObjPool.SetActive(false);
			_gridManager.mongdangShadow = null;
		}

		// The three penguin lists are refunded from trigger slots 19, 20 and 21 in turn. Their
		// names are left as they are, since these objects carry no suffix handling.
		if (_gridManager.penguinAList != null && _gridManager.penguinAList.Count > 0)
		{
			for (int i = 0; i < _gridManager.penguinAList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[19]);
				remainingCost += _mapInfo.triggerCost[19];
				penguinAObjPool.Add(_gridManager.penguinAList[i]);
				_gridManager.penguinAList[i].SetActive(false);
			}
			_gridManager.penguinAList.Clear();
		}

		if (_gridManager.penguinBList != null && _gridManager.penguinBList.Count > 0)
		{
			for (int i = 0; i < _gridManager.penguinBList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[20]);
				remainingCost += _mapInfo.triggerCost[20];
				penguinBObjPool.Add(_gridManager.penguinBList[i]);
				_gridManager.penguinBList[i].SetActive(false);
			}
			_gridManager.penguinBList.Clear();
		}

		if (_gridManager.penguinCList != null && _gridManager.penguinCList.Count > 0)
		{
			for (int i = 0; i < _gridManager.penguinCList.Count; i++)
			{
				ChangeCost(true, (int) _mapInfo.triggerCost[21]);
				remainingCost += _mapInfo.triggerCost[21];
				penguinCObjPool.Add(_gridManager.penguinCList[i]);
				_gridManager.penguinCList[i].SetActive(false);
			}
			_gridManager.penguinCList.Clear();
		}

		// The editor goal is refunded from trigger slot 0 through ChangeCost only, then parked in
		// its one-object pool field.
		if (_gridManager.mapEditorGoal != null)
		{
			ChangeCost(true, (int) _mapInfo.triggerCost[0]);
			mapEditorGoalObjPool = _gridManager.mapEditorGoal;
			mapEditorGoalObjPool.SetActive(false);
			_gridManager.mapEditorGoal = null;
		}

		// The goal and goal button are parked and unlinked without any cost change.
		if (_gridManager.goal != null)
		{
			goalObjPool = _gridManager.goal;
			goalObjPool.SetActive(false);
			_gridManager.goal = null;
		}

		if (_gridManager.goalButton != null)
		{
			goalButtonObjPool = _gridManager.goalButton;
			goalButtonObjPool.SetActive(false);
			_gridManager.goalButton = null;
		}

		// Runs only after every category has been pooled and its list cleared, so nothing above
		// reads lists that it changes.
		_gridManager.ClearBlockList();
		// Refreshes the cost display once, after all the refunds are in, instead of after each
		// object.
		CostShow();
	}
}
