/*
 * Runs a fruit-tapping tutorial inside one full-screen IMGUI window, then switches to a
 * single-play scene. It starts with an automatic preview, where an animated finger leads the play
 * camera through five fruit touches. An interactive pass follows, where the player taps the same
 * spots. Two counters drive it: statusPreview during the preview and stepStatus afterwards, both
 * advanced from DoWindowTutor, while Update watches for particular values and starts timed
 * coroutines. The preview only finishes after outside calls to StepPreView and then EndPreview.
 * textStep picks which line of the locale XML is shown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class Tutor_PlayA : MonoBehaviour 
{
	// Tutorial FruitPan //
	
	float		screenDX, screenDY;
	
	public GUIStyle	TutorStyle;
	
	public GUISkin	btnNext, btnTouch;
	
	Rect		rectWoman, rectText, rectTextDescript, rectNextBtn, rectTouch, rectFinger, rectpop;
	
	Rect[]		rectFingerAction = new Rect[2];
	
	Texture		txWoman, txCharClose;	bool	bCharClose;	float	fTimeChar;
				
	Texture		txTextBg;
	
	/// <summary>
	/// txTouchFinger needs at least two frames. fRate is the timer that picks between them and,
	/// during the preview, also times each automatic touch.
	/// </summary>
	public Texture[]	txTouchFinger;		float	fRate;
	
	/// <summary>
	/// Index into dspTutor of the line shown in the message box. It only increases and reaches 6,
	/// so the loaded talk list needs at least 7 entries.
	/// </summary>
	int		textStep;
	
	bool	isChar, isMsg, isBtn, isTouch, isFinger;
	
	/// <summary>
	/// Interactive step counter, raised by the Next button and the touch button; Update reacts to
	/// 6, 7 and 10.
	/// </summary>
	int		stepStatus;
	
	List<string>	dspTutor = new List<string>();
	
	Script_NothingBG	nothingBg;		// default Scene Background Obj
	
	Script_PlayCamera_TutorA	CameraPlay;
	
	/// <summary>
	/// bPreview gates the automatic block in DoWindowTutor, bEndPreview and bDelayPreview are
	/// one-shot requests that Update turns into coroutines, and statusPreview walks from 0 to 10
	/// through the scripted touches.
	/// </summary>
	bool	bPreview = false;
	bool	bEndPreview = false;
	bool	bDelayPreview;
	int		statusPreview;
	
	void Awake()
	{
		nothingBg = GetComponent<Script_NothingBG>();
	}
	
	IEnumerator Start () 
	{
		screenDX = Screen.width/960.0f;		screenDY = 2*Screen.width/1920.0f;
		
		Script_SoundManager.Instance.StopPlayBGM();	

		TutorStyle.font = gameManager.instance.m_localFont;
		TutorStyle.normal.textColor = new Color(1, 1, 1);
		// Font size follows screen height: a 720-pixel-tall screen gives 720*18/480 = 27.
		TutorStyle.fontSize =(int)(Screen.height*18/480.0f);
		btnNext.label.font = gameManager.instance.m_localFont;
		btnNext.label.fontSize =(int)(Screen.height*18/480.0f);
		LoadXmlTutorial();
		
		// Until this wait ends, bPreview and every view flag are false, so DoWindowTutor draws
		// nothing and never reads the still-null CameraPlay.
		yield return new WaitForSeconds(1.0f);
		
		Script_SoundManager.Instance.PLay_BGM_GameplaySgl();
		
		nothingBg.guiDepth = 3;
		nothingBg.bBg = true;
		gameManager.instance._nowOnPopup = true;
		gameManager.instance._nowTutorIng = true;
		
		CameraPlay = GameObject.Find("Camera_PLAY").GetComponent<Script_PlayCamera_TutorA>();
		
		rectpop = new Rect( 0.0f*screenDX , 0.0f*screenDY , Screen.width , Screen.height );	// 팝업 사이즈
		
		bPreview = true;
		// From here DoWindowTutor plays the preview script, starting at statusPreview 0.
		CameraPlay.SetPreviewOnOff(true);
	}
	
	void OnGUI ()
	{
		GUI.depth = 2;
		// GUI.Window returns the rect after any drag, so it is stored back; all drawing happens in
		// DoWindowTutor.
		rectpop = GUI.Window (0, rectpop, DoWindowTutor, "", TutorStyle);
	}

	void Update ()
	{
		// Each branch starts its coroutine once and moves stepStatus past the trigger value in the
		// same frame. Because of else-if, 6 and 7 are handled on consecutive frames, so
		// DelayComplete (fruit 4 at about 1.0 s) and DelayNext (message at about 1.2 s) wait in
		// parallel.
		if( stepStatus == 6 )
		{
			StartCoroutine("DelayComplete");
			
			stepStatus = 7;
		}
		else if( stepStatus == 7 )
		{
			StartCoroutine("DelayNext");
			
			stepStatus = 8;
		}
		else if( stepStatus == 10 )
		{
			StartCoroutine("DelayPlay");
			
			stepStatus = 11;
		}
		
		
		// 캐릭터 눈감는 연출
		if( isChar )
		{
			// Blink cycle of 4.5 s: eyes open for 4.0 s, closed for the last 0.5 s, then the timer
			// resets.
			fTimeChar += Time.deltaTime;
			
			if( fTimeChar > 4.0f )
			{
				bCharClose = true;
			}
			if( fTimeChar > 4.5f )
			{
				bCharClose = false;		fTimeChar = 0;
			}
		}
		
		// Preview
		if( bEndPreview )
		{
			// The coroutine clears bEndPreview before its first yield, and StartCoroutine runs up
			// to that yield at once, so each request starts it only once.
			StartCoroutine("DelayCompletePreview");
		}
		
		// Preview
		if( bDelayPreview )
		{
			// Same one-shot pattern, via bDelayPreview.
			StartCoroutine("DelayCompleteMovePreview");
		}
	}
	
	IEnumerator DelayCompleteMovePreview()
	{
		bDelayPreview = false;
		yield return new WaitForSeconds(1.0f);
		
		// 9 resumes the preview switch, which idles at 8 until StepPreView is called.
		statusPreview = 9;
	}
	
	IEnumerator DelayCompletePreview()
	{
		bEndPreview = false;
		yield return new WaitForSeconds(1.0f);
		
		bPreview = false;
		CameraPlay.SetPreviewOnOff(false);
		
		CameraPlay.ResetFruitPosition();
		
		// Connect Server Tutorial Step ///////////////////////////////////////
		ConnectServer.Instance.ConnFteDate(31);											// FTE 31
		///////////////////////////////////////////////////////////////////////
		
		// 튜토리얼 Start
		StartTutorial();		
	}
				
	IEnumerator DelayComplete()
	{
		yield return new WaitForSeconds(1.0f);
		
		// Connect Server Tutorial Step ///////////////////////////////////////
		ConnectServer.Instance.ConnFteDate(37);		// FTE 37
		///////////////////////////////////////////////////////////////////////
		
		CameraPlay.TouchFruit(4);
	}
	
	IEnumerator DelayNext()
	{
		yield return new WaitForSeconds(1.2f);
		
		// Brings back the message box with Next at stepStatus 8. The next two presses move to 9
		// (textStep 6) and then 10, which Update turns into DelayPlay.
		ViewMsgBox(1, true, true);
		ViewCharacter(false, true);
	}
	
	IEnumerator DelayPlay()
	{
		// Everything before the wait runs in the first frame; clearing the in-tutorial flag and
		// loading the scene come one second later.
		AndroidManager.GetInstance().CallJavaFunc("hideBanner", "");
		
		gameManager.instance._nowOnPopup = false;
		
		gameManager.instance._nowTutorStep = 30;			// 싱글 정상적인 게임모드로 넘어갈수 있게끔
		// Stored in PlayerPrefs so the value persists between sessions.
		PlayerPrefs.SetInt( "TutorStep", gameManager.instance._nowTutorStep );
		
		gameManager.instance._MyExpOld = gameManager.instance._MyExp;
		
		gameManager.instance.SetStatusScene(8);
		gameManager.instance._GameLevel = 6;
		
		// Connect Server Tutorial Step ///////////////////////////////////////
		ConnectServer.Instance.ConnFteDate(40);		// FTE 40
		///////////////////////////////////////////////////////////////////////
		
		yield return new WaitForSeconds(1.0f);
		
		gameManager.instance._nowTutorIng = false;
		
		Application.LoadLevel("SC_Play_Single24");
	}
	
	void DoWindowTutor(int windowID)
	{
		if( isChar )
		{
			if( bCharClose )	GUI.DrawTexture( rectWoman , txCharClose );
			else				GUI.DrawTexture( rectWoman , txWoman );
		}
		
		if( isMsg )
		{
			Graphics.DrawTexture( rectText , txTextBg );
			
			GUI.skin = btnNext;
			if( isBtn == true )
			{
				if( GUI.Button( rectNextBtn , "" ) )
				{
					// stepStatus is raised before the switch, so each case handles the value just
					// reached. From 0 a press gives 1 and shows text 1. At 2 the character is
					// hidden, the box moves to the top without a button, and the touch target goes
					// to (670,420).
					stepStatus++;
					
					switch( stepStatus )
					{
					case 1:
						textStep++;
						break;
					case 2:
						// Connect Server Tutorial Step ///////////////////////////////////////
						ConnectServer.Instance.ConnFteDate(32);		// FTE 32
						///////////////////////////////////////////////////////////////////////
						
						textStep++;
									
						ViewMsgBox(2, true, false);
						ViewCharacter(false, false);
						
						Vector2	Center = new Vector2(480+190,420);
						ViewTouchAction(Center, true, true);
						break;
					case 7:
						break;
					case 8:
						textStep++;
						break;
					case 9:			// 멘트:튜토리얼이 끝났어요. 레벨별로 펼쳐지는 팡팡과일놀이를 즐겨보세요
						textStep++;
						break;
					case 10:		// 싱글
						break;
					default:
						break;
					}
					
					Script_SoundManager.Instance.Effect_MenuBtn();
				}
			}
			
			// Throws if the XML supplied fewer lines than textStep reaches.
			GUI.Label( rectTextDescript , dspTutor[textStep] , TutorStyle );
		}
		
		if( isTouch )
		{
			GUI.skin = btnTouch;
			// Invisible button over the highlighted fruit. Steps 2 to 5 each touch one fruit
			// (indices 0 to 3), advance stepStatus and move the target. Step 4 also hides the
			// message box and step 5 hides the target, leaving stepStatus at 6 for Update.
			if( GUI.Button( rectTouch , "" ) )
			{
				switch( stepStatus )
				{
				case 2:
					Script_SoundManager.Instance.Effect_SelectFruitPan();
					
					// Connect Server Tutorial Step ///////////////////////////////////////
					ConnectServer.Instance.ConnFteDate(33);		// FTE 33
					///////////////////////////////////////////////////////////////////////
					
					CameraPlay.TouchFruit(0);
					
					stepStatus++;
					textStep++;
					
					Vector2	Center = new Vector2(270,420);
					ViewTouchAction(Center, true, true);
					break;
				case 3:
					Script_SoundManager.Instance.Effect_SelectFruitPan();
					
					// Connect Server Tutorial Step ///////////////////////////////////////
					ConnectServer.Instance.ConnFteDate(34);		// FTE 34
					///////////////////////////////////////////////////////////////////////
					
					CameraPlay.TouchFruit(1);
					
					stepStatus++;
					textStep++;
					
					Vector2	Center2 = new Vector2(475,420);
					ViewTouchAction(Center2, true, true);
					break;
				case 4:
					Script_SoundManager.Instance.Effect_SelectFruitPan();
					
					// Connect Server Tutorial Step ///////////////////////////////////////
					ConnectServer.Instance.ConnFteDate(35);		// FTE 35
					///////////////////////////////////////////////////////////////////////
					
					CameraPlay.TouchFruit(2);
					
					stepStatus++;
					textStep++;
					
					Vector2	Center3 = new Vector2(270,420);
					ViewMsgBox(2, false, false);
					
					ViewTouchAction(Center3, true, true);
					break;
				case 5:
					Script_SoundManager.Instance.Effect_SelectFruitPan();
					
					// Connect Server Tutorial Step ///////////////////////////////////////
					ConnectServer.Instance.ConnFteDate(36);		// FTE 36
					///////////////////////////////////////////////////////////////////////
					
					CameraPlay.TouchFruit(3);
					
					stepStatus++;
					
					ViewTouchAction(Vector2.zero, false, false);
					break;
				case 6:
					break;
				case 7:
					break;
				default:
					break;
				}
			}
			
			if( isFinger )
			{
				// OnGUI can run more than once per frame, so this timer grows per GUI event.
				// (int)fRate % 2 swaps finger frames every whole unit; for example, fRate 3.4
				// gives frame 1.
				fRate += Time.deltaTime;
				int i = (int)fRate%2;
				
				Graphics.DrawTexture( rectFingerAction[i] , txTouchFinger[i] );
			}
		}
		
		// Scripted preview: even statusPreview values show the finger at a fruit, and the finger
		// block below moves to the odd value once its animation ends. Odd values touch that fruit
		// and advance again. 8 waits for StepPreView, 9 touches fruit 4, and 10 idles.
		if( bPreview )
		{
			switch( statusPreview )
			{
			case 0:
				Vector2	Center = new Vector2(480+190,420);
				// Called again on every event while at 0; it only repositions the finger rects and
				// sets isFinger, so repeating it reasserts the same state.
				ViewTouchActionForPreview(Center, true, true);
				break;
			case 1:
				CameraPlay.TouchFruit(0);
				
				statusPreview++;
				break;
			case 2:
				Center = new Vector2(270,420);
				ViewTouchActionForPreview(Center, true, true);
				break;
			case 3:
				CameraPlay.TouchFruit(1);
				
				statusPreview++;
				break;
			case 4:
				Vector2	Center2 = new Vector2(475,420);
				ViewTouchActionForPreview(Center2, true, true);
				break;
			case 5:
				CameraPlay.TouchFruit(2);
				
				statusPreview++;
				break;
			case 6:
				Vector2	Center3 = new Vector2(270,420);
				ViewTouchActionForPreview(Center3, true, true);
				break;
			case 7:
				statusPreview++;
				
				CameraPlay.TouchFruit(3);
				break;
			case 9:
				statusPreview++;
				CameraPlay.TouchFruit(4);
				
				break;	
			case 10:
				break;
			default:
				break;
			}
			
			if( isFinger )
			{
				// At 1.5 times deltaTime per event, frame 0 shows while fRate is below 1.0 and
				// frame 1 from 1.0 to 2.0. The cycle ends past 2.0, about 1.33 s at one event per
				// frame.
				fRate += 1.5f*Time.deltaTime;
				
				if( fRate > 2.0f )
				{
					// Ending the cycle plays the tap sound, zeroes fRate for the next fruit, and
					// clears isFinger so the following odd case runs once.
					Script_SoundManager.Instance.Effect_SelectFruitPan();
					fRate = 0;
					isFinger = false;
					statusPreview++;
				}
				else
				{
					int i = (int)fRate%2;
					
					Graphics.DrawTexture( rectFingerAction[i] , txTouchFinger[i] );
				}
			}
		}
	}
	
	public void StepPreView()
	{
		// Only sets the request; Update then starts the one-second delay that moves statusPreview
		// from 8 to 9.
		bDelayPreview = true;
	}
		
	public void EndPreview()
	{
		// Only sets the request; Update then starts DelayCompletePreview, which ends the preview a
		// second later.
		bEndPreview = true;
	}
	
	void ViewCharacter( bool bLeft , bool bView )
	{
		if( bView == false )
		{
			isChar = false;
			return;
		}
		
		if( bLeft )
		{
			// bLeft places the character near the left edge, otherwise at x 584 on the right.
			// Every call here passes false.
			rectWoman = new Rect( (24.0f-15)*screenDX , (336.0f-190)*screenDY , 289*screenDX , 500*screenDY );
		}
		else
		{
			rectWoman = new Rect( 584*screenDX , (336.0f-190)*screenDY , 369*screenDX , 495*screenDY );
		}
		txWoman  = Resources.Load("TutorChar/PineSmile_") as Texture;
		txCharClose = Resources.Load("TutorChar/PineSmile_close") as Texture;
		
		isChar = true;
	}
	
	void ViewMsgBox( int location , bool bView , bool bBtn )
	{
		if( bView == false )
		{
			isMsg = false;	return;
		}
		
		// Locations: 0 is bottom-left, 1 is bottom with x 169, and 2 is the top (y 2). Any other
		// value keeps the previous rects. Next sits at offset (485, 96) inside the box.
		switch( location )
		{
		case 0:
			rectText 			= new Rect( 2.0f*screenDX , (480.0f-2)*screenDY , 599*screenDX , 161*screenDY );
			rectNextBtn 		= new Rect( rectText.x+485*screenDX , rectText.y+96*screenDY , 105*screenDX , 61*screenDY );
			rectTextDescript 	= new Rect( 10.0f*screenDX , (480.0f+3)*screenDY , 589*screenDX , 151*screenDY );
			break;
		case 1:
			rectText 			= new Rect( 169.0f*screenDX , (480.0f-2)*screenDY , 599*screenDX , 161*screenDY );
			rectNextBtn 		= new Rect( rectText.x+485*screenDX , rectText.y+96*screenDY , 105*screenDX , 61*screenDY );
			rectTextDescript 	= new Rect( (170.0f+8)*screenDX , (480.0f+3)*screenDY , 589*screenDX , 151*screenDY );
			break;
		case 2:
			rectText 			= new Rect( 169.0f*screenDX , (480.0f-478)*screenDY , 599*screenDX , 161*screenDY );
			rectNextBtn 		= new Rect( rectText.x+485*screenDX , rectText.y+96*screenDY , 105*screenDX , 61*screenDY );
			rectTextDescript 	= new Rect( (170.0f+8)*screenDX , (480.0f-472)*screenDY , 589*screenDX , 151*screenDY );
			break;
		default:
			break;
		}
		txTextBg = Resources.Load("TutorChar/TutorTextBg") as Texture;
		
		// With bBtn false the box only shows text, and progress comes from the touch button.
		isMsg = true;		isBtn = bBtn;
	}
	
	void ViewTouchAction( Vector2 vCenter , bool bTouch , bool bFinger )
	{
		// The touch target is a 264-unit square centred on vCenter; for example, centre (670,420)
		// covers x 538–802 and y 288–552 before scaling. Finger frame 0 sits at (697,240), and
		// frame 1 starts at the centre.
		rectTouch 	= new Rect( (vCenter.x-132)*screenDX , (vCenter.y-132)*screenDY , 132*2*screenDX , 132*2*screenDY );
		rectFingerAction[0] = new Rect( (vCenter.x-132+159)*screenDX , (vCenter.y-132-48)*screenDY , 165*screenDX , 189*screenDY );
		rectFingerAction[1] = new Rect( (vCenter.x-0)*screenDX , (vCenter.y-0)*screenDY , 114*screenDX , 127*screenDY );
		
		isTouch  = bTouch;	isFinger = bFinger;
	}
	
	void ViewTouchActionForPreview( Vector2 vCenter , bool bTouch , bool bFinger )
	{
		// Same layout as ViewTouchAction but leaves isTouch alone, so the preview shows the finger
		// without a clickable target.
		rectTouch 	= new Rect( (vCenter.x-132)*screenDX , (vCenter.y-132)*screenDY , 132*2*screenDX , 132*2*screenDY );
		rectFingerAction[0] = new Rect( (vCenter.x-132+159)*screenDX , (vCenter.y-132-48)*screenDY , 165*screenDX , 189*screenDY );
		rectFingerAction[1] = new Rect( (vCenter.x-0)*screenDX , (vCenter.y-0)*screenDY , 114*screenDX , 127*screenDY );
		
		isFinger = bFinger;
	}
	
	void StartTutorial()
	{
		// Character on the right and the bottom message box with Next, while stepStatus and
		// textStep are still 0.
		ViewCharacter(false, true);
		ViewMsgBox(1, true, true);
	}
	
	void LoadXmlTutorial()
    {
		// The TextAsset for the current locale must exist, or bindata.text throws.
		string sFileTutorial = "StreamingAssets/TutorialXML_" + gameManager.instance.GetLocale();
		
        TextAsset bindata = Resources.Load(sFileTutorial) as TextAsset;
        XmlDocument TutorialXML = new XmlDocument();
		// Trim strips leading whitespace, which XmlDocument rejects before an XML declaration.
		TutorialXML.LoadXml(bindata.text.Trim());

        string text;
        foreach (XmlNode tutor_node in TutorialXML.SelectNodes("Tutorials/tutor"))
        {
            // Every tutor node needs an id attribute holding a 16-bit number; a missing or
            // non-numeric id throws.
            int step_id = Convert.ToInt16(tutor_node.Attributes.GetNamedItem("id").Value);

            // Only tutor 3's talks are kept, in document order, so index 0 is its first talk.
            if (step_id == 3)
            {
                foreach (XmlNode talks_node in tutor_node.SelectNodes("talks/talk"))
                {
                    text = talks_node.InnerText;
					dspTutor.Add( text );
                }
            }
        }
    }
}
