using UnityEngine;

/// <summary>
/// Turns this object every frame to face the main camera around the vertical axis only.
/// </summary>
public class LookAtCameraYonly : MonoBehaviour
{
	public Transform cameraTransform;
	
	private Transform myTransform; 
	
	void Awake () 
	{
		myTransform = transform;
		if (Camera.main != null)
		cameraTransform = Camera.main.transform;
	}
	
	void Update () 
	{
		myTransform = transform;
		
		// Re-reads Camera.main each frame, so the object follows a change of camera. The last
		// camera found is kept when none is tagged main.
		if (Camera.main != null)
		cameraTransform = Camera.main.transform;
		
		if (cameraTransform != null && myTransform != null)
		{
		Vector3 targetpostion = cameraTransform.position - myTransform.position;
			
		// Keeping only the height difference makes the target (camX, myY, camZ), so the look
		// direction stays horizontal.
		targetpostion.x = 0;
		targetpostion.z = 0;
        myTransform.LookAt(cameraTransform.transform.position - targetpostion);
		
		}
		
	}
	
}
