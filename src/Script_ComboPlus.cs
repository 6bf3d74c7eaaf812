/*
 * Runs the combo chain, the combo gauge and most of the scoring for one single-player round, and
 * draws the combo UI through OnGUI. Awake reads the level and current character from gameManager,
 * turns the gauge's drain time into a per-second rate and finds the UI camera and the three or
 * four pan scripts; Start must follow it, because LoadTexture checks a character flag that Awake
 * may set. Each scored item calls SetCombo, SetComboForGuestTime or SetComboForBreakIce, which add
 * the base score, open or extend a chain, feed the fever gauge, add milestone bonuses and refill
 * the gauge. Update drains the gauge from fTimeFlow, animates the pulse and thunder effects, and
 * resets the chain when the gauge runs out. Levels 7 and 8 score through MatchColorMission,
 * SuccessMission and MissMatchMission instead. EndGame adds the end-of-round bonuses, writes every
 * total into gameManager and calls ConnectServer.
 */
using UnityEngine;

public class Script_ComboPlus : MonoBehaviour
{

    // 콤보 배경
    private Texture txComboNormal;// 노멀
    /// <summary>
    /// Three burning frames, picked in turn by DrawComboBackground while bBurnMode is set.
    /// </summary>
    private Texture[] txComboBurn;// 버닝
    // 게이지
    private Texture txGaugeBg;
    private Texture txGauge;
    // 콤보 카운터
    private Texture txCountCombo;
    private Texture txScoreCombo;
    private Texture txPlusCombo;
    private Texture txThunder;

    /// <summary>
    /// screenDX and screenDY scale a 960-unit-wide layout to the screen. Both come from
    /// Screen.width, so they are equal: a 1920-pixel-wide screen gives 2.0 for each.
    /// </summary>
    private float screenDX;
    private float screenDY;

    /// <summary>
    /// gameLevel picks the stage rules: score tables, the three-pan (1, 3, 8) or four-pan UI, and
    /// the mission mode on 7 and 8. nMyLevel is the player level and scales most bonuses.
    /// </summary>
    private int gameLevel;
    private int nMyLevel;// 현재 레밸

    /// <summary>
    /// Time.time stamps of the first three items of a possible chain; SetCombo and its siblings
    /// compare slot 0 with slot 2 against a 2.5-second window.
    /// </summary>
    private float[] startCombo = new float[3];//최초3콤보 계산하기 위해 시간
    /// <summary>
    /// Added to the score on every counted combo step by SetGameScore; AddScoreForLevel sets it to
    /// 20 plus 10 per full ten player levels.
    /// </summary>
    private int combo_Level = 0; // 레밸에 따른 추가점수
    /// <summary>
    /// Per-step bonus from the equipped character (_combobonus × 50); SetGameScore adds it into
    /// totalComboBonus on every combo step, and EndGame reports that total apart.
    /// </summary>
    private int comboBonusPlus = 0; // 슈퍼캐릭터 추가점수
    private int totalComboBonus = 0; // 슈퍼캐릭터 추가점수
    /// <summary>
    /// True while a chain is live. Update only drains the gauge and OnGUI only draws the combo UI
    /// while it is set; the item handlers set it and Update clears it when the gauge empties.
    /// </summary>
    public bool bReflesh = false;//UI의 새로고침

    /// <summary>
    /// Set when an item lands while the gauge is above 0.6 at player level 34 or higher; OnGUI then
    /// draws the thunder effect and the extra-score figure.
    /// </summary>
    private bool bComboPlus = false;

    private Rect rectChar;
    private Rect rectCombo; // 콤보카운터 위치
    private Rect rectGauge; // 게이지 표시위치
    private Rect rectScore;
    private Rect rectPlus;
    private Rect rectThunder;

    /// <summary>
    /// Set by SetBurnningMode. While true the fever gauge is not fed, and from the second burn on
    /// each scored item also adds to score_BurnBonus.
    /// </summary>
    private bool bBurnMode = false;//버닝타임인가

    /// <summary>
    /// Set by LastAddTime. While true, base scores are multiplied by 1.5 and every item handler
    /// calls UseItemAddTime on the UI camera's script.
    /// </summary>
    private bool bAddTime = false;

    /// <summary>
    /// Counted length of the current chain; it starts only after the first three items pass the
    /// timing check, is zeroed when the gauge empties, and drives the milestone bonuses and the
    /// digits OnGUI draws.
    /// </summary>
    private int cntCombo = 0;//연속해서 갖고나오는 과일갯수 와일드타임에서 쓰임
    /// <summary>
    /// Raised by SetCombo and SetComboForCustommer each time the opening three items come within
    /// 2.5 seconds, so it counts how many chains got started; CalculateBonusPoint pays for it only
    /// when it is 2 or more.
    /// </summary>
    private int cntComboStop = 0;  //3개이하로 나온 횟수
    private int cntMAXCombo = 0;//컴보카운트의 최대수
    /// <summary>
    /// Running count of items since the chain last emptied; only values 1, 2 and 3 are checked,
    /// while cntCombo is still 0.
    /// </summary>
    private int tempCntCombo = 0;// 컴보카운트 최초3개의 계산을 위해 쓰임(실제 카운팅에서 제외)
    /// <summary>
    /// Selects the fever threshold table in CalulateBurnCount: 0 before any burn, 2 once a burn
    /// starts, and 1 after a chain that followed a burn has ended.
    /// </summary>
    private int cntBurn = 0;//버닝의 레밸
    /// <summary>
    /// Item count fed to CalulateBurnCount; it grows with cntCombo and is zeroed only when the
    /// gauge empties, so thresholds count from the chain's start.
    /// </summary>
    private int nBurnCombo = 0;//버닝카운트 (레밸6짜리 64카운트 때문에 만듬)
    private int cntTotalBurn = 0;//버닝 발동횟수
    /// <summary>
    /// Running score for the round; SetDefaultScore and SetGameScore add to it and Start zeroes it.
    /// </summary>
    [HideInInspector]public int Scorenow=0;// 현재점수
    /// <summary>
    /// Score of the most recent item plus the combo bonuses added after it, drawn by
    /// DrawNormalScore; SetDefaultScore overwrites it on each item and Update zeroes it when the
    /// chain ends.
    /// </summary>
    private int BonusPoint = 0;//슈퍼보너스전 점수

    /// <summary>
    /// score_BurnBonus grows by nMyLevel × 10 per item scored during the second or later burn and
    /// is folded into score_Mission by CalculateBonusPoint. score_Combo holds all milestone and
    /// per-step combo bonuses.
    /// </summary>
    private int score_BurnBonus=0;
    private int score_Combo=0;

    /// <summary>
    /// Base-score totals by source, reported by EndGame on the non-mission levels.
    /// </summary>
    private int scoreTotal_fruit=0;
    private int scoreTotal_guest=0;

    /// <summary>
    /// cntTotal_fruit rises by the item's num (1 or 2), while the guest counters rise by one per
    /// served guest; all three feed CalculateBonusPoint or the result screen.
    /// </summary>
    private int cntTotal_fruit=0;// 전체 과일 카운트
    private int cntTotal_guest=0;// 전체 손님 카운트
    private int cntTotal_SpecialGuest=0;// 전체 특수 손님 카운트

    private GameObject scoreObj;

    // 미션 레밸
    private int cntMissionSuccess = 0; // 게임당 미션 성공횟수. 추가차이
    /// <summary>
    /// Colour matches counted by MatchColorMission; SuccessMission takes 3 off for each completed
    /// mission.
    /// </summary>
    private int cntPartMatch = 0;  // 미션 연결 갯수
    /// <summary>
    /// scorePartMatch is the running base score of matches not yet banked. SuccessMission moves it
    /// into scoreFullMatch and MissMatchMission moves it into scorePartMatchEnd.
    /// </summary>
    private int scoreFullMatch = 0;// 과일 매칭해서 쌓인 미션 총 스코어
    private int scorePartMatch = 0;// 과일 매칭하는 중에 연속으로 쌓인 스코어.
	private int scorePartMatchEnd=0;//매칭 중단시 참작 점수
    /// <summary>
    /// Totals of the golden and silver time bonuses that MatchColorMission grants for timerFrame 0
    /// and 1.
    /// </summary>
    private int scoreGoldenBonus = 0;// 3초
    private int scoreSilverBonus = 0;// 6초
    /// <summary>
    /// scoreAddMatchBonus grows with the number of missions already completed; scoreLvMatchBonus is
    /// the player-level part of each match bonus.
    /// </summary>
    private int scoreAddMatchBonus = 0;//추가차이에 대한 보너스 점수
    private int scoreLvMatchBonus = 0;


    /// <summary>
    /// End-of-round extra bonus on the non-mission levels: combo-plus bonuses, ice-break bonuses,
    /// special-guest shares and everything CalculateBonusPoint adds.
    /// </summary>
    private int score_Mission = 0;//미션으로 얻어지는 보너스점수

    /// <summary>
    /// Base and bonus figures of the latest colour match, shown while bMatchColor is set.
    /// </summary>
    private int nowScoreNormal = 0;
    private int nowScoreBonus = 0;

    /// <summary>
    /// Pan scripts told to start and stop their combo timers; Awake fills only the three-pan set
    /// for gameLevel 1, 3 and 8 and only the four-pan set otherwise, so each call site must branch
    /// on gameLevel the same way.
    /// </summary>
    private Script_PLAY_Pan2 obj3Pan1; // 시연스크립트
    private Script_PLAY_Pan2 obj3Pan2;
    private Script_PLAY_Pan2 obj3Pan3;
    private Script_PLAY2_Pan2 obj4Pan1; // 시연스크립트
    private Script_PLAY2_Pan2 obj4Pan2;
    private Script_PLAY2_Pan2 obj4Pan3;
    private Script_PLAY2_Pan2 obj4Pan4;

