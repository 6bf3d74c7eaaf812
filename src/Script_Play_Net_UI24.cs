/*
 * Runs the heads-up display and round timeline of a networked two-player play scene. It draws the
 * clock, scores, fever banners, colour-mission panel, item slots and ribbon-box burst with
 * immediate-mode GUI, and steps the Ready/Go/End sequence and the one-second countdown. Update
 * advances timers and flags, and OnGUI mostly draws from that shared state, apart from handling
 * the serve and pause buttons. SetTime turns the remaining seconds into scheduled bomb, ribbon-box
 * and alarm events. Other components call in: AllowStartNet begins the countdown, FillGaugeFever,
 * CheckMissionColor, EarnRibbonBox and ExplodeFruitBombTime feed results in, and AllowFinishNet
 * hands over to the result screen.
 */
using UnityEngine;
using System;

public class Script_Play_Net_UI24 : MonoBehaviour
{
	// GAME UI
	private float		timeDelay = 1f;						// 진행 타임 체크 딜레이 설정.
	/// <summary>
	/// Seconds left in the round. It counts down from 60, reaching 0 ends the round, and
	/// SetPauseTime can overwrite it when resuming.
	/// </summary>
	private int			timeGame = 60;						// 게임 진행 시간.
	/// <summary>
	/// Round length used as the reference in SetTime for the gauge width and for working out the
	/// elapsed seconds that schedule events.
	/// </summary>
	private int			Time_GameMode = 60;					// 전체 게임 시간.
	/// <summary>
	/// Fever length measured in fIndexSprite units, which grow at 6 per second, so 30 is 5 seconds.
	/// It is extended for level 3 and by the character bonus, and reset to 30 when a fever ends.
	/// </summary>
	private float		fBurnTimeFull = 30f;				// 피버 지속 시간.
	public GUISkin		btnPause;
	public GUISkin		btnServJuice_nor;
	public GUISkin		btnServJuice_red;
	public GUISkin		btnServJuice_yellow;
	public GUISkin		btnServJuice_blue;
	public GUISkin		btnServJuice_green;
	public GUIStyle		styleText;
	/// <summary>
	/// Scale factors from a 960-wide layout to the screen. Both come from Screen.width, so vertical
	/// positions scale with width too.
	/// </summary>
	private float		screenDX;
	private float		screenDY;

	private Script_Play_NetLv24		scriptMain;
	private GameObject	EventAlarm;
	/// <summary>
	/// Currently selected juice: 0 means none, 1 to 4 a colour. It also picks the serve button skin
	/// in OnGUI.
	/// </summary>
	private int			pressedJcyColor;					// 선택된 주스 색상.
	
	// Equipped Item Info
	private _InfoItem[]	equipItems = new _InfoItem[2];
	/// <summary>
	/// Remaining uses shown in each item slot. Decremented in UseItemAt; a slot with 0 ignores
	/// taps.
	/// </summary>
	private int[]		equipItemCnt = new int[2];
		
	public GameObject	_useItemColor;
	private GameObject	touchItemColor;

	// GAME START
	public GUITexture	PlayReady;				// 레디
	public GUITexture   PlayGo;					// GO 텍스쳐
	public GUITexture   PlayEnd;				// end 텍스쳐
	/// <summary>
	/// Seconds since the Ready/Go sequence began. Below 1.3 shows Ready, 1.3 to 2.3 shows Go, and
	/// 2.3 or more starts play.
	/// </summary>
	private float		startGame = 0f;			// 레디, 고, 엔드 텍스쳐 출력 정도 확인.
	/// <summary>
	/// Seconds the End banner has been shown; after 1.5 the banner hides and end-of-round work runs
	/// once.
	/// </summary>
	private float		endGame = 0f;			// 레디, 고, 엔드 텍스쳐 출력 정도 확인.
	private bool		endding = false;		// Flag For show End Text.
	private bool		starting = false;		// Flag For start Game.

	// 게임 시간 바
	public GUITexture	TimeGauge;
	public GUITexture	TimeIcon;

	/// <summary>
	/// Accumulates frame time between clock ticks and is zeroed at each tick.
	/// </summary>
	private float		startTime = 0f;			// 진행 시간 체크.
	private bool		bStartingEffectSound;	// Flag for play effect sound.
	private bool		bStartingConnect;
	private bool		bResultPage;

	/// <summary>
	/// Latch so that the end-of-round item report and ComboPlus.EndGame run only on the first frame
	/// after the End banner finishes.
	/// </summary>
	private bool		bTimeBoard = false;

	// BURN TIME
	Texture	txFeverBurnDoubleText;	// TEXT for BURN DOUBLE
	Texture	txFeverBurnDouble;			// IMAGE for BURN DOUBLE
	Texture	txFeverBurnQuick;			// IMAGE for BURN QUICK
	Texture	txFeverBurnQuickText;		// TEXT for BURN QUICK

	private int			typeFever = 0;						// 피버타임 종류.
	/// <summary>
	/// Fever charge added by FillGaugeFever; at 10 or more the fever starts and the charge returns
	/// to 0.
	/// </summary>
	private int			nGaugeFeverItem = 0;				// 피버타임 게이지.
	private int			statusFever = 0;					// 피버타임 상태. (0 <- 게이지 증가, 1 <- 피버타임 준비, 2 <- 진행 중)
	/// <summary>
	/// Animation counter advanced at 6 per second while no ribbon effect is playing. It gives the
	/// fever sprite frame via modulo 3 and also serves as the fever clock compared against
	/// fBurnTimeFull.
	/// </summary>
	private float		fIndexSprite = 0;					// Index for anim burn sprite
	/// <summary>
	/// Fever extension in fIndexSprite units, set in Awake to twice the character's burn time; for
	/// example a burn time of 3 gives 6 units, one extra second.
	/// </summary>
	private float		fAddBurnTimeForChar = 0f;			// additional time up for character
	private int			nAddBombForCharacter = 0;			// additional number of bomb for character

	// 미션
	private int[]		typeMission = {0, 0, 0};
	/// <summary>
	/// Per slot 0 or 1, marking which of the three mission fruits have been matched; used as the
	/// sprite column when drawing.
	/// </summary>
	private int[]		typeCompleteMission = {0, 0, 0};
	/// <summary>
	/// Per-slot animation values for the mission fruits. -1 means hidden; during the reveal they
	/// climb to 4 and pick rMission frames, and during completion they run from 1 upward to pick
	/// sprite columns.
	/// </summary>
	private float[]     fTimeMissionFruit = {0f, 0f, 0f};

	private Texture		txBgMission;
	private Texture		txBgMissionTimer;
	private Texture		txMissionColor;
	private Texture		txMissionComplete;
	private Texture		txMissionFailed;
	private Texture		txMissionTimer;
	private Texture		txMissionNumber;

	/// <summary>
	/// Index of the next mission slot to match, 0 to 2; reaching 3 completes the mission and it
	/// goes back to 0.
	/// </summary>
	private int			cntCompleteMission = 0;			// 성공한 갯수. (색상 체크를 통해 성공한 갯수)
	/// <summary>
	/// Completed missions this round, drawn as two digits by DrawCompleteMatch.
	/// </summary>
	private int			cntTotalCompleteMatch = 0;		// 성공한 미션 수를 카운트함.
	private bool		bFailMission = false;					// 색상 미션 실패체크.
	private bool		bFailedMatch = false;					// 색상 실패.
	private bool		bCompleteMission = false;
	private Rect[]		rCompleteCount;
	private Rect[]		rMission1;
	private Rect[]		rMission2;
	private Rect[]		rMission3;

	/// <summary>
	/// Shared mission clock: it counts seconds for the countdown stages, and it also drives the
	/// blinking of the fail and success banners at faster rates.
	/// </summary>
	private float       fMissionTimer = 0f;
	private float       fMissionTimerBg = 0f;
	private float       fMissionTimerSpin;
	private float		fMissionCountComplete = 0f;	
	private string      sMissionTimer = string.Empty;
	/// <summary>
	/// Mission countdown stage: 0 for the first 5 seconds showing "30 %", 1 for the next 5 showing
	/// "15 %", and 2 once the timer is hidden. It is passed to ComboPlus on each match.
	/// </summary>
	private int			statusMissionTimer = 0;

	// TIME Texture
	Texture		txTime;
	private bool bPlayBGM = false;
	private bool bTimeOver;
	private bool bTimeClose = false;
	
	// 이벤트 시간 체크.
	private int			typeEvent = 0;
	/// <summary>
	/// True while the current second has already been handled by the event-alarm check in SetTime,
	/// so the roll happens once per qualifying second rather than once per frame.
	/// </summary>
	private bool		bIsEvent = false;
	/// <summary>
	/// Alarms started so far; TestEventAlarm increments it before checking, so only the first and
	/// second pass.
	/// </summary>
	private int			cntEvent = 0;

	// 아이템 상황체크.
	// Item Image
	Texture		txItemSet;											// 사용 아이템 설정 텍스쳐
	Texture     txNumberItem;										// 소유 개수 숫자 텍스쳐.
	private Rect[]		rectItem = new Rect[2];						// 노출 위치.
	/// <summary>
	/// Top-left UV of each equipped item's icon in a sheet of 3 columns by 4 rows, computed in
	/// GetEquipedItems.
	/// </summary>
	private Vector2[]	uvItem = new Vector2[2];					// 텍스쳐 UV 설정.
	private GameObject[]	objItem = new GameObject[2];			// 노출 오브젝트.	

	private int curGameLV = 1;

	private Script_JuicyBtnNet	BtnJcy01;
	private Script_JuicyBtnNet	BtnJcy02;
	private Script_JuicyBtnNet	BtnJcy03;
	private Script_JuicyBtnNet	BtnJcy04;

	private ConnectNetplay		connectNet;			// 네트워크 매니저.
	private Script_Play_NetCompetition NetComp;

	private int		scoreFruitMems;		// 획득 점수.
	private int		scoreGuestMems;		// 획득 점수.

	// for Ribbon Box
	Texture	txRibbonItemBoxBg;			// image for item box
	Texture	txRibbonBoomLight;			// image for boom light
	Texture txRibbonBangBang;			// image for boom bang
	Texture txRibbonItemSet;			// image for item icon in giftbox

	/// <summary>
	/// Ribbon box reward chosen by EarnRibbonBox: 0 spoon, 1 freeze, 2 grey colour, 3 double, 4
	/// quick, 5 bomb, 7 pine. Also the column in the 8-wide reward sprite strip.
	/// </summary>
	private int					typeRibbonBox = -1;		// kind of ribbon box
	/// <summary>
	/// Burst animation step 0 to 10 derived from fRibbonEffTime; OnGUI draws it and Update applies
	/// the reward once it passes 10.
	/// </summary>
	private int					statusRibbonEff = 0;	// status for effect
	private float				fRibbonEffTime = 0;		// time for effect
	private bool				bEarnRibbonBox = false;	// Flag for earn item in ribbon box
	private bool				bRibbonBoxMode = false;	// Flag for checking event helper, anyway heper is birth as only one.
	/// <summary>
	/// Item slot, 0 or 1, that the spoon reward targets; it also places the glow at y = 241 + slot
	/// * 98.
	/// </summary>
	private int					nWhichSlot = -1;		// Which item slot will be applied. (Magic Spoon)

	// 아이템 사용 상황 체크.
	private _UsedItem[] usedItem = new _UsedItem[2];

	// 폭탄 지속시간 체크.
	private int		nFruitBombRestTime = 100;		// 폭탄 진행 유효 시간.
	/// <summary>
	/// Second in which the bomb chance was last rolled, so the roll is not repeated on later frames
	/// of the same second.
	/// </summary>
	private int		nBombCheckTime = -1;
	/// <summary>
	/// Set when a large-juice or parasol item is used while a grey or freeze ribbon box is
	/// animating; ApplyRibbonBox then skips that reward.
	/// </summary>
	private bool	bInterceptBox = false;			// Check for do not appy ribbon box. if it's intercept.

