/*
 * Keeps one copy of objectToSpawn at this position, and spawns a new one spawnTime seconds after
 * the current copy is destroyed.
 */
using UnityEngine;

public class ResourceSpawn : MonoBehaviour {

	public GameObject objectToSpawn;
	public float spawnTime;
	public bool spawnImediate = true;
	private GameObject reference;
	private float timer;

	// Use this for initialization
	void Start () {
		// Without spawnImediate, the first copy also waits spawnTime.
		if(spawnImediate){
			reference = Instantiate(objectToSpawn, gameObject.transform.position, Quaternion.identity) as GameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(reference == null){
			timer += Time.deltaTime;
			if(timer >= spawnTime){
				timer = 0f;
				reference = Instantiate(objectToSpawn, gameObject.transform.position, Quaternion.identity) as GameObject;
			}
		}
	}
}
