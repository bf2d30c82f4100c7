/*
 * Holds a networked player's health, team and name, and handles death. Only the owning client
 * looks up the network manager and UI labels in Start, so nMgr stays null on other clients. Damage
 * and healing arrive as RPCs sent to every client, and each copy changes its own health. On the
 * owner, HealthControl then sees health reach 0 and calls Die.
 */
using UnityEngine;

public class PlayerStatistics : Photon.MonoBehaviour {

	private NetworkManager nMgr;
	private BaseControl[] baseReferences = new BaseControl[2];

	public int teamID = 0;

	//Stats
	public string pName = string.Empty;
	public string lastDmg = string.Empty;
	public int kills = 0;
	public int deaths = 0;
	public int score;
	public GameObject OverviewCamera;

	public Light nightLight;
	private bool lockedNightLight = false;

	public float health = 100f;

	//GUI
	private UILabel healthUI;
	private UILabel soldierScoreUI;
	private UILabel swatScoreUI;

	//Sounds

	public AudioClip healthPickupSound;

	void Start () {
		if(photonView.isMine){
			nMgr = GameObject.FindGameObjectWithTag("NETWORKSCRIPTMGR").GetComponent<NetworkManager>();
			healthUI = GameObject.FindGameObjectWithTag("HealthStats").GetComponent<UILabel>();
			soldierScoreUI = GameObject.FindGameObjectWithTag("SoldierScore").GetComponent<UILabel>();
			swatScoreUI = GameObject.FindGameObjectWithTag("SWATScore").GetComponent<UILabel>();
		}
		pName = PhotonNetwork.player.name;
	}
	
	// Update is called once per frame
	void Update () {
		if(photonView.isMine){
			HealthControl();
			if(Input.GetKeyDown(KeyCode.F1)){
				if(teamID == 0){
					// F1 sets the manager's teamID to the other team, then kills this player as a
					// suicide.
					nMgr.teamID = 1;
				} else {
					nMgr.teamID = 0;
				}
				nMgr.AddChatMessage(PhotonNetwork.player.name + " has swapped teams!");
				Die(true);
			}

			if(Input.GetKeyDown(KeyCode.F2)){
				Die(true);
			}

			//Suicide floor
			if(gameObject.transform.position.y < -15f){
				Die(true);
			}
		}

		// This runs once per player while night mode is on. It sets this light and every
		// pNightLight-tagged light to full intensity, and copies where nMgr is null skip it.
		if(nMgr != null && nMgr.isNightmode && !lockedNightLight){
			nightLight.intensity = 1f;
			GameObject[] nightLights = GameObject.FindGameObjectsWithTag("pNightLight");
			foreach(GameObject pNightLight in nightLights){
				pNightLight.GetComponent<Light>().intensity = 1f;
			}
			lockedNightLight = true;
		}
	}

	private void ScoreBoard(){
	}

	private void HealthControl(){
		// Health is rounded before the check, so 0.4 left becomes 0 and triggers death.
		health = Mathf.Round(health);
		if(health <= 0f){
			Die(false);
		}
		healthUI.text = ((int)health).ToString();
		// At 25 or less, green and blue pulse between 0 and 1, one cycle per second.
		if(health <= 25f){
			healthUI.color = new Color(healthUI.color.r, Mathf.PingPong(Time.time * 2f, 1f), Mathf.PingPong(Time.time * 2f, 1f), healthUI.color.a);
		} else {
			healthUI.color = Color.white;
		}
	}

	private void Die (bool wasSuicide)
	{
		if(!wasSuicide){
			nMgr.AddChatMessage(lastDmg + " --> " + pName);
		} else {
			nMgr.AddChatMessage(pName + " [SUICIDE] " + pName);
		}
		// An instantiationId of 0 means the object was not made with PhotonNetwork.Instantiate, so
		// it is destroyed locally. A networked player is removed by its owner, who first spawns a
		// team ragdoll and enables its KillCam.
		if(photonView.instantiationId == 0){
			Destroy(this.gameObject);
		} else {
			if(photonView.isMine){
				GameObject ragdoll;
				if(teamID == 0){
					ragdoll = PhotonNetwork.Instantiate("Ragdoll_Soldier", transform.position, transform.rotation, 0);
				} else
				{
					ragdoll = PhotonNetwork.Instantiate("Ragdoll_SWAT", transform.position, transform.rotation, 0);
				}
				ragdoll.GetComponent<KillCam>().enabled = true;
				if(gameObject.tag == "Player"){
					nMgr.playerUI.SetActive(false);
					nMgr.respawnTimer = 3f;
				}
				PhotonNetwork.Destroy(gameObject);
			}
		}
	}
	[RPC]
	public void RecieveDmg(float dmg, int tID, Vector3 incomingPosition, string attackerName){
		// Hits from the player's own team are ignored. Every client subtracts the damage on its
		// own copy, but only the owner plays the damage indicator.
		if(tID != teamID){
			Debug.Log("A Player was hit with: "+ dmg + " Damage!");
			lastDmg = attackerName;
			health -= dmg;
			if(photonView.isMine){
				GameObject.FindGameObjectWithTag("dmgIndicator").animation.Play();
			}
		}
	}

	[RPC]
	public void GetName(string playerName){
		lastDmg = playerName;
	}
	
	[RPC]
	public void Heal(float healAmount){
		// Health is capped at 100: 70 plus 50 gives 100, while 30 plus 50 gives 80.
		if(health + healAmount >= 100){
			health = 100;
		} else {
			health += healAmount;
		}
	}

	[RPC]
	public void ReduceBaseHealth(int tID, int dmgAmount){
	}
	void OnTriggerEnter (Collider other)
	{
		// Any client where the trigger fires removes the pickup, but only the owner sends Heal, so
		// each client adds 50 once.
		if(other.gameObject.tag == "healthPickup" && health < 100f){
			Destroy(other.gameObject);
			if(photonView.isMine){
				audio.PlayOneShot(healthPickupSound);
				GetComponent<PhotonView>().RPC("Heal", PhotonTargets.All, 50f);			
			}
		}
	}
}
