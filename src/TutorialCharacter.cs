/*
 * Runs a scripted tutorial overlay for the shop screen, and only when the game manager's current
 * tutorial step is 900; otherwise the object destroys itself in Start. OnGUI opens a full-screen
 * window whose callback, DoWindowTutor, draws the message box and the touch highlight. Each press
 * of the next button raises stepStatus, which either sets a stage in stepAni or advances the text
 * directly. Update then walks stepAni through timed calls on the shop camera script, idling at
 * stages 5, 12 and 14 until the next input. Both the fifth button press and a tap on the finger
 * highlight store step 920 in PlayerPrefs and disable the component.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class TutorialCharacter : MonoBehaviour {
	
	/// <summary>
	/// Both scale factors map a 960-wide design layout to the screen, and both depend on width
	/// only: 2 * width / 1920 equals width / 960, so a 1920-wide screen gives 2.0 for X and Y.
	/// </summary>
	private float screenDX;
	private float screenDY;	
	
	public GUIStyle TutorStyle;
	public GUISkin btnNext;
	
	private Rect rectText;
	private Rect rectTextDescript;
	private Rect rectNextBtn;
	
	private Rect rectTouch;
	private Rect rectFinger;
	
	private Texture txTouch;
	private Texture txTextBg;

	private float fRate;
	/// <summary>
	/// Index into dspTutor, starting at 1, so the first talk line is never shown.
	/// </summary>
	private int textStep = 1;
	private bool isMsg;
	private bool isBtnNext = false;

	private bool isTouch	= false;
	private bool isFinger = false;

	private int stepTutor;
	/// <summary>
	/// Counts next-button presses; each count selects one case in DoWindowTutor.
	/// </summary>
	private int stepStatus = 0;	
	private float fTime	= 0f;
	private int stepAni	= 0;
	
	/// <summary>
	/// Two finger frames that alternate while the finger is shown.
	/// </summary>
	private Texture[] txTouchFinger = new Texture[2];
	
	Script_Shop		camShop;
	
	List<string> dspTutor		= new List<string>();
	
	void Awake(){
		screenDX = Screen.width / 960.0f;
		screenDY = 2 * Screen.width / 1920.0f;
		
		textStep = 1;
	}
	
	void Destroy(){
		Resources.UnloadUnusedAssets();
	}
		
	
	// Use this for initialization
	void Start () {
		stepTutor	= gameManager.instance._nowTutorStep;

		TutorStyle.font	= gameManager.instance.m_localFont;
		// The font size scales with screen height: 480 pixels gives 15 and 960 gives 30.
		TutorStyle.fontSize	= (int)(Screen.height	* 15.0f / 480.0f);
		btnNext.label.font	= gameManager.instance.m_localFont;
		btnNext.label.fontSize	= (int)(Screen.height	* 15.0f / 480.0f);
		
		if(stepTutor == 900){
			txTextBg	= Resources.Load("TutorChar/TutorTextBg")	as Texture;
			txTouch		= Resources.Load("TutorChar/TutorHilight")	as Texture;
	
			txTouchFinger[0]	= Resources.Load("TutorChar/TutorTouch1")	as Texture;
			txTouchFinger[1]	= Resources.Load("TutorChar/TutorTouch2")	as Texture;
			camShop				= GameObject.Find("Camera_Shop").GetComponent<Script_Shop>();

			LoadXmlTutorialCharacter();
			
			ViewMsgBox(1, true,	true);
			
			// These flags stay set until one of the two finishing paths in DoWindowTutor clears
			// them.
			gameManager.instance._nowOnPopup = true;
			gameManager.instance._nowTutorIng = true;
			this.enabled = true;
		}
		else{
			gameManager.instance._nowOnPopup = false;
			this.enabled = false;
			Destroy(this.gameObject);
		}
	}
	
	void OnGUI(){
		
		if(this.enabled){
			GUI.depth = 2;
			// The rectangle covers the screen, because the rectangles drawn inside the window are
			// in screen-scaled coordinates.
			Rect rectWindow = new Rect(0 * screenDX, 0 * screenDY,	Screen.width, Screen.height);
	     	rectWindow = GUI.Window (0, rectWindow , DoWindowTutor, string.Empty, TutorStyle);
		}
	}
	
	void Update ()
	{
		switch(stepAni)
		{
		case 1:
			// The touch centres are in 960-wide design units; ViewTouch scales them.
			Vector2 vTouch1	= new Vector2(264, 195);
			ViewTouch(vTouch1, true, false);
			camShop.SetTutorForChar(0);
			camShop.SetSelectCharacterForTutor(0);
			stepAni++;
			break;
		case 2:
			// fTime accumulates frame time and is reset on each advance, so each timed stage waits
			// its own 0.8 seconds.
			fTime += Time.deltaTime;
			if(fTime > 0.8f){
				fTime	= 0f;
				stepAni++;
			}
			break;
		case 3:
			Vector2 vTouch2	= new Vector2(264, 471);
			ViewTouch(vTouch2, true, false);
			camShop.SetTutorForChar( 1 );
			camShop.SetSelectCharacterForTutor(1);
			stepAni++;
			break;
		case 4:
			fTime += Time.deltaTime;
			if(fTime > 0.8f){
				// This advances to the next line and shows the box with its button again; stage 5
				// then idles until the second press.
				textStep++;
				ViewTouch(Vector2.zero, false, false);
				ViewMsgBox(1, true,	true);
				fTime	= 0f;
				stepAni++;
			}
			break;
		case 5:			
			break;
		case 6:
			camShop.SetTutorForChar( 0 );
			camShop.SetSelectCharacterForTutor(0);
			stepAni++;
			break;
		case 7:
			fTime += Time.deltaTime;
			if(fTime > 0.7f){
				// Stages 7 to 10 raise the shown level to 2, 4, 7 and then 10, one step every 0.7
				// seconds.
				camShop.SetCharacterLevelForTutor( 2 );
				fTime	= 0f;
				stepAni++;
			}
			break;
		case 8:
			fTime += Time.deltaTime;
			if(fTime > 0.7f){
				camShop.SetCharacterLevelForTutor( 4 );
				fTime	= 0f;
				stepAni++;
			}
			break;
		case 9:
			fTime += Time.deltaTime;
			if(fTime > 0.7f){
				camShop.SetCharacterLevelForTutor( 7 );
				fTime	= 0f;
				stepAni++;
			}
			break;
		case 10:
			fTime += Time.deltaTime;
			if(fTime > 0.7f){
				camShop.SetCharacterLevelForTutor( 10 );
				fTime	= 0f;
				stepAni++;
			}
			break;
		case 11:
			fTime += Time.deltaTime;
			if(fTime > 0.7f){
				textStep++;
				ViewMsgBox(1, true, true);
				
				Vector2 vTouch3	= new Vector2(714, 107);
				ViewTouch(vTouch3, true, false);
				fTime	= 0f;
				stepAni++;
			}
			break;
		case 12:
			
			break;
		case 13:
			Vector2 vTouch4	= new Vector2(264, 314);
			// Only this stage enables the finger, which makes the highlighted area tappable in
			// DoWindowTutor.
			ViewTouch(vTouch4, true, true);
			stepAni	++;
			break;
		case 14:
			
			break;
		}
	}
	
	void DoWindowTutor(int windowID){
		if(isMsg){			
			Graphics.DrawTexture(rectText, txTextBg);
			
			GUI.skin = btnNext;
			// Because && short-circuits, the button is only created, and can only be clicked,
			// while isBtnNext is set.
			if(isBtnNext == true && GUI.Button(rectNextBtn,	string.Empty))
			{
				stepStatus++;
				Script_SoundManager.Instance.Effect_MenuBtn();				
				
				switch(stepStatus)
				{
				case 1:
					stepAni	= 1;
					ViewMsgBox(1, false, false);
					break;
				case 2:
					stepAni	= 6;		
					ViewMsgBox(1, false, false);
					break;
				case 3:
					textStep++;
					ViewTouch(Vector2.zero, false, false);
					ViewMsgBox(1, true,	true);
					break;
				case 4:
					// The message box stays visible here, so a fifth press can still finish the
					// tutorial while stage 13 shows the tappable highlight.
					camShop.SetTutorForChar(-1);
					camShop.SetCharacterLevelForTutor(1);
					stepAni	= 13;
					break;
				case 5:
					// Storing 920 means the next Start reads a step other than 900 and removes the
					// overlay.
					gameManager.instance._nowTutorStep = 920;
					PlayerPrefs.SetInt( "TutorStep", gameManager.instance._nowTutorStep ) ;
					gameManager.instance._bViewSelectCharacter = true;
					gameManager.instance._nowOnPopup = false;
					gameManager.instance._nowTutorIng = false;
					this.enabled = false;					
					break;	
				}
			}
			// Across the stages, textStep reaches 4, so the loaded talk list needs at least five
			// entries.
			GUI.Label(rectTextDescript, dspTutor[textStep]);
		}
		
		if(isTouch){
			Graphics.DrawTexture(rectTouch, txTouch);
			
			if(isFinger){			
				// fRate grows by 2 per second, so (int)fRate % 2 changes the finger frame every
				// half second; for example, 1.3 selects frame 1.
				fRate	+= 2 *	Time.deltaTime;
				int idex	= (int) fRate % 2;
				
				Graphics.DrawTexture(rectFinger, txTouchFinger[idex]);
				
				// An invisible button over the highlight turns a tap there into the second way to
				// finish the tutorial.
				if(GUI.Button(rectTouch, string.Empty, GUIStyle.none))
				{
					gameManager.instance._nowTutorStep = 920;
					PlayerPrefs.SetInt( "TutorStep", gameManager.instance._nowTutorStep ) ;
					gameManager.instance._bViewSelectCharacter = true;
					gameManager.instance._nowOnPopup = false;
					gameManager.instance._nowTutorIng = false;					
					
					camShop.SetExperienceCharForTutor();
					this.enabled = false;
				}
			}
		}
	}
	
	void LoadXmlTutorialCharacter()
	{		
		// The text asset is chosen by locale. Only tutor id 4's talk nodes are kept, in document
		// order.
		string strPath	= string.Format("StreamingAssets/TutorialXML_{0}", gameManager.instance.GetLocale());
		TextAsset txTutor = (TextAsset)Resources.Load(strPath);
		
		XmlDocument doc = new XmlDocument();
		doc.LoadXml( txTutor.text.Trim() );
				
		foreach( XmlNode node in doc.SelectNodes("Tutorials/tutor") ){				
			int id			= System.Convert.ToInt16( node.Attributes.GetNamedItem("id").Value );
					
			if(id == 4){
				foreach( XmlNode node_scr in node.SelectNodes("talks/talk") ){						
					dspTutor.Add(node_scr.InnerText);
				}	// talk - Loop
			}
		}	// tutor - Loop	
	}
	
	void ViewMsgBox(int location, bool bView, bool bBtn)
	{		
		// Hiding leaves the rectangles and isBtnNext as they are.
		if(bView == false){
			isMsg	= false;
			return ;
		}
		
		switch (location) 
		{
		case 0:	// Left
			rectText		= new Rect(2 * screenDX,	478 * screenDY,	599 * screenDX, 	161 * screenDY);
				
			// The next button sits at a fixed offset of 485 by 96 design units inside the box.
			rectNextBtn		= new Rect(rectText.x + 485 * screenDX, rectText.y + 96 * screenDY,	105 * screenDX, 61 * screenDY);			
			rectTextDescript= new Rect(10 * screenDX, 483 * screenDY,	589 * screenDX, 	151 * screenDY);
			break;
		case 1:	// Center-Bottom
			rectText		= new Rect(169 * screenDX,	478 * screenDY,	599 * screenDX, 	161 * screenDY);
			
			rectNextBtn		= new Rect(rectText.x + 485 * screenDX, rectText.y + 96 * screenDY,	105 * screenDX, 61 * screenDY);			
			rectTextDescript= new Rect(178 * screenDX, 483 * screenDY,	589 * screenDX, 	151 * screenDY);
			break;
		case 2:	// Center-Top
			rectText		= new Rect(169 * screenDX,	2 * screenDY,	599 * screenDX, 	161 * screenDY);
		
			rectNextBtn		= new Rect(rectText.x + 485 * screenDX, rectText.y + 96 * screenDY,	105 * screenDX, 61 * screenDY);			
			rectTextDescript= new Rect(178 * screenDX, 8 * screenDY,	589 * screenDX, 	151 * screenDY);
			break;
		}		
		
		isBtnNext	= bBtn;
		isMsg		= true;	
	}
	
	void ViewTouch(Vector2 vCenter, bool bTouch, bool bFinger)
	{
		// The highlight is a 264-unit square centred on vCenter, while the finger's top-left
		// corner sits at the centre; at scale 1, centre (264,195) gives a highlight at (132,63).
		rectTouch		= new Rect((vCenter.x - 132) * screenDX	, (vCenter.y - 132) * screenDY	, 264 * screenDX, 264 * screenDY);
		rectFinger		= new Rect(vCenter.x * screenDX			, vCenter.y * screenDY			, 114 * screenDX, 127 * screenDY);
		
		isTouch		= bTouch;
		isFinger	= bFinger;
	}
}
