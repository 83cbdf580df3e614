/*
 * Tints everything under this object: Update compares TintColor with the last value seen and, only
 * on a change, rewrites each child material's _TintColor and the first child Light's colour, in
 * edit mode as well as play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Colorizer : MonoBehaviour
{
	public Color TintColor;

    public bool UseInstanceWhenNotEditorMode = true;
    Color oldColor;


    void Update()
	{
		
		if (oldColor != TintColor)
            ChangeColor(gameObject, TintColor);
        oldColor = TintColor;

	}

	void ChangeColor(GameObject effect, Color color)
	{
		var renderComps = effect.GetComponentsInChildren<Renderer>();
		foreach (var renderer in renderComps)
		{

            Material material;
            if(UseInstanceWhenNotEditorMode)
                material = renderer.material;
            else 
                material = renderer.sharedMaterial;

            if (material == null) continue;
            if (!material.HasProperty("_TintColor")) continue;
            var col = material.GetColor("_TintColor");
            // color is a local copy, so this keeps each material's own alpha without touching
            // TintColor; the light then receives the alpha of the last material processed.
            color.a = col.a;
            material.SetColor("_TintColor", color);
						
				
		}


		var light = effect.GetComponentInChildren<Light>();
		if (light != null)
		{
			light.color = color;
		}
	}
}
