using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A block that shuttles through the air between its start and goalPosition, one tile at a time
/// along the path AStar.FindPathMovingBlock finds at its own height. A hero that jumped onto it
/// rides along.
/// </summary>
public class MovingBlock : MonoBehaviour
{
    public Vector3 goalPosition;

    public delegate void TutorialEvent();
    public event TutorialEvent OnMovingBlockTutorial;
    private bool _isTutorial;

    private ArrayList _path;
    private Node _thisNode;
    // What the tile under the block held before the block came over it. The floor is kept, as
    // GridManager keeps it, so a hero gets on and off only by jumps.
    private NodeType _underType;
    private GameObject _underTile;

    void Start()
    {
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
        {
            _thisNode = GridManager.Instance.GetNode(transform.position);
            _underType = NodeType.Empty;
            _underTile = null;

            _path = AStar.FindPathMovingBlock(null, null, _thisNode.Copy(), GridManager.Instance.GetNode(goalPosition).Copy(), transform.position.y);
            if (_path != null && _path.Count > 1)
            {
                StartCoroutine("Shuttle");
            }
        }
    }

    /// <summary>
    /// Waits a second at each tile and turns back at either end of the path.
    /// </summary>
    IEnumerator Shuttle()
    {
        int index = 0;
        int step = 1;
        float time = 2f / GameManager.Instance.moveSpeed;

        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (index + step < 0 || index + step >= _path.Count)
            {
                step = -step;
            }
            index += step;

            Node next = GridManager.Instance.GetNode(((Node)_path[index]).index);
            GameObject rider = _thisNode.charObj;

            _thisNode.SetNodeType(_underType);
            _thisNode.tileObj = _underTile;
            _underType = next.GetNodeType();
            _underTile = next.tileObj;
            next.SetNodeType(NodeType.Moving);
            next.tileObj = gameObject;

            transform.DOMove(next.position + Vector3.up * transform.position.y, time).SetEase(Ease.Linear);

            // A hero standing on the block moves with it and keeps its mark on the block's tile.
            if (rider != null && rider.GetComponent<Player>() != null)
            {
                Player player = rider.GetComponent<Player>();
                player.SetNode(next);
                player.GetTransform().DOMove(next.position + Vector3.up * player.GetTransform().position.y, time).SetEase(Ease.Linear);

                if (OnMovingBlockTutorial != null && !_isTutorial)
                {
                    _isTutorial = true;
                    OnMovingBlockTutorial();
                }
            }

            _thisNode = next;
            yield return new WaitForSeconds(time);
        }
    }
}
