/*
 * Runs one player's pistol: it reads mouse and R input, raycasts shots from playerCamera, sends
 * damage, blood and tracer RPCs through Photon, and tracks loaded and reserve ammo. Start must
 * find the objects tagged NETWORKSCRIPTMGR, AmmoStats and HitMarker, because Update uses them
 * every frame without null checks. The reloading flag is shared state: while it is set, a shot
 * deals no damage, shows no tracer and uses no ammo.
 */
using UnityEngine;

public class PlayerShoot : Photon.MonoBehaviour {

	private NetworkFXManager nFXMgr;
	public GameObject playerCamera;
	public Camera mainCam;
	private PlayerStatistics pStats;
	public Animator anim;
	private vp_FPWeaponShooter ufpsGunCtrl;

	public AudioClip pistolDryFireSfx;
	public AudioClip pistolReloadSfx;

	//GUI
	private UILabel ammoUI;
	private UITexture hitmarkerUI;
	public AudioClip gotAmmoCrateSound;



	//Ammo Count
	public int maxAmmoCache = 140;
	public int maxLoadedAmmo = 20;
	public int loadedAmmo = 20;
	public int cachedAmmo = 20;

	/// <summary>
	/// HitmarkerControl sets this flag. Update then raises the marker's alpha toward 1 at 3 per
	/// second, and clears the flag once alpha reaches 1, so the next frame hides the marker: a
	/// flash of about a third of a second.
	/// </summary>
	private bool displayHitmarker = false;
	private float reloadTimer = 0f;
	private bool reloading = false;

	void Start () {
		nFXMgr = GameObject.FindGameObjectWithTag("NETWORKSCRIPTMGR").GetComponent<NetworkFXManager>();
		ammoUI = GameObject.FindGameObjectWithTag("AmmoStats").GetComponent<UILabel>();
		hitmarkerUI = GameObject.FindGameObjectWithTag("HitMarker").GetComponent<UITexture>();
		pStats = GetComponent<PlayerStatistics>();
		ufpsGunCtrl = GetComponentInChildren<vp_FPWeaponShooter>();
		loadedAmmo = maxLoadedAmmo;
		cachedAmmo = maxAmmoCache;
	}
	
	// Update is called once per frame
	void Update () {
		AdjustAimAngle();
		UIAmmoControl();
		if(Input.GetKeyDown(KeyCode.Mouse0)){
			if(loadedAmmo > 0){
				// The arguments are 55 damage at point blank, a minimum of 10, a range of 300
				// units, and a falloff of 1 damage per unit.
				FireProjectileRayCast(55f, 10f, 300f, 1f);
			} else {
				//Play no ammo fire effect

				audio.PlayOneShot(pistolDryFireSfx);
			}
		}
		//Reload Function
		if(loadedAmmo <= 0 || reloading){
			// The shooter component stays locked while the magazine is empty or a reload runs.
			ufpsGunCtrl.lockWeapon = true;
		} else {
			ufpsGunCtrl.lockWeapon = false;
		}

		if(loadedAmmo < maxLoadedAmmo && Input.GetKeyDown(KeyCode.R) && cachedAmmo > 0 && !reloading){
			audio.PlayOneShot(pistolReloadSfx);
			ufpsGunCtrl.RemoteReload();
			reloading = true;
			reloadTimer = 1f;
		}
		
		if(reloading){
			reloadTimer -= Time.deltaTime;
			if(reloadTimer <= 0f){
				if(loadedAmmo < maxLoadedAmmo){
					int reloadAmt = maxLoadedAmmo - loadedAmmo;
					// With 5 loaded, 20 max and 140 cached, 15 rounds move and 125 remain. With
					// only 10 cached, all 10 move, leaving 15 loaded and 0 cached.
					if(cachedAmmo > reloadAmt){
						loadedAmmo = maxLoadedAmmo;
						cachedAmmo -= reloadAmt;
					} else if (cachedAmmo <= reloadAmt){
						loadedAmmo += cachedAmmo;
						cachedAmmo = 0;
					}
				}
				reloading = false;
			}
		}
		
		if(displayHitmarker){
			hitmarkerUI.color = new Color(hitmarkerUI.color.r, hitmarkerUI.color.g, hitmarkerUI.color.b, Mathf.MoveTowards(hitmarkerUI.color.a, 1f, Time.deltaTime * 3f));
			if(hitmarkerUI.color.a >= 1f){
				displayHitmarker = false;
			}
		} else {
			hitmarkerUI.color = new Color(hitmarkerUI.color.r, hitmarkerUI.color.g, hitmarkerUI.color.b, 0f);
		}
	}

	/// <summary>
	/// The hitmarker, and the blood effect for all clients when asked, appear only for targets on
	/// another team.
	/// </summary>
	private void HitmarkerControl(int enemyTeamID, Vector3 hitPosition, bool displayBlood){
		//teamID
		if(enemyTeamID != GetComponent<PlayerStatistics>().teamID){
			if(displayBlood){
				nFXMgr.GetComponent<PhotonView>().RPC("BloodEffect", PhotonTargets.All, hitPosition, transform.position);
			}
			displayHitmarker = true;
		}
	}

	private void UIAmmoControl(){
		ammoUI.text = loadedAmmo.ToString() + "/" + cachedAmmo.ToString();
		float red = 0f;
		// When both magazine and reserve are empty, green and blue drop to 0, so the low-ammo
		// blink keeps only the label's existing red channel.
		if(loadedAmmo <= 0 && cachedAmmo <= 0){
			red = 0f;
		} else {
			red = 1f;
		}
		if(loadedAmmo <= 5){
			ammoUI.color = new Color(ammoUI.color.r, red, red, Mathf.PingPong(Time.time * 2f, 1f));
		} else {
			ammoUI.color = Color.white;
		}
	}

