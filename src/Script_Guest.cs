/*
 * Drives one juice-ordering guest. It picks a random wanted colour, shows a countdown gauge,
 * reacts to a served colour with a success or failure animation, and reports that it is finished
 * by clearing bLife. Awake caches child objects, rolls the colour and loads textures. Callers then
 * arm or disable the countdown with ResetTimer, SetInitTimer or SetInitNonTimer, and serve through
 * one of the CheckJuiceColor methods. Those set iStatus, and Update runs the matching state each
 * frame, stepping through OKmove or Badmove stages that share movefactor. A separate grey mode
 * swaps in grey textures and restores colour after timeGrey seconds of unpaused time.
 */
using UnityEngine;

public class Script_Guest : MonoBehaviour {

	public bool bLife = true;
	/// <summary>
	/// Local Y of the juice base: state 1 places the base at heightjuice + fHeight, and state 10
	/// raises heightjuice itself until it passes 1.0.
	/// </summary>
	private float heightjuice = 0.79f;	
	/// <summary>
	/// Juice base's local position captured in Awake; its X and Z are kept while its Y is animated.
	/// </summary>
	private Vector3 oldJuicy = Vector3.zero;
	/// <summary>
	/// Holds this object's own local position, set in Awake and again on a wrong serve; it anchors
	/// the sideways jitter in state 2.
	/// </summary>
	private Vector3 oldEye = Vector3.zero;
	
	private Texture _MainTexture_Man;
	private Texture _MainTexture_Juice;
	private Texture _MainTexture_Eye;
	private Texture _MainTexture_WrongEye;
	private Texture _MainTexture_GoodnMiss;
	private Texture _GreyTexture_Man;	
	private Texture _GreyTexture_Juice;
	public int _Type_Game;	
	public int _GuestStartColor;
	/// <summary>
	/// Seconds of unpaused time that grey mode lasts before Update restores the colour textures.
	/// </summary>
	private float timeGrey = 3.0f;
	private Vector3 myPosition = Vector3.zero;

	/// <summary>
	/// Selects the Update branch: 0 waits with the countdown, 1 is a correct serve, 2 a wrong
	/// serve, 3 a burn serve and 10 a tutorial serve; any other value sets bLife false every frame.
	/// </summary>
	public int iStatus = 0;
	
	public bool bLifeOK = false;
	public bool bLifeFail = false;
	private bool bBurn = false;
	private float stopTime = 0.0f;
	/// <summary>
	/// Eye's vertical offset above 1.1, shared by the rise and fall stages of states 1, 2 and 10.
	/// </summary>
	private float movefactor;	
	/// <summary>
	/// Stage counter for states 1 and 10 (0 juice rises, 1 eye up, 2 eye down, 3 done); it only
	/// advances and is never reset in this class.
	/// </summary>
	private int OKmove;
	private float fHeight;
	/// <summary>
	/// Stage counter for state 2 (0 eye up with jitter, 1 eye down, 2 done); it only advances.
	/// </summary>
	private int Badmove;
	public bool bGrey = false;
	private float timefactorGrey = 0.0f;

	//for Timer
	private float fTimer = 0.0f;
	private bool IsTimer = false;
	private bool bPauseTimer = false;
	private Texture [] txTimer = new Texture[4];
	/// <summary>
	/// Countdown value shown by the gauge and passed to the combo scorer; it starts at 100 (or 50
	/// below level 38) and drops by 2 per step.
	/// </summary>
	private int nTimer = 100;
	/// <summary>
	/// Next fTimer threshold at which nTimer drops; it moves 0.5 s later after each drop.
	/// </summary>
	private float fTimeComp = 1.5f;

	private GameObject objBaseJcy;
	private GameObject objCase;
	private GameObject objEye;
	private GameObject objGoodmiss;
	private GameObject objGuestBase;
	private GameObject objTimer;
	private GameObject objIndicator;
	private GameObject objPercent;
	private GameObject objMark;
	private TextMesh textPercent;


	bool IsNetGame;

	int nMyLevel;


