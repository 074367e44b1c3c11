using UnityEngine;

// Beside OnClickInstantiate1 in the scene: connects and joins the game's one room, creating it when
// none waits. The first to join is the master client (the host, blue).
public class Baglan : Photon.MonoBehaviour {

	void Start()
	{
		PhotonNetwork.ConnectUsingSettings("1.0");
	}

	void OnJoinedLobby()
	{
		PhotonNetwork.JoinOrCreateRoom("oda", null, null);
	}
}
