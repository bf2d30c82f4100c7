/*
 * Tests single components in the empty scene from Game.Clear: each builds its objects by hand,
 * mostly with Make, sets public fields before the first frame, then steps frames and checks the
 * outcome. As every test in the assembly drives the same static Host and Game state, the assembly
 * attribute switches off xUnit's parallel runs for all test classes.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SmallPartsTests
{
	[Fact]
	public void ResourceSpawnSpawnsAtOnceAndAgainAfterSpawnTime()
	{
		Game.Clear();
		// Registered as a template through Host.Prefab; spawned copies are found by the ammoCrate
		// tag.
		GameObject crate = Host.Prefab(new GameObject("crate") { tag = "ammoCrate" });
		ResourceSpawn spawner = new GameObject("spawner").AddComponent<ResourceSpawn>();
		spawner.objectToSpawn = crate;
		spawner.spawnTime = 1f;
		Host.Frame(0.1f);
		GameObject first = GameObject.FindGameObjectWithTag("ammoCrate");
		Assert.NotNull(first);
		Object.Destroy(first);
		Host.Frame(0.1f);
		Assert.Null(GameObject.FindGameObjectWithTag("ammoCrate"));
		// After the destroy: none at 1.0 seconds (one frame plus nine), one at 1.15, so the next
		// crate comes about spawnTime after the last one vanished.
		for (int i = 0; i < 9; i++) Host.Frame(0.1f);
		Assert.Null(GameObject.FindGameObjectWithTag("ammoCrate"));
		Host.Frame(0.15f);
		Assert.NotNull(GameObject.FindGameObjectWithTag("ammoCrate"));
	}

	/// <summary>
	/// A new GameObject named after T, holding one T.
	/// </summary>
	static T Make<T>() where T : Component, new()
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	[Fact]
	public void PlayerMovementMovesAlongItsFacingAndJumps()
	{
		Game.Clear();
		CharacterController cc = Make<CharacterController>();
		// Turned 90 degrees about y, so forward is +x.
		cc.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Animator anim = Make<Animator>();
		// The child name matches the 3rdPersonGraphics path of the player prefab in the fight
		// tests.
		anim.transform.parent = cc.transform;
		anim.name = "3rdPersonGraphics";
		cc.gameObject.AddComponent<PlayerMovement>();
		Host.axes["Vertical"] = 1f;
		Game.Run(1f);
		Host.axes.Clear();
		Assert.True(cc.transform.position.x > 8f && Mathf.Abs(cc.transform.position.z) < 0.01f);
		Assert.True(cc.isGrounded);
		// Jump: above 0.5 with isJumping set after 0.3 seconds, back at exactly 0 with the flag
		// cleared 1.5 seconds later.
		Host.Press(KeyCode.Space);
		Game.Run(0.3f);
		Assert.True(cc.transform.position.y > 0.5f && anim.GetBool("isJumping"));
		Game.Run(1.5f);
		Assert.Equal(0f, cc.transform.position.y);
		Assert.False(anim.GetBool("isJumping"));
	}

	/// <summary>
	/// Rows: force type, whether it pushes every frame, and the expected speed and spin; one push
	/// gives 1, pushes over three frames give 3.
	/// </summary>
	[Theory]
	[InlineData(ForceType.FORCE, false, 1f, 0f)]
	[InlineData(ForceType.TORQUE, false, 0f, 1f)]
	[InlineData(ForceType.FORCE_TORQUE, true, 3f, 3f)]
	public void ForcePushesOnceOrEveryFrame(ForceType type, bool constant, float velocity, float spin)
	{
		Game.Clear();
		Rigidbody body = Make<Rigidbody>();
		// Turned 90 degrees about z, local up maps to world −x: (0, 1) becomes (0·cos90 − 1·sin90,
		// 0·sin90 + 1·cos90) = (−1, 0), hence the negated expectations.
		body.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
		Force force = body.gameObject.AddComponent<Force>();
		force.forceType = type;
		force.constantForce = constant;
		force.forceVector = new Vector3(0f, 1f, 0f);
		force.torqueVector = new Vector3(0f, 1f, 0f);
		Game.Run(0.3f);
		Assert.Equal(-velocity, body.velocity.x, 4);
		Assert.Equal(-spin, body.angularVelocity.x, 4);
	}

	[Fact]
	public void RandomizedForcePicksItsVectorsInRange()
	{
		Game.Clear();
		Force force = Make<Rigidbody>().gameObject.AddComponent<Force>();
		force.randomizedForce = true;
		force.minimumRange = 2f;
		force.maximumRange = 3f;
		Host.Frame(0.1f);
		for (int i = 0; i < 3; i++)
		{
			Assert.InRange(force.forceVector[i], 2f, 3f);
			Assert.InRange(force.torqueVector[i], 2f, 3f);
		}
	}

	[Fact]
	public void KillCamTurnsItsCameraAndListenerOffByItsFlag()
	{
		Game.Clear();
		KillCam kill = Make<KillCam>();
		kill.cam = kill.gameObject.AddComponent<Camera>();
		kill.al = kill.gameObject.AddComponent<AudioListener>();
		// Left at its default flag, the kill cam turns both camera and listener off on its first
		// frame.
		Host.Frame(0.1f);
		Assert.False(kill.cam.enabled || kill.al.enabled);
	}

	[Fact]
	public void LookAtCameraYonlyTurnsToTheMainCameraAboutY()
	{
		Game.Clear();
		Camera cam = Make<Camera>();
		cam.tag = "MainCamera";
		// The camera is 5 units up, yet forward stays level at (1, 0, 0): only the turn about y
		// follows it.
		cam.transform.position = new Vector3(10f, 5f, 0f);
		LookAtCameraYonly look = Make<LookAtCameraYonly>();
		Host.Frame(0.1f);
		Assert.Equal(1f, look.transform.forward.x, 4);
		Assert.Equal(0f, look.transform.forward.y, 4);
	}

	[Fact]
	public void LookatAndReverseDrivesTheBodyBackward()
	{
		Game.Clear();
		Rigidbody body = Make<Rigidbody>();
		LookatAndReverse reverse = body.gameObject.AddComponent<LookatAndReverse>();
		reverse.moveBack = true;
		reverse.speed = 2f;
		Game.Run(1f);
		// Backward at speed 2 along the default facing: (0, 0, −2).
		Assert.Equal(new Vector3(0f, 0f, -2f), body.velocity);
		Assert.True(body.transform.position.z < -1.5f);
	}

	[Fact]
	public void RandomColorOnAwakeColoursTheMaterial()
	{
		Game.Clear();
		Renderer renderer = Make<Renderer>();
		renderer.gameObject.AddComponent<RandomColorOnAwake>();
		Host.Frame(0.1f);
		// This is the Color32-to-Color conversion of an alpha byte of 1: 1 / 255.
		Assert.Equal(1f / 255f, renderer.material.color.a);
	}

	[Fact]
	public void CollisionLibraryHidesItsColliders()
	{
		Game.Clear();
		CollisionLibrary library = Make<CollisionLibrary>();
		library.coliders = new[] { library.gameObject.AddComponent<Collider>(), Make<Collider>() };
		library.hideColiders = true;
		Host.Frame(0.1f);
		Assert.All(library.coliders, c => Assert.False(c.enabled));
	}

	[Fact]
	public void DmgAlphaShiftSetsTheImageAlpha()
	{
		Game.Clear();
		DmgAlphaShift shift = Make<DmgAlphaShift>();
		shift.img = shift.gameObject.AddComponent<UnityEngine.UI.Image>();
		shift.img.color = Color.red;
		shift.alpha = 0.4f;
		Host.Frame(0.1f);
		// Only alpha changes; the RGB channels stay red.
		Assert.Equal(new Color(1f, 0f, 0f, 0.4f), shift.img.color);
	}

	[Fact]
	public void CharacterSelectionMakesTheOutlineOpaqueUnderTheMouse()
	{
		Game.Clear();
		Renderer renderer = Make<Renderer>();
		renderer.material.SetColor("_OutlineColor", new Color(1f, 0f, 0f, 0.2f));
		renderer.gameObject.AddComponent<CharacterSelection>();
		renderer.gameObject.SendMessage("OnMouseEnter");
		// Mouse-over lifts the outline's alpha from 0.2 to 1, keeping its colour.
		Assert.Equal(Color.red, renderer.material.GetColor("_OutlineColor"));
	}

	static InvDatabase Database(params int[] ids)
	{
		InvDatabase db = Make<InvDatabase>();
		// Slot equals id, so no two items share a slot; levels range 2 to 4.
		foreach (int id in ids) db.items.Add(new InvBaseItem { id = id, slot = id, minItemLevel = 2, maxItemLevel = 4 });
		return db;
	}

	[Fact]
	public void EquipItemsEquipsTheFoundIdsWarnsForOthersAndGoes()
	{
		Game.Clear();
		Database(1, 2);
		EquipItems equip = Make<EquipItems>();
		equip.itemIDs = new[] { 1, 2, 99 };
		// Console output is captured across the frame to read the warning for the unknown id 99,
		// then restored.
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		Host.Frame(0.1f);
		System.Console.SetOut(console);
		Assert.Contains("Can't resolve the item ID of 99", log.ToString());
		// The found ids are equipped, and EquipItems removes itself after its frame.
		InvEquipment eq = equip.gameObject.GetComponent<InvEquipment>();
		Assert.Equal(new[] { 1, 2 }, eq.equippedItems.Keys);
		Assert.All(eq.equippedItems.Values, i => Assert.InRange(i.itemLevel, 2, 4));
		Assert.Null(equip.gameObject.GetComponent<EquipItems>());
	}

	[Fact]
	public void EquipRandomItemEquipsOnClickUnlessTheDatabaseIsEmptyOrNoEquipmentIsSet()
	{
		Game.Clear();
		InvDatabase db = Database();
		EquipRandomItem click = Make<EquipRandomItem>();
		// The first click has no equipment set, the second an empty database: neither may equip
		// anything.
		click.gameObject.SendMessage("OnClick");
		click.equipment = Make<InvEquipment>();
		click.gameObject.SendMessage("OnClick");
		Assert.Empty(click.equipment.equippedItems);
		db.items.Add(new InvBaseItem { id = 7, slot = 3, minItemLevel = 5, maxItemLevel = 5 });
		click.gameObject.SendMessage("OnClick");
		Assert.Equal(5, Assert.Single(click.equipment.equippedItems).Value.itemLevel);
	}
}
