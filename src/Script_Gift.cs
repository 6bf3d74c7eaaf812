/*
 * Draws a scrollable gift inbox with Unity's immediate-mode GUI, lets the player open a
 * confirmation popup for one gift, and slides a ticker of notices across the top. Start loads
 * textures and localized strings, then Update and LateUpdate turn presses and drags into a scroll
 * offset with an inertial glide, while OnGUI draws the board, the notice strip, the visible rows
 * and, when bPopOk is set, the popup window. A row's button copies that gift's sender, type, count
 * and index into gameManager.instance and raises bPopOk, nothingBg.bBg and _nowOnPopup together.
 * The popup's buttons, PopOffFailedConnect and PopupOffOrBack clear those three flags together.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

public class Script_Gift : MonoBehaviour {
	
	/// <summary>
	/// Divisor that turns seconds since release into the lerp factor t: 0.25 s after release t is
	/// 0.5, so the glide runs at half its release speed.
	/// </summary>
	const float inertiaDuration = 0.5f;
	public GUISkin btnCancelG;			public GUISkin btnClose;			public GUISkin btnNormal;
	public GUIStyle boardGift;			public GUISkin barScrollview;
	/// <summary>
	/// txAvatar[0] is the picture drawn for a sender that matches no entry in _friendsApp.
	/// </summary>
	public Texture[] txAvatar;			private Texture txGift;				private Texture txEmpty;
	public GUIStyle styleConfirm;		public GUIStyle styleTextYellow;
	private Texture txGiftBoard;		private Texture txPopupBg;
	private Texture txPopUpInside;		private Texture txItemSet;			private Texture txIconWho;
	private Texture txRewardBg;
	/// <summary>
	/// True while the receive popup is open; it blocks the row buttons, the close button, row
	/// picking and drag scrolling.
	/// </summary>
	private bool bPopOk = false;
	/// <summary>
	/// These four arrays are filled from XML by each node's id attribute, so their sizes bound the
	/// accepted ids; an id outside the range throws IndexOutOfRangeException during Start.
	/// </summary>
	private string[] strBtn = new string[3];
	private string[] strMsg = new string[6];
	private string[] strTitle = new string[6];
	private string[] strRewardType = new string[16];
	/// <summary>
	/// Row index under a fresh press, else -1. Update resets it to -1 on every frame without a new
	/// press, so by the time LateUpdate sees a release it is -1.
	/// </summary>
	private int selected = -1;
	/// <summary>
	/// Only y is changed by this script, by dragging and gliding; GUI.BeginScrollView also returns
	/// a value into it every OnGUI pass.
	/// </summary>
	private Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Release speed in pixels per second; zero means no glide is running.
	/// </summary>
	private float scrollVelocity = 0;
	private float timeTouchPhaseEnded;
	private Vector2 curMousePosition;
	/// <summary>
	/// Gift count; ScrollWindow rereads it every OnGUI pass, so changes to _recieveGift show on the
	/// next draw.
	/// </summary>
	private int numRows;
	/// <summary>
	/// Row size in 960-wide reference units, multiplied by dX and dY wherever rows are laid out.
	/// </summary>
	public Vector2 rowSize;
	private Rect noticeRect;
	private Rect windowRect;
	private int currentScene;
	
	// for Notice
	private int nowStrLength;
	private bool isNotice = false;
	private string nowStrNotice = string.Empty;
	/// <summary>
	/// X of the notice label in reference units inside noticeRect; it starts at 560, near the
	/// strip's right edge, and decreases each frame.
	/// </summary>
	private float fSlide = 0.0f;
	/// <summary>
	/// Indices into _noticeForGift of the notices whose _nType is not 3, in list order.
	/// </summary>
	private List<int> nIndexNotice = new List<int>();
	private int nowIndexNotice = 0;
	/// <summary>
	/// Scale from the 960-wide reference layout to the screen; every rectangle is multiplied by
	/// these.
	/// </summary>
	private float dX, dY;
	
	private Script_NothingBG nothingBg;
	
	void Awake()
	{
		// Set in Awake so the scene status is already 4 before any Start method runs.
		gameManager.instance.SetStatusScene(4);
		
		nothingBg = GetComponent<Script_NothingBG>();
	}
	
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	void OnGUI()
	{
		GUI.depth = 9;
		
		// Drawn first so the notice strip, list and popup drawn later in this pass appear on top.
		Graphics.DrawTexture(new Rect(167 * dX, 110 * dY, 636 * dX, 498 * dY), txGiftBoard);
		
		if(isNotice)
		{
			GUI.BeginGroup(noticeRect);
			ViewNoticeMessage();
			GUI.EndGroup();
		}
		
		GUI.BeginGroup(windowRect);
		ScrollWindow();
		GUI.EndGroup();
		
		// With no gifts the empty picture and strMsg[5] are drawn over the empty list.
		if(gameManager.instance._recieveGift.Count < 1)
		{
			Graphics.DrawTexture(new Rect(283 * dX, 268 * dY, 395 * dX, 199 * dY), txEmpty);
			// styleConfirm is shared with the popup, which sets its own colour and size, so this
			// branch sets both again before each use.
			styleConfirm.normal.textColor = new Color(75f / 255f, 107f / 255f, 178f / 255f);
			styleConfirm.fontSize = (int)(Screen.height * 13 / 480);
			GUI.Label(new Rect(448 * dX, 286 * dY, 195 * dX, 92 * dY), strMsg[5], styleConfirm);
		}
		
		if(bPopOk)
		{
			GUI.depth = 2;
			Rect rectPopUpWin = new Rect(203 * dX, 117 * dY, 592 * dX, 444 * dY);
			// Window id 1; DoWindowRecieveOk draws the contents in coordinates local to
			// rectPopUpWin.
			rectPopUpWin = GUI.Window(1, rectPopUpWin, DoWindowRecieveOk, string.Empty, styleConfirm);
			GUI.depth = 6;
		}
		
		GUI.skin = btnCancelG;
		if(GUI.Button(new Rect(753 * dX, 92 * dY, 63 * dX, 64 * dY), string.Empty))
		{
			if(!bPopOk)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				
				// An old scene status of 7 goes through ConnCompetition instead of loading the
				// main menu scene directly.
				if(gameManager.instance.GetStatusOldScene() == 7)
					ConnectServer.Instance.ConnCompetition();
				else
					Application.LoadLevel("SC_MainMenu");
			}
		}
	}
	
	void Start(){
		// Both factors come from the screen width (2/1920 equals 1/960), so a 1920-wide screen
		// gives dX = dY = 2 and the layout keeps its proportions.
		dX = Screen.width / 960f;		dY = 2 * Screen.width / 1920f;
		
		noticeRect = new Rect(195 * dX, 130 * dY, 562 * dX, 43 * dY);
		windowRect = new Rect(199 * dX, 199 * dY, 557 * dX, 370 * dY);
		
		// Centres the grey background: a 960 by 640 reference area offset by half its size.
		transform.Find("BackGround_All").Find("Background_Allgrey").guiTexture.pixelInset = new Rect(-480 * dX, -320 * dY, 960 * dX, 640 * dY);
		GameObject.Find("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();
		
		txGiftBoard =	Resources.Load("Giftmenu/GiftBoardBack")		as Texture;
		txGift =		Resources.Load("Giftmenu/Icon_Gift")			as Texture;
		txItemSet =		Resources.Load("DayTicket/DayEarnItemSet")		as Texture;
		txPopupBg =		Resources.Load("Shopmenu/PopupBG")				as Texture;
		txPopUpInside =	Resources.Load("Popup_Pause/PopupBG_Text")		as Texture;
		txIconWho =		Resources.Load("Giftmenu/Icon_FrDcAc")			as Texture;
		txRewardBg =	Resources.Load("Popup_Pause/itembackboard_popup") as Texture;
		txEmpty =		Resources.Load("Friendmenu/nomessage")			as Texture;
		
		InitList();
		
		// The strings must be loaded here, before the first OnGUI pass reads strMsg, strTitle and
		// strBtn.
		LoadXmlGiftMsg();
		LoadXmlGiftButton();
		
		boardGift.font = gameManager.instance.m_localFont;				btnNormal.label.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;		styleTextYellow.font = gameManager.instance.m_localFont;
		styleConfirm.font = gameManager.instance.m_localFont;
		
		// Font sizes scale with screen height against a 480-pixel reference: on a 960-high screen
		// 12 becomes 24.
		boardGift.fontSize = (int)(Screen.height * 12 / 480);			btnNormal.label.fontSize = (int)(Screen.height * 12 / 480);
		btnNormal.button.fontSize = (int)(Screen.height * 15 / 480);	styleTextYellow.fontSize = (int)(Screen.height * 13 / 480);
		
		// isNotice becomes true if at least one notice has an _nType other than 3, which
		// guarantees InitNotice finds an entry to index.
		for(int i = 0; i < gameManager.instance._noticeForGift.Count; i++)
		{
			if(gameManager.instance._noticeForGift[i]._nType != 3)
				isNotice = true;
		}
		
		if(isNotice)
			InitNotice();
		
		// Clears the shared popup flag on entry, since Update and LateUpdate ignore input while it
		// is set.
		gameManager.instance._nowOnPopup = false;
		
		ConnectServer.Instance.ConnGenApple();
	}
	
	#region Notice Scroll
	
	/// <summary>
	/// Collects the qualifying notices, shows the first and starts it at the right edge of the
	/// strip.
	/// </summary>
	void InitNotice()
	{
		for(int i = 0; i < gameManager.instance._noticeForGift.Count; i++)
		{
			if(gameManager.instance._noticeForGift[i]._nType != 3)
				nIndexNotice.Add(i);
		}
		
		nowIndexNotice = 0;
		// Reads _noticeForGift through nIndexNotice at position nowIndexNotice.
		nowStrNotice = gameManager.instance._noticeForGift[nIndexNotice[nowIndexNotice]]._strContents;
		// Label width is 15 units per character, e.g. a 20-character notice gets 300 units; Update
		// also uses this as the slide speed.
		nowStrLength = 15 * nowStrNotice.Length;
		
		fSlide = 560;
	}
	
	/// <summary>
	/// Advances to the next qualifying notice and wraps to the first after the last; with only one
	/// notice it repeats that notice.
	/// </summary>
	void SetNextNoticeLength()
	{
		if(nIndexNotice.Count > nowIndexNotice + 1)
		{
			++nowIndexNotice;
			
			nowStrNotice = gameManager.instance._noticeForGift[nIndexNotice[nowIndexNotice]]._strContents;
			nowStrLength = 15 * nowStrNotice.Length;
		}
		else
		{
			nowIndexNotice = 0;
			
			nowStrNotice = gameManager.instance._noticeForGift[nIndexNotice[nowIndexNotice]]._strContents;
			nowStrLength = 15 * nowStrNotice.Length;
		}
	}
	
	#endregion
	
	void InitList()
	{
		numRows = gameManager.instance._recieveGift.Count;
	}
	
	/// <summary>
	/// Input handling is skipped entirely while any popup is flagged, but the notice keeps sliding.
	/// </summary>
	void Update(){
		if(!gameManager.instance._nowOnPopup)
		{
			if(!Input.GetMouseButtonDown(0))
			{
				selected = -1;
				if (scrollVelocity != 0.0f)
				{
					float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
					// Example: released at 800 px/s, 0.25 s later t is 0.5 and this frame moves by
					// 400 × deltaTime pixels.
					float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
					scrollPosition.y += frameVelocity * Time.deltaTime;
					
					if (t >= inertiaDuration) scrollVelocity = 0;
				}
				// On frames without a new press, the glide is applied here and the notice slide
				// below still runs.
			}
			else
			{
				if(Input.GetMouseButtonDown(0) && !bPopOk)
				{
					// The press position becomes the drag origin that LateUpdate compares against.
					selected = TouchToRowIndex(Input.mousePosition);
					curMousePosition = Input.mousePosition;
				}
			}
		}
		
		if(isNotice)
		{
			// The speed is nowStrLength / 15, i.e. the character count, in units per second: a
			// 20-character notice (width 300) moves 20 units/s and travels from 560 past -300, 860
			// units, in 43 s.
			fSlide -= nowStrLength * Time.deltaTime / 15.0f;
			// The next notice starts only once the whole label has left the strip on the left.
			if(fSlide < -1.0f * nowStrLength)
			{
				SetNextNoticeLength();
				fSlide = 560;
			}
		}
	}
	
	/// <summary>
	/// Runs after Update, so a press recorded there on the same frame is already the drag origin
	/// here.
	/// </summary>
	void LateUpdate() {
		if(!gameManager.instance._nowOnPopup)
		{
			
			if (Input.GetMouseButton(0) && !bPopOk)
			{
				scrollVelocity = 0;
				// Mouse y grows upward while GUI y grows downward, so dragging up increases
				// scrollPosition.y and moves the content up.
				scrollPosition.y += Input.mousePosition.y - curMousePosition.y;
				curMousePosition = Input.mousePosition;
			}
			
			if (Input.GetMouseButtonUp(0) && !bPopOk)
			{
				if (selected <= -1)
				{
					// Releases moving less than 10 pixels since the last held frame start no
					// glide; e.g. 30 pixels in a 1/60 s frame gives 1800 px/s.
					if (Mathf.Abs(Input.mousePosition.y - curMousePosition.y) >= 10)
					{
						scrollVelocity = (int)((Input.mousePosition.y - curMousePosition.y) / Time.deltaTime);
					}
					// Recorded on every release, so the glide in Update always measures its time
					// from the latest release.
					timeTouchPhaseEnded = Time.time;
				}
			}
		}
	}
	
	void ViewNoticeMessage(){
		// Drawn inside noticeRect's group, so the parts of the wide label outside the strip are
		// clipped.
		GUI.Label(new Rect(fSlide * dX, 2 * dY, nowStrLength * dX, 40 * dY), nowStrNotice, boardGift);
	}
	
	void ScrollWindow(){
		GUI.skin = barScrollview;
		Vector2 windowSize = new Vector2(windowRect.width , windowRect.height);
		Rect groupRect = new Rect(0 , 0 , windowSize.x ,windowSize.y);//window area
		// Content height is one scaled row per gift; an empty list gives zero height.
		Rect ContentRect = new Rect(0 , 0 , rowSize.x * dX , numRows * rowSize.y * dY);//whole scroll area
		scrollPosition = GUI.BeginScrollView(groupRect , scrollPosition ,  ContentRect , false , false);//begin scroll 
		Rect baseRect = new Rect(0 , 0 , rowSize.x * dX , rowSize.y * dY);
		
		numRows = gameManager.instance._recieveGift.Count;
		
		for(int i = 0 ; i < numRows ; i++){
			// Only rows overlapping the visible band are drawn. Example: scaled row height 80,
			// scroll 100, view 370 high: row 0 (0–80) is skipped, rows 1–5 (up to 400–480) are
			// drawn, row 6 (480) is skipped.
			if(baseRect.yMax >= scrollPosition.y && baseRect.yMin <= (scrollPosition.y + groupRect.height)){
				GUI.BeginGroup(baseRect, boardGift);
				if (i == selected)
				{
					DrawGiftElement(i);
				}
				else
				{
					DrawGiftElement(i);
				}
				GUI.EndGroup();
			}
			// Advances for every row, drawn or not, so each row keeps its place in the content.
			baseRect.y += rowSize.y * dY;
		}
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// Flips screen y to top-down, adds the scroll offset and divides by rowSize.y. Example: screen
	/// height 640, touch y 500, scroll 0, row height 70 gives 140 / 70 = row 2; the result is
	/// capped at numRows.
	/// </summary>
	int TouchToRowIndex(Vector2 touchPos)
	{
		float y = (Screen.height) - touchPos.y;
		y += scrollPosition.y;
		int index = (int) (y / rowSize.y);
		index = Mathf.Min(index, numRows);
		return index;
	}
	
	/// <summary>
	/// Draws one row, choosing by the gift's _strSender among three fixed sender strings, each with
	/// its own title and third of the txIconWho sheet, and any other sender, who is looked up in
	/// _friendsApp. Each branch's button copies the gift into the shared selection and raises the
	/// three popup flags.
	/// </summary>
	void DrawGiftElement(int icnt){
		if(gameManager.instance._recieveGift[icnt]._strSender == "1004")
		{
			GUI.skin = btnNormal;
			
			// Gift Icon
			GUI.DrawTextureWithTexCoords(new Rect(24 * dX, 13 * dY, 47 * dX, 47 * dY), txGift, new Rect(0,0,1,1));
			
			// Who Icon
			GUI.DrawTextureWithTexCoords(new Rect(94 * dX, 10 * dY, 53 * dX, 53 * dY), txIconWho, new Rect(2.0f / 3.0f, 0.0f, 1.0f / 3.0f, 1.0f));
			
			GUI.Label(new Rect(155 * dX, 10 * dY, 220 * dX, 35 * dY), strTitle[2], styleTextYellow);
			GUI.Label(new Rect(152 * dX, 38 * dY, 226 * dX, 30 * dY), strMsg[1]);
			
			if(GUI.Button(new Rect(373 * dX, 6 * dY, 148 * dX, 61 * dY), strBtn[0]))
			{
				if(!bPopOk)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					gameManager.instance._recieveGiftSelectedFromWho = gameManager.instance._recieveGift[icnt]._strSender;
					gameManager.instance._recieveGiftSelectedItemType = gameManager.instance._recieveGift[icnt]._strItemType;
					gameManager.instance._recieveGiftSelectedItemCount = gameManager.instance._recieveGift[icnt]._cntItem;
					gameManager.instance._recieveGiftSelectedIndex = icnt;
					bPopOk = true;
					
					nothingBg.bBg = true;
					
					gameManager.instance._nowOnPopup = true;
				}
			}
		}
		else if(gameManager.instance._recieveGift[icnt]._strSender == "2000")
		{
			GUI.skin = btnNormal;
			
			// Gift Icon
			GUI.DrawTextureWithTexCoords(new Rect(24 * dX, 13 * dY, 47 * dX, 47 * dY), txGift, new Rect(0,0,1,1));
			
			// Who Icon
			GUI.DrawTextureWithTexCoords(new Rect(94 * dX, 10 * dY, 53 * dX, 53 * dY), txIconWho, new Rect(0.0f, 0.0f, 1.0f / 3.0f, 1.0f));
			
			GUI.Label(new Rect(155 * dX, 10 * dY, 220 * dX, 35 * dY), strTitle[3], styleTextYellow);
			string sensTypeSub = SetRecieveType(gameManager.instance._recieveGift[icnt]._strItemType);
			
			// strMsg[3] takes the localized item type name as placeholder {0}.
			GUI.Label(new Rect(152 * dX, 38 * dY, 226 * dX, 30 * dY), string.Format(strMsg[3], sensTypeSub));
			
			if(GUI.Button(new Rect(373 * dX, 6 * dY, 148 * dX, 61 * dY), strBtn[0]))
			{
				if(!bPopOk)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					gameManager.instance._recieveGiftSelectedFromWho = gameManager.instance._recieveGift[icnt]._strSender;
					gameManager.instance._recieveGiftSelectedItemType = gameManager.instance._recieveGift[icnt]._strItemType;
					gameManager.instance._recieveGiftSelectedItemCount = gameManager.instance._recieveGift[icnt]._cntItem;
					gameManager.instance._recieveGiftSelectedIndex = icnt;
					bPopOk = true;
					
					nothingBg.bBg = true;
					
					gameManager.instance._nowOnPopup = true;
				}
			}
		}
		else if(gameManager.instance._recieveGift[icnt]._strSender == "2001")
		{
			GUI.skin = btnNormal;
			
			// Gift Icon
			GUI.DrawTextureWithTexCoords(new Rect(24 * dX, 13 * dY, 47 * dX, 47 * dY), txGift, new Rect(0,0,1,1));
			
			// Who Icon
			GUI.DrawTextureWithTexCoords(new Rect(94 * dX, 10 * dY, 53 * dX, 53 * dY), txIconWho, new Rect(1.0f / 3.0f, 0.0f, 1.0f / 3.0f, 1.0f));
			GUI.Label(new Rect(155 * dX, 10 * dY, 220 * dX, 35 * dY), strTitle[4], styleTextYellow);
			
			GUI.Label(new Rect(152 * dX, 38 * dY, 226 * dX, 30 * dY), strMsg[1]);
			
			if(GUI.Button(new Rect(373 * dX, 6 * dY, 148 * dX, 61 * dY), strBtn[0]))
			{
				if(!bPopOk)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					gameManager.instance._recieveGiftSelectedFromWho = gameManager.instance._recieveGift[icnt]._strSender;
					gameManager.instance._recieveGiftSelectedItemType = gameManager.instance._recieveGift[icnt]._strItemType;
					gameManager.instance._recieveGiftSelectedItemCount = gameManager.instance._recieveGift[icnt]._cntItem;
					gameManager.instance._recieveGiftSelectedIndex = icnt;
					bPopOk = true;
					
					nothingBg.bBg = true;
					
					gameManager.instance._nowOnPopup = true;
				}
			}
		}
		else
		{
			GUI.skin = btnNormal;
			
			// Gift Icon
			GUI.DrawTextureWithTexCoords(new Rect(24 * dX, 13 * dY, 47 * dX, 47 * dY), txItemSet, new Rect(0, 0, 0.2f, 0.25f));
			
			// Who Icon
			bool bFriend = false;
			string friendName = string.Empty;
			int nfriend = -1;
			Texture txfriend = null;
			
			// Linear search that stops at the first friend whose _friendID equals the sender.
			for(int i = 0; i < gameManager.instance._friendsApp.Count; i++)
			{
				if(gameManager.instance._recieveGift[icnt]._strSender == gameManager.instance._friendsApp[i]._friendID)
				{
					GUI.DrawTexture(new Rect(94 * dX, 10 * dY, 53 * dX, 53 * dY), gameManager.instance._friendsApp[i]._txProfile);
					friendName = gameManager.instance._friendsApp[i]._nameFriend;
					txfriend = gameManager.instance._friendsApp[i]._txProfile;
					bFriend = true;
					nfriend = i;
					break;
				}
			}
			
			if(bFriend)
			{
				GUI.DrawTexture(new Rect(94 * dX, 10 * dY, 53 * dX, 53 * dY), txfriend);
				GUI.Label(new Rect(155 * dX, 10 * dY, 220 * dX, 35 * dY), friendName , styleTextYellow);
			}
			else
			{
				// A sender not found among the friends gets txAvatar[0] and a fixed English label.
				GUI.DrawTexture(new Rect(94 * dX, 10 * dY, 53 * dX, 53 * dY), txAvatar[0]);
				GUI.Label(new Rect(155 * dX, 10 * dY, 220 * dX, 35 * dY), "UNKNOWN FRIEND" , styleTextYellow);
			}
			
			GUI.Label(new Rect(152 * dX, 38 * dY, 226 * dX, 30 * dY), strMsg[1]);
			
			if(GUI.Button(new Rect(373 * dX, 6 * dY, 148 * dX, 61 * dY), strBtn[0]))
			{
				if(!bPopOk)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					if(nfriend > -1)
					{
						// This _friendID equals _strSender because that was the match condition,
						// so both branches store the same values.
						gameManager.instance._recieveGiftSelectedFromWho = gameManager.instance._friendsApp[nfriend]._friendID;
						gameManager.instance._recieveGiftSelectedItemType = gameManager.instance._recieveGift[icnt]._strItemType;
						gameManager.instance._recieveGiftSelectedItemCount = gameManager.instance._recieveGift[icnt]._cntItem;
						gameManager.instance._recieveGiftSelectedIndex = icnt;
					}
					else
					{
						gameManager.instance._recieveGiftSelectedFromWho = gameManager.instance._recieveGift[icnt]._strSender;
						gameManager.instance._recieveGiftSelectedItemType = gameManager.instance._recieveGift[icnt]._strItemType;
						gameManager.instance._recieveGiftSelectedItemCount = gameManager.instance._recieveGift[icnt]._cntItem;
						gameManager.instance._recieveGiftSelectedIndex = icnt;
					}
					bPopOk = true;
					
					nothingBg.bBg = true;
					
					gameManager.instance._nowOnPopup = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Popup body: a type of "All" is checked before the sender and shows strTitle[5] with
	/// strMsg[4], with no count or item icon. Every other case picks a title by sender and shows
	/// the item icon and strMsg[2] with the count as {0} and the type name as {1}, e.g. count 3 of
	/// "Coin" gives strRewardType[2].
	/// </summary>
	void DoWindowRecieveOk(int windowID)
	{
		Graphics.DrawTexture(new Rect(0 * dX, 30 * dY, 562 * dX, 414 * dY), txPopupBg);
		Graphics.DrawTexture(new Rect(17 * dX, 143 * dY, 526 * dX, 219 * dY), txPopUpInside);
		// Resets the shared style's colour to white, because OnGUI's empty-list label sets it to
		// blue.
		styleConfirm.normal.textColor = new Color(1,1,1);
		
		if(gameManager.instance._recieveGiftSelectedItemType == "All")
		{
			styleConfirm.fontSize = (int)(Screen.height * 30 / 480);
			GUI.Label(new Rect(164 * dX, 56 * dY, 370 * dX, 60 * dY), strTitle[5], styleConfirm);
			Graphics.DrawTexture(new Rect(26 * dX, 52 * dY, 70 * dX, 70 * dY), txGift);
			
			styleConfirm.fontSize = (int)(Screen.height * 18 / 480);
			GUI.Label(new Rect(140 * dX, 225 * dY, 330 * dX, 32 * dY), strMsg[4], styleConfirm);
		}
		else if(gameManager.instance._recieveGiftSelectedFromWho == "1004")
		{
			styleConfirm.fontSize = (int)(Screen.height * 30 / 480);
			GUI.Label(new Rect(164 * dX, 56 * dY, 370 * dX, 60 * dY), strTitle[0], styleConfirm);
			Graphics.DrawTexture(new Rect(26 * dX, 52 * dY, 70 * dX, 70 * dY), txGift);
			styleConfirm.fontSize = (int)(Screen.height * 18 / 480);
			
			string sensType = SetRecieveType(gameManager.instance._recieveGiftSelectedItemType);
			
			Graphics.DrawTexture(new Rect(51 * dX, 212 * dY, 124 * dX, 127 * dY), txRewardBg);
			
			Vector2 vectIcon = SetRecieveIcon(gameManager.instance._recieveGiftSelectedItemType);
			Graphics.DrawTexture(new Rect(65 * dX, 226 * dY, 100 * dX, 100 * dY), txItemSet, new Rect(vectIcon.x, vectIcon.y, 0.2f, 0.25f), 0,0,0,0);
			
			GUI.Label(new Rect(180 * dX, 230 * dY, 370 * dX, 32 * dY), string.Format(strMsg[2], gameManager.instance._recieveGiftSelectedItemCount.ToString(), sensType), styleConfirm);
		}
		else if(gameManager.instance._recieveGiftSelectedFromWho == "2000")
		{
			styleConfirm.fontSize = (int)(Screen.height * 30 / 480);
			GUI.Label(new Rect(164 * dX, 56 * dY, 370 * dX, 60 * dY), strTitle[3], styleConfirm);
			Graphics.DrawTexture(new Rect(26 * dX, 52 * dY, 70 * dX, 70 * dY), txGift);
			styleConfirm.fontSize = (int)(Screen.height * 18 / 480);
			
			string sensType = SetRecieveType(gameManager.instance._recieveGiftSelectedItemType);
			
			Graphics.DrawTexture(new Rect(51 * dX, 212 * dY, 124 * dX, 127 * dY), txRewardBg);
			
			Vector2 vectIcon = SetRecieveIcon(gameManager.instance._recieveGiftSelectedItemType);
			Graphics.DrawTexture(new Rect(65 * dX, 226 * dY, 100 * dX, 100 * dY), txItemSet, new Rect(vectIcon.x, vectIcon.y, 0.2f, 0.25f),0,0,0,0);
			
			GUI.Label(new Rect(180 * dX, 230 * dY, 370 * dX, 32 * dY), string.Format(strMsg[2], gameManager.instance._recieveGiftSelectedItemCount.ToString(), sensType), styleConfirm);
		}
		else if(gameManager.instance._recieveGiftSelectedFromWho == "2001")
		{
			styleConfirm.fontSize = (int)(Screen.height * 30 / 480);
			GUI.Label(new Rect(164 * dX, 56 * dY, 370 * dX, 60 * dY), strTitle[4], styleConfirm);
			Graphics.DrawTexture(new Rect(26 * dX, 52 * dY, 70 * dX, 70 * dY), txGift);
			styleConfirm.fontSize = (int)(Screen.height * 18 / 480);
			
			string sensType = SetRecieveType(gameManager.instance._recieveGiftSelectedItemType);
			
			Graphics.DrawTexture(new Rect(51 * dX, 212 * dY, 124 * dX, 127 * dY), txRewardBg);
			
			Vector2 vectIcon = SetRecieveIcon(gameManager.instance._recieveGiftSelectedItemType);
			Graphics.DrawTexture(new Rect(65 * dX, 226 * dY, 100 * dX, 100 * dY), txItemSet, new Rect(vectIcon.x, vectIcon.y, 0.2f, 0.25f), 0,0,0,0);
			
			GUI.Label(new Rect(180 * dX, 230 * dY, 370 * dX, 32 * dY), string.Format(strMsg[2], gameManager.instance._recieveGiftSelectedItemCount.ToString(), sensType), styleConfirm);
		}
		else
		{
			styleConfirm.fontSize = (int)(Screen.height * 30 / 480);
			GUI.Label(new Rect(164 * dX, 56 * dY, 370 * dX, 60 * dY), strTitle[1], styleConfirm);
			Graphics.DrawTexture(new Rect(26 * dX, 52 * dY, 70 * dX, 70 * dY), txItemSet, new Rect(0,0, 0.2f,0.25f), 0,0,0,0);
			styleConfirm.fontSize = (int)(Screen.height * 18 / 480);
			
			string sensType = SetRecieveType(gameManager.instance._recieveGiftSelectedItemType);
			
			Graphics.DrawTexture(new Rect(51 * dX, 212 * dY, 124 * dX, 127 * dY), txRewardBg);
			
			Vector2 vectIcon = SetRecieveIcon(gameManager.instance._recieveGiftSelectedItemType);
			Graphics.DrawTexture(new Rect(65 * dX, 226 * dY, 100 * dX, 100 * dY), txItemSet, new Rect(vectIcon.x, vectIcon.y, 0.2f, 0.25f), 0,0,0,0);
			
			GUI.Label(new Rect(180 * dX, 230 * dY, 370 * dX, 32 * dY), string.Format(strMsg[2], gameManager.instance._recieveGiftSelectedItemCount.ToString(), sensType), styleConfirm);
		}
		
		GUI.skin = btnNormal;
		if(GUI.Button(new Rect(207 * dX, 365 * dY, 148 * dX, 60 * dY), strBtn[2]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			// The server call is made first, then the popup closes at once without waiting for a
			// reply.
			ConnectServer.Instance.ConnGiftRecieve();
			gameManager.instance._nowOnPopup = false;
			nothingBg.bBg = false;
			bPopOk = false;
		}
		GUI.skin = btnClose;
		// Closes the popup without contacting the server; the stored selection stays in
		// gameManager.instance.
		if(GUI.Button(new Rect(530 * dX, 0 * dY, 60 * dX, 61 * dY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			gameManager.instance._nowOnPopup = false;
			nothingBg.bBg = false;
			bPopOk = false;
		}
	}
	
	// Set Gift's Type Name
	string SetRecieveType(string sType)
	{
		switch(sType)
		{
		case "Ticket":	return strRewardType[0];
		case "Jewel":	return strRewardType[1];
		case "Coin":	return strRewardType[2];
		case "Apple":	return strRewardType[3];
		case "Item_2":	return strRewardType[4];
		case "Item_1":	return strRewardType[5];
		case "Item_3":	return strRewardType[6];
		case "Item_4":	return strRewardType[7];
		case "MyBuddy": return strRewardType[8];
		case "Item_5":	return strRewardType[7];
		case "Item_6":	return strRewardType[9];
		case "Item_7":	return strRewardType[10];
		case "Item_8":	return strRewardType[12];
		case "Item_9":	return strRewardType[13];
		case "Item_10":	return strRewardType[14];
		case "Dew":		return strRewardType[15];
		case "Item_12":	return strRewardType[12];
		default: return string.Empty;
		}
	}
	
	// Set Gift's Icon Position
	Vector2 SetRecieveIcon(string sType)
	{
		switch(sType)
		{
		case "Ticket":	return new Vector2(0.0f, 0.25f);
		case "Jewel":	return new Vector2(2.0f / 5.0f, 0.0f);
		case "Coin":	return new Vector2(1.0f / 5.0f, 0.0f);
		case "Apple":	return new Vector2(0.0f, 0.0f);
		case "Item_2":	return new Vector2(3.0f / 5.0f, 0.0f);
		case "Item_1":	return new Vector2(4.0f / 5.0f, 0.0f);
		case "Item_3":	return new Vector2(1.0f / 5.0f, 0.25f);
		case "Item_4":	return new Vector2(2.0f / 5.0f, 0.25f);
		case "MyBuddy": return new Vector2(3.0f / 5.0f, 0.25f);
		case "Item_5":	return new Vector2(2.0f / 5.0f, 0.25f);
		case "Item_6":	return new Vector2(3.0f / 5.0f, 0.5f);
		case "Item_7":	return new Vector2(3.0f / 5.0f, 0.5f);
		case "Item_8":	return new Vector2(0.0f, 0.75f);
		case "Item_9":	return new Vector2(1.0f / 5.0f, 0.75f);
		case "Item_10":	return new Vector2(2.0f / 5.0f, 0.75f);
		case "Dew":		return new Vector2(3.0f / 5.0f, 0.75f);
		default: return new Vector2(1.0f / 5.0f, 0.5f);
		}
	}
	
	// When Connect Failed
	public void PopOffFailedConnect()
	{
		bPopOk = false;
		nothingBg.bBg = false;
		gameManager.instance._nowOnPopup = false;
	}
	
	#region Load XML Message
	
	void LoadXmlGiftButton()
	{
		// The file is chosen by locale and loaded as a TextAsset from Resources; a missing asset
		// makes txAssetFile null and the .text access throws.
		string sFilePath = string.Format("StreamingAssets/Button_{0}", gameManager.instance.GetLocale());
		TextAsset txAssetFile = (TextAsset)Resources.Load(sFilePath);
		
		XmlDocument xDoc = new XmlDocument();
		// With a null resolver the parser fetches no external DTDs or entities.
		xDoc.XmlResolver = null;
		// Trim removes leading whitespace, which LoadXml rejects before an XML declaration.
		xDoc.LoadXml(txAssetFile.text.Trim());
		
		foreach(XmlNode node in xDoc.SelectNodes("Buttons/Gifts/button"))
		{
			// Convert.ToInt16 throws on a non-numeric id, and a missing id attribute makes
			// GetNamedItem return null; ids must be 0 to 2 to fit strBtn.
			int nIndex = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			
			strBtn[nIndex] = node.InnerText;
		}
	}
	
	void LoadXmlGiftMsg()
	{
		// Same loading path as the button file, but titles, messages and item names come from one
		// message file.
		string sFilePath = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
		TextAsset txAssetFile = (TextAsset)Resources.Load(sFilePath);
		
		XmlDocument xDoc = new XmlDocument();
		xDoc.XmlResolver = null;
		xDoc.LoadXml(txAssetFile.text.Trim());
		
		foreach(XmlNode node in xDoc.SelectNodes("Messages/Gifts/title"))
		{
			int nIndex = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			
			strTitle[nIndex] = node.InnerText;
		}
		
		foreach(XmlNode node in xDoc.SelectNodes("Messages/Gifts/msg"))
		{
			int nIndex = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			
			strMsg[nIndex] = node.InnerText;
		}
		
		foreach(XmlNode node in xDoc.SelectNodes("Messages/Items/title"))
		{
			int nIndex = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			
			strRewardType[nIndex] = node.InnerText;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Public back action: if a popup or the dimmed background is up, it closes them; otherwise it
	/// loads the main menu scene.
	/// </summary>
	public void PopupOffOrBack()
	{
		if(bPopOk || nothingBg.bBg)
		{
			bPopOk = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
		else
		{
			Application.LoadLevel("SC_MainMenu");
		}
	}
}
