/*
 * On mouse hover, sets the alpha of the material's _OutlineColor to 1 and keeps its RGB, so the
 * outline becomes fully opaque.
 */
using UnityEngine;

public class CharacterSelection : MonoBehaviour 
{
	void Start () 
	{
	
	}

	void Update () 
	{
	
	}

    void OnMouseEnter()
    {
        Color origional = gameObject.renderer.material.GetColor("_OutlineColor");
        origional = new Color(origional.r, origional.g, origional.b, 1);
        gameObject.renderer.material.SetColor("_OutlineColor",origional);
    }
}
