/*
 * Runs the heads-up display and round flow of a two-player network match: the Ready/Go countdown,
 * a 60-second clock, both scores, the fever (burn) gauge, the level 8 color mission, the level 3
 * juice serving button, equipped items and ribbon boxes. Awake reads character bonuses. Start lays
 * out rectangles, loads textures, finds the scene objects it drives and asks the network layer to
 * wait. After AllowStartNet, Update plays the countdown, starts the match and ticks timeGame once
 * per second, while SetTime fires timed events until zero ends the round. OnGUI redraws from the
 * same shared fields every frame.
 */
using UnityEngine;



public class Script_Play_Net_UI : MonoBehaviour
{
	public GUISkin  btnPause;
	public GUISkin	btnServJuice_nor;
	public GUISkin	btnServJuice_red;
	public GUISkin	btnServJuice_yellow;
	public GUISkin	btnServJuice_blue;
	public GUIStyle styleText;
	float			screenDX;
	float			screenDY;

	Script_Play_NetLv13 scriptMain;
	GameObject	EventAlarm;

	/// <summary>
	/// Juice color the player has picked, as a Script_JuicyBtnNet.PressColor value. FillJuiceColor
	/// sets it, and serving or RestoreJuiceBtn(0) clears it.
	/// </summary>
	int			pressedJcyColor;

	public	GameObject	_useItemColor;
	GameObject	touchItemColor;

	public	GUITexture		PlayReady;
	public	GUITexture		PlayGo;
	public	GUITexture		PlayEnd;
	/// <summary>
	/// Seconds accumulated by the Ready/Go countdown in Update. It is never reset in this class, so
	/// the countdown runs once per scene.
	/// </summary>
	float			startGame = 0.0f;
	/// <summary>
	/// Seconds the end banner has shown after time runs out. Past 1.5 the banner is hidden and the
	/// end-of-match work runs.
	/// </summary>
	float			endGame = 0.0f;
	bool			endding;
	bool			starting;
	bool			bStartingEffectSound = false;
	/// <summary>
	/// Length of one clock tick in seconds; Update compares startTime against it.
	/// </summary>
	float			timeDelay = 1.0f;
	float			startTime;
	/// <summary>
	/// Whole seconds left in the round, counted down by Update. SetTime and DrawTime key off it,
	/// and GetPauseTime and SetPauseTime save and restore it.
	/// </summary>
	int				timeGame = 60;
	/// <summary>
	/// Round length. SetTime subtracts timeGame from it to get elapsed seconds for the gauge and
	/// the timed events.
	/// </summary>
	int				Time_GameMode = 60;
	public	GUITexture		TimeGauge;
	public	GUITexture		TimeIcon;
	bool		bStartingConnect = false;
	bool		bResultPage = false;

	// fever
	Texture		txFeverBurnDoubleText;
	Texture		txFeverBurnDouble; 
	Texture		txFeverBurnQuick;
	Texture		txFeverBurnQuickText;
	/// <summary>
	/// Fever kind as FillGaugeFever picks it: 1 is the double burn and 2 is the quick burn. The
	/// banner sprites and the StartBurnTime argument follow it.
	/// </summary>
	int			typeFever = 0;
	/// <summary>
	/// Fever items collected toward a burn; ten or more switch statusFever to 2.
	/// </summary>
	int			nGaugeFeverItem = 0;
	/// <summary>
	/// 0 is idle, 1 is charging (text banner only) and 2 is burning (full effect, timed against
	/// fBurnTimeFull).
	/// </summary>
	int			statusFever = 0;
	/// <summary>
	/// Frame counter for the fever sprites. Update advances it by 6 per second except while a
	/// ribbon box effect plays, and during a burn it also measures how long the burn has run.
	/// </summary>
	float		fIndexSprite = 0.0f;

	/// <summary>
	/// Burn length in fIndexSprite units. At 6 units per second, 30 units is 5 seconds; the level 3
	/// double burn adds 9 units (1.5 s), and a character bonus can extend it once.
	/// </summary>
	float		fBurnTimeFull = 30.0f;

	// mission color
	Texture		txBgMission;
	Texture		txBgMissionTimer;
	Texture		txMissionColor;
	Texture		txMissionComplete;
	Texture		txMissionFailed;
	Texture		txMissionTimer;
	Texture		txMissionNumber;
	/// <summary>
	/// The three colors to match in order on level 8, all different, drawn by ResetMissionColor.
	/// </summary>
	int[]		typeMission = new int[3];
	/// <summary>
	/// Sprite column per mission slot: 0 while unmatched, 1 once CheckMissionColor accepts that
	/// slot.
	/// </summary>
	int[]		typeCompleteMission = new int[3];
	/// <summary>
	/// Index of the next slot to match, 0 to 2. It returns to 0 on a miss and after the third
	/// match.
	/// </summary>
	int			cntCompleteMission = 0;
	int			cntTotalCompleteMatch;
	bool		bFailMission;
	bool		bFailedMatch;
	bool		bCompleteMission;
	Rect[]		rCompleteCount;
	Rect[] 		rMission1;
	Rect[] 		rMission2;
	Rect[] 		rMission3;
	/// <summary>
	/// Animation clock per mission fruit. It starts at -1 for the staggered reveal and at 1 for the
	/// completion flash, and its integer part picks a bounce frame or a sprite column.
	/// </summary>
	float[] 	fTimeMissionFruit = new float[3];
	float		fMissionTimer = 0.0f;
	float		fMissionTimerBg = 0.0f;
	float		fMissionTimerSpin = 0.0f;
	float 		fMissionCountComplete = 0.0f;
	/// <summary>
	/// Mission timer stage: 0 for the first 5 seconds, 1 until 10 seconds, then 2, when the timer
	/// graphic is hidden. The stage is passed to ComboPlus with each match.
	/// </summary>
	int			statusMissionTimer = 0;
	string		sMissionTimer = string.Empty;

	// time count
	Texture		txTime;
	bool		bPlayBGM = false;
	bool		bTimeOver;
	bool		bTimeClose;
	bool		bTimeBoard;

	// event alarm
	int			typeEvent;
	bool		bIsEvent;
	int			cntEvent;

	// item set
	Texture		txItemSet;
	Texture		txNumberItem;
	/// <summary>
	/// Equipped item data per slot, taken from gameManager in GetEquipedItems. Only slots with
	/// _bEquip set are drawn.
	/// </summary>
	_InfoItem[] equipItems = new _InfoItem[2];
	/// <summary>
	/// Remaining count per slot. It is the number shown on screen and the number checked before an
	/// item is used.
	/// </summary>
	int[]		equipItemCnt = new int[2];
	GameObject[]	objItem = new GameObject[2];
	Rect[]	rectItem = new Rect[2];
	Vector2[]	uvItem = new Vector2[2];
	/// <summary>
	/// Item ID and use count per slot, which ArrangeUsedItem turns into the string stored in
	/// gameManager.
	/// </summary>
	_UsedItem[] usedItem = new _UsedItem[2];

	// game level : normal 1, ice 2, juice 3, fruit 4
	int	curGameLV;

	Script_JuicyBtnNet		BtnJcy01;
	Script_JuicyBtnNet		BtnJcy02;
	Script_JuicyBtnNet		BtnJcy03;
	ConnectNetplay				connectNet;
	Script_Play_NetCompetition	NetComp;

	int			scoreFruitMems = 0;
	int			scoreGuestMems = 0;

	// ribbon box
	Texture		txRibbonItemBoxBg;
	Texture		txRibbonBoomLight;
	Texture		txRibbonBangBang;
	Texture		txRibbonItemSet;
	/// <summary>
	/// Reward chosen by EarnRibbonBox, a Script_Net_ReceiveItemBox.RibbonBox value, or -1 before
	/// the first box. It also picks the reward's column, typeRibbonBox / 8, in the 8-column item
	/// strip.
	/// </summary>
	int			typeRibbonBox = -1;
	/// <summary>
	/// Current frame of the ribbon box effect, the integer part of fRibbonEffTime.
	/// DrawRibbonBombEffect draws frames 1 to 10.
	/// </summary>
	int			statusRibbonEff = 0;
	float		fRibbonEffTime = 0.0f;
	/// <summary>
	/// Item slot, 0 or 1, targeted by an equipped-item ribbon reward. It also sets the height of
	/// the light drawn over that slot.
	/// </summary>
	int			nWhichSlot = -1;
	/// <summary>
	/// timeGame value when the last fruit bomb exploded. The starting value 100 is above any clock
	/// value, so SetTime's alarm gap check passes until a bomb explodes.
	/// </summary>
	int			nFruitBombRestTime = 100;
	/// <summary>
	/// timeGame value of the last bomb roll, so the roll happens once in its second instead of on
	/// every frame.
	/// </summary>
	int			nLastBombRollTime = -1;
	bool		bEarnRibbonBox = false;
	/// <summary>
	/// Set when SetTime spawns a ribbon box. This class never clears it, so at most one box is
	/// spawned per match.
	/// </summary>
	bool		bRibbonBoxMode = false;
	bool		bCharForFruitBomb = false;
	bool        bStartBombForChar = false;
	bool		bFruitBombMode = false;
	bool		bInterceptBox = false;

	Texture		txCharIconBg;
	Texture		txCharIcon;
	/// <summary>
	/// Top-left UV of the character's level cell in a 5 by 5 icon sheet, set by LoadCharacterIcon.
	/// </summary>
	Vector2		uvCharIcon = Vector2.zero;
	float		fTimeBombForChar = 0.0f;
	/// <summary>
	/// Index 0 is set for a burn-time bonus and index 1 for a bomb bonus. Start builds
	/// rectCharForBomb only when index 1 is set.
	/// </summary>
	bool[]		bShowIcon = new bool[2];
	
