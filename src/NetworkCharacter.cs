using UnityEngine;

public class NetworkCharacter : Photon.MonoBehaviour 
{
	
	public float networkSmoothingFactor = .1f;
	
	private Vector3 realPosition = Vector3.zero;
	private Quaternion realRotation = Quaternion.identity;
	private float lastUpdateTime = 0;
	public Animator anim;
	
	
	private float localRealSpeed;
	private float localRealHorz;
	private float localRealAimAngle;
	private bool localRealJumping;
	private float aimLerp;
	private bool gotFirstUpdate = false;
	
		// Use this for initialization
	void Start () 
	{
		localRealSpeed = anim.GetFloat("Speed");
		localRealJumping = anim.GetBool("isJumping");
		localRealHorz = anim.GetFloat("hSpeed");
		localRealAimAngle = anim.GetFloat("AimAngle");
	}
	
	void Update()
	{
		// Remote copies ease toward the last received transform. At the default 0.1 factor, each
		// frame closes 10% of the remaining gap.
		if(!photonView.isMine)
		{
			transform.position = Vector3.Lerp(transform.position, realPosition, networkSmoothingFactor);
			transform.rotation = Quaternion.Lerp(transform.rotation, realRotation, networkSmoothingFactor);
			//after being lerped, change the aim to the most recent aim angle lerped
			anim.SetFloat("AimAngle",Mathf.Lerp(anim.GetFloat("AimAngle"), aimLerp, networkSmoothingFactor));
		}
		
		//operations that should happen on the local client
		localRealSpeed = anim.GetFloat("Speed");
		localRealJumping = anim.GetBool("isJumping");
		localRealHorz = anim.GetFloat("hSpeed");
		localRealAimAngle = anim.GetFloat("AimAngle");
		
	}
	
	
	
	//SENDS AND RECIEVES DATA
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		//writing data out to client
		if(stream.isWriting)
		{
			// The read side takes values in this exact order: position, rotation, speed, jumping,
			// hSpeed, aim angle.
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
			
			//send out specific animator parameters NOT ALL PARAMS
			stream.SendNext(localRealSpeed);
			stream.SendNext(localRealJumping);
			stream.SendNext(localRealHorz);
			stream.SendNext(localRealAimAngle);	
		}
		
		
		//read and update data form world
		if(stream.isReading)
		{
			//reading world position and rotation
		realPosition = (Vector3)stream.ReceiveNext();
		realRotation = (Quaternion) stream.ReceiveNext();
		
		// If a cast fails, the remaining animator values for this packet are skipped.
		try
		{
			//try writing incoming animation data
		anim.SetFloat("Speed", (float)stream.ReceiveNext());
		anim.SetBool("isJumping", (bool)stream.ReceiveNext());
		anim.SetFloat("hSpeed", (float)stream.ReceiveNext());
		
		//this is important as it will cause it to be lerped later
		aimLerp = (float) stream.ReceiveNext();
		
		}catch{Debug.Log("Animation loading...");
		}
		
		
		// The first packet snaps the transform and aim so a new remote player does not lerp in
		// from the origin.
		if(!gotFirstUpdate)
		{
		anim.SetFloat("AimAngle",aimLerp);
		transform.position = realPosition;
		transform.rotation = realRotation;
		gotFirstUpdate = true;			
		}	
		}
	}
}
