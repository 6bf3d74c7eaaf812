/*
 * Shows a friend's profile popup in Unity's immediate-mode GUI: name, level, thumbnail, current
 * rank, three scores and, optionally, a bobbing character sprite with its level and stat gauges.
 * Awake computes the scale factors, sets the font, loads localized stat labels and then disables
 * the component. PopUpFriendInfo or PopUpFriendInfoForChar loads textures, copies data from
 * gameManager's friend list, and enables the component along with the shared background flags.
 * While enabled, OnGUI opens a window whose callback draws every section, and Update animates the
 * sprite. The close button or PopupOff clears the state and disables the component again.
 */
using UnityEngine;
using System.Xml;

public class Script_PopUserInfo : MonoBehaviour {
	/// <summary>
	/// Layout is authored for a 960-wide screen, and every rect multiplies its coordinates by these
	/// factors.
	/// </summary>
	private float screenDX = 0;
	private float screenDY = 0;
	
	public GUISkin btnClose = null;
	public GUIStyle styleText = null;
	
	Texture txInfoBg = null;
	Texture txUserThomb = null;
	Texture txNumber = null;
	Texture txNumberRank = null;
	
	Rect	rectChar = new Rect();
	
	Texture txUpgradeBg = null;
	Texture txUpgradeGauge = null;
	
	Texture txCharBg = null;
	Texture txChar = null;
	
	Texture txNumberCharLv = null;
	
	/// <summary>
	/// Column of the three-column character background strip; the popup calls set it to 0 to 3.
	/// </summary>
	int		indexChar = -1;
	/// <summary>
	/// Top-left UV of one 0.2 by 0.2 cell in a five-by-five character sheet, chosen by the
	/// character level.
	/// </summary>
	Vector2	uvChar = Vector2.zero;
	
	/// <summary>
	/// Bob offset, in layout units, that grows from 0 toward 3 before the direction flips.
	/// </summary>
	float fTimeChar = 0.0f;
	bool	bUpDownChar = false;
	bool	bHaveChar = false;
	
	int nCharLevel = 0;
	
	/// <summary>
	/// Parallel slots for up to four stats whose maximum is nonzero: maximum pips, current pips,
	/// texture row (0 to 2), and a label index into strUpType (1 to 5).
	/// </summary>
	int[]	nHaveStatFull = new int[4];
	int[]	nHaveStatCurrent = new int[4];
	int[]	nHaveStatType = new int[4];

	int[] indexStr = new int[4];
	
	string infoName = string.Empty;
	int infoNowRank = 0;
	int infoLevel = 0;
	/// <summary>
	/// Index 0 holds the friend-list score, 1 holds the ngp argument, and 2 holds the nrk argument.
	/// </summary>
	int[] infoScoreRank = new int[3];
	
	bool bPopOn = false;
	
	Script_NothingBG	nothingBG = null;
	string[]		strUpType = new string[6];

	void Awake() {
		nothingBG = this.GetComponent<Script_NothingBG>();
	
		// Both factors come from the width, since 2*width/1920 equals width/960, so vertical
		// positions also scale with width; a width of 1920 gives 2.0 for both.
		screenDX = Screen.width / 960.0f;
		screenDY = 2*Screen.width / 1920.0f;
		
		styleText.font = gameManager.instance.m_localFont;
		// Font size scales with height at 13 per 480 rows; a height of 960 gives 26.
		styleText.fontSize = (int)(Screen.height*13.0f/480.0f);
		LoadXmlUserInfoMsg();
		
		bPopOn = false;
		// Stays disabled so that OnGUI and Update do nothing until a popup call enables it.
		enabled = false;
	}
	void Destroy() {
		// Asks Unity to free assets that are no longer referenced.
		Resources.UnloadUnusedAssets();
	}
	void OnGUI() {
		if(bPopOn) {
			GUI.depth = 1;
			
			Rect rectWindow = new Rect(25.0f*screenDX, 51.0f*screenDY, 472*screenDX, 571.0f*screenDY);
			// The returned rect goes only into the local, so the window is rebuilt at the same
			// place every frame.
			rectWindow = GUI.Window(1, rectWindow, DoWindowUserInfo, string.Empty, styleText);
			
			GUI.depth = 6;
		}
	}
	void Update() {
		if(bHaveChar) {
			// The offset rises 5 units per second, so each half-swing of 3 units takes about 0.6
			// s. The y is 421 plus or minus the offset, after which the offset resets to 0 and the
			// direction flips.
			if(fTimeChar < 3.0f) {
				fTimeChar += 5.0f * Time.deltaTime;
			
				if(bUpDownChar)		rectChar = new Rect(79*screenDX, (421+fTimeChar)*screenDY, 84*screenDX, 84*screenDY);
				else				rectChar = new Rect(79*screenDX, (421-fTimeChar)*screenDY, 84*screenDX, 84*screenDY);
			}
			else {
				fTimeChar = 0.0f;
				bUpDownChar = !bUpDownChar;
			}
		}
	}
	
