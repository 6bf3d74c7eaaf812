/*
 * Runs the game's modal popups with Unity's immediate-mode GUI: a message box with one OK button,
 * a connection-error box with OK and Cancel, and a pause/quit dialog with two buttons. Other
 * scripts open the boxes through PopUpMessage and PopUpMessageFailedConnect. The Escape key in
 * Update and PauseSglGame both go through ChangeScene, which decides from the captured scene
 * status whether to toggle the dialog or hand the back action to the current scene.
 * OnApplicationPause freezes or resumes play and measures the time spent in the background. The
 * IsPopup, IsPopupError and IsBack flags choose which window OnGUI draws, while statusType,
 * typeMsg and typeNowStatus choose the texts and what the buttons do. Localized texts come from
 * XML into fixed arrays, so they must be loaded before a window draws.
 */
using UnityEngine;
using System.Xml;
using System;

public class Script_PopupWindow : MonoBehaviour {
	public GUIStyle BgPopUpStyle;
	private Texture txBgPop;

	public GUISkin btnLong, btnNormal;
	private bool IsBack, IsPopup;
	/// <summary>
	/// Button captions by XML id. Slots 0–5 hold the pause/quit dialog's button pairs, selected by
	/// typeMsg; slot 6 is OK and slot 7 is Cancel.
	/// </summary>
	private string[] strBtn = new string[9];
	/// <summary>
	/// Popup titles by XML id, indexed by the title type passed to PopUpMessage or
	/// PopUpMessageFailedConnect.
	/// </summary>
	private string[] strTitleMenu = new string[12];

	private string strViewTitle = string.Empty, strViewMsg = string.Empty;
	/// <summary>
	/// -1 means no message popup is active. The popup entry points set it, and the OK and Cancel
	/// handlers read it to pick their action.
	/// </summary>
	private int statusType = -1;

	private Texture txBgPopError;
	private Texture txPopUpInside;
	private bool IsPopupError;

	/// <summary>
	/// Index into strMsg for the pause/quit text; it also picks the button pair strBtn[2*typeMsg]
	/// and strBtn[2*typeMsg+1].
	/// </summary>
	private int typeMsg;
	private string[] strMsg = new string[12];

	/// <summary>
	/// Scale factors from a 960-unit-wide layout to the real screen.
	/// </summary>
	private float screenDX;
	private float screenDY;
	private Rect windowPopRect;

	/// <summary>
	/// Scene status captured when the pause/quit dialog was opened, so its buttons act on that
	/// scene even if the status changes later.
	/// </summary>
	private int typeNowStatus;
	/// <summary>
	/// Static, so the real time at which the app went to the background is shared by every instance
	/// of this script.
	/// </summary>
	private static float pauseTime;

	private Script_NothingBG NothingBg;

	void Awake() {
		NothingBg = GetComponent<Script_NothingBG> ();
	}

	void Destroy() {
		Resources.UnloadUnusedAssets ();
	}
	
	// Use this for initialization
	void Start () {
		screenDX = Screen.width   / 960.0f;
		// 2 * width / 1920 equals width / 960, so both axes scale from the screen width. For
		// example, a width of 1920 gives screenDX = screenDY = 2.0.
		screenDY = (2 * Screen.width) / 1920.0f;
	
		txBgPop = Resources.Load("Popup_Pause/PopupBoard_PauseBG") as Texture;
		LoadXmlPopMsg();
		LoadXmlPopButton ();

		btnLong.button.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		BgPopUpStyle.font = gameManager.instance.m_localFont;

		// Font size scales with screen height against a 480-unit reference, truncated to int. For
		// example, a height of 1080 gives 15 * 1080 / 480 = 33.75, which becomes 33.
		btnLong.button.fontSize = (int)(Screen.height * 15.0f / 480.0f);
		btnNormal.button.fontSize = (int)(Screen.height * 15.0f / 480.0f);
		BgPopUpStyle.fontSize = (int)(Screen.height * 15.0f / 480.0f);

		// At a width of 1920 this gives the rectangle (510, 176, 960, 1002).
		windowPopRect = new Rect (255 * screenDX, 88 * screenDY, 480 * screenDX, 501 * screenDY);

	}
	
