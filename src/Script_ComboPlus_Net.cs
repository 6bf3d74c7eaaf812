/*
 * Tracks one player's combo chain, score totals, burn-gauge fill and colour-match mission scores
 * during a networked game, and draws the combo counter, time gauge and score digits through
 * immediate-mode GUI. Callers report hits through SetCombo, SetComboForBreakIce or
 * SetComboForGuestTime, or MatchColorMission on levels 7 and 8. Each report adds to the running
 * totals, sends counts through ConnectNetplay, updates the count UI and refills the combo timer.
 * Update drains that timer every frame and resets the chain when it runs out. EndGame writes the
 * totals into gameManager and sends the final breakdown. Awake must run before Start, because
 * LoadTexture reads the icon flags that Awake sets.
 */
using UnityEngine;

public class Script_ComboPlus_Net : MonoBehaviour
{
	/// <summary>
	/// Scale from a 960-unit-wide layout to the screen. Start derives both values from
	/// Screen.width, so vertical positions also follow the screen width.
	/// </summary>
	private float screenDX;
	private float screenDY;

	private Texture txComboNormal;
	/// <summary>
	/// Three frames that DrawComboBackground cycles through while burn mode is on.
	/// </summary>
	private Texture[] txComboBurn;
	private Texture txGaugeBg;
	private Texture txGauge;
	private Texture txCountCombo;
	private Texture txScoreCombo;
	private Texture txPlusCombo;
	private Texture txThunder;
	/// <summary>
	/// Layout boxes, rebuilt by SetRect or SetRectForMission from the current pulse scale; OnGUI
	/// draws each element inside its box.
	/// </summary>
	private Rect rectChar;
	private Rect rectCombo;
	private Rect rectGauge;
	private Rect rectScore;
	private Rect rectPlus;
	private Rect rectThunder;

	private GameObject _UICamera;
	/// <summary>
	/// Start hooks of the selection pans. Awake fills the three obj3 fields on levels 1, 3 and 8,
	/// and the four obj4 fields on every other level.
	/// </summary>
	private Script_PLAY_Pan2 obj3Pan1;
	private Script_PLAY_Pan2 obj3Pan2;
	private Script_PLAY_Pan2 obj3Pan3;
	private Script_PLAY2_Pan2 obj4Pan1;
	private Script_PLAY2_Pan2 obj4Pan2;
	private Script_PLAY2_Pan2 obj4Pan3;
	private Script_PLAY2_Pan2 obj4Pan4;
	private int gameLevel;
	/// <summary>
	/// True while a combo chain is live; it gates the timer in Update and the combo drawing in
	/// OnGUI.
	/// </summary>
	public bool bReflesh = false;
	private bool bComboPlus;
	private bool bBurnMode;
	/// <summary>
	/// When set, SetDefaultScore raises the base points of each hit by 1.5 times.
	/// </summary>
	private bool bAddTime;

	/// <summary>
	/// cntCombo is the live chain length and stays 0 until a chain starts. cntComboStop counts
	/// chains started through SetCombo, cntMAXCombo is the longest chain, and tempCntCombo counts
	/// every hit since the last reset, including the hits before the chain started.
	/// </summary>
	private int cntCombo;
	private int cntComboStop;
	private int cntMAXCombo;
	private int tempCntCombo;

	/// <summary>
	/// cntBurn picks the threshold table in CalulateBurnCount (0, 1 or 2). nBurnCombo counts the
	/// hits of the current chain, and cntTotalBurn counts fever activations.
	/// </summary>
	private int cntBurn;
	private int nBurnCombo;
	private int cntTotalBurn;

	/// <summary>
	/// Scorenow is the running total. BonusPoint holds the latest hit's points plus any milestone
	/// bonus on that hit, and DrawNormalScore draws it.
	/// </summary>
	public int Scorenow;
	private int BonusPoint;
	private int score_BurnBonus;
	private int score_Combo;
	private int scoreTotal_fruit;
	private int scoreTotal_guest;
	private int cntTotal_fruit;
	private int cntTotal_guest;
	private int combo_Level;
	private int totalComboBonus;
	private int cntMissionSuccess;
	private int cntPartMatch;
	private int scoreFullMatch;
	private int scorePartMatch;
	private int scorePartMatchEnd;
	private int scoreGoldenBonus;
	private int scoreSilverBonus;
	private int scoreAddMatchBonus;
	private int scoreLvMatchBonus;
	private int score_Mission;
	
	private int nowScoreNormal;
	private int nowScoreBonus;
	private bool bMatchColor;
	
	/// <summary>
	/// Times of the first three hits of a pending chain; SetCombo uses them for its 2.5-second
	/// start window.
	/// </summary>
	private float[] startCombo = new float[3];
	/// <summary>
	/// Milestone bonuses. Index 0 pays at combo 1, index k at combo 5k up to 75, and index 16 at
	/// every fifth combo from 80 up.
	/// </summary>
	private int[] comFac = new int[17];
	/// <summary>
	/// Starts as the seconds a full gauge lasts. Awake adds the character perk and then inverts it
	/// into a drain rate per second.
	/// </summary>
	private float comboTimefactor = 1.9f;

	/// <summary>
	/// comboTimeflow is the gauge fill from 0 to 1 and is also the fade alpha. fTimeFlow is the
	/// seconds elapsed since the last refill.
	/// </summary>
	private float comboTimeflow = 1.0f;
	private float fTimeFlow;
	private float fGuestTime = 1.0f;
	private float fScaleCombo = 1.0f;
	private float fScaleScore = 0.8f;
	private float fIndexBurn;
	private float fIndexThunder;

	/// <summary>
	/// Pulse phase: 0 means growing, 1 means shrinking, 2 means settled.
	/// </summary>
	private int OKscale;
	private int ThunderPosition;

	private ConnectNetplay connPlay;
	private int sendScore_Fruit;
	private int sendScore_Guest;
	/// <summary>
	/// Top-left UV of the character's level cell in a 5x5 sheet, used for both icon images.
	/// </summary>
	private Vector2 uvCharIcon = Vector2.zero;
	/// <summary>
	/// Index 0 draws the character behind the counter (combo-time perk); index 1 draws an icon
	/// beside the score (combo-bonus perk).
	/// </summary>
	private bool[] bSHowIcon = new bool[2];
	private Texture txCharComboBg;
	private Texture txCharCombo;
	private Texture txCharIcon;

