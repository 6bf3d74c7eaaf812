/*
 * Drives one two-part pudding guest. Awake caches the child objects of Guest and Guest2, picks the
 * first flavor and loads its textures, and ChangeInitTypeGuest then gives the second half the same
 * flavor or a different one. CheckJuiceColor judges each served juice against the two wanted
 * colors and sets iStatus. Update turns that status into a fill animation, a fail delay, or a
 * move-out tween whose callback clears bLife. While iStatus is 0, Update also runs a countdown in
 * nTimer that picks the timer sprite frame, the percent text and, on completion, the good/miss
 * grade. Grey mode swaps all textures for 3 seconds, and PauseTimer freezes both the countdown and
 * that grey count.
 */
using UnityEngine;

public class Script_Guest2 : MonoBehaviour
{
	//텍스쳐
	public int	_Type_Game;		//게임 종류별 설정필요 0 : 노말,하드 /1 : vs
	Texture[] _MainTexture_Band = new Texture[2];
	Texture[] _MainTexture_Head = new Texture[2];
	Texture[] _MainTexture_Juice = new Texture[2];
	Texture _MainTexture_GoodnMiss;

	Texture _MainTexture_FailedEye, _MainTexture_OKEye;
	Texture _GreyTexture_Band, _GreyTexture_Head, _GreyTexture_Juice;

	//맛 설정
	public int[] _GuestStartColor = new int[2];
	/// <summary>
	/// Marks which half (0 = Guest, 1 = Guest2) has already been served its wanted color; a second
	/// serving of the same half counts as a fail in CheckJuiceColor.
	/// </summary>
	bool[] _bColor = new bool[2];

	public int iStatus; //0 : wait, 1 : left ok, 2: right ok, 3: fail, 10:moveout 


	//구아스 캐릭터 라이프
	public bool bLife = true;
	public bool bLifeOK = false;

	public bool bGrey;
	/// <summary>
	/// Seconds spent grey so far; Update restores colors once this reaches timeGrey, and it does
	/// not advance while bPauseTimer is set.
	/// </summary>
	float timefactorGrey = 0;
	float timeGrey = 3.0f;

	/// <summary>
	/// Per-half juice fill height written into the z scale of base_jc, starting at 0.01 and capped
	/// at 0.043; in the fail state, index 0 is reused only as a delay counter.
	/// </summary>
	float[] fHeight = new float[2];
	/// <summary>
	/// Scale template taken from Guest/base_jc in Awake; both halves write their fill height into
	/// its z, so they share the same x and y.
	/// </summary>
	Vector3 oldJuicy = Vector3.zero;

	//timer관련 스크립트
	float fTimer;
	bool bFlashJcy;
	bool IsTimer;
	bool bPauseTimer;
	Texture[] txTimer = new Texture[4];
	GameObject objGoodmiss;
	GameObject objTimer;
	GameObject objIndicator;
	GameObject objPercent;
	GameObject objMark;
	TextMesh textPercent;
	bool IsNetGame;
	int nMyLevel;
	/// <summary>
	/// Countdown score: it drops by 2 every 0.5 s of fTimer after fTimeComp, so it falls by 4 per
	/// second from 100. Its value picks the timer frame and text in Update and the grade in
	/// CheckJuiceColor.
	/// </summary>
	int nTimer = 100;
	/// <summary>
	/// Next fTimer value at which nTimer is decremented; each step pushes it 0.5 s later.
	/// </summary>
	float fTimeComp = 1.5f;
	/// <summary>
	/// Alpha of the juice flash overlay, faded from 1 to below 0 over about one second.
	/// </summary>
	float fFlashFac = 1.0f;