	void OnGUI () {
		// Each flag draws its own window, and all three use window id 0.
		if (IsPopup) {
			GUI.depth = 1;
			GUI.Window (0, new Rect (203 * screenDX, 88 * screenDY, 562 * screenDX, 414 * screenDY), DoWindow, string.Empty, BgPopUpStyle);
		}

		if (IsPopupError) {
			GUI.depth = 1;
			GUI.Window (0, new Rect (203 * screenDX, 88 * screenDY, 562 * screenDX, 414 * screenDY), DoWindowError, string.Empty, BgPopUpStyle);
		}

		if (IsBack) {
			GUI.depth = 1;
            GUI.Window(0, windowPopRect, PauseQuitWindow, string.Empty, BgPopUpStyle);
        }
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			// realtimeSinceStartup keeps running while Time.timeScale is 0, so the background time
			// measured on resume is not affected by the game's own pause.
			pauseTime = Time.realtimeSinceStartup;

			// Reset here so that only the status-14 branch below stores a remaining pause time.
			// For every other scene the resume check works out to minus the elapsed seconds.
			gameManager.instance._pauseGameTime = 0;

			int sceneStatus = gameManager.instance.GetStatusScene();

			// In status 8 the pause dialog opens right away with message 1 and time frozen, unless
			// a tutorial is running.
			if (sceneStatus == 8) {
				if (gameManager.instance._nowTutorIng == true) {
					return;
				}
				typeNowStatus = 8;
				typeMsg = 1;

				gameManager.instance._isPauseGameForQuit = true;

				// Levels 1, 3 and 8 use the Camera_PlaySgl/Camera_UI objects, and every other
				// level uses the "24" objects. Each GameObject.Find must succeed, or the chained
				// GetComponent call throws.
				if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3 || gameManager.instance._GameLevel == 8) {
					GameObject.Find("Camera_PlaySgl").GetComponent<Script_Play_SglLv1> ().SetPause (true);
					GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetPause(true);
				} else {
					GameObject.Find("Camera_PlaySgl24").GetComponent<Script_Play_SglLv24>().SetPause(true);
					GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPause(true);
				}
				IsBack = true;
				Time.timeScale = 0.0f;
            }
			else if (sceneStatus == 11) {
				GameObject.Find("ConnectWait").GetComponent<Connect_NetWait>().CancelWaitForPause();
			}
			else if (sceneStatus == 14) {
				gameManager.instance._isPauseGameForQuit = true;

				if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3) {
					gameManager.instance._pauseGameTime = GameObject.Find("Camera_UI_Net").GetComponent<Script_Play_Net_UI>().GetPauseTime();
				} else {
					gameManager.instance._pauseGameTime = GameObject.Find("Camera_UI24").GetComponent<Script_Play_Net_UI24>().GetPauseTime();
				}
			}
			else if (sceneStatus != 41) {
				SaveData_Temp();
			}
		} else {
			int resWidth = Screen.width;
			// Forces a 3:2 full-screen resolution from the current width. For example, a width of
			// 1920 gives 1920x1280.
			int resHeight = 2 * Screen.width / 3;
			Screen.SetResolution(resWidth, resHeight, true);

			if (gameManager.instance._isBackForViewAd) {
				ConnectServer.Instance.ConnGiftMenu();
			}

			float nowBackTime = Time.realtimeSinceStartup;
			// Remaining pause seconds = stored pause time − whole seconds away. For example, a
			// stored 30 with 10 s away gives 20; a stored 0 with 100 s away gives -100.
			int mPauseForChallenge = gameManager.instance._pauseGameTime - (int)(nowBackTime - pauseTime);

			// Being away for more than 60 s beyond any stored pause time reloads the current scene
			// or its server data, and the per-scene resume handling below is skipped.
			if (mPauseForChallenge < -60) {
				ReloadForPastTime();
				return;
			}

			int sceneStatus = gameManager.instance.GetStatusScene();

			if (sceneStatus == 14) {
				// If pause time is left, play resumes with the remaining seconds. Otherwise the
				// pause time is set to 0, a tip is shown, the win streak is reset, and the status
				// moves from 14 to 17 while the challenge scene loads.
				if (mPauseForChallenge > 0) {
					gameManager.instance._isPauseGameForQuit = false;
					gameManager.instance._nowOnPopup = false;

					if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3) {
						GameObject.Find("Camera_UI_Net").GetComponent<Script_Play_Net_UI>().SetPauseTime(mPauseForChallenge);
					} else {
						GameObject.Find("Camera_UI24").GetComponent<Script_Play_Net_UI24>().SetPauseTime(mPauseForChallenge);
					}
				}
				else {
					if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3) {
						GameObject.Find("Camera_UI_Net").GetComponent<Script_Play_Net_UI>().SetPauseTime(0);
					} else {
						GameObject.Find("Camera_UI24").GetComponent<Script_Play_Net_UI24>().SetPauseTime(0);
					}

					GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupGameTip(2, 20);
					gameManager.instance._MyContinueWin = 0;
					gameManager.instance.SetStatusOldScene(14);
					gameManager.instance.SetStatusScene(17);
					// Time scale is restored before the asynchronous load so the next scene does
					// not start frozen.
					Time.timeScale = 1.0f;
					Application.LoadLevelAsync("SC_Challenge");
				}
			}
			else if (sceneStatus == 11) {
				if (GameObject.Find("ConnectWait") != null) {
					GameObject.Find("ConnectWait").GetComponent<Connect_NetWait>().TryReconnect();
				} else if (GameObject.Find("ConnectNetGame") != null) {
					GameObject.Find("ConnectNetGame").GetComponent<ConnectNetplay>().ForcedMatchAI();
				}
			}
			else if (sceneStatus == 16) {
				if (GameObject.Find("ResultPage_Mul") != null) {
					GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopOff();
				}

				GameObject.Find ("ConnNetChallenge").GetComponent<Connect_NetChallenge> ().ConnNetStop ();
			}
			else if (gameManager.instance._isLogInOutStatus) {
				gameManager.instance._isLogInOutStatus = false;
			}
			else {
				ResumePopScene();
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown (KeyCode.Escape)) {
			// Escape is ignored while a jewel purchase or a tutorial is in progress.
			if (gameManager.instance.bPurchasingJewel) {
				return;
			}

			if (gameManager.instance._nowTutorIng) {
				return;
			}

			Script_SoundManager.Instance.Effect_PopupWindow ();
			// Captured before ChangeScene, because ChangeScene switches on typeNowStatus.
			typeNowStatus = gameManager.instance.GetStatusScene ();
			
			ChangeScene();
		}
	}
	
	public void PopUpMessage(int typeTitle, int typeMsg) {
		// Texts and fonts are reloaded on each open so they follow the current locale and font.
		LoadXmlPopMsg ();
		LoadXmlPopButton ();
		
		btnLong.button.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		BgPopUpStyle.font = gameManager.instance.m_localFont;
		
		statusType = typeTitle;
		// typeTitle and typeMsg must be in 0–11 because the arrays hold 12 entries. This typeMsg
		// parameter hides the typeMsg field, so the pause dialog's message index does not change.
		strViewTitle = strTitleMenu [typeTitle];
		strViewMsg = strMsg [typeMsg];
		
		txBgPopError = Resources.Load("Shopmenu/PopupBG") as Texture;
		txPopUpInside = Resources.Load("Popup_Pause/PopupBG_Text") as Texture;
		
		// Turns on the background blocker and the global popup flag. The OK handler in DoWindow
		// turns both off.
		NothingBg.bBg = true;
		gameManager.instance._nowOnPopup = true;
		IsPopup = true;
	}
	
	//Server Connect Failed
	public void PopUpMessageFailedConnect(int type, int msg) {
		LoadXmlPopMsg ();
		LoadXmlPopButton ();
		
		btnLong.button.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		BgPopUpStyle.font = gameManager.instance.m_localFont;
		
		statusType = type;
		strViewTitle = strTitleMenu [type];
		strViewMsg = strMsg [msg];

		txBgPopError = Resources.Load("Shopmenu/PopupBG") as Texture;
		txPopUpInside = Resources.Load("Popup_Pause/PopupBG_Text") as Texture;
		
		NothingBg.bBg = true;
		gameManager.instance._nowOnPopup = true;
		IsPopupError = true;
	}

	/// <summary>
	/// Draws the connection-error box. OK closes it and then retries the connection according to
	/// scene status (11, 17 or 16). Cancel either answers the statusType-7 question with 0 or opens
	/// the pause flow.
	/// </summary>
	void DoWindowError(int windowID) {
		Graphics.DrawTexture (new Rect (0 * screenDX, 0 * screenDY, 562 * screenDX, 414 * screenDY), txBgPopError);
		Graphics.DrawTexture (new Rect (17 * screenDX, 113 * screenDY, 526 * screenDX, 219 * screenDY), txPopUpInside);

		// The style is shared, so the title size (30/480 of the height) is set before the title is
		// drawn and the 15/480 size is restored for the message and the other windows.
		BgPopUpStyle.fontSize = (int)(Screen.height * 30.0f / 480.0f);
		GUI.Label (new Rect (164 * screenDX, 14 * screenDY, 370 * screenDX, 60 * screenDY), strViewTitle, BgPopUpStyle);
		
		BgPopUpStyle.fontSize = (int)(Screen.height * 15.0f / 480.0f);
		GUI.Label (new Rect (145 * screenDX, 100 * screenDY, 300 * screenDX, 280 * screenDY), strViewMsg, BgPopUpStyle);
		
		GUI.skin = btnNormal;
		//OK
		if (GUI.Button (new Rect (327 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn [6])) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			gameManager.instance._nowOnPopup = false;
			IsPopupError = false;
			NothingBg.bBg = false;
			
			// For status type 7, OK sends the value 1 to the server before the scene-specific
			// retry.
			if (statusType == 7) {
				gameManager.instance._connGoogleYesOrNo = 1;
				ConnectServer.Instance.ConnStatusGoogleYesOrNo();
			}
			statusType = -1;
			
			// This retry step depends only on the current scene status, not on statusType.
			if (gameManager.instance.GetStatusScene () == 11) {
				GameObject.Find("ConnectWait").GetComponent<Connect_NetWait>().TryReconnect();
			}
			else if (gameManager.instance.GetStatusScene() == 17 ) {
				GameObject.Find("PopChallenge").GetComponent<Script_PopupChallenge>().TryReconnect();
			}
			else if (gameManager.instance.GetStatusScene() == 16 ) {
				GameObject.Find("ConnNetChallenge").GetComponent<Connect_NetChallenge>().ReconnectNetStop();
			}
		}
		
		//Cancel
		if (GUI.Button (new Rect (77 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn [7])) {
			Script_SoundManager.Instance.Effect_MenuBtn();

			// For status type 7, Cancel closes the box and sets the value to 0. If a Google id is
			// stored, the Java signOut call runs; otherwise the 0 is sent to the server directly.
			if (statusType == 7) {
				statusType = -1;

				gameManager.instance._nowOnPopup = false;
				IsPopupError = false;
				NothingBg.bBg = false;

				if (gameManager.instance._IDForGoogle != string.Empty) {
					gameManager.instance._connGoogleYesOrNo = 0;
					AndroidManager.GetInstance().CallJavaFunc("signOut","");
				}
				else {
					gameManager.instance._connGoogleYesOrNo = 0;
					ConnectServer.Instance.ConnStatusGoogleYesOrNo();
				}
				return;
			}

			// For any other type, Cancel leaves IsPopupError set and opens the pause/quit flow on
			// top of it.
			PauseSglGame();
		}
	}

	/// <summary>
	/// Draws the one-button message box. OK first acts on statusType, then acts on the current
	/// scene status, and finally clears the popup flags and resets statusType to -1.
	/// </summary>
	void DoWindow(int windowID) {
		Graphics.DrawTexture (new Rect (0 * screenDX, 0 * screenDY, 562 * screenDX, 414 * screenDY), txBgPopError);
		Graphics.DrawTexture (new Rect (17 * screenDX, 113 * screenDY, 526 * screenDX, 219 * screenDY), txPopUpInside);
		
		BgPopUpStyle.fontSize = (int)(Screen.height * 30.0f / 480.0f);
		GUI.Label (new Rect (164 * screenDX, 12 * screenDY, 370 * screenDX, 60 * screenDY), strViewTitle, BgPopUpStyle);
		
		BgPopUpStyle.fontSize = (int)(Screen.height * 15.0f / 480.0f);
		GUI.Label (new Rect (140 * screenDX, 150 * screenDY, 300 * screenDX, 120 * screenDY), strViewMsg, BgPopUpStyle);
		
		GUI.skin = btnNormal;
		//OK
		if (GUI.Button (new Rect (207 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn [6])) {
			if (statusType == 0) {
				GameObject.Find("Camera_Title").GetComponent<StartTitle>().FailedLogIn();
				Application.LoadLevel ("SC_Title");
				gameManager.instance._nowOnPopup = false;
			}
			else if (statusType == 3) {
				if (GameObject.Find ("Spinner") != null) {
					GameObject.Find ("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				}
				
				gameManager.instance._nowOnPopup = false;
			}
			else if (statusType == 5) {
				GameObject.Find("Spinner").GetComponent<Script_Spinner>().LoadingSpinner(true, 4);
				if (ConnectServer.Instance.url_Down != string.Empty) {
					Application.OpenURL(ConnectServer.Instance.url_Down);
				}
			}
			else if (statusType == 1) {
				gameManager.instance._nowOnPopup = false;
				if (gameManager.instance.GetStatusScene () == 0) {
					GameObject.Find("Camera_Title").GetComponent<StartTitle>().FailedLogIn();
				}
				else {
					Application.LoadLevel("SC_Title");
				}
			}
			else if (statusType != 1) {
				if (GameObject.Find ("Spinner") != null) {
					GameObject.Find ("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				}
			}
			
			// Scene status 7 also closes the game tip and cancels the ready popup. Statuses 8 and
			// 11 return to the game-select scene.
			if (gameManager.instance.GetStatusScene () == 7) {
				GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupOffGameTip();
				GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopReadyCancel();
			}
			else if (gameManager.instance.GetStatusScene () == 8) {
				gameManager.instance._nowOnPopup = false;
				gameManager.instance.SetStatusOldScene(12);

				Application.LoadLevel("SC_GameSelect");
			}
			else if (gameManager.instance.GetStatusScene () == 11) {
				gameManager.instance._nowOnPopup = false;
				
				Application.LoadLevel("SC_GameSelect");
			}
			
			// Reached on every OK press, whatever branches ran above.
			gameManager.instance._nowOnPopup = false;
			statusType = -1;
			IsPopup = false;
			NothingBg.bBg = false;
		}
	}

	/// <summary>
	/// Draws the pause/quit dialog. The upper button closes it and resumes what typeNowStatus
	/// paused. The lower button quits the app or leaves the current game or room, depending on the
	/// same status.
	/// </summary>
	void PauseQuitWindow(int windowID)
	{
        Graphics.DrawTexture(new Rect(0, 0, 449 * screenDX, 441 * screenDY), txBgPop);
        GUI.Label (new Rect (23 * screenDX, 33 * screenDY, 395 * screenDX, 100 * screenDY), strMsg [typeMsg], BgPopUpStyle);
        GUI.skin = btnLong;
        // With typeMsg = 1 the upper button shows strBtn[3] and the lower button shows strBtn[2];
        // typeMsg = 2 uses strBtn[5] and strBtn[4].
        if (GUI.Button (new Rect (152 * screenDX, 205 * screenDY, 218 * screenDX, 61 * screenDY), strBtn [2 * typeMsg+1]))
        {
            gameManager.instance._isPauseGameForQuit = false;

            if (typeNowStatus == 0) {
				gameManager.instance._nowOnPopup = false;
				NothingBg.bBg = false;
			}
			else if (typeNowStatus == 1) {
				gameManager.instance._nowOnPopup = false;
				GameObject.Find("PopNotice").GetComponent<Script_Notice>().PopFirstNotice();
				NothingBg.bBg = false;
			}
			else if (typeNowStatus == 8) {
				if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3 || gameManager.instance._GameLevel == 8) {
					GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetPause(false);
				} else {
					GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPause(false);
				}
				NothingBg.bBg = false;
			}
			else if (typeNowStatus == 14) {
				gameManager.instance._nowOnPopup = false;
				NothingBg.bBg = false;
			}
			else if (typeNowStatus == 41) {
				Time.timeScale = 1.0f;

				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopReadyNotCancel();
				NothingBg.bBg = false;
			}
			else if (typeNowStatus == 11) {
				Time.timeScale = 1.0f;
				
				// In status 11 the shared blocker stays on while the error popup is still open, so
				// that popup keeps its background.
				if (!IsPopupError) {
					gameManager.instance._nowOnPopup = false;
					NothingBg.bBg = false;
				}
			}

			typeMsg = 0;
			IsBack = false;
        }


        GUI.skin = btnLong;
        // The lower button's action depends on typeNowStatus: statuses 0 and 1 quit the app (1
        // saves the tutorial step first), 8 stops the single game, 11 cancels the wait, 14 leaves
        // the net room, and 41 cancels the ready page.
        if (GUI.Button (new Rect (152 * screenDX, 300 * screenDY, 218 * screenDX, 61 * screenDY), strBtn [2 * typeMsg]))
        {
			if (typeNowStatus == 0) {
				System.GC.Collect ();
				Application.Quit();
			}
			else if (typeNowStatus == 1) {
				SaveData_Temp();
				
				System.GC.Collect ();
				Application.Quit();
			}
			else if (typeNowStatus == 8) {
				gameManager.instance.SetStatusOldScene(12);
				ConnectServer.Instance.ConnStopSingleGame();
			}
			else if (typeNowStatus == 11) {
				GameObject.Find("ConnectWait").GetComponent<Connect_NetWait>().CancelWait();
			}
			else if (typeNowStatus == 14) {
				gameManager.instance._isPauseGameForQuit = false;
				gameManager.instance._MyContinueWin = 0;
				gameManager.instance.SetStatusOldScene(14);
				
				GameObject.Find("ConnectNetGame").GetComponent<ConnectNetplay>().LeaveNetGameRoom();
			}
			else if (typeNowStatus == 41) {
				gameManager.instance.SetStatusScene(7);
				gameManager.instance.SetStatusOldScene(7);
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopReadyCancel();
			}
			
			typeMsg = 0;
			NothingBg.bBg = false;
			IsBack = false;
			
			// Unfreezes time after the pause dialog closes through the lower button.
			Time.timeScale = 1.0f;
		}
	}

	/// <summary>
	/// Hides only the pause dialog; the blocker and the global popup flag are left unchanged.
	/// </summary>
	public void PopupOff() {
		IsBack = false;
	}

	/// <summary>
	/// Opens the back/pause flow for the current scene, like Escape does, after reloading texts and
	/// fonts.
	/// </summary>
	public void PauseSglGame() {
		Script_SoundManager.Instance.Effect_PopupWindow();

		typeNowStatus = gameManager.instance.GetStatusScene ();

		LoadXmlPopMsg ();
		LoadXmlPopButton ();
		
		btnLong.button.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		BgPopUpStyle.font = gameManager.instance.m_localFont;

        ChangeScene();
    }

    /// <summary>
    /// Handles a back request. A jewel popup in the scene takes priority. Otherwise the action
    /// depends on typeNowStatus: some statuses toggle the pause dialog, others hand the back action
    /// to the scene's own script or load another scene.
    /// </summary>
    void ChangeScene() {
        // If a message box is open it is closed (reopening the jewel popup for type 2). Otherwise
        // the jewel counter may close its own popup, and if it reports true, nothing else happens.
        if (GameObject.Find("AppleJewelNum") != null) {
			if (IsPopup) {
				IsPopup = false;
				NothingBg.bBg = false;
				if (statusType == 2) {
					GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().PopupReOn();
				}

				return;
			}
			else {
				bool bBug = GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel> ().PopupOffOrClose ();
				if (bBug) {
					return;
				}
			}
		}

		switch (typeNowStatus) {
		case 0:
			typeMsg = 0;
			IsBack = !IsBack;
			break;
		case 1:
			if (!IsBack) {
				// Main menu: the first Escape lets the menu close its own popup; only if it
				// reports none does the quit dialog (message 0) open. A second Escape closes every
				// main-menu popup.
				if (GameObject.Find("Camera_Mainmenu").GetComponent<Script_MainMenu>().PopupOffOrBack()) {
					IsBack = false;
				} else {
					IsBack = true;
					typeMsg=0;
				}
			}
			else {
				IsBack = false;
				GameObject.Find("PopNotice").GetComponent<Script_Notice>().PopupOff();
				GameObject.Find("Camera_Mainmenu").GetComponent<Script_MainMenu>().PopupOff();
				GameObject.Find("DailyCheck").GetComponent<Script_DayCheck>().PopupOff();
			}
			break;
        case 2:
            Application.LoadLevel("SC_FriendsForApp");
            break;
		case 3:
			GameObject.Find("Camera_Shop").GetComponent<Script_Shop>().PopupOffOrBack();
			break;
        case 4:
            GameObject.Find("Camera_Gifts").GetComponent<Script_Gift>().PopupOffOrBack();
            break;
        case 5:
            GameObject.Find("Camera_Option").GetComponent<Script_Option>().PopupOffOrBack();
            break;
        case 6:
            GameObject.Find("Camera_Achieve").GetComponent<Script_Achievement>().PopupOffOrBack();
            break;
        case 7:
			GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopupOffOrBack();
			break;
		case 8:
			// Status 8 alternates between paused (message 1, scripts paused, time frozen) and
			// resumed (message 0, UI unpaused). IsBack flips with it.
			if (typeMsg != 1) {
				typeMsg = 1;
				if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3 || gameManager.instance._GameLevel == 8) {
					GameObject.Find("Camera_PlaySgl").GetComponent<Script_Play_SglLv1> ().SetPause (true);
					GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetPause(true);
				} else {
					GameObject.Find("Camera_PlaySgl24").GetComponent<Script_Play_SglLv24>().SetPause(true);
					GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPause(true);
				}
			}
			else {
				typeMsg=0;
				if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3 || gameManager.instance._GameLevel == 8) {
					GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetPause(false);
				} else {
					GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPause(false);
				}
			}
			IsBack = !IsBack;

			if (IsBack) {
				Time.timeScale = 0.0f;
			}

			break;
		case 9:
			break;
		case 11:
			typeMsg = 2;
			IsBack = !IsBack;
			break;
		case 12:
			gameManager.instance.SetStatusOldScene(12);
			System.GC.Collect();

			// At tutorial step 30 below level 4, the tutorial-end scene loads instead of the
			// server competition call.
			if(gameManager.instance._nowTutorStep == 30 && gameManager.instance._MyLv < 4) {
				ConnectServer.Instance.ConnFteDate(50);
				Application.LoadLevelAsync ("SC_TutorEnd");
			}
			else {
				ConnectServer.Instance.ConnCompetition();
			}
			break;
        case 13:
            GameObject popupExp = GameObject.Find("Popup_Exp");
            if (popupExp != null) {
                popupExp.GetComponent<Script_PopupExp>().PopupOFF();
            }
            break;
		case 14:
			typeMsg = 2;
			IsBack = !IsBack;
			break;
        case 15:
            // Returns before the final sync, so the blocker and popup flag stay as they are.
            return;
        case 16:
			gameManager.instance.SetStatusOldScene(16);

			if (GameObject.Find("ResultPage_Mul") != null) {
				GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopOff();
				GameObject.DestroyObject(GameObject.Find("ResultPage_Mul"));
			}

			break;
        case 17:
            gameManager.instance.SetStatusOldScene (17);
            GameObject.Find("PopChallenge").GetComponent<Script_PopupChallenge>().DeviceBackPopResult();
            break;
        case 19:
            break;
        case 20:
            gameManager.instance._nowTutorStep = 10;
            Application.LoadLevel("SC_MainMenu");
			break;
        case 27:
            GameObject.Find("Camera_Friend").GetComponent<Script_FriendForApp>().PopupOffCheck();
            break;
        case 41:
            gameManager.instance.SetStatusScene(7);
            gameManager.instance.SetStatusOldScene(7);
            GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopOffFailedConnect();
            break;
		case 50:
            Application.LoadLevel("SC_Option");
			break;
        default:
            Application.LoadLevel("SC_MainMenu");
            break;
		}

		// The blocker and global popup flag mirror IsBack, including for statuses whose case did
		// not change it.
		if (IsBack) {
			NothingBg.bBg = true;
			gameManager.instance._nowOnPopup = true;
		} else {
			NothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
    }

	void SaveData_Temp() {
		// Stores the tutorial step in PlayerPrefs under "TutorStep".
		PlayerPrefs.SetInt ("TutorStep", gameManager.instance._nowTutorStep);
	}

	void LoadXmlPopButton() {
		// Loads a locale-specific text asset through Resources. If the asset is missing, textAsset
		// is null and reading .text throws.
		string pathText = string.Format ("StreamingAssets/Button_{0}", gameManager.instance.GetLocale ());
		TextAsset textAsset = (TextAsset)Resources.Load (pathText);
		
		XmlDocument xmlDoc = new XmlDocument ();
		// A null resolver stops the XML parser from fetching external entities or DTDs.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (textAsset.text.Trim ());
		
		foreach (XmlNode node in xmlDoc.SelectNodes("Buttons/Poppause/button")) {
			// Each id must be 0–8 to fit strBtn. A missing id attribute throws, and a repeated id
			// overwrites the earlier text.
			int idNode = Convert.ToInt16 (node.Attributes.GetNamedItem ("id").Value);
			
			strBtn [idNode] = node.InnerText;
		}
	}
	
	/// <summary>
	/// Fills titles and messages from the PopPause section; ids must be 0–11, and entries not
	/// present keep their previous value.
	/// </summary>
	void LoadXmlPopMsg() {
		string pathText = string.Format ("StreamingAssets/PopXML_{0}", gameManager.instance.GetLocale ());
		TextAsset textAsset = (TextAsset)Resources.Load (pathText);
		
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (textAsset.text.Trim ());
		
		foreach (XmlNode node in xmlDoc.SelectNodes("Pops/PopPause/title")) {
			int idNode = Convert.ToInt16 (node.Attributes.GetNamedItem ("id").Value);
			
			strTitleMenu [idNode] = node.InnerText;
		}
		
		foreach (XmlNode node in xmlDoc.SelectNodes("Pops/PopPause/msg")) {
			int idNode = Convert.ToInt16 (node.Attributes.GetNamedItem ("id").Value);
			
			strMsg [idNode] = node.InnerText;
		}
	}
	
	/// <summary>
	/// Called when the app was away too long. It shows a loading spinner, then reloads the main
	/// menu or requests fresh server data for the current scene.
	/// </summary>
	void ReloadForPastTime() {
		if (GameObject.Find ("Spinner") != null) {
			GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		}
		
		switch (gameManager.instance.GetStatusScene ()) {
		case 0://SCENE_Intro
			break;
		case 1://SCENE_MainMenu
			Application.LoadLevel ("SC_MainMenu");
			break;
		case 2://SCENE_Friends
			Application.LoadLevel ("SC_MainMenu");
			break;
		case 3://SCENE_Shop
			ConnectServer.Instance.ConnItemMenu();
			break;
		case 4://SCENE_Gift
			ConnectServer.Instance.ConnMain();
			break;
		case 5://SCENE_Option
			Application.LoadLevel ("SC_MainMenu");
			break;
		case 6://SCENE_Achievement
			Application.LoadLevel ("SC_MainMenu");
			break;
		case 7://SCENE_GameSelect
			ConnectServer.Instance.ConnCompetition();
			break;
		case 8://SCENE_SglPlay
			// During a tutorial this returns at once, leaving the spinner shown.
			if (gameManager.instance._nowTutorIng) {
				return;
			}

			ConnectServer.Instance.ConnCompetition();
			break;
		case 12://SCENE_TutorRoad
			ConnectServer.Instance.ConnCompetition();
			break;
		case 13://SCENE_GameReady
			ConnectServer.Instance.ConnCompetition();
			break;
		case 14://SCENE_SGL_countinue
			ConnectServer.Instance.ConnCompetition();
			break;
		case 16://SCENE_NetResultPage
			if (GameObject.Find ("ResultPage_Mul") != null) {
				GameObject.Find ("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopOff();
			}
			ConnectServer.Instance.ConnCompetition();
			break;
		case 17://SCENE_ChallengeGame
			if (GameObject.Find ("ResultPage_Mul") != null) {
				GameObject.Find ("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopOff();
			}
			ConnectServer.Instance.ConnCompetition();
			break;
		case 27://SCENE_Invite
			Application.LoadLevel ("SC_MainMenu");
			break;
		case 41://SCENE_ReadyPage
			ConnectServer.Instance.ConnCompetition();
			break;
		default:
			Application.LoadLevel ("SC_MainMenu");
			break;
		}
	}

	/// <summary>
	/// Closes the failed-connection popup of the given scene. Statuses 13 and 41 also move the
	/// status back to 7.
	/// </summary>
	void ClosePopupForScene (int status) {
		switch (status) {
		case 0://SCENE_Intro
			break;
		case 1://SCENE_MainMenu
			GameObject.Find("Camera_Mainmenu").GetComponent<Script_MainMenu>().PopOffFailedConnect();
			break;
		case 2://SCENE_Friends
			GameObject.Find("Camera_Friend").GetComponent<Script_Friends>().PopOffFailedConnect();
			break;
		case 3://SCENE_Shop
			GameObject.Find("Camera_Shop").GetComponent<Script_Shop>().PopOffFailedConnect();
			break;
		case 4://SCENE_Gift
			GameObject.Find("Camera_Gifts").GetComponent<Script_Gift>().PopOffFailedConnect();
			break;
		case 5://SCENE_Option
			GameObject.Find("Camera_Option").GetComponent<Script_Option>().PopOffFailedConnect();
			break;
		case 6://SCENE_Achievement
			GameObject.Find("Camera_Achieve").GetComponent<Script_Achievement>().PopOffFailedConnect();
			break;
		case 7://SCENE_GameSelect
			if (gameManager.instance.GetStatusOldScene() == 11) {
				Application.LoadLevel ("SC_GameSelect");
			}
			else {
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopOffFailedConnect();
			}
			break;
		case 8://SCENE_SglPlay
			Application.LoadLevel ("SC_GameSelect");
			break;
		case 12://SCENE_TutorRoad
			Application.LoadLevel ("SC_GameSelect");
			break;
		case 13://SCENE_GameReady
			GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopOffFailedConnect();
			gameManager.instance.SetStatusScene(7);
			break;
		case 16://SCENE_NetResultPage
			if (GameObject.Find ("ResultPage_Mul") != null) {
				GameObject.Find ("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopOff();
			}
			break;
		case 17://SCENE_ChallengeGame
			if (GameObject.Find ("ResultPage_Mul") != null) {
				GameObject.Find ("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopDestroy();
			}
			break;
		case 27://SCENE_Invite
			GameObject.Find("Camera_Friend").GetComponent<Script_FriendForApp>().PopOffFailedConnect();
			break;
        case 41://SCENE_ReadyPage
            GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopOffFailedConnect();
			gameManager.instance.SetStatusScene(7);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Resume handling for scenes without special cases in OnApplicationPause. It closes the
	/// scene's failed-connection popup and usually requests the apple count from the server again;
	/// status 0 reloads the title scene instead.
	/// </summary>
	void ResumePopScene() {
		switch (gameManager.instance.GetStatusScene ()) {
		case 0://SCENE_Intro
			Application.LoadLevel("SC_Title");
			break;
		case 1://SCENE_MainMenu
			GameObject.Find("Camera_Mainmenu").GetComponent<Script_MainMenu>().PopOffFailedConnect();
			ConnectServer.Instance.ConnGenApple();
			break;
		case 2://SCENE_Friends
			GameObject.Find("Camera_Friend").GetComponent<Script_Friends>().PopOffFailedConnect();
			ConnectServer.Instance.ConnGenApple();
			break;
		case 3://SCENE_Shop
			GameObject.Find("Camera_Shop").GetComponent<Script_Shop>().PopOffFailedConnect();
			ConnectServer.Instance.ConnGenApple();
			break;
		case 4://SCENE_Gift
			GameObject.Find("Camera_Gifts").GetComponent<Script_Gift>().PopOffFailedConnect();
			ConnectServer.Instance.ConnGenApple();
			break;
		case 5://SCENE_Option
			GameObject.Find("Camera_Option").GetComponent<Script_Option>().PopOffFailedConnect();
			ConnectServer.Instance.ConnGenApple();
			break;
		case 6://SCENE_Achievement
			GameObject.Find("Camera_Achieve").GetComponent<Script_Achievement>().PopOffFailedConnect();
			ConnectServer.Instance.ConnGenApple();
			break;
		case 7://SCENE_GameSelect
			if (gameManager.instance.GetStatusOldScene() == 11) {
				Application.LoadLevel ("SC_GameSelect");
			}
			else {
				ConnectServer.Instance.ConnGenApple();
			}
			break;
		case 12://SCENE_TutorRoad
			gameManager.instance.SetStatusOldScene(12);
			ConnectServer.Instance.ConnCompetition();
			break;
		case 13://SCENE_GameReady
			GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopOffFailedConnect();
			gameManager.instance.SetStatusScene(7);
			ConnectServer.Instance.ConnGenApple();
			break;
		case 17://SCENE_ChallengeGame
			if (GameObject.Find ("ResultPage_Mul") != null) {
				GameObject.Find ("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopOff();
			}
			GameObject.Find("PopChallenge").GetComponent<Script_PopupChallenge>().ReCountBuyAppleORCancel();
			break;
		case 27://SCENE_Invite
			GameObject.Find("Camera_Friend").GetComponent<Script_FriendForApp>().PopOffFailedConnect();
			ConnectServer.Instance.ConnGenApple();
			break;
        case 41://SCENE_ReadyPage
            GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopOffFailedConnect();
			gameManager.instance.SetStatusScene(7);
			ConnectServer.Instance.ConnGenApple();
			break;
		default:
			break;
		}
    }
}
