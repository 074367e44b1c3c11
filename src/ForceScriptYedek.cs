using UnityEngine;

// On both piece prefabs. Only in play (count 13), only the side to move (tamamla true: red, the
// guest) and only on its own pieces (views 1001-1005 blue, 1006-1010 red): a press holds the piece
// and the release flicks it along the drag. Both copies learn it through the scene's Tut RPC, which
// sets the flags of piece 1001.
public class ForceScriptYedek : Photon.MonoBehaviour {

	public bool tuttu;
	public bool topfizik;
	public float guc = 10.0f;
	private Vector3 ilkNokta;
	private bool secili;
	private OnClickInstantiate1 oyun;

	void OnMouseDown()
	{
		oyun = GameObject.Find("Oyun").GetComponent<OnClickInstantiate1>();
		secili = oyun.count == 13 && oyun.tamamla == PhotonNetwork.isNonMasterClientInRoom && oyun.tamamla == (photonView.viewID > 1005);
		if (secili) {
			ilkNokta = Input.mousePosition;
			oyun.photonView.RPC("Tut", PhotonTargets.All, true, false);
		}
	}

	void OnMouseUp()
	{
		if (secili) {
			secili = false;
			Vector3 surukle = Input.mousePosition - ilkNokta;
			GetComponent<Rigidbody>().AddForce(new Vector3(surukle.x, 0.0f, surukle.y) * guc);
			oyun.photonView.RPC("Tut", PhotonTargets.All, true, true);
		}
	}
}
