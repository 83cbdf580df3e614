/*
 * Drives a tutorial panel with three tabs: characters, blocks and triggers. Each tab has a list of
 * entries, each entry with a background highlight and a matching page. ClickTab shows one list.
 * Each entry handler clears every highlight and hides every page in all three categories, then
 * highlights and shows the chosen index, so at most one entry and one page are visible at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBook : MonoBehaviour {

    public GameObject characterList;
    public GameObject blockList;
    public GameObject triggerList;

    /// <summary>
    /// The click handlers use a single index for both arrays, so background i must match page i
    /// within each category.
    /// </summary>
    public Image[] characterBackGround;
    public Image[] blockBackGround;
    public Image[] triggerBackGround;

    public GameObject[] characterPages;
    public GameObject[] blockPages;
    public GameObject[] triggerPages;

    /// <summary>
    /// The unselected colour keeps white RGB but has alpha 0, so unselected backgrounds become
    /// invisible rather than recoloured.
    /// </summary>
    Color selectColor = new Color (1, 1, 1, 1);
    Color unSelectColor = new Color (1, 1, 1, 0);

    /// <summary>
    /// Values outside 0 to 2 leave all three lists as they were.
    /// </summary>
    public void ClickTab(int i)
    {
        switch (i) {
            case 0:
                characterList.SetActive (true);
                blockList.SetActive (false);
                triggerList.SetActive (false);
                break;
            case 1:
                characterList.SetActive (false);
                blockList.SetActive (true);
                triggerList.SetActive (false);
                break;
            case 2:
                characterList.SetActive (false);
                blockList.SetActive (false);
                triggerList.SetActive (true);
                break;
            default:
                break;
        }
    }

    public void ClickCharacter(int index)
    {
        // Resets all three categories, not just characters, so switching over from a block or
        // trigger entry leaves no stale highlight or page.
        for (int i = 0; i < characterBackGround.Length; i++) {
            characterBackGround [i].color = unSelectColor;
        }

        for (int i = 0; i < blockBackGround.Length; i++) {
            blockBackGround [i].color = unSelectColor;
        }

        for (int i = 0; i < triggerBackGround.Length; i++) {
            triggerBackGround [i].color = unSelectColor;
        }

        // An out-of-range index throws here, after the resets have already run, which leaves
        // nothing highlighted and the pages untouched.
        characterBackGround [index].color = selectColor;

        for (int i = 0; i < characterPages.Length; i++) {
            characterPages[i].SetActive (false);
        }

        for (int i = 0; i < blockPages.Length; i++) {
            blockPages[i].SetActive (false);
        }

        for (int i = 0; i < triggerPages.Length; i++) {
            triggerPages[i].SetActive (false);
        }
            characterPages [index].SetActive (true);
    }

    public void ClickBlock(int index)
    {
        for (int i = 0; i < characterBackGround.Length; i++) {
            characterBackGround [i].color = unSelectColor;
        }

        for (int i = 0; i < blockBackGround.Length; i++) {
            blockBackGround [i].color = unSelectColor;
        }

        for (int i = 0; i < triggerBackGround.Length; i++) {
            triggerBackGround [i].color = unSelectColor;
        }

        // Same reset-then-select pattern as ClickCharacter, applied to the block arrays.
        blockBackGround [index].color = selectColor;

        for (int i = 0; i < characterPages.Length; i++) {
            characterPages[i].SetActive (false);
        }

        for (int i = 0; i < blockPages.Length; i++) {
            blockPages[i].SetActive (false);
        }

        for (int i = 0; i < triggerPages.Length; i++) {
            triggerPages[i].SetActive (false);
        }

        blockPages [index].SetActive (true);
    }

    public void ClickTrigger(int index)
    {
        for (int i = 0; i < characterBackGround.Length; i++) {
            characterBackGround [i].color = unSelectColor;
        }

        for (int i = 0; i < blockBackGround.Length; i++) {
            blockBackGround [i].color = unSelectColor;
        }

        for (int i = 0; i < triggerBackGround.Length; i++) {
            triggerBackGround [i].color = unSelectColor;
        }

        triggerBackGround [index].color = selectColor;

        for (int i = 0; i < characterPages.Length; i++) {
            characterPages[i].SetActive (false);
        }

        for (int i = 0; i < blockPages.Length; i++) {
            blockPages[i].SetActive (false);
        }

        for (int i = 0; i < triggerPages.Length; i++) {
            triggerPages[i].SetActive (false);
        }

        triggerPages [index].SetActive (true);
        //scroll 이슈 해결 시키는 코드
        try {
            // The toggle depends on this page hierarchy: the third child, then its first child
            // twice. If that path is missing, GetChild throws and the catch leaves the page shown
            // without the toggle.
            if(triggerPages[index].GetComponentInChildren<ScrollRect> () != null)
            {
                GameObject temp = triggerPages [index].transform.GetChild (2).
                    GetChild (0).GetChild (0).gameObject;
                // Deactivating and then reactivating the object runs its components' OnDisable and
                // OnEnable, which re-initialises the content under the scroll view.
                temp.SetActive (false);
                temp.SetActive (true);
               
            }
        } catch {
        }
    }
}
