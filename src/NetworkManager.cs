/*
 * Runs the networked match for this client. Start caches tagged scene objects and hides the team
 * select and player UI. LoginManager sets the player name and connects. Joining the lobby then
 * joins or creates the room MASTER, and entering the room shows team selection. Picking a team
 * spawns the player through Photon. Update handles the respawn countdown, chat expiry, the
 * night-mode transition, the master client's round start and the game-over exit. Flags such as
 * isNightmode, startedGame and gameOver are set by RPCs or by BaseControl, and Update only reads
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkManager : Photon.MonoBehaviour 
{
	/// <summary>
	/// Passed to ConnectUsingSettings as the game version. Photon only puts clients with the same
	/// version together.
	/// </summary>
	public string VERSION = string.Empty;
	public Transition transition;
	private Save save;
	
	private GameObject[] swatSpawnPoints;
	private GameObject[] soldierSpawnPoints;
	
	public bool offlineMode = false;
	private bool connecting = false;
	private bool joinedGame = false;
	private bool selectedTeam = false;
	public UITexture masterClientIndicator;
	public GameObject overviewCamera;
	public GameObject dmgUI;
	public GameObject selectTeamUI;
	public GameObject playerUI;
	private GameObject st_teamSelect;
	private GameObject st_login;
	private GameObject st_loggingIn;
	public bool graphicsDebug = false;
	
	//GUI
	public GUIStyle chatGUIStyle;
	
	//PVP
	private GameObject[] teamBlockades = new GameObject[2];
	public Light masterLight;
	/// <summary>
	/// Set by BaseControl's ActivateNightMode RPC. Once true, Update keeps fading the lights and
	/// the sky towards night.
	/// </summary>
	public bool isNightmode;
	/// <summary>
	/// When positive and a team is chosen, Update counts it down and respawns the player when it
	/// crosses zero.
	/// </summary>
	public float respawnTimer = 0;
	public Material skyboxMaterial;
	private GameObject[] nightlights;
	public GameObject snowParticles;
	/// <summary>
	/// Makes the one-time night setup of snow and the music switch run once.
	/// </summary>
	private bool nightmodeLock;
	/// <summary>
	/// 0 means soldiers and 1 means SWAT. It is copied to Save when the game ends.
	/// </summary>
	public int teamID = new int();
	//ROUND controll
	public bool gameOver;
	/// <summary>
	/// Set by BaseControl.EndGame and copied to Save when the game ends.
	/// </summary>
	public int winningTeam = new int();
	public bool startedGame;
	private GameObject[] startingDoors;
	public GameObject musicGO;
	private float chatClearTimer = 0;
	/// <summary>
	/// Makes the round-start music spawn only once.
	/// </summary>
	private bool lockGameStart;
	
	//GUI CONTROLS
	
	private List<string> chatMessages = new List<string>();
	private int maxMessages = 5;
	/// <summary>
	/// Seconds between the master client's reminder messages while the round has not started.
	/// </summary>
	private float gameStartTimer = 10;
	/// <summary>
	/// Delay in seconds after gameOver before the client leaves the room.
	/// </summary>
	private float gameOverTimer = 2;
	
	
	void Start () {

		// FindGameObjectWithTag only finds active objects, so the tagged UI and objects must be
		// active when the scene starts.
		save = GameObject.FindGameObjectWithTag("SAVE").GetComponent<Save>();

		//find gates and open
		startingDoors = GameObject.FindGameObjectsWithTag("LevelDoors");
		teamBlockades[0] = GameObject.FindGameObjectWithTag("TB_Orange");
		teamBlockades[1] = GameObject.FindGameObjectWithTag("TB_Blue");
		
		nightlights = GameObject.FindGameObjectsWithTag("NightLight");
		
		dmgUI = GameObject.FindGameObjectWithTag("dmgUI");
		st_teamSelect = GameObject.FindGameObjectWithTag("TeamSelect");
		st_login = GameObject.FindGameObjectWithTag("Login");
		// The logging-in decal is a child of selectTeamUI, found by name. It stays hidden until a
		// login starts.
		st_loggingIn = selectTeamUI.transform.FindChild("loggingInDecal").gameObject;
		st_loggingIn.SetActive(false);
		
		st_teamSelect.SetActive(false);
		playerUI.SetActive(false);
		
		swatSpawnPoints = GameObject.FindGameObjectsWithTag("SWATSpawnPoint");
		soldierSpawnPoints = GameObject.FindGameObjectsWithTag("SoldierSpawnPoint");		
		
		// Uses Default_Player when no name is saved. OnDestroy writes the current name back.
		PhotonNetwork.player.name = PlayerPrefs.GetString("Username", "Default_Player");
	}
	
	void Update () {
	
		//respawn timer
		if(respawnTimer > 0 && selectedTeam)
		{
			respawnTimer -= Time.deltaTime;
			// Example: with 0.02 left and a 0.03 frame, the timer reaches -0.01 and the player
			// spawns once, because the outer test then fails.
			if(respawnTimer <= 0)
			{
				SpawnClientPlayer();
			}
		}
		
		if(chatMessages.Count > 0)
		{
			chatClearTimer += Time.deltaTime;
		
		// Drops the oldest message every five seconds while any remain, so a full list of five
		// clears in 25 seconds.
		if(chatClearTimer >= 5)
			{
				chatClearTimer = 0;
				chatMessages.RemoveAt(0);
			}
		}
		
		if(isNightmode)
		{
			// On the first night frame, turns snow on, tells the music-tagged track to fade out
			// and spawns the Pulsewidth track.
			if(!nightmodeLock)
			{
				nightmodeLock = true;
				snowParticles.SetActive(true);
				GameObject.FindGameObjectWithTag("music").GetComponent<MusicManager>().fadeOut = true;
				GameObject songinstance = Instantiate(musicGO,Vector3.zero,Quaternion.identity) as GameObject;
				MusicManager musicInstanceRef = songinstance.GetComponent<MusicManager>();
				musicInstanceRef.songToLoad = "Pulsewidth";
			}
			// Each frame closes a small fraction of the remaining gap (about 0.8% at 60 fps), so
			// the intensity approaches 0.1 without reaching it.
			masterLight.intensity = Mathf.Lerp(masterLight.intensity, .1f, Time.deltaTime * .5f);
	
			float blend = skyboxMaterial.GetFloat("_Blend");
			// Raises the skybox blend towards 1. OnApplicationQuit and EndScreen set it back to 0.
			skyboxMaterial.SetFloat("_Blend", Mathf.Lerp(blend, 1f, Time.deltaTime));
			
			foreach(GameObject g in nightlights)
			{
				Light L = g.GetComponent<Light>();
				L.intensity = Mathf.Lerp(L.intensity, 1.5f, Time.deltaTime);
			}
		}
		
		if(gameOver)
		{
			gameOverTimer -= Time.deltaTime;
			
			// The music fade is requested only on the first game-over frame, before the
			// Transition's fadeOut flag is set.
			if(!transition.fadeOut)
			{
				GameObject.FindGameObjectWithTag("music").GetComponent<MusicManager>().fadeOut = true;
			}
			transition.fadeOut = true;
			
			// When the timer runs out, the client leaves and disconnects, then stores both team
			// IDs on Save. EndScreen reads them in the winLoss scene.
			if(gameOverTimer <=0)
			{
				PhotonNetwork.LeaveRoom();
				PhotonNetwork.Disconnect();
				
				save.winningTeamID = winningTeam;
				save.myTeamID = teamID;
				
				Application.LoadLevel("winLoss");
				
			}
			
			
		}
		
		if(startedGame)
		{
			// The round music starts once. Enabling the door animators is repeated every frame,
			// which changes nothing after the first time.
			if(!lockGameStart)
			{
				lockGameStart = true;
				GameObject songinstance = Instantiate(musicGO,Vector3.zero,Quaternion.identity) as GameObject;
				MusicManager musicInstanceRef = songinstance.GetComponent<MusicManager>();
				musicInstanceRef.songToLoad = "Polynomial_C";
			}
			
			foreach(GameObject g in startingDoors)
			{
				g.GetComponent<Animator>().enabled = true;
			}
		}
		
		// Only the master client counts down and can start the round. Every 10 seconds it
		// broadcasts two reminder lines.
		if(PhotonNetwork.isMasterClient && !startedGame)
		{
			gameStartTimer -= Time.deltaTime;
			if(gameStartTimer <= 0)
			{
				gameStartTimer = 10;
				AddChatMessage("Waiting on master client: " + PhotonNetwork.player.name + " to start round.");
				AddChatMessage(PhotonNetwork.player.name + ", press ENTER to start the round!");
			}
			
			if(Input.GetKeyDown(KeyCode.Return))
			{
				startedGame = true;
				// startedGame is set locally at once and on every client through the buffered RPC,
				// so players who join later also see the round as started.
				photonView.RPC("StartGame", PhotonTargets.AllBufferedViaServer);
				AddChatMessage("Round has begun!!");
			}
		}
	
	}
	
	[RPC]
	private void StartGame()
	{
		startedGame = true;
	}
	
	
	#region CONNECTING
	
	private void Connect()
	{
		PhotonNetwork.ConnectUsingSettings(VERSION);
	}
	
	private void OnJoinedLobby()
	{
		PhotonNetwork.JoinRoom("MASTER"); // tries to join the room called MASTER, if that doesnt exist, OnPhotonJoinRoomFailed
	}
	
	/// <summary>
	/// Photon callback. The first client to arrive creates MASTER, so all players share one room.
	/// </summary>
	void OnPhotonJoinRoomFailed()
	{
		//create a new room if no room called MASTER is found
		PhotonNetwork.CreateRoom("MASTER");
	}
	
	
	private void OnJoinedRoom()
	{
		Debug.Log("Joined the room!");
		// Clearing connecting lets OnGUI draw the status and chat.
		connecting = false;
		//enable team selection screen
		st_loggingIn.SetActive(false);
		st_teamSelect.SetActive(true);
	}
	
	#endregion
	
	
	#region GAME_MANAGEMENT
	
	/// <summary>
	/// Runs on team selection and when the respawn timer expires. It sets the blockades for the
	/// team, spawns that team's prefab through Photon at a random spawn point of the team, then
	/// prepares the new object for local play.
	/// </summary>
	private void SpawnClientPlayer()
	{
		if(!joinedGame)
		{
			// The join message is broadcast only on the first spawn.
			AddChatMessage(PhotonNetwork.player.name + " has joined the game.");
			joinedGame = true;
		}
		// Offsets the spawn by up to 3 units on x and z.
		Vector3 offset = new Vector3(Random.RandomRange(-3f,3f), 0,Random.RandomRange(-3f,3f));
		
		
		if(teamID == 0)
		{
			// Team 0 hides blockade 0 (TB_Orange) and shows blockade 1 (TB_Blue). Team 1 does the
			// reverse.
			teamBlockades[0].SetActive(false);
			teamBlockades[1].SetActive(true);
			
			// Integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
			GameObject spawn = soldierSpawnPoints[Random.Range(0, soldierSpawnPoints.Length)];
		
			GameObject myPlayerGO = PhotonNetwork.Instantiate("SOLDIER", spawn.transform.position + offset, spawn.transform.rotation, 0); 
			//this wont send out any rpcs	
			DisableClientSideFeatures(myPlayerGO);	
			EnableClientSideFunctionality(myPlayerGO);
		}
		if(teamID == 1)
		{
						
			teamBlockades[0].SetActive(true);
			teamBlockades[1].SetActive(false);
			
			GameObject spawn = swatSpawnPoints[Random.Range(0, swatSpawnPoints.Length)];
			
			GameObject myPlayerGO = PhotonNetwork.Instantiate("SWAT", spawn.transform.position + offset, spawn.transform.rotation, 0);
			
			//this wont send out any rpcs
			DisableClientSideFeatures(myPlayerGO);
			EnableClientSideFunctionality(myPlayerGO);		
		}
	}
	
	/// <summary>
	/// Enables input, movement, crosshair, first-person camera and shooting only on the object this
	/// client just instantiated.
	/// </summary>
	private void EnableClientSideFunctionality(GameObject pClient)
	{
		playerUI.SetActive(true);
		
		pClient.GetComponent<vp_FPInput>().enabled = true;
		pClient.GetComponent<vp_FPController>().enabled = true;
		pClient.GetComponent<vp_SimpleCrosshair>().enabled = true;
		pClient.transform.FindChild("FPSCamera").gameObject.SetActive(true);
		// This takes effect because CollisionLibrary.Start, which reads the flag, runs after this
		// call on the new object.
		pClient.GetComponent<CollisionLibrary>().hideColiders = true;
		pClient.GetComponent<PlayerShoot>().enabled = true;
		
		dmgUI.SetActive(true);
		// A player who spawns after night mode began gets the night light at intensity 1 straight
		// away.
		if(isNightmode)
		{
			pClient.transform.FindChild("Nightlight").GetComponent<Light>().intensity = 1f;
		}
		if(PhotonNetwork.isMasterClient)
		{
			masterClientIndicator.color = Color.white;
		}
	}
	
	/// <summary>
	/// Unless graphicsDebug is set, hides this player's own body by setting its material colour to
	/// transparent black and disables the pistol model's renderer. It then destroys the overview
	/// camera.
	/// </summary>
	private void DisableClientSideFeatures(GameObject pClient)
	{
		if(!graphicsDebug)
		{
		pClient.transform.FindChild("3rdPersonGraphics").transform.FindChild("GRAPHICS").renderer.material.color = new Color(0,0,0,0);
		
		pClient.transform.Find ("3rdPersonGraphics/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/WeaponHolder/PistolModel").renderer.enabled = false;
	
		overviewCamera = GameObject.FindGameObjectWithTag("OverviewCam");
		Destroy(overviewCamera);
		}
	}
	
	# endregion
	
	/// <summary>
	/// Saves the player name so that Start can restore it next session.
	/// </summary>
	void OnDestroy()
	{
		PlayerPrefs.SetString("Username", PhotonNetwork.player.name);
	}
	
	
	//PUBLIC FUNCTIONS
	public void SelectSoldierTeam()
	{
		// Choosing a team hides the selection UI and spawns the player at once.
		teamID = 0;
		selectTeamUI.SetActive(false);
		selectedTeam = true;
		SpawnClientPlayer();
	}
	public void SelectSWATTeam()
	{
		teamID = 1;
		selectTeamUI.SetActive(false);
		selectedTeam = true;
		SpawnClientPlayer();
	}
	
	/// <summary>
	/// An empty name keeps the login form and turns its prompt red. Any other name becomes the
	/// Photon player name, shows the logging-in decal and starts connecting.
	/// </summary>
	public void LoginManager(string username)
	{
		if(username != string.Empty)
		{
			PhotonNetwork.player.name = username;
			st_loggingIn.SetActive(true);
			st_login.SetActive(false);
			
		//START CONNECTION TO SERVER
		Connect();
		}
		else
		{
			Transform prompt = st_login.transform.FindChild("enterUsernamePrompt");
			prompt.GetComponent<UILabel>().color = Color.red;
		}
	}
	
	void OnGUI()
	{
		//make sure your connected and not connecting again
		if(PhotonNetwork.connected  && !connecting)
		{
			// Draws the connection state and ping, then the chat lines, between flexible spaces.
			GUILayout.FlexibleSpace();
			GUILayout.Label(PhotonNetwork.connectionStateDetailed.ToString() + " PING: " + PhotonNetwork.GetPing().ToString(),chatGUIStyle);
			foreach(string s in chatMessages)
			{
				GUILayout.Label(s,chatGUIStyle);
			}
			
			GUILayout.FlexibleSpace();
		}
	}
	
	//chat functions
	public void AddChatMessage(string message)
	{
		// Sent to all clients, including this one, without buffering, so players who join later
		// miss earlier messages.
		GetComponent<PhotonView>().RPC("AddChatMessage_RPC", PhotonTargets.All, message);
	}

	[RPC]
	private void AddChatMessage_RPC(string message)
	{
		// Removes the oldest entries before appending, so the list never exceeds maxMessages. With
		// five stored, the first one goes before the new one is added.
		while(chatMessages.Count >= maxMessages)
		{
			chatMessages.RemoveAt(0);
		}
		chatMessages.Add(message);
	}
	
	/// <summary>
	/// Resets the skybox blend so the night sky does not stay on the material after play ends.
	/// </summary>
	void OnApplicationQuit(){
	skyboxMaterial.SetFloat("_Blend",0);
	}
}
