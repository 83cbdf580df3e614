/*
 * Shows a floating "+n" or "-n" cost-change label that fades while rising and then hides again.
 * Labels are reused from the changeCostTexts pool, and the pool's first entry is cloned when no
 * spare label is left. Each finished label resets itself and returns to the pool.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

using UnityEngine.U2D;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public partial class MapEditor : Singleton<MapEditor>
{
    /// <summary>
    /// plus picks the sign and i follows it, so ChangeCost(false, 3) shows "-3".
    /// </summary>
    private void ChangeCost(bool plus, int i)
    {
        int cnt = changeCostTexts.Count - 1;
        // Testing cnt > 0 keeps index 0 in the list as the template the else branch clones. With
        // three labels pooled, cnt is 2 and the label at index 2 is used.
        if (cnt > 0)
        {
            var temp = changeCostTexts[cnt];
            if (plus)
            {
                changeCostTexts[cnt].text = "+" + i;
            }
            else
            {
                changeCostTexts[cnt].text = "-" + i;
            }

            // Taking the label out before animating stops an overlapping call from grabbing the
            // same one.
            changeCostTexts.RemoveAt(cnt);
            temp.gameObject.SetActive(true);
            _manager.MyDOFade(temp, 0f, 0.5f, 0.4f);
            temp.transform.DOLocalMoveY(cameraHeight, 1f).OnComplete(() =>
            {
                temp.transform.localPosition = Vector3.zero;
                temp.color = Color.white;
                changeCostTexts.Add(temp);
                temp.gameObject.SetActive(false);
            });
        }
        else
        {
            // Once its tween completes, the clone also joins the pool, so the pool grows to the
            // most labels shown at once.
            var temp = Instantiate(changeCostTexts[0].gameObject).GetComponent<TextMeshProUGUI>();
            if (plus)
            {
                temp.text = "+" + i;
            }
            else
            {
                temp.text = "-" + i;
            }

            temp.transform.SetParent(changeCostText);
            temp.transform.localScale = changeCostTexts[0].transform.localScale;
            temp.gameObject.SetActive(true);
            _manager.MyDOFade(temp, 0f, 0.5f, 0.4f);
            temp.transform.DOLocalMoveY(cameraHeight, 1f).OnComplete(() =>
            {
                temp.transform.localPosition = Vector3.zero;
                temp.color = Color.white;
                changeCostTexts.Add(temp);
                temp.gameObject.SetActive(false);
            });
        }
    }
    
    public enum objType
    {
        Null,
        Block,
        Trigger,
    }
}
