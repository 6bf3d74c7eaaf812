/*
 * Runs the on-screen layer of one single-player round. Startup reads the level, the character and
 * the equipped items from gameManager; Update then plays the Ready/Go intro, counts the clock down
 * once per second and ends the round at zero. OnGUI draws the clock, fever banner, colour-mission
 * panel (game level 8), juice-serve button (game level 3), item slots and ribbon-box effect, all
 * from fields that Update and the public callbacks change. Other scripts report matches, fever
 * items, ribbon boxes and pauses through the public methods, and this class drives scriptMain to
 * start, stop, freeze, recolour and bomb the board. The round ends when SetTime sees timeGame
 * reach 0: endding is set, the end banner shows, and ArrangeUsedItem writes the used-item summary
 * to gameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Script_Play_Sgl_UI : MonoBehaviour {	
	
	/// <summary>
	/// Skin for the pause button; SetMissionColor also uses it for the mission timer label, and in
	/// game level 8 Start swaps its font.
	/// </summary>
	public GUISkin btnPauseGame;
	
	/// <summary>
	/// While true, Update stops the clock and the mission timers and ignores item taps. The pause
	/// button, SetPause and SetPauseForTutor set it; the end of the resume countdown clears it.
	/// </summary>
	private bool bPauseGame;
	
	/// <summary>
	/// OnGUI picks one of these four skins for the serve button from pressedJcyColor (0 to 3).
	/// </summary>
	public GUISkin btnServJuice_nor;
	public GUISkin btnServJuice_red;
	public GUISkin btnServJuice_yellow;
	public GUISkin btnServJuice_blue;	
		
	/// <summary>
	/// Seconds left in the round. Update takes one off per accumulated second, and items or ribbon
	/// rewards add 3. Time_GameMode keeps the full length, so Time_GameMode - timeGame is the
	/// elapsed time that drives the gauge and every timed spawn in SetTime.
	/// </summary>
	private int timeGame = 60;
	private int Time_GameMode = 60;
	
	/// <summary>
	/// Both scale factors come from Screen.width against a 960-unit layout, because width*2/1920
	/// equals width/960. A 1920-wide screen gives 2 for both, so vertical positions scale by width
	/// as well.
	/// </summary>
	private float screenDX;
	private float screenDY;
	
	private Script_Play_SglLv1 scriptMain;
	
	/// <summary>
	/// 0 means no juice is selected; 1 to 3 is the selected button, and the colour sent to
	/// scriptMain is this value minus 1.
	/// </summary>
	private int pressedJcyColor;
	
	private GameObject EventAlarm;
	
	/// <summary>
	/// Start instantiates this prefab once, through GetEquipedItems, into touchItemColor, which the
	/// colour item uses.
	/// </summary>
	public GameObject _useItemColor;
	public GameObject _useItemBreakIce;
	private GameObject touchItemColor;
	
	public GUITexture PlayReady;
	public GUITexture PlayGo;
	public GUITexture PlayEnd;
	
	public GUITexture TimeGauge;
	public GUITexture TimeIcon;
	
	/// <summary>
	/// startGame times the Ready/Go intro and endGame times the end banner; endding stays true from
	/// time-out to the end of the scene.
	/// </summary>
	private float startGame;
	private float endGame;
	private bool endding;
	
	/// <summary>
	/// startTime collects frame time until one whole second has passed; starting is true only while
	/// the round is being played.
	/// </summary>
	private float startTime;
	private bool starting;
	
	/// <summary>
	/// One-shot flag: FinishBend sets it, and the next intro frame plays the start sound and sets
	/// up the juice buttons.
	/// </summary>
	private bool bStartingEffectSound;
	
	/// <summary>
	/// One-frame trigger for building the result log. ArrangeUsedItem also reads it, so the
	/// bonus-experience item is only consumed at the real end of the round.
	/// </summary>
	private bool bResultPage;
	
	private Texture txFeverBurnDoubleText;
	private Texture txFeverBurnDouble;
	private Texture txFeverBurnQuick;
	private Texture txFeverBurnQuickText;
	/// <summary>
	/// typeFever 0 means no fever; 1 selects the "double" textures and 2 the "quick" textures.
	/// statusFever is 0 idle, 1 charging with the banner text shown, and 2 burning. fIndexSprite
	/// rises at 6 per second and is both the sprite frame and the burn clock, so fBurnTimeFull = 30
	/// means a 5-second burn.
	/// </summary>
	private int typeFever;
	private int nGaugeFeverItem;
	private int statusFever;
	private float fIndexSprite;
	private float fBurnTimeFull = 30;
	/// <summary>
	/// Extra burn length in fIndexSprite units, granted once per burn by the character bonus.
	/// </summary>
	private float fAddBurnTimeForChar;
	
	private Texture txBgMission;
	private Texture txBgMissionTimer;
	private Texture txMissionColor;
	private Texture txMissionComplete;
	private Texture txMissionFailed;
	private Texture txMissionTimer;
	private Texture txMissionNumber;
	/// <summary>
	/// typeMission holds three colours (0 to 2, the row in txMissionColor), and -1 in slot 0 hides
	/// the panel. typeCompleteMission is the sprite column per slot (0 pending, 1 matched).
	/// fTimeMissionFruit animates each slot and starts at -1.
	/// </summary>
	private int[] typeMission = new int[3];
	private int[] typeCompleteMission = new int[3];
	private float[] fTimeMissionFruit = new float[3];
	/// <summary>
	/// cntCompleteMission is the next slot to match (0 to 2); cntTotalCompleteMatch is the number
	/// of finished sets, drawn as two digits.
	/// </summary>
	private int cntCompleteMission;
	private int cntTotalCompleteMatch;
	private bool bFailMission;
	private bool bFailedMatch;
	private bool bCompleteMission;
	/// <summary>
	/// Six bounce frames for the completed-set counter; index 5 is the resting frame.
	/// </summary>
	private Rect[] rCompleteCount;
	
	private string sMissionTimer = string.Empty;
	
	private Rect[] rMission1;
	private Rect[] rMission2;
	private Rect[] rMission3;
	/// <summary>
	/// fMissionTimer measures stage time and also drives the flash frames. statusMissionTimer goes
	/// from 0 to 1 after 5 s and to 2 after 10 s, and the label follows from "30 %" to "15 %" to
	/// empty.
	/// </summary>
	private float fMissionTimer;
	private float fMissionTimerBg;
	private float fMissionTimerSpin;
	private float fMissionCountComplete;
	private int statusMissionTimer;
	
	/// <summary>
	/// Copies of the equipped slots from gameManager, with per-slot remaining counts; an unequipped
	/// slot gets a count of 0.
	/// </summary>
	private _InfoItem[] equipItems = new _InfoItem[3];
	private int[] equipItemCnt = new int[3];
	
	/// <summary>
	/// guitxItem are the hit-test surfaces, rectItem the OnGUI draw rectangles of the same slots,
	/// and uvItem each slot's offset in the 3-by-4 item atlas.
	/// </summary>
	private GUITexture[] guitxItem = new GUITexture[3];
	private Rect[] rectItem = new Rect[3];
	private Vector2[] uvItem = new Vector2[3];
	
	private Texture txTime;
	
	/// <summary>
	/// bPlayBGM, bTimeOver, bTimeClose and bTimeBoard are each consumed once so their sound or
	/// action fires a single time.
	/// </summary>
	private bool bPlayBGM;
	
	private bool bTimeOver;
	
	private bool bTimeClose;
	
	private bool bTimeBoard;
	
	/// <summary>
	/// typeEvent is picked in TestEventAlarm and applied later in StartEvent. bIsEvent latches so
	/// only the first frame of an event second rolls. The cntEvent counters cap events per round
	/// and count every picked type, even rejected ones.
	/// </summary>
	private int typeEvent;
	private bool bIsEvent;
	private int cntEventIce;
	private int cntEventFruit;
	private int cntEventGuest;
	
	private Texture txItemSet;
	private Texture txNumberItem;
	
	/// <summary>
	/// True while slot 2 holds a time item that UseItemAddTime has not yet used this round.
	/// </summary>
	private bool haveTimeItem;
	
	private Texture txRibbonItemBoxBg;
	private Texture txRibbonBoomLight;
	private Texture txRibbonBangBang;
	private Texture txRibbonItemSet;
	private Texture txRibbonNothingBg;
	/// <summary>
	/// statusRibbonEff is the effect frame (0 to 13), typeRibbonBox the reward (0 to 7), and
	/// nWhichSlot the slot (0 or 1) for the item reward. bRibbonBoxMode is only ever set to true,
	/// so at most one box is spawned per round.
	/// </summary>
	private int statusRibbonEff;
	private float fRibbonEffTime;
	private bool bEarnRibbonBox;
	private int typeRibbonBox = -1;
	private int nWhichSlot = -1;
	private bool bRibbonBoxMode;
	
	/// <summary>
	/// Game level from gameManager. Only 1 (45-second round), 3 (juice buttons) and 8 (colour
	/// mission) change behaviour here.
	/// </summary>
	private int curGameLV;
	
	private int nMyLevel;
	
	/// <summary>
	/// The juice buttons, bound only for game level 3 in Update or through SetJuiceBtn; the other
	/// levels never dereference them here.
	/// </summary>
	private Script_JuicyBtn BtnJcy01;
	private Script_JuicyBtn BtnJcy02;
	private Script_JuicyBtn BtnJcy03;
	
	/// <summary>
	/// Set by FinishBend; the Ready banner and intro timer wait for it.
	/// </summary>
	private bool bStartingBend;
	
	private bool bTutorStopForGift;
	
	private bool bTutorStopForIce;
	private bool bTutorStopForIceItem;
	private bool bTutorStopForItemEnd;
	/// <summary>
	/// Tutorial slot index and its pulse rectangles; only slots 0 and 1 get pulse rectangles.
	/// </summary>
	private int nSlotForTutorStop = -1;
	private float fTimeForTutorStopItem;
	private Rect[] rectItemForTutor1 = new Rect[4];
	private Rect[] rectItemForTutor2 = new Rect[4];
	
	/// <summary>
	/// Resume countdown run after SetPause(false): fTimeCount falls from 3 to 0 before play
	/// continues.
	/// </summary>
	private bool bCountDown;
	private Texture[] txCountDown = new Texture[3];
	private float fTimeCount = 3;

	private bool bStartBombForChar;
	
	/// <summary>
	/// Per-slot log of item ID and use count, turned into gameManager._nowGameUsedItem by
	/// ArrangeUsedItem.
	/// </summary>
	private _UsedItem[] usedItem = new _UsedItem[3];
	
	/// <summary>
	/// Only set to true, so the timed roll in SetTime can start at most one bomb.
	/// </summary>
	private bool bFruitBombMode;
	
	/// <summary>
	/// Remembers the timeGame of the last bomb roll; SetTime runs every frame and its condition
	/// holds for a whole second.
	/// </summary>
	private int nLastBombRollTime = -1;
	
	/// <summary>
	/// timeGame when a fruit bomb last exploded. The starting value of 100 keeps (100 - timeGame)
	/// above 5 for any real round length, so events are not blocked before the first explosion.
	/// </summary>
	private int nFruitBombRestTime = 100;
	
	private int nAddBombForCharacter;

	private bool bCharForFruitBomb;
	private Texture txCharIconBg;
	private Texture txCharIcon;
	private Vector2 uvCharIcon = Vector2.zero;
	/// <summary>
	/// bShowIcon[0] marks the burn-time character bonus and bShowIcon[1] the bomb bonus;
	/// LoadCharacterIcon sets them.
	/// </summary>
	private bool[] bShowIcon = new bool[2];

	/// <summary>
	/// Bomb-character animation clock; OnGUI adds 2×deltaTime to it on every call.
	/// </summary>
	private float fTimeBombForChar;

	private Rect[] rectCharForBomb = new Rect[6];

	/// <summary>
	/// 0 before the character's burn extension is used in the current burn, 1 after; SetBurnTime
	/// hides the icon at 1.
	/// </summary>
	private int burnStepForChar;
	
	void Awake () {
	 	
		// Makes the deltaTime-driven timers in this class run from the first frame.
		Time.timeScale = 1;
		
		bResultPage = false;
			
		bStartingEffectSound = false;
		
		nMyLevel = gameManager.instance._MyLv;
		
		curGameLV = gameManager.instance._GameLevel;
	 	// Game level 1 plays a 45-second round; every other level plays 60 seconds.
	 	if ( curGameLV == 1 )
		{
			Time_GameMode = 45;
			timeGame = 45;
		}
		else
		{
			timeGame = 60;
			Time_GameMode = 60;
		}
		fBurnTimeFull = 30;
		// The character bonus applies only when the character is both in use and active; it can
		// grant the bomb bonus, the burn bonus or both.
		if ( gameManager.instance._MyCurrentChar._using && gameManager.instance._MyCurrentChar._active )
		{
			if ( gameManager.instance._MyCurrentChar._bombcount != 0 )
			{
				bCharForFruitBomb = true;
				nAddBombForCharacter = gameManager.instance._MyCurrentChar._bombcount;
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level, 1);
			}
			if(gameManager.instance._MyCurrentChar._burntime != 0)
			{
				// Each burntime unit adds 2 fIndexSprite units, which is 1/3 s at 6 per second;
				// for example burntime 3 adds 6, turning a 5 s burn into 6 s.
				fAddBurnTimeForChar = gameManager.instance._MyCurrentChar._burntime * 2;
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level, 0);
			}
		}
	
		// Looked up in Awake so it is ready before Start and Update use it.
		scriptMain = GameObject.Find("Camera_PlaySgl").GetComponent<Script_Play_SglLv1>();
		// 게임 진행 상태 설정
		gameManager.instance.SetStatusScene((int)gameManager.StatusScene.STATUS_SCENE_SINGLE);
	}
	
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	// Use this for initialization
	void Start () {
		
		// Every layout rectangle below multiplies its 960-wide layout value by these factors, so
		// this must run before GetEquipedItems and SetRectMission.
		screenDX = Screen.width/960f;
		screenDY = Screen.width*2/1920f;
		
		// Game level 8 hides the upper-left panel; game level 3 alone shows the bottom bar, and
		// other levels deactivate it.
		if(curGameLV == 8){
			((GUIElement)base.transform.Find("UI_UPside").guiTexture).enabled = false;
		}else{
			base.transform.Find("UI_UPside").guiTexture.pixelInset = new Rect(-388 * screenDX, 254 * screenDY, 288 * screenDX, 66 * screenDY);
		}
		base.transform.Find("UI_UPsideTime").guiTexture.pixelInset = new Rect(99 * screenDX, 254 * screenDY, 228 * screenDX, 66 * screenDY);
	
		if(curGameLV == 3){
			base.transform.Find("UI_BottomUI_3zul").guiTexture.pixelInset = new Rect(-376 * screenDX, -320 * screenDY, 857 * screenDX, 149 * screenDY);
		}else{
			((Component)base.transform.Find("UI_BottomUI_3zul")).gameObject.SetActive(false);
		}
		
		// Only slots 0 and 1 are hit-tested in Update; slot 2 is consumed through UseItemAddTime
		// or ArrangeUsedItem.
		guitxItem[0] = base.transform.FindChild("UI_Itm00").guiTexture;
		guitxItem[1] = base.transform.FindChild("UI_Itm01").guiTexture;
		guitxItem[2] = base.transform.FindChild("UI_Itm02").guiTexture;
		
		// pixelInset uses GUITexture coordinates, so the three slots stack 102 layout units apart
		// with slot 0 highest.
		guitxItem[2].pixelInset = new Rect(-470 * screenDX, -323 * screenDY, 100 * screenDX, 100 * screenDY);
		guitxItem[1].pixelInset = new Rect(-470 * screenDX, -221 * screenDY, 100 * screenDX, 100 * screenDY);
		guitxItem[0].pixelInset = new Rect(-470 * screenDX, -119 * screenDY, 100 * screenDX, 100 * screenDY);
		
		TimeGauge.pixelInset = new Rect(117 * screenDX, 268 * screenDY, 175 * screenDX, 38 * screenDY);
		TimeIcon.pixelInset = new Rect(281 * screenDX, 250 * screenDY, 63 * screenDX, 68 * screenDY);
		
		// The three banners are parented to this object and share one local position; their
		// pixelInset rectangles, set later, place them around it.
		PlayReady.transform.parent = base.transform;
		PlayGo.transform.parent = base.transform;
		PlayEnd.transform.parent = base.transform;
		
		PlayReady.transform.localPosition = new Vector3(0.5f, -0.5f, 11f);
		PlayGo.transform.localPosition = new Vector3(0.5f, -0.5f, 11f);
		PlayEnd.transform.localPosition = new Vector3(0.5f, -0.5f, 11f);
		
		PlayReady.enabled = true;
		PlayGo.enabled = false;
		PlayEnd.enabled = false;
		
		// Runs after the scale factors are set, because the tutorial rectangles it builds use
		// them.
		GetEquipedItems();
		
		txItemSet = Resources.Load("Items/Items") as Texture;
		txNumberItem = Resources.Load("Common/number_apple") as Texture;
		txFeverBurnDouble = Resources.Load("SpritePlay/Burn_double_Bg") as Texture;
		txFeverBurnQuick = Resources.Load("SpritePlay/Burn_quick_Bg") as Texture;
		// 언어에 따른 Resource 로드
		switch(gameManager.instance.GetLocale())
		{
		case "ko":
			txFeverBurnDoubleText = Resources.Load("SpritePlay/Burn_double_Text") as Texture;
			txFeverBurnQuickText = Resources.Load("SpritePlay/Burn_quick_Text") as Texture;
			txRibbonItemSet = Resources.Load("Fruits/giftbomb_items") as Texture;
			break;
		default:
			txFeverBurnDoubleText = Resources.Load("SpritePlay/Burn_double_Text_en") as Texture;
			txFeverBurnQuickText = Resources.Load("SpritePlay/Burn_quick_Text_en") as Texture;
			txRibbonItemSet = Resources.Load("Fruits/giftbomb_items_en") as Texture;
			break;
		}
		// Only the colour-mission level loads mission art and builds the mission rectangles.
		if(curGameLV == 8){
		    btnPauseGame.label.font = gameManager.instance.m_localFont;
		    btnPauseGame.label.fontSize = (int)(Screen.height * 16.0f / 480);

			txBgMission = Resources.Load("PlayGame/mission_bg") as Texture;
			txBgMissionTimer = Resources.Load("PlayGame/mission_timerbg") as Texture;
			txMissionColor = Resources.Load("PlayGame/mission_fruit") as Texture;
			txMissionComplete = Resources.Load("PlayGame/mission_colormatch") as Texture;
			txMissionFailed = Resources.Load("PlayGame/mission_colorfail") as Texture;
			txMissionTimer = Resources.Load("Guests/Gtimer_all") as Texture;
			txMissionNumber = Resources.Load("Common/num_missioncount") as Texture;
			
			SetRectMission();
		}
		
		txCountDown[0] = Resources.Load("Numbers/Countdown_0") as Texture;
		txCountDown[1] = Resources.Load("Numbers/Countdown_1") as Texture;
		txCountDown[2] = Resources.Load("Numbers/Countdown_2") as Texture;
		txTime = Resources.Load("Common/number_timeattack") as Texture;
		
		txRibbonNothingBg = Resources.Load("Common/NothingBg") as Texture;
		// The ribbon-box art is loaded under the same player-level condition (above 5) that
		// SetTime uses to spawn a box.
		if ( nMyLevel > 5 )
		{
			txRibbonItemBoxBg = Resources.Load("Fruits/giftbomb_itembox") as Texture;
			txRibbonBoomLight = Resources.Load("Fruits/giftbomb_boomlight") as Texture;
			txRibbonBangBang = Resources.Load("Fruits/giftbomb_bangbang") as Texture;
		}
		
		// The same three slots as guitxItem, in OnGUI coordinates (origin top-left), used for
		// drawing icons and counts.
		rectItem[0] = new Rect(7 * screenDX, 337 * screenDY, 100 * screenDX, 100 * screenDY);
		rectItem[1] = new Rect(7 * screenDX, 439 * screenDY, 100 * screenDX, 100 * screenDY);
		rectItem[2] = new Rect(7 * screenDX, 541 * screenDY, 100 * screenDX, 100 * screenDY);
		
		// bShowIcon[1] was set in Awake, so the bomb-character rectangles exist only when the
		// character has the bomb bonus.
		if ( bShowIcon[1] )
		{
			rectCharForBomb[0] = new Rect(440 * screenDX, 130 * screenDY, 60 * screenDX, 60 * screenDY);
			rectCharForBomb[1] = new Rect(408 * screenDX, 98 * screenDY, 124 * screenDX, 124 * screenDY);
			rectCharForBomb[2] = new Rect(411 * screenDX, 101 * screenDY, 118 * screenDX, 118 * screenDY);
			rectCharForBomb[3] = new Rect(409 * screenDX, 99 * screenDY, 121 * screenDX, 121 * screenDY);
			rectCharForBomb[4] = new Rect(410 * screenDX, 100 * screenDY, 120 * screenDX, 120 * screenDY);
			rectCharForBomb[5] = new Rect(410 * screenDX, 120 * screenDY, 120 * screenDX, 120 * screenDY);
		}
		
		// Item Used Log 초기화
		usedItem[0]._cntUsed = 0;
		// Clears the per-slot use counts so the log starts empty each round.
		usedItem[1]._cntUsed = 0;
		usedItem[2]._cntUsed = 0;
		
		// Starts the intro slide; the Ready banner waits until FinishBend sets bStartingBend.
		base.transform.FindChild("StartBend").GetComponent<Script_StartBend>().SlideOn();
		
		EventAlarm = GameObject.Find("EventAlarm").gameObject;
		
		Texture txBg = Resources.Load("Common/BG_palygame_01") as Texture;
		// Sets the normal background; FillGaugeFever swaps it during a burn and SetBurnTime
		// restores it.
		GameObject.Find("Background").renderer.material.SetTexture("_MainTex", txBg);
		
		if(!gameManager.instance._turnOnOffBGM)
		{
			Script_SoundManager.Instance.TurnOFFBGM();
		}
		
		if(!gameManager.instance._turnOnOffEffectSound)
		{
			Script_SoundManager.Instance.TurnOFFEffect();
		}
		// Asks the Android side to hide its banner during play.
		AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
	}
	
	// Update is called once per frame
	void Update () {
			
		// Runs while the round is being played.
		if ( starting )
		{
			// After SetPause(false) play only resumes when this countdown passes 0: the combo, the
			// board and the alarm are unpaused and the pause flag is cleared.
			if ( bCountDown)
			{
				fTimeCount -= Time.deltaTime;
				if ( fTimeCount < 0 )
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
				
				// The clock stops during a ribbon-box effect and while paused. Setting startTime
				// back to 0 drops the overshoot, so deltas of 0.4, 0.4 and 0.3 tick one second and
				// discard 0.1.
				if ( !bEarnRibbonBox && !bPauseGame )
				{
					startTime += Time.deltaTime;
					
					if ( startTime >= 1 )
					{
						startTime = 0;
						timeGame -= 1;
					}
				}
				// Mission animation timers for game level 8, also frozen while paused.
				if ( curGameLV == 8 && !bPauseGame)
				{
					// The wrong-match flash runs at 15 per second until it passes 12, about 0.8 s.
					if ( bFailedMatch )
					{      
						fMissionTimer += 15*Time.deltaTime;
						if ( fMissionTimer > 12 ) 
						{
							fMissionTimer = 0;
							bFailedMatch = false;
						}
					}           
					// Pop-in for a new colour set: each slot starts once the previous one passes
					// 2, at 12 per second. The cap of 4 keeps (int) of the value inside the
					// five-entry rMission arrays.
					if ( bFailMission )
					{
						fTimeMissionFruit[0] += 12 * Time.deltaTime;
						if ( fTimeMissionFruit[0] > 2 ) 
						{   
							fTimeMissionFruit[1] += 12 * Time.deltaTime;
							if ( fTimeMissionFruit[1] > 2 )
							{
								fTimeMissionFruit[2] += 12 * Time.deltaTime;
							}
						}
						if ( fTimeMissionFruit[0] > 4 ) fTimeMissionFruit[0] = 4;
						if ( fTimeMissionFruit[1] > 4 ) fTimeMissionFruit[1] = 4;
						if ( fTimeMissionFruit[2] > 4 ) fTimeMissionFruit[2] = 4;
					}
					else if ( bCompleteMission )
					{
	           	 		fMissionTimer += 12 * Time.deltaTime;
						fTimeMissionFruit[0] += 8 * Time.deltaTime;
						fTimeMissionFruit[1] += 8 * Time.deltaTime;
						fTimeMissionFruit[2] += 8 * Time.deltaTime;
						fMissionCountComplete += 10 * Time.deltaTime;
						if ( fTimeMissionFruit[0] > 4.2f ) 
						{
							ResetMissionColor();
						}
						else if ( fTimeMissionFruit[0] > 3.5f )
						{
	    	    			typeMission[0] = -1;
						}
					}
					else if ( statusMissionTimer == 0 )
					{
						fMissionTimer += Time.deltaTime;
						fMissionTimerBg += 1.3f * Time.deltaTime;
						fMissionTimerSpin += 3 * Time.deltaTime;
						if ( fMissionTimer > 5 )
						{
							statusMissionTimer = 1;
							fMissionTimerBg = 0;
							fMissionTimerSpin = 0;
							sMissionTimer = "15 %";
						}
					}
					else if ( statusMissionTimer == 1 )
					{
						fMissionTimer += Time.deltaTime;
						fMissionTimerBg += 1.3f * Time.deltaTime;
						fMissionTimerSpin += 3 * Time.deltaTime;
						if ( fMissionTimer > 10 )
						{
							statusMissionTimer = 2;
							fMissionTimerBg = 0;
							fMissionTimerSpin = 0;
							sMissionTimer = string.Empty;
						}
					}
				}
			}
			
			// The ribbon effect advances 6 frames per second. After frame 13 (about 2.3 s) the
			// reward is applied and the board and combo, stopped in EarnRibbonBox, restart.
			if ( bEarnRibbonBox )
			{
				fRibbonEffTime += 6 * Time.deltaTime;
				statusRibbonEff = (int)fRibbonEffTime;
				
				if ( statusRibbonEff > 13 )
				{
					ApplyRibbonBox();
					bEarnRibbonBox = false;
					scriptMain.ProcNowStart();
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcNowStart();
					
					// Under the gift tutorial (step 40), applying the reward opens tutorial stop
					// 41.
					if ( bTutorStopForGift )
					{
						GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true, 41);
					}
					
				}
				
			}
			else
			{
				// The fever sprite and burn clock freeze during the ribbon effect but are not
				// gated by bPauseGame here.
				fIndexSprite += 6 * Time.deltaTime;
			}
			
		}
		else if ( !starting && !endding )
		{
			if ( bStartingEffectSound )
			{
				Script_SoundManager.Instance.Effect_GameStartGo();
				bStartingEffectSound = false;
				// Game level 3 enables and binds the three juice buttons; the other levels hide
				// them.
				if ( curGameLV == 3 )
				{
					base.transform.FindChild("JuiceBtn01").gameObject.SetActive(true);
					base.transform.FindChild("JuiceBtn02").gameObject.SetActive(true);
					base.transform.FindChild("JuiceBtn03").gameObject.SetActive(true);
					
					BtnJcy01 = base.transform.FindChild("JuiceBtn01").GetComponent<Script_JuicyBtn>();
					BtnJcy02 = base.transform.FindChild("JuiceBtn02").GetComponent<Script_JuicyBtn>();
					BtnJcy03 = base.transform.FindChild("JuiceBtn03").GetComponent<Script_JuicyBtn>();
					BtnJcy01.SetJuiceButton(true, 1, 3);
					BtnJcy02.SetJuiceButton(true, 2, 3);
					BtnJcy03.SetJuiceButton(true, 3, 3);
				}
				else
				{
					base.transform.FindChild("JuiceBtn01").gameObject.SetActive(false);
					base.transform.FindChild("JuiceBtn02").gameObject.SetActive(false);
					base.transform.FindChild("JuiceBtn03").gameObject.SetActive(false);
				}
			}
			
			// Ready shows from the end of the slide until 1.3 s, Go from 1.3 to 2.3 s, and then
			// play starts.
			if ( startGame < 1.3f && bStartingBend )
			{
				PlayReady.guiTexture.pixelInset = new Rect(-196 * screenDX, -30 * screenDY, 408 * screenDX, 100 * screenDY);
		
				startGame += Time.deltaTime;
			}
			else if ( startGame > 1.3f && startGame < 2.3f )
			{
				PlayGo.enabled = true;
				PlayGo.guiTexture.pixelInset = new Rect(-175 * screenDX, -35 * screenDY, 380 * screenDX, 115 * screenDY);
				
				startGame += Time.deltaTime;
				
				PlayReady.enabled = false;
			}
			else if ( startGame > 2.3f )
			{
				startGame += Time.deltaTime;
				
				PlayGo.enabled = false;
				
				bPlayBGM = true;
				
				// The board, juice buttons, pan combos and first mission all start together, and
				// starting = true moves Update to the play branch next frame.
				if ( !starting )
				{
					scriptMain.ProcNowStart();
					
					if( curGameLV == 3 )
					{
						BtnJcy01.ProcNowStart();
						BtnJcy02.ProcNowStart();
						BtnJcy03.ProcNowStart();
					}
					
					GameObject.Find("PAN3_sel_1").GetComponent<Script_PLAY_Pan2>().StopComboTime();
					GameObject.Find("PAN3_sel_2").GetComponent<Script_PLAY_Pan2>().StopComboTime();
					GameObject.Find("PAN3_sel_3").GetComponent<Script_PLAY_Pan2>().StopComboTime();
					
					if ( curGameLV == 8 )
					{	
						ResetMissionColor();
					}
				}
				starting = true;
			}
		}
		
		// Restarts the gameplay music once when the intro ends.
		if ( bPlayBGM )
		{
			Script_SoundManager.Instance.ResetPitch();
			Script_SoundManager.Instance.PLay_BGM_GameplaySgl();
			bPlayBGM = false;
		}
		
		// After time-out the game-over sound plays once, the end banner shows for 1.5 s, and then
		// the result page is triggered once.
		if ( endding )
		{
			if ( bTimeOver ) 
			{
				Script_SoundManager.Instance.StopPlayBGM();
				Script_SoundManager.Instance.Effect_GameOver();
				bTimeOver = false;
			}
			
			if ( endGame < 1.5f )
			{
				PlayEnd.guiTexture.pixelInset = new Rect(-202 * screenDX, -90 * screenDY, 438 * screenDX, 326 * screenDY);
		
				endGame += Time.deltaTime;
			}
			else
			{
				PlayEnd.enabled = false;
				
				if ( !bTimeBoard )
				{			
					bResultPage = true;
					bTimeBoard = true;
				}
			}
		}
		else
		{
			// Runs every frame until the round ends, including the intro, where elapsed time is 0.
			SetTime();
		}
		
		
		// ArrangeUsedItem runs before bResultPage is cleared, because it consumes the experience
		// item only while that flag is true.
		if ( bResultPage )
		{
			ArrangeUsedItem();
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().EndGame();
			bResultPage = false;
		}
		
		// Item taps count only during play, outside the ribbon effect and the tutorial item stop.
		if ( !starting || bEarnRibbonBox ) return;
		if ( bTutorStopForIceItem ) return;
		
		// A slot is used on the frame the left button goes down over it, and only when it still
		// has stock.
		if( ((GUIElement)guitxItem[0]).HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) )
		{
			if ( bPauseGame ) return;
			
			if ( equipItemCnt[0] != 0 )
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				UseItemAt(0);
			}
		}
		
		if( ((GUIElement)guitxItem[1]).HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) )
		{
			if ( bPauseGame ) return;
			
			if ( equipItemCnt[1] != 0 )
			{	
				Script_SoundManager.Instance.Effect_MenuBtn();
				UseItemAt(1);
			}
		}
	}
	
	void OnGUI ()
	{
		// Sets this script's GUI depth to 5; GUI scripts with lower depth values draw on top of
		// it.
		GUI.depth = 5;
			
		DrawTime();
		
		// Game level 8 draws the mission panel instead of the fever banner.
		if ( curGameLV == 8 ) 
		{
    		if ( starting )
    		{
                SetMissionColor();
				DrawCompleteMatch();
            }
		}
		else
		{
			SetBurnTime();
		}
		
		
		if( curGameLV == 3 )
		{
			switch ( pressedJcyColor )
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
			default:
				GUI.skin = btnServJuice_nor;
				break;
			}
				
			// While the serve button cannot act, a plain box is drawn in its place.
			if ( endding || !starting || bCountDown)
			{
				GUI.Box(new Rect(758 * screenDX, 499 * screenDY, 190 * screenDX, 122 * screenDY), string.Empty);
			}
			else if ( GUI.Button(new Rect(758 * screenDX, 499 * screenDY, 190 * screenDX, 122 * screenDY), string.Empty) && !bEarnRibbonBox )
			{
				if ( pressedJcyColor != 0 )
				{
					Script_SoundManager.Instance.Effect_ServingJuice();
					// The selection is 1-based, so 1 serves colour 0. After serving, all buttons
					// are restored and the selection is cleared.
					scriptMain.CheckGuestJuice(pressedJcyColor - 1);
					BtnJcy01.RestorePosition();
					BtnJcy02.RestorePosition();
					BtnJcy03.RestorePosition();
					pressedJcyColor = 0;
				}
				// With no colour selected, the press plays the bad-serve sound.
				else
				{
					Script_SoundManager.Instance.Effect_ServBad(0);
				}
			}
		}
		
		DisplayEquipItemCount(0, equipItemCnt[0]);
		DisplayEquipItemCount(1, equipItemCnt[1]);
		DisplayEquipItemCount(2, equipItemCnt[2]);
		
		GUI.skin = btnPauseGame;
		// Pause freezes the juice buttons and the combo, marks the game as paused-for-quit in
		// gameManager, and opens the pause popup.
		if ( GUI.Button(new Rect(870 * screenDX, 10 * screenDY, 80 * screenDX, 80 * screenDY), string.Empty) && !bEarnRibbonBox && !bPauseGame )
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			if ( curGameLV == 3 )
			{
				BtnJcy01.ProcTimeOver();
				BtnJcy02.ProcTimeOver();
				BtnJcy03.ProcTimeOver();
			}
			bPauseGame = true;
			
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcTimeOver();
			gameManager.instance._isPauseGameForQuit = true;
			GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PauseSglGame();
		}
		
		if ( bCountDown )
		{
			// Truncation picks the digit: 2.6 shows txCountDown[2] and 0.4 shows txCountDown[0];
			// the clamp covers exactly 3.
			int burn = (int)fTimeCount;
			if ( burn > 2 ) burn = 2;
			Graphics.DrawTexture(new Rect(366 * screenDX, 204 * screenDY, 206 * screenDX, 260*screenDY), txCountDown[burn]);
		}
		
		if ( bEarnRibbonBox ) 
		{
			DrawRibbonBombEffect(statusRibbonEff);	
		}
		
		if ( bStartBombForChar )
		{	
			fTimeBombForChar += 2f * Time.deltaTime;
			
			// burn cycles 0 to 5. Frame 5 has its own icon rectangle, but the background reuses
			// rectangle 4.
			int burn = (int)fTimeBombForChar%6;
			if( burn < 5 )
			{
				Graphics.DrawTexture(rectCharForBomb[burn], txCharIconBg);
			}
			else 
			{
				Graphics.DrawTexture(rectCharForBomb[4], txCharIconBg);
			}
			Graphics.DrawTexture(rectCharForBomb[burn], txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0,0,0,0);
			
			// Once the clock passes 5 the board starts the character bomb with the character's
			// extra bombs.
			if ( fTimeBombForChar > 5 )
			{
				scriptMain.StartBombForCharacter(true, nAddBombForCharacter);
				bStartBombForChar = false;
				fTimeBombForChar = 0;
			}
		}
	}

	/// <summary>
	/// Records which juice button is selected (0 clears it); the serve button in OnGUI reads it.
	/// </summary>
	public void FillJuiceColor ( int nColor )
	{
		pressedJcyColor = nColor;
	}
	
	/// <summary>
	/// Adds type to the fever gauge, and when the total reaches 10 starts a burn. For example,
	/// three calls of 4 give 4, 8 and 12, which starts the burn. A call of 0 does nothing.
	/// </summary>
	public void FillGaugeFever ( int type )
	{
		if ( type == 0 ) return;
		
		nGaugeFeverItem += type;
		
		// The fever kind is chosen on the first item of a charge. Above player level 12,
		// Random.Range(1,3) picks 1 or 2, except that game level 1 always uses 1. ApplyRibbonBox
		// sets typeFever beforehand to skip this choice.
		if ( typeFever == 0 )
		{
			if ( nMyLevel > 12 )
			{
				typeFever = Random.Range(1,3);
				
				if ( curGameLV == 1 ) typeFever = 1;
	     	
				statusFever = 1;
			}
			else
			{
				typeFever = 1;	
				
				statusFever = 1;
			}
		}
		
		// A burn cannot restart while one is running. Resetting fIndexSprite makes the burn last
		// the full fBurnTimeFull from this moment.
		if ( nGaugeFeverItem >= 10 && statusFever != 2 )
		{
			fIndexSprite = 0;
			statusFever = 2;
			nGaugeFeverItem = 0;
		   	Texture txBg = Resources.Load("Common/BG_palygame_05") as Texture;
			GameObject.Find("Background").renderer.material.SetTexture("_MainTex", txBg);
			
			GameObject.Find("Camera_BACK").camera.backgroundColor = new Color(0.105882354f, 0.10980392f, 0.2627451f);
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetBurnningMode(true);

			if ( typeFever == 1 )
			{
				if ( curGameLV == 3 )
				{
					// In game level 3 a double burn is 9 units (1.5 s) longer; SetBurnTime puts
					// fBurnTimeFull back to 30 when the burn ends.
					fBurnTimeFull += 9;
				}
				scriptMain.StartBurnTime(1);
				GameObject.Find("BurnFlame").GetComponent<Script_BurnFlame>().SetFlameOn(true, 0);
			}
			else if ( typeFever == 2 )
			{
				scriptMain.StartBurnTime(2);
				GameObject.Find("BurnFlame").GetComponent<Script_BurnFlame>().SetFlameOn(true, 1);
   
				// A quick burn slides the three juice buttons to y -2 over 2 s; SetBurnTime or
				// ApplyRibbonBox moves them back.
				GameObject Jcybtn01 = base.transform.FindChild("JuiceBtn01").gameObject;
				Vector3 theMove = new Vector3(0,-2,0);
				iTween.MoveTo( Jcybtn01, iTween.Hash("position", theMove, "easetype", iTween.EaseType.easeOutCubic, "time", 2.0f )  );
					
				GameObject Jcybtn02 = base.transform.FindChild("JuiceBtn02").gameObject;
				iTween.MoveTo( Jcybtn02, iTween.Hash("position", theMove, "easetype", iTween.EaseType.easeOutCubic, "time", 2.0f )  );
		
				GameObject Jcybtn03 = base.transform.FindChild("JuiceBtn03").gameObject;
				iTween.MoveTo( Jcybtn03, iTween.Hash("position", theMove, "easetype", iTween.EaseType.easeOutCubic, "time", 2.0f )  );
			}
		}
	}
	
	/// <summary>
	/// Drops a partly filled charge; a running burn is left alone.
	/// </summary>
	public void ResetBurnGauge ()
	{
		if ( statusFever != 2 ) {
			statusFever = 0;
			typeFever = 0;	
			nGaugeFeverItem = 0;
		}
	}
	
	
	/// <summary>
	/// bitem blocks item taps and dims the screen over the tutorial slot; bitemend makes
	/// DisplayEquipItemCount pulse that slot instead.
	/// </summary>
	public void SetTutorStopIceItem(bool bitem, bool bitemend)
	{
		bTutorStopForIceItem = bitem;
		bTutorStopForItemEnd = bitemend;
	}
	
	public void SetTutorStopIce(bool bset)
	{
		bTutorStopForIce = bset;
	}
	
	/// <summary>
	/// Draws the fever banner from OnGUI and ends the burn. The frame row is (int)fIndexSprite % 3
	/// of a three-row strip.
	/// </summary>
	private void SetBurnTime ()
	{
		int index = 0;
		if ( statusFever == 0 ) return;
		
		// While charging, only the text strip is shown.
		if( statusFever == 1 )
		{
			index = (int)fIndexSprite%3;
			
			if ( typeFever == 1 )
			{
				Graphics.DrawTexture(new Rect(382 * screenDX, 23 * screenDY, 182 * screenDX, 56 * screenDY), txFeverBurnDoubleText, new Rect(0, index/3f, 1,1/3f), 0,0,0,0);
			}
			else
			{
				Graphics.DrawTexture(new Rect(382 * screenDX, 23 * screenDY, 182 * screenDX, 56 * screenDY), txFeverBurnQuickText, new Rect(0, index/3f, 1,1/3f), 0,0,0,0);
			}
		}
		else
		{
		
			index = (int)fIndexSprite%3;
			if ( typeFever == 1 )
			{
				Graphics.DrawTexture(new Rect(365 * screenDX, -10 * screenDY, 224 * screenDX, 113 * screenDY), txFeverBurnDouble, new Rect(0, index/3f, 1,1/3f), 0,0,0,0);
				
				Graphics.DrawTexture(new Rect(382 * screenDX, 23 * screenDY, 182 * screenDX, 56 * screenDY), txFeverBurnDoubleText, new Rect(0, index/3f, 1,1/3f), 0,0,0,0);
				
				// The character icon is shown during a burn until its extension has been used.
				if ( txCharIcon != null && burnStepForChar == 0 ) 
				{
					Graphics.DrawTexture(new Rect(440 * screenDX, 61 * screenDY, 60 * screenDX, 60 * screenDY), txCharIconBg);
					Graphics.DrawTexture(new Rect(440 * screenDX, 61 * screenDY, 60 * screenDX, 60 * screenDY), txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0,0,0,0);
				}		
			}
			else
			{
				Graphics.DrawTexture(new Rect(365 * screenDX, -10 * screenDY, 224 * screenDX, 113 * screenDY), txFeverBurnQuick, new Rect(0, index/3f, 1,1/3f), 0,0,0,0);
				
				Graphics.DrawTexture(new Rect(382 * screenDX, 23 * screenDY, 182 * screenDX, 56 * screenDY), txFeverBurnQuickText, new Rect(0, index/3f, 1,1/3f), 0,0,0,0);
				if ( txCharIcon != null && burnStepForChar == 0 ) 
				{
					Graphics.DrawTexture(new Rect(440 * screenDX, 61 * screenDY, 60 * screenDX, 60 * screenDY), txCharIconBg);
					Graphics.DrawTexture(new Rect(440 * screenDX, 61 * screenDY, 60 * screenDX, 60 * screenDY), txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0,0,0,0);
				}
			}
			// The first time the burn clock runs out under the character burn bonus, the burn is
			// extended once: 30 + 6 makes the burn last 6 s. The end is then checked again on a
			// later call.
			if ( fIndexSprite > fBurnTimeFull )
			{
				if ( bShowIcon[0]  && burnStepForChar == 0 )
				{
					burnStepForChar = 1;
					fBurnTimeFull += fAddBurnTimeForChar;
					return;
				}
				GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SetBurnningMode(false);
			   	GameObject.Find("Camera_BACK").camera.backgroundColor = new Color(0.30980393f, 0.28235295f, 0.7921569f);
			    scriptMain.StopBurnTime();
				Texture txBg = Resources.Load("Common/BG_palygame_01") as Texture;
				GameObject.Find("Background").renderer.material.SetTexture("_MainTex", txBg);
			    GameObject.Find("BurnFlame").GetComponent<Script_BurnFlame>().SetFlameOn(false, 0);
				// A quick burn moved the juice buttons down, so they return over 0.5 s.
				if ( typeFever == 2 )
				{
					GameObject Jcybtn01 = base.transform.FindChild("JuiceBtn01").gameObject;
					Vector3 theMove = new Vector3(0,0,0);
					iTween.MoveTo( Jcybtn01, iTween.Hash("position", theMove, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f )  );
				
					GameObject Jcybtn02 = base.transform.FindChild("JuiceBtn02").gameObject;
					iTween.MoveTo( Jcybtn02, iTween.Hash("position", theMove, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f )  );
	
					GameObject Jcybtn03 = base.transform.FindChild("JuiceBtn03").gameObject;
					iTween.MoveTo( Jcybtn03, iTween.Hash("position", theMove, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f )  );
				}
				// Full reset, so the next charge picks a new kind and starts from the base length.
				burnStepForChar = 0;
				fBurnTimeFull = 30;
				typeFever = 0;	
				statusFever = 0;
			}
		}
	}
	
	/// <summary>
	/// Draws the mission panel. Nothing is drawn while slot 0 holds -1, the short gap before a new
	/// set.
	/// </summary>
	private void SetMissionColor()
	{
		if ( typeMission[0] == -1 ) return;
		// ResetMissionColor sets bFailMission for every new set, so this branch is the pop-in
		// animation. The index is the integer part of each slot's clock, and only slots whose
		// clock is above 0 are drawn.
		if ( bFailMission )
		{
			int index = (int)fTimeMissionFruit[0];
			// Right after a reset the clock is exactly -1, so the background is drawn raised on
			// that first frame.
			if ( index < 0 )
			{
				Graphics.DrawTexture(new Rect(0 * screenDX, -50 * screenDY, 269 * screenDX, 91 * screenDY), txBgMission);
			}
			else
			{
				Graphics.DrawTexture(new Rect(0 * screenDX, 0 * screenDY, 269 * screenDX, 91 * screenDY), txBgMission);
			}
			if ( fTimeMissionFruit[0] > 0 )
				Graphics.DrawTexture(rMission1[index], txMissionColor, new Rect(0, typeMission[0]/3f, 0.25f,1/3f), 0,0,0,0);
			if ( fTimeMissionFruit[1] > 0 )
			{
				index = (int)fTimeMissionFruit[1];
				Graphics.DrawTexture(rMission2[index], txMissionColor, new Rect(0, typeMission[1]/3f, 0.25f,1/3f), 0,0,0,0);
			}
			if ( fTimeMissionFruit[2] > 0 )
			{
				index = (int)fTimeMissionFruit[2];
				Graphics.DrawTexture(rMission3[index], txMissionColor, new Rect(0, typeMission[2]/3f, 0.25f,1/3f), 0,0,0,0);
			}
			
			// index holds the last slot drawn; once it passes 3 the pop-in is over.
			if ( index > 3 ) bFailMission = false;
	    }
	    else
	    {
			Graphics.DrawTexture(new Rect(0 * screenDX, 0 * screenDY, 269 * screenDX, 91 * screenDY), txBgMission);
			
			if ( bCompleteMission )
			{
				// During the celebration each slot steps across the 4 sprite columns with its
				// clock.
				int index = (int)fTimeMissionFruit[0];
				Graphics.DrawTexture(rMission1[4], txMissionColor, new Rect(index/4f, typeMission[0]/3f, 0.25f,1/3f), 0,0,0,0);
				index = (int)fTimeMissionFruit[1];
				Graphics.DrawTexture(rMission2[4], txMissionColor, new Rect(index/4f, typeMission[1]/3f, 0.25f,1/3f), 0,0,0,0);
				index = (int)fTimeMissionFruit[2];
				Graphics.DrawTexture(rMission3[4], txMissionColor, new Rect(index/4f, typeMission[2]/3f, 0.25f,1/3f), 0,0,0,0);
				
				index = (int)fMissionTimer%3;
				Graphics.DrawTexture(new Rect(1 * screenDX, 98 * screenDY, 235 * screenDX, 26 * screenDY), txMissionComplete, new Rect(0, index/3f, 1,1/3f), 0,0,0,0);
				
			}
			else
			{
				// Outside the celebration the column shows whether each slot has been matched.
				Graphics.DrawTexture(rMission1[4], txMissionColor, new Rect(typeCompleteMission[0]/4f, typeMission[0]/3f, 0.25f,1/3f), 0,0,0,0);
				Graphics.DrawTexture(rMission2[4], txMissionColor, new Rect(typeCompleteMission[1]/4f, typeMission[1]/3f, 0.25f,1/3f), 0,0,0,0);
				Graphics.DrawTexture(rMission3[4], txMissionColor, new Rect(typeCompleteMission[2]/4f, typeMission[2]/3f, 0.25f,1/3f), 0,0,0,0);
				
				if ( statusMissionTimer != 2 )
				{
					Graphics.DrawTexture(new Rect(0 * screenDX, 96 * screenDY, 154 * screenDX, 154 * screenDY), txBgMissionTimer);
					
					// The dial background runs frames 1 to 7 of the bottom row. The spin covers 8
					// columns by 3 rows: a clock of 10.4 gives row 1, column 2.
					int indexbg = 1 + (int)fMissionTimerBg;
					if ( indexbg > 7 ) indexbg = 7;
					
					Graphics.DrawTexture(new Rect(10 * screenDX, 100 * screenDY, 80 * screenDX, 80 * screenDY), txMissionTimer, new Rect(indexbg/8f, 0.6666667f, 1/8f,1/3f), 0,0,0,0);
					
					int row = (int)(fMissionTimerSpin/8f);
					int col = (int)fMissionTimerSpin%8;
					
					Graphics.DrawTexture(new Rect(10 * screenDX, 100 * screenDY, 80 * screenDX, 80 * screenDY), txMissionTimer, new Rect(col/8f, row/3f, 1/8f,1/3f), 0,0,0,0);
					
					GUI.skin = btnPauseGame;
					
					GUI.Label(new Rect(20 * screenDX, 126 * screenDY, 60 * screenDX, 34 * screenDY), sMissionTimer);
				}
			}
			
			
		}
		

		
		// The wrong-match strip cycles 3 frames from fMissionTimer while the flash lasts.
		if ( bFailedMatch )
		{
			int index = (int)fMissionTimer%3;
			Graphics.DrawTexture(new Rect(100 * screenDX, 98 * screenDY, 89 * screenDX, 26 * screenDY), txMissionFailed, new Rect(0, index/3f, 1,1/3f), 0,0,0,0);
		}
	}
	
	/// <summary>
	/// Draws the completed-set count as two digits: 13 draws 3 in the counter rectangle and 1 one
	/// digit to the left.
	/// </summary>
	private void DrawCompleteMatch ()
	{
		
		Graphics.DrawTexture(new Rect(0 * screenDX, 190 * screenDY, 154 * screenDX, 88 * screenDY), txBgMissionTimer);
		
		int po1 = cntTotalCompleteMatch/10;
		int po0 = cntTotalCompleteMatch%10;	
		
		if ( bCompleteMission )
		{
			// During the celebration the digits bounce through the six rectangles at 10 frames per
			// second; otherwise they sit in rectangle 5.
			int index = (int)fMissionCountComplete%6;
			Graphics.DrawTexture(rCompleteCount[index], txMissionNumber, new Rect(po0/10f, 0, 0.1f,1), 0,0,0,0);	
			Graphics.DrawTexture(new Rect(rCompleteCount[index].x - 36 * screenDX, rCompleteCount[index].y, rCompleteCount[index].width, rCompleteCount[index].height), txMissionNumber, new Rect(po1/10f, 0, 0.1f,1), 0,0,0,0);	
		}
		else
		{
			Graphics.DrawTexture(rCompleteCount[5], txMissionNumber, new Rect(po0/10f, 0, 0.1f,1), 0,0,0,0);	
			Graphics.DrawTexture(new Rect(rCompleteCount[5].x - 36 * screenDX, rCompleteCount[5].y, rCompleteCount[5].width, rCompleteCount[5].height), txMissionNumber, new Rect(po1/10f, 0, 0.1f,1), 0,0,0,0);		
		}
		
	}
	
	/// <summary>
	/// Compares a matched colour with the next pending slot. A hit marks the slot and reports the
	/// slot and timer stage to ComboPlus. The third hit counts the set and starts the celebration,
	/// with the fruit clocks set to 1 for Update.
	/// </summary>
	public void CheckMissionColor(int matchColor)
	{
		if ( typeMission[cntCompleteMission] == matchColor )
		{
			Script_SoundManager.Instance.Effect_CompFruits();
			typeCompleteMission[cntCompleteMission] = 1;
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().MatchColorMission(cntCompleteMission, statusMissionTimer);
			cntCompleteMission++;
			bFailedMatch = false;
			if ( cntCompleteMission == 3 )
			{
				GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().SuccessMission(statusMissionTimer);
				cntTotalCompleteMatch++;
				fMissionCountComplete = 0;
				cntCompleteMission = 0;
				statusMissionTimer = 0;
				fMissionTimer = 0;
				fTimeMissionFruit[0] = 1;
				fTimeMissionFruit[1] = 1;
				fTimeMissionFruit[2] = 1;
				bCompleteMission = true;
				Script_SoundManager.Instance.Effect_RenewRecord();
			}
		}
		else
		{
			Script_SoundManager.Instance.Effect_ServBad(0);
			bFailedMatch = true;
			fMissionTimer = 0;
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().MissMatchMission(cntCompleteMission);
			cntCompleteMission = 0;
            ResetMissionColor();
		}
	}
	
	/// <summary>
	/// Deals a new set by rejection sampling, so the three colours are always a permutation of 0, 1
	/// and 2. The last slot has only one legal value left.
	/// </summary>
	private void ResetMissionColor()
	{
		for ( int i = 0; i < 3; i++ )
		{
			int tmp = Random.Range(0,3);
			if ( i == 0 )
			{	
				typeMission[i] = tmp;
			}
			else if ( i == 1 )
			{
				while ( tmp == typeMission[i-1] ) { tmp = Random.Range(0,3); }
				typeMission[i] = tmp;
			}
			else
			{
				while ( tmp == typeMission[i-1] ||  tmp == typeMission[i-2] ) { tmp = Random.Range(0,3); }				
			    typeMission[i] = tmp;
			}
		}
		
		// Returns the timer to stage 0 and the fruit clocks to -1, and sets bFailMission to start
		// the pop-in in Update.
		bCompleteMission = false;
		sMissionTimer = "30 %";
		fMissionTimer = 0;
		fMissionTimerSpin = 0;
		fMissionTimerBg = 0;
		
		cntCompleteMission = 0;
		fTimeMissionFruit[0] = -1;
		fTimeMissionFruit[1] = -1;
		fTimeMissionFruit[2] = -1;
		
		typeCompleteMission[0] = 0;
		typeCompleteMission[1] = 0;
		typeCompleteMission[2] = 0;
		
		statusMissionTimer = 0;
		
		bFailMission = true;
	}

    /// <summary>
    /// Returns the other juice buttons to rest after one is pressed; 0 clears the selection and
    /// returns all three. Game levels 1 and 8 have no buttons.
    /// </summary>
    public void RestoreJuiceBtn(int pressedType)
    {
		if (curGameLV == 1 || curGameLV == 8) return;
		
        if (pressedType == 0)
        {
            pressedJcyColor = 0;
            BtnJcy01.RestorePositionOtherBtn();
            BtnJcy02.RestorePositionOtherBtn();
            BtnJcy03.RestorePositionOtherBtn();
        }
        else if (pressedType == 1)
        {
            BtnJcy02.RestorePositionOtherBtn();
            BtnJcy03.RestorePositionOtherBtn();
        }
        else if (pressedType == 2)
        {
            BtnJcy01.RestorePositionOtherBtn();
            BtnJcy03.RestorePositionOtherBtn();
        }
        else if (pressedType == 3)
        {
			BtnJcy02.RestorePositionOtherBtn();
			BtnJcy01.RestorePositionOtherBtn();
        }
    }

    /// <summary>
    /// Builds five frames per mission slot, with slots 88 layout units apart. Frames 0 to 3 are the
    /// pop-in and frame 4 the resting place. rCompleteCount holds the six bounce frames of the set
    /// counter.
    /// </summary>
    private void SetRectMission ()
    {
		rMission1 = new Rect[5];
		rMission2 = new Rect[5];
    	rMission3 = new Rect[5];
		rMission1[0] = new Rect(-8 * screenDX, -9 * screenDY, 114 * screenDX, 109 * screenDY);
		rMission1[1] = new Rect(1 * screenDX, 1 * screenDY, 96 * screenDX, 88 * screenDY);
		rMission1[2] = new Rect(6 * screenDX, 4 * screenDY, 86 * screenDX, 82 * screenDY);
		rMission1[3] = new Rect(4 * screenDX, 2 * screenDY, 90 * screenDX, 86 * screenDY);
		rMission1[4] = new Rect(5 * screenDX, 3 * screenDY, 88 * screenDX, 84 * screenDY);
		
		rMission2[0] = new Rect(80 * screenDX, -9 * screenDY, 114 * screenDX, 109 * screenDY);
		rMission2[1] = new Rect(89 * screenDX, 1 * screenDY, 96 * screenDX, 88 * screenDY);
		rMission2[2] = new Rect(94 * screenDX, 4 * screenDY, 86 * screenDX, 82 * screenDY);
		rMission2[3] = new Rect(92 * screenDX, 2 * screenDY, 90 * screenDX, 86 * screenDY);
		rMission2[4] = new Rect(93 * screenDX, 3 * screenDY, 88 * screenDX, 84 * screenDY);
		
		rMission3[0] = new Rect(168 * screenDX, -9 * screenDY, 114 * screenDX, 109 * screenDY);
		rMission3[1] = new Rect(177 * screenDX, 1 * screenDY, 96 * screenDX, 88 * screenDY);
		rMission3[2] = new Rect(182 * screenDX, 4 * screenDY, 86 * screenDX, 82 * screenDY);
		rMission3[3] = new Rect(180 * screenDX, 2 * screenDY, 90 * screenDX, 86 * screenDY);
		rMission3[4] = new Rect(181 * screenDX, 3 * screenDY, 88 * screenDX, 84 * screenDY);

        rCompleteCount = new Rect[6];
		rCompleteCount[0] = new Rect(46 * screenDX, 206 * screenDY, 36 * screenDX, 54 * screenDY);
		rCompleteCount[1] = new Rect(46 * screenDX, 214 * screenDY, 36 * screenDX, 40 * screenDY);
		rCompleteCount[2] = new Rect(46 * screenDX, 209 * screenDY, 36 * screenDX, 50 * screenDY);
		rCompleteCount[3] = new Rect(46 * screenDX, 212 * screenDY, 36 * screenDX, 43 * screenDY);
		rCompleteCount[4] = new Rect(46 * screenDX, 210 * screenDY, 36 * screenDX, 47 * screenDY);
		rCompleteCount[5] = new Rect(46 * screenDX, 211 * screenDY, 36 * screenDX, 45 * screenDY);
		
		fTimeMissionFruit[0] = -1;
		fTimeMissionFruit[1] = -1;
		fTimeMissionFruit[2] = -1;
    }
	
	/// <summary>
	/// Draws the clock from an 11-cell digit strip; the tens digit appears only from 10 up. 47
	/// gives dec 4 and num 7; 8 draws only the 8.
	/// </summary>
	private void DrawTime()
	{
		if ( timeGame < 0 ) return;
		
		int num = timeGame%10;
	
		float div = timeGame * 0.1f;
		
		int dec = (int)div;
		
		if ( dec == 0 )
		{
			Graphics.DrawTexture(new Rect(720 * screenDX, 10 * screenDY, 28 * screenDX, 40 * screenDY), txTime, new Rect(num/11f, 0, 0.0909090909f,1), 0,0,0,0);
			return;
		}
		
		Graphics.DrawTexture(new Rect(692 * screenDX, 10 * screenDY, 28 * screenDX, 40 * screenDY), txTime, new Rect(dec/11f, 0, 0.0909090909f,1), 0,0,0,0);
		Graphics.DrawTexture(new Rect(720 * screenDX, 10 * screenDY, 28 * screenDX, 40 * screenDY), txTime, new Rect(num/11f, 0, 0.0909090909f,1), 0,0,0,0);
	}
	

	/// <summary>
	/// Runs each frame until time-out: it shrinks the gauge, plays the closing effects, ends the
	/// round at 0 and rolls the timed spawns.
	/// </summary>
	private void SetTime()
	{
		// The gauge loses 180/Time_GameMode units per elapsed second. With 60 s and 45 left, tmp
		// is 45, so the bar starts at 162 with a width of 130.
		float tmp = (180.0f/Time_GameMode) * (Time_GameMode - timeGame);
		
		TimeGauge.pixelInset = new Rect((117 + tmp) * screenDX, 268 * screenDY, (175-tmp) * screenDX, 38 * screenDY);
		
		if ( timeGame < 10 && timeGame > 0 )
		{
			if ( !bTimeClose ) 
			{
				Script_SoundManager.Instance.StopPlayBGM();
				Script_SoundManager.Instance.Effect_TimeClose();
				bTimeClose = true;
			}
			// In the last 9 seconds the icon shakes more as time runs out: at 3 left the offset is
			// in [-7, 6] and y moves a fifth of it.
			int randpos = UnityEngine.Random.Range(-1*(10-timeGame), (10-timeGame));
			TimeIcon.pixelInset = new Rect((281+randpos) * screenDX, (250+randpos/5) * screenDY, 63 * screenDX, 68 * screenDY);
		}
		
		if ( timeGame < 6 )
		{
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().LastAddTime(true);
		}
		
		// Time-out stops the board and juice buttons, switches Update to the ending branch and
		// shows the end banner.
		if ( timeGame == 0 ) 
		{	
			bTimeOver = true;
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().LastAddTime(false);
			SendTimeOver();
			endding = true;
			starting = false;
			PlayEnd.enabled = true;
			
			TimeIcon.pixelInset = new Rect(281 * screenDX, 250 * screenDY, 63 * screenDX, 68 * screenDY);
		}
		
// FruitBomb probability Setting	
		if ( (Time_GameMode - timeGame) >= 8 &&((Time_GameMode - 8 - timeGame) % 5) == 0 && nMyLevel > 2 && curGameLV != 8 && !bFruitBombMode && timeGame != nLastBombRollTime )
    	{ 
			// Rolls at elapsed 8, 13, 18 and so on, once per second value, with a 15% chance. With
			// the bomb character the icon animation runs first, and OnGUI later calls
			// StartBombForCharacter.
			nLastBombRollTime = timeGame;
			int rand = UnityEngine.Random.Range(0,100);
			if ( rand < 15 )
			{
				int rand2 = UnityEngine.Random.Range(1,4);
				
				if ( bCharForFruitBomb )
				{
					bStartBombForChar = true;
					scriptMain.testBomb(rand2, 3, 15, false);
				}
				else 
				{
					scriptMain.testBomb(rand2, 3, 15, true);
				}
				bFruitBombMode = true;
    	    }
    	    
    	}
    	
// RibbonBox probability Setting	
	    if ( (Time_GameMode - timeGame) >= 30 && ((Time_GameMode - 30 - timeGame) % 4) == 0 && nMyLevel > 5 && curGameLV != 8 && !bRibbonBoxMode )
    	{ 
    		// The first frame at elapsed 30 spawns a box either way; the 30% roll only changes the
    		// arguments, and bRibbonBoxMode stops any later spawn.
    		int rand = UnityEngine.Random.Range(0,100);
    		if ( rand < 30 ) 
    		{
    			int rand2 = UnityEngine.Random.Range(1,4);
				if ( nMyLevel > 35 )
				{
	    			scriptMain.BirthRibonBox(rand2, 3, 2, 13);
				}
				else
				{
	    			scriptMain.BirthRibonBox(rand2, 3, 1, 13);
				}
    	    }
    	    else
    	    {
    			int rand3 = UnityEngine.Random.Range(1,4);
				scriptMain.BirthRibonBox(rand3, 3, 1, 15);
    	    }
    	    bRibbonBoxMode = true;
    	}
    	
// Event probability Setting(reset)
    	if ( (Time_GameMode - timeGame) > 10 && (((Time_GameMode - 10 - timeGame) % 10) == 0) )
		{
			// Event seconds are elapsed 20, 30, 40 and so on. Within 5 s of a bomb explosion none
			// is rolled. Only the first frame rolls, because bIsEvent is then latched for the rest
			// of that second.
			if ( ( nFruitBombRestTime - timeGame) > 5 )
			{
				TestEventAlarm(bIsEvent);
			}
			if ( !bIsEvent ) bIsEvent = true;
		}
		else
		{
			bIsEvent = false;
		}
	}
    
    /// <summary>
    /// Records when a fruit bomb exploded so SetTime can hold events off for 5 seconds, and cuts
    /// off the event alarm.
    /// </summary>
    public void ExplodeFruitBombTime()
    {
        nFruitBombRestTime = timeGame;
        EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(true, true);
    }
	
	/// <summary>
	/// Decides whether to raise an event alarm. Any fever state, charging or burning, blocks it, as
	/// does player level below 3. The roll thresholds rise with player level: in game level 3 at
	/// player level 30, the roll goes on only if rand ≤ 0.3.
	/// </summary>
	private void TestEventAlarm(bool bIs)
	{
		if ( typeFever != 0 ) return;
		
		if ( nMyLevel < 3 ) return; // event start level
		
		if ( !bIs )
		{
			float rand = Random.Range(0f,1f);
			
			switch(curGameLV)
			{
				case 1:
					if ( nMyLevel < 11 ) { if ( rand > 0.2f ) return; }
					else if ( nMyLevel > 10 && nMyLevel < 21 ) { if ( rand > 0.25f ) return; }
					else { if ( rand > 0.3f ) return; }
				break;
				
				case 3:
					if ( nMyLevel < 25 ) { if ( rand > 0.25f ) return; }
					else if ( nMyLevel > 24 && nMyLevel < 35 ) { if ( rand > 0.3f ) return; }
					else { if ( rand > 0.35f ) return; }
				break;
				
				case 8:
					if ( rand > 0.35f ) return;
				break;
				
				default:
				break;
			}
			
			
			// Picks fruit 0, guest 1 or ice 2; below player level 6 only fruit passes, and guests
			// need player level 46 and game level 3.
			typeEvent = Random.Range(0,3);
			if ( nMyLevel < 6 ) { if (typeEvent == 1 || typeEvent == 2) return; }
			if ( nMyLevel < 46 ) { if (typeEvent == 1) return; }
			if ( curGameLV == 1 || curGameLV == 8 ) { if (typeEvent == 1) return; }
	
			switch (typeEvent)
			{
				case 0: // Fruit	
					cntEventFruit++;
					break;
				case 1: // Guest
					cntEventGuest++;
					break;
				case 2: // Ice
					cntEventIce++;
					break;
				default:
					return;
			}
			
			// The counters were already raised, so these caps also count rejected picks. Levels 1
			// and 8 allow one fruit or ice event. Game level 3 allows one event below player level
			// 25, and from 25 up at most two in total, with only the ice type allowed twice.
			if ( curGameLV == 1 || curGameLV == 8)
			{
				if ( cntEventFruit + cntEventIce > 1 ) return; 
			}
			if ( curGameLV == 3 )
			{
				if ( nMyLevel < 25 )
				{
					if ( cntEventFruit + cntEventGuest + cntEventIce > 1 ) return;
				}
				else
				{
					if ( cntEventIce > 2 ) return;
					if ( cntEventFruit > 1 ) return;
					if ( cntEventGuest > 1 ) return;
					if ( cntEventFruit + cntEventGuest + cntEventIce > 2 ) return;
				}
			}
			
			
			// Tutorial
			if ( bTutorStopForIce )
			{
				cntEventIce ++;
				EventAlarm.GetComponent<Script_AlarmEvent>().StartAlarm(2);
				bIsEvent = true;
			    return;
			}
			EventAlarm.GetComponent<Script_AlarmEvent>().StartAlarm(typeEvent);
		}
		bIsEvent = true;
	}
	
	/// <summary>
	/// Applies the event in typeEvent to the board unless a fever is active.
	/// </summary>
	public void StartEvent()
	{
		if ( typeFever != 0 ) return;
		
		switch (typeEvent)
		{
			case 0: // Fruit		
				scriptMain.EventChangeColorFruits();
				break;
			case 1: // Guest
				scriptMain.EventChangeColorGuests();
				break;
			case 2: // Ice
				scriptMain.EventFreezeFruit();
				break;
			default:
				scriptMain.EventChangeColorFruits();
				break;
		}
		
		// During the ice tutorial at step 70, an equipped ice item with stock opens tutorial stop
		// 50.
		if ( bTutorStopForIce )
		{
			for ( int i = 0; i < 3; i ++ )
			{
				if ( gameManager.instance._MyEquipItem[i]._bEquip )
				{
					if ( equipItems[i]._nTypeItem == 2 && equipItemCnt[i] > 0 ) // Ice Item
					{
						if ( gameManager.instance._stopTutorStep == 70 )
						{							
							GameObject.Find("stopTutor").GetComponent<TutorStop>().SetStopTutor(true, 50);
							return;
						}
					}
				}
			}
		}
	}
	
	private void SendTimeOver()
	{
		scriptMain.ProcTimeOver();
		
		if ( curGameLV == 3 ) 
		{
			BtnJcy01.ProcTimeOver();
			BtnJcy02.ProcTimeOver();
			BtnJcy03.ProcTimeOver();
		}
	}
	
	
	/// <summary>
	/// Waits 2 s, starts a random alarm if none is running and flags the grey-fruit state for type
	/// 0, then resyncs bIsEvent with the alarm 3 s later.
	/// </summary>
	IEnumerator CheckStartingEvent ()
	{
		yield return new WaitForSeconds(2);
		if ( !bIsEvent )
		{
			int typeEv = UnityEngine.Random.Range(0,3); 
			EventAlarm.GetComponent<Script_AlarmEvent>().StartAlarm(typeEv);
			bIsEvent = EventAlarm.GetComponent<Script_AlarmEvent>().bStartAlarm;
			if ( typeEv == 0 ) 
			{
				scriptMain.bEventGrey = true;
			}
		}
		yield return new WaitForSeconds(3);
		bIsEvent = EventAlarm.GetComponent<Script_AlarmEvent>().bStartAlarm;
	}
	
	/// <summary>
	/// Copies the equipped slots and their counts. The atlas cell is column (type-1)%3 and row
	/// (type-1)/3: type 5 gives (1/3, 1/4).
	/// </summary>
	private void GetEquipedItems ()
	{		
	   for ( int i = 0; i < 3; i ++ )
	   {
			if ( gameManager.instance._MyEquipItem[i]._bEquip )
			{
				equipItems[i] = gameManager.instance._MyEquipItem[i];
				equipItemCnt[i] = equipItems[i]._cntItem;
				int tmp = equipItems[i]._nTypeItem - 1;
				uvItem[i] = new Vector2((tmp%3)/ 3f, tmp/3/4f);
				
				if (gameManager.instance._MyEquipItem[i]._nTypeItem == 4)
				{
					haveTimeItem = true;
				}
				// The ice-item tutorial starts only at player level 6 and tutorial step 70, with
				// ice stock in the slot.
				if ( nMyLevel == 6 && gameManager.instance._stopTutorStep == 70 && tmp == 1 && equipItemCnt[i] > 0 ) // IceItem Index tmp == 1
				{
					bTutorStopForIce = true;
					nSlotForTutorStop = i;
					
					rectItemForTutor1[0] = new Rect(3 * screenDX, 337 * screenDY, 108 * screenDX, 100 * screenDY);
					rectItemForTutor1[1] = new Rect(7 * screenDX, 333 * screenDY, 100 * screenDX, 108 * screenDY);
					rectItemForTutor1[2] = new Rect(6 * screenDX, 337 * screenDY, 102 * screenDX, 100 * screenDY);
					rectItemForTutor1[3] = new Rect(7 * screenDX, 336 * screenDY, 100 * screenDX, 102 * screenDY);
					
					rectItemForTutor2[0] = new Rect(3 * screenDX, 439 * screenDY, 108 * screenDX, 100 * screenDY);
					rectItemForTutor2[1] = new Rect(7 * screenDX, 435 * screenDY, 100 * screenDX, 108 * screenDY);
					rectItemForTutor2[2] = new Rect(6 * screenDX, 439 * screenDY, 102 * screenDX, 100 * screenDY);
					rectItemForTutor2[3] = new Rect(7 * screenDX, 438 * screenDY, 100 * screenDX, 102 * screenDY);
				}
			}
			else
			{
				equipItemCnt[i] = 0;
			}
		}		
		
		Vector3 point = Vector3.zero;
		touchItemColor = (GameObject)Instantiate( _useItemColor, point, _useItemColor.transform.rotation );
	}

	/// <summary>
	/// Draws one slot's icon and its count. An unequipped slot draws nothing.
	/// </summary>
	private void DisplayEquipItemCount(int nloc, int cntItem)
	{
		if ( !equipItems[nloc]._bEquip ) return;
		
		// The full-screen overlay covers whatever was drawn before it, including lower-numbered
		// slots, while this slot's icon and later slots stay above it.
		if ( bTutorStopForIceItem )
		{
			if ( nloc == nSlotForTutorStop )
			{
				Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg);
			}
		}
		
		// During the tutorial end step only the tutorial slot's icon is drawn, pulsing through
		// four rectangles; the other icons are skipped but their counts still appear.
		if ( bTutorStopForItemEnd)
		{
			if ( nloc == nSlotForTutorStop )
			{
				fTimeForTutorStopItem += 0.4f * Time.deltaTime;
				int index = (int)fTimeForTutorStopItem%4;
				
				if ( nSlotForTutorStop == 0 )
				{
					Graphics.DrawTexture(rectItemForTutor1[index], txItemSet, new Rect(uvItem[nloc].x, uvItem[nloc].y, 1f/3, 1f/4), 0,0,0,0);
				}
				else if ( nSlotForTutorStop == 1 )
				{
					Graphics.DrawTexture(rectItemForTutor2[index], txItemSet, new Rect(uvItem[nloc].x, uvItem[nloc].y, 1f/3, 1f/4), 0,0,0,0);
				}	
			}
		}
		else
		{
			Graphics.DrawTexture(rectItem[nloc], txItemSet, new Rect(uvItem[nloc].x, uvItem[nloc].y, 1f/3, 1f/4), 0,0,0,0);
		}
		

		// Digits are drawn right to left, 18 units apart, from a 12-cell strip. 27 puts 7 at +70
		// and 2 at +52, and 0 draws a single 0.
		int tmp = cntItem%10;
		
		int nDiv = cntItem;
		
		int nDivCnt = 0;
		
		if ( nDiv == 0 )
		{
			Graphics.DrawTexture(new Rect(rectItem[nloc].x + 70 * screenDX, rectItem[nloc].y, 18 * screenDX, 23 * screenDY), txNumberItem, new Rect(0/12f,0, 1/12f,1), 0,0,0,0);
		}
		
		while ( nDiv != 0 )
		{
			Graphics.DrawTexture(new Rect(rectItem[nloc].x + (70 - nDivCnt*18) * screenDX, rectItem[nloc].y, 18 * screenDX, 23 * screenDY), txNumberItem, new Rect(tmp/12f,0, 1/12f,1), 0,0,0,0);
			nDiv = nDiv/10;
			tmp = nDiv%10;
			nDivCnt ++;
		}
	}
	
	/// <summary>
	/// Uses slot 2's time item once per round: it adds 3 s, takes one from the local, equipped and
	/// shop counts, and logs "Item_5".
	/// </summary>
	public void UseItemAddTime()
	{
		if ( !haveTimeItem ) return;
		
		if ( equipItems[2]._nTypeItem == 4 && equipItemCnt[2] > 0 )
		{
			timeGame += 3;
			base.transform.FindChild("item_MoreSec").GetComponent<Script_ItemAddSec>().EffectItemAddTime(3);
			equipItemCnt[2]--;
			gameManager.instance._MyEquipItem[2]._cntItem --;
			UseItemType(gameManager.instance._MyEquipItem[2]._nTypeItem);
			
			usedItem[2]._itemID = "Item_5";
			usedItem[2]._cntUsed ++ ;
			
			haveTimeItem = false;
		}
	}
	
	/// <summary>
	/// Applies a tapped item and then takes one from the log, the local count, the equipped count
	/// and the shop count.
	/// </summary>
	private void UseItemAt (int atItem)
	{
		if ( equipItemCnt[atItem] < 1) return;
		
		int tmp = equipItems[atItem]._nTypeItem;
	
		switch (tmp)
		{
		case 1: // Item COLOR
			{
				touchItemColor.GetComponent<Script_ItemColor>().StartEffectUsingItem();
			
				EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(true, false);
				scriptMain.UsingItemRestoreColor();
				
				usedItem[atItem]._itemID = "Item_2";
			} break;
		case 2: // Item ICE
			{
				EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(false, true);
				scriptMain.UsingItemBreakIce();
				
				usedItem[atItem]._itemID = "Item_1";
			} break;
		case 3: // Item SHUFFLE
			{	
				// Outside game level 3 the shuffle returns before the counts change, so the item
				// is kept.
				if ( curGameLV != 3 ) return;
				int btn1 = BtnJcy01.GetFillJuice();
				int btn2 = BtnJcy02.GetFillJuice();
				int btn3 = BtnJcy03.GetFillJuice();
				scriptMain.UsingItemShuffle(btn1, btn2, btn3);
				
				usedItem[atItem]._itemID = "Item_3";
			} break;
		// Types 4, 5 and any other value do nothing here but still fall through to the count
		// changes below.
		case 4: // Item TIME NOT USED
			{
			} break;
		case 5: // Item BREAK RIBBON BOX USED
			{
				
			} break;
		default:
			break;
		}
		usedItem[atItem]._cntUsed ++ ;
		equipItemCnt[atItem]--;
		gameManager.instance._MyEquipItem[atItem]._cntItem --;
		UseItemType(gameManager.instance._MyEquipItem[atItem]._nTypeItem);
	}
	
	/// <summary>
	/// Shop stock is indexed by item type minus 1: type 2 reduces _MyShopItem[1].
	/// </summary>
	private void UseItemType(int nType)
	{
		int index = nType-1;
		
		gameManager.instance._MyShopItem[index]._cntItem --;
	}
	
	/// <summary>
	/// Resuming only starts the 3-second countdown; Update lifts the pause when it ends. Pausing
	/// also pauses the alarm and writes the used-item log to gameManager.
	/// </summary>
	public void SetPause(bool bpause)
	{
		if ( !bpause ) 
		{
			fTimeCount = 3;
			bCountDown = true;
			Time.timeScale = 1;
			return;
		}
		EventAlarm.GetComponent<Script_AlarmEvent>().SetPause(true);
        bPauseGame = bpause; 
        ArrangeUsedItem();
	}


    /// <summary>
    /// Tutorial stops pause or resume the board and combo. Step 40 arms the gift stop, which Update
    /// turns into stop 41 after the ribbon reward, and resuming step 41 disarms it.
    /// </summary>
    public void SetPauseForTutor(bool bpause, int step)
    {
        if (bpause)
        { // 일시정지에 의한 게임 중지 
            switch (step)
            {
                case (40):
                    bTutorStopForGift = true;
                    break;

                default:
                    break;
            }
            scriptMain.SetPauseForTutorStop(true, step);
            GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcTimeOver();
        }
        else
        {
            Time.timeScale = 1;
            switch (step)
            {
                case (41):
                    bTutorStopForGift = false;
                    break;

                default:
                    break;
            }

            GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcNowStart();
            scriptMain.SetPauseForTutorStop(false, step);
        }

        bPauseGame = bpause;
    }
	
	/// <summary>
	/// Builds "ID:count:" for each slot with a non-zero count; slot 0 used twice as Item_2 gives
	/// "Item_2:2:". A ribbon bonus left unused has count -1 and is listed too.
	/// </summary>
	private void ArrangeUsedItem()
	{
		string usedStr = string.Empty;
		
		if ( usedItem[0]._cntUsed != 0 )
		{
			usedStr = usedStr + usedItem[0]._itemID + ":" + usedItem[0]._cntUsed.ToString() + ":";
		}
		
		if ( usedItem[1]._cntUsed != 0 )
		{
			usedStr = usedStr + usedItem[1]._itemID + ":" + usedItem[1]._cntUsed.ToString() + ":";
		}
		
		if ( usedItem[2]._cntUsed != 0 )
		{
			usedStr = usedStr + usedItem[2]._itemID + ":" + usedItem[2]._cntUsed.ToString() + ":";
		}
		
		// The slot-2 experience item (type 6) is consumed only at the result page, adds "Item_6:1"
		// and sets _UseItemPlusExp.
		if ( bResultPage && equipItems[2]._nTypeItem == 6 && equipItemCnt[2] > 0 )
		{
				equipItemCnt[2]--;
				gameManager.instance._MyEquipItem[2]._cntItem --;
				UseItemType(gameManager.instance._MyEquipItem[2]._nTypeItem);
				
				usedStr = usedStr + "Item_6" + ":1";
				gameManager.instance._UseItemPlusExp = 1;
		}
		
		gameManager.instance._nowGameUsedItem = usedStr;
	}
	
	/// <summary>
	/// Called when the intro slide ends; it starts the Ready banner and the one-shot start sound.
	/// </summary>
	public void FinishBend()
	{
		bStartingBend = true;
		bStartingEffectSound = true;
	}
	
	/// <summary>
	/// Draws one ribbon frame. Frames 1 to 6 shake the box through its three columns twice with the
	/// reward icon on a full-screen backdrop. Frames 7 to 12 grow a burst while the backdrop fades
	/// from 0.8 to 0.2 alpha. Frame 13 leaves a faint icon, and frame 0 draws nothing.
	/// </summary>
	private void DrawRibbonBombEffect(int status)
	{
		Rect texture1Rect = new Rect(404 * screenDX, 8 * screenDY, 153 * screenDX, 153 * screenDY);
		
		switch (status)
		{
		case 1:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg);
			Graphics.DrawTexture(texture1Rect, txRibbonItemBoxBg, new Rect(0, 0, 1f/3, 1), 0,0,0,0);
			Graphics.DrawTexture(new Rect(texture1Rect.x + 44 * screenDX, texture1Rect.y + 29 * screenDY, 67 * screenDX, 97 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			break;
		case 2:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg);
			Graphics.DrawTexture(texture1Rect, txRibbonItemBoxBg, new Rect(1f/3, 0, 1f/3, 1), 0,0,0,0);
			Graphics.DrawTexture(new Rect(texture1Rect.x + 44 * screenDX, texture1Rect.y + 29 * screenDY, 67 * screenDX, 97 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			break;
		case 3:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg);
			Graphics.DrawTexture(texture1Rect, txRibbonItemBoxBg, new Rect(2f/3, 0, 1f/3, 1), 0,0,0,0);
			Graphics.DrawTexture(new Rect(texture1Rect.x + 44 * screenDX, texture1Rect.y + 29 * screenDY, 67 * screenDX, 97 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			break;
		case 4:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg);
			Graphics.DrawTexture(texture1Rect, txRibbonItemBoxBg, new Rect(0, 0, 1f/3, 1), 0,0,0,0);
			Graphics.DrawTexture(new Rect(texture1Rect.x + 44 * screenDX, texture1Rect.y + 29 * screenDY, 67 * screenDX, 97 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			break;
		case 5:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg);
			Graphics.DrawTexture(texture1Rect, txRibbonItemBoxBg, new Rect(1f/3, 0, 1f/3, 1), 0,0,0,0);
			Graphics.DrawTexture(new Rect(texture1Rect.x + 44 * screenDX, texture1Rect.y + 29 * screenDY, 67 * screenDX, 97 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			break;
		case 6:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg);
			Graphics.DrawTexture(texture1Rect, txRibbonItemBoxBg, new Rect(2f/3, 0, 1f/3, 1), 0,0,0,0);
			Graphics.DrawTexture(new Rect(texture1Rect.x + 44 * screenDX, texture1Rect.y + 29 * screenDY, 67 * screenDX, 97 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			break;
			
		case 7:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg, new Rect(0,0,1,1), 0,0,0,0, new Color(0.5f,0.5f,0.5f,0.8f));
			Graphics.DrawTexture(new Rect(347 * screenDX, -49 * screenDY, 267 * screenDX, 267 * screenDY), txRibbonBangBang);
			Graphics.DrawTexture(new Rect(414 * screenDX, -14 * screenDY, 136 * screenDX, 198 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			// For the item reward a light blinks over the chosen slot, 98 units lower per slot,
			// alternating halves of its strip.
			if ( typeRibbonBox == 0 ) Graphics.DrawTexture(new Rect(-90 * screenDX, (241 + nWhichSlot * 98) * screenDY, 293 * screenDX, 293 * screenDY), txRibbonBoomLight, new Rect(0,0,0.5f,1), 0,0,0,0);
			break;
		case 8:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg, new Rect(0,0,1,1), 0,0,0,0, new Color(0.5f,0.5f,0.5f,0.6f));
			Graphics.DrawTexture(new Rect(293 * screenDX, -49 * screenDY, 374 * screenDX, 374 * screenDY), txRibbonBangBang);
			Graphics.DrawTexture(new Rect(416 * screenDX, -10 * screenDY, 132 * screenDX, 191 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			if ( typeRibbonBox == 0 ) Graphics.DrawTexture(new Rect(-90 * screenDX, (241 + nWhichSlot * 98) * screenDY, 293 * screenDX, 293 * screenDY), txRibbonBoomLight, new Rect(0.5f,0,0.5f,1), 0,0,0,0);
			break;
		case 9:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg, new Rect(0,0,1,1), 0,0,0,0, new Color(0.5f,0.5f,0.5f,0.5f));
			Graphics.DrawTexture(new Rect(267 * screenDX, -75 * screenDY, 427 * screenDX, 427 * screenDY), txRibbonBangBang);
			Graphics.DrawTexture(new Rect(415 * screenDX, -13 * screenDY, 135 * screenDX, 196 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			if ( typeRibbonBox == 0 ) Graphics.DrawTexture(new Rect(-90 * screenDX, (241 + nWhichSlot * 98) * screenDY, 293 * screenDX, 293 * screenDY), txRibbonBoomLight, new Rect(0,0,0.5f,1), 0,0,0,0);
			break;
		case 10:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg, new Rect(0,0,1,1), 0,0,0,0, new Color(0.5f,0.5f,0.5f,0.4f));
			Graphics.DrawTexture(new Rect(253 * screenDX, -88 * screenDY, 454 * screenDX, 454 * screenDY), txRibbonBangBang, new Rect(0,0,1,1), 0,0,0,0, new Color(0.5f,0.5f,0.5f,0.6f));
			Graphics.DrawTexture(new Rect(416 * screenDX, -12 * screenDY, 133 * screenDX, 193 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			if ( typeRibbonBox == 0 ) Graphics.DrawTexture(new Rect(-90 * screenDX, (241 + nWhichSlot * 98) * screenDY, 293 * screenDX, 293 * screenDY), txRibbonBoomLight, new Rect(0.5f,0,0.5f,1), 0,0,0,0);
			break;
		case 11:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg, new Rect(0,0,1,1), 0,0,0,0, new Color(0.5f,0.5f,0.5f,0.3f));
			Graphics.DrawTexture(new Rect(247 * screenDX, -95 * screenDY, 467 * screenDX, 467 * screenDY), txRibbonBangBang, new Rect(0,0,1,1), 0,0,0,0, new Color(0.5f,0.5f,0.5f,0.4f));
			Graphics.DrawTexture(new Rect(415 * screenDX, -13 * screenDY, 134 * screenDX, 197 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			if ( typeRibbonBox == 0 ) Graphics.DrawTexture(new Rect(-90 * screenDX, (241 + nWhichSlot * 98) * screenDY, 293 * screenDX, 293 * screenDY), txRibbonBoomLight, new Rect(0,0,0.5f,1), 0,0,0,0);
			break;
		case 12:
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txRibbonNothingBg, new Rect(0,0,1,1), 0,0,0,0, new Color(0.5f,0.5f,0.5f,0.2f));
			Graphics.DrawTexture(new Rect(243 * screenDX, -99 * screenDY, 475 * screenDX, 475 * screenDY), txRibbonBangBang, new Rect(0,0,1,1), 0,0,0,0, new Color(0.5f,0.5f,0.5f,0.2f));
			Graphics.DrawTexture(new Rect(415 * screenDX, -12 * screenDY, 134 * screenDX, 196 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0);
			if ( typeRibbonBox == 0 ) Graphics.DrawTexture(new Rect(-90 * screenDX, (241 + nWhichSlot * 98) * screenDY, 293 * screenDX, 293 * screenDY), txRibbonBoomLight, new Rect(0.5f,0,0.5f,1), 0,0,0,0);
			break;
		case 13:
			Graphics.DrawTexture(new Rect(415 * screenDX, -12 * screenDY, 134 * screenDX, 196 * screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8f, 0, 1f/8, 1), 0,0,0,0, new Color(0.5f,0.5f,0.5f,0.5f));
			if ( typeRibbonBox == 0 ) Graphics.DrawTexture(new Rect(-90 * screenDX, (241 + nWhichSlot * 98) * screenDY, 293 * screenDX, 293 * screenDY), txRibbonBoomLight, new Rect(0,0,0.5f,1), 0,0,0,0);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Rerolls until a reward is allowed, in bands of 12: item (slot 0 or 1 equipped), freeze
	/// (player level above 5), colour change (no grey event, not burning), fever, quick burn
	/// (player level above 12 in game level 3), bomb, +3 s, and pineapple for 84 to 99. Fever, bomb
	/// and +3 s always pass, so the loop ends.
	/// </summary>
	public void EarnRibbonBox()
	{
		bool fi = false;
		while ( !fi )
		{
			int rand = Random.Range(0,100);
			
			if ( rand < 12 )
			{
				if ( gameManager.instance._MyEquipItem[0]._bEquip || gameManager.instance._MyEquipItem[1]._bEquip)
				{
					nWhichSlot = Random.Range(0,2);
					typeRibbonBox = 0;
					fi = true;
				}
			}
			else if ( rand < 24 )
			{
				if ( nMyLevel > 5 )
				{
					typeRibbonBox = 1;
					fi = true;
				}
			}
			else if ( rand < 36 )
			{
				if ( !scriptMain.GetEventGreyColorFruits() && statusFever != 2 )
				{
					typeRibbonBox = 2;
					fi = true;
				}
			}
			else if ( rand < 48 )
			{
				typeRibbonBox = 3;
				fi = true;
			}
			else if ( rand < 60 )
			{
				if ( nMyLevel > 12 && curGameLV == 3 )
				{	
					typeRibbonBox = 4;
					fi = true;
				}
			}
			else if ( rand < 72 )
			{
				typeRibbonBox = 5;
				fi = true;
			}
			else if ( rand < 84 )
			{
				typeRibbonBox = 6;
				fi = true;
			}
			else
			{
				typeRibbonBox = 7;
				fi = true;
			}
		}
		// Starts the effect and stops the alarm, the board and the combo until Update applies the
		// reward.
		fRibbonEffTime = 0;
		bEarnRibbonBox = true;
		
		EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(true,true);
		scriptMain.ProcTimeOver();
		GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus>().ProcTimeOver();
	}
	
	/// <summary>
	/// Applies the reward once the effect ends.
	/// </summary>
	private void ApplyRibbonBox()
	{
		switch(typeRibbonBox)
		{
		case 0: // equip random
			// Adds a unit to the chosen slot or, if it is empty, to the other one. Lowering the
			// use count makes a later use of that unit net to zero in the log.
			if ( gameManager.instance._MyEquipItem[nWhichSlot]._bEquip )
			{
				equipItems[nWhichSlot]._cntItem ++;
				equipItemCnt[nWhichSlot]++;
				usedItem[nWhichSlot]._cntUsed --;
				usedItem[nWhichSlot]._itemID = gameManager.instance._MyEquipItem[nWhichSlot]._IDItem;
			}
			else if ( nWhichSlot == 0 )
			{
				equipItems[1]._cntItem ++;
				equipItemCnt[1]++;
				usedItem[1]._cntUsed --;
				usedItem[1]._itemID = gameManager.instance._MyEquipItem[1]._IDItem;
			}
			else
			{
				equipItems[0]._cntItem ++;
				equipItemCnt[0]++;
				usedItem[0]._cntUsed --;
				usedItem[0]._itemID = gameManager.instance._MyEquipItem[0]._IDItem;
			}
			break;
		case 1: // freeze fruits
			scriptMain.EventFreezeFruit();
			break;
		case 2: // change fruit colors
			scriptMain.EventChangeColorFruits();
			break;
		case 3: // Fever time
			// A running double burn is stretched by 12 units (2 s). A quick burn is restarted as a
			// double burn through FillGaugeFever, which resets fIndexSprite, and the juice buttons
			// are moved back up.
			if ( statusFever == 2 )
			{
				if ( typeFever == 1 )
				{
					fIndexSprite -= 12;
				}
				else
				{
					typeFever = 1;
					statusFever = 1;
					FillGaugeFever(10);
					GameObject Jcybtn01 = base.transform.FindChild("JuiceBtn01").gameObject;
					Vector3 theMove = new Vector3(0,0,0);
					iTween.MoveTo( Jcybtn01, iTween.Hash("position", theMove, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f )  );
						
					GameObject Jcybtn02 = base.transform.FindChild("JuiceBtn02").gameObject;
					iTween.MoveTo( Jcybtn02, iTween.Hash("position", theMove, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f )  );
				
					GameObject Jcybtn03 = base.transform.FindChild("JuiceBtn03").gameObject;
					iTween.MoveTo( Jcybtn03, iTween.Hash("position", theMove, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f )  );
				}
			}
			else
			{
				// With typeFever preset, FillGaugeFever skips its random pick, and 10 items start
				// the burn at once.
				typeFever = 1;
				FillGaugeFever(10);
			}
			break;
		case 4: // Fast Burn high Lv
			// Same as the fever reward for the quick burn; switching to quick lets FillGaugeFever
			// move the juice buttons down.
			if ( statusFever == 2 )
			{
				if ( typeFever == 2 )
				{
					fIndexSprite -= 12;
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
		case 5: // fruit bomb
			// The same bomb as the timed roll with a fixed first argument of 2; the bomb character
			// again plays its icon animation first.
			if ( bCharForFruitBomb )
			{
				bStartBombForChar = true;
			    scriptMain.testBomb(2, 3, 15, false);
			}
			else
			{
				scriptMain.testBomb(2, 3, 15, true);
			}
	        break;
		case 6: // + 3 sec
			timeGame += 3;
			base.transform.FindChild("item_MoreSec").GetComponent<Script_ItemAddSec>().EffectItemAddTime(3);
			break;
		case 7: // Pine attack
			scriptMain.RecievePineAttack();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Rebinds one juice button by a scene-wide name search.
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
		default:
			break;
		}
	}
	
	/// <summary>
	/// Loads the small character icon and marks the bonus given by which. Ids "1" to "4" and "101"
	/// to "104" share textures; an unknown id leaves txCharIcon null, which hides it in
	/// SetBurnTime.
	/// </summary>
	private void LoadCharacterIcon(string name, int lv, int which)
	{	
		txCharIconBg = Resources.Load("PlayGame/bg_smallchar") as Texture;
		
		switch(name)
		{
			// default
			case "1":
				txCharIcon = Resources.Load("Character/char_orange") as Texture;
				break;
			case "2":
				txCharIcon = Resources.Load("Character/char_berry") as Texture;
				break;
			case "3":
				txCharIcon = Resources.Load("Character/char_bb") as Texture;
				break;
			case "4":
				txCharIcon = Resources.Load("Character/char_kiwi") as Texture;
				break;
			
			// new 
			case "101":
				txCharIcon = Resources.Load("Character/char_orange") as Texture;
				break;
			case "102":
				txCharIcon = Resources.Load("Character/char_berry") as Texture;
				break;
			case "103":
				txCharIcon = Resources.Load("Character/char_bb") as Texture;
				break;
			case "104":
				txCharIcon = Resources.Load("Character/char_kiwi") as Texture;
				break;
			default:
				txCharIcon = null;
				break;
		}
			
		// Levels map row by row onto a 5-by-5 sheet of 0.2 cells: level 7 gives (0.2, 0.2).
		float X = (lv-1) % 5 / 5f;
		float Y = (lv-1) / 5 / 5f;
		
		uvCharIcon = new Vector2(X,Y);
		
		bShowIcon[which] = true;
	}
}
