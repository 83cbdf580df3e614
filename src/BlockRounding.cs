/*
 * Picks a rounded mesh and a Y angle for a block from which of its four grid neighbours sit lower
 * than its node's floor or lie off the grid, then removes itself. Start reads this object's node
 * from the GridManager singleton, fills disConnect, maps the sixteen flag patterns onto the three
 * meshes in roundingMesh and finally destroys the component, so it runs once per block and only
 * the mesh and rotation it set remain.
 */
using UnityEngine;

public class BlockRounding : MonoBehaviour
{
    public MeshFilter meshFilter;

    /// <summary>
    /// Start reads indexes 0, 1 and 2, so the array needs at least three entries.
    /// </summary>
    public Mesh[] roundingMesh;

    private GridManager grid;
    private Node thisNode;
    private float thisFloor;
    /// <summary>
    /// Edge flags in the order right (col+1), left (col-1), up (row+1), down (row-1); an entry is
    /// true when that neighbour is off the grid or has a lower floor.
    /// </summary>
    private bool[] disConnect = new bool[4];

    private void Start()
    {
        // GridManager Instance
        grid = Singleton<GridManager>.Instance;

        // Get Position of this gameObject to Calculate Grid Index
        int thisIndex = Singleton<GridManager>.Instance.GetGridIndex(transform.position);

        // Get This Node
        thisNode = grid.GetNode(thisIndex);

        // Get This Floor
        thisFloor = thisNode.GetFloor();

        // Ground 콜라이더 색칠 캡슐화 시 예외처리
        if(thisFloor > Mathf.Round(transform.position.y))
        {
            // Only reached when the node's floor is above this block's rounded height; then only
            // the left and down edges are tested, and a block open on neither is destroyed.
            // Destroy takes effect after the current update, so Start still runs to the end and
            // sets the mesh.
            if(thisNode.col-1 < 0 || grid.nodes[thisNode.row,thisNode.col-1].GetFloor()<thisFloor)
            {
                disConnect[1] = true;
            }
            if (thisNode.row - 1 < 0 || grid.nodes[thisNode.row - 1, thisNode.col].GetFloor() < thisFloor)
            {
                disConnect[3] = true;
            }
            if (!disConnect[1] && !disConnect[3])
            {
                Destroy(gameObject);
            }
        }

        // Find disconnect nodes
        // Right
        if (thisNode.col + 1 >= grid.numOfColumns || grid.nodes[thisNode.row, thisNode.col + 1].GetFloor() < thisFloor)
        {
            // Each test checks bounds first and the || short-circuits, so nodes[row, col] is only
            // read for an in-range neighbour; a node in the last column always gets this flag.
            disConnect[0] = true;
        }
        // Left
        if (thisNode.col - 1 < 0 || grid.nodes[thisNode.row, thisNode.col - 1].GetFloor() < thisFloor)
        {
            disConnect[1] = true;
        }
        // Up
        if (thisNode.row + 1 >= grid.numOfRows || grid.nodes[thisNode.row + 1, thisNode.col].GetFloor() < thisFloor)
        {
            disConnect[2] = true;
        }
        // Down
        if (thisNode.row - 1 < 0 || grid.nodes[thisNode.row - 1, thisNode.col].GetFloor() < thisFloor)
        {
            disConnect[3] = true;
        }
        
        // 0000
        if (!disConnect[0] && !disConnect[1] && !disConnect[2] && !disConnect[3])
        {
            // Across the sixteen patterns, left and down open gives mesh 2 at Y 180, down alone
            // mesh 1 at 270, left alone mesh 1 at 180, and neither gives mesh 0 at Y 0, or 90 when
            // up is open and right is not.
            meshFilter.mesh = roundingMesh[0];
            // The -90 on X is the same in every branch; only the Y angle changes.
            transform.localEulerAngles = new Vector3(-90, 0, 0);
        }
        else if (disConnect[0] && !disConnect[1] && !disConnect[2] && !disConnect[3])
        {
            meshFilter.mesh = roundingMesh[0];
            transform.localEulerAngles = new Vector3(-90, 0, 0);
        }
        else if (!disConnect[0] && disConnect[1] && !disConnect[2] && !disConnect[3])
        {
            meshFilter.mesh = roundingMesh[1];
            transform.localEulerAngles = new Vector3(-90, 180, 0);
        }
        else if (disConnect[0] && disConnect[1] && !disConnect[2] && !disConnect[3])
        {
            meshFilter.mesh = roundingMesh[1];
            transform.localEulerAngles = new Vector3(-90, 180, 0);
        }
        else if (!disConnect[0] && !disConnect[1] && disConnect[2] && !disConnect[3])
        {
            // Example: only up open (0010) gives Y 90, but with right open too (1010) the angle is
            // 0.
            meshFilter.mesh = roundingMesh[0];
            transform.localEulerAngles = new Vector3(-90, 90, 0);
        }
        else if (disConnect[0] && !disConnect[1] && disConnect[2] && !disConnect[3])
        {
            meshFilter.mesh = roundingMesh[0];
            transform.localEulerAngles = new Vector3(-90, 0, 0);
        }
        else if (!disConnect[0] && disConnect[1] && disConnect[2] && !disConnect[3])
        {
            meshFilter.mesh = roundingMesh[1];
            transform.localEulerAngles = new Vector3(-90, 180, 0);
        }
        else if (disConnect[0] && disConnect[1] && disConnect[2] && !disConnect[3])
        {
            meshFilter.mesh = roundingMesh[1];
            transform.localEulerAngles = new Vector3(-90, 180, 0);
        }
        else if (!disConnect[0] && !disConnect[1] && !disConnect[2] && disConnect[3])
        {
            meshFilter.mesh = roundingMesh[1];
            transform.localEulerAngles = new Vector3(-90, 270, 0);
        }
        else if (disConnect[0] && !disConnect[1] && !disConnect[2] && disConnect[3])
        {
            meshFilter.mesh = roundingMesh[1];
            transform.localEulerAngles = new Vector3(-90, 270, 0);
        }
        else if (!disConnect[0] && disConnect[1] && !disConnect[2] && disConnect[3])
        {
            meshFilter.mesh = roundingMesh[2];
            transform.localEulerAngles = new Vector3(-90, 180, 0);
        }
        else if (disConnect[0] && disConnect[1] && !disConnect[2] && disConnect[3])
        {
            meshFilter.mesh = roundingMesh[2];
            transform.localEulerAngles = new Vector3(-90, 180, 0);
        }
        else if (!disConnect[0] && !disConnect[1] && disConnect[2] && disConnect[3])
        {
            meshFilter.mesh = roundingMesh[1];
            transform.localEulerAngles = new Vector3(-90, 270, 0);
        }
        else if (disConnect[0] && !disConnect[1] && disConnect[2] && disConnect[3])
        {
            meshFilter.mesh = roundingMesh[1];
            transform.localEulerAngles = new Vector3(-90, 270, 0);
        }
        else if (!disConnect[0] && disConnect[1] && disConnect[2] && disConnect[3])
        {
            meshFilter.mesh = roundingMesh[2];
            transform.localEulerAngles = new Vector3(-90, 180, 0);
        }
        else if (disConnect[0] && disConnect[1] && disConnect[2] && disConnect[3])
        {
            meshFilter.mesh = roundingMesh[2];
            transform.localEulerAngles = new Vector3(-90, 180, 0);
        }

        // Removes only this component; the block keeps its mesh and rotation. The branches cover
        // every pattern, so one of them has always run by here.
        Destroy(this);
    }
}
