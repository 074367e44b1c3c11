/*
 * Runs a two-player Photon match on each client, driven by the shared phase counter count. While
 * count is below 6 the master client places pieces by clicking the blue floor. From 7 to 11 the
 * other client clicks the red floor and relays each point to the master, which spawns the pieces.
 * At 12 there is a one-second pause, and 13 is the timed play phase. Each frame Update recolors
 * floors and markers, then calls instant, instant2, zaman and sirada in that order. Turn flips and
 * timer resets are decided on the master and pushed to the other client through the RPC handlers
 * at the end.
 */
using UnityEngine;

public class OnClickInstantiate1 : Photon.MonoBehaviour {

    public GameObject Prefab1;
    public GameObject Prefab2;
    /// <summary>
    /// Set only by OnJoinedRoom; until then the turn visuals and the timer in zaman stay inactive.
    /// </summary>
    public bool basla;
    /// <summary>
    /// False during the master's placement turn; sirada flips it to true once tamamla is true, and
    /// it reaches the other client through sirala.
    /// </summary>
    public bool sira;
    /// <summary>
    /// In the play phase it picks which side's alt markers pulse; the master flips it on timeout or
    /// when all pieces come to rest, and sets it directly on a goal.
    /// </summary>
    public bool tamamla;
    public float endTime;
    /// <summary>
    /// Copy of endTime for display and timeout checks, refreshed only while topfizik is false.
    /// </summary>
    public float timeLeft;
    public TextMesh textMesh;
    public Vector3 nokta;
    private BallScript ballscript;
    /// <summary>
    /// Phase counter starting at 1: master clicks take it 1→6, instant moves it 6→7, remote clicks
    /// take it 7→12, and instant2 moves it 12→13.
    /// </summary>
    public int count = 1;
    private ForceScriptYedek forcescriptyedek;
	public TextMesh redTex;
	public TextMesh blueTex;
	public GameObject redFloor;
	public GameObject blueFloor;
	public SpriteRenderer waitrenderer1;
	public SpriteRenderer waitrenderer2;
	/// <summary>
	/// Holds the ten networked pieces plus the ball (index 10); prePos holds their positions from
	/// the previous physics step.
	/// </summary>
	public GameObject[] selector;
	/// <summary>
	/// Ten marker objects: indices 0–4 are the "mavialt" children and 5–9 the "kirmizialt"
	/// children, filled by instant2.
	/// </summary>
	public GameObject[] alt;
	public Vector3[] prePos;
	public int sayi;
	/// <summary>
	/// Set by Objeler about a second after count reaches 12 with sira true; it lets instant2 gather
	/// the spawned objects.
	/// </summary>
	private bool artir;
	/// <summary>
	/// Physics time accumulated during the current shot; FixedUpdate ignores rest checks until it
	/// reaches one second.
	/// </summary>
	private float atisSuresi;


    void Start() 
    {

		// These sizes match the loops in instant2 and FixedUpdate: 10 markers, and 11 tracked
		// objects.
		alt = new GameObject[10];
		selector = new GameObject[11];
		prePos = new Vector3[11];

        ballscript = GameObject.Find("ball02").GetComponent<BallScript>();
		redTex = GameObject.Find ("Main Camera/redTeam").GetComponent<TextMesh> ();
		blueTex = GameObject.Find ("Main Camera/blueTeam").GetComponent<TextMesh> ();

		// Both floors and both wait sprites start with alpha 0; Update assigns their working
		// colors once the room has two players.
		redFloor.GetComponent<Renderer>().material.color = new Color(255.0f, 0.0f, 5.0f, 0.0f);

		blueFloor.GetComponent<Renderer>().material.color = new Color(36.0f, 53.0f, 255.0f, 0.0f);

		waitrenderer1.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		waitrenderer2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);


