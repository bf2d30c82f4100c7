/*
 * Holds a list of per-player stat records. Its Start and Update are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkGameController : MonoBehaviour {
	
	public List<PStats> playerStats = new List<PStats>();
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
