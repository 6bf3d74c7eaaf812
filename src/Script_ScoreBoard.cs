/*
 * Shows a scoreboard popup with nine level scores and nine total scores drawn as digit sprites,
 * plus a sign-in or leaderboard button and a close button. Awake sets the scale factors, loads
 * localized labels and disables the component so OnGUI does not run. PopScoreBoard loads textures,
 * copies the scores from gameManager through SetScore and enables the component. While bPopup is
 * set, OnGUI opens a window whose DoWindow callback redraws everything each frame. The close
 * button or PopupOFF clears bPopup and the shared popup flags on gameManager and Script_NothingBG.
 */
using UnityEngine;
using System;
using System.Xml;

public class Script_ScoreBoard : MonoBehaviour {
	private float screenDX;
	private float screenDY;
	public GUISkin btnGSLeader;
	public GUIStyle stylePop;
	public GUISkin btnClose;
	private Texture txPopupBg;
	private Texture txNumber;
	private bool bPopup;
	private string[] strUI=new string[3];
	private int[] scoreLevel;
	private int[] scoreTotal;
	private Script_NothingBG nothingBG;

	void Awake() {
		// Layout coordinates assume a 960-wide screen. Both factors reduce to Screen.width/960, so
		// vertical positions also scale with width: a 1920-wide screen gives 2.0 for each.
		screenDX = Screen.width/960.0f;
		screenDY = 2.0f*Screen.width/1920.0f;
		nothingBG= gameObject.GetComponent<Script_NothingBG>();
		LoadXmlScoreUI();
		// OnGUI stays silent until PopScoreBoard sets enabled back to true.
		enabled = false;
	}
	
	void OnGUI () {
		if(bPopup) {
			GUI.depth = 2;
			Rect rect = new Rect(136*screenDX, 8*screenDY, 699*screenDX, 630*screenDY);
			// GUI.Window calls DoWindow with coordinates relative to this rect, so the rects
			// inside DoWindow start at the window's corner.
			rect = GUI.Window(0, rect, DoWindow, string.Empty, stylePop);
			GUI.depth = 6;
		}
	}
	
