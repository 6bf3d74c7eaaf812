/*
 * Runs the heads-up display and round flow of one single-player play scene. It counts the Ready
 * and Go intro and ticks the round clock once per second. It draws the clock, time gauge, item
 * slots, burn banners and gift-box effect, and in mode 7 the colour mission panel. Update advances
 * timers and state flags, while OnGUI draws from those same fields and handles the serve and pause
 * buttons. Gameplay itself lives in scriptMain, found in Awake, which this class starts, pauses
 * and feeds events; other scene objects are looked up by name. FinishBend must be called before
 * the intro can advance.
 */
using UnityEngine;

public class Script_Play_Sgl_UI24 : MonoBehaviour {
	
	public GUISkin btnPauseGame;
	/// <summary>
	/// Set by the pause button, SetPause and SetPauseForTutor. While true the clock stops, mission
	/// timers freeze and item slots ignore taps. It is cleared when the resume countdown finishes
	/// in Update.
	/// </summary>
	private bool bPauseGame = false;

	/// <summary>
	/// Serve-button skins chosen in OnGUI by pressedJcyColor: 0 uses the neutral skin, 1 to 4 the
	/// coloured ones, and any other value falls back to neutral.
	/// </summary>
	public GUISkin btnServJuice_nor;
	public GUISkin btnServJuice_red;
	public GUISkin btnServJuice_yellow;
	public GUISkin btnServJuice_blue;
	public GUISkin btnServJuice_green;

	/// <summary>
	/// Seconds of play per clock tick; Update adds frame time to startTime and removes one second
	/// from timeGame each time it reaches this.
	/// </summary>
	private float timeDelay = 1.0f;
	/// <summary>
	/// Whole seconds left in the round. Awake sets it from the mode, items and gifts add 3, and
	/// reaching 0 in SetTime ends the round.
	/// </summary>
	private int timeGame = 60;
	/// <summary>
	/// Round length for the mode, kept fixed so that Time_GameMode - timeGame gives the elapsed
	/// seconds used by the gauge and by every scheduled event in SetTime.
	/// </summary>
	private int Time_GameMode = 60;
	/// <summary>
	/// Layout scale factors set in Start; every rectangle is written in a 960-wide design space and
	/// multiplied by these.
	/// </summary>
	private float screenDX = 0;
	private float screenDY = 0;

	private int  nMyLevel = 0;

	/// <summary>
	/// Play mode from gameManager. Modes 2, 6 and 7 have no juice buttons, mode 4 uses four and
	/// mode 5 three, and mode 7 swaps the burn banner for the colour mission.
	/// </summary>
	private int curGameLV= 0;
	private Script_Play_SglLv24 scriptMain; 

	/// <summary>
	/// Juice colour the player has picked, 1 to 4, or 0 for none; set through FillJuiceColor and
	/// cleared after a serve or by RestoreJuiceBtn(0).
	/// </summary>
	private int pressedJcyColor = 0;

	/// <summary>
	/// Found by name in Start; receives alarm starts, intercepts and pause state.
	/// </summary>
	private GameObject EventAlarm;	
	public GameObject _useItemColor;
	public GameObject _useItemBreakIce;
	/// <summary>
	/// Instance of _useItemColor created in GetEquipedItems; the type 1 item plays its effect
	/// through it.
	/// </summary>
	private GameObject touchItemColor;

	public  GUITexture PlayReady;
	public  GUITexture PlayGo;
	public  GUITexture PlayEnd;
	public  GUITexture TimeGauge;
	public  GUITexture TimeIcon;
	
	/// <summary>
	/// Seconds since the intro began: up to 1.3 shows Ready, 1.3 to 2.3 shows Go, and from 2.3 the
	/// round starts.
	/// </summary>
	private float startGame   = 0.0f;
	/// <summary>
	/// Seconds since time over; the end banner stays for 1.5 s before the result page is requested.
	/// </summary>
	private float endGame     = 0.0f;
	private bool  endding     = false;
	/// <summary>
	/// Frame time accumulated toward the next one-second clock tick.
	/// </summary>
	private float startTime   = 0.0f;
	private bool  starting    = false;
	
	private bool bStartingEffectSound = false;
	private bool bResultPage = false;
	
	private Texture txFeverBurnDoubleText;
	private Texture txFeverBurnDouble;
	private Texture txFeverBurnQuick;
	private Texture txFeverBurnQuickText;
	
	private Texture txRibbonItemBoxBg;
	private Texture txRibbonBoomLight;
	private Texture txRibbonBangBang;
	private Texture txRibbonItemSet;
	private Texture txRibbonNothingBg;
	
	private Rect rectRibbonEff;
	/// <summary>
	/// Current frame of the gift-box effect, the integer part of fRibbonEffTime, which rises 6 per
	/// second; DrawRibbonBombEffect draws frames 1 to 13.
	/// </summary>
	private int statusRibbonEff = 0;
	private float fRibbonEffTime = 0.0f;
	/// <summary>
	/// True while the gift-box effect plays. The clock, pause button, serve button and item taps
	/// are held off until ApplyRibbonBox runs.
	/// </summary>
	private bool bEarnRibbonBox = false;
	/// <summary>
	/// Set once the round's gift box has been spawned; nothing in this class clears it, so SetTime
	/// spawns at most one per round.
	/// </summary>
	private bool bRibbonBoxMode = false;
	/// <summary>
	/// Gift picked by EarnRibbonBox, 0 to 7; also the column in the 8-cell txRibbonItemSet sheet.
	/// </summary>
	private int typeRibbonBox   = -1;
	/// <summary>
	/// Item slot, 0 or 1, that a type 0 gift refills and that the slot highlight is drawn over.
	/// </summary>
	private int nWhichSlot 		= -1;
	
	/// <summary>
	/// Burn kind: 0 none chosen, 1 selects the double textures and StartBurnTime(1), 2 the quick
	/// ones and StartBurnTime(2).
	/// </summary>
	private int typeFever = 0;
	/// <summary>
	/// Burn stage: 0 idle, 1 gauge started with the text banner shown, 2 burning.
	/// </summary>
	private int statusFever = 0;
	/// <summary>
	/// Points added by FillGaugeFever; reaching 10 starts a burn and resets it to 0.
	/// </summary>
	private int nGaugeFeverItem = 0;
	/// <summary>
	/// Rises 6 per second in Update unless the gift effect or the burn tutorial stop is active. It
	/// picks the 3-row banner frame and, while burning, is compared with fBurnTimeFull; it is reset
	/// to 0 when a burn starts.
	/// </summary>
	private float fIndexSprite = 0.0f;
	/// <summary>
	/// Burn length in fIndexSprite units; 30 units at 6 per second is 5 seconds.
	/// </summary>
	private float fBurnTimeFull = 30.0f;
	/// <summary>
	/// Extra burn units from the character, twice its burntime; e.g. burntime 3 gives 6 units, one
	/// more second.
	/// </summary>
	private float fAddBurnTimeForChar = 0;
	
	/// <summary>
	/// Bomb count from the character, passed to StartBombForCharacter after the character bomb
	/// animation.
	/// </summary>
	private int nAddBombForCharacter = 0;
	
	private Texture txBgMission;	
	private Texture txBgMissionTimer;	
	private Texture txMissionColor;	
	private Texture txMissionComplete;	
	private Texture txMissionFailed;	
	private Texture txMissionTimer;
	private Texture txMissionNumber;
	
	/// <summary>
	/// Three colours, each 0 to 2, that must be matched in order; index 0 set to -1 hides the panel
	/// during the completion animation.
	/// </summary>
	private int[] typeMission = new int[3];
	/// <summary>
	/// Per slot, 0 until matched and 1 after; used as the column in the mission fruit sheet.
	/// </summary>
	private int[] typeCompleteMission = new int[3];
	/// <summary>
	/// How many of the current three colours are matched, which is also the index of the next
	/// colour to check.
	/// </summary>
	private int cntCompleteMission = 0;
	/// <summary>
	/// Missions completed this round, drawn as two digits by DrawCompleteMatch.
	/// </summary>
	private int cntTotalCompleteMatch = 0;
	/// <summary>
	/// While true, SetMissionColor plays the staggered entry of the three fruit icons.
	/// ResetMissionColor sets it, and it clears when the last icon reaches frame 4.
	/// </summary>
	private bool bFailMission = false;
	/// <summary>
	/// Keeps the failed-match banner up until fMissionTimer, rising 15 per second, passes 12.
	/// </summary>
	private bool bFailedMatch = false;
	private bool bCompleteMission = false;
	/// <summary>
	/// Animation progress of each mission icon: -1 before entry, and values from 1 upward during
	/// completion.
	/// </summary>
	private float[] fTimeMissionFruit = new float[3];
	private Rect[] rCompleteCount;
	private Rect[] rMission1;
	private Rect[] rMission2;
	private Rect[] rMission3;
	/// <summary>
	/// Seconds since the current mission began; also serves as the animation clock of the fail and
	/// complete banners.
	/// </summary>
	private float fMissionTimer = 0.0f;
	private float fMissionTimerBg = 0.0f;
	private float fMissionTimerSpin = 0.0f;
	private string sMissionTimer = string.Empty;
	private float fMissionCountComplete = 0.0f;
	/// <summary>
	/// Mission timer stage: 0 during the first 5 s, 1 until 10 s, then 2, when the timer dial is
	/// hidden; passed to ComboPlus with each match.
	/// </summary>
	private int statusMissionTimer = 0;	
	
	private Texture txTime;
	
	/// <summary>
	/// One-shot request to start the gameplay music on the next Update.
	/// </summary>
	private bool bPlayBGM = false;
	/// <summary>
	/// One-shot request for the game-over sound.
	/// </summary>
	private bool bTimeOver = false;
	/// <summary>
	/// Set on first entry to the last 10 seconds, so the stop-music and time-close sounds play
	/// once.
	/// </summary>
	private bool bTimeClose = false;
	/// <summary>
	/// Keeps the result page from being requested more than once.
	/// </summary>
	private bool bTimeBoard = false;	
	
	/// <summary>
	/// Event chosen by TestEventAlarm and read later by StartEvent: 0 fruit colour change, 1 guest
	/// colour change, 2 frozen fruit.
	/// </summary>
	private int typeEvent = 0;
	/// <summary>
	/// Marks that the current 10-second event check has run, so SetTime calls TestEventAlarm only
	/// on the first frame of that second.
	/// </summary>
	private bool bIsEvent = false;
	/// <summary>
	/// Events started this round, by type; the per-mode caps in TestEventAlarm read them.
	/// </summary>
	private int cntEventIce = 0;
	private int cntEventFruit = 0;
	private int cntEventGuest = 0;
	
	/// <summary>
	/// Slot copies of the player's equipped items, filled in GetEquipedItems.
	/// </summary>
	private _InfoItem[] equipItems = new _InfoItem[3];
	/// <summary>
	/// Uses left per slot; 0 for empty slots.
	/// </summary>
	private int[] equipItemCnt = new int[3];
	
	private GUITexture[] guitxItem = new GUITexture[3];	
	private Rect[] rectItem = new Rect[3];
	/// <summary>
	/// Top-left UV of each slot's icon in the 3-column, 4-row item sheet.
	/// </summary>
	private Vector2[] uvItem = new Vector2[3];
	private Texture txNumberItem;
	private Texture txItemSet;
	
	/// <summary>
	/// Set when any slot holds item type 4; UseItemAddTime clears it after its one use.
	/// </summary>
	private bool haveTimeItem = false;
	
	/// <summary>
	/// Per-slot item ID and use count, reported by ArrangeUsedItem.
	/// </summary>
	private _UsedItem[] usedItem = new _UsedItem[3];
	/// <summary>
	/// Clock value when a fruit bomb last exploded. It starts at 100, above any starting clock, so
	/// the first event checks are not blocked.
	/// </summary>
	private int nFruitBombRestTime = 100;
	/// <summary>
	/// Clock second of the last bomb roll, so the roll happens once per qualifying second rather
	/// than on each frame.
	/// </summary>
	private int nBombCheckTime = -1;
	/// <summary>
	/// While true, OnGUI plays the character bomb animation and then calls StartBombForCharacter.
	/// </summary>
	private bool bStartBombForChar = false;
	/// <summary>
	/// True when the character carries bombs; fruit bombs are then started with testBomb's last
	/// argument false, and the character animation runs.
	/// </summary>
	private bool bCharForFruitBomb = false;
	/// <summary>
	/// Set once the round's fruit bomb has been spawned; nothing in this class clears it.
	/// </summary>
	private bool bFruitBombMode = false;
	
	/// <summary>
	/// True during the 3-second resume countdown after a pause.
	/// </summary>
	private bool bCountDown = false;
	private Texture[] txCountDown = new Texture[3];
	/// <summary>
	/// Countdown seconds left; the integer part, capped at 2, picks the digit texture.
	/// </summary>
	private float fTimeCount = 3.0f;
	
	/// <summary>
	/// Juice button scripts, assigned in InitJuiceButtons or SetJuiceBtn; used only in modes 4 and
	/// 5.
	/// </summary>
	private Script_JuicyBtn BtnJcy01;
	private Script_JuicyBtn BtnJcy02;
	private Script_JuicyBtn BtnJcy03;
	private Script_JuicyBtn BtnJcy04;
	
	/// <summary>
	/// Set by FinishBend; the Ready phase does not advance until it is true.
	/// </summary>
	private bool bStartingBend = false;
	
	private bool  bTutorStopForGift = false;
	private bool  bTutorStopForBurn = false;
	private bool  bTutorStopForBlack= false;
	private bool  bTutorStopForBlackItem = false;
	private bool  bTutorStopForItemEnd = false;
	/// <summary>
	/// Shared timer: it paces the scripted mission tutorial steps and the wobble of a tutorial item
	/// slot.
	/// </summary>
	private float fTimeForTutorStopItem = 0;
	/// <summary>
	/// Slot holding the tutorial item, set in GetEquipedItems.
	/// </summary>
	private int   nSlotForTutorStop = -1;
	/// <summary>
	/// Four wobble frames each for the slot 0 and slot 1 highlights during item tutorials.
	/// </summary>
	private Rect[] rectItemForTutor1 = new Rect[4]; 
	private Rect[] rectItemForTutor2 = new Rect[4]; 
		
	private bool bTutorStopForIce = false;
	private bool bTutorStopForIceItem = false;
	
