/*
 * Checks combat in the Main scene: each test starts with Game.Join or Game.Login, sets up a case
 * by aiming the FPSCamera, editing public fields, calling RPCs or sending messages, then advances
 * time and asserts on health, ammo, HUD objects, spawned effects and chat labels. Game.Run steps
 * 0.1-second frames and stops within a millisecond of the target, so Run(0.5f) is five frames, and
 * each pair of timed checks brackets when a change must happen.
 */
using UnityEngine;
using Xunit;

public class FightTests
{
	/// <summary>
	/// Points the FPSCamera at the target and casts a 300-unit ray along its new forward, so a test
	/// can see which collider a shot from there strikes and how far away; Raycast's bool result is
	/// dropped.
	/// </summary>
	static RaycastHit Aim(GameObject player, Transform target)
	{
		Transform cam = player.transform.Find("FPSCamera");
		cam.LookAt(target.position);
		RaycastHit hit;
		Physics.Raycast(new Ray(cam.position, cam.forward), out hit, 300f);
		return hit;
	}

	[Theory]
	[InlineData("Hips/Spine/Spine1/Spine2/Head", 2f)]
	[InlineData("Hips/Spine", 1f)]
	[InlineData("Hips/Spine/Spine1/Spine2/LeftShoulder/LeftArm/LeftForeArm", 0.25f)]
	[InlineData("Hips/RightUpLeg/RightLeg", 0.35f)]
	public void AShotDamagesTheOtherTeamByBodyPartAndDistance(string part, float factor)
	{
		GameObject player = Game.Join(0);
		GameObject enemy = PhotonNetwork.Instantiate("SWAT", player.transform.position + new Vector3(0f, 0f, 12f), Quaternion.identity, 0);
		Transform target = enemy.transform.Find("3rdPersonGraphics/" + part);
		RaycastHit hit = Aim(player, target);
		Assert.Equal(target.gameObject, hit.collider.gameObject);
		player.GetComponent<PlayerShoot>().FireProjectileRayCast(55f, 10f, 300f, 1f);
		PlayerStatistics stats = enemy.GetComponent<PlayerStatistics>();
		// Damage falls from 55 toward 10 by the hit distance, then is scaled by the row's factor,
		// rounded and taken from 100. At distance 12, MoveTowards(55, 10, 12) = 43: a head shot
		// costs 86 (health 14), the spine 43, a forearm 10.75 → 11 and a lower leg 15.05 → 15. The
		// real distance is read from the hit.
		Assert.Equal(100f - Mathf.Round(Mathf.MoveTowards(55f, 10f, hit.distance) * factor), stats.health);
		Assert.Equal("Tester", stats.lastDmg);
		Assert.Equal(19, player.GetComponent<PlayerShoot>().loadedAmmo);
		Assert.Single(Game.Named("Blood(Clone)"));
		Host.Frame(0.1f);
		Assert.True(Game.Find<UITexture>("HitMarker").color.a > 0f);
		Game.Run(0.5f);
		Assert.Equal(0f, Game.Find<UITexture>("HitMarker").color.a);
	}

	[Fact]
	public void ATeammateTakesNothingAndABaseOrAMissBleedsNot()
	{
		GameObject player = Game.Join(0);
		GameObject mate = PhotonNetwork.Instantiate("SOLDIER", player.transform.position + new Vector3(0f, 0f, 12f), Quaternion.identity, 0);
		Aim(player, mate.transform.Find("3rdPersonGraphics/Hips/Spine"));
		PlayerShoot gun = player.GetComponent<PlayerShoot>();
		gun.FireProjectileRayCast(55f, 10f, 300f, 1f);
		Assert.Equal(100f, mate.GetComponent<PlayerStatistics>().health);
		// DestroyImmediate removes the mate at once, so the second shot on the same line goes on
		// to whatever lies behind it.
		Object.DestroyImmediate(mate);
		gun.FireProjectileRayCast(55f, 10f, 300f, 1f);
		player.transform.Find("FPSCamera").LookAt(new Vector3(0f, 100f, 0f));
		gun.FireProjectileRayCast(55f, 10f, 300f, 1f);
		// Each of the three shots spends a round, hit or miss: 20 − 3 = 17, and each leaves one
		// dust and one muzzle flash but no blood.
		Assert.Equal(17, gun.loadedAmmo);
		Assert.Equal(3, Game.Named("Dust(Clone)").Length);
		Assert.Equal(3, Game.Named("MuzzleFlash(Clone)").Length);
		Assert.Empty(Game.Named("Blood(Clone)"));
	}

