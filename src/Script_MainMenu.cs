/*
 * Builds the main menu with Unity's immediate-mode GUI. Start scales a 960x640 design layout to
 * the device, loads textures and localized strings from an XML resource, and opens at most one
 * startup popup. OnGUI then redraws every button, the score board, the animated new-badges and any
 * open popup on each GUI event. The gameManager singleton supplies scores and flags, and its
 * _nowOnPopup flag gates every menu button, so whatever opens a popup must clear that flag again.
 * The rating and ad-count popups are plain bool flags that OnGUI turns into GUI.Window calls, and
 * other scripts close or query them through the public methods at the bottom, which also decide
 * whether the Android banner is shown. stylePop is one style shared by every label, so each
 * drawing step sets its font size before it draws.
 */
using UnityEngine;
using System.Xml;

/// <summary>
/// Every rect below is multiplied by screen_dX and screen_dY, which stay zero until Start sets
/// them, so layout depends on Start having run.
/// </summary>
public class Script_MainMenu : MonoBehaviour {

	/// <summary>
	/// These skins are assigned in the inspector. Each button sets GUI.skin to its own skin just
	/// before it is drawn, so anything drawn later without its own assignment inherits whichever
	/// skin was set last.
	/// </summary>
	public GUISkin			btnFriend;
	public GUISkin			btnGift;
	public GUISkin			btnShop;
	public GUISkin			btnOpt;
	public GUISkin			btnGameMenu;
	public GUISkin			btnAchive;
	public GUISkin			btnDaily;
	public GUISkin			btnFreeJewel;
	public GUISkin			btnGSAchive;
	public GUISkin			btnGSLead;
	
	Texture			txMainBg;
	Texture			txSubjectSgl;
	Texture			txSubjectMul;

	/// <summary>
	/// Filled by LoadXmlMainMsg and indexed by each XML node's id attribute; an id at or beyond the
	/// array length throws while loading.
	/// </summary>
	string[]			strUI = new string[5];
	string[]			strBtn = new string[5];
	string[]			strMsg = new string[2];

	// 배지
	bool[]			IsNewAchieve = new bool[3];
	
	/// <summary>
	/// Current frame, 0 to 8, shared by all three badge rect arrays; Update advances it from
	/// fTimeNewBadge.
	/// </summary>
	int					indexNewBadge;
	float				fTimeNewBadge;

	/// <summary>
	/// Nine animation frames per badge, one array per IsNewAchieve flag. SetBadgeRect fills an
	/// array only when its flag is set, and OnGUI checks the same flag before drawing, so unfilled
	/// arrays are never drawn.
	/// </summary>
	Rect[]				rectNewBadge0 = new Rect[9];
	Rect[]				rectNewBadge1 = new Rect[9];
	Rect[]				rectNewBadge2 = new Rect[9];
	
	// popup_Rating
	public		GUIStyle		stylePop;

	/// <summary>
	/// Stretched over the whole screen as the backdrop behind both popups.
	/// </summary>
	Texture			txNothing;
	Texture			txPopBg;
	Texture			txPopInside;
	
	// screen
	int 				screenX;
	/// <summary>
	/// Holds two thirds of the real width rather than the real height, so the layout keeps a 3:2
	/// frame derived from width alone.
	/// </summary>
	int 				screenY;
	
	/// <summary>
	/// Scale factors from the 960x640 design grid; every hard-coded position and size is multiplied
	/// by them.
	/// </summary>
	float 				screen_dX;
	float 				screen_dY;
	
	// score_board
	Texture			txScore;
	/// <summary>
	/// Snapshot of gameManager values taken once in Start; they are not re-read while the menu
	/// stays open.
	/// </summary>
	int					scoreWeekly;
	int					scoreBest;
	int					scorePvP;
	int					scoreWin;
	int					scoreLose;
	
	public	Texture		txNew;
	/// <summary>
	/// Set only by TouchBtnForTutor. Once it is true, the game-mode button no longer acts and is
	/// drawn as a static Box instead.
	/// </summary>
	bool				bTutorTouch;
	
	// popup_rating
	bool				bPopRating;

	public GUISkin			btnNormal;
	Texture			txBtnBg;
	public GUISkin			btnMainGGAchieve;
	public GUISkin			btnMainGGLeader;

	// popup_count
	bool				bPopCountForAd;
	/// <summary>
	/// Count passed to ViewPopupCountForMovieAd. -1 and 0 select message-only variants; any other
	/// value is formatted into strAdMsg[2].
	/// </summary>
	int					cntRemainForViewAd;
	string[]			strAdMsg = new string[5];

	// popup_rating_time
	bool				bRatingTime;
	/// <summary>
	/// Seconds accumulated by DoWindowRatingGame while bRatingTime is true.
	/// </summary>
	float				fRatingTime;

//--------------------------------------------------------------------------------
	void Awake(){

		// achieve - new Badge
		for(int a = 0; a < 3; a ++){
			// Copied in Awake so the flags are already set when Start calls SetBadgeRect;
			// RefleshNewBadge repeats this copy later.
			IsNewAchieve[a] = gameManager.instance._IsNewAchieve[a];
		}
		
		gameManager.instance.SetStatusScene( (int)gameManager.StatusScene.STATUS_SCENE_MAINMENU );
	}
	
	/// <summary>
	/// Asks Unity to unload assets that nothing references any more.
	/// </summary>
	void Destroy() {
		Resources.UnloadUnusedAssets();
	}
	
