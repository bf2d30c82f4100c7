using UnityEngine;

public class Test_Box : MonoBehaviour {

	public float hitpoints = 100f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// This RPC accepts damage but ignores it, so hitpoints never change.
	/// </summary>
	[RPC]
	public void RecieveDmgTest(float dmg){

	}
}
