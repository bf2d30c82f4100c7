/*
 * While moveBack is set, each frame sets the rigidbody velocity to speed units per second along
 * world negative z.
 */
using UnityEngine;

public class LookatAndReverse : MonoBehaviour {
	public bool moveBack = false;
	public float speed = 1;
	
	void Start () {
	
	}
	
	void Update () 
	{
		if(moveBack)
		{
			gameObject.rigidbody.velocity = Vector3.back * speed;
		}
	}
}