	/// <summary>
	/// Six bounce frames for the character bomb animation drawn by OnGUI. Frame 0 is the 60-unit
	/// icon, and the other frames are larger versions around it.
	/// </summary>
	Rect[]		rectCharForBomb = new Rect[6];
	/// <summary>
	/// 0 until the character bonus has extended the current burn, then 1. SetBurnTime draws the
	/// character icon only while it is 0.
	/// </summary>
	int			burnStepForChar = 0;
	float		fAddBurnTimeForChar = 0.0f;
	int			nAddBombForCharacter;


	
	void Awake()
	{
		// Every timer in Update uses Time.deltaTime, which is scaled by timeScale. Forcing 1 lets
		// them advance even if timeScale was left at another value.
		Time.timeScale = 1;
	
		bResultPage = false;
		bStartingEffectSound = false;
		// Mode switch for the whole class. Level 3 adds the juice button. Level 8 shows the
		// mission panel instead of scores and burn, and skips bombs and ribbon boxes. Level 1
		// forces the double burn. Levels 1 and 8 ignore juice restores.
		curGameLV = gameManager.instance._GameLevel;

		Time_GameMode = 60;
		timeGame = 60;
		fBurnTimeFull = 30.0f;


		// A character only contributes when it is both in use and active. The bomb bonus loads its
		// icon into slot 1 and the burn bonus into slot 0.
		if (gameManager.instance._MyCurrentChar._using 
			&& gameManager.instance._MyCurrentChar._active)
		{
	        if (gameManager.instance._MyCurrentChar._bombcount != 0)
	        {
				// With this flag, every fruit bomb passes false as the last BombOn argument, and
				// OnGUI plays the character animation before StartBombForCharacter is called.
				bCharForFruitBomb = true;
				nAddBombForCharacter = gameManager.instance._MyCurrentChar._bombcount;
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type,
								  gameManager.instance._MyCurrentChar._level, 1);
	        }
	        if (gameManager.instance._MyCurrentChar._burntime != 0)
	        {
				// The burn bonus is stored in fIndexSprite units, which run at 6 per second. A
				// _burntime of 3 gives 6 units, one extra second.
				fAddBurnTimeForChar = gameManager.instance._MyCurrentChar._burntime * 2.0f;
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type,
								  gameManager.instance._MyCurrentChar._level, 0);
	        }
		}
	}


	//-------------------------------------------------------------------------
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
		}
	}


	//-------------------------------------------------------------------------
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}


	void Start()
	{
		// Layout is written for a 960-wide reference screen. Both factors equal Screen.width /
		// 960, since 2 * width / 1920 reduces to the same value, so vertical positions also scale
		// with width. A 1280-wide screen gives about 1.333 for both.
		screenDX = Screen.width / 960.0f;
		screenDY = 2 * Screen.width / 1920.0f;


		// Level 8 hides the top score bar because OnGUI draws no scores in that mode.
		if (curGameLV == 8)
			transform.Find( "UITop" ).GetComponent<GUITexture>().enabled = false;
		else
		transform.Find( "UITop" ).GetComponent<GUITexture>().pixelInset 
			= new Rect( -388 * screenDX, 254 * screenDY, 288 * screenDX, 66 * screenDY );
		transform.FindChild( "UITopRight" ).GetComponent<GUITexture>().pixelInset 
			= new Rect( 99 * screenDX, 254 * screenDY, 228 * screenDX, 66 * screenDY );
		// The bottom bar is shown only on level 3, the mode with the juice serving button.
		if (curGameLV == 3)
			transform.FindChild( "UIBottom" ).GetComponent<GUITexture>().pixelInset 
				= new Rect( -376 * screenDX, -320 * screenDY, 857 * screenDX, 149 * screenDY );
		else
			transform.FindChild("UIBottom").gameObject.SetActive(false);
		// Slot 0 sits above slot 1 at the left edge. Update hit-tests these textures to use items.
		objItem[0] = transform.FindChild("UIItem1").gameObject;
		objItem[1] = transform.FindChild("UIItem2").gameObject;
		objItem[1].GetComponent<GUITexture>().pixelInset = new Rect(-470 * screenDX, -221 * screenDY, 100 * screenDX, 100 * screenDY );
		objItem[0].GetComponent<GUITexture>().pixelInset = new Rect(-470 * screenDX, -119 * screenDY, 100 * screenDX, 100 * screenDY );
		TimeGauge.pixelInset = new Rect( 117 * screenDX, 268 * screenDY, 175 * screenDX, 38 * screenDY );
		TimeIcon.pixelInset = new Rect( 278 * screenDX, 256 * screenDY, 57 * screenDX, 64 * screenDY );

		// The banners are parented here so their localPosition centers them on this object. They
		// stay hidden until AllowStartNet and SetTime enable them.
		PlayReady.transform.parent = transform;
		PlayGo.transform.parent = transform;
		PlayEnd.transform.parent = transform;
		
		PlayReady.transform.localPosition = new Vector3( 0.5f, -0.5f, 11 );
		PlayGo.transform.localPosition = new Vector3( 0.5f, -0.5f, 11 );
		PlayEnd.transform.localPosition = new Vector3( 0.5f, -0.5f, 11 );
		
		PlayReady.enabled = false;
		PlayGo.enabled = false;
		PlayEnd.enabled = false;

		// equip items set
		GetEquipedItems();
		// Item icons come from a 3-column by 4-row sheet, and counts come from an 11-column digit
		// strip; see DisplayEquipItemCount.
		txItemSet = (Texture) Resources.Load( "Items/Items" );
		txNumberItem = (Texture) Resources.Load( "Common/number_netpoint" );

		// fever
		txFeverBurnDouble = (Texture) Resources.Load( "SpritePlay/Burn_double_Bg" );
		txFeverBurnQuick = (Texture) Resources.Load( "SpritePlay/Burn_quick_Bg" );
		// The Korean locale gets the Korean text sprites; every other locale gets the _en
		// versions.
		switch(gameManager.instance.GetLocale())
		{
			case "ko":
				txFeverBurnDoubleText = (Texture) Resources.Load( "SpritePlay/Burn_double_Text" );
				txFeverBurnQuickText = (Texture) Resources.Load( "SpritePlay/Burn_quick_Text" );
				txRibbonItemSet = (Texture) Resources.Load( "Fruits/giftbomb_items" );
				break;
			default :
				txFeverBurnDoubleText = (Texture) Resources.Load( "SpritePlay/Burn_double_Text_en" );
				txFeverBurnQuickText = (Texture) Resources.Load( "SpritePlay/Burn_quick_Text_en" );
				txRibbonItemSet = (Texture) Resources.Load( "Fruits/giftbomb_items_en" );
				break;
		}


		// mission color
		if (curGameLV == 8)
		{
			//움직이는 게임에서 버튼 폰트 99999
			btnPause.label.font = gameManager.instance.m_localFont;
			// Font sizes scale with screen height: 16 points at 480 pixels high, so 32 points at
			// 960.
			btnPause.label.fontSize = (int)(Screen.height * 16 / 480.0f);


			txBgMission = (Texture) Resources.Load( "PlayGame/mission_bg" );
			txBgMissionTimer = (Texture) Resources.Load( "PlayGame/mission_timerbg" );
			txMissionColor = (Texture) Resources.Load( "PlayGame/mission_fruit" );
			txMissionComplete = (Texture) Resources.Load( "PlayGame/mission_colormatch" );
			txMissionFailed = (Texture) Resources.Load( "PlayGame/mission_colorfail" );
			txMissionTimer = (Texture) Resources.Load( "Guests/Gtimer_all" );
			txMissionNumber = (Texture) Resources.Load( "Common/num_missioncount" );
			// Mission rectangles are built only on level 8, the only mode that draws them.
			SetRectMission();
		}


		// time count
		txTime = (Texture) Resources.Load( "Common/number_timeattack" );

		txRibbonItemBoxBg = (Texture) Resources.Load( "Fruits/giftbomb_itembox" );
		txRibbonBoomLight = (Texture) Resources.Load( "Fruits/giftbomb_boomlight" );
		txRibbonBangBang = (Texture) Resources.Load( "Fruits/giftbomb_bangbang" );

		rectItem[0] = new Rect( 7 * screenDX, 337 * screenDY, 100 * screenDX, 100 * screenDY );
		rectItem[1] = new Rect( 7 * screenDX, 439 * screenDY, 100 * screenDX, 100 * screenDY );
		
		// This check relies on bShowIcon[1] from Awake, which Unity runs before Start.
		if ( bShowIcon[1] )
		{
			rectCharForBomb[0] = new Rect( 440 * screenDX, 130 * screenDY, 60 * screenDX, 60 * screenDY );
			rectCharForBomb[1] = new Rect( (440 - 32) * screenDX, (130 - 32) * screenDY, (60 + 64) * screenDX, (60 + 64) * screenDY );
			rectCharForBomb[2] = new Rect( (440 - 29) * screenDX, (130 - 29) * screenDY, (60 + 58) * screenDX, (60 + 58) * screenDY );
			rectCharForBomb[3] = new Rect( (440 - 31) * screenDX, (130 - 31) * screenDY, (60 + 61) * screenDX, (60 + 61) * screenDY );
			rectCharForBomb[4] = new Rect( (440 - 30) * screenDX, (130 - 30) * screenDY, (60 + 60) * screenDX, (60 + 60) * screenDY );
			rectCharForBomb[5] = new Rect( (440 - 30) * screenDX, (130 - 10) * screenDY, (60 + 60) * screenDX, (60 + 60) * screenDY );
		}

		// Collaborators are found by object name. Each named object must exist when Start runs, or
		// the member access on the null result throws.
		EventAlarm = GameObject.Find( "EventAlarm" ).gameObject;

		styleText.fontSize = (int)(Screen.height * 14 / 480.0f);
		
		BtnJcy01 = transform.FindChild( "JuiceBtn1" ).GetComponent<Script_JuicyBtnNet>();
		BtnJcy02 = transform.FindChild( "JuiceBtn2" ).GetComponent<Script_JuicyBtnNet>();
		BtnJcy03 = transform.FindChild( "JuiceBtn3" ).GetComponent<Script_JuicyBtnNet>();
		connectNet = GameObject.Find("ConnectNetGame").GetComponent<ConnectNetplay>();
		scriptMain = GameObject.Find("Camera_Play_Net").GetComponent<Script_Play_NetLv13>();
		NetComp =  transform.Find("NetComp").GetComponent<Script_Play_NetCompetition>();
		
		// Sound settings from gameManager are applied before any effect can play.
		if(!gameManager.instance._turnOnOffBGM)
			Script_SoundManager.Instance.TurnOFFBGM();
		if(!gameManager.instance._turnOnOffEffectSound)
			Script_SoundManager.Instance.TurnOFFEffect();

		scoreFruitMems = 0;
		scoreGuestMems = 0;

		// The reward view shows while waiting for the opponent; AllowStartNet hides it.
		GameObject.Find("NetViewGameReward").GetComponent<Script_NetStartView>().PopOnView( true );
		GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().InitScore();

		Texture	bgLoad = (Texture) Resources.Load( "Common/BG_palygame_03" );
		GameObject.Find( "Background" ).renderer.material.SetTexture( "_MainTex", bgLoad );
	
		gameManager.instance.SetStatusScene(14);
		AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);

		// AllowStartNet, called from outside, starts the countdown. Until then Update only runs
		// SetTime, which at 60 seconds left fires nothing and keeps the gauge full.
		connectNet.StartingWating();

	}


	//--------------------------------------------
	void OnGUI ()
	{
		// Depth 5 places these controls behind GUI drawn at lower depth values by other scripts.
		GUI.depth = 5;

		// The clock is drawn in every mode and phase.
		DrawTime();
		// Level 8 draws the mission panel and the completion count only after the match has
		// started. Other levels draw both score counters and the fever banner on every frame.
		if (curGameLV == 8) {
			if ( starting )
			{
				SetMissionColor();
				DrawCompleteMatch();
			
			}
		}
		else{
		
			ShowScoreGamers();
			SetBurnTime();
		}

		// color juice buttons
		if (curGameLV == 3)
		{
			// The serve button's skin shows the currently picked juice color.
			switch(pressedJcyColor)
			{
			case (int)Script_JuicyBtnNet.PressColor.None :
				GUI.skin = btnServJuice_nor;
				break;
			case (int)Script_JuicyBtnNet.PressColor.Red :
				GUI.skin = btnServJuice_red;
				break;
			case (int)Script_JuicyBtnNet.PressColor.Yellow :
				GUI.skin = btnServJuice_yellow;
				break;
			case (int)Script_JuicyBtnNet.PressColor.Blue :
				GUI.skin = btnServJuice_blue;
				break;
			default :
				GUI.skin = btnServJuice_nor;
				break;
			}

			// Before the start and after time is up, the serve area is a plain box, so clicks
			// cannot serve.
			if ( endding || !starting ) 
			{
				GUI.Box( new Rect( 758 * screenDX, 499 * screenDY, 190 * screenDX, 122 * screenDY ), string.Empty );	
			}
			else if ( GUI.Button( new Rect( 758 * screenDX, 499 * screenDY, 190 * screenDX, 122 * screenDY ), string.Empty ) ) 
			{
				// Serving with no color picked only plays the error sound. With a color, the guest
				// check receives the PressColor value minus one, all three buttons return to rest
				// and the selection clears.
				if (pressedJcyColor != (int)Script_JuicyBtnNet.PressColor.None)
				{
					Script_SoundManager.Instance.Effect_ServingJuice();
					scriptMain.CheckGuestJuice( pressedJcyColor - 1 );
					BtnJcy01.RestorePosition();
					BtnJcy02.RestorePosition();
					BtnJcy03.RestorePosition();
					pressedJcyColor = (int)Script_JuicyBtnNet.PressColor.None;
				}
				else
					Script_SoundManager.Instance.Effect_ServBad( 0 );
			}
		}
		
		// using item rendering
		DisplayEquipItemCount( 0, equipItemCnt[0] );
		DisplayEquipItemCount( 1, equipItemCnt[1] );

		// pause button
		GUI.skin = btnPause;
		// GUI.Button is evaluated first, so the button still reacts to the click while a popup is
		// open or a pause is pending. The later checks only block the pause itself.
		if ( GUI.Button( new Rect( 870 * screenDX, 10 * screenDY, 80 * screenDX, 80 * screenDY ), string.Empty ) 
			&& !gameManager.instance._nowOnPopup && !gameManager.instance._isPauseGameForQuit)
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			// On level 3 the juice buttons are stopped, and the item use so far is saved to
			// gameManager before the pause popup opens. SetPauseTime clears the pause flag on
			// resume.
			if (curGameLV == 3)
			{
				BtnJcy01.ProcTimeOver();
				BtnJcy02.ProcTimeOver();
				BtnJcy03.ProcTimeOver();
			}

			ArrangeUsedItem();
			gameManager.instance._isPauseGameForQuit = true;
			GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PauseSglGame();
		}

		// ribbon box effect
		if (bEarnRibbonBox)
			DrawRibbonBombEffect( statusRibbonEff );

		// The character bomb animation is started by SetTime or ApplyRibbonBox when
		// bCharForFruitBomb is set. fTimeBombForChar rises by 2 per second, and its integer part
		// mod 6 picks a bounce frame: 3.7 gives frame 3. The background reuses frame 4 while the
		// icon is on frame 5.
		if (bStartBombForChar)
		{
			fTimeBombForChar += 2.0f * Time.deltaTime;
			int idx = (int)fTimeBombForChar % 6;
			if (idx < 5)
				Graphics.DrawTexture( rectCharForBomb[idx], txCharIconBg );
			else
				Graphics.DrawTexture( rectCharForBomb[4], txCharIconBg );

			Graphics.DrawTexture( rectCharForBomb[idx], txCharIcon, 
							new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0 );
			// Past 5.0, which is 2.5 seconds, the character's bombs start and the animation
			// resets.
			if ( fTimeBombForChar > 5.0f )
			{
				scriptMain.StartBombForCharacter( true, nAddBombForCharacter );
				bStartBombForChar = false;	
				fTimeBombForChar = 0.0f;
			}
		}
	}


	//-------------------------------------------
	void Update () 
	{
		// AllowStartNet sets this flag, and it is cleared once the countdown hands over to the
		// match.
		if (bStartingConnect) 
		{
			// Countdown by accumulated time: "Ready" shows for 0-1.3 s, "Go" for 1.3-2.3 s, and
			// the match starts once 2.3 s is reached.
			if ( startGame < 1.3f )
			{
				PlayReady.guiTexture.pixelInset = new Rect(-196 * screenDX, -30 * screenDY, 408 * screenDX, 100 * screenDY );
				startGame += Time.deltaTime;
			}
			else if ( startGame < 2.3f )
			{
				PlayGo.enabled = true;
				PlayGo.guiTexture.pixelInset = new Rect(-175 * screenDX, -35 * screenDY, 380 * screenDX, 115 * screenDY );
				startGame += Time.deltaTime;

				// Each banner is disabled and its reference dropped on the first frame after its
				// phase. The null checks keep later frames from touching it.
				if ( PlayReady != null ) {
					PlayReady.enabled = false;
					PlayReady = null;
				}
			}
			else
			{
				startGame += Time.deltaTime;

				if ( PlayGo != null ) {
					PlayGo.enabled = false;
					PlayGo = null;
				}

				// BGM is queued for this frame. This branch runs once, because bStartingConnect is
				// cleared below.
				bPlayBGM = true;

				// Start-of-match calls run only the first time this branch is reached. They start
				// the main game, the level 3 juice buttons, the three pans' combo timers, the
				// network game, the competition messages and, on level 8, the first mission.
				if (!starting)
				{

					scriptMain.ProcNowStart();
					if (curGameLV == 3)
					{
						BtnJcy01.ProcNowStart();
						BtnJcy02.ProcNowStart();
						BtnJcy03.ProcNowStart();
					}

					GameObject.Find("Pan3_sel1").GetComponent<Script_PLAY_Pan2>().StopComboTime();
					GameObject.Find("Pan3_sel2").GetComponent<Script_PLAY_Pan2>().StopComboTime();
					GameObject.Find("Pan3_sel3").GetComponent<Script_PLAY_Pan2>().StopComboTime();
					
					connectNet.StartGame();
					NetComp.StartMsg();

					if (curGameLV == 8)
					{
						ResetMissionColor();
					}
				}
				starting = true;
				bStartingConnect = false;
			}
		}

		if ( starting )
		{
			// The clock ticks by accumulated frame time. When a full second is reached, timeGame
			// drops by one and startTime goes back to zero. The part of that frame beyond the
			// second is dropped, not carried over.
			startTime += Time.deltaTime;
			
			if ( startTime >= timeDelay )
			{
				startTime = 0.0f;
				timeGame--;
			}


			// ribbon box
			if (bEarnRibbonBox)
			{
				// The ribbon effect runs at 6 frames per second, and past frame 10 (about 1.8 s)
				// the reward is applied once. The fever counter is held while it plays, so a burn
				// does not run down during the effect.
				fRibbonEffTime += 6.0f * Time.deltaTime;
				statusRibbonEff = (int)fRibbonEffTime;
				if (statusRibbonEff > 10)
				{
					ApplyRibbonBox();	
					bEarnRibbonBox = false;
				}
			}
			else
			{
				// fever
				fIndexSprite += 6.0f * Time.deltaTime;
			}

			// Mission clocks run only on level 8. bFailMission, set by ResetMissionColor, marks
			// the staggered reveal of new colors, and bCompleteMission marks the success flash.
			// Otherwise the timer moves through its stages.
			if (curGameLV == 8)
			{
				// mission
				if ( bFailedMatch ) 
				{
					// The miss label shares fMissionTimer and runs at 15 per second, so it shows
					// for 0.8 s before the timer is cleared.
					fMissionTimer += 15.0f * Time.deltaTime;
					if (fMissionTimer > 12.0f)
					{
						fMissionTimer = 0.0f;
						bFailedMatch = false;
					}
				}

				if ( bFailMission ) 
				{
					// 실패한 게임 (시간이 지나감)
					fTimeMissionFruit[0] += 12.0f * Time.deltaTime;
					// Each fruit starts once the fruit before it passes 2. At 12 per second that
					// is 0.25 s apart. Each clock clamps at 4, so SetMissionColor's frame index
					// stays within the five rectangles.
					if ( fTimeMissionFruit[0] > 2.0f )
					{
						fTimeMissionFruit[1] += 12.0f * Time.deltaTime;
						if (fTimeMissionFruit[1] > 2.0f)
						{
							fTimeMissionFruit[2] += 12.0f * Time.deltaTime;
						}
					}
	
					if (fTimeMissionFruit[0] > 4.0f)
						fTimeMissionFruit[0] = 4.0f;
					if (fTimeMissionFruit[1] > 4.0f)
						fTimeMissionFruit[1] = 4.0f;
					if (fTimeMissionFruit[2] > 4.0f)
						fTimeMissionFruit[2] = 4.0f;
				}
				else if ( bCompleteMission ) 
				{
					// 완료한 게임
					fMissionTimer += 12.0f * Time.deltaTime;

					// Completion flash: the clocks start at 1 and run at 8 per second. Above 3.5
					// (about 0.31 s) slot 0 is set to None, which makes SetMissionColor return
					// before drawing. Above 4.2 (0.4 s), new colors are drawn.
					fTimeMissionFruit[0] += 8.0f * Time.deltaTime;
					fTimeMissionFruit[1] += 8.0f * Time.deltaTime;
					fTimeMissionFruit[2] += 8.0f * Time.deltaTime;

					fMissionCountComplete += 10.0f * Time.deltaTime;

					if (fTimeMissionFruit[0] > 4.2f)
					{
						ResetMissionColor();
					}
					else if ( fTimeMissionFruit[0] > 3.5f )
						typeMission[0] = (int)Script_FruitsModel.MatchColor.None;
				}
				else if ( statusMissionTimer == 0 ) 
				{
					// 진행 중
					fMissionTimer += Time.deltaTime;
					// Stage 0 lasts 5 seconds of real time after the reveal. The background frame
					// runs at 1.3 per second and the spin at 3 per second, and both reset at each
					// stage change. The label then reads 15 % until the timer passes 10 seconds.
					fMissionTimerBg += 1.3f * Time.deltaTime;
					fMissionTimerSpin += 3.0f * Time.deltaTime;
					if ( fMissionTimer > 5.0f ) 
					{
						statusMissionTimer = 1;
						fMissionTimerBg = 0.0f;
						fMissionTimerSpin = 0.0f;
						sMissionTimer = "15 %";
					}
				}
				else if ( statusMissionTimer == 1 )
				{
					fMissionTimer += Time.deltaTime;
					fMissionTimerBg += 1.3f * Time.deltaTime;
					fMissionTimerSpin += 3.0f * Time.deltaTime;
					if ( fMissionTimer > 10.0f ) 
					{
						statusMissionTimer = 2;
						fMissionTimerBg = 0.0f;
						fMissionTimerSpin = 0.0f;
						sMissionTimer = string.Empty;
					}
				}
			}
		}
		else
		{
			// Plays the Go sound once, on the first frame after AllowStartNet, while the countdown
			// is still running.
			if(bStartingEffectSound)
			{
				Script_SoundManager.Instance.Effect_GameStartGo();
				bStartingEffectSound = false;
			}
		}

		if(bPlayBGM)
		{
			Script_SoundManager.Instance.ResetPitch();
			Script_SoundManager.Instance.PLay_BGM_GameplaySgl();
			bPlayBGM = false;
		}

		
		// SetTime sets endding when timeGame reaches 0, and SetTime stops running from then on.
		// The game-over sounds play once and the end banner shows for 1.5 s. Then the used-item
		// string is saved and ComboPlus ends the game, guarded by bTimeBoard so this happens once.
		if ( endding )
		{
			if(bTimeOver)
			{
				Script_SoundManager.Instance.StopPlayBGM();
				Script_SoundManager.Instance.Effect_GameOver();
				bTimeOver = false;
			}

			if ( endGame < 1.5f )
			{
				PlayEnd.guiTexture.pixelInset = new Rect(-202 * screenDX, -90 * screenDY, 438 * screenDX, 326 * screenDY );
				endGame += Time.deltaTime;
			}
			else
			{
				PlayEnd.enabled = false;

				if ( !bTimeBoard ) 
				{
					ArrangeUsedItem();

					GameObject.Find( "ComboPlus" ).GetComponent<Script_ComboPlus_Net>().EndGame();
					bTimeBoard = true;
				}
			}
		}
		else
		{
			// SetTime runs on every frame until the end, including before the match starts.
			SetTime();
		}

		// AllowFinishNet only sets this flag. The result page work happens here on the next frame,
		// once.
		if (bResultPage) 
		{
			GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PopupOff();
			GameObject.Find( "TipGame" ).GetComponent<Script_PopupTip>().PopupGameTip( 2, 20 );
			connectNet.FinishGameScore();
			bResultPage = false;
		}


		// Item slots accept taps only while the match runs, and a slot with zero items ignores
		// them.
		if ( !starting )
			return;

		if ( objItem[0].GetComponent<GUITexture>().HitTest( Input.mousePosition ) )
		{
			if ( Input.GetMouseButtonDown( 0 ) && equipItemCnt[0] != 0 )
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				UseItemAt( 0 );
			}
		}
		if ( objItem[1].GetComponent<GUITexture>().HitTest( Input.mousePosition ) )
		{
			if ( Input.GetMouseButtonDown( 0 ) && equipItemCnt[1] != 0 )
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				UseItemAt( 1 );
			}
		}
	}


	//-------------------------------------------
	// receive all players score
	public void AllowStartNet()
	{
	// Ignored once the match has started. It starts the countdown, queues the Go sound, shows the
	// Ready banner and hides the reward view. The juice buttons are shown and given red, yellow
	// and blue only on level 3.
	if(!starting)
	{
		bStartingConnect = true;
		bStartingEffectSound = true;
		PlayReady.enabled = true;
		gameManager.instance._CountNetPlayer = 2;
		
		GameObject.Find("NetViewGameReward").GetComponent<Script_NetStartView>().PopOnView( false );

		if (curGameLV == 3)
		{
			// juice buttons
			transform.FindChild("JuiceBtn1").gameObject.SetActive(true);
			transform.FindChild("JuiceBtn2").gameObject.SetActive(true);
			transform.FindChild("JuiceBtn3").gameObject.SetActive(true);
			BtnJcy01.SetJuiceButton( true, (int)Script_JuicyBtnNet.PressColor.Red, (int)Script_JuicyBtnNet.JuicePos.Un_Pressed );
			BtnJcy02.SetJuiceButton( true, (int)Script_JuicyBtnNet.PressColor.Yellow, (int)Script_JuicyBtnNet.JuicePos.Un_Pressed );
			BtnJcy03.SetJuiceButton( true, (int)Script_JuicyBtnNet.PressColor.Blue, (int)Script_JuicyBtnNet.JuicePos.Un_Pressed );
		}
		else
		{
			transform.FindChild("JuiceBtn1").gameObject.SetActive(false);
			transform.FindChild("JuiceBtn2").gameObject.SetActive(false);
			transform.FindChild("JuiceBtn3").gameObject.SetActive(false);
		}
	}
	}


	public void AllowFinishNet()
	{
		// Only sets a flag; Update shows the result page on its next frame.
		bResultPage = true;
	}

	
	//-------------------------------------------
	// receive gamers score
	public void RecieveGamerScore( int nMyFScore, int nMyGScore, int nGamerFScore, int nGamerGScore, int nOnPineApple )
	{
		// The first two values become the fruit and guest scores that ShowScoreGamers draws. An
		// nOnPineApple value of 1 triggers a pine attack on this player.
		scoreFruitMems = nMyFScore;
		scoreGuestMems = nMyGScore;

		if (nOnPineApple == 1)
			scriptMain.RecievePineAttack();
	}


	//-------------------------------------------
	public void RecieveGamerCount( int nMyFScore, int nMyGScore )
	{
		// Same score update as RecieveGamerScore, without the pine attack flag.
		scoreFruitMems = nMyFScore;
		scoreGuestMems = nMyGScore;
	}


	//-------------------------------------------
	// score of fruits member
	void ShowScoreGamers()
	{
		// Draws each score right to left from an 11-column digit strip, one digit every 28
		// reference units. For 305, the 5 is drawn at x 199, the 0 at 171 and the 3 at 143; the
		// guest score starts at x 329. The loop runs while digits remain, so a score of 0 draws
		// nothing.
		int tmp;
		int	tmpScore = scoreFruitMems;
		tmp = tmpScore % 10;
		int cnt = 0;
		while ( tmpScore != 0 )
		{
			Graphics.DrawTexture( new Rect( (199 - cnt * 28) * screenDX, 13 * screenDY, 30 * screenDX, 35 * screenDY ), txNumberItem,
						new Rect( tmp / 11.0f, 0, 1.0f / 11.0f, 1 ), 0, 0, 0, 0 );
					
			tmpScore = tmpScore / 10;
			tmp = tmpScore % 10;
			cnt++;
		}

		tmp = 0;
		tmpScore = scoreGuestMems;
		tmp = tmpScore % 10;
		cnt = 0;
		while ( tmpScore != 0 )
		{
			Graphics.DrawTexture( new Rect( (329 - cnt * 28) * screenDX, 13 * screenDY, 30 * screenDX, 35 * screenDY ), txNumberItem,
						new Rect( tmp / 11.0f, 0, 1.0f / 11.0f, 1 ), 0, 0, 0, 0 );
					
			tmpScore = tmpScore / 10;
			tmp = tmpScore % 10;
			cnt++;
		}
	}


	//----------------------------------------------
	void DrawTime()
	{
		if(timeGame < 0)
			return;		// 절대 0이 되면 안됨 0부터는 타이밍이 서버와 맞지 않음
		
		// Two digits from the 11-column strip: 47 gives the tens digit 4 at x 692 and the ones
		// digit 7 at x 720. Below 10, only the ones digit is drawn, at x 720.
		int tmp = timeGame % 10;
		int digit = (int)(timeGame * 0.1f);
		if (digit == 0)
		{
			Graphics.DrawTexture( new Rect( 720 * screenDX, 10 * screenDY, 28 * screenDX, 40 * screenDY ), txTime, new Rect( tmp / 11.0f, 0, 1 / 11.0f, 1 ), 0, 0, 0, 0 );
		}
		else
		{
			Graphics.DrawTexture( new Rect( 692 * screenDX, 10 * screenDY, 28 * screenDX, 40 * screenDY ), txTime, new Rect( digit / 11.0f, 0, 1 / 11.0f, 1 ), 0, 0, 0, 0 );
			Graphics.DrawTexture( new Rect( 720 * screenDX, 10 * screenDY, 28 * screenDX, 40 * screenDY ), txTime, new Rect( tmp / 11.0f, 0, 1 / 11.0f, 1 ), 0, 0, 0, 0 );
		}
	}


	void SetTime()
	{
		// The gauge shrinks from the left by 3 reference units per elapsed second. At 30 seconds
		// left, ra is 90, so the gauge starts at x 207 with width 85, instead of 117 and 175.
		float ra = 3 * ( Time_GameMode - timeGame );
		TimeGauge.pixelInset = new Rect((117 + ra) * screenDX, 268 * screenDY, (175 - ra) * screenDX, 38 * screenDY);

		// Fixed cues by seconds left. This runs on every frame, so each call repeats for the whole
		// second its value holds. The competition starts at 55, and the pine attack check is on
		// during 40 and 39 and again during 10 and 9.
		switch( timeGame )
		{
		case 55 : 
			NetComp.StartCompetition();
			break;
		case 40 :
			NetComp.SetPineAttackCheck( true );
			break;
		case 38 :
			NetComp.SetPineAttackCheck( false );
			break;
		case 10 : 
			NetComp.SetPineAttackCheck( true );
			break;
		case 8 :
			NetComp.SetPineAttackCheck( false );
			break;
		default :
			break;
		}

		// In the last nine seconds, the closing sound plays once and the clock icon shakes harder
		// as time runs out. At 9 seconds left the offset is -1 or 0; at 1 second left it ranges
		// from -9 to 8, with a fifth of it applied vertically.
		if(timeGame < 10 && timeGame >0)
		{
			if(!bTimeClose)
			{
				Script_SoundManager.Instance.StopPlayBGM();
				Script_SoundManager.Instance.Effect_TimeClose();
				bTimeClose = true;
			}
			// timeover
			int rand = UnityEngine.Random.Range(-1*(10-timeGame), 10-timeGame);
			TimeIcon.pixelInset = new Rect( (281 + rand) * screenDX, (250 +rand/5 ) * screenDY, 63 * screenDX, 68 * screenDY );
		}
		// At zero the round ends. SetTime stops running once endding is set, so this block runs
		// once: the game and juice buttons are told time is over, and the icon returns to rest.
		if ( timeGame == 0 ) 
		{ 	
			bTimeOver = true;

			SendTimeOver();
			endding = true;
			starting = false;
			PlayEnd.enabled = true;
			TimeIcon.pixelInset = new Rect( 281 * screenDX, 250 * screenDY, 63 * screenDX, 68 * screenDY );
			
		}

		// A bomb roll happens at elapsed 20, 25, 30 ... s, with a 15% chance once in that second.
		// For example, at timeGame 40: 60 - 15 - 40 = 5, and 5 % 5 = 0. Once a bomb starts,
		// bFruitBombMode blocks further rolls, and this class never clears it.
		if (Time_GameMode - timeGame > 15 && (Time_GameMode - 15 - timeGame) % 5 == 0
			&& curGameLV != 8 && !bFruitBombMode && timeGame != nLastBombRollTime ) 
		{
			nLastBombRollTime = timeGame;
			int val = UnityEngine.Random.Range( 0, 100 );
			if ( val < 15 ) 
			{
				int tmp = UnityEngine.Random.Range( 1, 4 );

				// With a character bomb bonus, BombOn gets false as its last argument and
				// bStartBombForChar starts the OnGUI animation, which later calls
				// StartBombForCharacter.
				if (bCharForFruitBomb)
				{
					bStartBombForChar = true;
					scriptMain.BombOn( tmp, 3, 15, false );
				}
				else
					scriptMain.BombOn( tmp, 3, 15, true );

				bFruitBombMode = true;
			}
		}

		// 리본 박스
		if (Time_GameMode - timeGame > 29 && (Time_GameMode - 30 - timeGame) % 4 == 0
			&& curGameLV != 8 && !bRibbonBoxMode ) 
		{
			// A ribbon box spawns at timeGame 30, where the elapsed check and the step of 4 first
			// both pass; bRibbonBoxMode then blocks later steps. Thirty percent of spawns pass 13
			// as the last argument, the rest 15.
			int val = UnityEngine.Random.Range( 0, 100 );
			if ( val < 30 ) 
			{
				int tmp = UnityEngine.Random.Range( 1, 4 );
				scriptMain.BirthRibonBox( tmp, 3, 1, 13 );
			}
			else
			{
				int tmp = UnityEngine.Random.Range( 1, 4 );
				scriptMain.BirthRibonBox( tmp, 3, 1, 15 );
			}


			bRibbonBoxMode = true;
		}


		// Alarm seconds are timeGame 50, 40, 30, 20, 10 and 0. On the first frame of such a
		// second, bIsEvent is still false, so TestEventAlarm may roll; the flag then stays true
		// for the rest of that second. The roll is skipped within 5 seconds after a fruit bomb
		// exploded.
		if (Time_GameMode - timeGame > 10 && (Time_GameMode - 10 - timeGame ) % 10 == 0 ) 
		{
			if (nFruitBombRestTime - timeGame > 5)
				TestEventAlarm( bIsEvent );

			if ( !bIsEvent )
				bIsEvent = true;
		}
		else
			bIsEvent = false;
	}

	
	//----------------------------------------------
	void SetBurnTime()
    {
		int tmp = 0;
		// statusFever 1 draws only the text banner, cycling three sprite rows. Status 2 adds the
		// flame background and, until the burn is extended, the character icon if one was loaded.
		if (statusFever == 0)
		{
		}
		else if (statusFever == 1)
		{
			tmp = (int)fIndexSprite % 3;
			if ( typeFever == 1 )
			    Graphics.DrawTexture( new Rect( 382 * screenDX, 23 * screenDY, 182 * screenDX, 56 * screenDY ), 
								txFeverBurnDoubleText, new Rect( 0, tmp / 3.0f, 1, 1.0f / 3.0f ), 0, 0, 0, 0 );							
			else
			   Graphics.DrawTexture( new Rect( 382 * screenDX, 23 * screenDY, 182 * screenDX, 56 * screenDY ), 
							txFeverBurnQuickText, new Rect( 0, tmp / 3.0f, 1, 1.0f / 3.0f ), 0, 0, 0, 0 );
		}
		else
		{
			tmp = (int)fIndexSprite % 3;
			if ( typeFever == 1 )
			{
				Graphics.DrawTexture( new Rect( 365 * screenDX, -10 * screenDY, 224 * screenDX, 113 * screenDY ), 
							txFeverBurnDouble, new Rect( 0, tmp / 3.0f, 1, 1.0f / 3.0f ), 0, 0, 0, 0 );
				Graphics.DrawTexture( new Rect( 382 * screenDX, 23 * screenDY, 182 * screenDX, 56 * screenDY ), 
							txFeverBurnDoubleText, new Rect( 0, tmp / 3.0f, 1, 1.0f / 3.0f ), 0, 0, 0, 0 );
				
				if ( txCharIcon != null && burnStepForChar == 0 ) // burnStepForChar 는 연장이 있는가
				{
					Graphics.DrawTexture( new Rect( 440 * screenDX, 61 * screenDY, 60 * screenDX, 60 * screenDY ),
						txCharIconBg );
					Graphics.DrawTexture( new Rect( 440 * screenDX, 61 * screenDY, 60 * screenDX, 60 * screenDY ), 
						txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0 );
				}
			}
			else
			{
				Graphics.DrawTexture( new Rect( 365 * screenDX, -10 * screenDY, 224 * screenDX, 113 * screenDY ), 
							txFeverBurnQuick, new Rect( 0, tmp / 3.0f, 1, 1.0f / 3.0f ), 0, 0, 0, 0 );
				Graphics.DrawTexture( new Rect( 382 * screenDX, 23 * screenDY, 182 * screenDX, 56 * screenDY ), 
							txFeverBurnQuickText, new Rect( 0, tmp / 3.0f, 1, 1.0f / 3.0f ), 0, 0, 0, 0 );
				
				if (txCharIcon != null && burnStepForChar == 0)
				{
					Graphics.DrawTexture( new Rect( 440 * screenDX, 61 * screenDY, 60 * screenDX, 60 * screenDY ),
						txCharIconBg );
					Graphics.DrawTexture( new Rect( 440 * screenDX, 61 * screenDY, 60 * screenDX, 60 * screenDY ), 
						txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0 );
				}
			}

			// When the burn passes its limit with a burn-time character (bShowIcon[0]), the first
			// pass extends fBurnTimeFull by fAddBurnTimeForChar instead: 30 plus 6 gives 36 units,
			// one more second. Otherwise the background, camera color and flame are restored, the
			// main game stops the burn, and the state resets.
			if ( fIndexSprite > fBurnTimeFull )
			{
				if (bShowIcon[0] && burnStepForChar == 0)
				{
					burnStepForChar = 1;
					fBurnTimeFull += fAddBurnTimeForChar;
				}
				else
				{
					GameObject.Find( "ComboPlus" ).GetComponent<Script_ComboPlus_Net>().SetBurnningMode( false );
					GameObject.Find( "Camera_BACK" ).camera.backgroundColor = new Color( 0.309804f, 0.282353f, 0.792157f );
					scriptMain.StopBurnTime();
					Texture	bgLoad = (Texture) Resources.Load( "Common/BG_palygame_03" );
					GameObject.Find( "Background" ).renderer.material.SetTexture( "_MainTex", bgLoad );
					GameObject.Find( "BurnFlame" ).GetComponent<Script_BurnFlame>().SetFlameOn( false, 0 );
					
					// The quick burn moved the juice buttons down to y -1 when it started; this
					// brings them back to -0.05.
					if ( typeFever == 2 ) 
					{
						GameObject obj = transform.FindChild("JuiceBtn1").gameObject;
						Vector3 videops = new Vector3( 0.0f, -0.05f, 0.0f );
						iTween.MoveTo( obj, iTween.Hash( "position", videops, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5f ) );
						obj = transform.FindChild("JuiceBtn2").gameObject;
						iTween.MoveTo( obj, iTween.Hash( "position", videops, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5f ) );
						obj = transform.FindChild("JuiceBtn3").gameObject;
						iTween.MoveTo( obj, iTween.Hash( "position", videops, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5f ) );
					}
					burnStepForChar = 0;
					fBurnTimeFull = 30.0f;
					typeFever = (int)Script_BurnFlame.FeverStatus.None;
					statusFever = (int)Script_BurnFlame.FeverType.None;
				}
			}
		}
	}


	//----------------------------
	public void FillGaugeFever( int type ) 
	{
		// The argument is the number of fever items earned, and 0 does nothing. The first item of
		// a cycle picks the double (1) or quick (2) burn at random, always double on level 1, and
		// enters charging. Ten or more items start the burn while one is not already running, and
		// the count resets.
		if ( type == 0 )
			return;
			
		nGaugeFeverItem += type;
		
		if ( typeFever == (int)Script_BurnFlame.FeverType.None )
		{
			typeFever = UnityEngine.Random.Range( 1, 3 );
			if (curGameLV == 1)
				typeFever = 1;
			statusFever = 1;
		}

		if ( nGaugeFeverItem >= 10 && statusFever != 2 )
		{
			fIndexSprite = 0.0f;
			statusFever = 2;
			nGaugeFeverItem = 0;
			
			Texture	bgLoad = (Texture) Resources.Load( "Common/BG_palygame_05" );
			GameObject.Find( "Background" ).renderer.material.SetTexture( "_MainTex", bgLoad );
			GameObject.Find( "Camera_BACK" ).camera.backgroundColor = new Color( 0.105882f, 0.109804f, 0.262745f );
			GameObject.Find( "ComboPlus" ).GetComponent<Script_ComboPlus_Net>().SetBurnningMode( true );

			if ( typeFever == 1 )
			{
				// The level 3 double burn lasts 9 units (1.5 s) longer.
				if (curGameLV == 3)
				{
					scriptMain.StartBurnTime( 1 );
					fBurnTimeFull += 9.0f;
				}
				else
					scriptMain.StartBurnTime( 1 );	// 1 = 2배필버닝, 2 = 빠른필버닝, 3 = 예약?, 4 = ?
	
				GameObject.Find( "BurnFlame" ).GetComponent<Script_BurnFlame>().SetFlameOn( true, 0 );
			}
			else if ( typeFever == 2 ) 
			{
				scriptMain.StartBurnTime( 2 );
				GameObject.Find( "BurnFlame" ).GetComponent<Script_BurnFlame>().SetFlameOn( true, 1 );

				// The quick burn slides the three juice buttons down to y -1 over 2 seconds.
				// SetBurnTime moves them back when the burn ends.
				GameObject obj = transform.FindChild("JuiceBtn1").gameObject;
				Vector3 videops = new Vector3( 0.0f, -1.0f, 0.0f );
				iTween.MoveTo( obj, iTween.Hash( "position", videops, "easetype", iTween.EaseType.easeInOutSine, "time", 2.0f ) );
				obj = transform.FindChild("JuiceBtn2").gameObject;
				iTween.MoveTo( obj, iTween.Hash( "position", videops, "easetype", iTween.EaseType.easeInOutSine, "time", 2.0f ) );
				obj = transform.FindChild("JuiceBtn3").gameObject;
				iTween.MoveTo( obj, iTween.Hash( "position", videops, "easetype", iTween.EaseType.easeInOutSine, "time", 2.0f ) );
			}
		}
	}


	public void ResetBurnGauge()
	{
		// Clears charging progress and the chosen fever type, but leaves a running burn untouched.
		if (statusFever != 2)
		{
			statusFever = 0;
			typeFever = (int)Script_BurnFlame.FeverType.None;
			nGaugeFeverItem = 0;
		}
	}


	//-------------------------------------------
	void SetMissionColor()
	{
		// A slot 0 color of None, set near the end of the completion flash, hides the whole panel
		// until ResetMissionColor draws new colors.
		if (typeMission[0] == (int)Script_FruitsModel.MatchColor.None)
			return;
		
		// Reveal after new colors. The panel sits 50 units up only while the first clock is
		// exactly -1, because casting any value above -1 to int gives 0 or more. Each fruit
		// appears once its clock is positive, and the clock's integer part (0 to 4) is its bounce
		// frame.
		if (bFailMission)
		{
			int tmp = (int)(fTimeMissionFruit[0]);
			if ( tmp < 0 )
				Graphics.DrawTexture( new Rect( 0 * screenDX, -50 * screenDY, 269 * screenDX, 91 * screenDY ), txBgMission );
			else
				Graphics.DrawTexture( new Rect( 0 * screenDX, 0 * screenDY, 269 * screenDX, 91 * screenDY ), txBgMission );

			if ( fTimeMissionFruit[0] > 0.0f )
				Graphics.DrawTexture( rMission1[tmp], txMissionColor, 
						new Rect( 0, typeMission[0]/3.0f, 1/4.0f, 1/3.0f ), 0, 0, 0, 0 );

			if ( fTimeMissionFruit[1] > 0.0f )
			{
				tmp = (int)(fTimeMissionFruit[1]);
				Graphics.DrawTexture( rMission2[tmp], txMissionColor, 
						new Rect( 0, typeMission[1]/3.0f, 1/4.0f, 1/3.0f ), 0, 0, 0, 0 );
			}

			if ( fTimeMissionFruit[2] > 0.0f )
			{
				tmp = (int)(fTimeMissionFruit[2]);
				Graphics.DrawTexture( rMission3[tmp], txMissionColor, 
						new Rect( 0, typeMission[2]/3.0f, 1/4.0f, 1/3.0f ), 0, 0, 0, 0 );
			}

			// tmp holds the last fruit drawn. With the 0.25 s stagger, that is the third fruit by
			// the time it reaches frame 4, which ends the reveal.
			if ( tmp > 3 )
				bFailMission = false;
		}
		else
		{
			Graphics.DrawTexture( new Rect( 0 * screenDX, 0 * screenDY, 269 * screenDX, 91 * screenDY ), txBgMission );

			if ( bCompleteMission ) 
			{
				// In the completion flash, each fruit steps through sprite columns 1 to 3 with its
				// clock, and the complete label cycles three rows with fMissionTimer.
				int tmp = (int)(fTimeMissionFruit[0]);
				Graphics.DrawTexture( rMission1[4], txMissionColor, 
							new Rect( tmp/4.0f, typeMission[0]/3.0f, 1/4.0f, 1/3.0f ), 0, 0, 0, 0 );
				tmp = (int)(fTimeMissionFruit[1]);
				Graphics.DrawTexture( rMission2[4], txMissionColor, 
							new Rect( tmp/4.0f, typeMission[1]/3.0f, 1/4.0f, 1/3.0f ), 0, 0, 0, 0 );
				tmp = (int)(fTimeMissionFruit[2]);
				Graphics.DrawTexture( rMission3[4], txMissionColor, 
							new Rect( tmp/4.0f, typeMission[2]/3.0f, 1/4.0f, 1/3.0f ), 0, 0, 0, 0 );

				tmp = (int)fMissionTimer % 3;
				Graphics.DrawTexture( new Rect( 1 * screenDX, 98 * screenDY, 235 * screenDX, 26 * screenDY ), 
					txMissionComplete, new Rect( 0, tmp / 3.0f, 1, 1.0f / 3.0f ), 0, 0, 0, 0 );
			}
			else
			{
				// Normal view: column 0 for an unmatched slot and column 1 for a matched one, with
				// the slot's color as the row.
				Graphics.DrawTexture( rMission1[4], txMissionColor, 
						new Rect( typeCompleteMission[0]/4.0f, typeMission[0]/3.0f, 1/4.0f, 1/3.0f ), 0, 0, 0, 0 );
				Graphics.DrawTexture( rMission2[4], txMissionColor, 
						new Rect( typeCompleteMission[1]/4.0f, typeMission[1]/3.0f, 1/4.0f, 1/3.0f ), 0, 0, 0, 0 );
				Graphics.DrawTexture( rMission3[4], txMissionColor, 
						new Rect( typeCompleteMission[2]/4.0f, typeMission[2]/3.0f, 1/4.0f, 1/3.0f ), 0, 0, 0, 0 );

				// The timer graphic uses an 8-column, 3-row sheet. The background takes frames 1
				// to 7 of the bottom row. The spin counter runs across columns and rows: 10.4
				// gives row 1, column 2.
				if ( statusMissionTimer != 2 ) 
				{
					Graphics.DrawTexture( new Rect( 0 * screenDX, 96 * screenDY, 154 * screenDX, 154 * screenDY ), txBgMissionTimer );

					int tmp = 1 + (int)fMissionTimerBg;
					if (tmp > 7)
						tmp = 7;
					Graphics.DrawTexture( new Rect( 10 * screenDX, 100 * screenDY, 80 * screenDX, 80 * screenDY ), txMissionTimer, new Rect( tmp / 8.0f, 0.6666667f, 0.125f, 1/3.0f ), 0, 0, 0, 0 );
					int tmpi1 = (int)fMissionTimerSpin / 8;
					int tmpi2 = (int)fMissionTimerSpin % 8;
					Graphics.DrawTexture( new Rect( 10 * screenDX, 100 * screenDY, 80 * screenDX, 80 * screenDY ), txMissionTimer, new Rect( tmpi2 / 8.0f, tmpi1 / 3.0f, 0.125f, 1/3.0f ), 0, 0, 0, 0 );

					GUI.skin = btnPause;
					GUI.Label( new Rect( 20 * screenDX, 126 * screenDY, 60 * screenDX, 34 * screenDY ), sMissionTimer );
				}
			}
		}

		// miss match
		if ( bFailedMatch )
		{
			// The miss label cycles three rows while bFailedMatch is set; Update clears the flag
			// after 0.8 s.
			int tmp = (int)fMissionTimer % 3;
			Graphics.DrawTexture( new Rect( 100 * screenDX, 98 * screenDY, 89 * screenDX, 26 * screenDY ), 
				txMissionFailed, new Rect( 0, tmp / 3.0f, 1, 1 / 3.0f ), 0, 0, 0, 0 );
		}
	}


	//-------------------------------------------
	// mission complete count bg
	void DrawCompleteMatch()
	{
		Graphics.DrawTexture( new Rect( 0 * screenDX, 190 * screenDY, 154 * screenDX, 88 * screenDY ), txBgMissionTimer );

		// Two digits from a 10-column strip: 23 gives tens 2 and ones 3, with the tens drawn 36
		// units left of the ones. During the completion flash they bounce through the six
		// rCompleteCount frames at 10 per second; otherwise they rest on frame 5.
		int cnt1 = cntTotalCompleteMatch / 10;
		int cnt2 = cntTotalCompleteMatch % 10;

		if (bCompleteMission)
		{
			int tmp = (int)(fMissionCountComplete) % 6;
			Graphics.DrawTexture( rCompleteCount[tmp], txMissionNumber, 
			            new Rect( cnt2/10.0f, 0, 1/10.0f, 1 ), 0, 0, 0, 0 );
			Graphics.DrawTexture( 
			            new Rect( rCompleteCount[tmp].x - 36*screenDX, rCompleteCount[tmp].y, 
			            			rCompleteCount[tmp].width, rCompleteCount[tmp].height ), txMissionNumber, 
			            new Rect( cnt1/10.0f, 0, 1/10.0f, 1 ), 0, 0, 0, 0 );
		}
		else
		{
			Graphics.DrawTexture( rCompleteCount[5], txMissionNumber, 
			            new Rect( cnt2/10.0f, 0, 1/10.0f, 1 ), 0, 0, 0, 0 );
			Graphics.DrawTexture( 
			            new Rect( rCompleteCount[5].x - 36*screenDX, rCompleteCount[5].y, 
			            			rCompleteCount[5].width, rCompleteCount[5].height ), txMissionNumber, 
			            new Rect( cnt1/10.0f, 0, 1/10.0f, 1 ), 0, 0, 0, 0 );
		}
	}


	//-------------------------------------------
	public void CheckMissionColor( int matchColor )
	{
		// Colors must be matched in slot order. A match marks the slot, tells ComboPlus the slot
		// index and timer stage, and advances. The third match reports success, adds to the total,
		// restarts the timer and starts the completion flash, after which Update draws new colors.
		if ( typeMission[cntCompleteMission] == matchColor ) 
		{
			Script_SoundManager.Instance.Effect_CompFruits();
			typeCompleteMission[cntCompleteMission] = 1;

			GameObject.Find( "ComboPlus" ).GetComponent<Script_ComboPlus_Net>().MatchColorMission( cntCompleteMission, statusMissionTimer );
			cntCompleteMission++;
			bFailedMatch = false;
			if ( cntCompleteMission == 3 )	// success to complete... restart mission
			{
				GameObject.Find( "ComboPlus" ).GetComponent<Script_ComboPlus_Net>().SuccessMission( statusMissionTimer );
				cntTotalCompleteMatch++;
				fMissionCountComplete = 0.0f;
	
				cntCompleteMission = 0;
				statusMissionTimer = 0;
				fMissionTimer = 0.0f;
				fTimeMissionFruit[0] = 1.0f;
				fTimeMissionFruit[1] = 1.0f;
				fTimeMissionFruit[2] = 1.0f;
				bCompleteMission = true;
				Script_SoundManager.Instance.Effect_RenewRecord();
			}
		}
		else
		{
			// A miss tells ComboPlus how far the player had got, shows the miss label and draws a
			// fresh set of colors at once.
			Script_SoundManager.Instance.Effect_ServBad( 0 );
			bFailedMatch = true;
			fMissionTimer = 0;
			GameObject.Find( "ComboPlus" ).GetComponent<Script_ComboPlus_Net>().MissMatchMission( cntCompleteMission );
			cntCompleteMission = 0;
			ResetMissionColor();		
		}
	}


	//-------------------------------------------
	void ResetMissionColor()
	{
		for ( int i = 0; i < 3; i++ )
		{
			// Random.Range with int arguments excludes the upper bound, hence the +1 to include
			// MC_Blue. Later slots re-roll until they differ from the earlier ones, so the three
			// colors are all different; this needs at least three values in the range.
			int tmp = UnityEngine.Random.Range( (int)Script_FruitsModel.MatchColor.MC_Red, 
												(int)Script_FruitsModel.MatchColor.MC_Blue+1 );
			if ( i == 0)
				typeMission[i] = tmp;
			else if ( i == 1 ) 
			{
				while ( tmp == typeMission[i-1] )
					tmp = UnityEngine.Random.Range( (int)Script_FruitsModel.MatchColor.MC_Red, 
												(int)Script_FruitsModel.MatchColor.MC_Blue+1 );
				typeMission[i] = tmp;
			}
			else
			{
				while ( tmp == typeMission[i-1] || tmp == typeMission[i-2] )
					tmp = UnityEngine.Random.Range( (int)Script_FruitsModel.MatchColor.MC_Red, 
												(int)Script_FruitsModel.MatchColor.MC_Blue+1 );
				typeMission[i] = tmp;
			}
		
		}
		
		bCompleteMission = false;		
		sMissionTimer = "30 %";
		fMissionTimer = 0.0f;
		fMissionTimerSpin = 0.0f;
		fMissionTimerBg = 0.0f;
		cntCompleteMission = 0;

		// Clocks at -1 plus bFailMission set to true start the staggered reveal that Update and
		// SetMissionColor run. The timer label starts at 30 %.
		fTimeMissionFruit[0] = -1.0f;
		fTimeMissionFruit[1] = -1.0f;
		fTimeMissionFruit[2] = -1.0f;
		typeCompleteMission[0] = 0;
		typeCompleteMission[1] = 0;
		typeCompleteMission[2] = 0;

		statusMissionTimer = 0;
		bFailMission = true;
	}


	//-------------------------------------------
	void SetRectMission()
	{
		// Five bounce frames per mission slot, with index 4 as the rest size and slots 88
		// reference units apart. SetMissionColor indexes them with the fruit clocks, which Update
		// clamps to 4.
		rMission1 = new Rect[5];
		rMission2 = new Rect[5];
		rMission3 = new Rect[5];

		rMission1[0] = new Rect( (-8) * screenDX, (-9) * screenDY, 114 * screenDX, 109 * screenDY );
		rMission1[1] = new Rect( 1 * screenDX, 1 * screenDY, 96 * screenDX, 88 * screenDY );
		rMission1[2] = new Rect( 6 * screenDX, 4 * screenDY, 86 * screenDX, 82 * screenDY );
		rMission1[3] = new Rect( 4 * screenDX, 2 * screenDY, 90 * screenDX, 86 * screenDY );
		rMission1[4] = new Rect( 5 * screenDX, 3 * screenDY, 88 * screenDX, 84 * screenDY );

		rMission2[0] = new Rect( 80 * screenDX, (-9) * screenDY, 114 * screenDX, 109 * screenDY );
		rMission2[1] = new Rect( 89 * screenDX, 1 * screenDY, 96 * screenDX, 88 * screenDY );
		rMission2[2] = new Rect( 94 * screenDX, 4 * screenDY, 86 * screenDX, 82 * screenDY );
		rMission2[3] = new Rect( 92 * screenDX, 2 * screenDY, 90 * screenDX, 86 * screenDY );
		rMission2[4] = new Rect( 93 * screenDX, 3 * screenDY, 88 * screenDX, 84 * screenDY );

		rMission3[0] = new Rect( 168 * screenDX, (-9) * screenDY, 114 * screenDX, 109 * screenDY );
		rMission3[1] = new Rect( 177 * screenDX, 1 * screenDY, 96 * screenDX, 88 * screenDY );
		rMission3[2] = new Rect( 182 * screenDX, 4 * screenDY, 86 * screenDX, 82 * screenDY );
		rMission3[3] = new Rect( 180 * screenDX, 2 * screenDY, 90 * screenDX, 86 * screenDY );
		rMission3[4] = new Rect( 181 * screenDX, 3 * screenDY, 88 * screenDX, 84 * screenDY );

		// Six bounce frames for the completion count; frame 5 is the rest position.
		rCompleteCount = new Rect[6];

		rCompleteCount[0] = new Rect( 46 * screenDX, 206 * screenDY, 36 * screenDX, 54 * screenDY );
		rCompleteCount[1] = new Rect( 46 * screenDX, 214 * screenDY, 36 * screenDX, 40 * screenDY );
		rCompleteCount[2] = new Rect( 46 * screenDX, 209 * screenDY, 36 * screenDX, 50 * screenDY );
		rCompleteCount[3] = new Rect( 46 * screenDX, 212 * screenDY, 36 * screenDX, 43 * screenDY );
		rCompleteCount[4] = new Rect( 46 * screenDX, 210 * screenDY, 36 * screenDX, 47 * screenDY );
		rCompleteCount[5] = new Rect( 46 * screenDX, 211 * screenDY, 36 * screenDX, 45 * screenDY );

		fTimeMissionFruit[0] = -1.0f;
		fTimeMissionFruit[1] = -1.0f;
		fTimeMissionFruit[2] = -1.0f;
	}


	//-------------------------------------------
	public void RestoreJuiceBtn( int pressedType )
	{
		// There are no juice buttons on levels 1 and 8. A pressedType of 0 clears the selection
		// and returns all three buttons. A pressedType of 1, 2 or 3 returns the two other buttons
		// and keeps the selection.
		if (curGameLV == 1 || curGameLV == 8)
			return;

		if (pressedType == 0) 
		{
			pressedJcyColor = (int)Script_JuicyBtnNet.PressColor.None;
			BtnJcy01.RestorePositionOtherBtn();
			BtnJcy02.RestorePositionOtherBtn();
			BtnJcy03.RestorePositionOtherBtn();
		}
		else if (pressedType == 1) 	// red
		{
			BtnJcy02.RestorePositionOtherBtn();
			BtnJcy03.RestorePositionOtherBtn();
		}
		else if (pressedType == 2) 	// yellow
		{
			BtnJcy01.RestorePositionOtherBtn();
			BtnJcy03.RestorePositionOtherBtn();
		}
		else if (pressedType == 3)	// blue
		{
			BtnJcy02.RestorePositionOtherBtn();
			BtnJcy01.RestorePositionOtherBtn();
		}
	}


	//-------------------------------------------
	public void FillJuiceColor( int nColor )
	{
		// The stored value picks the serve button's skin in OnGUI, and serving sends it minus one.
		pressedJcyColor = nColor;
	}


	//----------------------------------------------
	void SendTimeOver()
	{
		// Called once from SetTime when the clock reaches zero; only level 3 has juice buttons to
		// stop.
		scriptMain.ProcTimeOver();
		
		if (curGameLV == 3)
		{
			BtnJcy01.ProcTimeOver();
			BtnJcy02.ProcTimeOver();
			BtnJcy03.ProcTimeOver();
		}
	}


	//-------------------------------------------
	void DisplayEquipItemCount( int nloc, int cntItem )
	{
		// Unequipped slots draw nothing.
		if ( !equipItems[nloc]._bEquip )
			return;

		// The icon cell is a third wide and a quarter high, matching the 3 by 4 sheet indexed in
		// GetEquipedItems.
		Graphics.DrawTexture( rectItem[nloc], txItemSet, 
			new Rect( uvItem[nloc].x, uvItem[nloc].y, 1/3.0f, 1/4.0f ), 0, 0, 0, 0 );
		
		int tmp = cntItem % 10;
		int tot = cntItem;
		int cnt = 0;
		
		// Zero is drawn as a single 0. Otherwise digits go right to left from 70 units into the
		// icon, 18 units apart, so 12 draws the 2 at +70 and the 1 at +52.
		if (tot == 0) 
		{
			Graphics.DrawTexture( new Rect( rectItem[nloc].x + 70*screenDX, rectItem[nloc].y, 18 * screenDX, 23 * screenDY ),
				txNumberItem, new Rect( 0, 0, 1.0f/11.0f, 1 ), 0, 0, 0, 0 );
			return;
		}

		while ( tot != 0 )
		{
			Graphics.DrawTexture( new Rect( rectItem[nloc].x + (70 - cnt * 18) * screenDX, rectItem[nloc].y, 18 * screenDX, 23 * screenDY ),
				txNumberItem, new Rect( tmp/11.0f, 0, 1.0f/11.0f, 1 ), 0, 0, 0, 0 );
			tot = (int)(tot * 0.1f);
			tmp = tot % 10;
			cnt++;
		}
	}


	//-------------------------------------------
	void GetEquipedItems()
	{
		for ( int i = 0; i < 2; i++ ) 
		{
			if ( gameManager.instance._MyEquipItem[i]._bEquip ) 	// using item
			{
				equipItems[i] = gameManager.instance._MyEquipItem[i];
				equipItemCnt[i] = equipItems[i]._cntItem;

				// Item types start at 1. type - 1 walks the 3-column sheet row by row, so type 5
				// gives index 4: column 1 (u 1/3) and row 1 (v 0.25).
				int type = equipItems[i]._nTypeItem - 1;
				uvItem[i] = new Vector2( (type % 3) / 3.0f, (type / 3) / 4.0f );
			}
			else 
			{
				equipItemCnt[i] = 0;
			}
		}
		
		Vector3 vtemp = Vector3.zero;
		// One touch-effect object is created at the origin for the whole match, and UseItemAt
		// starts its effect for item type 1.
		touchItemColor = (GameObject) Instantiate( _useItemColor, vtemp, _useItemColor.transform.rotation );
	}


	//-------------------------------------------
	public void ExplodeFruitBombTime()
	{
		// The stored clock value makes SetTime skip event alarms for the next 5 seconds.
		nFruitBombRestTime = timeGame;
		EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm( true, true );
	}


	//-------------------------------------------
	void UseItemAt( int atItem )
	{
		if ( equipItemCnt[atItem] < 1 )
			return;
	
		// Type 1 restores fruit colors and type 2 breaks ice. Each sets bInterceptBox if a ribbon
		// box of type 2 (type 1 for the ice item) is still playing, and ApplyRibbonBox checks that
		// before its freeze and color rewards. Type 3 shuffles using the juice fill values and is
		// refused outside level 3 without spending. Other types are still spent.
		int type = equipItems[atItem]._nTypeItem;
		switch (type)
		{
			case 1 :
				if (typeRibbonBox == 2 && bEarnRibbonBox)
					bInterceptBox = true;

				touchItemColor.GetComponent<Script_ItemColor>().StartEffectUsingItem();
				EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm( true, false );
				scriptMain.UsingItemRestoreColor();
				usedItem[atItem]._itemID = "Item_2";
				break;

			case 2 :
				if (typeRibbonBox == 1 && bEarnRibbonBox)
					bInterceptBox = true;

				EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm( false, true );
				scriptMain.UsingItemBreakIce();
				usedItem[atItem]._itemID = "Item_1";
				break;

			case 3 :
				if (curGameLV != 3)
					return;

				int btn1Fill = BtnJcy01.GetFillJuice();
				int btn2Fill = BtnJcy02.GetFillJuice();
				int btn3Fill = BtnJcy03.GetFillJuice();

				scriptMain.UsingItemShuffle( btn1Fill, btn2Fill, btn3Fill );
				usedItem[atItem]._itemID = "Item_3";
				break;

			case 4 :
				// cancel
				break;
				
			case 5 :
				// cancel
				break;
		}

		// Spending updates four counts: the slot's use record for ArrangeUsedItem, the on-screen
		// count, the equipped item in gameManager, and the shop stock through UseItemType.
		usedItem[atItem]._cntUsed++;
		
		equipItemCnt[atItem]--;
		gameManager.instance._MyEquipItem[atItem]._cntItem--;
		UseItemType( gameManager.instance._MyEquipItem[atItem]._nTypeItem );
	}


	//-------------------------------------------
	void UseItemType( int nType )
	{
		// Shop items are indexed from 0, while item types start at 1.
		int tmpType = nType - 1;
		gameManager.instance._MyShopItem[tmpType]._cntItem--;
	}


	//-------------------------------------------
	void ArrangeUsedItem()
	{
		// Builds "ID:count:" for each slot with a nonzero use count, such as Item_2:3:Item_1:1:,
		// or an empty string when nothing was used. It runs on pause and at the end of the match.
		string usedStr = string.Empty;
		if ( usedItem[0]._cntUsed != 0 ) 
		{
			usedStr += usedItem[0]._itemID + ":" + usedItem[0]._cntUsed.ToString() + ":";
		}
		if ( usedItem[1]._cntUsed != 0 ) 
		{
			usedStr += usedItem[1]._itemID + ":" + usedItem[1]._cntUsed.ToString() + ":";
		}
		
		gameManager.instance._nowGameUsedItem = usedStr;
	}


	//-------------------------------------------
	void TestEventAlarm( bool bIs )
	{
		// No alarms while a fever type is set. With bIs false, an alarm passes with a 30% chance,
		// then an event type from 0 to 2 is drawn and type 1 stops it. cntEvent allows at most two
		// alarms per match. StartEvent later dispatches on typeEvent.
		if (typeFever != 0)
			return;

		if ( !bIs )
		{
			float val = UnityEngine.Random.Range( 0.0f, 1.0f );
			
			if ( val > 0.3f )
				return;
			
			typeEvent = UnityEngine.Random.Range( 0, 3 );
			if (typeEvent == 1)
				return;
		
			if (curGameLV == 1 || curGameLV == 8)
		    {
				if (typeEvent == 1) return;
			}

			cntEvent++;
			if ( cntEvent > 2 )
				return;
			EventAlarm.GetComponent<Script_AlarmEvent>().StartAlarm( typeEvent );
		}
		bIsEvent = true;
	}


	//-------------------------------------------
	public void StartEvent()
	{
		// Does nothing while a fever type is set. Otherwise it runs the main game's event for
		// typeEvent: 0 recolors fruits, 1 recolors guests and 2 freezes fruit.
		if (typeFever != 0)
			return;

		switch (typeEvent)
		{
			case 0 :
				scriptMain.EventChangeColorFruits();
				break;

			case 1 :
				scriptMain.EventChangeColorGuests();
				break;

			case 2 :
				scriptMain.EventFreezeFruit();
				break;
		}
	}


	//-------------------------------------------
	// for pause and resume
	public int GetPauseTime()
	{
		return timeGame;
	}


	public void SetPauseTime( int nTime )
	{
		// Resuming restores the clock and clears the pause and popup flags that block the pause
		// button in OnGUI.
		timeGame = nTime;
		gameManager.instance._isPauseGameForQuit = false;
		gameManager.instance._nowOnPopup = false;
	}


	//-------------------------------------------
	// ribbon box effect
	void DrawRibbonBombEffect( int status )
	{
		// Frames 1 to 3 open the box, using the three columns of its sheet, with the reward icon
		// on top. Frames 4 to 9 draw a growing burst behind an enlarged icon, with alpha 0.6, 0.4
		// and 0.2 in frames 7 to 9. Frame 10 leaves a faded icon. For reward type 0, a light
		// alternates texture halves over slot nWhichSlot, 98 units per slot. Status 0 draws
		// nothing.
		Rect rectTmp = new Rect( 404 * screenDX, 8 * screenDY, 153 * screenDX, 153 * screenDY );

		switch (status) 
		{
		case 1 :
			Graphics.DrawTexture( rectTmp, txRibbonItemBoxBg, 
				new Rect( 0, 0, 1/3.0f, 1 ), 0, 0, 0, 0 );
			Graphics.DrawTexture( new Rect( rectTmp.x + 44*screenDX, rectTmp.y + 29*screenDY, 67 * screenDX, 97 * screenDY ), 
				txRibbonItemSet, new Rect(typeRibbonBox / 8.0f, 0, 1/8.0f, 1), 0, 0, 0, 0);
			break;
		case 2 :
			Graphics.DrawTexture( rectTmp, txRibbonItemBoxBg, 
				new Rect( 1/3.0f, 0, 1/3.0f, 1 ), 0, 0, 0, 0 );
			Graphics.DrawTexture( new Rect( rectTmp.x + 44*screenDX, rectTmp.y + 29*screenDY, 67 * screenDX, 97 * screenDY ), 
				txRibbonItemSet, new Rect(typeRibbonBox / 8.0f, 0, 1/8.0f, 1), 0, 0, 0, 0);
			break;
		case 3 :
			Graphics.DrawTexture( rectTmp, txRibbonItemBoxBg, 
				new Rect( 2/3.0f, 0, 1/3.0f, 1 ), 0, 0, 0, 0 );
			Graphics.DrawTexture( new Rect( rectTmp.x + 44*screenDX, rectTmp.y + 29*screenDY, 67 * screenDX, 97 * screenDY ), 
				txRibbonItemSet, new Rect(typeRibbonBox / 8.0f, 0, 1/8.0f, 1), 0, 0, 0, 0);
			break;
		case 4 :
			Graphics.DrawTexture( new Rect( 347 * screenDX, -49 * screenDY, 267 * screenDX, 267 * screenDY ), 
				txRibbonBangBang);
			Graphics.DrawTexture( new Rect( 414*screenDX, -14 * screenDY, 136*screenDX, 198 * screenDY ), 
				txRibbonItemSet, new Rect(typeRibbonBox / 8.0f, 0, 1/8.0f, 1), 0, 0, 0, 0);
			switch (typeRibbonBox)
			{
			case 0 :
				Graphics.DrawTexture( new Rect( -90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX, 293*screenDY ), 
					txRibbonBoomLight, new Rect( 0, 0, 0.5f, 1), 0, 0, 0, 0 );
				break;
			}
			break;
		case 5 :
			Graphics.DrawTexture( new Rect( 293 * screenDX, -49 * screenDY, 374 * screenDX, 374 * screenDY ), 
				txRibbonBangBang);
			Graphics.DrawTexture( new Rect( 416*screenDX, -10 * screenDY, 132*screenDX, 191 * screenDY ), 
				txRibbonItemSet, new Rect(typeRibbonBox / 8.0f, 0, 1/8.0f, 1), 0, 0, 0, 0);
			switch (typeRibbonBox)
			{
			case 0 :
				Graphics.DrawTexture( new Rect( -90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX, 293*screenDY ), 
					txRibbonBoomLight, new Rect( 0.5f, 0, 0.5f, 1), 0, 0, 0, 0 );
				break;
			}
			break;
		case 6 :
			Graphics.DrawTexture( new Rect( 267 * screenDX, -75 * screenDY, 427 * screenDX, 427 * screenDY ), 
				txRibbonBangBang);
			Graphics.DrawTexture( new Rect( 415*screenDX, -13 * screenDY, 135*screenDX, 196 * screenDY ), 
				txRibbonItemSet, new Rect(typeRibbonBox / 8.0f, 0, 1/8.0f, 1), 0, 0, 0, 0);
			switch (typeRibbonBox)
			{
			case 0 :
				Graphics.DrawTexture( new Rect( -90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX, 293*screenDY ), 
					txRibbonBoomLight, new Rect( 0, 0, 0.5f, 1), 0, 0, 0, 0 );
				break;
			}
			break;
		case 7 :
			Graphics.DrawTexture( new Rect( 253 * screenDX, -88 * screenDY, 454 * screenDX, 454 * screenDY ), 
				txRibbonBangBang, new Rect( 0, 0, 1, 1), 0, 0, 0, 0, new Color( 0.5f, 0.5f, 0.5f, 0.6f ) );
			Graphics.DrawTexture( new Rect( 416*screenDX, -12 * screenDY, 133*screenDX, 193 * screenDY ), 
				txRibbonItemSet, new Rect(typeRibbonBox / 8.0f, 0, 1/8.0f, 1), 0, 0, 0, 0);
			switch (typeRibbonBox)
			{
			case 0 :
				Graphics.DrawTexture( new Rect( -90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX, 293*screenDY ), 
					txRibbonBoomLight, new Rect( 0.5f, 0, 0.5f, 1), 0, 0, 0, 0 );
				break;
			}
			break;
		case 8 :
			Graphics.DrawTexture( new Rect( 247 * screenDX, -95 * screenDY, 467 * screenDX, 467 * screenDY ), 
				txRibbonBangBang, new Rect( 0, 0, 1, 1), 0, 0, 0, 0, new Color( 0.5f, 0.5f, 0.5f, 0.4f ) );
			Graphics.DrawTexture( new Rect( 415*screenDX, -13 * screenDY, 134*screenDX, 197 * screenDY ), 
				txRibbonItemSet, new Rect(typeRibbonBox / 8.0f, 0, 1/8.0f, 1), 0, 0, 0, 0);
			switch (typeRibbonBox)
			{
			case 0 :
				Graphics.DrawTexture( new Rect( -90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX, 293*screenDY ), 
					txRibbonBoomLight, new Rect( 0, 0, 0.5f, 1), 0, 0, 0, 0 );
				break;
			}
			break;
		case 9 :
			Graphics.DrawTexture( new Rect( 243 * screenDX, -99 * screenDY, 475 * screenDX, 475 * screenDY ), 
				txRibbonBangBang, new Rect( 0, 0, 1, 1), 0, 0, 0, 0, new Color( 0.5f, 0.5f, 0.5f, 0.2f ) );
			Graphics.DrawTexture( new Rect( 415*screenDX, -12 * screenDY, 134*screenDX, 196 * screenDY ), 
				txRibbonItemSet, new Rect(typeRibbonBox / 8.0f, 0, 1/8.0f, 1), 0, 0, 0, 0);
			switch (typeRibbonBox)
			{
			case 0 :
				Graphics.DrawTexture( new Rect( -90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX, 293*screenDY ), 
					txRibbonBoomLight, new Rect( 0.5f, 0, 0.5f, 1), 0, 0, 0, 0 );
				break;
			}
			break;
		case 10 :
			Graphics.DrawTexture( new Rect( 415*screenDX, -12 * screenDY, 134*screenDX, 196 * screenDY ), 
				txRibbonItemSet, new Rect(typeRibbonBox / 8.0f, 0, 1/8.0f, 1), 0, 0, 0, 0, new Color( 0.5f, 0.5f, 0.5f, 0.5f ));
			switch (typeRibbonBox)
			{
			case 0 :
				Graphics.DrawTexture( new Rect( -90*screenDX, (241 + nWhichSlot * 98)*screenDY, 293*screenDX, 293*screenDY ), 
					txRibbonBoomLight, new Rect( 0, 0, 0.5f, 1), 0, 0, 0, 0 );
				break;
			}
			break;
		}
	}


	//-------------------------------------------
	public void EarnRibbonBox()
	{
		bool bRet = false;
		while ( !bRet ) 
		{
			// Rolls 0 to 99 until a reward is allowed. Below 12 gives an extra item to a random
			// slot if either slot is equipped; 12-23 ice breaker; 24-35 color change, unless grey
			// fruit or a burn is active; 36-47 double burn; 48-59 quick burn, level 3 only; 60-71
			// fruit bomb; 72-83 re-rolls; 84-99 pine attack. Unconditional bands end the loop; a
			// 50 on level 1 rolls again.
			int tmp = UnityEngine.Random.Range(0, 100);
			
			if (tmp < 12)
			{
				if (gameManager.instance._MyEquipItem[0]._bEquip || gameManager.instance._MyEquipItem[1]._bEquip)
				{
					nWhichSlot = UnityEngine.Random.Range(0, 2);
					typeRibbonBox = (int)Script_Net_ReceiveItemBox.RibbonBox.EquipedItem;
					bRet = true;
				}
			}
			else if (tmp < 24)
			{
				typeRibbonBox = (int)Script_Net_ReceiveItemBox.RibbonBox.IceBreaker;
				bRet = true;
			}
			else if (tmp < 36)
			{
				if (!scriptMain.GetEventGreyColorFruits() && statusFever != 2)
				{
					typeRibbonBox = (int)Script_Net_ReceiveItemBox.RibbonBox.ChangeColor;
					bRet = true;
				}
			}
			else if (tmp < 48)
			{
				typeRibbonBox = (int)Script_Net_ReceiveItemBox.RibbonBox.DoubleBurnItem;
				bRet = true;
			}
			else if (tmp < 60)
			{
				if (curGameLV == 3)
				{
					typeRibbonBox = (int)Script_Net_ReceiveItemBox.RibbonBox.QucikBurnItem;
					bRet = true;
				}
			}
			else if (tmp < 72)
			{
				typeRibbonBox = (int)Script_Net_ReceiveItemBox.RibbonBox.FruitsBombItem;
				bRet = true;
			}
			else if (tmp < 84)
			{
			}
			else
			{
				typeRibbonBox = (int)Script_Net_ReceiveItemBox.RibbonBox.PineAttack;
				bRet = true;
			}
		}

		// Update applies the reward after the effect finishes, and the event alarm is intercepted
		// meanwhile.
		fRibbonEffTime = 0.0f;
		bEarnRibbonBox = true;
		EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm( true, true );
	}


	//-------------------------------------------
	void ApplyRibbonBox()
	{
		switch (typeRibbonBox)
		{
		// Adds one item to the chosen slot, or to the other slot when the chosen one is empty;
		// EarnRibbonBox picks this reward only when some slot is equipped. The slot's use count
		// drops by one, and its ID is refreshed for ArrangeUsedItem.
		case (int)Script_Net_ReceiveItemBox.RibbonBox.EquipedItem :
			if ( gameManager.instance._MyEquipItem[nWhichSlot]._bEquip ) {	// using item
				equipItems[nWhichSlot]._cntItem++;
				equipItemCnt[nWhichSlot]++;
				usedItem[nWhichSlot]._cntUsed--;
				usedItem[nWhichSlot]._itemID = gameManager.instance._MyEquipItem[nWhichSlot]._IDItem;
			} else {
				if (nWhichSlot == 0)
				{
					equipItems[1]._cntItem++;
					equipItemCnt[1]++;
					usedItem[1]._cntUsed--;
					usedItem[1]._itemID = gameManager.instance._MyEquipItem[1]._IDItem;
				} else
				{
					equipItems[0]._cntItem++;
					equipItemCnt[0]++;
					usedItem[0]._cntUsed--;
					usedItem[0]._itemID = gameManager.instance._MyEquipItem[0]._IDItem;
				}
			}
			break;
		case (int)Script_Net_ReceiveItemBox.RibbonBox.IceBreaker :
			if (!bInterceptBox)
				scriptMain.EventFreezeFruit();			// 과일 얼음 (이벤트 있으면 무시)
			break;
		case (int)Script_Net_ReceiveItemBox.RibbonBox.ChangeColor :
			if (!bInterceptBox)
				scriptMain.EventChangeColorFruits();	// 색상 변경 (이벤트 있으면 무시)
			break;
		case (int)Script_Net_ReceiveItemBox.RibbonBox.DoubleBurnItem :
			// During a double burn, this takes 12 units (2 s) off the elapsed burn. During a quick
			// burn, it forces charging and a full gauge, so FillGaugeFever restarts the burn as
			// double, and it lifts the juice buttons back up. Outside a burn, it fills the gauge
			// as a double burn.
			if (statusFever == 2)
			{
				if (typeFever == 1)
				{
					fIndexSprite -= 12;
				}
				else
				{
					typeFever = 1;
					statusFever = 1;
					FillGaugeFever( 10 );
			
					GameObject obj = transform.FindChild("JuiceBtn1").gameObject;
					Vector3 videops = new Vector3( 0.0f, -0.05f, 0.0f );
					iTween.MoveTo( obj, iTween.Hash( "position", videops, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5f ) );
					obj = transform.FindChild("JuiceBtn2").gameObject;
					iTween.MoveTo( obj, iTween.Hash( "position", videops, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5f ) );
					obj = transform.FindChild("JuiceBtn3").gameObject;
					iTween.MoveTo( obj, iTween.Hash( "position", videops, "easetype", iTween.EaseType.easeInOutSine, "time", 0.5f ) );
				}
			}
			else
			{
				typeFever = 1;
				FillGaugeFever( 10 );
			}
			break;
		case (int)Script_Net_ReceiveItemBox.RibbonBox.QucikBurnItem :
			// Mirrors the double burn case. When switching from a double burn, FillGaugeFever
			// moves the juice buttons down.
			if (statusFever == 2)
			{
				if (typeFever == 2)
				{
					fIndexSprite -= 12;
				}
				else
				{
			    	typeFever = 2;
			    	statusFever = 1;
			    	FillGaugeFever( 10 );
				}
			}
			else
			{
		    	typeFever = 2;
		    	FillGaugeFever( 10 );
			}
			break;
		case (int)Script_Net_ReceiveItemBox.RibbonBox.FruitsBombItem :	// 프루트 폭탄
			// The first argument is 2, where SetTime's own roll uses 1 to 3. The character path
			// matches SetTime's.
			if (bCharForFruitBomb)
			{
				bStartBombForChar = true;
				scriptMain.BombOn( 2, 3, 15, false );
			}
			else
				scriptMain.BombOn( 2, 3, 15, true );
			break;
		case (int)Script_Net_ReceiveItemBox.RibbonBox.FiverItem :
			break;
		case (int)Script_Net_ReceiveItemBox.RibbonBox.PineAttack :
			scriptMain.RecievePineAttack();
			break;
		}
	}



	//-------------------------------------------	
	void LoadCharacterIcon( string name, int lv, int which  ) 
	{
		txCharIconBg = (Texture) Resources.Load( "PlayGame/bg_smallchar" );

		// Types 1 to 4 and 101 to 104 share the same four textures. Any other type leaves
		// txCharIcon null, and SetBurnTime checks for null before drawing.
		switch ( name )
		{
			case "1" :
				txCharIcon = (Texture) Resources.Load( "Character/char_orange" );
				break;
			case "2" :
				txCharIcon = (Texture) Resources.Load( "Character/char_berry" );
				break;
			case "3" :
				txCharIcon = (Texture) Resources.Load( "Character/char_bb" );
				break;
			case "4" :
				txCharIcon = (Texture) Resources.Load( "Character/char_kiwi" );
				break;
			
			case "101" :
				txCharIcon = (Texture) Resources.Load( "Character/char_orange" );
				break;
			case "102" :
				txCharIcon = (Texture) Resources.Load( "Character/char_berry" );
				break;
			case "103" :
				txCharIcon = (Texture) Resources.Load( "Character/char_bb" );
				break;
			case "104" :
				txCharIcon = (Texture) Resources.Load( "Character/char_kiwi" );
				break;
		
			default :
				txCharIcon = null;
				break;
		}
		// The level picks a cell in a 5 by 5 sheet, each cell 0.2 wide. Level 7 gives index 6, so
		// u = 0.2 and v = 0.2; level 1 gives (0, 0).
		float x = ( (lv - 1) % 5 ) / 5.0f;
		float y = ( (lv - 1) / 5 ) / 5.0f;
		
		uvCharIcon = new Vector2( x, y );
		bShowIcon[which] = true;
	}
}
