/*
 * Draws a scrollable list of friends with send and receive buttons, plus Google and Facebook
 * sign-in and invite buttons, and opens a confirm popup for the chosen friend. The friend list
 * lives in gameManager.instance._friendsApp. Update turns mouse or touch drags into scroll offset
 * and release inertia, and starts a coroutine once to fill in profile images. OnGUI reads that
 * offset through ScrollWindow and draws each visible row. A row button stores the target friend in
 * gameManager and raises bSendApple or bRecieveApple. The popup window then either clears that
 * state or calls ConnectServer and closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

public class Script_FriendForApp : MonoBehaviour
{
	/// <summary>
	/// Row index under the press, with -1 for none; Update resets it on every frame that does not
	/// start a new press.
	/// </summary>
	private int selected = -1;
	private Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Seconds over which release velocity fades toward zero.
	/// </summary>
	private const float inertiaDuration = 0.5f;

	private Texture txBoardBg, txBoardBgIn;
	public GUISkin btnClose;
	
	/// <summary>
	/// Screen area, in GUI coordinates (y down), where presses and drags act on the list.
	/// </summary>
	private Rect rectTouchArea;
	public GUIStyle boardMainRank;
	public GUIStyle stylePop;
	
	/// <summary>
	/// Release speed in pixels per second that keeps moving scrollPosition.y after the finger
	/// lifts.
	/// </summary>
	private float scrollVelocity = 0.0f;
	private float timeTouchPhaseEnded = 0.0f;
	/// <summary>
	/// Last pointer position in Input coordinates (y up), used to measure drag distance between
	/// frames.
	/// </summary>
	private Vector2 curMousePosition = new Vector2(0.0f, 0.0f);
	private Texture txMemBg;
	/// <summary>
	/// Scaled size of one friend row; the scroll math in Update, TouchToRowIndex and ScrollWindow
	/// all depend on it.
	/// </summary>
	private Vector2 rowSize;
	private string strSelectedFriend = string.Empty;
	
	private Rect windowRect;
	
	private Texture txPopBg, txPopInside, txAppleIcon;
	/// <summary>
	/// Filled by id from the locale message XML; indices 0 to 5 are read below.
	/// </summary>
	private string[] strMsg = new string[10];
	/// <summary>
	/// Filled by id from the locale button XML; index 0 is the confirm button and index 1 the
	/// cancel button.
	/// </summary>
	private string[] strBtn = new string[10];
	/// <summary>
	/// Whether the send popup is shown; only one of this flag and bRecieveApple is set at a time.
	/// </summary>
	private bool bSendApple = false;
	private bool bRecieveApple = false;
	
	public GUISkin btnNormal;
	public GUISkin toggleRcv;
	public GUISkin toggleSend;
	
	public GUISkin btnUserInfo;
	
	public GUISkin btnLeftPlus;
	public GUISkin btnRightPlus;
	private Texture txIconGoogle, txIconFacebook, txIconFriend;
	
	public GUISkin btnGoogle;
	public GUISkin btnFacebook;
	
	private float screen_dX;
	private float screen_dY;
	private Script_NothingBG nothingBg;
	
	/// <summary>
	/// Stays true only until Update first starts AddFriendForNotApp, which clears it before its
	/// first yield.
	/// </summary>
	private bool bLoadFriendsProfile = true;
	
	/// <summary>
	/// Google invite text, picked by m_localeCode: "0" uses entry 0, "1" uses entry 1, any other
	/// code uses entry 2.
	/// </summary>
	public string[] msgGoogleInvite;
	
	private void Awake()
	{
		// Registers this screen with gameManager; nothingBg is the dim background shown while a
		// popup is open.
		gameManager.instance.SetStatusScene((int)gameManager.StatusScene.STATUS_SCENE_FRIENDFORAPP);
		nothingBg = GetComponent<Script_NothingBG>();
	}
	
	private void Destroy()
	{
		// Frees loaded assets that nothing references any more.
		Resources.UnloadUnusedAssets();
	}
	
	private void Start()
	{
		// Both scale factors come out to Screen.width / 960, so a 1920-wide screen gives 2 for
		// each and layout keeps the width's aspect on both axes.
		screen_dX = Screen.width / 960f;
		screen_dY = ((float)(Screen.width * 2)) / 1920f;
		
		transform.Find("BackGround_All").Find("Background_Allgrey").guiTexture.pixelInset = new Rect(-960f / 2 * screen_dX, -640f / 2 * screen_dY, 960f * screen_dX, 640f * screen_dY);
		transform.FindChild("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();
		
		txMemBg = (Texture)Resources.Load("Mainmenu/RankBoardBG2");
		txBoardBg  = (Texture)Resources.Load("Mainmenu/MainmenuPopBoard");
		txBoardBgIn = (Texture)Resources.Load("Mainmenu/MainmenuRankBoard");
		
		txPopBg = (Texture)Resources.Load("Shopmenu/PopupBG");
		txPopInside = (Texture)Resources.Load("Popup_Pause/PopupBG_Text");
		txAppleIcon = (Texture)Resources.Load("Items/Items");
		txIconGoogle = (Texture)Resources.Load("Mainmenu/icon_googleuser");
		txIconFacebook = (Texture)Resources.Load("Mainmenu/icon_facebookuser");
		
		txIconFriend = (Texture)Resources.Load("Friendmenu/nomessage");
		
		// Touch area and row size are computed once here, so the values in use are those from the
		// screen size at start.
		rectTouchArea = new Rect (69f * screen_dX, 106f * screen_dY, 670f * screen_dX, 300f * screen_dY);
		rowSize = new Vector2 (645f * screen_dX, 72f * screen_dY);
		
		// The message and button strings must be loaded before OnGUI first reads strMsg and
		// strBtn.
		LoadXmlFriendMsg();
		LoadXmlFriendButton();
		
		stylePop.font = gameManager.instance.m_localFont;
		boardMainRank.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		boardMainRank.fontSize = (int)(Screen.height * 15.0f/480.0f);
		btnNormal.button.fontSize = (int)(Screen.height * 15.0f/480.0f);
		ConnectServer.Instance.ConnGenApple();
	}
	
	private void OnGUI()
	{	
		// Depth 6 for the board; the popups below raise it to 2 while drawing so the window sits
		// above, then set it back.
		GUI.depth = 6;
		
		Graphics.DrawTexture (new Rect (34f * screen_dX, 63f * screen_dY, 741f * screen_dX, 467f * screen_dY), txBoardBg);
		Graphics.DrawTexture (new Rect (53f * screen_dX, 98f * screen_dY, 689f * screen_dX, 316f * screen_dY), txBoardBgIn);
		
		// The list is drawn before the buttons and labels below, which then draw over it.
		ScrollWindow ();
		
		GUI.skin = btnGoogle;
		if (GUI.Button (new Rect (142f * screen_dX, 418f * screen_dY, 74f * screen_dX, 75f * screen_dY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			// No Google ID yet means not signed in: the click starts sign-in and records that this
			// screen asked for it; once signed in, the same button sends an invite.
			if(gameManager.instance._IDForGoogle == string.Empty)
			{
				gameManager.instance._statusViewForGoogle = (int)(gameManager.eStatusView.STATUSFORFRIENDAPP);
				gameManager.instance._isLogInOutStatus = true;
				AndroidManager.GetInstance().CallJavaFunc("signin", string.Empty);
			}
			else
			{
				string msg = string.Empty;
				if(gameManager.instance.m_localeCode == "0")
				{
					msg = msgGoogleInvite[0];
				}
				else if(gameManager.instance.m_localeCode == "1")
				{
					msg = msgGoogleInvite[1];	
				}
				else
				{
					msg = msgGoogleInvite[2];	
				}
				
				// The invite text and the store link are joined with "|" into the one string
				// argument of the Java call.
				msg += "|" + "http://market.android.com/details?id=com.lanvitra.ftt.google";
				AndroidManager.GetInstance().CallJavaFunc("inviteGoogle", msg);
			}
		}
		GUI.skin = btnLeftPlus;
		// Before Google sign-in the plus icon is a plain Box that cannot be clicked.
		if(gameManager.instance._IDForGoogle == string.Empty)
		{
			GUI.Box(new Rect(60f * screen_dX, 423f * screen_dY, 77f * screen_dX, 66f * screen_dY), string.Empty);
		}
		else
		{				
			if(GUI.Button(new Rect (60f * screen_dX, 423f * screen_dY, 77f * screen_dX, 66f * screen_dY), string.Empty))
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				string msg = string.Empty;
				if(gameManager.instance.m_localeCode == "0")
				{
					msg = msgGoogleInvite[0];
				}
				else if(gameManager.instance.m_localeCode == "1")
				{
					msg = msgGoogleInvite[1];	
				}
				else
				{
					msg = msgGoogleInvite[2];	
				}
				
				msg += "|" + "http://market.android.com/details?id=com.lanvitra.ftt.google";
				AndroidManager.GetInstance().CallJavaFunc("inviteGoogle", msg);
			}
		}
		
		
		GUI.skin = btnFacebook;
		if (GUI.Button (new Rect (229f * screen_dX, 418f * screen_dY, 74f * screen_dX, 75f * screen_dY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			// When not logged in to Facebook, the click sets a flag on gameManager and starts
			// login; when logged in, it opens the friends scene.
			if(!FB.IsLoggedIn)
			{
				gameManager.instance._logInFacebookAtFriendApp = true;
				FBInteractive.GetInstance().CallFBLogin();
			}
			else
				Application.LoadLevel("SC_Friends");
		}
		GUI.skin = btnRightPlus;
		if(!FB.IsLoggedIn)
		{
			GUI.Box(new Rect(309f * screen_dX, 423f * screen_dY, 77f * screen_dX, 66f * screen_dY), string.Empty);
		}
		else
		{
			if (GUI.Button (new Rect (309f * screen_dX, 423f * screen_dY, 77f * screen_dX, 66f * screen_dY), string.Empty))
			{
				Application.LoadLevel("SC_Friends");
			}
		}
		
		boardMainRank.normal.textColor = new Color(0x4B/255f, 0x6B/255f, 0xB2/255f);
		boardMainRank.fontSize = (int)(Screen.height * 12.0f/480.0f);
		// The label sets its own color and size because DrawFriendAvatar changes the same
		// boardMainRank style for each row.
		GUI.Label(new Rect(390f * screen_dX, 428f * screen_dY, 350f * screen_dX, 64f * screen_dY), strMsg[4], boardMainRank);
		
		// An empty friend list shows a placeholder picture and strMsg[5] in place of rows.
		if(gameManager.instance._friendsApp.Count < 1)
		{
			Graphics.DrawTexture (new Rect (212f * screen_dX, 158f * screen_dY, 395f * screen_dX, 199f * screen_dY), txIconFriend);
			boardMainRank.fontSize = (int)(Screen.height * 12.0f/480.0f);
			GUI.Label(new Rect(377f * screen_dX, 187f * screen_dY, 195f * screen_dX, 92f * screen_dY), strMsg[5], boardMainRank);
		}
		
		GUI.skin = btnClose;
		if (GUI.Button (new Rect (714f * screen_dX, 453f * screen_dY, 63f * screen_dX, 64f * screen_dY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			Application.LoadLevel("SC_MainMenu");
		}
		// Both popups use window id 1; only one flag is set at a time, so only one window is
		// drawn.
		if(bSendApple)
		{
			GUI.depth = 2;
			windowRect = new Rect (203f * screen_dX, 117f * screen_dY, 562f * screen_dX, 414f * screen_dY);
			windowRect = GUI.Window (1, windowRect, DoWindowSendOK, string.Empty, stylePop);
			GUI.depth = 6;
		}
		if(bRecieveApple)
		{
			GUI.depth = 2;
			windowRect = new Rect (203f * screen_dX, 117f * screen_dY, 562f * screen_dX, 414f * screen_dY);
			windowRect = GUI.Window (1, windowRect, DoWindowRecieveOK, string.Empty, stylePop);
			GUI.depth = 6;
		}
	}
	///Update the friends of the profile image is not the application
	IEnumerator AddFriendForNotApp()
	{
		// Cleared before any yield, so the StartCoroutine call in Update runs this once.
		bLoadFriendsProfile = false;
		for (int i = 0; i < gameManager.instance._friendsApp.Count; i++)
		{
			_InfoFriend tempFriend = new _InfoFriend();
			tempFriend = gameManager.instance._friendsApp[i];
			// An empty URL gets a local thumbnail; Random.Range with ints excludes the top value,
			// so the suffix is 1 to 6.
			if(tempFriend._urlProfile == string.Empty)
			{
				int randIndex = Random.Range(1, 7);
				tempFriend._txProfile = (Texture)Resources.Load("ProfileThumb/profile_A_0"+randIndex);
			}
			else
			{
				// Downloads again until a texture arrives, then marks _statusLoadTxOK as 1; each
				// try waits one WWW request.
				while(tempFriend._statusLoadTxOK == 0)
				{
					WWW wwwload = new WWW(tempFriend._urlProfile);
	    			yield return wwwload;
	    			wwwload.texture.filterMode = FilterMode.Point;
	    			tempFriend._txProfile = wwwload.texture;
				
	    			if(tempFriend._txProfile != null)
	    			{
	    				tempFriend._statusLoadTxOK = 1;
	    			}
				}
				
			}
			// The changed entry is stored back at index i in the shared list.
			gameManager.instance._friendsApp[i] = tempFriend;
		}
	}
	
	private void Update()
	{
		if(bLoadFriendsProfile)
		{
			StartCoroutine(AddFriendForNotApp());
		}
		// While any popup is open, list input is ignored, so drags cannot scroll beneath the
		// window.
		if(!gameManager.instance._nowOnPopup)
		{
			if(Input.GetMouseButtonDown(0))
			{
				// Input.mousePosition has its origin at the bottom, while the touch rect uses GUI
				// coordinates from the top. The y value is flipped against Screen.height.
				if(rectTouchArea.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				{
					selected = TouchToRowIndex((Vector2)Input.mousePosition);
					curMousePosition = (Vector2)Input.mousePosition;
				}
			}
			if(Input.GetMouseButton(0))
			{
				if(rectTouchArea.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				{
					scrollVelocity = 0.0f;
					// Input y grows upward, so dragging the finger up raises scrollPosition.y and
					// moves later rows into view.
					scrollPosition.y += Input.mousePosition.y - curMousePosition.y;
					curMousePosition = (Vector2)Input.mousePosition;
				}
			}
			if(Input.GetMouseButtonUp(0))
			{
				if(rectTouchArea.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				{
					if( selected <= -1)
					{
						// Only a last-frame move of at least 5 pixels starts inertia; for example,
						// 10 pixels over a 0.02 second frame gives a velocity of 500.
						if(Mathf.Abs(Input.mousePosition.y - curMousePosition.y)  >= 5)
							scrollVelocity = (int)((Input.mousePosition.y - curMousePosition.y) / Time.deltaTime);
						timeTouchPhaseEnded = Time.time;
					}
				}
			}
			if(!Input.GetMouseButtonDown(0))
			{
				selected = -1;
				
				if( scrollVelocity != 0.0f)
				{
			       	// t is the time since release divided by inertiaDuration; at 400 px/s and 0.1
			       	// s after release, t = 0.2 and the frame speed is Lerp(400, 0, 0.2) = 320.
			       	// Velocity is set to zero once t reaches the inertiaDuration value.
			       	float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
			       	float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
			       	scrollPosition.y += frameVelocity * Time.deltaTime;
					if( t >= inertiaDuration)
						scrollVelocity = 0.0f;
				}
			}
		}
	}
	
	/// <summary>
	/// Turns a press into a row index by flipping y to the top, adding the scroll offset, and
	/// taking off one row height. With a screen height of 640, rows 72 high, no scroll and a touch
	/// at input y 400: 640 - 400 = 240, 240 - 72 = 168, and 168 / 72 truncates to 2.
	/// </summary>
	private int TouchToRowIndex(Vector2 touchPos)
	{
		float y = Screen.height - touchPos.y;
		y += scrollPosition.y;
		y -= rowSize.y;
		
		int selRow = (int)(y / rowSize.y);
		// The result is capped at Count + 1, the same row count the scroll content height uses.
		selRow = Mathf.Min(selRow, gameManager.instance._friendsApp.Count + 1);
		
		return selRow;
	}
	
	private void ScrollWindow()
	{
		Rect rectVisible = new Rect (69f * screen_dX, 106f * screen_dY, 655f * screen_dX, 295f * screen_dY);
		// The content height gets one row more than the friend count, which gives the scroll range
		// room past the last row.
		Rect rectToTal = new Rect (69f * screen_dX, 106f * screen_dY, rowSize.x, (gameManager.instance._friendsApp.Count + 1) * rowSize.y);
		
		GUI.skin = toggleSend;
		scrollPosition = GUI.BeginScrollView (rectVisible, scrollPosition, rectToTal, false, false);
		
		Rect rowRect = new Rect(0f, 0f, rowSize.x, rowSize.y);
		
		for(int i = 0; i < gameManager.instance._friendsApp.Count; i ++)
		{
			// Rows outside the visible scroll band are skipped, but rowRect still moves down, so
			// later rows keep the right positions.
			if( rowRect.yMax >= scrollPosition.y && rowRect.yMin <= scrollPosition.y + rectVisible.height)
			{
				Rect ifRect = new Rect (69f * screen_dX, (106 + 72 * i) * screen_dY, 655f * screen_dX, 72f * screen_dY);
				GUI.BeginGroup(ifRect);
					GUI.DrawTexture(new Rect(0f * screen_dX, 0f * screen_dY, 655f * screen_dX, 72f * screen_dY), txMemBg);
					if(i == selected)
					{
						DrawFriendAvatar(i);
						ButtonFriendSendApple(i);
						ButtonFriendRecieveApple(i);
					}
					else
					{
						DrawFriendAvatar(i);
						ButtonFriendSendApple(i);
						ButtonFriendRecieveApple(i);
					}
				GUI.EndGroup();
			}
			rowRect.y += rowSize.y;
		}
		
		GUI.EndScrollView ();
	}
	
	private void DrawFriendAvatar(int rank)
	{
		// True draws the Facebook icon and false the Google icon, matching the network label set
		// when a button is clicked.
		if(gameManager.instance._friendsApp[rank]._forGoogleorFacebook)	// false is google
		{
			GUI.DrawTexture(new Rect(14f * screen_dX, 17f * screen_dY, 39f * screen_dX, 38f * screen_dY), txIconFacebook);
		}
		else
		{
			GUI.DrawTexture(new Rect(14f * screen_dX, 17f * screen_dY, 39f * screen_dX, 38f * screen_dY), txIconGoogle);
		}
		if(gameManager.instance._friendsApp[rank]._txProfile != null)
		{
			GUI.DrawTexture (new Rect (67f * screen_dX, 14f * screen_dY, 52f * screen_dX, 52f * screen_dY), gameManager.instance._friendsApp[rank]._txProfile);
		}
		// Resets the shared style to white at size 15 for each row, because OnGUI sets it to a
		// blue color at size 12 for its own label.
		boardMainRank.normal.textColor = new Color(1f, 1f, 1f);
		boardMainRank.fontSize = (int)(Screen.height * 15.0f/480.0f);
		GUI.Label(new Rect(127f * screen_dX, 17f * screen_dY, 200f * screen_dX, 45f * screen_dY), gameManager.instance._friendsApp[rank]._nameFriend, boardMainRank);

	}
	
	private void ButtonFriendSendApple(int rank)
	{
		// A friend already sent to shows an inert Box in place of the send button.
		if(gameManager.instance._friendsApp[rank]._sendApple)
		{
			GUI.skin = toggleSend;
			GUI.Box(new Rect (395f * screen_dX, 7f * screen_dY, 107f * screen_dX, 58f * screen_dY), string.Empty);
		}
		else
		{
			GUI.skin = toggleSend;
			if(GUI.Button(new Rect (395f * screen_dX, 7f * screen_dY, 107f * screen_dX, 58f * screen_dY), string.Empty))
			{
				if(!gameManager.instance._nowOnPopup)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					// The target ID and network label are stored on gameManager; ConnSendApple is
					// later called with no arguments, so these fields are how the choice reaches
					// it.
					gameManager.instance._sendAppleToWho = gameManager.instance._friendsApp[rank]._friendID;
					if(gameManager.instance._friendsApp[rank]._forGoogleorFacebook)
						gameManager.instance._sendOrRecieveForGoogleOrFacebook = "Facebook";
					else
						gameManager.instance._sendOrRecieveForGoogleOrFacebook = "Google";
					strSelectedFriend = gameManager.instance._friendsApp[rank]._nameFriend;
					bSendApple = true;
					nothingBg.bBg = true;
					gameManager.instance._nowOnPopup = true;
				}
			}
		}
	}
	
	private void ButtonFriendRecieveApple(int rank)
	{
		// The receive check is the reverse of send: the button works only when _recieveApple is
		// true, and otherwise a Box is drawn.
		if(!gameManager.instance._friendsApp[rank]._recieveApple)
		{
			GUI.skin = toggleRcv;		
			GUI.Box(new Rect (515f * screen_dX, 7f * screen_dY, 107f * screen_dX, 58f * screen_dY), string.Empty);
		}
		else
		{
			GUI.skin = toggleRcv;	
			if(GUI.Button(new Rect (515f * screen_dX, 7f * screen_dY, 107f * screen_dX, 58f * screen_dY), string.Empty))
			{
				if(!gameManager.instance._nowOnPopup)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					gameManager.instance._sendAppleToWho = gameManager.instance._friendsApp[rank]._friendID;
					if(gameManager.instance._friendsApp[rank]._forGoogleorFacebook)
						gameManager.instance._sendOrRecieveForGoogleOrFacebook = "Facebook";
					else
						gameManager.instance._sendOrRecieveForGoogleOrFacebook = "Google";
					strSelectedFriend = gameManager.instance._friendsApp[rank]._nameFriend;
					bRecieveApple = true;
					nothingBg.bBg = true;
					gameManager.instance._nowOnPopup = true;
				}
			}
		}
	}
	
	void DoWindowSendOK(int widowID)
	{
		Graphics.DrawTexture (new Rect (0f, 0f, 562f * screen_dX, 414f * screen_dY), txPopBg);
		Graphics.DrawTexture (new Rect (17f * screen_dX, 113f * screen_dY, 526f * screen_dX, 219f * screen_dY), txPopInside);
		// The source rectangle, in normalized UV units, crops one cell from the items atlas: a
		// third of the width and a quarter of the height.
		Graphics.DrawTexture (new Rect (34f * screen_dX, 32f * screen_dY, 62f * screen_dX, 62f * screen_dY), txAppleIcon, new Rect(0.6666667f, 0.5f, 0.33333334f, 0.25f), 0, 0, 0, 0);
		
		stylePop.fontSize = (int)(Screen.height * 30.0f/480.0f);
		GUI.Label(new Rect (164f * screen_dX, 26f * screen_dY, 370f * screen_dX, 60f * screen_dY), strMsg[0], stylePop);
		
		stylePop.fontSize = (int)(Screen.height * 15.0f/480.0f);
		// strMsg[2] is a format string whose {0} is the friend's name.
		GUI.Label(new Rect (130f * screen_dX, 180f * screen_dY, 320f * screen_dX, 90f * screen_dY), string.Format(strMsg[2], strSelectedFriend), stylePop);
		
		GUI.skin = btnNormal;
		// Cancel (strBtn[1]) clears the target fields and the chosen name before closing.
		if(GUI.Button(new Rect (77f * screen_dX, 335f * screen_dY, 148f * screen_dX, 60f * screen_dY), strBtn[1]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			gameManager.instance._sendAppleToWho = string.Empty;
			gameManager.instance._sendOrRecieveForGoogleOrFacebook = string.Empty;
			strSelectedFriend = string.Empty;
			bSendApple = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
		// Confirm (strBtn[0]) calls the server while _sendAppleToWho and the network label are
		// still set, then closes the popup without clearing them.
		if(GUI.Button(new Rect (327f * screen_dX, 335f * screen_dY, 148f * screen_dX, 60f * screen_dY), strBtn[0]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			ConnectServer.Instance.ConnSendApple();
			bSendApple = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
	}
	
	void DoWindowRecieveOK(int widowID)
	{
		Graphics.DrawTexture (new Rect (0f, 0f, 562f * screen_dX, 414f * screen_dY), txPopBg);
		Graphics.DrawTexture (new Rect (17f * screen_dX, 113f * screen_dY, 526f * screen_dX, 219f * screen_dY), txPopInside);
		Graphics.DrawTexture (new Rect (34f * screen_dX, 32f * screen_dY, 62f * screen_dX, 62f * screen_dY), txAppleIcon, new Rect(0.6666667f, 0.5f, 0.33333334f, 0.25f), 0, 0, 0, 0);
		
		stylePop.fontSize = (int)(Screen.height * 30.0f/480.0f);
		GUI.Label(new Rect (164f * screen_dX, 26f * screen_dY, 370f * screen_dX, 60f * screen_dY), strMsg[1], stylePop);
		
		stylePop.fontSize = (int)(Screen.height * 15.0f/480.0f);
		// strMsg[3] is a format string whose {0} is the friend's name, as in the send popup.
		GUI.Label(new Rect (130f * screen_dX, 180f * screen_dY, 320f * screen_dX, 90f * screen_dY), string.Format(strMsg[3], strSelectedFriend), stylePop);
		
		GUI.skin = btnNormal;
		if(GUI.Button(new Rect (77f * screen_dX, 335f * screen_dY, 148f * screen_dX, 60f * screen_dY), strBtn[1]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			gameManager.instance._sendAppleToWho = string.Empty;
			gameManager.instance._sendOrRecieveForGoogleOrFacebook = string.Empty;
			strSelectedFriend = string.Empty;
			bRecieveApple = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
		if(GUI.Button(new Rect (327f * screen_dX, 335f * screen_dY, 148f * screen_dX, 60f * screen_dY), strBtn[0]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			// Confirm starts the receive request with the target fields still set, then closes the
			// popup.
			ConnectServer.Instance.ConnGetApple();
			bRecieveApple = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
	}
	
	private void LoadXmlFriendMsg()
	{	
		// Loads the Resources text asset "StreamingAssets/Message_<locale>"; a missing asset makes
		// DescriptionDoc null and the next call throws.
		string xmlLoad = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
		TextAsset DescriptionDoc = (TextAsset)Resources.Load(xmlLoad);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(DescriptionDoc.text.Trim());
		XmlNodeList itemNodes = xmlDoc.SelectNodes(@"Messages/FriendApps/msg");
	    
		foreach (XmlNode item in itemNodes)
        {
            // Each msg node needs an id attribute from 0 to 9, since strMsg has 10 slots; a
            // repeated id overwrites the earlier text.
            int messageIndex = System.Convert.ToInt16(item.Attributes.GetNamedItem("id").Value);
            strMsg[messageIndex] = item.InnerText;
        }	
	}
	
	private void LoadXmlFriendButton()
	{
		// Same scheme as the message loader, reading button labels from the
		// Buttons/Specials/button nodes.
		string xmlLoad = string.Format("StreamingAssets/Button_{0}", gameManager.instance.GetLocale());
		TextAsset DescriptionDoc = (TextAsset)Resources.Load(xmlLoad);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(DescriptionDoc.text.Trim());
		XmlNodeList itemNodes = xmlDoc.SelectNodes(@"Buttons/Specials/button");
	    
		foreach (XmlNode item in itemNodes)
        {
            int messageIndex = System.Convert.ToInt16(item.Attributes.GetNamedItem("id").Value);
            strBtn[messageIndex] = item.InnerText;
        }
	}
	
	/// <summary>
	/// Closes either popup and the dim background without any condition.
	/// </summary>
	public void PopOffFailedConnect()
	{
		bSendApple = false;
		bRecieveApple = false;
		nothingBg.bBg = false;
		gameManager.instance._nowOnPopup = false;
	}
	///선물하기 요청 실패시 선물보내기 또는 선물받기 창이 열려있다면 닫음
	public void PopupOffCheck()
	{
		// If a popup or the dim background is up, only that is closed; if nothing is open, the
		// screen goes back to the main menu.
		if(bSendApple || bRecieveApple || nothingBg.bBg)
		{
			bSendApple = false;
			bRecieveApple = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
		else
			Application.LoadLevel("SC_MainMenu");
	}
}
