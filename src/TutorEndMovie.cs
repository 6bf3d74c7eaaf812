/*
 * Plays a scripted tutorial ending in immediate-mode GUI. A talking character shows five intro
 * lines that slide in, hold and slide out. A strip of screenshot panels with captions then pans
 * past, and five closing lines slide through and fade out before tutorial progress is saved and
 * server calls are made. Update advances three counters in turn (statusFirstMsg, then
 * statusContents, then statusEndMsg), and each stage starts the next by setting its first value;
 * OnGUI reads the same counters to decide what to draw. The intro and closing text share one
 * timer, one pair of position fields and the same five rectangles, which works because the intro
 * ends before the closing text begins.
 */
using UnityEngine;
using System;
using System.Xml;

public class TutorEndMovie : MonoBehaviour {

	/// <summary>
	/// Horizontal scale from the 960-wide reference layout to the real screen; every x and width in
	/// this class is a reference value multiplied by it.
	/// </summary>
	private float screenDX;
	/// <summary>
	/// Also derived from the screen width: 2*w/1920 equals w/960, so it always matches screenDX (a
	/// 1920-wide screen gives 2 for both). Heights are laid out against a 640-unit reference, as
	/// the frame in DrawBack shows.
	/// </summary>
	private float screenDY;
	public GUIStyle styleMsg;

	
	/// <summary>
	/// Intro step: 0 is a pause, 1-5 slide rows in, 6 holds, 7-11 slide rows out, 12 hands off, and
	/// 13 matches no case in any switch, so the intro stays finished.
	/// </summary>
	private int statusFirstMsg;			// 스테이터스를 받는다
	/// <summary>
	/// Closing step, mirroring the intro. It stays -1, matching no case, until statusContents step
	/// 9 sets it to 0; 13 is the resting value after the one-time server calls in step 12.
	/// </summary>
	private int statusEndMsg	= -1;	// 스테이터스를 받는다
	/// <summary>
	/// Strip step: 0 before the strip starts, odd values 1-9 are 1.2 s pauses, even values 2-8 are
	/// pans, and 10 is the resting value.
	/// </summary>
	private int statusContents;			// 스테이터스를 받는다

	
	// 게임 시작
	private float fPineLip;
	private Texture[] txPine		= new Texture[2];
	
	private Texture txRoundBg;
	private Texture txMsgBg;
	private Texture[] txFrameBg	= new Texture[3];
	private Texture[] txContents	= new Texture[6];
	/// <summary>
	/// Strip x offsets in reference units. Neighbouring values differ by 764, the panel pitch in
	/// DrawFullContents, so each pan moves the strip exactly one panel. Update uses indices 0 to 4.
	/// </summary>
	private float[] fConstX			= new float[8] {-666, -1430, -2194, -2958, -3722, -4486, -5250, -6014};
	
	
	private string[] strFirstMsg	= new string[5];	// 게임초기 텍스트
	private string[] strEndMsg		= new string[5];
	private string[] strContents	= new string[5];	// 영상중 메세지
	private Rect rContents			= new Rect();
	private Rect[] rMessage			= new Rect[5];
	/// <summary>
	/// Message x positions: 960 is the start at the reference right edge, 162 is the resting x
	/// after a 798-unit slide-in, and -500 is the parking x after slide-out. With a 415-wide row, a
	/// label parked there ends at -85, left of the screen.
	/// </summary>
	private float[] fConstMsgX		= new float[3] {960, 162, -500};
	private Texture txContentsMsgBg;
	private float fLocX;
	/// <summary>
	/// Start x of the pan in progress; fLocX is computed from it each frame and snapped to the next
	/// fConstX entry when the pan ends.
	/// </summary>
	private float fLocXBefore;
	private float fMsgLocX;
	/// <summary>
	/// Start x of the row slide in progress; Update resets it to 960 or 162 before each new row.
	/// </summary>
	private float fMsgLocXBefore;
	private float fTimeContents;
	/// <summary>
	/// Timer shared by the intro and closing sequences; each step resets it to 0 when it advances.
	/// </summary>
	private float fTimeFirstMsg;
	/// <summary>
	/// Alpha of the character and message box during the closing fade; it starts at 1 and only
	/// falls in closing step 11.
	/// </summary>
	private float fFade		= 1;
	// Use this for initialization
	void Awake ()
	{
		screenDX	= Screen.width / 960.0f;
		screenDY	= 2*Screen.width / 1920.0f;
	}
	
