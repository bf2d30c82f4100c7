// Stand-in for Photon PUN classic: one client and an in-memory room list in this process; no server is reached.
// Callbacks go to every behaviour in the scene, as SendMessage does; an RPC calls its [RPC] methods at once.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All, AllViaServer, AllBufferedViaServer }

public enum PeerState { Disconnected, JoinedLobby, Joined }

public class PhotonPlayer {
	public string name = string.Empty;
}

public class PhotonMessageInfo { }

public class PhotonView : Photon.MonoBehaviour {
	public int instantiationId;
	// null for a scene object; a copy owned by another player is not this client's
	public PhotonPlayer owner;
	public bool isMine { get { return owner == null || owner == PhotonNetwork.player; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		foreach (UnityEngine.MonoBehaviour b in gameObject.comps.OfType<UnityEngine.MonoBehaviour>().ToList()) {
			var m = Host.Method(b.GetType(), methodName);
			if (m != null && m.IsDefined(typeof(RPC), false)) Host.Invoke(m, b, parameters);
		}
	}
}

public class PhotonStream {
	public readonly List<object> data;
	int read;
	public PhotonStream(bool write, List<object> data = null) { isWriting = write; this.data = data ?? new List<object>(); }
	public bool isWriting { get; private set; }
	public bool isReading { get { return !isWriting; } }
	public void SendNext(object obj) { data.Add(obj); }
	public object ReceiveNext() { return data[read++]; }
}

public static class PhotonNetwork {
	public static PhotonPlayer player = new PhotonPlayer();
	public static bool connected, isMasterClient;
	public static PeerState connectionStateDetailed;
	static HashSet<string> rooms = new HashSet<string>();
	static string room;
	static int lastId;

	public static int GetPing() { return 0; }

	public static bool ConnectUsingSettings(string gameVersion) {
		connected = true;
		connectionStateDetailed = PeerState.JoinedLobby;
		Host.Broadcast("OnJoinedLobby");
		return true;
	}

	public static bool JoinRoom(string roomName) {
		if (!rooms.Contains(roomName)) { Host.Broadcast("OnPhotonJoinRoomFailed"); return false; }
		Enter(roomName, false);
		return true;
	}

	public static bool CreateRoom(string roomName) {
		rooms.Add(roomName);
		Enter(roomName, true);
		return true;
	}

	static void Enter(string roomName, bool master) {
		room = roomName;
		isMasterClient = master;
		connectionStateDetailed = PeerState.Joined;
		Host.Broadcast("OnJoinedRoom");
	}

	// the room goes with its last player, and this client is the only one
	public static bool LeaveRoom() {
		if (room != null) rooms.Remove(room);
		room = null;
		isMasterClient = false;
		connectionStateDetailed = connected ? PeerState.JoinedLobby : PeerState.Disconnected;
		return true;
	}

	public static void Disconnect() {
		LeaveRoom();
		connected = false;
		connectionStateDetailed = PeerState.Disconnected;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) {
		GameObject g = (GameObject)Object.Instantiate(Host.resources[prefabName], position, rotation);
		g.GetComponent<PhotonView>().instantiationId = ++lastId;
		return g;
	}

	public static void Destroy(GameObject targetGo) { Object.Destroy(targetGo); }
}
