/*
 * Plays both copies of the example through Program.Komut and checks the game's fields in each copy
 * after its frames run. Host, Guest, Bayrak and TasHerIkisinde set Scene.current to the copy they
 * read, so a later static lookup such as Camera.main sees the last copy touched. Mavi, Kirmizi and
 * Basla build the usual opening in order: both players join, ten pieces are placed, then time
 * passes the kickoff.
 */
using UnityEngine;
using Xunit;

// Both copies of the example's scene, played through its commands. One class: the stand-ins are static.
public class MacTests {

	/// <summary>
	/// Each test gets a new Program, whose constructor clears Scene.current, makes fresh copies and
	/// rebinds the prefab makers.
	/// </summary>
	Program mac = new Program();

	OnClickInstantiate1 Host { get { return mac.Oyun(mac.host); } }
	OnClickInstantiate1 Guest { get { return mac.Oyun(mac.guest); } }

	void Oyna(params string[] komutlar)
	{
		foreach (string k in komutlar) mac.Komut(k);
	}

	// Both join, then the host places five blue pieces along z -3 and the guest five red ones along z 3.
	void Mavi()
	{
		// Each copy runs five frames, the host's first: Start connects, the next frame joins the
		// lobby, the third numbers the player, so the host becomes actor 1 and master.
		Oyna("wait 0.1");
		// Screen x y is world x z: x runs -4 to 4, and z -3 lies on BlueFloor, which spans x -5 to
		// 5 and z -10 to 0.
		for (int x = -4; x <= 4; x += 2) Oyna("down host " + x + " -3", "wait 0.1");
	}

	void Kirmizi()
	{
		for (int x = -4; x <= 4; x += 2) Oyna("down guest " + x + " 3", "wait 0.1");
	}

	void Basla()
	{
		Mavi();
		Kirmizi();
		Oyna("wait 1.1");
	}

	// The flags of piece 1001 in one copy.
	ForceScriptYedek Bayrak(Scene s)
	{
		Scene.current = s;
		return PhotonView.Find(1001).GetComponent<ForceScriptYedek>();
	}

	float Alfa(GameObject g)
	{
		return g.GetComponent<Renderer>().material.color.a;
	}

	void TasHerIkisinde(int id, string alt, float x, float z)
	{
		foreach (Scene s in mac.host.world) {
			Scene.current = s;
			// The same position and marker child in both copies show that the Instantiate reached
			// the other copy through its inbox.
			Assert.Equal(new Vector3(x, 0.0f, z), PhotonView.Find(id).transform.position);
			Assert.NotNull(PhotonView.Find(id).transform.Find(alt));
		}
	}

	[Fact]
	public void Katilma()
	{
		Oyna("wait 0.02");
		Assert.Equal(255.0f, Host.redFloor.GetComponent<Renderer>().material.color.r);
		Assert.Equal("30", Host.textMesh.text);
		Assert.False(Host.basla);
		Oyna("wait 0.1");
		Assert.True(Host.basla && Guest.basla);
		// Guest.basla was read last, so the guest is current, and it joined after the host.
		Assert.True(PhotonNetwork.isNonMasterClientInRoom);
	}

	[Fact]
	public void KurulumGorunumu()
	{
		Oyna("wait 0.1");
		Assert.Equal(1.0f, Host.waitrenderer1.color.a);
		Assert.Equal(Mathf.Sin(mac.host.time * 4) * 0.4f + 0.2f, Alfa(Host.blueFloor));
		Assert.Equal(1.0f, Guest.waitrenderer2.color.a);
		Mavi();
		Assert.Equal(1.0f, Host.waitrenderer2.color.a);
		Assert.Equal(1.0f, Guest.waitrenderer1.color.a);
		Assert.Equal(Mathf.Sin(mac.guest.time * 4) * 0.4f + 0.2f, Alfa(Guest.redFloor));
	}

	[Fact]
	public void MaviKurulum()
	{
		Oyna("wait 0.1", "down host 1.5 -3", "wait 0.1");
		TasHerIkisinde(1001, "mavialt", 1.5f, -3.0f);
	}

	[Fact]
	public void Devir()
	{
		Mavi();
		Assert.True(Host.tamamla && Host.sira && Host.count == 7);
		Assert.False(Host.blueFloor.GetComponent<Collider>().enabled);
		Assert.True(Guest.tamamla && Guest.sira && Guest.count == 7);
	}

	[Fact]
	public void KirmiziKurulum()
	{
		Mavi();
		Oyna("down guest 1.5 3", "wait 0.1");
		TasHerIkisinde(1006, "kirmizialt", 1.5f, 3.0f);
		Assert.Equal(8, Host.count);
	}

