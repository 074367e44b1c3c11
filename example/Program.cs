// The example plays the Unity engine's part for two copies of the game, the host and the guest: it
// builds the scene and the prefabs as the scene file would hold them (blank placeholders, no art),
// runs the engine stand-in's frames and is both players' mouse, from commands on standard input:
//   down P X Y, up P X Y   player P (host or guest) presses or lets go at screen point X Y (world x z)
//   wait S                 frames of 0.02 s for S seconds
//   goal red, goal blue    the ball enters that goal (in place of the physics)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Program {

	public Scene host, guest;

	public static void Main()
	{
		Program mac = new Program();
		string satir;
		while ((satir = Console.ReadLine()) != null) {
			mac.Komut(satir);
			Console.WriteLine("> " + satir + "\n  host:  " + mac.Durum(mac.host) + "\n  guest: " + mac.Durum(mac.guest));
		}
	}

	public Program()
	{
		Scene.current = null;
		GameObject kirmiziTas = new GameObject("KirmiziTas"), maviTas = new GameObject("MaviTas");
		PhotonNetwork.prefabs[kirmiziTas.name] = () => Tas(kirmiziTas.name, "kirmizialt");
		PhotonNetwork.prefabs[maviTas.name] = () => Tas(maviTas.name, "mavialt");
		List<Scene> dunya = new List<Scene>();
		foreach (Scene s in new[] { host = new Scene(dunya), guest = new Scene(dunya) }) {
			Scene.current = s;
			GameObject kamera = Nesne("Main Camera", "MainCamera", 20.0f, 0.0f);
			kamera.AddComponent<Camera>();
			for (int i = 0; i < 3; i++) kamera.AddComponent<AudioSource>();
			Nesne("redTeam").AddComponent<TextMesh>().transform.parent = kamera.transform;
			Nesne("blueTeam").AddComponent<TextMesh>().transform.parent = kamera.transform;
			Nesne("Timer").AddComponent<TextMesh>();
			Nesne("ball02").AddComponent<BallScript>();
			Nesne("RedGoal", "RedGoal", -0.5f, 11.0f).AddComponent<Collider>();
			Nesne("BlueGoal", "BlueGoal", -0.5f, -11.0f).AddComponent<Collider>();
			GameObject oyunNesne = Nesne("Oyun");
			oyunNesne.AddComponent<PhotonView>().viewID = 1;
			OnClickInstantiate1 oyun = oyunNesne.AddComponent<OnClickInstantiate1>();
			oyun.Prefab1 = kirmiziTas;
			oyun.Prefab2 = maviTas;
			oyun.redFloor = Zemin("RedFloor", 5.0f);
			oyun.blueFloor = Zemin("BlueFloor", -5.0f);
			oyun.waitrenderer1 = Nesne("wait1").AddComponent<SpriteRenderer>();
			oyun.waitrenderer2 = Nesne("wait2").AddComponent<SpriteRenderer>();
			oyunNesne.AddComponent<Baglan>();
		}
	}

	static GameObject Nesne(string ad, string etiket = "Untagged", float y = 0.0f, float z = 0.0f)
	{
		GameObject g = new GameObject(ad);
		g.tag = etiket;
		g.transform.position = new Vector3(0.0f, y, z);
		return g;
	}

	// One half of the pitch: a box 10 wide and 10 deep whose top is y 0.
	static GameObject Zemin(string etiket, float z)
	{
		GameObject zemin = Nesne(etiket, etiket, -0.5f, z);
		zemin.AddComponent<Renderer>();
		zemin.AddComponent<Collider>().size = new Vector3(10.0f, 1.0f, 10.0f);
		return zemin;
	}

	static GameObject Tas(string ad, string alt)
	{
		GameObject tas = Nesne(ad);
		tas.AddComponent<PhotonView>();
		tas.AddComponent<ForceScriptYedek>();
		tas.AddComponent<Collider>();
		tas.AddComponent<Rigidbody>();
		Nesne(alt).AddComponent<Renderer>().transform.parent = tas.transform;
		return tas;
	}

	public void Komut(string satir)
	{
		string[] k = satir.Split(' ');
		Func<int, float> sayi = i => float.Parse(k[i], CultureInfo.InvariantCulture);
		if (k[0] == "down" || k[0] == "up") {
			(k[1] == "host" ? host : guest).Mouse(k[0] == "down", sayi(2), sayi(3));
		} else if (k[0] == "wait") {
			for (int i = (int)Math.Round(sayi(1) / 0.02f); i > 0; i--) {
				host.Frame(0.02f);
				guest.Frame(0.02f);
			}
		} else if (k[0] == "goal") {
			foreach (Scene s in host.world) {
				Scene.current = s;
				s.Send("OnTriggerEnter", GameObject.Find("ball02"), GameObject.FindWithTag(k[1] == "red" ? "RedGoal" : "BlueGoal").GetComponent<Collider>());
			}
		}
	}

	public int Taslar(Scene s)
	{
		return s.objects.Count(g => g.GetComponent<ForceScriptYedek>() != null);
	}

	public OnClickInstantiate1 Oyun(Scene s)
	{
		Scene.current = s;
		return GameObject.Find("Oyun").GetComponent<OnClickInstantiate1>();
	}

	// count, sira, tamamla, the clock, the pieces it holds and, in play, the flags of piece 1001.
	public string Durum(Scene s)
	{
		OnClickInstantiate1 oyun = Oyun(s);
		string d = "count " + oyun.count + " sira " + oyun.sira + " tamamla " + oyun.tamamla + " timer " + GameObject.Find("Timer").GetComponent<TextMesh>().text
			+ " pieces " + Taslar(s);
		if (oyun.count == 13) {
			ForceScriptYedek f = PhotonView.Find(1001).GetComponent<ForceScriptYedek>();
			d += " tuttu " + f.tuttu + " topfizik " + f.topfizik;
		}
		return d;
	}
}
