/*
 * Shows an eight-row ranking board as an IMGUI popup window. PopupWorldRank is the entry point: it
 * parses a colon-separated ranking string into four parallel arrays and rebuilds the row
 * rectangles. It loads the textures once and the localized labels from XML, then raises bPopup and
 * enables the component so OnGUI starts drawing. OnGUI advances a scrolling ticker and draws the
 * window through DoWindow, which renders the headers, the rows, the player's own value and two
 * buttons. The close button and PopupOFF both clear bPopup, nViewType and the shared flags
 * gameManager.instance._nowOnPopup and nothingBG.bBg that are set while the board is shown.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Text;


public class Script_WorldRank : MonoBehaviour
{
	/// <summary>
	/// Scale from the 960-unit design width; on a 1920-pixel-wide screen it is 2.
	/// </summary>
	private float		screenDX; 
	private float		screenDY; 

	public GUIStyle			stylePop;
	public GUISkin			btnGGLeader;
	public GUISkin			btnClose;

	private bool			bPopup;

	/// <summary>
	/// Set by PopupWorldRank and reset to 0 on closing; with 0 neither the third header nor the
	/// bottom value is drawn.
	/// </summary>
	private int				nViewType; // 1 : PvP, 2 : Record
	
	private Texture			txPopBg;
	private Texture			txRankMedal;
	private Texture			txNumberRank;
	private Texture			txNumberScore;
	private Texture			txBgOther;
	private Texture			txBgOtherBottom;
	private Texture			txBgMe;
	
	private Rect			rectPop;
	
	/// <summary>
	/// Horizontal offset of the ticker label in design units; OnGUI moves it left and wraps it, and
	/// DrawUI applies it.
	/// </summary>
	private float			fSlide;
	
	private Script_NothingBG 	nothingBG;
	
	/// <summary>
	/// Parallel per-slot arrays filled by ParseRank; slot i is drawn in row rectMem[i], and an
	/// empty sNick entry marks a slot with no data.
	/// </summary>
	private int[]			nRank = new int[8];
	private string[]		sId = new string[8];
	private string[]		sNick = new string[8];
	private int[]			nScore = new int[8];

	private Rect[]			rectMem = new Rect[8];

	/// <summary>
	/// Localized labels keyed by the XML id attribute: 0 and 1 are column headers, 2 or 3 the third
	/// header for the PvP or record view, 4 or 5 the bottom label, and 6 the ticker text.
	/// </summary>
	private string[]		strUI = new string[8];

	void	Awake()
	{
		screenDX = Screen.width / 960f;
		// Derived from the width, not the height, so it equals screenDX: 2 * 1920 / 1920f = 2 for
		// the same screen.
		screenDY = 2 * Screen.width / 1920f;
		
		rectPop = new Rect(0f, 15f * screenDY, 624f * screenDX, 613f * screenDY);
		
		nothingBG = GetComponent<Script_NothingBG>();

		for(int i = 0; i < sNick.Length; i++){
			sNick[i] = "";
		}

		// Starts disabled so Unity does not call OnGUI until PopupWorldRank turns the component
		// on.
		enabled = false;
	}
	
	void	Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	void	OnGUI()
	{
		if (bPopup)
		{
			// Moves about 71.4 design units per second to the left; OnGUI runs once per GUI event,
			// so the ticker can advance more than once per frame.
			fSlide -= 1000f * Time.deltaTime / 14f;
			// Wraps from -900 back to 420, a 1320-unit sweep that takes about 18.5 seconds at that
			// rate.
			if (fSlide < -900f) {
				fSlide = 420f;
			}
			GUI.depth = 1;

			var rectWindow = new Rect(187f * screenDX, 9f * screenDY, 640f * screenDX, 623f * screenDY);
			
			rectWindow = GUI.Window(0, rectWindow, DoWindow, "", stylePop);
		}
	}
	
	public void	PopupWorldRank( string result, int viewType )
	{
		AndroidManager.GetInstance().CallJavaFunc("hideBanner", "");

		// Textures load only on the first call; LoadTexture assigns all of them together, so
		// checking txPopBg covers the whole set.
		if (txPopBg == null) LoadTexture();
		
		ParseRank(result);
		// Row rects are rebuilt on every call so they follow the current screenDX and screenDY.
		InitRect();
		nViewType = viewType;

		stylePop.font = gameManager.instance.m_localFont;
		LoadXmlScoreBoardMsg();

		gameManager.instance._nowOnPopup = true;
		
		nothingBG.bBg = true;
		
		// bPopup gates drawing in OnGUI, and enabling the component lets Unity call OnGUI at all.
		bPopup = true;
		enabled = true;
	}
	
	void DoWindow(int windowID)
	{
        // Everything up to EndGroup is placed relative to rectPop, which sits 15 design units
        // below the window top; the close button drawn after it is not.
        GUI.BeginGroup(rectPop);
        // 배경
        Graphics.DrawTexture(new Rect(0f , 0f, 624f * screenDX, 613f * screenDY), txPopBg);
		DrawUI();
		// All eight slots are visited; DrawListElement returns at once for any slot whose nick
		// ParseRank cleared.
		for(int i = 0 ; i < sNick.Length ; i++){
			DrawListElement(i, nRank[i], sId[i], sNick[i], nScore[i]);
		}
		
		GUI.skin      = btnGGLeader;
        if(GUI.Button(new Rect(67f * screenDX, 528f * screenDY, 45f * screenDX, 45f * screenDY), "")) {
        	// Without a Google ID, the button starts sign-in and records which board was wanted in
        	// _statusViewForGoogle (2 for PvP, 1 for record); otherwise it opens the matching
        	// leaderboard directly.
        	switch (nViewType) {
				case 1 :
					if (gameManager.instance._IDForGoogle == "") {
						gameManager.instance._statusViewForGoogle = 2;
						gameManager.instance._isLogInOutStatus = true;
						AndroidManager.GetInstance().CallJavaFunc("signin", "");
					} else {
						AndroidManager.GetInstance().CallJavaFunc("showLeaderboardWithId", "YOUR_PVP_LEADERBOARD_ID");
					}
					break;
				case 2 :
					if (gameManager.instance._IDForGoogle == "") {
						gameManager.instance._statusViewForGoogle = 1;
						gameManager.instance._isLogInOutStatus = true;
						AndroidManager.GetInstance().CallJavaFunc("signin", "");
					} else {
						AndroidManager.GetInstance().CallJavaFunc("showLeaderboardWithId", "YOUR_BEST_SCORE_LEADERBOARD_ID");
					}
					break;
			}
        }

		switch (nViewType) {
			case 1 :
				DrawMyPvPpoint();
				break;
			case 2 :
				DrawMyBestScore();
				break;
		}
		
		GUI.EndGroup();
		
		GUI.skin = btnClose;
        // Closing resets the state PopupWorldRank raised and disables the component; it shows the
        // banner only when GetStatusScene returns 1 and hides it otherwise.
        if(GUI.Button(new Rect(580f * screenDX, 0f * screenDY, 60f * screenDX, 61f * screenDY), "")) {
    		nViewType = 0;
            gameManager.instance._nowOnPopup = false;

            nothingBG.bBg = false;
            bPopup = false;
            enabled = false;

			if( gameManager.instance.GetStatusScene() == 1 ){
				AndroidManager.GetInstance().CallJavaFunc("showBanner", "");
			}else{
				AndroidManager.GetInstance().CallJavaFunc("hideBanner", "");
			}
        }
	}
	
	void	LoadTexture()
	{
		txPopBg 		= 	(Texture) Resources.Load("Gamemenu/Rankingboard");		
		txRankMedal 	= 	(Texture) Resources.Load("Gamemenu/Net_RankIcon");		
		txNumberRank 	= 	(Texture) Resources.Load("Common/number_ranklist");		
		txNumberScore	= 	(Texture) Resources.Load("Common/number_netrankpoint");		
		txBgOther 		= 	(Texture) Resources.Load("Gamemenu/ranking_bar_00");		
		txBgOtherBottom = 	(Texture) Resources.Load("Gamemenu/ranking_bar_02");		
		txBgMe 			= 	(Texture) Resources.Load("Gamemenu/ranking_bar_01");		
	}
	
	void	InitRect()
	{
		// Rows are 50 units high. The first three start 57 apart (111, 168, 225), then an 81-unit
		// gap to 306 sets them off from the remaining five, which are spaced 56 apart.
		rectMem[0] = new Rect(43f * screenDX, 111f * screenDY, 532f * screenDX, 50f * screenDY);
		rectMem[1] = new Rect(43f * screenDX, 168f * screenDY, 532f * screenDX, 50f * screenDY);
		rectMem[2] = new Rect(43f * screenDX, 225f * screenDY, 532f * screenDX, 50f * screenDY);
		rectMem[3] = new Rect(43f * screenDX, 306f * screenDY, 532f * screenDX, 50f * screenDY);
		rectMem[4] = new Rect(43f * screenDX, 362f * screenDY, 532f * screenDX, 50f * screenDY);
		rectMem[5] = new Rect(43f * screenDX, 418f * screenDY, 532f * screenDX, 50f * screenDY);
		rectMem[6] = new Rect(43f * screenDX, 474f * screenDY, 532f * screenDX, 50f * screenDY);
		rectMem[7] = new Rect(43f * screenDX, 530f * screenDY, 532f * screenDX, 50f * screenDY);
	}

	void	ParseRank( string result )
	{
		// Each record is four fields, rank:id:nick:score. For example, ':u1::1200' splits into
		// four fields and gives rank 1 from the slot index, the nick Anonymous and a score of
		// 1200.
		string[] param0 = result.Split(':');
		// Integer division drops a trailing partial record; the arrays hold eight slots, so a
		// ninth record would throw IndexOutOfRangeException.
		int length = param0.Length / 4;
		// Clearing every nick first hides slots left over from an earlier, longer result.
		for(int i = 0 ; i < sNick.Length ; i++) {
			sNick[i] = "";
		}
		for(int i = 0 ; i < length ; i++) {

			// An empty rank falls back to the position i + 1; a non-numeric one makes
			// Convert.ToInt32 throw FormatException.
			if(param0[4 * i] == "") nRank[i] = i + 1;
			else nRank[i] = Convert.ToInt32(param0[4 * i]);
			sId[i] = param0[4 * i + 1];

				string strNick = param0[4 * i + 2];
				// A nick that equals the id, is empty or contains a space is shown as Anonymous.
				// Any other nick is Base64 text decoded as UTF-8, and invalid Base64 throws
				// FormatException.
				if (sId[i].Equals(strNick)) {
					sNick[i] = "Anonymous";
				} else if (strNick.Equals("")) {
					sNick[i] = "Anonymous";
				} else if (strNick.Contains(" ")) {
					sNick[i] = "Anonymous";
				} else {
					sNick[i] = Encoding.UTF8.GetString(Convert.FromBase64String(strNick));
				}

			// An empty score becomes 0, which DrawScore renders as no digits.
			if(param0[4 * i + 3] == "") nScore[i] = 0;
			else nScore[i] = Convert.ToInt32(param0[4 * i + 3]);

		}

	}

	void	DrawUI()
	{
		// Font size scales with the screen height at 13/480 of it, so it is 17 at a height of 640.
		stylePop.fontSize = (int)(Screen.height*13f/480f);
		stylePop.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
		GUI.Label(new Rect(33f * screenDX, 61f * screenDY, 180f * screenDX, 34f * screenDY), strUI[0], stylePop);
		GUI.Label(new Rect(221f * screenDX, 61f * screenDY, 180f * screenDX, 34f * screenDY), strUI[1], stylePop);

		switch (nViewType) {
			case 1 :
				GUI.Label(new Rect(406f * screenDX, 61f * screenDY, 185f * screenDX, 34f * screenDY), strUI[2], stylePop);
				break;
			case 2 :
				GUI.Label(new Rect(406f * screenDX, 61f * screenDY, 185f * screenDX, 34f * screenDY), strUI[3], stylePop);
				break;
		}

		// The group clips the 800-unit ticker label to a 404-unit strip, so shifting the label by
		// fSlide makes the text scroll through that strip.
		GUI.BeginGroup(new Rect(110f * screenDX, 22f * screenDY, 404f * screenDX, 30f * screenDY));
		stylePop.fontSize = (int)(Screen.height*11f/480f);
		GUI.Label(new Rect((21f + fSlide) * screenDX, 0f * screenDY, 800f * screenDX, 30f * screenDY), strUI[6], stylePop);
		GUI.EndGroup();
	}

	void	DrawListElement( int cnt, int rank, string id, string nick, int score )
	{
		if(nick == "") return;
		GUI.BeginGroup(rectMem[cnt]); // nickname : 200, score : 507, rank : 164

		// Ranks 1 to 3 draw only in their own slot (0, 1 or 2) and get a medal; a rank of 1 to 3
		// found in any other slot draws nothing. Every other rank draws in whichever slot holds
		// it.
		switch (rank) {
			case 1 :
				if(cnt == 0){
					// The player's own row is matched by id against _MyNo and shows _MyUserID in
					// dark blue on txBgMe instead of the received nick.
					if( id == gameManager.instance._MyNo )
					{
						// me bg
						Graphics.DrawTexture(new Rect(0f , 0f, 532f * screenDX, 50f * screenDY), txBgMe);
				        stylePop.normal.textColor = new Color(42f / 255f, 56f / 255f, 116f / 255f);
						stylePop.fontSize = (int)(Screen.height*12f/480f);
				        GUI.Label(new Rect(200f * screenDX, 7f * screenDY, 147f * screenDX, 32f * screenDY), gameManager.instance._MyUserID, stylePop);
					}
					else
					{
						// first bg	
						Graphics.DrawTexture(new Rect(0f , 0f, 532f * screenDX, 50f * screenDY), txBgOther);
				        stylePop.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
						stylePop.fontSize = (int)(Screen.height*12f/480f);
				        GUI.Label(new Rect(200f * screenDX, 7f * screenDY, 147f * screenDX, 32f * screenDY), nick, stylePop);
					}
					// 메달
    	            Graphics.DrawTexture(new Rect(6f * screenDX, 4f *  screenDY, 53f * screenDX, 42f * screenDY), txRankMedal, new Rect(0f, 2f / 3f, 1f, 1f / 3f), 0, 0, 0, 0);
					DrawRank(rank);
					DrawScore(score);
				}
				break;
			case 2 :
				if(cnt == 1){
					if( id == gameManager.instance._MyNo )
					{
						// me bg
						Graphics.DrawTexture(new Rect(0f , 0f, 532f * screenDX, 50f * screenDY), txBgMe);
				        stylePop.normal.textColor = new Color(42f / 255f, 56f / 255f, 116f / 255f);
						stylePop.fontSize = (int)(Screen.height*12f/480f);
				        GUI.Label(new Rect(200f * screenDX, 7f * screenDY, 147f * screenDX, 32f * screenDY), gameManager.instance._MyUserID, stylePop);
					}
					else
					{
						// second bg
						Graphics.DrawTexture(new Rect(0f , 0f, 532f * screenDX, 50f * screenDY), txBgOther);
				        stylePop.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
						stylePop.fontSize = (int)(Screen.height*12f/480f);
				        GUI.Label(new Rect(200f * screenDX, 7f * screenDY, 147f * screenDX, 32f * screenDY), nick, stylePop);
					}
					// 메달
    	            Graphics.DrawTexture(new Rect(6f * screenDX, 4f *  screenDY, 53f * screenDX, 42f * screenDY), txRankMedal, new Rect(0f, 1f / 3f, 1f, 1f / 3f), 0, 0, 0, 0);
					DrawRank(rank);
					DrawScore(score);
				}
				break;
			case 3 :
				if(cnt == 2){
					if( id == gameManager.instance._MyNo )
					{
						// me bg
						Graphics.DrawTexture(new Rect(0f , 0f, 532f * screenDX, 50f * screenDY), txBgMe);
				        stylePop.normal.textColor = new Color(42f / 255f, 56f / 255f, 116f / 255f);
						stylePop.fontSize = (int)(Screen.height*12f/480f);
				        GUI.Label(new Rect(200f * screenDX, 7f * screenDY, 147f * screenDX, 32f * screenDY), gameManager.instance._MyUserID, stylePop);
					}
					else
					{
						// third bg
						Graphics.DrawTexture(new Rect(0f , 0f, 532f * screenDX, 50f * screenDY), txBgOther);
				        stylePop.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
						stylePop.fontSize = (int)(Screen.height*12f/480f);
				        GUI.Label(new Rect(200f * screenDX, 7f * screenDY, 147f * screenDX, 32f * screenDY), nick, stylePop);
					}
					Graphics.DrawTexture(new Rect(6f * screenDX, 4f *  screenDY, 53f * screenDX, 42f * screenDY), txRankMedal, new Rect(0f, 0f, 1f, 1f / 3f), 0, 0, 0, 0);
					DrawRank(rank);
					DrawScore(score);
				}
				break;
			// Any other rank uses txBgOtherBottom for other players and gets no medal.
			default :
				// n-th bg
				if( id == gameManager.instance._MyNo )
				{
					// me bg
					Graphics.DrawTexture(new Rect(0f , 0f, 532f * screenDX, 50f * screenDY), txBgMe);
			        stylePop.normal.textColor = new Color(42f / 255f, 56f / 255f, 116f / 255f);
					stylePop.fontSize = (int)(Screen.height*12f/480f);
			        GUI.Label(new Rect(200f * screenDX, 7f * screenDY, 147f * screenDX, 32f * screenDY), gameManager.instance._MyUserID, stylePop);
				}
				else
				{
					// bottom bg
					Graphics.DrawTexture(new Rect(0f , 0f, 532f * screenDX, 50f * screenDY), txBgOtherBottom);
					stylePop.fontSize = (int)(Screen.height*12f/480f);
			        stylePop.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
					stylePop.fontSize = (int)(Screen.height*12f/480f);
			        GUI.Label(new Rect(200f * screenDX, 7f * screenDY, 147f * screenDX, 32f * screenDY), nick, stylePop);
				}
				DrawRank(rank);
				DrawScore(score);
				break;
		}

		GUI.EndGroup();
	
	}

	/// <summary>
	/// Draws the rank right-aligned, with x 164 as the left edge of the last digit, taking digits
	/// off with % 10. The strip has 11 cells: cells 0–9 are digits, and cell 10 goes between groups
	/// of three. For 1234 it draws 4 at 164, 3 at 143, 2 at 122, cell 10 at 110 and then 1 at 80. A
	/// rank of 0 draws nothing.
	/// </summary>
	void	DrawRank( int rank )
	{
		int		num = rank;
		int		sht = num % 10;
		int		cnt = 0;
		while(num != 0){
			cnt += 1;
			// Every fourth position holds cell 10 instead of a digit, and cnt is bumped past it so
			// the digit moves one position further left.
			if(cnt % 4 == 0){
				Graphics.DrawTexture(new Rect((164 - 18 * (cnt - 1)) * screenDX, 16f * screenDY, 21f * screenDX, 20f * screenDY), txNumberRank, new Rect(10f / 11f, 0f, 1f / 11f, 1f), 0, 0, 0, 0);
				cnt += 1;
			}
    	    Graphics.DrawTexture(new Rect((164 - 21 * (cnt - 1)) * screenDX, 16f * screenDY, 21f * screenDX, 20f * screenDY), txNumberRank, new Rect(sht / 11f, 0f, 1f / 11f, 1f), 0, 0, 0, 0);
			num = num / 10;
			sht = num % 10;
		}
	}

	/// <summary>
	/// Uses the same scheme as DrawRank on a 17-cell strip, 14 units per position and ending at x
	/// 507. For 12345 it draws 5, 4 and 3 at 507, 493 and 479, cell 10 at 465, then 2 at 451 and 1
	/// at 437. A score of 0 draws nothing.
	/// </summary>
	void	DrawScore( int score )
	{
		int		num = score;
		int		sht = num % 10;
		int		cnt = 0;
		while(num != 0){
			cnt += 1;
			if(cnt % 4 == 0){
				Graphics.DrawTexture(new Rect((507 - 14 * (cnt - 1)) * screenDX, 16f * screenDY, 14f * screenDX, 19f * screenDY), txNumberScore, new Rect(10f / 17f, 0f, 1f / 17f, 1f), 0, 0, 0, 0);
				cnt += 1;
			}
    	    Graphics.DrawTexture(new Rect((507 - 14 * (cnt - 1)) * screenDX, 16f * screenDY, 14f * screenDX, 19f * screenDY), txNumberScore, new Rect(sht / 17f, 0f, 1f / 17f, 1f), 0, 0, 0, 0);
			num = num / 10;
			sht = num % 10;
		}
	}

	/// <summary>
	/// Shows the label strUI[4] and the player's _MyGlobalPoint in the bottom bar, with DrawScore's
	/// digit scheme right-aligned at x 550 and y 540.
	/// </summary>
	void	DrawMyPvPpoint()
	{
		stylePop.fontSize = (int)(Screen.height*14f/480f);
        stylePop.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
		GUI.Label(new Rect(152f * screenDX, 528f * screenDY, 238f * screenDX, 45f * screenDY), strUI[4], stylePop);
		int		num = gameManager.instance._MyGlobalPoint;
		int		sht = num % 10;
		int		cnt = 0;
		while(num != 0){
			cnt += 1;
			if(cnt % 4 == 0){
				Graphics.DrawTexture(new Rect((550 - 14 * (cnt - 1)) * screenDX, 540f * screenDY, 14f * screenDX, 19f * screenDY), txNumberScore, new Rect(10f / 17f, 0f, 1f / 17f, 1f), 0, 0, 0, 0);
				cnt += 1;
			}
    	    Graphics.DrawTexture(new Rect((550 - 14 * (cnt - 1)) * screenDX, 540f * screenDY, 14f * screenDX, 19f * screenDY), txNumberScore, new Rect(sht / 17f, 0f, 1f / 17f, 1f), 0, 0, 0, 0);
			num = num / 10;
			sht = num % 10;
		}
	}

	/// <summary>
	/// Record-view counterpart that shows the label strUI[5] and _MySglBestForAllTime, laid out as
	/// in DrawMyPvPpoint.
	/// </summary>
	void	DrawMyBestScore()
	{
		stylePop.fontSize = (int)(Screen.height*14f/480f);
        stylePop.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
		GUI.Label(new Rect(152f * screenDX, 528f * screenDY, 238f * screenDX, 45f * screenDY), strUI[5], stylePop);
		int		num = gameManager.instance._MySglBestForAllTime;
		int		sht = num % 10;
		int		cnt = 0;
		while(num != 0){
			cnt += 1;
			if(cnt % 4 == 0){
				Graphics.DrawTexture(new Rect((550 - 14 * (cnt - 1)) * screenDX, 540f * screenDY, 14f * screenDX, 19f * screenDY), txNumberScore, new Rect(10f / 17f, 0f, 1f / 17f, 1f), 0, 0, 0, 0);
				cnt += 1;
			}
    	    Graphics.DrawTexture(new Rect((550 - 14 * (cnt - 1)) * screenDX, 540f * screenDY, 14f * screenDX, 19f * screenDY), txNumberScore, new Rect(sht / 17f, 0f, 1f / 17f, 1f), 0, 0, 0, 0);
			num = num / 10;
			sht = num % 10;
		}
	}

	void	LoadXmlScoreBoardMsg()
	{
		// The asset name depends on the locale, so each locale that GetLocale returns needs a
		// matching PopXML_ asset under a Resources folder; otherwise Resources.Load returns null
		// and txt.text throws.
		string strXML = string.Format("StreamingAssets/PopXML_{0}",gameManager.instance.GetLocale());
		TextAsset	txt = Resources.Load(strXML) as TextAsset;
		XmlDocument	xmlDoc = new XmlDocument();
		xmlDoc.LoadXml( txt.text.Trim() );
		
		foreach(XmlNode node in xmlDoc.SelectNodes("Pops/ScoreBoard/ui")){
			// Each ui node's id attribute is its strUI index, so ids must lie in 0–7; a later node
			// with the same id overwrites an earlier one.
			int index = Convert.ToInt16( node.Attributes.GetNamedItem("id").Value );
			strUI[index] = node.InnerText;
		}
	}

	public bool	PopupOnCheck()
	{
		if(bPopup) return true;
		return false;
	}

	/// <summary>
	/// Clears the popup flags as the close button does, but leaves enabled and the banner as they
	/// are.
	/// </summary>
	public void	PopupOFF()
	{
		nViewType = 0;
		bPopup = false;
		nothingBG.bBg = false;
		gameManager.instance._nowOnPopup = false;
	}
}
