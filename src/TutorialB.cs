/*
 * Drives the tutorial overlays of the game-select scene. One is a step-by-step dialog with a
 * character, a message box and a pulsing touch target; the other is a "new feature" page with a
 * title, up to four subtitle and description pairs and a close button. Start reads the saved step
 * from gameManager and then opens the play tutorial (10), continues the guest (90) or character
 * (900) tutorial, or disables itself; other objects open modes through ContinueTutorial and
 * ShowNewfeatureFromNextLevel. Two counters carry the flow: stepTutor picks the mode or feature
 * page, and stepStatus tracks progress inside a dialog; clicks in DoWindowTutor or a call to
 * PopupOff advance them. Update runs the timed parts, OnGUI draws everything in one full-screen
 * window, and the Script_NothingBG on the same object supplies the backdrop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class TutorialB : MonoBehaviour {
	//---variable
	float screenDX;
	float screenDY;
	
	public GUIStyle TutorStyle;
	public GUIStyle titleStyle;
	public GUISkin btnNext;
	public GUISkin btnTouch;
	public GUISkin btnCancel;
	
	/// <summary>
	/// Layout rectangles rebuilt by ViewCharacter, ViewMsgBox and ViewTouch; each keeps its last
	/// value while the matching flag is off.
	/// </summary>
	Rect rectWoman;
	Rect rectText;
	Rect rectTextDescript;
	Rect rectNextBtn;
	Rect rectTouch;
	Rect rectFinger;
	
	Texture txPage;
	Texture txPageBg;
	Texture txWoman;
	Texture txCharClose;
	/// <summary>
	/// Blink state: Update sets bCharClose for half a second of each 4.5 second cycle counted in
	/// fTimeChar, and DoWindowTutor then draws txCharClose instead of txWoman.
	/// </summary>
	bool bCharClose;
	float fTimeChar;
	Texture txTextBg;
	/// <summary>
	/// Two-frame finger animation; DoWindowTutor indexes it with 0 or 1, so it needs at least two
	/// entries.
	/// </summary>
	public Texture[] txTouchFinger;
	float fRate;

	/// <summary>
	/// Dialog lines from the tutorial XML, shown one at a time at index textStep; the loaders
	/// append to this list and nothing here clears it.
	/// </summary>
	List<string> dspTutor = new List<string>();
	int textStep;
	int cntSubtitle;
	/// <summary>
	/// Content of the current feature page, refilled by LoadXmlNewfeature; newSubtitle[i] is drawn
	/// together with newDescript[i].
	/// </summary>
	string newMaintitle;
	List<string> newSubtitle = new List<string>();
	List<string> newDescript = new List<string>();

	/// <summary>
	/// Visibility flags read on each GUI pass by DoWindowTutor. isBeforeNextLevel marks a page
	/// opened through ShowNewfeatureFromNextLevel, so closing it returns to the next-level popup
	/// instead of following the page chain.
	/// </summary>
	bool isChar;
	bool isMsg;
	bool isBtnNext;
	bool isTouch;
	bool isFinger;
	bool isPage;
	bool isBeforeNextLevel;
	
	/// <summary>
	/// Unlock burst: Update advances fFRate and effIndex while bEffNextOpen is set, and
	/// DrawEffectNextOpen shows effNextOpen[effIndex], which LoadFrameForCustomize fills with seven
	/// frames.
	/// </summary>
	bool bEffNextOpen;
	float fFRate;
	int effIndex;
	Texture[] effNextOpen = new Texture[7];
	
	Script_NothingBG nothingBg;	
	/// <summary>
	/// stepTutor selects the mode (10, 50, 90, 900, a feature page 1000+n, or a chained value such
	/// as 10013 or 2000). stepStatus is the progress counter inside a dialog tutorial, matched by
	/// the switches in Update and DoWindowTutor.
	/// </summary>
	int stepTutor;
	int stepStatus;
	Script_GameSelect SceneCamera;
	

	
	//---method
	void Awake() {
		// Cached here because Start, ContinueTutorial and every close path switch this backdrop on
		// and off.
		nothingBg = GetComponent<Script_NothingBG>();
	}
	
	void Destroy() {
        Resources.UnloadUnusedAssets();
    }
	
	IEnumerator Start () {
		// Both factors come from the width. On a 1920-pixel-wide screen, 1920/960 and 2*1920/1920
		// both give 2.0, so reference coordinates scale uniformly.
		screenDX = Screen.width/960.0f;
		screenDY = 2*Screen.width/1920.0f;
		
		txPageBg = (Texture)Resources.Load("TutorStep/newfeature00");
		stepTutor = gameManager.instance._nowTutorStep;
		btnNext.label.font = gameManager.instance.m_localFont;
		TutorStyle.font = gameManager.instance.m_localFont;
		titleStyle.font = gameManager.instance.m_localFont;
		
		// Font sizes scale with screen height against a 480-pixel reference: at 720 pixels the
		// button label is 18*720/480 = 27.
		btnNext.label.fontSize = (int)(Screen.height*18.0f/480);
		TutorStyle.fontSize = (int)(Screen.height*15.0f/480);
		titleStyle.fontSize = (int)(Screen.height*17.0f/480);
		
		// Everything below runs half a second later. stepTutor was read before the wait, so a
		// change to _nowTutorStep during the wait is not seen here.
		yield return new WaitForSeconds(0.5f);
		
		// Step 10 opens the first play tutorial directly; 90 and 900 go through ContinueTutorial,
		// which sets up the backdrop and popup flags itself.
		if(stepTutor == 10) {
			AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
			LoadXmlTutorial();
			SceneCamera = GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>();
			SceneCamera.ShowWoman(false);
			
			nothingBg.guiDepth = 3;
			nothingBg.bBg = true;
			gameManager.instance._nowOnPopup = true;
			gameManager.instance._nowTutorIng = true;
			
			// Enabling the component is what lets Unity call OnGUI and Update, which draw and tick
			// the tutorial.
			enabled = true;
			StartTutorial();
		}
		else if(stepTutor == 90) {
			AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
			gameManager.instance._nowTutorIng = true;
			ContinueTutorial(90);
		}
		else if(stepTutor == 900) {
			AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
			gameManager.instance._nowTutorIng = true;
			ContinueTutorial(900);
		}
		else {
			// Any other saved step means no tutorial runs. The component disables itself, which
			// stops Update and OnGUI, and the backdrop is hidden.
			gameManager.instance._nowTutorIng = false;
			enabled = false;
			
			nothingBg.guiDepth = 3;
			nothingBg.bBg = false;
		}
	}
	
	void OnGUI() {
		if(enabled == true) {
			// In Unity a lower GUI.depth draws on top, so this window sits above GUI drawn at
			// depth 3.
			GUI.depth = 2;
			Rect FramePos = new Rect(0,0,Screen.width,Screen.height);			
			// A single full-screen window routes all tutorial drawing and button handling through
			// DoWindowTutor.
			FramePos = GUI.Window(0, FramePos, DoWindowTutor, string.Empty, TutorStyle);	
		}
	}
	
	void Update() {
		if(bEffNextOpen == true) {	
			fFRate += 5.0f*Time.deltaTime;
			// effIndex is reset in this same call whenever it passes 6, so DrawEffectNextOpen
			// never indexes past the seven frames.
			effIndex = (int)fFRate;
			// The burst advances five frames per second through its seven frames, so the effect
			// plays for about 1.4 seconds before this branch ends it and hands control to the
			// mission popups.
			if(effIndex > 6) {
				fFRate = 0;
				effIndex = 0;
				bEffNextOpen = false;
				// With stepTutor at -1, DrawEffectNextOpen matches no position after the burst.
				stepTutor = -1;
				
				// A pending special mission takes priority over the slide popup for missions
				// completed in the last game; at most one of the two opens.
				if(!gameManager.instance._IsNewLevelSpecialMission && gameManager.instance._nowLevelSpecialMission._statusComplete != 0) {
					GameObject.Find("PopupSpecialMission").GetComponent<Script_PopupSpecialMission>().PopSpecialMission();								
				}
				else if(gameManager.instance._completedMissionAfterGame.Count > 0) {					
					GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
				}
			
				gameManager.instance._nowOnPopup = false;
				gameManager.instance.SetStatusScene(7);
				enabled = false;
			}
		}
		
		// Each trigger value starts its delayed opening once and is then raised by one (51, 91,
		// 901), so the coroutine is not restarted next frame. The following click or touch then
		// matches the raised value.
		switch(stepStatus) {
		case 50:
			StartCoroutine("DelayNext");
			stepStatus++;
			break;
		case 90:
			SceneCamera.ShowUnlock(2);
			StartCoroutine("DelayNext");
			stepStatus++;
			break;
		case 900:
			StartCoroutine("DelayNextForCharacter");
			stepStatus++;
			break;
		}
		
		if(isChar == true) {		
			// Per cycle the eyes are drawn open for 4 seconds and closed from 4.0 to 4.5, then the
			// timer restarts.
			fTimeChar += Time.deltaTime;
			if(fTimeChar > 4.0f) {
				bCharClose = true;
			}
			if(fTimeChar > (4.0f+0.5f)) {
				bCharClose = false;
				fTimeChar = 0.0f;
			}
		}
	}

	void DrawEffectNextOpen(int step) {
		// Only the two steps that end in the burst have a position; for any other step nothing is
		// drawn.
		if(step == 10013) {
			Graphics.DrawTexture(new Rect(0*screenDX, 270*screenDY, 160*screenDX, 160*screenDY), effNextOpen[effIndex]);
		}
		else if(step == 10053) {
			Graphics.DrawTexture(new Rect(120*screenDX, 243*screenDY, 160*screenDX, 160*screenDY), effNextOpen[effIndex]);
		}
	}
	
	/// <summary>
	/// After 1.1 seconds shows the character on the left and a bottom message box with a next
	/// button. The next click raises stepStatus from 51 to 52, or from 91 to 92.
	/// </summary>
	IEnumerator DelayNext() {
		yield return new WaitForSeconds(1.1f);
		ViewCharacter(true, true);
		ViewMsgBox(1, true, true);
	}
	
	/// <summary>
	/// Opens the character tutorial with the message at the top, no next button and a touch target
	/// centred on (355, 515). The only way on is that touch while stepStatus is 901.
	/// </summary>
	IEnumerator DelayNextForCharacter() {
		yield return new WaitForSeconds(1.1f);
		ViewCharacter(false, true);
		ViewMsgBox(2, true, false);
		Vector2 st = new Vector2(355,515);
		ViewTouch(st, true, true);
	}
	
	/// <summary>
	/// Called by GUI.Window for every GUI event. Draws the character, message box, touch target,
	/// feature page and burst in that order, so later parts cover earlier ones.
	/// </summary>
	void DoWindowTutor(int windowID) {
		if(isChar == true) {
			if(bCharClose == true) {
				GUI.DrawTexture(rectWoman, txCharClose);
			}
			else {
				GUI.DrawTexture(rectWoman, txWoman);
			}
		}
		
		if(isMsg == true) {
			Graphics.DrawTexture(rectText, txTextBg);
			
			GUI.skin = btnNext;			
			if(isBtnNext == true) {
				if(GUI.Button(rectNextBtn,"")) {
					// stepStatus is raised before the switch, so each case names the value this
					// click reaches; the first click of the guest dialog turns 91 into 92.
					stepStatus++;
					
					switch(stepStatus) {
					case 1:
						textStep++;
						ViewMsgBox(1, true, true);
						ViewTouch(Vector2.zero, false, false);
						SceneCamera.ShowLevelUP(true);
						break;
					case 2:
						textStep++;
						SceneCamera.ShowLevelUP(false);
						break;
					case 3:
						textStep++;
						Vector2 vMoreGame = new Vector2(80, 370);
						ViewMsgBox(1, true, true);
						ViewTouch(vMoreGame, true, false);
						ViewCharacter(false, true);
						SceneCamera.ChangeViewStatus(true);
						break;
					case 4:
						textStep++;
						SceneCamera.ChangeViewStatus(false);
						ViewMsgBox(2, true, false);
						ViewCharacter(false, false);
						Vector2 vPlay = new Vector2(754, 510);
						ViewTouch(vPlay, true, true);
						break;
					case 5:
						textStep++;
						ViewCharacter(false, true);
						break;
					case 6:
						textStep++;
						ViewCharacter(true, true);
						SceneCamera.ChangeViewStatus(false);
						break;
					case 7:
						ViewMsgBox(1, false, true);
						ViewCharacter(false, false);
						Vector2 vLevelSel = new Vector2(660, 510);
						ViewTouch(vLevelSel, true, true);
						break;
					case 8:
						break;
					case 52:
						textStep++;
						ViewMsgBox(2, true, true);
						break;
					case 53:
						textStep++;
						ViewMsgBox(2, true, true);
						break;
					case 54:
						// Ends the PvP dialog. The saved step 60 sends Start into its disabling
						// branch on a later visit, and the popup and tutorial flags are released.
						gameManager.instance._nowTutorStep = 60;
						PlayerPrefs.SetInt("TutorStep",gameManager.instance._nowTutorStep);
						
						nothingBg.bBg = false;
						gameManager.instance._nowOnPopup = false;
						gameManager.instance._nowTutorIng = false;
						
						enabled = false;
						break;
					case 92:
						textStep++;
						ViewMsgBox(2, true, true);
						break;
					case 93:
						textStep++;
						ViewMsgBox(2, true, false);
						Vector2 vPlayGuest = new Vector2(754, 510);
						ViewTouch(vPlayGuest, true, true);
						break;
					case 902:
						gameManager.instance.SetStatusOldScene(7);
						Application.LoadLevel("SC_Shop");
						break;
					}
					
					// The click sound plays on every press of the next button, whichever case ran.
					Script_SoundManager.Instance.Effect_MenuBtn();
				}
			}
			// Shows the current line; textStep must stay below dspTutor.Count or the indexer
			// throws ArgumentOutOfRangeException.
			GUI.Label(rectTextDescript, dspTutor[textStep]);
		}
		
		if(isTouch == true) {
			GUI.skin = btnTouch;
			if(GUI.Button(rectTouch, "")) {
				// Touch cases act on the current stepStatus without raising it first, unlike the
				// next button.
				switch(stepStatus) {
				case 4:
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					gameManager.instance._nowOnPopup = false;
					// Step 20 is saved before SC_TutorPlay loads, so a later Start takes the
					// disabling branch.
					gameManager.instance._nowTutorStep = 20;
					PlayerPrefs.SetInt("TutorStep",gameManager.instance._nowTutorStep);
					gameManager.instance.SetStatusScene(20);
					ConnectServer.Instance.ConnFteDate(30);
					Application.LoadLevel("SC_TutorPlay");
					break;
				case 93:
					// The first touch in the guest dialog moves to stepStatus 94 and keeps the
					// same target, so a second touch at (754, 510) starts the guest play scene
					// with game level 3.
					SceneCamera.TouchGuestOn(true);
					textStep++;
					ViewMsgBox(2, true, false);
					ViewCharacter(true, true);
					Vector2 v = new Vector2(754, 510);
					ViewTouch(v, true, true);
					
					stepStatus++;
					break;
				case 94:
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					gameManager.instance._nowOnPopup = false;
					gameManager.instance._nowTutorStep = 100;
					PlayerPrefs.SetInt("TutorStep",gameManager.instance._nowTutorStep);
					gameManager.instance._GameLevel = 3;
					gameManager.instance.SetStatusScene(25);
					Application.LoadLevel("SC_TutorPlayB");
					break;
				case 901:
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					gameManager.instance.SetStatusOldScene(7);
					Application.LoadLevel("SC_Shop");
					break;
				}
			}
			
			if(isFinger == true) {
				// fRate grows by 2 per second, so (int)fRate % 2 swaps the two finger frames every
				// half second.
				fRate += 2.0f*Time.deltaTime;
				int index = ((int)fRate)%2;
				Graphics.DrawTexture(rectFinger, txTouchFinger[index]);
			}				
		}

		if(isPage == true) {
			// The feature page draws the background, a picture at the top right and the title,
			// then the subtitle and description pairs laid out by how many subtitles the XML gave.
			Graphics.DrawTexture(new Rect(0+(22)*screenDX, 0+(18)*screenDY, 924*screenDX, 609*screenDY), txPageBg);
			Graphics.DrawTexture(new Rect(0+(607)*screenDX, 0+(46)*screenDY, 311*screenDX, 173*screenDY), txPage);
			
			GUI.Label(new Rect(0+(48)*screenDX, 0+(82)*screenDY, 250*screenDX, 95*screenDY), newMaintitle, titleStyle);
			
			// Layouts exist for one to four subtitles; with none, or more than four, only the
			// title and pictures show. Each case reads newDescript at the same indices, so the XML
			// needs a description for every subtitle drawn.
			switch(newSubtitle.Count) {
			case 1:
				// Subtitles use a yellow tint, and the shared style is set back to white before
				// the descriptions because TutorStyle also draws the dialog label.
				TutorStyle.normal.textColor = new Color(253.0f/255.0f,1,95.0f/255.0f);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(245)*screenDY, 790*screenDX, 40*screenDY), newSubtitle[0], TutorStyle);
				TutorStyle.normal.textColor = new Color(1,1,1);
								
				GUI.Label(new Rect(0+(82)*screenDX, 0+(290)*screenDY, 790*screenDX, 80*screenDY), newDescript[0], TutorStyle);
				break;
			case 2:
				TutorStyle.normal.textColor = new Color(253.0f/255.0f,1,95.0f/255.0f);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(238)*screenDY, 790*screenDX, 40*screenDY), newSubtitle[0], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(380)*screenDY, 790*screenDX, 40*screenDY), newSubtitle[1], TutorStyle);
				TutorStyle.normal.textColor = new Color(1,1,1);
				
				GUI.Label(new Rect(0+(82)*screenDX, 0+(278)*screenDY, 790*screenDX, 100*screenDY), newDescript[0], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(420)*screenDY, 790*screenDX, 120*screenDY), newDescript[1], TutorStyle);
				break;
			case 3:
				TutorStyle.normal.textColor = new Color(253.0f/255.0f,1,95.0f/255.0f);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(238)*screenDY, 790*screenDX, 35*screenDY), newSubtitle[0], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(345)*screenDY, 790*screenDX, 35*screenDY), newSubtitle[1], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(450)*screenDY, 790*screenDX, 35*screenDY), newSubtitle[2], TutorStyle);
				TutorStyle.normal.textColor = new Color(1,1,1);
				
				GUI.Label(new Rect(0+(82)*screenDX, 0+(273)*screenDY, 790*screenDX, 70*screenDY), newDescript[0], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(380)*screenDY, 790*screenDX, 70*screenDY), newDescript[1], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(485)*screenDY, 790*screenDX, 70*screenDY), newDescript[2], TutorStyle);
				break;
			case 4:
				TutorStyle.normal.textColor = new Color(253.0f/255.0f,1,95.0f/255.0f);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(238)*screenDY, 790*screenDX, 30*screenDY), newSubtitle[0], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(328)*screenDY, 790*screenDX, 30*screenDY), newSubtitle[1], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(418)*screenDY, 790*screenDX, 30*screenDY), newSubtitle[2], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(508)*screenDY, 790*screenDX, 30*screenDY), newSubtitle[3], TutorStyle);
				TutorStyle.normal.textColor = new Color(1,1,1);
				
				GUI.Label(new Rect(0+(82)*screenDX, 0+(268)*screenDY, 790*screenDX, 60*screenDY), newDescript[0], TutorStyle);		
				GUI.Label(new Rect(0+(82)*screenDX, 0+(358)*screenDY, 790*screenDX, 60*screenDY), newDescript[1], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(448)*screenDY, 790*screenDX, 60*screenDY), newDescript[2], TutorStyle);
				GUI.Label(new Rect(0+(82)*screenDX, 0+(538)*screenDY, 790*screenDX, 60*screenDY), newDescript[3], TutorStyle);
				break;
			}
			
			GUI.skin = btnCancel;
			// Close button in the bottom-right corner of the page.
			if(GUI.Button(new Rect(0+(890)*screenDX, 0+(552)*screenDY, 64*screenDX, 64*screenDY), "")) {
				
				Script_SoundManager.Instance.Effect_MenuBtn();
				// A page opened from the next-level popup closes straight back to it and skips the
				// chain below.
				if(isBeforeNextLevel == true) {
					isPage = false;
					nothingBg.bBg = false;
					isBeforeNextLevel = false;
					
					GameObject.Find("PopNextLevel").GetComponent<Script_PopupNextLevel>().PopUpNextLevelGoal();
					enabled = false;
					return;
				}
				
				// Closing a page can open the next one: each case loads the next picture and text
				// and stores a follow-up step. For example 1004 shows page 6, then page 8, and at
				// 1008 starts the character tutorial; 1003 runs through pages 10 and 7 to -1,
				// which the default case closes.
				switch(stepTutor) {
				case 1001:/// 샵카테고리(캐릭터)
					txPage = (Texture)Resources.Load("TutorStep/newfeature09");
					LoadXmlNewfeature(9);
					stepTutor = 10013;
					break;
				case 1003:///샵 카테고리(배경)
					txPage = (Texture)Resources.Load("TutorStep/newfeature10");	
					LoadXmlNewfeature(10);
					stepTutor = 1010;
					break;
				case 1004:/// 프렌즈레벨
					txPage = (Texture)Resources.Load("TutorStep/newfeature06");
					LoadXmlNewfeature(6);
					stepTutor = 1006;
					break;
				case 1005:/// 게스트단계 5단계 통과후
					txPage = (Texture)Resources.Load("TutorStep/newfeature02");
					LoadXmlNewfeature(2);
					stepTutor = 10053;
					break;
				case 1006:/// 25레벨 진입후
					txPage = (Texture)Resources.Load("TutorStep/newfeature08");
					LoadXmlNewfeature(8);
					stepTutor = 1008;
					break;
				case 1008:
					gameManager.instance._nowTutorStep = 900;
					stepTutor = 900;
					isPage = false;
					ContinueTutorial(900);
					break;
				case 1010: /// 36레벨 진입후
					txPage = (Texture)Resources.Load("TutorStep/newfeature07");
					LoadXmlNewfeature(7);
					stepTutor = -1;
					break;
				case 1012:
					txPage = (Texture)Resources.Load("TutorStep/newfeature15");
					LoadXmlNewfeature(15);
					stepTutor = -1;
					break;
				case 1020:/// 36레벨 진입후
					txPage = (Texture)Resources.Load("TutorStep/newfeature37");
					LoadXmlNewfeature(37);
					stepTutor = 2000;
					break;	
				case 1013:
					stepTutor = 90;
					isPage = false;
					ContinueTutorial(90);					
					break;
				case 10013:
					// 10013 closes the page, restores the scene status and opens any mission
					// popup, but starts no burst.
					isPage = false;
					nothingBg.bBg = false;
					gameManager.instance._nowOnPopup = false;
					gameManager.instance.SetStatusScene(7);
					
					if(!gameManager.instance._IsNewLevelSpecialMission && gameManager.instance._nowLevelSpecialMission._statusComplete != 0) {
						GameObject.Find("PopupSpecialMission").GetComponent<Script_PopupSpecialMission>().PopSpecialMission();
						
					}
					else if(gameManager.instance._completedMissionAfterGame.Count > 0) {
						GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
					}
					
					enabled = false;
					break;
				case 10053:
					isPage = false;
					nothingBg.bBg = false;
					
					// 10053 switches the scene camera to level 2 and starts the seven-frame burst;
					// Update finishes the close once the burst has played.
					gameManager.instance._bViewSelectArrow = true;
					GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ChangeViewStatus(false);
					GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ChangeGameLevel(2);
										
					fFRate = 0;
					effIndex = 0;
					bEffNextOpen = true;
					break;
				default:
					// Steps that reach here close the page. The stepTutor checks below pick an
					// item slot unlock effect (1, 2 or 3) or a camera move to level 7.
					isPage = false;
					nothingBg.bBg = false;
					gameManager.instance._nowOnPopup = false;
					
					if(stepTutor == 1008) {
						GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().EffectUnlockItemSlot(1);
					}
					else if(stepTutor == 1016) {
						GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().EffectUnlockItemSlot(2);
					}
					else if(stepTutor == 2000) {
						GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().EffectUnlockItemSlot(3);
					}
					else if(stepTutor == 1035) { /// 캐릭터 해금 후 스코어랭킹 연출
						GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ChangeViewStatus(false);
						GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ChangeGameLevel(7);
					}
					
					if(!gameManager.instance._IsNewLevelSpecialMission && gameManager.instance._nowLevelSpecialMission._statusComplete != 0) {
						GameObject.Find("PopupSpecialMission").GetComponent<Script_PopupSpecialMission>().PopSpecialMission();
					}
					else if(gameManager.instance._completedMissionAfterGame.Count > 0) {
						GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
					}
					
					enabled = false;
					break;
				}
			}
		}
		
		if(bEffNextOpen == true) {			
			DrawEffectNextOpen(stepTutor);
		}
	}
	
	/// <summary>
	/// bLeft places the character on the left with a negative width, which mirrors the texture and
	/// spans reference x 9 to 378; otherwise it stands at x 584 to 953. Both textures are reloaded
	/// on every call.
	/// </summary>
	void ViewCharacter(bool bLeft, bool bView) {
		if(bView == false) {
			isChar = false;
			return;
		}
		
		if(bLeft == true) {			
			rectWoman = new Rect(0+(378)*screenDX, 0+(146)*screenDY, (0-369)*screenDX, 495*screenDY );
		}
		else {			
			rectWoman = new Rect(0+(584)*screenDX, 0+(146)*screenDY, 369*screenDX, 495*screenDY );
		}
		
		txWoman = (Texture)Resources.Load("TutorChar/PineDefaultInd_");
		txCharClose = (Texture)Resources.Load("TutorChar/PineDefaultInd_close");
		isChar = true;
	}
	
	/// <summary>
	/// Location 0 is bottom-left, 1 is the bottom shifted right to x 169, and 2 is the top edge;
	/// any other value keeps the previous rectangles. The next button sits 485 units into the box
	/// and 96 down, and is 105 by 61 units. bBtn only controls whether it is offered.
	/// </summary>
	void ViewMsgBox(int location, bool bView, bool bBtn) {
		if(bView == false) {
			isMsg = false;
			return;
		}
		
		switch(location) {
		case 0:
			rectText = new Rect(0+(2)*screenDX, 0+(478)*screenDY, 599*screenDX, 161*screenDY);
			rectNextBtn = new Rect(rectText.x+(485)*screenDX, rectText.y+(96)*screenDY , (600-495)*screenDX, 61*screenDY);
			rectTextDescript = new Rect(0+(10)*screenDX, 0+(483)*screenDY, (599-10)*screenDX, 151*screenDY);
			break;
		case 1:
			rectText = new Rect(0+(169)*screenDX, 0+(478)*screenDY, 599*screenDX, 161*screenDY);
			rectNextBtn = new Rect(rectText.x+(485)*screenDX, rectText.y+(96)*screenDY , (600-495)*screenDX, 61*screenDY);
			rectTextDescript = new Rect(0+(178)*screenDX, 0+(483)*screenDY, (599-10)*screenDX, 151*screenDY);
			break;
		case 2:
			rectText = new Rect(0+(169)*screenDX, 0+(2)*screenDY, 599*screenDX, 161*screenDY);
			rectNextBtn = new Rect(rectText.x+(485)*screenDX, rectText.y+(96)*screenDY , (600-495)*screenDX, 61*screenDY);
			rectTextDescript = new Rect(0+(178)*screenDX, 0+(8)*screenDY, (599-10)*screenDX, 151*screenDY);
			break;
		}
		
		txTextBg = (Texture)Resources.Load("TutorChar/TutorTextBg");
		isBtnNext = bBtn;
		isMsg = true;
	}
	
	void ViewTouch(Vector2 vCenter, bool bTouch, bool bFinger) {
		// The touch area is a 264-unit square centred on vCenter, while the finger image starts at
		// vCenter. For (754, 510) the area spans x 622 to 886 and y 378 to 642. With bTouch false
		// both the area and the finger are hidden.
		rectTouch = new Rect((vCenter.x-132)*screenDX, (vCenter.y-132)*screenDY, 264*screenDX, 264*screenDY);
		rectFinger = new Rect(vCenter.x*screenDX, vCenter.y*screenDY, 114*screenDX, 127*screenDY);
		isTouch = bTouch;
		isFinger = bFinger;
	}
	
	void StartTutorial() {
		// The first tutorial opens with the touch target on (754, 510) and no next button, so the
		// only way on is that touch while stepStatus is 4.
		stepStatus = 4;		
		ViewCharacter(true, true);
		ViewMsgBox(2, true, false);
		Vector2 vPlay = new Vector2(754, 510);
		ViewTouch(vPlay, true, true);
	}
	
	void StartTutorialGuest() {
		// This and the next two starters only set the trigger value and reset textStep; Update
		// opens the dialog on its next frame.
		stepStatus = 90;
		textStep = 0;
	}
	
	void StartTutorialCharacter() {
		stepStatus = 900;
		textStep = 0;
		gameManager.instance._bViewSelectCharacter = true;
	}
	
	void StartTutorialPvP() {
		stepStatus = 50;
		textStep = 0;
	}
	
	public void ContinueTutorial(int step) {
		// Sets up the mode named by step. For 900, 90 and 50 it loads their dialog lines, finds
		// the scene camera and arms the trigger for Update; any other value is treated as a
		// feature page numbered step - 1000.
		stepTutor = step;
		
		if(stepTutor == 900) {///캐릭터튜토리얼
			// Dialog modes clear the backdrop button's background; the feature page branch sets it
			// to Common/NothingBg instead.
			nothingBg.NothingBg.button.normal.background = null;
			nothingBg.guiDepth = 3;
			nothingBg.bBg = true;
			gameManager.instance._nowOnPopup = true;
			gameManager.instance._nowTutorIng = true;
			
			LoadXmlTutorialCharacter();
			SceneCamera = GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>();
			SceneCamera.ShowWoman(false);
			
			enabled = true;
			StartTutorialCharacter();
		}
		else if(stepTutor == 90) {
			nothingBg.NothingBg.button.normal.background = null;
			LoadXmlTutorialGuest();
			SceneCamera = GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>();
			SceneCamera.ShowWoman(false);
			
			nothingBg.guiDepth = 3;
			nothingBg.bBg = true;
			gameManager.instance._nowOnPopup = true;
			gameManager.instance._nowTutorIng = true;
			
			enabled = true;
			StartTutorialGuest();
		}
		else if(stepTutor == 50) {
			nothingBg.NothingBg.button.normal.background = null;
			LoadXmlTutorialPvP();
			SceneCamera = GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>();
			SceneCamera.ChangeViewStatus(true);
			
			nothingBg.guiDepth = 3;
			nothingBg.bBg = true;
			gameManager.instance._nowOnPopup = true;
			gameManager.instance._nowTutorIng = true;
			
			enabled = true;
			StartTutorialPvP();
		}
		else {///새로생긴 기능 설명
						
			nothingBg.guiDepth = 3;
			// Feature pages load the burst frames first, because closing page 10053 plays them.
			LoadFrameForCustomize();
			nothingBg.NothingBg.button.normal.background = (Texture2D)Resources.Load("Common/NothingBg");
			nothingBg.bBg = true;
			gameManager.instance._nowOnPopup = true;
			// The page number is padded to two digits for the resource name: 1004 loads
			// TutorStep/newfeature04, and 1020 loads newfeature20.
			int newfeatureCnt = stepTutor - 1000;
			if(newfeatureCnt < 10) 
				txPage = (Texture)Resources.Load("TutorStep/newfeature0" + newfeatureCnt.ToString());
			else
				txPage = (Texture)Resources.Load("TutorStep/newfeature" + newfeatureCnt.ToString());
			
			LoadXmlNewfeature(newfeatureCnt);
			isPage = true;
			
			enabled = true;
		}
	}
	
	public void ShowNewfeatureFromNextLevel(int step) {
		// Same setup as the feature branch of ContinueTutorial, but the page is marked so its
		// close button returns to the next-level popup; stepTutor is left unchanged.
		isBeforeNextLevel = true;
				
		nothingBg.guiDepth = 3;
		LoadFrameForCustomize();
		nothingBg.NothingBg.button.normal.background = (Texture2D)Resources.Load("Common/NothingBg");
		nothingBg.bBg = true;
		gameManager.instance._nowOnPopup = true;
		
		int newfeatureCnt = step - 1000;
		if(newfeatureCnt < 10) 
			txPage = (Texture)Resources.Load("TutorStep/newfeature0" + newfeatureCnt.ToString());
		else
			txPage = (Texture)Resources.Load("TutorStep/newfeature" + newfeatureCnt.ToString());
		
		LoadXmlNewfeature(newfeatureCnt);
		isPage = true;
		
		enabled = true;
	}
	
	void LoadXmlNewfeature(int step) {
		// Reads the localized feature file, keeps the feature whose id equals step, and fills the
		// title, subtitles and descriptions in document order. With no match the lists stay empty
		// and newMaintitle keeps its previous text.
		newSubtitle.Clear();
		newDescript.Clear();
		
		string locale = string.Format("StreamingAssets/NewfeatureXML_{0}",gameManager.instance.GetLocale());
		TextAsset xmlDoc = (TextAsset)Resources.Load(locale);
		XmlDocument doc = new XmlDocument();
		// A null resolver stops the parser from fetching external resources referenced by the XML.
		doc.XmlResolver = null;
		doc.LoadXml(xmlDoc.text.Trim());

		cntSubtitle = 0;
		foreach(XmlNode featureNode in doc.SelectNodes("Newfeatures/feature")) {
			// Convert.ToInt16 throws on an id that is not a number or lies outside the Int16
			// range.
			if(System.Convert.ToInt16(featureNode.Attributes.GetNamedItem("id").Value) == step) {
				newMaintitle = featureNode.SelectSingleNode("title").InnerText;

				foreach(XmlNode subNode in featureNode.SelectNodes("subtitle")) {
					newSubtitle.Add(subNode.InnerText);
					cntSubtitle++;
				}
				
				foreach(XmlNode desNode in featureNode.SelectNodes("description")) {
					newDescript.Add(desNode.InnerText);
				}
			}
		}
		
		// Three or four subtitles switch to 13 per 480 pixels of height, fewer use 15; at 720
		// pixels that is 19 or 22.
		if(cntSubtitle > 2)
			TutorStyle.fontSize = (int)(Screen.height*13.0f/480);
		else	
			TutorStyle.fontSize = (int)(Screen.height*15.0f/480);
	}
	
	void LoadXmlTutorial() {
		// Appends the talk lines of tutor id 2 to dspTutor; the guest, PvP and character loaders
		// below do the same with ids 9, 11 and 4.
		string locale = string.Format("StreamingAssets/TutorialXML_{0}",gameManager.instance.GetLocale());
		TextAsset xmlDoc = (TextAsset)Resources.Load(locale);
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xmlDoc.text.Trim());
		
		foreach(XmlNode randomNode in doc.SelectNodes("Tutorials/tutor")) {
			int level = System.Convert.ToInt16(randomNode.Attributes.GetNamedItem("id").Value);
			if(level == 2) {
				foreach(XmlNode degNode in randomNode.SelectNodes("talks/talk")) {
					dspTutor.Add(degNode.InnerText);
				}
			}
		}		
	}
	
	void LoadXmlTutorialGuest() {
		string locale = string.Format("StreamingAssets/TutorialXML_{0}",gameManager.instance.GetLocale());
		TextAsset xmlDoc = (TextAsset)Resources.Load(locale);
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xmlDoc.text.Trim());
		
		foreach(XmlNode randomNode in doc.SelectNodes("Tutorials/tutor")) {
			int level = System.Convert.ToInt16(randomNode.Attributes.GetNamedItem("id").Value);
			if(level == 9) {
				foreach(XmlNode degNode in randomNode.SelectNodes("talks/talk")) {
					dspTutor.Add(degNode.InnerText);
				}
			}
		}		
	}
	
	void LoadXmlTutorialPvP() {
		string locale = string.Format("StreamingAssets/TutorialXML_{0}",gameManager.instance.GetLocale());
		TextAsset xmlDoc = (TextAsset)Resources.Load(locale);
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xmlDoc.text.Trim());
		
		foreach(XmlNode randomNode in doc.SelectNodes("Tutorials/tutor")) {
			int level = System.Convert.ToInt16(randomNode.Attributes.GetNamedItem("id").Value);
			if(level == 11) {
				foreach(XmlNode degNode in randomNode.SelectNodes("talks/talk")) {
					dspTutor.Add(degNode.InnerText);
				}
			}
		}		
	}
	
	void LoadXmlTutorialCharacter() {
		string locale = string.Format("StreamingAssets/TutorialXML_{0}",gameManager.instance.GetLocale());
		TextAsset xmlDoc = (TextAsset)Resources.Load(locale);
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xmlDoc.text.Trim());
		
		foreach(XmlNode randomNode in doc.SelectNodes("Tutorials/tutor")) {
			int level = System.Convert.ToInt16(randomNode.Attributes.GetNamedItem("id").Value);
			if(level == 4) {
				foreach(XmlNode degNode in randomNode.SelectNodes("talks/talk")) {
					dspTutor.Add(degNode.InnerText);
				}
			}
		}		
	}
	
	void LoadFrameForCustomize() {		
		// Fills effNextOpen[0..6] with the frames numbered 1 to 7.
		for(int i=0; i<7; i++) {
			int cnt = i+1;
			effNextOpen[i] = (Texture2D)Resources.Load("FruitEff/Cml_star_Lv2_" + cnt.ToString());
		}
	}
	
	public void PopupOff() {
		// Public counterpart of the page close button in DoWindowTutor, following the same step
		// chain. Its default case also calls SetStatusScene(7), and its 10053 case leaves
		// _bViewSelectArrow unset.
		if(isBeforeNextLevel == true) {
			isPage = false;
			nothingBg.bBg = false;
			isBeforeNextLevel = false;
				
			GameObject.Find("PopNextLevel").GetComponent<Script_PopupNextLevel>().PopUpNextLevelGoal();
			enabled = false;
			return;
		}
		
		switch(stepTutor) {
		case 1001:/// 샵카테고리(캐릭터)
			txPage = (Texture)Resources.Load("TutorStep/newfeature09");
			LoadXmlNewfeature(9);
			stepTutor = 10013;
			break;
		case 1003:///샵 카테고리(배경)
			txPage = (Texture)Resources.Load("TutorStep/newfeature10");	
			LoadXmlNewfeature(10);
			stepTutor = 1010;
			break;
		case 1004:/// 프렌즈레벨
			txPage = (Texture)Resources.Load("TutorStep/newfeature06");
			LoadXmlNewfeature(6);
			stepTutor = 1006;
			break;
		case 1005:/// 게스트단계 5단계 통과후
			txPage = (Texture)Resources.Load("TutorStep/newfeature02");
			LoadXmlNewfeature(2);
			stepTutor = 10053;
			break;
		case 1006:/// 25레벨 진입후
			txPage = (Texture)Resources.Load("TutorStep/newfeature08");
			LoadXmlNewfeature(8);
			stepTutor = 1008;
			break;
		case 1008:
			gameManager.instance._nowTutorStep = 900;
			stepTutor = 900;
			isPage = false;
			ContinueTutorial(900);
			break;
		case 1010: /// 36레벨 진입후
			txPage = (Texture)Resources.Load("TutorStep/newfeature07");
			LoadXmlNewfeature(7);
			stepTutor = -1;
			break;
		case 1012:
			txPage = (Texture)Resources.Load("TutorStep/newfeature15");
			LoadXmlNewfeature(15);
			stepTutor = -1;
			break;
		case 1020:/// 36레벨 진입후
			txPage = (Texture)Resources.Load("TutorStep/newfeature37");
			LoadXmlNewfeature(37);
			stepTutor = 2000;
			break;	
		case 1013:
			stepTutor = 90;
			isPage = false;
			ContinueTutorial(90);					
			break;
		case 10013:
			isPage = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
			gameManager.instance.SetStatusScene(7);
					
			if(!gameManager.instance._IsNewLevelSpecialMission && gameManager.instance._nowLevelSpecialMission._statusComplete != 0) {
				GameObject.Find("PopupSpecialMission").GetComponent<Script_PopupSpecialMission>().PopSpecialMission();
			}
			else if(gameManager.instance._completedMissionAfterGame.Count > 0) {
				GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
			}
					
			enabled = false;
			break;
		case 10053:
			isPage = false;
			nothingBg.bBg = false;

			GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ChangeViewStatus(false);
			GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ChangeGameLevel(2);
										
			fFRate = 0;
			effIndex = 0;
			bEffNextOpen = true;
			break;
		default:
			isPage = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
			gameManager.instance.SetStatusScene(7);
					
			if(stepTutor == 1008) {
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().EffectUnlockItemSlot(1);
			}
			else if(stepTutor == 1016) {
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().EffectUnlockItemSlot(2);
			}
			else if(stepTutor == 2000) {
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().EffectUnlockItemSlot(3);
			}
			else if(stepTutor == 1035) { /// 캐릭터 해금 후 스코어랭킹 연출
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ChangeViewStatus(false);
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ChangeGameLevel(7);
			}
					
			if(!gameManager.instance._IsNewLevelSpecialMission && gameManager.instance._nowLevelSpecialMission._statusComplete != 0) {
				GameObject.Find("PopupSpecialMission").GetComponent<Script_PopupSpecialMission>().PopSpecialMission();
			}
			else if(gameManager.instance._completedMissionAfterGame.Count > 0) {
				GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
			}
					
			enabled = false;
			break;
		}
	}
	
	public bool CheckPopupOn() {
		// True while a feature page is open or the backdrop is shown; this also covers the dialog
		// tutorials, since each of them turns the backdrop on.
		if(isPage == true || nothingBg.bBg == true) {
			return true;
		}
		
		return false;
	}
}
