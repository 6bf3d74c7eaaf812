/*
 * Drives one juice-ordering guest: it picks a random juice color, shows a countdown gauge while
 * waiting, and grades the served juice with a good or miss stamp before the guest flies off. Awake
 * reads level and network mode from gameManager, caches child objects, then calls InitGuest to
 * load textures and hide the result and timer visuals. Update runs a state machine on iStatus:
 * state 0 counts nTimer down, and states 1 and 2 wait briefly and then start an iTween move whose
 * completion clears bLife. Outside callers arm the countdown with SetInitTimer or ResetTimer and
 * end it through the CheckJuiceColor methods. PauseTimer freezes both the countdown and the
 * grey-out timer.
 */
using UnityEngine;

public class Script_Guest1 : MonoBehaviour {
	//texture
	private Texture _MainTexture_Frog;
	private Texture _MainTexture_Juice;	
	private Texture _MainTexture_GoodnMiss;

	private Texture _GreyTexture_Man;
	private Texture _GreyTexture_Juice;



	public int _Type_Game;

	public int _GuestStartColor;
	public bool bLife=true;
	/// <summary>
	/// Set by this class to 0 while waiting, 1 after a good serve, 2 after a miss, 3 after a burn
	/// serve and 10 once the exit has started or the tutorial serve is done; Update only acts on 0,
	/// 1 and 2.
	/// </summary>
	public int iStatus;
	private float fHeight;

	public bool bGrey;
	private float timefactorGrey;
	/// <summary>
	/// Seconds a greyed juice stays grey before Update restores its color.
	/// </summary>
	private float timeGrey=3.0f;

	/// <summary>
	/// Filled by InitGuest with the four Gtimer01..04 textures.
	/// </summary>
	private Texture[] txTimer=new Texture[4];

	/// <summary>
	/// Remaining-time score: it starts at 100 (50 below level 38) and Update subtracts 2 at each
	/// half-second threshold. The gauge frame, the percent text and the serve grade are all read
	/// from it.
	/// </summary>
	private int nTimer=100;

	private	float fTimer;
	private bool IsTimer;
	/// <summary>
	/// Next fTimer threshold for a 2-point drop in nTimer; it moves 0.5 s later after each drop.
	/// </summary>
	private float fTimeComp = 1.5f;

	private bool bPauseTimer;

	private GameObject objCaseIdle;
	private GameObject objCaseGood;
	private GameObject objCaseBad;
	private GameObject objGoodmiss;
	private GameObject objJcyColor;
	private GameObject objGuestBase;

	private GameObject objTimer;
	private GameObject objIndicator;
	private GameObject objPercent;
	private GameObject objMark;

	private TextMesh textPercent;

	private bool IsNetGame;

	private int nMyLevel;

	void Awake(){
		IsNetGame = gameManager.instance._IsMulGameMode;
		nMyLevel = gameManager.instance._MyLv;

		// Players below level 38 get a fixed score of 50; ResetTimer and SetInitTimer keep it
		// there, so the countdown never arms for them.
		if(nMyLevel<38)
			nTimer=50;
		else 
			nTimer=100;

		if(IsNetGame)
			IsTimer = false;
		// Game level 4 uses a fourth juice color, so Random.Range(0,4) can return 3; other levels
		// roll 0..2.
		if(gameManager.instance._GameLevel==4){
			_Type_Game=1;
		}else{
			_Type_Game=0;	
		}
		bLife=true;
		iStatus=0;

		switch(_Type_Game){
		case 0:
			_GuestStartColor = Random.Range(0,3);
			break;
		case 1:
			_GuestStartColor =Random.Range(0,4);
			break;
		default:
			_GuestStartColor = Random.Range(0,3);
			break;
		}
		
		InitObject();
		InitGuest(_GuestStartColor);
	}
	void Destroy(){
		Resources.UnloadUnusedAssets();
	}

