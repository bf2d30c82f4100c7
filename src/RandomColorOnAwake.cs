using UnityEngine;

public class RandomColorOnAwake : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(renderer != null){
			// Integer Random.Range excludes 255, so each channel ranges from 0 to 254.
			renderer.material.color = new Color32((byte)Random.Range(0, 255),(byte)Random.Range(0, 255),(byte)Random.Range(0, 255), 0x01); 
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