	void DoWindowUserInfo(int windowID) {
		// Coordinates inside the window callback are relative to the window.
		Graphics.DrawTexture(new Rect(0.0f*screenDX, 22.0f*screenDY, 454*screenDX, 549.0f*screenDY), txInfoBg);
		
		DrawNickProfile();
		DrawScore();
		DrawCharacterStatus();
		
		GUI.skin = btnClose;
		// The close button uses the btnClose skin; besides resetting the state it clears the
		// background and gameManager popup flags.
		if(GUI.Button(new Rect(407*screenDX, 0.0f*screenDY, 64*screenDX, 64*screenDY), string.Empty)) {
			ResetVar();
			
			bPopOn = false;
			nothingBG.bBg = false;
			gameManager.instance._nowOnPopup = false;
			enabled = false;
		}
	}
	/// <summary>
	/// Clearing infoName and txUserThomb lets the next popup call fall back to "UNKOWN USER" and
	/// the default thumbnail when no friend matches. txNumberRank, infoNowRank and the stat arrays
	/// are left as they are.
	/// </summary>
	void ResetVar() {
		txInfoBg = null;
		txUpgradeGauge = null;
		txUserThomb = null;
		txNumber = null;
		txUpgradeBg	= null;
		txCharBg = null;
		txChar = null;
		txNumberCharLv = null;
		
		bHaveChar = false;
		indexChar = -1;
		uvChar = Vector2.zero;
		
		nCharLevel = 0;
		
		infoName = string.Empty;
		infoLevel = 0;
		infoScoreRank[0] = 0;
		infoScoreRank[1] = 0;
		infoScoreRank[2] = 0;
	}
	
	
	/// <summary>
	/// Looks up snick linearly against each friend's _friendID. The first match supplies the name,
	/// thumbnail, single score and current rank, and clears _FriendIDSelectedInvite. Without a
	/// match those fields keep their prior values.
	/// </summary>
	public void PopUpFriendInfo(string snick, int nlv, int ngp, int nrk, 
		string sbelt, int nbelt, string seff, int neff) {
			
		txInfoBg = (Texture)Resources.Load("Mainmenu/FriendInfoBg");
		txUpgradeGauge = (Texture)Resources.Load("Character/char_statpoint");
		txNumber = (Texture)Resources.Load("Common/number_netrankpoint");
		txNumberRank = (Texture)Resources.Load("Common/number_ranklist");
		
		infoLevel = nlv;
		infoScoreRank[1] = ngp;
		infoScoreRank[2] = nrk;
		
		for(int i = 0; i < gameManager.instance._friendsApp.Count; i++) {
			if(gameManager.instance._friendsApp[i]._friendID == snick) {
				infoName = gameManager.instance._friendsApp[i]._nameFriend;
				txUserThomb = gameManager.instance._friendsApp[i]._txProfile;
				infoScoreRank[0] = gameManager.instance._friendsApp[i]._scoreSgl;
				infoNowRank = gameManager.instance._friendsApp[i]._RankNow;
				
				gameManager.instance._FriendIDSelectedInvite = string.Empty;
				break;
			}
		}
		
		if(infoName == string.Empty)		infoName = "UNKOWN USER";
		if(txUserThomb == null)			txUserThomb = (Texture)Resources.Load("ProfileThumb/profile_A_03");
		
		bPopOn = true;
		nothingBG.bBg = true;
		gameManager.instance._nowOnPopup = true;
		enabled = true;
	}
	