	private void AdjustAimAngle(){
		// localEulerAngles.x wraps into 0 to 360. Looking down at 20 gives -20, and looking up at
		// 330 gives 360 - 330 = 30, so up is positive.
		float angle = -mainCam.transform.localEulerAngles.x;
		if(mainCam.transform.localEulerAngles.x >= 90f){
			angle = 360f - mainCam.transform.localEulerAngles.x;
		}
		anim.SetFloat("AimAngle", angle);
	}
	public void FireProjectileRayCast(float maxDmg, float minDmg, float maxRange, float dmgFallOff){
		Ray fire = new Ray(playerCamera.transform.position, playerCamera.transform.forward);
		RaycastHit hit;

		// Base damage falls with distance. MoveTowards lowers maxDmg by distance times falloff but
		// never below minDmg, so 20 units gives 35 and anything past 45 units gives 10.
		if(Physics.Raycast(fire, out hit, maxRange) && !reloading){
			string hitName = hit.collider.gameObject.name;
			string pName = PhotonNetwork.player.name; 
			if(hitName == "LeftUpLeg" || hitName == "RightUpLeg" || hitName == "LeftLeg" || hitName == "RightLeg"){
				// Legs take 0.35 of the base damage: 35 times 0.35 is 12.25, which rounds to 12.
				// Arms take 0.25, spine 1 and head 2.
				hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("RecieveDmg",PhotonTargets.All, Mathf.Round(Mathf.MoveTowards(maxDmg, minDmg, hit.distance * dmgFallOff) * 0.35f),
				                                                               pStats.teamID, transform.position, pName);
				hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("GetName",PhotonTargets.All, PhotonNetwork.player.name);
				HitmarkerControl(hit.collider.GetComponentInParent<PlayerStatistics>().teamID, hit.point, true);
			}
			if(hitName == "LeftArm" || hitName == "LeftForeArm" || hitName == "RightArm" || hitName == "RightForeArm"){
				hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("RecieveDmg",PhotonTargets.All, Mathf.Round(Mathf.MoveTowards(maxDmg, minDmg, hit.distance * dmgFallOff) * 0.25f),
				                                                               pStats.teamID, transform.position, pName);
				hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("GetName",PhotonTargets.All, PhotonNetwork.player.name);
				HitmarkerControl(hit.collider.GetComponentInParent<PlayerStatistics>().teamID, hit.point, true);
			}
			if(hitName == "Spine"){
				hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("RecieveDmg",PhotonTargets.All, Mathf.Round(Mathf.MoveTowards(maxDmg, minDmg, hit.distance * dmgFallOff) * 1f),
				                                                               pStats.teamID, transform.position, pName);
				hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("GetName",PhotonTargets.All, PhotonNetwork.player.name);
				HitmarkerControl(hit.collider.GetComponentInParent<PlayerStatistics>().teamID, hit.point, true);
			}
			if(hitName == "Head"){
				hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("RecieveDmg",PhotonTargets.All, Mathf.Round(Mathf.MoveTowards(maxDmg, minDmg, hit.distance * dmgFallOff) * 2f),
				                                                               pStats.teamID, transform.position, pName);
				hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("GetName",PhotonTargets.All, PhotonNetwork.player.name);
				HitmarkerControl(hit.collider.GetComponentInParent<PlayerStatistics>().teamID, hit.point, true);
			}
			// An enemy base takes a fixed 2 damage through a buffered RPC, which Photon keeps for
			// clients that join later, and shows no blood.
			if(hit.collider.gameObject.tag == "Base" && hit.collider.gameObject.GetComponent<BaseControl>().teamID != GetComponent<PlayerStatistics>().teamID){
				hit.collider.gameObject.GetComponent<PhotonView>().RPC("BaseTakeDmg", PhotonTargets.AllBufferedViaServer, 2);
				HitmarkerControl(hit.collider.gameObject.GetComponent<BaseControl>().teamID, hit.point, false);
			}
			if(nFXMgr != null){
				DoGunFX(hit.point);
			}
		} else {
			if(nFXMgr != null){
				// On a miss, the tracer ends at full range along the main camera's forward
				// direction.
				hit.point = Camera.main.transform.position + (Camera.main.transform.forward * maxRange);
				DoGunFX(hit.point);
			}
		}
		
		// Ammo is spent only outside a reload, so a click during a reload has no effect.
		if(!reloading){
			loadedAmmo--;		
		}
	}

	private void DoGunFX(Vector3 hit){
		if(!reloading){
			FindChildHelper fch = gameObject.GetComponentInChildren<FindChildHelper>();
			// The tracer starts one unit in front of the main camera and ends at the hit point. It
			// also sends the position and rotation of the first FindChildHelper among the
			// children.
			nFXMgr.GetComponent<PhotonView>().RPC("PistolBulletFX",PhotonTargets.All, Camera.main.transform.position + Camera.main.transform.forward, 
					                                      			hit, fch.transform.position, fch.transform.rotation);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		// A crate is taken only when the reserve is below max. It refills the reserve but not the
		// magazine, and only the owning client plays the sound.
		if(other.gameObject.tag == "ammoCrate" && cachedAmmo < maxAmmoCache){
			Destroy(other.gameObject);
			cachedAmmo = maxAmmoCache;
			if(photonView.isMine){
				audio.PlayOneShot(gotAmmoCrateSound);
			}
		}
	}



}