	// for Fruit bomber year is over
	Texture txCharIconBg;						// Image for character's ICON.
	Texture txCharIcon;							// Image for character's ICON.
	/// <summary>
	/// UV offset of the character icon inside a 5 by 5 level sheet, set by LoadCharacterIcon.
	/// </summary>
	Vector2	uvCharIcon = Vector2.zero;			// Position for character's ICON.
	/// <summary>
	/// Timer for the character icon animation before a character bomb, advanced at 2 per second;
	/// the bomb is released after it passes 5.
	/// </summary>
	private float fTimeBombForChar = 0f;		// time for character is fruitBomber year.
	/// <summary>
	/// 0 while the fever has not used the character extension and the bonus icon is shown; 1 once
	/// fBurnTimeFull has been extended.
	/// </summary>
	private int	burnStepForChar = 0;			// Check Step for burn time up. 0 <- close step, 1 <- It's step for character.
	/// <summary>
	/// Index 0 is set when the own character adds fever time, index 1 when it adds bombs; Start
	/// builds rectCharForBomb only when index 1 is set.
	/// </summary>
	private bool[]	bShowIcon = new bool[2];	// Show Characters Icon.
	private bool bCharForFruitBomb = false;		// check for character is year of fruit bomb.
	private bool bStartBombForChar = false;		// for showing icon character using year of fruit bomb
	private bool bFruitBombMode = false;		// to prevent gave event helper repeatedly.
	/// <summary>
	/// Six frames of the character-bomb icon animation; frames 0 to 4 pop and settle, and frame 5
	/// is lower.
	/// </summary>
	private Rect[] rectCharForBomb = new Rect[6];// for animation, use rectangle