	public void PopUpFriendInfoForChar(
			string snick, int nlv, int ngp, int nrk, 
			string schar, int nlvchar) {
		
		// Ids "1" to "4" and "101" to "104" map to the same four characters. Any other non-empty
		// id sets indexChar to 0 and loads no sprite texture.
		if(schar != string.Empty) {
			bHaveChar = true;
		
			switch(schar) {
			case "1":	indexChar = 0;		txChar = (Texture)Resources.Load("Character/char_orange");		break;
			case "2":	indexChar = 1;		txChar = (Texture)Resources.Load("Character/char_berry"); 		break;
			case "3":	indexChar = 2;		txChar = (Texture)Resources.Load("Character/char_bb");			break;
			case "4":	indexChar = 3;		txChar = (Texture)Resources.Load("Character/char_kiwi"); 		break;
			case "101":	indexChar = 0;		txChar = (Texture)Resources.Load("Character/char_orange");		break;
			case "102":	indexChar = 1;		txChar = (Texture)Resources.Load("Character/char_berry"); 		break;
			case "103":	indexChar = 2;		txChar = (Texture)Resources.Load("Character/char_bb");			break;
			case "104":	indexChar = 3;		txChar = (Texture)Resources.Load("Character/char_kiwi"); 		break;
			default:	indexChar = 0;																		break;
			}
		
			nCharLevel = nlvchar;
			
			txUpgradeGauge = (Texture)Resources.Load("Character/char_statpoint");
			txUpgradeBg	= (Texture)Resources.Load("Character/char_statbg");
			txCharBg = (Texture)Resources.Load("Character/charbg");
			txNumberCharLv = (Texture)Resources.Load("Common/number_charlv");
			
			// Rest position of the sprite; Update moves it up to 3 units above or below.
			rectChar = new Rect(79*screenDX, 421*screenDY, 84*screenDX, 84*screenDY);
		
			LoadXmlCharacterStatus(schar);
		}
		else {
			bHaveChar = false;
		}
		
		// The base textures load only when absent, so textures from an earlier PopUpFriendInfo
		// call are reused.
		if(txInfoBg == null) {
			txInfoBg = (Texture)Resources.Load("Mainmenu/FriendInfoBg");
			txNumber = (Texture)Resources.Load("Common/number_netrankpoint");
			txNumberRank = (Texture)Resources.Load("Common/number_ranklist");
		}
		
		infoLevel = nlv;
		infoScoreRank[1] = ngp;
		infoScoreRank[2] = nrk;
		
		for(int i = 0; i < gameManager.instance._friendsApp.Count; i++) {
			if(gameManager.instance._friendsApp[i]._friendID == snick) {
				infoName = gameManager.instance._friendsApp[i]._nameFriend;
				txUserThomb = gameManager.instance._friendsApp[i]._txProfile;
				infoScoreRank[0] = gameManager.instance._friendsApp[i]._scoreSgl;
				infoNowRank = gameManager.instance._friendsApp[i]._RankNow;
				
				gameManager.instance._FriendIDSelectedInvite = string.Empty;
				break;
			}
		}

		if(infoName == string.Empty)		infoName = "UNKOWN USER";
		if(txUserThomb == null)			txUserThomb = (Texture)Resources.Load("ProfileThumb/profile_A_03");
		
		bPopOn = true;
		nothingBG.bBg = true;
		gameManager.instance._nowOnPopup = true;
		enabled = true;
	}
	