	[Fact]
	public void DryFireLocksTheWeaponAndRReloadsFromTheCacheAfterASecond()
	{
		GameObject player = Game.Join(0);
		PlayerShoot gun = player.GetComponent<PlayerShoot>();
		vp_FPWeaponShooter weapon = player.GetComponentInChildren<vp_FPWeaponShooter>();
		gun.loadedAmmo = 0;
		Host.Press(KeyCode.Mouse0);
		Host.Frame(0.1f);
		Assert.True(weapon.lockWeapon);
		Assert.Equal(0, gun.loadedAmmo);
		Assert.Empty(Game.Named("Dust(Clone)"));
		// R is pressed on two frames in a row; the checks below expect the refill to follow the
		// first press: still 0 at 0.9 seconds, 20 at 1.1, with 120 left in the cache.
		Host.Press(KeyCode.R);
		Host.Frame(0.1f);
		Host.Press(KeyCode.R);
		Game.Run(0.8f);
		Assert.Equal(0, gun.loadedAmmo);
		Game.Run(0.2f);
		Assert.Equal(20, gun.loadedAmmo);
		Assert.Equal(120, gun.cachedAmmo);
		Host.Frame(0.1f);
		Assert.False(weapon.lockWeapon);
		Assert.Equal("20/120", Game.Find<UILabel>("AmmoStats").text);
		Assert.Equal(Color.white, Game.Find<UILabel>("AmmoStats").color);
	}

	[Fact]
	public void AReloadTakesWhatTheCacheHasAndAnEmptyCacheBlinksRed()
	{
		GameObject player = Game.Join(0);
		PlayerShoot gun = player.GetComponent<PlayerShoot>();
		// With 3 loaded and 7 cached a full load would need 17, but only the 7 available move: 10
		// and 0.
		gun.loadedAmmo = 3;
		gun.cachedAmmo = 7;
		Host.Press(KeyCode.R);
		Game.Run(1.2f);
		Assert.Equal(10, gun.loadedAmmo);
		Assert.Equal(0, gun.cachedAmmo);
		gun.loadedAmmo = 0;
		Host.Press(KeyCode.R);
		Game.Run(1.2f);
		Assert.Equal(0, gun.loadedAmmo);
		Assert.Equal(0f, Game.Find<UILabel>("AmmoStats").color.g);
	}

	[Fact]
	public void AnAmmoCrateRefillsTheCacheAndGoes()
	{
		GameObject player = Game.Join(0);
		PlayerShoot gun = player.GetComponent<PlayerShoot>();
		gun.cachedAmmo = 10;
		GameObject crate = GameObject.FindGameObjectWithTag("ammoCrate");
		// Standing on the crate is enough: one frame later the cache reads 140 and the crate is
		// destroyed, which Assert.False sees through the bool conversion of a destroyed Object.
		player.transform.position = crate.transform.position;
		Host.Frame(0.1f);
		Assert.Equal(140, gun.cachedAmmo);
		Assert.False(crate);
	}

