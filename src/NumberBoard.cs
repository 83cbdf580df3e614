/*
 * Floor tile showing a digit: anything entering its trigger sends the digit to the
 * CalculateDisplay and darkens the sprite until it leaves; a number of -1 makes the board cycle
 * through 0 to 9.
 */
using UnityEngine;
using TMPro;

public class NumberBoard : Board
{
	public int			_number;
	public TextMeshPro	_text;
	public float		_repeatTime = 1;
	
	private CalculateDisplay _calculateDisplay;
	
	public delegate void NumberBoardEvent(int number);
	public event NumberBoardEvent OnInputNumber;
	
	void Awake()
	{
		_text.text = _number.ToString();
		
		if (GameManager.Instance.IsActiveCalcculateDispaly() == false)
			GameManager.Instance.ActiveCalculateDisplay();
		if (_calculateDisplay == null)
			_calculateDisplay = CalculateDisplay.Instance;
	}
	
	void Start()
	{
		if (_number == -1)
			SetRandomBoard();
	}
	
	void OnTriggerEnter(Collider col)
	{
		_calculateDisplay.InputNumber(_number);
		SetColor(Color.black);
	}
	
	void OnTriggerExit(Collider col)
	{
		SetColor(Color.white);
	}
	
	private void SetColor(Color color)
	{
		_spriteRenderer.color = color;
	}
	
	private void SetRandomBoard()
	{
		InvokeRepeating("ChangeNumber", 0, _repeatTime);
	}
	
	private void ChangeNumber()
	{
		// Wraps 9 to -1 before the increment, so 9 is followed by 0; the first call, made at once
		// by InvokeRepeating, turns -1 into 0.
		if (_number == 9)
			_number = -1;
		_number++;
		_text.text = _number.ToString();
	}
}
