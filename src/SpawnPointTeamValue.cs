/*
 * Marks a GameObject with a team string, which is empty by default.
 */
using UnityEngine;

public class SpawnPointTeamValue : MonoBehaviour
{
	public string team = string.Empty;
}
