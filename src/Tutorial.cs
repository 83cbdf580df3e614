/*
 * Drives a tutorial overlay: a caption, a background panel sized to the number of text lines, and
 * a step counter that subclasses use to sequence their steps. Init must run before
 * PositionSetting, TextOn or SetBackgroundScale, because it computes the rateW and rateH scale
 * factors those use. Init sets the step to -1, StartTutorial sets it to 0, and each TextOff
 * advances it by one. Subclasses override GoStep, the highlight methods and the event hooks, and
 * can use NextStep or TutorialExitStep to act after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class Tutorial : Singleton<Tutorial>
{
    [HideInInspector]
    public Image _background;
    [HideInInspector]
    public Transform _backgroundTransform;
    [HideInInspector]
    public TMPro.TextMeshProUGUI _text;
    protected GameManager _gameManager;
    Transform _textTransform;
    protected int _stepNumber;
    protected float rateW;
    protected float rateH;

    public virtual void RegisterEvent()
    {
    }
    public virtual void RelieveEvent()
    {
    }
    public virtual void GoStep()
    {
        Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.tutorialPopUp);
        Pingpong();
    }

    public virtual void OnHighlight(string name)
    {
    }
    public virtual void OffHighlight()
    {
    }
    public void Init()
    {
        _gameManager = Singleton<GameManager>.Instance;
        _stepNumber = -1;
        _gameManager._tutorial = this;
        // Ratio of Manager's screen size to the real screen. It scales the caption and the panel
        // so they keep their layout across resolutions.
        rateW = Singleton<Manager>.Instance.screenWidth / Screen.width;
        rateH = Singleton<Manager>.Instance.screenHeight / Screen.height;

    }
    public void PositionSetting()
    {
        _textTransform = _text.transform;
        _textTransform.localScale = new Vector3(rateW, rateH, 1f);
    }

    public int GetStepNumber()
    {
        return _stepNumber;
    }
    public void StartTutorial()
    {
        _stepNumber = 0;
    }
    protected IEnumerator TutorialExitStep()
    {
        yield return new WaitForSeconds(3f);
        ExitStep();
    }
    public void ExitStep()
    {
        OffHighlight();
        TextOff();
    }

    public void TextOn(string text, int lineCount)
    {
        // Alpha 1 shows the panel and alpha 0 in TextOff hides it, so the panel object is never
        // deactivated.
        _background.color = new Color(1f, 1f, 1f, 1f);
        _text.text = text;
        SetBackgroundScale(lineCount);
    }
    public void TextOff()
    {
        _background.color = new Color(1f, 1f, 1f, 0f);
        _text.text = "";
        // Dismissing a caption is what advances the step, so every ExitStep moves the tutorial
        // forward by exactly one.
        _stepNumber++;
    }
    protected void SetBackgroundScale(int lineCount)
    {
        // Only heights for 1 to 6 lines are defined, and any other count leaves the current scale
        // as it is. For example, 3 lines with rateH 0.5 gives a height of 6.5 × 0.5 = 3.25.
        if (lineCount == 1)
        {
            _backgroundTransform.localScale = new Vector3(1.5f * rateW, 2.2f * rateH, 1f);
        }
        else if (lineCount == 2)
        {
            _backgroundTransform.localScale = new Vector3(1.5f * rateW, 4.2f * rateH, 1f);
        }
        else if (lineCount == 3)
        {
            _backgroundTransform.localScale = new Vector3(1.5f * rateW, 6.5f * rateH, 1f);
        }
        else if (lineCount == 4)
        {
            _backgroundTransform.localScale = new Vector3(1.5f * rateW, 8.5f * rateH, 1f);
        }
        else if (lineCount == 5)
        {
            _backgroundTransform.localScale = new Vector3(1.5f * rateW, 10.9f * rateH, 1f);
        }
        else if (lineCount == 6)
        {
            _backgroundTransform.localScale = new Vector3(1.5f * rateW, 13.2f * rateH, 1f);
        }
    }

    public void Pingpong()
    {
        // Punches x and y by 0.32 for 0.5 s with 10 vibrations, then returns to the previous
        // scale.
        _backgroundTransform.DOPunchScale(new Vector3(0.32f, 0.32f, 0f), 0.5f, 10, 1);
    }

    protected IEnumerator NextStep(float time)
    {
        yield return new WaitForSeconds(time);
        GoStep();
    }
}
