/*
 * Shows an arithmetic puzzle of one or two operators, collects the player's numbers and sends the
 * computed result to every NumberWall in the scene. Awake finds the walls, Start lays out the
 * slots and writes the operators, then each InputNumber call stores a number in the current
 * operand slot of _elements and advances _order by two. Once the last operand is filled the
 * expression is evaluated, with precedence for two operators, and each wall's CheckAnswer receives
 * the value.
 */
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using System;

public class CalculateDisplay : Singleton<CalculateDisplay>
{
    /// <summary>
    /// Operator strings; layout and evaluation handle one or two, and an empty array deactivates
    /// the object in Awake.
    /// </summary>
    public string[] _fourRules;

    public RectTransform _backgroundTransform;

    public Image[] _image;

    public TextMeshProUGUI[] _termText;

    NumberWall[] _numberWall;

    /// <summary>
    /// Slot index into _elements, _termText and _image for the next operand: 0, 2 or 4. It is
    /// static, so all instances share it, and Awake resets it to 0.
    /// </summary>
    private static int _order;

    /// <summary>
    /// Infix tokens: operands at even indexes, operators at odd ones, so two rules give [a, op1, b,
    /// op2, c].
    /// </summary>
    private string[] _elements;

    private int _elementCount, _termCount;

    /// <summary>
    /// Set once the last operand is entered; nothing here clears it, so from then on every
    /// InputNumber re-evaluates.
    /// </summary>
    private bool _isEnterComplete;

    public bool IsEnterComplete
    {
        get { return _isEnterComplete; }
    }

    private float _tempValue;

    private static Dictionary<string, int> pj;

    public int Order
    {
        get { return _order; }
    }

    private void Awake()
    {
        // Deactivating in Awake keeps Start from running while the object stays inactive, but the
        // rest of Awake still executes.
        if (_fourRules.Length == 0)
        {
            gameObject.SetActive(false);
        }
        _order = 0;
        _tempValue = -1;
        FindNumberWall();
    }

    private void Start()
    {
        SetUISize();
        RuleDefinition();
        _image[0].DOFade(0.5f, 1f).SetLoops(-1, LoopType.Yoyo);
    }

    private void FindNumberWall()
    {
        // FindGameObjectsWithTag returns only active objects, so walls inactive during Awake never
        // receive answers.
        GameObject[] walls = GameObject.FindGameObjectsWithTag("NumberWall");
        _numberWall = new NumberWall[walls.Length];
        for (int i = 0; i < _numberWall.Length; i++)
        {
            _numberWall[i] = walls[i].GetComponent<NumberWall>();
        }
    }

    /// <summary>
    /// 규칙의 길이에 맞춰서 UI의 크기를 조절
    /// </summary>
    private void SetUISize()
    {
        // One rule uses three slots at x = -50, 0, 50 and hides slots 3 and 4; two rules use five
        // slots from -100 to 100 on a 350-wide background.
        switch (_fourRules.Length)
        {
            case 1:
                for (int i = -1; i < 2; i++)
                {
                    _image[i + 1].transform.localPosition = new Vector3(50 * i, -25, 0);
                }
                _image[3].gameObject.SetActive(false);
                _image[4].gameObject.SetActive(false);
                _backgroundTransform.sizeDelta = new Vector2(200, 50);
                break;
            case 2:
                for (int i = -2; i < 3; i++)
                {
                    _image[i + 2].transform.localPosition = new Vector3(50 * i, -25, 0);
                }
                _backgroundTransform.sizeDelta = new Vector2(350, 50);
                break;
            default:
                for (int i = -1; i < 2; i++)
                {
                    _image[i + 1].transform.localPosition = new Vector3(50 * i, -25, 0);
                }
                _image[3].gameObject.SetActive(false);
                _image[4].gameObject.SetActive(false);
                _backgroundTransform.sizeDelta = new Vector2(200, 50);
                break;
        }
    }

    /// <summary>
    /// 사칙연산 규칙 텍스트를 출력하고 후위표현식 연산에 쓰일 연산자의 배열을 정의함
    /// </summary>
    private void RuleDefinition()
    {
        for (int i = 0; i < _fourRules.Length; i++)
        {
            _termText[i * 2 + 1].text = _fourRules[i];
        }

        _elements = new string[_fourRules.Length * 2 + 1];
        if (_fourRules.Length == 1)
        {
            _elements[1] = _fourRules[0];
        }
        else if (_fourRules.Length == 2)
        {
            _elements[1] = _fourRules[0];
            _elements[3] = _fourRules[1];
        }
    }

