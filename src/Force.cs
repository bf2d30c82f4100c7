/*
 * Pushes this object's rigidbody in its local frame, using the force, the torque or both as
 * forceType selects. With constantForce set, the push repeats every Update. Otherwise it is
 * applied once, on the first Update.
 */
using UnityEngine;

public class Force : MonoBehaviour {
	
	public ForceType forceType;
	public bool constantForce;
	public bool randomizedForce;
	public float minimumRange;
	public float maximumRange;
	public Vector3 forceVector = Vector3.zero;
	public Vector3 torqueVector = Vector3.zero;
	
	private bool triggered = false;
	
	void Start ()
	{
		// When set, each of the six components is drawn independently from minimumRange to
		// maximumRange at start, which replaces any vectors set in the inspector.
		if(randomizedForce)
		{
			forceVector = new Vector3(Random.Range(minimumRange, maximumRange), Random.Range(minimumRange, maximumRange),
										Random.Range(minimumRange, maximumRange));
			torqueVector = new Vector3(Random.Range(minimumRange, maximumRange), Random.Range(minimumRange, maximumRange),
										Random.Range(minimumRange, maximumRange));
			
		}
	
	}
	
	void Update () 
	{
		// The one-shot path and the constant path below are exclusive, since they test opposite
		// values of constantForce.
		if(!constantForce)
		{
			if(!triggered)
			{
				//DETERMINE WHICH FORCE TO USE WHEN THE FUNCTION IS TRIGGERED ONCE
				switch(forceType)
				{
				case(ForceType.FORCE):
					gameObject.rigidbody.AddRelativeForce(forceVector);
					break;
					
				case(ForceType.TORQUE):
					gameObject.rigidbody.AddRelativeTorque(torqueVector);
					break;
				
				case(ForceType.FORCE_TORQUE):
					gameObject.rigidbody.AddRelativeForce(forceVector);
					gameObject.rigidbody.AddRelativeTorque(torqueVector);
					break;
				}
				
				// Set even when forceType matches no case, so the one-shot push is never retried.
				triggered = true;
			}
		}
		
		// Runs every frame, so the total push grows with the number of frames.
		if(constantForce)
		{
			//DETERMINE WHICH FORCE TO USE CONSTANTLY
			switch(forceType)
			{
				case(ForceType.FORCE):
					gameObject.rigidbody.AddRelativeForce(forceVector);
					break;
					
				case(ForceType.TORQUE):
					gameObject.rigidbody.AddRelativeTorque(torqueVector);
					break;
				
				case(ForceType.FORCE_TORQUE):
					gameObject.rigidbody.AddRelativeForce(forceVector);
					gameObject.rigidbody.AddRelativeTorque(torqueVector);
					break;
				}
		}
	}
	
}
