/*
 * Serializable records holding a player name and a list of entries. Each entry has integer kills,
 * dealths and score. NetworkGameController keeps a list of these records.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PStats
{
	public string playerName = string.Empty;
	public List<PDataElements> waveElements = new List<PDataElements>();
}

[System.Serializable]
public class PDataElements
{
	public int kills;
	public int dealths;
	public int score;
}
