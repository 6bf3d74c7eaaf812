/*
 * Shows a scrollable list of friends from gameManager's _friendsFacebookForNotApp list. Each row
 * has a name, an avatar and an invite button, and the screen can also open an invite popup and a
 * reward popup. Start works out the layout scale, loads textures and the localized button
 * captions. Update starts the avatar-loading coroutine and applies fling inertia, and LateUpdate
 * drags the list; both share scrollPosition, scrollVelocity, curMousePosition and selected, and
 * both stop while gameManager._nowOnPopup is set. OnGUI draws the list, any open popup and the
 * close button, which clears loaded avatars before loading SC_FriendsForApp.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;

	
public class Script_Friends : MonoBehaviour {
	/// <summary>
	/// Length of the fling slowdown in seconds; Update divides the time since release by it to get
	/// the Lerp fraction.
	/// </summary>
	private const float inertiaDuration = 0.5f;

	/// <summary>
	/// Row under the current press, from TouchToRowIndex, or -1. Update resets it on every frame
	/// without a new press, and LateUpdate only starts a fling while it is -1 or less.
	/// </summary>
	int selected = -1;
	public GUIStyle boardFriend;

	public GUISkin skinScroll;
	public GUISkin btnNormal;
	public Texture[] txAvatar;
	string strSelFriendName = string.Empty;
	bool bRewardPop = false;

	public GUISkin btnConfirmReward = null;
	int nSelectedReward = 0;
	/// <summary>
	/// Fling speed in screen pixels per second. LateUpdate sets it on release and zeroes it during
	/// a drag, and Update decays it.
	/// </summary>
	float scrollVelocity = 0.0f;
	float timeTouchPhaseEnded = 0.0f;
	public Vector2 scrollPosition;
	
	private Vector2 curMousePosition;
	
	/// <summary>
	/// Taken once in Awake from the list count. It sets both the scroll content height and the row
	/// loop bound in ScrollWindow.
	/// </summary>
	private int numRows ;		// change it dynamicly 
	public Vector2	rowSize ;
	private Rect windowRect;
	bool bLoadFriendsProfile = true;
	int currentScene = 0;
	public GUISkin btnCancelF = null;

	Texture txFriendBg = null;

	/// <summary>
	/// Scale factors from a 960-wide layout. Every rect in this class is written in layout units
	/// and multiplied by these.
	/// </summary>
	float screenDX = 0f;
	float screenDY = 0f;

	bool bConfirmPop = false;
	Texture txPopBg = null;
	Texture txPopUpInside = null;
	Texture txIconMail = null;
	public GUISkin btnConfirmSend = null;
	public GUISkin btnCancelSend = null;

	public string[] strInvite = null;
	public GUIStyle stylePop = null;
	
	bool bInviteFriend = false;
	/// <summary>
	/// One entry per reward tier (10, 20, 30 invites): 0 means not reached, 1 means reached with
	/// its gameManager flag unset, and 2 means the flag is set.
	/// </summary>
	int[] statusReward = new int[3];
	
	Script_NothingBG nothingBg;

	/// <summary>
	/// Localized button captions, indexed by the XML id attribute, so ids must stay in 0–9.
	/// </summary>
	string[] strBtn = new string[10];

	/// <summary>
	/// Runs before Start, so numRows is fixed before the first OnGUI; friends added to the list
	/// afterwards are not counted by this class.
	/// </summary>
	void Awake(){		// set friend for not app
		gameManager.instance.SetStatusScene(2);
		numRows = gameManager.instance._friendsFacebookForNotApp.Count;
	}
	
	void Destroy() {
		Resources.UnloadUnusedAssets();
	}
	
	void OnGUI () {
		GUI.depth = 9;

		Graphics.DrawTexture(new Rect(160f*screenDX,54f*screenDY, 643f*screenDX, 532f*screenDY), txFriendBg);

		// Integer arithmetic on a 480-pixel reference height, e.g. a 720-pixel screen gives
		// 720*20/480 = 30.
		skinScroll.label.fontSize = (int)(Screen.height * 20/480);

		GUI.skin = skinScroll;
		// Everything drawn in ScrollWindow is positioned relative to windowRect's top-left corner.
		GUI.BeginGroup (windowRect);
		ScrollWindow ();
		GUI.EndGroup ();

		// The popups are drawn after the list so they lie over it.
		if(bConfirmPop) {
			GUI.depth = 2;
			Rect winRect = new Rect(203f*screenDX,173f*screenDY, 562f*screenDX, 414f*screenDY);
			winRect = GUI.Window(0,winRect,DoWindowSendOK,string.Empty,stylePop);
			GUI.depth = 6;
		}

		if(bRewardPop) {
			GUI.depth = 2;
			Rect winRect = new Rect(203f*screenDX,173f*screenDY, 562f*screenDX, 414f*screenDY);
			winRect = GUI.Window(0,winRect,DoWindowRewardOK,string.Empty,stylePop);
			GUI.depth = 6;
		}

		GUI.skin = btnCancelF;
		// Clears the loaded avatars first so the next visit downloads them again, then changes
		// scene.
		if(GUI.Button(new Rect(758f*screenDX,529f*screenDY, 63f*screenDX, 64f*screenDY), string.Empty)){
			Script_SoundManager.Instance.Effect_MenuBtn();
			ResetFriendsProfile();
			Application.LoadLevel("SC_FriendsForApp");
		}
	}
	
	void Start () {
		screenDX = (float)Screen.width/960f;
		// This works out to Screen.width/960 as well, so both axes scale by width; a 1920-wide
		// screen gives 2 for each.
		screenDY = (float)(2*Screen.width)/1920f;

		Transform backTr = transform.Find ("BackGround_All").Find("Background_Allgrey");
		backTr.guiTexture.pixelInset = new Rect(-480f*screenDX,-320f*screenDY, 960f*screenDX,640f*screenDY);

		transform.FindChild("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();

		windowRect = new Rect(160f*screenDX, 54f*screenDY, 643f*screenDX, 532f*screenDY);

		txPopBg = (Texture)Resources.Load ("Shopmenu/PopupBG");
		txPopUpInside = (Texture)Resources.Load ("Popup_Pause/PopupBG_Text");
		txIconMail = (Texture)Resources.Load ("Friendmenu/Icon_mail");
			
		txFriendBg = (Texture)Resources.Load ("Friendmenu/FriendListBg");

		nothingBg = GetComponent<Script_NothingBG>();

		stylePop.fontSize = (int)(Screen.height * 12/480);

		// Runs in Start, before the first OnGUI, so strBtn already holds captions when the rows
		// are drawn.
		LoadXmlFriendButton ();

		stylePop.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		btnNormal.box.font = gameManager.instance.m_localFont;
		btnNormal.button.fontSize = (int)(Screen.height * 15 / 480);
		btnNormal.box.fontSize = (int)(Screen.height * 15 / 480);

		
		stylePop.fontSize = (int)(Screen.height * 12/480);

		Debug.Log ("Friend Menu Facebook Count >>>" + numRows);

		ConnectServer.Instance.ConnGenApple ();
	}
	
	void Update(){
		// The coroutine clears bLoadFriendsProfile before its first yield, so it is started only
		// once.
		if(bLoadFriendsProfile) {
			StartCoroutine(AddFriendForNotApp());
		}

		// _nowOnPopup blocks scrolling and row picking while any popup is open.
		if(!gameManager.instance._nowOnPopup) {
			if( !Input.GetMouseButtonDown(0)) {
				selected = -1;

				if (scrollVelocity != 0.0f)
				{
					// t is 0 at release and Lerp clamps it to 0–1. The velocity is zeroed once t
					// reaches 0.5, i.e. 0.25 s after release, when frameVelocity has fallen to
					// half.
					float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
					float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
					scrollPosition.y += frameVelocity * Time.deltaTime;
					
					if (t >= inertiaDuration)
					{
						scrollVelocity = 0.0f;
					}
				}
			}
			else if(Input.GetMouseButtonDown(0)) {
				// Mouse y runs bottom-up while GUI rects run top-down, so y is flipped against the
				// screen height before the hit test.
				if( windowRect.Contains( new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y)) ){
					// Only presses inside the list pick a row, and curMousePosition becomes the
					// anchor that LateUpdate measures movement from.
					selected = TouchToRowIndex(Input.mousePosition);
					curMousePosition = Input.mousePosition;
				}
			}
		}
	}

	void LateUpdate() {
		if(!gameManager.instance._nowOnPopup) {
			// tracking mouse for scroll 
			if (Input.GetMouseButton(0)){
				if( windowRect.Contains( new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y)) ){
					// While held, the content follows the per-frame pointer change. Mouse y grows
					// upward, so dragging up raises scrollPosition.y and moves the rows up.
					scrollVelocity = 0.0f;
					scrollPosition.y += (Input.mousePosition.y - curMousePosition.y);
					curMousePosition = Input.mousePosition;
				}
			}
			if (Input.GetMouseButtonUp(0)){
				if( windowRect.Contains( new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y)) ){
					if(selected <= -1) {
						// A move under 10 pixels since the last drag frame counts as a tap and
						// starts no fling.
						if(Mathf.Abs(Input.mousePosition.y - curMousePosition.y) >= 10.0f) {
							// Example: 20 pixels in a 0.02 s frame gives 1000 pixels per second,
							// and the cast drops any fraction.
							scrollVelocity = (int)((Input.mousePosition.y - curMousePosition.y)/Time.deltaTime);
						}
						timeTouchPhaseEnded = Time.time;
					}
				}
			}
		}
	}
	
	void ScrollWindow() {
		Rect boxRect = new Rect (28f*screenDX, 24f*screenDY, 559f*screenDX, 454f*screenDY) ; 		// position to scroll in the rect
		// The content is numRows rows tall; with no rows it has zero height and nothing scrolls.
		Rect containerRect = new Rect (0, 0, rowSize.x*screenDX, numRows * rowSize.y*screenDY);		// size of content in the scroll rect

		scrollPosition = GUI.BeginScrollView (boxRect, scrollPosition, containerRect, false , false);		// rect for a scrolling area

		Rect rowRect = new Rect(0.0f, 0.0f, rowSize.x*screenDX, rowSize.y*screenDY);
		for ( int cnt = 0; cnt < numRows; cnt++) {
			// Only rows overlapping the visible span are drawn. With 80-unit rows, scroll 200 and
			// box height 454, that is rows 2 through 8.
			if(rowRect.yMax >= scrollPosition.y && rowRect.yMin <= (scrollPosition.y + boxRect.height)) {

				GUI.BeginGroup(rowRect,boardFriend);
				DrawFriendAvatar(cnt);
				GUI.EndGroup();

			}

			// Advanced for every row, drawn or not, so each row keeps its fixed slot.
			rowRect.y += rowSize.y*screenDY;
		}

		GUI.EndScrollView ();
	}
	
	/// <summary>
	/// Flips the pointer y to top-down, adds the scroll offset and divides by the unscaled row
	/// height, capping the result at numRows. For example, on a 640-high screen a touch at y 400
	/// with scroll 100 gives (240+100)/80 = row 4.
	/// </summary>
	int TouchToRowIndex (Vector2 touchPos) {

		float touchY = Screen.height - touchPos.y;// instead referenceResolution.y
		touchY += scrollPosition.y;
		
		int row = (int)(touchY/rowSize.y);
		row = Mathf.Min (row, numRows);
		return row;
		
	}
	
	/// <summary>
	/// Body of the invite-confirmation window, with coordinates relative to the window. It shows
	/// strInvite[0] to [3] and the quoted strSelFriendName.
	/// </summary>
	void DoWindowSendOK(int windowID){
		Graphics.DrawTexture(new Rect(0f*screenDX,0f*screenDY, 562f*screenDX, 414f*screenDY), txPopBg);
		Graphics.DrawTexture (new Rect (17f * screenDX, 113f * screenDY, 526f * screenDX, 219f * screenDY), txPopUpInside);
		Graphics.DrawTexture (new Rect (18f * screenDX, 22f * screenDY, 86f * screenDX, 62f * screenDY), txIconMail);
		
		stylePop.fontSize = (int)(Screen.height * 30/480);
		GUI.Label (new Rect (164f * screenDX, 26f * screenDY, 370f * screenDX, 60f * screenDY), strInvite[0], stylePop);

		stylePop.fontSize = (int)(Screen.height * 15/480);
		GUI.Label (new Rect (140f * screenDX, 170f * screenDY, 300f * screenDX, 40f * screenDY), strInvite[1] + "'" + strSelFriendName + "' " + strInvite[2], stylePop);
		GUI.Label (new Rect (130f * screenDX, 220f * screenDY, 360f * screenDX, 40f * screenDY), strInvite[3], stylePop);
		
		GUI.skin = btnNormal;
		if (GUI.Button (new Rect (77f*screenDX,335f*screenDY, 148f*screenDX, 60f*screenDY), string.Empty)) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			// The cancel path clears the pending invite id, hides the dim background and releases
			// the input gate.
			gameManager.instance._FriendIDSelectedInvite = string.Empty;
			bConfirmPop = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
		GUI.skin = btnNormal;
		if (GUI.Button (new Rect (327f*screenDX,335f*screenDY, 148f*screenDX, 60f*screenDY), string.Empty)) {
			Script_SoundManager.Instance.Effect_MenuBtn();

		}
	}

	/// <summary>
	/// Reward window. In invite mode it shows strInvite[5]; otherwise it shows the amount
	/// nSelectedReward*10 (tier 2 shows 20) with strInvite[7] and strInvite[6].
	/// </summary>
	void DoWindowRewardOK(int windowID){
		Graphics.DrawTexture(new Rect(0f*screenDX,0f*screenDY, 562f*screenDX, 414f*screenDY), txPopBg);
		Graphics.DrawTexture (new Rect (17f * screenDX, 113f * screenDY, 526f * screenDX, 219f * screenDY), txPopUpInside);
		stylePop.fontSize = (int)(Screen.height * 30/480);
		GUI.Label (new Rect (164f * screenDX, 26f * screenDY, 370f * screenDX, 60f * screenDY), strInvite[4], stylePop);

		if(bInviteFriend){
			stylePop.fontSize = (int)(Screen.height * 15/480);
			GUI.Label (new Rect (140f * screenDX, 195f * screenDY, 300f * screenDX, 32f * screenDY), strInvite[5], stylePop);
		}else{
			stylePop.fontSize = (int)(Screen.height * 15/480);
			GUI.Label (new Rect (140f * screenDX, 170f * screenDY, 300f * screenDX, 32f * screenDY), (nSelectedReward * 10).ToString() + strInvite[7], stylePop);
			GUI.Label (new Rect (130f * screenDX, 220f * screenDY, 360f * screenDX, 32f * screenDY), strInvite[6], stylePop);
		}
		
		GUI.skin = btnConfirmReward;
		if (GUI.Button (new Rect (209f*screenDX,335f*screenDY, 148f*screenDX, 60f*screenDY), string.Empty)) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			if(bInviteFriend){

			}else{
				ConnectServer.Instance.ConnFriendReward();
				// Requires nSelectedReward in 1–3, since tier n is stored at index n-1. It is
				// marked 2, the value InitRewardStatus uses for a set flag.
				statusReward[nSelectedReward-1] = 2;
				nSelectedReward = 0;
			}

			bInviteFriend = false;
			bRewardPop = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
	}
	
	/// <summary>
	/// Rebuilds statusReward from gameManager's invite count and flags; e.g. 25 invites with flags
	/// {true,false,false} gives {2,1,0}. With binvite true it also opens the reward window in
	/// invite mode and blocks list input.
	/// </summary>
	public void InitRewardStatus(bool binvite){

		statusReward[0] = 0;
		statusReward[1] = 0;
		statusReward[2] = 0;

		if(gameManager.instance._cntInviteFriends >= 10) {
			if(gameManager.instance._statusRewardInvite[0]) {
				statusReward[0] = 2;
			}else {
				statusReward[0] = 1;
			}
		}
		if(gameManager.instance._cntInviteFriends >= 20) {
			if(gameManager.instance._statusRewardInvite[1]) {
				statusReward[1] = 2;
			}else {
				statusReward[1] = 1;
			}
		}
		if(gameManager.instance._cntInviteFriends >= 30) {
			if(gameManager.instance._statusRewardInvite[2]) {
				statusReward[2] = 2;
			}else {
				statusReward[2] = 1;
			}
		}
		if(binvite){
			bInviteFriend = true;
			nothingBg.bBg = true;
			gameManager.instance._nowOnPopup = true;
			bRewardPop = true;
		}
	}

	/// <summary>
	/// Draws row cnt inside the group ScrollWindow opened, so rects are row-relative; cnt must be
	/// below the list count.
	/// </summary>
	void DrawFriendAvatar(int cnt) {

		GUI.skin = skinScroll;
		string strName = gameManager.instance._friendsFacebookForNotApp[cnt]._nameFriend;

		GUI.Label (new Rect (165*screenDX, 20*screenDY, 256*screenDX, 45*screenDY), strName);

		// A profile texture that is still missing, such as one still downloading, falls back to
		// txAvatar[0].
		if(gameManager.instance._friendsFacebookForNotApp[cnt]._txProfile == null) {
			GUI.DrawTexture(new Rect(92*screenDX, 10*screenDY, 53*screenDX, 53*screenDY), txAvatar[0]);
		}else {
			GUI.DrawTexture(new Rect(92*screenDX, 10*screenDY, 53*screenDX, 53*screenDY), gameManager.instance._friendsFacebookForNotApp[cnt]._txProfile);
		}

		GUI.skin = btnNormal;

		// Friends already sent an invite get a non-clickable box with the same caption.
		if(gameManager.instance._friendsFacebookForNotApp[cnt]._sendInvite) {		// invite completed
			GUI.Box (new Rect (360f*screenDX,5f*screenDY, 148f*screenDX, 60f*screenDY), strBtn[0]);
		}
		else if(GUI.Button (new Rect (360f*screenDX,5f*screenDY, 148f*screenDX, 60f*screenDY), strBtn[0]) &&
		        !gameManager.instance._bSendingProccess) {		// when you press invite
			// The sending check comes after GUI.Button, so the button is still drawn and clicks
			// are only ignored while a send is in progress.
			Script_SoundManager.Instance.Effect_MenuBtn();
			FBInteractive.GetInstance().CallAppRequestForInvite(gameManager.instance._friendsFacebookForNotApp[cnt]._friendID);
		}
	}

	/// <summary>
	/// Loads avatars one friend at a time. Each entry is copied out, changed and written back,
	/// which keeps the change even if _InfoFriend is a value type.
	/// </summary>
	IEnumerator AddFriendForNotApp(){
		bLoadFriendsProfile = false;
		for(int cnt=0;cnt<gameManager.instance._friendsFacebookForNotApp.Count;cnt++){
			_InfoFriend _tFriend;
			_tFriend = new _InfoFriend();
			_tFriend = gameManager.instance._friendsFacebookForNotApp[cnt];

			if(_tFriend._urlProfile == string.Empty) {		// Default Profile Avatar
				// Random.Range with int bounds excludes the top value, so index is 1–6.
				int index = UnityEngine.Random.Range(1,7);
				_tFriend._txProfile = (Texture)Resources.Load("ProfileThumb/profile_A_0"+index.ToString());
			}else {
				// Repeats the download until a texture is assigned. A status of 1 marks the entry
				// as done, so later passes skip it.
				while(_tFriend._statusLoadTxOK==0) {
					WWW wwwload = new WWW(_tFriend._urlProfile);
					yield return wwwload;
					wwwload.texture.filterMode = FilterMode.Point;
					_tFriend._txProfile = wwwload.texture;
					if(_tFriend._txProfile != null) {
						_tFriend._statusLoadTxOK = 1;
					}
				}
			}

			gameManager.instance._friendsFacebookForNotApp[cnt] = _tFriend;
		}
	}

	/// <summary>
	/// Clears every texture and load flag so the next visit to this scene reloads the avatars.
	/// </summary>
	private void ResetFriendsProfile(){
		for(int cnt=0; cnt<gameManager.instance._friendsFacebookForNotApp.Count; cnt++) {
			_InfoFriend _tFriend;
			_tFriend = new _InfoFriend();
			_tFriend = gameManager.instance._friendsFacebookForNotApp[cnt];

			_tFriend._txProfile = null;
			_tFriend._statusLoadTxOK = 0;

			gameManager.instance._friendsFacebookForNotApp[cnt] = _tFriend;
		}
	}

	/// <summary>
	/// Closes both popups and restores list input.
	/// </summary>
	public void PopOffFailedConnect(){
		bConfirmPop = false;
		bRewardPop = false;
		nothingBg.bBg = false;
		gameManager.instance._nowOnPopup = false;
	}

	private void LoadXmlFriendButton () {
		string _filepath = string.Format ("StreamingAssets/Button_{0}",gameManager.instance.GetLocale());
		TextAsset txt = (TextAsset)Resources.Load(_filepath);
		XmlDocument xmldoc = new XmlDocument();
		// A null resolver keeps the parser from fetching external DTDs or entities.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(txt.text.Trim());
		
		foreach (XmlNode node in xmldoc.SelectNodes("Buttons/FriendInvite/button")) {
			// An id outside 0–9 throws, and a repeated id keeps the last text.
			int dsIndex = Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strBtn[dsIndex] = node.InnerText;
		}
	}

}
