using System;
using UnityEngine;

// The start: loads Title and plays a round through the game's own calls, printing what a player would see.
static class Program
{
	static void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += 0.1f) Host.Frame(0.1f);
	}

	static string Text(string tag)
	{
		GameObject g = GameObject.FindGameObjectWithTag(tag);
		return g == null ? "-" : g.GetComponent<UILabel>().text;
	}

	static void Show(string step)
	{
		Console.WriteLine("[" + Application.loadedLevelName + "] " + step);
		if (GameObject.FindGameObjectWithTag("AmmoStats") != null)
			Console.WriteLine("  ammo " + Text("AmmoStats") + ", health " + Text("HealthStats") + ", Soldier base " + Text("SoldierScore") + ", SWAT base " + Text("SWATScore"));
		foreach (string line in Host.labels) Console.WriteLine("  | " + line);
	}

	static void Main(string[] args)
	{
		Scenes.Register();
		Host.Load("Title");
		Run(1f);
		Show("title shown, panel alpha " + GameObject.FindGameObjectWithTag("UI").GetComponent<UIPanel>().alpha.ToString("F2"));
		GameObject.FindGameObjectWithTag("UI").GetComponent<TitleController>().LoadGame();
		while (Application.loadedLevelName == "Title") Host.Frame(0.1f);
		Host.Frame(0.1f);

		NetworkManager nm = GameObject.FindGameObjectWithTag("NETWORKSCRIPTMGR").GetComponent<NetworkManager>();
		nm.LoginManager("");
		Show("empty name: prompt colour " + nm.selectTeamUI.transform.Find("Login/enterUsernamePrompt").GetComponent<UILabel>().color);
		nm.LoginManager(args.Length > 0 ? args[0] : "Player1");
		Host.Frame(0.1f);
		Show("logged in as " + PhotonNetwork.player.name + ", master " + PhotonNetwork.isMasterClient + ", team select shown " + GameObject.FindGameObjectWithTag("TeamSelect").activeSelf);
		nm.SelectSoldierTeam();
		Run(10.5f);
		Show("joined team Soldier");
		Host.Press(KeyCode.Return);
		Host.Frame(0.1f);
		Show("round started");

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		PlayerShoot gun = player.GetComponent<PlayerShoot>();
		Vector3 post = player.transform.position;
		bool night = false, down = false;
		while (Application.loadedLevelName == "Main")
		{
			if (gun.loadedAmmo > 0) Host.Press(KeyCode.Mouse0);
			else if (gun.cachedAmmo > 0)
			{
				Host.Press(KeyCode.R);
				Run(1.1f);
				Show("reloaded");
			}
			else
			{
				player.transform.position = new Vector3(10f, 0f, -16f);
				Host.Frame(0.1f);
				player.transform.position = post;
				Host.Frame(0.1f);
				Show("refilled at the ammo crate");
			}
			Host.Frame(0.1f);
			if (!night && nm.isNightmode)
			{
				night = true;
				Run(3f);
				Show("night falls: sky blend " + Scenes.sky.GetFloat("_Blend").ToString("F2") + ", light " + nm.masterLight.intensity.ToString("F2"));
			}
			if (nm.gameOver && !down)
			{
				down = true;
				Show("a base is down, the winning team is " + (nm.winningTeam == 0 ? "Soldier" : "SWAT"));
			}
		}
		Host.Frame(0.1f);
		EndScreen end = GameObject.FindGameObjectWithTag("UI").GetComponent<EndScreen>();
		Show(end.winLossLabel.text);
		end.ReturnToTitle();
		while (Application.loadedLevelName == "winLoss") Host.Frame(0.1f);
		Show("back at the title");
	}
}
