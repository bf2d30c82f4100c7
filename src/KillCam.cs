using UnityEngine;

/// <summary>
/// At start, switches the camera and the audio listener on or off together to match the enabled
/// field.
/// </summary>
public class KillCam : MonoBehaviour {
	
	public Camera cam;
	public AudioListener al;
	public bool enabled = false;
	
	void Start () {
		
		cam.enabled = enabled;
		al.enabled = enabled;
	}
}