	private bool bTutorStopForMission = false;
	private int statusMissionTutorAct = -1; // -1 : off , 0~2 : material matched, 3 : mission success, 4 : to missioncolor, 5 : off
	/// <summary>
	/// When true, a full-screen dim is drawn behind the mission panel.
	/// </summary>
	private bool bTutorMissionAct = false;
	
	private Texture txCharIconBg = null;
	private Texture txCharIcon = null;
	private Vector2 uvCharIcon = Vector2.zero;
	/// <summary>
	/// Index 0 is set when the character extends burns, index 1 when it adds bombs.
	/// </summary>
	private bool[] bShowIcon = new bool[2];
	/// <summary>
	/// Six frames for the character bomb animation, filled in Start only when bShowIcon[1] is set.
	/// </summary>
	private Rect[] rectCharForBomb = new Rect[6];
	private float fTimeBombForChar = 0.0f;
	/// <summary>
	/// 0 until the character's burn extension has been applied in the current burn, then 1, which
	/// also hides the icon.
	/// </summary>
	private int burnStepForChar = 0;
	
	/// <summary>
	/// Reads the mode, player level and character bonuses from gameManager. Awake runs before
	/// Start, so Start can rely on bShowIcon and curGameLV.
	/// </summary>
	void Awake()
	{
		// Time runs at normal speed from the first frame of this scene.
		Time.timeScale = 1;
		
		bResultPage = false;
		
		bStartingEffectSound = false;
		
		nMyLevel = gameManager.instance._MyLv;
		
		curGameLV = gameManager.instance._GameLevel;

		// Round length per mode: mode 2 is 50 s, mode 6 is 45 s, and all others are 60 s.
		if(curGameLV == 2)
		{
			timeGame = 50;
			Time_GameMode = 50;
		}
		else if(curGameLV == 6)
		{
			timeGame = 45;
			Time_GameMode = 45;
		}
		else
		{
			timeGame = 60;
			Time_GameMode = 60;
		}
		
		fBurnTimeFull = 30.0f;
		// Character bonuses apply only if the current character is both in use and active; either
		// bonus loads the icon texture.
		if(gameManager.instance._MyCurrentChar._using && gameManager.instance._MyCurrentChar._active)
		{
			if(gameManager.instance._MyCurrentChar._bombcount != 0)
			{
				bCharForFruitBomb = true;
				nAddBombForCharacter = (int)gameManager.instance._MyCurrentChar._bombcount;
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type,gameManager.instance._MyCurrentChar._level,1);
			}
			if(gameManager.instance._MyCurrentChar._burntime != 0)
			{
				fAddBurnTimeForChar = gameManager.instance._MyCurrentChar._burntime * 2.0f;
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type,gameManager.instance._MyCurrentChar._level,0);
			}
		}
		
		// Found by camera name; every gameplay call in this class goes through it.
		scriptMain = GameObject.Find("Camera_PlaySgl24").GetComponent<Script_Play_SglLv24>();
		
		gameManager.instance.SetStatusScene(8);
		
	}
	
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	void Start()
	{
		// Both factors come from the screen width, so layout scales uniformly from the 960-wide
		// design; e.g. at 1920 px wide both are 2.0.
		screenDX = (float)Screen.width / 960.0f;
		screenDY = ((float)Screen.width * 2)/ 1920.0f;

		// Mode 7 hides the top black box; other modes place it at the top-left of the inset space.
		if(curGameLV == 7)
		{
			transform.Find("UI_UPside").guiTexture.enabled = false;
		}
		else
		{
			transform.Find("UI_UPside").guiTexture.pixelInset = new Rect(-388*screenDX,254*screenDY,288*screenDX,66*screenDY); //UI top black box
		}
		
		transform.Find("UI_UPsideTime").guiTexture.pixelInset = new Rect(99*screenDX,254*screenDY,228*screenDX,66*screenDY);//time & burngage box
		
		// The bottom bar behind the juice buttons exists only in modes 4 and 5.
		if(curGameLV == 4 || curGameLV == 5)
		{
			transform.Find("UI_BottomUI_4zul").guiTexture.pixelInset = new Rect(-376*screenDX,-320*screenDY,857*screenDX,149*screenDY); //UI Bottom black
		}
		else
		{
			transform.Find("UI_BottomUI_4zul").gameObject.SetActive(false);
		}
		
		
		guitxItem[0] = transform.FindChild("UI_Itm00").guiTexture; //Equiped Item1
		guitxItem[1] = transform.FindChild("UI_Itm01").guiTexture; //Equiped Item2
		guitxItem[2] = transform.FindChild("UI_Itm02").guiTexture; //Equiped Item3
		
		// Slot textures are stacked 102 units apart, with slot 0 highest. rectItem below places
		// the drawn icons at the same spacing, in GUI coordinates whose origin is the top-left.
		guitxItem[2].pixelInset = new Rect(-470*screenDX,-323*screenDY,100*screenDX, 100*screenDY);
		guitxItem[1].pixelInset = new Rect(-470*screenDX,-221*screenDY,100*screenDX, 100*screenDY);
		guitxItem[0].pixelInset = new Rect(-470*screenDX,-119*screenDY,100*screenDX, 100*screenDY);

		TimeGauge.pixelInset = new Rect(117*screenDX,  268*screenDY, 175*screenDX, 38*screenDY);
		TimeIcon.pixelInset = new Rect(281*screenDX,  250*screenDY, 63*screenDX, 68*screenDY);
			
		// Parents the intro and end banners to this object and hides all but Ready.
		PlayReady.transform.parent = this.transform;
		PlayGo.transform.parent = this.transform;
		PlayEnd.transform.parent = this.transform; 
		PlayReady.transform.localPosition = new Vector3(0.5f, 1.5f, 13);
		PlayGo.transform.localPosition =new Vector3(0.5f, 1.5f, 13);
		PlayEnd.transform.localPosition =new Vector3(0.5f, 1.5f, 13);
		PlayReady.enabled = true;
		PlayGo.enabled = false;
		PlayEnd.enabled = false;

		rectItem[0] = new Rect(7*screenDX, 337*screenDY, 100*screenDX, 100*screenDY);
		rectItem[1] = new Rect(7*screenDX, 439*screenDY, 100*screenDX, 100*screenDY);
		rectItem[2] = new Rect(7*screenDX, 541*screenDY, 100*screenDX, 100*screenDY);

		// The bomb animation frames are needed only when Awake found a bomb-carrying character.
		if(bShowIcon[1])
		{
			rectCharForBomb[0] = new Rect(440*screenDX, 130*screenDY, 60*screenDX,60*screenDY); //60
			rectCharForBomb[1] = new Rect(408*screenDX, 98*screenDY, 124*screenDX,124*screenDY); //124
			rectCharForBomb[2] = new Rect(411*screenDX, 101*screenDY, 118*screenDX,118*screenDY); //118
			rectCharForBomb[3] = new Rect(409*screenDX, 99*screenDY, 121*screenDX,121*screenDY); //121
			rectCharForBomb[4] = new Rect(410*screenDX, 100*screenDY, 120*screenDX,120*screenDY); //120
			rectCharForBomb[5] = new Rect(410*screenDX, 120*screenDY, 120*screenDX,120*screenDY); //120			
		}
		
		// Runs after screenDX and screenDY are set, because it builds the tutorial rectangles from
		// them.
		GetEquipedItems();
		
		txItemSet = (Texture)Resources.Load("Items/Items"); 
		txNumberItem = (Texture)Resources.Load("Common/number_apple"); 

		// Banner text and the gift sheet come in one set for locale ko and in an English set
		// otherwise.
		switch(gameManager.instance.GetLocale())
		{
		case "ko":
			txFeverBurnDoubleText = (Texture)Resources.Load("SpritePlay/Burn_double_Text");
			txFeverBurnQuickText = (Texture)Resources.Load("SpritePlay/Burn_quick_Text");
			txRibbonItemSet = (Texture)Resources.Load("Fruits/giftbomb_items");
			break;
		default:
			txFeverBurnDoubleText = (Texture)Resources.Load("SpritePlay/Burn_double_Text_en");
			txFeverBurnQuickText = (Texture)Resources.Load("SpritePlay/Burn_quick_Text_en");
			txRibbonItemSet = (Texture)Resources.Load("Fruits/giftbomb_items_en");
			break;
		}
		
		// Mode 7 loads the mission textures and sizes the timer label font to the screen height,
		// e.g. 16 px at 480 high and 32 at 960.
		if(curGameLV == 7)
		{			
			btnPauseGame.label.font=gameManager.instance.m_localFont;
			btnPauseGame.label.fontSize=(int)(Screen.height * 16.0f / 480.0f);
			
			txBgMission = (Texture)Resources.Load("PlayGame/mission_bg");
			txBgMissionTimer = (Texture)Resources.Load("PlayGame/mission_timerbg");
			txMissionColor = (Texture)Resources.Load("PlayGame/mission_fruit");
			txMissionComplete = (Texture)Resources.Load("PlayGame/mission_colormatch");
			txMissionFailed = (Texture)Resources.Load("PlayGame/mission_colorfail");
			txMissionTimer = (Texture)Resources.Load("Guests/Gtimer_all");
			txMissionNumber = (Texture)Resources.Load("Common/num_missioncount");
			
			SetRectMission();
			// Tutorial step 1001 starts the scripted mission tutorial.
			if(gameManager.instance._stopTutorStep == 1001)
			{
				bTutorStopForMission = true;
			}
		}
		else
		{
			// Outside mode 7, the mission tutorial state is parked at 100, away from -1 and the 0
			// to 5 steps.
			statusMissionTutorAct = 100;
		}
		
		txFeverBurnDouble = (Texture)Resources.Load("SpritePlay/Burn_double_Bg");
		txFeverBurnQuick = (Texture)Resources.Load("SpritePlay/Burn_quick_Bg");
		txRibbonNothingBg = (Texture)Resources.Load("Common/NothingBg");
		
		
		// Gift-effect textures load only above level 5, the same level at which SetTime can first
		// spawn a gift box.
		if(nMyLevel > 5)
		{
			txRibbonItemBoxBg = (Texture)Resources.Load("Fruits/giftbomb_itembox");
			txRibbonBoomLight = (Texture)Resources.Load("Fruits/giftbomb_boomlight");
			txRibbonBangBang =  (Texture)Resources.Load("Fruits/giftbomb_bangbang");
		}
		
		txCountDown[0] = (Texture)Resources.Load("Numbers/Countdown_0");
		txCountDown[1] = (Texture)Resources.Load("Numbers/Countdown_1");
		txCountDown[2] = (Texture)Resources.Load("Numbers/Countdown_2");
		
		txTime = (Texture)Resources.Load("Common/number_timeattack"); 
		
		// The Ready phase waits for FinishBend after this slide starts.
		transform.FindChild("StartBend").GetComponent<Script_StartBend>().SlideOn();
		
		EventAlarm = GameObject.Find("EventAlarm").gameObject;
		
		Texture txBackground = (Texture)Resources.Load("Common/BG_palygame_02"); 
		GameObject.Find("Background").renderer.material.SetTexture("_MainTex", txBackground);
		
		// Applies the player's sound settings before any music starts.
		if(!gameManager.instance._turnOnOffBGM)
			Script_SoundManager.Instance.TurnOFFBGM();
		
		if(!gameManager.instance._turnOnOffEffectSound)
			Script_SoundManager.Instance.TurnOFFEffect();

		AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
	}
	
	/// <summary>
	/// Draws the HUD on every GUI event and handles its two buttons. It also advances the character
	/// bomb animation, so that timer moves on each OnGUI call rather than once per frame.
	/// </summary>
	void OnGUI()
	{
		GUI.depth = 5;
		DrawTime();
		
		if(curGameLV == 4 || curGameLV == 5)
		{
			switch(pressedJcyColor)
			{
			case 0:
				GUI.skin = btnServJuice_nor;
				break;
			case 1:
				GUI.skin = btnServJuice_red;
				break;
			case 2:
				GUI.skin = btnServJuice_yellow;
				break;
			case 3:
				GUI.skin = btnServJuice_blue;
				break;
			case 4:
				GUI.skin = btnServJuice_green;
				break;
			default:
				GUI.skin = btnServJuice_nor;
				break;
			}
			
			// The serve button is drawn as an inert box before the start, after time over and
			// during the resume countdown.
			if(endding || !starting || bCountDown)
			{
				GUI.Box(new Rect(758*screenDX, 499*screenDY, 190*screenDX, 122*screenDY),string.Empty);
			}
			else
			{
				if(GUI.Button(new Rect(758*screenDX, 499*screenDY, 190*screenDX, 122*screenDY), string.Empty))
				{
					// Serving is ignored during the gift effect. With a colour picked, the guest
					// check receives 0 to 3 and the buttons snap back; with none, a fail sound
					// plays.
					if(!bEarnRibbonBox)
					{						
						if(pressedJcyColor != 0)
						{
							Script_SoundManager.Instance.Effect_SelectJuiceBtn();
							scriptMain.CheckGuestJuice(pressedJcyColor -1);
							BtnJcy01.RestorePosition();
							BtnJcy02.RestorePosition();
							BtnJcy03.RestorePosition();
							if(curGameLV == 4)
								BtnJcy04.RestorePosition();
							pressedJcyColor = 0;
						}						
						else
						{
							Script_SoundManager.Instance.Effect_ServBad(0);
						}
					}
				}
			}
		}
		
		DisplayEquipItemCount(0,equipItemCnt[0]);
		DisplayEquipItemCount(1,equipItemCnt[1]);
		DisplayEquipItemCount(2,equipItemCnt[2]);
		
		// The pause button acts only outside the gift effect and when not already paused; it
		// freezes the juice buttons and combo before opening the pause popup.
		GUI.skin = btnPauseGame;
		if(GUI.Button(new Rect(870 * screenDX, 10 * screenDY, 80 * screenDX, 80 * screenDY), string.Empty))
		{
			if(!bEarnRibbonBox && !bPauseGame)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				
				if(curGameLV == 4 || curGameLV == 5)
				{
					BtnJcy01.ProcTimeOver();
					BtnJcy02.ProcTimeOver();
					BtnJcy03.ProcTimeOver();
					if(curGameLV == 4)
						BtnJcy04.ProcTimeOver();
				}
				
				bPauseGame = true;
				GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcTimeOver();
				gameManager.instance._isPauseGameForQuit = true;
				GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PauseSglGame();
			}
		}
		
		// Mode 7 draws the mission panel once play has started; other modes draw the burn banner.
		if(curGameLV == 7)
		{
			if(starting)
			{
				SetMissionColor(); 
				DrawCompleteMatch();
			}
		}
		else
		{
			SetBurnTime();
		}
		
		if(bCountDown)
		{
			// Digit index: 3.0 gives 3, capped to 2; 1.4 gives 1; 0.6 gives 0.
			int index = (int)fTimeCount;
			if(index > 2)
				index =2;
			
			Graphics.DrawTexture(new Rect(366*screenDX,204*screenDY,206*screenDX,260*screenDY), txCountDown[index]);
		}
		
		if(bEarnRibbonBox)
		{
			DrawRibbonBombEffect(statusRibbonEff);
		}
		
		if(bStartBombForChar)
		{
			// Two units per call over six frames: the index cycles 0 to 5, frame 5 reuses frame
			// 4's background, and past 5 units the bombs are handed to scriptMain.
			fTimeBombForChar += 2 * Time.deltaTime;
			int index = (int)fTimeBombForChar % 6;
			if(index < 5)
			{
				Graphics.DrawTexture(rectCharForBomb[index],txCharIconBg);
			}
			else
			{
				Graphics.DrawTexture(rectCharForBomb[4],txCharIconBg);
			}
			
			Graphics.DrawTexture(rectCharForBomb[index],txCharIcon,new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f),0,0,0,0);
			
			if(fTimeBombForChar > 5.0f)
			{				
				scriptMain.StartBombForCharacter(true,nAddBombForCharacter);
				bStartBombForChar = false;
				fTimeBombForChar = 0;
			}
		}
	}
	
	/// <summary>
	/// Drives the per-frame state: countdown and clock while playing, the intro before the start,
	/// the end sequence after time over, and item slot taps.
	/// </summary>
	void Update () {
		
		if(starting)
		{
			// Resume countdown: when it runs out, gameplay, alarms and combo resume and the pause
			// flag clears.
			if(bCountDown)
			{
				fTimeCount -= Time.deltaTime;
				if(fTimeCount < 0)
				{
					fTimeCount = 0;
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcNowStart();
					scriptMain.SetPause(false);
					EventAlarm.GetComponent<Script_AlarmEvent>().SetPause(false);
					bPauseGame = false;
					bCountDown = false;
				}
			}
			else
			{

			// The clock ticks only when not paused and no gift effect is playing; each full
			// timeDelay removes one second.
			if(!bEarnRibbonBox && !bPauseGame)
			{
				startTime += Time.deltaTime;
				if(startTime >= timeDelay)
				{
					startTime = 0.0f;
					timeGame--;
				}
			}
			
			if(curGameLV == 7  && !bPauseGame)
			{
				// The failed-match banner lasts 12 units at 15 per second, 0.8 s.
				if(bFailedMatch)
				{
					fMissionTimer += 15.0f * Time.deltaTime;
					if(fMissionTimer > 12.0f)
					{
						fMissionTimer = 0.0f;
						bFailedMatch = false;
					}
				}
				
				// Staggered entry: icon 0 moves 12 per second from -1; icon 1 starts once icon 0
				// passes 2, and icon 2 once icon 1 passes 2. Each stops at 4, the last frame
				// SetMissionColor draws.
				if(bFailMission)
				{
					fTimeMissionFruit[0] += 12.0f * Time.deltaTime;
					if(fTimeMissionFruit[0] > 2.0f)
					{
						fTimeMissionFruit[1] += 12.0f * Time.deltaTime;
						if(fTimeMissionFruit[1] > 2.0f)
							fTimeMissionFruit[2] += 12.0f * Time.deltaTime;
					}
					
					
					if(fTimeMissionFruit[0] > 4.0f)
						fTimeMissionFruit[0] = 4.0f;
					
					if(fTimeMissionFruit[1] > 4.0f)
						fTimeMissionFruit[1] = 4.0f;
					
					if(fTimeMissionFruit[2] > 4.0f)
						fTimeMissionFruit[2] = 4.0f;
				}
				else if(bCompleteMission)
				{
					fMissionTimer += 12.0f * Time.deltaTime;
					fTimeMissionFruit[0] += 8.0f * Time.deltaTime;
					fTimeMissionFruit[1] += 8.0f * Time.deltaTime;
					fTimeMissionFruit[2] += 8.0f * Time.deltaTime;
					
					fMissionCountComplete += 10.0f * Time.deltaTime;
					
					if(fTimeMissionFruit[0] > 4.2f)
					{
						ResetMissionColor();
					}
					else if(fTimeMissionFruit[0] > 3.5f)
					{
						typeMission[0] = -1;
					}
				}
				else if(statusMissionTimer == 0)
				{
					fMissionTimer += 1.0f * Time.deltaTime;
					fMissionTimerBg += 1.3f * Time.deltaTime;
					fMissionTimerSpin += 3.0f * Time.deltaTime;
					
					if(fMissionTimer > 5.0f)
					{
						statusMissionTimer  = 1;
						fMissionTimerBg = 0;
						fMissionTimerSpin = 0;
						sMissionTimer = "15 %";
					}
				}
				else if(statusMissionTimer == 1)
				{
					fMissionTimer += 1.0f * Time.deltaTime;
					fMissionTimerBg += 1.3f * Time.deltaTime;
					fMissionTimerSpin += 3.0f * Time.deltaTime;
					if(fMissionTimer > 10.0f)
					{
						statusMissionTimer  = 2;
						fMissionTimerBg = 0;
						fMissionTimerSpin = 0;
						sMissionTimer = string.Empty;
					}
				}
			}
			else if(curGameLV == 7 && bTutorStopForMission)
			{
				switch(statusMissionTutorAct)
				{
				case 0:
					fTimeForTutorStopItem += Time.deltaTime;
					if(fTimeForTutorStopItem > 1.0f)
					{
						CheckMissionColor(1);
						fTimeForTutorStopItem = 0;
						statusMissionTutorAct ++;
					}
					break;
				case 1:
					fTimeForTutorStopItem += Time.deltaTime;
					if(fTimeForTutorStopItem > 1.0f)
					{
						CheckMissionColor(2);
						fTimeForTutorStopItem = 0;
						statusMissionTutorAct ++;
					}
					break;
				case 2:
					fTimeForTutorStopItem += Time.deltaTime;
					if(fTimeForTutorStopItem > 1.0f)
					{
						CheckMissionColor(0);
						fTimeForTutorStopItem = 0;
						statusMissionTutorAct ++;
					}
					break;
				case 3:
					if(bCompleteMission)
					{
						fMissionTimer += 10.0f * Time.deltaTime;
						fTimeMissionFruit[0] += 3.0f * Time.deltaTime;
						fTimeMissionFruit[1] += 3.0f * Time.deltaTime;
						fTimeMissionFruit[2] += 3.0f * Time.deltaTime;
						
						fMissionCountComplete += 10.0f * Time.deltaTime;
							
						if(fTimeMissionFruit[0] > 4.2f)
						{
							statusMissionTutorAct ++;
							ResetMissionColor();						
						}
						else if(fTimeMissionFruit[0] > 3.5f)
						{
							typeMission[0] = -1;
						}
					}
					break;
				case 4:
					if(bFailMission)
					{
						fTimeMissionFruit[0] += 8.0f * Time.deltaTime;
						if(fTimeMissionFruit[0] > 2.0f)
						{
							fTimeMissionFruit[1] += 8.0f * Time.deltaTime;
							if(fTimeMissionFruit[1] > 2.0f)
								fTimeMissionFruit[2] += 8.0f * Time.deltaTime;
						}
						
						
						if(fTimeMissionFruit[0] > 4.0f)
							fTimeMissionFruit[0] = 4.0f;
						
						if(fTimeMissionFruit[1] > 4.0f)
							fTimeMissionFruit[1] = 4.0f;
						
						if(fTimeMissionFruit[2] > 4.0f)
							fTimeMissionFruit[2] = 4.0f;
					}
					break;
				default:
					break;
				}
				
				// The mission timer also advances in tutorial states 0 to 4 when no completion or
				// entry animation is playing.
				if(statusMissionTutorAct != -1 && statusMissionTutorAct != 5)
				{
					if(!(bCompleteMission || bFailMission))
					{
						if(statusMissionTimer == 0)
						{
							fMissionTimer += 1.0f * Time.deltaTime;
							fMissionTimerBg += 1.3f * Time.deltaTime;
							fMissionTimerSpin += 3.0f * Time.deltaTime;
							
							if(fMissionTimer > 5.0f)
							{
								statusMissionTimer  = 1;
								fMissionTimerBg = 0;
								fMissionTimerSpin = 0;
								sMissionTimer = "15 %";
							}
						}
						else if(statusMissionTimer == 1)
						{
							fMissionTimer += 1.0f * Time.deltaTime;
							fMissionTimerBg += 1.3f * Time.deltaTime;
							fMissionTimerSpin += 3.0f * Time.deltaTime;
							if(fMissionTimer > 10.0f)
							{
								statusMissionTimer  = 2;
								fMissionTimerBg = 0;
								fMissionTimerSpin = 0;
								sMissionTimer = string.Empty;
							}
						}
					}
				}
			}
			}
			
			// The gift effect runs at 6 frames per second. After frame 13, about 2.3 s, the gift
			// applies and gameplay and combo restart.
			if(bEarnRibbonBox)
			{
				fRibbonEffTime += 6.0f * Time.deltaTime;
				statusRibbonEff = (int)fRibbonEffTime;
				if(statusRibbonEff > 13)
				{
					ApplyRibbonBox(); 
					bEarnRibbonBox = false;
					scriptMain.ProcNowStart();
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcNowStart();
					
					// In the gift tutorial, the tutor stop continues with step 41.
					if(bTutorStopForGift)
						GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true,41);
						
				}
			}
			else
			{
				// Burn banner clock, frozen while the burn tutorial stop is shown.
				if(!bTutorStopForBurn)
					fIndexSprite += 6.0f * Time.deltaTime;
			}
		}
		else if(!starting && !endding)
		{
			// Before the start: plays the Go sound and sets up the juice buttons once FinishBend
			// has fired.
			if(bStartingEffectSound)
			{
				Script_SoundManager.Instance.Effect_GameStartGo();
				bStartingEffectSound = false;
				
				InitJuiceButtons();
			}
			
			// Ready stays up until 1.3 s. startGame advances here only once bStartingBend is set,
			// so the later phases wait for it.
			if(startGame < 1.3f && bStartingBend)
			{
				PlayReady.guiTexture.pixelInset = new Rect(-196*screenDX,-30*screenDY,408*screenDX,100*screenDY);
				startGame += Time.deltaTime;
			}
			else if(startGame > 1.3f && startGame < 2.3f)
			{
				// From 1.3 to 2.3 s Go replaces Ready; Ready is hidden and released the first time
				// through.
				PlayGo.enabled = true;
				PlayGo.guiTexture.pixelInset = new Rect(-175*screenDX,-35*screenDY,380*screenDX,115*screenDY);
				startGame += Time.deltaTime;
				if(PlayReady != null)
				{
					PlayReady.enabled = false;
					PlayReady = null;
				}
			}
			else if(startGame >= 2.3f)
			{
				// From 2.3 s the round starts. This block runs once, because starting becomes true
				// and the outer branch is then skipped.
				startGame += Time.deltaTime;
				if(PlayGo != null)
				{
					PlayGo.enabled = false;
					PlayGo = null;
				}
				bPlayBGM = true;
				
				if(!starting)
				{
					scriptMain.ProcNowStart();

					if(curGameLV == 4)
					{
						BtnJcy01.ProcNowStart();
						BtnJcy02.ProcNowStart();
						BtnJcy03.ProcNowStart();
						BtnJcy04.ProcNowStart();
					}
					else if(curGameLV == 5)
					{
						BtnJcy01.ProcNowStart();
						BtnJcy02.ProcNowStart();
						BtnJcy03.ProcNowStart();
					}

					// All four pans have their combo timer stopped at the start.
					GameObject.Find("PAN4_sel_1").GetComponent<Script_PLAY2_Pan2>().StopComboTime(); //prestop the timer
					GameObject.Find("PAN4_sel_2").GetComponent<Script_PLAY2_Pan2>().StopComboTime(); //prestop the timer
					GameObject.Find("PAN4_sel_3").GetComponent<Script_PLAY2_Pan2>().StopComboTime(); //prestop the timer
					GameObject.Find("PAN4_sel_4").GetComponent<Script_PLAY2_Pan2>().StopComboTime(); //prestop the timer
				
					// Mode 7 gets its first colours: the fixed 1, 2, 0 order in the tutorial,
					// random colours otherwise.
					if(curGameLV == 7)
					{
						if(bTutorStopForMission)
							ResetMissionColorForTutorial();
						else
							ResetMissionColor();
					}
					
				}
				starting = true;
			}
		}
		
		// Music starts on the frame the intro ends.
		if(bPlayBGM)
		{
			Script_SoundManager.Instance.ResetPitch();
			Script_SoundManager.Instance.PLay_BGM_GameplaySgl();
			bPlayBGM = false;
		}
		
		// After time over, the game-over sound plays once, the end banner stays for 1.5 s, and
		// then the result page is requested once.
		if(endding)
		{
			if(bTimeOver)
			{
				Script_SoundManager.Instance.StopPlayBGM();
				Script_SoundManager.Instance.Effect_GameOver();
				
				bTimeOver = false;
			}
				
			if(endGame < 1.5f)
			{
				PlayEnd.guiTexture.pixelInset = new Rect(-202*screenDX,-90*screenDY,438*screenDX,326*screenDY);
				endGame += Time.deltaTime;
			}
			else
			{
				PlayEnd.enabled = false;
				if(!bTimeBoard)
				{
					bResultPage = true;
			
					bTimeBoard = true;
				}
			}
		}
		else
		{	
			// SetTime runs every frame until time over, including before the start, when the clock
			// is unchanged.
			SetTime();
		}
		
		// Result page: records the used items, then tells ComboPlus to end the game.
		if(bResultPage)
		{
			ArrangeUsedItem();			
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().EndGame();
			bResultPage = false;
		}
		
		// Item taps are ignored before the start, during the gift effect and while an item
		// tutorial stop is shown. Only slots 0 and 1 are tappable; slot 2 is used through
		// UseItemAddTime or at the result page.
		if(!starting || bEarnRibbonBox)
			return;
		
		if(bTutorStopForBurn || bTutorStopForBlackItem || bTutorStopForIceItem)
			return;
		
		if(guitxItem[0].HitTest(Input.mousePosition))
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(bPauseGame) return;
				
				if(equipItemCnt[0]!=0)
				{	
					Script_SoundManager.Instance.Effect_MenuBtn();
					UseItemAt(0);
				}
			}
		}
		if(guitxItem[1].HitTest(Input.mousePosition))
		{
			
			if(Input.GetMouseButtonDown(0))
			{
				if(bPauseGame) return;
				
				if(equipItemCnt[1]!=0)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					UseItemAt(1);
				}
			}
		}	
	}
	

	/// <summary>
	/// Returns the juice buttons other than the pressed one to rest; 0 clears the pick and restores
	/// all of them. Modes without juice buttons return at once.
	/// </summary>
	public void RestoreJuiceBtn(int pressedType)
	{
		if(curGameLV == 2 || curGameLV == 6 || curGameLV == 7)
			return;
		
		if(pressedType == 0)
		{
			pressedJcyColor = 0;
			BtnJcy01.RestorePositionOtherBtn();
			BtnJcy02.RestorePositionOtherBtn();
			BtnJcy03.RestorePositionOtherBtn();
			if(curGameLV == 4)
				BtnJcy04.RestorePositionOtherBtn();
			
		}
		else if(pressedType == 1)
		{
			BtnJcy02.RestorePositionOtherBtn();
			BtnJcy03.RestorePositionOtherBtn();
			if(curGameLV == 4)
				BtnJcy04.RestorePositionOtherBtn();
		}
		else if(pressedType == 2)
		{
			BtnJcy01.RestorePositionOtherBtn();
			BtnJcy03.RestorePositionOtherBtn();
			if(curGameLV == 4)
				BtnJcy04.RestorePositionOtherBtn();
		}
		else if(pressedType == 3)
		{
			// Type 3 leaves button 3 alone, and type 4 restores only the first three.
			if(curGameLV == 4)
				BtnJcy04.RestorePositionOtherBtn();
			
			BtnJcy02.RestorePositionOtherBtn();
			BtnJcy01.RestorePositionOtherBtn();
		}
		else if(pressedType == 4)
		{
			BtnJcy02.RestorePositionOtherBtn();
			BtnJcy03.RestorePositionOtherBtn();
			BtnJcy01.RestorePositionOtherBtn();
		}
	}
	
	/// <summary>
	/// Stores the picked colour, 1 to 4. OnGUI uses it for the serve skin, and CheckGuestJuice
	/// receives it minus one.
	/// </summary>
	public void FillJuiceColor(int nColor)
	{
		pressedJcyColor = nColor;
	}
	
	/// <summary>
	/// Adds to the burn gauge; zero is ignored. The first call after a reset picks the burn kind,
	/// and reaching 10 starts the burn.
	/// </summary>
	public void FillGaugeFever(int type)
	{
		if(type == 0 )
			return;
		
		nGaugeFeverItem += type;
		
		if(typeFever == 0)
		{
			// Above level 12 the kind is random, 1 or 2, because the upper bound is exclusive;
			// modes 2 and 6 force 1, and lower levels always use 1.
			if(nMyLevel > 12)
			{
				typeFever = UnityEngine.Random.Range(1,3);
				if(curGameLV == 2 || curGameLV == 6)
					typeFever = 1;
			
				statusFever = 1;
			}
			else
			{
				typeFever = 1;
				statusFever = 1;
			}
		}
		

		// A running burn is not restarted. E.g. a gauge of 8 plus 3 reaches 11, the burn starts
		// and the gauge returns to 0, dropping the excess.
		if(nGaugeFeverItem >= 10 && statusFever != 2)
		{
			fIndexSprite = 0.0f;
			statusFever = 2;
			nGaugeFeverItem = 0;
			
			Texture txBackground = (Texture)Resources.Load("Common/BG_palygame_06"); 
			GameObject.Find("Background").renderer.material.SetTexture("_MainTex", 
				txBackground);
			
			GameObject.Find("Camera_BACK").camera.backgroundColor = new Color((27.0f/255.0f), ( 28.0f/255.0f), (67.0f/255.0f));
			
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetBurnningMode(true);
			
			if(typeFever == 1)
			{
				// Double burns in modes 4 and 5 last 9 units, 1.5 s, longer; SetBurnTime resets
				// the length to 30 when the burn ends.
				if(curGameLV == 4 || curGameLV == 5)
					fBurnTimeFull += 9.0f;						
				
				scriptMain.StartBurnTime(1); //double
				GameObject.Find("BurnFlame").GetComponent<Script_BurnFlame>().SetFlameOn(true, 0);
			}				
			else if(typeFever == 2)
			{
				scriptMain.StartBurnTime(2); //quick
				GameObject.Find("BurnFlame").GetComponent<Script_BurnFlame>().SetFlameOn(true, 1);
				// Quick burns move all four juice buttons to y -2 over 2 s; the end of the burn or
				// a type 3 gift moves them back.
				GameObject aButton01 = transform.FindChild("JuiceBtn01").gameObject;		// hideBtn
				Vector3 to = new Vector3(-000.0f, -2.0f, 0.0f);	
				iTween.MoveTo(aButton01, iTween.Hash("position", to, "easetype", iTween.EaseType.easeInOutExpo, "time", 2f));
				GameObject aButton02 = transform.FindChild("JuiceBtn02").gameObject;		// hideBtn
				iTween.MoveTo(aButton02, iTween.Hash("position", to, "easetype", iTween.EaseType.easeInOutExpo, "time", 2f));
				GameObject aButton03 = transform.FindChild("JuiceBtn03").gameObject;		// hideBtn
				iTween.MoveTo(aButton03, iTween.Hash("position", to, "easetype", iTween.EaseType.easeInOutExpo, "time", 2f));
				GameObject aButton04 = transform.FindChild("JuiceBtn04").gameObject;		// hideBtn
				iTween.MoveTo(aButton04, iTween.Hash("position", to, "easetype", iTween.EaseType.easeInOutExpo, "time", 2f));
			}
		}
	}
	
	/// <summary>
	/// Draws the clock from an 11-cell digit sheet, leaving out a leading zero; e.g. 45 draws cell
	/// 4 then cell 5, and 7 draws only cell 7. Negative values draw nothing.
	/// </summary>
	void DrawTime()
	{		
		if(timeGame < 0)
			return;
		
		int remainder = timeGame % 10;
		int quotient = timeGame / 10;
		
		if(quotient == 0)
		{
			Graphics.DrawTexture(new Rect(720*screenDX,10*screenDY,28*screenDX,40*screenDY), txTime, new Rect((float)remainder/11.0f,0,1.0f/11.0f,1.0f), 0,0,0,0);
		}
		else
		{
			Graphics.DrawTexture(new Rect(692*screenDX,10*screenDY,28*screenDX,40*screenDY), txTime, new Rect((float)quotient/11.0f,0,1.0f/11.0f,1.0f), 0,0,0,0);
			Graphics.DrawTexture(new Rect(720*screenDX,10*screenDY,28*screenDX,40*screenDY), txTime, new Rect((float)remainder/11.0f,0,1.0f/11.0f,1.0f), 0,0,0,0);
		}
	}
	
	/// <summary>
	/// Updates the gauge and time icon and schedules the round's timed events from the elapsed
	/// seconds, Time_GameMode - timeGame.
	/// </summary>
	void SetTime()
	{
		// The gauge's left edge moves right 180 units over the round. E.g. a 60 s round with 30 s
		// left gives gap 90, left edge 207 and width 85.
		float gap = 180.0f / Time_GameMode * (Time_GameMode - timeGame);
		TimeGauge.pixelInset = new Rect((117+gap)*screenDX,  268*screenDY, (175-gap)*screenDX, 38*screenDY);
		
		if(timeGame < 10 && timeGame > 0)
		{
			if(!bTimeClose)
			{
				Script_SoundManager.Instance.StopPlayBGM();
				Script_SoundManager.Instance.Effect_TimeClose();
				bTimeClose = true;
			}
			// The icon shake grows as time runs out: with 7 s left xx is -3 to 2, and the vertical
			// offset is xx/5 in integers.
			int xx = UnityEngine.Random.Range(-1* (10 - timeGame) , (10 - timeGame));
			TimeIcon.pixelInset = new Rect((float)(281 + xx)*screenDX, (float)(250 + xx/5)*screenDY,  63*screenDX, 68*screenDY);
		}
		if(timeGame < 6)
		{
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().LastAddTime(true);
		}
		
		// Time over is handled once, because SetTime stops running when endding is set.
		if(timeGame == 0)
		{
			bTimeOver = true;

			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().LastAddTime(false);
			
			SendTimeOver();
			
			endding = true;
			starting = false;
			PlayEnd.enabled = true;
			TimeIcon.pixelInset = new Rect( 281*screenDX, 250*screenDY, 63*screenDX, 68*screenDY);
		}
		
		// Fruit bomb rolls at elapsed 8, 13, 18 and so on, for levels above 2 outside mode 7. Each
		// roll has a 15 % chance, and after one bomb no more rolls occur; Random.Range(1,4) picks
		// position 1 to 3.
		if(Time_GameMode - timeGame > 7 && (Time_GameMode-8-timeGame) % 5 == 0 && nMyLevel > 2 && curGameLV != 7 && !bFruitBombMode && timeGame != nBombCheckTime)
		{
			nBombCheckTime = timeGame;
			int apert = UnityEngine.Random.Range(0,100);
			
			if(apert < 15)
			{
				int typePos = UnityEngine.Random.Range(1,4);
				
				if(bCharForFruitBomb)
				{
					bStartBombForChar = true;
					scriptMain.testBomb(typePos,3,15,false);
				}
				else
				{					
					scriptMain.testBomb(typePos,3,15,true);
				}
				
				bFruitBombMode = true;
			}
		}
		
		// Gift box at elapsed 30 s for levels above 5 outside mode 7, limited to once by
		// bRibbonBoxMode. Modes 2 and 4 pass 15 or 17 as the last argument, other modes 13 or 15;
		// above level 35 the 30 % branch passes 2 instead of 1.
		if(Time_GameMode - timeGame > 29 && (Time_GameMode-30-timeGame) % 4 == 0 && nMyLevel > 5 && curGameLV != 7 &&!bRibbonBoxMode)
		{
			if(curGameLV == 2 || curGameLV == 4)
			{
				int apert = UnityEngine.Random.Range(0,100);
				
				if(apert < 30)
				{
					if(nMyLevel > 35)
					{
						scriptMain.BirthRibonBox(UnityEngine.Random.Range(1,4),3,2,15);
					}
					else
					{
						scriptMain.BirthRibonBox(UnityEngine.Random.Range(1,4),3,1,15);
					}
				}
				else
				{
					scriptMain.BirthRibonBox(UnityEngine.Random.Range(1,4),3,1,17);
				}
			}
			else
			{
				int apert = UnityEngine.Random.Range(0,100);				
				if(apert < 30)
				{
					if(nMyLevel > 35)
					{
						scriptMain.BirthRibonBox(UnityEngine.Random.Range(1,4),3,2,13);
					}
					else
					{
						scriptMain.BirthRibonBox(UnityEngine.Random.Range(1,4),3,1,13);
					}
				}
				else
				{
					scriptMain.BirthRibonBox(UnityEngine.Random.Range(1,4),3,1,15);
				}
			}
			
			
			bRibbonBoxMode = true;
		}
		
		// Event checks at elapsed 20, 30, 40 and so on, once per qualifying second via bIsEvent,
		// and only if at least 6 seconds have passed since the last fruit bomb exploded.
		if(Time_GameMode - timeGame > 10 && (Time_GameMode-10-timeGame) % 10 == 0)
		{
			if(nFruitBombRestTime - timeGame > 5) 
			{
				TestEventAlarm(bIsEvent);
			}
			
			if(!bIsEvent)
				bIsEvent = true;
		}
		else
		{
			bIsEvent = false;
		}
	}
	
	/// <summary>
	/// Stores the explosion second for the event spacing in SetTime and intercepts the alarm.
	/// </summary>
	public void ExplodeFruitBombTime()
	{
		nFruitBombRestTime = timeGame;
		EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(true, true);
	}

	/// <summary>
	/// Decides whether to start a random event. Nothing happens while any burn kind is set or below
	/// level 3, and a true bIs means the check already ran this second.
	/// </summary>
	void TestEventAlarm(bool bIs)
	{
		if(typeFever != 0)
			return;
		
		if(nMyLevel < 3)
			return;
		
		if(!bIs)
		{
			// The colour tutorial forces a fruit event before any random roll.
			if(bTutorStopForBlack)
			{
				cntEventFruit ++;
				EventAlarm.GetComponent<Script_AlarmEvent>().StartAlarm(0);
				bIsEvent = true;
				return;
			}
			
			// Appearance chance by mode and level; e.g. mode 4 below level 25 goes ahead only for
			// rolls up to 0.25.
			float appearance = UnityEngine.Random.Range(0.0f,1.0f);
			
			switch(curGameLV)
			{
			case 2:
				if(nMyLevel < 11)
				{
					if(appearance > 0.2f)
						return;
				}
				else if(nMyLevel > 10 && nMyLevel < 21)
				{
					if(appearance > 0.25f)
						return;
				}
				else
				{
					if(appearance > 0.3f)
						return;
				}	
				break;
			case 4:
				if(nMyLevel < 25)
				{					
					if(appearance > 0.25f)
						return;
				}
				else if(nMyLevel > 24 && nMyLevel < 35)
				{
					if(appearance > 0.3f)
						return;
				}
				else
				{
					if(appearance > 0.35f)
						return;
				}	
				break;
			case 5:
				if(nMyLevel < 25)
				{					
					if(appearance > 0.25f)
						return;
				}
				else if(nMyLevel > 24 && nMyLevel < 35)
				{
					if(appearance > 0.3f)
						return;
				}
				else
				{
					if(appearance > 0.35f)
						return;
				}
				break;
			case 6:
				if(nMyLevel < 15)
				{
					if(appearance > 0.2f)
						return;
				}
				else if(nMyLevel > 10 && nMyLevel < 21)
				{
					if(appearance > 0.25f)
						return;
				}
				else
				{
					if(appearance > 0.3f)
						return;
				}
				break;
			case 7:
				if(appearance > 0.3f)
					return;
				break;
			default:
				break;
			}

			
			
			// Event type 0 to 2, trimmed by level and mode: below level 6 only type 0, below level
			// 46 never type 1, and modes 2, 6 and 7 never type 1.
			typeEvent = UnityEngine.Random.Range(0,3);
			if(nMyLevel < 6)
			{
				if(typeEvent == 1 || typeEvent == 2)
					return;
			}
			
			if(nMyLevel < 46)
			{
				if(typeEvent == 1)
					return;
			}
			
			if(curGameLV == 2 || curGameLV == 6 || curGameLV == 7)
			{
				if(typeEvent == 1)
					return;
			}
			
			// The counter rises before the caps below are checked, so a rejected event still
			// counts toward them.
			switch(typeEvent)
			{
			case 0:
				cntEventFruit ++;
				break;
			case 1:	
				cntEventGuest ++;
				break;
			case 2:
				cntEventIce ++;
				break;
			default:
				return;
			}

			
			// Per-mode caps: modes 2, 6 and 7 allow one fruit or ice event per round. Modes 4 and
			// 5 allow one event in total at lower levels, and at higher levels at most two in
			// total, with at most one fruit and one guest event.
			if(curGameLV == 2 || curGameLV == 6 || curGameLV == 7)
			{
				if(cntEventFruit + cntEventIce > 1)
					return;
			}
			
			if(curGameLV == 4)
			{
				if(nMyLevel < 25)
				{
					if(cntEventFruit + cntEventGuest + cntEventIce > 1)
						return;
				}
				else if(nMyLevel > 24 && nMyLevel < 35)
				{
					if(cntEventIce > 2)
						return;
					
					if(cntEventFruit > 1)
						return;
					
					if(cntEventGuest > 1)
						return;
					
					if(cntEventFruit + cntEventGuest + cntEventIce > 2)
						return;
				}
				else
				{
					if(cntEventIce > 2)
						return;
					
					if(cntEventFruit > 1)
						return;
					
					if(cntEventGuest > 1)
						return;
					
					if(cntEventFruit + cntEventGuest + cntEventIce > 2)
						return;
				}
			}
				
			if(curGameLV == 5)
			{
				if(nMyLevel < 26)
				{
					if(cntEventFruit + cntEventGuest + cntEventIce > 1)
						return;
				}
				else if(nMyLevel > 25 && nMyLevel < 35)
				{
					if(cntEventIce > 2)
						return;
					
					if(cntEventFruit > 1)
						return;
					
					if(cntEventGuest > 1)
						return;
					
					if(cntEventFruit + cntEventGuest + cntEventIce > 2)
						return;
				}
				else
				{
					if(cntEventIce > 2)
						return;
					
					if(cntEventFruit > 1)
						return;
					
					if(cntEventGuest > 1)
						return;
					
					if(cntEventFruit + cntEventGuest + cntEventIce > 2)
						return;
				}
			}
			
			// The ice tutorial forces an ice alarm, whatever type was rolled.
			if(bTutorStopForIce)
			{
				cntEventIce ++;
				EventAlarm.GetComponent<Script_AlarmEvent>().StartAlarm(2);
				bIsEvent = true;
				return;
			}
			
			EventAlarm.GetComponent<Script_AlarmEvent>().StartAlarm(typeEvent);	
		}
		// Marks this second's check as done, so later frames in the same second skip it.
		bIsEvent = true;
	}

	/// <summary>
	/// Runs the event picked in TestEventAlarm unless a burn kind is set. In an item tutorial it
	/// then stops at step 25 or 50 if the matching item is equipped with uses left and the tutorial
	/// step still matches.
	/// </summary>
	public void StartEvent()
	{
		if(typeFever != 0)
			return;		
		switch(typeEvent)
		{
		case 0:
			scriptMain.EventChangeColorFruits();
			break;
		case 1:
			scriptMain.EventChangeColorGuests();
			break;
		case 2:
			scriptMain.EventFreezeFruit();
			break;
		default:
			scriptMain.EventChangeColorFruits();
			break;
		}
		
		if(bTutorStopForBlack)
		{
			for(int i = 0; i < 3; i ++)
			{
				if(gameManager.instance._MyEquipItem[i]._bEquip && equipItems[i]._nTypeItem == 1 && equipItemCnt[i] > 0 && gameManager.instance._stopTutorStep == 30)
				{
					GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true,25);
					return;
				}
			}
		}
		else if(bTutorStopForIce)
		{
			for(int i = 0; i < 3; i ++)
			{
				if(gameManager.instance._MyEquipItem[i]._bEquip && equipItems[i]._nTypeItem == 2 && equipItemCnt[i] > 0 && gameManager.instance._stopTutorStep == 70)
				{
					GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true,50);
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Stops gameplay and, in modes 4 and 5, the juice buttons.
	/// </summary>
	private void SendTimeOver()
	{
		scriptMain.ProcTimeOver();
		if(curGameLV == 2 || curGameLV == 6 || curGameLV == 7)
			return;
		
		BtnJcy01.ProcTimeOver();
		BtnJcy02.ProcTimeOver();
		BtnJcy03.ProcTimeOver();
		if(curGameLV == 4)
			BtnJcy04.ProcTimeOver();
	}
	
	/// <summary>
	/// Copies the equipped slots from gameManager, computes icon UVs and detects item tutorials,
	/// then creates the colour-item effect object.
	/// </summary>
	private void GetEquipedItems()
	{
		for( int i =0 ; i < 3 ; i ++)
		{
			if(gameManager.instance._MyEquipItem[i]._bEquip)
			{	
				equipItems[i] = gameManager.instance._MyEquipItem[i];
				equipItemCnt[i] = equipItems[i]._cntItem;
				
				int typeItem = equipItems[i]._nTypeItem - 1;
				// Icon UV from the 3-by-4 sheet: item type 5 gives index 4, column 1 and row 1, so
				// (1/3, 0.25).
				uvItem[i] = new Vector2((float)(typeItem % 3)/3.0f, (float)(typeItem / 3)/4.0f);
				if(gameManager.instance._MyEquipItem[i]._nTypeItem == 4)
				{
					haveTimeItem = true;
				}
				
				// Item tutorials start at level 3, tutorial step 30, with the type 1 item, or at
				// level 6, step 70, with the type 2 item. The four rectangles per slot are wobble
				// frames for slots 0 and 1.
				if(nMyLevel == 3 && gameManager.instance._stopTutorStep == 30 && typeItem == 0 && equipItemCnt[i] > 0)
				{
					bTutorStopForBlack = true;
					nSlotForTutorStop = i;
					rectItemForTutor1[0] = new Rect(3*screenDX, 337*screenDY, 108*screenDX, 100*screenDY);
					rectItemForTutor1[1] = new Rect(7*screenDX, 333*screenDY, 100*screenDX, 108*screenDY);
					rectItemForTutor1[2] = new Rect(6*screenDX, 337*screenDY, 102*screenDX, 100*screenDY);
					rectItemForTutor1[3] = new Rect(7*screenDX, 336*screenDY, 100*screenDX, 102*screenDY);
					
					rectItemForTutor2[0] = new Rect(3*screenDX, 439*screenDY, 108*screenDX, 100*screenDY);
					rectItemForTutor2[1] = new Rect(7*screenDX, 435*screenDY, 100*screenDX, 108*screenDY);
					rectItemForTutor2[2] = new Rect(6*screenDX, 439*screenDY, 102*screenDX, 100*screenDY);
					rectItemForTutor2[3] = new Rect(7*screenDX, 438*screenDY, 100*screenDX, 102*screenDY);
				}
				else if(nMyLevel == 6 && gameManager.instance._stopTutorStep == 70 && typeItem == 1 && equipItemCnt[i] > 0)
				{
					bTutorStopForIce = true;
					nSlotForTutorStop = i;
					rectItemForTutor1[0] = new Rect(3*screenDX, 337*screenDY, 108*screenDX, 100*screenDY);
					rectItemForTutor1[1] = new Rect(7*screenDX, 333*screenDY, 100*screenDX, 108*screenDY);
					rectItemForTutor1[2] = new Rect(6*screenDX, 337*screenDY, 102*screenDX, 100*screenDY);
					rectItemForTutor1[3] = new Rect(7*screenDX, 336*screenDY, 100*screenDX, 102*screenDY);
					
					rectItemForTutor2[0] = new Rect(3*screenDX, 439*screenDY, 108*screenDX, 100*screenDY);
					rectItemForTutor2[1] = new Rect(7*screenDX, 435*screenDY, 100*screenDX, 108*screenDY);
					rectItemForTutor2[2] = new Rect(6*screenDX, 439*screenDY, 102*screenDX, 100*screenDY);
					rectItemForTutor2[3] = new Rect(7*screenDX, 438*screenDY, 100*screenDX, 102*screenDY);
				}
			}
			else
			{
				equipItemCnt[i] = 0;
			}
		}
		
		Vector3 posForJuice = Vector3.zero;
		touchItemColor = (GameObject)Instantiate(_useItemColor,posForJuice,_useItemColor.transform.rotation);
	
	}
	
	/// <summary>
	/// Draws a slot's icon and its count from a 12-cell digit sheet, right to left; e.g. 23 draws 3
	/// at offset 70 and 2 at 52. Empty slots draw nothing.
	/// </summary>
	private void DisplayEquipItemCount(int nloc, int cntItem)
	{
		
		if(!equipItems[nloc]._bEquip)
			return;
		
		// During an item tutorial stop, the screen dims behind the tutorial slot only.
		if(bTutorStopForBlackItem || bTutorStopForIceItem)
		{
			if(nloc == nSlotForTutorStop)
			{
				Graphics.DrawTexture(new Rect(0,0,Screen.width, Screen.height),txRibbonNothingBg);
			}
		}
		
		// At the end of an item tutorial, the slot icon wobbles through four frames at 0.4 per
		// call.
		if(bTutorStopForItemEnd)
		{
			if(nloc == nSlotForTutorStop)
			{
				fTimeForTutorStopItem += 0.4f * Time.deltaTime;
				int index = (int)fTimeForTutorStopItem % 4;
				if(nSlotForTutorStop == 0)
				{
					Graphics.DrawTexture(rectItemForTutor1[index],txItemSet,new Rect(uvItem[nloc].x,uvItem[nloc].y,1.0f/3.0f,1.0f/4.0f),0,0,0,0);
				}
				else if(nSlotForTutorStop == 1)
				{
					Graphics.DrawTexture(rectItemForTutor2[index],txItemSet,new Rect(uvItem[nloc].x,uvItem[nloc].y,1.0f/3.0f,1.0f/4.0f),0,0,0,0);
				}		
			}
		}
		else
		{
			Graphics.DrawTexture(rectItem[nloc],txItemSet,new Rect(uvItem[nloc].x,uvItem[nloc].y,1.0f/3.0f,1.0f/4.0f),0,0,0,0);
		}
		
		int remainder = cntItem % 10;
		int quotient = cntItem;
		int digit = 0;
		// A count of 0 still draws a single 0 digit.
		if(quotient == 0)
		{
			Graphics.DrawTexture(new Rect(rectItem[nloc].x + (70) * screenDX, rectItem[nloc].y, 18*screenDX,23*screenDY),txNumberItem,new Rect((float)remainder/12.0f,0,1.0f/12.0f,1.0f),0,0,0,0);
		}
		
		while(quotient != 0)
		{
			Graphics.DrawTexture(new Rect(rectItem[nloc].x + (70 - digit * 18) * screenDX, rectItem[nloc].y, 18*screenDX,23*screenDY),txNumberItem,new Rect((float)remainder/12.0f,0,1.0f/12.0f,1.0f),0,0,0,0);
			quotient = quotient / 10;
			remainder = quotient % 10;
			digit ++;
		}
	}
	
	/// <summary>
	/// Adds 3 seconds using slot 2 when it holds item type 4 with uses left, and clears
	/// haveTimeItem, so this happens at most once per round.
	/// </summary>
	public void UseItemAddTime()
	{
		if(!haveTimeItem)
			return;
		
		if(equipItems[2]._nTypeItem == 4 && equipItemCnt[2] > 0)
		{
			timeGame += 3;
			transform.FindChild("item_MoreSec").GetComponent<Script_ItemAddSec>().EffectItemAddTime(3);
			equipItemCnt[2] --;
			
			gameManager.instance._MyEquipItem[2]._cntItem -= 1;
			UseItemType(gameManager.instance._MyEquipItem[2]._nTypeItem);
			
			// The use is reported under this ID string in ArrangeUsedItem.
			usedItem[2]._itemID = "Item_5";
			usedItem[2]._cntUsed ++;
			
			haveTimeItem = false;
			
		}
	}
	
	/// <summary>
	/// Applies the item in a tapped slot, then lowers the slot, equipped and shop counts. Type 3 in
	/// modes 2, 6 and 7 returns before anything is counted; types 4, 5 and others have no effect
	/// here but are still counted.
	/// </summary>
	private void UseItemAt(int atItem)
	{
		if(equipItemCnt[atItem] < 1)
		{	
			return;
		}
		
		int typeItem = equipItems[atItem]._nTypeItem;
		
		switch(typeItem)
		{
		case 1:
			touchItemColor.GetComponent<Script_ItemColor>().StartEffectUsingItem();
			EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(true,false);
			scriptMain.UsingItemRestoreColor();
			usedItem[atItem]._itemID = "Item_2";
			break;
		case 2:
			EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(false,true);
			scriptMain.UsingItemBreakIce();
			usedItem[atItem]._itemID = "Item_1";
			break;
		case 3:
			if(curGameLV == 2 || curGameLV == 6 || curGameLV == 7)
				return;
			
			// The shuffle receives the current fill of each juice button; the fourth is 0 outside
			// mode 4.
			int juice = BtnJcy01.GetFillJuice();
			int juice2 = BtnJcy02.GetFillJuice();
			int juice3 = BtnJcy03.GetFillJuice();
			int juice4 = 0;
			if(curGameLV == 4)
				juice4 = BtnJcy04.GetFillJuice();
			
			scriptMain.UsingItemShuffle(juice,juice2,juice3,juice4);
			usedItem[atItem]._itemID = "Item_3";
			break;
		case 4:
			break;
		case 5:

			break;
		default:
			break;
		}
		usedItem[atItem]._cntUsed ++;
		equipItemCnt[atItem] --;
		gameManager.instance._MyEquipItem[atItem]._cntItem -= 1;
		UseItemType(gameManager.instance._MyEquipItem[atItem]._nTypeItem);
		
		// In an item tutorial, using the item continues the tutor at step 26 or 51.
		if(bTutorStopForItemEnd)
		{
			if(typeItem == 1)
			{
				GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true,26);
			}
			else if(typeItem == 2)
			{
				GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true,51);
			}
		}
	}

	/// <summary>
	/// Lowers the shop stock for the item type; types are 1-based and the shop array is 0-based.
	/// </summary>
	private void UseItemType(int nType)
	{
		int indexDlto = nType-1;
		gameManager.instance._MyShopItem[indexDlto]._cntItem -=1;
	}
	
	/// <summary>
	/// Clears the gauge and burn kind only when no burn is running.
	/// </summary>
	public void ResetBurnGauge()
	{
		if(statusFever != 2)
		{
			statusFever = 0;
			typeFever = 0;
			nGaugeFeverItem = 0;
		}
	}

	public void SetTutorStopBurn(bool bon)
	{
		bTutorStopForBurn = bon;
	}
	
	public void SetTutorStopBlackItem(bool bitem, bool bitemend)
	{
		bTutorStopForBlackItem = bitem;
		bTutorStopForItemEnd = bitemend;
	}
	
	public void SetTutorStopIceItem(bool bitem, bool bitemend)
	{
		bTutorStopForIceItem = bitem;
		bTutorStopForItemEnd = bitemend;
	}
	
	public void SetTutorStopIce(bool bset)
	{
		bTutorStopForIce = bset;
	}
	
	public void SetTutorStopBlack(bool bset)
	{
		bTutorStopForBlack = bset;
	}
	
	/// <summary>
	/// Draws the burn banners and ends a burn once fIndexSprite passes fBurnTimeFull. It is called
	/// from OnGUI outside mode 7.
	/// </summary>
	void SetBurnTime()
	{	
		if(typeFever == 0)
		{
			
		}
		else if (statusFever == 1)
		{
			if(bTutorStopForBurn)
			{
				Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, (float)Screen.width, (float)Screen.height),txRibbonNothingBg);
			}
			
			// Three-frame banner animation; e.g. fIndexSprite 7.5 gives row 1.
			int index = (int)fIndexSprite % 3;
			if(typeFever == 1)
			{
				Graphics.DrawTexture(new Rect(382*screenDX, 23*screenDY, 182*screenDX, 56*screenDY),txFeverBurnDoubleText,new Rect(0.0f, (float)index/3.0f,1.0f,1.0f/3.0f),0,0,0,0);
			}
			else
			{
				Graphics.DrawTexture(new Rect(382*screenDX, 23*screenDY, 182*screenDX, 56*screenDY),txFeverBurnQuickText,new Rect(0.0f, (float)index/3.0f,1.0f,1.0f/3.0f),0,0,0,0);
			}
		}
		else
		{
			int index = (int)fIndexSprite % 3;
			if(typeFever == 1)
			{
				if(bTutorStopForBurn)
				{
					Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, (float)Screen.width, (float)Screen.height),txRibbonNothingBg);
				}
				Graphics.DrawTexture(new Rect(355*screenDX, -10*screenDY, 243*screenDX, 113*screenDY),txFeverBurnDouble,new Rect(0.0f, (float)index/3.0f,1.0f,1.0f/3.0f),0,0,0,0);
				Graphics.DrawTexture(new Rect(382*screenDX, 23*screenDY, 182*screenDX, 56*screenDY),txFeverBurnDoubleText,new Rect(0.0f, (float)index/3.0f,1.0f,1.0f/3.0f),0,0,0,0);
				if(txCharIcon != null && burnStepForChar == 0)
				{				
					Graphics.DrawTexture(new Rect(440*screenDX, 61*screenDY, 60*screenDX,60*screenDY),txCharIconBg);
					Graphics.DrawTexture(new Rect(440*screenDX, 61*screenDY, 60*screenDX,60*screenDY),txCharIcon,new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f),0,0,0,0);
				}
				
			}
			else
			{
				Graphics.DrawTexture(new Rect(355*screenDX, 10*screenDY, 243*screenDX, 113*screenDY),txFeverBurnQuick,new Rect(0.0f, (float)index/3.0f,1.0f,1.0f/3.0f),0,0,0,0);
				Graphics.DrawTexture(new Rect(382*screenDX, 23*screenDY, 182*screenDX, 56*screenDY),txFeverBurnQuickText,new Rect(0.0f, (float)index/3.0f,1.0f,1.0f/3.0f),0,0,0,0);
				if(txCharIcon != null && burnStepForChar == 0)
				{					
					Graphics.DrawTexture(new Rect(440*screenDX, 61*screenDY, 60*screenDX,60*screenDY),txCharIconBg);
					Graphics.DrawTexture(new Rect(440*screenDX, 61*screenDY, 60*screenDX,60*screenDY),txCharIcon,new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f),0,0,0,0);
				}
			}
			
			// With a burn-time character, the first time the limit is passed it is raised once by
			// fAddBurnTimeForChar and the icon hides; the burn ends at the next pass.
			if(fIndexSprite > fBurnTimeFull)
			{
				if(bShowIcon[0] && burnStepForChar == 0)
				{
					burnStepForChar = 1;
					fBurnTimeFull += fAddBurnTimeForChar;
					return;
				}

				// End of burn: combo mode, camera colour, background and flame are restored, and
				// quick burns bring the juice buttons back over 0.5 s.
				GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetBurnningMode(false);
				GameObject.Find("Camera_BACK").camera.backgroundColor = new Color((79.0f/255.0f), ( 72.0f/255.0f), (202.0f/255.0f)); // 79 72 202
				scriptMain.StopBurnTime();
				
				Texture txBackground = (Texture)Resources.Load("Common/BG_palygame_02"); 
				GameObject.Find("Background").renderer.material.SetTexture("_MainTex", 
					txBackground);
				
				GameObject.Find("BurnFlame").GetComponent<Script_BurnFlame>().SetFlameOn(false, 0);
				if(typeFever == 2)
				{
					GameObject aButton01 = transform.FindChild("JuiceBtn01").gameObject;		// hideBtn
					Vector3 to01 = new Vector3(0.0f, 0.0f, 0.0f);	
					iTween.MoveTo(aButton01, iTween.Hash("position", to01, "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
					GameObject aButton02 = transform.FindChild("JuiceBtn02").gameObject;		// hideBtn
					iTween.MoveTo(aButton02, iTween.Hash("position", to01, "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
					GameObject aButton03 = transform.FindChild("JuiceBtn03").gameObject;		// hideBtn
					iTween.MoveTo(aButton03, iTween.Hash("position", to01, "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
					GameObject aButton04 = transform.FindChild("JuiceBtn04").gameObject;		// hideBtn
					iTween.MoveTo(aButton04, iTween.Hash("position", to01, "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
				}
				
				
				// Reset so that the next burn starts from 30 units and the gauge picks a kind
				// again.
				burnStepForChar = 0;
				fBurnTimeFull = 30;
				typeFever = 0;
				statusFever = 0;
			}
		}
	}
	
	/// <summary>
	/// Draws the mission panel from the fields Update advances: the entry animation, the completion
	/// animation, or the steady state with the timer dial.
	/// </summary>
	void SetMissionColor()
	{
		if(typeMission[0] == -1)
			return;
		
		if(bTutorMissionAct)
			Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, (float)Screen.width, (float)Screen.height),txRibbonNothingBg);
		
		if(bFailMission)
		{
			// Entry frames come from the rMission arrays, 0 to 4; each icon is drawn only once its
			// timer is above 0.
			int index = (int) fTimeMissionFruit[0];
			Rect drawRect = (index < 0) ? new Rect(0*screenDX,-50*screenDY, 269*screenDX ,91*screenDY) :   new Rect(0*screenDX, 0*screenDY, 269*screenDX ,91*screenDY);
			Graphics.DrawTexture(drawRect,txBgMission );
			if( fTimeMissionFruit[0] > 0.0f)
				Graphics.DrawTexture(rMission1[index],txMissionColor,new Rect(0, (float)(typeMission[0] / 3.0f),1.0f/4.0f , 1.0f/3.0f), 0,0,0,0);
			if( fTimeMissionFruit[1] > 0.0f)
			{
				index = (int) fTimeMissionFruit[1];
				Graphics.DrawTexture(rMission2[index],txMissionColor,new Rect(0, (float)(typeMission[1] / 3.0f),1.0f/4.0f,1.0f/3.0f), 0,0,0,0);
			}
			if( fTimeMissionFruit[2] > 0.0f)
			{
				index = (int) fTimeMissionFruit[2];
				Graphics.DrawTexture(rMission3[index],txMissionColor,new Rect(0, (float)(typeMission[2] / 3.0f),1.0f/4.0f,1.0f/3.0f), 0,0,0,0);
			}
			// index holds the last icon drawn, and at frame 4 the entry ends. In the mission
			// tutorial this stops at step 1001, or, once the scripted state runs, moves the state
			// on and stops at step 1002.
			if(index > 3)
			{
				bFailMission = false;
				if(bTutorStopForMission)
				{
					if(statusMissionTutorAct == -1)
						GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true,1001);
					else
					{
						statusMissionTutorAct ++;
						GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true,1002);
					}
				}
			}
			
		}
		else
		{
			Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, 269*screenDX ,91*screenDY),txBgMission );
			
			if(bCompleteMission)
			{
				int index = (int) fTimeMissionFruit[0];
				// Completion columns come from each icon's timer, 1 to 4, and rows from its
				// colour, 0 to 2, over the 3-row sheet.
				Graphics.DrawTexture(rMission1[4],txMissionColor, new Rect((float)index / 4.0f, (float)(typeMission[0] / 3.0f),1.0f/4.0f,1.0f/3.0f),0,0,0,0);
				index = (int) fTimeMissionFruit[1];
				Graphics.DrawTexture(rMission2[4],txMissionColor, new Rect((float)index / 4.0f, (float)(typeMission[1] / 3.0f),1.0f/4.0f,1.0f/3.0f),0,0,0,0);
				index = (int) fTimeMissionFruit[2];
				Graphics.DrawTexture(rMission3[4],txMissionColor, new Rect((float)index / 4.0f, (float)(typeMission[2] / 3.0f),1.0f/4.0f,1.0f/3.0f),0,0,0,0);
				
				index = (int)fMissionTimer % 3;
				Graphics.DrawTexture(new Rect(1.0f*screenDX, 98.0f*screenDY, 235*screenDX ,26*screenDY),txMissionComplete,new Rect(0, (float) index/3.0f,1,1.0f/3.0f),0,0,0,0);
			}
			else
			{
				// Steady state: column 0 for unmatched colours, column 1 for matched ones.
				Graphics.DrawTexture(rMission1[4],txMissionColor,new Rect((float)typeCompleteMission[0] / 4.0f, (float)(typeMission[0] / 3.0f),1.0f/4.0f,1.0f/3.0f),0,0,0,0);
				Graphics.DrawTexture(rMission2[4],txMissionColor,new Rect((float)typeCompleteMission[1] / 4.0f, (float)(typeMission[1] / 3.0f),1.0f/4.0f,1.0f/3.0f),0,0,0,0);
				Graphics.DrawTexture(rMission3[4],txMissionColor,new Rect((float)typeCompleteMission[2] / 4.0f, (float)(typeMission[2] / 3.0f),1.0f/4.0f,1.0f/3.0f),0,0,0,0);
				
				if(statusMissionTimer != 2)
				{
					Graphics.DrawTexture(new Rect(0.0f*screenDX, 96*screenDY, 154*screenDX,88*screenDY),txBgMissionTimer);
					// The dial background frame is 1 plus 1.3 per second, stopping at 7. The
					// spinner walks an 8-by-3 grid at 3 frames per second; e.g. 10 gives column 2,
					// row 1.
					int index = 1 + (int)fMissionTimerBg;
					if(index > 7)
						index = 7;
				
					Graphics.DrawTexture(new Rect(10.0f*screenDX, 100*screenDY, 80*screenDX,80*screenDY),txMissionTimer,new Rect(index/8.0f,2.0f/3.0f,1.0f/8.0f,1.0f/3.0f),0,0,0,0);
				
					int yyy = (int)(fMissionTimerSpin/8.0f);
					int xxx = (int)fMissionTimerSpin % 8;
					Graphics.DrawTexture(new Rect(10.0f*screenDX, 100*screenDY, 80*screenDX,80*screenDY),txMissionTimer,new Rect(xxx/8.0f,yyy/3.0f,1.0f/8.0f,1.0f/3.0f),0,0,0,0);
				
					GUI.skin = btnPauseGame;
					GUI.Label(new Rect(20*screenDX,126*screenDY,60*screenDX,34*screenDY),sMissionTimer);
				}
			}
		}
		
		
		if(bFailedMatch)
		{
			int index = (int) fMissionTimer % 3;
			Graphics.DrawTexture(new Rect(100.0f*screenDX, 98.0f*screenDY, 89*screenDX ,26*screenDY),txMissionFailed, new Rect(0, (float)index/3.0f, 1, 1.0f/3.0f),0,0,0,0);
		}
	}
	
	/// <summary>
	/// Draws the completed-mission count as two digits from a 10-cell sheet, tens 36 units left of
	/// units; e.g. 12 draws 1 then 2. After each success the digits bounce through six rectangles.
	/// </summary>
	void DrawCompleteMatch()
	{
		Graphics.DrawTexture(new Rect(0, 190*screenDY, 154*screenDX,88*screenDY),txBgMissionTimer);
		
		int quotient = cntTotalCompleteMatch / 10;
		int remainder = cntTotalCompleteMatch % 10;
		
		if(bCompleteMission)
		{
			int index = (int)fMissionCountComplete % 6;
			Graphics.DrawTexture(rCompleteCount[index],txMissionNumber,new Rect( (float)remainder/10.0f, 0, 1.0f/10.0f,1.0f),0,0,0,0);
			Graphics.DrawTexture(new Rect(rCompleteCount[index].x - 36*screenDX, rCompleteCount[index].y, rCompleteCount[index].width, rCompleteCount[index].height),txMissionNumber,new Rect( (float)quotient/10.0f, 0, 1.0f/10.0f,1.0f),0,0,0,0);
		}
		else
		{
			Graphics.DrawTexture(rCompleteCount[5],txMissionNumber,new Rect( (float)remainder/10.0f, 0, 1.0f/10.0f,1.0f),0,0,0,0);
			Graphics.DrawTexture(new Rect(rCompleteCount[5].x - 36*screenDX, rCompleteCount[5].y, rCompleteCount[5].width, rCompleteCount[5].height),txMissionNumber,new Rect( (float)quotient/10.0f, 0, 1.0f/10.0f,1.0f),0,0,0,0);
		}
	}
		
	/// <summary>
	/// Called with a matched colour, which must equal the next required colour. Three matches in
	/// order complete the mission; a wrong colour resets progress and draws new colours.
	/// </summary>
	public void CheckMissionColor(int matchColor)
	{
		if(bTutorStopForMission)
		{
			// In the mission tutorial, matches are ignored until the scripted state starts.
			if(statusMissionTutorAct == -1) return;
		}
		
		if(typeMission[cntCompleteMission] == matchColor)
		{
			Script_SoundManager.Instance.Effect_CompFruits();
			typeCompleteMission[cntCompleteMission] = 1 ;
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().MatchColorMission(cntCompleteMission, statusMissionTimer);
			cntCompleteMission ++;
			
			bFailedMatch = false;
			
			if(cntCompleteMission == 3)
			{
				GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SuccessMission(statusMissionTimer);
				cntTotalCompleteMatch ++;
				
				fMissionCountComplete = 0.0f;		
				
				cntCompleteMission = 0;
				statusMissionTimer  = 0;
				fMissionTimer = 0;
				// Icons start the completion at 1.0, the first column past unmatched.
				fTimeMissionFruit[0] = 1.0f;
				fTimeMissionFruit[1] = 1.0f;
				fTimeMissionFruit[2] = 1.0f;
				bCompleteMission = true;
								
				Script_SoundManager.Instance.Effect_RenewRecord();
			}
		}
		else
		{
			// A wrong colour shows the failed banner, reports how many colours had been matched,
			// and starts a fresh set with its entry animation.
			Script_SoundManager.Instance.Effect_ServBad(0);
			bFailedMatch = true;
			fMissionTimer = 0;
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().MissMatchMission(cntCompleteMission);
			cntCompleteMission = 0;
			ResetMissionColor();
		}
	}
	
	/// <summary>
	/// Picks three distinct colours from 0 to 2 by re-rolling clashes, so the result is always some
	/// order of 0, 1 and 2. It then resets the timers and starts the entry animation.
	/// </summary>
	void ResetMissionColor()
	{		
		for(int i =0 ; i < 3 ; i ++)
		{
			int num = UnityEngine.Random.Range(0,3);
			if(i == 0)
			{
				typeMission[i] = num;
			}
			else if(i == 1)
			{
				while(num == typeMission[i-1])
				{
					num = UnityEngine.Random.Range(0,3);
				}
				typeMission[i] = num;
			}
			else
			{
				while(num == typeMission[i-1] || num == typeMission[i-2])
				{
					num = UnityEngine.Random.Range(0,3);
				}
				typeMission[i] = num;
			}
		}
		
		bCompleteMission = false;
		sMissionTimer = "30 %";
		fMissionTimer = 0.0f;
		fMissionTimerSpin = 0.0f;
		fMissionTimerBg = 0.0f;
		cntCompleteMission = 0;
		fTimeMissionFruit[0] = -1.0f;
		fTimeMissionFruit[1] = -1.0f;
		fTimeMissionFruit[2] = -1.0f;
		typeCompleteMission[0] = 0;
		typeCompleteMission[1] = 0;
		typeCompleteMission[2] = 0;
		
		statusMissionTimer = 0;
		bFailMission = true;
	}
	
	/// <summary>
	/// Tutorial version with the fixed order 1, 2, 0, which scripted states 0 to 2 match.
	/// </summary>
	void ResetMissionColorForTutorial()
	{		
		typeMission[0] = 1;
		typeMission[1] = 2;
		typeMission[2] = 0;
		
		bCompleteMission = false;
		sMissionTimer = "30 %";
		fMissionTimer = 0.0f;		
		fTimeMissionFruit[0] = -1.0f;
		fTimeMissionFruit[1] = -1.0f;
		fTimeMissionFruit[2] = -1.0f;
		typeCompleteMission[0] = 0;
		typeCompleteMission[1] = 0;
		typeCompleteMission[2] = 0;
		
		statusMissionTimer = 0;
		bFailMission = true;
	}
	
	/// <summary>
	/// Starts the scripted mission tutorial at state 0 and clears the dim.
	/// </summary>
	public void SetTutorForMissionAct()
	{
		bTutorMissionAct = false;
		statusMissionTutorAct = 0;
	}
	public void ResumeGameForEndingMissionTutor(bool bon)
	{
		bTutorStopForMission = bon;
	}
	
	/// <summary>
	/// Builds five entry frames per mission icon, 88 units apart, and six bounce frames for the
	/// count; the icon timers start at -1, before entry.
	/// </summary>
	void SetRectMission()
	{
		rMission1 = new Rect[5];
		rMission2 = new Rect[5];
		rMission3 = new Rect[5];
		
		rMission1[0] = new Rect(-8*screenDX, -9*screenDY, 114*screenDX, 109*screenDY); //-8 -9
		rMission1[1] = new Rect(1*screenDX,  1*screenDY, 96*screenDX, 88*screenDY); //1
		rMission1[2] = new Rect(6*screenDX,  4*screenDY, 86*screenDX, 82*screenDY); //6
		rMission1[3] = new Rect(4*screenDX, 2*screenDY, 90*screenDX, 86*screenDY); //4
		rMission1[4] = new Rect(5*screenDX,  3*screenDY, 88*screenDX, 84*screenDY); //5
		
		rMission2[0] = new Rect(80*screenDX, -9*screenDY, 114*screenDX, 109*screenDY);  
		rMission2[1] = new Rect(89*screenDX,  1*screenDY, 96*screenDX, 88*screenDY);
		rMission2[2] = new Rect(94*screenDX,  4*screenDY, 86*screenDX, 82*screenDY);
		rMission2[3] = new Rect(92*screenDX, 2*screenDY, 90*screenDX, 86*screenDY);
		rMission2[4] = new Rect(93*screenDX, 3*screenDY, 88*screenDX, 84*screenDY);
		
		rMission3[0] = new Rect(168*screenDX, -9*screenDY, 114*screenDX, 109*screenDY);
		rMission3[1] = new Rect(177*screenDX,  1*screenDY, 96*screenDX, 88*screenDY);
		rMission3[2] = new Rect(182*screenDX,  4*screenDY, 86*screenDX, 82*screenDY);
		rMission3[3] = new Rect(180*screenDX, 2*screenDY, 90*screenDX, 86*screenDY);
		rMission3[4] = new Rect(181*screenDX, 3*screenDY, 88*screenDX, 84*screenDY);
		
		rCompleteCount = new Rect[6];
		
		rCompleteCount[0] = new Rect(46 * screenDX,206*screenDY, 36*screenDX, 54*screenDY);
		rCompleteCount[1] = new Rect(46 * screenDX,214*screenDY, 36*screenDX, 40*screenDY);
		rCompleteCount[2] = new Rect(46 * screenDX,209*screenDY, 36*screenDX, 50*screenDY);
		rCompleteCount[3] = new Rect(46 * screenDX,212*screenDY, 36*screenDX, 43*screenDY);
		rCompleteCount[4] = new Rect(46 * screenDX,210*screenDY, 36*screenDX, 47*screenDY);
		rCompleteCount[5] = new Rect(46 * screenDX,211*screenDY, 36*screenDX, 45*screenDY);
		fTimeMissionFruit[0] = -1.0f;
		fTimeMissionFruit[1] = -1.0f;
		fTimeMissionFruit[2] = -1.0f;
	}
	
	/// <summary>
	/// Resume does not act at once: it starts the 3-second countdown that Update finishes. Pausing
	/// stops the alarm and records the used items.
	/// </summary>
	public void SetPause(bool bpause)
	{		
		if(!bpause)
		{
			fTimeCount = 3.0f;
			bCountDown = true;
			Time.timeScale = 1;
		}
		else
		{
			EventAlarm.GetComponent<Script_AlarmEvent>().SetPause(true);
			bPauseGame = bpause;
			ArrangeUsedItem();
			
		}
	}
	
	/// <summary>
	/// Pauses or resumes for a tutorial stop. Steps 40 and 41 toggle the gift tutorial, 1001 and
	/// 1002 toggle the mission dim, and 1002 on resume ends the mission tutorial.
	/// </summary>
	public void SetPauseForTutor(bool bpause, int step)
	{
		if(bpause)
		{
			switch(step)
			{
			case 40:
				bTutorStopForGift = true;
				break;
			case 1001:
				bTutorMissionAct = true;
				break;
			case 1002:
				bTutorMissionAct = true;
				break;
			default:
				break;
			}
			scriptMain.SetPauseForTutorStop(true,step);
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcTimeOver();
		}
		else
		{
			Time.timeScale = 1;
			switch(step)
			{
			case 41:
				bTutorStopForGift = false;
				break;
			case 1002:
				bTutorMissionAct = false;
				bTutorStopForMission = false;
				break;
			default:
				break;
			}
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcNowStart();
			scriptMain.SetPauseForTutorStop(false,step);
		}
		
		bPauseGame = bpause;
	}
	
	/// <summary>
	/// Builds the used-item string as ID:count: for each slot with a nonzero count, e.g.
	/// Item_2:2:Item_1:1:, and stores it in gameManager.
	/// </summary>
	private void ArrangeUsedItem()
	{
		string totalUsedItem = string.Empty;
		if(usedItem[0]._cntUsed != 0) totalUsedItem += usedItem[0]._itemID + ":" + usedItem[0]._cntUsed.ToString() + ":";
		if(usedItem[1]._cntUsed != 0) totalUsedItem += usedItem[1]._itemID + ":" + usedItem[1]._cntUsed.ToString() + ":";
		if(usedItem[2]._cntUsed != 0) totalUsedItem += usedItem[2]._itemID + ":" + usedItem[2]._cntUsed.ToString() + ":";
		
		// On the result page, a type 6 item in slot 2 is used automatically, appended as Item_6:1
		// and flagged in _UseItemPlusExp.
		if(bResultPage)
		{
			if(equipItems[2]._nTypeItem == 6 && equipItemCnt[2] > 0)
			{
				equipItemCnt[2] --;
				gameManager.instance._MyEquipItem[2]._cntItem -= 1;
				UseItemType(gameManager.instance._MyEquipItem[2]._nTypeItem);
				totalUsedItem += "Item_6:1";
				gameManager.instance._UseItemPlusExp = 1;
			}
		}
		
		gameManager.instance._nowGameUsedItem = totalUsedItem;
	}
	
	/// <summary>
	/// Unblocks the Ready phase and requests the Go sound and the juice button setup on the next
	/// Update.
	/// </summary>
	public void FinishBend()
	{
		bStartingBend = true;
		bStartingEffectSound = true;
	}
	
	/// <summary>
	/// Draws one gift-effect frame. Frames 1 to 6 dim the screen and cycle the box sheet's three
	/// columns under the gift icon; 7 to 12 show a growing burst as the dim and burst fade; 13
	/// leaves a faded gift icon. For type 0, a two-frame light flashes over the refilled slot at y
	/// 241 plus 98 per slot.
	/// </summary>
	private void DrawRibbonBombEffect(int status)
	{
		Rect rect = new Rect(404*screenDX,8*screenDY,153*screenDX,153*screenDY);
		
		switch(status)
		{
		case 1:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg);
			Graphics.DrawTexture(rect,txRibbonItemBoxBg,new Rect(0,0,1.0f/3.0f,1.0f),0,0,0,0);
			Graphics.DrawTexture(new Rect(rect.x +44*screenDX, rect.y +29*screenDY, 67*screenDX, 97*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			break;
		case 2:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg);
			Graphics.DrawTexture(rect,txRibbonItemBoxBg,new Rect(1.0f/3.0f,0,1.0f/3.0f,1.0f),0,0,0,0);
			Graphics.DrawTexture(new Rect(rect.x +44*screenDX, rect.y +29*screenDY, 67*screenDX, 97*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			break;
		case 3:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg);
			Graphics.DrawTexture(rect,txRibbonItemBoxBg,new Rect(2.0f/3.0f,0,1.0f/3.0f,1.0f),0,0,0,0);
			Graphics.DrawTexture(new Rect(rect.x +44*screenDX, rect.y +29*screenDY, 67*screenDX, 97*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			break;
		case 4:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg);
			Graphics.DrawTexture(rect,txRibbonItemBoxBg,new Rect(0,0,1.0f/3.0f,1.0f),0,0,0,0);
			Graphics.DrawTexture(new Rect(rect.x +44*screenDX, rect.y +29*screenDY, 67*screenDX, 97*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			break;
		case 5:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg);
			Graphics.DrawTexture(rect,txRibbonItemBoxBg,new Rect(1.0f/3.0f,0,1.0f/3.0f,1.0f),0,0,0,0);
			Graphics.DrawTexture(new Rect(rect.x +44*screenDX, rect.y +29*screenDY, 67*screenDX, 97*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			break;
		case 6:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg);
			Graphics.DrawTexture(rect,txRibbonItemBoxBg,new Rect(2.0f/3.0f,0,1.0f/3.0f,1.0f),0,0,0,0);
			Graphics.DrawTexture(new Rect(rect.x +44*screenDX, rect.y +29*screenDY, 67*screenDX, 97*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			break;
		case 7:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg, new Rect(0, 0, 1, 1),0,0,0,0, new Color(0.5f,0.5f,0.5f,0.8f));
		
			Graphics.DrawTexture(new Rect(347*screenDX, -49*screenDY, 267*screenDX,267*screenDY),txRibbonBangBang);
			Graphics.DrawTexture(new Rect(414*screenDX, -14*screenDY, 136*screenDX, 198*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX,293*screenDY),txRibbonBoomLight,new Rect(0.0f , 0.0f, 1.0f/2.0f,1.0f),0,0,0,0);
			}
			break;
		case 8:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg, new Rect(0, 0, 1, 1),0,0,0,0, new Color(0.5f,0.5f,0.5f,0.6f));
		
			Graphics.DrawTexture(new Rect(293*screenDX, -49*screenDY, 374*screenDX,374*screenDY),txRibbonBangBang);
			Graphics.DrawTexture(new Rect(416*screenDX, -10*screenDY, 132*screenDX, 191*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX,293*screenDY),txRibbonBoomLight,new Rect(1.0f/2.0f , 0.0f, 1.0f/2.0f,1.0f),0,0,0,0);
			}
			break;
		case 9:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg, new Rect(0, 0, 1, 1),0,0,0,0, new Color(0.5f,0.5f,0.5f,0.5f));
		
			Graphics.DrawTexture(new Rect(267*screenDX, -75*screenDY, 427*screenDX,427*screenDY),txRibbonBangBang);
			Graphics.DrawTexture(new Rect(415*screenDX, -13*screenDY, 135*screenDX, 196*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX,293*screenDY),txRibbonBoomLight,new Rect(0.0f , 0.0f, 1.0f/2.0f,1.0f),0,0,0,0);
			}
			break;
		case 10:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg, new Rect(0, 0, 1, 1),0,0,0,0, new Color(0.5f,0.5f,0.5f,0.4f));
		
			Graphics.DrawTexture(new Rect(253*screenDX, -88*screenDY, 454*screenDX,454*screenDY),txRibbonBangBang,new Rect(0, 0, 1, 1),0,0,0,0, new Color(0.5f,0.5f,0.5f,0.6f));
			Graphics.DrawTexture(new Rect(416*screenDX, -12*screenDY, 133*screenDX, 193*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX,293*screenDY),txRibbonBoomLight,new Rect(1.0f/2.0f , 0.0f, 1.0f/2.0f,1.0f),0,0,0,0);
			}
			break;
		case 11:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg, new Rect(0, 0, 1, 1),0,0,0,0, new Color(0.5f,0.5f,0.5f,0.3f));
		
			Graphics.DrawTexture(new Rect(247*screenDX, -95*screenDY, 467*screenDX,467*screenDY),txRibbonBangBang,new Rect(0, 0, 1, 1),0,0,0,0, new Color(0.5f,0.5f,0.5f,0.4f));
			Graphics.DrawTexture(new Rect(415*screenDX, -13*screenDY, 134*screenDX, 197*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX,293*screenDY),txRibbonBoomLight,new Rect(0.0f , 0.0f, 1.0f/2.0f,1.0f),0,0,0,0);
			}
			break;
		case 12:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),txRibbonNothingBg, new Rect(0, 0, 1, 1),0,0,0,0, new Color(0.5f,0.5f,0.5f,0.2f));
		
			Graphics.DrawTexture(new Rect(243*screenDX, -99*screenDY, 475*screenDX,475*screenDY),txRibbonBangBang,new Rect(0, 0, 1, 1),0,0,0,0, new Color(0.5f,0.5f,0.5f,0.2f));
			Graphics.DrawTexture(new Rect(415*screenDX, -12*screenDY, 134*screenDX, 196*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX,293*screenDY),txRibbonBoomLight,new Rect(1.0f/2.0f , 0.0f, 1.0f/2.0f,1.0f),0,0,0,0);
			}
			break;
		case 13:
			Graphics.DrawTexture(new Rect(415*screenDX, -12*screenDY, 134*screenDX, 196*screenDY),txRibbonItemSet,new Rect((float)typeRibbonBox/ 8.0f , 0.0f, 1.0f/8.0f,1.0f),0,0,0,0, new Color(0.5f,0.5f,0.5f,0.5f));
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX,293*screenDY),txRibbonBoomLight,new Rect(0.0f , 0.0f, 1.0f/2.0f,1.0f),0,0,0,0);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Chooses a gift by re-rolling 0 to 99 until a band's condition holds: 0-11 slot refill needs
	/// slot 0 or 1 equipped, 12-23 freeze needs level above 5, 24-35 colour change needs no grey
	/// event and no burn, 48-59 quick burn needs level above 12 and mode 4 or 5. The bands 36-47,
	/// 60-71, 72-83 and 84-99 have no condition, so the loop ends.
	/// </summary>
	public void EarnRibbonBox()
	{
		bool end = false;
		while(!end)
		{
			int rnd = UnityEngine.Random.Range(0,100);
			if(rnd < 12)
			{
				if(gameManager.instance._MyEquipItem[0]._bEquip || gameManager.instance._MyEquipItem[1]._bEquip)
				{
					nWhichSlot = UnityEngine.Random.Range(0,2);
					typeRibbonBox = 0;
					
					end = true;
					break;
				}
			}
			else if(rnd < 24)
			{
				if(nMyLevel > 5)
				{
					typeRibbonBox = 1;
					
					end = true;
					break;
				}
			}
			else if(rnd < 36)
			{
				if(!scriptMain.GetEventGreyColorFruits() && statusFever != 2)
				{
					typeRibbonBox = 2;

					end = true;
					break;
				}
			}
			else if(rnd < 48)
			{
				typeRibbonBox = 3;
				
				end = true;
				break;
			}
			else if(rnd < 60)
			{
				if(nMyLevel > 12)
				{
					if(curGameLV == 4 || curGameLV == 5)
					{
						typeRibbonBox = 4;
					
						end = true;
						break;
					}
				}
			}
			else if(rnd < 72)
			{
				typeRibbonBox = 5;
				
				end = true;
				break;
			}
			else if(rnd < 84)
			{
				typeRibbonBox = 6;
				
				end = true;
				break;
			}
			else
			{
				typeRibbonBox = 7;
				
				end = true;
				break;
			}
		}
		
		// Starts the effect and pauses alarms, gameplay and combo; Update applies the gift after
		// frame 13.
		fRibbonEffTime = 0;
		bEarnRibbonBox = true;
		EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(true,false);
		scriptMain.ProcTimeOver();
		GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcTimeOver();
	}
	
	/// <summary>
	/// Applies the gift chosen in EarnRibbonBox once its effect has ended.
	/// </summary>
	private void ApplyRibbonBox()
	{
		switch(typeRibbonBox)
		{
		// Refills the chosen slot, or the other slot if the chosen one is empty; lowering the used
		// count offsets the refill in the reported string.
		case 0:
			if(gameManager.instance._MyEquipItem[nWhichSlot]._bEquip)
			{
				equipItems[nWhichSlot]._cntItem ++;
				equipItemCnt[nWhichSlot] ++;
				usedItem[nWhichSlot]._cntUsed --;
				usedItem[nWhichSlot]._itemID = gameManager.instance._MyEquipItem[nWhichSlot]._IDItem;
			}
			else
			{
				if(nWhichSlot == 0)
				{
					if(gameManager.instance._MyEquipItem[1]._bEquip)
					{
						equipItems[1]._cntItem ++;
						equipItemCnt[1] ++;
						usedItem[1]._cntUsed --;
						usedItem[1]._itemID = gameManager.instance._MyEquipItem[1]._IDItem;
					}
				}
				else
				{
					if(gameManager.instance._MyEquipItem[0]._bEquip)
					{
						equipItems[0]._cntItem ++;
						equipItemCnt[0] ++;
						usedItem[0]._cntUsed --;
						usedItem[0]._itemID = gameManager.instance._MyEquipItem[0]._IDItem;
					}
				}
			}
			break;
		case 1:
			scriptMain.EventFreezeFruit();
			break;
		case 2:
			scriptMain.EventChangeColorFruits();
			break;
		// During a double burn, subtracting 12 units adds 2 s. During a quick burn it switches to
		// double, restarts through FillGaugeFever(10) and slides the juice buttons back. Otherwise
		// the burn starts at once, because 10 fills the gauge.
		case 3:
			if(statusFever == 2)
			{
				if(typeFever == 1)
				{
					fIndexSprite -= 12.0f;
				}
				else
				{
					typeFever  = 1;
					statusFever = 1;
					FillGaugeFever(10);
					
					GameObject aButton01 = transform.FindChild("JuiceBtn01").gameObject;		// hideBtn
					Vector3 to01 = new Vector3(0.0f, 0.0f, 0.0f);	
					iTween.MoveTo(aButton01, iTween.Hash("position", to01, "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
					GameObject aButton02 = transform.FindChild("JuiceBtn02").gameObject;		// hideBtn
					iTween.MoveTo(aButton02, iTween.Hash("position", to01, "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
					GameObject aButton03 = transform.FindChild("JuiceBtn03").gameObject;		// hideBtn
					iTween.MoveTo(aButton03, iTween.Hash("position", to01, "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
					GameObject aButton04 = transform.FindChild("JuiceBtn04").gameObject;		// hideBtn
					iTween.MoveTo(aButton04, iTween.Hash("position", to01, "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
				}
			}
			else
			{
				typeFever = 1;
				FillGaugeFever(10);
			}
			break;
		// Mirrors type 3 for the quick burn; switching from double goes through FillGaugeFever,
		// which hides the juice buttons.
		case 4:
			if(statusFever == 2)
			{
				if(typeFever == 2)
				{
					fIndexSprite -= 12.0f;
				}
				else
				{
					typeFever = 2;
					statusFever = 1;
					FillGaugeFever(10);
				}
			}
			else
			{
				typeFever = 2;
				FillGaugeFever(10);
			}
			break;
		// Bomb at position 2, going through the character animation when the character carries
		// bombs.
		case 5:
			if(bCharForFruitBomb)
			{
				bStartBombForChar = true;
				scriptMain.testBomb(2,3,15,false);
			}			
			else
			{
				scriptMain.testBomb(2,3,15,true);
			}
			break;
		case 6:
			timeGame += 3;
			transform.FindChild("item_MoreSec").GetComponent<Script_ItemAddSec>().EffectItemAddTime(3);
			break;
		case 7:
			scriptMain.RecievePineAttack();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Lets each juice button register its script by number, 1 to 4; other numbers are ignored.
	/// </summary>
	public void SetJuiceBtn(int type)
	{
		switch(type)
		{
		case 1:
			BtnJcy01 = GameObject.Find("JuiceBtn01").GetComponent<Script_JuicyBtn>();
			break;
		case 2:
			BtnJcy02 = GameObject.Find("JuiceBtn02").GetComponent<Script_JuicyBtn>();
			break;
		case 3:
			BtnJcy03 = GameObject.Find("JuiceBtn03").GetComponent<Script_JuicyBtn>();
			break;
		case 4:
			BtnJcy04 = GameObject.Find("JuiceBtn04").GetComponent<Script_JuicyBtn>();
			break;
		default:
			break;
		}
	}
		
	/// <summary>
	/// Activates four buttons in mode 4 and three in mode 5, storing their scripts and giving each
	/// its number and the mode; other modes hide all four.
	/// </summary>
	private void InitJuiceButtons()
	{
		if(curGameLV == 4)
		{
			transform.FindChild("JuiceBtn01").gameObject.SetActive(true);
			transform.FindChild("JuiceBtn02").gameObject.SetActive(true);
			transform.FindChild("JuiceBtn03").gameObject.SetActive(true);
			transform.FindChild("JuiceBtn04").gameObject.SetActive(true);
			BtnJcy01 = transform.FindChild("JuiceBtn01").GetComponent<Script_JuicyBtn>();
			BtnJcy02 = transform.FindChild("JuiceBtn02").GetComponent<Script_JuicyBtn>();
			BtnJcy03 = transform.FindChild("JuiceBtn03").GetComponent<Script_JuicyBtn>();
			BtnJcy04 = transform.FindChild("JuiceBtn04").GetComponent<Script_JuicyBtn>();
			BtnJcy01.SetJuiceButton(true,1,4);
			BtnJcy02.SetJuiceButton(true,2,4);
			BtnJcy03.SetJuiceButton(true,3,4);
			BtnJcy04.SetJuiceButton(true,4,4);
		}
		else if(curGameLV == 5)
		{
			transform.FindChild("JuiceBtn01").gameObject.SetActive(true);
			transform.FindChild("JuiceBtn02").gameObject.SetActive(true);
			transform.FindChild("JuiceBtn03").gameObject.SetActive(true);
			transform.FindChild("JuiceBtn04").gameObject.SetActive(false);
			BtnJcy01 = transform.FindChild("JuiceBtn01").GetComponent<Script_JuicyBtn>();
			BtnJcy02 = transform.FindChild("JuiceBtn02").GetComponent<Script_JuicyBtn>();
			BtnJcy03 = transform.FindChild("JuiceBtn03").GetComponent<Script_JuicyBtn>();
			BtnJcy01.SetJuiceButton(true,1,5);
			BtnJcy02.SetJuiceButton(true,2,5);
			BtnJcy03.SetJuiceButton(true,3,5);
		}
		else
		{
			transform.FindChild("JuiceBtn01").gameObject.SetActive(false);
			transform.FindChild("JuiceBtn02").gameObject.SetActive(false);
			transform.FindChild("JuiceBtn03").gameObject.SetActive(false);
			transform.FindChild("JuiceBtn04").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Loads the small character icon; names 1 to 4 and 101 to 104 share four textures, and other
	/// names leave none. which selects the bShowIcon flag: 0 for the burn bonus, 1 for the bomb
	/// bonus.
	/// </summary>
	private void LoadCharacterIcon(string name, int lv, int which)
	{
		txCharIconBg = (Texture)Resources.Load("PlayGame/bg_smallchar");
		switch(name)
		{
		case "1":
			txCharIcon = (Texture)Resources.Load("Character/char_orange");
			break;
		case "2":
			txCharIcon = (Texture)Resources.Load("Character/char_berry");
			break;
		case "3":
			txCharIcon = (Texture)Resources.Load("Character/char_bb");
			break;
		case "4":
			txCharIcon = (Texture)Resources.Load("Character/char_kiwi");
			break;
		case "101":
			txCharIcon = (Texture)Resources.Load("Character/char_orange");
			break;
		case "102":
			txCharIcon = (Texture)Resources.Load("Character/char_berry");
			break;
		case "103":
			txCharIcon = (Texture)Resources.Load("Character/char_bb");
			break;
		case "104":
			txCharIcon = (Texture)Resources.Load("Character/char_kiwi");
			break;
		default:
			txCharIcon = null;
			break;
		}
		// The level picks a cell in a 5-by-5 sheet; e.g. level 7 gives (0.2, 0.2) and level 1
		// gives (0, 0).
		float uvX = (float)((lv - 1) % 5) / 5.0f;
		float uvY = (float)((lv - 1) / 5) / 5.0f;
		
		uvCharIcon = new Vector2(uvX,uvY);
		bShowIcon[which] = true;
	}
}
