using UnityEngine;

/// <summary>
/// Receives RPCs that play shot and hit effects locally on each client.
/// </summary>
public class NetworkFXManager : MonoBehaviour {
	
	public AudioClip pistolBulletAudioFX;
	public AudioClip pistolBulletRicochetAudioFX;
	public GameObject pistolBulletParticleDust;
	public GameObject pistolMuzzleFlash;
	public GameObject bloodParticle;
	public GameObject soldierRagdoll;
	public GameObject swatRagdoll;
	
	/// <summary>
	/// Plays the shot sound at the start point and the ricochet at the end point, spawns dust at
	/// the impact point, and spawns a muzzle flash at the given position and rotation.
	/// </summary>
	[RPC]
	private void PistolBulletFX(Vector3 startPos, Vector3 endPos, Vector3 mflashPos, Quaternion mflashRot)
	{
		AudioSource.PlayClipAtPoint(pistolBulletAudioFX,startPos);
		AudioSource.PlayClipAtPoint(pistolBulletRicochetAudioFX,endPos);
		Instantiate(pistolBulletParticleDust,endPos,Quaternion.identity);		
		Instantiate(pistolMuzzleFlash,mflashPos,mflashRot);		
	}
	
	/// <summary>
	/// Spawns blood at the hit point and turns it to face the from position.
	/// </summary>
	[RPC] 
	private void BloodEffect(Vector3 hitPosition, Vector3 from)
	{
		GameObject b = Instantiate(bloodParticle,hitPosition,Quaternion.identity) as GameObject;
		b.transform.LookAt(from);
	}
}
