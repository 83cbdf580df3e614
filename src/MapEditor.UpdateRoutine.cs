/*
 * Drives the map editor's pointer input as a per-frame loop: each frame takes one of four
 * branches, for a press, a hold, a release, or no single-pointer input. A press classifies the
 * click. Holding then previews and paints the object being built, moves an existing one, erases
 * cells in erase mode, or pans the camera. A release commits the placement, eases an overshot
 * camera back inside its limits, or selects a block, trigger, character or button and shows its
 * buttons, or it completes a warp, altar, wall or turning-point link. The branches communicate
 * only through shared fields such as uiClick, emptyClick, drag, dragOver, zoom, moveItem,
 * _selectObj, _selectTrigger, _selectNode and _prevSelectNode, so flags set on press decide what
 * later hold and release frames do.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class MapEditor : Singleton<MapEditor>
{
    #region 메인 코루틴

    /// <summary>
    /// Runs as a coroutine with one pass per frame, and only one branch runs in a pass, so a press
    /// frame never also pans or places. Outside the Windows editor a branch only runs with exactly
    /// one touch, which keeps two-finger gestures from being read as clicks.
    /// </summary>
    private IEnumerator UpdateRoutine()
    {
        // There is no exit condition; the loop runs until the coroutine is stopped.
        while (true)
        {
            // The ray follows the current pointer every frame and is shared by every raycast
            // below. Raycasts write into the hit field, which the release branch reads later when
            // it picks the clicked block.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Press branch. In the Windows editor the mouse counts whatever the touch count is; on
            // other platforms the press must come from a single touch.
            if (Input.GetMouseButtonDown(0) && (Application.platform == RuntimePlatform.WindowsEditor || Input.touchCount == 1))
            {
                // Every new press clears zoom, so the hold branch, which is skipped while zoom is
                // set, can run again.
                zoom = false;

                // A press on UI only sets uiClick, which stops the hold branch from panning the
                // camera and is cleared on release.
                if (_manager.IsPointerOverUIObject())
                {
                    uiClick = true;
                }
                else if (!_selectObj)
                {
                    // Both positions start at the press point, and the hold branch measures drag
                    // distance from prevClickPos.
                    curClickPos = Input.mousePosition;
                    prevClickPos = curClickPos;

                    // In erase mode a hit falls through without selecting anything, and the hold
                    // branch does the erasing.
                    if (Physics.Raycast(ray, out hit) && !eraseMode)
                    {
                        // The node is looked up from the position of the hit object's transform,
                        // so it is the cell of the collider that was hit, not of the exact hit
                        // point.
                        Node clickedNode = _gridManager.GetNode(hit.transform.position);

                        // A press on the cell of the currently selected object starts moving it
                        // instead of selecting something new.
                        if (_selectTrigger && clickedNode.index == _gridManager.GetNode(_selectTrigger.position).index)
                        {
                            // For a cell holding only a block, the block is picked up only when
                            // the ray hit the selected block itself, not the cell beneath it.
                            if (clickedNode.GetNodeType() != NodeType.Empty && clickedNode.GetNodeCharacter() == NodeCharacter.Empty && clickedNode.GetNodeTrigger() == NodeTrigger.Empty && clickedNode.GetNodeButton() == NodeButton.Empty)
                            {
                                if (hit.transform == _selectTrigger)
                                {
                                    // moveItem marks that an existing object is being carried: the
                                    // hold branch then only repositions it, and the release branch
                                    // drops it.
                                    moveItem = true;
                                    _selectType = objType.Block;

                                    _selectObj = _selectTrigger.gameObject;
                                    // The carried object is inactive while the block list is
                                    // rebuilt, and the release branch calls SetBlockList again
                                    // with it active once it has been dropped.
                                    _selectObj.SetActive(false);
                                    _gridManager.SetBlockList();
                                    _selectObj.SetActive(true);

                                    // For a moving block, the cell at its goalPosition is marked
                                    // Moving again after the rebuild, the same marking the
                                    // turning-point step gives it when the goal is first set.
                                    if (_selectTrigger.tag == "Moving")
                                    {
                                        MovingBlock mb = _selectTrigger.GetComponent<MovingBlock>();
                                        _gridManager.GetNode(mb.goalPosition).SetNodeType(NodeType.Moving);
                                    }

                                    if (_selectType == objType.Block)
                                    {
                                        // Disabling the collider lets the hold branch's raycasts
                                        // pass through the carried block to the cells beneath it;
                                        // the release branch enables it again.
                                        _selectObj.GetComponent<Collider>().enabled = false;
                                    }
                                }
                            }
                            else if (clickedNode.GetNodeType() != NodeType.Empty)
                            {
                                moveItem = true;
                                _selectType = objType.Trigger;

                                _selectObj = _selectTrigger.gameObject;
                                _selectObj.SetActive(false);
                                _gridManager.SetBlockList();
                                _selectObj.SetActive(true);
                            }
                        }

                        // The clicked cell becomes the selected node whether or not a move
                        // started, and the release branch uses it to decide what to select.
                        _selectNode = clickedNode;

                        // emptyClick marks a press on a cell with nothing in it, made while
                        // nothing is carried and no camera tween runs. While it is set, the hold
                        // branch only pans, and a release without a drag either cancels the
                        // selection or sets a turning point.
                        if (!_selectObj && _selectNode.GetNodeType() == NodeType.Empty && _selectNode.GetNodeTrigger() == NodeTrigger.Empty && _selectNode.GetNodeCharacter() == NodeCharacter.Empty && _selectNode.GetNodeButton() == NodeButton.Empty && !DOTween.IsTweening(cameraPivot) && !DOTween.IsTweening(myCamera) && !emptyClick)
                        {
                            emptyClick = true;
                        }
                    }
                    else if (!Physics.Raycast(ray, out hit))
                    {
                        // Missing every collider clears the node selection and also counts as an
                        // empty click.
                        _prevSelectNode = null;
                        _selectNode = null;
                        emptyClick = true;
                    }
                }
                else
                {
                    // When an object is already carried from the build palette, the press only
                    // records the start point; placement happens in the hold and release branches.
                    curClickPos = Input.mousePosition;
                    prevClickPos = curClickPos;

                    // A miss while carrying an object counts as an empty click, so the following
                    // drag pans the camera instead of placing.
                    if (!Physics.Raycast(ray, out hit))
                    {
                        _prevSelectNode = null;
                        _selectNode = null;
                        emptyClick = true;
                    }
                }
            }
            else if (Input.GetMouseButton(0) && (Application.platform == RuntimePlatform.WindowsEditor || Input.touchCount == 1) && !zoom)
            {
                // Placement preview and painting, while an object is carried and the press was not
                // on an empty cell.
                if (_selectObj && !emptyClick)
                {
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (_manager.IsPointerOverUIObject())
                        {
                            // Over UI, the preview of a newly built object is hidden, while an
                            // object being moved stays where it is.
                            if (_selectObj.activeSelf && !moveItem)
                            {
                                _selectObj.SetActive(false);
                            }
                        }
                        else
                        {
                            // 블럭 이동 가이드
                            if (moveItem)
                            {
                                // The move guide appears once the pointer has been held for 0.3
                                // seconds of smoothed frame time, and only once per press; guide
                                // and moveTimer are reset on release.
                                if (moveTimer < 0.3f && !guide)
                                {
                                    moveTimer += Time.smoothDeltaTime;
                                }
                                else if (!guide)
                                {
                                    guide = true;
                                    GuideTextMove();
                                }
                            }

                            // Placement is checked only when the pointer enters a new cell.
                            // _prevSelectNode keeps SetBlock from running again on the same cell
                            // while a line of blocks is painted.
                            _selectNode = _gridManager.GetNode(hit.transform.position);

                            if (_prevSelectNode == null || _selectNode.index != _prevSelectNode.index)
                            {
                                _prevSelectNode = _selectNode;

                                // Blocks may only go on cells without a character, trigger or
                                // button.
                                if (_selectType == objType.Block && _selectNode.GetNodeCharacter() == NodeCharacter.Empty && _selectNode.GetNodeTrigger() == NodeTrigger.Empty && _selectNode.GetNodeButton() == NodeButton.Empty)
                                {
                                    if (!_selectObj.CompareTag("DropTile") && !_selectObj.CompareTag("Moving") && !_selectObj.CompareTag("Incline"))
                                    {
                                        // Ordinary blocks go on the build layer at y =
                                        // _gridHeight, and only when the hit object lies below
                                        // that layer and the cell is Empty, Default or Water. For
                                        // example, with _gridHeight 3 a hit at y 2 qualifies and a
                                        // block already at y 3 does not.
                                        if (Mathf.Round(hit.transform.position.y) <= _gridHeight - 1 && (_selectNode.GetNodeType() == NodeType.Empty || _selectNode.GetNodeType() == NodeType.Default || _selectNode.GetNodeType() == NodeType.Water))
                                        {
                                            _selectObj.SetActive(true);

                                            _selectObj.transform.position = new Vector3(_selectNode.position.x, _gridHeight, _selectNode.position.z);

                                            // A new block is committed at once with SetBlock, so
                                            // dragging paints one block per cell; a moved block is
                                            // only repositioned until release.
                                            if (!moveItem)
                                            {
                                                SetBlock();
                                            }
                                        }
                                        else if (Mathf.Round(hit.transform.position.y) <= _gridHeight - 1 && _selectNode.GetNodeType() == NodeType.Incline && _selectNode.GetFloor() >= _gridHeight)
                                        {
                                            _selectObj.SetActive(true);

                                            _selectObj.transform.position = new Vector3(_selectNode.position.x, _gridHeight, _selectNode.position.z);

                                            if (!moveItem)
                                            {
                                                SetBlock();
                                            }
                                        }
                                        else if (!moveItem)
                                        {
                                            _selectObj.SetActive(false);
                                        }
                                    }
                                    else if (_selectObj.CompareTag("DropTile") || _selectObj.CompareTag("Moving"))
                                    {
                                        // Drop tiles and moving blocks need an Empty cell whose
                                        // floor is at least two below the layer; with _gridHeight
                                        // 3 the floor must be 1 or lower.
                                        if (_selectNode.GetNodeType() == NodeType.Empty && _selectNode.GetFloor() <= _gridHeight - 2)
                                        {
                                            _selectObj.SetActive(true);

                                            _selectObj.transform.position = new Vector3(_selectNode.position.x, _gridHeight, _selectNode.position.z);

                                            if (!moveItem)
                                            {
                                                SetBlock();
                                            }
                                        }
                                        else if (!moveItem)
                                        {
                                            _selectObj.SetActive(false);
                                        }
                                    }
                                    else if (_selectObj.CompareTag("Incline"))
                                    {
                                        // An incline goes on an Empty or Default cell with a floor
                                        // up to _gridHeight and sits one unit above that floor,
                                        // not on the build layer: floor 1 puts it at y 2. It is
                                        // not committed here; the release branch calls SetBlock.
                                        if ((_selectNode.GetNodeType() == NodeType.Empty || _selectNode.GetNodeType() == NodeType.Default) && (_selectNode.GetFloor() <= _gridHeight - 2 || _selectNode.GetFloor() <= _gridHeight))
                                        {
                                            _selectObj.SetActive(true);

                                            _selectObj.transform.position = new Vector3(_selectNode.position.x, _selectNode.GetFloor() + 1, _selectNode.position.z);
                                        }
                                        else if (!moveItem)
                                        {
                                            _selectObj.SetActive(false);
                                        }
                                    }
                                    else if (!moveItem)
                                    {
                                        _selectObj.SetActive(false);
                                    }
                                }
                                else if (_selectType == objType.Trigger && _selectNode.GetNodeType() == NodeType.Default && _selectNode.GetNodeCharacter() == NodeCharacter.Empty && _selectNode.GetNodeTrigger() == NodeTrigger.Empty && (_selectNode.GetNodeButton() == NodeButton.Empty || _selectObj.CompareTag("Box") || _selectObj.CompareTag("Golem")))
                                {
                                    // Triggers sit one unit above the floor and only on two
                                    // floors: with _gridHeight 3, floor 1 gives y 2 and floor 3
                                    // gives y 4. Any other floor rejects the cell.
                                    if (_selectNode.GetFloor() == _gridHeight - 2)
                                    {
                                        _selectObj.SetActive(true);
                                        _selectObj.transform.position = new Vector3(_selectNode.position.x, _gridHeight - 1, _selectNode.position.z);

                                        // A warp updates its colour at each new position.
                                        if (_selectObj.CompareTag("Warp"))
                                        {
                                            _selectObj.GetComponent<Warp>().ChangeColor();
                                        }
                                    }
                                    else if (_selectNode.GetFloor() == _gridHeight)
                                    {
                                        _selectObj.SetActive(true);
                                        _selectObj.transform.position = new Vector3(_selectNode.position.x, _gridHeight + 1, _selectNode.position.z);

                                        if (_selectObj.CompareTag("Warp"))
                                        {
                                            _selectObj.GetComponent<Warp>().ChangeColor();
                                        }
                                    }
                                    else if (!moveItem)
                                    {
                                        _selectObj.SetActive(false);
                                    }
                                }
                                else if (!moveItem)
                                {
                                    // Any other combination of object type and cell hides a new
                                    // preview.
                                    _selectObj.SetActive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the ray hits nothing, a new preview is hidden, and a moved object
                        // keeps its last position.
                        if (_selectObj.activeSelf && !moveItem)
                        {
                            _selectObj.SetActive(false);
                        }
                    }
                }
                #region "Erase 모드일때 클릭"
                else if (eraseMode && !emptyClick)
                {
                    // Erase branch: dragging in erase mode removes blocks cell by cell, unless the
                    // press was an empty click or the pointer is over UI.
                    if (Physics.Raycast(ray, out hit) && !_manager.IsPointerOverUIObject())
                    {
                        _selectNode = _gridManager.GetNode(hit.transform.position);

                        // Each cell is considered once while the pointer stays on it, with the
                        // same _prevSelectNode check used for painting.
                        if (_prevSelectNode == null || _selectNode.index != _prevSelectNode.index)
                        {
                            _prevSelectNode = _selectNode;

                            // Erasing skips the grid's own colliders (tag Grid), jumping, moving
                            // and incline blocks, and any cell with a character, trigger or
                            // button.
                            if (!hit.collider.CompareTag("Grid") && _selectNode.GetNodeType() != NodeType.Jumping && _selectNode.GetNodeType() != NodeType.Moving && _selectNode.GetNodeType() != NodeType.Incline && _selectNode.GetNodeCharacter() == NodeCharacter.Empty && _selectNode.GetNodeTrigger() == NodeTrigger.Empty && _selectNode.GetNodeButton() == NodeButton.Empty)
                            {
                                _selectTrigger = hit.collider.transform;

                                // Only objects at exactly y = _gridHeight, the current build
                                // layer, are erased. Anything else clears _selectTrigger again, so
                                // no selection is left behind.
                                if (_selectTrigger.position.y == _gridHeight)
                                {
                                    EraseObj();
                                }
                                else
                                {
                                    _selectTrigger = null;
                                }
                            }
                        }
                    }
                }
                #endregion
                else if (!DOTween.IsTweening(cameraPivot) && !DOTween.IsTweening(myCamera) && !uiClick)
                {
                    curClickPos = Input.mousePosition;

                    // Panning starts only after the pointer moves more than 10 pixels times
                    // standardRate away from prevClickPos; with standardRate 1 that is 10 pixels.
                    // prevClickPos moves only after a step, so slow movement adds up until it
                    // crosses the threshold.
                    if ((prevClickPos - curClickPos).magnitude > 10 * _manager.standardRate)
                    {
                        drag = true;
                        // The world offset is the previous point minus the current one, so the
                        // camera moves against the pointer and the map follows it.
                        dragVector = Camera.main.ScreenToWorldPoint(prevClickPos) - Camera.main.ScreenToWorldPoint(curClickPos);
                        dragNextPosition = Camera.main.transform.position + dragVector;
                        // gapY is how far the shifted position left cameraHeight. It is pushed
                        // back into x and z through cosX and cosZ, with signs set by the pivot's
                        // yaw, and y is reset to cameraHeight. For example, at yaw 0 with gapY 2,
                        // cosX 0.5 and cosZ 0.5, x and z each grow by 1.
                        gapY = dragNextPosition.y - cameraHeight;

                        // Only the four right-angle yaws are matched after rounding; at any other
                        // yaw the shifted position is used as is.
                        if (Mathf.Round(cameraPivot.eulerAngles.y) == 0)
                        {
                            dragNextPosition = new Vector3(dragNextPosition.x + gapY * cosX, cameraHeight, dragNextPosition.z + gapY * cosZ);
                        }
                        else if (Mathf.Round(cameraPivot.eulerAngles.y) == 90)
                        {
                            dragNextPosition = new Vector3(dragNextPosition.x + gapY * cosX, cameraHeight, dragNextPosition.z - gapY * cosZ);
                        }
                        else if (Mathf.Round(cameraPivot.eulerAngles.y) == 180)
                        {
                            dragNextPosition = new Vector3(dragNextPosition.x - gapY * cosX, cameraHeight, dragNextPosition.z - gapY * cosZ);
                        }
                        else if (Mathf.Round(cameraPivot.eulerAngles.y) == 270)
                        {
                            dragNextPosition = new Vector3(dragNextPosition.x - gapY * cosX, cameraHeight, dragNextPosition.z + gapY * cosZ);
                        }

                        // Inside the limits the camera takes the full step.
                        if (dragNextPosition.x < limitRight && dragNextPosition.x > limitLeft && dragNextPosition.z < limitForward && dragNextPosition.z > limitBack)
                        {
                            Camera.main.transform.position = dragNextPosition;
                        }
                        else
                        {
                            // Past a limit, dragOver is set and the camera still moves, but by
                            // half the step and projected the same way, so it overshoots with
                            // resistance until the release branch tweens it back.
                            if (!dragOver)
                            {
                                dragOver = true;
                            }

                            dragNextPosition = Camera.main.transform.position + dragVector * 0.5f;
                            gapY = dragNextPosition.y - cameraHeight;

                            if (Mathf.Round(cameraPivot.eulerAngles.y) == 0)
                            {
                                dragNextPosition = new Vector3(dragNextPosition.x + gapY * cosX, cameraHeight, dragNextPosition.z + gapY * cosZ);
                            }
                            else if (Mathf.Round(cameraPivot.eulerAngles.y) == 90)
                            {
                                dragNextPosition = new Vector3(dragNextPosition.x + gapY * cosX, cameraHeight, dragNextPosition.z - gapY * cosZ);
                            }
                            else if (Mathf.Round(cameraPivot.eulerAngles.y) == 180)
                            {
                                dragNextPosition = new Vector3(dragNextPosition.x - gapY * cosX, cameraHeight, dragNextPosition.z - gapY * cosZ);
                            }
                            else if (Mathf.Round(cameraPivot.eulerAngles.y) == 270)
                            {
                                dragNextPosition = new Vector3(dragNextPosition.x - gapY * cosX, cameraHeight, dragNextPosition.z + gapY * cosZ);
                            }

                            Camera.main.transform.position = dragNextPosition;
                        }

                        // The next step is measured from here, so each step moves the camera by
                        // the pointer movement since the last step.
                        prevClickPos = curClickPos;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0) && (Application.platform == RuntimePlatform.WindowsEditor || Input.touchCount == 1))
            {
                // The move guide timer restarts with every release.
                guide = false;
                moveTimer = 0;

                // A release after a UI press only clears the flags.
                if (uiClick)
                {
                    uiClick = false;
                    zoom = false;
                }
                else if (!zoom)
                {
                    if (drag)
                    {
                        // A drag is never treated as an empty click, so a pan does not cancel the
                        // current selection.
                        emptyClick = false;

                        // After an overshoot, each axis that ended outside its limit is tweened
                        // back to that limit over 0.3 seconds; axes already inside are left alone.
                        if (dragOver)
                        {
                            if (Camera.main.transform.position.x > limitRight)
                            {
                                Camera.main.transform.DOMoveX(limitRight, 0.3f);
                            }
                            else if (Camera.main.transform.position.x < limitLeft)
                            {
                                Camera.main.transform.DOMoveX(limitLeft, 0.3f);
                            }

                            if (Camera.main.transform.position.z > limitForward)
                            {
                                Camera.main.transform.DOMoveZ(limitForward, 0.3f);
                            }
                            else if (Camera.main.transform.position.z < limitBack)
                            {
                                Camera.main.transform.DOMoveZ(limitBack, 0.3f);
                            }

                            dragOver = false;
                        }

                        drag = false;

                        // Clearing both nodes after a pan makes the next hold re-check its first
                        // cell.
                        _selectNode = null;
                        _prevSelectNode = null;
                    }
                    else if (emptyClick)
                    {
                        emptyClick = false;

                        // An empty click while something is selected and no link or turning-point
                        // mode is active cancels the selection.
                        if (_selectTrigger != null && _selectObj == null && !_setTurningPoint && !_connectWarp && !_connectAltar && !_connectOpenWall)
                        {
                            cancleSelect();
                        }
                        else if (_setTurningPoint)
                        {
                            if (_selectTrigger != null && _selectNode != null)
                            {
                                // The goal must be an Empty cell, and the moving block must be on
                                // the build layer; goalPosition takes the cell's x and z plus the
                                // block's own height.
                                if (_selectNode.GetNodeType() == NodeType.Empty)
                                {
                                    if (_selectTrigger.position.y == _gridHeight)
                                    {
                                        MovingBlock movingBlock = _selectTrigger.GetComponent<MovingBlock>();

                                        movingBlock.goalPosition = _selectNode.position + Vector3.up * _selectTrigger.transform.position.y;
                                        // Once the goal cell is marked Moving, the checks in this
                                        // loop no longer treat it as Empty, and erasing skips it.
                                        _selectNode.SetNodeType(NodeType.Moving);

                                        // A copy of the turn-point marker is placed at the goal
                                        // and kept in movingBlockTurnPointList before
                                        // movingBlockTurningPoint is called.
                                        GameObject tempMovingBlockTurnPoint = Instantiate(movingBlockTurnPoint);
                                        tempMovingBlockTurnPoint.transform.position = movingBlock.goalPosition;
                                        tempMovingBlockTurnPoint.SetActive(true);
                                        movingBlockTurnPointList.Add(tempMovingBlockTurnPoint.transform);

                                        movingBlockTurningPoint();

                                        _selectNode = null;
                                    }
                                }
                            }
                        }
                    }
                    else if (_selectObj != null && _selectObj.activeSelf)
                    {
                        // On release with a visible carried object, a new object is committed with
                        // SetBlock. This is the only commit for inclines and triggers, because the
                        // hold branch does not call SetBlock for them.
                        if (!moveItem)
                        {
                            SetBlock();
                        }
                        else
                        {
                            // A dropped warp keeps its rim highlight and is recorded in
                            // rimOnWarpList.
                            if (_selectObj.CompareTag("Warp"))
                            {
                                Warp warp = _selectObj.GetComponent<Warp>();

                                warp.OnRimColor();
                                rimOnWarpList.Add(warp);
                            }
                            // The empty catch lets an object without a Highlight component be
                            // dropped without a highlight.
                            try
                            {
                                Highlight highlight = _selectObj.GetComponent<Highlight>();

                                highlight.OnRimColor();
                                rimOnList.Add(highlight);
                            }
                            catch
                            {
                            }

                            if (_selectType == objType.Block)
                            {
                                // Re-enables the collider that was turned off when the block was
                                // picked up.
                                _selectObj.GetComponent<Collider>().enabled = true;
                            }

                            // SetBlockList then runs with the object active at its new cell.
                            // _selectNode points at that cell and _selectObj is released, while
                            // _selectTrigger stays set, so the object remains selected.
                            moveItem = false;
                            _gridManager.SetBlockList();
                            _selectNode = _gridManager.GetNode(_selectObj.transform.position);
                            _selectObj = null;

                            GuideTextEmpty();
                        }
                    }
                    else if (!_selectObj && (_selectNode.GetNodeType() != NodeType.Empty || _selectNode.GetNodeTrigger() != NodeTrigger.Empty || _selectNode.GetNodeCharacter() != NodeCharacter.Empty || _selectNode.GetNodeButton() != NodeButton.Empty) && !eraseMode)
                    {
                        // 빌드모드 클릭 - 트리거 선택
                        if (_selectNode.GetNodeTrigger() == NodeTrigger.Empty && _selectNode.GetNodeCharacter() == NodeCharacter.Empty && _selectNode.GetNodeButton() == NodeButton.Empty && !_setTurningPoint && !_connectWarp && !_connectAltar && !_connectOpenWall)
                        {
                            // clickedObj comes from the hit field, which holds the last raycast
                            // result from the press or hold branch.
                            Transform clickedObj = hit.transform;

                            // Clicking a different non-grid object first cancels the old
                            // selection, so the new one can be selected below.
                            if (_selectTrigger != null && _selectTrigger != hit.transform && !clickedObj.CompareTag("Grid"))
                            {
                                cancleSelect();
                            }

                            // Clicking the grid itself never selects anything.
                            if (_selectTrigger == null && !clickedObj.CompareTag("Grid"))
                            {
                                _selectTrigger = hit.transform;
                                mapBtns.SetActive(false);

                                // Inclines and conveyors get the button set with rotation; other
                                // blocks get the set without it.
                                if (_selectTrigger.CompareTag("Incline") || _selectNode.GetNodeType() == NodeType.Conveyor)
                                {
                                    blockBtn.SetActive(true);
                                }
                                else
                                {
                                    blockBtnNoRotate.SetActive(true);
                                }

                                // Moving, water and drop-tile blocks open an extra panel. The
                                // times are shown truncated to whole numbers, so 2.7 shows as 2.
                                if (_selectNode.GetNodeType() == NodeType.Moving)
                                {
                                    movingBlockBtn.SetActive(true);
                                }
                                else if (_selectNode.GetNodeType() == NodeType.Water)
                                {
                                    Ink ink = _selectTrigger.GetComponent<Ink>();
                                    waterBtn.SetActive(true);
                                    waterTime.text = ((int)ink.resetTime).ToString();
                                }
                                else if (_selectNode.GetNodeType() == NodeType.DropTile)
                                {
                                    DropTile dropTile = _selectTrigger.GetComponent<DropTile>();
                                    dropTileBtn.SetActive(true);
                                    dropTileTime.text = ((int)dropTile.dropTime).ToString();
                                }

                                // Objects without a Highlight component are selected without a rim
                                // highlight.
                                try
                                {
                                    Highlight highlight = _selectTrigger.GetComponent<Highlight>();

                                    highlight.OnRimColor();
                                    rimOnList.Add(highlight);
                                }
                                catch
                                {
                                }

                                if (_selectObj != null)
                                {
                                    cancleBuild();
                                }
                            }
                        }
                        else if (_selectNode.GetNodeTrigger() != NodeTrigger.Empty && _selectNode.GetNodeButton() == NodeButton.Empty && _selectNode.GetNodeCharacter() == NodeCharacter.Empty)
                        {
                            // 트리거가 있는 타일 클릭시
                            if (!_setTurningPoint && !_connectWarp && !_connectAltar && !_connectOpenWall)
                            {
                                // Outside link modes, selecting a different trigger cancels the
                                // old selection first.
                                if (_selectTrigger != null && _selectTrigger != _selectNode.triggerObj.transform)
                                {
                                    cancleSelect();
                                }

                                if (_selectTrigger == null)
                                {
                                    _selectTrigger = _selectNode.triggerObj.transform;
                                    mapBtns.SetActive(false);

                                    // Warps and the goal get the button set without rotation.
                                    if (_selectNode.GetNodeTrigger() == NodeTrigger.Warp || _selectNode.GetNodeTrigger() == NodeTrigger.MapEditorGoal)
                                    {
                                        triggerBtnNoRotate.SetActive(true);
                                    }
                                    else
                                    {
                                        triggerBtn.SetActive(true);
                                    }

                                    // Ink pots and rain altars show their reset time, truncated to
                                    // a whole number.
                                    if (_selectNode.GetNodeTrigger() == NodeTrigger.InkPot)
                                    {
                                        InkPot ink = _selectTrigger.GetComponent<InkPot>();
                                        inkPotBtn.SetActive(true);
                                        inkPotTime.text = ((int)ink.resetTime).ToString();
                                    }
                                    else if (_selectNode.GetNodeTrigger() == NodeTrigger.RainAltar)
                                    {
                                        RainBlock rain = _selectTrigger.GetComponent<RainBlock>();
                                        rainAltarBtn.SetActive(true);
                                        rainAltarTime.text = ((int)rain.resetTime).ToString();
                                    }
                                    else if (_selectNode.GetNodeTrigger() == NodeTrigger.Warp)
                                    {
                                        Warp selectWarp = _selectTrigger.GetComponent<Warp>();
                                        warpBtn.SetActive(true);

                                        // A warp that is not type B shows the connect button when
                                        // it has no active connected warp and the disconnect
                                        // button otherwise. A type B warp shows neither, and only
                                        // B and AB warps are accepted as link targets.
                                        if ((selectWarp.type != WarpType.B && (selectWarp.connectWarp == null || !selectWarp.connectWarp.gameObject.activeSelf)))
                                        {
                                            warpConnectBtn.SetActive(true);
                                            warpDisConnectBtn.SetActive(false);
                                        }
                                        else if (selectWarp.type != WarpType.B)
                                        {
                                            warpConnectBtn.SetActive(false);
                                            warpDisConnectBtn.SetActive(true);
                                        }
                                        else
                                        {
                                            warpConnectBtn.SetActive(false);
                                            warpDisConnectBtn.SetActive(false);
                                        }

                                        // Warps use their own rim-highlight list, so the Highlight
                                        // step below is skipped for them.
                                        _selectTrigger.GetComponent<Warp>().ChangeColor();
                                        Warp warp = _selectTrigger.GetComponent<Warp>();

                                        warp.OnRimColor();
                                        rimOnWarpList.Add(warp);
                                    }

                                    if (_selectNode.GetNodeTrigger() != NodeTrigger.Warp)
                                    {
                                        try
                                        {
                                            Highlight highlight = _selectTrigger.GetComponent<Highlight>();

                                            highlight.OnRimColor();
                                            rimOnList.Add(highlight);
                                        }
                                        catch (Exception e)
                                        {
                                            print(e);
                                        }
                                    }

                                    if (_selectObj != null)
                                    {
                                        cancleBuild();
                                    }
                                }
                            }
                            else if (_connectWarp)
                            {
                                // In warp link mode only a warp cell does anything. A target of
                                // type B or AB becomes connectWarp of the selected warp, and the
                                // node is cleared either way.
                                if (_selectNode.GetNodeTrigger() == NodeTrigger.Warp)
                                {
                                    Warp thisWarp = _selectTrigger.GetComponent<Warp>();
                                    Warp targetWarp = _selectNode.triggerObj.GetComponent<Warp>();

                                    if (targetWarp.type == WarpType.B || targetWarp.type == WarpType.AB)
                                    {
                                        thisWarp.connectWarp = targetWarp;
                                        ConnectWarp();
                                    }
                                    else
                                    {
                                        print("출구 워프가 아닙니다");
                                    }

                                    _selectNode = null;
                                }
                            }
                            else if (_connectAltar)
                            {
                                // In altar link mode only a fire-altar cell does anything. An
                                // altar already tied to a golem, which shows as golemHightlight
                                // being set, is refused with a notice.
                                if (_selectNode.GetNodeTrigger() == NodeTrigger.FireAltar)
                                {
                                    Golem golem = _selectTrigger.GetComponent<Golem>();
                                    Altar altar = _selectNode.triggerObj.GetComponent<Altar>();

                                    if (altar.golemHightlight == null)
                                    {
                                        // golem.altar grows by one only when its last slot is
                                        // taken, and the new altar then goes in the last slot. For
                                        // example, [A] becomes [A, null] and the new altar fills
                                        // index 1, while an array ending in null is filled without
                                        // growing.
                                        if (golem.altar[golem.altar.Length - 1] != null)
                                        {
                                            Altar[] temp = new Altar[golem.altar.Length];

                                            golem.altar.CopyTo(temp, 0);
                                            golem.altar = new Altar[golem.altar.Length + 1];
                                            temp.CopyTo(golem.altar, 0);
                                        }

                                        golem.altar[golem.altar.Length - 1] = altar;
                                        // The altar records the golem's Highlight, which marks it
                                        // as taken for later link attempts.
                                        altar.golemHightlight = golem.GetComponent<Highlight>();

                                        ConnectAltar();
                                        golemConnectBtn.SetActive(false);
                                        golemDisConnectBtn.SetActive(true);
                                    }
                                    else
                                    {
                                        // The notice text follows countryCode; China and any code
                                        // not listed get the English message.
                                        switch (Singleton<AppInfomation>.Instance.countryCode)
                                        {
                                            case CountryCode.Korea:
                                                noticeText.text = "다른 골렘이 이미 지정된 제단입니다";
                                                break;
                                            case CountryCode.Japan:
                                                noticeText.text = "他のゴーレムがすでにペアになっている祭壇です";
                                                break;
                                            case CountryCode.China:
                                                noticeText.text = "This altar is already registered to another Golem";
                                                break;
                                            default:
                                                noticeText.text = "This altar is already registered to another Golem";
                                                break;
                                        }

                                        // Stopping the notice by name before starting it restarts
                                        // it, so repeated refusals do not run two copies at once.
                                        StopCoroutine("ShowNotice");
                                        StartCoroutine("ShowNotice");
                                        print("이미 지정된 제단");
                                    }

                                    _selectNode = null;
                                }
                            }
                            else if (_connectOpenWall)
                            {
                                // In open-wall link mode, a closed or open wall cell becomes the
                                // selected button's openWall.
                                if (_selectNode.GetNodeTrigger() == NodeTrigger.CloseWall || _selectNode.GetNodeTrigger() == NodeTrigger.OpenWall)
                                {
                                    OpenWallButton openWallButton = _selectTrigger.GetComponent<OpenWallButton>();
                                    GameObject openWall = _selectNode.triggerObj;

                                    openWallButton.openWall = openWall;

                                    ConnectOpenWall();
                                    _selectNode = null;
                                }
                            }
                        }
                        else if (_selectNode.GetNodeCharacter() != NodeCharacter.Empty && _selectNode.GetNodeTrigger() == NodeTrigger.Empty && !_setTurningPoint && !_connectWarp && !_connectAltar && !_connectOpenWall)
                        {
                            // A cell with a character and no trigger, outside link modes, selects
                            // the character; boxes get the button set without rotation.
                            if (_selectTrigger != null && _selectTrigger != _selectNode.charObj.transform)
                            {
                                cancleSelect();
                            }

                            if (_selectTrigger == null)
                            {
                                _selectTrigger = _selectNode.charObj.transform;
                                mapBtns.SetActive(false);

                                if (_selectNode.GetNodeCharacter() == NodeCharacter.Box)
                                {
                                    triggerBtnNoRotate.SetActive(true);
                                }
                                else
                                {
                                    triggerBtn.SetActive(true);
                                }

                                if (_selectNode.GetNodeCharacter() == NodeCharacter.Golem)
                                {
                                    // A golem shows the connect button when its first altar slot
                                    // is empty or inactive, and the disconnect button otherwise.
                                    if (_selectTrigger.GetComponent<Golem>().altar[0] == null || !_selectTrigger.GetComponent<Golem>().altar[0].gameObject.activeSelf)
                                    {
                                        golemConnectBtn.SetActive(true);
                                        golemDisConnectBtn.SetActive(false);
                                    }
                                    else
                                    {
                                        golemConnectBtn.SetActive(false);
                                        golemDisConnectBtn.SetActive(true);
                                    }
                                }

                                try
                                {
                                    Highlight highlight = _selectTrigger.GetComponent<Highlight>();

                                    highlight.OnRimColor();
                                    rimOnList.Add(highlight);
                                }
                                catch
                                {
                                }

                                if (_selectObj != null)
                                {
                                    cancleBuild();
                                }
                            }
                        }
                        else if (_selectNode.GetNodeButton() != NodeButton.Empty && _selectNode.GetNodeTrigger() == NodeTrigger.Empty && _selectNode.GetNodeCharacter() == NodeCharacter.Empty && !_setTurningPoint && !_connectWarp && !_connectAltar && !_connectOpenWall)
                        {
                            // A cell with a button and no trigger or character, outside link
                            // modes, selects the button, always with the set without rotation.
                            if (_selectTrigger != null && _selectTrigger != _selectNode.buttonObj.transform)
                            {
                                cancleSelect();
                            }

                            if (_selectTrigger == null)
                            {
                                _selectTrigger = _selectNode.buttonObj.transform;
                                mapBtns.SetActive(false);
                                triggerBtnNoRotate.SetActive(true);

                                if (_selectNode.buttonObj.CompareTag("OpenWallButton"))
                                {
                                    // An open-wall button shows connect when no active wall is
                                    // linked to it, and disconnect otherwise.
                                    if (_selectTrigger.GetComponent<OpenWallButton>().openWall == null || !_selectTrigger.GetComponent<OpenWallButton>().openWall.activeSelf)
                                    {
                                        openWallConnectBtn.SetActive(true);
                                        openWallDisConnectBtn.SetActive(false);
                                    }
                                    else
                                    {
                                        openWallConnectBtn.SetActive(false);
                                        openWallDisConnectBtn.SetActive(true);
                                    }
                                }
                                try
                                {
                                    Highlight highlight = _selectTrigger.GetComponent<Highlight>();

                                    highlight.OnRimColor();
                                    rimOnList.Add(highlight);
                                }
                                catch
                                {
                                }

                                if (_selectObj != null)
                                {
                                    cancleBuild();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other release, for example in erase mode, only clears the node
                        // selection.
                        _selectNode = null;
                        _prevSelectNode = null;
                    }
                }
                else if (Input.touchCount == 0 && zoom)
                {
                    // Ends a pinch: zoom is cleared and the preview of a newly built object is
                    // hidden, while a moved object stays.
                    zoom = false;

                    if (!moveItem)
                    {
                        _selectObj.SetActive(false);
                    }
                }
            }
            else
            {
                // On frames without a single-pointer press, hold or release, the preview of a
                // newly built object is hidden whenever the touch count is not one, which includes
                // mouse use where the count is zero. The preview therefore shows only while the
                // pointer is held.
                if (Input.touchCount != 1 && _selectObj && _selectObj.activeSelf && !moveItem)
                {
                    _selectObj.SetActive(false);
                }
            }

            // Waiting one frame per pass keeps polling in step with frame updates;
            // GetMouseButtonDown and GetMouseButtonUp are true for a single frame, so each press
            // and release is handled once.
            yield return null;
        }
    }

    #endregion
}
