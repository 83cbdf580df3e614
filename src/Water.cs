/*
 * Sets up a water block once at start. Outside the editor, it looks up its grid node and, if the
 * node's floor matches the block's rounded y, sets local y to floor minus 0.2 and moves the
 * collider centre to z 0.1. For example, floor 2 and y 2.3 give local y 1.8. The object is then
 * marked static.
 */
using UnityEngine;
using DG.Tweening;

public class Water : MonoBehaviour {
    private GridManager grid;
    private Node thisNode;
    private float thisFloor;

    void Start()
    {
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
        {
            grid = Singleton<GridManager>.Instance;
            int thisIndex = grid.GetGridIndex(transform.position);
            thisNode = grid.GetNode(thisIndex);
            thisFloor = thisNode.GetFloor();
            if (thisFloor == Mathf.Round(transform.position.y))
            {
                transform.localPosition = new Vector3(transform.localPosition.x, thisFloor - 0.2f, transform.localPosition.z);
                transform.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0.1f);
            }
            this.gameObject.isStatic = true;
        }
        // Removes only this script, in the editor too, once setup has run.
        Destroy(this);
    }
}
