/*
 * Shows an animated ellipsis in the text: every half second one dot is added, and after three dots
 * it resets to empty.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class TalkBox : MonoBehaviour {
    public TextMeshProUGUI text;
    private string talkString;
    private int index;

    void OnEnable() {
        index = 0;
        talkString = string.Empty;
        text.text = talkString;
        StartCoroutine("Talk");
    }

    void Disable() {
        index = 0;
        talkString = string.Empty;
        text.text = talkString;
        StopCoroutine("Talk");
    }

    IEnumerator Talk() {
        yield return new WaitForSeconds(0.5f);

        if(index < 3) {
            talkString += ".";
            index = index + 1;
        } else {
            talkString = string.Empty;
            index = 0;
        }

        text.text = talkString;
        // Talk starts a new copy of itself by name instead of looping, so StopCoroutine("Talk")
        // halts the chain.
        StartCoroutine("Talk");
    }
}
