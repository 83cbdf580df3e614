/*
 * Shows one entry of str, picked by the app's country code, on this object's TextMeshPro or legacy
 * Text component, using str[2] when the lookup throws. Start applies it once, and in the intro
 * scene OnEnable also reapplies it every half second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
public class TextLanguageChange : MonoBehaviour {
    private Text _text;
    private TextMeshProUGUI _textTextMesh;
    /// <summary>
    /// Indexed by the int value of countryCode; index 2 is the fallback, so it needs at least three
    /// entries.
    /// </summary>
    public string[] str = new string[4];
    // Use this for initialization
    void Start () {
        try{
            _textTextMesh = GetComponent<TextMeshProUGUI>();
        }catch {
        }
        try{
            _text = GetComponent<Text>();
        }catch{
        }
        if(Singleton<User>.Instance != null){
            if(_textTextMesh != null){
                try{
                // An out-of-range code or a missing singleton throws here and falls to str[2].
                _textTextMesh.text = str[(int)Singleton<AppInfomation>.Instance.countryCode];
                }catch{
                    _textTextMesh.text = str[2];
                }
            }else if(_text != null){
                try{
                _text.text = str[(int)Singleton<AppInfomation>.Instance.countryCode];
                }catch{
                    _text.text = str[2];
                }
            }
        }

    }
    void OnEnable()
    {
        // OnEnable runs before Start, so the loop's first pass finds both components null.
        if (SceneManager.GetActiveScene().name != "001_Intro") return;
        StartCoroutine("CheckLanguage");
    }

    IEnumerator CheckLanguage()
    {
        if(_textTextMesh != null){
            try{
            _textTextMesh.text = str[(int)Singleton<AppInfomation>.Instance.countryCode];
            }catch{
                _textTextMesh.text = str[2];
            }
        }else if(_text != null){
            try{
            _text.text = str[(int)Singleton<AppInfomation>.Instance.countryCode];
            }catch{
                _text.text = str[2];
            }
        }
        yield return new WaitForSeconds(0.5f);
        // Each pass starts a fresh coroutine by name, so refreshing continues while the object
        // stays active.
        StartCoroutine("CheckLanguage");
    }
}