	void InitObject()
	{	
		objGuestBase = this.transform.FindChild("Guest").gameObject;
		objJcyColor = objGuestBase.transform.FindChild("base_jc").gameObject;
		objCaseIdle = objGuestBase.transform.FindChild("base0").gameObject;
		objCaseGood = objGuestBase.transform.FindChild("base1").gameObject;
		objCaseBad = objGuestBase.transform.FindChild("base2").gameObject;
		objGoodmiss = objGuestBase.transform.FindChild("GoodMiss").gameObject;

		objTimer = this.transform.FindChild("timer").gameObject;
		objIndicator = this.transform.FindChild("timeind").gameObject;
		objPercent = this.transform.FindChild("percent").gameObject;
		objMark = this.transform.FindChild("mark").gameObject;

		textPercent = objPercent.GetComponent<TextMesh>();
	}

	void Update(){
		switch(iStatus)
		{
		case 0:
			if(IsTimer)
			{
				// Negative fTimer values set by SetInitTimer delay both the first drop and the
				// gauge appearing.
				if(!bPauseTimer) fTimer+=Time.deltaTime;
				// At most one drop per frame. Example after ResetTimer: fTimer passes 2.0 and
				// nTimer goes to 98 with the next threshold at 2.5; passing 2.5 gives 96, and so
				// on.
				if(fTimer>fTimeComp)
				{
					fTimeComp+=0.5f;
					nTimer-=2;
				}
				if(fTimer>1.5f)
				{
					objIndicator.renderer.enabled = true;
					objTimer.renderer.enabled = true;
					objPercent.renderer.enabled = true;
					objMark.renderer.enabled = true;

					// Each band spans three values and the score falls by 2, so a band covers one
					// or two steps. The indicator offset walks a sheet of 8 columns by 3 rows in
					// 0.125 and 0.333 steps, while the timer frame and the percent label change
					// more slowly.
					if(nTimer>97)
					{
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.0f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.6666667f)); 
						textPercent.text = "30";
					}
					else if(nTimer>95 && nTimer<98)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.0f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.6666667f)); 
						textPercent.text = "30";
					}
					else if(nTimer>92 && nTimer<96)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.25f,0.0f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.6666667f)); 
						textPercent.text = "30";
					}
					else if(nTimer>89 && nTimer<93)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.375f,0.0f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.6666667f)); 
						textPercent.text = "30";
					}
					else if(nTimer>86 && nTimer<90)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.5f,0.0f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.25f,0.6666667f)); 
						textPercent.text = "25";
					}
					else if(nTimer>83 && nTimer<87)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.625f,0.0f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.25f,0.6666667f)); 
						textPercent.text = "25";
					}
					else if(nTimer>80 && nTimer<84)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.75f,0.0f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.25f,0.6666667f)); 
						textPercent.text = "25";
					}
					else if(nTimer>77 && nTimer<81)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.875f,0.0f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.375f,0.6666667f)); 
						textPercent.text = "20";
					}
					else if(nTimer>74 && nTimer<78)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.33333334f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.375f,0.6666667f)); 
						textPercent.text = "20";
					}
					else if(nTimer>71 && nTimer<75)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f,0.33333334f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.5f,0.6666667f)); 
						textPercent.text = "15";
					}
					else if(nTimer>68 && nTimer<72)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.25f,0.33333334f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.5f,0.6666667f)); 
						textPercent.text = "15";
					}
					else if(nTimer>65 && nTimer<69)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.375f,0.33333334f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.625f,0.6666667f)); 
						textPercent.text = "10";
					}
					else if(nTimer>62 && nTimer<66)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.5f,0.33333334f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.625f,0.6666667f)); 
						textPercent.text = "10";
					}
					else if(nTimer>59 && nTimer<63)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.625f,0.33333334f)); 
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.875f,0.6666667f)); 
						textPercent.text = "5";
					}
					else if(nTimer>56 && nTimer<60)
					{
						
						objIndicator.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.75f,0.33333334f));
						objTimer.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.875f,0.6666667f)); 
						textPercent.text = "5";
					}
					else if(nTimer<57) // Limit
					{
						objIndicator.renderer.enabled = false;
						objTimer.renderer.enabled = false;
						objPercent.renderer.enabled = false;
						objMark.renderer.enabled = false;
					}
				}
			}
			break; 
		case 1: // OK
			// fHeight rises 3 per second, so the 0.6 threshold is reached after about 0.2 s; it
			// works as a short delay before the exit.
			if(fHeight<0.6f)
			{
				fHeight+=3.0f*Time.deltaTime;
			}else{
				// Setting status 10 before the tween starts keeps later frames from starting the
				// move again.
				iStatus=10;
				Vector3 endpos=new Vector3(transform.localPosition.x+2.0f,transform.localPosition.y,transform.localPosition.z);
				// Slides the guest 2 units along local x in 0.1 s; iTween then calls
				// goBackToOrigin on this object, which clears bLife.
				iTween.MoveTo(this.gameObject,iTween.Hash("position",endpos,"easetype",iTween.EaseType.easeInBounce,"time",0.1f,"oncomplete","goBackToOrigin"));
			}
			break; 
		case 2: // NG
			if(fHeight<0.6f)
			{
				fHeight+=3.0f*Time.deltaTime;
			}else{
				iStatus=10;
				Vector3 endpos=new Vector3(transform.localPosition.x+2.0f,transform.localPosition.y,transform.localPosition.z);
				iTween.MoveTo(this.gameObject,iTween.Hash("position",endpos,"easetype",iTween.EaseType.easeInBounce,"time",0.1f,"oncomplete","goBackToOrigin"));
			}
			break;
		}

		// The grey countdown stops while paused, like the order timer.
		if(bGrey && !bPauseTimer)
		{
			timefactorGrey+=Time.deltaTime;
			
			if(timefactorGrey>=timeGrey)
			{
				// bGrey must be false before RestoreColorTexture, because that method only
				// restores the texture when bGrey is clear.
				timefactorGrey = 0;
				bGrey=false;
				RestoreColorTexture();
			}
		}
	}

	/// <summary>
	/// Restarts the countdown at score 100 with the first drop at 2.0 s. It is the only method that
	/// sets IsTimer to true, and it does so only outside network games. Below level 38 it just
	/// resets the fixed score of 50.
	/// </summary>
	public void ResetTimer()
	{
		if(nMyLevel<38)
		{
			nTimer = 50;
		}
		else
		{
			if(!IsNetGame) 
			{
				IsTimer = true;
			
				objIndicator.renderer.enabled = true;
				objTimer.renderer.enabled = true;
				objPercent.renderer.enabled = true;
				objMark.renderer.enabled = true;
			}
			
			fTimer=0.0f;
			fTimeComp = 2.0f;
			nTimer=100;
		}
	}

	/// <summary>
	/// Staggers the countdown start by queue position: in solo play index 0 starts at -3 s and each
	/// later index waits 1.5 s more, while network games add another 5 s. An index above 2 turns
	/// the timer off and hides the gauge. The method does not set IsTimer itself.
	/// </summary>
	public void SetInitTimer(int nindex)
	{
		if(nMyLevel<38)
		{
			nTimer=50;
		}
		else
		{
			if(nindex>2)
			{
				IsTimer=false;
				
				objIndicator.renderer.enabled = false;
				objTimer.renderer.enabled = false;
				objPercent.renderer.enabled = false;
				objMark.renderer.enabled = false;
				return;
			}
			
			if(IsNetGame)
			{
				if(nindex==0) fTimer=-8.0f;
				if(nindex==1) fTimer=-9.5f;
				if(nindex==2) fTimer=-11.0f;
				if(nindex==3) fTimer=-12.5f;
				if(nindex==4) fTimer=-14.0f;
				fTimeComp = 2.0f;
				nTimer=100;
			}
			else
			{
				if(nindex==0) fTimer=-3.0f;
				if(nindex==1) fTimer=-4.5f;
				if(nindex==2) fTimer=-6.0f;
				if(nindex==3) fTimer=-7.5f;
				if(nindex==4) fTimer=-9.0f;
				fTimeComp = 2.0f;
				nTimer=100;

				objIndicator.renderer.enabled = true;
				objTimer.renderer.enabled = true;
				objPercent.renderer.enabled = true;
				objMark.renderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// The four gauge objects are hidden first, so no frame of a stale gauge shows over the result
	/// stamp.
	/// </summary>
	public void CheckJuiceColor(int received){
		objTimer.renderer.enabled = false;
		objIndicator.renderer.enabled = false;
		objPercent.renderer.enabled = false;
		objMark.renderer.enabled = false;

		// The success branch is taken when received differs from _GuestStartColor; an equal value
		// takes the miss branch.
		if(received!=_GuestStartColor)//ok
		{ 
			Script_SoundManager.Instance.Effect_ServGood(0);
			iStatus=1;
			objJcyColor.renderer.enabled=false;
			objCaseIdle.renderer.enabled =false;
			objCaseGood.renderer.enabled = true;

			if(!IsNetGame)
				GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetComboForGuestTime(1,nTimer,false,1);
			else
				GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SetComboForGuestTime(1,nTimer,false);

			// Grades the serve from the score: above 89 uses row 0, 76..89 row 0.2, 65..75 row 0.4
			// and below 65 row 0.6 of the stamp sheet. Example: a serve at score 80 uses row 0.2.
			if(nTimer>89)
			{
				// material changes the offset for this guest's own material instance only.
				objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.0f)); 
			}
			else if(nTimer>75 && nTimer<90)
			{
				objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.2f)); 
			}
			else if(nTimer>64 && nTimer<76)
			{
				objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.4f)); 
			}
			else if(nTimer<65)
			{
				objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.6f)); 
			}
		}
		else//miss
		{
			Script_SoundManager.Instance.Effect_ServBad(received);
			iStatus=2;
			objJcyColor.renderer.enabled=false;
			objCaseIdle.renderer.enabled =false;
			objCaseBad.renderer.enabled = true;
			// Row 0.8 of the same sheet is the miss stamp.
			objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.8f)); 
			
		}
		objGoodmiss.renderer.enabled = true;
	}

	void goBackToOrigin()
	{
		bLife = false;
	}

	/// <summary>
	/// Tutorial serves always count as good with the fixed 0.6 row. Status 10 skips the exit tween,
	/// so bLife stays true and no combo is added.
	/// </summary>
	public void CheckJuiceColorForTutorial(int received)
	{
		Script_SoundManager.Instance.Effect_ServGood(0);
		iStatus = 10;

		objTimer.renderer.enabled = false;
		objIndicator.renderer.enabled = false;
		objPercent.renderer.enabled = false;
		objMark.renderer.enabled = false;

		objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.6f));
		objGoodmiss.renderer.enabled = true;
	}

	public void CheckJuiceColorForBurn(int received){
		Script_SoundManager.Instance.Effect_ServGood(0);
		// Update has no branch for status 3, so a burn-served guest neither runs its timer nor
		// leaves on its own. The juice and idle sprites also stay as they are.
		iStatus=3;

		objTimer.renderer.enabled = false;
		objIndicator.renderer.enabled = false;
		objPercent.renderer.enabled = false;
		objMark.renderer.enabled = false;

		if(!IsNetGame) 
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetComboForGuestTime(1,nTimer,false,1);
		else
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SetComboForGuestTime(1,nTimer,false);
			
		if(nTimer>89)
		{
			objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.0f)); 
		}
		else if(nTimer>75 && nTimer<90)
		{
			objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.2f)); 
		}
		else if(nTimer>64 && nTimer<76)
		{
			objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.4f)); 
		}
		else if(nTimer<65)
		{
			objGoodmiss.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,0.6f)); 
		}
		objGoodmiss.renderer.enabled = true;
	}

	/// <summary>
	/// A colorG outside 0..3 leaves the previous juice texture in place. The stamp texture goes on
	/// the shared material, so it reaches every renderer using that material, while the stamp
	/// offsets set elsewhere go through per-object material instances.
	/// </summary>
	public void InitGuest(int colorG){
		int i;
		switch(colorG)
		{
		case 0:
			_MainTexture_Juice = Resources.Load("Guests/char_frog_juice_C02") as Texture;
			break;
		case 1:
			_MainTexture_Juice = Resources.Load("Guests/char_frog_juice_C01") as Texture;
			break;
		case 2:
			_MainTexture_Juice = Resources.Load("Guests/char_frog_juice_C03") as Texture;
			break;
		case 3:
			_MainTexture_Juice = Resources.Load("Guests/char_frog_juice_C04") as Texture;
			break;
		}
		objJcyColor.renderer.material.mainTexture = _MainTexture_Juice;
		_GreyTexture_Juice=Resources.Load("Guests/char_frog_juice_C07") as Texture;

		_MainTexture_GoodnMiss = Resources.Load("Guests/char_estim_Set") as Texture;		
		objGoodmiss.renderer.sharedMaterial.mainTexture = _MainTexture_GoodnMiss;

		for(i=0;i<4;i++){
			txTimer[i]=Resources.Load("Guests/Gtimer0" + (i+1).ToString()) as Texture; //texture
		}

		objCaseBad.renderer.enabled =false;
		objCaseGood.renderer.enabled = false;

		objIndicator.renderer.enabled = false;
		objTimer.renderer.enabled = false;
		objPercent.renderer.enabled = false;
		objMark.renderer.enabled = false;

		objGoodmiss.renderer.enabled = false;
	}
	/// <summary>
	/// Rerolls the order color with the same level rule as Awake and reloads the textures. The
	/// timer fields are left unchanged.
	/// </summary>
	public void ChangeTypeGuest(){

		if(gameManager.instance._GameLevel==4){
			_Type_Game=1;
		}else{
			_Type_Game=0;	
		}
		
		switch(_Type_Game){
		case 0:
			_GuestStartColor = Random.Range(0,3);
			break;
		case 1:
			_GuestStartColor =Random.Range(0,4);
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
	/// Sets only the grey texture and flag; Update counts the 3 s back to color.
	/// </summary>
	public void ChangeGreyTexture(){
		bGrey=true;
		objJcyColor.renderer.material.mainTexture = _GreyTexture_Juice;
	}

	void RestoreColorTexture()
	{
		if(!bGrey)
		{
			objJcyColor.renderer.material.mainTexture = _MainTexture_Juice;
		}
	}

	/// <summary>
	/// Restores color at once and clears the grey countdown, so a later ChangeGreyTexture gets a
	/// full 3 s again.
	/// </summary>
	public void RestoreColor()
	{
		if(bGrey)
		{
			objJcyColor.renderer.material.mainTexture = _MainTexture_Juice;
			bGrey=false;
			timefactorGrey = 0;
		}
	}

	/// <summary>
	/// Stops the countdown but leaves the gauge visible as it is.
	/// </summary>
	public void TimerOff(){
		IsTimer=false;
	}	

	/// <summary>
	/// Rolls until the color differs from nCol, so the shuffled guest never asks for that color. If
	/// nCol is outside the rolled range, the first roll is accepted.
	/// </summary>
	public void ChangeTextureForShuffle(int nCol)
	{
		int n=0;

		switch(_Type_Game)
		{
		case 0:
			while(true)
			{
				n = Random.Range(0,3);
				if(n!=nCol)
				{
					_GuestStartColor = n;
					break;
				}
			}
			break;
		case 1:
			while(true)
			{
				n = Random.Range(0,4);
				if(n!=nCol)
				{
					_GuestStartColor = n;
					break;
				}

			} 
			break;
		default:
			while(true)
			{
				n = Random.Range(0,3);
				if(n!=nCol)
				{
					_GuestStartColor = n;
					break;
				}

			}
			break;
		}
		InitGuest(_GuestStartColor);

		// The shake amount is 0.1 on each axis.
		Vector3 offset=new Vector3(0.1f,0.1f,0.1f);
		iTween.ShakePosition(this.gameObject,offset,0.2f);
	}

	/// <summary>
	/// Freezes both the order countdown and the grey-out timer.
	/// </summary>
	public void PauseTimer(bool bon)
	{
		bPauseTimer=bon;
	}
}