	void Awake()
	{
		IsNetGame = gameManager.instance._IsMulGameMode;
		nMyLevel = gameManager.instance._MyLv;
		//레벨 37까지 타이머 초기 설정

		if(nMyLevel < 38)
		{
			nTimer = 50;
		}
		else
		{
			nTimer = 100;
		}
		// Networked games keep the local countdown off; ResetTimer and SetInitTimer likewise
		// switch it on only offline.
		if(IsNetGame)
			IsTimer = false;

		// Game level 4 selects type 1, whose guests can want four colours instead of three.
		if((gameManager.instance._GameLevel) == 4){
			_Type_Game = 1;
		}else 
			_Type_Game = 0;

		bLife = true;
		bLifeOK = false;
		bLifeFail = false;
		timeGrey = 3.0f;
		timefactorGrey = 0.0f;

		iStatus = 0;


		// Random.Range with integers excludes the upper bound, so type 0 yields 0–2 and type 1
		// yields 0–3, matching the cases InitGuest loads.
		switch(_Type_Game)
		{
		case 0:
			_GuestStartColor = Random.Range(0,3);
			break;
		case 1:
			_GuestStartColor = Random.Range(0,4);
			break;
		case 2:
			_GuestStartColor = Random.Range(0,6);
			break;
		default:
			_GuestStartColor = Random.Range(0,3);
			break;			
		}
		
		
		// InitObject must run first, because InitGuest writes textures and renderer flags on the
		// cached child objects.
		InitObject();
		InitGuest(_GuestStartColor);
		
		// Rest positions for the state 2 jitter and for the juice base's X and Z.
		oldEye = transform.localPosition;
		oldJuicy = transform.FindChild("Guest").FindChild("base_jc").localPosition;
		
	}
	
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	void InitObject()
	{
		// Children are looked up by fixed names; if one is absent, Find returns null and reading
		// .gameObject throws.
		objGuestBase = transform.FindChild("Guest").gameObject;
		objBaseJcy = objGuestBase.transform.FindChild("base_jc").gameObject;
		objCase = objGuestBase.transform.FindChild("case").gameObject;
		objEye = objGuestBase.transform.FindChild("eye").gameObject;
		objGoodmiss = objGuestBase.transform.FindChild("GoodMiss").gameObject;
		objTimer = transform.FindChild("timer").gameObject;
		objIndicator = transform.FindChild("timeind").gameObject;
		objPercent = transform.FindChild("percent").gameObject;
		objMark = transform.FindChild("mark").gameObject;
		textPercent = objPercent.GetComponent<TextMesh>();

	}

