/*
 * Holds one grid cell's contents plus the cost and parent fields of a path search, with
 * PriorityQueue keeping nodes ordered by estimatedCost. Neighbour getters read the GridManager
 * singleton's nodes[row, col] array: forward and back step the column by +1 and -1, right and left
 * step the row, and each returns null past the grid edge. CompareTo defines the order that
 * PriorityQueue's ArrayList.Sort applies after each Push and Remove, so First is the lowest
 * estimate.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

public class Node : IComparable
{
    NodeTrigger trigger = NodeTrigger.Empty;
    NodeCharacter character = NodeCharacter.Empty;
    NodeType type = NodeType.Empty;
    NodeButton button = NodeButton.Empty;
    Direction dir = Direction.Common;

    // Node layer
    float floor;

    public float nodeTotalCost;
    /// <summary>
    /// The only key CompareTo orders by.
    /// </summary>
    public float estimatedCost;
    public Node parent;
    public Vector3 position;
    public int index;
    public int row;
    public int col;
    public GameObject tileObj;
    public GameObject triggerObj;
    public GameObject charObj;
    public GameObject buttonObj;

    /// <summary>
    /// -2 is the floor an empty node starts with and Clear restores.
    /// </summary>
    public Node()
    {
        estimatedCost = 0.0f;
        nodeTotalCost = 2;
        parent = null;
        floor = -2;
    }

    public Node(Vector3 pos, int index, int row, int col,
        float floor = -2, NodeType nodeType = NodeType.Empty, Direction dir = Direction.Common,
        NodeTrigger trigger = NodeTrigger.Empty, NodeCharacter character = NodeCharacter.Empty, NodeButton button = NodeButton.Empty)
    {
        estimatedCost = 0.0f;
        nodeTotalCost = 2;
        parent = null;
        position = pos;
        this.index = index;
        this.row = row;
        this.col = col;
        type = nodeType;
        this.floor = floor;
        this.dir = dir;
        this.trigger = trigger;
        this.character = character;
        this.button = button;
    }

    // 전방 노드 체크
    public Node GetForwardNode()
    {
        if (col + 1 < Singleton<GridManager>.Instance.numOfColumns)
        {
            return Singleton<GridManager>.Instance.nodes[row, col + 1];
        }
        else
        {
            return null;
        }
    }

    // 후방 노드 체크
    public Node GetBackNode()
    {
        if (col - 1 >= 0)
        {
            return Singleton<GridManager>.Instance.nodes[row, col - 1];
        }
        else
        {
            return null;
        }
    }

    // 오른쪽 노드 체크
    public Node GetRightNode()
    {
        if (row + 1 < Singleton<GridManager>.Instance.numOfRows)
        {
            return Singleton<GridManager>.Instance.nodes[row + 1, col];
        }
        else
        {
            return null;
        }
    }

    // 왼쪽 노드 체크
    public Node GetLeftNode()
    {
        if (row - 1 >= 0)
        {
            return Singleton<GridManager>.Instance.nodes[row - 1, col];
        }
        else
        {
            return null;
        }
    }

    // 전방 우측 노드 체크
    public Node GetForwardRightNode()
    {
        // Diagonals need both the row and the column step in range; at row 0 both left diagonals
        // return null.
        if ((col + 1) < Singleton<GridManager>.Instance.numOfColumns && (row + 1) < Singleton<GridManager>.Instance.numOfRows)
        {
            return Singleton<GridManager>.Instance.nodes[row + 1, col + 1];
        }
        else
        {
            return null;
        }
    }

    // 전방 좌측 노드 체크
    public Node GetForwardLeftNode()
    {
        if ((col + 1) < Singleton<GridManager>.Instance.numOfColumns && (row - 1) >= 0)
        {
            return Singleton<GridManager>.Instance.nodes[row - 1, col + 1];
        }
        else
        {
            return null;
        }
    }

    // 후방 우측 노드 체크
    public Node GetBackRightNode()
    {
        if ((col - 1) >= 0 && (row + 1) < Singleton<GridManager>.Instance.numOfRows)
        {
            return Singleton<GridManager>.Instance.nodes[row + 1, col - 1];
        }
        else
        {
            return null;
        }
    }

    // 후방 좌측 노드 체크
    public Node GetBackLeftNode()
    {
        if ((col - 1) >= 0 && (row - 1) >= 0)
        {
            return Singleton<GridManager>.Instance.nodes[row - 1, col - 1];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Copies cell content and shares the same GameObject references; path fields are not carried
    /// over, so the copy has nodeTotalCost 2, estimatedCost 0 and no parent.
    /// </summary>
    public Node Copy()
    {
        return new Node(position, index, row, col, floor, type, dir, trigger, character, button)
        {
            tileObj = tileObj,
            triggerObj = triggerObj,
            charObj = charObj,
            buttonObj = buttonObj
        };
    }

    /// <summary>
    /// Keeps position, index, row, col and the path fields; only cell content and object references
    /// are reset.
    /// </summary>
    public void Clear()
    {
        floor = -2;
        dir = Direction.Common;
        type = NodeType.Empty;
        character = NodeCharacter.Empty;
        trigger = NodeTrigger.Empty;
        button = NodeButton.Empty;
        tileObj = null;
        charObj = null;
        triggerObj = null;
        buttonObj = null;
    }

    public void SetNodeTrigger(NodeTrigger trigger)
    {
        this.trigger = trigger;
    }

    public NodeTrigger GetNodeTrigger()
    {
        return trigger;
    }

    public void SetNodeCharacter(NodeCharacter character)
    {
        this.character = character;
    }

    public NodeCharacter GetNodeCharacter()
    {
        return character;
    }

    public void SetNodeType(NodeType nodeType)
    {
        type = nodeType;
    }

    public NodeType GetNodeType()
    {
        return type;
    }

    public void SetNodeButton(NodeButton nodeButton)
    {
        button = nodeButton;
    }

    public NodeButton GetNodeButton()
    {
        return button;
    }

    public void SetFloor(float floor)
    {
        // Mathf.Round sends halves to the even integer, so 2.5 becomes 2 and 3.5 becomes 4. The
        // constructor stores floor unrounded.
        this.floor = Mathf.Round(floor);
    }

    public float GetFloor()
    {
        return floor;
    }

    public void SetDirection(Direction dir)
    {
        this.dir = dir;
    }

    public Direction GetDirection()
    {
        return dir;
    }

    public int CompareTo(object obj)
    {
        // obj must be a Node; the cast throws for any other type.
        Node other = (Node)obj;
        if (estimatedCost < other.estimatedCost)
        {
            return -1;
        }
        if (estimatedCost > other.estimatedCost)
        {
            return 1;
        }
        return 0;
    }
}

public class PriorityQueue
{
    ArrayList nodes = new ArrayList();
    /// <summary>
    /// Holds each pushed node's index alongside nodes, for ContainsIndex lookups.
    /// </summary>
    ArrayList indexList = new ArrayList();

    public int Length
    {
        get { return nodes.Count; }
    }

    public bool Contains(object node)
    {
        return nodes.Contains(node);
    }

    /// <summary>
    /// Entries are boxed ints, so only an int argument can match.
    /// </summary>
    public bool ContainsIndex(object index)
    {
        return indexList.Contains(index);
    }

    public Node First()
    {
        if (nodes.Count > 0)
        {
            return (Node)nodes[0];
        }
        return null;
    }

    /// <summary>
    /// Pushing the same node twice stores it twice in both lists.
    /// </summary>
    public void Push(Node node)
    {
        nodes.Add(node);
        // Re-sorting after every Add keeps the lowest estimatedCost at index 0; ArrayList.Sort is
        // not stable, so nodes with equal estimates may come out in any order.
        nodes.Sort();
        indexList.Add(node.index);
    }

    public void Remove(Node node)
    {
        // Removes the first entry that is the same Node object, as Node does not override Equals,
        // and the first matching index value.
        nodes.Remove(node);
        nodes.Sort();
        indexList.Remove(node.index);
    }

    public void Clear()
    {
        nodes.Clear();
        indexList.Clear();
    }
}
