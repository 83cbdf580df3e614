/*
 * Records the grid node under the object at Start and exposes it alongside a serialized Highlight.
 */
using UnityEngine;

public class Property : MonoBehaviour {

	Node _thisNode;

	[SerializeField] Highlight _highlight;

    public Node GetThisNode ()
	{
		return _thisNode;
	}

	public Highlight GetHighlight()
	{
		return _highlight;
	}

	void Start ()
	{
		_thisNode = GridManager.Instance.GetNode(this.transform.position);
	}
}