	/// <summary>
	/// Index layout used by the loaders: 0–11 are four jcy/base/head triples addressed as color*3 +
	/// 0/1/2; 12–14 are eye faces; 15 is the good/miss sheet; 16–19 are timer textures; 20–22 are
	/// the grey jcy/base/head triple.
	/// </summary>
	string[] resFilename = {	"Guests/char_pudding_jcy_C02","Guests/char_pudding_base_C02","Guests/char_pudding_head_C02",
		"Guests/char_pudding_jcy_C01","Guests/char_pudding_base_C01","Guests/char_pudding_head_C01",
		"Guests/char_pudding_jcy_C03","Guests/char_pudding_base_C03","Guests/char_pudding_head_C03",
		"Guests/char_pudding_jcy_C04","Guests/char_pudding_base_C04","Guests/char_pudding_head_C04",
		"Guests/result_pudding_face_00",
		"Guests/result_pudding_face_01","Guests/result_pudding_face_02","Guests/char_estim_Set",
		"Guests/Gtimer01","Guests/Gtimer02","Guests/Gtimer03","Guests/Gtimer04",
		"Guests/char_pudding_jcy_C07","Guests/char_pudding_base_C07","Guests/char_pudding_head_C07"
	};
	GameObject[] objBaseBand = new GameObject[2];
	GameObject[] objCaseHead = new GameObject[2];
	GameObject[] objJcyColor = new GameObject[2];
	GameObject[] objJcyFlash = new GameObject[2];
	GameObject[] objCaseEye = new GameObject[2];
	GameObject[] objGuestBase = new GameObject[2];


	void Awake()
	{
		IsNetGame = gameManager.instance._IsMulGameMode;
		nMyLevel = gameManager.instance._MyLv;

		// Levels below 6 start the countdown at 50, which already falls in the lowest band of
		// Update, so the timer display stays hidden there.
		if ( nMyLevel < 6)
		{
			nTimer = 50;
		}
		else
		{
			nTimer = 100;
		}


		// Net games never count down from Awake; in local games IsTimer keeps its default false
		// until ResetTimer turns it on.
		if ( IsNetGame )
		{
			IsTimer = false;
		}

		// Game type check
		if (gameManager.instance._GameLevel == 4) _Type_Game = 1;
		else _Type_Game = 0;

		bLife = true;
		bLifeOK = false;
		fHeight[0] = 0.01f;
		fHeight[1] = 0.01f;

		iStatus = 0;

		//Color
		_GuestStartColor = new int[2];

		// Normal/hard draws color 0–2, while vs (game level 4) can also draw color 3.
		switch (_Type_Game)
		{
		case 0:		//하드,노멀
			_GuestStartColor[0] = Random.Range(0,3);
			break;
		case 1:		//vs
			_GuestStartColor[0] = Random.Range(0,4);
			break;
		default :	//하드존과 동일
			_GuestStartColor[0] = Random.Range(0,3);
			break;
		}

		//초기화
		//게스트별로 게임오브젝트를 하나로 묶음.
		//startcolor는 각 게스트가 최초로 가질 맛정보를 입수함
		InitObject();
		// InitObject must run first, because InitGuest writes into the renderers it caches.
		InitGuest(_GuestStartColor[0]);

		// Initiate
		oldJuicy = transform.FindChild("Guest").FindChild("base_jc").localScale;
	}

