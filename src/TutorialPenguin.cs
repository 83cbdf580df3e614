/*
 * Awake caches the grid manager before Start uses it to register this object on the grid node
 * under its position.
 */
using UnityEngine;

public class TutorialPenguin : Penguin 
{
	
	void Awake () 
	{
		_gridManager = Singleton<GridManager>.Instance;
	}

	void Start () 
	{
		int index = _gridManager.GetGridIndex (transform.position);
		curPenguinNode = _gridManager.GetNode(index);
		curPenguinNode.SetNodeCharacter (NodeCharacter.PenguinA);
		curPenguinNode.charObj = this.gameObject;
	}
}
