using UnityEngine;

public class DestroyOverTime : MonoBehaviour {
	
	public float lifeTime;
	public bool networkDelete = false;
	private float delTimer;
	void Start ()
	{
		//if its not a network object delete it
		if(!networkDelete)
		{
			Destroy(this.gameObject, lifeTime);
		}
	}
	
	void Update () 
	{
		//make sure its a network object first since we cant rpc a destroy and nonserover client masters cant destroy
		if(networkDelete)
		{
			delTimer += Time.deltaTime;
		if(delTimer >= lifeTime)
		{
			// Only the master client or the owner may destroy a networked object. Other clients
			// keep counting without destroying it.
			if(PhotonNetwork.isMasterClient || GetComponent<PhotonView>().isMine)
			{
			PhotonNetwork.Destroy(this.gameObject);
			}
		}
		}
	}
}
