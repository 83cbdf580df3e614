/*
 * Base behaviour for a story section: it scales the layout to the screen and plays the opening
 * fades. It shows story or title text, with an optional talk box pinned above a world object, and
 * tweens a character's jump with sounds. Skip leads out to the loading scene. The black board
 * image is the shared curtain, so FadeIn, FadeOut and Open all tween its alpha. _gameManager,
 * rateW, rateH and _sectionTransform are not assigned here and must be set before SetLayout or
 * ShowText run.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SectionStory : MonoBehaviour
{
    protected GameManager _gameManager;
    public Image blackBoard;
    public Image[] characterImage;
    public CanvasGroup openGroup;
    public CanvasGroup storyTextGroup;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI text;
    public TextMeshProUGUI sectionText;
    protected Transform _textTransform;
    protected Transform _titleTransform;
    protected Transform _sectionTransform;
    public Transform _titleBackGroundTransform;
    public Transform _underTranform;

    protected Vector2 _textBackgroundStartPosition;
    protected Vector2 _textStartPosition;
    protected Vector2 _titleStartPosition;
    protected Vector2 _titleBackgroundStartPosition;

    public GameObject talkBox;
    public Transform skipButton;
    public Transform loadingImage;

    /// <summary>
    /// Width and height ratios that turn screen pixels into this canvas's local units. SetLayout
    /// and the talk box placement in ShowText both use them.
    /// </summary>
    protected float rateW;
    protected float rateH;

    public GameObject[] stepObj;
    public GameObject[] talkTarget;

    /// <summary>
    /// Once set, Skip ignores further calls. This stops a second scene load from starting.
    /// </summary>
    protected bool skip;
    protected int touchCount;

    protected void SetLayout()
    {
        _sectionTransform.localScale = new Vector3(rateW, rateH, 1);
        // Only the Y scale is multiplied by the screen rate. Open later tweens it back to 1.
        _underTranform.localScale = new Vector3(_underTranform.localScale.x, _underTranform.localScale.y * Singleton<Manager>.Instance.screenRate, 1);

    }

    protected IEnumerator Open()
    {
        // The alpha is forced in OnComplete so the board ends fully clear even if the tween ends
        // short.
        blackBoard.DOFade(0, 2).OnComplete(() => {
            blackBoard.color = new Color(blackBoard.color.r, blackBoard.color.g, blackBoard.color.b, 0);
        });
        // This waits 0.5 s past the 2 s board fade, so the opening group fades only after the
        // scene is visible.
        yield return new WaitForSeconds(2.5f);
        openGroup.DOFade(0, 2).OnComplete(() => {
            openGroup.alpha = 0;
        });
        _underTranform.DOScaleY(1, 1);
    }

    protected void FadeOut()
    {
        // Earlier board tweens are killed first so an unfinished fade cannot fight this one. Open
        // does not do this.
        DOTween.Kill(blackBoard);
        blackBoard.DOFade(1, 1).OnComplete(() => {
            blackBoard.color = new Color(blackBoard.color.r, blackBoard.color.g, blackBoard.color.b, 1);
        });
    }
    protected void FadeIn()
    {
        DOTween.Kill(blackBoard);
        blackBoard.DOFade(0, 1).OnComplete(() => {
            blackBoard.color = new Color(blackBoard.color.r, blackBoard.color.g, blackBoard.color.b, 0);
        });
    }

    public void Skip()
    {
        if (skip == false)
        {
            skip = true;
            // This halts Open or any other running coroutine on this behaviour before leaving the
            // scene.
            StopAllCoroutines();
            StartCoroutine("SkipCoroutine");
        }
    }

    private IEnumerator SkipCoroutine()
    {
        FadeOut();
        loadingImage.gameObject.SetActive(true);
        skipButton.gameObject.SetActive(false);
        Singleton<GameManager>.Instance.SendMessage("UIOff");
        // The wait matches FadeOut's 1 s tween, so the screen is black before loading starts.
        yield return new WaitForSeconds(1);
        AsyncOperation async = SceneManager.LoadSceneAsync(Singleton<Manager>.Instance.loadingSceneName);
        //로딩이 완료될 때까지 대기
        while (!async.isDone)
        {
            yield return true;
        }
    }

    /// <summary>
    /// isback has an effect only for non-title text. The talk box is shown when target is non-null
    /// and hidden otherwise.
    /// </summary>
    protected void ShowText(string txt, GameObject target, int line = 1, bool isback = false , bool isTitle = false, float width = 2.5f)
    {
        if (isback == true)
        {
            if (isTitle == false)
            {
                SetBackgroundScale(line, width);
            }
        }
        if (isTitle == false)
        {
            // The group fades in only from exactly zero, so a group that is mid-fade is left
            // alone.
            if (storyTextGroup.alpha == 0)
            {
                storyTextGroup.DOFade(1, 0.5f).OnComplete(() => { storyTextGroup.alpha = 1; });
            }
        }

        if (isTitle == false)
        {
            text.text = txt;
        }
        else
        {
            titleText.text = txt;
        }

        if (target != null)
        {
            // This turns the target's screen point into an offset from the screen centre. For
            // example, on a 1920x1080 screen a point at (1440, 540) gives (480, 0).
            Vector3 pos = _gameManager.mainCam.WorldToScreenPoint(target.transform.position) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
            // The offset is scaled into canvas units and lifted 100 units. With rateW 0.5 the
            // (480, 0) offset becomes (240, 100).
            talkBox.transform.localPosition = Vector3.Scale(pos, new Vector3(rateW, rateH, 0)) + (Vector3.up * 100f);
            talkBox.SetActive(true);
        }
        else
        {
            talkBox.SetActive(false);
        }
    }
        
        
    private void SetBackgroundScale(int lineCount, float width)
    {
        if (lineCount == 1)
        {
           
        }
        else if (lineCount == 2)
        {

        }
        else if (lineCount == 3)
        {

        }
    }

    private void SetTitleBackgroundScale(int lineCount, float width)
    {
        if (lineCount == 1)
        {
            // The height is 2.5 per line, from 2.5 for one line to 10 for four. Any other count
            // leaves the scale unchanged.
            _titleBackGroundTransform.localScale = new Vector3(1, 2.5f,  1);
        }
        else if (lineCount == 2)
        {
            _titleBackGroundTransform.localScale = new Vector3(1, 5f, 1);
        }
        else if (lineCount == 3)
        {
            _titleBackGroundTransform.localScale = new Vector3(1, 7.5f, 1);
        }
        else if (lineCount == 4)
        {
            _titleBackGroundTransform.localScale = new Vector3(1, 10f, 1);
        }
    }

    protected void HideText()
    {
        if (storyTextGroup.alpha != 0)
        {
            storyTextGroup.DOFade(0, 0.5f).OnComplete(() => { storyTextGroup.alpha = 0; });
        }
        // The talk box hides at once, while the text group fades over 0.5 s.
        talkBox.SetActive(false);
    }

    protected void Jump(Character player, Direction _dir)
    {
        JumpStart();

        if (player.anim.GetBool("Run") == false)
        {
            player.anim.CrossFade("Run", 0.1f);
            player.anim.SetBool("Run", true);
        }
        // The starting height is captured before any tween so the arc and the fall are measured
        // from it.
        float y = player.GetTransform().position.y;
        if (_dir == Direction.Up)
        {
            player.GetTransform().DOMoveZ(player.GetTransform().position.z + 2, 0.5f).SetEase(Ease.Linear);
            // Rising 1 unit in 0.25 s and yoyoing back takes 0.5 s, matching the 2-unit horizontal
            // move.
            player.GetTransform().DOMoveY(y + 1, 0.25f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() => 
            {
                // The character then falls to y = -2 at 6 units per second. From y = 1 that is 3
                // units in 0.5 s. JumpEnd's sound plays as the fall begins.
                player.GetTransform().DOMoveY(-2, (y + 2) / 6).SetEase(Ease.Linear);
                JumpEnd();
            });
        }
        else if (_dir == Direction.Back)
        {
            player.GetTransform().DOMoveZ(player.GetTransform().position.z - 2, 0.5f).SetEase(Ease.Linear);
            player.GetTransform().DOMoveY(y + 1, 0.25f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() => 
            {
                player.GetTransform().DOMoveY(-2, (y + 2) / 6).SetEase(Ease.Linear);
                JumpEnd();
            });
        }
        else if (_dir == Direction.Right)
        {
            player.GetTransform().DOMoveX(player.GetTransform().position.x + 2, 0.5f).SetEase(Ease.Linear);
            player.GetTransform().DOMoveY(y + 1, 0.25f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() =>
            {
                player.GetTransform().DOMoveY(-2, (y + 2) / 6).SetEase(Ease.Linear);
                JumpEnd();
            });
        }
        else if (_dir == Direction.Left)
        {
            player.GetTransform().DOMoveX(player.GetTransform().position.x - 2, 0.5f).SetEase(Ease.Linear);
            player.GetTransform().DOMoveY(y + 1, 0.25f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() =>
            {
                player.GetTransform().DOMoveY(-2, (y + 2) / 6).SetEase(Ease.Linear);
                JumpEnd();
            });
        }
    }

    void JumpStart()
    {
        // Any exception from the sound lookup is swallowed, so a sound failure never stops the
        // jump.
        try
        {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.jumpStart);
        }
        catch
        {

        }
    }

    void JumpEnd()
    {
        try
        {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.jumpEnd);
        }
        catch
        {

        }
    }
}
