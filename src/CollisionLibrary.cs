/*
 * Disables every listed collider at start when hideColiders is set. The flag is read only once, in
 * Start.
 */
using UnityEngine;

public class CollisionLibrary : MonoBehaviour {
	
	public Collider[] coliders;
	public bool hideColiders = false;
	void Start ()
	{
		
		if (hideColiders)
		{
			foreach(Collider i in coliders)
			{
				i.enabled = false;	
			}
		}
		
	}
	
	
	void Update () 
	{
		
	}
	
	
}
