/*
 * Fades the title panel in. After LoadGame is called, it fades the panel out, starts the
 * Transition fade, and loads Main two seconds later.
 */
using UnityEngine;

public class TitleController : MonoBehaviour {
	
	private float transitionTimer = 0f;
	private bool loadNextLevel = false;
	
	private UIPanel ui;

	// Use this for initialization
	void Start () {
		ui = GameObject.FindGameObjectWithTag("UI").GetComponent<UIPanel>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!loadNextLevel){
			// Each frame closes a fraction of the gap, so alpha approaches 1 without a fixed end
			// time.
			ui.alpha = Mathf.Lerp(ui.alpha, 1f, Time.deltaTime * 0.35f);
		}
		if(loadNextLevel){
			ui.alpha = Mathf.Lerp(ui.alpha, 0f, Time.deltaTime * 2f);
			transitionTimer += Time.deltaTime;
			GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>().fadeOut = true;
			if(transitionTimer >= 2f){
				Application.LoadLevel("Main");
			}
		}
	}

	public void LoadGame(){
		loadNextLevel = true;
	}
}
