/*
 * Acts as a one-shot floor button: when the mongdang or duckchun object enters, it removes itself
 * from its grid node, clears the trigger on each linked Property tile's node, fades their
 * highlights and deactivates them 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ErasePropertyButton : MonoBehaviour {

    public Property[] prop;

    private Node _thisNode;
    private bool _isEnabled = true;
	
	void Start () {
	    // Only runs when the array is null or empty; tiles assigned in the inspector are kept
	    // as they are.
	    if(prop == null || prop.Length == 0)
        {
            prop = transform.GetChild(0).GetComponents<Property>();
        }

	    _thisNode = Singleton<GridManager>.Instance.GetNode(transform.position);
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.Equals(Singleton<GameManager>.Instance.mongdang) || col.gameObject.Equals(Singleton<GameManager>.Instance.duckchun))
        {
            if (prop != null && _isEnabled)
            {
                StartCoroutine("Erase");
            }
        }
    }

    private IEnumerator Erase()
    {
        try
        {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.eraseProperty);
        }
        catch { }

        // Disabled first so entries during the wait start no second erase; node changes apply at
        // once while the objects fade.
        _isEnabled = false;

        _thisNode.buttonObj = null;
        _thisNode.SetNodeButton(NodeButton.Empty);

        for (int i = 0; i < prop.Length; i++)
        {
            prop[i].GetHighlight().OffAlphaTween();
            prop[i].GetThisNode().triggerObj = null;
            prop[i].GetThisNode().SetNodeTrigger(NodeTrigger.Empty);
        }

        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < prop.Length; i++)
        {
            prop[i].gameObject.SetActive(false);
        }
    }
}
