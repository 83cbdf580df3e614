using UnityEngine;

public class GolemAnima : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Needs a legacy Animation component holding a clip named "Take 001".
		GetComponent<Animation>().Play("Take 001");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