	#region FUNCTION FOR GUI
	/// <summary>
	/// Resets the time scale and round length, then reads the active character: a non-zero bomb
	/// count enables the character bomb path and loads the icon into slot 1, and a non-zero burn
	/// time sets the fever extension and loads slot 0. Awake runs before Start, so bShowIcon[1] is
	/// ready when Start decides whether to build rectCharForBomb.
	/// </summary>
	void Awake()
	{
		Time.timeScale = 1.0f;

		bResultPage=false;
		bStartingEffectSound = false;

		curGameLV = gameManager.instance._GameLevel;

		Time_GameMode = 60;					// 진행 시간.
		timeGame = 60;
		fBurnTimeFull = 30f;			// 피버 지속 시간.

		// about character year.. nAddBombForCharacter, fAddBurnTimeForChar
		if(gameManager.instance._MyCurrentChar._using == true && gameManager.instance._MyCurrentChar._active == true)
		{
			if(gameManager.instance._MyCurrentChar._bombcount != 0)
			{
				bCharForFruitBomb = true;
				nAddBombForCharacter = gameManager.instance._MyCurrentChar._bombcount;
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level, 1);
			}

			if(gameManager.instance._MyCurrentChar._burntime != 0)
			{
				// Converts the burn time into fIndexSprite units; at 6 units per second, doubling
				// makes each burn-time point worth a third of a second.
				fAddBurnTimeForChar = gameManager.instance._MyCurrentChar._burntime * 2;
				LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level, 0);		// 0 is my character, 1 is opponent
			}
		}
	}
	/// <summary>
	/// Asks Unity to unload assets no longer referenced, such as the textures loaded by this
	/// component.
	/// </summary>
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Lays out GUI textures from the 960-pixel reference, loads locale-specific and level-specific
	/// textures, finds the collaborating scene objects and applies the sound settings. It finishes
	/// by calling connectNet.StartingWating; play waits until AllowStartNet sets bStartingConnect.
	/// </summary>
	void Start()
	{
		// Both factors equal Screen.width / 960; for example a 1280-wide screen gives 1.333 for
		// each.
		screenDX = Screen.width/960f;				// guiTexture에 원하는 픽셀값을 적용할 때 사용하는 비율.
		screenDY = (2 * Screen.width) / 1920f;

		// 시간 UI
		if(curGameLV == 7)					// 미션게임 일 때 시간바를 없앤다.
		{
			transform.Find("UI_UPSide").guiTexture.enabled = false;
		}else{
			transform.Find("UI_UPSide").guiTexture.pixelInset = new Rect(-388*screenDX, 254*screenDY, 288*screenDX, 66*screenDY);
		}

		transform.FindChild("UI_UPSideTime").guiTexture.pixelInset = new Rect(99*screenDX, 254*screenDY, 228*screenDX, 66*screenDY);
		// Only levels 4 and 5 use the bottom juice bar; other levels deactivate it.
		if(curGameLV == 4 || curGameLV == 5)						// UI 바 색상 곡선.
		{
			transform.Find("UI_BottomUI_4zul").guiTexture.pixelInset = new Rect(-376*screenDX, -320*screenDY, 857*screenDX, 149*screenDY);
		}else{
			transform.Find("UI_BottomUI_4zul").gameObject.SetActive(false);
		}

		// Create UI Item.
		objItem[0] = transform.FindChild("UI_Itm00").gameObject;
		objItem[1] = transform.FindChild("UI_Itm01").gameObject;

		// UI로만 표시하도록 한다.
		objItem[1].guiTexture.pixelInset = new Rect( -470*screenDX, -221*screenDY, 100*screenDX, 100*screenDY) ;
		objItem[0].guiTexture.pixelInset = new Rect( -470*screenDX, -119*screenDY, 100*screenDX, 100*screenDY) ;
		
		TimeGauge.pixelInset = new Rect(117*screenDX, 268*screenDY, 175*screenDX, 38*screenDY);
		TimeIcon.pixelInset = new Rect(278*screenDX, 256*screenDY, 57*screenDX, 64*screenDY);

		// Reparenting and then setting the local position keeps the three banners under this
		// object at the same spot; all stay hidden until the sequence enables them.
		PlayReady.transform.parent = transform;
		PlayGo.transform.parent = transform;
		PlayEnd.transform.parent = transform;

		PlayReady.transform.localPosition = new Vector3(0.5f, 1.5f, 13f);		// Z 변경
		PlayGo.transform.localPosition = new Vector3(0.5f, 1.5f, 13f);
		PlayEnd.transform.localPosition = new Vector3(0.5f, 1.5f, 13f);

		PlayReady.enabled = false;			// Ready 표시 비활성.
		PlayGo.enabled = false;				// GO 표시 비활성.
		PlayEnd.enabled = false;			// END 표시 비활성.
	
		// Must run before the first OnGUI, since DisplayEquipItemCount reads equipItems, uvItem
		// and equipItemCnt, and it also creates touchItemColor for UseItemAt.
		GetEquipedItems();					// 장착 아이템 가져오기.

		txItemSet = (Texture)Resources.Load("Items/Items");		// 아이템 정보
		txNumberItem = (Texture)Resources.Load("Common/number_netpoint");
		txFeverBurnDouble = (Texture)Resources.Load("SpritePlay/Burn_double_Bg");
		txFeverBurnQuick = (Texture)Resources.Load("SpritePlay/Burn_quick_Bg");

		// The "ko" locale gets its own text sprites; every other locale uses the _en variants.
		switch(gameManager.instance.GetLocale()){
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

		// Mission textures and rects are only loaded on level 7, and SetRectMission must follow
		// the screenDX and screenDY setup above because it scales by them.
		if(curGameLV == 7)			// 색상 미션은 다른 리소스를 로딩한다.
		{
			btnPause.label.font = gameManager.instance.m_localFont;
			btnPause.label.fontSize = (int)(Screen.height * 16 / 480.0f);
			
			txBgMission = (Texture)Resources.Load("PlayGame/mission_bg");
			txBgMissionTimer = (Texture)Resources.Load("PlayGame/mission_timerbg");
			txMissionColor = (Texture)Resources.Load("PlayGame/mission_fruit");
			txMissionComplete = (Texture)Resources.Load("PlayGame/mission_colormatch");
			txMissionFailed = (Texture)Resources.Load("PlayGame/mission_colorfail");
			txMissionTimer = (Texture)Resources.Load("Guests/Gtimer_all");
			
			txMissionNumber = (Texture)Resources.Load("Common/num_missioncount");			// 축하 카운트
			SetRectMission();
		}
		// Burn and Time
		txTime = (Texture)Resources.Load("Common/number_timeattack");

		// Ribbon Bomb
		txRibbonItemBoxBg = (Texture)Resources.Load("Fruits/giftbomb_itembox");
		txRibbonBoomLight = (Texture)Resources.Load("Fruits/giftbomb_boomlight");
		txRibbonBangBang = (Texture)Resources.Load("Fruits/giftbomb_bangbang");

		// 아이템 정보 표시.
		rectItem[0] = new Rect(7*screenDX, 337*screenDY, 100*screenDX, 100*screenDY);
		rectItem[1] = new Rect(7*screenDX, 439*screenDY, 100*screenDX, 100*screenDY);

		// Character Animation
		if(bShowIcon[1] == true)
		{
			rectCharForBomb[0] = new Rect(440*screenDX,  130*screenDY, 60 * screenDX,  60 * screenDY);
			rectCharForBomb[1] = new Rect(408*screenDX,   98*screenDY, 124 * screenDX, 124 * screenDY);
			rectCharForBomb[2] = new Rect(411*screenDX,  101*screenDY, 118 * screenDX, 118 * screenDY);
			rectCharForBomb[3] = new Rect(409*screenDX,   99*screenDY, 121 * screenDX, 121 * screenDY);
			rectCharForBomb[4] = new Rect(410*screenDX,  100*screenDY, 120 * screenDX, 120 * screenDY);
			rectCharForBomb[5] = new Rect(410*screenDX,  120*screenDY, 120 * screenDX, 120 * screenDY);
		}

		EventAlarm = GameObject.Find("EventAlarm").gameObject;		// 이벤트 경고.
		styleText.fontSize = (int)(Screen.height * 14 / 480.0f);
		BtnJcy01 = transform.FindChild("JuiceBtn01").GetComponent<Script_JuicyBtnNet>();
		BtnJcy02 = transform.FindChild("JuiceBtn02").GetComponent<Script_JuicyBtnNet>();
		BtnJcy03 = transform.FindChild("JuiceBtn03").GetComponent<Script_JuicyBtnNet>();
		BtnJcy04 = transform.FindChild("JuiceBtn04").GetComponent<Script_JuicyBtnNet>();

		// Cached references used throughout the round; Update and AllowStartNet expect them to be
		// set before play starts.
		connectNet = GameObject.Find("ConnectNetGame").GetComponent<ConnectNetplay>();

		scriptMain = GameObject.Find("Camera_Play24").GetComponent<Script_Play_NetLv24>();

		NetComp = transform.FindChild("NetComp").GetComponent<Script_Play_NetCompetition>();

		if(gameManager.instance._turnOnOffBGM == false)
		{
			Script_SoundManager.Instance.TurnOFFBGM();
		}

		if(gameManager.instance._turnOnOffEffectSound == false)
		{
			Script_SoundManager.Instance.TurnOFFEffect();
		}

		scoreFruitMems = 0;
		scoreGuestMems = 0;

		// OnView
		GameObject.Find("NetViewGameReward").GetComponent<Script_NetStartView>().PopOnView(true);

		GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().InitScore();		// Reward Sheet
		
		// Load Back BG
		Texture textureBaked = (Texture)Resources.Load("Common/BG_palygame_04");
		// Sets the normal background; FillGaugeFever swaps in a different one during fever and
		// SetBurnTime restores this one.
		GameObject.Find("Background").renderer.material.SetTexture("_MainTex", textureBaked);
		
		gameManager.instance.SetStatusScene(14);

		AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
		// Hands control to the network manager; the round waits for its AllowStartNet call.
		connectNet.StartingWating();
	}
	/// <summary>
	/// Draws every frame. It shows the clock first; level 7 then gets the mission panel once play
	/// starts, and other levels get scores and fever banners. Levels 4 and 5 add the serve button.
	/// Then come the item counts, the pause button, the ribbon burst and the character-bomb icon,
	/// which also releases the bomb when its animation ends.
	/// </summary>
	void OnGUI()
	{
		GUI.depth = 5;
		DrawTime();

		// 버틴다 관련 게임 꼭대기 미션 부분.
		if(curGameLV == 7)
		{
			if(starting == true)
			{
				SetMissionColor();
				DrawCompleteMatch();
			}
		}else{
			ShowScoreGamers();
			SetBurnTime();
		}

		// 주스 색상 표시.
		if(curGameLV == 4 || curGameLV == 5)
		{
			// The skin supplies the serve button art for the selected colour; values outside 0 to
			// 4 fall back to the neutral skin.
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
			
			// Before start or after the end the same rect is drawn as a Box, so it looks the same
			// but cannot be clicked.
			if(endding == true || starting == false)						// 게임 시작 및 끝났을 때 버튼 보호.
			{
				GUI.Box( new Rect(758*screenDX, 499*screenDY, 190*screenDX, 122*screenDY), string.Empty );
			}else if( GUI.Button( new Rect(758*screenDX, 499*screenDY, 190*screenDX, 122*screenDY), string.Empty) )
			{
				// A serve with no colour selected only plays the error sound. Otherwise the 1 to 4
				// selection is passed as a 0-based colour, all juice buttons go back, and the
				// selection is cleared.
				if(pressedJcyColor != 0)
				{
					Script_SoundManager.Instance.Effect_ServingJuice();		// 버튼 클릭 했을 때 효과음.
					scriptMain.CheckGuestJuice(pressedJcyColor - 1);
					BtnJcy01.RestorePosition();
					BtnJcy02.RestorePosition();
					BtnJcy03.RestorePosition();
					BtnJcy04.RestorePosition();
					pressedJcyColor = 0;
				}
				else
				{
					Script_SoundManager.Instance.Effect_ServBad(0);			// 잘못주스 버튼 클릭 시 나는 효과음.
				}
			}
		}
		
		DisplayEquipItemCount(0, equipItemCnt[0]);
		DisplayEquipItemCount(1, equipItemCnt[1]);

		// 일시정지 버튼 생성.
		GUI.skin = btnPause;
		if( GUI.Button( new Rect(870*screenDX, 10*screenDY, 80*screenDX, 80*screenDY), string.Empty ) )
		{
			// Ignored while a popup is already open or the pause-for-quit flag is set, so one
			// press opens only one pause popup.
			if(gameManager.instance._nowOnPopup == false && gameManager.instance._isPauseGameForQuit == false)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();			// 이펙트 버튼클릭
				
				if(curGameLV == 4 || curGameLV == 5)							// 목적지 이동.
				{
					BtnJcy01.ProcTimeOver();
					BtnJcy02.ProcTimeOver();
					BtnJcy03.ProcTimeOver();
					BtnJcy04.ProcTimeOver();
				}

				// Records the items used so far into gameManager before the pause popup, which may
				// leave the game.
				ArrangeUsedItem();
				gameManager.instance._isPauseGameForQuit = true;
				GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PauseSglGame();
			}
		}

		// Ribbon Box Effect
		if(bEarnRibbonBox == true)
		{
			DrawRibbonBombEffect(statusRibbonEff);
		}

		// Using muscle of fruit bomber, show character icon
		if(bStartBombForChar == true)
		{
			fTimeBombForChar += 2 * Time.deltaTime;
			// The timer grows by 2 per second, so each of the six frames lasts half a second.
			// Frame 5 reuses frame 4's background rect while the icon moves to the lower rect 5.
			int nAnim = (int)fTimeBombForChar % 6;

			if(nAnim < 5)
			{
				Graphics.DrawTexture(rectCharForBomb[nAnim], txCharIconBg);
			}else{
				Graphics.DrawTexture(rectCharForBomb[4], txCharIconBg);
			}
			Graphics.DrawTexture(rectCharForBomb[nAnim], txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0);

			// At 2 per second this passes 5 after 2.5 seconds, when the character bomb with the
			// extra bomb count is released and the animation stops.
			if(fTimeBombForChar > 5f)
			{
				scriptMain.StartBombForCharacter(true, nAddBombForCharacter);
				bStartBombForChar = false;
				fTimeBombForChar = 0;
			}
		}
	}

	/// <summary>
	/// Advances all time-based state. It runs the Ready/Go sequence after AllowStartNet, then ticks
	/// the clock and the ribbon, fever and mission animations while playing. It handles the End
	/// banner and end-of-round work once, and the result hand-off after AllowFinishNet. Item taps
	/// are read only while play is running.
	/// </summary>
	void Update()
	{
		if(bStartingConnect == true)				// 상대 여부 등록이 되었을 때.
		{
			// Ready is shown for the first 1.3 seconds; its pixelInset is reapplied every frame of
			// that window.
			if(startGame < 1.3f){					// Play Ready
				PlayReady.guiTexture.pixelInset = new Rect(-196*screenDX, -30*screenDY, 408*screenDX, 100*screenDY);
				startGame = startGame + Time.deltaTime;
			
			}else if(startGame >= 1.3f && startGame < 2.3f){			// Play Go and off ready
				PlayGo.enabled = true;
				PlayGo.guiTexture.pixelInset = new Rect(-175*screenDX, -35*screenDY, 380*screenDX, 115*screenDY);
				
				startGame = startGame + Time.deltaTime;					// count time for show texture
				
				// Setting PlayReady to null after hiding it makes this block run once; any later
				// access to PlayReady would need a null check.
				if(PlayReady != null){									// off ready
					PlayReady.enabled = false;
					PlayReady = null;
				}
			}else if(startGame >= 2.3f){			// off go				
				startGame = startGame + Time.deltaTime;					// count time for show texture
				
				if(PlayGo != null){
					PlayGo.enabled = false;
					PlayGo = null;
				}
				
				bPlayBGM = true;
				
				if(starting == false)				// 게임을 시작할 수 있는 상태면.
				{
					scriptMain.ProcNowStart();
						
					// Level 4 starts four juice buttons and level 5 starts three; other levels
					// have none.
					if(curGameLV == 4)				// 목적지 이동.
					{
						BtnJcy01.ProcNowStart();
						BtnJcy02.ProcNowStart();
						BtnJcy03.ProcNowStart();
						BtnJcy04.ProcNowStart();
					}else if(curGameLV == 5)
					{
						BtnJcy01.ProcNowStart();
						BtnJcy02.ProcNowStart();
						BtnJcy03.ProcNowStart();
					}
					
					GameObject.Find("Pan4_sel_1").GetComponent<Script_PLAY2_Pan2>().StopComboTime();
					GameObject.Find("Pan4_sel_2").GetComponent<Script_PLAY2_Pan2>().StopComboTime();
					GameObject.Find("Pan4_sel_3").GetComponent<Script_PLAY2_Pan2>().StopComboTime();
					GameObject.Find("Pan4_sel_4").GetComponent<Script_PLAY2_Pan2>().StopComboTime();

					connectNet.StartGame();
					
					NetComp.StartMsg();			// 손님 경쟁 시작.

					if(curGameLV == 7)
					{
						ResetMissionColor();
					}
				}

				// Clearing bStartingConnect ends the sequence, so the start block cannot run
				// twice.
				starting = true;
				bStartingConnect = false;
			}
		}
		// Draw GUI until end game

		if (starting == true)
		{
			startTime += Time.deltaTime;					// count time

			// Ticks once per timeDelay. Since the remainder is dropped when startTime is zeroed, a
			// long frame still counts as a single second.
			if(startTime >= timeDelay){						// if over what we want time.
				startTime = 0;
				timeGame--;
			}

			// Do animation in order until end the game.
			if(bEarnRibbonBox == true)
			{
				// The ribbon burst runs at 6 steps per second, so step 11 comes after about 1.83
				// seconds and the reward is then applied once. During the burst fIndexSprite is
				// not advanced, so the fever clock pauses.
				fRibbonEffTime += 6 * Time.deltaTime;
				statusRibbonEff = (int)fRibbonEffTime;
				if(statusRibbonEff > 10)
				{
					ApplyRibbonBox();
					bEarnRibbonBox = false;
				}
			}else{
				fIndexSprite += 6 * Time.deltaTime;
			}

			if(curGameLV == 7)		// 버틴다용
			{
				// The failed-match banner blinks on fMissionTimer at 15 per second and clears
				// after passing 12, about 0.8 seconds.
				if(bFailedMatch == true)
				{
					fMissionTimer += 15 * Time.deltaTime;
					
					if(fMissionTimer > 12)
					{
						fMissionTimer = 0;
						bFailedMatch = false;
					}
				}
				
				// Reveal after a reset: slot 0 advances at 12 per second, slot 1 starts once slot
				// 0 passes 2, and slot 2 once slot 1 passes 2, each capped at 4. SetMissionColor
				// uses these values as rMission frame indices 0 to 4, so the cap keeps them inside
				// the arrays.
				if(bFailMission == true)								// 미션 실패.
				{
					fTimeMissionFruit[0] += 12 * Time.deltaTime;
					if(fTimeMissionFruit[0] > 2)
					{
						fTimeMissionFruit[1] += 12 * Time.deltaTime;
						if(fTimeMissionFruit[1] > 2)
						{
							fTimeMissionFruit[2] += 12 * Time.deltaTime;
						}
					}
					
					if(fTimeMissionFruit[0] > 4)
					{
						fTimeMissionFruit[0] = 4;
					}
					if(fTimeMissionFruit[1] > 4)
					{
						fTimeMissionFruit[1] = 4;
					}
					if(fTimeMissionFruit[2] > 4)
					{
						fTimeMissionFruit[2] = 4;
					}
				}else if(bCompleteMission == true)
				{
					// Completion: the three slots advance at 8 per second from 1. Past 3.5 the
					// panel is hidden by marking typeMission[0] as -1, and past 4.2 a new mission
					// is rolled. fMissionCountComplete drives the bouncing count at 10 per second.
					fMissionTimer += 12 * Time.deltaTime;
					
					fTimeMissionFruit[0] += 8 * Time.deltaTime;
					fTimeMissionFruit[1] += 8 * Time.deltaTime;
					fTimeMissionFruit[2] += 8 * Time.deltaTime;
					fMissionCountComplete += 10 * Time.deltaTime;		// 카운트 애니메이션  Rect(0, 206, 80, 89)
					
					if(fTimeMissionFruit[0] > 4.2f)
					{
						ResetMissionColor();
					}else if(fTimeMissionFruit[0] > 3.5f)
					{
						typeMission[0] = -1;
					}
				}else{
					
					// Countdown that runs only while no reveal or completion is playing. It moves
					// from stage 0 to 1 after 5 seconds and to 2 after 10, resetting the dial
					// animation at each step.
					if(statusMissionTimer == 0)			// 처음에 카운트 다운 시작 시...
					{
						fMissionTimer += 1 * Time.deltaTime;
						fMissionTimerBg += 1.3f * Time.deltaTime;
						fMissionTimerSpin += 3f * Time.deltaTime;
						
						if(fMissionTimer > 5)
						{
							statusMissionTimer = 1;
							
							fMissionTimerBg = 0;
							fMissionTimerSpin = 0;
							sMissionTimer = "15 %";
						}
					}else if(statusMissionTimer == 1){		// 5초 카운트.
						fMissionTimer += 1 * Time.deltaTime;
						fMissionTimerBg += 1.3f * Time.deltaTime;
						fMissionTimerSpin += 3f * Time.deltaTime;
						
						if(fMissionTimer > 10)
						{
							statusMissionTimer = 2;
							
							fMissionTimerBg = 0;
							fMissionTimerSpin = 0;
							sMissionTimer = string.Empty;
						}
					}
				}
			}
		}else{
			
			// Plays the start cue once, before play begins, after AllowStartNet has set the flag.
			if(bStartingEffectSound == true)
			{
				Script_SoundManager.Instance.Effect_GameStartGo();		// 게임 시작 알림 효과음.-
				bStartingEffectSound = false;
			}
		}
		
		// Set once the Go banner hides; the music restarts at normal pitch and the flag clears so
		// it is not restarted every frame.
		if(bPlayBGM == true)
		{
			Script_SoundManager.Instance.ResetPitch();
			Script_SoundManager.Instance.PLay_BGM_GameplaySgl();
			bPlayBGM = false;
		}
		
		// 플레이 중지 했을 때 발생할 부분.
		if(endding == true)
		{
			// bTimeOver is set by SetTime at zero, so the music stops and the game-over sound
			// plays exactly once.
			if(bTimeOver == true)			// FOR COMPETITION
			{
				Script_SoundManager.Instance.StopPlayBGM();
				Script_SoundManager.Instance.Effect_GameOver();
				bTimeOver = false;
			}

			// The End banner shows for 1.5 seconds; afterwards it hides and the used-item report
			// and ComboPlus end call run once, guarded by bTimeBoard.
			if(endGame < 1.5f){					// Play Ready
				PlayEnd.guiTexture.pixelInset = new Rect(-202*screenDX, -90*screenDY, 438*screenDX, 326*screenDY);
				endGame = endGame + Time.deltaTime;
				
			}else{									// Play Go and off ready
				PlayEnd.enabled = false;				
				
				if(bTimeBoard == false)				// 여러번 호출 방지.
				{
					ArrangeUsedItem();
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().EndGame();
					bTimeBoard = true;				// 존재하신다.
				}
			}
		}else{
			// Runs every frame until the round ends, including before play starts while timeGame
			// is still 60.
			SetTime();			// 미션게임이 아닐 때만 작동.
		}

		// Set by AllowFinishNet; closes popups, shows a tip and asks the network manager for the
		// final score, once.
		if(bResultPage == true)							// 네트워크 완전 끝났을 때.
		{
			GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PopupOff();
			GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupGameTip(2, 20);

			connectNet.FinishGameScore();

			bResultPage = false;
		}

		if(starting == false)
			return;

		// UI 아이템이 클릭 시 발생할 이벤트 부분.
		if(	objItem[0].guiTexture.HitTest(Input.mousePosition) == true && Input.GetMouseButtonDown(0) && equipItemCnt[0] != 0){
			Script_SoundManager.Instance.Effect_MenuBtn();			// 이펙트 버튼클릭
			UseItemAt(0);
		}
		if(	objItem[1].guiTexture.HitTest(Input.mousePosition) == true && Input.GetMouseButtonDown(0) && equipItemCnt[1] != 0){
			Script_SoundManager.Instance.Effect_MenuBtn();			// 이펙트 버튼클릭
			UseItemAt(1);
		}
	}
	#endregion

	/// <summary>
	/// Called once matchmaking allows the round to begin. It starts the Ready/Go sequence in
	/// Update, fixes the player count at 2 and closes the start view. For levels 4 and 5 it
	/// activates the four juice buttons, passing the level; for other levels it deactivates them.
	/// It does nothing once play has started.
	/// </summary>
	public void AllowStartNet()
	{
		if(starting == false)
		{
			bStartingConnect = true;
			bStartingEffectSound = true;				// 색다른 설정 효과.
			PlayReady.enabled = true;

			// 몹의 수 변경. (2player)
			gameManager.instance._CountNetPlayer = 2;
			
			GameObject.Find("NetViewGameReward").GetComponent<Script_NetStartView>().PopOnView(false);
			
			if(curGameLV == 4)				// 목적지 이동.
			{
				transform.FindChild("JuiceBtn01").gameObject.SetActive(true);
				transform.FindChild("JuiceBtn02").gameObject.SetActive(true);
				transform.FindChild("JuiceBtn03").gameObject.SetActive(true);
				transform.FindChild("JuiceBtn04").gameObject.SetActive(true);
				BtnJcy01.SetJuiceButton(true, 1, 4);
				BtnJcy02.SetJuiceButton(true, 2, 4);
				BtnJcy03.SetJuiceButton(true, 3, 4);
				BtnJcy04.SetJuiceButton(true, 4, 4);
			}else if(curGameLV == 5)
			{
				transform.FindChild("JuiceBtn01").gameObject.SetActive(true);
				transform.FindChild("JuiceBtn02").gameObject.SetActive(true);
				transform.FindChild("JuiceBtn03").gameObject.SetActive(true);
				transform.FindChild("JuiceBtn04").gameObject.SetActive(true);
				BtnJcy01.SetJuiceButton(true, 1, 5);
				BtnJcy02.SetJuiceButton(true, 2, 5);
				BtnJcy03.SetJuiceButton(true, 3, 5);
				BtnJcy04.SetJuiceButton(true, 4, 5);
			}else{
				transform.FindChild("JuiceBtn01").gameObject.SetActive(false);
				transform.FindChild("JuiceBtn02").gameObject.SetActive(false);
				transform.FindChild("JuiceBtn03").gameObject.SetActive(false);
				transform.FindChild("JuiceBtn04").gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Marks the round as finished on the network side; Update does the hand-off on its next frame.
	/// </summary>
	public void AllowFinishNet()
	{
		bResultPage = true;
	}

	/// <summary>
	/// Stores the player's own fruit and guest scores for ShowScoreGamers; a pineapple flag of 1
	/// makes the main script apply a pine attack.
	/// </summary>
	public void RecieveGamerScore(int nMyFScore, int nMyGScore, int nGamerFScore, int nGamerGScore, int nOnPineApple)			// 게이머 점수.
	{
		scoreFruitMems = nMyFScore;
		scoreGuestMems = nMyGScore;

		if(nOnPineApple == 1)
		{
			scriptMain.RecievePineAttack();
		}
	}
	/// <summary>
	/// Updates the two displayed scores without any attack check.
	/// </summary>
	public void RecieveGamerCount(int nMyFScore, int nMyGScore)
	{
		scoreFruitMems = nMyFScore;
		scoreGuestMems = nMyGScore;
	}

	/// <summary>
	/// Draws both scores digit by digit from right to left, 28 reference pixels apart, using an
	/// 11-cell number strip. For example 345 puts 5 at x 199, 4 at 171 and 3 at 143. A score of 0
	/// never enters the loop, so nothing is drawn.
	/// </summary>
	private void ShowScoreGamers()
	{
		int divScore = scoreFruitMems;
		int divNum = divScore % 10;
		int cntDiv = 0;

		while(divScore != 0)
		{
			Graphics.DrawTexture(new Rect((199-(cntDiv*28))*screenDX, 13*screenDY, 30*screenDX, 35*screenDY), txNumberItem, new Rect(divNum/11.0f, 0, 0.09090909f, 1), 0, 0, 0, 0);

			divScore = divScore / 10;
			divNum = divScore % 10;
			cntDiv++;
		}

		divScore = scoreGuestMems;
		divNum = divScore % 10;
		cntDiv = 0;
		
		while(divScore != 0)
		{
			Graphics.DrawTexture(new Rect((329-(cntDiv*28))*screenDX, 13*screenDY, 30*screenDX, 35*screenDY), txNumberItem, new Rect(divNum/11.0f, 0, 0.09090909f, 1), 0, 0, 0, 0);
			
			divScore = divScore / 10;
			divNum = divScore % 10;
			cntDiv++;
		}
	}

	/// <summary>
	/// Draws the seconds left from the 11-cell time strip, where digit d uses the cell starting at
	/// d/11. Values under 10 draw only the ones digit at x 720; for 45 the 4 goes at x 692 and the
	/// 5 at x 720. Negative values draw nothing.
	/// </summary>
	private void DrawTime()		// 60초  ~ 0
	{
		if(timeGame < 0)
			return;

		int geNum = timeGame % 10;
		int hapNum = timeGame / 10;

		if(hapNum == 0)
		{
			Graphics.DrawTexture(new Rect(720*screenDX, 10*screenDY, 28*screenDX, 40*screenDY), txTime, new Rect(geNum/11.0f, 0, 0.09090909f, 1), 0, 0, 0, 0);
			return;	
		}
		
		Graphics.DrawTexture(new Rect(692*screenDX, 10*screenDY, 28*screenDX, 40*screenDY), txTime, new Rect(hapNum/11.0f, 0, 0.09090909f, 1), 0, 0, 0, 0);		// Ten
		Graphics.DrawTexture(new Rect(720*screenDX, 10*screenDY, 28*screenDX, 40*screenDY), txTime, new Rect(geNum/11.0f, 0, 0.09090909f, 1), 0, 0, 0, 0);
		
	}

	/// <summary>
	/// Converts the remaining seconds into UI and scheduled events. It shrinks the gauge, fires
	/// competition hooks at fixed seconds, shakes the clock in the last seconds, ends the round at
	/// zero, and rolls the bomb, ribbon-box and alarm events. Because it runs every frame, each
	/// timeGame-based check is met on every frame of that second unless a flag or stored second
	/// stops the repeat.
	/// </summary>
	private void SetTime()
	{
		// 게이지 설정.
		float decWidth = (180f / Time_GameMode) * (Time_GameMode - timeGame);
		TimeGauge.pixelInset = new Rect((117+decWidth)*screenDX, 268*screenDY, (175-decWidth)*screenDX, 38*screenDY);
		
		switch(timeGame)						// 초..
		{
		case 55:						// 너 지금 대적 시작이다.
			NetComp.StartCompetition();
			break;
		case 40:						// 30초부터 10초간 파인애플을 뽑게 될 수도 있다.
			NetComp.SetPineAttackCheck(true);
			break;
		case 38:						// 끝.
			NetComp.SetPineAttackCheck(false);
			break;
		case 10:						// 30초부터 10초간 파인애플을 뽑게 될 수도 있다.
			NetComp.SetPineAttackCheck(true);
			break;
		case 8:						// 끝.
			NetComp.SetPineAttackCheck(false);
			break;
		default:
			break;
		}
		
		// 시간.
		if(timeGame < 10 && timeGame > 0)				// 10초에서 0 사이에는 설정이 가능함. (추가 사운드 나도록.)
		{
			if(bTimeClose == false)
			{
				Script_SoundManager.Instance.StopPlayBGM();
				Script_SoundManager.Instance.Effect_TimeClose();			// 효과음.
				bTimeClose = true;
			}

			int nVibeX = UnityEngine.Random.Range(-1 * (10-timeGame), (10-timeGame));
			TimeIcon.pixelInset = new Rect((281+nVibeX)*screenDX, (250+nVibeX/5)*screenDY, 63*screenDX, 68*screenDY);
		}
		
		// The round ends here: the main script and juice buttons get the time-over call, starting
		// and endding switch so SetTime stops running, and the End banner is enabled for Update's
		// end sequence.
		if(timeGame == 0)			// Time 0
		{
			bTimeOver = true;			// Flag for playing effect TimeUp sound...
			
			SendTimeOver();			// 손님 이탈 처리.
			
			endding = true;
			starting = false;
			PlayEnd.enabled = true;
			TimeIcon.pixelInset = new Rect(281*screenDX, 250*screenDY, 63*screenDX, 68*screenDY);
		}

		// 피버타임 이벤트 장착.
		if(Time_GameMode - timeGame > 15 && (Time_GameMode - 15 - timeGame) % 5 == 0 && curGameLV != 7)
		{
			if(bFruitBombMode == false && timeGame != nBombCheckTime)			// 폭탄 event 발생하지 않았을 때에만
			{
				nBombCheckTime = timeGame;
				int percent = UnityEngine.Random.Range(0, 100);			// 연달아 터져서는 안 된다.
				
				if(percent < 15)
				{
					int nKind = UnityEngine.Random.Range(1, 4);

					// With the bomb character, the icon animation in OnGUI releases the character
					// bomb later and the main script's BombOn gets false for its last argument;
					// otherwise true.
					if(bCharForFruitBomb == true)
					{
						bStartBombForChar = true;
						scriptMain.BombOn(nKind, 3, 15, false);
					}else{
						scriptMain.BombOn(nKind, 3, 15, true);
					}
					
					bFruitBombMode = true;
				}
			}
		}
		
		// RIBBON BOX EVENT
		if(Time_GameMode - timeGame > 29 && (Time_GameMode - 30 - timeGame) % 4 == 0 && curGameLV != 7)
		{
			if(bRibbonBoxMode == false)			// 폭탄 event 발생하지 않았을 때에만
			{
				int percent = UnityEngine.Random.Range(0, 100);			// 연달아 터져서는 안 된다.
				
				if(percent < 30)
				{
					int nKind = UnityEngine.Random.Range(1, 4);
					scriptMain.BirthRibonBox(nKind, 3, 1, 13);		// slow
				}else{
					int nKind = UnityEngine.Random.Range(1, 4);
					scriptMain.BirthRibonBox(nKind, 3, 1, 15);		// middle
				}
				
				bRibbonBoxMode = true;
			}
		}
		
		// 이벤트 발생 시간을 설정.
		if(Time_GameMode - timeGame > 10 && (Time_GameMode - 10 - timeGame) % 10 == 0)
		{
			if(nFruitBombRestTime - timeGame > 5)			// 터진지 석 달 열흘간 짱박혀보자.
			{
				TestEventAlarm(bIsEvent);
			}
			
			if(bIsEvent == false)
			{
				bIsEvent = true;
			}
		}else{
			bIsEvent = false;
		}
	}

	/// <summary>
	/// Returns the seconds left so a pause screen can keep them.
	/// </summary>
	public int GetPauseTime()				// 게임 정지.
	{
		return timeGame;
	}
	/// <summary>
	/// Restores the seconds left and clears both popup flags so the pause button and item taps work
	/// again.
	/// </summary>
	public void SetPauseTime(int nTime)		// 게임 시작.
	{
		timeGame = nTime;
		gameManager.instance._isPauseGameForQuit = false;
		gameManager.instance._nowOnPopup = false;
	}

	#region FUNCTION FOR FEVER TIME
	/// <summary>
	/// Draws the fever banner and checks for its end. Status 1 shows only the animated title for
	/// the type that will start. Status 2 adds the background and, before any extension, the
	/// character bonus icon. When fIndexSprite passes fBurnTimeFull, the first pass with an
	/// own-character bonus extends the fever once; the next pass ends it, restoring the colours,
	/// background and flame, and raising the juice buttons after a quick fever.
	/// </summary>
	private void SetBurnTime()
	{
		int typeFrame = 0;
		if(statusFever == 0)			// Charging..
		{
		}else if(statusFever == 1)		// ready IT'll be start.. then fill gauge
		{
			// Show Animation..
			typeFrame = (int)fIndexSprite%3;
			if(typeFever == 1)			// BURN DOUBLE
			{
				Graphics.DrawTexture(new Rect(382*screenDX, 23*screenDY, 182*screenDX, 56*screenDY), txFeverBurnDoubleText, new Rect(0, typeFrame/3.0f, 1, 1/3.0f), 0, 0, 0, 0);
			}else{
				Graphics.DrawTexture(new Rect(382*screenDX, 23*screenDY, 182*screenDX, 56*screenDY), txFeverBurnQuickText, new Rect(0, typeFrame/3.0f, 1, 1/3.0f), 0, 0, 0, 0);
			}
		}else{							// Start!! ^o^
			typeFrame = (int)fIndexSprite%3;
			if(typeFever == 1)			// BURN DOUBLE
			{
				Graphics.DrawTexture(new Rect(365*screenDX, -10*screenDY, 224*screenDX, 113*screenDY), txFeverBurnDouble, new Rect(0, typeFrame/3.0f, 1, 1/3.0f), 0, 0, 0, 0);
				Graphics.DrawTexture(new Rect(382*screenDX, 23*screenDY, 182*screenDX, 56*screenDY), txFeverBurnDoubleText, new Rect(0, typeFrame/3.0f, 1, 1/3.0f), 0, 0, 0, 0);

				if(txCharIcon != null && burnStepForChar == 0)			// show additional burn plus
				{
					Graphics.DrawTexture(new Rect(440*screenDX, 61*screenDY, 60*screenDX, 60*screenDY), txCharIconBg);
					Graphics.DrawTexture(new Rect(440*screenDX, 61*screenDY, 60*screenDX, 60*screenDY), txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0);
				}
			}else{
				Graphics.DrawTexture(new Rect(365*screenDX, -10*screenDY, 224*screenDX, 113*screenDY), txFeverBurnQuick, new Rect(0, typeFrame/3.0f, 1, 1/3.0f), 0, 0, 0, 0);
				Graphics.DrawTexture(new Rect(382*screenDX, 23*screenDY, 182*screenDX, 56*screenDY), txFeverBurnQuickText, new Rect(0, typeFrame/3.0f, 1, 1/3.0f), 0, 0, 0, 0);
				
				if(txCharIcon != null && burnStepForChar == 0)
				{
					Graphics.DrawTexture(new Rect(440*screenDX, 61*screenDY, 60*screenDX, 60*screenDY), txCharIconBg);
					Graphics.DrawTexture(new Rect(440*screenDX, 61*screenDY, 60*screenDX, 60*screenDY), txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0);
				}
			}
			
			if(fIndexSprite > fBurnTimeFull)
			{
				if(bShowIcon[0] == true && burnStepForChar == 0)
				{
					burnStepForChar = 1;
					fBurnTimeFull += fAddBurnTimeForChar;
				}else{
					GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SetBurnningMode(false);
					GameObject.Find("Camera_BACK").camera.backgroundColor = new Color(0.3098039f,0.28235295f,0.7921569f);
					
					scriptMain.StopBurnTime();				// 점수 2배 끝.
					
					// 배경 색상 변경.
					Texture textureBaked = (Texture)Resources.Load("Common/BG_palygame_04");
					GameObject.Find("Background").renderer.material.SetTexture("_MainTex", textureBaked);
					
					GameObject.Find("BurnFlame").GetComponent<Script_BurnFlame>().SetFlameOn(false, 0);

					if(typeFever == 2)
					{
						GameObject objChange = transform.FindChild("JuiceBtn01").gameObject;
						Vector3 newPos = new Vector3(0.0f, -0.05f, 0.0f);
						iTween.MoveTo(objChange, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 0.5f));
						GameObject objChange2 = transform.FindChild("JuiceBtn02").gameObject;
						iTween.MoveTo(objChange2, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 0.5f));
						GameObject objChange3 = transform.FindChild("JuiceBtn03").gameObject;
						iTween.MoveTo(objChange3, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 0.5f));
						GameObject objChange4 = transform.FindChild("JuiceBtn04").gameObject;
						iTween.MoveTo(objChange4, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 0.5f));
					}
					
					// Returning these to their defaults lets FillGaugeFever pick a new type on its
					// next call.
					burnStepForChar = 0;
					fBurnTimeFull = 30f;
					typeFever = 0;
					statusFever = 0;
				}
			}
		}
	}
	#endregion
	/// <summary>
	/// Adds charge to the fever gauge; a type of 0 is ignored. The first charge picks the fever
	/// kind at random, 1 or 2, except that levels 2 and 6 always use 1, and shows its title. At 10
	/// or more, unless a fever is already running, it starts the fever: counter and gauge reset,
	/// background and camera colour change, and the main script and flame start. Double on level 3
	/// lasts 9 units (1.5 seconds) longer, and quick drops the juice buttons over 2 seconds.
	/// </summary>
	public void FillGaugeFever(int type)
	{
		if(type == 0)
		{
			return;
		}

		nGaugeFeverItem += type;

		if(typeFever == 0)
		{
			typeFever = UnityEngine.Random.Range(1, 3);
			if(curGameLV == 2 || curGameLV == 6)
			{
				typeFever = 1;
			}
			statusFever = 1;
		}
		// The statusFever check keeps a running fever from being restarted; a charge during fever
		// only adds to nGaugeFeverItem.
		if(nGaugeFeverItem >= 10 && statusFever != 2)
		{
			fIndexSprite = 0;
			statusFever = 2;
			nGaugeFeverItem = 0;				// 다시 초기화.

			// 배경 색상 변경.
			Texture textureBaked = (Texture)Resources.Load("Common/BG_palygame_06");
			GameObject.Find("Background").renderer.material.SetTexture("_MainTex", textureBaked);
			
			// 레벨 43 색상 설정.
			GameObject.Find("Camera_BACK").camera.backgroundColor = new Color(0.1058824f, 0.10980392f, 0.2627451f);
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SetBurnningMode(true);

			if(typeFever == 1)
			{
				if(curGameLV == 3)
				{
					fBurnTimeFull += 9f;
				}

				scriptMain.StartBurnTime(1);
				GameObject.Find("BurnFlame").GetComponent<Script_BurnFlame>().SetFlameOn(true, 0);
			}else if(typeFever == 2)
			{
				scriptMain.StartBurnTime(2);
				GameObject.Find("BurnFlame").GetComponent<Script_BurnFlame>().SetFlameOn(true, 0);

				GameObject objChange = transform.FindChild("JuiceBtn01").gameObject;
				Vector3 newPos = new Vector3(0.0f, -1.0f, 0.0f);
				iTween.MoveTo(objChange, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 2.0f));
				GameObject objChange2 = transform.FindChild("JuiceBtn02").gameObject;
				iTween.MoveTo(objChange2, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 2.0f));
				GameObject objChange3 = transform.FindChild("JuiceBtn03").gameObject;
				iTween.MoveTo(objChange3, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 2.0f));
				GameObject objChange4 = transform.FindChild("JuiceBtn04").gameObject;
				iTween.MoveTo(objChange4, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 2.0f));
			}
		}
	}
	/// <summary>
	/// Clears a charging or announced fever but leaves a running one alone.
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
	#region FUNCTION MISSION GAME
	/// <summary>
	/// Draws the level 7 mission panel. During the reveal each slot grows through the rMission
	/// frames driven by fTimeMissionFruit. After that the three target fruits are shown with
	/// matched or unmatched columns and the countdown dial, or the success animation while
	/// completing. The blinking fail label is drawn on top. A typeMission[0] of -1 hides
	/// everything.
	/// </summary>
	private void SetMissionColor()
	{
		if(typeMission[0] == -1)
		{
			return;
		}

		if(bFailMission == true)
		{

			// Show first textures..
			int type;
			
			// Casting truncates toward zero, so the panel is only drawn shifted up when the value
			// is -1 or lower, which happens right after a reset.
			type = (int)fTimeMissionFruit[0];
			if(type < 0)
			{
				Graphics.DrawTexture(new Rect(0*screenDX, -50*screenDY, 269*screenDX, 91*screenDY), txBgMission);
			}else{
				Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, 269*screenDX, 91*screenDY), txBgMission);
			}
			
			if(fTimeMissionFruit[0] > 0)
			{
				Graphics.DrawTexture(rMission1[type], txMissionColor, new Rect(0, typeMission[0]/3.0f, 0.25f, 0.33333334f), 0, 0, 0, 0);
			}
			if(fTimeMissionFruit[1] > 0)
			{
				type = (int)fTimeMissionFruit[1];
				Graphics.DrawTexture(rMission2[type], txMissionColor, new Rect(0, typeMission[1]/3.0f, 0.25f, 0.33333334f), 0, 0, 0, 0);
			}
			if(fTimeMissionFruit[2] > 0)
			{
				type = (int)fTimeMissionFruit[2];
				Graphics.DrawTexture(rMission3[type], txMissionColor, new Rect(0, typeMission[2]/3.0f, 0.25f, 0.33333334f), 0, 0, 0, 0);
			}

			// type holds the frame of the last slot drawn, so the reveal ends once that slot's
			// frame passes 3, which normally means slot 3 has reached 4.
			if(type > 3)
			{
				bFailMission = false;				// 보여주기 끝났음.
			}
		}else{

			Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, 269*screenDX, 91*screenDY), txBgMission);

			// Mission 으로 Draw..
			if(bCompleteMission == true)
			{
				int type = (int)fTimeMissionFruit[0];
				Graphics.DrawTexture(rMission1[4], txMissionColor, new Rect(type/4.0f, typeMission[0]/3.0f, 0.25f, 0.33333334f), 0, 0, 0, 0);
				type = (int)fTimeMissionFruit[1];
				Graphics.DrawTexture(rMission2[4], txMissionColor, new Rect(type/4.0f, typeMission[1]/3.0f, 0.25f, 0.33333334f), 0, 0, 0, 0);
				type = (int)fTimeMissionFruit[2];
				Graphics.DrawTexture(rMission3[4], txMissionColor, new Rect(type/4.0f, typeMission[2]/3.0f, 0.25f, 0.33333334f), 0, 0, 0, 0);
		
				// Success label blink: fMissionTimer runs at 12 per second here, so the three
				// frames change four times a second.
				type = (int)fMissionTimer%3;
				Graphics.DrawTexture(new Rect(1*screenDX, 98*screenDY, 235*screenDX, 26*screenDY), txMissionComplete, new Rect(0, type/3.0f, 1, 1/3.0f), 0, 0, 0, 0);
			}else{
				
				Graphics.DrawTexture(rMission1[4], txMissionColor, new Rect(typeCompleteMission[0]/4.0f, typeMission[0]/3.0f, 0.25f, 0.33333334f), 0, 0, 0, 0);
				Graphics.DrawTexture(rMission2[4], txMissionColor, new Rect(typeCompleteMission[1]/4.0f, typeMission[1]/3.0f, 0.25f, 0.33333334f), 0, 0, 0, 0);
				Graphics.DrawTexture(rMission3[4], txMissionColor, new Rect(typeCompleteMission[2]/4.0f, typeMission[2]/3.0f, 0.25f, 0.33333334f), 0, 0, 0, 0);
				
				if(statusMissionTimer != 2)						// When 5 count over
				{
					Graphics.DrawTexture(new Rect(0*screenDX, 96*screenDY, 154*screenDX, 154*screenDY), txBgMissionTimer);
					// Background dial frame 1 to 7 at 1.3 frames per second, held at 7; it is
					// reset at each stage change.
					int cntAnim = (int)(1+fMissionTimerBg);	
					if(cntAnim > 7)
					{
						cntAnim = 7;
					}
					Graphics.DrawTexture(new Rect(10*screenDX, 100*screenDY, 80*screenDX, 80*screenDY), txMissionTimer, new Rect(cntAnim/8.0f, 2/3.0f, 0.125f, 0.33333334f), 0, 0, 0, 0);
					
					// Spinner frame from a 8 by 3 grid at 3 frames per second: for example 10
					// gives column 2 of row 1.
					int spin_Y = (int)(fMissionTimerSpin/8);
					int spin_X = (int)fMissionTimerSpin%8;
					Graphics.DrawTexture(new Rect(10*screenDX, 100*screenDY, 80*screenDX, 80*screenDY), txMissionTimer, new Rect(spin_X/8.0f, spin_Y/3.0f, 0.125f, 0.33333334f), 0, 0, 0, 0);
					GUI.skin = btnPause;
					GUI.Label(new Rect(20*screenDX, 126*screenDY, 60*screenDX, 34*screenDY), sMissionTimer);
				}
			}
		}

		// Failed match..
		if(bFailedMatch == true)
		{
			int type = (int)fMissionTimer%3;
			Graphics.DrawTexture(new Rect(100*screenDX, 98*screenDY, 89*screenDX, 26*screenDY), txMissionFailed, new Rect(0, type/3.0f, 1, 1/3.0f), 0, 0, 0, 0);
		}
	}
	/// <summary>
	/// Draws the completed-mission count as two digits from a 10-cell strip, the tens 36 reference
	/// pixels left of the ones. For example 12 shows 1 and 2. While a completion plays, the digits
	/// bounce through rCompleteCount frames 0 to 5; otherwise they rest on frame 5.
	/// </summary>
	private void DrawCompleteMatch()
	{
		Graphics.DrawTexture(new Rect(0*screenDX, 190*screenDY, 154*screenDX, 88*screenDY), txBgMissionTimer);

		int Ehap = cntTotalCompleteMatch/10 ;
		int Egeup = cntTotalCompleteMatch%10;

		if(bCompleteMission == true)
		{
			int anim = (int)fMissionCountComplete%6;
			
			// Draw Count on Top in right
			Graphics.DrawTexture(rCompleteCount[anim], txMissionNumber, new Rect(Egeup/10.0f , 0, 0.1f, 1), 0, 0, 0, 0);		// Ten
			Graphics.DrawTexture(new Rect(rCompleteCount[anim].x - 36*screenDX, rCompleteCount[anim].y, rCompleteCount[anim].width, rCompleteCount[anim].height), txMissionNumber, new Rect(Ehap/10.0f, 0, 0.1f, 1), 0, 0, 0, 0);
		}else{
			Graphics.DrawTexture(rCompleteCount[5], txMissionNumber, new Rect(Egeup/10.0f , 0, 0.1f, 1), 0, 0, 0, 0);		// Ten
			Graphics.DrawTexture(new Rect(rCompleteCount[5].x - 36*screenDX, rCompleteCount[5].y, rCompleteCount[5].width, rCompleteCount[5].height), txMissionNumber, new Rect(Ehap/10.0f, 0, 0.1f, 1), 0, 0, 0, 0);
		}
		
	}
	/// <summary>
	/// Checks a matched fruit colour against the next mission slot. A hit marks the slot, reports
	/// the slot and countdown stage to ComboPlus, and advances the slot; the third hit reports
	/// success, bumps the total, resets the countdown and starts the completion animation from 1. A
	/// miss plays the error sound, starts the fail label, reports how many were matched and rolls a
	/// new mission.
	/// </summary>
	public void CheckMissionColor(int matchColor)					// 색상과 같을 때...
	{
		if(typeMission[cntCompleteMission] == matchColor)				// 무슨 일이냐 !! 다른데이.
		{
			Script_SoundManager.Instance.Effect_CompFruits();
			
			typeCompleteMission[cntCompleteMission] = 1;				// 성공 체크
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().MatchColorMission(cntCompleteMission, statusMissionTimer);
			cntCompleteMission++;
			bFailedMatch = false;
			
			if(cntCompleteMission == 3)
			{
				// 점수 120 + 110 + 100   + 8 * (cntCompelete-12)		// 921 기준일 때.
				GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().SuccessMission(statusMissionTimer);
				
				cntTotalCompleteMatch++;				// 완벽하게 갖췄을 때 횟수가 증가한다.
				fMissionCountComplete = 0;
				cntCompleteMission = 0;
				statusMissionTimer = 0;
				fMissionTimer = 0;
				// Starting at 1 rather than -1 skips the reveal frames, so completion begins on
				// sprite column 1.
				fTimeMissionFruit[0] = 1;				// 하단 UI에서만 Visible
				fTimeMissionFruit[1] = 1;
				fTimeMissionFruit[2] = 1;
				bCompleteMission = true;
				Script_SoundManager.Instance.Effect_RenewRecord();
			}
		}else{
			Script_SoundManager.Instance.Effect_ServBad(0);
			
			bFailedMatch = true;					// 실패체크..
			fMissionTimer = 0;						// 색상 실패 안내 초기화.
			GameObject.Find("ComboPlus").GetComponent<Script_ComboPlus_Net>().MissMatchMission(cntCompleteMission);
			cntCompleteMission = 0;
			ResetMissionColor();
		}
	}
	/// <summary>
	/// Rolls a new mission as three distinct colours from 0 to 2, re-drawing until each differs
	/// from the earlier ones, so the result is always an ordering of all three. It then clears the
	/// matches, resets the countdown to stage 0 with "30 %", and sets every slot to -1 with
	/// bFailMission so Update plays the reveal before the countdown resumes.
	/// </summary>
	private void ResetMissionColor()
	{	
		for(int i = 0; i < 3; i++)
		{
			int nType = UnityEngine.Random.Range(0, 3);
			
			if(i == 0)
			{
				typeMission[i] = nType;
			}else if(i == 1){
				while(nType == typeMission[i-1])
				{
					nType = UnityEngine.Random.Range(0, 3);
				}
				typeMission[i] = nType;
			}else{
				while(nType == typeMission[i-1] || nType == typeMission[i-2])
				{
					nType = UnityEngine.Random.Range(0, 3);
				}
				typeMission[i] = nType;
			}
		}
		
		
		bCompleteMission = false;
		sMissionTimer = "30 %";					// 시간제한이 아닌 퍼센티지로.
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
	#endregion
	/// <summary>
	/// Builds level 7 layout rects scaled to the screen. Each mission slot has five frames, from a
	/// large pop through smaller overshoots to the resting frame 4, with slots 88 reference pixels
	/// apart. The count has six bounce frames ending at rest frame 5. All slots start hidden at -1.
	/// </summary>
	private void SetRectMission()
	{
		rMission1 = new Rect[5];
		rMission1[0] = new Rect(-8*screenDX, -9*screenDY, 114*screenDX, 109*screenDY);
		rMission1[1] = new Rect(1*screenDX, 1*screenDY, 96*screenDX, 88*screenDY);
		rMission1[2] = new Rect(6*screenDX, 4*screenDY, 86*screenDX, 82*screenDY);
		rMission1[3] = new Rect(4*screenDX, 2*screenDY, 90*screenDX, 86*screenDY);
		rMission1[4] = new Rect(5*screenDX, 3*screenDY, 88*screenDX, 84*screenDY);
		
		rMission2 = new Rect[5];
		rMission2[0] = new Rect(80*screenDX, -9*screenDY, 114*screenDX, 109*screenDY);
		rMission2[1] = new Rect(89*screenDX, 1*screenDY, 96*screenDX, 88*screenDY);
		rMission2[2] = new Rect(94*screenDX, 4*screenDY, 86*screenDX, 82*screenDY);
		rMission2[3] = new Rect(92*screenDX, 2*screenDY, 90*screenDX, 86*screenDY);
		rMission2[4] = new Rect(93*screenDX, 3*screenDY, 88*screenDX, 84*screenDY);
		
		rMission3 = new Rect[5];
		rMission3[0] = new Rect(168*screenDX, -9*screenDY, 114*screenDX, 109*screenDY);
		rMission3[1] = new Rect(177*screenDX, 1*screenDY, 96*screenDX, 88*screenDY);
		rMission3[2] = new Rect(182*screenDX, 4*screenDY, 86*screenDX, 82*screenDY);
		rMission3[3] = new Rect(180*screenDX, 2*screenDY, 90*screenDX, 86*screenDY);
		rMission3[4] = new Rect(181*screenDX, 3*screenDY, 88*screenDX, 84*screenDY);
		
		// 완료 카운트
		rCompleteCount = new Rect[6];
		rCompleteCount[0] = new Rect(46*screenDX, 206*screenDY, 36*screenDX, 54*screenDY);
		rCompleteCount[1] = new Rect(46*screenDX, 214*screenDY, 36*screenDX, 40*screenDY);
		rCompleteCount[2] = new Rect(46*screenDX, 209*screenDY, 36*screenDX, 50*screenDY);
		rCompleteCount[3] = new Rect(46*screenDX, 212*screenDY, 36*screenDX, 43*screenDY);
		rCompleteCount[4] = new Rect(46*screenDX, 210*screenDY, 36*screenDX, 47*screenDY);
		rCompleteCount[5] = new Rect(46*screenDX, 211*screenDY, 36*screenDX, 45*screenDY);
		
		fTimeMissionFruit[0] = -1;
		fTimeMissionFruit[1] = -1;
		fTimeMissionFruit[2] = -1;
	}

	// 4번의 보호막을 수행한 주스 버튼 리셋.
	public void RestoreJuiceBtn(int pressedType)
	{
		// Restores the juice buttons other than the one just pressed; 0 restores all four and
		// clears the selection. Levels 2, 6 and 7 have no juice buttons and are skipped.
		if(curGameLV != 2 && curGameLV != 6 && curGameLV != 7)
		{
			if(pressedType == 0)
			{
				pressedJcyColor = 0;
				BtnJcy01.RestorePositionOtherBtn();
				BtnJcy02.RestorePositionOtherBtn();
				BtnJcy03.RestorePositionOtherBtn();
				BtnJcy04.RestorePositionOtherBtn();
			}else if(pressedType == 1)
			{
				BtnJcy02.RestorePositionOtherBtn();
				BtnJcy03.RestorePositionOtherBtn();
				BtnJcy04.RestorePositionOtherBtn();
			}else if(pressedType == 2){
				BtnJcy01.RestorePositionOtherBtn();
				BtnJcy03.RestorePositionOtherBtn();
				BtnJcy04.RestorePositionOtherBtn();
			}else if(pressedType == 3){
				BtnJcy04.RestorePositionOtherBtn();
				BtnJcy02.RestorePositionOtherBtn();
				BtnJcy01.RestorePositionOtherBtn();
			}else if(pressedType == 4){
				BtnJcy02.RestorePositionOtherBtn();
				BtnJcy03.RestorePositionOtherBtn();
				BtnJcy01.RestorePositionOtherBtn();
			}
		}
	}
	/// <summary>
	/// Sets the juice selection used by the serve button; 0 clears it.
	/// </summary>
	public void FillJuiceColor(int nColor)			// 채운다.
	{
		pressedJcyColor = nColor;
	}
	/// <summary>
	/// Tells the main script, and on levels with juice buttons each button, that time ran out.
	/// </summary>
	private void SendTimeOver()			// 게임 시간 종료시 캐릭터 원상복귀.
	{
		scriptMain.ProcTimeOver();
		
		if(curGameLV != 2 && curGameLV != 6 && curGameLV != 7)			// 목적지 이동.
		{
			BtnJcy01.ProcTimeOver();
			BtnJcy02.ProcTimeOver();
			BtnJcy03.ProcTimeOver();
			BtnJcy04.ProcTimeOver();
		}
	}

	#region FUNCTION FOR ITEM
	/// <summary>
	/// Draws an equipped item's icon and its remaining count, right-aligned from x + 70 in 18-pixel
	/// steps from the 11-cell number strip. For example 12 draws 2 at +70 and 1 at +52. A count of
	/// 0 draws a single 0 cell, and unequipped slots draw nothing.
	/// </summary>
	void DisplayEquipItemCount(int nloc, int cntItem)							// 장착 아이템 그리기.
	{
		if(equipItems[nloc]._bEquip == false)								// 미장착 번호시 그리지 않는다.
			return;

		Graphics.DrawTexture(rectItem[nloc], txItemSet, new Rect(uvItem[nloc].x, uvItem[nloc].y, 0.33333334f, 0.25f), 0, 0, 0, 0);

		int geup = cntItem%10;
		int hap = cntItem;
		int cntDivNum = 0;
		
		if(hap == 0)
		{
			Graphics.DrawTexture(new Rect(rectItem[nloc].x + 70*screenDX, rectItem[nloc].y, 18*screenDX, 23*screenDY), txNumberItem, new Rect(0, 0, 0.09090909f, 1), 0, 0, 0, 0);
			return;
		}
		
		while(hap != 0)
		{
			Graphics.DrawTexture(new Rect(rectItem[nloc].x+(70-cntDivNum*18)*screenDX, rectItem[nloc].y, 18*screenDX, 23*screenDY), txNumberItem, new Rect(geup/11.0f, 0, 0.09090909f, 1), 0, 0, 0, 0);
			hap = hap / 10;				// 몫을 구함.
			geup = hap % 10;			// 나머지를구한다.
			cntDivNum++;
		}
	}
	/// <summary>
	/// Copies the two equipped items from gameManager, keeping their counts and computing the icon
	/// UV from the 1-based type. For example type 5 gives index 4, column 1 and row 1, or UV
	/// (0.333, 0.25). Empty slots get a count of 0. It also creates the colour-effect object used
	/// by the large-juice item.
	/// </summary>
	void GetEquipedItems()
	{
		for(int i = 0; i < 2; i++)			// 장착 중인 아이템 검색.
		{
			// Equipped Item Setting.
			if(gameManager.instance._MyEquipItem[i]._bEquip == true)
			{
				equipItems[i] = gameManager.instance._MyEquipItem[i];
				equipItemCnt[i] = equipItems[i]._cntItem;
				int nType = equipItems[i]._nTypeItem-1;
				uvItem[i] = new Vector2((nType%3)/3.0f, (nType/3)/4.0f);
			}else{
				equipItemCnt[i] = 0;				// 장착되어 있지 않다면 '0'
			}
		}

		Vector3 vPos = Vector3.zero;
		touchItemColor = (GameObject)Instantiate(_useItemColor, vPos, _useItemColor.transform.rotation);
	}
	#endregion
	#region FUNCTION FOR BOMB
	/// <summary>
	/// Records the second a fruit bomb went off so SetTime holds back alarms for the next 5
	/// seconds, and resets any pending alarm.
	/// </summary>
	public void ExplodeFruitBombTime()
	{
		nFruitBombRestTime = timeGame;				// 과일 폭탄 발동 시간.
		EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(true, true);			// 이벤트 경고를 초기화 시킨다.
	}
	/// <summary>
	/// Uses one charge of the item in the given slot. Large juice and parasol each cancel the
	/// matching ribbon reward if it is still animating, clear the related alarm and call the main
	/// script. Shuffle passes the four juice-button fills to the main script and is refused without
	/// cost on levels 2, 6 and 7. After the switch the use is recorded and one is taken off the
	/// slot count, the equipped count and the shop stock.
	/// </summary>
	private void UseItemAt(int atItem)
	{
		if(equipItemCnt[atItem] < 1)				// 사용할 갯수가 없는 경우.
			return;

		int nType = equipItems[atItem]._nTypeItem;
		switch(nType)
		{
		case 1:				// LARGE JUICE!!
			if(typeRibbonBox == 2 && bEarnRibbonBox == true)	// If it's intercepted.
			{
				bInterceptBox = true;
			}
			touchItemColor.GetComponent<Script_ItemColor>().StartEffectUsingItem();
			EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(true, false);
			scriptMain.UsingItemRestoreColor();
			
			usedItem[atItem]._itemID = "Item_2";
			break;
		case 2:				// LARGE PARASOL!
			if(typeRibbonBox == 1 && bEarnRibbonBox == true)
			{
				bInterceptBox = true;
			}
			EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(false, true);
			scriptMain.UsingItemBreakIce();
			
			usedItem[atItem]._itemID = "Item_1";
			break;
		case 3:				// SHUFFLE!
			if(curGameLV == 2 || curGameLV == 6 || curGameLV == 7)			// can't use level
				return;

			int nJuice01 = BtnJcy01.GetFillJuice();
			int nJuice02 = BtnJcy02.GetFillJuice();
			int nJuice03 = BtnJcy03.GetFillJuice();
			int nJuice04 = BtnJcy04.GetFillJuice();
			scriptMain.UsingItemShuffle(nJuice01, nJuice02, nJuice03, nJuice04);
			
			usedItem[atItem]._itemID = "Item_3";
			break;
		case 4:				// GiftBomb!
			break;
		case 5:				// MagicSpoon!
			break;
		default:
			break;
		}

		usedItem[atItem]._cntUsed++;

		equipItemCnt[atItem]--;
		gameManager.instance._MyEquipItem[atItem]._cntItem--;
		UseItemType(gameManager.instance._MyEquipItem[atItem]._nTypeItem);			// 소유 아이템 감소 시키기.
	}
	/// <summary>
	/// Takes one from the shop stock at index type - 1, so item types are 1-based.
	/// </summary>
	private void UseItemType(int nType)										// 실제 아이템 감소.
	{
		int decLoc = nType-1;
		gameManager.instance._MyShopItem[decLoc]._cntItem--;
	}
	/// <summary>
	/// Builds the used-item report as "id:count:" for each slot with a non-zero count; for example
	/// three large-juice uses give "Item_2:3:". The result replaces gameManager's value, so it is
	/// rebuilt in full at pause and at round end.
	/// </summary>
	private void ArrangeUsedItem()
	{
		string strResult = string.Empty;
		if(usedItem[0]._cntUsed != 0)
		{
			strResult = strResult + usedItem[0]._itemID+":"+usedItem[0]._cntUsed.ToString()+":";
		}
		if(usedItem[1]._cntUsed != 0)
		{
			strResult = strResult + usedItem[1]._itemID+":"+usedItem[1]._cntUsed.ToString()+":";
		}

		gameManager.instance._nowGameUsedItem = strResult;
	}
	#endregion

	#region FUNCTION FOR EVENT
	/// <summary>
	/// Decides whether an alarm starts on a qualifying second. It never fires during any fever
	/// state, and with bIs true it only marks the second. Otherwise there is a 30 percent chance,
	/// then a random type from 0 to 2 where type 1 is dropped, and a cap so only the first two
	/// alarms start. typeEvent stays set for StartEvent.
	/// </summary>
	private void TestEventAlarm(bool bIs)
	{
		if(typeFever != 0)			// Never occurred when during fever!!
			return;

		if(bIs == false)
		{
			float randP = UnityEngine.Random.Range(0f, 1f);
			if(randP > 0.3f)				// 랜덤퍼센티지가 30 이상이면 실행하지 않도록.
				return;
			typeEvent = UnityEngine.Random.Range(0, 3);				// 이벤트 3종류.
			if(typeEvent == 1)
			{
				return;
			}
			
			if(curGameLV == 2 || curGameLV == 6 || curGameLV == 7)
			{
				if(typeEvent == 1)
				return;
			}
			
			cntEvent++;
			if(cntEvent > 2)			// 3번까지만 실행하도록.
			{
				return;
			}
			
			EventAlarm.GetComponent<Script_AlarmEvent>().StartAlarm(typeEvent);
		}

		bIsEvent = true;
	}
	/// <summary>
	/// Runs the event chosen by the last alarm roll: 0 changes fruit colours, 1 changes a guest
	/// colour and 2 freezes fruit. Skipped during any fever state.
	/// </summary>
	public void StartEvent()
	{
		if(typeFever != 0)			// Never occurred when during fever!!
			return;

		switch(typeEvent)
		{
		case 0:
			scriptMain.EventChangeColorFruits();				// 과일 3개 색상 전환.
			break;
		case 1:
			scriptMain.EventChangeColorGuests();				// 손님색상 1개 색상 전환.
			break;
		case 2:
			scriptMain.EventFreezeFruit();						// 과일 3개 얼리기
			break;
		default:
			break;
		}
	}
	#endregion
	#region FUNCTION FOR RIBBON BOX
	/// <summary>
	/// Draws the ribbon box burst for steps 1 to 10, about a sixth of a second each. Steps 1 to 3
	/// cycle the box through its three columns with the reward icon inside. Steps 4 to 6 grow the
	/// bang behind an enlarged icon, and 7 to 9 fade it at alphas 0.6, 0.4 and 0.2. Step 10 shows
	/// only the icon at half alpha. For the spoon reward, a glow alternating between the two halves
	/// of its sprite marks the target item slot. Step 0 or values above 10 draw nothing.
	/// </summary>
	void DrawRibbonBombEffect(int status)				// 획득한 효과 설정. - 터짐 부분만 표현.
	{
		Rect rectEffPos = new Rect(404*screenDX, 8*screenDY, 153*screenDX, 153*screenDY);
		
		switch(status)
		{
		case 1:			// step 1-1
			Graphics.DrawTexture(rectEffPos, txRibbonItemBoxBg, new Rect(0, 0, 0.33333334f, 1), 0, 0, 0, 0);
			Graphics.DrawTexture(new Rect(rectEffPos.x + 44*screenDX, rectEffPos.y + 29*screenDY, 67*screenDX, 97*screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8.0f, 0, 0.125f, 1), 0, 0, 0, 0);
			break;
		case 2:			// step 1-2
			Graphics.DrawTexture(rectEffPos, txRibbonItemBoxBg, new Rect(0.33333334f, 0, 0.33333334f, 1), 0, 0, 0, 0);
			Graphics.DrawTexture(new Rect(rectEffPos.x + 44*screenDX, rectEffPos.y + 29*screenDY, 67*screenDX, 97*screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8.0f, 0, 0.125f, 1), 0, 0, 0, 0);
			break;
		case 3:			// step 1-3
			Graphics.DrawTexture(rectEffPos, txRibbonItemBoxBg, new Rect(0.66666669f, 0, 0.33333334f, 1), 0, 0, 0, 0);
			Graphics.DrawTexture(new Rect(rectEffPos.x + 44*screenDX, rectEffPos.y + 29*screenDY, 67*screenDX, 97*screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8.0f, 0, 0.125f, 1), 0, 0, 0, 0);
			break;
		case 4:			// step 2-1
			Graphics.DrawTexture(new Rect(347*screenDX, -49*screenDY, 267*screenDX, 267*screenDY), txRibbonBangBang);
			Graphics.DrawTexture(new Rect(414*screenDX, -14*screenDY, 136*screenDX, 198*screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8.0f, 0, 0.125f, 1), 0, 0, 0, 0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241+nWhichSlot*98)*screenDY, 293*screenDX, 293*screenDY), txRibbonBoomLight, new Rect(0, 0, 0.5f, 1), 0, 0, 0, 0);
			}
			break;
		case 5:			// step 2-2
			Graphics.DrawTexture(new Rect(293*screenDX, -49*screenDY, 374*screenDX, 374*screenDY), txRibbonBangBang);
			Graphics.DrawTexture(new Rect(416*screenDX, -10*screenDY, 132*screenDX, 191*screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8.0f, 0, 0.125f, 1), 0, 0, 0, 0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241+nWhichSlot*98)*screenDY, 293*screenDX, 293*screenDY), txRibbonBoomLight, new Rect(0.5f, 0, 0.5f, 1), 0, 0, 0, 0);
			}
			break;
		case 6:			// step 2-3
			Graphics.DrawTexture(new Rect(267*screenDX, -75*screenDY, 427*screenDX, 427*screenDY), txRibbonBangBang);
			Graphics.DrawTexture(new Rect(415*screenDX, -13*screenDY, 135*screenDX, 196*screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8.0f, 0, 0.125f, 1), 0, 0, 0, 0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241+nWhichSlot*98)*screenDY, 293*screenDX, 293*screenDY), txRibbonBoomLight, new Rect(0, 0, 0.5f, 1), 0, 0, 0, 0);
			}
			break;
		case 7:			// step 3-1
			Graphics.DrawTexture(new Rect(253*screenDX, -88*screenDY, 454*screenDX, 454*screenDY), txRibbonBangBang, new Rect(0, 0, 1, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, 0.6f));
			Graphics.DrawTexture(new Rect(416*screenDX, -12*screenDY, 133*screenDX, 193*screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8.0f, 0, 0.125f, 1), 0, 0, 0, 0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241+nWhichSlot*98)*screenDY, 293*screenDX, 293*screenDY), txRibbonBoomLight, new Rect(0.5f, 0, 0.5f, 1), 0, 0, 0, 0);
			}
			break;
		case 8:			// step 3-2
			Graphics.DrawTexture(new Rect(247*screenDX, -95*screenDY, 467*screenDX, 467*screenDY), txRibbonBangBang, new Rect(0, 0, 1, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, 0.4f));
			Graphics.DrawTexture(new Rect(415*screenDX, -13*screenDY, 134*screenDX, 197*screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8.0f, 0, 0.125f, 1), 0, 0, 0, 0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241+nWhichSlot*98)*screenDY, 293*screenDX, 293*screenDY), txRibbonBoomLight, new Rect(0, 0, 0.5f, 1), 0, 0, 0, 0);
			}
			break;
		case 9:			// step 3-3
			Graphics.DrawTexture(new Rect(243*screenDX, -99*screenDY, 475*screenDX, 475*screenDY), txRibbonBangBang, new Rect(0, 0, 1, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, 0.2f));
			Graphics.DrawTexture(new Rect(415*screenDX, -12*screenDY, 134*screenDX, 196*screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8.0f, 0, 0.125f, 1), 0, 0, 0, 0);
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241+nWhichSlot*98)*screenDY, 293*screenDX, 293*screenDY), txRibbonBoomLight, new Rect(0.5f, 0, 0.5f, 1), 0, 0, 0, 0);
			}
			break;
		case 10:			// step 4
			Graphics.DrawTexture(new Rect(415*screenDX, -12*screenDY, 134*screenDX, 196*screenDY), txRibbonItemSet, new Rect(typeRibbonBox/8.0f, 0, 0.125f, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, 0.5f));
			if(typeRibbonBox == 0)
			{
				Graphics.DrawTexture(new Rect(-90*screenDX, (241+nWhichSlot*98)*screenDY, 293*screenDX, 293*screenDY), txRibbonBoomLight, new Rect(0, 0, 0.5f, 1), 0, 0, 0, 0);
			}
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Picks a ribbon box reward by rolling 0 to 99 until a choice is accepted. Spoon needs an
	/// equipped item, grey needs no grey event and no running fever, and quick needs level 4 or 5,
	/// while 72 to 83 always re-roll. Freeze, double, bomb and pine are always accepted, so the
	/// loop ends. It then starts the burst animation and clears any pending alarm.
	/// </summary>
	public void EarnRibbonBox()			// 리본상자를 획득 했을 때.
	{
		bool bSetting = false;

		while(!bSetting)
		{
			// 0~11 Spoon
			// 12~23 Freeze
			// 24~35 Grey
			// 36~47 Double
			// 48~59 Quick
			// 60~71 Bomb
			// 72~83 Locker
			// 84~95 Pine

			int divEarn = UnityEngine.Random.Range(0, 100);
			
			if(divEarn < 12)					// Spoon 스푼이 있으면 작동.
			{
				if(gameManager.instance._MyEquipItem[0]._bEquip == true || gameManager.instance._MyEquipItem[1]._bEquip == true)
				{
					// The slot is drawn at random even if only one slot is equipped;
					// ApplyRibbonBox then credits the other slot.
					nWhichSlot = UnityEngine.Random.Range(0, 2);
					typeRibbonBox = 0;
					bSetting = true;
				}
			}else if(divEarn < 24){
				typeRibbonBox = 1;					// Freeze
				bSetting = true;
			}else if(divEarn < 36){
				// 문제제공.
				if(scriptMain.GetEventGreyColorFruits() == false && statusFever != 2)			// 물들이기 중이 아닐 때만 권장.
				{
					typeRibbonBox = 2;					// GreyColor
					bSetting = true;
				}
			}else if(divEarn < 48){
				typeRibbonBox = 3;				// Double
				bSetting = true;
			}else if(divEarn < 60){
				if(curGameLV == 4 || curGameLV == 5)			// 주스 미리 만들기.
				{
					typeRibbonBox = 4;				// Quick
					bSetting = true;
				}
			}else if(divEarn < 72){
				typeRibbonBox = 5;					// Bomb
				bSetting = true;
			}else if(divEarn < 84){						// 1회에 귀결되는 형태.
				continue;			// 일단 사용 중지.
			}else{				// Pine
				typeRibbonBox = 7;
				bSetting = true;
			}
		}
		
		fRibbonEffTime = 0;
		bEarnRibbonBox = true;
		EventAlarm.GetComponent<Script_AlarmEvent>().InterceptAlarm(true, true);			// 이벤트 경고를 초기화 시킨다.
	}
	/// <summary>
	/// Applies the reward when the burst ends. Spoon adds one use to an equipped slot and offsets
	/// its usage by one. Freeze and grey run their events unless an item intercepted them. Double
	/// and quick start that fever, or add 12 units (2 seconds) if that kind is already running.
	/// Bomb uses the same character and non-character paths as SetTime, and pine triggers a pine
	/// attack.
	/// </summary>
	private void ApplyRibbonBox()		// 리본상자의 기능 구현.
	{
		switch(typeRibbonBox)
		{
		case 0:						// add my items count
			if(gameManager.instance._MyEquipItem[nWhichSlot]._bEquip == true)
			{
				equipItems[nWhichSlot]._cntItem += 1;
				usedItem[nWhichSlot]._cntUsed -= 1;
				usedItem[nWhichSlot]._itemID = gameManager.instance._MyEquipItem[nWhichSlot]._IDItem;
			}else{
				if(nWhichSlot == 0)
				{
					equipItems[1]._cntItem += 1;
					usedItem[1]._cntUsed -= 1;
					usedItem[1]._itemID = gameManager.instance._MyEquipItem[1]._IDItem;
				}else{
					equipItems[0]._cntItem += 1;
					usedItem[0]._cntUsed -= 1;
					usedItem[0]._itemID = gameManager.instance._MyEquipItem[0]._IDItem;
				}
			}
			break;
		case 1:						// Freeze
			if(bInterceptBox == false)
			{
				scriptMain.EventFreezeFruit();
			}
			break;
		case 2:						// GreyColor Fruits
			if(bInterceptBox == false)
			{
				scriptMain.EventChangeColorFruits();
			}
			break;
		case 3:						// Double
			// Switching a running quick fever to double keeps the current fever clock; since
			// statusFever is 2, FillGaugeFever only adds charge, and the juice buttons are moved
			// back up here.
			if(statusFever == 2)
			{
				if(typeFever == 1)
				{
					fIndexSprite -= 12f;
				}else{
					typeFever = 1;
					FillGaugeFever(10);

					GameObject objChange = transform.FindChild("JuiceBtn01").gameObject;
					Vector3 newPos = new Vector3(0.0f, -0.05f, 0.0f);
					iTween.MoveTo(objChange, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 0.5f));
					GameObject objChange2 = transform.FindChild("JuiceBtn02").gameObject;
					iTween.MoveTo(objChange2, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 0.5f));
					GameObject objChange3 = transform.FindChild("JuiceBtn03").gameObject;
					iTween.MoveTo(objChange3, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 0.5f));
					GameObject objChange4 = transform.FindChild("JuiceBtn04").gameObject;
					iTween.MoveTo(objChange4, iTween.Hash("position", newPos, "easetype", iTween.EaseType.easeInQuint, "time", 0.5f));
				}
			}else{
			typeFever = 1;
			FillGaugeFever(10);
			}
			break;
		case 4:						// Quick
			if(statusFever == 2)
			{
				if(typeFever == 2)
				{
					fIndexSprite -= 12f;
				}else{
					typeFever = 2;
					FillGaugeFever(10);
				}
			}else{
			typeFever = 2;
			FillGaugeFever(10);
			}
			break;
		case 5:						// Bomb Shot!
			if(bCharForFruitBomb == true)
			{
				bStartBombForChar = true;
				scriptMain.BombOn(2, 3, 15, false);
			}else{
				scriptMain.BombOn(2, 3, 15, true);
			}
			break;
		case 6:						// Locker
			break;
		case 7:						// Pine Attack!
			scriptMain.RecievePineAttack();
			break;
		default:
			break;
		}
	}
	#endregion

	/// <summary>
	/// Loads the small character icon background and the portrait sheet chosen by the character
	/// type string, with types 1 to 4 and 101 to 104 sharing sheets and others giving none. It
	/// picks the level's cell in a 5 by 5 grid and marks the icon slot as shown. For example level
	/// 7 gives column 1, row 1, or UV (0.2, 0.2).
	/// </summary>
	private void LoadCharacterIcon(string name, int lv, int which)		// which is 0(I'll use) and 1(Gamer use)
	{
		txCharIconBg = (Texture)Resources.Load("PlayGame/bg_smallchar");
		
		switch(name)
		{
		case "1":
		case "101":			// item
			txCharIcon = (Texture)Resources.Load("Character/char_orange");			// orange
			break;
		case "2":
		case "102":			// item
			txCharIcon = (Texture)Resources.Load("Character/char_berry");				// strawberry
			break;
		case "3":
		case "103":			// item
			txCharIcon = (Texture)Resources.Load("Character/char_bb");				// blueberry
			break;
		case "4":
		case "104":			// item
			txCharIcon = (Texture)Resources.Load("Character/char_kiwi");				// kiwi
			break;
		default:
			txCharIcon = null;
			break;
		}
		
		float centerLvX = ((lv-1)%5)/5.0f;
		float centerLvY = ((lv-1)/5)/5.0f;
		uvCharIcon = new Vector2(centerLvX, centerLvY);
		
		bShowIcon[which] = true;
	}
}
