using System.Linq;
using UnityEngine;

// Loads the example's scenes and drives the frame loop as the program does.
static class Game
{
	public static void Load(string level)
	{
		Scenes.Register();
		PhotonNetwork.Disconnect();
		Host.Load(level);
		Host.Frame(0.1f);
	}

	// an empty scene for the small parts
	public static void Clear()
	{
		Scenes.Register();
		Host.scenes["Empty"] = () => { };
		Load("Empty");
	}

	public static void Run(float seconds)
	{
		for (float t = 0f; t < seconds - 0.001f; t += 0.1f) Host.Frame(0.1f);
	}

	public static T Find<T>(string tag) where T : Component
	{
		return GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
	}

	public static NetworkManager Login()
	{
		Load("Main");
		NetworkManager nm = Find<NetworkManager>("NETWORKSCRIPTMGR");
		nm.LoginManager("Tester");
		return nm;
	}

	// logs in, picks a team and returns the player spawned for it
	public static GameObject Join(int team)
	{
		NetworkManager nm = Login();
		if (team == 0) nm.SelectSoldierTeam(); else nm.SelectSWATTeam();
		Host.Frame(0.1f);
		return GameObject.FindGameObjectWithTag("Player");
	}

	// the scene's objects of that name
	public static GameObject[] Named(string name)
	{
		return Host.objects.Where(g => g.name == name).ToArray();
	}

	public static bool Chat(string text)
	{
		return Host.labels.Any(l => l.Contains(text));
	}
}