	[Fact]
	public void DamageFromTheOtherTeamLowersHealthAndAPickupHealsUpTo100()
	{
		GameObject player = Game.Join(0);
		PlayerStatistics stats = player.GetComponent<PlayerStatistics>();
		PhotonView view = player.GetComponent<PhotonView>();
		view.RPC("RecieveDmg", PhotonTargets.All, 30f, 0, Vector3.zero, "Mate");
		Assert.Equal(100f, stats.health);
		view.RPC("RecieveDmg", PhotonTargets.All, 80f, 1, Vector3.zero, "Enemy");
		Assert.Equal(20f, stats.health);
		Assert.Equal("Enemy", stats.lastDmg);
		Assert.True(Game.Find<Animation>("dmgIndicator").isPlaying);
		Host.Frame(0.1f);
		UILabel label = Game.Find<UILabel>("HealthStats");
		Assert.Equal("20", label.text);
		Assert.NotEqual(Color.white, label.color);
		// Two pickups in turn; the expected values fit a heal of 50 capped at 100: 20 → 70, then
		// 70 → 100. Each pickup is destroyed on use, so the tag search finds the next one.
		for (int i = 0; i < 2; i++)
		{
			GameObject pickup = GameObject.FindGameObjectWithTag("healthPickup");
			player.transform.position = pickup.transform.position;
			Host.Frame(0.1f);
			Assert.False(pickup);
			Assert.Equal(i == 0 ? 70f : 100f, stats.health);
		}
		Host.Frame(0.1f);
		Assert.Equal(Color.white, label.color);

		// another client's copy of a player leaves the heal to its owner
		Host.Frame(6f);
		GameObject copy = PhotonNetwork.Instantiate("SWAT", Vector3.zero, Quaternion.identity, 0);
		copy.GetComponent<PhotonView>().owner = new PhotonPlayer();
		PlayerStatistics copyStats = copy.GetComponent<PlayerStatistics>();
		copyStats.health = 20f;
		// With a foreign owner this is a remote copy; the trigger sent by hand must leave its
		// health at 20, as only the owner heals.
		copy.SendMessage("OnTriggerEnter", Game.Find<Collider>("healthPickup"));
		Assert.Equal(20f, copyStats.health);
	}

	[Fact]
	public void AtZeroHealthTheKillFeedAndARagdollWithItsKillCamFollow()
	{
		GameObject player = Game.Join(0);
		player.GetComponent<PhotonView>().RPC("RecieveDmg", PhotonTargets.All, 150f, 1, Vector3.zero, "Enemy");
		Host.Frame(0.1f);
		Assert.True(Game.Chat("Enemy --> Tester"));
		Assert.False(player);
		Assert.Null(GameObject.FindGameObjectWithTag("AmmoStats"));
		GameObject ragdoll = Assert.Single(Game.Named("Ragdoll_Soldier(Clone)"));
		Host.Frame(0.1f);
		Assert.True(ragdoll.GetComponentInChildren<Camera>().enabled);
	}

	/// <summary>
	/// F2 and a fall to y = −16 are suicides that keep team 0, F1 swaps to team 1; the int is the
	/// team expected after the respawn.
	/// </summary>
	[Theory]
	[InlineData("F2", 0)]
	[InlineData("F1", 1)]
	[InlineData("fall", 0)]
	public void SuicideOrATeamSwapRespawnsAfterThreeSeconds(string how, int team)
	{
		GameObject player = Game.Join(0);
		if (how == "fall") player.transform.position = new Vector3(0f, -16f, 0f);
		else Host.Press(how == "F1" ? KeyCode.F1 : KeyCode.F2);
		Host.Frame(0.1f);
		Assert.True(Game.Chat("Tester [SUICIDE] Tester"));
		Assert.Equal(how == "F1", Game.Chat("Tester has swapped teams!"));
		Assert.False(player);
		// Counted from the death frame: no Player at 2.9 seconds, one of the expected team at 3.3.
		Game.Run(2.8f);
		Assert.Null(GameObject.FindGameObjectWithTag("Player"));
		Game.Run(0.4f);
		Assert.Equal(team, GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatistics>().teamID);
	}

	[Fact]
	public void AScenePlacedPlayerIsJustDestroyed()
	{
		Game.Join(0);
		GameObject placed = (GameObject)Object.Instantiate(Host.resources["SWAT"]);
		Host.Frame(0.1f);
		placed.GetComponent<PlayerStatistics>().health = 0f;
		Host.Frame(0.1f);
		Assert.False(placed);
		Assert.Empty(Game.Named("Ragdoll_SWAT(Clone)"));
	}