	void Destroy()
	{
		// Asks Unity to release loaded assets that nothing references any more.
		Resources.UnloadUnusedAssets();
	}
	void Start ()
	{
		// Marks the tutorial as running; closing step 12 sets it back to false.
		gameManager.instance._nowTutorIng	= true;
		
		styleMsg.font = gameManager.instance.m_localFont;
		styleMsg.normal.textColor=new Color(255.0f/255.0f, 255.0f/255.0f, 0.0f/255.0f, 1.0f);
		// Font size follows screen height at 23 per 480 rows; a 720-tall screen gives 34.5, cast
		// to 34.
		styleMsg.fontSize = (int) (Screen.height * 23.0f/480.0f);
		
		txPine[0]		= (Texture)Resources.Load("NetGame/char_tutor01");
		txPine[1]		= (Texture)Resources.Load("NetGame/char_tutor03");
		
		txRoundBg		= (Texture)Resources.Load("TutorEnd/bg_rainbow_50per");
		txMsgBg		= (Texture)Resources.Load("TutorEnd/bg_tutortxtbox2");
		txFrameBg[0]	= (Texture)Resources.Load("TutorEnd/box_tutor_top");
		txFrameBg[1]	= (Texture)Resources.Load("TutorEnd/box_tutor_middle");
		txFrameBg[2]	= (Texture)Resources.Load("TutorEnd/box_tutor_bottom");
		
		txContentsMsgBg		= (Texture)Resources.Load("TutorEnd/tutormoviebg");
		txContents[0]	= (Texture)Resources.Load("TutorEnd/shot_00");
		txContents[1]	= (Texture)Resources.Load("TutorEnd/shot_01");
		txContents[2]	= (Texture)Resources.Load("TutorEnd/shot_02");
		txContents[3]	= (Texture)Resources.Load("TutorEnd/shot_03");
		txContents[4]	= (Texture)Resources.Load("TutorEnd/shot_04");
		txContents[5]	= (Texture)Resources.Load("TutorEnd/shot_05");
		
		// Fills the three string arrays that OnGUI draws, so it must run before the first frame is
		// drawn.
		LoadXmlTutorialMovie();
		
		// Places all five rows at x=960, ready for intro step 1.
		ResetRectMessage();
		
		fMsgLocXBefore	= fConstMsgX[0] * screenDX;
		fMsgLocX		= fMsgLocXBefore;
		
		fLocXBefore	= fConstX[0] * screenDX;
		fLocX		= fConstX[0] * screenDX;
		// 5348 is 7 * 764, wide enough for the seven panels DrawFullContents lays out.
		rContents	= new Rect(fLocX, 0*screenDY, 5348 * screenDX, 640*screenDY);
		Script_SoundManager.Instance.PLay_BGM_GameplaySgl();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The mouth moves only while a line is sliding in or waiting to slide: not during intro
		// steps 6-11, not during strip pauses at step 1, and not once the closing reaches step 6.
		if(statusFirstMsg < 6 || statusFirstMsg > 11)
		{
			if(statusContents != 1 && statusEndMsg != 12)
			{
				if(statusEndMsg < 6)
					fPineLip	+= 6 * Time.deltaTime;
			}

		}

		// 시작시 실행 되는 내용
		switch(statusFirstMsg)
		{
			// One-second pause before the first row moves.
			case 0:
			{
				fTimeFirstMsg += Time.deltaTime;
				if(fTimeFirstMsg	> 1.0f)
				{
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			// Slides row 0 in. The timer rises 5 per second, so the slide takes about 0.2 s, and x
			// = start - 798*t: 960 at t=0 and 162 at t=1. The last frame can push t past 1, so the
			// row is snapped to exactly 162 before the start is reset to 960 for the next row.
			case 1:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX		= fMsgLocXBefore - (798 * screenDX * fTimeFirstMsg);
				rMessage[0]	= new Rect(fMsgLocX, rMessage[0].y, rMessage[0].width, rMessage[0].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[0]		= new Rect(fMsgLocX, rMessage[0].y, rMessage[0].width, rMessage[0].height);
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			// Same slide for row 1; steps 3, 4 and 5 repeat it for rows 2, 3 and 4.
			case 2:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (798 * screenDX * fTimeFirstMsg);
				rMessage[1]	= new Rect(fMsgLocX, rMessage[1].y, rMessage[1].width, rMessage[1].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[1]	= new Rect(fMsgLocX, rMessage[1].y, rMessage[1].width, rMessage[1].height);
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			case 3:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (798 * screenDX * fTimeFirstMsg);
				rMessage[2]	= new Rect(fMsgLocX, rMessage[2].y, rMessage[2].width, rMessage[2].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[2]	= new Rect(fMsgLocX, rMessage[2].y, rMessage[2].width, rMessage[2].height);
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			case 4:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (798 * screenDX * fTimeFirstMsg);
				rMessage[3]	= new Rect(fMsgLocX, rMessage[3].y, rMessage[3].width, rMessage[3].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[3]	= new Rect(fMsgLocX, rMessage[3].y, rMessage[3].width, rMessage[3].height);
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			case 5:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (798 * screenDX * fTimeFirstMsg);
				rMessage[4]	= new Rect(fMsgLocX, rMessage[4].y, rMessage[4].width, rMessage[4].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[4]	= new Rect(fMsgLocX, rMessage[4].y, rMessage[4].width, rMessage[4].height);
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			// Holds all five rows at rest for 2 s, then sets the slide start to 162 for the exits.
			case 6:
			{
				fTimeFirstMsg += Time.deltaTime;
				if(fTimeFirstMsg	> 2.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			// Slides row 0 out: x = 162 - 500*t reaches -338 at t=1, then snaps to -500 so the row
			// is fully off screen. The start resets to 162 for the next row.
			case 7:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (500 * screenDX * fTimeFirstMsg);
				rMessage[0]	= new Rect(fMsgLocX, rMessage[0].y, rMessage[0].width, rMessage[0].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[2] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[0]	= new Rect(fMsgLocX, rMessage[0].y, rMessage[0].width, rMessage[0].height);
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			// Steps 8 to 11 repeat the exit for rows 1 to 4.
			case 8:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (500 * screenDX * fTimeFirstMsg);
				rMessage[1]	= new Rect(fMsgLocX, rMessage[1].y, rMessage[1].width, rMessage[1].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[2] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[1]	= new Rect(fMsgLocX, rMessage[1].y, rMessage[1].width, rMessage[1].height);
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			case 9:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (500 * screenDX * fTimeFirstMsg);
				rMessage[2]	= new Rect(fMsgLocX, rMessage[2].y, rMessage[2].width, rMessage[2].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[2] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[2]	= new Rect(fMsgLocX, rMessage[2].y, rMessage[2].width, rMessage[2].height);
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			case 10:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (500 * screenDX * fTimeFirstMsg);
				rMessage[3]	= new Rect(fMsgLocX, rMessage[3].y, rMessage[3].width, rMessage[3].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[2] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[3]	= new Rect(fMsgLocX, rMessage[3].y, rMessage[3].width, rMessage[3].height);
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			case 11:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (500 * screenDX * fTimeFirstMsg);
				rMessage[4]	= new Rect(fMsgLocX, rMessage[4].y, rMessage[4].width, rMessage[4].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[2] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[4]	= new Rect(fMsgLocX, rMessage[4].y, rMessage[4].width, rMessage[4].height);
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusFirstMsg++;
				}
				break;
			}
			// Runs for one frame. It moves the rows back to x=960 so the closing sequence can
			// reuse them, starts the strip, and leaves the intro at 13.
			case 12:
			{
				ResetRectMessage();
				fTimeFirstMsg	= 0;
				statusContents = 1;
				statusFirstMsg++;
				break;
			}
			default: break;
		}
		
		// 오프닝 설명
		switch(statusContents)
		{
			// 시작 프레임에 딜레이 작동
			case 1:
			{
				// 1.2 s pause on the first panel before the first pan.
				fTimeContents	+= Time.deltaTime;
				if(fTimeContents	> 1.2f)
				{
					fTimeContents	= 0;
					statusContents++;
				}
				break;
			}
			// 오프닝 영상 1부터 2로 이동
			case 2:
			{
				// Pans the strip left by 764*t over about 0.2 s: from -666, x reaches -1430, which
				// equals fConstX[1]. The snap removes any overshoot from the last frame.
				fTimeContents += 5 * Time.deltaTime;
				
				fLocX = fLocXBefore - (764 * screenDX * fTimeContents);
				rContents	= new Rect(fLocX, 0*screenDY, 5348 * screenDX, 640*screenDY);
				
				if(fTimeContents	> 1.0f)
				{
					fLocXBefore = fConstX[1] * screenDX;
					fLocX		= fLocXBefore;
					rContents	= new Rect(fLocX, 0*screenDY, 5348 * screenDX, 640*screenDY);
					
					fTimeContents	= 0;
					statusContents++;
				}
				break;
			}
			// 딜레이
			case 3:
			{
				fTimeContents	+= Time.deltaTime;
				if(fTimeContents	> 1.2f)
				{
					fTimeContents	= 0;
					statusContents++;
				}
				break;
			}
			// 오프닝 영상 2부터 3으로 이동
			case 4:
			{
				// Steps 4, 6 and 8 repeat the pan, snapping to fConstX[2], fConstX[3] and
				// fConstX[4].
				fTimeContents += 5 * Time.deltaTime;
				
				fLocX = fLocXBefore - (764 * screenDX * fTimeContents);
				rContents	= new Rect(fLocX, 0*screenDY, 5348 * screenDX, 640*screenDY);
				
				if(fTimeContents	> 1.0f)
				{
					fLocXBefore = fConstX[2] * screenDX;
					fLocX		= fLocXBefore;
					rContents	= new Rect(fLocX, 0*screenDY, 5348 * screenDX, 640*screenDY);
					
					fTimeContents	= 0;
					
					statusContents++;
				}
				break;
			}
			// 딜레이
			case 5:
			{
				fTimeContents	+= Time.deltaTime;
				if(fTimeContents	> 1.2f)
				{
					fTimeContents	= 0;
					statusContents++;
				}
				break;
			}
			// 오프닝 영상 3부터 4으로 이동
			case 6:
			{
				fTimeContents += 5 * Time.deltaTime;
				
				fLocX = fLocXBefore - (764 * screenDX * fTimeContents);
				rContents	= new Rect(fLocX, 0*screenDY, 5348 * screenDX, 640*screenDY);
				
				if(fTimeContents	> 1.0f)
				{
					fLocXBefore = fConstX[3] * screenDX;
					fLocX		= fLocXBefore;
					rContents	= new Rect(fLocX, 0*screenDY, 5348 * screenDX, 640*screenDY);
					
					fTimeContents	= 0;
					statusContents++;
				}
				break;
			}
			// 딜레이
			case 7:
			{
				fTimeContents	+= Time.deltaTime;
				if(fTimeContents	> 1.2f)
				{
					fTimeContents	= 0;
					statusContents++;
				}
				break;
			}
			// 오프닝 영상 4부터 5으로 이동
			case 8:
			{
				fTimeContents += 5 * Time.deltaTime;
				
				fLocX = fLocXBefore - (764 * screenDX * fTimeContents);
				rContents	= new Rect(fLocX, 0*screenDY, 5348 * screenDX, 640*screenDY);
				
				if(fTimeContents	> 1.0f)
				{
					fLocXBefore = fConstX[4] * screenDX;
					fLocX		= fLocXBefore;
					rContents	= new Rect(fLocX, 0*screenDY, 5348 * screenDX, 640*screenDY);
					
					fTimeContents	= 0;
					statusContents++;
				}
				break;
			}
			// 딜레이
			case 9:
			{
				// The last pause also prepares the closing text: the slide start goes back to 960,
				// the shared timer is cleared, and statusEndMsg leaves -1. Step 10 then does
				// nothing, and DrawContents and DrawMsgBox switch back to the full-screen view.
				fTimeContents	+= Time.deltaTime;
				if(fTimeContents	> 1.2f)
				{
					fTimeContents	= 0;
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					statusEndMsg = 0;
					fTimeFirstMsg	= 0;
					
					statusContents++;
				}
				break;
			}
			case 10:{	break;}
			default: break;

		}
		
		
		
		// 종료 
		switch(statusEndMsg)
		{
			// Half-second pause before the closing rows start, shorter than the intro's one
			// second.
			case 0:
			{
				fTimeFirstMsg += Time.deltaTime;
				if(fTimeFirstMsg	> 0.5f)
				{
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			// Steps 1 to 11 repeat the intro's slide-in, hold and slide-out on the same rows and
			// fields.
			case 1:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX		= fMsgLocXBefore - (798 * screenDX * fTimeFirstMsg);
				rMessage[0]	= new Rect(fMsgLocX, rMessage[0].y, rMessage[0].width, rMessage[0].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[0]		= new Rect(fMsgLocX, rMessage[0].y, rMessage[0].width, rMessage[0].height);
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 2:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (798 * screenDX * fTimeFirstMsg);
				rMessage[1]	= new Rect(fMsgLocX, rMessage[1].y, rMessage[1].width, rMessage[1].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[1]	= new Rect(fMsgLocX, rMessage[1].y, rMessage[1].width, rMessage[1].height);
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 3:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (798 * screenDX * fTimeFirstMsg);
				rMessage[2]	= new Rect(fMsgLocX, rMessage[2].y, rMessage[2].width, rMessage[2].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[2]	= new Rect(fMsgLocX, rMessage[2].y, rMessage[2].width, rMessage[2].height);
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 4:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (798 * screenDX * fTimeFirstMsg);
				rMessage[3]	= new Rect(fMsgLocX, rMessage[3].y, rMessage[3].width, rMessage[3].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[3]	= new Rect(fMsgLocX, rMessage[3].y, rMessage[3].width, rMessage[3].height);
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 5:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (798 * screenDX * fTimeFirstMsg);
				rMessage[4]	= new Rect(fMsgLocX, rMessage[4].y, rMessage[4].width, rMessage[4].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[4]	= new Rect(fMsgLocX, rMessage[4].y, rMessage[4].width, rMessage[4].height);
					fMsgLocXBefore	= fConstMsgX[0] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 6:
			{
				fTimeFirstMsg += Time.deltaTime;
				if(fTimeFirstMsg	> 2.0f)
				{
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 7:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (500 * screenDX * fTimeFirstMsg);
				rMessage[0]	= new Rect(fMsgLocX, rMessage[0].y, rMessage[0].width, rMessage[0].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[2] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[0]	= new Rect(fMsgLocX, rMessage[0].y, rMessage[0].width, rMessage[0].height);
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 8:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (500 * screenDX * fTimeFirstMsg);
				rMessage[1]	= new Rect(fMsgLocX, rMessage[1].y, rMessage[1].width, rMessage[1].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[2] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[1]	= new Rect(fMsgLocX, rMessage[1].y, rMessage[1].width, rMessage[1].height);
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 9:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (500 * screenDX * fTimeFirstMsg);
				rMessage[2]	= new Rect(fMsgLocX, rMessage[2].y, rMessage[2].width, rMessage[2].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[2] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[2]	= new Rect(fMsgLocX, rMessage[2].y, rMessage[2].width, rMessage[2].height);
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 10:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (500 * screenDX * fTimeFirstMsg);
				rMessage[3]	= new Rect(fMsgLocX, rMessage[3].y, rMessage[3].width, rMessage[3].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[2] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[3]	= new Rect(fMsgLocX, rMessage[3].y, rMessage[3].width, rMessage[3].height);
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 11:
			{
				fTimeFirstMsg +=  5 * Time.deltaTime;
				// Fades at 5 per second alongside the last exit, so alpha goes from 1 to about 0
				// in roughly 0.2 s. The last frame can take it slightly below 0.
				fFade -= 5*Time.deltaTime;
				
				fMsgLocX = fMsgLocXBefore - (500 * screenDX * fTimeFirstMsg);
				rMessage[4]	= new Rect(fMsgLocX, rMessage[4].y, rMessage[4].width, rMessage[4].height);
				
				if(fTimeFirstMsg	> 1.0f)
				{
					fMsgLocXBefore	= fConstMsgX[2] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					rMessage[4]	= new Rect(fMsgLocX, rMessage[4].y, rMessage[4].width, rMessage[4].height);
					fMsgLocXBefore	= fConstMsgX[1] * screenDX;
					fMsgLocX		= fMsgLocXBefore;
					
					fTimeFirstMsg	= 0;
					statusEndMsg++;
				}
				break;
			}
			case 12:
			{
				// Runs once, because the step then becomes 13. It calls the server with 60, stores
				// tutorial step 32 in the game manager and in PlayerPrefs under "TutorStep",
				// records scene status 12, clears the tutoring flag, and calls ConnCompetition.
				ConnectServer.Instance.ConnFteDate(60);
				gameManager.instance._nowTutorStep		= 32;
				PlayerPrefs.SetInt("TutorStep", gameManager.instance._nowTutorStep);
				gameManager.instance.SetStatusOldScene(12);
				
				gameManager.instance._nowTutorIng	= false;
				ConnectServer.Instance.ConnCompetition();
				fTimeFirstMsg	= 0;
				statusEndMsg++;
				break;
			}
			default: break;
		}
	}

	void OnGUI()
	{
		// GUI.depth sets the order in which this OnGUI is drawn relative to other scripts' OnGUI.
		GUI.depth = 2;
		
		// Each later call draws over the earlier ones: strip, frame, character, then the message
		// box.
		DrawContents();
		
		DrawBack();
		
		DrawPineApple();
		
		DrawMsgBox();
	}
	
	// 설명 영상 부분
	void DrawContents()
	{
		// 시작 영상
		switch(statusContents)
		{
			// Outside the strip steps, a single full-screen shot_00 serves as the backdrop, both
			// before the pans and after them.
			case 0:
				Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txContents[0]);
				break;
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				DrawFullContents();			
				break;
			case 10:
				Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txContents[0]);
				break;
			default: break;
		}
	}
	
	void DrawMsgBox()
	{
		// The box and text appear only while the strip is not shown, so they never cover the
		// panels.
		if(statusContents == 0 || statusContents == 10)
		{
			switch(statusEndMsg)
			{
				case 11:
				case 12:
				case 13:
					// Closing steps 11-13 draw the box with alpha fFade. A 0.5 grey tint leaves
					// the texture colours unchanged, so only transparency varies.
					Graphics.DrawTexture(new Rect(133 * screenDX, 199 * screenDY, 460 * screenDX, 306*screenDY ), txMsgBg, new Rect(0,0,1,1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, fFade));
					break;
				default	:
					Graphics.DrawTexture(new Rect(133 * screenDX, 199 * screenDY, 460 * screenDX, 306*screenDY ), txMsgBg);
					break;
			}
			
			// Intro labels are drawn only while the intro runs (steps 0-11). During that time
			// statusEndMsg is -1, so the end-label switch draws nothing, and the two label sets
			// never share the rows.
			switch(statusFirstMsg)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
				{
					GUI.Label(rMessage[0], strFirstMsg[0], styleMsg);
					GUI.Label(rMessage[1], strFirstMsg[1], styleMsg);
					GUI.Label(rMessage[2], strFirstMsg[2], styleMsg);
					GUI.Label(rMessage[3], strFirstMsg[3], styleMsg);
					GUI.Label(rMessage[4], strFirstMsg[4], styleMsg);
					break;
				}
				default: break;
			}
			// Closing labels stop after step 12, so at 13 only the faded box and character remain.
			switch(statusEndMsg)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				{
					GUI.Label(rMessage[0], strEndMsg[0], styleMsg);
					GUI.Label(rMessage[1], strEndMsg[1], styleMsg);
					GUI.Label(rMessage[2], strEndMsg[2], styleMsg);
					GUI.Label(rMessage[3], strEndMsg[3], styleMsg);
					GUI.Label(rMessage[4], strEndMsg[4], styleMsg);
					break;
				}
				default: break;
				
			}
		}
	}
	
	void DrawBack()
	{
		// A 21-unit border on each side: the right strip starts at 939 (939+21=960) and the bottom
		// at 619 (619+21=640).
		Graphics.DrawTexture(new Rect(0, 0 ,    21*screenDX, Screen.height), txFrameBg[1]);
		Graphics.DrawTexture(new Rect(0, 0 ,    Screen.width, 21*screenDY), txFrameBg[0]);
		Graphics.DrawTexture(new Rect(939 * screenDX, 0 ,    21*screenDX, Screen.height), txFrameBg[1]);
		Graphics.DrawTexture(new Rect(0, 619 * screenDY,    Screen.width, 21*screenDY), txFrameBg[2]);
		// A 336-unit square behind the character, starting at y=305 and reaching the bottom edge.
		Graphics.DrawTexture(new Rect(0 , 305 * screenDY,    336 * screenDX, 336 * screenDY), txRoundBg);
	}
	
	void DrawPineApple()
	{
		switch(statusEndMsg)
		{
			case 11:
			case 12:
			case 13:
			{
				// A negative width makes the rect run leftward from x=204 to 3 and draws the image
				// mirrored. During the closing fade only the closed-mouth frame 0 is shown, with
				// alpha fFade.
				Graphics.DrawTexture(new Rect(204 * screenDX, 368 * screenDY, -201 * screenDX, 268*screenDY ), txPine[0], new Rect(0,0,1,1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, fFade));
				break;
			}
			default	:
			{
				// The mouth frame alternates with the integer part of fPineLip: 2.4 gives 0 and
				// 3.1 gives 1, about 6 switches per second.
				int nMouthState = (int)fPineLip % 2;
				Graphics.DrawTexture(new Rect(204 * screenDX, 368 * screenDY, -201 * screenDX, 268*screenDY ), txPine[nMouthState]);
				break;
			}
		}
	}
	
	void DrawFullContents()
	{
		// Sets the caption colour again each time the strip is drawn, keeping captions yellow.
		styleMsg.normal.textColor=new Color(255/255.0f, 255/255.0f, 0/255.0f, 1.0f);
		
		Graphics.DrawTexture(rContents, txContentsMsgBg);
		
		// Panels sit at multiples of 764 inside the group opened on rContents, with each caption
		// 260 units in from its panel's left edge. Captions 0-4 belong to shots 1-5, and shot_00
		// appears again as the seventh panel.
		GUI.BeginGroup(rContents);
				Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, 764 * screenDX, 509*screenDY), txContents[0]);
				Graphics.DrawTexture(new Rect(764*screenDX, 0*screenDY, 764 * screenDX, 509*screenDY), txContents[1]);
				GUI.Label(new Rect(1024*screenDX, 517*screenDY, 507 * screenDX, 95*screenDY), strContents[0], styleMsg);
				
				Graphics.DrawTexture(new Rect(1528*screenDX, 0*screenDY, 764 * screenDX, 509*screenDY), txContents[2]);
				GUI.Label(new Rect(1788*screenDX, 517*screenDY, 507 * screenDX, 95*screenDY), strContents[1], styleMsg);
				
				
				Graphics.DrawTexture(new Rect(2292*screenDX, 0*screenDY, 764 * screenDX, 509*screenDY), txContents[3]);
				GUI.Label(new Rect(2552*screenDX, 517*screenDY, 507 * screenDX, 95*screenDY), strContents[2], styleMsg);
				
				
				
				Graphics.DrawTexture(new Rect(3056*screenDX, 0*screenDY, 764 * screenDX, 509*screenDY), txContents[4]);
				GUI.Label(new Rect(3316*screenDX, 517*screenDY, 507 * screenDX, 95*screenDY), strContents[3], styleMsg);
				
				Graphics.DrawTexture(new Rect(3820*screenDX, 0*screenDY, 764 * screenDX, 509*screenDY), txContents[5]);
				GUI.Label(new Rect(4080*screenDX, 517*screenDY, 507 * screenDX, 95*screenDY), strContents[4], styleMsg);
			
				Graphics.DrawTexture(new Rect(4584*screenDX, 0*screenDY, 764 * screenDX, 509*screenDY), txContents[0]);
			GUI.EndGroup();
	}
	
	void LoadXmlTutorialMovie()
	{
		// The file name carries the locale, so each language loads its own XML from Resources.
		string strResource		= string.Format("StreamingAssets/TutorialXML_{0}", gameManager.instance.GetLocale());
		TextAsset textAssetXml	= (TextAsset)Resources.Load(strResource);
		XmlDocument doc			= new XmlDocument();
		// Resources.Load returns null for a missing asset, which would fail here. Trim removes
		// whitespace before the XML declaration, which LoadXml would otherwise reject.
		doc.LoadXml(textAssetXml.text.Trim());
		
		int n;
		foreach(XmlNode xn in doc.SelectNodes("Tutorials/movie/firstmsgs/talk"))
		{
			// Each talk node needs a numeric id attribute from 0 to 4, since it indexes a
			// five-slot array. An id outside that range or not numeric throws, and an id that
			// never appears leaves that slot null.
			n	= Convert.ToInt16(xn.Attributes.GetNamedItem("id").Value);
			strFirstMsg[n]	= xn.InnerText;
			
		}
		
		foreach(XmlNode xn in doc.SelectNodes("Tutorials/movie/contents/talk"))
		{
			n	= Convert.ToInt16(xn.Attributes.GetNamedItem("id").Value);
			strContents[n]	= xn.InnerText;
			
		}
		
		foreach(XmlNode xn in doc.SelectNodes("Tutorials/movie/endmsgs/talk"))
		{
			n	= Convert.ToInt16(xn.Attributes.GetNamedItem("id").Value);
			
			strEndMsg[n]	= xn.InnerText;
			
		}
	}
	
	void ResetRectMessage()
	{
		// The five text rows start at x=960 and sit about 46 units apart vertically (220 to 405),
		// each 415 wide and 41 high.
		rMessage[0]	= new Rect(960 * screenDX, 220 * screenDY, 415 * screenDX, 41*screenDY);
		rMessage[1]	= new Rect(960 * screenDX, 266 * screenDY, 415 * screenDX, 41*screenDY);
		rMessage[2]	= new Rect(960 * screenDX, 313 * screenDY, 415 * screenDX, 41*screenDY);
		rMessage[3]	= new Rect(960 * screenDX, 359 * screenDY, 415 * screenDX, 41*screenDY);
		rMessage[4]	= new Rect(960 * screenDX, 405 * screenDY, 415 * screenDX, 41*screenDY);
	}
}
