/*
 * Gate wall showing its answer, which opens when CheckAnswer receives exactly _answer and closes
 * otherwise.
 */
using UnityEngine;
using TMPro;

public class NumberWall : BoardWall
{
	public float		_answer;
	public TextMeshPro	_text;
	
	void Start()
	{
		_thisNode = GridManager.Instance.GetNode(transform.position);
		_thisTransform = _gate.transform;
		_text.text = _answer.ToString();
	}
	
	public void CheckAnswer(float number)
	{
		if (number == _answer)
		{
			StartCoroutine("WallOpen");
		}
		else
		{
			StartCoroutine("WallClose");
		}
	}
}