    /// <summary>
    /// Set by MatchColorMission to show the match score; Update clears it once the pulse animation
    /// ends, and MissMatchMission and EndGame clear it at once.
    /// </summary>
    private bool bMatchColor;
    //------------------------------------------------------------------
    //콤보 보너스 전 점수
    //------------------------------------------------------------------
    private int[] comFac = new int[17];//0~16


    /// <summary>
    /// Seconds of drain since the last full refill. Update adds Time.deltaTime while a chain is
    /// live and derives the gauge as 1 − fTimeFlow × comboTimefactor.
    /// </summary>
    float fTimeFlow=0.0f;
    /// <summary>
    /// Holds seconds for a full drain until the end of Awake, which inverts it into a drain rate
    /// per second; the default 1.9 s becomes about 0.526 per second.
    /// </summary>
    private float comboTimefactor = 1.9f;//게이지 없어지는 속도
    /// <summary>
    /// Gauge fill from 0 to 1. It also sets the alpha of most combo graphics, so the UI fades as
    /// the chain runs out.
    /// </summary>
    private float comboTimeflow = 1.0f;
    /// <summary>
    /// Multiplier on a guest's base score, set from the order time by SetComboForGuestTime and kept
    /// until its next call.
    /// </summary>
    private float fGuestTime = 1f;

    /// <summary>
    /// Pulse scales: fScaleCombo grows from 1 to 1.2 and back, and fScaleScore follows it 0.1
    /// lower.
    /// </summary>
    private float fScaleCombo = 1f;
    private float fScaleScore = 0.8f;

	/// <summary>
	/// True means running: Update does nothing while it is false. ProcTimeOver clears it and
	/// ProcNowStart sets it.
	/// </summary>
	private bool bPause = true;//타임 픽스


    /// <summary>
    /// fIndexBurn picks the burning frame; fIndexThunder offsets the thunder rect and runs from 0
    /// up to 20, down to 10 and up to 20 again.
    /// </summary>
    float fIndexBurn = 0.0f;
    float fIndexThunder = 0.0f;
    /// <summary>
    /// Pulse state: 0 growing, 1 shrinking, 2 finished. ThunderPosition works the same way with
    /// states 0 to 3.
    /// </summary>
    int OKscale=0;
    int ThunderPosition = 0;

    private GameObject _UICamera;

    /// <summary>
    /// Lower-left corner of one cell in a 5 × 5 character sheet; LoadCharacterIcon sets it from the
    /// character level.
    /// </summary>
    private Vector2 uvCharIcon=Vector2.zero;

    /// <summary>
    /// Slot 0 shows the character beside the combo counter (combo-time character) and slot 1 shows
    /// it beside the score (combo-bonus character); LoadCharacterIcon sets them.
    /// </summary>
    private bool[] bSHowIcon = new bool[2];

    private Texture txCharComboBg;
    private Texture txCharCombo;
    private Texture txCharIcon;

    /// <summary>
    /// Tutorial flags for the burn lesson: the first sends combo counts to the tutorial branch of
    /// CalulateBurnCount, and the second, set midway, holds the gauge at 0.2 in Update.
    /// </summary>
    bool bTutorStopForBurn = false; // 버닝을 해야 튜토리얼이 진행 되는 용도
    bool bTutorStopComplBurn = false;

    // Use this for initialization
    void Awake()
    {
        // Values cached here are read by every later call; the rest of Awake only adjusts
        // comboTimefactor, which must still be a drain time in seconds until the inversion below.
        gameLevel = gameManager.instance._GameLevel;
        nMyLevel = gameManager.instance._MyLv;

        // 레밸이 10단위로 올라갈수록 시간이 최적화 되도록 한다.
        if (nMyLevel > 10)
            comboTimefactor -= 0.08f;
        if (nMyLevel > 20)
            comboTimefactor -= 0.16f;
        if (nMyLevel > 30)
            comboTimefactor -= 0.16f;


        bSHowIcon[0] = false;
        bSHowIcon[1] = false;
        // 고정된 슈퍼 캐릭터가 있다면 (수지, 프리스카)
        // 스테이지에 맞게 콤보를 줄여준다.
        if(gameManager.instance._MyCurrentChar._using && gameManager.instance._MyCurrentChar._active && gameManager.instance._MyCurrentChar._combotime!=0)
        {
            comboTimefactor += gameManager.instance._MyCurrentChar._combotime*0.05f;
            LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level, 0);
        }


        // The tutorial settings replace, rather than adjust, whatever the level and character
        // gave: 7 s for the first lesson at level 2, and 4 s with the burn hold at level 4.
        if (gameManager.instance._stopTutorStep < 1 && nMyLevel == 2) // 튜토리얼을 위해 초기콤보 시간 조절
        {
            comboTimefactor = 7f;
        }
        else if(gameManager.instance._stopTutorStep == 40 && nMyLevel == 4){
            this.bTutorStopForBurn = true; // 버닝 할때 잠시 튜토리얼 멈춤
            comboTimefactor = 4f;
        }

        // From here on comboTimefactor is a rate: 1 / 1.5 ≈ 0.667 per second, so a full gauge
        // lasts 1.5 s. SetTimeUseItem and the burn tutorial rely on this form.
        comboTimefactor = 1f / comboTimefactor;

