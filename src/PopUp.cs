/*
 * CloseWindow hides the pop-up by deactivating its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour {

    public void CloseWindow()
    {
        gameObject.SetActive(false);
    }

}
