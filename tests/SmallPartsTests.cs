using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SmallPartsTests
{
	[Fact]
	public void ResourceSpawnSpawnsAtOnceAndAgainAfterSpawnTime()
	{
		Game.Clear();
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
		for (int i = 0; i < 9; i++) Host.Frame(0.1f);
		Assert.Null(GameObject.FindGameObjectWithTag("ammoCrate"));
		Host.Frame(0.15f);
		Assert.NotNull(GameObject.FindGameObjectWithTag("ammoCrate"));
	}
}
