using UnityEngine;

public class Save : MonoBehaviour {

	public static Save saveState;
	public int winningTeamID = 0;
	public int myTeamID = 0;

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(gameObject);
		// The first instance becomes saveState and survives scene loads, while later copies
		// destroy themselves immediately.
		if(saveState == null){
			saveState = this;
		}
		if(saveState != this){
			DestroyImmediate(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.End)){
			Application.Quit();
		}
	}
}
