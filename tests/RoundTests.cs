/*
 * Follows a round from the title through login, team choice, round start, base damage, night mode
 * and the win/loss screen back to the title, plus chat, the persistent Save, music and the fade.
 * The local helpers pick a team's base, fire the fixed test shot and start a round, so later tests
 * only set a base's health and shoot. Times count 0.1-second frames, the first being Game.Load's
 * own.
 */
using UnityEngine;
using Xunit;

public class RoundTests
{
	[Fact]
	public void TitleFadesInAndStartLoadsMainAfterTwoSeconds()
	{
		Game.Load("Title");
		Game.Run(1f);
		Assert.True(Game.Find<UIPanel>("UI").alpha > 0.2f);
		Assert.True(Game.Find<GUITexture>("Transition").color.a < 0.2f);
		// From LoadGame the level must still be Title at 1.9 seconds, with the transition fading
		// out, and Main by 2.1.
		Game.Find<TitleController>("UI").LoadGame();
		Game.Run(1.9f);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.True(Game.Find<Transition>("Transition").fadeOut);
		Game.Run(0.2f);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void LoginWithoutANameTurnsThePromptRedAndWithOneCreatesTheRoom()
	{
		Game.Load("Main");
		NetworkManager nm = Game.Find<NetworkManager>("NETWORKSCRIPTMGR");
		nm.LoginManager("");
		Assert.Equal(Color.red, nm.selectTeamUI.transform.Find("Login/enterUsernamePrompt").GetComponent<UILabel>().color);
		Assert.False(PhotonNetwork.connected);
		nm.LoginManager("Tester");
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Equal(PeerState.Joined, PhotonNetwork.connectionStateDetailed);
		Assert.Equal("Tester", PhotonNetwork.player.name);
		Assert.NotNull(GameObject.FindGameObjectWithTag("TeamSelect"));
		Assert.False(nm.selectTeamUI.transform.Find("loggingInDecal").gameObject.activeSelf);
	}

	[Theory]
	[InlineData(0, "SoldierSpawnPoint", "TB_Blue", "TB_Orange")]
	[InlineData(1, "SWATSpawnPoint", "TB_Orange", "TB_Blue")]
	public void TeamSelectSpawnsThePlayerOfThatTeamReadyToPlay(int team, string spawnTag, string closed, string open)
	{
		GameObject player = Game.Join(team);
		Assert.Equal(team, player.GetComponent<PlayerStatistics>().teamID);
		Vector3 at = player.transform.position;
		// Only x and z are compared, within 3 units; height is ignored.
		Assert.Contains(GameObject.FindGameObjectsWithTag(spawnTag), s => Mathf.Abs(s.transform.position.x - at.x) <= 3f && Mathf.Abs(s.transform.position.z - at.z) <= 3f);
		// The local player's own body is transparent and its pistol hidden, leaving the
		// first-person camera as Camera.main.
		Assert.Equal(0f, player.transform.Find("3rdPersonGraphics/GRAPHICS").renderer.material.color.a);
		Assert.False(player.transform.Find("3rdPersonGraphics/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/WeaponHolder/PistolModel").renderer.enabled);
		Assert.Null(GameObject.FindGameObjectWithTag("OverviewCam"));
		Assert.Equal(player.transform.Find("FPSCamera").GetComponent<Camera>(), Camera.main);
		Assert.True(player.GetComponent<vp_FPController>().enabled && player.GetComponent<PlayerShoot>().enabled);
		Assert.NotNull(GameObject.FindGameObjectWithTag("AmmoStats"));
		Assert.NotNull(GameObject.FindGameObjectWithTag(closed));
		Assert.Null(GameObject.FindGameObjectWithTag(open));
		Assert.Equal(Color.white, Game.Find<NetworkManager>("NETWORKSCRIPTMGR").masterClientIndicator.color);
	}

	[Fact]
	public void TheMasterIsRemindedUntilEnterStartsTheRound()
	{
		// Login includes one load frame: no reminder at 9.9 seconds, one at 10.2.
		NetworkManager nm = Game.Login();
		Game.Run(9.8f);
		Assert.False(Game.Chat("press ENTER"));
		Game.Run(0.3f);
		Assert.True(Game.Chat("Tester, press ENTER to start the round!"));
		Host.Press(KeyCode.Return);
		Host.Frame(0.1f);
		Assert.True(nm.startedGame && Game.Chat("Round has begun!!"));
		Host.Frame(0.1f);
		Assert.True(Game.Find<Animator>("LevelDoors").enabled);
		Assert.Equal("Polynomial_C", Game.Find<MusicManager>("music").songToLoad);
	}

	[Fact]
	public void ChatKeepsFiveLinesAndDropsTheOldestEveryFiveSeconds()
	{
		NetworkManager nm = Game.Login();
		for (int i = 1; i <= 7; i++) nm.AddChatMessage("line " + i);
		Host.Frame(0.1f);
		Assert.Equal(new[] { "Joined PING: 0", "line 3", "line 4", "line 5", "line 6", "line 7" }, Host.labels);
		Game.Run(5f);
		Assert.Equal(new[] { "Joined PING: 0", "line 4", "line 5", "line 6", "line 7" }, Host.labels);
	}

	/// <summary>
	/// Finds the Base-tagged object with that teamID; when there is none, Array.Find gives null and
	/// the GetComponent call throws.
	/// </summary>
	static BaseControl Base(int team)
	{
		return System.Array.Find(GameObject.FindGameObjectsWithTag("Base"), b => b.GetComponent<BaseControl>().teamID == team).GetComponent<BaseControl>();
	}

	static void Shoot(GameObject player)
	{
		player.GetComponent<PlayerShoot>().FireProjectileRayCast(55f, 10f, 300f, 1f);
	}

	/// <summary>
	/// Two frames run after Return so the round has started; the player comes back through the out
	/// parameter.
	/// </summary>
	static NetworkManager StartRound(int team, out GameObject player)
	{
		player = Game.Join(team);
		Host.Press(KeyCode.Return);
		Game.Run(0.2f);
		return Game.Find<NetworkManager>("NETWORKSCRIPTMGR");
	}

	[Fact]
	public void AShotTakesTwoFromTheEnemyBaseAndNoneFromTheOwn()
	{
		GameObject player = Game.Join(0);
		Shoot(player);
		// The test expects the spawn facing to hit the SWAT base, 1000 → 998, and the shot turned
		// 180 degrees to hit the own base and take nothing.
		player.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		Shoot(player);
		Host.Frame(0.1f);
		Assert.Equal("1000", Game.Find<UILabel>("SoldierScore").text);
		Assert.Equal("998", Game.Find<UILabel>("SWATScore").text);
	}

	[Fact]
	public void AtFiveHundredNightFalls()
	{
		GameObject player;
		NetworkManager nm = StartRound(0, out player);
		// One shot takes 2: 502 → 500, the night threshold of the test name.
		Base(1).health = 502;
		Shoot(player);
		Host.Frame(0.1f);
		Assert.True(nm.isNightmode);
		Game.Run(3f);
		Assert.True(nm.snowParticles.activeSelf);
		Assert.Equal("Pulsewidth", Assert.Single(GameObject.FindGameObjectsWithTag("music")).GetComponent<MusicManager>().songToLoad);
		Assert.True(nm.masterLight.intensity < 0.5f && Scenes.sky.GetFloat("_Blend") > 0.9f);
		Assert.True(Game.Find<Light>("NightLight").intensity > 1f);
		Assert.Equal(1f, player.transform.Find("Nightlight").GetComponent<Light>().intensity);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void AtZeroTheShootersTeamWinsAndTheLevelGoesToWinLoss(int team)
	{
		GameObject player;
		NetworkManager nm = StartRound(team, out player);
		// One shot takes a base at 2 to 0, ending the game for the shooter's team.
		Base(1 - team).health = 2;
		Shoot(player);
		Host.Frame(0.1f);
		Assert.True(nm.gameOver);
		Assert.Equal(team, nm.winningTeam);
		// From the killing frame: fading but still on Main at 1.9 seconds, on winLoss and
		// disconnected by 2.2, with both saved team ids equal to the shooter's team.
		Game.Run(1.8f);
		Assert.True(nm.transition.fadeOut);
		Assert.Equal("Main", Application.loadedLevelName);
		Game.Run(0.3f);
		Assert.Equal("winLoss", Application.loadedLevelName);
		Assert.False(PhotonNetwork.connected);
		Assert.Equal(team, Save.saveState.winningTeamID);
		Assert.Equal(team, Save.saveState.myTeamID);
	}

	[Theory]
	[InlineData(0, "Won!")]
	[InlineData(1, "Lost!")]
	public void TheEndScreenShowsTheResultAndReturnsToTitle(int winningTeam, string result)
	{
		Game.Load("Title");
		// Loading Title first makes Save.saveState available; the fields set here must survive the
		// winLoss load, and with myTeamID 0, winner 0 reads Won! and winner 1 Lost!.
		Save.saveState.winningTeamID = winningTeam;
		Save.saveState.myTeamID = 0;
		Game.Load("winLoss");
		EndScreen end = Game.Find<EndScreen>("UI");
		Assert.Equal(result, end.winLossLabel.text);
		// Set to 1 so the return to the title is seen resetting it.
		Scenes.sky.SetFloat("_Blend", 1f);
		end.ReturnToTitle();
		Game.Run(1.9f);
		Assert.Equal(0f, end.uip.alpha);
		Game.Run(0.2f);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Equal(0f, Scenes.sky.GetFloat("_Blend"));
	}

	[Fact]
	public void QuitQuitsAndResetsTheSky()
	{
		Game.Load("winLoss");
		// Host.quit is static and shared by all tests, so it is cleared first for the assertion to
		// prove this call set it.
		Host.quit = false;
		Scenes.sky.SetFloat("_Blend", 1f);
		Game.Find<EndScreen>("UI").QuitGame();
		Assert.True(Host.quit);
		Assert.Equal(0f, Scenes.sky.GetFloat("_Blend"));
	}

	[Fact]
	public void SaveSurvivesLevelLoadsAloneAndEndQuits()
	{
		Game.Load("Title");
		Save first = Save.saveState;
		Game.Load("Main");
		// The Save from Title is the only SAVE-tagged object in Main: it survived the load and no
		// duplicate remains.
		Assert.Same(first, Assert.Single(GameObject.FindGameObjectsWithTag("SAVE")).GetComponent<Save>());
		Host.quit = false;
		Host.Press(KeyCode.End);
		Host.Frame(0.1f);
		Assert.True(Host.quit);
	}

	[Fact]
	public void MusicFadesInMutesWithF3AndFadesOutAndGoes()
	{
		Game.Clear();
		GameObject g = new GameObject("music");
		AudioSource source = g.AddComponent<AudioSource>();
		MusicManager music = g.AddComponent<MusicManager>();
		music.songToLoad = "Pulsewidth";
		music.maxVolume = 0.8f;
		Host.Frame(0.1f);
		Assert.Equal("Pulsewidth", source.clip.name);
		Assert.True(source.isPlaying && source.loop);
		// 0.6 seconds in all lift the volume to maxVolume.
		Game.Run(0.5f);
		Assert.Equal(0.8f, source.volume);
		Host.Press(KeyCode.F3);
		Host.Frame(0.1f);
		Assert.True(source.mute);
		Host.Press(KeyCode.F3);
		Host.Frame(0.1f);
		Assert.False(source.mute);
		// Fading out: still audible and present at 0.3 seconds, destroyed by 0.5.
		music.fadeOut = true;
		Game.Run(0.3f);
		Assert.True(source.volume > 0f && g);
		Game.Run(0.2f);
		Assert.False(g);
	}

	[Fact]
	public void TransitionFadesToClearAndWithFadeOutToItsColour()
	{
		Game.Load("Title");
		Transition fade = Game.Find<Transition>("Transition");
		GUITexture texture = fade.GetComponent<GUITexture>();
		Game.Run(3f);
		Assert.True(texture.color.a < 0.01f);
		fade.fadeOut = true;
		Game.Run(3f);
		Assert.True(texture.color.a > 0.99f);
	}
}