	void Update () {
		// bBurn is set at the end of state 3; the destroy request takes effect after this frame,
		// and the rest of this Update still runs.
		if(bBurn){
			DestroyObject(this.gameObject);
		}
		

		switch(iStatus){
		case 0:
			//timer
			if(IsTimer){

				// Paused time does not advance the countdown, so the gauge holds its current band.
				if(!bPauseTimer){
					fTimer += Time.deltaTime;
				}
				// At most one 2-point drop happens per frame. After ResetTimer (fTimeComp 2.0,
				// nTimer 100), drops happen as fTimer passes 2.0, 2.5, 3.0…, giving 98, 96, 94….
				if(fTimer > fTimeComp){
					fTimeComp += 0.5f;
					nTimer -= 2;
				}
				// The gauge stays hidden for the first 1.5 s of fTimer; a negative start from
				// SetInitTimer lengthens that wait.
				if(fTimer > 1.5f)
				{

					objIndicator.renderer.enabled = true;
					objTimer.renderer.enabled = true;
					objPercent.renderer.enabled = true;
					objMark.renderer.enabled = true;
					// Each band picks an indicator frame (offsets step 0.125 across and 1/3 down),
					// a timer frame and a bonus label. nTimer moves in even steps from 100, so 98
					// stays in this band, 96 falls in the 96–97 band and 94 in the 93–95 band.
					if(nTimer > 97){
						objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 2.0f/3.0f));
						textPercent.text = "30";
					}
					else if(nTimer > 95 && nTimer < 98){
						objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 2.0f/3.0f));
						textPercent.text = "30";
					}
					else if(nTimer > 92 && nTimer < 96){
						objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0.0f));

						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 2.0f/3.0f));
						textPercent.text = "30";
					}
					else if(nTimer > 89 && nTimer < 93){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.375f, 0.0f));

						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 2.0f/3.0f));
						textPercent.text = "30";
					}
					else if(nTimer > 86 && nTimer < 90){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 2.0f/3.0f));
						textPercent.text = "25";
					}
					else if(nTimer > 83 && nTimer < 87){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.625f, 0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 2.0f/3.0f));
						textPercent.text = "25";
					}
					else if(nTimer > 80 && nTimer < 84){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.75f, 0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 2.0f/3.0f));
						textPercent.text = "25";
					}
					else if(nTimer > 77 && nTimer < 81){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.875f, 0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.375f, 2.0f/3.0f));
						textPercent.text = "20";
					}
					else if(nTimer > 74 && nTimer < 78){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 1.0f/3.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.375f, 2.0f/3.0f));
						textPercent.text = "20";
					}
					else if(nTimer > 71 && nTimer < 75){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 1.0f/3.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f, 2.0f/3.0f));
						textPercent.text = "15";
					}
					else if(nTimer > 68 && nTimer < 72){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 1.0f/3.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f, 2.0f/3.0f));
						textPercent.text = "15";
					}
					else if(nTimer > 65 && nTimer < 69){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.375f, 1.0f/3.0f));	
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.625f, 2.0f/3.0f));
						textPercent.text = "10";
					}
					else if(nTimer > 62 && nTimer < 66){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f, 1.0f/3.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.625f, 2.0f/3.0f));
						textPercent.text = "10";
					}
					else if(nTimer > 59 && nTimer < 63){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.625f, 1.0f/3.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.875f, 2.0f/3.0f));
						textPercent.text = "5";
					}
					else if(nTimer > 56 && nTimer < 60){
							objIndicator.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.75f, 1.0f/3.0f));

						objTimer.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.875f, 2.0f/3.0f));
						textPercent.text = "5";
					}
					else if(nTimer < 57){
							objIndicator.renderer.enabled = false;
							objTimer.renderer.enabled = false;
							objPercent.renderer.enabled = false;
							objMark.renderer.enabled = false;
					}

				}
					
				

			}
			break;
		case 1:
			// Correct serve: the juice base rises 0.2 at 2 units/s (about 0.1 s), then the eye
			// bobs up 0.02 and back.
			if(!bLifeFail && OKmove == 0)
			{
				fHeight += 2.0f * Time.deltaTime;
				if(fHeight > 0.2f){
					OKmove = 1;
					
				}else
					objBaseJcy.transform.localPosition = new Vector3(oldJuicy.x, heightjuice + fHeight, oldJuicy.z);
			}
			else if(OKmove == 1) {
				if(movefactor < 0.02f)
				{
					movefactor += 2.0f * Time.deltaTime;
					objEye.transform.localPosition = new Vector3(-0.03f, 1.1f + movefactor, -0.3f);
				}
				else
				{
					OKmove =2;
				}
			}
			else if(OKmove == 2)
			{
				if(movefactor > 0.0f)
				{
					movefactor -= 2.0f * Time.deltaTime;
					objEye.transform.localPosition = new Vector3(-0.03f, 1.1f + movefactor, -0.3f);
				}
				else
				{
					// After the bob, the guest slides 2 units right over 0.1 s; iTween then calls
					// goBackToOrigin on this object, which clears bLife.
					OKmove = 3;
					bLifeOK = false;
					Vector3 myV = new Vector3(transform.localPosition.x+2.0f, transform.localPosition.y, transform.localPosition.z);
					iTween.MoveTo(gameObject, iTween.Hash("position",myV, "easetype",iTween.EaseType.easeInBounce,"time",0.1f, "oncomplete", "goBackToOrigin"));
				}

			}
			break;
		case 2:
			// A new random offset each frame makes the guest shake sideways around oldEye while
			// the eye rises.
			float randomPos = Random.Range(-0.01f, 0.01f);
			// Wrong serve: the eye rises 0.03 at 1.5 units/s (about 0.02 s) with jitter, then
			// falls without it.
			if(!bLifeOK && Badmove == 0)
			{
				if(movefactor < 0.03f)
				{
					movefactor += 1.5f * Time.deltaTime;
					objEye.transform.localPosition = new Vector3(-0.03f, 1.1f + movefactor, -0.3f);
					transform.localPosition = new Vector3(oldEye.x+randomPos, oldEye.y, oldEye.z);
				}
				else
				{
					Badmove = 1;
				}
			}
			else if(Badmove == 1) {
				if(movefactor > 0.0f)
				{
					movefactor -= 1.5f * Time.deltaTime;
					objEye.transform.localPosition = new Vector3(-0.03f, 1.1f + movefactor, -0.3f);
				}
				else
				{
					// Same exit slide as state 1, ending in goBackToOrigin.
					Badmove =2;
					bLifeFail = false;
					Vector3 myV = new Vector3(transform.localPosition.x+2.0f, transform.localPosition.y, transform.localPosition.z);
					iTween.MoveTo(gameObject, iTween.Hash("position",myV, "easetype",iTween.EaseType.easeInBounce,"time",0.1f, "oncomplete", "goBackToOrigin"));
				}
				
			}
			break;
		case 3:
			// stopTime grows 5 per second, so each phase lasts about 0.2 s: lift 0.3 above
			// myPosition, move toward a fixed point, then flag for destruction. MoveTo is issued
			// again on every frame of a phase.
			stopTime = stopTime + 5.0f * Time.deltaTime;
			if(stopTime<1){
				Vector3 upV = new Vector3(myPosition.x, myPosition.y+0.3f, myPosition.z);
				iTween.MoveTo(gameObject, upV, 0.4f);
			}else if(stopTime>1 && stopTime<2.0f){
				Vector3 myV = new Vector3(1.9f,1.55f, 2.0f);
				iTween.MoveTo(gameObject, myV, 0.5f);
			}else if(stopTime > 2.0f){
				bLife = false;
				bBurn = true;
				stopTime = 0.0f;
			}
			break;
		case 10:
			// Tutorial serve: the juice base climbs from heightjuice (0.79 at start) to 1.0 at 1
			// unit/s, about 0.21 s. The eye then bobs 0.03 at 0.2 units/s, about 0.15 s each way.
			if(!bLifeFail && OKmove == 0)
			{
				if(heightjuice < 1.0f)
				{
					heightjuice += Time.deltaTime;
					objBaseJcy.transform.localPosition = new Vector3(oldJuicy.x, heightjuice, oldJuicy.z);
				}
				else
				{
					OKmove = 1;
				}

			}
			else if(OKmove == 1) {
				if(movefactor < 0.03f)
				{
					movefactor += Time.deltaTime/5;
					objEye.transform.localPosition = new Vector3(-0.03f, 1.1f + movefactor, -0.3f);
				}
				else
				{

					OKmove =2;
				}
			}
			else if(OKmove == 2)
			{
				if(movefactor > 0.00f)
				{
					movefactor -= Time.deltaTime/5;
					objEye.transform.localPosition = new Vector3(-0.03f, 1.1f + movefactor, -0.3f);
				}
				else
				{
					// The tutorial exit moves to the same fixed point as state 3 over 0.8 s and
					// clears bLife at once, without waiting for the move.
					Vector3 myV = new Vector3(1.9f,1.55f, 2.0f);				
					iTween.MoveTo(gameObject, myV, 0.8f);
					OKmove = 3;
					bLife = false;
					bLifeOK = false;
				}
				
			}
			else{
				bLife = false;
			}
			break;
		default:
			bLife = false;
			break;
		}
		// Grey time counts only while the timer is unpaused. bGrey must be cleared before
		// RestoreColorTexture, which restores only when bGrey is false.
		if(bGrey && !bPauseTimer){
			timefactorGrey += Time.deltaTime;
			if(timefactorGrey >= timeGrey){
				timefactorGrey = 0.0f;
				bGrey = false;
				RestoreColorTexture();
			}
		}
	}
	
	/// <summary>
	/// Below level 38, only nTimer is reset to 50 and the countdown stays as it was. Otherwise,
	/// offline games switch the countdown on and show the gauge at once, and fTimeComp 2.0 puts the
	/// first drop at 2 s.
	/// </summary>
	public void ResetTimer()
	{
		
		if(nMyLevel < 38){

			nTimer = 50;
			return;
		}
		
		if(!IsNetGame){
			IsTimer = true;
			objIndicator.renderer.enabled = true;
			objTimer.renderer.enabled = true;
			objPercent.renderer.enabled = true;
			objMark.renderer.enabled = true;
		}
		fTimer = 0;
		fTimeComp = 2.0f;
		nTimer = 100;
	}
	/// <summary>
	/// Indices above 2 turn the countdown off and hide the gauge. Lower indices start fTimer
	/// negative so later guests wait longer. Offline, index 0 starts at −3, so the gauge appears
	/// after 4.5 s and the first drop comes at 5 s. Each next index adds 1.5 s, and networked games
	/// add 5 s more.
	/// </summary>
	public void SetInitTimer(int nindex)
	{
		if(nMyLevel < 38){
			
			nTimer = 50;
			return;
		}
		
		if(nindex > 2)
		{
			IsTimer = false;
			
			objIndicator.renderer.enabled = false;
			objTimer.renderer.enabled = false;
			objPercent.renderer.enabled = false;
			objMark.renderer.enabled = false;

			return;
		}
		
		switch(nindex){
		case 0:
			if(IsNetGame){
				fTimer = -8.0f;
			}else{
				fTimer = -3.0f;
			}
			
			break;
		case 1:
			if(IsNetGame){
				fTimer = -9.5f;
			}else{
				fTimer = -4.5f;
			}
			break;
		case 2:
			if(IsNetGame){
				fTimer = -11.0f;
			}else{
				fTimer = -6.0f;
			}
			break;
		case 3:
			if(IsNetGame){
				fTimer = -12.5f;
			}else{
				fTimer = -7.5f;
			}
			break;
		case 4:
			if(IsNetGame){
				fTimer = -14.0f;
			}else{
				fTimer = -9.0f;
			}
			break;
		default:
			break;
		}
		// Networked games reset the counters but leave IsTimer as it is.
		fTimeComp = 2.0f;
		if(!IsNetGame)
			IsTimer = true;
		nTimer = 100;
		
	}
	/// <summary>
	/// Hides the gauge without touching IsTimer; the fixed nTimer (100 networked, 50 offline)
	/// decides the rating band used when the guest is served.
	/// </summary>
	public void SetInitNonTimer()
	{
		if(IsNetGame){
			nTimer = 100;
		}else{
			nTimer = 50;
		}

		objIndicator.renderer.enabled = false;

		objTimer.renderer.enabled = false;
		objPercent.renderer.enabled = false;
		objMark.renderer.enabled = false;
	}
	
	/// <summary>
	/// A match plays the good sound, enters state 1, reports nTimer to the networked or offline
	/// combo scorer and picks a rating row: above 89 row 0, 76–89 row 0.2, 65–75 row 0.4, below 65
	/// row 0.6. A mismatch plays the bad sound for that colour, enters state 2 and shows row 0.8.
	/// </summary>
	public void CheckJuiceColor(int received)
	{

			objTimer.renderer.enabled = false;
			objIndicator.renderer.enabled = false;
			objPercent.renderer.enabled = false;
			objMark.renderer.enabled = false;
		
		if(received == _GuestStartColor)
		{

			
			Script_SoundManager.Instance.Effect_ServGood(0);
			iStatus = 1;
			bLifeFail = false;
			bLifeOK = true;

			if(!IsNetGame){
				GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetComboForGuestTime(1,nTimer, false, 0);
			}else{

				GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SetComboForGuestTime(1,nTimer, false);
			}

			if(nTimer > 89){
				// material changes only this guest's own material instance, not every renderer
				// that shares it.
				objGoodmiss.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));
			}
			else if(nTimer > 75 && nTimer < 90)
				objGoodmiss.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.2f));
			else if(nTimer > 64 && nTimer < 76)
				objGoodmiss.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.4f));
			else if(nTimer < 65)
				objGoodmiss.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.6f));

		}
		else
		{

			Script_SoundManager.Instance.Effect_ServBad(received);
			
			iStatus = 2;
			bLifeOK = false;
			bLifeFail = true;
			
			objEye.renderer.material.mainTexture = _MainTexture_WrongEye;
			// Becomes the anchor for the state 2 jitter, so the guest shakes around where it
			// stands now.
			oldEye = transform.localPosition;
			
			objGoodmiss.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.8f));
		}
		
		objGoodmiss.renderer.enabled = true;
	}
	
	/// <summary>
	/// Called by name through iTween's oncomplete at the end of the exit slide in states 1 and 2;
	/// clearing bLife marks the guest finished.
	/// </summary>
	void goBackToOrigin()
	{
		bLife = false;
	}

	/// <summary>
	/// Ignores the served colour: it plays the good sound, enters state 10 and shows rating row
	/// 0.6, without reporting to the combo scorer.
	/// </summary>
	public void CheckJuiceColorForTutorial(int received)
	{

		Script_SoundManager.Instance.Effect_ServGood(0);
			
			
			iStatus = 10;
			bLifeOK = true;
		

		objTimer.renderer.enabled = false;
		objIndicator.renderer.enabled = false;
		objPercent.renderer.enabled = false;
		objMark.renderer.enabled = false;

			objGoodmiss.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.6f));
			
		objGoodmiss.renderer.enabled = true;
		
	}
	
	/// <summary>
	/// Treats any serve as good and enters state 3. myPosition is captured here as the base of the
	/// lift, and scoring and the rating row follow the same nTimer bands as a correct serve.
	/// </summary>
	public void CheckJuiceColorForBurn(int received)
	{
		Script_SoundManager.Instance.Effect_ServGood(0);
		iStatus = 3;
		
		objTimer.renderer.enabled = false;
		objIndicator.renderer.enabled = false;
		objPercent.renderer.enabled = false;
		objMark.renderer.enabled = false;

		myPosition = transform.localPosition;

		if(!IsNetGame){
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetComboForGuestTime(1,nTimer, false, 0);
		}else {
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SetComboForGuestTime(1,nTimer, false);
		}

		if(nTimer > 89){
			objGoodmiss.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));

		}
		else if(nTimer > 75 && nTimer < 90)
			objGoodmiss.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.2f));
		else if(nTimer > 64 && nTimer < 76)
			objGoodmiss.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.4f));
		else if(nTimer < 65)
			objGoodmiss.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.6f));
		
		objGoodmiss.renderer.enabled = true;

	}
	
	/// <summary>
	/// Colours 0–3 map to fixed texture sets; any other value leaves the previously loaded juice
	/// and man textures in place.
	/// </summary>
	public void InitGuest(int colorG)
	{
		switch(colorG)
		{
		case 0:
			_MainTexture_Juice = (Texture)Resources.Load("Guests/char_base_juice_C02");
			_MainTexture_Man = (Texture)Resources.Load("Guests/char_gentleman_C02");
			break;
		case 1:
			_MainTexture_Juice = (Texture)Resources.Load("Guests/char_base_juice_C01");
			_MainTexture_Man = (Texture)Resources.Load("Guests/char_gentleman_C01");
			break;
		case 2:
			_MainTexture_Juice = (Texture)Resources.Load("Guests/char_base_juice_C03");
			_MainTexture_Man = (Texture)Resources.Load("Guests/char_gentleman_C03");
			break;
		case 3:
			_MainTexture_Juice = (Texture)Resources.Load("Guests/char_base_juice_C04");
			_MainTexture_Man = (Texture)Resources.Load("Guests/char_gentleman_C04");
			break;
		default:
			break;
		}
		
		
			_MainTexture_Eye = (Texture)Resources.Load("Guests/char_gentleman_Eye_00");
		// Juice and case use .material, a per-guest copy. Eye and rating use .sharedMaterial, so
		// their texture changes reach every renderer sharing that material.
		objBaseJcy.renderer.material.mainTexture = _MainTexture_Juice;
		objCase.renderer.material.mainTexture = _MainTexture_Man;
		objEye.renderer.sharedMaterial.mainTexture = _MainTexture_Eye;
		
		_MainTexture_WrongEye = (Texture)Resources.Load("Guests/char_gentleman_Eye_01");
		
		_GreyTexture_Man = (Texture)Resources.Load("Guests/char_gentleman_C07");
		_GreyTexture_Juice = (Texture)Resources.Load("Guests/char_base_juice_C07");		

		_MainTexture_GoodnMiss = (Texture)Resources.Load("Guests/char_estim_Set");;
		objGoodmiss.renderer.sharedMaterial.mainTexture = _MainTexture_GoodnMiss;

		// Loads Gtimer01 to Gtimer04 into txTimer.
		for(int i=0; i<4; i++){
			txTimer[i] = (Texture)Resources.Load("Guests/Gtimer0"+(i+1).ToString());
		}
		// The gauge and the rating start hidden; the timer methods and serve handlers show them.
		objIndicator.renderer.enabled = false;
		objTimer.renderer.enabled = false;
		objPercent.renderer.enabled = false;
		objMark.renderer.enabled = false;
		objGoodmiss.renderer.enabled = false;
	}
	
	/// <summary>
	/// Re-rolls the wanted colour with the same rule as Awake and reloads textures, leaving the
	/// timer and state fields as they are.
	/// </summary>
	public void ChangeTypeGuest()
	{
		if((gameManager.instance._GameLevel) == 4){
			_Type_Game = 1;
		}else 
			_Type_Game = 0;
		
		switch(_Type_Game)
		{
		case 0:
			_GuestStartColor = Random.Range(0,3);
			break;
		case 1:
			_GuestStartColor = Random.Range(0,4);
			break;
		case 2:
			_GuestStartColor = Random.Range(0,6);
			break;
		default:
			_GuestStartColor = Random.Range(0,3);
			break;			
		}

		InitGuest(_GuestStartColor);
	}
	
	/// <summary>
	/// Grey lasts until Update counts timeGrey seconds or RestoreColor is called; calling this
	/// again while grey does not restart timefactorGrey.
	/// </summary>
	public void ChangeGreyTexture()
	{
		bGrey = true;
		objBaseJcy.renderer.material.mainTexture = _GreyTexture_Juice;
		objCase.renderer.material.mainTexture = _GreyTexture_Man;		
	}
	
	/// <summary>
	/// Restores only when bGrey is already false, which is why Update clears the flag first.
	/// </summary>
	void RestoreColorTexture()
	{
		if(!bGrey){
			objBaseJcy.renderer.material.mainTexture = _MainTexture_Juice;
			objCase.renderer.material.mainTexture = _MainTexture_Man;	
		}
	}
	/// <summary>
	/// Immediate restore that also resets the grey clock; it does nothing when the guest is not
	/// grey.
	/// </summary>
	public void RestoreColor()
	{
		if(bGrey){
			objBaseJcy.renderer.material.mainTexture = _MainTexture_Juice;
			objCase.renderer.material.mainTexture = _MainTexture_Man;
			bGrey = false;
			timefactorGrey = 0.0f;
		}
	}
	/// <summary>
	/// Stops the countdown without hiding the gauge, which keeps showing its last band.
	/// </summary>
	public void TimerOff()
	{
		IsTimer = false;
	}

	/// <summary>
	/// Sets the wanted colour directly and reloads its textures. InitGuest also hides the gauge
	/// until Update shows it again. The guest then shakes up to 0.1 on each axis for 0.2 s.
	/// </summary>
	public void ChangeTextureForShuffle(int nCol)
	{
		_GuestStartColor = nCol;
		InitGuest(_GuestStartColor);
		Vector3 myPos = new Vector3(0.1f, 0.1f, 0.1f);
		iTween.ShakePosition(gameObject, myPos,0.2f);
	}

	public void PauseTimer(bool bon)
	{
		// Freezes both the countdown and the grey-mode clock.
		bPauseTimer = bon;
	}
}