	void DrawNickProfile() {	
		styleText.fontSize = (int)(Screen.height*20.0f/480.0f);
		GUI.Label(new Rect(207*screenDX, 50*screenDY, 200*screenDX, 60*screenDY), infoName, styleText);
		
		styleText.fontSize = (int)(Screen.height*13.0f/480.0f);
		GUI.Label(new Rect(58*screenDX, 209*screenDY, 40*screenDX, 23*screenDY), infoLevel.ToString(), styleText);

		Graphics.DrawTexture(new Rect(135*screenDX, 49*screenDY, 56*screenDX, 56*screenDY), txUserThomb);
		
		// Rank digits are drawn from least significant leftward, 27 units apart, from an 11-cell
		// strip. A rank of 42 puts '2' at x 87 and '4' at x 60, and a rank of 0 draws nothing.
		int tmpRank = infoNowRank;
		int scoreNum = tmpRank%10;
		int numdisRank = 0;
		
		while(tmpRank != 0) {
			Graphics.DrawTexture(
				new Rect( (87 - 27 * numdisRank)*screenDX, 64*screenDY, 28*screenDX, 28*screenDY), 
				txNumberRank,
				new Rect(scoreNum/11.0f, 0, 1.0f/11.0f, 1), 0, 0, 0, 0 );
			tmpRank /= 10;
			scoreNum = tmpRank%10;
			numdisRank++;
		}
	}
	
	void DrawScore() {
		// The helper returns its input unchanged, so these assignments keep the scores as they
		// were.
		infoScoreRank[0] = DrawScoreForPosition(infoScoreRank[0], 375, 162);
		infoScoreRank[1] = DrawScoreForPosition(infoScoreRank[1], 375, 202);
		infoScoreRank[2] = DrawScoreForPosition(infoScoreRank[2], 353, 242);
	}
	
	/// <summary>
	/// Draws digits right to left in 13-unit steps from a 17-cell strip, inserting the eleventh
	/// cell before every fourth slot. For 1234567 the slots read 7,6,5,sep,4,3,2,sep,1. Zero draws
	/// a single 0 at rectX.
	/// </summary>
	int DrawScoreForPosition(int LastScore, int rectX, int rectY) {
		int tmpScore = LastScore;
		
		int scoreNum = tmpScore%10;
		int numdis = 0;
		
		if(tmpScore == 0) {
			Graphics.DrawTexture(
				new Rect( (rectX - 13 * numdis)*screenDX, rectY*screenDY, 13*screenDX, 21*screenDY), 
				txNumber,
				new Rect(scoreNum/17.0f, 0, 1.0f/17.0f, 1), 0, 0, 0, 0);
		}
		
		while(tmpScore != 0) {
			numdis++;
		
			if((numdis % 4) == 0) {
				Graphics.DrawTexture(
					new Rect( (rectX - 13 * (numdis-1))*screenDX, rectY*screenDY, 13*screenDX, 21*screenDY), 
					txNumber,
					new Rect(10.0f/17.0f, 0, 1.0f/17.0f, 1), 0, 0, 0, 0 );	
				numdis++;			
			}
			
			Graphics.DrawTexture(
				new Rect( (rectX - 13 * (numdis-1))*screenDX, rectY*screenDY, 13*screenDX, 21*screenDY), 
				txNumber,
				new Rect(scoreNum/17.0f, 0, 1.0f/17.0f, 1), 0, 0, 0, 0 );
			tmpScore /= 10;
			scoreNum = tmpScore%10;
		}
	
		return LastScore;
	}
	