	void DoWindow(int windowID) {
		Graphics.DrawTexture(new Rect (0, 23*screenDY, 673*screenDX, 608*screenDY), txPopupBg);
		GUI.skin = btnGSLeader;
		if(GUI.Button(new Rect(15*screenDX, 31*screenDY, 76*screenDX, 77*screenDY), string.Empty)) {
			// With an empty _IDForGoogle, the button sets the two status flags and calls signin
			// through AndroidManager. Otherwise it calls showLeaderboardWithId.
			if(gameManager.instance._IDForGoogle == string.Empty) {
				gameManager.instance._statusViewForGoogle = 1;
				gameManager.instance._isLogInOutStatus = true;
				AndroidManager.GetInstance().CallJavaFunc("signin", string.Empty);
			}
			else{
				AndroidManager.GetInstance().CallJavaFunc("showLeaderboardWithId", "YOUR_LEADERBOARD_ID");
			}
		}
		// Font size scales from a 480-pixel-high baseline: a height of 960 gives 24 here and 32
		// for the larger label below.
		stylePop.fontSize = (int)(Screen.height*12.0f/480.0f);
		GUI.Label(new Rect(314*screenDX, 27*screenDY, 175*screenDX, 30*screenDY), strUI[0], stylePop);
		GUI.Label(new Rect(490*screenDX, 27*screenDY, 175*screenDX, 30*screenDY), strUI[1], stylePop);
		stylePop.fontSize = (int)(Screen.height*16.0f/480.0f);
		GUI.Label(new Rect(130*screenDX, 61*screenDY, 180*screenDX, 52*screenDY), strUI[2], stylePop);
		
		// Both score arguments are the same value, so DrawScore snaps to it and returns it
		// unchanged. Row 0 holds the sum of rows 1 to 8.
		scoreLevel[0] = DrawScore(scoreLevel[0], scoreLevel[0], 457, 69);
		scoreLevel[1] = DrawScore(scoreLevel[1], scoreLevel[1], 457, 128);
		scoreLevel[2] = DrawScore(scoreLevel[2], scoreLevel[2], 457, 194);
		scoreLevel[3] = DrawScore(scoreLevel[3], scoreLevel[3], 457, 258);
		scoreLevel[4] = DrawScore(scoreLevel[4], scoreLevel[4], 457, 318);
		scoreLevel[5] = DrawScore(scoreLevel[5], scoreLevel[5], 457, 383);
		scoreLevel[6] = DrawScore(scoreLevel[6], scoreLevel[6], 457, 448);
		scoreLevel[7] = DrawScore(scoreLevel[7], scoreLevel[7], 457, 511);
		scoreLevel[8] = DrawScore(scoreLevel[8], scoreLevel[8], 457, 575);

		scoreTotal[0] = DrawScore(scoreTotal[0], scoreTotal[0], 631, 69);
		scoreTotal[1] = DrawScore(scoreTotal[1], scoreTotal[1], 631, 128);
		scoreTotal[2] = DrawScore(scoreTotal[2], scoreTotal[2], 631, 194);
		scoreTotal[3] = DrawScore(scoreTotal[3], scoreTotal[3], 631, 258);
		scoreTotal[4] = DrawScore(scoreTotal[4], scoreTotal[4], 631, 318);
		scoreTotal[5] = DrawScore(scoreTotal[5], scoreTotal[5], 631, 383);
		scoreTotal[6] = DrawScore(scoreTotal[6], scoreTotal[6], 631, 448);
		scoreTotal[7] = DrawScore(scoreTotal[7], scoreTotal[7], 631, 511);
		scoreTotal[8] = DrawScore(scoreTotal[8], scoreTotal[8], 631, 575);

		GUI.skin = btnClose;
		if(GUI.Button(new Rect(639*screenDX, 0, 60*screenDX, 61*screenDY), string.Empty)) {
			gameManager.instance._nowOnPopup = false;
			nothingBG.bBg = false;
			bPopup = false;
			enabled = false;
		}
	}
	
	public void PopScoreBoard() {
		txPopupBg = (Texture)Resources.Load("Gamemenu/TotalScoreBg");
		txNumber = (Texture)Resources.Load("Common/number_resultscore");
		stylePop.font = gameManager.instance.m_localFont;
		stylePop.normal.textColor = new Color(88.0f/255, 44.0f/255, 147.0f/255);
		SetScore();
		gameManager.instance._nowOnPopup = true;
		bPopup = true;
		nothingBG.bBg = true;
		enabled = true;
	}
	
	/// <summary>
	/// Returns the next animated value: below LastScore, it adds LastScore/30+1, so a target of 300
	/// steps by 11; otherwise it snaps to LastScore. It then draws the digits right to left from
	/// rectX, each 17 units wide, picking frames from an 11-frame strip.
	/// </summary>
	private int DrawScore(int LastScore, int movScore, int rectX, int rectY) {
		//Animate Score Calc
		int ScoreCalc = 0;
		int Score = 0;
		
		if (movScore < LastScore)
			movScore = movScore + LastScore / 30 + 1;
		else
			movScore = LastScore;
		
		ScoreCalc = movScore % 10;
		Score = movScore;
		
		int i = 0;
		// The loop below draws nothing for zero, so a single 0 is drawn at rectX here.
		if(movScore == 0) {
			Graphics.DrawTexture(new Rect ((rectX-19*i)*screenDX, rectY*screenDY, 17*screenDX, 21*screenDY), txNumber,
			                     new Rect (ScoreCalc*1.0f/11, 0, 1.0f/11, 1), 0, 0, 0, 0);
		}
		while (Score != 0) {
			i++;
			// Before every fourth slot it draws frame 10 as a group mark. For 1234, the 4, 3 and 2
			// take slots 1 to 3, the mark takes slot 4, and the 1 lands in slot 5, 68 units left
			// of rectX.
			if (i % 4 == 0) {
				Graphics.DrawTexture(new Rect ((rectX-17*(i-1))*screenDX, rectY*screenDY, 17*screenDX, 21*screenDY), txNumber,
				                     new Rect (10*1.0f/11, 0, 1.0f/11, 1), 0, 0, 0, 0);
				i++;
			}
			Graphics.DrawTexture( new Rect ((rectX-17*(i-1))*screenDX, rectY*screenDY, 17*screenDX, 21*screenDY), txNumber,
			                     new Rect (ScoreCalc*1.0f/11, 0, 1.0f/11, 1), 0, 0, 0, 0);
			Score = Score/10;
			ScoreCalc = Score%10;
		}
		return movScore;
	}
	