	void OnGUI () {
		// The menu draws at depth 6. The popups switch to 2, where a lower depth draws on top, and
		// then restore 6.
		GUI.depth = 6;

		// btnFriend
		GUI.skin = btnFriend;
		// GUI.Button is evaluated first, so the button is always drawn; the _nowOnPopup test after
		// it only blocks the action while a popup is open. The same pattern guards every button
		// below.
		if(GUI.Button(new Rect(19*screen_dX, 543*screen_dY, 82*screen_dX, 76*screen_dY), "")
			&& !gameManager.instance._nowOnPopup){
			Script_SoundManager.Instance.Effect_MenuBtn();			
			// Stores the main menu as the old scene before the server request; the gift and shop
			// buttons do the same.
			gameManager.instance.SetStatusOldScene( (int)gameManager.StatusScene.STATUS_SCENE_MAINMENU );
			ConnectServer.Instance.ConnFriendBoxForGoogle();
		}
		
		// btnGift
		GUI.skin = btnGift;
		if(GUI.Button(new Rect(126*screen_dX, 546*screen_dY, 81*screen_dX, 79*screen_dY), "")
			&& !gameManager.instance._nowOnPopup){
			Script_SoundManager.Instance.Effect_MenuBtn();			
			gameManager.instance.SetStatusOldScene( (int)gameManager.StatusScene.STATUS_SCENE_MAINMENU );
			ConnectServer.Instance.ConnGiftMenu();
		}
		
		// btnShop
		GUI.skin = btnShop;
		if(GUI.Button(new Rect(224*screen_dX, 548*screen_dY, 93*screen_dX, 84*screen_dY), "")
			&& !gameManager.instance._nowOnPopup){
			Script_SoundManager.Instance.Effect_MenuBtn();			
			gameManager.instance.SetStatusOldScene( (int)gameManager.StatusScene.STATUS_SCENE_MAINMENU );
			ConnectServer.Instance.ConnItemMenu();
		}
		
		// btnOpt
		GUI.skin = btnOpt;
		if(GUI.Button(new Rect(346*screen_dX, 543*screen_dY, 85*screen_dX, 86*screen_dY), "")
			&& !gameManager.instance._nowOnPopup){
			Script_SoundManager.Instance.Effect_MenuBtn();

			// The banner is hidden before the option scene replaces this one.
			AndroidManager.GetInstance().CallJavaFunc("hideBanner");
			Application.LoadLevel("SC_Option");			
		}
		
		// btnDaily
		GUI.skin = btnDaily;
		if(GUI.Button(new Rect(852*screen_dX, 167*screen_dY, 76*screen_dX, 77*screen_dY), "")
			&& !gameManager.instance._nowOnPopup){
			Script_SoundManager.Instance.Effect_MenuBtn();			
			GameObject.Find("DailyCheck").GetComponent<Script_DayCheck>().PopupDayCheck();
		}
		
		// btnAchive
		GUI.skin = btnAchive;
		if(GUI.Button(new Rect(852*screen_dX, 67*screen_dY, 76*screen_dX, 77*screen_dY), "")
			&& !gameManager.instance._nowOnPopup){
			Script_SoundManager.Instance.Effect_MenuBtn();			
			ConnectServer.Instance.ConnMissionMenu();
		}
		// Badges reuse the achievement skin's box style. Each is drawn at the shared frame index,
		// so all visible badges wobble in step.
		GUI.skin = btnAchive;
		if(IsNewAchieve[0]){
			GUI.Box(rectNewBadge0[indexNewBadge], "");
		}
		if(IsNewAchieve[1]){
			GUI.Box(rectNewBadge1[indexNewBadge], "");
		}
		if(IsNewAchieve[2]){
			GUI.Box(rectNewBadge2[indexNewBadge], "");
		}
		
		// btnGameMenu
		GUI.skin = btnGameMenu;
		// Also blocked while bTutorTouch is set; the Box drawn in the GameMode Box step takes its
		// place.
		if(GUI.Button(new Rect(700*screen_dX, 403*screen_dY, 259*screen_dX, 132*screen_dY), "")
			&& !gameManager.instance._nowOnPopup
			&& !bTutorTouch){
			// Menu music stops before the competition connection starts.
			Script_SoundManager.Instance.StopPlayBGM();
			Script_SoundManager.Instance.Effect_MenuBtn();

			gameManager.instance.SetStatusOldScene( (int)gameManager.StatusScene.STATUS_SCENE_MAINMENU );
		
			// 로드 레벨 했을때 Resource load 다시 하기 위해.
			gameManager.instance.m_localeRefresh = true;
		
			ConnectServer.Instance.ConnCompetition();
		}
		
		// Game-Service
		if(gameManager.instance._IDForGoogle == ""){
			// btnGSAchive
			GUI.skin = btnGSAchive;
			// In the branch where _IDForGoogle is empty, this slot is a sign-in button. It records
			// ACHIEVE as the view to open and sets _isLogInOutStatus before asking the Android
			// side to sign in.
			if(GUI.Button(new Rect(753*screen_dX, 67*screen_dY, 76*screen_dX, 77*screen_dY), "")
				&& !gameManager.instance._nowOnPopup){
				Script_SoundManager.Instance.Effect_MenuBtn();
				gameManager.instance._statusViewForGoogle = (int)VIEWSTATUS_GOOGLEPLAYGAME.ACHIEVE;
				gameManager.instance._isLogInOutStatus = true;
				AndroidManager.GetInstance().CallJavaFunc("signin");
			}
		}else{	// visible off
			// Otherwise the slot is an inert Box. A background plate holds two buttons that open
			// the achievements and leaderboard views through the Android bridge.
			GUI.skin = btnGSAchive;
			GUI.Box(new Rect(753*screen_dX, 67*screen_dY, 76*screen_dX, 77*screen_dY), "");
			Graphics.DrawTexture(
				new Rect(603*screen_dX, 71*screen_dY, 147*screen_dX, 71*screen_dY), txBtnBg);
			
			// btnMainGGAchieve / btnMainGGLeader
			GUI.skin = btnMainGGAchieve;
			if(GUI.Button(new Rect(611*screen_dX, 79*screen_dY, 56*screen_dX, 54*screen_dY), "")
				&& !gameManager.instance._nowOnPopup){
				Script_SoundManager.Instance.Effect_MenuBtn();
				AndroidManager.GetInstance().CallJavaFunc("showAchievements");
			}
			
			GUI.skin = btnMainGGLeader;
			if(GUI.Button(new Rect(670*screen_dX, 79*screen_dY, 56*screen_dX, 54*screen_dY), "")
				&& !gameManager.instance._nowOnPopup){
				Script_SoundManager.Instance.Effect_MenuBtn();
				AndroidManager.GetInstance().CallJavaFunc("showLeaderboardAll");
			}
		}			

		// GameMode Box
		if(bTutorTouch){
			// LoadGameBtnChangelocale gave this skin's box style the pressed texture, so during
			// the tutorial the button looks held down.
			GUI.skin = btnGameMenu;
			GUI.Box(new Rect(700*screen_dX, 403*screen_dY, 259*screen_dX, 132*screen_dY), "");
		}

		// Score Board
		DrawScoreBoard();
		
		// popup_rating
		if(bPopRating){
			// Uses window ID 0 while the ad popup uses ID 1, so the two windows stay distinct.
			GUI.depth = 2;
			
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txNothing);
			
			Rect aRectRenew = new Rect(203*screen_dX, 173*screen_dY, 
					562*screen_dX, 414*screen_dY);
					
			// The returned rect only updates a local variable, so the window is rebuilt at the
			// same place on each call.
			aRectRenew = GUI.Window(0, 
					aRectRenew, 
					DoWindowRatingGame, 
					"", stylePop);
		
			GUI.depth = 6;
		}
		