	void LoadXmlCharacterStatus(string charType) {
		// Loads the locale-specific character table from Resources and parses it as XML.
		string filePath = string.Format("StreamingAssets/Characters_{0}", gameManager.instance.GetLocale());
		TextAsset dataSetCsv = (TextAsset)Resources.Load(filePath);
		XmlDocument data = new XmlDocument();
		data.LoadXml(dataSetCsv.text.Trim());
		
		string full = string.Empty;
		string current = string.Empty;
		
		string strchar = null;
		// Folds both id ranges onto the table ids "1" to "4", defaulting to "1".
		switch(charType) {
		case "1":	strchar = "1";	break;
		case "2":	strchar = "2";	break;
		case "3":	strchar = "3";	break;
		case "4":	strchar = "4";	break;
		case "101":	strchar = "1";	break;
		case "102":	strchar = "2";	break;
		case "103":	strchar = "3";	break;
		case "104":	strchar = "4";	break;
		default:	strchar = "1";	break;
		}
	 
		// Within the matching character, the level whose id equals nCharLevel gives the current
		// stats and level 25 gives the maximum.
		foreach(XmlNode nodeItem in data.SelectNodes("Characters/character")) {
			if(nodeItem.Attributes.GetNamedItem("id").Value == strchar) {
				foreach(XmlNode nodeLevel in nodeItem.SelectNodes("level")) {
					int level = System.Convert.ToInt32(nodeLevel.Attributes.GetNamedItem("id").Value);
					
					if(level == nCharLevel) {
						current = nodeLevel.InnerText;
					}
					if(level == 25) {
						full = nodeLevel.InnerText;
					}
				}
			}
		}
		
		// Each level's text must hold at least five colon-separated integers, and both entries
		// must exist for the conversions below to succeed.
		string[] strFull = full.Split(new char[] { ':' });
		string[] strCurrent = current.Split(new char[] { ':' });
		
		int[] nFull = new int[5];
		int[] nCurrent = new int[5];
		
		for(int i = 0; i < 5; i++) {
			nFull[i] = System.Convert.ToInt32(strFull[i]);
			nCurrent[i] = System.Convert.ToInt32(strCurrent[i]);
		}
		
		// Packs the nonzero maxima into at most four slots in order. Stats 0 and 1 use row 2,
		// stats 2 and 3 use row 1, and stat 4 uses row 0. For a maximum of "3:0:5:2:0", the slots
		// get stats 0, 2 and 3, and the fourth slot keeps its earlier values.
		int nIndex = 0;
		for(int i = 0; i < 5; i++) {
			if(nFull[i] != 0) {
				nHaveStatFull[nIndex] = nFull[i];
				nHaveStatCurrent[nIndex] = nCurrent[i];
				
				indexStr[nIndex] = i + 1;
				
				switch(i) {
				case 0:		nHaveStatType[nIndex] = 2;		break;
				case 1:		nHaveStatType[nIndex] = 2;		break;
				case 2:		nHaveStatType[nIndex] = 1;		break;
				case 3:		nHaveStatType[nIndex] = 1;		break;
				case 4:		nHaveStatType[nIndex] = 0;		break;
				default:	nHaveStatType[nIndex] = 0;		break;
				}
				
				nIndex++;
				
				if(nIndex > 3)	break;
			}
		}
		
		// Level 1 maps to cell (0,0); level 7 gives ((6%5)*0.2, (6/5)*0.2) = (0.2,0.2).
		float dx = (float)(((nCharLevel-1) % 5)) * 0.2f;
		float dy = (float)(((nCharLevel-1) / 5)) * 0.2f;
		
		uvChar = new Vector2(dx, dy);
	}
	
