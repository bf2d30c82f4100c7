using UnityEngine;

// The engine's part: the scenes Title, Main and winLoss and the prefabs and sounds the scripts load by name,
// built in code from the project's classes, with the tags, child names and field links the scripts look up.
public static class Scenes
{
	// the skybox material asset, shared by the levels
	public static readonly Material sky = new Material();
	static GameObject music, dust, flash, blood, ammoCrate, healthPickup;

	public static void Register()
	{
		if (Host.scenes.Count > 0) return;
		Host.scenes["Title"] = TitleScene;
		Host.scenes["Main"] = MainScene;
		Host.scenes["winLoss"] = WinLossScene;
		foreach (string song in new[] { "Polynomial_C", "Pulsewidth" }) Host.resources[song] = new AudioClip { name = song };
		Host.resources["SOLDIER"] = Player("SOLDIER", 0);
		Host.resources["SWAT"] = Player("SWAT", 1);
		Host.resources["Ragdoll_Soldier"] = Ragdoll("Ragdoll_Soldier");
		Host.resources["Ragdoll_SWAT"] = Ragdoll("Ragdoll_SWAT");
		music = Make("Music", "music");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicManager>();
		Host.Prefab(music);
		dust = Effect("Dust", 1f);
		flash = Effect("MuzzleFlash", 0.1f);
		blood = Effect("Blood", 1f);
		ammoCrate = Host.Prefab(Box(Make("AmmoCrate", "ammoCrate"), new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f)).gameObject);
		ammoCrate.GetComponent<Collider>().isTrigger = true;
		healthPickup = Host.Prefab(Box(Make("HealthPickup", "healthPickup"), new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f)).gameObject);
		healthPickup.GetComponent<Collider>().isTrigger = true;
	}

	static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, Vector3 at = default(Vector3))
	{
		GameObject g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = at;
		return g;
	}

	static Collider Box(GameObject g, Vector3 center, Vector3 size)
	{
		Collider c = g.AddComponent<Collider>();
		c.center = center;
		c.size = size;
		return c;
	}

	static UILabel Label(string tag, GameObject parent)
	{
		return Make(tag, tag, parent).AddComponent<UILabel>();
	}

	static GameObject Effect(string name, float lifeTime)
	{
		GameObject g = Make(name);
		g.AddComponent<DestroyOverTime>().lifeTime = lifeTime;
		return Host.Prefab(g);
	}

	static GameObject Ragdoll(string name)
	{
		GameObject g = Make(name);
		g.AddComponent<PhotonView>();
		DestroyOverTime d = g.AddComponent<DestroyOverTime>();
		d.lifeTime = 5f;
		d.networkDelete = true;
		GameObject cam = Make("KillCamera", "Untagged", g, new Vector3(0f, 3f, -3f));
		KillCam k = g.AddComponent<KillCam>();
		k.cam = cam.AddComponent<Camera>();
		k.al = cam.AddComponent<AudioListener>();
		return Host.Prefab(g);
	}

	static GameObject Player(string name, int teamID)
	{
		GameObject p = Make(name, "Player");
		CharacterController cc = p.AddComponent<CharacterController>();
		cc.center = new Vector3(0f, 0.9f, 0f);
		cc.size = new Vector3(0.2f, 1.8f, 0.2f);
		p.AddComponent<AudioSource>();
		p.AddComponent<PhotonView>();
		p.AddComponent<vp_FPInput>().enabled = false;
		p.AddComponent<vp_FPController>().enabled = false;
		p.AddComponent<vp_SimpleCrosshair>().enabled = false;
		GameObject cam = Make("FPSCamera", "MainCamera", p, new Vector3(0f, 1.6f, 0f));
		cam.AddComponent<AudioListener>();
		cam.AddComponent<vp_FPWeaponShooter>();
		Make("Muzzle", "Untagged", cam, new Vector3(0.2f, -0.1f, 0.5f)).AddComponent<FindChildHelper>();
		cam.SetActive(false);
		Light nightLight = Make("Nightlight", "pNightLight", p).AddComponent<Light>();
		nightLight.intensity = 0f;
		GameObject gfx = Make("3rdPersonGraphics", "Untagged", p);
		Make("GRAPHICS", "Untagged", gfx).AddComponent<Renderer>();

		// the skeleton; the body parts PlayerShoot checks have hit boxes
		Vector3 limb = new Vector3(0.3f, 0.15f, 0.15f), leg = new Vector3(0.2f, 0.5f, 0.2f);
		GameObject hips = Make("Hips", "Untagged", gfx, new Vector3(0f, 1f, 0f));
		GameObject spine = Make("Spine", "Untagged", hips, new Vector3(0f, 0.2f, 0f));
		GameObject spine2 = Make("Spine2", "Untagged", Make("Spine1", "Untagged", spine, new Vector3(0f, 0.2f, 0f)), new Vector3(0f, 0.2f, 0f));
		CollisionLibrary parts = p.AddComponent<CollisionLibrary>();
		parts.coliders = new Collider[] {
			Box(spine, Vector3.zero, new Vector3(0.4f, 0.4f, 0.3f)),
			Box(Make("Head", "Untagged", spine2, new Vector3(0f, 0.3f, 0f)), Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f)),
			null, null, null, null, null, null, null, null };
		for (int side = 0; side < 2; side++)
		{
			string s = side == 0 ? "Left" : "Right";
			float x = side == 0 ? -1f : 1f;
			GameObject upLeg = Make(s + "UpLeg", "Untagged", hips, new Vector3(0.15f * x, -0.25f, 0f));
			GameObject arm = Make(s + "Arm", "Untagged", Make(s + "Shoulder", "Untagged", spine2, new Vector3(0.2f * x, 0f, 0f)), new Vector3(0.15f * x, 0f, 0f));
			GameObject foreArm = Make(s + "ForeArm", "Untagged", arm, new Vector3(0.3f * x, 0f, 0f));
			parts.coliders[2 + side * 4] = Box(upLeg, Vector3.zero, leg);
			parts.coliders[3 + side * 4] = Box(Make(s + "Leg", "Untagged", upLeg, new Vector3(0f, -0.5f, 0f)), Vector3.zero, leg);
			parts.coliders[4 + side * 4] = Box(arm, Vector3.zero, limb);
			parts.coliders[5 + side * 4] = Box(foreArm, Vector3.zero, limb);
			if (side == 1) Make("PistolModel", "Untagged", Make("WeaponHolder", "Untagged", Make("RightHand", "Untagged", foreArm, new Vector3(0.25f, 0f, 0f)))).AddComponent<Renderer>();
		}

		PlayerStatistics stats = p.AddComponent<PlayerStatistics>();
		stats.teamID = teamID;
		stats.nightLight = nightLight;
		PlayerShoot shoot = p.AddComponent<PlayerShoot>();
		shoot.enabled = false;
		shoot.playerCamera = cam;
		shoot.mainCam = cam.AddComponent<Camera>();
		shoot.anim = gfx.AddComponent<Animator>();
		p.AddComponent<NetworkCharacter>().anim = shoot.anim;
		return Host.Prefab(p);
	}

	static Transition Common()
	{
		Make("Save", "SAVE").AddComponent<Save>();
		GameObject g = Make("Transition", "Transition");
		g.AddComponent<GUITexture>();
		Transition t = g.AddComponent<Transition>();
		t.fadeInColor = new Color(0f, 0f, 0f, 1f);
		t.fadeSpeed = 2f;
		return t;
	}

	static void TitleScene()
	{
		Common();
		GameObject ui = Make("UI", "UI");
		ui.AddComponent<UIPanel>().alpha = 0f;
		ui.AddComponent<TitleController>();
	}

	static void MainScene()
	{
		Transition transition = Common();
		GameObject mgr = Make("NetworkManager", "NETWORKSCRIPTMGR");
		mgr.AddComponent<PhotonView>();
		NetworkFXManager fx = mgr.AddComponent<NetworkFXManager>();
		fx.pistolBulletParticleDust = dust;
		fx.pistolMuzzleFlash = flash;
		fx.bloodParticle = blood;
		fx.soldierRagdoll = (GameObject)Host.resources["Ragdoll_Soldier"];
		fx.swatRagdoll = (GameObject)Host.resources["Ragdoll_SWAT"];
		NetworkManager nm = mgr.AddComponent<NetworkManager>();
		nm.transition = transition;
		nm.skyboxMaterial = sky;
		nm.musicGO = music;
		nm.masterLight = Make("Sun").AddComponent<Light>();
		nm.snowParticles = Make("Snow");
		nm.snowParticles.SetActive(false);
		nm.selectTeamUI = Make("selectTeamUI");
		Make("loggingInDecal", "Untagged", nm.selectTeamUI);
		Make("TeamSelect", "TeamSelect", nm.selectTeamUI);
		Make("enterUsernamePrompt", "Untagged", Make("Login", "Login", nm.selectTeamUI)).AddComponent<UILabel>();
		nm.playerUI = Make("playerUI");
		nm.masterClientIndicator = Make("masterClientIndicator", "Untagged", nm.playerUI).AddComponent<UITexture>();
		nm.masterClientIndicator.color = new Color(0.5f, 0.5f, 0.5f);
		Label("AmmoStats", nm.playerUI);
		Label("HealthStats", nm.playerUI);
		Make("HitMarker", "HitMarker", nm.playerUI).AddComponent<UITexture>();
		UILabel soldierScore = Label("SoldierScore", nm.playerUI), swatScore = Label("SWATScore", nm.playerUI);
		Make("dmgIndicator", "dmgIndicator", Make("dmgUI", "dmgUI")).AddComponent<Animation>();
		Make("LevelDoors", "LevelDoors").AddComponent<Animator>().enabled = false;
		Make("TB_Orange", "TB_Orange");
		Make("TB_Blue", "TB_Blue");
		Make("NightLight", "NightLight").AddComponent<Light>().intensity = 0f;
		Make("OverviewCam", "OverviewCam", null, new Vector3(0f, 30f, 0f)).AddComponent<Camera>();
		for (int team = 0; team < 2; team++)
		{
			float z = team == 0 ? -1f : 1f;
			for (int i = 0; i < 2; i++)
				Make(team == 0 ? "SoldierSpawnPoint" : "SWATSpawnPoint", team == 0 ? "SoldierSpawnPoint" : "SWATSpawnPoint", null, new Vector3(i * 4f - 2f, 0f, 20f * z))
					.transform.rotation = Quaternion.Euler(0f, team * 180f, 0f);
			GameObject b = Make(team == 0 ? "SoldierBase" : "SWATBase", "Base", null, new Vector3(0f, 0f, 40f * z));
			Box(b, new Vector3(0f, 5f, 0f), new Vector3(20f, 10f, 2f));
			b.AddComponent<PhotonView>();
			BaseControl control = b.AddComponent<BaseControl>();
			control.teamID = team;
			control.soldierScoreUI = soldierScore;
			control.swatScoreUI = swatScore;
			control.nMgr = nm;
			Spawner(ammoCrate, new Vector3(10f, 0f, 16f * z));
			Spawner(healthPickup, new Vector3(-10f, 0f, 16f * z));
		}
	}

	static void Spawner(GameObject prefab, Vector3 at)
	{
		ResourceSpawn s = Make(prefab.name + "Spawner", "Untagged", null, at).AddComponent<ResourceSpawn>();
		s.objectToSpawn = prefab;
		s.spawnTime = 5f;
	}

	static void WinLossScene()
	{
		Common();
		GameObject ui = Make("UI", "UI");
		EndScreen end = ui.AddComponent<EndScreen>();
		end.uip = ui.AddComponent<UIPanel>();
		end.winLossLabel = Make("winLossLabel", "Untagged", ui).AddComponent<UILabel>();
		end.skyboxMaterial = sky;
	}
}