	[Fact]
	public void EffectsArePlacedAndRemovedAfterTheirLifeTime()
	{
		Game.Login();
		PhotonView fx = Game.Find<PhotonView>("NETWORKSCRIPTMGR");
		fx.RPC("PistolBulletFX", PhotonTargets.All, Vector3.zero, new Vector3(0f, 1f, 5f), new Vector3(1f, 1f, 1f), Quaternion.identity);
		// Blood is expected to face −z, matching the direction from (0, 1, 5) toward the second
		// argument: (0, 1, 0) − (0, 1, 5) = (0, 0, −5). Rounding absorbs float error in the
		// rotation.
		fx.RPC("BloodEffect", PhotonTargets.All, new Vector3(0f, 1f, 5f), new Vector3(0f, 1f, 0f));
		GameObject ragdoll = PhotonNetwork.Instantiate("Ragdoll_SWAT", Vector3.zero, Quaternion.identity, 0);
		Assert.Equal(new Vector3(0f, 1f, 5f), Assert.Single(Game.Named("Dust(Clone)")).transform.position);
		Assert.Equal(new Vector3(1f, 1f, 1f), Assert.Single(Game.Named("MuzzleFlash(Clone)")).transform.position);
		Assert.Equal(-1f, Mathf.Round(Assert.Single(Game.Named("Blood(Clone)")).transform.forward.z));
		// Lifetimes: the flash is gone by 0.3 seconds while the dust stays, dust and blood are
		// gone by 1.3, the ragdoll by 5.3.
		Game.Run(0.3f);
		Assert.Empty(Game.Named("MuzzleFlash(Clone)"));
		Assert.Single(Game.Named("Dust(Clone)"));
		Game.Run(1f);
		Assert.Empty(Game.Named("Dust(Clone)"));
		Assert.Empty(Game.Named("Blood(Clone)"));
		Assert.True(ragdoll);
		Game.Run(4f);
		Assert.False(ragdoll);
	}

	[Fact]
	public void TheOwnerWritesItsStateAndAnotherCopyReadsAndEasesTowardIt()
	{
		GameObject mine = Game.Join(0);
		Animator anim = mine.transform.Find("3rdPersonGraphics").GetComponent<Animator>();
		mine.transform.position = new Vector3(1f, 0f, 2f);
		anim.SetFloat("Speed", 3f);
		anim.SetBool("isJumping", true);
		// For Euler(−20, 0, 0), Quaternion.eulerAngles gives x = (−20 + 360) % 360 = 340, while
		// the sixth written value, the aim angle, must be 20.
		mine.transform.Find("FPSCamera").localRotation = Quaternion.Euler(-20f, 0f, 0f);
		Host.Frame(0.1f);
		PhotonStream written = new PhotonStream(true);
		mine.SendMessage("OnPhotonSerializeView", written, new PhotonMessageInfo());
		Assert.Equal(6, written.data.Count);
		Assert.Equal(20f, (float)written.data[5], 3);

		GameObject copy = PhotonNetwork.Instantiate("SOLDIER", Vector3.zero, Quaternion.identity, 0);
		copy.GetComponent<PhotonView>().owner = new PhotonPlayer();
		Animator copyAnim = copy.transform.Find("3rdPersonGraphics").GetComponent<Animator>();
		copy.SendMessage("OnPhotonSerializeView", new PhotonStream(false, written.data), new PhotonMessageInfo());
		Assert.Equal(new Vector3(1f, 0f, 2f), copy.transform.position);
		Assert.True(copyAnim.GetBool("isJumping"));
		Assert.Equal(3f, copyAnim.GetFloat("Speed"));
		Assert.Equal(20f, copyAnim.GetFloat("AimAngle"), 3);

		// After the owner moves 10 units along x, a read leaves the copy at x = 1 until a frame
		// runs, unlike the first read, which placed it at once; one 0.1-second frame then covers a
		// tenth of the gap, reaching x = 2.
		mine.transform.position = new Vector3(11f, 0f, 2f);
		written = new PhotonStream(true);
		mine.SendMessage("OnPhotonSerializeView", written, new PhotonMessageInfo());
		copy.SendMessage("OnPhotonSerializeView", new PhotonStream(false, written.data), new PhotonMessageInfo());
		Assert.Equal(1f, copy.transform.position.x);
		Host.Frame(0.1f);
		Assert.Equal(2f, copy.transform.position.x, 3);
	}
}