	void SetScore() {
		// Fresh arrays are built on each popup. Level rows 1 to 8 take _MySglLevelScore indices 5,
		// 0, 1, 4, 2, 3, 6 and 7 in that order. Total rows copy _MySglTotalScore in order.
		scoreLevel = new int[9]; scoreTotal = new int[9];
		
		scoreLevel[1] = gameManager.instance._MySglLevelScore[5];
		scoreLevel[2] = gameManager.instance._MySglLevelScore[0];
		scoreLevel[3] = gameManager.instance._MySglLevelScore[1];
		scoreLevel[4] = gameManager.instance._MySglLevelScore[4];
		scoreLevel[5] = gameManager.instance._MySglLevelScore[2];
		scoreLevel[6] = gameManager.instance._MySglLevelScore[3];
		scoreLevel[7] = gameManager.instance._MySglLevelScore[6];
		scoreLevel[8] = gameManager.instance._MySglLevelScore[7];
		scoreLevel[0] = scoreLevel[1] + scoreLevel[2] + scoreLevel[3] + scoreLevel[4] + scoreLevel[5] + scoreLevel[6]
			+ scoreLevel[7] + scoreLevel[8];

		scoreTotal[1] = gameManager.instance._MySglTotalScore[0];
		scoreTotal[2] = gameManager.instance._MySglTotalScore[1];
		scoreTotal[3] = gameManager.instance._MySglTotalScore[2];
		scoreTotal[4] = gameManager.instance._MySglTotalScore[3];
		scoreTotal[5] = gameManager.instance._MySglTotalScore[4];
		scoreTotal[6] = gameManager.instance._MySglTotalScore[5];
		scoreTotal[7] = gameManager.instance._MySglTotalScore[6];
		scoreTotal[8] = gameManager.instance._MySglTotalScore[7];
		scoreTotal[0] = scoreTotal[1] + scoreTotal[2] + scoreTotal[3] + scoreTotal[4] + scoreTotal[5] + scoreTotal[6]
			+ scoreTotal[7] + scoreTotal[8];
	}
	
	private void LoadXmlScoreUI() {
		string lang=gameManager.instance.GetLocale();
		string strFileName=string.Format("StreamingAssets/PopXML_{0}", lang);
		TextAsset textAsset = (TextAsset) Resources.Load(strFileName);
		XmlDocument xmlDoc = new XmlDocument();
		// Setting XmlResolver to null stops the parser from fetching external entities or DTDs.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(textAsset.text.Trim());
		XmlNodeList nodeList = xmlDoc.SelectNodes ("Pops/GameScore/ui") ;
		foreach(XmlNode node in nodeList){
			// Each ui node's id attribute indexes strUI, so only ids 0 to 2 fit. Any other id
			// throws IndexOutOfRangeException, and a missing id attribute throws before that.
			int idx = Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strUI[idx] = node.InnerText;
		}
	}

//	popup취소시
	public void PopupOFF() {
		// Unlike the close button, this leaves enabled true. OnGUI then draws nothing because
		// bPopup is false.
		bPopup = false;
		nothingBG.bBg=false;
		gameManager.instance._nowOnPopup = false;
	}
}