	private void Awake()
	{
		gameLevel = gameManager.instance._GameLevel;
		bSHowIcon[0] = false;
		bSHowIcon[1] = false;
		// The perks apply only when the current character is both in use and active.
		if (gameManager.instance._MyCurrentChar._using && gameManager.instance._MyCurrentChar._active) {
			if (gameManager.instance._MyCurrentChar._combotime != 0) {
				comboTimefactor += gameManager.instance._MyCurrentChar._combotime * 0.05f;
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level, 0);
			}
		}
		comboTimefactor = 1f / comboTimefactor;
		// Levels 1, 3 and 8 use the three-pan layout and Camera_UI_Net. Every other level uses
		// four pans and Camera_UI24.
		if (gameLevel == 1 || gameLevel == 3 || gameLevel == 8) {
			_UICamera = GameObject.Find("Camera_UI_Net").gameObject;
			obj3Pan1 = GameObject.Find("Pan3_sel1").GetComponent<Script_PLAY_Pan2>();
			obj3Pan2 = GameObject.Find("Pan3_sel2").GetComponent<Script_PLAY_Pan2>();
			obj3Pan3 = GameObject.Find("Pan3_sel3").GetComponent<Script_PLAY_Pan2>();
		}
		else {
			_UICamera = GameObject.Find("Camera_UI24").gameObject;
			obj4Pan1 = GameObject.Find("Pan4_sel_1").GetComponent<Script_PLAY2_Pan2>();
			obj4Pan2 = GameObject.Find("Pan4_sel_2").GetComponent<Script_PLAY2_Pan2>();
			obj4Pan3 = GameObject.Find("Pan4_sel_3").GetComponent<Script_PLAY2_Pan2>();
			obj4Pan4 = GameObject.Find("Pan4_sel_4").GetComponent<Script_PLAY2_Pan2>();
		}
		connPlay = GameObject.Find("ConnectNetGame").GetComponent<ConnectNetplay>();
	}
	
	private void Destroy()
	{
		// Asks Unity to unload assets that nothing references any more.
		Resources.UnloadUnusedAssets();
	}

	// Use this for initialization
	void Start ()
	{
		// 2 * width / 1920 equals width / 960, so screenDY always matches screenDX.
		screenDX = Screen.width / 960.0f;
		screenDY = (2 * Screen.width) / 1920.0f;
		comboTimeflow = 0.0f;
		Scorenow = 0;
		bReflesh = false;

		LoadTexture();
		// Mission levels 7 and 8 need only the score and plus boxes. The other levels also build
		// the combo milestone table.
		if (gameLevel == 7 || gameLevel == 8) {
			SetRectForMission();
		}
		else {
			SetRect();
			SetComboBonusFactor();
		}
	}
	
	private void Update()
	{
		// The combo animation: a pulse plus the draining gauge that ends the chain.
		if (bReflesh) {
			fTimeFlow += Time.deltaTime;
			
			// Scale grows by deltaTime until it reaches 1.2, then shrinks back to 1, taking about
			// 0.2 s each way; phase 2 leaves the scale still until the next hit resets it.
			if (OKscale == 0) {
				if (fScaleCombo < 1.2f) {
					fScaleCombo += Time.deltaTime;
				}
				else {
					OKscale = 1;
				}
			}
			else if (OKscale == 1) {
				if (fScaleCombo > 1f) {
					fScaleCombo -= Time.deltaTime;
				}
				else {
					OKscale = 2;
				}
			}
			fScaleScore = fScaleCombo - 0.1f;
			
			SetRect();
			
			// For example, with a 1.9 s gauge (factor 1/1.9), 0.95 s after a refill the gauge
			// reads 0.5, and it drops below 0 after 1.9 s.
			comboTimeflow = 1.0f - fTimeFlow * comboTimefactor;
			if (comboTimeflow < 0.0f) {
				comboTimeflow = 0f;
				fTimeFlow = 0f;
				fIndexThunder = 0f;
				bReflesh = false;
				OKscale = 0;
				ThunderPosition = 0;
				fScaleCombo = 1.0f;
				cntCombo = 0;
				nBurnCombo = 0;
				tempCntCombo = 0;
				BonusPoint = 0;
				
				// Once any chain has ended, a nonzero table selector becomes 1, so later chains
				// use the second threshold table. A value of 2, left after a fever, also drops
				// back to 1.
				if (cntBurn != 0) {
					cntBurn = 1;
				}
				else {
					cntBurn = 0;
				}
				
				// Levels 1 and 3 reset through the Script_Play_Net_UI camera and three pans. All
				// other levels go through Script_Play_Net_UI24 and four pans.
				if (gameLevel == 1 || gameLevel == 3) {
					_UICamera.GetComponent<Script_Play_Net_UI>().ResetBurnGauge();
					obj3Pan1.StopComboTime();
					obj3Pan2.StopComboTime();
					obj3Pan3.StopComboTime();
				}
				else {
					_UICamera.GetComponent<Script_Play_Net_UI24>().ResetBurnGauge();
					obj4Pan1.StopComboTime();
					obj4Pan2.StopComboTime();
					obj4Pan3.StopComboTime();
					obj4Pan4.StopComboTime();
				}
			}
		}
		// One pulse for a mission match. When the scale settles, the flag clears and OnGUI stops
		// drawing the mission scores.
		if (bMatchColor) {
			if (OKscale == 0) {
				if (fScaleCombo < 1.2f) {
					fScaleCombo += Time.deltaTime;
				}
				else {
					OKscale = 1;
				}
			}
			else if (OKscale == 1) {
				if (fScaleCombo > 1f) {
					fScaleCombo -= Time.deltaTime;
				}
				else {
					fTimeFlow = 0f;
					bMatchColor = false;
					OKscale = 0;
					fScaleCombo = 1.0f;
				}
			}
			
			fScaleScore = fScaleCombo - 0.1f;
			
			SetRectForMission();
		}
	}
	
	private void OnGUI()
	{
		// Elements use comboTimeflow as alpha, so they fade out as the gauge drains.
		if (bReflesh) {
			if (bSHowIcon[0]) {
				GUI.BeginGroup(rectChar);
				Graphics.DrawTexture(new Rect(0, 0 * screenDY, rectChar.width, rectChar.height), txCharComboBg, new Rect(0f, 0f, 1.0f, 1.0f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
				// Draws the 0.2 x 0.2 cell at uvCharIcon, which selects the character level from
				// the 5x5 sheet.
				Graphics.DrawTexture(new Rect(0, 0 * screenDY, rectChar.width, rectChar.height), txCharCombo, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
				GUI.EndGroup();
			}
			GUI.BeginGroup(rectCombo);
			DrawComboBackground();
			ComboNumberToImage(cntCombo);
			GUI.EndGroup();
			GUI.BeginGroup(rectGauge);
			DrawComboGauge();
			GUI.EndGroup();
			GUI.BeginGroup(rectScore);
			DrawNormalScore();
			GUI.EndGroup();
			
		}
		
		if (bMatchColor) {
			GUI.BeginGroup(rectScore);
			DrawNormalMatchScore();
			GUI.EndGroup();
			
			GUI.BeginGroup(rectPlus);
			DrawPlusMatchScore();
			GUI.EndGroup();
		}
	}
	
	private void LoadTexture()
	{
		// Awake has already run here. Only the combo-time perk switches the counter background.
		if (bSHowIcon[0]) {
			txComboNormal = (Texture)Resources.Load("PlayGame/Play_UI_ComboBG_char");
		}
		else {
			txComboNormal = (Texture)Resources.Load("PlayGame/Play_UI_ComboBG");
		}
		
		txComboBurn = new Texture[3];
		txComboBurn[0] = (Texture)Resources.Load("PlayGame/Burn_combo1");
		txComboBurn[1] = (Texture)Resources.Load("PlayGame/Burn_combo2");
		txComboBurn[2] = (Texture)Resources.Load("PlayGame/Burn_combo3");
		
		txGaugeBg = (Texture)Resources.Load("PlayGame/Play_UI_ComboGaugeBG");
		txGauge = (Texture)Resources.Load("PlayGame/Play_UI_ComboGauge");
		txCountCombo = (Texture)Resources.Load("Common/number_combo");
		txScoreCombo = (Texture)Resources.Load("Common/number_comboscore");
		txPlusCombo = (Texture)Resources.Load("Common/number_comboplus");
		txThunder = (Texture)Resources.Load("PlayGame/ComboPlus_Eff");
		
	}
	
	private void SetRect()
	{
		// As the scale grows, each box moves up. For the combo and score boxes the shift is half
		// the box height (41 of 82, 31 of 62), so they grow about their vertical centre. For
		// example, fScaleCombo 1.2 moves rectCombo up 8.2 units while its height grows by 16.4.
		float sy = (37f - (fScaleCombo - 1f) * 41f) * screenDY;
		rectChar = new Rect(0f * screenDX, sy, fScaleCombo * 120f * screenDX, fScaleCombo * 120f * screenDY);
		
		sy = (63f - (fScaleCombo - 1f) * 41f) * screenDY;
		rectCombo = new Rect(3f * screenDX, sy, fScaleCombo * 293f * screenDX, fScaleCombo * 82f * screenDY);
		
		rectGauge = new Rect(15f * screenDX, 143f * screenDY, 242f * screenDX, 23f * screenDY);
		
		sy = (178f - (fScaleScore - 1f) * 31f) * screenDY;
		rectScore = new Rect(3f * screenDX, sy, fScaleScore * 254f * screenDX, fScaleScore * 62f * screenDY);
		
		sy = (240f - (fScaleScore - 1f) * 31f) * screenDY;
		rectPlus = new Rect(3f * screenDX, sy, fScaleScore * 254f * screenDX, fScaleScore * 62f * screenDY);
		
		// The thunder box moves diagonally by fIndexThunder, which Update resets to 0 when a chain
		// ends.
		float sx = (129f - fIndexThunder) * screenDX;
		sy = (29f + fIndexThunder) * screenDY;
		rectThunder = new Rect(sx, sy, 70f * screenDX, 185f * screenDY);
	}
	
	private void SetRectForMission()
	{
		// Same centring rule as SetRect, but placed higher for the mission score and plus lines.
		float sy = (170f - (fScaleScore - 1f) * 31f) * screenDY;
		rectScore = new Rect(3f * screenDX, sy, fScaleScore * 254f * screenDX, fScaleScore * 62f * screenDY);
		
		sy = (230f - (fScaleScore - 1f) * 31f) * screenDY;
		rectPlus = new Rect(3f * screenDX, sy, fScaleScore * 254f * screenDX, fScaleScore * 62f * screenDY);
	}
	
	private void SetComboBonusFactor()
	{
		// Levels outside 1 to 6 leave every entry at 0, so they pay no milestone bonus.
		switch (gameLevel) {
		case 1:		//난이도1
			comFac[0] = 70;
			comFac[1] = 175;
			comFac[2] = 245;
			comFac[3] = 350;
			comFac[4] = 490;
			comFac[5] = 630;
			// Level 1 pays nothing at combo 30.
			comFac[6] = 0;
			comFac[7] = 840;
			comFac[8] = 1050;
			comFac[9] = 1260;
			comFac[10] = 1400;
			comFac[11] = 1750;
			comFac[12] = 1750;
			comFac[13] = 1750;
			comFac[14] = 1750;
			comFac[15] = 1750;
			comFac[16] = 2100;
			break;
		case 2:		//난이도2
			comFac[0] = 100;
			comFac[1] = 250;
			comFac[2] = 400;
			comFac[3] = 750;
			comFac[4] = 1100;
			comFac[5] = 1500;
			comFac[6] = 1800;
			comFac[7] = 1900;
			comFac[8] = 1900;
			comFac[9] = 1900;
			comFac[10] = 2100;
			comFac[11] = 2450;
			comFac[12] = 2800;
			comFac[13] = 3150;
			comFac[14] = 3500;
			comFac[15] = 3500;
			comFac[16] = 3500;
			break;
		case 3:		//난이도3
			comFac[0] = 100;
			comFac[1] = 175;
			comFac[2] = 245;
			comFac[3] = 350;
			comFac[4] = 490;
			comFac[5] = 630;
			comFac[6] = 700;
			comFac[7] = 840;
			comFac[8] = 1050;
			comFac[9] = 1260;
			comFac[10] = 1400;
			comFac[11] = 1750;
			comFac[12] = 1750;
			comFac[13] = 1750;
			comFac[14] = 1750;
			comFac[15] = 1750;
			comFac[16] = 2100;
			break;
		case 4:		//난이도4
			comFac[0] = 100;
			comFac[1] = 245;
			comFac[2] = 350;
			comFac[3] = 700;
			comFac[4] = 1050;
			comFac[5] = 1440;
			comFac[6] = 1750;
			comFac[7] = 1750;
			comFac[8] = 1750;
			comFac[9] = 1750;
			comFac[10] = 2100;
			comFac[11] = 2450;
			comFac[12] = 2800;
			comFac[13] = 3150;
			comFac[14] = 3500;
			comFac[15] = 3500;
			comFac[16] = 3500;
			break;
		case 5:		//난이도5
			comFac[0] = 100;
			comFac[1] = 175;
			comFac[2] = 245;
			comFac[3] = 315;
			comFac[4] = 455;
			comFac[5] = 595;
			comFac[6] = 630;
			comFac[7] = 770;
			comFac[8] = 910;
			comFac[9] = 1050;
			comFac[10] = 1260;
			comFac[11] = 1400;
			comFac[12] = 1400;
			comFac[13] = 1750;
			comFac[14] = 1750;
			comFac[15] = 1750;
			comFac[16] = 2100;
			break;
		case 6:		//난이도6
			comFac[0] = 70;
			comFac[1] = 175;
			comFac[2] = 245;
			comFac[3] = 315;
			comFac[4] = 455;
			comFac[5] = 595;
			comFac[6] = 630;
			comFac[7] = 770;
			comFac[8] = 910;
			comFac[9] = 1050;
			comFac[10] = 1260;
			comFac[11] = 1400;
			comFac[12] = 1400;
			comFac[13] = 1750;
			comFac[14] = 1750;
			comFac[15] = 1750;
			comFac[16] = 2100;
			break;
		default:
			break;
		}
		
		if (gameManager.instance._MyCurrentChar._using && gameManager.instance._MyCurrentChar._active) {
			if (gameManager.instance._MyCurrentChar._combobonus != 0) {
				// Each combo-bonus point adds 50 to totalComboBonus on every scored hit, through
				// SetGameScore.
				combo_Level = gameManager.instance._MyCurrentChar._combobonus * 50;
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level, 1);
			}
		}
		else {
			combo_Level = 0;
		}
	}
	
	private void CalulateBurnCount(int cnt)
	{
		// Turns the chain length into a fever-gauge fill amount, using the table picked by
		// cntBurn, and always passes the result to the UI, including 0.
		int burnCnt = 0;							//0, 2, 4, 10
		
		//필업 게이지 기준
		if (cntBurn == 0) {
			switch (cnt) {
			case 9:
				burnCnt = 2;
				break;
			case 10:
				burnCnt = 2;
				break;
			case 11:
				burnCnt = 2;
				break;
			case 12:
				burnCnt = 4;
				break;
			case 13:
				burnCnt = 4;
				break;
			default:
				// Cases 12 and 13 are caught above, so this branch gives 10 only from 14 up.
				if (cnt >= 12) {
					burnCnt = 10;
				} else {
					burnCnt = 0;
				}
				break;
			}
		}
		//필업 게이지 기준
		else if (cntBurn == 1) {
			switch (cnt) {
			case 15:
				burnCnt = 2;
				break;
			case 16:
				burnCnt = 2;
				break;
			case 17:
				burnCnt = 2;
				break;
			case 18:
				burnCnt = 4;
				break;
			case 19:
				burnCnt = 4;
				break;
			default:
				if (cnt >= 18) {
					burnCnt = 10;
				} else {
					burnCnt = 0;
				}
				break;
			}
		}
		else if (cntBurn == 2) {
			switch (cnt) {
			case 40:
				burnCnt = 2;
				break;
			case 41:
				burnCnt = 2;
				break;
			case 42:
				burnCnt = 2;
				break;
			case 43:
				burnCnt = 4;
				break;
			case 44:
				burnCnt = 4;
				break;
			case 45:
				burnCnt = 4;
				break;
			case 46:
				burnCnt = 4;
				break;
			case 47:
				burnCnt = 4;
				break;
			}
		}
		if (gameLevel == 1 || gameLevel == 3) {
			_UICamera.GetComponent<Script_Play_Net_UI>().FillGaugeFever(burnCnt);
		}
		else {
			_UICamera.GetComponent<Script_Play_Net_UI24>().FillGaugeFever(burnCnt);
		}
	}
	
	/// <summary>
	/// Base points for one hit. A num of 2 doubles the points. Fruit uses the level's base value;
	/// guests use the guest base times fGuestTime. Levels with no guest base (1, 2, 6 and others)
	/// pay 0 per guest.
	/// </summary>
	private void SetDefaultScore(int num, bool bfruit)
	{
		int nOrig = 0;
		int nOrigGuest = 0;
		float nFactorM = 0f;
		int r = 0;
		
		if (num == 2) {
			nFactorM = 2.0f;
		}
		else {
			nFactorM = 1.0f;
		}
		
		switch (gameLevel) {
		case 1:
			nOrig = 500;
			break;
		case 2:
			nOrig = 620;
			break;
		case 3:
			nOrig = 300;
			nOrigGuest = 700;
			break;
		case 4:
			nOrig = 450;
			nOrigGuest = 800;
			break;
		case 5:
			nOrig = 220;
			nOrigGuest = 570;
			break;
		case 6:
			nOrig = 450;
			break;
		default:
			nOrig = 450;
			break;
			
		}
		
		// Worked example for a guest on level 3 with fGuestTime 1.2, bAddTime on and num 2: 700 x
		// 1.2 = 840, then 840 x 1.5 = 1260, then 1260 x 2 = 2520.
		if (bfruit) {
			cntTotal_fruit += num;
			r = nOrig;
			if (bAddTime) {
				r = (int)(1.5f * r);
			}
			scoreTotal_fruit += (int)(nFactorM * r);
			
		}
		else {
			// The guest count goes up by one even when num is 2, while the fruit count goes up by
			// num.
			cntTotal_guest++;
			r = (int)(nOrigGuest * fGuestTime);
			if (bAddTime) {
				r = (int)(1.5f * r);
			}
			scoreTotal_guest += (int)(nFactorM * r);
		}
		if (bBurnMode) {			//디폴트 스코어
			// During a fever, each hit adds 10 to the burn bonus, but only from the second fever
			// on.
			if (cntTotalBurn > 1) {
				score_BurnBonus += 10;
			}
		}
		// BonusPoint is overwritten here, so the drawn number restarts on every hit before
		// SetGameScore adds any milestone to it.
		BonusPoint = (int)(nFactorM * r);
		Scorenow += (int)(nFactorM * r);
	}
	
	private void SetGameScore(int combo)
	{
		// Bonuses pay only when cntCombo exactly equals a milestone. Because a hit can add 2, a
		// chain that goes from 4 to 6 skips the combo-5 bonus. For example, level 2 at combo 20
		// pays comFac[4] = 1100.
		if (combo == 1) {
			Scorenow += comFac[0];
			BonusPoint += comFac[0];
			score_Combo += comFac[0];
		}
		if (combo == 5) {
			Scorenow += comFac[1];
			BonusPoint += comFac[1];
			score_Combo += comFac[1];
		}
		if (combo == 10) {
			Scorenow += comFac[2];
			BonusPoint += comFac[2];
			score_Combo += comFac[2];
		}
		if (combo == 15) {
			Scorenow += comFac[3];
			BonusPoint += comFac[3];
			score_Combo += comFac[3];
		}
		if (combo == 20) {
			Scorenow += comFac[4];
			BonusPoint += comFac[4];
			score_Combo += comFac[4];
		}
		if (combo == 25) {
			Scorenow += comFac[5];
			BonusPoint += comFac[5];
			score_Combo += comFac[5];
		}
		if (combo == 30) {
			Scorenow += comFac[6];
			BonusPoint += comFac[6];
			score_Combo += comFac[6];
		}
		if (combo == 35) {
			Scorenow += comFac[7];
			BonusPoint += comFac[7];
			score_Combo += comFac[7];
		}
		if (combo == 40) {
			Scorenow += comFac[8];
			BonusPoint += comFac[8];
			score_Combo += comFac[8];
		}
		if (combo == 45) {
			Scorenow += comFac[9];
			BonusPoint += comFac[9];
			score_Combo += comFac[9];
		}
		if (combo == 50) {
			Scorenow += comFac[10];
			BonusPoint += comFac[10];
			score_Combo += comFac[10];
		}
		if (combo == 55) {
			Scorenow += comFac[11];
			BonusPoint += comFac[11];
			score_Combo += comFac[11];
		}
		if (combo == 60) {
			Scorenow += comFac[12];
			BonusPoint += comFac[12];
			score_Combo += comFac[12];
		}
		if (combo == 65) {
			Scorenow += comFac[13];
			BonusPoint += comFac[13];
			score_Combo += comFac[13];
		}
		if (combo == 70) {
			Scorenow += comFac[14];
			BonusPoint += comFac[14];
			score_Combo += comFac[14];
		}
		if (combo == 75) {
			Scorenow += comFac[15];
			BonusPoint += comFac[15];
			score_Combo += comFac[15];
		}
		if (combo >= 80 && combo % 5 == 0) {
			Scorenow += comFac[16];
			BonusPoint += comFac[16];
			score_Combo += comFac[16];
		}
		// The character perk bonus is added on every call, whether or not a milestone paid.
		totalComboBonus += combo_Level;
	}
	
	private void CalculateBonusPoint()
	{
		int comboStopBonus = 0;
		int fruit_Over = 0;
		int guest_Over = 0;
		// A bonus per started chain, paid only when more than one chain started. For example, on
		// level 1 with 3 chains, 1300 x 3 = 3900.
		switch (gameLevel) {
		case 1:
			if (cntComboStop > 1) {
				comboStopBonus = 1300 * cntComboStop;
			}
			break;
		case 2:
			if (cntComboStop > 1) {
				comboStopBonus = 1500 * cntComboStop;
			}
			break;
		case 3:
			if (cntComboStop > 1) {
				comboStopBonus = 1300 * cntComboStop;
			}
			break;
		case 4:
			if (cntComboStop > 1) {
				comboStopBonus = 1500 * cntComboStop;
			}
			break;
		case 5:
			if (cntComboStop > 1) {
				comboStopBonus = 1000 * cntComboStop;
			}
			break;
		case 6:
			if (cntComboStop > 1) {
				comboStopBonus = 1000 * cntComboStop;
			}
			break;
			
		default:
			break;
		}
		
		// Over 35 fruit, pays the count minus 33, so 36 fruit give 3 and 40 give 7. Guests pay the
		// count minus 14 once above 16.
		if (cntTotal_fruit > 35) {
			fruit_Over = (cntTotal_fruit - 33);
		}
		
		if (cntTotal_guest > 16) {
			guest_Over = (cntTotal_guest - 14);
		}
		
		// score_Mission may already hold 2000 per broken ice from SetComboForBreakIce.
		score_Mission += comboStopBonus + fruit_Over + guest_Over + score_BurnBonus;
	}
	
	public void SetCombo(int num, bool bref)
	{
		// Scores and reports the hit before the chain logic runs, so hits that only arm the chain
		// still score and are sent.
		SetDefaultScore(num, bref);
		
		if (bref) {
			sendScore_Fruit++;
		} else {
			sendScore_Guest++;
		}

		connPlay.SendMyScore(sendScore_Fruit, sendScore_Guest);
		if (gameLevel == 1 || gameLevel == 3) {
			_UICamera.GetComponent<Script_Play_Net_UI>().RecieveGamerCount(sendScore_Fruit, sendScore_Guest);
		}
		else {
			_UICamera.GetComponent<Script_Play_Net_UI24>().RecieveGamerCount(sendScore_Fruit, sendScore_Guest);
		}

		// Until a chain is live, the first two hits only record times. The third hit starts the
		// chain only if it falls within 2.5 s of the first. Otherwise the window slides forward by
		// one hit. For example, hits at 0, 1 and 3 s slide the window to [1, 3]; a hit at 3.2 s is
		// then 2.2 s after the window start and starts the chain.
		tempCntCombo += num;
		if (cntCombo == 0) {
			// A num of 2 can move tempCntCombo past 3 (for example from 2 to 4). Then no branch
			// matches, and the chain starts without the time check and without a cntComboStop
			// count.
			if (tempCntCombo == 1) {
				startCombo[0] = Time.time;
				return;
			}
			else if (tempCntCombo == 2) {
				startCombo[1] = Time.time;
				return;
			}
			else if (tempCntCombo == 3) {
				startCombo[2] = Time.time;
				float f = (startCombo[2] - startCombo[0]);
				if (f > 2.5f) {
					startCombo[0] = startCombo[1];
					startCombo[1] = startCombo[2];
					tempCntCombo = 2;
					return;
				}
				cntComboStop++;
			}
		}
		// A chain that just started begins counting at num, not at 3.
		cntCombo += num;
		nBurnCombo += num;
		if (cntCombo > cntMAXCombo) {
			cntMAXCombo = cntCombo;
		}
		if (!bBurnMode) {
			CalulateBurnCount(nBurnCombo);
		}
		SetGameScore(cntCombo);
		// Notifies NetComp once, when the chain hits exactly 55.
		if (cntCombo == 55) {
			GameObject.Find("NetComp").GetComponent<Script_Play_NetCompetition>().SetPineAppleForCombo();
		}
		// A guest hit sets the elapsed time back by 0.7 s. Update recomputes the gauge from
		// fTimeFlow, so with a 1.9 s gauge this adds about 0.37 of a gauge. A fruit hit refills
		// the gauge completely.
		if (!bref) {
			comboTimeflow += 0.7f;
			if (comboTimeflow > 1.0f) {
				comboTimeflow = 1.0f;
			}
			fTimeFlow -= 0.7f;
			if (fTimeFlow < 0f) {
				fTimeFlow = 0f;
			}
		}
		else {
			comboTimeflow = 1.0f;
			fTimeFlow = 0f;
		}
		bReflesh = true;
		OKscale = 0;
		fScaleCombo = 1.0f;
		
		// The pans are started only on the first hits of a chain (count 1 or 2), so later hits
		// don't restart them.
		if (cntCombo <= 2) {
			if (gameLevel == 1 || gameLevel == 3) {
				obj3Pan1.StartComboTime();
				obj3Pan2.StartComboTime();
				obj3Pan3.StartComboTime();
			}
			else {
				obj4Pan1.StartComboTime();
				obj4Pan2.StartComboTime();
				obj4Pan3.StartComboTime();
				obj4Pan4.StartComboTime();
			}
		}
	}
	
	public void SetComboForBreakIce(int num, bool bref, bool bbreak)
	{
		// Follows SetCombo step for step. It also adds 2000 to the mission bonus when bbreak is
		// set, but it doesn't count cntComboStop and doesn't send the combo-55 notification.
		SetDefaultScore(num, bref);
		if (bref) {
			sendScore_Fruit++;
		} else {
			sendScore_Guest++;
		}
		connPlay.SendMyScore(sendScore_Fruit, sendScore_Guest);
		if (gameLevel == 1 || gameLevel == 3) {
			_UICamera.GetComponent<Script_Play_Net_UI>().RecieveGamerCount(sendScore_Fruit, sendScore_Guest);
		}
		else {
			_UICamera.GetComponent<Script_Play_Net_UI24>().RecieveGamerCount(sendScore_Fruit, sendScore_Guest);
		}

		if (bbreak) {
			score_Mission += 2000;
		}
		tempCntCombo += num;
		if (cntCombo == 0) {
			if (tempCntCombo == 1) {
				startCombo[0] = Time.time;
				return;
			}
			else if (tempCntCombo == 2) {
				startCombo[1] = Time.time;
				return;
			}
			else if (tempCntCombo == 3) {
				startCombo[2] = Time.time;
				float f = (startCombo[2] - startCombo[0]);
				if (f > 2.5f) {
					startCombo[0] = startCombo[1];
					startCombo[1] = startCombo[2];
					tempCntCombo = 2;
					return;
				}
			}
		}
		cntCombo += num;
		nBurnCombo += num;
		if (cntCombo > cntMAXCombo) {
			cntMAXCombo = cntCombo;
		}
		if (!bBurnMode) {
			CalulateBurnCount(nBurnCombo);
		}
		SetGameScore(cntCombo);
		if (!bref) {
			comboTimeflow += 0.7f;
			if (comboTimeflow > 1.0f) {
				comboTimeflow = 1.0f;
			}
			fTimeFlow -= 0.7f;
			if (fTimeFlow < 0f) {
				fTimeFlow = 0f;
			}
		}
		else {
			comboTimeflow = 1.0f;
			fTimeFlow = 0f;
		}
		bReflesh = true;
		OKscale = 0;
		fScaleCombo = 1.0f;
		
		if (cntCombo <= 2) {
			if (gameLevel == 1 || gameLevel == 3) {
				obj3Pan1.StartComboTime();
				obj3Pan2.StartComboTime();
				obj3Pan3.StartComboTime();
			}
			else {
				obj4Pan1.StartComboTime();
				obj4Pan2.StartComboTime();
				obj4Pan3.StartComboTime();
				obj4Pan4.StartComboTime();
			}
		}
	}
	
	public void SetComboForGuestTime(int num, int ntime, bool bref)
	{
		// Maps the ntime band to a guest score multiplier. For example, 87 gives 1.2 and 59 or
		// less gives 0.7. The value persists for later guest hits that come through SetCombo.
		if (ntime > 89) {
			fGuestTime = 1.3f;
		}
		else if (ntime > 84 && ntime < 90) {
			fGuestTime = 1.2f;
		}
		else if (ntime > 79 && ntime < 85) {
			fGuestTime = 1.1f;
		}
		else if (ntime > 74 && ntime < 80) {
			fGuestTime = 1.0f;
		}
		else if (ntime > 69 && ntime < 75) {
			fGuestTime = 0.9f;
		}
		else if (ntime > 59 && ntime < 70) {
			fGuestTime = 0.8f;
		}
		else {
			fGuestTime = 0.7f;
		}
		SetCombo(num, bref);
	}
	
	public void SetTimeUseItem()
	{
		// The item has no effect unless a chain is live.
		if (!bReflesh) {
			return;
		}
		// The item tops up the gauge and winds fTimeFlow back to match, so the next Update
		// keeps the added time.
		comboTimeflow += 0.8f;
		if (comboTimeflow > 1.0f) {
			comboTimeflow = 1.0f;
		}
		// For example, with the gauge at 0.1 and a 1.9 s gauge, the gauge becomes 0.9 and
		// fTimeFlow becomes 0.1 x 1.9 = 0.19 s.
		fTimeFlow = (1.0f - comboTimeflow) / comboTimefactor;
	}
	
	public void SetBurnningMode(bool bFever)
	{
		// Turning fever on counts it and selects the third threshold table. While fever is on,
		// SetCombo skips gauge filling. Turning it off leaves cntBurn at 2 until Update ends the
		// chain.
		if (bFever) {
			cntTotalBurn++;
			cntBurn = 2;
		}
		bBurnMode = bFever;
	}
	
	public void LastAddTime(bool bOn)
	{
		// Switches the 1.5 times base-score boost in SetDefaultScore on or off.
		bAddTime = bOn;
	}
	
	public void SuccessMission(int timerFrame)
	{
		// A full match uses up three partial matches and moves the pending partial score into the
		// full-match total.
		cntPartMatch -= 3;
		cntMissionSuccess++;
		scoreFullMatch += scorePartMatch;
		scorePartMatch = 0;
	}
	
	public void MatchColorMission(int cnt, int timerFrame)
	{
		// The tier cnt (0 to 2) sets the base points. The progressive bonus is base x 0.2 x
		// successes on level 7, or base x 0.15 x successes otherwise. timerFrame 0 adds 30 percent
		// of base and timerFrame 1 adds 15 percent. For example, level 7, tier 1, 2 successes and
		// timerFrame 0 gives 4500 + (1800 + 1350). Any other cnt scores nothing.
		if (gameLevel == 7) {
			switch (cnt) {
			case 0:
				nowScoreBonus = (int)(2500f * (cntMissionSuccess * 0.2f));
				scoreAddMatchBonus += (int)(2500f * (cntMissionSuccess * 0.2f));
				
				if (timerFrame == 0) {	//골드
					scoreGoldenBonus += 750;
					nowScoreBonus += 750;
				}
				else if (timerFrame == 1) {		//실버
					scoreSilverBonus += 375;
					nowScoreBonus += 375;
				}
				nowScoreNormal = 2500;
				scorePartMatch += 2500;
				cntPartMatch++;
				break;
			case 1:
				nowScoreBonus = (int)(4500f * (cntMissionSuccess * 0.2f));
				scoreAddMatchBonus += (int)(4500f * (cntMissionSuccess * 0.2f));
				
				if (timerFrame == 0) {	//골드
					scoreGoldenBonus += 1350;
					nowScoreBonus += 1350;
				}
				else if (timerFrame == 1) {		//실버
					scoreSilverBonus += 675;
					nowScoreBonus += 675;
				}
				nowScoreNormal = 4500;
				scorePartMatch += 4500;
				cntPartMatch++;
				break;
			case 2:
				nowScoreBonus = (int)(8500f * (cntMissionSuccess * 0.2f));
				scoreAddMatchBonus += (int)(8500f * (cntMissionSuccess * 0.2f));
				
				if (timerFrame == 0) {	//골드
					scoreGoldenBonus += 2550;
					nowScoreBonus += 2550;
				}
				else if (timerFrame == 1) {		//실버
					scoreSilverBonus += 1275;
					nowScoreBonus += 1275;
				}
				nowScoreNormal = 8500;
				scorePartMatch += 8500;
				cntPartMatch++;
				break;
			default:
				break;
			}
		}
		else {
			switch (cnt) {
			case 0:
				nowScoreBonus = (int)(1500f * (cntMissionSuccess * 0.15f));
				scoreAddMatchBonus += (int)(1500f * (cntMissionSuccess * 0.15f));
				
				if (timerFrame == 0) {	//골드
					scoreGoldenBonus += 450;
					nowScoreBonus += 450;
				}
				else if (timerFrame == 1) {		//실버
					scoreSilverBonus += 225;
					nowScoreBonus += 225;
				}
				nowScoreNormal = 1500;
				scorePartMatch += 1500;
				cntPartMatch++;
				break;
			case 1:
				nowScoreBonus = (int)(3500f * (cntMissionSuccess * 0.15f));
				scoreAddMatchBonus += (int)(3500f * (cntMissionSuccess * 0.15f));
				
				if (timerFrame == 0) {	//골드
					scoreGoldenBonus += 1050;
					nowScoreBonus += 1050;
				}
				else if (timerFrame == 1) {		//실버
					scoreSilverBonus += 525;
					nowScoreBonus += 525;
				}
				nowScoreNormal = 3500;
				scorePartMatch += 3500;
				cntPartMatch++;
				break;
			case 2:
				nowScoreBonus = (int)(7000f * (cntMissionSuccess * 0.15f));
				scoreAddMatchBonus += (int)(7000f * (cntMissionSuccess * 0.15f));
				
				if (timerFrame == 0) {	//골드
					scoreGoldenBonus += 2100;
					nowScoreBonus += 2100;
				}
				else if (timerFrame == 1) {		//실버
					scoreSilverBonus += 1050;
					nowScoreBonus += 1050;
				}
				nowScoreNormal = 7000;
				scorePartMatch += 7000;
				cntPartMatch++;
				break;
			default:
				break;
			}
		}
		// Starts the match pulse and sends the success and partial counts in place of fruit and
		// guest counts.
		bMatchColor = true;
		connPlay.SendMyScore(cntMissionSuccess, cntPartMatch);
		// Level 8 reports through Script_Play_Net_UI; any other level goes through
		// Script_Play_Net_UI24.
		if (gameLevel == 8) {
			_UICamera.GetComponent<Script_Play_Net_UI>().RecieveGamerCount(cntMissionSuccess, cntPartMatch);
		}
		else {
			_UICamera.GetComponent<Script_Play_Net_UI24>().RecieveGamerCount(cntMissionSuccess, cntPartMatch);
		}		
	}
	
	public void MissMatchMission(int cnt)
	{
		// A miss banks the pending partial score into scorePartMatchEnd, which EndGame pays out.
		scorePartMatchEnd += scorePartMatch;
		scorePartMatch = 0;
		bMatchColor = false;
	}
	
	public void EndGame()
	{
		bReflesh = false;
		// Clears the chain flag so nothing more is drawn, then settles the extra bonuses before
		// totalling.
		CalculateBonusPoint();
		if (gameLevel == 7 || gameLevel == 8) {
			// The mission score is the gold, silver and progressive bonuses plus the full-match
			// and banked partial-match scores.
			int nmultipleBonus = scoreGoldenBonus + scoreSilverBonus + scoreAddMatchBonus;
			gameManager.instance._nowGamePlusCharBonus = 0;
			gameManager.instance._nowGameComboScore = 0;
			gameManager.instance._nowGameCombo = 0;
			gameManager.instance._nowGameComboStop = 0;
			gameManager.instance._nowGamwMissionGolden = scoreGoldenBonus;
			gameManager.instance._nowGameMissionSilver = scoreSilverBonus;
			gameManager.instance._nowGameMissionAddBonus = scoreAddMatchBonus;
			gameManager.instance._nowGameFruits = cntMissionSuccess;
			gameManager.instance._nowGameFruitsScore = scoreFullMatch;
			gameManager.instance._nowGameServing = cntPartMatch;
			gameManager.instance._nowGameServingScore = scorePartMatchEnd;
			gameManager.instance._nowGameExtraBonus = 0;
			gameManager.instance._nowGameTotalBonus = nmultipleBonus;
			gameManager.instance._nowGameScore = (nmultipleBonus + scoreFullMatch + scorePartMatchEnd);
			
			connPlay.SendMyFinishScoreForMission((int)scoreFullMatch, (int)scorePartMatchEnd, (int)scoreGoldenBonus, (int)scoreSilverBonus, (int)scoreAddMatchBonus, (int)nmultipleBonus, (int)gameManager.instance._nowGameScore);
		}
		else {
			// The final score is the total bonus plus the fruit and guest totals. For example,
			// combo 3000, extra 3900 and perk 500 give a bonus of 7400.
			int totalBonus = score_Combo + score_Mission + totalComboBonus;
			int comboSC = score_Combo + totalComboBonus;
			gameManager.instance._nowGamePlusCharBonus = totalComboBonus;
			gameManager.instance._nowGameComboScore = score_Combo + totalComboBonus;
			gameManager.instance._nowGameCombo = cntMAXCombo;
			gameManager.instance._nowGameComboStop = cntComboStop;
			gameManager.instance._nowGameFruitsScore = scoreTotal_fruit;
			gameManager.instance._nowGameServingScore = scoreTotal_guest;
			gameManager.instance._nowGameExtraBonus = score_Mission;
			gameManager.instance._nowGameTotalBonus = totalBonus;
			gameManager.instance._nowGameScore = (totalBonus + scoreTotal_guest + scoreTotal_fruit);
			int totalSC = totalBonus + scoreTotal_fruit + scoreTotal_guest;
			connPlay.SendMyFinishScore(scoreTotal_fruit, scoreTotal_guest, cntComboStop, cntMAXCombo, comboSC, totalBonus, score_Mission, totalSC, 0); 
		}
		connPlay.EndGame();
	}
	
	private void DrawComboGauge()
	{
		Graphics.DrawTexture(new Rect(0f, 0f, rectGauge.width, rectGauge.height), txGaugeBg);
		// The width and the texture's u range both scale by comboTimeflow, so the fill is cropped
		// rather than squeezed.
		Graphics.DrawTexture(new Rect(0f, 0f , comboTimeflow * rectGauge.width, rectGauge.height), txGauge, new Rect(0f, 0f, comboTimeflow, 1.0f), 0, 0, 0, 0);
	}
	
	private void DrawComboBackground()
	{
		if (bBurnMode) {
			// fIndexBurn grows by fTimeFlow on every OnGUI call, and its whole part mod 3 picks
			// the frame. The flicker speeds up as the refill ages and freezes after a fruit refill
			// sets fTimeFlow to 0.
			fIndexBurn += fTimeFlow;
			int i = (int)fIndexBurn % 3;
			Graphics.DrawTexture(new Rect(0f, 0f, rectCombo.width, rectCombo.height), txComboBurn[i], new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
		}
		else {
			Graphics.DrawTexture(new Rect(0f, 0f, rectCombo.width, rectCombo.height), txComboNormal, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
		}
	}
	
	private void DrawNormalMatchScore()
	{
		// Draws digits right to left from x 240, one 40-unit slot each. Every fourth slot draws
		// sheet cell 10 of 12 without using up a digit. After the last digit, cell 11 is drawn one
		// slot further left. For example, 4500 gives 0, 0, 5, cell 10, 4, then cell 11 at 200 - 40
		// x 5.
		int tempScore = nowScoreNormal;
		int num = tempScore % 10;
		int t = 0;
		float x,y;
		// A value of 0 draws only the final cell 11.
		while (tempScore != 0) {
			t++;
			if (t % 4 == 0) {
				x = (240f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX; 
				y = 0f - (fScaleScore - 1f) * 31f * screenDY;
				Graphics.DrawTexture(new Rect(x , y, fScaleScore * 42f * screenDX, fScaleScore * 61f * screenDY), txScoreCombo, new Rect(0.8333333f, 0f, .083333336f, 1.0f), 0, 0, 0, 0);
			}
			else {
				x = (240f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX; 
				y = 0f - (fScaleScore - 1f) * 31f * screenDY;
				Graphics.DrawTexture(new Rect(x , y, fScaleScore * 42f * screenDX, fScaleScore * 61f * screenDY), txScoreCombo, new Rect(num / 12f, 0f, .083333336f, 1.0f), 0, 0, 0, 0);
				tempScore = (int)(tempScore * 0.1f);
				num = tempScore % 10;
			}
		}
		x = (200f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX;
		y = 0f - (fScaleScore - 1f) * 31f * screenDY;
		Graphics.DrawTexture(new Rect(x , y, fScaleScore * 42f * screenDX, fScaleScore * 61f * screenDY), txScoreCombo, new Rect(11f/12f, 0f, .083333336f, 1.0f), 0, 0, 0, 0);
	}
	
	private void DrawPlusMatchScore()
	{
		// Same layout as DrawNormalMatchScore on a 14-cell sheet: cell 10 every fourth slot and
		// cell 11 last. With no bonus it draws nothing.
		if (nowScoreBonus == 0) {
			return;
		}
		int tempScore = nowScoreBonus;
		int num = tempScore % 10;
		int t = 0;
		float x,y;
		while (tempScore != 0) {
			t++;
			if (t % 4 == 0) {
				x = (240f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX; 
				y = 0f - (fScaleScore - 1f) * 31f * screenDY;
				Graphics.DrawTexture(new Rect(x , y, fScaleScore * 45f * screenDX, fScaleScore * 66f * screenDY), txPlusCombo, new Rect(5f/7f, 0, 1f/14f, 1f), 0, 0, 0, 0);
			}
			else {
				x = (240f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX;
				y = 0f - (fScaleScore - 1f) * 31f * screenDY;
				Graphics.DrawTexture(new Rect(x, y, fScaleScore * 45f * screenDX, fScaleScore * 66f * screenDY), txPlusCombo, new Rect(num / 14f, 0f, 1f/14f, 1f), 0, 0, 0, 0);
				tempScore = (int)(tempScore * 0.1f);
				num = tempScore % 10;
			}
		}
		x = (200f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX; 
		y = 0f - (fScaleScore - 1f) * 31f * screenDY;
		Graphics.DrawTexture(new Rect(x, y, fScaleScore * 45f * screenDX, fScaleScore * 66f * screenDY), txPlusCombo, new Rect(11f/14f, 0f, 1f/14f, 1f), 0, 0, 0, 0);
	}
	private void DrawNormalScore()
	{
		// Same digit layout as DrawNormalMatchScore, but it shows the latest hit's points and
		// fades with the gauge.
		int tempScore = BonusPoint;
		int num = tempScore % 10;
		int t = 0;
		float x,y;
		while (tempScore != 0) {
			t++;
			if (t % 4 == 0) {
				x = (240f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX; 
				y = 0f - (fScaleScore - 1f) * 31f * screenDY;
				Graphics.DrawTexture(new Rect(x , y, fScaleScore * 42f * screenDX, fScaleScore * 61f * screenDY), txScoreCombo, new Rect(0.8333333f, 0f, .083333336f, 1.0f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
			}
			else {
				x = (240f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX; 
				y = 0f - (fScaleScore - 1f) * 31f * screenDY;
				Graphics.DrawTexture(new Rect(x , y, fScaleScore * 42f * screenDX, fScaleScore * 61f * screenDY), txScoreCombo, new Rect(num / 12f, 0f, .083333336f, 1.0f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
				tempScore = (int)(tempScore * 0.1f);
				num = tempScore % 10;
			}
		}
		x = (200f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX;
		y = 0f - (fScaleScore - 1f) * 31f * screenDY;
		Graphics.DrawTexture(new Rect(x , y, fScaleScore * 42f * screenDX, fScaleScore * 61f * screenDY), txScoreCombo, new Rect(11f/12f, 0f, .083333336f, 1.0f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
		
		if (bSHowIcon[1]) {
			// The perk icon sits 10 units left of the final cell.
			Graphics.DrawTexture(new Rect(x - 10f * screenDX, y, fScaleScore * 60f * screenDX, fScaleScore * 60f * screenDY), txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
		}
	}
	
	private void DrawPlusScore()
	{
		// Draws a fixed per-level number: 25, 30, 30, 30, 25 or 20 for levels 1 to 6, and 20
		// otherwise. For example, 25 draws 5 in slot 1, 2 in slot 2, and cell 11 at 200 - 80.
		int nBonus = 0;
		
		if (gameLevel == 1) {
			nBonus += 25;
		}
		else if (gameLevel == 2) {
			nBonus += 30;
		}
		else if (gameLevel == 3) {
			nBonus += 30;
		}
		else if (gameLevel == 4) {
			nBonus += 30;
		}
		else if (gameLevel == 5) {
			nBonus += 25;
		}
		else if (gameLevel == 6) {
			nBonus += 20;
		}
		else {
			nBonus += 20;
		}
		int num = nBonus % 10;
		int t = 0;
		float x,y;
		while (nBonus != 0) {
			t++;
			if (t % 4 == 0) {
				x = (240f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX; 
				y = 0f - (fScaleScore - 1f) * 31f * screenDY;
				Graphics.DrawTexture(new Rect(x , y, fScaleScore * 45f * screenDX, fScaleScore * 66f * screenDY), txPlusCombo, new Rect(5f/7f, 0, 1f/14f, 1f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
			}
			else {
				x = (240f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX;
				y = 0f - (fScaleScore - 1f) * 31f * screenDY;
				Graphics.DrawTexture(new Rect(x, y, fScaleScore * 45f * screenDX, fScaleScore * 66f * screenDY), txPlusCombo, new Rect(num / 14f, 0f, 1f/14f, 1f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
				nBonus = (int)(nBonus * 0.1f);
				num = nBonus % 10;
			}
		}
		x = (200f - 40f * fScaleScore *t - (fScaleScore - 1f) * 21f) * screenDX; 
		y = 0f - (fScaleScore - 1f) * 31f * screenDY;
		Graphics.DrawTexture(new Rect(x, y, fScaleScore * 45f * screenDX, fScaleScore * 66f * screenDY), txPlusCombo, new Rect(11f/14f, 0f, 1f/14f, 1f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
	}
	
	private void DrawThunderEffect()
	{
		// Draws the whole thunder texture at the group origin, faded with the gauge.
		Graphics.DrawTexture(new Rect(0, 0, rectThunder.width, rectThunder.height), txThunder, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0,new Color(.5f, .5f, .5f, comboTimeflow));
	}
	
	private void ComboNumberToImage(int num)
	{
		// Draws digits right to left on a 10-cell sheet, with no separators, starting at x 222 and
		// stepping 48 units. For example, 123 at scale 1 puts 3 at 222, 2 at 174 and 1 at 126. A
		// value of 0 draws nothing.
		int tempNum = num;
		int nNum = tempNum % 10;
		int t = 0;
		float x;
		float y;
		while (tempNum != 0) {
			x = (222f - 48f * fScaleCombo * t - (fScaleCombo - 1f) * 25f) * screenDX;
			y = (12f - (fScaleCombo - 1f) * 62f) * screenDY;
			Graphics.DrawTexture(new Rect(x, y, fScaleCombo * 50f * screenDX, fScaleCombo * 62f * screenDY), txCountCombo, new Rect(nNum / 10f, 0f, 0.1f, 1f), 0, 0, 0, 0, new Color(.5f, .5f, .5f, comboTimeflow));
			tempNum = (int)(tempNum * 0.1f);
			nNum = tempNum % 10;
			t++;
		}
	}

	void LoadCharacterIcon(string name, int lv, int which)
	{
		// which 0 loads the backdrop and the character image for the counter; which 1 loads the
		// icon sheet for the score line. Types "1" to "4" and "101" to "104" map onto the same
		// four assets, and any other type leaves the texture null.
		if (which == 0) {
			txCharComboBg = (Texture)Resources.Load("PlayGame/bg_smallchar");
			switch (name) {
			case "1": txCharCombo = (Texture)Resources.Load("Character/char_orange"); break;
			case "2": txCharCombo = (Texture)Resources.Load("Character/char_berry"); break;
			case "3": txCharCombo = (Texture)Resources.Load("Character/char_bb"); break;
			case "4": txCharCombo = (Texture)Resources.Load("Character/char_kiwi"); break;
			case "101": txCharCombo = (Texture)Resources.Load("Character/char_orange"); break;
			case "102": txCharCombo = (Texture)Resources.Load("Character/char_berry"); break;
			case "103": txCharCombo = (Texture)Resources.Load("Character/char_bb"); break;
			case "104": txCharCombo = (Texture)Resources.Load("Character/char_kiwi"); break;
			default: txCharCombo = null; break;
			}
		}
		else {
			switch (name) {
			case "1": txCharIcon = (Texture)Resources.Load("Character/char_icon_orange5x5"); break;
			case "2": txCharIcon = (Texture)Resources.Load("Character/char_icon_berry5x5"); break;
			case "3": txCharIcon = (Texture)Resources.Load("Character/char_icon_bb5x5"); break;
			case "4": txCharIcon = (Texture)Resources.Load("Character/char_icon_kiwi5x5"); break;
			case "101": txCharIcon = (Texture)Resources.Load("Character/char_icon_orange5x5"); break;
			case "102": txCharIcon = (Texture)Resources.Load("Character/char_icon_berry5x5"); break;
			case "103": txCharIcon = (Texture)Resources.Load("Character/char_icon_bb5x5"); break;
			case "104": txCharIcon = (Texture)Resources.Load("Character/char_icon_kiwi5x5"); break;
			default: txCharIcon = null; break;
			}
		}
		// The flag is set even when the texture is null.
		bSHowIcon[which] = true;
		// The level picks a cell in a 5x5 grid, with integer division for the row. For example, lv
		// 7 gives column (6 % 5) / 5 = 0.2 and row (6 / 5) / 5 = 0.2.
		float lvx = ((lv-1) % 5) / (5.0f);
		float lvy = ((lv-1) / 5) / (5.0f);
		uvCharIcon = new Vector2(lvx, lvy);
	}
}
