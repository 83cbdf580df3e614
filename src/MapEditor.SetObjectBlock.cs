public partial class MapEditor : Singleton<MapEditor> {
	/// <summary>
	/// Turns palette index i into a floor block to place. i selects one of six floor families and a
	/// slot within it, and every case runs the same sequence. Picking the block whose prefab is
	/// already in _buildObj toggles building off. Otherwise, unless moveItem is set, any prior
	/// build is cancelled, the block counter and cost are updated, and an inactive instance is
	/// taken from that slot's pool or newly instantiated into _selectObj. While moveItem is set, a
	/// new pick only sends EquipShowClear to the inventory.
	/// </summary>
	public void SetObjectBlock(int i) {
		// Slot within the chosen family. Each case overwrites it before using it, so the initial 0
		// only survives in the default branch, where nothing reads it.
		int _type = 0;
		// Any current trigger selection is dropped before i is checked at all. So even an index
		// with no case, below 0 or above 31, still clears it.
		if (_selectTrigger != null) {
			cancleSelect();
		}

		// Index layout runs family by family: 0–2 grass slots 0–2, 3–8 desert 0–5, 9–13 jungle
		// 0–4, 14–17 lava 0–3, 18–24 ice 0–6, 25–31 chaos 0–6. For example, i = 20 falls in the
		// ice range and gives slot 20 − 18 = 2. Each family's prefab array and pool list needs at
		// least its largest slot plus one entries, or the indexing inside the case throws.
		switch (i) {
			// Grass slot 0. The block below is the template that every later case repeats,
			// changing only the family arrays, the name prefix and the slot.
			case 0:
				_type = 0;
				// Compares against the prefab reference, not the placed instance. Choosing the
				// block that is already armed acts as a toggle and disarms it. This branch does
				// not look at moveItem, so it can deselect even while a move is in progress.
				if (_buildObj == _mapInfo.grassFloorObj[_type]) {
					// The sound call sits in an empty catch, so any exception thrown by either
					// sound singleton is swallowed. It never stops the selection logic that
					// follows.
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					// On this toggle path the method itself changes nothing else. Any resetting of
					// build, _buildObj or _selectObj is left to cancleBuild.
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					// Clears the previous build only when both the prefab and its instance are
					// set. It runs before the fields below are overwritten, so it acts on the old
					// selection rather than the new one. If only _buildObj is set, it is simply
					// replaced without this call.
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					// Receives the selectedNumber field, not i. It runs once per new pick, so
					// switching straight from one block to another calls it again each time.
					_user.PlusUsedBlock(selectedNumber);
					// Every floor family and slot uses the single blockCost value from _mapInfo;
					// no case sets a per-block cost.
					_selectCost = _mapInfo.blockCost;
					// Called after _selectCost is assigned, so the new cost is already in place
					// when it runs.
					GuideTextBuild();

					// Build mode is flagged before the prefab and instance are chosen; all of
					// these are set together on this path.
					build = true;
					// Stored as the prefab reference. A later call with the same i then matches
					// the toggle check at the top of the case.
					_buildObj = _mapInfo.grassFloorObj[_type];
					// The name is the family prefix plus the slot, e.g. i = 0 gives
					// "GrassFloor_0". It is applied only to newly instantiated objects below.
					_buildObjName = "GrassFloor_" + _type;
					// Reuses the first waiting object in this slot's pool if the list is not
					// empty.
					if (grassFloorObjPool[_type].Count > 0) {
						_selectObj = grassFloorObjPool[_type][0];
						// Removing index 0 right after reading it hands each pooled object out
						// only once. The remaining entries shift down, so the next pick takes the
						// following one.
						grassFloorObjPool[_type].RemoveAt(0);
					} else {
						// With an empty pool, a fresh copy of the prefab is made and named. Pooled
						// objects keep whatever name they already carry.
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					// The instance starts inactive whether it came from the pool or was just
					// created; this method never activates it.
					_selectObj.SetActive(false);
					// Marks the selection as a block; every case in this switch sets this same
					// value.
					_selectType = objType.Block;
				} else {
					// Reached when moveItem is set and a different block is picked. Nothing is
					// armed; the inventory object only gets EquipShowClear through Unity's
					// SendMessage, which by default logs an error if no component on that object
					// has a method with that name.
					inventory.SendMessage("EquipShowClear");
				}
				// Each case ends in break, so at most one family is handled per call.
				break;
			// Grass slot 1; same flow as case 0.
			case 1:
				_type = 1;
				// Trace: with grass slot 1 armed, calling again with i = 1 matches here, plays the
				// sound and cancels. Calling with i = 4 instead fails the desert comparison and
				// passes the moveItem check. It then cancels the grass build first and arms desert
				// slot 1.
				if (_buildObj == _mapInfo.grassFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.grassFloorObj[_type];
					// Here the name comes out as "GrassFloor_1", which follows the slot, not i.
					_buildObjName = "GrassFloor_" + _type;
					// If grassFloorObjPool[1] holds two objects, this call takes the first and
					// leaves one. The next pick of this slot that reaches here takes the remaining
					// one, and the one after that instantiates.
					if (grassFloorObjPool[_type].Count > 0) {
						_selectObj = grassFloorObjPool[_type][0];
						grassFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Grass slot 2, the last grass index; the grass arrays need three entries.
			case 2:
				_type = 2;
				if (_buildObj == _mapInfo.grassFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.grassFloorObj[_type];
					// Gives "GrassFloor_2", and the pool read is grassFloorObjPool[2].
					_buildObjName = "GrassFloor_" + _type;
					if (grassFloorObjPool[_type].Count > 0) {
						_selectObj = grassFloorObjPool[_type][0];
						grassFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// First desert index. i = 3 maps back to slot 0, so throughout this range the slot is
			// i minus 3.
			case 3:
				_type = 0;
				// Compared against desertFloorObj, so an armed grass block with the same slot
				// number never triggers the toggle here.
				if (_buildObj == _mapInfo.desertFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.desertFloorObj[_type];
					// Desert names use the slot, so i = 3 gives "DesertFloor_0", not
					// "DesertFloor_3".
					_buildObjName = "DesertFloor_" + _type;
					// Each family draws from its own pool list, so a desert pick never takes a
					// grass object, even for the same slot number.
					if (desertFloorObjPool[_type].Count > 0) {
						_selectObj = desertFloorObjPool[_type][0];
						desertFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Desert slot 1 (i = 4).
			case 4:
				_type = 1;
				if (_buildObj == _mapInfo.desertFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.desertFloorObj[_type];
					_buildObjName = "DesertFloor_" + _type;
					if (desertFloorObjPool[_type].Count > 0) {
						_selectObj = desertFloorObjPool[_type][0];
						desertFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Desert slot 2 (i = 5).
			case 5:
				_type = 2;
				if (_buildObj == _mapInfo.desertFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					// The counter update still comes before object setup, so it counts the pick
					// whether the pool is empty or not.
					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.desertFloorObj[_type];
					_buildObjName = "DesertFloor_" + _type;
					if (desertFloorObjPool[_type].Count > 0) {
						_selectObj = desertFloorObjPool[_type][0];
						desertFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Desert slot 3 (i = 6).
			case 6:
				_type = 3;
				if (_buildObj == _mapInfo.desertFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.desertFloorObj[_type];
					_buildObjName = "DesertFloor_" + _type;
					if (desertFloorObjPool[_type].Count > 0) {
						_selectObj = desertFloorObjPool[_type][0];
						desertFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Desert slot 4 (i = 7).
			case 7:
				_type = 4;
				if (_buildObj == _mapInfo.desertFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.desertFloorObj[_type];
					_buildObjName = "DesertFloor_" + _type;
					if (desertFloorObjPool[_type].Count > 0) {
						_selectObj = desertFloorObjPool[_type][0];
						desertFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Desert slot 5 (i = 8), the highest desert slot; desertFloorObj and
			// desertFloorObjPool need six entries.
			case 8:
				_type = 5;
				if (_buildObj == _mapInfo.desertFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.desertFloorObj[_type];
					// Produces "DesertFloor_5".
					_buildObjName = "DesertFloor_" + _type;
					if (desertFloorObjPool[_type].Count > 0) {
						_selectObj = desertFloorObjPool[_type][0];
						desertFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// First jungle index. The slot is i minus 9, so i = 9 gives slot 0.
			case 9:
				_type = 0;
				if (_buildObj == _mapInfo.jungleFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();
					
					build = true;
					_buildObj = _mapInfo.jungleFloorObj[_type];
					// For i = 9 this gives "JungleFloor_0".
					_buildObjName = "JungleFloor_" + _type;
					if (jungleFloorObjPool[_type].Count > 0) {
						_selectObj = jungleFloorObjPool[_type][0];
						jungleFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Jungle slot 1 (i = 10).
			case 10:
				_type = 1;
				if (_buildObj == _mapInfo.jungleFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.jungleFloorObj[_type];
					_buildObjName = "JungleFloor_" + _type;
					if (jungleFloorObjPool[_type].Count > 0) {
						_selectObj = jungleFloorObjPool[_type][0];
						jungleFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Jungle slot 2 (i = 11).
			case 11:
				_type = 2;
				if (_buildObj == _mapInfo.jungleFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.jungleFloorObj[_type];
					_buildObjName = "JungleFloor_" + _type;
					if (jungleFloorObjPool[_type].Count > 0) {
						_selectObj = jungleFloorObjPool[_type][0];
						jungleFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Jungle slot 3 (i = 12).
			case 12:
				_type = 3;
				if (_buildObj == _mapInfo.jungleFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.jungleFloorObj[_type];
					_buildObjName = "JungleFloor_" + _type;
					if (jungleFloorObjPool[_type].Count > 0) {
						_selectObj = jungleFloorObjPool[_type][0];
						jungleFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Jungle slot 4 (i = 13), the last jungle index; the jungle arrays need five entries.
			case 13:
				_type = 4;
				if (_buildObj == _mapInfo.jungleFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.jungleFloorObj[_type];
					_buildObjName = "JungleFloor_" + _type;
					if (jungleFloorObjPool[_type].Count > 0) {
						_selectObj = jungleFloorObjPool[_type][0];
						jungleFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// First lava index. The slot is i minus 14, so i = 14 gives slot 0.
			case 14:
				_type = 0;
				if (_buildObj == _mapInfo.lavaFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
					    cancleBuild();
					}

					// As in every case, the counter is updated only on a fresh pick, never on the
					// toggle-off path above.
					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.lavaFloorObj[_type];
					_buildObjName = "LavaFloor_" + _type;
					if (lavaFloorObjPool[_type].Count > 0) {
						_selectObj = lavaFloorObjPool[_type][0];
						lavaFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Lava slot 1 (i = 15).
			case 15:
				_type = 1;
				if (_buildObj == _mapInfo.lavaFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.lavaFloorObj[_type];
					_buildObjName = "LavaFloor_" + _type;
					if (lavaFloorObjPool[_type].Count > 0) {
						_selectObj = lavaFloorObjPool[_type][0];
						lavaFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Lava slot 2 (i = 16).
			case 16:
				_type = 2;
				if (_buildObj == _mapInfo.lavaFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.lavaFloorObj[_type];
					_buildObjName = "LavaFloor_" + _type;
					if (lavaFloorObjPool[_type].Count > 0) {
						_selectObj = lavaFloorObjPool[_type][0];
						lavaFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Lava slot 3 (i = 17), the last lava index; the lava arrays need four entries.
			case 17:
				_type = 3;
				if (_buildObj == _mapInfo.lavaFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.lavaFloorObj[_type];
					// Produces "LavaFloor_3" here.
					_buildObjName = "LavaFloor_" + _type;
					if (lavaFloorObjPool[_type].Count > 0) {
						_selectObj = lavaFloorObjPool[_type][0];
						lavaFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// First ice index. The slot is i minus 18, so i = 18 gives slot 0.
			case 18:
				_type = 0;
				if (_buildObj == _mapInfo.iceFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if(!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.iceFloorObj[_type];
					_buildObjName = "IceFloor_" + _type;
					if (iceFloorObjPool[_type].Count > 0) {
						_selectObj = iceFloorObjPool[_type][0];
						iceFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					// The same move-in-progress fallback as every case. No sound plays on this
					// path, because both sound calls sit in the other two branches.
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Ice slot 1 (i = 19).
			case 19:
				_type = 1;
				if (_buildObj == _mapInfo.iceFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.iceFloorObj[_type];
					_buildObjName = "IceFloor_" + _type;
					if (iceFloorObjPool[_type].Count > 0) {
						_selectObj = iceFloorObjPool[_type][0];
						iceFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Ice slot 2 (i = 20), the example traced at the switch. It produces the name
			// "IceFloor_2" and reads the pool iceFloorObjPool[2].
			case 20:
				_type = 2;
				if (_buildObj == _mapInfo.iceFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.iceFloorObj[_type];
					_buildObjName = "IceFloor_" + _type;
					if (iceFloorObjPool[_type].Count > 0) {
						_selectObj = iceFloorObjPool[_type][0];
						iceFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Ice slot 3 (i = 21).
			case 21:
				_type = 3;
				if (_buildObj == _mapInfo.iceFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.iceFloorObj[_type];
					_buildObjName = "IceFloor_" + _type;
					if (iceFloorObjPool[_type].Count > 0) {
						_selectObj = iceFloorObjPool[_type][0];
						iceFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Ice slot 4 (i = 22).
			case 22:
				_type = 4;
				if (_buildObj == _mapInfo.iceFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.iceFloorObj[_type];
					_buildObjName = "IceFloor_" + _type;
					if (iceFloorObjPool[_type].Count > 0) {
						_selectObj = iceFloorObjPool[_type][0];
						iceFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Ice slot 5 (i = 23).
			case 23:
				_type = 5;
				if (_buildObj == _mapInfo.iceFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.iceFloorObj[_type];
					_buildObjName = "IceFloor_" + _type;
					if (iceFloorObjPool[_type].Count > 0) {
						_selectObj = iceFloorObjPool[_type][0];
						iceFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Ice slot 6 (i = 24), the last ice index; the ice arrays need seven entries.
			case 24:
				_type = 6;
				if (_buildObj == _mapInfo.iceFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if (!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.iceFloorObj[_type];
					_buildObjName = "IceFloor_" + _type;
					if (iceFloorObjPool[_type].Count > 0) {
						_selectObj = iceFloorObjPool[_type][0];
						iceFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// First chaos index. The slot is i minus 25, so i = 25 gives slot 0.
			case 25:
				_type = 0;
				if (_buildObj == _mapInfo.chaosFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if(!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.chaosFloorObj[_type];
					_buildObjName = "ChaosFloor_" + _type;
					if (chaosFloorObjPool[_type].Count > 0) {
						_selectObj = chaosFloorObjPool[_type][0];
						chaosFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Chaos slot 1 (i = 26).
			case 26:
				_type = 1;
				if (_buildObj == _mapInfo.chaosFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if(!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.chaosFloorObj[_type];
					_buildObjName = "ChaosFloor_" + _type;
					if (chaosFloorObjPool[_type].Count > 0) {
						_selectObj = chaosFloorObjPool[_type][0];
						chaosFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Chaos slot 2 (i = 27).
			case 27:
				_type = 2;
				if (_buildObj == _mapInfo.chaosFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if(!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.chaosFloorObj[_type];
					_buildObjName = "ChaosFloor_" + _type;
					if (chaosFloorObjPool[_type].Count > 0) {
						_selectObj = chaosFloorObjPool[_type][0];
						chaosFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Chaos slot 3 (i = 28).
			case 28:
				_type = 3;
				if (_buildObj == _mapInfo.chaosFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if(!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.chaosFloorObj[_type];
					_buildObjName = "ChaosFloor_" + _type;
					if (chaosFloorObjPool[_type].Count > 0) {
						_selectObj = chaosFloorObjPool[_type][0];
						chaosFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Chaos slot 4 (i = 29).
			case 29:
				_type = 4;
				if (_buildObj == _mapInfo.chaosFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if(!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.chaosFloorObj[_type];
					_buildObjName = "ChaosFloor_" + _type;
					if (chaosFloorObjPool[_type].Count > 0) {
						_selectObj = chaosFloorObjPool[_type][0];
						chaosFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Chaos slot 5 (i = 30).
			case 30:
				_type = 5;
				if (_buildObj == _mapInfo.chaosFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if(!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.chaosFloorObj[_type];
					_buildObjName = "ChaosFloor_" + _type;
					if (chaosFloorObjPool[_type].Count > 0) {
						_selectObj = chaosFloorObjPool[_type][0];
						chaosFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Chaos slot 6 (i = 31), the highest index handled; the chaos arrays need seven
			// entries.
			case 31:
				_type = 6;
				if (_buildObj == _mapInfo.chaosFloorObj[_type]) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					cancleBuild();
				} else if(!moveItem) {
					try { SoundManager.Instance.PlayOneShotFX(MapEditorSoundManager.Instance.select); } catch { }
					if (_buildObj != null && _selectObj != null) {
						cancleBuild();
					}

					_user.PlusUsedBlock(selectedNumber);
					_selectCost = _mapInfo.blockCost;
					GuideTextBuild();

					build = true;
					_buildObj = _mapInfo.chaosFloorObj[_type];
					// Produces "ChaosFloor_6" for this case.
					_buildObjName = "ChaosFloor_" + _type;
					if (chaosFloorObjPool[_type].Count > 0) {
						_selectObj = chaosFloorObjPool[_type][0];
						chaosFloorObjPool[_type].RemoveAt(0);
					} else {
						_selectObj = Instantiate(_buildObj);
						_selectObj.name = _buildObjName;
					}
					_selectObj.SetActive(false);
					_selectType = objType.Block;
				} else {
					inventory.SendMessage("EquipShowClear");
				}
				break;
			// Any other i leaves build state, cost and pools untouched, and no sound plays. Only
			// the trigger cancellation before the switch has taken effect.
			default:
				break;
		}
	}
}
