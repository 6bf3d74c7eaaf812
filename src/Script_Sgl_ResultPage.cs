/*
 * Shows the single-player result window with two tabs, game score and bonus score, and counts each
 * number up over successive GUI passes. Awake reads the current level and its stored score, sets
 * the layout scale, and loads textures and localized strings, plus a character icon when a
 * character combo bonus applies. SetResultSglScore must then supply the scores: it derives the
 * totals, updates the best-total record and plays a sound. It keeps the component only when the
 * scene status is 8 and destroys it otherwise. OnGUI draws the window each pass, and the next
 * button hands control to the tip popup and the next scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Script_Sgl_ResultPage : MonoBehaviour
{
	/// <summary>
	/// Both factors scale a 960-unit-wide layout from the screen width; screenDY also uses the
	/// width, since 2*width/1920 equals width/960, so the layout keeps its proportions whatever the
	/// screen height.
	/// </summary>
	float screenDX;
	float screenDY;
	
	public GUIStyle styleResult = new GUIStyle();
	
	public GUISkin tabScore = null;
	public GUISkin tabBonus = null;
	
	/// <summary>
	/// False shows the game-score tab and true shows the bonus tab; clicking the inactive tab flips
	/// it.
	/// </summary>
	bool togResult = false;
	
	public GUISkin btnNext = null;
	public GUISkin btnHelp = null;
	
	Texture txHelpMsg;
	/// <summary>
	/// Starts at 1 whenever a help button is pressed and drops by deltaTime/4 per window pass; the
	/// message hides once it falls below 0.
	/// </summary>
	float fMsgAlpha = 1.0f;
	string strHelpMsgSelect = string.Empty;
	bool bShowHelpMsg = false;
	Rect rectMsg = new Rect();
	
	Texture txBgGameScore;
	Texture txBgBonusScore;
	
	Texture txGameLevelIcon;
	Texture txNumber;
	Texture txScoreSpaceForMission1;
	Texture txScoreSpaceForMission2;
	/// <summary>
	/// Sum of all eight level scores, with this run's total standing in for the current level;
	/// compared against the stored best total.
	/// </summary>
	int TotalSumScore = 0;
	
	/// <summary>
	/// Five frames of the character-icon pop for the game tab, picked by the integer part of
	/// fTimeChar (0 to 3 while animating); index 4 is the resting frame.
	/// </summary>
	Rect[] rectIcon = new Rect[5];
	Rect[] rectIconBonus = new Rect[5];
	
	int _Score_Total	= 0;
	
	int _Score_Bonus	= 0;
	int _Score_Guest	= 0;
	int _Score_Fruit	= 0;
	
	int _Count_Fruit	= 0;
	int _Count_Guest	= 0;
	
	int _Score_CharBonus		= 0;
	int _Score_Total_minusChar	= 0;
	int _Score_Old				= 0;
	
	int _Score_TotalBonus_minusChar	= 0;
	int _Score_Combo_minusChar		= 0;
	
	/// <summary>
	/// Displayed counter values that climb toward their target scores on each pass; DrawScore and
	/// the inline copies of its loop advance them.
	/// </summary>
	int movScore1 = 1;
	int movScore2 = 1;
	int movScore3 = 1;
	int movScore4 = 1;
	int movScore5 = 1;
	
	/// <summary>
	/// Animation steps of the character bonus per tab: 0 waits for the counters, 1 plays the icon
	/// pop, 2 shows the final total.
	/// </summary>
	int stepChar		= 0;
	int stepCharBonus	= 0;
	
	float fTimeCharBonus	= 0;
	float fTimeChar			= 0;
	
	int _Score_Combo	= 0;
	int _cnt_ComboStop	= 0;
	int _cnt_ComboMAX	= 0;
	int _Score_Mission	= 0;
	
	int nowGameLevel = 0;
	
	Script_NothingBG nothingBG;
	
	string[] strUI = new string[16];
	string[] strBtn = new string[2];
	string[] strHelpMsg = new string[6];
	
	Texture txCharIcon;
	/// <summary>
	/// Offset of one 0.2 x 0.2 cell in the character icon sheet, set by LoadCharacterIcon from the
	/// character level.
	/// </summary>
	Vector2 uvCharIcon = Vector2.zero;
	
	bool bCharBonus		= false;
	
	void Awake() 
	{
		nowGameLevel = gameManager.instance._GameLevel;
		
		// The level score array is indexed from zero while levels start at 1, so _GameLevel must
		// be at least 1.
		_Score_Old = gameManager.instance._MySglLevelScore[nowGameLevel-1];
		
		screenDX = (float)Screen.width/960;
		screenDY = (float)2*Screen.width/1920;
		
		txBgBonusScore = (Texture)Resources.Load("ResultPage/Result_SglBonusBg");
		txBgGameScore = (Texture)Resources.Load("ResultPage/Result_SglGameBg");
		
		txGameLevelIcon = (Texture)Resources.Load("Gamemenu/icon_gamemode");
		txNumber = (Texture)Resources.Load("Common/number_resultscore");
		
		// Levels 7 and 8 use a mission layout with extra boxes and help buttons, so only they load
		// the help popup background and box textures.
		if(nowGameLevel == 7 || nowGameLevel == 8)
		{
			rectMsg = new Rect(92*screenDX,220*screenDY,462*screenDX,62*screenDY);
			txHelpMsg = (Texture)Resources.Load("Popup_Pause/Msg_OpenLevelBg");
			txScoreSpaceForMission1 = (Texture)Resources.Load("ResultPage/Result_SglBg_box1");
			txScoreSpaceForMission2 = (Texture)Resources.Load("ResultPage/Result_SglBg_box2");
		}
		LoadXmlSglResultMsg();
		
		tabScore.box.font	= gameManager.instance.m_localFont;
		tabBonus.box.font	= gameManager.instance.m_localFont;
		tabScore.label.font	= gameManager.instance.m_localFont;
		tabBonus.label.font	= gameManager.instance.m_localFont;
		tabScore.button.font = gameManager.instance.m_localFont;
		tabBonus.button.font = gameManager.instance.m_localFont;
		
		styleResult.font 	= gameManager.instance.m_localFont;
		
		// Font sizes follow screen height on a 480-unit base; for example, a 960-pixel-tall screen
		// gives 18*960/480 = 36 for boxes and 30 for labels.
		tabScore.box.fontSize		= (int)((float)Screen.height * 18/480);
		tabBonus.box.fontSize		= (int)((float)Screen.height * 18/480);
		
		tabScore.label.fontSize	= (int)((float)Screen.height * 15/480);
		tabBonus.label.fontSize	= (int)((float)Screen.height * 15/480);
		
		tabScore.button.fontSize	= (int)((float)Screen.height * 15/480);
		tabBonus.button.fontSize	= (int)((float)Screen.height * 15/480);
		
		styleResult.fontSize		= (int)((float)Screen.height * 15/480);
		
		// Only a character that is in use, active and carries a nonzero combo bonus triggers
		// LoadCharacterIcon, which also turns on the bonus animation.
		if(gameManager.instance._MyCurrentChar._using && gameManager.instance._MyCurrentChar._active)
		{
			if(gameManager.instance._MyCurrentChar._combobonus != 0)
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level);
		}
		
		nothingBG = GetComponent<Script_NothingBG>();
		
	}
	
	void Destroy()
	{
		// Releases assets that nothing loaded still references.
		Resources.UnloadUnusedAssets();
	}//Destroy
	
	void OnGUI()
	{
		GUI.depth = 2;
		// Window id 1 at depth 2; DoWindowResult draws all the contents relative to this window's
		// rectangle.
		GUI.Window(1, new Rect(208 * screenDX, 40 * screenDY, 657 * screenDX, 573 * screenDY), DoWindowResult, string.Empty, styleResult);
	}
	
	void DoWindowResult(int windowID)
	{
		// The active tab is drawn as a box and the other as a button, so only the inactive tab
		// responds to clicks.
		if (togResult == false)
		{
			GUI.skin = tabBonus;
			if (GUI.Button (new Rect (128*screenDX , 0*screenDY, 222*screenDX, 66*screenDY), string.Empty) == true)
			{
				togResult = true;
			}
			GUI.Label(new Rect(188*screenDX, 0*screenDY, 170 * screenDX, 66*screenDY), strBtn[1]);
			
			GUI.skin = tabScore;
			GUI.Box(new Rect(8*screenDX, 0*screenDY, 222*screenDX, 66*screenDY), strBtn[0]);
			
			/* Game Score */
			Graphics.DrawTexture(new Rect(0, 66*screenDY, 617*screenDX, 480*screenDY), txBgGameScore);
			
			DrawUIForGameScore();
			DrawOldRecordForLevel(nowGameLevel);
			// True once every animated counter on this tab has reached its target.
			bool bAll = DrawGameScore();
			// drawscore
			int drawScore = 0;
			
			// With a character bonus, the total row first shows the total minus the bonus. The
			// icon pops in, and the bonus is then added to the target of the total-minus-character
			// counter so that row counts up again before the full total appears.
			if(bCharBonus)
			{
				if(stepChar == 0)
				{
					// Waits until the counters finish, then holds for 1.8 seconds before the icon
					// pops.
					if(bAll)
					{
						
						drawScore = _Score_Total - _Score_CharBonus;
						DrawScore(drawScore, drawScore, 505, 462);
						
						fTimeChar += Time.deltaTime;
						if(fTimeChar > 1.8f)
						{
							fTimeChar = 0;
							stepChar++;
						}
					}
				}
				else if(stepChar == 1)
				{
					drawScore = _Score_Total - _Score_CharBonus;
					DrawScore(drawScore, drawScore, 505, 462);
					
					// fTimeChar grows at 2 per second here, so the integer part runs 0, 1, 2, 3
					// over about two seconds, stepping through the pop frames.
					int at = (int)fTimeChar;
					
					if(txCharIcon != null)
						Graphics.DrawTexture(rectIcon[at], txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0);
					
					fTimeChar+=2*Time.deltaTime;
					// Raising _Score_Total_minusChar by the bonus restarts the count-up in
					// DrawGameScore, which makes bAll false until that counter catches up.
					if(fTimeChar > 4)
					{
						fTimeChar = 0;
						stepChar++;
						_Score_Total_minusChar += _Score_CharBonus;
					}
				}
				else if(stepChar == 2)
				{
					// Until the raised counter reaches its new target, the total row keeps showing
					// the total minus the bonus.
					if(bAll)
					{
						DrawScore(_Score_Total, _Score_Total, 505, 462);
					}
					else
					{
						drawScore = _Score_Total - _Score_CharBonus;
						DrawScore(drawScore, drawScore, 505, 462);
					}
					
					if(txCharIcon != null)
						Graphics.DrawTexture(rectIcon[4], txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0);
				}
			}
			else
			{
				DrawTotalGameScore(bAll);
			}
			
		}
		else 
		{
			GUI.skin = tabScore;
			if (GUI.Button (new Rect (8*screenDX , 0*screenDY, 222*screenDX, 66*screenDY), string.Empty) == true)
			{
				togResult = false;
			}
			GUI.Label(new Rect(1*screenDX, 0*screenDY, 177 * screenDX, 66*screenDY), strBtn[0]);
			
			GUI.skin = tabBonus;
			GUI.Box(new Rect(128*screenDX, 0*screenDY, 222*screenDX, 66*screenDY), strBtn[1]);
			
			/* Bonus Score */
			Graphics.DrawTexture(new Rect(0, 66*screenDY, 617*screenDX, 480*screenDY), txBgBonusScore);
			
			
			DrawUIForBonusScore();
			// Same three-step sequence as the game tab, applied to the combo row and the bonus
			// total.
			bool bAll = DrawBonusScoreForChar();
			// drawscore
			int drawScore = 0;
			
			if(bCharBonus)
			{
				if(stepCharBonus == 0)
				{
					if(bAll)
					{
						drawScore = _Score_TotalBonus_minusChar;
						DrawScore(drawScore, drawScore, 500, 126);
						
						fTimeCharBonus += Time.deltaTime;
						if(fTimeCharBonus > 1.8f)
						{
							fTimeCharBonus = 0;
							stepCharBonus++;
						}
					}
				}
				else if(stepCharBonus == 1)
				{
					drawScore = _Score_TotalBonus_minusChar;
					DrawScore(drawScore, drawScore, 500, 126);
					
					int at = (int)fTimeCharBonus;
					
					if(txCharIcon != null)
						Graphics.DrawTexture(rectIconBonus[at], txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0);
					
					fTimeCharBonus+=2*Time.deltaTime;
					if(fTimeCharBonus >4)
					{
						fTimeCharBonus = 0;
						stepCharBonus++;
						
						// Raising the combo target makes movScore4 count up again, so bAll stays
						// false until the combo row shows the bonus as well.
						_Score_Combo_minusChar += _Score_CharBonus;
					}
				}
				else if(stepCharBonus == 2)
				{
					if(bAll)
					{
						drawScore = _Score_TotalBonus_minusChar + _Score_CharBonus;
						DrawScore(drawScore, drawScore, 500, 126);
					}
					else
					{
						drawScore = _Score_TotalBonus_minusChar;
						DrawScore(drawScore, drawScore, 500, 126);
					}
					
					if(txCharIcon != null)
						Graphics.DrawTexture(rectIconBonus[4], txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0);
				}
			}
			else
			{
				DrawTotalBonusScore(bAll);
			}
		}// else
		GUI.skin = btnNext;
		// The next button restores the normal time scale and clears the character bonus. It opens
		// the game tip popup and records scene 12 as the old scene. It then either ends the
		// tutorial or connects for the competition, and finally destroys this object.
		if (GUI.Button(new Rect(573*screenDX, 494*screenDY, 64*screenDX, 63*screenDY), string.Empty) == true)
		{	
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			Time.timeScale = 1.0f;
			
			gameManager.instance._nowGamePlusCharBonus = 0;
			
			GameObject load = (GameObject)Instantiate(Resources.Load("Prefabs/TipGame", typeof(GameObject)));
			load.GetComponent<Script_PopupTip>().PopupGameTip(1, gameManager.instance._MyLv);
			
			System.GC.Collect();

			gameManager.instance.SetStatusOldScene(12);
			
			// The tutorial-end scene is loaded only at tutorial step 30 while the player level is
			// below 4.
			if(gameManager.instance._nowTutorStep == 30 && gameManager.instance._MyLv < 4)
			{
				ConnectServer.Instance.ConnFteDate(50);
				Application.LoadLevelAsync("SC_TutorEnd");
			}
			
			else
			{
				ConnectServer.Instance.ConnCompetition();
			}
			
			enabled = false;
			DestroyObject(this.gameObject);
		}// btnNext
		/* help msg */
		if (bShowHelpMsg == true)
		{
			// Alpha falls by a quarter per second, so a help message fades out over about four
			// seconds.
			fMsgAlpha -= Time.deltaTime / 4;
			
			// The texture and the label share rectMsg, so the text sits on the fading background;
			// the label itself does not fade.
			Graphics.DrawTexture(rectMsg, txHelpMsg, new Rect(0, 0, 1, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, fMsgAlpha));
			GUI.Label(new Rect(rectMsg.x, rectMsg.y, rectMsg.width, rectMsg.height), strHelpMsgSelect, styleResult);
			
			if (fMsgAlpha < 0)
			{
				
				strHelpMsgSelect = string.Empty;
				bShowHelpMsg = false;
			}
		}
	}
	
	/// <summary>
	/// Draws the game-tab labels from strUI. Levels 7 and 8 swap the guest rows for strUI[10] and
	/// strUI[11] and add help buttons that show strHelpMsg[0] and [1].
	/// </summary>
	void DrawUIForGameScore()
	{
		if(nowGameLevel == 7 || nowGameLevel == 8)
		{
			// linetex 2개
			Graphics.DrawTexture(new Rect(288*screenDX,269*screenDY,107*screenDX,40*screenDY), txScoreSpaceForMission1);
			Graphics.DrawTexture(new Rect(288*screenDX,329*screenDY,107*screenDX,40*screenDY), txScoreSpaceForMission1);
			
			// 제목
			GUI.Label(new Rect(333 * screenDX, 196 * screenDY, 150 * screenDX, 40 * screenDY), strUI[0], styleResult);
			
			// 과일누적 몇개 (p)
			GUI.Label(new Rect(54 * screenDX, 109 * screenDY, 150 * screenDX, 40 * screenDY), strUI[1], styleResult);
			
			// 손님등 몇명 (p)
			GUI.Label(new Rect(54 * screenDX, 269 * screenDY, 150 * screenDX, 40 * screenDY), strUI[10], styleResult);
			// GUI.skin stays btnHelp after this method returns, until DoWindowResult switches to
			// btnNext.
			GUI.skin = btnHelp;
			if (GUI.Button(new Rect(215 * screenDX, 261 * screenDY, 70 * screenDX, 58 * screenDY), string.Empty))
			{
				strHelpMsgSelect = strHelpMsg[0];
				fMsgAlpha = 1.0f;
				bShowHelpMsg = true;
			}
			
			GUI.Label(new Rect(54 * screenDX, 329 * screenDY, 150 * screenDX, 40 * screenDY), strUI[11], styleResult);
			if (GUI.Button(new Rect(215 * screenDX, 321 * screenDY, 70 * screenDX, 58 * screenDY), string.Empty))
			{
				strHelpMsgSelect = strHelpMsg[1];
				fMsgAlpha = 1.0f;
				bShowHelpMsg = true;
			}
			
			GUI.Label(new Rect(54 * screenDX, 389 * screenDY, 150 * screenDX, 40 * screenDY), strUI[4], styleResult);
			
			 // 콤보 점수 (p)
			GUI.Label(new Rect(54 * screenDX, 449 * screenDY, 150 * screenDX, 40 * screenDY), strUI[5], styleResult);
			
		}
		else
		{
			// 제목
			GUI.Label(new Rect(333 * screenDX, 196 * screenDY, 150 * screenDX, 40 * screenDY), strUI[0], styleResult);
			
			// 과일누적 몇개 (p)
			GUI.Label(new Rect(54 * screenDX, 109 * screenDY, 150 * screenDX, 40 * screenDY), strUI[1], styleResult);
			
			// 손님등 몇명 (p)
			GUI.Label(new Rect(54 * screenDX, 269 * screenDY, 150 * screenDX, 40 * screenDY), strUI[2], styleResult);
			
			// 손님 점수 (g)
			GUI.Label(new Rect(54 * screenDX, 329 * screenDY, 150 * screenDX, 40 * screenDY), strUI[3], styleResult);
			
			GUI.Label(new Rect(54 * screenDX, 389 * screenDY, 150 * screenDX, 40 * screenDY), strUI[4], styleResult);
			
			 // 콤보 점수 (p)
			GUI.Label(new Rect(54 * screenDX, 449 * screenDY, 150 * screenDX, 40 * screenDY), strUI[5], styleResult);
		}
	}
	
	/// <summary>
	/// Draws the bonus-tab labels. Levels 7 and 8 use strUI[12] to strUI[15], each with a help
	/// button showing strHelpMsg[2] to [5]; other levels use strUI[6] to strUI[9].
	/// </summary>
	void DrawUIForBonusScore()
	{
		if(nowGameLevel == 7 || nowGameLevel == 8)
		{
			// textview space for mission
			Graphics.DrawTexture(new Rect(330*screenDX,329*screenDY,193*screenDX,40*screenDY), txScoreSpaceForMission2);
			Graphics.DrawTexture(new Rect(330*screenDX,389*screenDY,193*screenDX,40*screenDY), txScoreSpaceForMission2);
			
			// 제목
			GUI.Label(new Rect(333 * screenDX, 196 * screenDY, 150 * screenDX, 40 * screenDY), strUI[0], styleResult);
			
			// 누적 콤보
			GUI.Label(new Rect(54 * screenDX, 109 * screenDY, 150 * screenDX, 40 * screenDY), strUI[4], styleResult);
			
			GUI.Label(new Rect(54 * screenDX, 269 * screenDY, 150 * screenDX, 40 * screenDY), strUI[12], styleResult);
			GUI.skin = btnHelp;
			if (GUI.Button(new Rect(215 * screenDX, 261 * screenDY, 70 * screenDX, 58 * screenDY), string.Empty))
			{
				strHelpMsgSelect = strHelpMsg[2];
				fMsgAlpha = 1.0f;
				bShowHelpMsg = true;
			}
			
			GUI.Label(new Rect(54 * screenDX, 329 * screenDY, 150 * screenDX, 40 * screenDY), strUI[13], styleResult);
			if (GUI.Button(new Rect(215 * screenDX, 321 * screenDY, 70 * screenDX, 58 * screenDY), string.Empty))
			{
				strHelpMsgSelect = strHelpMsg[3];
				fMsgAlpha = 1.0f;
				bShowHelpMsg = true;
			}
			
			GUI.Label(new Rect(54 * screenDX, 389 * screenDY, 150 * screenDX, 40 * screenDY), strUI[14], styleResult);
			if (GUI.Button(new Rect(215 * screenDX, 381 * screenDY, 70 * screenDX, 58 * screenDY), string.Empty))
			{
				strHelpMsgSelect = strHelpMsg[4];
				fMsgAlpha = 1.0f;
				bShowHelpMsg = true;
			}
			
			GUI.Label(new Rect(54 * screenDX, 449 * screenDY, 150 * screenDX, 40 * screenDY), strUI[15], styleResult);
			if (GUI.Button(new Rect(215 * screenDX, 441 * screenDY, 70 * screenDX, 58 * screenDY), string.Empty))
			{
				strHelpMsgSelect = strHelpMsg[5];
				fMsgAlpha = 1.0f;
				bShowHelpMsg = true;
			}
			
		}
		else
		{
			// 제목
			GUI.Label(new Rect(333 * screenDX, 196 * screenDY, 150 * screenDX, 40 * screenDY), strUI[0], styleResult);
			
			// 누적 콤보
			GUI.Label(new Rect(54 * screenDX, 109 * screenDY, 150 * screenDX, 40 * screenDY), strUI[4], styleResult);
			
			GUI.Label(new Rect(54 * screenDX, 269 * screenDY, 150 * screenDX, 40 * screenDY), strUI[6], styleResult);
			
			GUI.Label(new Rect(54 * screenDX, 329 * screenDY, 150 * screenDX, 40 * screenDY), strUI[7], styleResult);
			
			GUI.Label(new Rect(54 * screenDX, 389 * screenDY, 150 * screenDX, 40 * screenDY), strUI[8], styleResult);
			
			GUI.Label(new Rect(54 * screenDX, 449 * screenDY, 150 * screenDX, 40 * screenDY), strUI[9], styleResult);
		}
	}
	
	/// <summary>
	/// Advances movScore one step toward LastScore and draws it with its right edge at rectX.
	/// Callers that keep the return value get a count-up; callers that pass the same value twice
	/// draw a fixed number.
	/// </summary>
	int DrawScore(int LastScore, int movScore, int rectX, int rectY)
	{
		int div = 0;
		int divv = 0;
		
		// The step is LastScore/40 + 1, so a counter needs about 40 calls to arrive; for example,
		// a target of 80 climbs by 3 per call.
		if(movScore < LastScore)
			movScore += (LastScore / 40 + 1);
		else 
			movScore = LastScore;
			
		div = movScore % 10;
		divv = movScore;
		int count = 0;
		
		// The digit loop below draws nothing for 0, so a single zero glyph is drawn here.
		if(movScore == 0)
		{
			Graphics.DrawTexture(new Rect((rectX - 19 * (count)) * screenDX, rectY * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)div/11, 0, (float)1/11, 1), 0, 0, 0, 0);
		}
		// Digits are drawn right to left, 19 units apart, from an 11-cell strip where cells 0 to 9
		// are digits and cell 10 is a separator. Every fourth slot takes a separator, so 12345
		// puts 5, 4 and 3 at offsets 0, -19 and -38, the separator at -57, then 2 at -76 and 1 at
		// -95.
		while(divv != 0)
		{
			count++;
			if(count % 4 == 0)
			{
				Graphics.DrawTexture(new Rect((rectX - 19 * (count-1)) * screenDX, rectY * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)10/11, 0, (float)1/11, 1), 0, 0, 0, 0);
				count++;
			}
			Graphics.DrawTexture(new Rect((rectX - 19 * (count-1)) * screenDX, rectY * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)div/11, 0, (float)1/11, 1), 0, 0, 0, 0);
			divv /= 10;
			div = divv % 10;
			
		}
		return movScore;
	}
	
	void DrawOldRecordForLevel(int level)
	{
		// Three cell indices into the seven-cell game-mode icon strip, chosen per level; unlisted
		// levels use the level 1 cells.
		int[] stage = new int[3];

		switch(level)
		{
		case 1:
			stage[0] = 0;
			stage[1] = 2;
			stage[2] = 4; // 부드러운흙
			break;
		case 2:
			stage[0] = 1;
			stage[1] = 3;
			stage[2] = 4;// 물먹은흙
			break;
		case 3:
			stage[0] = 0;
			stage[1] = 2;
			stage[2] = 5;// 답답한흙
			break;
		case 4:
			stage[0] = 1;
			stage[1] = 3;
			stage[2] = 5;// 딱딱한흙
			break;
		case 5:
			stage[0] = 0;
			stage[1] = 3;
			stage[2] = 5;// 단단한흙
			break;
		case 6:
			stage[0] = 0;
			stage[1] = 3;
			stage[2] = 4;// 기름진흙
			break;
		case 7:
			stage[0] = 0;
			stage[1] = 3;
			stage[2] = 6;
			break;
		case 8:
			stage[0] = 0;
			stage[1] = 2;
			stage[2] = 6;
			break;
		default:
			stage[0] = 0;
			stage[1] = 2;
			stage[2] = 4;// 부드러운흙
			break;
		}
		
		// The three icons sit 70 units apart, starting at x 256.
		for(int i=0;i<3;i++)
			Graphics.DrawTexture(new Rect((256+70*i) * screenDX, 101 * screenDY, 55 * screenDX, 55 * screenDY), txGameLevelIcon, new Rect((float)stage[i]/7, 0, (float)1/7, 1), 0, 0, 0, 0);
	}
	
	/// <summary>
	/// Draws the game-tab numbers. Fruit score, guest score and the total minus the character bonus
	/// count up, while fruit and guest counts are drawn fixed. Returns true only when all three
	/// counters have reached their targets.
	/// </summary>
	bool DrawGameScore()
	{
		movScore1 = DrawScore(_Score_Fruit, movScore1, 510, 282);
		_Count_Fruit = DrawScore(_Count_Fruit, _Count_Fruit, 368, 282);
		
		// Same step-and-draw logic as DrawScore, written inline for the guest score row at y 342.
		if(movScore2 < _Score_Guest)
			movScore2 += (_Score_Guest / 40 + 1);
		else
			movScore2 = _Score_Guest;
		int div2 = movScore2 % 10;
		int divSero2 = movScore2;
		int count2 = 0;
		
		if(movScore2 == 0)
		{
			Graphics.DrawTexture(new Rect(510 * screenDX, 342 * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)div2/11, 0, (float)1/11, 1), 0, 0, 0, 0);
		}
		 
		while(divSero2 != 0)
		{
			count2++;
			
			if(count2 % 4 == 0)
			{
				Graphics.DrawTexture(new Rect((510-19*(count2-1)) * screenDX, 342 * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)10/11, 0, (float)1/11, 1), 0, 0, 0, 0);
				count2++;
			}
			Graphics.DrawTexture(new Rect((510-19*(count2-1)) * screenDX, 342 * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)div2/11, 0, (float)1/11, 1), 0, 0, 0, 0);
			divSero2 /= 10;
			div2 = divSero2 % 10;
		}
		
		_Count_Guest = DrawScore(_Count_Guest, _Count_Guest, 368, 342);
		
		// Same logic again for the total-minus-character row at y 408; this target grows when the
		// character bonus is added, which restarts the count.
		if(movScore3 < _Score_Total_minusChar)
			movScore3 += (_Score_Total_minusChar / 40 + 1);
		else
			movScore3 = _Score_Total_minusChar;
		int div3 = movScore3 % 10;
		int divSero3 = movScore3;
		int count3 = 0;
		if(movScore3 == 0)
		{
			Graphics.DrawTexture(new Rect(510 * screenDX, 408 * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)div3/11, 0, (float)1/11, 1), 0, 0, 0, 0);
		}
		while(divSero3 != 0)
		{
			count3++;
			if(count3 % 4 == 0)
			{
				Graphics.DrawTexture(new Rect((510-19*(count3-1)) * screenDX, 408 * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)10/11, 0, (float)1/11, 1), 0, 0, 0, 0);
				count3++;
			}
			Graphics.DrawTexture(new Rect((510-19*(count3-1)) * screenDX, 408 * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)div3/11, 0, (float)1/11, 1), 0, 0, 0, 0);
			divSero3 /= 10;
			div3 = divSero3 % 10;
		}
		
		if(movScore1 < _Score_Fruit)
			return false;
		if(movScore2 < _Score_Guest)
			return false;
		if(movScore3 < _Score_Total_minusChar)
			return false;
		
		return true;
	}
	
	void DrawTotalGameScore(bool bAll)
	{
		if(bAll)
		{
			DrawScore(_Score_Total, _Score_Total, 505, 462);
		}
	}
	
	/// <summary>
	/// Draws the bonus-tab numbers: combo minus character bonus (inline, y 281) and mission score
	/// count up, while combo stop and max counts stay fixed. Returns true once both counters
	/// arrive.
	/// </summary>
	bool DrawBonusScoreForChar()
	{
		
		if(movScore4 < _Score_Combo_minusChar)
			movScore4 += (_Score_Combo_minusChar / 40 + 1);
		else
			movScore4 = _Score_Combo_minusChar;
		int div4 = movScore4 % 10;
		int divSero4 = movScore4;
		int count4 = 0;
		if(movScore4 == 0)
		{
			Graphics.DrawTexture(new Rect(500 * screenDX, 281 * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)div4/11, 0, (float)1/11, 1), 0, 0, 0, 0);
		}
		while(divSero4 != 0)
		{
			count4++;
			if(count4 % 4 == 0)
			{
				Graphics.DrawTexture(new Rect((500-19*(count4-1)) * screenDX, 281 * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)10/11, 0, (float)1/11, 1), 0, 0, 0, 0);
				count4++;
			}
			Graphics.DrawTexture(new Rect((500-19*(count4-1)) * screenDX, 281 * screenDY, 19 * screenDX, 23 * screenDY), txNumber, new Rect((float)div4/11, 0, (float)1/11, 1), 0, 0, 0, 0);
			divSero4 /= 10;
			div4 = divSero4 % 10;
		}
		_cnt_ComboStop = DrawScore(_cnt_ComboStop, _cnt_ComboStop, 500, 340);
		_cnt_ComboMAX = DrawScore(_cnt_ComboMAX, _cnt_ComboMAX, 500, 400);
		
		movScore5 = DrawScore(_Score_Mission, movScore5, 500, 460);
		
		if(movScore4 < _Score_Combo_minusChar)
			return false;
		if(movScore5 < _Score_Mission)
			return false;
			
		return true;
	}
	
	/// <summary>
	/// Draws the bonus total only after the bonus-tab counters finish; used when there is no
	/// character bonus.
	/// </summary>
	void DrawTotalBonusScore(bool bAll)
	{
		if(bAll)
		{
			DrawScore(_Score_Bonus, _Score_Bonus, 500, 126);
		}
	}
	
	/// <summary>
	/// Takes bonus, guest, fruit, combo and mission scores plus combo stop and max counts; fruit
	/// and serving counts and the character bonus come from gameManager.
	/// </summary>
	public void SetResultSglScore(int nBo, int nGu, int nFr, int nCo, int nMi
										, int cSC, int cCM, int cMi)
	{
		_Score_Bonus = nBo;
		_Score_Guest = nGu;
		_Score_Fruit = nFr;
		
		_Count_Fruit = gameManager.instance._nowGameFruits;
		_Count_Guest = gameManager.instance._nowGameServing;
		
		_Score_Combo = nCo;
		_cnt_ComboStop = cSC;
		_cnt_ComboMAX = cCM;
		_Score_Mission = nMi;

		_Score_CharBonus = gameManager.instance._nowGamePlusCharBonus;
		
		// The game total is fruit + guest + bonus, and the record and sound checks below compare
		// against it.
		_Score_Total = _Score_Fruit + _Score_Guest + _Score_Bonus;
		
		_Score_Total_minusChar = _Score_Bonus - _Score_CharBonus;
		
		_Score_TotalBonus_minusChar = _Score_Bonus - _Score_CharBonus;
		_Score_Combo_minusChar		= _Score_Combo - _Score_CharBonus;
		
		// The stored score for the current level is replaced with this run's total; for example,
		// at level 3 the sum uses stored levels 1, 2 and 4 to 8 plus _Score_Total.
		for(int i=0; i<8; i++)
		{
			if(i+1 == nowGameLevel)
				TotalSumScore += _Score_Total;
			else TotalSumScore += gameManager.instance._MySglLevelScore[i];
		}
		
		// A new best total sets the record flags and, when a Google id is present, sends one
		// increment to each of three achievements through the Android bridge.
		if(TotalSumScore > gameManager.instance._MySglBestScore)
		{
			gameManager.instance._MySglBestScore = TotalSumScore;
			
			gameManager.instance._NewRecordTotal = true;
			gameManager.instance._MySglNewRecCnt++;
			
			if(gameManager.instance._IDForGoogle != string.Empty)
			{
				string sStr = "ACHIEVEMENT_ID_1:" + 1.ToString();
				AndroidManager.GetInstance().CallJavaFunc("achievementsIncrement", sStr);
				
				sStr = "ACHIEVEMENT_ID_2:" + 1.ToString();
				AndroidManager.GetInstance().CallJavaFunc("achievementsIncrement", sStr);
				
				sStr = "ACHIEVEMENT_ID_3:" + 1.ToString();
				AndroidManager.GetInstance().CallJavaFunc("achievementsIncrement", sStr);
			}
		}
		
		// Sound choice: above the old level score plays the record sound and sets the new-record
		// flag. Below 20% of it plays the low-score sound, so for an old score of 1000 the cut-off
		// is 200. Anything else plays the normal score sound.
		if(_Score_Total > _Score_Old) // 누적해서 더함으로 old 비교
		{
			Script_SoundManager.Instance.Effect_RenewRecord();
			// *NEW
			gameManager.instance._NewRecordGame = true;
		}
		else if(_Score_Total < (_Score_Old*2)/10)
		{
			Script_SoundManager.Instance.Effect_LowerScore();// 2단계이상낮을때만
		}
		else
		{
			Script_SoundManager.Instance.Effect_Score();
		}
		
		nothingBG.bBg = true;
		
		enabled = true;
		
		// Only in scene status 8 does the page stay, moving the status to 12; otherwise the
		// character bonus is cleared and the object is destroyed.
		if(gameManager.instance.GetStatusScene() == 8)
		{
			gameManager.instance.SetStatusScene(12);
		}
		else
		{
			gameManager.instance._nowGamePlusCharBonus = 0;
			enabled = false;
			
			DestroyObject(this.gameObject);
		}
	}
	
	/// <summary>
	/// Sets bCharBonus even when no texture matches, so the animation timing still runs and the
	/// null checks simply skip drawing the icon.
	/// </summary>
	void LoadCharacterIcon(string name, int lv)
	{
		bCharBonus = true;
		
		switch(name)
		{
		// Types "1" to "4" and "101" to "104" map in pairs to the same four icon sheets.
		case "1":
			txCharIcon = (Texture)Resources.Load("Character/char_icon_orange5x5");
			break;
		case "2":
			txCharIcon = (Texture)Resources.Load("Character/char_icon_berry5x5");
			break;
		case "3":
			txCharIcon = (Texture)Resources.Load("Character/char_icon_bb5x5");
			break;
		case "4":
			txCharIcon = (Texture)Resources.Load("Character/char_icon_kiwi5x5");
			break;
		case "101":
			txCharIcon = (Texture)Resources.Load("Character/char_icon_orange5x5");
			break;
		case "102":
			txCharIcon = (Texture)Resources.Load("Character/char_icon_berry5x5");
			break;
		case "103":
			txCharIcon = (Texture)Resources.Load("Character/char_icon_bb5x5");
			break;
		case "104":
			txCharIcon = (Texture)Resources.Load("Character/char_icon_kiwi5x5");
			break;
		default:
			txCharIcon = null;
			break;
		}
		// Levels 7 and 8 never show the character icon.
		if(nowGameLevel == 7 || nowGameLevel == 8)
			txCharIcon = null;
		// Frames 0 to 4 go from small to large, then settle slightly, for a pop effect; the
		// bonus-tab frames are the same shapes placed 120 units higher.
		rectIcon[0] = new Rect(256 * screenDX, 393 * screenDY, 30 * screenDX, 30 * screenDY);
		rectIcon[1] = new Rect(240 * screenDX, 377 * screenDY, 62 * screenDX, 62 * screenDY);
		rectIcon[2] = new Rect(242 * screenDX, 379 * screenDY, 58 * screenDX, 58 * screenDY);
		rectIcon[3] = new Rect(240 * screenDX, 377 * screenDY, 61 * screenDX, 61 * screenDY);
		rectIcon[4] = new Rect(241 * screenDX, 378 * screenDY, 60 * screenDX, 60 * screenDY);
		
		rectIconBonus[0] = new Rect(256 * screenDX, 273 * screenDY, 30 * screenDX, 30 * screenDY);
		rectIconBonus[1] = new Rect(240 * screenDX, 257 * screenDY, 62 * screenDX, 62 * screenDY);
		rectIconBonus[2] = new Rect(242 * screenDX, 259 * screenDY, 58 * screenDX, 58 * screenDY);
		rectIconBonus[3] = new Rect(240 * screenDX, 257 * screenDY, 61 * screenDX, 61 * screenDY);
		rectIconBonus[4] = new Rect(241 * screenDX, 258 * screenDY, 60 * screenDX, 60 * screenDY);
		
		// The level picks a cell in a 5x5 sheet, column (lv-1)%5 and row (lv-1)/5; for example, lv
		// 7 gives (0.2, 0.2), the second column and second row.
		float width = (float)((lv-1) % 5) / 5;
		float height = (float)((lv-1) / 5) / 5;
		
		uvCharIcon = new Vector2(width, height);
	}
	
	void LoadXmlSglResultMsg()
	{
		// Loads the locale-specific popup XML as a Resources text asset; the ui, button and msg
		// nodes fill strUI, strBtn and strHelpMsg.
		string tempPath = string.Format("StreamingAssets/PopXML_{0}", gameManager.instance.GetLocale());
		TextAsset textXml = (TextAsset)Resources.Load(tempPath);
		
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(textXml.text.Trim());
		
		XmlNodeList ptrNodeList;
		
		ptrNodeList = doc.SelectNodes("Pops/ResultSgl/ui");
		foreach(XmlNode ptrNode_ in ptrNodeList)
		{
			// Each node's id attribute is the array index, so ids must fit the arrays: 0 to 15 for
			// ui, 0 to 1 for buttons and 0 to 5 for messages.
			int id = System.Convert.ToInt16(ptrNode_.Attributes.GetNamedItem("id").Value);
			strUI[id] = ptrNode_.InnerText;
		}
		
		ptrNodeList = doc.SelectNodes("Pops/ResultSgl/button");
		foreach(XmlNode ptrNode_ in ptrNodeList)
		{
			int id = System.Convert.ToInt16(ptrNode_.Attributes.GetNamedItem("id").Value);
			strBtn[id] = ptrNode_.InnerText;
		}
		
		ptrNodeList = doc.SelectNodes("Pops/ResultSgl/msg");
		foreach(XmlNode ptrNode_ in ptrNodeList)
		{
			int id = System.Convert.ToInt16(ptrNode_.Attributes.GetNamedItem("id").Value);
			strHelpMsg[id] = ptrNode_.InnerText;
		}
	}
}