		endTime = 30.0f;
		timeLeft = 30.0f;
        textMesh = GameObject.Find("Timer").GetComponent<TextMesh>();
        textMesh.text = "30";
    }


    void Update() //UPDATE BASLANGICI
    {
	
		// The pulsing floor and waitrenderer1 appear on the client whose turn it is, and
		// waitrenderer2 appears on the waiting client.
		if (sira == false && basla == true && PhotonNetwork.playerList.Length == 2 && PhotonNetwork.isMasterClient == true && count < 13) {
			waitrenderer1.color = new Color(1.0f,1.0f,1.0f,1.0f);
			waitrenderer2.color = new Color(1.0f,1.0f,1.0f,0.0f);
			// sin ranges from -1 to 1, so alpha swings between -0.2 and 0.6 with a period of 2π/4
			// ≈ 1.57 s of real time.
			blueFloor.GetComponent<Renderer>().material.color = new Color(0.0f, 0.0f, 1.0f, ((Mathf.Sin(Time.realtimeSinceStartup * 4)) * 0.4f) + 0.2f);
			redFloor.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f, 0.0f);
		}

		// The else-if chain below attaches to this if and not to the one above; the four
		// conditions still exclude each other by sira and client role.
		if (sira == false && basla == true && PhotonNetwork.playerList.Length == 2 && PhotonNetwork.isNonMasterClientInRoom == true && count < 13) {
			waitrenderer1.color = new Color(1.0f,1.0f,1.0f,0.0f);
			waitrenderer2.color = new Color(1.0f,1.0f,1.0f,1.0f);
			redFloor.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f, 0.0f);
			blueFloor.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f, 0.0f);

		}
	
		else if (sira == true && basla == true && PhotonNetwork.playerList.Length == 2 && PhotonNetwork.isMasterClient == true  && count < 13) {
			waitrenderer1.color = new Color(1.0f,1.0f,1.0f,0.0f);
			waitrenderer2.color = new Color(1.0f,1.0f,1.0f,1.0f);
			redFloor.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f, 0.0f);
			blueFloor.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f, 0.0f);

		}
	
		else if (sira == true && basla == true && PhotonNetwork.playerList.Length == 2 && PhotonNetwork.isNonMasterClientInRoom == true && count < 13) {
			waitrenderer1.color = new Color(1.0f,1.0f,1.0f,1.0f);
			waitrenderer2.color = new Color(1.0f,1.0f,1.0f,0.0f);
			redFloor.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f, ((Mathf.Sin(Time.realtimeSinceStartup * 4)) * 0.4f) + 0.2f);
			blueFloor.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f, 0.0f);
		}
	
		// Play phase: while tuttu is false, the markers of the side picked by tamamla pulse; once
		// tuttu is true, all ten are set to alpha 0.
		if (tamamla == true && count == 13) {

			if (forcescriptyedek.tuttu == false) {
				for (int i = 0; i < 5; i++) {
					// Here the amplitude is 0.6, so alpha runs from -0.4 to 0.8.
					alt[i + 5].GetComponent<Renderer> ().material.color = new Color (1.0f, 0.0f, 0.0f, (Mathf.Sin (Time.realtimeSinceStartup * 4) * 0.6f) + 0.2f);
					alt[i].GetComponent<Renderer> ().material.color = new Color (0.0f, 0.0f, 1.0f, 0.0f);
				}
			} else {
						
				for (int k = 0; k < 5; k++) {
					alt[k + 5].GetComponent<Renderer> ().material.color = new Color (1.0f, 0.0f, 0.0f, 0.0f);
					alt[k].GetComponent<Renderer> ().material.color = new Color (0.0f, 0.0f, 1.0f, 0.0f);
				}
			}
		}
		
		if (tamamla == false && count == 13) {

			if (forcescriptyedek.tuttu == false) {
				for (int i = 0; i < 5; i++) {
					alt[i].GetComponent<Renderer> ().material.color = new Color (0.0f, 0.0f, 1.0f, (Mathf.Sin (Time.realtimeSinceStartup * 4) * 0.6f) + 0.2f);
					alt[i + 5].GetComponent<Renderer> ().material.color = new Color (1.0f, 0.0f, 0.0f, 0.0f);	
				}

				redFloor.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f, 0.0f);
				waitrenderer1.color = new Color(1.0f,1.0f,1.0f,0.0f);
				waitrenderer2.color = new Color(1.0f,1.0f,1.0f,0.0f);

			} else { 
						
				for (int k = 0; k < 5; k++) {
					alt[k + 5].GetComponent<Renderer> ().material.color = new Color (1.0f, 0.0f, 0.0f, 0.0f);
					alt[k].GetComponent<Renderer> ().material.color = new Color (0.0f, 0.0f, 1.0f, 0.0f);
				}
			}
		}
		
        // The order matters: instant and instant2 can advance count before zaman and sirada read
        // it in the same frame.
        instant();
        instant2();
        zaman();
        sirada();

        if(count == 12 && sira == true)
        {
            // This schedules one more Objeler call on every frame this holds; each call rechecks
            // the condition, so calls left over after count moves to 13 do nothing.
            Invoke("Objeler", 1.0f);
            
        }

        
    } //UPDATE BİTİŞ


	void FixedUpdate () //FIXEDUPDATE BASLANGIC
	{
		
		// Only the master decides when a shot has ended, and only while topfizik is true.
		if (count == 13 && PhotonNetwork.isMasterClient == true && forcescriptyedek.topfizik == true) {


			sayi = 0;

			for (int i = 0; i < 11; i++) 
			{
				// Unity's Vector3 == tolerates tiny differences, so sayi counts objects that have
				// effectively not moved since the last stored step.
				if (prePos [i] == selector [i].transform.position) 
				{
				    sayi++;
				}
			}

			// Inside FixedUpdate, deltaTime is the fixed step. Positions are not sampled until a
			// second of physics has passed, and atisSuresi is reset only when the turn passes. After
			// that first second, each step is compared with the one before.
			atisSuresi += Time.deltaTime;

			if (atisSuresi < 1.0f)
				return;

			for (int i = 0; i < 11; i++) 
			{
				// Stored after the comparison so the next step compares against this one.
				prePos [i] = selector [i].transform.position;
			}

			// All ten pieces and the ball are at rest, so the turn passes: the timer resets, the
			// ball flags clear and the side flips.
			if (sayi == 11) 
			{
				endTime = 30.0f;
				tamamla = !tamamla;
				atisSuresi = 0.0f;
				forcescriptyedek.topfizik = false;
				forcescriptyedek.tuttu = false;
				photonView.RPC("Tut", PhotonTargets.Others, forcescriptyedek.tuttu, forcescriptyedek.topfizik);
				photonView.RPC("Tamamladik", PhotonTargets.Others, tamamla);
				photonView.RPC("Timer", PhotonTargets.Others, endTime); 
			}

		}





	} //FIXEDUPDATE BITIS
		




    /// <summary>
    /// Photon callback; basla stays true for the rest of the session.
    /// </summary>
    public void OnJoinedRoom()
    {
        basla = true;
    }




    /// <summary>
    /// Runs only in the play phase with two players. It counts down, handles timeout and goals on
    /// the master, and updates the timer text.
    /// </summary>
    public void zaman()
    {
        if (basla == true && PhotonNetwork.playerList.Length == 2 && count == 13)
        {
			if (Camera.main.GetComponents<AudioSource>()[0].isPlaying == false) { Camera.main.GetComponents<AudioSource>()[0].Play(); }


            // The countdown pauses while topfizik is true.
            if (forcescriptyedek.topfizik == false)
            {
                endTime -= Time.deltaTime;

                timeLeft = endTime;

            }



            // Both branches do the same thing: reset to 30 and flip tamamla. timeLeft itself
            // catches up to the new endTime on a later frame in which topfizik is false.
            if (PhotonNetwork.isMasterClient == true && tamamla == false && timeLeft <= 0)
            {
                endTime = 30.0f;
                tamamla = !tamamla;
				photonView.RPC("Tamamladik", PhotonTargets.Others, tamamla);
                photonView.RPC("Timer", PhotonTargets.Others, endTime);               
            }

            else if (PhotonNetwork.isMasterClient == true && tamamla == true && timeLeft <= 0)
            {
                endTime = 30.0f;
                tamamla = !tamamla;
				photonView.RPC("Tamamladik",PhotonTargets.Others,tamamla);
                photonView.RPC("Timer", PhotonTargets.Others,endTime);
                
            }


            // A goal sets tamamla outright instead of flipping it, after any timeout flip in the
            // same frame. golTime1 gives true and golTime2 gives false.
            if (PhotonNetwork.isMasterClient == true && count == 13 && ballscript.golTime1 == true)
            {
                tamamla = true;
                endTime = 30.0f;
                forcescriptyedek.topfizik = false;
                forcescriptyedek.tuttu = false;

                photonView.RPC("Tut",PhotonTargets.Others,forcescriptyedek.tuttu,forcescriptyedek.topfizik);
                photonView.RPC("Timer", PhotonTargets.Others,endTime);
				photonView.RPC("Tamamladik", PhotonTargets.Others, tamamla);
                           
            }

            else if (PhotonNetwork.isMasterClient == true && count == 13 && ballscript.golTime2 == true)
            {

                tamamla = false;
                endTime = 30.0f;
                forcescriptyedek.topfizik = false;
                forcescriptyedek.tuttu = false;

                photonView.RPC("Tut", PhotonTargets.Others,forcescriptyedek.tuttu,forcescriptyedek.topfizik);
                photonView.RPC("Timer", PhotonTargets.Others,endTime);
				photonView.RPC("Tamamladik", PhotonTargets.Others, tamamla);
            }

            // "F0" rounds to a whole number, so 29.6 shows as "30".
            textMesh.text = timeLeft.ToString("F0");
        }

    }




    /// <summary>
    /// Sent only to the master. It spawns Prefab1 at floor height y = 0, and because it uses
    /// PhotonNetwork.Instantiate, the master's client creates the object.
    /// </summary>
    [RPC]
    void selected(Vector3 nokta)
    { 
        PhotonNetwork.Instantiate(this.Prefab1.name, new Vector3(nokta.x, 0.0f, nokta.z), Quaternion.identity, 0);
    }

    /// <summary>
    /// Hands the placement turn over once tamamla has been set true. Outside the play phase it also
    /// returns the turn if tamamla goes false.
    /// </summary>
    void sirada()
    {
        if (PhotonNetwork.isMasterClient == true && sira == false && tamamla == true && count != 13)
        {
            sira = !sira;
            photonView.RPC("sirala", PhotonTargets.Others, sira);

        }

        else if (PhotonNetwork.isMasterClient == true && sira == true && tamamla == false && count != 13)
        {
            sira = !sira;
            photonView.RPC("sirala", PhotonTargets.Others, sira);
        }

    }




    /// <summary>
    /// Master placement phase. The master's count increments stay local until the 6→7 Counter RPC
    /// sends the value.
    /// </summary>
    void instant()
    {

		// Five placements (count 1 to 5) end here: clicks on the blue floor are disabled, then
		// tamamla and count are pushed to the other client.
		if (count == 6 && sira == false) {
			GameObject.FindWithTag ("BlueFloor").GetComponent<Collider> ().enabled = false;
			tamamla = true;
			photonView.RPC("Tamamladik",PhotonTargets.Others,tamamla);                  
			count += 1;
			photonView.RPC("Counter", PhotonTargets.Others, count);
		} 

		else {



	        if (Input.GetMouseButtonDown(0))
	        {
	            RaycastHit hit;
	            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	            

	            if (Physics.Raycast(ray, out hit, 100))
	            {

	                if (hit.collider.tag == "BlueFloor" && PhotonNetwork.playerList.Length == 2 && PhotonNetwork.isMasterClient == true && count < 6 && sira == false)
	                {
	                    PhotonNetwork.Instantiate(this.Prefab2.name, new Vector3(hit.point.x, 0.0f, hit.point.z), Quaternion.identity, 0);
	                    count++;







	                }
	            }

			}
        }
    }







    /// <summary>
    /// Ends the remote placement phase and gathers the spawned objects. It also handles the other
    /// client's red-floor clicks.
    /// </summary>
    void instant2()
    {
		if (count == 12 && sira == true && artir == true) {

            // The Photon views with IDs 1001 to 1010 are the ten pieces; forcescriptyedek must be
            // set here before Tut, zaman or FixedUpdate read it.
            forcescriptyedek = PhotonView.Find(1001).gameObject.GetComponent<ForceScriptYedek>();
            for(int i = 1001; i < 1011; i++)
            {
					selector [i - 1001] = PhotonView.Find (i).gameObject;                
            }
            selector[10] = GameObject.Find("ball02");

			for(int i = 1001; i < 1006; i++)
			{
			 // With i = 1003, alt[2] takes "mavialt" from view 1003 and alt[7] takes "kirmizialt"
			 // from view 1008.
			 alt[i - 1001] = PhotonView.Find (i).transform.Find("mavialt").gameObject;
			 alt[i - 996] = PhotonView.Find (i + 5).transform.Find("kirmizialt").gameObject;
			}


			GameObject.FindWithTag ("RedFloor").GetComponent<Collider> ().enabled = false;

			tamamla = false;

			if (Camera.main.GetComponents<AudioSource>()[2].isPlaying == false) { Camera.main.GetComponents<AudioSource>()[2].Play(); }

			// Incremented locally on each client that runs this block, without an RPC.
			count += 1;
		}

		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);


			if (Physics.Raycast(ray, out hit,100))
			{ 
				// Accepts clicks only while count is 7 to 11, so it allows five placements. The
				// point goes to the master through selected, and the new count goes to the other
				// client.
				if (hit.collider.tag == "RedFloor" && PhotonNetwork.playerList.Length == 2 && PhotonNetwork.isNonMasterClientInRoom == true && count < 12 && count > 6 && sira == true)
				{
					nokta = hit.point;
					count++;
					photonView.RPC("selected", PhotonTargets.MasterClient, nokta);
					photonView.RPC("Counter", PhotonTargets.Others, count);
	            
				}
			}

		}

    }


	void Objeler()
	{
		if (count == 12 && sira == true) {
			artir = true;
		} 

	}





	/// <summary>
	/// These handlers set fields on the first OnClickInstantiate1 found on this GameObject.
	/// </summary>
	[RPC]
    void Counter(int _count)
    {
        gameObject.GetComponent<OnClickInstantiate1>().count = _count;
    }

    [RPC]
    void Tamamladik(bool _tamamla)
    {
        gameObject.GetComponent<OnClickInstantiate1>().tamamla = _tamamla;
    }


    [RPC]
    void sirala(bool _sira)
    {
        gameObject.GetComponent<OnClickInstantiate1>().sira = _sira;
    }

    [RPC]
    void Timer(float _endTime)
    {
        gameObject.GetComponent<OnClickInstantiate1>().endTime = _endTime;
    }


    /// <summary>
    /// Dereferences forcescriptyedek, so it works only after instant2 has run on this client.
    /// </summary>
    [RPC]
    void Tut(bool _tuttu, bool _topfizik)
    {
        forcescriptyedek.tuttu = _tuttu;
        forcescriptyedek.topfizik = _topfizik;
    }


}
