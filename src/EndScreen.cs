/*
 * Shows Won! or Lost! by comparing the winning and own team IDs that are stored on the SAVE-tagged
 * object, and frees the cursor. ReturnToTitle starts a two-second exit that hides the panel, fades
 * out the Transition, resets the skybox blend and loads Title.
 */
using UnityEngine;

public class EndScreen : MonoBehaviour {
	
	public UILabel winLossLabel;
	public UIPanel uip;
	private Save save;
	public Material skyboxMaterial;
	private bool returnToTitle;
	private Transition transition;
	private float transitionTimer;
	
	void Start () {
		Screen.lockCursor = false;
		Screen.showCursor = true;
		transition = GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>();
		save = GameObject.FindGameObjectWithTag("SAVE").GetComponent<Save>();
		// Equal IDs mean a win. For example, winner 1 and own team 1 gives Won!.
		if(save.winningTeamID != save.myTeamID)
		{
			winLossLabel.text = "Lost!";
		}
		else
		{
			winLossLabel.text = "Won!";
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(returnToTitle)
		{
			transitionTimer+= Time.deltaTime;
			uip.alpha = 0f;
			transition.fadeOut = true;
			// The fade flags are set again every frame until the two seconds have passed.
			if(transitionTimer >= 2f)
			{
				// Resets the shared skybox blend that NetworkManager raises during night mode.
				skyboxMaterial.SetFloat("_Blend",0);
				Application.LoadLevel("Title");
			}
		}
	}
	
	void OnApplicationQuit(){
	skyboxMaterial.SetFloat("_Blend",0);
	}
	
	public void QuitGame()
	{
		Application.Quit();
	}
	
	public void ReturnToTitle()
	{
		returnToTitle = true;
	}
}
