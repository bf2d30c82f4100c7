/*
 * Sets a GUITexture to fadeInColor, then eases its alpha toward 0. Once fadeOut is set, it eases
 * alpha toward 1 instead, with fadeSpeed scaling each frame's step.
 */
using UnityEngine;

public class Transition : MonoBehaviour {
	
	public Color fadeInColor;
	public float fadeSpeed;
	public bool fadeOut = false;
	
	private GUITexture gt;

	// Use this for initialization
	void Start () {
		gt = gameObject.GetComponent<GUITexture>();
		gt.color = fadeInColor;
	}
	
	// Update is called once per frame
	void Update () {
		if(!fadeOut){
			gt.color = Color.Lerp(gt.color, new Color(gt.color.r, gt.color.g, gt.color.b, 0f), Time.deltaTime * fadeSpeed);
		}
		if(fadeOut){
			gt.color = Color.Lerp(gt.color, new Color(gt.color.r, gt.color.g, gt.color.b, 1f), Time.deltaTime * fadeSpeed);
		}
	}
}
