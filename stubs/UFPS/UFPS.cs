// Stand-in for UFPS: the first-person components the game enables and locks. They move and draw nothing.
using UnityEngine;

public class vp_FPWeaponShooter : MonoBehaviour {
	public bool lockWeapon;
	public void RemoteReload() { }
}

public class vp_FPInput : MonoBehaviour { }

public class vp_FPController : MonoBehaviour { }

public class vp_SimpleCrosshair : MonoBehaviour { }