	// Before the guest is in, on the wrong half, by the wrong player, on a placed piece, a sixth piece.
	[Fact]
	public void KurulumdaYanlisTiklar()
	{
		// Only the host runs, so the guest never joins and the click places nothing.
		for (int i = 0; i < 5; i++) mac.host.Frame(0.02f);
		mac.host.Mouse(true, 1.0f, -3.0f);
		mac.host.Frame(0.02f);
		Assert.Equal(0, mac.Taslar(mac.host));
		Oyna("wait 0.1", "down guest 1 -3", "wait 0.1", "down host 1 3", "wait 0.1");
		Assert.Equal(0, mac.Taslar(mac.host));
		// The second click at 1 -3 hits the new piece, whose collider top at y 0.5 is above the
		// floor's at 0, so the count stays one.
		Oyna("down host 1 -3", "wait 0.1", "down host 1 -3", "wait 0.1");
		Assert.Equal(1, mac.Taslar(mac.host));
		Mavi();
		Oyna("down host 1 -6", "wait 0.1");
		Kirmizi();
		Oyna("down guest 1 6", "wait 0.1");
		Assert.Equal(10, mac.Taslar(mac.host));
		Assert.Equal(10, mac.Taslar(mac.guest));
	}

	[Fact]
	public void BaslamaVurusu()
	{
		Mavi();
		Kirmizi();
		// Count must reach 13 between 0.8 s and 1 s after the last red piece; Basla's 1.1 s lands
		// past it.
		Oyna("wait 0.8");
		Assert.Equal(12, Host.count);
		Oyna("wait 0.2");
		foreach (Scene s in mac.host.world) {
			OnClickInstantiate1 oyun = mac.Oyun(s);
			Assert.True(oyun.count == 13 && !oyun.tamamla);
			Assert.False(oyun.redFloor.GetComponent<Collider>().enabled);
			Assert.True(Camera.main.GetComponents<AudioSource>()[2].isPlaying);
			Assert.Equal(GameObject.Find("ball02"), oyun.selector[10]);
			Assert.Equal(PhotonView.Find(1010).transform.Find("kirmizialt").gameObject, oyun.alt[9]);
		}
	}

	[Fact]
	public void SiraGorunumu()
	{
		Basla();
		Assert.Equal(Mathf.Sin(mac.host.time * 4) * 0.6f + 0.2f, Alfa(Host.alt[0]));
		Assert.Equal(0.0f, Alfa(Host.alt[5]));
		Oyna("down host -4 -3", "wait 0.1");
		Assert.Equal(0.0f, Alfa(Guest.alt[0]));
		Oyna("up host -4 -3", "wait 1.2");
		Assert.Equal(Mathf.Sin(mac.guest.time * 4) * 0.6f + 0.2f, Alfa(Guest.alt[5]));
	}

	[Fact]
	public void Saat()
	{
		Basla();
		Oyna("wait 1");
		Assert.Equal("29", Guest.textMesh.text);
		Assert.True(Camera.main.GetComponents<AudioSource>()[0].isPlaying);
		Oyna("wait 29");
		Assert.True(Host.tamamla && Guest.tamamla);
		Assert.Equal("30", Guest.textMesh.text);
	}

	[Fact]
	public void Atis()
	{
		Basla();
		Oyna("down host -4 -3", "wait 0.1");
		Assert.True(Bayrak(mac.guest).tuttu);
		Oyna("up host -4 -6", "wait 0.1");
		Assert.True(Bayrak(mac.guest).topfizik);
		float kalan = Guest.endTime;
		Oyna("wait 0.5");
		Assert.Equal(kalan, Guest.endTime);
		Assert.False(Host.tamamla);
		Oyna("wait 0.6");
		Assert.True(Host.tamamla && Guest.tamamla);
		Assert.False(Bayrak(mac.guest).tuttu || Bayrak(mac.guest).topfizik);
		Assert.Equal("30", Guest.textMesh.text);
	}

	[Fact]
	public void HareketVarkenSiraGecmez()
	{
		Basla();
		// No wait follows the release; the loop moves the host's ball 0.01 per 0.02 s step for 2
		// s.
		Oyna("down host -4 -3", "wait 0.1", "up host -4 -6");
		Scene.current = mac.host;
		Transform top = GameObject.Find("ball02").transform;
		for (int i = 0; i < 100; i++) {
			top.position = top.position + new Vector3(0.01f, 0.0f, 0.0f);
			Oyna("wait 0.02");
		}
		Assert.False(Host.tamamla);
		Oyna("wait 0.1");
		Assert.True(Host.tamamla);
	}

	// In blue's turn: the guest on a blue piece, and the host on a red piece.
	[Fact]
	public void SirasizAtis()
	{
		Basla();
		// With tamamla false, the guest fails ForceScriptYedek's check as the non-master client,
		// and the host fails it on view 1006, above 1005.
		Oyna("down guest -4 -3", "wait 0.1", "up guest -4 -3", "wait 0.1", "down host -4 3", "wait 0.1", "up host -4 3", "wait 0.1");
		Assert.False(Bayrak(mac.host).tuttu || Bayrak(mac.host).topfizik);
	}

	[Fact]
	public void Gol()
	{
		Basla();
		// The 1 s wait before goal blue lets GolBitti lower golTime1 first.
		Oyna("wait 5", "down host -4 -3", "wait 0.1", "goal red", "wait 0.1");
		Assert.True(Host.tamamla && Guest.tamamla);
		Assert.False(Bayrak(mac.guest).tuttu);
		Assert.Equal("30", Guest.textMesh.text);
		Oyna("wait 1", "goal blue", "wait 0.1");
		Assert.False(Host.tamamla || Guest.tamamla);
	}
}
