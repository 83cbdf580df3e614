/*
 * Runs A* searches over nodes supplied by the GridManager singleton. The four public entry points
 * differ only in which GridManager neighbour method supplies candidate moves. Each search clears
 * or creates the two PriorityQueue lists and seeds the open list with start. It then repeatedly
 * takes the open list's first node, stops when that node's position matches the goal, and
 * otherwise scores unseen neighbours before moving the node to the closed list. Scores and parent
 * links are written straight onto the Node objects, so those nodes carry that state into later
 * searches. A found goal becomes a start-to-goal ArrayList built from parent links, and an
 * exhausted open list yields null.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class AStar
{

    /// <summary>
    /// Walks parent links from the reached node until a parent is null, adding the GridManager's
    /// node for each index, then reverses the list so index 0 is the start. For a chain
    /// goal→B→start, the list is built as goal, B, start and returned as start, B, goal.
    /// </summary>
    static System.Collections.ArrayList CalculatePath(Node node)
    {
        System.Collections.ArrayList list = new System.Collections.ArrayList();

        while (node != null)
        {
            Node nodePath = Singleton<GridManager>.Instance.GetNode(node.index);
            list.Add(nodePath);
            node = node.parent;
        }
        list.Reverse();

        return list;
    }

    /// <summary>
    /// Straight-line distance, used both as the cost of one step between neighbours and as the
    /// remaining-cost guess to the goal; from (0,0,0) to (3,4,0) it is 5.
    /// </summary>
    static float HeuristicEstimateCost(Node curNode, Node goalNode)
    {
        Vector3 vecCost = curNode.position - goalNode.position;
        return vecCost.magnitude;
    }

    /// <summary>
    /// A null queue is replaced by a new local one; parameters are passed by value, so the caller's
    /// variable stays null and cannot see these lists afterwards.
    /// </summary>
    public static System.Collections.ArrayList FindPath(PriorityQueue openList, PriorityQueue closedList, Node start, Node goal)
    {
        if (openList == null)
        {
            openList = new PriorityQueue();
        }
        else
        {
            openList.Clear();
        }

        openList.Push(start); //A*의 OpenList에 넣는다

        start.nodeTotalCost = 0.0f; //시작 노드이므로 비용이 0
        // estimatedCost holds the full f = g + h value, so for start, with g = 0, it is just the
        // distance to the goal.
        start.estimatedCost = HeuristicEstimateCost(start, goal);

        if (closedList == null)
        {
            closedList = new PriorityQueue();
        }
        else
        {
            closedList.Clear();
        }

        Node node = null;


        // The open list holds start when the loop begins, so the loop runs at least once and node
        // is non-null after it.
        while (openList.Length != 0)
        {
            node = openList.First();//가장 첫번째 원소를 선택

            // The goal test uses Unity's Vector3 equality, which tolerates tiny float differences,
            // so a different Node object at the goal's position still ends the search.
            if (node.position == goal.position)
            {
                return CalculatePath(node);
            }

            ArrayList neighbours = new ArrayList();
            // GetNeighbours fills the fresh list in place for this node only.
            Singleton<GridManager>.Instance.GetNeighbours(node, neighbours, goal);

            for (int i = 0; i < neighbours.Count; i++)
            {
                Node neighbour = (Node)neighbours[i];

                // Only nodes in neither list are scored, so a node's cost and parent are set once,
                // when it is first discovered, and a later route to it does not change them.
                if (!closedList.ContainsIndex(neighbour.index) && !openList.ContainsIndex(neighbour.index))
                {
                    float cost = HeuristicEstimateCost(node, neighbour);
                    float totalCost = node.nodeTotalCost + cost;
                    float neighbourEstimatedCost = HeuristicEstimateCost(neighbour, goal);

                    neighbour.nodeTotalCost = totalCost;
                    neighbour.parent = node;
                    // With node at g = 2, a neighbour 1 unit away and that neighbour 3 units from
                    // the goal, nodeTotalCost becomes 3 and estimatedCost 3 + 3 = 6.
                    neighbour.estimatedCost = totalCost + neighbourEstimatedCost;

                    openList.Push(neighbour);
                }
            }

            // Once the node is in the closed list, the ContainsIndex check keeps it from being
            // pushed onto the open list again.
            closedList.Push(node);
            openList.Remove(node);
        }

        // Leaving the loop means every node taken failed the goal test above, so this branch
        // returns null when the goal cannot be reached.
        if (node.position != goal.position)
        {
            return null;
        }

        openList.Clear();
        closedList.Clear();
        return CalculatePath(node);
    }

    public static System.Collections.ArrayList FindPathPenguin(PriorityQueue openList, PriorityQueue closedList, Node start, Node goal)
    {
        if (openList == null)
        {
            openList = new PriorityQueue();
        }
        else
        {
            openList.Clear();
        }

        openList.Push(start); //A*의 OpenList에 넣는다

        start.nodeTotalCost = 0.0f; //시작 노드이므로 비용이 0
        start.estimatedCost = HeuristicEstimateCost(start, goal);

        if (closedList == null)
        {
            closedList = new PriorityQueue();
        }
        else
        {
            closedList.Clear();
        }

        Node node = null;


        while (openList.Length != 0)
        {
            node = openList.First();//가장 첫번째 원소를 선택

            if (node.position == goal.position)
            {
                return CalculatePath(node);
            }

            ArrayList neighbours = new ArrayList();

            // Only this neighbour source differs from FindPath; scoring, closing and the return
            // rules are the same.
            Singleton<GridManager>.Instance.GetNeighboursPenguin(node, neighbours, goal);

            for (int i = 0; i < neighbours.Count; i++)
            {
                Node neighbour = (Node)neighbours[i];

                if (!closedList.ContainsIndex(neighbour.index) && !openList.ContainsIndex(neighbour.index))
                {
                    float cost = HeuristicEstimateCost(node, neighbour);
                    float totalCost = node.nodeTotalCost + cost;
                    float neighbourEstimatedCost = HeuristicEstimateCost(neighbour, goal);

                    neighbour.nodeTotalCost = totalCost;
                    neighbour.parent = node;
                    neighbour.estimatedCost = totalCost + neighbourEstimatedCost;

                    openList.Push(neighbour);
                }
            }

            closedList.Push(node);
            openList.Remove(node);
        }

        if (node.position != goal.position)
        {
            return null;
        }

        openList.Clear();
        closedList.Clear();
        return CalculatePath(node);
    }

    //골렘의 경우 낙사점이 없으므로 낙사점을 무시한다
    public static System.Collections.ArrayList FindPathGolem(PriorityQueue openList, PriorityQueue closedList, Node start, Node goal)
    {
        if (openList == null)
        {
            openList = new PriorityQueue();
        }
        else
        {
            openList.Clear();
        }

        openList.Push(start); //A*의 OpenList에 넣는다

        start.nodeTotalCost = 0.0f; //시작 노드이므로 비용이 0
        start.estimatedCost = HeuristicEstimateCost(start, goal);

        if (closedList == null)
        {
            closedList = new PriorityQueue();
        }
        else
        {
            closedList.Clear();
        }

        Node node = null;


        while (openList.Length != 0)
        {
            node = openList.First();//가장 첫번째 원소를 선택

            if (node.position == goal.position)
            {
                return CalculatePath(node);
            }

            ArrayList neighbours = new ArrayList();

            // Only this neighbour source differs from FindPath; scoring, closing and the return
            // rules are the same.
            Singleton<GridManager>.Instance.GetNeighboursGolem(node, neighbours, goal);

            for (int i = 0; i < neighbours.Count; i++)
            {
                Node neighbour = (Node)neighbours[i];

                if (!closedList.ContainsIndex(neighbour.index) && !openList.ContainsIndex(neighbour.index))
                {
                    float cost = HeuristicEstimateCost(node, neighbour);
                    float totalCost = node.nodeTotalCost + cost;
                    float neighbourEstimatedCost = HeuristicEstimateCost(neighbour, goal);

                    neighbour.nodeTotalCost = totalCost;
                    neighbour.parent = node;
                    neighbour.estimatedCost = totalCost + neighbourEstimatedCost;

                    openList.Push(neighbour);
                }
            }

            closedList.Push(node);
            openList.Remove(node);
        }

        if (node.position != goal.position)
        {
            return null;
        }

        openList.Clear();
        closedList.Clear();
        return CalculatePath(node);
    }


    //이동 블록에 대해 전체 노드의 정보를 가져오므로
    //floor에 대해 그 값보다 큰 경우에만 체크하도록 한다
    public static System.Collections.ArrayList FindPathMovingBlock(PriorityQueue openList, PriorityQueue closedList, Node start, Node goal, float floor)
    {
        if (openList == null)
        {
            openList = new PriorityQueue();
        }
        else
        {
            openList.Clear();
        }

        openList.Push(start); //A*의 OpenList에 넣는다

        start.nodeTotalCost = 0.0f; //시작 노드이므로 비용이 0
        start.estimatedCost = HeuristicEstimateCost(start, goal);

        if (closedList == null)
        {
            closedList = new PriorityQueue();
        }
        else
        {
            closedList.Clear();
        }

        Node node = null;


        while (openList.Length != 0)
        {
            node = openList.First();//가장 첫번째 원소를 선택

            if (node.position == goal.position)
            {
                return CalculatePath(node);
            }

            ArrayList neighbours = new ArrayList();
            // floor is passed unchanged to GetNeighboursMoving; this method does not read it
            // itself.
            Singleton<GridManager>.Instance.GetNeighboursMoving(node, neighbours, goal, floor);

            for (int i = 0; i < neighbours.Count; i++)
            {
                Node neighbour = (Node)neighbours[i];

                if (!closedList.ContainsIndex(neighbour.index) && !openList.ContainsIndex(neighbour.index))
                {
                    float cost = HeuristicEstimateCost(node, neighbour);
                    float totalCost = node.nodeTotalCost + cost;
                    float neighbourEstimatedCost = HeuristicEstimateCost(neighbour, goal);

                    neighbour.nodeTotalCost = totalCost;
                    neighbour.parent = node;
                    neighbour.estimatedCost = totalCost + neighbourEstimatedCost;

                    openList.Push(neighbour);
                }
            }

            closedList.Push(node);
            openList.Remove(node);
        }

        if (node.position != goal.position)
        {
            return null;
        }

        openList.Clear();
        closedList.Clear();
        return CalculatePath(node);
    }
}