		// popup_count_for_viewAd
		if(bPopCountForAd){
			GUI.depth = 2;
			// This window covers the whole screen; PopUpCountForViewAd positions its content
			// inside a group.
			GUI.Window(1, 
					new Rect(0,	0, 
				    		Screen.width, Screen.height), 
				    PopUpCountForViewAd, 
				    "", stylePop);
			GUI.depth = 6;
		}

	}
	
	void Start () {
	
		screenX = Screen.width;
		// Example: a screen 1280 pixels wide gives screenY = 2560/3 = 853 by integer division,
		// screen_dX = 1280/960 ≈ 1.333 and screen_dY = 853/640 ≈ 1.333.
		screenY = 2*Screen.width/3;
		
		screen_dX = screenX / 960.0f;
		screen_dY = screenY / 640.0f;
		
		// Centres the background GUITexture on its transform and sizes it to the logical screen.
		transform.Find("BackGround01").GetComponent<GUITexture>().pixelInset
				= new Rect(-screenX/2, -screenY/2, screenX, screenY);
				
		// popup_Rating
		txNothing = (Texture)Resources.Load("Common/NothingBg");
		txPopBg = (Texture)Resources.Load("Shopmenu/PopupBG");
		txPopInside = (Texture)Resources.Load("Popup_Pause/PopupBG_Text");
		
		// score_board
		txScore	= (Texture)Resources.Load("Common/number_mainscore");
		txMainBg = (Texture)Resources.Load("Mainmenu/board_main");
		txSubjectSgl = (Texture)Resources.Load("Mainmenu/subject_single");
		txSubjectMul = (Texture)Resources.Load("Mainmenu/subject_pvp");
		txBtnBg = (Texture)Resources.Load("Mainmenu/bg_btnbg");

		scoreWeekly 	= gameManager.instance._MySglBestScore;
		scoreBest		= gameManager.instance._MySglBestForAllTime;
		scorePvP		= gameManager.instance._MyGlobalPoint;
		scoreWin		= gameManager.instance._MyCountWin;
		scoreLose		= gameManager.instance._MyCountLose;

		// The shared popup style takes the locale font, so every label drawn with stylePop uses
		// it.
		stylePop.font = gameManager.instance.m_localFont;
		
		// get Xml Messages
		LoadXmlMainMsg();
		// Both loaders parse the same locale message file, each for its own group of nodes.
		LoadXmlFreeJewel();
		
		// Swaps in the locale-specific game-mode button textures.
		LoadGameBtnChangelocale();

		
		// SetBadgeRect
		SetBadgeRect();
		
		// Connect Generate Rect
		ConnectServer.Instance.ConnGenApple();

		// banner on
		AndroidManager.GetInstance().CallJavaFunc("showBanner");
		
		// 튜토리얼 단계인경우
		if(gameManager.instance._nowTutorStep == 0 && gameManager.instance._MyLv < 2){
			// Tutorial start: the banner that was just shown is hidden again and no startup popup
			// opens. The branches are checked in order (tutorial, notice, daily check, rest), so
			// only the first match runs.
			AndroidManager.GetInstance().CallJavaFunc("hideBanner");

		// 공지사항이 있는 경우 공지사항 팝업 띄우기.
		}else if(gameManager.instance._isTodayNotice == true){
			AndroidManager.GetInstance().CallJavaFunc("hideBanner");
			// _nowOnPopup is set before the notice opens, so the menu buttons are blocked at once.
			gameManager.instance._nowOnPopup = true;
			GameObject.Find("PopNotice").GetComponent<Script_Notice>().PopFirstNotice();

		// 데일리 팝업이 먼저인 경우 데일리 먼저 보여주기.
		}else if(gameManager.instance._bShowDayCheckFirst == true){

			AndroidManager.GetInstance().CallJavaFunc("hideBanner");
			GameObject.Find("DailyCheck").GetComponent<Script_DayCheck>().PopupDayCheck();
		}else{
			// new achieve 가 있는 경우 slide popup 보여주기
			if(IsNewAchieve[1]){
				// Only the second achievement flag triggers the slide popup here.
				GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(
					(int)TYPE_SLIDE_POPUP.POPUP_NEW_ACHIEVE);	
			}
			// Cleared because none of the earlier popups opened; the rating branches below may set
			// it again.
			gameManager.instance._nowOnPopup = false;

			// 평점주기 팝업이 보일때 충분히 오래 진행중인 게임
			if(gameManager.instance._MyLv > 4 
				&& gameManager.instance._cntConnMainForRating > 20
				&& gameManager.instance._cntConnMainForRating < 100){
				// The rating popup opens when the level is above 4 and the stored count is between
				// 21 and 99. Its buttons later write 0, 163 or 298 to that count, which decides
				// whether it comes back.
				bPopRating = true;
				bRatingTime = true;
				fRatingTime = 0.0f;
				gameManager.instance._nowOnPopup = true;
				AndroidManager.GetInstance().CallJavaFunc("hideBanner");
			// 레벨만 5이상이고
			// 저장된 키값이 -1이면 팝업 보이기.
			}else if(gameManager.instance._MyLv > 4 
				&& gameManager.instance._cntConnMainForRating == -1){
				// A stored count of -1 also opens the popup, whatever the visit count.
				bPopRating = true;
				bRatingTime = true;
				fRatingTime = 0.0f;
				gameManager.instance._nowOnPopup = true;
				AndroidManager.GetInstance().CallJavaFunc("hideBanner");
			}else if(gameManager.instance._MyLv > 4 
				&& gameManager.instance._cntConnMainForRating < 21){
				// Counts main menu entries while the count is below 21 and persists it under
				// connMainRating. From 0 it reaches 21 after 21 visits, and the popup opens on the
				// next visit. Counts of 100 or more match no branch, so the popup never opens
				// again.
				gameManager.instance._cntConnMainForRating++;
				PlayerPrefs.SetInt("connMainRating", gameManager.instance._cntConnMainForRating);
			}
		} 
		GameObject.Find("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();
	}
		               
	void Update () {
		// The badge frame counter runs at 10 frames per second. When it reaches 9 it resets to -2,
		// and for about 0.2 s indexNewBadge holds at its last value, a short pause before the
		// wobble repeats. The index never goes above 8, matching the 9-entry rect arrays.
		fTimeNewBadge += 10.0f*Time.deltaTime;
		if(fTimeNewBadge >= 9.0f){
			fTimeNewBadge = -2.0f;
		}
		if(fTimeNewBadge > 0){
			indexNewBadge = (int)fTimeNewBadge;
		}
	}

//--------------------------------------------- my method
	void DrawScoreBoard(){

		// Two board plates and two title plates; the weekly/best row sits at design y 169 and the
		// PvP row at y 359.
		Graphics.DrawTexture(new Rect(49*screen_dX,169*screen_dY , 
			617*screen_dX, 126*screen_dY), txMainBg);
		Graphics.DrawTexture(new Rect(49*screen_dX,359*screen_dY , 
			617*screen_dX, 126*screen_dY), txMainBg);
		Graphics.DrawTexture(new Rect(33*screen_dX,112*screen_dY , 
			215*screen_dX, 92*screen_dY), txSubjectSgl);
		Graphics.DrawTexture(new Rect(33*screen_dX,292*screen_dY , 
			215*screen_dX, 92*screen_dY), txSubjectMul);

		// weekly / best
		stylePop.fontSize = (int)(Screen.height*20.0f/480.0f);
		// The font size set just above scales with the real screen height from a 480-pixel
		// reference: a height of 720 gives 20*720/480 = 30.
		GUI.Label(new Rect( 92*screen_dX, 184*screen_dY, 
			200*screen_dX, 38*screen_dY), strUI[0], stylePop);
		DrawScoreWeekly();
		
		GUI.Label(new Rect( 330* screen_dX, 184*screen_dY, 
						200*screen_dX, 38*screen_dY), strUI[1], stylePop);		
		DrawScoreBest();
		
		GUI.skin = btnGSLead;
		// This button beside the weekly/best row opens the score ranking through the server.
		if(GUI.Button(new Rect(549*screen_dX, 192*screen_dY, 76*screen_dX, 77*screen_dY), "")
			&& !gameManager.instance._nowOnPopup){
			Script_SoundManager.Instance.Effect_MenuBtn();
			ConnectServer.Instance.ConnShowScoreRank();
		}		
		
		// pvp
		GUI.Label(new Rect( 92*screen_dX, 373*screen_dY, 
						200*screen_dX, 38*screen_dY), strUI[2], stylePop);	
		DrawScorePvP();
		
		GUI.Label(new Rect( 330*screen_dX, 373*screen_dY, 
						100*screen_dX, 38*screen_dY), strUI[3], stylePop);	
		DrawScoreWin();
		
		// The smaller 18/480 size applies to the lose label and to everything drawn afterwards,
		// until another step sets a size.
		stylePop.fontSize = (int)(Screen.height*18.0f/480.0f);
		GUI.Label(new Rect( 430*screen_dX, 373*screen_dY, 
						100*screen_dX, 38*screen_dY), strUI[4], stylePop);		
		DrawScoreLose();
		
		GUI.skin = btnGSLead;
		// Opens the global ranking for the PvP row.
		if(GUI.Button(new Rect(549*screen_dX, 383*screen_dY, 76*screen_dX, 77*screen_dY), "")
			&& !gameManager.instance._nowOnPopup){
			Script_SoundManager.Instance.Effect_MenuBtn();
			ConnectServer.Instance.ConnShowGlobalRank();
		}		
	}
	
	/// <summary>
	/// Called from outside. It blocks the menu buttons through _nowOnPopup until a button inside
	/// the popup clears the flag.
	/// </summary>
	public void	ViewPopupCountForMovieAd(int count){
		cntRemainForViewAd = count;
		bPopCountForAd = true;		
		gameManager.instance._nowOnPopup = true;
	}
	
	/// <summary>
	/// Only hides the popup; _nowOnPopup and the banner are left unchanged.
	/// </summary>
	public void PopOffForMovieAd(){
		bPopCountForAd = false;		
	}
	
	void PopUpCountForViewAd(int windowID){
		// Inside the full-screen window, the backdrop is drawn first. The group then shifts the
		// content so the rects below are relative to the popup's corner at design (203,105).
		Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txNothing);
		
		GUI.BeginGroup(new Rect(203* screen_dX,105* screen_dY, 
			562* screen_dX, 414*screen_dY));
		Graphics.DrawTexture(new Rect(0*screen_dX, 0*screen_dY, 
			562*screen_dX, 414*screen_dY), txPopBg);
		Graphics.DrawTexture(new Rect(17*screen_dX, 113*screen_dY, 
			526*screen_dX, 219*screen_dY), txPopInside);

		stylePop.fontSize = (int)(Screen.height*30.0f/480.0f);
		// The white text colour persists on the shared style for every later label drawn with
		// stylePop.
		stylePop.normal.textColor = new Color(1,1,1);
		GUI.Label(new Rect( 164*screen_dX, 26*screen_dY, 
					370*screen_dX, 60*screen_dY), strAdMsg[0], stylePop);

		// Edits the inspector skin at runtime, giving the popup buttons white text sized from the
		// screen height.
		btnNormal.label.normal.textColor = new Color(1,1,1);
		btnNormal.label.fontSize = (int)(Screen.height*15.0f/480.0f);
		GUI.skin = btnNormal;
		stylePop.fontSize = (int)(Screen.height*15.0f/480.0f);
		// cntRemainForViewAd == -1 광고 년동안 재고 없을시 
		// 			== 0 오늘 남은 영상 없음,
		if(cntRemainForViewAd == -1){
			// The -1 and 0 variants each show a message and a single close button; they differ
			// only in the string shown.
			GUI.Label(new Rect(95*screen_dX, 166*screen_dY, 
				345*screen_dX, 120*screen_dY), strAdMsg[1], stylePop);
			if(GUI.Button(new Rect(202*screen_dX,335*screen_dY, 148*screen_dX, 60*screen_dY), strBtn[3])){
				Script_SoundManager.Instance.Effect_MenuBtn();
				bPopCountForAd = false;		
				gameManager.instance._nowOnPopup = false;
			}

		}else if(cntRemainForViewAd == 0){
			GUI.Label(new Rect(95*screen_dX, 166*screen_dY, 
				345*screen_dX, 120*screen_dY), strAdMsg[3], stylePop);
			if(GUI.Button(new Rect(202*screen_dX,335*screen_dY, 148*screen_dX, 60*screen_dY), strBtn[3])){
				Script_SoundManager.Instance.Effect_MenuBtn();
				bPopCountForAd = false;		
				gameManager.instance._nowOnPopup = false;
			}
		}else{	
			// Any other count is passed to string.Format as argument 0 of strAdMsg[2].
			GUI.Label(new Rect(95*screen_dX, 166*screen_dY, 
				345*screen_dX, 120*screen_dY), 
				string.Format(strAdMsg[2], cntRemainForViewAd.ToString()), stylePop);
			// 양옆 버튼
			if(GUI.Button(new Rect(77*screen_dX,335*screen_dY, 148*screen_dX, 60*screen_dY), strBtn[4])){
				Script_SoundManager.Instance.Effect_MenuBtn();		
				bPopCountForAd = false;		
				gameManager.instance._nowOnPopup = false;
			}
			if(GUI.Button(new Rect(327*screen_dX,335*screen_dY, 148*screen_dX, 60*screen_dY), strBtn[3])){
				Script_SoundManager.Instance.Effect_MenuBtn();

				// _isBackForViewAd is set before the Android call, and the player's number is
				// passed to the ad call; the popup then closes.
				gameManager.instance._isBackForViewAd = true;
				string inMyNo = gameManager.instance._MyNo;
				AndroidManager.GetInstance().CallJavaFunc("showVungleAdvert", inMyNo);
				
				bPopCountForAd = false;		
				gameManager.instance._nowOnPopup = false;
			}
		}
		
		// Pairs with BeginGroup above; every branch falls through to it.
		GUI.EndGroup();
	}
	
	void DoWindowRatingGame(int windowID) {
		// Runs on each pass that draws the window. Once the accumulated time passes 0.7 s, the
		// banner is hidden once more and the timer stops.
		if(bRatingTime){		
			fRatingTime += Time.deltaTime;
			if(fRatingTime > 0.7f){
				AndroidManager.GetInstance().CallJavaFunc("hideBanner");
				bRatingTime = false;
			}
		}
		// Set again on every draw, so the flag stays true for as long as the window is open.
		gameManager.instance._nowOnPopup = true;
		
		Graphics.DrawTexture(new Rect(0*screen_dX, 0*screen_dY, 
			562*screen_dX, 414*screen_dY), txPopBg);
		Graphics.DrawTexture(new Rect(17*screen_dX, 113*screen_dY, 
			526*screen_dX, 219*screen_dY), txPopInside);
		
		// txPopTitle
		stylePop.fontSize = (int)(Screen.height*30.0f/480.0f);
		GUI.Label(new Rect( 164*screen_dX, 26*screen_dY, 
					270*screen_dX, 60*screen_dY), strMsg[0], stylePop);
		stylePop.fontSize = (int)(Screen.height*15.0f/480.0f);
		GUI.Label(new Rect(140*screen_dX, 80*screen_dY, 
				300*screen_dX, 240*screen_dY), strMsg[1], stylePop);
				
		GUI.skin = btnNormal;

		// on
		if(GUI.Button(new Rect(30*screen_dX,335*screen_dY, 148*screen_dX, 60*screen_dY), strBtn[0])){
			Script_SoundManager.Instance.Effect_MenuBtn();
			// Each button persists a new count under connMainRating. 298 is above 99, so Start
			// never opens the popup again.
			gameManager.instance._cntConnMainForRating = 298;
			PlayerPrefs.SetInt("connMainRating", 298);

			// Opens the store page with the system's URL handler.
			Application.OpenURL("http://market.android.com/details?id=com.lanvitra.ftt.google");

			bPopRating = false;
			bRatingTime = false;
			gameManager.instance._nowOnPopup = false;
			// Each button shows the banner that the popup hid and clears _nowOnPopup.
			AndroidManager.GetInstance().CallJavaFunc("showBanner");

		}
		// later
		if(GUI.Button(new Rect(208*screen_dX,335*screen_dY, 148*screen_dX, 60*screen_dY), strBtn[1])){
			Script_SoundManager.Instance.Effect_MenuBtn();
			// Resetting to 0 restarts the count: the popup returns after another 21 counted
			// visits.
			gameManager.instance._cntConnMainForRating = 0;
			PlayerPrefs.SetInt("connMainRating", 0);
			bPopRating = false;
			bRatingTime = false;
			gameManager.instance._nowOnPopup = false;
			AndroidManager.GetInstance().CallJavaFunc("showBanner");

		}
		// no
		if(GUI.Button(new Rect(386*screen_dX,335*screen_dY, 148*screen_dX, 60*screen_dY), strBtn[2])){
			Script_SoundManager.Instance.Effect_MenuBtn();
			// 163 is also above 99, so this choice stops the popup for good.
			gameManager.instance._cntConnMainForRating = 163;
			PlayerPrefs.SetInt("connMainRating", 163);
			bPopRating = false;
			bRatingTime = false;
			gameManager.instance._nowOnPopup = false;
			AndroidManager.GetInstance().CallJavaFunc("showBanner");

		}
	}
	// Score 자리수
	void DrawScoreWeekly(){
		// Draws the number right to left from design x 282, with one 21-unit slot per character.
		// txScore is a strip of 11 cells: digit d uses u = d*10/110 = d/11, and cell 10 is a
		// separator. Example: 1234 puts 4 at 261, 3 at 240, 2 at 219, the separator at 198 and 1
		// at 177.
		int value 		= scoreWeekly;
		int div			= value % 10;
		int digit		= 0;

		// 0일때 자리수와 UV다름
		if(value == 0){
			// A value of 0 would skip the loop, so a single zero is drawn at a fixed x.
			Graphics.DrawTexture(new Rect((260)*screen_dX,233*screen_dY, 
				22*screen_dX ,30*screen_dY),	txScore, 
				new Rect((float)(div*10.0f/110.0f), 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
		}
			
		while(value != 0){
			digit++;
			// Every fourth slot takes a separator, so the digits group in threes; digit is
			// advanced again so the next digit lands one slot further left.
			if(digit % 4 == 0){
				Graphics.DrawTexture(new Rect((282 - 21*digit)*screen_dX ,233*screen_dY, 
					22*screen_dX ,30*screen_dY), txScore, 
					new Rect((float)10.0f/11.0f, 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
				digit++;
			}
			Graphics.DrawTexture(new Rect((282 - 21*digit)*screen_dX ,233*screen_dY, 
				22*screen_dX ,30*screen_dY),	txScore, 
				new Rect((float)(div*10.0f/110.0f), 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
				
			// Integer division drops the digit just drawn; the loop ends once nothing remains.
			value 		= value / 10;
			div			=  value % 10;	
		}
	}
	
	void DrawScoreBest(){
		// Same scheme as DrawScoreWeekly, anchored at x 520 for the all-time best.
		int value 		= scoreBest;
		int div			= value % 10;
		int digit		= 0;

		// 0일때 자리수와 UV다름
		if(value == 0){
			Graphics.DrawTexture(new Rect((498)*screen_dX ,233*screen_dY, 
				22*screen_dX ,30*screen_dY),	txScore, 
				new Rect((float)(div*10.0f/110.0f), 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
		}
			
		while(value != 0){
			digit++;
			if(digit % 4 == 0){
				Graphics.DrawTexture(new Rect((520 - 21*digit)*screen_dX ,233*screen_dY, 
					22*screen_dX ,30*screen_dY), txScore, 
					new Rect((float)10.0f/11.0f, 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
				digit++;
			}
			Graphics.DrawTexture(new Rect((520 - 21*digit)*screen_dX ,233*screen_dY, 
				22*screen_dX ,30*screen_dY),	txScore, 
				new Rect((float)(div*10.0f/110.0f), 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
				
			value 		= value / 10;
			div			=  value % 10;	
		}
	}

	void DrawScorePvP(){
		// PvP points, drawn with the same scheme at x 282 on the lower row, y 425.
		int value 		= scorePvP;
		int div			= value % 10;
		int digit		= 0;

		// 0일때 자리수와 UV다름
		if(value == 0){
			Graphics.DrawTexture(new Rect(260*screen_dX ,425*screen_dY, 
				22*screen_dX ,30*screen_dY),	txScore, 
				new Rect(div*10.0f/110.0f, 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
		}
			
		while(value != 0){
			digit++;
			if(digit % 4 == 0){
				Graphics.DrawTexture(new Rect((282-21*digit)*screen_dX ,425*screen_dY, 
					22*screen_dX ,30*screen_dY), txScore, 
					new Rect(10.0f/11.0f, 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
				digit++;
			}
			Graphics.DrawTexture(new Rect((282-21*digit)*screen_dX ,425*screen_dY, 
				22*screen_dX ,30*screen_dY),	txScore, 
				new Rect(div*10.0f/110.0f, 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
				
			value 		= value / 10;
			div			=  value % 10;	
		}
	}
	
	/// <summary>
	/// Public so other scripts can refresh the badges after the gameManager flags change. Rects are
	/// rebuilt for any flag that is set; flags that were cleared simply stop being drawn.
	/// </summary>
	public	void RefleshNewBadge(){
	// achieve - new Badge
		for(int a = 0; a < 3; a ++){
			IsNewAchieve[a] = gameManager.instance._IsNewAchieve[a];
		}
		SetBadgeRect();
	}

	void DrawScoreWin(){
		// Win count, anchored at x 442 on the lower row.
		int value 		= scoreWin;
		int div			= value % 10;
		int digit		= 0;

		// 0일때 자리수와 UV다름
		if(value == 0){
			Graphics.DrawTexture(new Rect((420)*screen_dX ,425*screen_dY, 
				22*screen_dX ,30*screen_dY),	txScore, 
				new Rect((float)(div*10.0f/110.0f), 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
		}
			
		while(value != 0){
			digit++;
			if(digit % 4 == 0){
				Graphics.DrawTexture(new Rect((442 - 21*digit)*screen_dX ,425*screen_dY, 
					22*screen_dX ,30*screen_dY), txScore, 
					new Rect((float)10.0f/11.0f, 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
				digit++;
			}
			Graphics.DrawTexture(new Rect((442 - 22*digit)*screen_dX ,425*screen_dY, 
				22*screen_dX ,30*screen_dY),	txScore, 
				new Rect((float)(div*10.0f/110.0f), 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
				
			value 		= value / 10;
			div			=  value % 10;	
		}
	}
	void DrawScoreLose(){
		// Lose count, drawn smaller: 13x18 cells in 12-unit slots, anchored at x 516, y 432.
		int value 		= scoreLose;
		int div			= value % 10;
		int digit		= 0;
	
		if(value == 0){
			Graphics.DrawTexture(new Rect(504*screen_dX ,432*screen_dY, 
				13*screen_dX ,18*screen_dY),	txScore, 
				new Rect(div*10.0f/110.0f, 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
		}
			
		while(value != 0){
			digit++;
			if(digit % 4 == 0){
				Graphics.DrawTexture(new Rect((516 - 12*digit)*screen_dX ,432*screen_dY, 
					13*screen_dX ,18*screen_dY), txScore, 
					new Rect(10.0f/11.0f, 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
				digit++;
			}
			Graphics.DrawTexture(new Rect((516 - 12*digit)*screen_dX ,432*screen_dY, 
				13*screen_dX ,18*screen_dY),	txScore, 
				new Rect(div*10.0f/110.0f, 0, 1.0f/11.0f , 1.0f), 0,0,0,0);
				
			value 		= value / 10;
			div			= value % 10;	
		}
	}
	
	//  -------------------------------05.14
	void SetBadgeRect(){
		// Frame 0 is the rest size, 44x45. Odd frames stretch the height (54, 51, 49, 47) and even
		// frames stretch the width (52, 50, 48, 46), each kept near the same centre, so stepping
		// frames 1 to 8 gives a shrinking wobble. This needs the screen scale already set.
		if(IsNewAchieve[0]){
			rectNewBadge0[1] = new Rect(19*screen_dX, 529*screen_dY, 
				44*screen_dX, 54*screen_dY);
			rectNewBadge0[2] = new Rect(15*screen_dX, 533*screen_dY, 
				52*screen_dX, 45*screen_dY);
			
			rectNewBadge0[3] = new Rect(19*screen_dX, 530*screen_dY, 
				44*screen_dX, 51*screen_dY);
			rectNewBadge0[4] = new Rect(16*screen_dX, 533*screen_dY, 
				50*screen_dX, 45*screen_dY);
				
			rectNewBadge0[5] = new Rect(19*screen_dX, 531*screen_dY, 
				44*screen_dX, 49*screen_dY);
			rectNewBadge0[6] = new Rect(17*screen_dX, 533*screen_dY, 
				48*screen_dX, 45*screen_dY);
			
			rectNewBadge0[7] = new Rect(19*screen_dX, 532*screen_dY, 
				44*screen_dX, 47*screen_dY);
			rectNewBadge0[8] = new Rect(18*screen_dX, 533*screen_dY, 
				46*screen_dX, 45*screen_dY);
			
			rectNewBadge0[0] = new Rect(19*screen_dX, 533*screen_dY, 
				44*screen_dX, 45*screen_dY);
		}
		
		// Second badge: the same frames shifted to design x 115.
		if(IsNewAchieve[1]){
			rectNewBadge1[1] = new Rect(115*screen_dX, 529*screen_dY, 
				44*screen_dX, 54*screen_dY);
			rectNewBadge1[2] = new Rect(111*screen_dX, 533*screen_dY, 
				52*screen_dX, 45*screen_dY);
			
			rectNewBadge1[3] = new Rect(115*screen_dX, 530*screen_dY, 
				44*screen_dX, 51*screen_dY);
			rectNewBadge1[4] = new Rect(112*screen_dX, 533*screen_dY, 
				50*screen_dX, 45*screen_dY);
				
			rectNewBadge1[5] = new Rect(115*screen_dX, 531*screen_dY, 
				44*screen_dX, 49*screen_dY);
			rectNewBadge1[6] = new Rect(113*screen_dX, 533*screen_dY, 
				48*screen_dX, 45*screen_dY);
			
			rectNewBadge1[7] = new Rect(115*screen_dX, 532*screen_dY, 
				44*screen_dX, 47*screen_dY);
			rectNewBadge1[8] = new Rect(114*screen_dX, 533*screen_dY, 
				46*screen_dX, 45*screen_dY);
			
			rectNewBadge1[0] = new Rect(115*screen_dX, 533*screen_dY, 
				44*screen_dX, 45*screen_dY);
		}
		
		// Third badge: the same frames at design x 832, y 67, next to the achievement button.
		if(IsNewAchieve[2]){
			rectNewBadge2[1] = new Rect(832*screen_dX, 63*screen_dY, 
				44*screen_dX, 54*screen_dY);
			rectNewBadge2[2] = new Rect(828*screen_dX, 67*screen_dY, 
				52*screen_dX, 45*screen_dY);
			
			rectNewBadge2[3] = new Rect(832*screen_dX, 64*screen_dY, 
				44*screen_dX, 51*screen_dY);
			rectNewBadge2[4] = new Rect(829*screen_dX, 67*screen_dY, 
				50*screen_dX, 45*screen_dY);
				
			rectNewBadge2[5] = new Rect(832*screen_dX, 65*screen_dY, 
				44*screen_dX, 49*screen_dY);
			rectNewBadge2[6] = new Rect(830*screen_dX, 67*screen_dY, 
				48*screen_dX, 45*screen_dY);
			
			rectNewBadge2[7] = new Rect(832*screen_dX, 66*screen_dY, 
				44*screen_dX, 47*screen_dY);
			rectNewBadge2[8] = new Rect(831*screen_dX, 67*screen_dY, 
				46*screen_dX, 45*screen_dY);
			
			rectNewBadge2[0] = new Rect(832*screen_dX, 67*screen_dY, 
				44*screen_dX, 45*screen_dY);
		}
	}
	
	void LoadGameBtnChangelocale(){
		// Texture names end in the locale code. The box gets the pressed image for the tutorial
		// state, and the button's normal and hover states share the clear image.
		string strClearName = "Common/GameModeBtn_" + gameManager.instance.GetLocale();
		string strPressName = "Common/GameModeBtnPressed_" + gameManager.instance.GetLocale();

		btnGameMenu.box.normal.background = (Texture2D)Resources.Load(strPressName);
		btnGameMenu.button.normal.background = (Texture2D)Resources.Load(strClearName);
		btnGameMenu.button.hover.background = (Texture2D)Resources.Load(strClearName);
		btnGameMenu.button.active.background = (Texture2D)Resources.Load(strPressName);
	}
	
	void LoadXmlMainMsg(){
		// Although the folder is named StreamingAssets, the file is loaded through Resources, so
		// it must sit at this relative path under a Resources folder.
		string strXmlPath = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
	
        TextAsset txAsset = (TextAsset)Resources.Load(strXmlPath);
        			
        XmlDocument xmlDoc = new XmlDocument();
		// A null resolver stops LoadXml from fetching external DTDs or entities.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(txAsset.text.Trim( ));

		foreach(XmlNode node in xmlDoc.SelectNodes("Messages/Mains/ui")){
			// Convert.ToInt16 throws on an id outside the short range, and a node without an id
			// attribute fails at .Value.
			int 		getID 		= System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strUI[getID] 		= node.InnerText;
		}
		
		foreach(XmlNode node in xmlDoc.SelectNodes("Messages/Mains/msg")){
			int 		getID 		= System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strMsg[getID] 		= node.InnerText;
		}

		foreach(XmlNode node in xmlDoc.SelectNodes("Messages/Mains/button")){
			int 		getID 		= System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strBtn[getID] 		= node.InnerText;
		}
	}

	void LoadXmlFreeJewel(){
		// Parses the same locale file again for the videoad messages used by the ad-count popup.
		string strXmlPath = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
	
        TextAsset txAsset = (TextAsset)Resources.Load(strXmlPath);
        			
        XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(txAsset.text.Trim( ));

		foreach(XmlNode node in xmlDoc.SelectNodes("Messages/Apples/videoad")){
			int 		getID 		= System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strAdMsg[getID] 		= node.InnerText;
		}
	}

	// tutorial
	public	void TouchBtnForTutor(){
		// Called from outside; nothing in this script clears it.
		bTutorTouch = true;
	}

	// connect fail
	public	void PopOffFailedConnect(){
		// 튜토리얼 중이면 팝업 보이지않도록.
		if(gameManager.instance._nowTutorIng == true){
			// During the tutorial, only the banner is hidden; every popup is left as it is.
			AndroidManager.GetInstance().CallJavaFunc("hideBanner");
			return;		
		}
		
		// Closes both local popups and the daily check, then shows the banner unless another popup
		// is still open.
		bPopRating = false;
		bPopCountForAd = false;
		
		GameObject.Find("DailyCheck").GetComponent<Script_DayCheck>().PopupOff();

		// world rank, apple, notice popup check
		if(	GameObject.Find("Popup_Worldrank").GetComponent<Script_WorldRank>().PopupOnCheck() ||
			GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().CheckPopupOnOff() ||
			GameObject.Find("PopNotice").GetComponent<Script_Notice>().CheckPopupOn() ||
			GameObject.Find("DailyCheck").GetComponent<Script_DayCheck>().CheckPopOn()
			){
			// hide banner
			AndroidManager.GetInstance().CallJavaFunc("hideBanner");
			
		}else{
			// show banner
			AndroidManager.GetInstance().CallJavaFunc("showBanner");
		}
		
		// TutorStart removes its component when the tutorial is not needed, so the component is checked before it is used.
		if(GameObject.Find("TutorStart").GetComponent<TutorStart>() != null && GameObject.Find("TutorStart").GetComponent<TutorStart>().CheckOnOff())
		{	// hide
			// Runs after the banner decision, so an active tutorial overrides a showBanner that
			// was just sent.
			AndroidManager.GetInstance().CallJavaFunc("hideBanner");	

		}
	}
	
	/// <summary>
	/// Closes both local popups and shows the banner, without touching _nowOnPopup or other
	/// scripts' popups.
	/// </summary>
	public	void	PopupOff(){
		bPopRating = false;
		bPopCountForAd = false;

		AndroidManager.GetInstance().CallJavaFunc("showBanner");
	}

	public	bool	PopupOffOrBack(){
		// If the rating, ad, notice or world rank popup is open, all four are closed together, the
		// banner is shown and true is returned. Otherwise the daily check's CheckPopOnOff decides,
		// and false means neither branch matched.
		if(bPopRating ||
			bPopCountForAd ||
			GameObject.Find("PopNotice").GetComponent<Script_Notice>().CheckPopupOn() ||
			GameObject.Find("Popup_Worldrank").GetComponent<Script_WorldRank>().PopupOnCheck()){
			
			bPopRating = false;
			bPopCountForAd = false;
			
			GameObject.Find("Popup_Worldrank").GetComponent<Script_WorldRank>().PopupOFF();
			GameObject.Find("PopNotice").GetComponent<Script_Notice>().PopupOff();

			// show banner
			AndroidManager.GetInstance().CallJavaFunc("showBanner");
			
			return true;

		}else if(GameObject.Find("DailyCheck").GetComponent<Script_DayCheck>().CheckPopOnOff()){
			// This branch leaves the banner and the local flags untouched.
			return true;
		}else{	
			return false;
		}
	}

	/// <summary>
	/// Only sets the banner: it is hidden if any of the five outside popups, including an active
	/// TutorStart, is open, and shown otherwise. No popup is closed.
	/// </summary>
	public	void	CheckPopup(){
		// world rank, apple, notice popup check
		if(	GameObject.Find("Popup_Worldrank").GetComponent<Script_WorldRank>().PopupOnCheck() ||
			GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().CheckPopupOnOff() ||
			GameObject.Find("PopNotice").GetComponent<Script_Notice>().CheckPopupOn() ||
			GameObject.Find("DailyCheck").GetComponent<Script_DayCheck>().CheckPopOn() ||
			(GameObject.Find("TutorStart").GetComponent<TutorStart>() != null && GameObject.Find("TutorStart").GetComponent<TutorStart>().CheckOnOff())){
			
			// hide banner
			AndroidManager.GetInstance().CallJavaFunc("hideBanner");
			
		}else{
			// show banner
			AndroidManager.GetInstance().CallJavaFunc("showBanner");
		}
	}
}
