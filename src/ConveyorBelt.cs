using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A belt tile. It carries a box that lands on it one tile along the belt (the next belt tile
/// carries it on); a hero standing on it is carried by PlayerState.Idle. The first belt also
/// starts GameManager's belt texture scroll.
/// </summary>
public class ConveyorBelt : MonoBehaviour
{
    public delegate void TutorialEvent();
    public event TutorialEvent OnConveyorBelt;

    private bool _isConveyorBelt;
    private GameManager _gameManager;
    private Node _thisNode;

    void Start()
    {
        if (Singleton<Manager>.Instance != null && !Singleton<Manager>.Instance.isEditor)
        {
            _gameManager = GameManager.Instance;
            _thisNode = GridManager.Instance.GetNode(transform.position);

            if (_gameManager.GetConveyorBeltMaterial() == null)
            {
                _gameManager.SetConveyorBeltMaterial(GetComponent<Renderer>().sharedMaterial);
                _gameManager.StartCoroutine("ConveyorBeltActive");
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (_gameManager == null)
        {
            return;
        }

        if (col.gameObject.Equals(_gameManager.mongdang) || col.gameObject.Equals(_gameManager.duckchun))
        {
            if (OnConveyorBelt != null && !_isConveyorBelt)
            {
                _isConveyorBelt = true;
                OnConveyorBelt();
            }
        }
        else if (col.collider.CompareTag("Box"))
        {
            StartCoroutine("Carry", col.collider.GetComponent<Box>());
        }
    }

    IEnumerator Carry(Box box)
    {
        // The push that brought the box here ends first.
        while (DOTween.IsTweening(box.transform))
        {
            yield return null;
        }

        // A load during that push has put the box back on another node.
        if (box.GetThisNode() != _thisNode)
        {
            yield break;
        }

        Node next = PlayerState.AutoMove.Next(_thisNode, _thisNode.GetDirection());
        // Like a push: only onto a free tile of a box-walkable type on the same floor.
        if (next == null || next.GetNodeCharacter() != NodeCharacter.Empty
            || (next.GetNodeTrigger() != NodeTrigger.Empty && next.GetNodeTrigger() != NodeTrigger.Warp)
            || (next.GetNodeType() != NodeType.Normal && next.GetNodeType() != NodeType.SlowTile && next.GetNodeType() != NodeType.WaterFloor && next.GetNodeType() != NodeType.Conveyor)
            || next.GetFloor() != _thisNode.GetFloor())
        {
            box.SetOnConveyor(false);
            yield break;
        }

        box.SetOnConveyor(true);
        box.SetIsPush(true);
        box.SetPrevNode(_thisNode);
        box.SetThisNode(next);
        box.SetRow(next.row);
        box.SetCol(next.col);
        next.SetNodeCharacter(NodeCharacter.Box);
        next.charObj = box.gameObject;

        float time = 2f / (_gameManager.moveSpeed * _gameManager.moveSpeedRate);
        box.transform.DOMoveX(next.position.x, time).SetEase(Ease.Linear);
        box.transform.DOMoveZ(next.position.z, time).SetEase(Ease.Linear).OnComplete(() =>
        {
            _thisNode.SetNodeCharacter(NodeCharacter.Empty);
            _thisNode.charObj = null;
            box.SetIsPush(false);
            box.SetOnConveyor(next.GetNodeType() == NodeType.Conveyor);
        });
    }
}
