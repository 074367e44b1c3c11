// A stand-in for the PUN classic client and the Photon server, in one process: the copies of one
// Scene.world share one room, whose first player is the master client. What a copy sends reaches
// the others at the start of their next frame, in the order sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All, Others, MasterClient }

public class PhotonPlayer {}
public class RoomOptions {}
public class TypedLobby {}

public class PhotonView : Component {
	public int viewID;

	public static PhotonView Find(int viewID) {
		return Scene.current.objects.Select(o => o.GetComponent<PhotonView>()).FirstOrDefault(v => v != null && v.viewID == viewID);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		Action calistir = () => {
			foreach (UnityEngine.MonoBehaviour b in Find(viewID).GetComponents<UnityEngine.MonoBehaviour>()) {
				MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null && m.IsDefined(typeof(UnityEngine.RPC))) m.Invoke(b, parameters);
			}
		};
		foreach (Scene s in PhotonNetwork.Room()) {
			if (target == PhotonTargets.All && s == Scene.current) calistir();
			else if (target == PhotonTargets.MasterClient ? s == PhotonNetwork.Room().First() : s != Scene.current)
				s.inbox.Add(calistir);
		}
	}
}

public static class PhotonNetwork {
	// In place of Resources: the prefabs by name, each a maker of the object in the running copy.
	public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

	public static List<Scene> Room() { return Scene.current.world.Where(s => s.actor > 0).OrderBy(s => s.actor).ToList(); }

	public static PhotonPlayer[] playerList {
		get { return Scene.current.actor > 0 ? Room().Select(s => new PhotonPlayer()).ToArray() : new PhotonPlayer[0]; }
	}
	public static bool isMasterClient { get { return Scene.current.actor > 0 && Room().First() == Scene.current; } }
	public static bool isNonMasterClientInRoom { get { return Scene.current.actor > 0 && !isMasterClient; } }

	public static bool ConnectUsingSettings(string gameVersion) {
		Scene s = Scene.current;
		s.inbox.Add(() => s.Send("OnJoinedLobby"));
		return true;
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) {
		Scene s = Scene.current;
		s.inbox.Add(() => {
			s.actor = s.world.Max(o => o.actor) + 1;
			s.Send("OnJoinedRoom");
		});
		return true;
	}

	// The view id is the next of this player's, as PUN gives it: actor number × 1000 + 1, 2, …
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) {
		Scene here = Scene.current;
		int id = here.actor * 1000 + 1 + here.objects.Count(o => o.GetComponent<PhotonView>()?.viewID / 1000 == here.actor);
		Func<GameObject> yap = () => {
			GameObject g = prefabs[prefabName]();
			g.transform.position = position;
			g.GetComponent<PhotonView>().viewID = id;
			return g;
		};
		foreach (Scene s in Room().Where(s => s != here)) s.inbox.Add(() => yap());
		return yap();
	}
}
