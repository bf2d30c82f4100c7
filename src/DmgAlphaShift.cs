/*
 * Each frame, copies the alpha field onto the image colour and keeps its RGB.
 */
using UnityEngine;

public class DmgAlphaShift : MonoBehaviour {
	
	public UnityEngine.UI.Image img;
	public float alpha = 0f;
	
	void Update () 
	{
		img.color = new Color(img.color.r, img.color.g, img.color.b, alpha); 
	}
}