	void Destroy()
	{
		// Asks Unity to unload assets nothing references any more, such as textures replaced by
		// repeated InitGuest calls.
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Caches each half's case, head, base_jc, jcyFlash and eye, plus the shared GoodMiss, timer,
	/// timeind, percent and mark objects. Index 0 always comes from the Guest child and index 1
	/// from Guest2.
	/// </summary>
	void InitObject()
	{
		objGuestBase[0] = transform.FindChild("Guest").gameObject;

		objGuestBase[1] = transform.FindChild("Guest2").gameObject;

		objBaseBand[0] = objGuestBase[0].transform.FindChild("case").gameObject;
		objBaseBand[1] = objGuestBase[1].transform.FindChild("case").gameObject;

		objCaseHead[0] = objGuestBase[0].transform.FindChild("head").gameObject;
		objCaseHead[1] = objGuestBase[1].transform.FindChild("head").gameObject;

		objJcyColor[0] = objGuestBase[0].transform.FindChild("base_jc").gameObject;
		objJcyColor[1] = objGuestBase[1].transform.FindChild("base_jc").gameObject;

		objJcyFlash[0] = objGuestBase[0].transform.FindChild("jcyFlash").gameObject;
		objJcyFlash[1] = objGuestBase[1].transform.FindChild("jcyFlash").gameObject;

		objCaseEye[0] = objGuestBase[0].transform.FindChild("eye").gameObject;
		objCaseEye[1] = objGuestBase[1].transform.FindChild("eye").gameObject;

		objGoodmiss = transform.FindChild("GoodMiss").gameObject;
		objTimer = transform.FindChild("timer").gameObject;
		objIndicator = transform.FindChild("timeind").gameObject;
		objPercent = transform.FindChild("percent").gameObject;
		objMark = transform.FindChild("mark").gameObject;

		textPercent = objPercent.GetComponent<TextMesh>();
	}

	void Update()
	{
		switch( iStatus )
		{
		case 0:
			// Only one decrement can happen per frame, so a long frame delays nTimer instead of
			// skipping steps.
			if ( IsTimer )
			{
				if ( !bPauseTimer )
				{
					fTimer += Time.deltaTime;
				}

				if ( fTimer > fTimeComp )
				{
					fTimeComp += 0.5f;
					nTimer -= 2;
				}


				// The display appears only once fTimer passes 1.5 s. A negative start from
				// SetInitTimer therefore delays it further, e.g. -4.5 waits 6 s.
				if ( fTimer > 1.5f )
				{
					objIndicator.renderer.enabled = true;
					objTimer.renderer.enabled = true;
					objPercent.renderer.enabled = true;
					objMark.renderer.enabled = true;

					// Bands are three values wide and walk the indicator across an 8-column sheet
					// in 0.125 steps, then move down a row at 0.3333. E.g. nTimer 88 lands in
					// 87–89: column 0.5, timer frame 0.25, text "25".
					if ( nTimer > 97 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.6666667f));
						textPercent.text = "30";
					}
					else if ( nTimer >95 && nTimer < 98 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.6666667f));
						textPercent.text = "30";
					}
					else if ( nTimer > 92 && nTimer < 96 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.25f,0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.6666667f));
						textPercent.text = "30";
					}
					else if ( nTimer > 89 && nTimer < 93 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.375f,0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.6666667f));
						textPercent.text = "30";
					}
					else if ( nTimer > 86 && nTimer < 90 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.5f,0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.25f,0.6666667f));
						textPercent.text = "25";
					}
					else if ( nTimer > 83 && nTimer < 87 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.625f,0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.25f,0.6666667f));
						textPercent.text = "25";
					}
					else if ( nTimer > 80 && nTimer < 84 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.75f,0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.25f,0.6666667f));
						textPercent.text = "25";
					}
					else if ( nTimer > 77 && nTimer < 81 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.875f,0.0f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.375f,0.6666667f));
						textPercent.text = "20";
					}
					else if ( nTimer > 74 && nTimer < 78 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.3333333f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.375f,0.6666667f));
						textPercent.text = "20";
					}
					else if ( nTimer > 71 && nTimer < 75 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.3333333f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.5f,0.6666667f));
						textPercent.text = "15";
					}
					else if ( nTimer > 68 && nTimer < 72 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.25f,0.3333333f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.5f,0.6666667f));
						textPercent.text = "15";
					}
					else if ( nTimer > 65 && nTimer < 69 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.375f,0.3333333f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.625f,0.6666667f));
						textPercent.text = "10";
					}
					else if ( nTimer > 62 && nTimer < 66 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.5f,0.3333333f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.625f,0.6666667f));
						textPercent.text = "10";
					}
					else if ( nTimer > 59 && nTimer < 63 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.625f,0.3333333f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.875f,0.6666667f));
						textPercent.text = "5";
					}
					else if ( nTimer > 56 && nTimer < 60 )
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.75f,0.3333333f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.875f,0.6666667f));
						textPercent.text = "5";
					}
					else if (nTimer < 57)
					{
						// CLEAR!
						objIndicator.renderer.enabled = false;
						objTimer.renderer.enabled = false;
						objPercent.renderer.enabled = false;
						objMark.renderer.enabled = false;
					}
				}
			}

			break;


		case 1:
			if ( bLifeOK )
			{
				// Filling from 0.01 to 0.043 at 1/3 per second takes about 0.1 s.
				fHeight[0] += Time.deltaTime/3;

				if ( fHeight[0] < 0.043f)
				{
					oldJuicy.z = fHeight[0];
					objJcyColor[0].transform.localScale = oldJuicy;
				}
				else
				{
					oldJuicy.z = 0.043f;
					objJcyColor[0].transform.localScale = oldJuicy;
					objCaseEye[0].renderer.material.mainTexture = _MainTexture_OKEye;
					bLifeOK = false;
					bFlashJcy = true;
					objJcyFlash[0].renderer.enabled = true;

					// The guest leaves only when the other half is already served; otherwise it
					// returns to waiting, and the countdown resumes for the remaining half.
					if ( _bColor[1] )
					{
						iStatus = 10;
						Vector3 newpos = new Vector3(transform.localPosition.x+2,transform.localPosition.y,transform.localPosition.z);
						// Moves the guest 2 units along local x in 0.1 s; goBackToOrigin runs on
						// completion and clears bLife.
						iTween.MoveTo(gameObject,iTween.Hash("position",newpos,"easetype",iTween.EaseType.easeInBounce,"time",0.1f,"oncomplete","goBackToOrigin"));
					}
					else iStatus = 0;
				}
			}
			break;

		case 2:
			if ( bLifeOK )
			{
				fHeight[1] += Time.deltaTime/3;

				if ( fHeight[1] < 0.043f)
				{
					oldJuicy.z = fHeight[1];
					objJcyColor[1].transform.localScale = oldJuicy;
				}
				else
				{
					oldJuicy.z = 0.043f;
					objJcyColor[1].transform.localScale = oldJuicy;
					objCaseEye[1].renderer.material.mainTexture = _MainTexture_OKEye;
					bLifeOK = false;
					bFlashJcy = true;
					objJcyFlash[1].renderer.enabled = true;
					if ( _bColor[0] )
					{
						iStatus = 10;
						Vector3 newpos = new Vector3(transform.localPosition.x+2,transform.localPosition.y,transform.localPosition.z);
						iTween.MoveTo(gameObject,iTween.Hash("position",newpos,"easetype",iTween.EaseType.easeInBounce,"time",0.1f,"oncomplete","goBackToOrigin"));
					}
					else iStatus = 0;
				}
			}
			break;
		case 3:
			// Reuses fHeight[0] as a delay: from 0.01 at 3 per second it reaches 0.6 after about
			// 0.2 s, then the guest moves out.
			if ( fHeight[0] < 0.6f )
			{
				fHeight[0] += 3.0f * Time.deltaTime;
			}
			else
			{
				iStatus = 10;
				Vector3 newpos = new Vector3(transform.localPosition.x+2,transform.localPosition.y,transform.localPosition.z);
				iTween.MoveTo(gameObject,iTween.Hash("position",newpos,"easetype",iTween.EaseType.easeInBounce,"time",0.1f,"oncomplete","goBackToOrigin"));
			}

			break;
		}

		// Started when either half finishes filling; it fades both flash overlays together and
		// resets alpha to 1 before hiding them, ready for the next flash.
		if ( bFlashJcy )
		{
			fFlashFac -= Time.deltaTime;
			objJcyFlash[0].renderer.material.color = new Color(1.0f,1.0f,1.0f,fFlashFac);
			objJcyFlash[1].renderer.material.color = new Color(1.0f,1.0f,1.0f,fFlashFac);
			if ( fFlashFac < 0.0f ) 
			{
				fFlashFac = 1.0f;
				bFlashJcy = false;
				objJcyFlash[0].renderer.material.color = new Color(1.0f,1.0f,1.0f,fFlashFac);
				objJcyFlash[1].renderer.material.color = new Color(1.0f,1.0f,1.0f,fFlashFac);
				objJcyFlash[0].renderer.enabled = false;
				objJcyFlash[1].renderer.enabled = false;
			}
		}

		if ( bGrey == true && !bPauseTimer )
		{
			timefactorGrey += Time.deltaTime;
			// bGrey is cleared before the call because RestoreColorTexture only restores while
			// bGrey is false.
			if ( timefactorGrey >= timeGrey )
			{
				timefactorGrey = 0;
				bGrey = false;
				RestoreColorTexture();
			}
		}
	}

	public void ResetTimer()
	{
		// Below level 38 only the score value is reset to 50, and iStatus, fTimer and IsTimer are
		// left as they are.
		if ( nMyLevel < 38 )
		{
			nTimer = 50;
			return;
		}

		if ( !IsNetGame )
		{
			IsTimer = true;
			objIndicator.renderer.enabled = true;
			objTimer.renderer.enabled = true;
			objPercent.renderer.enabled = true;
			objMark.renderer.enabled = true;
		}

		iStatus = 0;
		fTimer = 0f;
		// The first decrement now comes at 2 s instead of the 1.5 s field default.
		fTimeComp = 2f;
		nTimer = 100;
	}
	// Set the initial time to Printing
	public void SetInitTimer( int nindex )
	{
		if ( nMyLevel < 38 )
		{
			nTimer = 50;
			return;
		}

		// Only indices 0–2 get a countdown; any higher index switches the timer off and hides its
		// display.
		if ( nindex > 2 )
		{
			IsTimer = false;
			objIndicator.renderer.enabled = false;
			objTimer.renderer.enabled = false;
			objPercent.renderer.enabled = false;
			objMark.renderer.enabled = false;
			return;
		}

		if (IsNetGame)
		{
			// Negative start times stagger the guests: 1.5 s per index, from -8 in net games and
			// from -3 locally. E.g. local index 2 starts at -6, so the first decrement comes 8 s
			// later at fTimer 2. An index below 0 leaves fTimer unchanged.
			if ( nindex == 0 )  fTimer = -8.0f;
			if ( nindex == 1 )  fTimer = -9.5f;
			if ( nindex == 2 )  fTimer = -11.0f;
			if ( nindex == 3 )  fTimer = -12.5f;
			if ( nindex == 4 )  fTimer = -14.0f;

			fTimeComp = 2f;
			nTimer = 100;
		}
		else
		{
			if ( nindex == 0 )  fTimer = -3.0f;
			if ( nindex == 1 )  fTimer = -4.5f;
			if ( nindex == 2 )  fTimer = -6.0f;
			if ( nindex == 3 )  fTimer = -7.5f;
			if ( nindex == 4 )  fTimer = -9.0f;

			fTimeComp = 2f;
			nTimer = 100;
			objIndicator.renderer.enabled = true;
			objTimer.renderer.enabled = true;
			objPercent.renderer.enabled = true;
			objMark.renderer.enabled = true;
		}
	}

	/// <summary>
	/// Loads the flavor textures for half 0 and every shared texture. Half 1 is left to
	/// ChangeInitTypeGuest, which reads the half 0 textures set here.
	/// </summary>
	public void InitGuest(int colorG)
	{
		// Load the original textures
		if ( colorG >= 0 && colorG < 4 )
		{
			_MainTexture_Juice[0] = Resources.Load(resFilename[colorG*3 + 0]) as Texture;
			_MainTexture_Band[0] = Resources.Load(resFilename[colorG*3 + 1]) as Texture;
			_MainTexture_Head[0] = Resources.Load(resFilename[colorG*3 + 2]) as Texture;
		}

		objBaseBand[0].renderer.material.mainTexture = _MainTexture_Band[0];
		objJcyColor[0].renderer.material.mainTexture = _MainTexture_Juice[0];
		objCaseHead[0].renderer.material.mainTexture = _MainTexture_Head[0];
		objCaseEye[0].renderer.material.mainTexture = Resources.Load(resFilename[12]) as Texture;
		objCaseEye[1].renderer.material.mainTexture = Resources.Load(resFilename[12]) as Texture;

		_GreyTexture_Juice = Resources.Load(resFilename[20]) as Texture;
		_GreyTexture_Band = Resources.Load(resFilename[21]) as Texture;
		_GreyTexture_Head = Resources.Load(resFilename[22]) as Texture;

		_MainTexture_OKEye = Resources.Load(resFilename[13]) as Texture;
		_MainTexture_FailedEye = Resources.Load(resFilename[14]) as Texture;
		_MainTexture_GoodnMiss = Resources.Load(resFilename[15]) as Texture;
		// Set on sharedMaterial, so every renderer using that material sees this texture.
		objGoodmiss.renderer.sharedMaterial.mainTexture = _MainTexture_GoodnMiss;

		for(int i = 0; i < 4; ++i)
		{
			txTimer[i] = Resources.Load(resFilename[16+i]) as Texture;
		}



		// Juice, flash, timer and grade stay hidden until a serving or a timer call shows them.
		objJcyColor[0].renderer.enabled = false;
		objJcyColor[1].renderer.enabled = false;
		objJcyFlash[0].renderer.enabled = false;
		objJcyFlash[1].renderer.enabled = false;
		objIndicator.renderer.enabled = false;
		objTimer.renderer.enabled = false;
		objPercent.renderer.enabled = false;
		objMark.renderer.enabled = false;
		objGoodmiss.renderer.enabled = false;

	}

	public void CheckJuiceColor(int received)
	{
		// Half 0 is tested first, so when both halves want the same color the first matching
		// serving fills half 0 and the next fills half 1. A color matching only an already served
		// half falls through to the fail branch.
		if( received == _GuestStartColor[0] && _bColor[0] == false)
		{
			Script_SoundManager.Instance.Effect_ServGood(0);
			objJcyColor[0].renderer.enabled = true;

			_bColor[0] = true;
			bLifeOK = true;
			iStatus = 1;
			// Serving the second half completes the guest: the timer display is hidden and the
			// combo is reported with code 3 in local games, against code 2 for a single half.
			if(_bColor[1])
			{
				objTimer.renderer.enabled = false;
				objIndicator.renderer.enabled = false;
				objPercent.renderer.enabled = false;
				objMark.renderer.enabled = false;

				if ( !IsNetGame )
				{
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetComboForGuestTime( 1, nTimer, false, 3 );
				}
				else
				{
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SetComboForGuestTime( 1, nTimer, false );
				}
				// Grade row from the remaining countdown: above 89 → 0.0, 76–89 → 0.2, 65–75 →
				// 0.4, below 65 → 0.6; the fail branch uses 0.8. E.g. nTimer 80 shows row 0.2.
				if ( nTimer > 89 )
				{
					objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.0f));
				}
				else if ( nTimer > 75 && nTimer < 90 )
				{
					objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.2f));
				}
				else if ( nTimer > 64 && nTimer < 76 )
				{
					objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.4f));
				}
				else if ( nTimer < 65 )
				{
					objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.6f));
				}

				objGoodmiss.renderer.enabled = true;
			}
			else
			{
				if ( !IsNetGame )
				{
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetComboForGuestTime( 1, nTimer, false, 2 );
				}
				else
				{
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SetComboForGuestTime( 1, nTimer, false );
				}
			}
		}
		else if( received == _GuestStartColor[1] && _bColor[1] == false)
		{
			Script_SoundManager.Instance.Effect_ServGood(0);
			objJcyColor[1].renderer.enabled = true;

			_bColor[1] = true;
			bLifeOK = true;

			iStatus = 2;
			if(_bColor[0])
			{
				objTimer.renderer.enabled = false;
				objIndicator.renderer.enabled = false;
				objPercent.renderer.enabled = false;
				objMark.renderer.enabled = false;

				if ( !IsNetGame )
				{
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetComboForGuestTime( 1, nTimer, false, 3 );
				}
				else
				{
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SetComboForGuestTime( 1, nTimer, false );
				}

				if ( nTimer > 89 )
				{
					objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.0f));
				}
				else if ( nTimer > 75 && nTimer < 90 )
				{
					objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.2f));
				}
				else if ( nTimer > 64 && nTimer < 76 )
				{
					objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.4f));
				}
				else if ( nTimer < 65 )
				{
					objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.6f));
				}

				objGoodmiss.renderer.enabled = true;											
			}
			else
			{
				if ( !IsNetGame )
				{
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetComboForGuestTime( 1, nTimer, false, 2 );
				}
				else
				{
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SetComboForGuestTime( 1, nTimer, false );
				}
			}
		}
		else
		{
			// The wrong color is passed to the sound call. Both eyes turn to the failed face, and
			// iStatus 3 starts the short delay before moving out.
			Script_SoundManager.Instance.Effect_ServBad(received);

			objTimer.renderer.enabled = false;
			objIndicator.renderer.enabled = false;
			objPercent.renderer.enabled = false;
			objMark.renderer.enabled = false;

			iStatus = 3;
			bLifeOK = false;
			objCaseEye[0].renderer.material.mainTexture = _MainTexture_FailedEye;
			objCaseEye[1].renderer.material.mainTexture = _MainTexture_FailedEye;

			objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.8f));

			objGoodmiss.renderer.enabled = true;
		}
	}

	/// <summary>
	/// iTween oncomplete callback named in the MoveTo hashes above; marks the guest as finished.
	/// </summary>
	void goBackToOrigin()
	{
		bLife = false;
	}

	/// <summary>
	/// Type 1 copies color and textures from half 0, so the guest wants one flavor twice. Any other
	/// type draws a different color in 0–2, loading textures by the same color*3 layout as
	/// InitGuest.
	/// </summary>
	public void ChangeInitTypeGuest(int type)
	{
		if(type==1)
		{
			_GuestStartColor[1] = _GuestStartColor[0];

			_MainTexture_Juice[1] = _MainTexture_Juice[0];
			_MainTexture_Band[1] = _MainTexture_Band[0];
			_MainTexture_Head[1] = _MainTexture_Head[0];
			objBaseBand[1].renderer.material.mainTexture = _MainTexture_Band[1];
			objJcyColor[1].renderer.material.mainTexture = _MainTexture_Juice[1];
			objCaseHead[1].renderer.material.mainTexture = _MainTexture_Head[1];
		}
		else
		{
			// Ends because at least two of the three colors differ from color 0. When color 0 is
			// 3, the first draw is always accepted.
			while(true)
			{
				_GuestStartColor[1] = Random.Range(0,3);
				if( _GuestStartColor[0] != _GuestStartColor[1] ) break;
			}
			// Load the original textures
			_MainTexture_Juice[1] = Resources.Load(resFilename[_GuestStartColor[1]*3 + 0]) as Texture;
			_MainTexture_Band[1] = Resources.Load(resFilename[_GuestStartColor[1]*3 + 1]) as Texture;
			_MainTexture_Head[1] = Resources.Load(resFilename[_GuestStartColor[1]*3 + 2]) as Texture;

			objBaseBand[1].renderer.material.mainTexture = _MainTexture_Band[1];
			objJcyColor[1].renderer.material.mainTexture = _MainTexture_Juice[1];
			objCaseHead[1].renderer.material.mainTexture = _MainTexture_Head[1];
		}

	}

	/// <summary>
	/// Re-rolls and reloads only half 0; half 1 keeps its color and textures.
	/// </summary>
	public void ChangeTypeGuest()
	{
		// Game type check
		if (gameManager.instance._GameLevel == 4) _Type_Game = 1;
		else _Type_Game = 0;

		switch (_Type_Game)
		{
		case 0:		//하드,노멀
			_GuestStartColor[0] = Random.Range(0,3);
			break;
		case 1:		//vs
			_GuestStartColor[0] = Random.Range(0,4);
			break;
		default :	//하드존과 동일
			_GuestStartColor[0] = Random.Range(0,3);
			break;
		}
		InitGuest(_GuestStartColor[0]);
	}

	/// <summary>
	/// Both halves get the same grey textures while the colored ones stay cached in the
	/// _MainTexture arrays. timefactorGrey is not reset here, so a repeat call while grey does not
	/// restart the 3 s count.
	/// </summary>
	public void ChangeGreyTexture()
	{
bGrey = true;
objJcyColor[0].renderer.material.mainTexture = _GreyTexture_Juice;
objJcyColor[1].renderer.material.mainTexture = _GreyTexture_Juice;
objBaseBand[0].renderer.material.mainTexture = _GreyTexture_Band;
objBaseBand[1].renderer.material.mainTexture = _GreyTexture_Band;
objCaseHead[0].renderer.material.mainTexture = _GreyTexture_Head;
objCaseHead[1].renderer.material.mainTexture = _GreyTexture_Head;


	}

	/// <summary>
	/// Used by Update after the grey time runs out; it only acts once bGrey has already been
	/// cleared.
	/// </summary>
	void RestoreColorTexture()
	{
		if ( bGrey == false )
		{
			objJcyColor[0].renderer.material.mainTexture = _MainTexture_Juice[0];
			objJcyColor[1].renderer.material.mainTexture = _MainTexture_Juice[1];
			objBaseBand[0].renderer.material.mainTexture = _MainTexture_Band[0];
			objBaseBand[1].renderer.material.mainTexture = _MainTexture_Band[1];
			objCaseHead[0].renderer.material.mainTexture = _MainTexture_Head[0];
			objCaseHead[1].renderer.material.mainTexture = _MainTexture_Head[1];
			bGrey = false;
		}

	}

	/// <summary>
	/// Ends grey mode at once and zeroes the grey count so the next grey period gets its full 3 s.
	/// </summary>
	public void RestoreColor()
	{
		if ( bGrey == true )
		{
			objJcyColor[0].renderer.material.mainTexture = _MainTexture_Juice[0];
			objJcyColor[1].renderer.material.mainTexture = _MainTexture_Juice[1];
			objBaseBand[0].renderer.material.mainTexture = _MainTexture_Band[0];
			objBaseBand[1].renderer.material.mainTexture = _MainTexture_Band[1];
			objCaseHead[0].renderer.material.mainTexture = _MainTexture_Head[0];
			objCaseHead[1].renderer.material.mainTexture = _MainTexture_Head[1];
			bGrey = false;
			timefactorGrey = 0;
		}
	}

	/// <summary>
	/// Stops further decrements; nTimer and the current display are left as they are.
	/// </summary>
	public void TimerOff()
	{
		IsTimer = false;
	}

	/// <summary>
	/// Draws a new color 0 that differs from nCol rather than from the current color, using 0–2 or,
	/// in vs, 0–3. An nCol outside that range lets the first draw through.
	/// </summary>
	public void ChangeTextureForShuffle( int nCol )
	{
		int nOldCol = 0;

		switch (_Type_Game)
		{
		case 0:		//하드,노멀
			while(true)
			{
				nOldCol = Random.Range(0,3);
				if( nOldCol != nCol )
				{
					_GuestStartColor[0] = nOldCol;
					break;
				}
			}
			break;
		case 1:		//vs
			while(true)
			{
				nOldCol = Random.Range(0,4);
				if( nOldCol != nCol )
				{
					_GuestStartColor[0] = nOldCol;
					break;
				}
			}
			break;
		default :	//하드존과 동일
			while(true)
			{
				nOldCol = Random.Range(0,3);
				if( nOldCol != nCol )
				{
					_GuestStartColor[0] = nOldCol;
					break;
				}
			}
			break;
		}

		InitGuest(_GuestStartColor[0]);

		// Shake amplitude of 0.1 on each axis, run for 0.2 s.
		Vector3 changePos = new Vector3(0.1f,0.1f,0.1f);
		// The shake is given a plain 0.1 offset on each axis.
		iTween.ShakePosition(gameObject,changePos,0.2f);
	}

	/// <summary>
	/// Freezes both the countdown and the grey count; the fill, fail and flash animations keep
	/// running.
	/// </summary>
	public void PauseTimer( bool bon )
	{
		bPauseTimer = bon;
	}
}
