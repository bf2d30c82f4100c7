using UnityEngine;



public class PlayerMovement : MonoBehaviour {
	
	/// <summary>
	/// Horizontal speed in units per second.
	/// </summary>
	public float speed = 10;
	
	//New Movement;
	
	float verticalVelocity;
	CharacterController cc;
	Vector3 direction = Vector3.zero;
	float jumpSpeed = 5; //or howevery ou want to calculate jump speed
	Animator anim;
	
	
	
	// Use this for initialization
	void Start () 
	{
		cc = GetComponent<CharacterController>();
		anim = transform.FindChild("3rdPersonGraphics").GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		//get input data, vector between 0 and 1
		direction = transform.rotation * new Vector3(Input.GetAxis ("Horizontal"),0, Input.GetAxis("Vertical")).normalized;
		//make sure its no greater than 1
		if(direction.magnitude > 1)
		//,,,then normalize it
			direction = direction.normalized;
		
		//handle jumping
		if(cc.isGrounded && Input.GetKeyDown(KeyCode.Space))
		{
			// Only set while grounded; FixedUpdate then applies gravity each step.
			verticalVelocity = jumpSpeed;
		}
	}
	
	
	void FixedUpdate () 
	{
		//get direction and account for framerate
		Vector3 movement = (direction * speed) * Time.deltaTime;
		
		
		//handle movement, must reset grav if grounded otherwise apply the gravity after framerate acountment
		if(cc.isGrounded && verticalVelocity < 0)
		{
			anim.SetBool("isJumping", false);
			// A small downward velocity keeps the controller pressed to the ground so isGrounded
			// stays true.
			verticalVelocity = Physics.gravity.y * Time.deltaTime;
		}
		else
		{
			
			// The jump animation starts only once vertical speed exceeds 3.75, three quarters of
			// jumpSpeed.
			if(Mathf.Abs(verticalVelocity)> jumpSpeed * .75f)
			{
				anim.SetBool("isJumping", true);
			}
			verticalVelocity += Physics.gravity.y * Time.deltaTime;
		}
		
		//set gravity variable
		movement.y = verticalVelocity * Time.deltaTime;
		// Velocity times deltaTime gives this step's vertical displacement.
		cc.Move(movement);
	}
}
