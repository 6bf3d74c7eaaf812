/*
 * Sets up and animates the title screen, which is built from GUITexture children of this object.
 * Awake fixes the screen to a 3:2 resolution and derives the layout scale. It may also create an
 * ad banner, and it initializes the scene status, Facebook and the background flow. Start, run as
 * a coroutine, places every element for the current scale, picks the logo by locale, applies the
 * saved sound settings and starts the music and the policy popup; after one second it requests
 * user info. Update bobs the elements and pulses the logo every frame, reusing the logo rectangle
 * that Start stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartTitle : MonoBehaviour {

	int					screenX; 
	int					screenY;

	private float		screenDX;
	private float		screenDY; 
	
	
	/// <summary>
	/// Vertical offsets for the bobbing elements; findex2 moves opposite to findex1.
	/// </summary>
	private float		findex1, findex2;
	/// <summary>
	/// Stage of the logo pulse, from 0 to 4; each stage ramps logoSclFactor toward its own limit.
	/// </summary>
	private int			logoSclIndex;
	private float		logoSclFactor;
	
	private bool		bBounding = true;
	
	private GameObject	objTitle01;
	
	/// <summary>
	/// Logo rect in design units, chosen per locale in Start; AnimateLogoBounce rebuilds the inset
	/// from it every frame.
	/// </summary>
	private float		titleX, titleY, titleW, titleH;
	
	private Transform	titleTransform;
	
	public GUIStyle		stylePop;

	void	Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		screenX = Screen.width; 
		// Height is forced to two thirds of the width with integer division, so a 1280-wide screen
		// becomes 1280 by 853.
		screenY = 2 * Screen.width / 3;		
		Screen.SetResolution(screenX, screenY, true);
		screenDX = Screen.width / 960f;
		screenDY = 2 * Screen.width / 1920f;
		// The banner is created only when enough room remains. At width 960 the scale is 1,
		// leaving 520 > 320 horizontally and 640 - 540 = 100 > 50 vertically, and 960 > 900, so it
		// is created. A width of 900 or less never gets one.
		if( (screenX - 440*screenDX) > 320f && (screenY - 540*screenDY) > 50 && Screen.width > 900 )
			AndroidManager.GetInstance().CallJavaFunc("createBanner", "BANNER");

		gameManager.instance.SetStatusScene(0);

		FBInteractive.GetInstance().CallFBInit();
		AndroidManager.GetInstance().CallJavaFunc("hideBanner", "");

		titleTransform = transform;

		objTitle01 	= transform.Find("atitle_title01").gameObject;		
		
		GameObject.Find("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();
	}
	
	void	Destroy()
	{
		Resources.UnloadUnusedAssets();
	}

	IEnumerator	Start()
	{
		
		// Insets are design-unit rects scaled by screenDX and screenDY, placed relative to each
		// element's position as set in AnimateBound.
		titleTransform.Find("atitle_back01").guiTexture.pixelInset 		= new Rect(-480f * screenDX, -320f * screenDY, 960f * screenDX, 350f * screenDY);
		
		Texture	txLogo = new Texture();
		switch(gameManager.instance.GetLocale()){
			case "ko":
				txLogo = ( Texture ) Resources.Load("Title/Logo_title");
				objTitle01.guiTexture.texture = txLogo;
				titleX = -309f; titleY = 7f; titleW = 400f; titleH = 251f;
				objTitle01.guiTexture.pixelInset = new Rect(titleX * screenDX, titleY * screenDY, titleW * screenDX, titleH * screenDY);
				break;
			case "ja":
				txLogo = ( Texture ) Resources.Load("Title/Logo_title_ja");
				objTitle01.guiTexture.texture = txLogo;
				titleX = -393f; titleY = 25f; titleW = 488f; titleH = 266f;
				objTitle01.guiTexture.pixelInset = new Rect(titleX * screenDX, titleY * screenDY, titleW * screenDX, titleH * screenDY);
				break;
			default:
				txLogo = ( Texture ) Resources.Load("Title/Logo_title_en");
				objTitle01.guiTexture.texture = txLogo;
				titleX = -435f; titleY = 25f; titleW = 570f; titleH = 267f;
				objTitle01.guiTexture.pixelInset = new Rect(titleX * screenDX, titleY * screenDY, titleW * screenDX, titleH * screenDY);
				break;
		}
		
		
		titleTransform.Find("atitle_plane").guiTexture.pixelInset 		= new Rect(-510f * screenDX, -210f * screenDY, 438f * screenDX, 553f * screenDY);
		
		titleTransform.Find("atitle_st_left").guiTexture.pixelInset 	= new Rect(-382f * screenDX, -290f * screenDY, 131f * screenDX, 129f * screenDY);
		titleTransform.Find("atitle_st_right").guiTexture.pixelInset 	= new Rect(292f * screenDX, -317f * screenDY, 174f * screenDX, 162f * screenDY);
		
		titleTransform.Find("atitle_ch1").guiTexture.pixelInset 		= new Rect(-448f * screenDX, -203f * screenDY, 257f * screenDX, 213f * screenDY);
		titleTransform.Find("atitle_ch3").guiTexture.pixelInset 		= new Rect(25f * screenDX, -180f * screenDY, 478f * screenDX, 482f * screenDY);
		
		titleTransform.Find("atitle_shark").guiTexture.pixelInset 		= new Rect(-170f * screenDX, -230f * screenDY, 201f * screenDX, 247f * screenDY);
	

		SetSoundOnOff();
		Script_SoundManager.Instance.Play_BGM01();
		GameObject.Find("PopPolicy").GetComponent<Script_PopPolicy>().PopStart();
		
		Time.timeScale = 1f;

		yield return new WaitForSeconds(1.0f);

		AndroidManager.GetInstance().CallJavaFunc("getCurrentUserInfo", "");
	}
	
	void	Update()
	{
		if(bBounding){
			// findex1 climbs by Time.deltaTime / 30 up to 0.01, which takes about 0.3 seconds,
			// then falls by / 45 back to 0 in about 0.45 seconds. findex2 moves the other way by
			// roughly 0.009 in each phase.
			if(findex1 < 0.01f)
			{
				findex1 += Time.deltaTime / 30.0f;
				findex2 -= Time.deltaTime / 33.0f;
			}
			else
			{
				bBounding = false;
			}
		}
		else
		{
			if(findex1 > 0.0f)
			{
				findex1 -= Time.deltaTime / 45.0f;
				findex2 += Time.deltaTime / 50.0f;
			}
			else
			{
				bBounding = true;
			}
		}
		
		AnimateBound( findex1, findex2 );
		AnimateLogoBounce();
	}
	
	void	OnGUI()
	{
		// Font size is 14/480 of the screen height, so 18 at a height of 640.
		stylePop.fontSize = (int)(Screen.height*14f/480f);
		GUI.Label(new Rect(710f * screenDX, 2f * screenDY, 220f * screenDX, 100f * screenDY), "v. " + gameManager.instance._verName + " (B.071517)", stylePop);
	}

	void	AnimateBound( float Ydelta, float Ydelta2 )
	{
		// Elements alternate between the two offsets, so neighbouring elements move in opposite
		// directions; x 0.5 and y -0.5 anchor each pixelInset.
		titleTransform.Find("atitle_st_left").transform.localPosition 	= new Vector3( 0.5f, -0.5f + Ydelta,  11 );
		titleTransform.Find("atitle_st_right").transform.localPosition 	= new Vector3( 0.5f, -0.5f + Ydelta2, 11 );
		
		titleTransform.Find("atitle_ch1").transform.localPosition 		= new Vector3( 0.5f, -0.5f + Ydelta2,  9 );
		titleTransform.Find("atitle_ch3").transform.localPosition 		= new Vector3( 0.5f, -0.5f + Ydelta,  9 );
		
		titleTransform.Find("atitle_shark").transform.localPosition 	= new Vector3( 0.5f, -0.5f + Ydelta2,  8 );
	}
	
	/// <summary>
	/// Steps are fixed per frame, so the pulse speed follows the frame rate. logoSclFactor goes
	/// down to -0.8, up to 1.2 by 0.15, back to 1, up to 1.2 again and down to 1, then the cycle
	/// repeats from stage 0. Subtracting from x and y while adding the same to the width and height
	/// keeps x + width and y + height fixed, so the logo grows and shrinks from that corner; at a
	/// factor of 1.2 it is 12 design units wider and taller.
	/// </summary>
	void	AnimateLogoBounce()
	{
		if(logoSclIndex == 0){
			if(logoSclFactor > -0.8f)
			{
				logoSclFactor -= 0.03f;
			}
			else
			{
				logoSclIndex = 1;
			}
			objTitle01.guiTexture.pixelInset = new Rect((titleX - logoSclFactor * 10f) * screenDX, (titleY - logoSclFactor * 10f) * screenDY, (titleW + logoSclFactor * 10f) * screenDX, (titleH + logoSclFactor * 10f) * screenDY);
		}
		else if(logoSclIndex == 1){
			if(logoSclFactor < 1.2f)
			{
				logoSclFactor += 0.15f;
			}
			else
			{
				logoSclIndex = 2;
			}
			objTitle01.guiTexture.pixelInset = new Rect((titleX - logoSclFactor * 10f) * screenDX, (titleY - logoSclFactor * 10f) * screenDY, (titleW + logoSclFactor * 10f) * screenDX, (titleH + logoSclFactor * 10f) * screenDY);
		}
		else if(logoSclIndex == 2){
			if(logoSclFactor > 1f)
			{
				logoSclFactor -= 0.03f;
			}
			else
			{
				logoSclIndex = 3;
			}
			objTitle01.guiTexture.pixelInset = new Rect((titleX - logoSclFactor * 10f) * screenDX, (titleY - logoSclFactor * 10f) * screenDY, (titleW + logoSclFactor * 10f) * screenDX, (titleH + logoSclFactor * 10f) * screenDY);
		}
		else if(logoSclIndex == 3){
			if(logoSclFactor < 1.2f)
			{
				logoSclFactor += 0.03f;
			}
			else
			{
				logoSclIndex = 4;
			}
			objTitle01.guiTexture.pixelInset = new Rect((titleX - logoSclFactor * 10f) * screenDX, (titleY - logoSclFactor * 10f) * screenDY, (titleW + logoSclFactor * 10f) * screenDX, (titleH + logoSclFactor * 10f) * screenDY);
		}
		else{
			if(logoSclFactor > 1f)
			{
				logoSclFactor -= 0.04f;
			}
			else
			{
				logoSclIndex = 0;
			}
			objTitle01.guiTexture.pixelInset = new Rect((titleX - logoSclFactor * 10f) * screenDX, (titleY - logoSclFactor * 10f) * screenDY, (titleW + logoSclFactor * 10f) * screenDX, (titleH + logoSclFactor * 10f) * screenDY);
		}
	}
	
	private void SetSoundOnOff()
	{
		// A stored 1 means off, and a missing key reads as 0, so music and effects default to on.
		int bgm = PlayerPrefs.GetInt ("TurnBGM");
		if (bgm == 1) {
			gameManager.instance._turnOnOffBGM = false;
			Script_SoundManager.Instance.TurnOFFBGM();
		} else {
			gameManager.instance._turnOnOffBGM = true;
			Script_SoundManager.Instance.TurnONBGM();
		}

		int sound = PlayerPrefs.GetInt ("TurnSound");
		if (sound == 1) {
			gameManager.instance._turnOnOffEffectSound = false;
			Script_SoundManager.Instance.TurnOFFEffect();
		} else {
			gameManager.instance._turnOnOffEffectSound = true;
			Script_SoundManager.Instance.TurnONEffect();
		}
	}

	/// <summary>
	/// Clears the popup flag and starts the server connection again through ConnStart.
	/// </summary>
	public void FailedLogIn(){
		gameManager.instance._nowOnPopup = false;
		ConnectServer.Instance.ConnStart();
	}
}
