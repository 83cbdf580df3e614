using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A floor tile that falls dropTime seconds after a hero first steps on it. Its node is no longer
/// a floor, and whoever stands on it falls with it.
/// </summary>
public class DropTile : MonoBehaviour
{
    public float dropTime = 5f;

    private bool _isDrop;

    void OnCollisionEnter(Collision col)
    {
        if (!_isDrop && (col.gameObject.Equals(GameManager.Instance.mongdang) || col.gameObject.Equals(GameManager.Instance.duckchun)))
        {
            _isDrop = true;
            StartCoroutine("Drop");
        }
    }

    IEnumerator Drop()
    {
        yield return new WaitForSeconds(dropTime);

        Node node = GridManager.Instance.GetNode(transform.position);
        node.SetNodeType(NodeType.Empty);
        node.SetFloor(-2);
        node.tileObj = null;

        transform.DOMoveY(transform.position.y - 10, 1f).SetEase(Ease.InQuad).OnComplete(() => gameObject.SetActive(false));

        if (node.charObj != null && node.charObj.GetComponent<Player>() != null)
        {
            node.charObj.GetComponent<Player>().ChangeToDie();
        }
    }
}
