/*
 * Shows charSprite[0] for a "Duckchun"-tagged character and charSprite[1] for "MongdangShadow".
 * Any other tag, or no character, leaves the sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Swap : MonoBehaviour
{
	public Image charImage;
	public Sprite[] charSprite;

	void Start()
	{
		if (Singleton<GameManager>.Instance.duckchun != null)
		{
			if (Singleton<GameManager>.Instance.duckchun.tag == "Duckchun")
			{
				charImage.sprite = charSprite[0];
			}
			else if (Singleton<GameManager>.Instance.duckchun.tag == "MongdangShadow")
			{
				charImage.sprite = charSprite[1];
			}
		}
	}
}
