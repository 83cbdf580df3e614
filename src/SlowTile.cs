/*
 * Slows anything that collides with the tile. The two player characters get half of moveSpeed
 * times moveSpeedRate, penguins get 0.25 of moveSpeed and golems 0.1575. SlowTileExit waits a
 * second, then restores the normal speed: the full rate for the characters, 0.75 for penguins and
 * 0.315 for golems.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SlowTile : MonoBehaviour {
    private GameManager _gameManager;

	void Start () {
        _gameManager = Singleton<GameManager>.Instance;
	}

    void OnCollisionEnter(Collision col)
    {
        // The player characters are matched by object; penguins and golems are matched by collider
        // tag.
        if (col.gameObject.Equals(_gameManager.mongdang))
        {
            _gameManager.mongdangClass.SetOnSlowTile(true);
            _gameManager.mongdangClass.SetMoveSpeed(_gameManager.moveSpeed * _gameManager.moveSpeedRate * 0.5f);
        }
        else if (col.gameObject.Equals(_gameManager.duckchun))
        {
            _gameManager.duckchunClass.SetOnSlowTile(true);
            _gameManager.duckchunClass.SetMoveSpeed(_gameManager.moveSpeed * _gameManager.moveSpeedRate * 0.5f);
        }
        else if (col.collider.CompareTag("PenguinA") || col.collider.CompareTag("PenguinB"))
        {
            col.collider.GetComponent<PenguinAB>().SetOnSlowTile(true);
            col.collider.GetComponent<PenguinAB>().SetMoveSpeed(_gameManager.moveSpeed * 0.25f);
        }
        else if (col.collider.CompareTag("PenguinC"))
        {
            col.collider.GetComponent<PenguinC>().SetOnSlowTile(true);
            col.collider.GetComponent<PenguinC>().SetMoveSpeed(_gameManager.moveSpeed * 0.25f);
        }
        else if (col.collider.CompareTag("Golem"))
        {
            col.collider.GetComponent<Golem>().SetOnSlowTile(true);
            // The golem's speed is half of its restored 0.315; the extra true argument is passed
            // here and on restore.
            col.collider.GetComponent<Golem>().SetMoveSpeed(_gameManager.moveSpeed * 0.1575f, true);
        }
    }

    IEnumerator SlowTileExit(GameObject obj)
    {
        // After the one-second delay, the flag and current node are checked. A body that has moved
        // onto another slow tile keeps its slow speed.
        yield return new WaitForSeconds(1);
        if (obj.Equals(_gameManager.mongdang)
            && _gameManager.mongdangClass.GetOnSlowTile()
            && _gameManager.mongdangClass.curPlayerNode.GetNodeType() != NodeType.SlowTile)
        {
            _gameManager.mongdangClass.SetOnSlowTile(false);
            _gameManager.mongdangClass.SetMoveSpeed(_gameManager.moveSpeed * _gameManager.moveSpeedRate);
        }
        else if (obj.Equals(_gameManager.duckchun)
            && _gameManager.duckchunClass.GetOnSlowTile()
            && _gameManager.duckchunClass.curPlayerNode.GetNodeType() != NodeType.SlowTile)
        {
            _gameManager.duckchunClass.SetOnSlowTile(false);
            _gameManager.duckchunClass.SetMoveSpeed(_gameManager.moveSpeed * _gameManager.moveSpeedRate);
        }
        else if (obj.CompareTag("PenguinA") || obj.CompareTag("PenguinB"))
        {
            PenguinAB tempClass = obj.GetComponent<PenguinAB>();
            if (tempClass.GetOnSlowTile()
                && tempClass.curPenguinNode.GetNodeType() != NodeType.SlowTile)
            {
                obj.GetComponent<PenguinAB>().SetOnSlowTile(false);
                // 0.75 of moveSpeed is three times the 0.25 slow speed.
                obj.GetComponent<PenguinAB>().SetMoveSpeed(_gameManager.moveSpeed * 0.75f);
            }
        }
        else if (obj.CompareTag("PenguinC"))
        {
            PenguinC tempClass = obj.GetComponent<PenguinC>();
            if (tempClass.GetOnSlowTile()
                && tempClass.curPenguinNode.GetNodeType() != NodeType.SlowTile)
            {
                obj.GetComponent<PenguinC>().SetOnSlowTile(false);
                obj.GetComponent<PenguinC>().SetMoveSpeed(_gameManager.moveSpeed * 0.75f);
            }
        }
        else if (obj.CompareTag("Golem")
            && obj.GetComponent<Golem>().GetOnSlowTile())
        {
            Golem tempClass = obj.GetComponent<Golem>();
            if (tempClass.GetOnSlowTile() &&
                tempClass.GetCurNode().GetNodeType() != NodeType.SlowTile)
            {
                obj.GetComponent<Golem>().SetOnSlowTile(false);
                obj.GetComponent<Golem>().SetMoveSpeed(_gameManager.moveSpeed * 0.315f, true);
            }
        }
    }
}