        // The three-pan stages (1, 3, 8) use a different UI camera and pan script type; this
        // choice must match the branches in Update and the item handlers, which read only the
        // fields filled here.
        if (gameLevel == 1 || gameLevel == 3 || gameLevel == 8)
        {
            _UICamera = GameObject.Find("Camera_UI").gameObject;
            obj3Pan1 = GameObject.Find("PAN3_sel_1").GetComponent<Script_PLAY_Pan2>();
            obj3Pan2 = GameObject.Find("PAN3_sel_2").GetComponent<Script_PLAY_Pan2>();
            obj3Pan3 = GameObject.Find("PAN3_sel_3").GetComponent<Script_PLAY_Pan2>();
        }
        else
        {
            _UICamera = GameObject.Find("Camera_UI24").gameObject;
            obj4Pan1 = GameObject.Find("PAN4_sel_1").GetComponent<Script_PLAY2_Pan2>();
            obj4Pan2 = GameObject.Find("PAN4_sel_2").GetComponent<Script_PLAY2_Pan2>();
            obj4Pan3 = GameObject.Find("PAN4_sel_3").GetComponent<Script_PLAY2_Pan2>();
            obj4Pan4 = GameObject.Find("PAN4_sel_4").GetComponent<Script_PLAY2_Pan2>();
        }

    }
    void Destroy()
    {
        Resources.UnloadUnusedAssets();
    }
    void Start()
    {
        // Both factors equal Screen.width / 960, so vertical sizes also scale with the width.
        screenDX = Screen.width / 960.0f;
        screenDY = 2 * Screen.width / 1920f;

        comboTimeflow = 0f;
        Scorenow = 0;
        // The "BP" object's Script_GameScore receives the running fruit and guest counts from
        // every SetDefaultScore call.
        scoreObj = GameObject.Find("BP").gameObject;
        
        bReflesh = false; 
        
        LoadTexture();

        // Mission levels need only the score and plus rects; the other levels also get combo_Level
        // and the comFac table, which stay at 0 on levels 7 and 8.
        if (gameLevel == 7 || gameLevel == 8)
        {
            SetRectForMission();
        }
        else
        {
            SetRect();
            AddScoreForLevel();
            SetComboBonusFactor();
        }
    }
    void Update()
    {
		// Runs only while the clock is running; ProcTimeOver freezes the gauge and all effects.
		if(!bPause)
			return;
        if (bReflesh)
        {
            if (bPause)
                fTimeFlow += Time.deltaTime;

			// Thunder runs once per bComboPlus: up to 20 at 80 per second (about 0.25 s), down to
			// 10 at 40 per second, up to 20 again, then it rests in state 3 until the chain
			// resets.
			if (bComboPlus)
			{
				if (ThunderPosition == 0)
				{
					if (fIndexThunder < 20f)
						fIndexThunder += 80f * Time.deltaTime;
					else
						ThunderPosition = 1;
				}
				else if (ThunderPosition == 1)
				{
					if (fIndexThunder > 10f)
						fIndexThunder -= 40f * Time.deltaTime;
					else
						ThunderPosition = 2;
				}
				else if (ThunderPosition == 2)
				{
					if (fIndexThunder < 20f)
						fIndexThunder += 40f * Time.deltaTime;
					else
						ThunderPosition = 3;
				}
			}

            // Combo pulse: 1.0 to 1.2 and back at 1 per second, about 0.4 s in all, then it stays
            // at 1 until an item resets OKscale.
            if (OKscale == 0)
            {
                if (fScaleCombo < 1.2f)
                    fScaleCombo += Time.deltaTime;
                else
                    OKscale = 1;
            }
            else if (OKscale == 1)
            {
                if (fScaleCombo > 1f)
                    fScaleCombo -= Time.deltaTime;
                else
                    OKscale = 2;
            }
            fScaleScore = fScaleCombo - 0.1f;
            // Rebuilt every frame because the combo, score and thunder rects depend on the pulse
            // scale and thunder offset.
            SetRect();

            // Worked example: at rate 1/1.9, after 0.95 s the gauge is 1 − 0.95 × 0.526 = 0.5.
            comboTimeflow = 1.0f - fTimeFlow * comboTimefactor;

            // At tutorial step 1 the stop message is sent on every frame while the gauge is below
            // 0.7. At step 2 the gauge is pinned at 0.2 and the frame returns before the reset
            // below can run, so the chain cannot expire during that lesson.
            if (gameManager.instance._stopTutorStep == 1 && comboTimeflow < 0.7f && nMyLevel == 2)
            {
                GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true, 11);
            }
            else if(gameManager.instance._stopTutorStep == 2 && comboTimeflow < 0.2f && nMyLevel == 2)
            {
                comboTimeflow = 0.2f;
                return;
            }

            // Holds the chain open at 0.2 during the burn lesson until the fifth combo count
            // clears bTutorStopComplBurn.
            if (bTutorStopComplBurn && comboTimeflow < 0.2f && nMyLevel == 4)
            {
                comboTimeflow = 0.2f;
                return;
            }

            // Chain end: every per-chain counter, the pulse and the thunder state go back to their
            // start values, and bReflesh is cleared so OnGUI stops drawing the combo UI.
            if (comboTimeflow < 0f)
            {
                comboTimeflow = 0f;
                fTimeFlow = 0f;
				fIndexThunder = 0f;
                bReflesh = false;
                OKscale = 0;
                ThunderPosition = 0;
                fScaleCombo = 1f;
                cntCombo = 0;
                nBurnCombo = 0;
                tempCntCombo = 0;
                BonusPoint = 0;
                // After any burn, the next chain uses the second threshold table (cntBurn 1)
                // instead of the first.
                if (cntBurn != 0)
                    cntBurn = 1;
                else
                    cntBurn = 0;

                // Level 8 uses the three-pan branch here, matching the fields Awake filled for
                // it.
                if (gameLevel == 1 || gameLevel == 3 || gameLevel == 8)
                {
                    _UICamera.GetComponent<Script_Play_Sgl_UI>().ResetBurnGauge();
                    obj3Pan1.StopComboTime();
                    obj3Pan2.StopComboTime();
                    obj3Pan3.StopComboTime();
                }
                else
                {
                    _UICamera.GetComponent<Script_Play_Sgl_UI24>().ResetBurnGauge();
                    obj4Pan1.StopComboTime();
                    obj4Pan2.StopComboTime();
                    obj4Pan3.StopComboTime();
                    obj4Pan4.StopComboTime();
                }
            }
        }
        // Mission match display: the same pulse as the combo counter, but when it finishes it
        // hides the match score and zeroes fTimeFlow. This block shares OKscale and fScaleCombo
        // with the chain block above.
        if (bMatchColor)
        {
            if (OKscale == 0)
            {
                if (fScaleCombo < 1.2f)
                    fScaleCombo += Time.deltaTime;
                else
                    OKscale = 1;
            }
            else if (OKscale == 1)
            {
                if (fScaleCombo > 1f)
                    fScaleCombo -= Time.deltaTime;
                else
                {
                    fTimeFlow = 0f;
                    bMatchColor = false;
                    OKscale = 0;
                    fScaleCombo = 1f;
                }
            }
            fScaleScore = fScaleCombo - 0.1f;

            SetRectForMission();
        }
    }
	/// <summary>
	/// Depth 1 sets this script's GUI drawing order against other OnGUI scripts. Each widget is
	/// drawn inside a GUI group, so the draw helpers use coordinates local to their rect.
	/// </summary>
	void OnGUI()
	{
		GUI.depth=1;
        if (bReflesh)
        {
			// Thunder and the plus figure appear only after a combo-plus bonus; DrawPlusScore
			// hides itself once the gauge falls below 0.5.
			if(bComboPlus)
			{
				GUI.BeginGroup(rectThunder);
				DrawThunderEffect();
				GUI.EndGroup();
				
				GUI.BeginGroup(rectPlus);
				DrawPlusScore();
				GUI.EndGroup();
			}

            // The gauge value is the alpha, so the icon fades with the chain. The source rect
            // picks one 0.2 × 0.2 cell of the 5 × 5 sheet.
            if (bSHowIcon[0])
            {
                GUI.BeginGroup(rectChar);
                Graphics.DrawTexture(new Rect(0f, 0f*screenDY , rectChar.width, rectChar.height), txCharComboBg, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, comboTimeflow));
                Graphics.DrawTexture(new Rect(0f, 0f*screenDY, rectChar.width, rectChar.height), txCharCombo, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, comboTimeflow));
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

        // Mission levels draw only the last match's base score and bonus, at the rects set by
        // SetRectForMission.
        if (bMatchColor)
        {
            GUI.BeginGroup(rectScore);
            DrawNormalMatchScore();
            GUI.EndGroup();

            GUI.BeginGroup(rectPlus);
            DrawPlusMatchScore();
            GUI.EndGroup();
        }
    }
    //------------------------------------------------------------------
    //상단 UI
    //------------------------------------------------------------------
    void DrawComboGauge()
    {
        // Both the drawn width and the source width scale with the gauge, so the bar is cropped,
        // not squeezed: at 0.5 only the left half of the texture shows across half the rect.
        Graphics.DrawTexture(new Rect(0, 0, rectGauge.width, rectGauge.height), txGaugeBg);
        Graphics.DrawTexture(new Rect(0, 0, comboTimeflow * rectGauge.width, rectGauge.height), txGauge, new Rect(0, 0, comboTimeflow, 1), 0, 0, 0, 0);
    }
    void DrawComboBackground()
    {

        if (bBurnMode)
        {
            // Adds fTimeFlow on each OnGUI call rather than a frame time, so the three frames
            // cycle faster the longer the chain has drained; the integer part mod 3 picks the
            // frame.
            fIndexBurn += fTimeFlow;
            int num = (int)fIndexBurn % 3;
            Graphics.DrawTexture(new Rect(0, 0, rectCombo.width, rectCombo.height), txComboBurn[num], new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, comboTimeflow));
        }
        else
        {
            Graphics.DrawTexture(new Rect(0, 0, rectCombo.width, rectCombo.height), txComboNormal, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, comboTimeflow));
        }
    }
    /// <summary>
    /// Draws nowScoreNormal right to left, one cell of a 12-cell number sheet per position stepping
    /// 40 × scale units left from 240. Positions 4, 8, … draw cell 10 without using up a digit, and
    /// cell 11 is drawn once left of the number. For 2500 the positions read 0, 0, 5, cell 10, 2,
    /// then cell 11 at position 6; a value of 0 draws only cell 11.
    /// </summary>
    void DrawNormalMatchScore()
    {
        int num = nowScoreNormal;
        int num2 = num % 10;
        int num3 = 0;
        float left;
        float top;
        while (num != 0)
        {
            num3++;
            // The (fScaleScore − 1) terms move the glyph left and up as it grows, so the pulse
            // grows around the glyph's centre rather than its corner.
            left = (240 - 40 * fScaleScore * num3 - (fScaleScore - 1f) * 21) * screenDX;
            top = (0 - (fScaleScore - 1f) * 31) * screenDY;
            if (num3 % 4 == 0)
            {
                Graphics.DrawTexture(new Rect(left, top, fScaleScore * 42 * screenDX, fScaleScore * 61 * screenDY), txScoreCombo, new Rect(10f / 12f, 0f, 1f / 12f, 1f), 0, 0, 0, 0);
            }
            else
            {
                Graphics.DrawTexture(new Rect(left, top, fScaleScore * 42 * screenDX, fScaleScore * 61 * screenDY), txScoreCombo, new Rect(num2 / 12f, 0f, 1f / 12f, 1f), 0, 0, 0, 0);
                num = (int)(num * 0.1f);
                num2 = num % 10;
            }
        }
        // Uses num3, the count of positions drawn, to put the last glyph one step beyond the
        // number.
        left = (200 - 40 * fScaleScore * num3 - (fScaleScore - 1f) * 21) * screenDX;
        top = (0 - (fScaleScore - 1f) * 31) * screenDY;
        Graphics.DrawTexture(new Rect(left, top, fScaleScore * 42 * screenDX, fScaleScore * 61 * screenDY), txScoreCombo, new Rect(11f / 12f, 0f, 1f / 12f, 1f), 0, 0, 0, 0);
    }
    /// <summary>
    /// Same layout as DrawNormalMatchScore but on the 14-cell plus sheet with larger glyphs, and it
    /// draws nothing at all when the bonus is 0.
    /// </summary>
    void DrawPlusMatchScore()
    {
        if (nowScoreBonus == 0)
            return;
        int num = nowScoreBonus;
        int num2 = num % 10;
        int num3 = 0;
        float left;
        float top;
        while (num != 0)
        {
            num3++;
            left = (240 - 40 * fScaleScore * num3 - (fScaleScore - 1f) * 21) * screenDX;
            top = (0 - (fScaleScore - 1f) * 31) * screenDY;
            if (num3 % 4 == 0)
            {
                Graphics.DrawTexture(new Rect(left, top, fScaleScore * 45 * screenDX, fScaleScore * 66 * screenDY), txPlusCombo, new Rect(10f / 14f, 0f, 1f / 14f, 1f), 0, 0, 0, 0);
            }
            else
            {
                Graphics.DrawTexture(new Rect(left, top, fScaleScore * 45 * screenDX, fScaleScore * 66 * screenDY), txPlusCombo, new Rect(num2 / 14f, 0f, 1f / 14f, 1f), 0, 0, 0, 0);
                num = (int)(num * 0.1f);
                num2 = num % 10;
            }
        }
        left = (200 - 40 * fScaleScore * num3 - (fScaleScore - 1f) * 21) * screenDX;
        top = (0 - (fScaleScore - 1f) * 31) * screenDY;
        Graphics.DrawTexture(new Rect(left, top, fScaleScore * 45 * screenDX, fScaleScore * 66 * screenDY), txPlusCombo, new Rect(11f / 14f, 0f, 1f / 14f, 1f), 0, 0, 0, 0);
    }
    /// <summary>
    /// Shows BonusPoint, the last item's score plus combo bonuses, in the DrawNormalMatchScore
    /// layout. It is hidden below half a gauge, and its alpha is the gauge squared, so it fades
    /// faster: 0.8 gives 0.64.
    /// </summary>
    void DrawNormalScore()
    {
        if (comboTimeflow < 0.5f)
            return;
        float alpha = comboTimeflow * comboTimeflow;
        int num = BonusPoint;
        int num2 = num % 10;
        int num3 = 0;
        float left;
        float top;
        while (num != 0)
        {
            num3++;
            left = (240 - 40 * fScaleScore * num3 - (fScaleScore - 1f) * 21) * screenDX;
            top = (0 - (fScaleScore - 1f) * 31) * screenDY;
            if (num3 % 4 == 0)
            {
                Graphics.DrawTexture(new Rect(left, top, fScaleScore * 42 * screenDX, fScaleScore * 61 * screenDY), txScoreCombo, new Rect(10f / 12f, 0f, 1f / 12f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, alpha));
            }
            else
            {
                Graphics.DrawTexture(new Rect(left, top, fScaleScore * 42 * screenDX, fScaleScore * 61 * screenDY), txScoreCombo, new Rect(num2 / 12f, 0f, 1f / 12f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, alpha));
                num = (int)(num * 0.1f);
                num2 = num % 10;
            }
        }
        left = (200 - 40 * fScaleScore * num3 - (fScaleScore - 1f) * 21) * screenDX;
        top = (0 - (fScaleScore - 1f) * 31) * screenDY;
        Graphics.DrawTexture(new Rect(left, top, fScaleScore * 42 * screenDX, fScaleScore * 61 * screenDY), txScoreCombo, new Rect(11f / 12f, 0f, 1f / 12f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, alpha));
        
        // The combo-bonus character icon sits just left of the last glyph, reusing the left and
        // top of that glyph.
        if (bSHowIcon[1])
        {
            Graphics.DrawTexture(new Rect(left-10*screenDX, top, fScaleScore * 60 * screenDX, fScaleScore * 60 * screenDY), txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, alpha));
        }
    }
    /// <summary>
    /// Shows the combo-plus amount with the same per-stage factors SetCombo uses: gameLevel 2 at
    /// player level 40 shows 30 × 40 = 1200. SetCombo also adds nMyLevel on top, which this figure
    /// leaves out.
    /// </summary>
    void DrawPlusScore()
    {
        if (comboTimeflow < 0.5f)
            return;

        float alpha = comboTimeflow * comboTimeflow;
        int num = 0;
        if (gameLevel == 1)
        {
            num += 25*nMyLevel;
        }
        else if (gameLevel == 2)
        {
            num += 30*nMyLevel;
        }
        else if (gameLevel == 3)
        {
            num += 30*nMyLevel;
        }
        else if (gameLevel == 4)
        {
            num += 30 * nMyLevel;
        }
        else if (gameLevel == 5)
        {
            num += 25*nMyLevel;
        }
        else if (gameLevel == 6)
        {
            num += 20*nMyLevel;
        }
        else
        {
            num += 20*nMyLevel;
        }
        int num2 = num % 10;
        int num3 = 0;
        float left;
        float top;
        while (num != 0)
        {
            num3++;
            left = (240 - 40 * fScaleScore * num3 - (fScaleScore - 1f) * 21) * screenDX;
            top = (0 - (fScaleScore - 1f) * 31) * screenDY;
            if (num3 % 4 == 0)
            {
                Graphics.DrawTexture(new Rect(left, top, fScaleScore * 45 * screenDX, fScaleScore * 66 * screenDY), txPlusCombo, new Rect(10f / 14f, 0f, 1f / 14f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, alpha));
            }
            else
            {
                Graphics.DrawTexture(new Rect(left, top, fScaleScore * 45 * screenDX, fScaleScore * 66 * screenDY), txPlusCombo, new Rect(num2 / 14f, 0f, 1f / 14f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, alpha));
                num = (int)(num * 0.1f);
                num2 = num % 10;
            }
        }
        left = (200 - 40 * fScaleScore * num3 - (fScaleScore - 1f) * 21) * screenDX;
        top = (0 - (fScaleScore - 1f) * 31) * screenDY;
        Graphics.DrawTexture(new Rect(left, top, fScaleScore * 45 * screenDX, fScaleScore * 66 * screenDY), txPlusCombo, new Rect(11f / 14f, 0f, 1f / 14f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, alpha));
    }
    /// <summary>
    /// The gauge is the alpha, so the effect fades as the chain runs down; its position comes from
    /// rectThunder, which SetRect moves with fIndexThunder.
    /// </summary>
    void DrawThunderEffect()
    {
        Graphics.DrawTexture( new Rect(0, 0, rectThunder.width, rectThunder.height), txThunder, new Rect(0, 0, 1f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, this.comboTimeflow));
    }
    /// <summary>
    /// Draws the combo count right to left on a 10-cell digit sheet, 48 × scale units apart from
    /// 222, with no separators; 37 puts 7 at 222 and 3 at 174. A count of 0 draws nothing.
    /// </summary>
    void ComboNumberToImage(int num)
    {
        int num2 = num;
        int num3 = num2 % 10;
        int num4 = 0;
        while (num2 != 0)
        {
            float left = (222 - 48 * fScaleCombo * num4 - (fScaleCombo - 1f) * 25) * screenDX;
            float top = (12 - (fScaleCombo - 1f) * 62) * screenDY;
            Graphics.DrawTexture(new Rect(left, top, fScaleCombo * 50 * screenDX, fScaleCombo * 62 * screenDY), txCountCombo, new Rect(num3 / 10f, 0f, 0.1f, 1f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, this.comboTimeflow));
            num2 = (int)(num2 * 0.1f);
            num3 = num2 % 10;
            num4++;
        }
    }
    //------------------------------------------------------------------
    //리소스 로딩
    //------------------------------------------------------------------
    void LoadTexture()
    {
        // bSHowIcon[0] is already set by Awake when a combo-time character is equipped, which
        // selects the combo background with space for the character.
        if (bSHowIcon[0])
        {
            txComboNormal = (Texture)Resources.Load("PlayGame/Play_UI_ComboBG_char");
        }
        else
        {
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
    //------------------------------------------------------------------
    //리소스 포지션
    //------------------------------------------------------------------
    void SetRect()
    {
        // Rects are in 960-unit layout coordinates times the screen factors. At fScaleCombo 1.2
        // the combo rect moves up to 63 − 0.2 × 41 = 54.8 and widens to 351.6, so it grows upward
        // as it pulses.
        float top = (37 - (fScaleCombo - 1f) * 41) * screenDY;
        rectChar = new Rect(0 * screenDX, top, fScaleCombo * 120 * screenDX, fScaleCombo * 120 * screenDY);

        top = (63 - (fScaleCombo - 1f) * 41) * screenDY;
        rectCombo = new Rect(3 * screenDX, top, fScaleCombo * 293 * screenDX, fScaleCombo * 82 * screenDY);

        // The gauge rect does not scale with the pulse.
        rectGauge = new Rect(15 * screenDX, 143 * screenDY, 242 * screenDX, 23 * screenDY);

        top = (178 - (fScaleScore - 1f) * 31) * screenDY;
        rectScore = new Rect(3 * screenDX, top, fScaleScore * 254 * screenDX, fScaleScore * 62 * screenDY);
        top = (240 - (fScaleScore - 1f) * 31) * screenDY;
        rectPlus = new Rect(3 * screenDX, top, fScaleScore * 254 * screenDX, fScaleScore * 62 * screenDY);

        // fIndexThunder 20 shifts the effect to left 109 and top 49, so the effect moves down and
        // left along a diagonal.
        float left = (129 - fIndexThunder) * screenDX;
        top = (29 + fIndexThunder) * screenDY;
        rectThunder = new Rect(left, top, 70 * screenDX, 185 * screenDY);
    }
    /// <summary>
    /// The same score and plus rects as SetRect, 8 and 10 units higher, for the match-score display
    /// on levels 7 and 8.
    /// </summary>
    void SetRectForMission()
    {
        float top = (170 - (fScaleScore - 1f) * 31) * screenDY;
        rectScore = new Rect(3 * screenDX, top, fScaleScore * 254 * screenDX, fScaleScore * 62 * screenDY);
        top = (230 - (fScaleScore - 1f) * 31) * screenDY;
        rectPlus = new Rect(3 * screenDX, top, fScaleScore * 254 * screenDX, fScaleScore * 62 * screenDY);
    }

    //------------------------------------------------------------------
    //레밸에 따른 초기 설정
    //------------------------------------------------------------------
    void AddScoreForLevel()
    {
        // Integer division gives steps of ten levels: level 9 gives 20, level 25 gives 40.
        combo_Level = 20 + (10 * (nMyLevel / 10));
        
        // 고정된 슈퍼 캐릭터가 있다면 (수지, 프리스카) 스테이지에 맞게 콤보를 줄여준다.
        if (gameManager.instance._MyCurrentChar._using && gameManager.instance._MyCurrentChar._active && gameManager.instance._MyCurrentChar._combobonus != 0)
        {
            // A _combobonus of 3 gives 150 per combo step. Loading with slot 1 shows the character
            // beside the score digits.
            comboBonusPlus = gameManager.instance._MyCurrentChar._combobonus*50;
            LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level, 1);
        }

    }
    //------------------------------------------------------------------
    //레밸에 따른 초기 설정
    //------------------------------------------------------------------
    void SetComboBonusFactor()
    {
        //콤보 팩터설정 (comFac[i] )신난당(0~10),상자(10~20),D-DAY(20~30),슈퍼해피(30~40),프리스카(40~50),FEVER(50~60)
        switch (gameLevel)
        {
            // comFac holds 17 milestone bonuses for SetGameScore: index 0 for the first counted
            // combo, index k for combo 5 × k up to 75, and index 16 for every fifth combo from 80
            // on. Stages without a case here, including 7 and 8, keep all zeros.
            case 1:
                comFac[0] = 70;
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
            case 2:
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
            case 3:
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
            case 4:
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
            case 5:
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
            case 6:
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
    }
    //------------------------------------------------------------------
    //버닝관련 (모드 발동 조건, 시간 추가하기)
    //------------------------------------------------------------------
    void CalulateBurnCount(int cnt)
    {
        // Turns the chain's item count into fever gauge points for the UI and passes them on even
        // when they are 0. Callers skip it during a burn and below player level 4.
        int num = 0;

        // Burn lesson: only counts 4 and 5 do anything. Count 4 fills 5 points and starts the 0.2
        // hold in Update; count 5 fills 10, restores the normal 1.9 s drain rate and leaves
        // tutorial mode. It returns before the normal tables, and these calls always use the
        // four-pan UI script.
        if (bTutorStopForBurn)
        { // 버닝 튜토리얼 밝동 조건 만들기
            switch (cnt)
            {
                case 4: // 1단계
                    num = 5;
                    bTutorStopComplBurn = true;
                    _UICamera.GetComponent<Script_Play_Sgl_UI24>().SetTutorStopBurn(true);
                    _UICamera.GetComponent<Script_Play_Sgl_UI24>().FillGaugeFever(num);
                    GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true, 30);
                    break;
                case 5: // 2단계
                    num = 10;
                    _UICamera.GetComponent<Script_Play_Sgl_UI24>().SetTutorStopBurn(true);
                    _UICamera.GetComponent<Script_Play_Sgl_UI24>().FillGaugeFever(num);
                    GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true, 31);
                    comboTimefactor = 1/1.9f;
                    bTutorStopComplBurn = false;
                    bTutorStopForBurn = false;
                    break;
            }
            return;
        }

        // First table: counts 9 to 11 give 2, 12 to 15 give 4, and 16 or more give 10, because
        // those fall to the default with cnt ≥ 12.
        if (this.cntBurn == 0)
        {
            switch (cnt)
            {
                case 9:
                    num = 2;
                    break;
                case 10:
                    num = 2;
                    break;
                case 11:
                    num = 2;
                    break;
                case 12:
                    num = 4;
                    break;
                case 13:
                    num = 4;
                    break;
                case 14:
                    num = 4;
                    break;
                case 15:
                    num = 4;
                    break;
                default:
                    if (cnt >= 12)
                    {
                        num = 10;
                    }
                    else
                    {
                        num = 0;
                    }
                    break;
            }
        }
        else if (this.cntBurn == 1)
        {
            switch (cnt)
            {
                case 15:
                    num = 2;
                    break;
                case 16:
                    num = 2;
                    break;
                case 17:
                    num = 2;
                    break;
                case 18:
                    num = 4;
                    break;
                case 19:
                    num = 4;
                    break;
                case 20:
                    num = 4;
                    break;
                case 21:
                    num = 4;
                    break;
                case 22:
                    num = 4;
                    break;
                default:
                    if (cnt >= 18)
                    {
                        num = 10;
                    }
                    else
                    {
                        num = 0;
                    }
                    break;
            }
        }
        else if (this.cntBurn == 2)
        {
            switch (cnt)
            {
                case 40:
                    num = 2;
                    break;
                case 41:
                    num = 2;
                    break;
                case 42:
                    num = 2;
                    break;
                case 43:
                    num = 4;
                    break;
                case 44:
                    num = 4;
                    break;
                case 45:
                    num = 4;
                    break;
                case 46:
                    num = 4;
                    break;
                case 47:
                    num = 4;
                    break;
                default:
                    break;
            }
        }
        if (gameLevel == 1 || gameLevel == 3 || gameLevel == 8)
        {
            _UICamera.GetComponent<Script_Play_Sgl_UI>().FillGaugeFever(num);
        }
        else
        {
            _UICamera.GetComponent<Script_Play_Sgl_UI24>().FillGaugeFever(num);
        }
    }
    //------------------------------------------------------------------
    //score
    //------------------------------------------------------------------
    void SetDefaultScore(int num, bool bfruit, int typeGuest)
    {
        // Base score for one item. num is 1 or 2, and 2 doubles the score (num5). num2 is the
        // stage's fruit base and num3 its guest base; stages 1, 2, 6 and the default have no guest
        // base, so guest scores there are 0.
        int num2 = 0;
        int num3 = 0;
        int num4 = 0;
        float num5 = 0f;
        if (num == 2)
        {
            num5 = 2f;
        }
        else
        {
            num5 = 1f;
        }
        switch (gameLevel)
        {
            case 1:
                num2 = 500;
                break;
            case 2:
                num2 = 620;
                break;
            case 3:
                num2 = 300;
                num3 = 700;
                break;
            case 4:
                num2 = 450;
                num3 = 800;
                break;
            case 5:
                num2 = 220;
                num3 = 570;
                break;
            case 6:
                num2 = 450;
                break;
            default:
                num2 = 450;
                break;
        }
        if (bfruit)
        {
            this.cntTotal_fruit += num;
            // Fruit base grows 4% per player level: stage 1 at level 10 gives 500 + 500 × 10 / 25
            // = 700, with the extension 1050, and doubled 2100.
            num4 = num2 + (int)((float)num2 * ((float)(this.nMyLevel) / 25f));
            if (bAddTime)
                num4 = (int)(1.5f*num4);
            this.scoreTotal_fruit += (int)(num5 * (float)num4);
        }
        else
        {
            float p = 1f;
            float x = 0f;
            // Guest types: 0 plain, 1, 3 and 4 special with a mission share x × base, and 2 scores
            // nothing. Unknown types score like type 0.
            switch (typeGuest)
            {
                case 0:
                    p = 1f;
                    x = 0f;
                    break;
                case 1:
                    p = 1f;
                    x = 1.8f;
                    this.cntTotal_SpecialGuest++;
                    break;
                case 2:
                    p = 0f;
                    x = 0f;
                    break;
                case 3:
                    p = 2f;
                    x = 1.5f;
                    this.cntTotal_SpecialGuest++;
                    break;
                case 4:
                    p = 2f;
                    x = 1.7f;
                    this.cntTotal_SpecialGuest++;
                    break;
                default:
                    break;
            }
            if (typeGuest != 2)
            {
                this.cntTotal_guest++;
                // Stage 3, level 15, type 0 and fGuestTime 1.2 give 1 × 700 × 1.2 + 700 × 15 / 15
                // = 1540. Type 1 also puts 1.8 × 700 = 1260 into score_Mission.
                num4 = (int)((float)p * ((float)num3 * this.fGuestTime) + (float)num3 * ((float)this.nMyLevel / 15f));
                if (this.bAddTime)
                {
                    num4 = (int)(1.5f * (float)num4);
                }
                this.score_Mission += (int)(x * (float)num3);
                this.scoreTotal_guest += (int)(num5 * (float)num4);
            }

            
        }
        
        // Applies only while the second or a later burn is running (cntTotalBurn > 1).
        if (this.bBurnMode && this.cntTotalBurn > 1)
        {
            this.score_BurnBonus += this.nMyLevel * 10;
        }
        // BonusPoint is replaced, not added to, so the display shows this item; SetGameScore then
        // adds the combo bonuses to it. For type 2 guests num4 stays 0.
        this.BonusPoint = (int)(num5 * (float)num4);
        this.Scorenow += (int)(num5 * (float)num4);
        this.scoreObj.GetComponent<Script_GameScore>().CalculateScore(this.cntTotal_fruit, this.cntTotal_guest);
        
    }
    /// <summary>
    /// Adds a milestone bonus when the count hits 1, a multiple of 5 up to 75, or any multiple of 5
    /// from 80, then a per-step bonus on every call. The same amounts go to Scorenow, BonusPoint
    /// and score_Combo.
    /// </summary>
    void SetGameScore(int combo)
    {
        if (combo == 1)
        {
            this.Scorenow += this.comFac[0];
            this.BonusPoint += this.comFac[0];
            this.score_Combo += this.comFac[0];
        }
        else if (combo == 5)
        {
            this.Scorenow += this.comFac[1];
            this.BonusPoint += this.comFac[1];
            this.score_Combo += this.comFac[1];
        }
        else if (combo == 10)
        {
            this.Scorenow += this.comFac[2];
            this.BonusPoint += this.comFac[2];
            this.score_Combo += this.comFac[2];
        }
        else if (combo == 15)
        {
            this.Scorenow += this.comFac[3];
            this.BonusPoint += this.comFac[3];
            this.score_Combo += this.comFac[3];
        }
        else if (combo == 20)
        {
            this.Scorenow += this.comFac[4];
            this.BonusPoint += this.comFac[4];
            this.score_Combo += this.comFac[4];
        }
        else if (combo == 25)
        {
            this.Scorenow += this.comFac[5];
            this.BonusPoint += this.comFac[5];
            this.score_Combo += this.comFac[5];
        }
        else if (combo == 30)
        {
            this.Scorenow += this.comFac[6];
            this.BonusPoint += this.comFac[6];
            this.score_Combo += this.comFac[6];
        }
        else if (combo == 35)
        {
            this.Scorenow += this.comFac[7];
            this.BonusPoint += this.comFac[7];
            this.score_Combo += this.comFac[7];
        }
        else if (combo == 40)
        {
            this.Scorenow += this.comFac[8];
            this.BonusPoint += this.comFac[8];
            this.score_Combo += this.comFac[8];
        }
        else if (combo == 45)
        {
            this.Scorenow += this.comFac[9];
            this.BonusPoint += this.comFac[9];
            this.score_Combo += this.comFac[9];
        }
        else if (combo == 50)
        {
            this.Scorenow += this.comFac[10];
            this.BonusPoint += this.comFac[10];
            this.score_Combo += this.comFac[10];
        }
        else if (combo == 55)
        {
            this.Scorenow += this.comFac[11];
            this.BonusPoint += this.comFac[11];
            this.score_Combo += this.comFac[11];
        }
        else if (combo == 60)
        {
            this.Scorenow += this.comFac[12];
            this.BonusPoint += this.comFac[12];
            this.score_Combo += this.comFac[12];
        }
        else if (combo == 65)
        {
            this.Scorenow += this.comFac[13];
            this.BonusPoint += this.comFac[13];
            this.score_Combo += this.comFac[13];
        }
        else if (combo == 70)
        {
            this.Scorenow += this.comFac[14];
            this.BonusPoint += this.comFac[14];
            this.score_Combo += this.comFac[14];
        }
        else if (combo == 75)
        {
            this.Scorenow += this.comFac[15];
            this.BonusPoint += this.comFac[15];
            this.score_Combo += this.comFac[15];
        }
        else if (combo >= 80 && combo % 5 == 0)
        {
            this.Scorenow += this.comFac[16];
            this.BonusPoint += this.comFac[16];
            this.score_Combo += this.comFac[16];

        }
        // Per-step bonus: level 24 gives (int)(4.8) × 55 = 220 plus combo_Level 40, so 260 on
        // every combo.
        int num = (int)((float)this.nMyLevel * 0.2f) * 55;
        this.Scorenow += this.combo_Level + num;
        this.BonusPoint += this.combo_Level + num;
        this.score_Combo += this.combo_Level + num;
        this.totalComboBonus += this.comboBonusPlus;
    }
    /// <summary>
    /// End-of-round bonuses into score_Mission; EndGame calls it before reading score_Mission. A
    /// single chain start pays nothing: stage 2 with cntComboStop 4 pays 1500 × 4 = 6000.
    /// </summary>
    void CalculateBonusPoint()
    {
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        switch (this.gameLevel)
        {
            case 1:
                if (this.cntComboStop > 1)
                {
                    num = 1300 * this.cntComboStop;
                }
                break;
            case 2:
                if (this.cntComboStop > 1)
                {
                    num = 1500 * this.cntComboStop;
                }
                break;
            case 3:
                if (this.cntComboStop > 1)
                {
                    num = 1300 * this.cntComboStop;
                }
                break;
            case 4:
                if (this.cntComboStop > 1)
                {
                    num = 1500 * this.cntComboStop;
                }
                break;
            case 5:
                if (this.cntComboStop > 1)
                {
                    num = 1000 * this.cntComboStop;
                }
                break;
            case 6:
                if (this.cntComboStop > 1)
                {
                    num = 1000 * this.cntComboStop;
                }
                break;
            default:
                break;
        }

        // Band edges: 35 or fewer add nothing, 36 to 45 use level/3, 46 to 65 use level/2.5, and 66
        // or more use level/2. For example, 50 fruit at level 25 gives 17 × 10 = 170.
        if (this.cntTotal_fruit > 35 && cntTotal_fruit < 46)
        {
            num2 = (int)(((float)this.cntTotal_fruit - 33f) * ((float)this.nMyLevel / 3f));
        }
        else if (this.cntTotal_fruit > 45 && this.cntTotal_fruit < 66)
        {
            num2 = (int)(((float)this.cntTotal_fruit - 33f) * ((float)this.nMyLevel / 2.5f));
        }
        else if (this.cntTotal_fruit > 65)
        {
            num2 = (int)(((float)this.cntTotal_fruit - 33f) * ((float)this.nMyLevel / 2f));
        }
        
        // Guest bonus starts at 17 guests: level 20 with 20 guests gives 20 × 6 = 120, and with 30
        // guests (int)(24) × 16 = 384.
        if (this.cntTotal_guest > 16 && this.cntTotal_guest < 26)
        {
            num3 = this.nMyLevel * (this.cntTotal_guest - 14);
        }
        else if (this.cntTotal_guest > 25)
        {
            num3 = (int)((float)this.nMyLevel * 1.2f) * (this.cntTotal_guest - 14);
        }

        // score_BurnBonus is added in full each time this runs.
        this.score_Mission += num + num2 + num3 + this.score_BurnBonus;
    }
    //------------------------------------------------------------------
    //과일 역할
    //------------------------------------------------------------------
    public void SetCombo(int num, bool bref)
    {
        // Fruit entry point. bref does two jobs: it picks fruit scoring in SetDefaultScore and a
        // full gauge refill below. Scoring happens before the level check, so level 0 and 1
        // players earn base scores but never chains.
        SetDefaultScore(num, bref, 0);
        if (nMyLevel < 2)
            return;
        tempCntCombo += num;
        // Opening check: the first two items only record times. On the third, if more than 2.5 s
        // passed since the first, the oldest stamp is dropped and the check waits for the next
        // item; items at 0, 1 and 3 s slide to [1, 3], and a fourth at 3.2 s starts the chain. A
        // num of 2 can carry tempCntCombo past 1, 2 or 3, and then no branch matches and the chain
        // starts at once.
        if (cntCombo == 0)//최초 3개만 따로 계산한다
        {
            if (tempCntCombo == 1)
            {
                startCombo[0] = Time.time;
                return;
            }
            else if (tempCntCombo == 2)
            {
                startCombo[1] = Time.time;
                return;
            }
            else if (tempCntCombo == 3)
            {
                startCombo[2] = Time.time;
                float diff = startCombo[2] - startCombo[0];
                if (diff > 2.5f)
                {
                    startCombo[0] = startCombo[1];
                    startCombo[1] = startCombo[2];
                    tempCntCombo = 2;
                    return;
                }
                else
                {
                    cntComboStop++;
                }
            }
        }
        // The item that passed the check is the first counted combo, so the chain starts at
        // cntCombo = num and SetGameScore pays comFac[0] for a num of 1.
        cntCombo += num;
        nBurnCombo += num;
        if (cntCombo > cntMAXCombo)
        {
            cntMAXCombo = cntCombo;
        }
        if (nMyLevel > 3 && !bBurnMode)//버닝모드가 기준이 버닝이면 반복횟수 줄어든다.
        {
            CalulateBurnCount(nBurnCombo);
        }
        SetGameScore(cntCombo);
        // Combo-plus: above 0.6 gauge and player level 34 or more, score_Mission gains nMyLevel
        // plus a stage factor × level; stage 1 at level 40 adds 40 + 1000. Below 0.6 the thunder
        // display is turned off.
        if (comboTimeflow > 0.6f)
        {
            if (nMyLevel > 33)
            {
                score_Mission += nMyLevel;
                if (gameLevel == 1)
                {
                    score_Mission += (25 * nMyLevel);
                }
                else if (gameLevel == 2)
                {
                    score_Mission += (30 * nMyLevel);
                }
                else if (gameLevel == 3)
                {
                    score_Mission += (30 * nMyLevel);
                }
                else if (gameLevel == 4)
                {
                    score_Mission += (30 * nMyLevel);
                }
                else if (gameLevel == 5)
                {
                    score_Mission += (25 * nMyLevel);
                }
                else if (gameLevel == 6)
                {
                    score_Mission += (20 * nMyLevel);
                }
                else
                {
                    score_Mission += (20 * nMyLevel);
                }
                bComboPlus = true;
            }
        }
        else
        {
            bComboPlus = false;
        }

        // A partial refill adds 0.7 here but takes only 0.7 s off fTimeFlow, and Update rebuilds
        // the gauge from fTimeFlow on the next frame, so the lasting gain is 0.7 ×
        // comboTimefactor, about 0.37 at the default rate.
        if (bref == false)
        {
            comboTimeflow += 0.7f;
            if (comboTimeflow > 1.0f)
            {
                comboTimeflow = 1.0f;
            }
            fTimeFlow -= 0.7f;
            if (fTimeFlow < 0f)
            {
                fTimeFlow = 0;
            }
        }
        else
        {
            comboTimeflow = 1.0f;
            fTimeFlow = 0f;
        }

        // Starts or continues the live chain and restarts the counter pulse.
        bReflesh = true;
        OKscale = 0;
        fScaleCombo = 1.0f;
        if (bAddTime)
        {
            if (gameLevel == 1 || gameLevel == 3 || gameLevel == 8)
            {
                _UICamera.GetComponent<Script_Play_Sgl_UI>().UseItemAddTime();
            }
            else
            {
                _UICamera.GetComponent<Script_Play_Sgl_UI24>().UseItemAddTime();
            }
        }
        // The pans' combo timers start on the first two counted combos only.
        if (cntCombo <= 2)
        {
            if (gameLevel == 1 || gameLevel == 3 || gameLevel == 8)
            {
                obj3Pan1.StartComboTime();
                obj3Pan2.StartComboTime();
                obj3Pan3.StartComboTime();
            }
            else
            {
                obj4Pan1.StartComboTime();
                obj4Pan2.StartComboTime();
                obj4Pan3.StartComboTime();
                obj4Pan4.StartComboTime();
            }
        }
        
        // tutor description 튜토리얼 설명
        if (gameManager.instance._stopTutorStep == 0 && cntCombo == 1 && nMyLevel == 2)
        {
            GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true, 10);
        }
        else if (gameManager.instance._stopTutorStep == 1 || gameManager.instance._stopTutorStep == 2)
        {
            if (cntCombo == 2 && nMyLevel == 2)
            {
                GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true, 12);
            }
        }
		
    }
    //------------------------------------------------------------------
    //손님 역할 타입추가
    //------------------------------------------------------------------
    void SetComboForCustommer(int num, bool bref, int type)
    {
        // Guest version of SetCombo, reached through SetComboForGuestTime: the same chain, burn,
        // bonus and refill steps, with the guest type passed to SetDefaultScore and no tutorial
        // hooks. A true bref still scores the item as fruit.
        SetDefaultScore(num, bref, type);
        if (nMyLevel < 2)
            return;
        tempCntCombo += num;
        if (cntCombo == 0)//최초 3개만 따로 계산한다
        {
            if (tempCntCombo == 1)
            {
                startCombo[0] = Time.time;
                return;
            }
            else if (tempCntCombo == 2)
            {
                startCombo[1] = Time.time;
                return;
            }
            else if (tempCntCombo == 3)
            {
                startCombo[2] = Time.time;
                float diff = startCombo[2] - startCombo[0];
                if (diff > 2.5f)
                {
                    startCombo[0] = startCombo[1];
                    startCombo[1] = startCombo[2];
                    tempCntCombo = 2;
                    return;
                }
                else
                {
                    cntComboStop++;
                }
            }
        }
        cntCombo += num;
        nBurnCombo += num;
        if (cntCombo > cntMAXCombo)
        {
            cntMAXCombo = cntCombo;
        }
        if (nMyLevel > 3 && !bBurnMode)//버닝모드가 기준이 버닝이면 반복횟수 줄어든다.
        {
            CalulateBurnCount(nBurnCombo);
        }
        SetGameScore(cntCombo);
        if (comboTimeflow > 0.6f)
        {
            if (nMyLevel > 33)
            {
                score_Mission += nMyLevel;
                if (gameLevel == 1)
                {
                    score_Mission += (25 * nMyLevel);
                }
                else if (gameLevel == 2)
                {
                    score_Mission += (30 * nMyLevel);
                }
                else if (gameLevel == 3)
                {
                    score_Mission += (30 * nMyLevel);
                }
                else if (gameLevel == 4)
                {
                    score_Mission += (30 * nMyLevel);
                }
                else if (gameLevel == 5)
                {
                    score_Mission += (25 * nMyLevel);
                }
                else if (gameLevel == 6)
                {
                    score_Mission += (20 * nMyLevel);
                }
                else
                {
                    score_Mission += (20 * nMyLevel);
                }
                bComboPlus = true;
            }
        }
        else
        {
            bComboPlus = false;
        }

        if (bref == false)
        {
            comboTimeflow += 0.7f;
            if (comboTimeflow > 1.0f)
            {
                comboTimeflow = 1.0f;
            }
            fTimeFlow -= 0.7f;
            if (fTimeFlow < 0f)
            {
                fTimeFlow = 0;
            }
        }
        else
        {
            comboTimeflow = 1.0f;
            fTimeFlow = 0f;
        }

        bReflesh = true;
        OKscale = 0;
        fScaleCombo = 1.0f;
        if (bAddTime)
        {
            if (gameLevel == 1 || gameLevel == 3 || gameLevel == 8)
            {
                _UICamera.GetComponent<Script_Play_Sgl_UI>().UseItemAddTime();
            }
            else
            {
                _UICamera.GetComponent<Script_Play_Sgl_UI24>().UseItemAddTime();
            }
        }
        if (cntCombo <= 2)
        {
            if (gameLevel == 1 || gameLevel == 3 || gameLevel == 8)
            {
                obj3Pan1.StartComboTime();
                obj3Pan2.StartComboTime();
                obj3Pan3.StartComboTime();
            }
            else
            {
                obj4Pan1.StartComboTime();
                obj4Pan2.StartComboTime();
                obj4Pan3.StartComboTime();
                obj4Pan4.StartComboTime();
            }
        }
    }
    /// <summary>
    /// Ice version of SetCombo: bbreak adds a flat 2000 to score_Mission, but only at player level
    /// 2 or more. Unlike the other entry points, a passed opening check here does not raise
    /// cntComboStop.
    /// </summary>
    public void SetComboForBreakIce(int num, bool bref,bool bbreak)
    {
        SetDefaultScore(num, bref, 0);
        if (nMyLevel < 2)
            return;

		if(bbreak)//50발 마지막
		{
			this.score_Mission+=2000;
		}

        tempCntCombo += num;
        if (cntCombo == 0)//최초 3개만 따로 계산한다
        {
            if (tempCntCombo == 1)
            {
                startCombo[0] = Time.time;
                return;
            }
            else if (tempCntCombo == 2)
            {
                startCombo[1] = Time.time;
                return;
            }
            else if (tempCntCombo == 3)
            {
                startCombo[2] = Time.time;
                float diff = startCombo[2] - startCombo[0];
                if (diff > 2.5f)
                {
                    startCombo[0] = startCombo[1];
                    startCombo[1] = startCombo[2];
                    tempCntCombo = 2;
                    return;
                }
            }
        }
        cntCombo += num;
        nBurnCombo += num;
        if (cntCombo > cntMAXCombo)
        {
            cntMAXCombo = cntCombo;
        }
        if (nMyLevel > 3 && !bBurnMode)//버닝모드가 기준이 버닝이면 반복횟수 줄어든다.
        {
            CalulateBurnCount(nBurnCombo);
        }
        SetGameScore(cntCombo);
        if (comboTimeflow > 0.6f)
        {
            if (nMyLevel > 33)
            {
                score_Mission += nMyLevel;
                if (gameLevel == 1)
                {
                    score_Mission += (25 * nMyLevel);
                }
                else if (gameLevel == 2)
                {
                    score_Mission += (30 * nMyLevel);
                }
                else if (gameLevel == 3)
                {
                    score_Mission += (30 * nMyLevel);
                }
                else if (gameLevel == 4)
                {
                    score_Mission += (30 * nMyLevel);
                }
                else if (gameLevel == 5)
                {
                    score_Mission += (25 * nMyLevel);
                }
                else if (gameLevel == 6)
                {
                    score_Mission += (20 * nMyLevel);
                }
                else
                {
                    score_Mission += (20 * nMyLevel);
                }
                bComboPlus = true;
            }
        }
        else
        {
            bComboPlus = false;
        }

        if (bref == false)
        {
            comboTimeflow += 0.7f;
            if (comboTimeflow > 1.0f)
            {
                comboTimeflow = 1.0f;
            }
            fTimeFlow -= 0.7f;
            if (fTimeFlow < 0f)
            {
                fTimeFlow = 0;
            }
        }
        else
        {
            comboTimeflow = 1.0f;
            fTimeFlow = 0f;
        }

        bReflesh = true;
        OKscale = 0;
        fScaleCombo = 1.0f;
        if (bAddTime)
        {
            // Level 8 uses the three-pan UI, as in the other entry points.
            if (gameLevel == 1 || gameLevel == 3 || gameLevel == 8)
            {
                _UICamera.GetComponent<Script_Play_Sgl_UI>().UseItemAddTime();
            }
            else
            {
                _UICamera.GetComponent<Script_Play_Sgl_UI24>().UseItemAddTime();
            }
        }
        if (cntCombo <= 2)
        {
            if (gameLevel == 1 || gameLevel == 3 || gameLevel == 8)
            {
                obj3Pan1.StartComboTime();
                obj3Pan2.StartComboTime();
                obj3Pan3.StartComboTime();
            }
            else
            {
                obj4Pan1.StartComboTime();
                obj4Pan2.StartComboTime();
                obj4Pan3.StartComboTime();
                obj4Pan4.StartComboTime();
            }
        }


    }
    //------------------------------------------------------------------
    //손님 주문 시간에 따른 보정값 셋팅
    //------------------------------------------------------------------
    public void SetComboForGuestTime(int num, int ntime, bool bref,int type)
    {
        // Maps order time onto fGuestTime in bands: 57 to 62 give 1.05, up to 1.3 for 90 or more,
        // and below 57 gives 1.0; ntime 70 gives 1.15. The value stays set for later guest scores
        // until the next call.
        if (ntime > 89)
        {
            fGuestTime = 1.3f;
        }
        else if (ntime > 80 && ntime < 90)
        {
            fGuestTime = 1.25f;
        }
        else if (ntime > 74 && ntime < 81)
        {
            fGuestTime = 1.2f;
        }
        else if (ntime > 68 && ntime < 75)
        {
            fGuestTime = 1.15f;
        }
        else if (ntime > 62 && ntime < 69)
        {
            fGuestTime = 1.1f;
        }
        else if (ntime > 56 && ntime < 63)
        {
            fGuestTime = 1.05f;
        }
        else if (ntime < 57)
        {
            fGuestTime = 1.0f;
        }
        SetComboForCustommer(num, bref, type);
    }
    //------------------------------------------------------------------
    //시간 연장하기용
    //------------------------------------------------------------------
    public void SetTimeUseItem()
    {
        // Does nothing when no chain is live. Update rebuilds the gauge from fTimeFlow, so
        // fTimeFlow is moved back by the same amount.
        if (bReflesh == false)
        {
            return;
        }

        // Worked example at the default rate 1/1.9: the gauge rises by 0.8 and fTimeFlow falls by
        // 1.52 s, so the next Update keeps the gain.
        comboTimeflow += 0.8f;
        if(comboTimeflow > 1f)
            comboTimeflow = 1f;
        fTimeFlow -= 0.8f / comboTimefactor;
        if (fTimeFlow < 0f)
            fTimeFlow = 0f;
    }
    //------------------------------------------------------------------
    //버닝 모드임을 알려주기
    //------------------------------------------------------------------
    public void SetBurnningMode(bool bFever)
    {
        // Each burn start raises the total and selects the 40-to-47 threshold table; an end call
        // only clears the flag, so that table stays until the chain resets.
        if (bFever)
        {
            cntTotalBurn++;
            cntBurn = 2;
        }
        bBurnMode = bFever;
    }
    //------------------------------------------------------------------
    //시간 연장 시간 내에 있는 지 알려주기
    //------------------------------------------------------------------
    public void LastAddTime(bool bOn)
    {
        // Toggles the 1.5× score multiplier and the per-item UseItemAddTime call.
        bAddTime = bOn;
    }
    //------------------------------------------------------------------
    //미션 성공,실패
    //------------------------------------------------------------------
    public void SuccessMission(int timerFrame)
    {

        // Banks the pending match score as completed-mission score and takes three matches off the
        // running count; each completed mission raises the add-bonus of every later match.
        cntPartMatch-=3;
        cntMissionSuccess++;
        scoreFullMatch += scorePartMatch;
        scorePartMatch = 0;
    }
    /// <summary>
    /// Scores one colour match for mission levels. cnt 0 to 2 picks the tier, and timerFrame 0 and
    /// 1 add the golden and silver bonus. scorePartMatch keeps adding until SuccessMission or
    /// MissMatchMission banks it.
    /// </summary>
    public void MatchColorMission(int cnt,int timerFrame)
    {
        // Stage 7 pays 2500, 4500 or 8500 per tier, with a level bonus of 40 per level above 32
        // and an add-bonus of 20% of the base per completed mission. Level 40, tier 1, two
        // missions and timerFrame 0 give 320 + 1800 + 1350 = 3470 bonus over 4500 base. A cnt
        // outside 0 to 2 changes nothing but still shows the last figures.
        if (gameLevel == 7)
        {
            switch (cnt)
            {
                case 0:
                    nowScoreBonus = (nMyLevel - 32) * 40;
                    scoreLvMatchBonus += nowScoreBonus;
                    nowScoreBonus += (int)(2500f * cntMissionSuccess * 0.2f);
                    scoreAddMatchBonus += (int)(2500f * cntMissionSuccess * 0.2f);
                    if (timerFrame == 0)
                    {
                        scoreGoldenBonus += 750;
                        nowScoreBonus += 750;
                    }
                    else if (timerFrame == 1)
                    {
                        scoreSilverBonus += 375;
                        nowScoreBonus += 375;
                    }
                    nowScoreNormal = 2500;
                    scorePartMatch += 2500;
                    cntPartMatch++;
                    break;
                case 1:
                    nowScoreBonus = (nMyLevel - 32) * 40;
                    scoreLvMatchBonus += nowScoreBonus;
                    nowScoreBonus += (int)(4500f * cntMissionSuccess * 0.2f);
                    scoreAddMatchBonus += (int)(4500f * cntMissionSuccess * 0.2f);
                    if (timerFrame == 0)
                    {
                        scoreGoldenBonus += 1350;
                        nowScoreBonus += 1350;
                    }
                    else if (timerFrame == 1)
                    {
                        scoreSilverBonus += 675;
                        nowScoreBonus += 675;
                    }
                    nowScoreNormal = 4500;
                    scorePartMatch += 4500;
                    cntPartMatch++;
                    break;
                case 2:
                    nowScoreBonus = (nMyLevel - 32) * 40;
                    scoreLvMatchBonus += nowScoreBonus;
                    nowScoreBonus += (int)(8500f * cntMissionSuccess * 0.2f);
                    scoreAddMatchBonus += (int)(8500f * cntMissionSuccess * 0.2f);
                    if (timerFrame == 0)
                    {
                        scoreGoldenBonus += 2550;
                        nowScoreBonus += 2550;
                    }
                    else if (timerFrame == 1)
                    {
                        scoreSilverBonus += 1275;
                        nowScoreBonus += 1275;
                    }
                    nowScoreNormal = 8500;
                    scorePartMatch += 8500;
                    cntPartMatch++;
                    break;
            }
        }
        else
        {
            // Stage 8 pays 1500, 3500 or 7000, with 10 per level above 42 and 15% per completed
            // mission; below level 42 the level term is negative and lowers the bonus totals.
            switch (cnt)
            {
                case 0:
                    nowScoreBonus = (nMyLevel - 42) * 10;
                    scoreLvMatchBonus += nowScoreBonus;
                    nowScoreBonus += (int)(1500f * cntMissionSuccess * 0.15f);
                    scoreAddMatchBonus += (int)(1500f * cntMissionSuccess * 0.15f);
                    if (timerFrame == 0)
                    {
                        scoreGoldenBonus += 450;
                        nowScoreBonus += 450;
                    }
                    else if (timerFrame == 1)
                    {
                        scoreSilverBonus += 225;
                        nowScoreBonus += 225;
                    }
                    nowScoreNormal = 1500;
                    scorePartMatch += 1500;
                    cntPartMatch++;
                    break;
                case 1:
                    nowScoreBonus = (nMyLevel - 42) * 10;
                    scoreLvMatchBonus += nowScoreBonus;
                    nowScoreBonus += (int)(3500f * cntMissionSuccess * 0.15f);
                    scoreAddMatchBonus += (int)(3500f * cntMissionSuccess * 0.15f);
                    if (timerFrame == 0)
                    {
                        scoreGoldenBonus += 1050;
                        nowScoreBonus += 1050;
                    }
                    else if (timerFrame == 1)
                    {
                        scoreSilverBonus += 525;
                        nowScoreBonus += 525;
                    }
                    nowScoreNormal = 3500;
                    scorePartMatch += 3500;
                    cntPartMatch++;
                    break;
                case 2:
                    nowScoreBonus = (nMyLevel - 42) * 10;
                    scoreLvMatchBonus += nowScoreBonus;
                    nowScoreBonus += (int)(7000f * cntMissionSuccess * 0.15f);
                    scoreAddMatchBonus += (int)(7000f * cntMissionSuccess * 0.15f);
                    if (timerFrame == 0)
                    {
                        scoreGoldenBonus += 2100;
                        nowScoreBonus += 2100;
                    }
                    else if (timerFrame == 1)
                    {
                        scoreSilverBonus += 1050;
                        nowScoreBonus += 1050;
                    }
                    nowScoreNormal = 7000;
                    scorePartMatch += 7000;
                    cntPartMatch++;
                    break;
            }
        }
        bMatchColor = true;
    }
    /// <summary>
    /// Banks the pending match score as partial-match score and hides the display at once.
    /// </summary>
    public void MissMatchMission(int cnt)
    {
        scorePartMatchEnd += scorePartMatch;
        scorePartMatch = 0;
        bMatchColor = false;
    }
    //------------------------------------------------------------------
    //게임결과로 보내기
    //------------------------------------------------------------------
    public void EndGame()
    {
        // Stops both displays and adds end-of-round bonuses before reading score_Mission. Totals
        // then go into gameManager's result fields, with the fields that do not apply to the mode
        // set to 0.
        bReflesh = false;
        bMatchColor = false;
        CalculateBonusPoint();

        int num = 0;
        if (gameLevel == 7 || gameLevel == 8)
        {
			// Mission total: all four bonus kinds plus banked full and partial match scores. Score
			// still pending in scorePartMatch is not included.
			num = this.scoreGoldenBonus + this.scoreSilverBonus + this.scoreAddMatchBonus +this.scoreLvMatchBonus;

            gameManager.instance._nowGamePlusCharBonus = 0;
            gameManager.instance._nowGameComboScore = 0;
            gameManager.instance._nowGameCombo = 0;
            gameManager.instance._nowGameComboStop = 0;

			gameManager.instance._nowGamwMissionGolden = this.scoreGoldenBonus;
			gameManager.instance._nowGameMissionSilver = this.scoreSilverBonus;
            gameManager.instance._nowGameMissionAddBonus = this.scoreAddMatchBonus;
            // Mission results reuse the fruit and serving fields for completed missions, matches
            // and their scores.
            gameManager.instance._nowGameFruits = this.cntMissionSuccess;
            gameManager.instance._nowGameFruitsScore = this.scoreFullMatch;
            gameManager.instance._nowGameServing = this.cntPartMatch;
			gameManager.instance._nowGameServingScore = this.scorePartMatchEnd;
            gameManager.instance._nowGameExtraBonus = this.scoreLvMatchBonus;
            gameManager.instance._nowGameTotalBonus = num;
			gameManager.instance._nowGameScore = num + this.scoreFullMatch + this.scorePartMatchEnd;
        }
        else
        {
            // Scorenow is not used here; the final score is rebuilt from combo, mission,
            // character, guest and fruit totals.
            num = this.score_Combo + this.score_Mission + this.totalComboBonus;
            gameManager.instance._nowGamePlusCharBonus = totalComboBonus;
            gameManager.instance._nowGameComboScore = this.score_Combo + this.totalComboBonus;
            gameManager.instance._nowGameCombo = cntMAXCombo;
            gameManager.instance._nowGameComboStop = cntComboStop;
            gameManager.instance._nowGameFruits = this.cntTotal_fruit;
            gameManager.instance._nowGameFruitsScore = this.scoreTotal_fruit;
            gameManager.instance._nowGameServing = this.cntTotal_guest;
            gameManager.instance._nowGameServingSpecial = this.cntTotal_SpecialGuest;
            gameManager.instance._nowGameServingScore = this.scoreTotal_guest;
			gameManager.instance._nowGameExtraBonus = this.score_Mission;
			gameManager.instance._nowGameTotalBonus = num;
			gameManager.instance._nowGameScore = num + this.scoreTotal_guest + this.scoreTotal_fruit;

            gameManager.instance._nowGamwMissionGolden = 0;
            gameManager.instance._nowGameMissionSilver = 0;
            gameManager.instance._nowGameMissionAddBonus = 0;
        }

        ConnectServer.Instance.ConnEndSingleGame();
    }


    /// <summary>
    /// These two only flip the flag that Update checks; the chain state is kept, so the gauge
    /// resumes where it stopped.
    /// </summary>
    public void ProcTimeOver()
	{
		bPause=false;
    }

	public void ProcNowStart()
	{
		bPause=true;
    }

    /// <summary>
    /// Slot 0 loads the combo-counter background and character sheet, slot 1 the score-side icon
    /// sheet. Codes "1" to "4" and "101" to "104" share the same sheets, and any other code leaves
    /// a null texture while still setting the show flag.
    /// </summary>
    private void LoadCharacterIcon(string name, int lv, int which)
    {

         
        if (which == 0)
        {
            txCharComboBg = (Texture)Resources.Load("PlayGame/bg_smallchar");
            switch (name)
            {
                case "1":
                    txCharCombo = (Texture)Resources.Load("Character/char_orange");
                    break;
                case "2":
                    txCharCombo = (Texture)Resources.Load("Character/char_berry");
                    break;
                case "3":
                    txCharCombo = (Texture)Resources.Load("Character/char_bb");
                    break;
                case "4":
                    txCharCombo = (Texture)Resources.Load("Character/char_kiwi");
                    break;

                case "101":
                    txCharCombo = (Texture)Resources.Load("Character/char_orange");
                    break;
                case "102":
                    txCharCombo = (Texture)Resources.Load("Character/char_berry");
                    break;
                case "103":
                    txCharCombo = (Texture)Resources.Load("Character/char_bb");
                    break;
                case "104":
                    txCharCombo = (Texture)Resources.Load("Character/char_kiwi");
                    break;
                default:
                    txCharCombo = null;
                    break;
            }

        }
        else
        {
            switch (name)
            {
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
        }

        bSHowIcon[which] = true;
        // Column is (lv − 1) mod 5 and row is (lv − 1) / 5, each divided by 5: level 7 gives (0.2,
        // 0.2).
        float x = (lv - 1) % 5 / 5f; // exp : lv=2 ,  1/5=0.2f
        float y = (lv - 1) / 5 / 5f; // exp : lv=2 , (1/5)/5

        uvCharIcon = new Vector2(x, y);
        	
    }
}