	/// <summary>
	/// The background column wraps with indexChar % 3, so index 3 uses column 0.
	/// </summary>
	void DrawCharacterStatus() {
		if(!bHaveChar)		return;
		
		//Draw background
		Graphics.DrawTexture(
			new Rect(65*screenDX, 406*screenDY, 116*screenDX, 116*screenDY), 
			txCharBg,
			new Rect((float)(indexChar % 3) / 3.0f, 0, 1.0f / 3.0f, 1), 0, 0, 0, 0);
		
		//Draw character
		Graphics.DrawTexture(
			rectChar,
			txChar,
			new Rect(uvChar.x, uvChar.y, 0.2f, 0.2f), 0, 0, 0, 0);
		
		//Draw Char Level
		int tmpCharLv = nCharLevel / 10;
		// A one-digit level is drawn at x 114. Level 25 splits into a tens digit 2 at x 109 and a
		// ones digit 5 at x 121.
		int scoreNum = nCharLevel%10;
		
		if(tmpCharLv == 0) {
			GUI.DrawTextureWithTexCoords(
				new Rect(114*screenDX, 366*screenDY, 13*screenDX, 16*screenDY), 
				txNumberCharLv,
				new Rect(scoreNum/10.0f, 0, 1.0f/10.0f, 1));
		}
		else {
			GUI.DrawTextureWithTexCoords(
				new Rect(121*screenDX, 366*screenDY, 13*screenDX, 16*screenDY), 
				txNumberCharLv,
				new Rect(scoreNum/10.0f, 0, 1.0f/10.0f, 1));
			GUI.DrawTextureWithTexCoords(
				new Rect(109*screenDX, 366*screenDY, 13*screenDX, 16*screenDY), 
				txNumberCharLv,
				new Rect(tmpCharLv/10.0f, 0, 1.0f/10.0f, 1));
		}
		
		//Draw upgrade status
		styleText.fontSize = (int)(Screen.height*10.0f/480.0f);
		
		// Four rows sit 59 units apart. Each draws a background band from row type/3, a label,
		// empty pips (column 0) up to the maximum, and then filled pips (column 1) over them up to
		// the current value.
		for(int i = 0; i < 4; i++) {
			Graphics.DrawTexture(
				new Rect(240*screenDX, (296+(i*59))*screenDY, 162*screenDX, 53*screenDY), 
				txUpgradeBg,
				new Rect(0, (float)(nHaveStatType[i]) / 3.0f, 1, 1.0f / 3.0f), 0, 0, 0, 0);
			
			GUI.Label(
				new Rect(245*screenDX, (302+(i*59))*screenDY, 86*screenDX, 15*screenDY), 
				strUpType[indexStr[i]], styleText);
		
			for(int j = 0; j < nHaveStatFull[i]; j++) {
				Graphics.DrawTexture(
					new Rect( (247+(j*15))*screenDX, (322+(i*59))*screenDY, 15*screenDX, 21*screenDY), 
					txUpgradeGauge,
					new Rect(0, (float)(nHaveStatType[i]) / 3.0f, 1.0f / 3.0f, 1.0f / 3.0f ), 0, 0, 0, 0 );
			}
			for(int j = 0; j < nHaveStatCurrent[i]; j++) {
				Graphics.DrawTexture(
					new Rect( (247+(j*15))*screenDX, (322+(i*59))*screenDY, 15*screenDX, 21*screenDY), 
					txUpgradeGauge,
					new Rect(1.0f / 3.0f, (float)(nHaveStatType[i]) / 3.0f, 1.0f / 3.0f, 1.0f / 3.0f ), 0, 0, 0, 0 );
			}
		}
	}
	
	/// <summary>
	/// Each charstat id is used directly as the index into strUpType, so ids must lie from 0 to 5.
	/// The stat rows read indices 1 to 5.
	/// </summary>
	void LoadXmlUserInfoMsg() {
		string filePath = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
		TextAsset dataSetCsv = (TextAsset)Resources.Load(filePath);
		XmlDocument data = new XmlDocument();
		data.LoadXml(dataSetCsv.text.Trim());
		
		foreach(XmlNode nodeItem in data.SelectNodes("Messages/Shops/charstat")) {
			int n = System.Convert.ToInt16(nodeItem.Attributes.GetNamedItem("id").Value);
			strUpType[n] = nodeItem.InnerText;
		}
	}
	
	/// <summary>
	/// Acts only while the popup is enabled. Unlike the close button, it leaves gameManager's
	/// _nowOnPopup unchanged.
	/// </summary>
	public void PopupOff() {
		if(enabled) {
			ResetVar();
			
			bPopOn = false;
			nothingBG.bBg = false;
			enabled = false;
		}
	}
}
