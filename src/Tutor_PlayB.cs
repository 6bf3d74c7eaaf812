/*
 * Runs a juice-serving tutorial inside one full-screen IMGUI window, driving the play camera and
 * the UI camera, then switches to a single-play scene. stepStatus is the single state counter: the
 * Next button and an invisible touch button in DoWindowTutor raise it. Update starts timed
 * coroutines at 6, 7, 8, 12, 13, 16 and 21, moving it on at once. Those coroutines and the touch
 * cases move fruit and guests, press and restore juice buttons, and reposition the character,
 * message box, arrow and finger hints. textStep picks the line shown from the locale XML.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class Tutor_PlayB : MonoBehaviour 
{
	// Tutorial j //
	
	float		screenDX, screenDY;
	
	public GUIStyle	TutorStyle;
	
	public GUISkin	btnNext, btnTouch;
	
	Rect		rectWoman, rectText, rectTextDescript, rectNextBtn, rectTouch, rectFinger, rectArrow, rectpop;
	
	Texture		txWoman, txCharClose;	bool	bCharClose;		float	fTimeChar;
				
	Texture		txTextBg, txArrow;
	
	/// <summary>
	/// Needs at least two frames. fRate is shared by the finger and the blinking arrow.
	/// </summary>
	public Texture[] txTouchFinger;		float fRate;
	
	/// <summary>
	/// Only increases and reaches 12, so tutor 10 in the XML needs at least 13 talk lines.
	/// </summary>
	int		textStep;
	
	bool	isChar, isMsg, isBtn, isArrow, isTouch, isFinger;
	
	int		stepStatus;
	
	List<string>	dspTutor = new List<string>();
	
	Script_NothingBG	nothingBg;		// default Scene Background Obj
	
	Script_PlayCamera_TutorB	CameraPlay;
	
	Script_UICamera_TutorB		CameraUI;
	
	void Awake()
	{
		nothingBg = GetComponent<Script_NothingBG>();
	}
	
	IEnumerator Start () 
	{
		screenDX = Screen.width/960.0f;		screenDY = 2*Screen.width/1920.0f;
		
		TutorStyle.font = gameManager.instance.m_localFont;
		TutorStyle.normal.textColor = new Color(1, 1, 1);
		TutorStyle.fontSize =(int)(Screen.height*18/480.0f);
		btnNext.label.font = gameManager.instance.m_localFont;
		btnNext.label.fontSize =(int)(Screen.height*18/480.0f);
		LoadXmlTutorial();
		
		// Every view flag starts false, so nothing is drawn and neither camera reference is read
		// until after this wait.
		yield return new WaitForSeconds(1.2f);
		
		nothingBg.guiDepth = 3;		nothingBg.bBg = true;
		
		CameraPlay = GameObject.Find("Camera_PLAY").GetComponent<Script_PlayCamera_TutorB>();
		CameraUI = GameObject.Find("Camera_UI").GetComponent<Script_UICamera_TutorB>();
		
		rectpop = new Rect( 0.0f*screenDX , 0.0f*screenDY , Screen.width , Screen.height );	// 팝업 사이즈
		
		StartTutorial();
	}
	
	void OnGUI ()
	{
		GUI.depth = 2;
		rectpop = GUI.Window (0, rectpop, DoWindowTutor, "", TutorStyle);
	}

	void Update ()
	{
		// 6, 7 and 8 are handled on three consecutive frames, so DelayComplete, DelayJuice and
		// DelayIndicate wait in parallel. Fruit 4 comes at about 1.0 s, the juice fill at 1.2 s
		// and the message with arrow at 1.5 s, leaving stepStatus at 9.
		if( stepStatus == 6 )
		{
			StartCoroutine("DelayComplete");
			
			stepStatus = 7;
		}
		else if( stepStatus == 7 )
		{
			StartCoroutine("DelayJuice");
			
			stepStatus = 8;
		}
		else if( stepStatus == 8 )
		{
			StartCoroutine("DelayIndicate");
			
			stepStatus = 9;
		}
		else if( stepStatus == 12 )
		{
			// 12 and 13 also chain on consecutive frames, so DelayYellow's hint (1.2 s) appears
			// about 0.3 s before DelayMoveGuest's move (1.5 s).
			StartCoroutine("DelayMoveGuest");
			
			stepStatus = 13;
		}
		else if( stepStatus == 13 )		// + 멘트 : 이 손님은 노란주스를 원하네요~
		{
			StartCoroutine("DelayYellow");
			
			stepStatus = 14;
		}
		else if( stepStatus == 16 )
		{
			StartCoroutine("DelayMoveGuest2");
			
			stepStatus = 17;		// 하트 젤리
		}
		
		else if( stepStatus == 21 )
		{
			StartCoroutine("DelayPlay");
			
			// Nothing reacts to 22, so the state machine stops here.
			stepStatus = 22;
		}
		
		// 캐릭터 눈감는 연출
		if( isChar )
		{
			// Blink cycle of 4.5 s: open for 4.0 s, closed for 0.5 s.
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
	}
	
	IEnumerator DelayComplete()
	{
		yield return new WaitForSeconds(1.0f);
		
		CameraPlay.TouchFruit(4);
	}
	
	IEnumerator DelayJuice()
	{
		yield return new WaitForSeconds(1.2f);
		
		CameraUI.FillJuiceForTutorial(1);
	}
	
	IEnumerator DelayIndicate()
	{
		yield return new WaitForSeconds(1.5f);
		
		// Top message box with Next; pressing it moves stepStatus from 9 to 10.
		ViewMsgBox(2, true, true);
		Vector2	vD = new Vector2(480+250, 120+270);
		ViewArrow(vD, true);
	}
	
	IEnumerator DelayMoveGuest()		// 처음 손님 잡을때 연출
	{
		yield return new WaitForSeconds(1.5f);
		
		CameraPlay.TouchFruit(11);		// 과일접시에 시간 체크해서 손님 옮겨다주기 + 주스 한병 채워주기
	}
	
	IEnumerator DelayYellow()			// 처음 손님 잡을때 연출
	{
		yield return new WaitForSeconds(1.2f);
		
		Vector2	vD = new Vector2(480+250, 120+270);
		ViewArrow(vD, true);
		
		vD = new Vector2(230+230, 280+290);
		ViewTouch(vD, true, true);
	}
	
	IEnumerator DelayMoveGuest2()		// 처음 손님 잡을때 연출
	{
		yield return new WaitForSeconds(1.5f);
		
		CameraPlay.TouchFruit(13);		// 하트젤리 과일접시 옮기기
	}
	
	IEnumerator DelayPlay()
	{
		gameManager.instance._nowOnPopup = false;
		gameManager.instance._nowTutorIng = false;
		// The tutorial flags and step are set at once; only the scene load waits a second.
		gameManager.instance._nowTutorStep = 110;
		
		gameManager.instance._MyExpOld = gameManager.instance._MyExp;	// energy
		
		gameManager.instance.SetStatusScene(8);
		gameManager.instance._IsMulGameMode = false;
		
		gameManager.instance._GameLevel = 3;
		
		yield return new WaitForSeconds(1.0f);
		
		Application.LoadLevel("SC_Play_Single");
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
					// Raised before the switch. At 1 the box moves to the top, and at 2 the
					// character hides and the fruit taps begin at (670,420). At 10 and 19 the Next
					// button is dropped and the target points at juice, with 19 also pressing UI
					// juice button 3. 18 only advances the text, and 21 is left for Update.
					stepStatus++;
					
					switch( stepStatus )
					{
					case 1:
						textStep++;		ViewMsgBox(2, true, true);
						break;
					case 2:
						textStep++;
						
						ViewMsgBox(2, true, false);
						ViewCharacter(false, false);
						
						Vector2	Center = new Vector2(480+190,420);
						ViewTouch(Center, true, true);
						break;
					case 10:
						textStep++;
						
						ViewMsgBox(2, true, false);
						
						Vector2	vD = new Vector2(275, 280+290);
						ViewTouch(vD, true, true);
						break;
					case 18:
						textStep++;
						break;
					case 19:
						textStep++;
						
						ViewMsgBox(2, true, false);
						
						Vector2	vD2 = new Vector2(650, 280+290);
						ViewTouch(vD2, true, true);
						
						CameraUI.TouchJuiceBtnForTutorial(3);
						break;
					case 21:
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
			if( GUI.Button( rectTouch , "" ) )
			{
				// Cases 2–5 tap fruits 0–3. Steps 10/11 and 14/15 pair a press and restore of UI
				// juice buttons 1 and 2, ending in TouchFruit 10 or 12 and hiding the arrow. Step
				// 19 restores button 3 and brings back Next.
				switch( stepStatus )
				{
				case 2:
					CameraPlay.TouchFruit(0);
					
					stepStatus++;
					textStep++;
							
					Vector2	Center = new Vector2(270,420);
					ViewTouch(Center, true, true);
					break;
				case 3:
					CameraPlay.TouchFruit(1);
					stepStatus++;
					textStep++;
					
					Vector2	Center2 = new Vector2(475,420);
					ViewTouch(Center2, true, true);
					break;
				case 4:
					CameraPlay.TouchFruit(2);
					
					stepStatus++;
					textStep++;
					
					Vector2	Center3 = new Vector2(270,420);
					ViewMsgBox(2, false, false);
					
					ViewTouch(Center3, true, true);
					break;
				case 5:
					CameraPlay.TouchFruit(3);
					
					stepStatus++;
					
					ViewTouch(Vector2.zero, false, false);
					break;
				case 10:
					CameraUI.TouchJuiceBtnForTutorial(1);
					
					Vector2	vD = new Vector2(860, 550);
					ViewTouch(vD, true, true);
					
					stepStatus++;
					textStep++;
					break;
				case 11:
					CameraUI.RestoreJuiceBtnForTutorial(1);
					
					ViewTouch(Vector2.zero, false, false);
					
					CameraPlay.TouchFruit(10);
					ViewArrow(Vector2.zero, false);
					
					stepStatus++;
					textStep++;
					break;
				case 14:
					CameraUI.TouchJuiceBtnForTutorial(2);
					
					Vector2	vD2 = new Vector2(860, 550);
					ViewTouch(vD2, true, true);
					
					stepStatus++;
					break;
				case 15:
					CameraUI.RestoreJuiceBtnForTutorial(2);
					
					ViewTouch(Vector2.zero, false, false);
					
					CameraPlay.TouchFruit(12);
					ViewArrow(Vector2.zero, false);
					ViewMsgBox(2, true, true);
					stepStatus++;
					textStep++;
					break;
				case 19:
					CameraUI.RestoreJuiceBtnForTutorial(3);
					
					ViewTouch(Vector2.zero, false, false);
					
					ViewMsgBox(2, true, true);
					stepStatus++;
					textStep++;
					break;
				default:
					break;
				}
			}
			
			if( isFinger )
			{
				// Advances 2 per second of deltaTime per GUI event, so the two frames alternate
				// about every half second; both draw into the same rectFinger.
				fRate += 2*Time.deltaTime;
	
				int i = (int)fRate%2;

				Graphics.DrawTexture( rectFinger , txTouchFinger[i] );
			}
		}
		
		if( isArrow )
		{
			// Shares fRate with the finger, so with both visible the timer runs twice as fast. The
			// arrow shows only while i is 0, so it blinks, and it uses the left half of its
			// texture (source x 0–0.5).
			fRate += 2*Time.deltaTime;
			
			int i = (int)fRate%2;
			
			if( i == 0 )	Graphics.DrawTexture( rectArrow , txArrow, new Rect(0,0,0.5f,1) , 0,0,0,0 );
		}
	}
	
	void ViewCharacter( bool bLeft , bool bView )
	{
		if( bView == false )
		{
			isChar = false;		return;		
		}
		
		if( bLeft )
		{
			// Negative width: the rect extends leftward from x 378 to x 9 base units.
			rectWoman = new Rect( (24.0f+354)*screenDX , (336.0f-190)*screenDY , -369*screenDX , 495*screenDY );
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
			isMsg = false;		return;
		}
		
		// 0 is bottom-left, 1 is bottom at x 169, and 2 is the top; other values keep the previous
		// rects.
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
		
		isMsg = true;		isBtn = bBtn;
	}
	
	void ViewTouch( Vector2 vCenter , bool bTouch , bool bFinger )
	{
		// 264-unit touch square centred on vCenter; for example, (860,550) spans x 728–992 in base
		// units. The finger starts at the centre.
		rectTouch 	= new Rect( (vCenter.x-132)*screenDX , (vCenter.y-132)*screenDY , 132*2*screenDX , 132*2*screenDY );
		rectFinger 	= new Rect( (vCenter.x-0)*screenDX , (vCenter.y-0)*screenDY , 114*screenDX , 127*screenDY );
		
		isTouch  = bTouch;	isFinger = bFinger;
	}
	
	void ViewArrow( Vector2 vStart , bool bOn )
	{
		// Loaded on every call, even when hiding; with bOn false the rect is still set but not
		// drawn.
		txArrow = Resources.Load("TutorChar/TutorArrowSet") as Texture;
		
		rectArrow 	= new Rect( vStart.x*screenDX , vStart.y*screenDY , 108*screenDX , 93*screenDY );
		
		isArrow = bOn;
	}
	
	void StartTutorial()
	{
		// Character on the left and the bottom message box with Next.
		ViewCharacter(true, true);
		ViewMsgBox(1, true, true);
	}
	
	void LoadXmlTutorial()
    {
		string sFileTutorial = "StreamingAssets/TutorialXML_" + gameManager.instance.GetLocale();
		
        // The locale's TextAsset must exist or bindata.text throws; Trim strips leading whitespace
        // that XmlDocument rejects before a declaration.
        TextAsset bindata = Resources.Load(sFileTutorial) as TextAsset;
        XmlDocument TutorialXML = new XmlDocument();
		TutorialXML.LoadXml(bindata.text.Trim());

        string text;
        foreach (XmlNode tutor_node in TutorialXML.SelectNodes("Tutorials/tutor"))
        {
            // Each tutor node needs a numeric 16-bit id attribute, or this throws.
            int step_id = Convert.ToInt16(tutor_node.Attributes.GetNamedItem("id").Value);

            // Keeps only tutor 10's talks, in document order.
            if (step_id == 10)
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
