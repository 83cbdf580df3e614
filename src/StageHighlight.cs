/*
 * Fades a selection material in when the object is enabled, and fades it out through OffSelect,
 * which deactivates the object when that half-second fade ends. The outline turns white only after
 * the one-second fade-in completes.
 */
using UnityEngine;
using DG.Tweening;

public class StageHighlight : MonoBehaviour
{
    public Renderer _select;
    public Renderer _crystal;

    Material _selectMaterial;
    Material _crystalMaterial;

    void Awake()
    {
        _selectMaterial = _select.material;
        _crystalMaterial = _crystal.material;
    }

    private void OnEnable()
    {
        _selectMaterial.DOFade(1f, 1f).OnComplete(() =>
        {
            _selectMaterial.SetColor("_OutlineColor", new Color(1, 1, 1, 1));
        });

    }

    private void OnDisable()
    {

    }

    public void OffSelect()
    {
        _selectMaterial.DOFade(0f, 0.5f).OnComplete(() =>
        {

            this.gameObject.SetActive(false);
        });
        // This runs before the fade-out tween finishes, so the outline vanishes at once while the
        // fill is still fading.
        _selectMaterial.SetColor("_OutlineColor", new Color(1, 1, 1, 0));
    }
}