    /// <summary>
    /// 숫자를 입력받아 연산에 필요한 피연산자를 지정하고 웨이브 이펙트 애니메이션을 수행
    /// </summary>
    public void InputNumber(int number)
    {
        ShowNumber(number);
        // Must run before ShowInputTerm, which moves _order on to the next slot.
        _elements[_order] = number.ToString();
        ShowInputTerm();
        if (_isEnterComplete)
        {
            CheckAnswer();
        }
    }

    public void ShowNumber(int number)
    {
        _termText[_order].text = number.ToString();
    }

    private void CheckAnswer()
    {
        float answer = Calculate();
        for (int i = 0; i < _numberWall.Length; i++)
        {
            _numberWall[i].CheckAnswer(answer);
        }
    }

    /// <summary>
    /// 후위표현식 계산
    /// </summary>
    private float Calculate()
    {
        // Two rules go through a postfix stack: "a b c op2 op1" when "*" or "/" follows "+" or "-",
        // else "a b op1 c op2" (left to right). For example, 2 + 3 * 4 gives 14, 2 * 3 + 4 gives 10.
        if (_fourRules.Length == 2)
        {
            Stack stack = new Stack();
            stack.Clear();

            // Pushes operands a, b, c from indexes 0, 2 and 4.
            for (int i = 0; i < _fourRules.Length + 1; i++)
            {
                stack.Push(_elements[i * 2]);
            }
            if ((_elements[1].Equals("+") || _elements[1].Equals("-")) && (_elements[3].Equals("*") || _elements[3].Equals("/")))
            {
                stack.Push(_elements[3]);
                stack.Push(_elements[1]);
            }
            else
            {
                // Left-to-right case: c is popped back off so op1 can sit between b and c.
                // Example: 8 - 2 - 1 becomes 8 2 - 1 - and yields 5.
                stack.Pop();
                stack.Push(_elements[1]);
                stack.Push(_elements[4]);
                stack.Push(_elements[3]);
            }

            string[] result = new string[_elements.Length];
            // Popping from the top into descending indexes leaves result in bottom-to-top order,
            // the postfix sequence, and empties the stack for evaluation.
            for (int i = _elements.Length - 1; i >= 0; i--)
            {
                result[i] = stack.Pop().ToString();
            }

            for (int i = 0; i < _elements.Length; i++)
            {
                if (result[i].Equals("+") || result[i].Equals("-") || result[i].Equals("*") || result[i].Equals("/"))
                {
                    // The top value is the right operand, so element2 is passed first;
                    // intermediate results are pushed as floats and come back through ToString and
                    // float.Parse.
                    float element1 = float.Parse(stack.Pop().ToString());
                    float element2 = float.Parse(stack.Pop().ToString());
                    // An operator before index 4 is intermediate; an operator at index 4 or later
                    // finishes the expression and returns its result.
                    if (i < 4)
                    {
                        stack.Push(Calculate(result[i], element2, element1));
                    }
                    else
                    {
                        return Calculate(result[i], element2, element1);
                    }
                }
                else
                {
                    stack.Push(result[i]);
                }
            }
        }
        else if (_fourRules.Length == 1)
        {
            return Calculate(_fourRules[0], float.Parse(_elements[0]), float.Parse(_elements[2]));
        }

        return -1000;
    }

    private float Calculate(string sign, float element1, float element2)
    {
        switch (sign)
        {
            case "+":
                return element1 + element2;
            case "-":
                return element1 - element2;
            case "*":
                return element1 * element2;
            case "/":
                // -1000 marks a zero divisor or an unknown sign, the same value the outer
                // Calculate returns when it cannot evaluate.
                if (element2 == 0f)
                {
                    return -1000;
                }
                return element1 / element2;
            default:
                return -1000;
        }
    }

    private void ShowInputTerm()
    {
        // Stops the pulsing fade on the slot just filled and makes it fully transparent before the
        // highlight moves on.
        _image[_order].DOKill();
        _image[_order].color = new Color(1, 1, 1, 0f); ;
        // With two rules _order steps 0, 2, 4; at 4 the test 6 <= 4 fails, so input is complete
        // and the cursor wraps to slot 0.
        if (_order + 2 <= _fourRules.Length * 2)
        {
            _order += 2;
        }
        else
        {
            _isEnterComplete = true;
            _order = 0;
        }
        _image[_order].DOFade(0.5f, 1f).SetLoops(-1, LoopType.Yoyo);
    }
}
