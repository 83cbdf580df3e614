/*
 * Keeps only the chosen skin model under _model for the character named by this object's tag. It
 * hands that model's Animator to the matching controller component and then removes itself. Awake
 * does all the work once, so the selection fields inherited from SkinManager must already be set
 * when this object wakes.
 */
using UnityEngine;

public class GameSkinManager : SkinManager
{
    public Transform _model;
    GameObject _selectModel;
    Animator _selectAnimator;


    #region Awake
    void Awake()
    {
        SelectSkin(this.tag);
    }

    /// <summary>
    /// 선택된 캐릭터만 남기고 나머지는 파괴한다.
    /// </summary>
    void SelectSkin(string name)
    {
			
			int number = 0;
			int count = 0;

			// Maps the tag to how many skin children exist and which one is chosen; MongdangShadow
			// reuses the Mongdang choice. An unknown tag gives count 0, so no child is touched.
			switch (name) {
				case "Mongdang":
					count = 3;
					number = (int)_selectedMongdangSkin;
					break;
				case "Duckchun":
					count = 2;
					number = (int)_selectedDuckchunSkin;
					break;
				case "PenguinA":
					count = 1;
					number = (int)_selectedPenguinASkin;
					break;
				case "PenguinB":
					count = 1;
					number = (int)_selectedPenguinBSkin;
					break;
				case "PenguinC":
					count = 1;
					number = (int)_selectedPenguinCSkin;
					break;
				case "MongdangShadow":
					count = 3;
					number = (int)_selectedMongdangSkin;
					break;
				default:
					count = 0;
					number = 0;
					break;
			}


			// Only the first count children are visited, and because Destroy is deferred to the
			// end of the frame, GetChild(i) keeps its original order during the loop. Example: tag
			// Duckchun with selection 1 destroys child 0 and activates child 1. A selection at or
			// above count destroys every visited child and assigns no Animator.
			for (int i = 0; i < count; i++)
        {
            if (i != number)
                Destroy(_model.GetChild(i).gameObject);
            else
            {
                _selectModel = _model.GetChild(i).gameObject;
                _selectModel.gameObject.SetActive(true);
                _selectAnimator = _selectModel.GetComponent<Animator>();
                if (name == "Mongdang" || name == "Duckchun" || name == "MongdangShadow")
                    GetComponent<Player>().anim = _selectAnimator;
                else if (name == "PenguinA" || name == "PenguinB")
                    GetComponent<PenguinAB>().anim = _selectAnimator;
                else if (name == "PenguinC")
                    GetComponent<PenguinC>().anim = _selectAnimator;
            }
        }
        Destroy(this);
    }
    #endregion
}
