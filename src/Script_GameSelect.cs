/*
 * Runs the game-select screen as an immediate-mode GUI. The player picks a single-player
 * difficulty or a network match, sees their level, scores, rank, item slots and equipped
 * character, and is handed off to ConnectServer to start play or open the item menu. Start loads
 * textures, localized strings and layout; Update advances the shared frame timers; OnGUI draws one
 * of two panels chosen by the static bViewType, plus a full-screen ready popup while bReadyPop is
 * set. The difficulty is held in selOption and isMissionGame: CheckGameLevel turns them into the
 * level written to gameManager before leaving, and SetGameLevel restores them from _GameLevelOlder
 * on return. Starting a game plays a short animation in DrawConsumeApple or
 * DrawConsumeAppleForLowLevel, and its last step makes the server call.
 */
using UnityEngine; 
using System;
using System.Text;
using System.Xml;

public class Script_GameSelect : MonoBehaviour
{
	Texture txSglBg,
			txNetBg;
	Rect rectSingle,
		rectNet;
	public GUISkin togVs1,
				togVs7;

	private bool bSelectVs1,
				bSelectVs7;

	public GUISkin skinNetScroll,
					btnRankList;
	private Texture txRank;
	/// <summary>
	/// Global point total copied from gameManager in Awake and drawn as digits by DrawMyScore and
	/// DrawReadyRankPoint.
	/// </summary>
	private int myScore;
	Texture txGaugeOpen,
			txNumberLevel;
	private int nMyLevel,
				nExp,
				nExpFullRange,
				indexTimeItemSlot;
	/// <summary>
	/// Frame counter shared by three effects: the level-up gauge fill in DrawOpenGaugeLock, the
	/// tutorial unlock state in UnlockEffectForTutorial and the HP item effect in
	/// ShowMyEquipCharacter. Each effect resets it at its own limit.
	/// </summary>
	private float fFRate;
	private bool bLevelUp;
	private bool IsLoadGame = true;

	public GUISkin btnNormal;
	private Texture txSelectedLevelStar;
	private Texture txNumberInStar;
	private Texture txSelectedScore;
	private Texture txIconSelectedGame;
	/// <summary>
	/// Three flags that, together with isMissionGame, encode the chosen difficulty. CheckGameLevel
	/// reads them as a level 1–8, ChangeGameLevel writes them from a separate star-order number,
	/// and SetGameLevel writes them from a saved level. Outside missions, any combination with the
	/// second flag set but not the first reads as level 0.
	/// </summary>
	private bool[] selOption;
	private bool isMissionGame;

	public GUISkin[] btnSelectGame;
	public GUISkin btnSelectSG;
	public GUISkin btnSelectNG;

	public GUISkin btnSglStart,
				btnGameReady,
				btn_GameNextLevel,
				btn_MissionSpecial,
				btn_MissionSpecialCompl;


	/// <summary>
	/// Frame index 0–8 into rectNewMission for the pulsing NEW badge; Update sets it only while the
	/// level mission status is 1. statusUnlock holds the tutorial unlock state that ShowUnlock arms
	/// and UnlockEffectForTutorial clears.
	/// </summary>
	int indexNewMission,
	statusUnlock;
	Texture txNewBadge,
			txLockItem;
	Rect[] rectNewMission = new Rect[9];
	Rect rectLvMission;

	/// <summary>
	/// Pulse clock advanced by Update at 10 units per second. It runs from -2 to just past 8 and
	/// then wraps, so one cycle lasts one second. While positive, its integer part (0–8) indexes
	/// the nine-frame rect tables and the scale tables. Setting it to -1 restarts a pulse from the
	/// beginning.
	/// </summary>
	float fTimeItemSlot;

	Texture txItem,
			txHaveNum;
	Rect[] rectItemSlot1 = new Rect[9];
	Rect[] rectItemSlot2 = new Rect[9];
	Rect[] rectItemSlot3 = new Rect[9];

	public GUISkin ItemSlot01,
					ItemSlot02,
					ItemSlot03,
					btnMoveShop;

	public GUISkin optGold,
		    optApple;
	Texture txOptCheck; 
	/// <summary>
	/// Element 0 holds the selected net-game reward option. It is 0 for none, or 2 or 3 from the
	/// two option buttons in ViewItemSet, and CheckAwardOption also recognises 1.
	/// </summary>
	private int[] typeRcv = new int[2];

	Texture txSelectBlink;

	Texture txAppleConsume2;
	public Texture	txAppleConsume;
	/// <summary>
	/// bGoSglGame starts the start animation. In statusAni, 0 drops the cost icon, 1 lifts and
	/// fades it, 2 finishes the fade and launches the game, and 3 marks the launch call as made.
	/// movFac is the icon's vertical offset in design units and alphaFac its opacity.
	/// </summary>
	private bool bGoSglGame;
	private float movFac;
	private float alphaFac = 1f;
	private int statusAni;

	string[] strBtn = new string[3];
	Texture txBtnReadyFlash;
	public GUISkin btnCancel;
	/// <summary>
	/// Scale factors from the 960-unit design layout to the screen. Both are derived from
	/// Screen.width (2*width/1920 equals width/960), so vertical positions also scale with width;
	/// on a 1920-pixel-wide screen both are 2.
	/// </summary>
	float screenDY, screenDX;
	private bool bStart;
	
	private bool bCharClose;
	private float fTimeChar,worldRankPercentage;
	
    /// <summary>
    /// Size multipliers for one pulse of a highlighted score or rank number, indexed by
    /// indexNewRecordScore or a frame counter in the range 0–8. Index 0 is 1.0, the value Update
    /// returns to when a pulse ends, so the digits rest at normal size.
    /// </summary>
    float[] fScaleFacScore = {1.0f,1.3f,0.9f,1.2f,0.95f,1.1f,0.98f,1.05f,0.99f,1.0f};
    float[] fScaleFacRank = {1.0f,3.0f,2.1f,0.98f,1.5f,0.98f,1.1f,0.99f,1.01f,1.0f}; 
	private int indexNewRecordScore;
	private bool bNewRecordScore;
	private float fFlashBtn;
	private bool bFlashBtn;

	private bool bEndNetGame;
	Texture[] txUnlockItemSlotEff;
	private bool bUnlockItemSlot;
	private float fTimeEffUnlockItemSlot;

	/// <summary>
	/// Seven frames filled by LoadFrameForCustomize; ShowMyEquipCharacter plays them over the
	/// character after an HP item is used.
	/// </summary>
	private Texture[] effLevelUp = new Texture[7];

	/// <summary>
	/// fTimeReadyPop grows from 0 to 4 at 5 per second while the ready popup opens, and its integer
	/// part picks one of the growing frames rectReadyGame[0..3]. bReadyEffStop latches when it
	/// reaches 4, and from then on the full popup is drawn in rectReadyGame[4].
	/// </summary>
	private float fTimeReadyPop;
	private bool bReadyPop,
				bReadyEffStop;
	private bool bPause;

	string[] strUI = new string[10];
	private Texture txReadyPopBg,
					txReadyPopSgl,txReadyPopMul,	
					txNumber,
					txNothingBg;

	public GUIStyle styleReadyItem,
					styleReadyDcrp;
	string[] strReadyItemTitle = new string[3],
			strReadyItemDescript = new string[3];

	private Rect[] rectReadyGame = new Rect[5];

	private bool bEffReadyRankPoint;
	float fEffReadyRankPoint;

	public GUISkin btnCharHPPlus;
	private Texture txCharSetBg,txCharForNone,txCharForNone2,txCharHPItemSet,txCharHPGauge,txCharEquip,
					txNumberCharLv,
					txHpBtnForZero;
	/// <summary>
	/// Blink timer shared by the zero-HP warning and the no-character button; each branch resets it
	/// at its own limit.
	/// </summary>
	private float fTimeCharEff;
	private Rect rectChar;
	private int nTypeUseHPItem;
	private bool bUseHPItemOK;

	/// <summary>
	/// Static, so the chosen panel (false for single game, true for net game) is kept when this
	/// scene is loaded again. OnGUI's tab buttons, ChangeViewStatus and ShowWoman change it.
	/// </summary>
	private static bool bViewType = false;

	/// <summary>
	/// Reads the player's state from gameManager before Start runs. Time.timeScale is forced back
	/// to 1 because every animation on this screen advances with Time.deltaTime and would not move
	/// at a scale of 0.
	/// </summary>
	void Awake()
	{
		Time.timeScale = 1f;
		
		selOption = new bool[3] ;

		nMyLevel = gameManager.instance._MyLv;
		nExp = gameManager.instance._MyExp;
		// Full range of the experience gauge; DrawOpenGaugeLock clamps nExp to it before computing
		// the fill fraction.
		nExpFullRange = 1000;

		// Restores the last versus choice, which ViewItemSet writes into _TypeMulGame when a net
		// game is started.
		bSelectVs1 = gameManager.instance._TypeMulGame;
		
		myScore = gameManager.instance._MyGlobalPoint;

		// Below level 2 the reward options are locked, so both the in-memory choice and the saved
		// TypeAwardNet preference are cleared to 0. This keeps the net start button a disabled Box
		// in ViewItemSet.
		if( nMyLevel < 2 )
		{
			typeRcv[0] = 0;
			PlayerPrefs.SetInt( "TypeAwardNet", 0 );
		}
		else
		{
			typeRcv[0] = gameManager.instance._TypeAwardNetGame;
		}

		gameManager.instance.SetStatusScene(7);
	}

	void Destroy()
	{
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Draws the screen for each GUI event. The two tab rects on the left swap bViewType. The tab
	/// for the panel already shown is drawn as a plain Box, so only the other tab can be clicked.
	/// Tab clicks are ignored while the ready popup is open.
	/// </summary>
	void OnGUI()
	{
		GUI.depth = 7; 
		
		if(!bViewType)	
		{
			GUI.skin = btnSelectNG;
			if(GUI.Button(new Rect( 11*screenDX, 218*screenDY, 80*screenDX, 243*screenDY), string.Empty ))
			{
				if(!bReadyPop)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
					bViewType = true;
					// Restarts the pulse clock and sets bEndNetGame, so Update replays the rank
					// highlight as the net panel appears.
					fTimeItemSlot =-1f; indexNewRecordScore =0;
					bEndNetGame = true;
					
					// The tutorial continues only for a level-2 player whose tutorial step is 1001
					// or lies strictly between 30 and 60.
					if(nMyLevel== 2)
					{
						if(gameManager.instance._nowTutorStep==1001 || (gameManager.instance._nowTutorStep>30 && gameManager.instance._nowTutorStep < 60))
						{
							GameObject.Find("TutorialB").GetComponent<TutorialB>().ContinueTutorial(50);
						}
					}
				}
			}

			GUI.skin = btnSelectSG;
			GUI.Box(new Rect( 11*screenDX, 79*screenDY, 80*screenDX, 243*screenDY),string.Empty );

			WindowSingleGame();
		}
		else
		{
			GUI.skin = btnSelectSG;
			if(GUI.Button(new Rect( 11*screenDX, 79*screenDY, 80*screenDX, 243*screenDY), string.Empty))
			{
				if(!bReadyPop)
				{
					GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					bViewType = false;
				}
			}
			GUI.skin = btnSelectNG;
			GUI.Box(new Rect( 11*screenDX, 218*screenDY, 80*screenDX, 243*screenDY),string.Empty );

			WindowNetGame();
		}

		ViewItemSet();
		
		GUI.skin = btnCancel;
		// bStart is tested before GUI.Button is called, so once a game start has begun the cancel
		// button is not drawn at all.
		if( !bStart && GUI.Button(new Rect( 896*screenDX, 568*screenDY, 63*screenDX, 64*screenDY), string.Empty))
		{
			if(!gameManager.instance._nowOnPopup)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				Script_SoundManager.Instance.StopPlayBGM();
				Script_SoundManager.Instance.Play_BGM01();
				
				// Leaving for the main menu records 7 as the old scene and switches the music
				// first.
				gameManager.instance.SetStatusOldScene(7);
				Application.LoadLevel("SC_MainMenu");
		    }
		}

		// The ready popup is a full-screen GUI.Window drawn at a lower depth, so it sits above the
		// panels. The depth is set back to 7 afterwards for the next event.
		if( bReadyPop )
		{
			GUI.depth = 5;
			Rect popupRect = new Rect(0,0,Screen.width,Screen.height);
			popupRect = GUI.Window(5, popupRect, DoWindowReady, string.Empty , styleReadyItem);
			GUI.depth = 7;
		}
	}

    /// <summary>
    /// Builds everything that depends on screen size and locale. screenDX and screenDY are set
    /// first because every rect table and group rect below is multiplied by them. Font sizes scale
    /// with Screen.height over 480, so a 960-pixel-tall screen gets 30-point button text from the
    /// base size of 15.
    /// </summary>
    void Start()
    {
		screenDX = Screen.width / 960f;
		screenDY = 2*Screen.width / 1920f; 
	
		rectSingle = new Rect(91*screenDX, 79*screenDY, 869*screenDX, 532*screenDY);
		rectNet = new Rect(91*screenDX, 79*screenDY, 869*screenDX, 532*screenDY);
		transform.Find("BackGround_All").Find("Background_Allgrey").guiTexture.pixelInset = new Rect( -480*screenDX, -320*screenDY, 960*screenDX, 640*screenDY);
		transform.FindChild("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();

		txCharSetBg = (Texture)Resources.Load( "Character/box_charinfo" );
		txCharForNone = (Texture)Resources.Load( "Character/btn_gobuychar" );
		txCharForNone2 = (Texture)Resources.Load( "Character/btn_gobuychar_pressed" );
		txHpBtnForZero = (Texture)Resources.Load( "Character/char_HPplusBtn_warning" );

		txSglBg = (Texture)Resources.Load("Gamemenu/Game_SglBG");
		txNetBg = (Texture)Resources.Load("Gamemenu/Net_RankBg");
		txGaugeOpen = (Texture)Resources.Load("Gamemenu/Game_SglOpenGauge");
		txNumberLevel = (Texture)Resources.Load("Common/number_nowlevel");

		txSelectedLevelStar = (Texture)Resources.Load("Gamemenu/GameLevelStarIcon");
		txNumberInStar = (Texture)Resources.Load("Common/num_innerstar");
		txSelectedScore = (Texture)Resources.Load("Common/number_ranklist");
		txIconSelectedGame = (Texture)Resources.Load("Gamemenu/icon_gamemode");

		txNewBadge = (Texture)Resources.Load("Common/BadgeNEW");

		txBtnReadyFlash = (Texture)Resources.Load("Gamemenu/GameReadyBtn_flash");


		txItem = (Texture)Resources.Load("Items/items");
		txHaveNum = (Texture)Resources.Load("Common/number_apple");
		txLockItem = (Texture)Resources.Load("Items/item_lock");

		txOptCheck = (Texture)Resources.Load("Shopmenu/Inven_Tag_Equiped");
		txAppleConsume2 = (Texture)Resources.Load("Common/Icon_Net2Coin");

		txRank = (Texture)Resources.Load("Common/number_netrankpoint");

		txSelectBlink = (Texture)Resources.Load("NetGame/OptBrink");

		btnNormal.button.font = gameManager.instance.m_localFont;
		btnGameReady.button.font = gameManager.instance.m_localFont;
		btnGameReady.box.font = gameManager.instance.m_localFont;
		btnSglStart.button.font = gameManager.instance.m_localFont;
		btnSglStart.label.font = gameManager.instance.m_localFont;
		btn_GameNextLevel.label.font = gameManager.instance.m_localFont;

		btnNormal.button.fontSize = (int)( ((Screen.height*15.0f)/480.0f) );
		btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
		
		btnGameReady.button.fontSize = (int)( ((Screen.height*18.0f)/480.0f) );
		btnGameReady.box.fontSize = (int)( ((Screen.height*18.0f)/480.0f) );
		btnSglStart.button.fontSize = (int)( ((Screen.height*16.0f)/480.0f) );
		btnSglStart.label.fontSize = (int)( ((Screen.height*16.0f)/480.0f) );

		for( int i=0; i<3; ++i ) 
			selOption[i] = false;

		// Guarded so that a member count of zero does not divide by zero. Otherwise this is the
		// player's rank as a percentage: rank 50 of 1000 gives 5.
		if( gameManager.instance._CountWorldMembers > 0 )
		{
			 worldRankPercentage = 100.0f*( (float)gameManager.instance._MyWorldRank / (float)gameManager.instance._CountWorldMembers );
		}
		
		// SetGameLevel has to run before anything calls CheckGameLevel, because it restores the
		// difficulty that was saved when the player last left the screen.
		SetGameLevel();
		LoadFrameForCustomize();

		LoadXmlSelectButton();
		LoadXmlSelectUI();

		SetRectItemSlot();

		InitEquipCharacter();

		Script_SoundManager.Instance.StopPlayBGM();
		Script_SoundManager.Instance.Play_BGM_GameSelect();

		btn_GameNextLevel.label.fontSize = (int)( ((Screen.height*14.0f)/480.0f) );

		// Item slots unlock cumulatively by level: one slot above level 2, two above 5 and all
		// three above 22. Levels 2 and below get none.
		if( nMyLevel > 22 )
		{
			gameManager.instance.UnLockItemSlot( true, true, true );
		}
		else if( nMyLevel > 5 )
		{
			gameManager.instance.UnLockItemSlot( true, true, false );
		}
		else if( nMyLevel > 2 )
		{
			gameManager.instance.UnLockItemSlot( true, false, false );
		}
		else
		{
			gameManager.instance.UnLockItemSlot( false, false, false );
		}
		
		// The previous scene decides what opens first. 12, 14 or 16 show the experience popup. 41,
		// written by InitReady and by the ready popup's item buttons, reopens the ready popup. Any
		// other value hides the experience popup and may show the special-mission popup.
		if( gameManager.instance.GetStatusOldScene() == 12 )
		{
			GameObject.Find("Popup_Exp").SetActive(true);
			GameObject.Find("Popup_Exp").GetComponent<Script_PopupExp>().OnPopupExp();
		}
		else if( gameManager.instance.GetStatusOldScene() == 16 || gameManager.instance.GetStatusOldScene() == 14 )
		{
			GameObject.Find("Popup_Exp").SetActive(true);
			GameObject.Find("Popup_Exp").GetComponent<Script_PopupExp>().OnPopupExp();
		}
		else if( gameManager.instance.GetStatusOldScene() == 41  )
		{
			InitReady();
			fTimeReadyPop = 0.0f;
			bReadyPop = true;
		}
		else
		{
			// EndPopupExp is called while the object is still active, because GameObject.Find
			// cannot locate it once SetActive(false) has run.
			GameObject.Find("Popup_Exp").GetComponent<Script_PopupExp>().EndPopupExp();
			GameObject.Find("Popup_Exp").SetActive(false);
			
			if( gameManager.instance._nowTutorStep != 10 )
			{
				// The special-mission popup opens automatically only for mission status 1 when the
				// new-mission flag is false; in every other case the flag is set to true instead.
				if( !gameManager.instance._IsNewLevelSpecialMission && gameManager.instance._nowLevelSpecialMission._statusComplete ==1 )
				{
					GameObject.Find("PopupSpecialMission").GetComponent<Script_PopupSpecialMission>().PopSpecialMission();
					
				}else{
					
					gameManager.instance._IsNewLevelSpecialMission = true;
				}
				
			}
			
			// The difficulty arrows drawn by SelectButtonGameLevel are shown only above level 4.
			if( nMyLevel > 4 )
			{
				gameManager.instance._bViewSelectArrow = true;
			}
		}
		
		ConnectServer.Instance.ConnGenApple();
	}

	/// <summary>
	/// Advances the time-based counters that OnGUI reads; nothing is drawn here.
	/// </summary>
	void Update()
	{
		// Character bob: fTimeChar climbs from 0 to 3 at 5 per second, about 0.6 s, moving
		// rectChar by up to 3 design units. It then resets and flips bCharClose, so the next pass
		// moves the other way.
		if( fTimeChar < 3 )
		{
			fTimeChar += 5.0f * Time.deltaTime;
			if( bCharClose )
				rectChar = new Rect( (156)*screenDX, (10+fTimeChar)*screenDY, 120*screenDX, 120*screenDY);
			else
				rectChar = new Rect( (156)*screenDX, (10-fTimeChar)*screenDY, 120*screenDX, 120*screenDY);
		}
		else
		{
			fTimeChar = 0;
			bCharClose = !bCharClose;
		}

		
		// The pulse clock wraps from just above 8 to -2, which leaves a 0.2-second rest. At the
		// wrap the one-shot record and net-rank highlights end and their index returns to 0, which
		// is scale 1.0.
		fTimeItemSlot += 10.0f * Time.deltaTime;
		if( fTimeItemSlot > 8.0f )
		{
			fTimeItemSlot = -2.0f; 
			bNewRecordScore = false;
			bEndNetGame = false;
			indexNewRecordScore = 0;
		}
		
		// Frame indexes are updated only in the positive part of the cycle. Each therefore stays
		// in 0–8, which matches the nine-entry rect tables and stays inside the ten-entry scale
		// tables.
		if( fTimeItemSlot > 0 )
		{
			indexTimeItemSlot = (int)fTimeItemSlot;


			if( bNewRecordScore )
			{
				indexNewRecordScore = (int)fTimeItemSlot;
			}

			if( bEndNetGame )
			{
				indexNewRecordScore = (int)fTimeItemSlot;
				// Six tenths of the way into the net-game pulse, the separate rank-point pulse in
				// DrawReadyRankPoint is started.
				if( indexNewRecordScore == 6 )
				{
					bEffReadyRankPoint = true;
				}
			}

			if( gameManager.instance._nowLevelSpecialMission._statusComplete == 1 )
			{
				indexNewMission = (int)fTimeItemSlot;
			}
		}
		 
		// After EffectUnlockItemSlot, the unlock effect timer runs from 0 to 5 at 5 per second
		// (one second), then clamps at 5 and stops.
		if( bUnlockItemSlot )
		{
			if( fTimeEffUnlockItemSlot > 5.0f )
			{
				fTimeEffUnlockItemSlot = 5.0f;
				bUnlockItemSlot = false;
			}
			else
			{
				fTimeEffUnlockItemSlot+=5.0f*Time.deltaTime;
			}
		}


		// When the popup has finished growing, the pulse clock restarts and bEndNetGame is set, so
		// the rank numbers pulse once the popup is fully open. bEffReadyRankPoint is cleared so
		// DrawReadyRankPoint waits until Update starts it again at index 6.
		if( bReadyPop && !bReadyEffStop )
		{
			fTimeReadyPop+=5.0f*Time.deltaTime;
			if( fTimeReadyPop > 4.0f)
			{
				fTimeReadyPop = 4.0f;
				bReadyEffStop = true;

				fTimeItemSlot = -1f; 
				indexNewRecordScore = 0;

				bEffReadyRankPoint = false;
				bEndNetGame = true;
			}
		}
	}
	
	/// <summary>
	/// Draws the left and right difficulty arrows. The level from CheckGameLevel is first converted
	/// to star order, which is the number ChangeGameLevel takes and also the star count shown. Each
	/// arrow then steps through star order 1–8 with wraparound, skipping any entry the player's
	/// level has not unlocked.
	/// </summary>
	void SelectButtonGameLevel()
	{
		int nLevel = CheckGameLevel() ;
		int nLevel2 = 0;
		switch( nLevel )
		{
		case 1:	nLevel2 = 2;	break;
		case 2:	nLevel2 = 3;	break;
		case 3:	nLevel2 = 5;	break;
		case 4:	nLevel2 = 6;	break;
		case 5:	nLevel2 = 4;	break;
		case 6:	nLevel2 = 1;	break;
		case 7:	nLevel2 = 7;	break;
		case 8:	nLevel2 = 8;	break;
		default:	break;
		}
			
		GUI.skin = btnSelectGame[0];
		if( GUI.Button(new Rect( 50*screenDX, 153*screenDY, 116*screenDX, 120*screenDY), string.Empty)  ) 
		{
			nLevel2 -= 1;
			
			// Steps downward past locked entries. Star 2 needs a level above 4, stars 4 and 5
			// above 7, stars 3 and 6 above 16, star 7 above 31 and star 8 above 41; star 1 is
			// always open, so the loop always ends. Example: at level 10, going left from star 4
			// skips locked star 3 and stops at star 2.
			while(true)
			{
				if( nLevel2 == 8 )
				{
					if(nMyLevel > 41)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 7 )
				{
					if(nMyLevel > 31)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 6 )
				{
					if(nMyLevel > 16)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 5 )
				{
					if(nMyLevel > 7)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 4 )
				{
					if(nMyLevel > 7)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 3 )
				{
					if(nMyLevel > 16)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 2 )
				{
					if(nMyLevel > 4)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 1 )
				{
					ChangeGameLevel( nLevel2 );
					break;
				}
				
				nLevel2 -= 1;
				
				if( nLevel2 < 1 ) nLevel2 = 8;

			}
		}
				
		GUI.skin = btnSelectGame[1];
		if( GUI.Button(new Rect( 700*screenDX, 153*screenDY, 116*screenDX, 120*screenDY), string.Empty)  ) 
		{
			nLevel2 += 1;
			while(true)
			{
				
				if( nLevel2 == 1 )
				{
					ChangeGameLevel( nLevel2 );
					break;
				}
				else if( nLevel2 == 2 )
				{
					if(nMyLevel > 4)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 3 )
				{
					if(nMyLevel > 16)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 4 )
				{
					if(nMyLevel > 7)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 5 )
				{
					if(nMyLevel > 7)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 6 )
				{
					if(nMyLevel > 16)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 7 )
				{
					if(nMyLevel > 31)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				else if( nLevel2 == 8 )
				{
					if(nMyLevel > 41)
					{
						ChangeGameLevel( nLevel2 );
						break;
					}
				}
				
				nLevel2 += 1;
				
				if( nLevel2 > 8 ) nLevel2 = 1;

			}
		}
	}
	
	/// <summary>
	/// Draws the experience gauge, level number, next-level button and special-mission button at
	/// the top of both panels. The gauge texture is cropped, not stretched, because the screen
	/// width and the source rect use the same fraction: nExp 250 of 1000 shows the left quarter of
	/// the texture over 55.5 design units.
	/// </summary>
	void DrawOpenGaugeLock()
	{
		if( nExp > nExpFullRange )	nExp = nExpFullRange;
		
		float fOpenGauge = (float)nExp / (float)nExpFullRange;
		
		Graphics.DrawTexture(
				new Rect(376*screenDX, 20*screenDY, 222*fOpenGauge*screenDX, 49*screenDY), 
				txGaugeOpen, new Rect(0f,0f, fOpenGauge, 1f), 0,0,0,0);
				
		// Level-up animation enabled by ShowLevelUP. fFRate refills the gauge at 100 per second,
		// and each time it passes 100 the shown level rises by one, stopping at level 21. Reaching
		// levels 5, 8, 13, 17 and 20 selects star order 2, 4, 5, 3 and 6.
		if( bLevelUp &&( nMyLevel < 21 ) )
		{
			if( fFRate > 100 )
			{
				nMyLevel += 1;
				fFRate = 0;
				
				switch( nMyLevel )
				{
				case 5:
					ChangeGameLevel(2);
					break;
				case 8:
					ChangeGameLevel(4);
					break;
				case 13:
					ChangeGameLevel(5);
					break;
				case 17:
					ChangeGameLevel(3);
					break;
				case 20:
					ChangeGameLevel(6);
					break;
				default:
					break;
				}
			}
			fFRate += (100* Time.deltaTime);
			
			float fEFRate = fFRate/100f;
			Graphics.DrawTexture(
				new Rect(376*screenDX, 20*screenDY, 222*fEFRate*screenDX, 49*screenDY), 
				txGaugeOpen, new Rect(0f, 0f, fEFRate, 1f), 0,0,0,0);
		}
		
		// Level digits are drawn right to left from x 457, 19 units apart, after a two-cell glyph
		// at x 396. Level 23 draws 3 at 457 and 2 at 438; level 0 draws no digit.
		int nLevel = nMyLevel;
		int m = nLevel % 10;
		int n = 0;
		Graphics.DrawTexture(
				new Rect(396*screenDX, 31*screenDY, 40*screenDX, 27*screenDY), 
				txNumberLevel, new Rect(10/12f, 0f, 2/12f, 1f), 0,0,0,0);
		while( nLevel != 0 )
		{
			Graphics.DrawTexture(
				new Rect( (457-19*n)*screenDX  , 31*screenDY, 20*screenDX, 27*screenDY), 
				txNumberLevel, new Rect( (m)/12f, 0f, 1/12f, 1f), 0,0,0,0);
			nLevel /= 10;
			m = nLevel % 10;
			n++;
		}
		
		btn_GameNextLevel.label.fontSize = (int)( ((Screen.height*14.0f)/480.0f) );
		GUI.skin = btn_GameNextLevel;
		if(nMyLevel > 49)	GUI.Label(new Rect( 500*screenDX, 31*screenDY, 72*screenDX, 25*screenDY), "MAX");
		
		GUI.skin = btn_GameNextLevel;
		if(GUI.Button(new Rect( 717*screenDX, 18*screenDY, 81*screenDX, 55*screenDY), string.Empty))
		{
			if(!gameManager.instance._nowOnPopup && !bReadyPop)
			{
				GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
				GameObject.Find("PopNextLevel").GetComponent<Script_PopupNextLevel>().PopUpNextLevelGoal();
			}
		}
		
		// The mission button depends on _statusComplete. Status 0, or a level below 1, shows a
		// message. Status 1 opens the mission popup and draws the NEW badge, whose rect cycles
		// with indexNewMission. Status 2 uses the completed skin at its own rect. Any other value
		// behaves like 0.
		if( gameManager.instance._nowLevelSpecialMission._statusComplete == 0 || nMyLevel < 1)
		{
			GUI.skin = btn_MissionSpecial;
			if(GUI.Button(rectLvMission, string.Empty))
			{
				if(!gameManager.instance._nowOnPopup && !bReadyPop)
				{
					GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageNoSpecialMission(2);
				}
			}
		}
		else if( gameManager.instance._nowLevelSpecialMission._statusComplete == 1)
		{
			GUI.skin = btn_MissionSpecial;
			if(GUI.Button(rectLvMission, string.Empty))
			{
				
				if(!gameManager.instance._nowOnPopup && !bReadyPop)
				{
					GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
					GameObject.Find("PopupSpecialMission").GetComponent<Script_PopupSpecialMission>().PopSpecialMission();
				}
			}
			Graphics.DrawTexture(rectNewMission[indexNewMission],txNewBadge);
			
		}
		else if( gameManager.instance._nowLevelSpecialMission._statusComplete == 2)
		{
			GUI.skin = btn_MissionSpecialCompl;
			if(GUI.Button(new Rect( 626*screenDX, 18*screenDY, 83*screenDX, 74*screenDY), string.Empty))
			{
				if(!gameManager.instance._nowOnPopup && !bReadyPop)
				{
					GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
					GameObject.Find("PopupSpecialMission").GetComponent<Script_PopupSpecialMission>().PopSpecialMission();
					
				}
			}
		}
		else
		{
			GUI.skin = btn_MissionSpecial;
			if(GUI.Button(rectLvMission, string.Empty))
			{
				
				if(!gameManager.instance._nowOnPopup && !bReadyPop)
				{
					GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageNoSpecialMission(2);
				}
			}
		}
	}
	
	/// <summary>
	/// Draws the cost icon beside the popup's start button. Once bGoSglGame is set, it runs the
	/// start animation, whose final step launches the game. The steps in statusAni 0 and 2 change
	/// by a fixed amount per call rather than per second, so their speed follows how often OnGUI is
	/// called.
	/// </summary>
	void DrawConsumeApple()
	{
		Texture txConsume;
		
		// All three net-game cases pick the same icon; only the single-game panel uses the public
		// txAppleConsume.
		if(!bViewType)
		{
			txConsume = txAppleConsume;
		}
		else	
		{
			if(bSelectVs1)
			   txConsume = txAppleConsume2;
			else if(bSelectVs7)
			   txConsume = txAppleConsume2;
			else
			   txConsume = txAppleConsume2;
		}
		
		
		
		if(bGoSglGame)
		{
			// Worked pass: movFac rises by 2 per call to 12, which takes six calls, then falls at
			// 60 per second. Below -20, alpha drops by 0.01 per call. Below -50, about a second
			// later, the last step fades by 0.05 per call until alpha is under 0.02.
			if(statusAni == 0)
			{
				movFac += 2f;
				Graphics.DrawTexture(new Rect( 808*screenDX, (490+movFac)*screenDY, 52*screenDX, 60*screenDY), txConsume,new Rect( 0f,0f,1f,1f),0,0,0,0);
				if( movFac > 10)	statusAni = 1;
			}
			else if( statusAni == 1 )
			{
				movFac -= 60*Time.deltaTime;
				Graphics.DrawTexture(new Rect( 808*screenDX, (490+movFac)*screenDY, 52*screenDX, 60*screenDY), txConsume,new Rect( 0f,0f,1f,1f),0,0,0,0,new Color(0.5f, 0.5f, 0.5f, alphaFac));
				if( movFac < -20)	alphaFac -= 0.01f;
				if( movFac < -50)	statusAni = 2;
			}
			else if( statusAni == 2 )
			{
				alphaFac -= 0.05f;
				Graphics.DrawTexture(new Rect( 808*screenDX, (490+movFac)*screenDY, 52*screenDX, 60*screenDY), txConsume,new Rect( 0f,0f,1f,1f),0,0,0,0,new Color(0.5f, 0.5f, 0.5f, alphaFac));
				if( alphaFac < 0.02f )
				{
					// Single game. The level from CheckGameLevel is stored as both _GameLevel and
					// _GameLevelOlder so SetGameLevel can restore it when the player returns,
					// per-game counters are reset, and ConnStartSingleGame is called. The game tip
					// is shown only on the first launch from this component, guarded by
					// IsLoadGame.
					if( !bViewType )
					{
						bReadyPop = false;
						if( IsLoadGame )
						{
							GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupGameTip(1,nMyLevel);
							IsLoadGame = false;
						}
						
						gameManager.instance._MyExpOld = nExp;
						
						if( !gameManager.instance._MyCurrentChar._using )
							gameManager.instance._UsingExamCharacter = false;
						
						int level = CheckGameLevel();
						gameManager.instance._GameLevel = level;
						gameManager.instance._GameLevelOlder = level;
						gameManager.instance._nowOnPopup = true;
						gameManager.instance._UseItemPlusExp = 0 ;
						gameManager.instance._MyContinueWin = 0;
						gameManager.instance._IsMulGameMode = false;
						ConnectServer.Instance.ConnStartSingleGame();
						// statusAni 3 matches no branch, so the icon stops drawing and the server
						// call is not made again on later frames.
						statusAni = 3;
					}
					else
					{
						// Net game. The room number is reset to -1 before waiting. _TypeMulGame,
						// copied from bSelectVs1 when the start button was pressed, chooses which
						// wait request is sent.
						if( !gameManager.instance._MyCurrentChar._using )
							gameManager.instance._UsingExamCharacter = false;
						
						gameManager.instance._MulGameConnRoomNo = -1; 
						gameManager.instance._MyExpOld = nExp;
						gameManager.instance._UseItemPlusExp = 0 ;
						gameManager.instance._MyContinueWin = 0;
						if(gameManager.instance._TypeMulGame)
						    ConnectServer.Instance.ConnNetgameWait();
						else
							ConnectServer.Instance.ConnNetgameWait1vs3();
					    statusAni = 3;
					}
					
				}
			}
		}
		else
		{
			Graphics.DrawTexture(new Rect( 808*screenDX, 490*screenDY, 52*screenDX, 60*screenDY), txConsume,new Rect( 0f,0f,1f,1f),0,0,0,0,new Color(0.5f, 0.5f, 0.5f, 1f));
		}
	}
	
	/// <summary>
	/// Same start animation as DrawConsumeApple, drawn at the low-level button position (854, 440).
	/// It is used below level 3, where the game starts without the ready popup, and its net branch
	/// sends ConnNetgameWait in every case.
	/// </summary>
	void DrawConsumeAppleForLowLevel()
	{
		Texture txConsume;
		
		if(!bViewType)
		{
			txConsume = txAppleConsume;
		}
		else	
		{
			if(bSelectVs1)
			   txConsume = txAppleConsume2;
			else if(bSelectVs7)
			   txConsume = txAppleConsume2;
			else
			   txConsume = txAppleConsume2;
		}
		
		if(bGoSglGame)
		{
			if(statusAni == 0)
			{
				movFac += 2f;
				Graphics.DrawTexture(new Rect( 854*screenDX, (440+movFac)*screenDY, 52*screenDX, 60*screenDY), txConsume,new Rect( 0f,0f,1f,1f),0,0,0,0);
				if( movFac > 10)	statusAni = 1;
			}
			else if( statusAni == 1 )
			{
				movFac -= 60*Time.deltaTime;
				Graphics.DrawTexture(new Rect( 854*screenDX, (440+movFac)*screenDY, 52*screenDX, 60*screenDY), txConsume,new Rect( 0f,0f,1f,1f),0,0,0,0,new Color(0.5f, 0.5f, 0.5f, alphaFac));
				if( movFac < -20)	alphaFac -= 0.01f;
				if( movFac < -50)	statusAni = 2;
			}
			else if( statusAni == 2 )
			{
				alphaFac -= 0.05f;
				Graphics.DrawTexture(new Rect( 854*screenDX, (440+movFac)*screenDY, 52*screenDX, 60*screenDY), txConsume,new Rect( 0f,0f,1f,1f),0,0,0,0,new Color(0.5f, 0.5f, 0.5f, alphaFac));
				if( alphaFac < 0.02f )
				{
					if( !bViewType )
					{
						bReadyPop = false;
						if( IsLoadGame )
						{
							GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupGameTip(1,nMyLevel);
							IsLoadGame = false;
						}
						
						gameManager.instance._MyExpOld = nExp;
						
						if( !gameManager.instance._MyCurrentChar._using )
							gameManager.instance._UsingExamCharacter = false;
						
						int level = CheckGameLevel();
						gameManager.instance._GameLevel = level;
						gameManager.instance._GameLevelOlder = level;
						gameManager.instance._nowOnPopup = true;
						gameManager.instance._UseItemPlusExp = 0 ;
						gameManager.instance._MyContinueWin = 0;
						gameManager.instance._IsMulGameMode = false;
						ConnectServer.Instance.ConnStartSingleGame();
						statusAni = 3;
					}
					else
					{
						if( !gameManager.instance._MyCurrentChar._using )
							gameManager.instance._UsingExamCharacter = false;
						
						gameManager.instance._MulGameConnRoomNo = -1; 
						gameManager.instance._MyExpOld = nExp;
						gameManager.instance._UseItemPlusExp = 0 ;
						gameManager.instance._MyContinueWin = 0;
						ConnectServer.Instance.ConnNetgameWait();
						statusAni = 3;
					}
					
				}
			}
		}
		else
		{
			Graphics.DrawTexture(new Rect( 854*screenDX, 440*screenDY, 52*screenDX, 60*screenDY), txConsume,new Rect( 0f,0f,1f,1f),0,0,0,0,new Color(0.5f, 0.5f, 0.5f, 1f));
		}
	}
	
	
	/// <summary>
	/// Shows the current difficulty as stars: one large star holding the star-order number,
	/// followed by smaller stars that make up the count. The group shifts left by 20 units per
	/// extra star. Example: star order 3 puts the large star at x 347 and small ones at 412 and
	/// 452.
	/// </summary>
	void DrawGroupSelected()
	{
		int m=0;
			
		int myLevel = CheckGameLevel();
		int countLevel = 0;
		switch( myLevel )
		{
		case 1:	countLevel = 2;	break;
		case 2:	countLevel = 3;	break;
		case 3:	countLevel = 5;	break;
		case 4:	countLevel = 6;	break;
		case 5:	countLevel = 4;	break;
		case 6:	countLevel = 1;	break;
		case 7:	countLevel = 7;	break;
		case 8:	countLevel = 8;	break;
		default:	break;
		}
		Graphics.DrawTexture(new Rect( (412-(countLevel-1)*20-25)*screenDX, 89*screenDY, 63*screenDX, 60*screenDY), txSelectedLevelStar);
		// The number atlas has nine cells, one for each star count from 1 to 9, so cell
		// (count-1)/9 is drawn inside the large star.
		Graphics.DrawTexture(new Rect( (412-(countLevel-1)*20-7)*screenDX, 105*screenDY, 27*screenDX, 34*screenDY), txNumberInStar, new Rect( (countLevel-1)/9f, 0f, 1/9f, 1f), 0,0,0,0);
		m = 1;
		for(;m < countLevel; m++) 
			Graphics.DrawTexture(new Rect( (412-(countLevel-1)*20+40*m)*screenDX, 112*screenDY, 38*screenDX, 36*screenDY), txSelectedLevelStar);
			
		// ViewScoreForLevel is passed the internal level rather than the star order, because
		// _MySglLevelScore is indexed by the level that CheckGameLevel returns.
		ViewScoreForLevel( myLevel );

		GUI.skin = btnNormal;
		if(GUI.Button(new Rect( 99*screenDX, 21*screenDY, 222*screenDX, 48*screenDY), strBtn[1]))
		{
			if(!gameManager.instance._nowOnPopup)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
				
				GameObject.Find("Popup_TotalScore").GetComponent<Script_ScoreBoard>().PopScoreBoard();
			}					
		}
	}
	
	/// <summary>
	/// Restarts the pulse clock so the single-game best score pulses once; bgame decides whether
	/// that pulse is shown.
	/// </summary>
	public void EffectNewRecord( bool btotal, bool bgame )
	{
		fTimeItemSlot = -1.0f;
		bNewRecordScore = bgame;
		indexNewRecordScore = 0;
	}
	
	
	/// <summary>
	/// Draws the best score for the given level right to left, at the pulse scale. fScUseX and
	/// fScUseY are half of the size growth, so each digit grows around its centre. Level 0 returns
	/// at once because the score array starts at level 1.
	/// </summary>
	void ViewScoreForLevel(int gameLv)
	{
		if( gameLv == 0 )
			return;
		
		float fScWidth = 26*fScaleFacScore[indexNewRecordScore];
		float fScHeight = 30*fScaleFacScore[indexNewRecordScore];
		float fScUseX = ( fScWidth - 26 )/2;
		float fScUseY = ( fScHeight -30 )/2;

		int gameScore = gameManager.instance._MySglLevelScore[gameLv-1];
		int m = gameScore % 10;
		int n=0;
		
		if( gameScore == 0 )
		{
			Graphics.DrawTexture(
					new Rect( (568 - fScUseX)*screenDX, (279 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txSelectedScore, new Rect(0f, 0f, 1/11f, 1f), 0,0,0,0);
		}
		int totalWidth =0;
		// The atlas's eleventh cell is placed before every fourth slot, and the digits after it
		// shift 10 units. Tracing 1234 at scale 1: 4, 3 and 2 land at x 570, 546 and 522, the
		// extra cell at 507, then 1 at 484.
		while( gameScore != 0 )
		{
			n += 1;
			if( n%4 == 0 )
			{
				Graphics.DrawTexture(
					new Rect( (594+totalWidth-(24*(n-1)+15) - fScUseX)*screenDX, (279 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txSelectedScore, new Rect(10/11f, 0f, 1/11f, 1f), 0,0,0,0);
				n += 1;
				totalWidth += 10;
			}
			
			Graphics.DrawTexture(
					new Rect( (594+totalWidth- 24*n - fScUseX)*screenDX, (279 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txSelectedScore, new Rect( m/11f, 0f, 1/11f, 1f), 0,0,0,0);
			gameScore /= 10;
			m = gameScore % 10;
		}
	}
	
	/// <summary>
	/// Maps the flags to the internal level 1–8. A mission gives 7 with the first flag set and 8
	/// without it. Otherwise: no flags gives 1, only the third gives 3, only the first gives 6,
	/// first and second give 2, all three give 4, and first and third give 5. Any other combination
	/// returns 0.
	/// </summary>
	int CheckGameLevel()
	{
		int level=0;
		
		if( isMissionGame )
		{
			if( selOption[0] ) level = 7;
			else level = 8;
		}
		else
		{
			if( !selOption[0] && !selOption[1] && !selOption[2] )
			{
				level = 1;
			}
			else if(  !selOption[0] && !selOption[1] && selOption[2] )
			{
				level = 3;
			}
			else if(  selOption[0] && !selOption[1] && !selOption[2] )
			{
				level = 6;
			}
			else if(  selOption[0] && selOption[1] && !selOption[2] )
			{
				level = 2;
			}
			else if(  selOption[0] && selOption[1] && selOption[2] )
			{
				level = 4;
			}
			else if(  selOption[0] && !selOption[1] && selOption[2] )
			{
				level = 5;
			}
		}
		return level;
	}
	
	/// <summary>
	/// Maps the same flags to star order, the numbering ChangeGameLevel uses, and that order
	/// indexes _MySglTotalScore. Example: only the first flag gives 1 here but 6 from
	/// CheckGameLevel.
	/// </summary>
	int CheckGameLevelForTotalScore()
	{
		int level=0;
		
		if( isMissionGame )
		{
			if( selOption[0] ) level = 7;
			else level = 8;
		}
		else
		{
			if( !selOption[0] && !selOption[1] && !selOption[2] )
			{
				level = 2;
			}
			else if(  !selOption[0] && !selOption[1] && selOption[2] )
			{
				level = 5;
			}
			else if(  selOption[0] && !selOption[1] && !selOption[2] )
			{
				level = 1;
			}
			else if(  selOption[0] && selOption[1] && !selOption[2] )
			{
				level = 3;
			}
			else if(  selOption[0] && selOption[1] && selOption[2] )
			{
				level = 6;
			}
			else if(  selOption[0] && !selOption[1] && selOption[2] )
			{
				level = 4;
			}
		}
		return level;
	}
	
	/// <summary>
	/// Sets the flags from a star-order number 1–8, the reverse of CheckGameLevelForTotalScore.
	/// Example: star 2 clears all three flags, which CheckGameLevel then reads as level 1. Any
	/// other value leaves the selection unchanged.
	/// </summary>
	public void ChangeGameLevel( int nlv )
	{
		
		switch( nlv )
		{
		case 1:
			selOption[0] = true;
			selOption[1] = false;
			selOption[2] = false;	
			isMissionGame = false;
			break;
		case 2:
			selOption[0] = false;
			selOption[1] = false;
			selOption[2] = false;	
			isMissionGame = false;
			break;
		case 3:
			selOption[0] = true;
			selOption[1] = true;
			selOption[2] = false;	
			isMissionGame = false;
			break;
		case 4:
			selOption[0] = true;
			selOption[1] = false;
			selOption[2] = true;	
			isMissionGame = false;
			break;
		case 5:
			selOption[0] = false;
			selOption[1] = false;
			selOption[2] = true;	
			isMissionGame = false;
			break;
		case 6:
			selOption[0] = true;
			selOption[1] = true;
			selOption[2] = true;	
			isMissionGame = false;
			break;
		case 7:
			selOption[0] = true;
			selOption[1] = false;
			selOption[2] = false;	
			isMissionGame = true;
			break;
		case 8:
			selOption[0] = false;
			selOption[1] = false;
			selOption[2] = false;	
			isMissionGame = true;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Draws three mode icons from a seven-cell atlas. The first flag picks cell 3 or 2 and the
	/// second picks 1 or 0. The third slot shows cell 6 for a mission, otherwise 5 or 4 depending
	/// on the third flag.
	/// </summary>
	void DrawSelectedGameMode()
	{
		if(selOption[0])
		{
			Graphics.DrawTexture(new Rect( 391*screenDX, 161*screenDY, 91*screenDX, 91*screenDY), txIconSelectedGame, new Rect(3f/7f,0f,1/7f,1f), 0,0,0,0);			
		}else{
			Graphics.DrawTexture(new Rect( 391*screenDX, 161*screenDY,  91*screenDX, 91*screenDY), txIconSelectedGame, new Rect(2f/7f, 0f, 1/7f, 1f), 0,0,0,0);
		}
		
		if(selOption[1])
		{
			Graphics.DrawTexture(new Rect( 291*screenDX, 161*screenDY, 91*screenDX, 91*screenDY), txIconSelectedGame, new Rect(1f/7f,0f,1/7f,1f), 0,0,0,0);
		}else{
			Graphics.DrawTexture(new Rect( 291*screenDX, 161*screenDY,  91*screenDX, 91*screenDY), txIconSelectedGame, new Rect(0.0f, 0f, 1/7f, 1f), 0,0,0,0);
		}
		
		if(isMissionGame)
		{
			Graphics.DrawTexture(new Rect( 491*screenDX, 161*screenDY, 91*screenDX, 91*screenDY), txIconSelectedGame, new Rect(6f/7f,0f,1/7f,1f), 0,0,0,0);
		}else if(selOption[2]) {
			Graphics.DrawTexture(new Rect( 491*screenDX, 161*screenDY, 91*screenDX, 91*screenDY), txIconSelectedGame, new Rect(5f/7f,0f,1/7f,1f), 0,0,0,0);
		}else{
			Graphics.DrawTexture(new Rect( 491*screenDX, 161*screenDY,  91*screenDX, 91*screenDY), txIconSelectedGame, new Rect(4/7f, 0/3f, 1/7f, 1f), 0,0,0,0);
		}
	}
	
	/// <summary>
	/// Single-game panel. Everything inside BeginGroup uses coordinates relative to rectSingle, so
	/// the layout numbers in the called methods are offsets from (91, 79) design units. Arrows and
	/// mode icons are hidden while the ready popup is open.
	/// </summary>
	void WindowSingleGame()
	{
		Graphics.DrawTexture(rectSingle, txSglBg); 
		GUI.BeginGroup (rectSingle);  

		btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
		btnNormal.label.fontSize = (int)( ((Screen.height*18.0f)/480.0f) );
		GUI.skin = btnNormal;
		GUI.Label(new Rect( 261*screenDX, 272*screenDY, 135*screenDX, 40*screenDY), strUI[0]);

		if(!bReadyPop)
		{
			if( gameManager.instance._bViewSelectArrow )
			{
				SelectButtonGameLevel();
			}
			DrawSelectedGameMode();
		}
		
		UnlockEffectForTutorial(statusUnlock);
		
		DrawGroupSelected();
		DrawOpenGaugeLock();
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Net-game panel, drawn in a group with the same rect as the single-game panel and sharing
	/// DrawOpenGaugeLock with it.
	/// </summary>
	void WindowNetGame()
	{
		Graphics.DrawTexture(rectNet, txNetBg); 
		GUI.BeginGroup(rectNet);
		
		btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
		btnNormal.label.fontSize = (int)( ((Screen.height*18.0f)/480.0f) );
		GUI.skin = btnNormal;
		GUI.Label(new Rect( 27*screenDX, 295*screenDY, 233*screenDX, 40*screenDY), strUI[1]);	
		GUI.Label(new Rect( 597*screenDX, 295*screenDY, 233*screenDX, 40*screenDY), strUI[4]);
		
		SelectVersus();
		
		GUI.skin = skinNetScroll;
		
		DrawMyRank();
		
		DrawOpenGaugeLock();
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the controls outside the panel groups: the shop button, the start button with the
	/// reward options, and the character box. None of them is drawn while the ready popup is open.
	/// Going to the shop saves the level as both _GameLevel and _GameLevelOlder so SetGameLevel can
	/// restore it later.
	/// </summary>
	void ViewItemSet()
	{
		if(!bReadyPop)
		{
			GUI.skin = btnMoveShop;
			if(GUI.Button(new Rect( 867*screenDX, 151*screenDY, 79*screenDX, 65*screenDY), string.Empty))	
			{
				if(!gameManager.instance._nowOnPopup)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					gameManager.instance.SetStatusOldScene(7);
					
					int level = CheckGameLevel();
					gameManager.instance._GameLevel = level;
					gameManager.instance._GameLevelOlder = level;
					ConnectServer.Instance.ConnItemMenu();
				}
			}
		
		
			if(!bViewType)
			{
				GUI.skin = btnGameReady;
				// Below level 3 the start button begins the animation directly, skipping the ready
				// popup, and the flashing overlay and cost icon are drawn here. At tutorial step
				// 20 below level 2, the button loads the tutorial scene instead.
				if( nMyLevel < 3 )
				{
					if(GUI.Button(new Rect( 648*screenDX, 450*screenDY, 247*screenDX, 124*screenDY), strBtn[2]))	
					{
						if(!gameManager.instance._nowOnPopup && !bStart)
						{
							Script_SoundManager.Instance.Effect_MenuBtn();
							GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
					
							if( gameManager.instance._nowTutorStep == 20 && nMyLevel < 2 )
							{
								gameManager.instance.SetStatusScene(20);
								Application.LoadLevel("SC_TutorPlay");
							}
							else if(gameManager.instance._MyAppleCnt > 0)
							{
								gameManager.instance._nowOnPopup = true;
								bStart = true;
								bGoSglGame = true;
								statusAni = 0;
								movFac = 0f;
							}
							else
							{
								GameObject.Find("PopMsg_lackApple").GetComponent<Script_MsgLackApple>().PopUpLackApple();
							}
						}
					}
					// The flash overlay's alpha rises from 0 to 0.8 and falls back at 0.3 per
					// second, about 2.7 seconds each way.
					if( bFlashBtn )
					{
						fFlashBtn-=(0.3f*Time.deltaTime);
						if( fFlashBtn < 0)	bFlashBtn= false;
					}
					else
					{
						fFlashBtn+=(0.3f*Time.deltaTime);
						if( fFlashBtn > 0.8f)	bFlashBtn = true;
					}

					Graphics.DrawTexture(new Rect( 648*screenDX, 450*screenDY, 247*screenDX, 124*screenDY), txBtnReadyFlash,
					new Rect( 0f,0f,1f,1f),0,0,0,0,new Color(0.5f, 0.5f, 0.5f, fFlashBtn));

					DrawConsumeAppleForLowLevel();

				}
				else if(GUI.Button(new Rect( 648*screenDX, 450*screenDY, 247*screenDX, 124*screenDY), strBtn[0]))
				{
					// From level 3 up, the button opens the ready popup through PopReady, and the
					// game is started from the popup's own button.
					if(!gameManager.instance._nowOnPopup)
					{
						Script_SoundManager.Instance.Effect_MenuBtn();
						GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
					
						if( gameManager.instance._nowTutorStep == 20 && nMyLevel < 2 )
						{
							gameManager.instance.SetStatusScene(20);
							Application.LoadLevel("SC_TutorPlay");
						}
						else if(gameManager.instance._MyAppleCnt > 0)
						{
							gameManager.instance._nowOnPopup = true;
							PopReady();
					    }
						else
						{
							GameObject.Find("PopMsg_lackApple").GetComponent<Script_MsgLackApple>().PopUpLackApple();
						}
					}
				}
			}
			else
			{
				// Net reward options: the chosen option is drawn as a Box so it cannot be picked
				// again, and the other as a button. Below level 2 both buttons only show a
				// message.
				if( nMyLevel > 1 )
				{
					if( typeRcv[0] == 2 )
					{
						GUI.skin = optGold;
						GUI.Box(new Rect(628*screenDX, 295*screenDY, 138*screenDX, 79*screenDY),string.Empty );
					}
					else
					{
						GUI.skin = optGold;
						if(GUI.Button(new Rect(628*screenDX, 295*screenDY, 138*screenDX, 79*screenDY), string.Empty))
						{
							typeRcv[0] = 2;
							Script_SoundManager.Instance.Effect_MenuBtn();
							GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
						}
					}

					if( typeRcv[0] == 3 )
					{
						GUI.skin = optApple;
						GUI.Box(new Rect(781*screenDX, 295*screenDY, 138*screenDX, 79*screenDY),string.Empty );
					}
					else
					{
						GUI.skin = optApple;
						if(GUI.Button(new Rect(781*screenDX, 295*screenDY, 138*screenDX, 79*screenDY), string.Empty))
						{
							typeRcv[0] = 3;
							Script_SoundManager.Instance.Effect_MenuBtn();
						    GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
						}
					}

					// Blink marks show while the pulse clock divided by 5 truncates to 0. That
					// holds from -2 up to 5 of the -2 to 8 cycle, about 70% of each second.
					int nSel = (int)(fTimeItemSlot/5f) % 2;
					if( nSel == 0 )
					{
						Graphics.DrawTexture(new Rect(639*screenDX, 316*screenDY, 38*screenDX, 38*screenDY), txSelectBlink);
						Graphics.DrawTexture(new Rect(792*screenDX, 316*screenDY, 38*screenDX, 38*screenDY), txSelectBlink);
					}

					CheckAwardOption( typeRcv[0], typeRcv[1] );

				}
				else
				{
					GUI.skin = optGold;
					if(GUI.Button(new Rect(628*screenDX, 295*screenDY, 138*screenDX, 79*screenDY), string.Empty))
					{
					Script_SoundManager.Instance.Effect_MenuBtn();
					GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 2);
					}
					GUI.skin = optApple;
					if(GUI.Button(new Rect(781*screenDX, 295*screenDY, 138*screenDX, 79*screenDY), string.Empty))
					{
					Script_SoundManager.Instance.Effect_MenuBtn();
					GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 2);
					}
				}

				// The start control stays a disabled Box until a reward option is picked and a
				// versus toggle is on. Both apple checks below require at least 2 apples, since
				// nConst-1 is 1.
				if( typeRcv[0]!= 0 )
				{
					if( bSelectVs7 || bSelectVs1 )
					{
						GUI.skin = btnGameReady;
						if( nMyLevel < 3 )
						{
							if(GUI.Button(new Rect( 648*screenDX, 450*screenDY, 247*screenDX, 124*screenDY), strBtn[2]))
							{
								if(!gameManager.instance._nowOnPopup && !bStart)
								{
									Script_SoundManager.Instance.Effect_MenuBtn();
									GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
							
									int nConst = 0;
									if( bSelectVs1 )	nConst = 2;
									else nConst = 2;
									if(gameManager.instance._MyAppleCnt > nConst-1)
									{
										gameManager.instance._TypeAwardNetGame = typeRcv[0];
										PlayerPrefs.SetInt( "TypeAwardNet", gameManager.instance._TypeAwardNetGame );
										gameManager.instance._TypeMulGame = bSelectVs1;
										
										bStart = true;
										bGoSglGame = true;
										statusAni = 0;
										movFac = 0f;
									}
									else
									{
										GameObject.Find("PopMsg_lackApple").GetComponent<Script_MsgLackApple>().PopUpLackApple();
									}
								}
							}
							if( bFlashBtn )
							{
								fFlashBtn-=(0.3f*Time.deltaTime);
								if( fFlashBtn < 0)	bFlashBtn= false;
							}
							else
							{
								fFlashBtn+=(0.3f*Time.deltaTime);
								if( fFlashBtn > 0.8f)	bFlashBtn = true;
							}

							Graphics.DrawTexture(new Rect( 648*screenDX, 450*screenDY, 247*screenDX, 124*screenDY), txBtnReadyFlash,
							new Rect( 0f,0f,1f,1f),0,0,0,0,new Color(0.5f, 0.5f, 0.5f, fFlashBtn));
							
							DrawConsumeAppleForLowLevel();
						}
						else if(GUI.Button(new Rect( 648*screenDX, 450*screenDY, 247*screenDX, 124*screenDY), strBtn[0]))
						{
							if(!gameManager.instance._nowOnPopup)
							{
								Script_SoundManager.Instance.Effect_MenuBtn();
								GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
							
								int nConst = 0;
								if( bSelectVs1 )	nConst = 2;
								else nConst = 2;
								// Saves the reward choice to gameManager and PlayerPrefs and
								// copies bSelectVs1 to _TypeMulGame, which DrawConsumeApple reads
								// when the popup's start animation ends.
								if(gameManager.instance._MyAppleCnt > nConst-1)
								{
									PopReady();
									gameManager.instance._TypeAwardNetGame = typeRcv[0];
									PlayerPrefs.SetInt( "TypeAwardNet", gameManager.instance._TypeAwardNetGame );
									gameManager.instance._TypeMulGame = bSelectVs1;
								}
								else
								{
									GameObject.Find("PopMsg_lackApple").GetComponent<Script_MsgLackApple>().PopUpLackApple();
								}
							}
						}
					}
					else
					{
						GUI.skin = btnGameReady;
						GUI.Box(new Rect( 648*screenDX, 450*screenDY, 247*screenDX, 124*screenDY), strBtn[0] );
					}

				}
				else
				{
					GUI.skin = btnGameReady;
					GUI.Box(new Rect( 648*screenDX, 450*screenDY, 247*screenDX, 124*screenDY), strBtn[0] );
				}
			}
			
			// The character box is drawn only when gameManager's _bViewSelectCharacter flag is
			// set.
			if( gameManager.instance._bViewSelectCharacter )
			{
				ShowMyEquipCharacter();
			}
		}
	}

	/// <summary>
	/// Draws the check mark on the picked reward option; values other than 1–3 draw nothing.
	/// </summary>
	void CheckAwardOption( int type1, int type2 )
	{
		switch( type1 )
		{
		case 1:
			Graphics.DrawTexture(new Rect(63*screenDX, 357*screenDY, 33*screenDX, 23*screenDY), txOptCheck);
			break;
		case 2:
			Graphics.DrawTexture(new Rect(640*screenDX, 325*screenDY, 33*screenDX, 23*screenDY), txOptCheck);
			break;
		case 3:
			Graphics.DrawTexture(new Rect(794*screenDX, 325*screenDY, 33*screenDX, 23*screenDY), txOptCheck);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Draws an equipped item's icon and count for a slot. The item atlas is 3 columns by 4 rows,
	/// so item type 5 becomes index 4, column 1, row 1, source (1/3, 0.25). Counts are drawn right
	/// to left 18 units apart, and a count of 0 draws a single 0.
	/// </summary>
	void EquipedItem(int slot)
	{
		int s = slot;
		if( gameManager.instance._MyEquipItem[s]._bEquip )
		{
			int n = gameManager.instance._MyEquipItem[s]._nTypeItem-1;
			float u = (n%3)/3f;
			float v = (n/3/4f);
			Graphics.DrawTexture(new Rect((38+106*slot)*screenDX, 79*screenDY, 70*screenDX, 66*screenDY), txItem, new Rect(u,v,1/3f,0.25f), 0,0,0,0);
			
			int itemCnt = gameManager.instance._MyEquipItem[s]._cntItem;
			int num = itemCnt % 10;
			int n1=itemCnt;
			int m =0;
			if( n1 == 0 )
			{
				Graphics.DrawTexture(new Rect((100+104*slot)*screenDX, 67*screenDY, 18*screenDX, 23*screenDY), txHaveNum, new Rect(0f/12f, 0f, 1/12f, 1f), 0,0,0,0 );
			}
			while( n1 != 0 )
			{
				Graphics.DrawTexture(new Rect((100-m*18+104*slot)*screenDX, 67*screenDY, 18*screenDX, 23*screenDY), txHaveNum, new Rect(num/12f, 0f, 1/12f, 1f), 0,0,0,0 );
				n1 /= 10;
				num = n1 % 10;
				m++;
			}
		}
	}
	
	/// <summary>
	/// Restores the flags from the internal level saved in _GameLevelOlder, the reverse of
	/// CheckGameLevel. isMissionGame starts false, so only levels 7 and 8 set it. Unknown values
	/// clear all flags, which reads as level 1.
	/// </summary>
	void SetGameLevel()
	{
		switch( gameManager.instance._GameLevelOlder )
		{
		case 1:
			selOption[0] = false;
			selOption[1] = false;
			selOption[2] = false;
			break;
		case 2:
			selOption[0] = true;
			selOption[1] = true;
			selOption[2] = false;
			break;
		case 3:
			selOption[0] = false;
			selOption[1] = false;
			selOption[2] = true;
			break;
		case 4:
			selOption[0] = true;
			selOption[1] = true;
			selOption[2] = true;
			break;
		case 5:
			selOption[0] = true;
			selOption[1] = false;
			selOption[2] = true;
			break;
		case 6:
			selOption[0] = true;
			selOption[1] = false;
			selOption[2] = false;
			break;
		case 7:
			selOption[0] = true;
			selOption[1] = false;
			selOption[2] = false;
			isMissionGame = true;
			break;
		case 8:
			selOption[0] = false;
			selOption[1] = false;
			selOption[2] = false;
			isMissionGame = true;
			break;
		default:
			selOption[0] = false;
			selOption[1] = false;
			selOption[2] = false;
			
			break;
		}
	}
	
	/// <summary>
	/// Keeps the two versus toggles mutually exclusive. The second toggle is live only above level
	/// 101; below that, a click on it shows a message and is undone, so at levels 2–101 bSelectVs1
	/// always ends true. At level 1 or below, both toggles show a message and are undone.
	/// </summary>
	void SelectVersus()
	{
		if(nMyLevel > 1)
		{
			GUI.skin = togVs1;
			bSelectVs1 = GUI.Toggle(new Rect(46*screenDX, 87*screenDY, 177*screenDX, 203*screenDY), bSelectVs1, string.Empty);
			bSelectVs7 = !bSelectVs1;
		
			GUI.skin = togVs7;
			if(nMyLevel > 101)
			{
				bSelectVs7 = GUI.Toggle(new Rect(246*screenDX, 87*screenDY, 177*screenDX, 203*screenDY), bSelectVs7, string.Empty);
			}
			else
			{
				bSelectVs7 = false;
				bSelectVs7 = GUI.Toggle(new Rect(246*screenDX, 87*screenDY, 177*screenDX, 203*screenDY), bSelectVs7, string.Empty);
				if( bSelectVs7 )
				{
					GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageSoonOpen();
					bSelectVs7 = false;
				}
			}
			
			bSelectVs1 = !bSelectVs7;
		}
		else
		{
			GUI.skin = togVs1;
			bSelectVs1 = false;
			bSelectVs1 = GUI.Toggle(new Rect(46*screenDX, 87*screenDY, 177*screenDX, 203*screenDY), bSelectVs1, string.Empty);
			if(bSelectVs1)
			{
				GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 2);
				bSelectVs1 = false;
			}
			
			bSelectVs7 = false;
			GUI.skin = togVs7;
			bSelectVs7 = GUI.Toggle(new Rect(246*screenDX, 87*screenDY, 177*screenDX, 203*screenDY), bSelectVs7, string.Empty);
			if(bSelectVs7)
			{
				GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 38);
				bSelectVs7 = false;
			}
		}
	}
	
	/// <summary>
	/// Button at the panel's top-left that requests the global ranking from the server, unless a
	/// popup is open.
	/// </summary>
	void DrawMyRank()
	{
		GUI.skin = btnRankList;
		if(GUI.Button(new Rect( 99*screenDX, 21*screenDY, 222*screenDX, 48*screenDY), string.Empty))
		{
			if(!gameManager.instance._nowOnPopup)
			{
			Script_SoundManager.Instance.Effect_MenuBtn();
			GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();
			ConnectServer.Instance.ConnShowGlobalRank();
			}
		}
	}

	/// <summary>
	/// Replays the rank pulse with a sound, but only while the net panel is showing.
	/// </summary>
	public void ViewMyWorldScore()
	{
		if( bViewType )
		{
			Script_SoundManager.Instance.Effect_RenewRecordAll();

			fTimeItemSlot = -1;
			indexNewRecordScore = 0;
			bEndNetGame = true;
		}
	}
	
	/// <summary>
	/// Draws myScore right to left from x 504 using the 17-cell rank atlas, with cell 10 placed
	/// before every fourth slot and the pulse scale taken from fScaleFacRank. The spacing equals
	/// the scaled digit width, so the whole number spreads out as it pulses.
	/// </summary>
	void DrawMyScore()	
	{
		float fScWidth = 15*fScaleFacRank[indexNewRecordScore];
		float fScHeight = 23*fScaleFacRank[indexNewRecordScore];
		float fScUseX = ( fScWidth - 15 )/2;
		float fScUseY = ( fScHeight -23 )/2;

		int myscore = myScore;
		int m = myscore % 10;
		int n=0;
		
		
 if( myscore == 0 )
		{
			Graphics.DrawTexture(
					new Rect( (489 + fScUseX)*screenDX, (77 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txRank, new Rect(0f, 0f, 1/17f, 1f), 0,0,0,0);
		}
		
		while( myscore != 0 )
		{
			n += 1;
			if( n%4 == 0 )
			{
				Graphics.DrawTexture(
					new Rect( (504-fScWidth*(n) + fScUseX)*screenDX, (77 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txRank, new Rect(10/17f, 0f, 1/17f, 1f), 0,0,0,0);
				n += 1;
			}
			
			Graphics.DrawTexture(
					new Rect( (504-fScWidth*(n) + fScUseX)*screenDX, (77 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txRank, new Rect( m/17f, 0f, 1/17f, 1f), 0,0,0,0);
			myscore /= 10;
			m = myscore % 10;
		}
	}
	
	public void ChangeViewStatus( bool bView)
	{
		bViewType = bView;
	}
	
	/// <summary>
	/// True resets the shown level to 1 and lets DrawOpenGaugeLock count it up. False selects star
	/// 2 and restores the real level from gameManager.
	/// </summary>
	public void ShowLevelUP( bool bShow )
	{
		if( bShow )
		{
			nMyLevel = 1 ;
		}
		else
		{
			ChangeGameLevel(2);
			nMyLevel = gameManager.instance._MyLv ;
		}
		
		bLevelUp = bShow;
	}
	
	/// <summary>
	/// Switches back to the single-game panel.
	/// </summary>
	public void ShowWoman( bool bGirl )
	{
		bViewType = false;
	}
	
	/// <summary>
	/// While statusUnlock is 20, set by ShowUnlock(2), advances fFRate at 5 per second and clears
	/// the state once the frame index (fFRate modulo 8) reaches 6. Counting from fFRate 0, that is
	/// 1.2 seconds.
	/// </summary>
	void UnlockEffectForTutorial( int step )
	{
		if( step == 20 )
		{
			fFRate+= (5*Time.deltaTime);
			int nframe = (int)fFRate % 8 ;
			if( nframe >= 6 )
			{
				statusUnlock = 0;
				return ;
			}
		}
	}

	/// <summary>
	/// Loads frames numbered 1 to 7 into slots 0 to 6.
	/// </summary>
	void LoadFrameForCustomize()
	{
		int i=0;
		for(; i<7; ++i)
		{
			int nEff = i+1;
			effLevelUp[i] = (Texture2D)Resources.Load( "FruitEff/Cml_star_Lv2_" + nEff );
		}
	}
	
	/// <summary>
	/// Step 2 clears the flags, which reads as level 1, and arms the tutorial unlock counter; other
	/// steps do nothing.
	/// </summary>
	public void ShowUnlock( int step )
	{
		if(step == 2)
		{
			selOption[0] = false;
			selOption[1] = false;
			selOption[2] = false;
			statusUnlock = 20;
		}
	}
	
	/// <summary>
	/// Sets the third option flag directly, which CheckGameLevel then reads on the next call.
	/// </summary>
	public void TouchGuestOn( bool bGuest )
	{
		selOption[2] = bGuest;
	}
	
	
	/// <summary>
	/// Builds nine-frame tables for the three item slots, where each frame is slightly taller or
	/// wider than the rest, indexed by indexTimeItemSlot. It also builds the mission button rect
	/// and the nine NEW-badge frames indexed by indexNewMission. Frame 0 is the resting size used
	/// by locked and equipped slots. This must run after screenDX is set.
	/// </summary>
	void SetRectItemSlot () 
	{
		rectItemSlot1[0] = new Rect(23*screenDX, 47*screenDY, 98*screenDX, 120*screenDY);
		rectItemSlot1[1] = new Rect(23*screenDX, 35*screenDY, 98*screenDX, 144*screenDY);
		rectItemSlot1[2] = new Rect(14*screenDX, 47*screenDY, 117*screenDX, 120*screenDY);
		rectItemSlot1[3] = new Rect(23*screenDX, 38*screenDY, 98*screenDX, 138*screenDY);
		rectItemSlot1[4] = new Rect(16*screenDX, 47*screenDY, 112*screenDX, 120*screenDY); 
		rectItemSlot1[5] = new Rect(23*screenDX, 41*screenDY, 98*screenDX, 132*screenDY);
		rectItemSlot1[6] = new Rect(18*screenDX, 47*screenDY, 107*screenDX, 120*screenDY);
		rectItemSlot1[7] = new Rect(23*screenDX, 44*screenDY, 98*screenDX, 126*screenDY);
		rectItemSlot1[8] = new Rect(21*screenDX, 47*screenDY, 102*screenDX, 120*screenDY);  
		
		rectItemSlot2[0] = new Rect(129*screenDX, 47*screenDY, 98*screenDX, 120*screenDY);
		rectItemSlot2[1] = new Rect(129*screenDX, 35*screenDY, 98*screenDX, 144*screenDY);
		rectItemSlot2[2] = new Rect(120*screenDX, 47*screenDY, 117*screenDX, 120*screenDY);
		rectItemSlot2[3] = new Rect(129*screenDX, 38*screenDY, 98*screenDX, 138*screenDY);
		rectItemSlot2[4] = new Rect(122*screenDX, 41*screenDY, 112*screenDX, 120*screenDY); 
		rectItemSlot2[5] = new Rect(129*screenDX, 47*screenDY, 98*screenDX, 132*screenDY);
		rectItemSlot2[6] = new Rect(124*screenDX, 44*screenDY, 107*screenDX, 120*screenDY);
		rectItemSlot2[7] = new Rect(129*screenDX, 47*screenDY, 98*screenDX, 126*screenDY);
		rectItemSlot2[8] = new Rect(127*screenDX, 45*screenDY, 102*screenDX, 120*screenDY);
		
		rectItemSlot3[0] = new Rect(235*screenDX, 33*screenDY, 98*screenDX, 136*screenDY);
		rectItemSlot3[1] = new Rect(235*screenDX, 20*screenDY, 98*screenDX, 163*screenDY);
		rectItemSlot3[2] = new Rect(226*screenDX, 33*screenDY, 117*screenDX, 136*screenDY);
		rectItemSlot3[3] = new Rect(235*screenDX, 23*screenDY, 98*screenDX, 156*screenDY);
		rectItemSlot3[4] = new Rect(228*screenDX, 33*screenDY, 112*screenDX, 136*screenDY); 
		rectItemSlot3[5] = new Rect(235*screenDX, 27*screenDY, 98*screenDX, 149*screenDY);
		rectItemSlot3[6] = new Rect(231*screenDX, 33*screenDY, 107*screenDX, 136*screenDY);
		rectItemSlot3[7] = new Rect(235*screenDX, 31*screenDY, 98*screenDX, 142*screenDY);
		rectItemSlot3[8] = new Rect(231*screenDX, 33*screenDY, 102*screenDX, 136*screenDY);
		
		rectLvMission = new Rect(627*screenDX, 18*screenDY, 81*screenDX, 55*screenDY);
		
		rectNewMission[1] = new Rect( 603*screenDX, 3*screenDY, 44*screenDX, 54*screenDY);
		rectNewMission[2] = new Rect( 599*screenDX, 7*screenDY, 52*screenDX, 45*screenDY);
		rectNewMission[3] = new Rect( 603*screenDX, 4*screenDY, 44*screenDX, 51*screenDY);
		rectNewMission[4] = new Rect( 600*screenDX, 7*screenDY, 50*screenDX, 45*screenDY);
		rectNewMission[5] = new Rect( 603*screenDX, 5*screenDY, 44*screenDX, 49*screenDY);
		rectNewMission[6] = new Rect( 601*screenDX, 7*screenDY, 48*screenDX, 45*screenDY);
		rectNewMission[7] = new Rect( 603*screenDX, 6*screenDY, 44*screenDX, 47*screenDY);
		rectNewMission[8] = new Rect( 602*screenDX, 7*screenDY, 46*screenDX, 45*screenDY);
		rectNewMission[0] = new Rect( 603*screenDX, 7*screenDY, 44*screenDX, 45*screenDY);
	}
	
	
	void LoadEffectUnlockItemSlot()
	{
		txUnlockItemSlotEff = new Texture[6];
		txUnlockItemSlotEff[0] = (Texture)Resources.Load( "FruitEff/BombMiss1" );
		txUnlockItemSlotEff[1] = (Texture)Resources.Load( "FruitEff/BombMiss2" );
		txUnlockItemSlotEff[2] = (Texture)Resources.Load( "FruitEff/BombMiss3" );
		txUnlockItemSlotEff[3] = (Texture)Resources.Load( "FruitEff/BombMiss4" );
		txUnlockItemSlotEff[4] = (Texture)Resources.Load( "FruitEff/BombMiss5" );
		txUnlockItemSlotEff[5] = (Texture)Resources.Load( "FruitEff/BombMiss6" );
	}
	
	/// <summary>
	/// Starts the one-second unlock effect and unlocks slots cumulatively: 1 opens the first slot,
	/// 2 the first two, and any other value all three.
	/// </summary>
	public void EffectUnlockItemSlot( int loc )
	{
		fTimeEffUnlockItemSlot = 0f;
		LoadEffectUnlockItemSlot();
		
		if( loc == 1 )
		{
			gameManager.instance.UnLockItemSlot( true, false, false );
		}
		else if( loc == 2 )
		{
			gameManager.instance.UnLockItemSlot( true, true, false );
		}
		else
		{
			gameManager.instance.UnLockItemSlot( true, true, true );
		}
		bUnlockItemSlot = true;

		
	}
	
	/// <summary>
	/// Fills the ready popup's item titles and descriptions from the locale's item file. Each entry
	/// goes to the first slot whose item type equals its id, so a later slot with the same type
	/// keeps empty text. The entry with id 1000 supplies title and description for slots of type 0,
	/// and only the description for slots whose count is 0.
	/// </summary>
	void LoadXmlItemDescription()
	{
		StringBuilder str = new StringBuilder();
		str.AppendFormat( "StreamingAssets/ItemDescriptXML_{0}",gameManager.instance.GetLocale() );
		TextAsset textItem = (TextAsset)Resources.Load( str.ToString() );
		
		XmlDocument xmlDocItem = new XmlDocument();
		// A null XmlResolver stops the parser from fetching external entities or DTDs while
		// loading the text.
		xmlDocItem.XmlResolver = null;
		xmlDocItem.LoadXml( textItem.text.Trim() );
		
		XmlNodeList list = xmlDocItem.SelectNodes( "Items/item" );
		
		foreach( XmlNode item in list )
		{
			// Convert.ToInt16 throws FormatException if an id attribute is not a number.
			int id = Convert.ToInt16( item.Attributes.GetNamedItem("id").Value );

			if( id == gameManager.instance._MyEquipItem[0]._nTypeItem )
			{
				strReadyItemTitle[0] = item.SelectSingleNode("title").InnerText;
				strReadyItemDescript[0] = item.SelectSingleNode("description").InnerText;
			}
			else if( id == gameManager.instance._MyEquipItem[1]._nTypeItem )
			{
				strReadyItemTitle[1] = item.SelectSingleNode("title").InnerText;
				strReadyItemDescript[1] = item.SelectSingleNode("description").InnerText;
			}
			else if( id == gameManager.instance._MyEquipItem[2]._nTypeItem )
			{
				strReadyItemTitle[2] = item.SelectSingleNode("title").InnerText;
				strReadyItemDescript[2] = item.SelectSingleNode("description").InnerText;
			}

			for( int i=0; i<3; ++i )
			{
				if( id == 1000 && gameManager.instance._MyEquipItem[i]._nTypeItem == 0 )
				{
					strReadyItemTitle[i] = item.SelectSingleNode("title").InnerText;
					strReadyItemDescript[i] = item.SelectSingleNode("description").InnerText;
				}
				else if( id == 1000 && gameManager.instance._MyEquipItem[i]._cntItem == 0 )
				{
					strReadyItemDescript[i] = item.SelectSingleNode("description").InnerText;
				}
			}
		}
	}

	/// <summary>
	/// Opens the ready popup. InitReady prepares its content, then the grow animation restarts from
	/// frame 0 with bReadyEffStop cleared so that Update drives it.
	/// </summary>
	public void PopReady()
	{
		InitReady();

		fTimeReadyPop = 0.0f;
		bReadyPop = true;
		
		bReadyEffStop = false;
		bPause = false;
	}
	
	/// <summary>
	/// Closes the popup and undoes a start that is in progress. Clearing txReadyPopBg makes
	/// InitReady reload the popup textures the next time the popup opens.
	/// </summary>
	public void PopReadyCancel()
	{
		gameManager.instance._nowOnPopup = false;
		txReadyPopBg = null;
		txNumber = null;
		txReadyPopSgl = null;
		txReadyPopMul= null;

		bStart = false;
		bGoSglGame = false;
		statusAni = 0;
		bPause = false;
		bReadyPop= false;
	}
	
	/// <summary>
	/// Clears only the pause flag, so the popup stays open and its buttons respond again.
	/// </summary>
	public void PopReadyNotCancel()
	{
		bPause = false;
	}
	
	/// <summary>
	/// Marks both the scene and the old scene as 41, so returning from the item menu reopens this
	/// popup in Start. It then loads the popup textures when missing, builds the frames, resets and
	/// reloads the item text, and sets _nowOnPopup. The frames go from 394 units wide up to 827,
	/// then down through 772 and 795 to the final 788.
	/// </summary>
	void InitReady()
	{
		gameManager.instance.SetStatusOldScene(41);
		gameManager.instance.SetStatusScene(41);

		if( txReadyPopBg == null )
		{
			txReadyPopBg = (Texture)Resources.Load( "Gamemenu/GameReadyBg" );
			txReadyPopSgl = (Texture)Resources.Load( "Gamemenu/GameReadySglBg" );
			txReadyPopMul= (Texture)Resources.Load( "Gamemenu/GameReadyMulBg" );
			txNumber = (Texture)Resources.Load( "Common/number_resultscore" );
			txNothingBg = (Texture)Resources.Load( "Common/NothingBg" );
		}

		rectReadyGame[0] = new Rect(305*screenDX,176*screenDY,394*screenDX,275*screenDY);
		rectReadyGame[1] = new Rect(58*screenDX,9*screenDY,827*screenDX,577*screenDY);
		rectReadyGame[2] = new Rect(89*screenDX,30*screenDY,772*screenDX,539*screenDY);
		rectReadyGame[3] = new Rect(76*screenDX,21*screenDY,795*screenDX,555*screenDY);
		rectReadyGame[4] = new Rect(80*screenDX,24*screenDY,788*screenDX,550*screenDY);

		styleReadyItem.font = gameManager.instance.m_localFont;
		styleReadyDcrp.font = gameManager.instance.m_localFont;
		styleReadyItem.fontSize = (int)( ((Screen.height*15.0f)/480.0f) );
		styleReadyDcrp.fontSize = (int)( ((Screen.height*13.0f)/480.0f) );

		for( int i=0; i<3; ++i )
		{
			strReadyItemTitle[i] = string.Empty;
			strReadyItemDescript[i] = string.Empty;
		}
		
		LoadXmlItemDescription();

		gameManager.instance._nowOnPopup = true;
	}
	
	/// <summary>
	/// Window callback for the ready popup. During the grow phase it draws only the background
	/// frame for the current step. Once bReadyEffStop is set, it draws the full content: item
	/// slots, the mode or rank information, the start button, the cost icon and the cancel button.
	/// </summary>
	void DoWindowReady(int windowID)
	{
		Graphics.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), txNothingBg );
	
		int I = (int)fTimeReadyPop;
		if( bReadyEffStop )
		{
			Graphics.DrawTexture( rectReadyGame[4], txReadyPopBg );

			GUI.BeginGroup(new Rect(80*screenDX,24*screenDY,788*screenDX,550*screenDY));
			DrawReadyEquipItem();
			DrawReadyEquipItemString();
			if(!bViewType)
			{
				Graphics.DrawTexture( new Rect(67*screenDX,408*screenDY,696*screenDX,118*screenDY), txReadyPopSgl);
				GUI.BeginGroup (new Rect(67*screenDX,408*screenDY,696*screenDX,118*screenDY));

				btnNormal.label.fontSize = (int)( ((Screen.height*12.0f)/480.0f) );
				btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);

				GUI.skin = btnNormal;
				GUI.Label(new Rect( 70*screenDX, 13*screenDY, 110*screenDX, 30*screenDY), strUI[5]);	
				GUI.Label(new Rect( 278*screenDX, 13*screenDY, 159*screenDX, 30*screenDY), strUI[6]);	
				GUI.Label(new Rect( 493*screenDX, 13*screenDY, 159*screenDX, 30*screenDY), strUI[7]);	

				GUI.EndGroup();

				btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
				DrawReadySelectedMode( CheckGameLevel() );
				DrawReadyBestScore();
				DrawReadyTotalBestScore();
			}
			else
			{
				Graphics.DrawTexture( new Rect(67*screenDX,408*screenDY,696*screenDX,118*screenDY), txReadyPopMul);
				GUI.BeginGroup (new Rect(67*screenDX,408*screenDY,696*screenDX,118*screenDY));

				btnNormal.label.fontSize = (int)( ((Screen.height*15.0f)/480.0f) );
				btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);

				GUI.skin = btnNormal;
				GUI.Label(new Rect( 122*screenDX, 13*screenDY, 168*screenDX, 40*screenDY), strUI[8]);	
				GUI.Label(new Rect( 406*screenDX, 13*screenDY, 162*screenDX, 40*screenDY), strUI[9]);	

				GUI.EndGroup();

				btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
				DrawReadyWorldRank();
				DrawReadyRankPoint();
			}
			GUI.EndGroup();

			GUI.skin = btnSglStart;
			// After a click the start button is drawn as a label, so it cannot fire twice, and
			// bPause also blocks it. The launch itself happens at the end of DrawConsumeApple.
			if(!bStart)
			{
				if(GUI.Button(new Rect( 813*screenDX, 498*screenDY, 141*screenDX, 141*screenDY), strBtn[2]))	
				{
					if( !bPause )
					{
						Script_SoundManager.Instance.StopPlayBGM();
						bStart = true;
						bGoSglGame = true;
						statusAni = 0;
						movFac = 0f;
					}
				}
			}
			else
			{
				GUI.Label(new Rect( 813*screenDX, 498*screenDY, 141*screenDX, 141*screenDY), strBtn[2]);
			}
			DrawConsumeApple();
			
			GUI.skin = btnCancel;
			// GUI.Button is evaluated first, so the cancel button stays visible and clickable
			// after a start but does nothing. A cancel restores scene status 7 and closes the
			// popup without clearing the loaded textures.
			if( GUI.Button(new Rect( 833*screenDX, 85*screenDY, 65*screenDX, 65*screenDY), string.Empty) && !bStart )
			{
				Script_SoundManager.Instance.Effect_MenuBtn();

				gameManager.instance.SetStatusScene(7);
				gameManager.instance.SetStatusOldScene(7);
				gameManager.instance._nowOnPopup = false;
				bStart = false;
				bGoSglGame = false;
				statusAni = 0;
				bPause = false;
				bReadyPop = false;
			}
		}
		else
		{
			Graphics.DrawTexture( rectReadyGame[I], txReadyPopBg );
		}
	}
	
	/// <summary>
	/// Draws the world rank right to left, shifted right by 7 units per digit. Example: rank 123 at
	/// scale 1 has three digits, so 3, 2 and 1 land at x 274, 259 and 244. A rank of 0 draws a
	/// single 0 and returns.
	/// </summary>
	void DrawReadyWorldRank()
	{
		float fScWidth = 15*fScaleFacRank[indexNewRecordScore];
		float fScHeight = 23*fScaleFacRank[indexNewRecordScore];
		float fScUseX = ( fScWidth - 15 )/2;
		float fScUseY = ( fScHeight -23 )/2;

		int myscore = gameManager.instance._MyWorldRank;
		int m = myscore % 10;
		int n=0;		
		
		if( myscore == 0 )
		{
			GUI.DrawTextureWithTexCoords(
					new Rect( (268 + fScUseX)*screenDX, (473 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txRank, new Rect(0f, 0f, 1/17f, 1f));
			return;
		}

		int nScore = myscore;
		int nSum=0;
		// Counts the digits first, so the shift is known before the first digit is drawn.
		while( nScore != 0 )
		{
			nScore /= 10;
			nSum += 1 ;
		}

		while( myscore != 0 )
		{
			n += 1;
			if( n%4 == 0 )
			{
				GUI.DrawTextureWithTexCoords(
					new Rect( (268+7*nSum-fScWidth*(n) + fScUseX)*screenDX, (473 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txRank, new Rect(10/17f, 0f, 1/17f, 1f));
				n += 1;
			}
			
			GUI.DrawTextureWithTexCoords(
					new Rect( (268+7*nSum-fScWidth*(n) + fScUseX)*screenDX, (473 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txRank, new Rect( m/17f, 0f, 1/17f, 1f));
			myscore /= 10;
			m = myscore % 10;
		}
	}
	
	/// <summary>
	/// Draws myScore like DrawMyScore, but at x 592 and with its own pulse counter started by
	/// Update. The counter advances 10 per second and resets once past 8, so frames 0–8 play in
	/// under a second.
	/// </summary>
	void DrawReadyRankPoint()
	{
		int nframe=0;

		if(bEffReadyRankPoint)
		{
			fEffReadyRankPoint+=(10f*Time.deltaTime);
 			nframe = (int)fEffReadyRankPoint ;
			if( fEffReadyRankPoint > 8 )
			{
				fEffReadyRankPoint = 0;
				bEffReadyRankPoint = false;
			}
		}

		float fScWidth = 15*fScaleFacRank[nframe];
		float fScHeight = 23*fScaleFacRank[nframe];
		float fScUseX = ( fScWidth - 15 )/2;
		float fScUseY = ( fScHeight -23 )/2;

		int myscore = myScore;
		int m = myscore % 10;
		int n=0;
		
		if( myscore == 0 )
		{
			GUI.DrawTextureWithTexCoords(
					new Rect( (592 + fScUseX)*screenDX, (473 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txRank, new Rect(0f, 0f, 1/17f, 1f));
		}
		
		while( myscore != 0 )
		{
			n += 1;
			if( n%4 == 0 )
			{
				GUI.DrawTextureWithTexCoords(
					new Rect( (592-fScWidth*(n) + fScUseX)*screenDX, (473 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txRank, new Rect(10/17f, 0f, 1/17f, 1f));
				n += 1;
			}
			
			GUI.DrawTextureWithTexCoords(
					new Rect( (592-fScWidth*(n) + fScUseX)*screenDX, (473 - fScUseY)*screenDY, fScWidth*screenDX, fScHeight*screenDY), 
					txRank, new Rect( m/17f, 0f, 1/17f, 1f));
			myscore /= 10;
			m = myscore % 10;
		}
	}

	/// <summary>
	/// Draws the best score for the internal level right to left from x 480, 16 units apart, with
	/// the eleventh atlas cell before every fourth slot. Score 345 puts 5 at 480, 4 at 464 and 3 at
	/// 448.
	/// </summary>
	void DrawReadyBestScore()
	{
		int level = CheckGameLevel();
		int gameScore = gameManager.instance._MySglLevelScore[level-1];
		int m = gameScore % 10;
		int n=0;	
		if( gameScore == 0 )
		{
			Graphics.DrawTexture(
					new Rect( (480 - 19*n)*screenDX, 466*screenDY, 17*screenDX, 21*screenDY), 
					txNumber, new Rect(m/11f, 0f, 1/11f, 1f), 0,0,0,0);
		}

		while( gameScore != 0 )
		{
			n += 1;
			if( n%4 == 0 )
			{
				Graphics.DrawTexture(
					new Rect( (480-16*(n-1))*screenDX, 466*screenDY, 17*screenDX, 21*screenDY), 
					txNumber, new Rect(10/11f, 0f, 1/11f, 1f), 0,0,0,0);
				n += 1;
			}
			
			Graphics.DrawTexture(
					new Rect( (480-16*(n-1))*screenDX, 466*screenDY, 17*screenDX, 21*screenDY), 
					txNumber, new Rect( m/11f, 0f, 1/11f, 1f), 0,0,0,0);
			gameScore /= 10;
			m = gameScore % 10;
		}
	}
	
	/// <summary>
	/// Same layout at x 696 for _MySglTotalScore, indexed by the star order from
	/// CheckGameLevelForTotalScore instead of the internal level.
	/// </summary>
	void DrawReadyTotalBestScore()
	{
		int level = CheckGameLevelForTotalScore();
		int gameScore = gameManager.instance._MySglTotalScore[level-1];
		int m = gameScore % 10;
		int n=0;	
		if( gameScore == 0 )
		{
			Graphics.DrawTexture(
					new Rect( (696 - 19*n)*screenDX, 466*screenDY, 17*screenDX, 21*screenDY), 
					txNumber, new Rect(m/11f, 0f, 1/11f, 1f), 0,0,0,0);
		}

		while( gameScore != 0 )
		{
			n += 1;
			if( n%4 == 0 )
			{
				Graphics.DrawTexture(
					new Rect( (696-16*(n-1))*screenDX, 466*screenDY, 17*screenDX, 21*screenDY), 
					txNumber, new Rect(10/11f, 0f, 1/11f, 1f), 0,0,0,0);
				n += 1;
			}
			
			Graphics.DrawTexture(
					new Rect( (696-16*(n-1))*screenDX, 466*screenDY, 17*screenDX, 21*screenDY), 
					txNumber, new Rect( m/11f, 0f, 1/11f, 1f), 0,0,0,0);
			gameScore /= 10;
			m = gameScore % 10;
		}
	}
	
	/// <summary>
	/// Draws a row of as many stars as the star order, centred on x 204. Seven or eight stars use
	/// the 34-unit size so the row fits; fewer use 44 units. Example: three stars at x 138, 182 and
	/// 226 span 138 to 270. Unknown levels draw two stars.
	/// </summary>
	void DrawReadySelectedMode(int level)
	{
		int nlevel = 0;
		switch( level )
		{
		case 1:	nlevel = 2;	break;
		case 2:	nlevel = 3;	break;
		case 3:	nlevel = 5;	break;
		case 4:	nlevel = 6;	break;
		case 5:	nlevel = 4;	break;
		case 6:	nlevel = 1;	break;
		case 7:	nlevel = 7;	break;
		case 8:	nlevel = 8;	break;
		default:	nlevel = 2;	break;
		}

		if( nlevel > 6 )//8, 7
		{
			for( int i=0; i<nlevel; ++i )
			{
				Graphics.DrawTexture( new Rect( (204-nlevel*17+34*i)*screenDX, 451*screenDY, 34*screenDX, 34*screenDY ), txSelectedLevelStar);
			}
		}
		else
		{
			for( int i=0; i<nlevel; ++i )
			{
				Graphics.DrawTexture( new Rect( (204-nlevel*22+44*i)*screenDX, 451*screenDY, 44*screenDX, 44*screenDY ), txSelectedLevelStar);
			}
		}		
	}
		
	/// <summary>
	/// Only non-empty strings are drawn, so a slot for which LoadXmlItemDescription found no entry
	/// shows no text.
	/// </summary>
	void DrawReadyEquipItemString()
	{
		for( int i=0; i<3; ++i )
		{
			if(  strReadyItemTitle[i] != string.Empty )
			{
				GUI.Label(new Rect( (104+235*i)*screenDX, 258*screenDY, 155*screenDX, 35*screenDY), strReadyItemTitle[i], styleReadyItem);	
			}

			if(  strReadyItemDescript[i] != string.Empty )
			{
				GUI.Label(new Rect( (80+237*i)*screenDX, 303*screenDY, 200*screenDX, 80*screenDY), strReadyItemDescript[i], styleReadyDcrp);	
			}
		}
	}
	
	/// <summary>
	/// Draws the three item slots in the ready popup. Locked slots show a lock and a message on
	/// click, unlocked empty slots pulse through the nine rect frames, and equipped slots stay at
	/// frame 0. A click on an unlocked slot, when neither paused nor started, saves the level,
	/// writes 41 as the old scene so Start reopens this popup, and goes to the item menu.
	/// </summary>
	void DrawReadyEquipItem()
	{
		GUI.skin = ItemSlot01;
		if( gameManager.instance._bMyEquipLock[0] )
		{
			if( gameManager.instance._MyEquipItem[0]._bEquip )
			{
				if(GUI.Button(new Rect(rectItemSlot1[0].x+172*screenDX, rectItemSlot1[0].y+69*screenDY, rectItemSlot1[0].width, rectItemSlot1[0].height), string.Empty) && !bPause && !bStart)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					gameManager.instance.SetStatusOldScene(41);
					
					int level = CheckGameLevel();
					gameManager.instance._GameLevel = level;
					gameManager.instance._GameLevelOlder = level;
					
					bReadyPop= false;
					
					ConnectServer.Instance.ConnItemMenu();
				}
			}
			else if(GUI.Button(new Rect(rectItemSlot1[indexTimeItemSlot].x+172*screenDX, rectItemSlot1[indexTimeItemSlot].y+69*screenDY, rectItemSlot1[indexTimeItemSlot].width, rectItemSlot1[indexTimeItemSlot].height), string.Empty) && !bPause && !bStart)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				gameManager.instance.SetStatusOldScene(41);
				
				int level = CheckGameLevel();
				gameManager.instance._GameLevel = level;
				gameManager.instance._GameLevelOlder = level;
				bReadyPop= false;
				ConnectServer.Instance.ConnItemMenu();
			}
		}
		else
		{
			if(GUI.Button(new Rect(rectItemSlot1[0].x+172*screenDX, rectItemSlot1[0].y+69*screenDY, rectItemSlot1[0].width, rectItemSlot1[0].height), string.Empty) && !bPause && !bStart)
			{
				GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 3);
			}
			GUI.Box(new Rect(rectItemSlot1[0].x+172*screenDX, rectItemSlot1[0].y+69*screenDY, rectItemSlot1[0].width, rectItemSlot1[0].height),string.Empty );
			Graphics.DrawTexture(new Rect(rectItemSlot1[0].x+199*screenDX, rectItemSlot1[0].y+104*screenDY, 46*screenDX, 52*screenDY), txLockItem);
		}
		EquipedItemReady( 0 );
		
		GUI.skin = ItemSlot02;
		if( gameManager.instance._bMyEquipLock[1] )
		{
			if( gameManager.instance._MyEquipItem[1]._bEquip )
			{				
				if(GUI.Button(new Rect(rectItemSlot2[0].x+237*screenDX, rectItemSlot2[0].y+69*screenDY, rectItemSlot2[0].width, rectItemSlot2[0].height), string.Empty) && !bPause && !bStart)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					gameManager.instance.SetStatusOldScene(41);
					
					int level = CheckGameLevel();
					gameManager.instance._GameLevel = level;
					gameManager.instance._GameLevelOlder = level;
					
					bReadyPop= false;
					
					ConnectServer.Instance.ConnItemMenu();
				}
			}
			else if(GUI.Button(new Rect(rectItemSlot2[indexTimeItemSlot].x+237*screenDX, rectItemSlot2[indexTimeItemSlot].y+69*screenDY, rectItemSlot2[indexTimeItemSlot].width, rectItemSlot2[indexTimeItemSlot].height), string.Empty) && !bPause && !bStart)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				gameManager.instance.SetStatusOldScene(41);
				
				int level = CheckGameLevel();
				gameManager.instance._GameLevel = level;
				gameManager.instance._GameLevelOlder = level;
				bReadyPop= false;
				ConnectServer.Instance.ConnItemMenu();
			}
		}
		else
		{
			if(GUI.Button(new Rect(rectItemSlot2[0].x+237*screenDX, rectItemSlot2[0].y+69*screenDY, rectItemSlot2[0].width, rectItemSlot2[0].height), string.Empty) && !bPause && !bStart)
			{
				GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 6);
			}
			GUI.Box(new Rect(rectItemSlot2[0].x+237*screenDX, rectItemSlot2[0].y+69*screenDY, rectItemSlot2[0].width, rectItemSlot2[0].height),string.Empty );
			Graphics.DrawTexture(new Rect(rectItemSlot2[0].x+264*screenDX, rectItemSlot2[0].y+104*screenDY, 46*screenDX, 52*screenDY), txLockItem);
		}
		EquipedItemReady( 1 );
			
		GUI.skin = ItemSlot03;
		if( gameManager.instance._bMyEquipLock[2] )
		{
			if( gameManager.instance._MyEquipItem[2]._bEquip )
			{
				if(GUI.Button(new Rect(rectItemSlot3[0].x+303*screenDX, rectItemSlot3[0].y+69*screenDY, rectItemSlot3[0].width, rectItemSlot3[0].height), string.Empty) && !bPause && !bStart)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					gameManager.instance.SetStatusOldScene(41);
					
					int level = CheckGameLevel();
					gameManager.instance._GameLevel = level;
					gameManager.instance._GameLevelOlder = level;
					
					bReadyPop= false;
					
					ConnectServer.Instance.ConnItemMenu();
				}
			}
			else if(GUI.Button(new Rect(rectItemSlot3[indexTimeItemSlot].x+303*screenDX, rectItemSlot3[indexTimeItemSlot].y+69*screenDY, rectItemSlot3[indexTimeItemSlot].width, rectItemSlot3[indexTimeItemSlot].height), string.Empty) && !bPause && !bStart)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				gameManager.instance.SetStatusOldScene(41);
				
				int level = CheckGameLevel();
				gameManager.instance._GameLevel = level;
				gameManager.instance._GameLevelOlder = level;
				bReadyPop= false;
				ConnectServer.Instance.ConnItemMenu();
			}
		}
		else
		{
			if(GUI.Button(new Rect(rectItemSlot3[0].x+303*screenDX, rectItemSlot3[0].y+69*screenDY, rectItemSlot3[0].width, rectItemSlot3[0].height), string.Empty) && !bPause && !bStart)
			{
				GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 23);
			}
			GUI.Box(new Rect(rectItemSlot3[0].x+303*screenDX, rectItemSlot3[0].y+69*screenDY, rectItemSlot3[0].width, rectItemSlot3[0].height),string.Empty );
			Graphics.DrawTexture(new Rect(rectItemSlot3[0].x+328*screenDX, rectItemSlot3[0].y+114*screenDY, 46*screenDX, 52*screenDY), txLockItem);
		}
		EquipedItemReady( 2 );
	}
	
	/// <summary>
	/// Same icon and count drawing as EquipedItem, at the popup's positions, 171 units apart.
	/// </summary>
	void EquipedItemReady(int slot)
	{
		int s = slot;
		if( gameManager.instance._MyEquipItem[s]._bEquip )
		{
			int n = gameManager.instance._MyEquipItem[s]._nTypeItem-1;
			float u = (n%3)/3f;
			float v = (n/3/4f);
			Graphics.DrawTexture(new Rect((211+171*slot)*screenDX, 145*screenDY, 70*screenDX, 66*screenDY), txItem, new Rect(u,v,1/3f,0.25f), 0,0,0,0 );
			
			int itemCnt = gameManager.instance._MyEquipItem[s]._cntItem;
			int num = itemCnt % 10;
			int n1=itemCnt;
			int m =0;
			if( n1 == 0 )
			{
				Graphics.DrawTexture(new Rect((266+171*slot)*screenDX, 128*screenDY, 18*screenDX, 23*screenDY), txHaveNum, new Rect(0f/12f, 0f, 1/12f, 1f), 0,0,0,0 );
			}
			while( n1 != 0 )
			{
				Graphics.DrawTexture(new Rect((264-m*18+171*slot)*screenDX, 128*screenDY, 18*screenDX, 23*screenDY), txHaveNum, new Rect(num/12f, 0f, 1/12f, 1f), 0,0,0,0 );
				n1 /= 10;
				num = n1 % 10;
				m++;
			}
		}
	}
	
	/// <summary>
	/// Reads the localized button texts into strBtn by id. The ids must be 0–2, otherwise the
	/// assignment throws IndexOutOfRangeException.
	/// </summary>
	void LoadXmlSelectButton()
	{
		StringBuilder str = new StringBuilder();
		str.AppendFormat( "StreamingAssets/Button_{0}",gameManager.instance.GetLocale() );
		TextAsset textMessage = (TextAsset)Resources.Load( str.ToString() );
		
		XmlDocument xmlDocMessage = new XmlDocument();
		xmlDocMessage.XmlResolver = null;
		xmlDocMessage.LoadXml( textMessage.text.Trim() );

		XmlNodeList list = xmlDocMessage.SelectNodes( "Buttons/GameSelect/button" );
		
		foreach( XmlNode button in list )
		{
			int id = Convert.ToInt16( button.Attributes.GetNamedItem("id").Value );
			strBtn[id] = button.InnerText;
		}
	}
	
	/// <summary>
	/// Reads the localized panel labels into strUI the same way; the ids must be 0–9.
	/// </summary>
	void LoadXmlSelectUI()
	{
		StringBuilder str = new StringBuilder();
		str.AppendFormat( "StreamingAssets/Message_{0}",gameManager.instance.GetLocale() );
		TextAsset textMessage = (TextAsset)Resources.Load( str.ToString() );
		
		XmlDocument xmlDocMessage = new XmlDocument();
		xmlDocMessage.XmlResolver = null;
		xmlDocMessage.LoadXml( textMessage.text.Trim() );
		
		XmlNodeList list = xmlDocMessage.SelectNodes( "Messages/GameSelect/ui" );
		
		foreach( XmlNode ui in list )
		{
			int id = Convert.ToInt16( ui.Attributes.GetNamedItem("id").Value );
			strUI[id] = ui.InnerText;
		}
	}


	/// <summary>
	/// Checks the current character and loads what the character box needs. Types 101–104 with no
	/// HP, and type "0", are marked as not in use, and setup stops there. The portrait cell comes
	/// from the level in a 5 by 5 grid: level 7 gives index 6 and cell (0.2, 0.2).
	/// </summary>
	public void InitEquipCharacter()
	{
		if( !gameManager.instance._MyCurrentChar._using )	return;
		
		if( gameManager.instance._MyCurrentChar._type == "101" ||
			gameManager.instance._MyCurrentChar._type == "102" ||
			gameManager.instance._MyCurrentChar._type == "103" ||
			gameManager.instance._MyCurrentChar._type == "104")
		{
			if( gameManager.instance._MyCurrentChar._currentHP == 0 )
			{
				gameManager.instance._MyCurrentChar._using = false;
				return ;
			}
		}

		if( gameManager.instance._MyCurrentChar._type == "0" )
		{
			gameManager.instance._MyCurrentChar._using = false;
			return ;
		}
		
		txCharHPGauge = (Texture)Resources.Load( "Character/char_hppoint" );
		txCharHPItemSet = (Texture)Resources.Load( "Character/char_HPitemSet" );
		txNumberCharLv = (Texture)Resources.Load( "Common/number_charlv" );
		
		float crX = (gameManager.instance._MyCurrentChar._level-1)%5/5f;
		float crY = (gameManager.instance._MyCurrentChar._level-1)/5/5f;
		gameManager.instance._MyCurrentChar._uvChar = new Vector2( crX, crY );
		
		switch( gameManager.instance._MyCurrentChar._type )
		{
		case "1":
			txCharEquip = (Texture)Resources.Load( "Character/char_orange" );
			gameManager.instance._UsingExamCharacter = false;
			break;
		case "2":
			txCharEquip = (Texture)Resources.Load( "Character/char_berry" );
			gameManager.instance._UsingExamCharacter = false;
			break;
		case "3":
			txCharEquip = (Texture)Resources.Load( "Character/char_bb" );
			gameManager.instance._UsingExamCharacter = false;
			break;
		case "4":
			txCharEquip = (Texture)Resources.Load( "Character/char_kiwi" );
			gameManager.instance._UsingExamCharacter = false;
			break;
		// Types 101–104 reuse the base character textures at the fixed cell (0.8, 0.2) and set
		// _UsingExamCharacter, which DrawConsumeApple clears when the character is not in use.
		case "101":
			txCharEquip = (Texture)Resources.Load( "Character/char_orange" );
			gameManager.instance._MyCurrentChar._uvChar.x = 0.8f;
			gameManager.instance._MyCurrentChar._uvChar.y = 0.2f;
			gameManager.instance._UsingExamCharacter = true;
			break;
		case "102":
			txCharEquip = (Texture)Resources.Load( "Character/char_berry" );
			gameManager.instance._MyCurrentChar._uvChar.x = 0.8f;
			gameManager.instance._MyCurrentChar._uvChar.y = 0.2f;
			gameManager.instance._UsingExamCharacter = true;
			break;
		case "103":
			txCharEquip = (Texture)Resources.Load( "Character/char_bb" );
			gameManager.instance._MyCurrentChar._uvChar.x = 0.8f;
			gameManager.instance._MyCurrentChar._uvChar.y = 0.2f;
			gameManager.instance._UsingExamCharacter = true;
			break;
		case "104":
			txCharEquip = (Texture)Resources.Load( "Character/char_kiwi" );
			gameManager.instance._MyCurrentChar._uvChar.x = 0.8f;
			gameManager.instance._MyCurrentChar._uvChar.y = 0.2f;
			gameManager.instance._UsingExamCharacter = true;
			break;
		default:
			txCharEquip = null;
			gameManager.instance._UsingExamCharacter = false;
			break;
		}

		rectChar = new Rect( (156)*screenDX, (10)*screenDY, 
				120*screenDX, 120*screenDY);


		nTypeUseHPItem = 0 ;
		LoadXmlCharacterHP();
	}

	/// <summary>
	/// Draws the character box at (145, 445): the HP button, HP gauge, portrait, level, HP timer
	/// and use-HP effect. The whole box also acts as an invisible button to the shop.
	/// </summary>
	void ShowMyEquipCharacter()
	{
		GUI.BeginGroup(new Rect(145*screenDX,445*screenDY,292*screenDX,124*screenDY));

		Graphics.DrawTexture(new Rect(0, 0, 292*screenDX, 124*screenDY), txCharSetBg);

		GUI.skin = btnCharHPPlus;
		if( GUI.Button(new Rect( 9*screenDX, 33*screenDY, 78*screenDX, 41*screenDY), string.Empty ))
		{
			if(!gameManager.instance._nowOnPopup)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageOff();

				if( gameManager.instance._MyCurrentChar._using )
				{
					if( gameManager.instance._MyCurrentChar._type == "101" ||
						gameManager.instance._MyCurrentChar._type == "102" ||
						gameManager.instance._MyCurrentChar._type == "103" ||
						gameManager.instance._MyCurrentChar._type == "104")
					{
						GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageNoSpecialMission(6);
					}
					else
					{
						GameObject.Find("Popup_UseHP").GetComponent<Script_PopupUseHP>().OnPopUseHPItem();
					}
				}
				else
				{
					GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageNoSpecialMission(3);
				}
			}
		}

		if( gameManager.instance._MyCurrentChar._using )
		{
			// The gauge stacks three layers of 7-unit cells: 20 background cells, then _fullHP
			// cells, then _currentHP cells on top. A character with 12 of 15 HP shows 12 current
			// cells, 3 full-only cells and 5 background cells.
			for( int i=0; i<20; ++i )
			{
				Graphics.DrawTexture(new Rect((15+i*7)*screenDX, 78*screenDY, 7*screenDX, 33*screenDY), txCharHPGauge, new Rect(2/3f, 0f, 1/6f, 1f), 0,0,0,0 );
			}
			for( int i=0; i<gameManager.instance._MyCurrentChar._fullHP; ++i )
			{
				Graphics.DrawTexture(new Rect((15+i*7)*screenDX, 78*screenDY, 7*screenDX, 33*screenDY), txCharHPGauge, new Rect(0f, 0f, 1/6f, 1f), 0,0,0,0 );
			}
			for( int i=0; i<gameManager.instance._MyCurrentChar._currentHP; ++i )
			{
				Graphics.DrawTexture(new Rect((15+i*7)*screenDX, 78*screenDY, 7*screenDX, 33*screenDY), txCharHPGauge, new Rect(1/6f, 0f, 1/6f, 1f), 0,0,0,0);
			}
			// At zero HP, the warning overlay's alpha is 0.8 minus a timer that grows by 1/3 per
			// second. The alpha reaches 0 after 2.4 seconds and stays invisible until the timer
			// passes 1.5, when the cycle restarts. The portrait is drawn at half alpha.
			if(gameManager.instance._MyCurrentChar._currentHP < 1)
			{
				fTimeCharEff += ( Time.deltaTime/3f);
				Graphics.DrawTexture(new Rect( 9*screenDX, 33*screenDY, 78*screenDX, 41*screenDY), txHpBtnForZero, 
						new Rect(0f, 0f, 1f, 1f), 0,0,0,0,new Color(0.5f, 0.5f, 0.5f,0.8f-fTimeCharEff));
				for( int i=0; gameManager.instance._MyCurrentChar._fullHP > i; i++ )
				{
					Graphics.DrawTexture(new Rect((15+i*7)*screenDX, 78*screenDY, 7*screenDX, 33*screenDY), txCharHPGauge, new Rect(5/6f, 0f, 1/6f, 1f), 0,0,0,0,new Color(0.5f, 0.5f, 0.5f,0.8f-fTimeCharEff));
				}
				if( fTimeCharEff > 1.5f )
				{
					fTimeCharEff = 0;
				}
				
				Graphics.DrawTexture(rectChar, txCharEquip, new Rect( gameManager.instance._MyCurrentChar._uvChar.x, gameManager.instance._MyCurrentChar._uvChar.y, 0.2f, 0.2f), 0,0,0,0,new Color(0.5f, 0.5f, 0.5f,0.5f));
			}
			else
			{
				Graphics.DrawTexture(rectChar, txCharEquip, new Rect( gameManager.instance._MyCurrentChar._uvChar.x, gameManager.instance._MyCurrentChar._uvChar.y, 0.2f, 0.2f), 0,0,0,0);
			}	
			
			// Levels under 10 draw one digit at x 264; two-digit levels draw the tens at 258 and
			// the units at 270.
			int big = gameManager.instance._MyCurrentChar._level/10;
			int small = gameManager.instance._MyCurrentChar._level%10;
			if( big == 0 )
			{
				Graphics.DrawTexture(new Rect(264*screenDX, 15*screenDY, 13*screenDX, 16*screenDY), txNumberCharLv, new Rect( small/10f, 0f, 1/10f, 1f), 0,0,0,0 );
			}
			else
			{
				Graphics.DrawTexture(new Rect(270*screenDX, 15*screenDY, 13*screenDX, 16*screenDY), txNumberCharLv, new Rect( small/10f, 0f, 1/10f, 1f), 0,0,0,0 );
				Graphics.DrawTexture(new Rect(258*screenDX, 15*screenDY, 13*screenDX, 16*screenDY), txNumberCharLv, new Rect( big/10f, 0f, 1/10f, 1f), 0,0,0,0 );
			}
			
			if( gameManager.instance._MyCurrentChar._remainHPTime > 0 )
			{
				// Shows the remaining seconds as hours and minutes followed by a fixed :00; 3725
				// seconds gives 1:02:00.
				int h = (int)gameManager.instance._MyCurrentChar._remainHPTime / ( 60*60 );
				int m = (int)gameManager.instance._MyCurrentChar._remainHPTime % (60*60)/60;
				btn_GameNextLevel.label.fontSize = (int)( ((Screen.height*10.0f)/480.0f) );
				GUI.skin = btn_GameNextLevel;
				GUI.Label(new Rect(99*screenDX, 46*screenDY, 54*screenDX, 16*screenDY), h.ToString() + ":" + m.ToString(  "D2" ) + ":00");
				Graphics.DrawTexture(new Rect(36*screenDX, 71*screenDY, 47*screenDX, 47*screenDY), txCharHPItemSet, new Rect(2/3f, 0f, 1/3f, 1f), 0,0,0,0 );
			}
			
			// After SetUseHPItem, fFRate advances at 5 per second and the frame index (fFRate
			// modulo 7) selects from effLevelUp. Once frame 6 is reached, it is drawn and the
			// effect stops.
			if( nTypeUseHPItem != 0 )
			{
				if( bUseHPItemOK )
				{
					fFRate += ( 5*Time.deltaTime);
					int nframe = (int)fFRate % 7 ;
					if( nframe >= 6 )
					{
						fFRate = 0f;
						bUseHPItemOK = false ;
					}

					Graphics.DrawTexture(new Rect(156*screenDX, 10*screenDY, 120*screenDX, 120*screenDY), effLevelUp[nframe] );
				}
			}

		}
		else
		{
			// With no character, the buy button blinks with alpha 0.6 minus the shared timer,
			// which resets once it passes 1.2.
			Graphics.DrawTexture(new Rect(171*screenDX, 30*screenDY, 79*screenDX, 79*screenDY), txCharForNone );
			fTimeCharEff += ( Time.deltaTime/3f);
			Graphics.DrawTexture(new Rect(171*screenDX, 30*screenDY, 79*screenDX, 79*screenDY), txCharForNone2, 
					new Rect(0f, 0f, 1f, 1f), 0,0,0,0,new Color(0.5f, 0.5f, 0.5f,0.6f-fTimeCharEff));
			if( fTimeCharEff > 1.2f )
			{
				fTimeCharEff = 0;
			}
		}

		// GUIStyle.none makes this an invisible button over the portrait. It opens the item menu
		// with _bMoveShopForCharacter set and the current level saved.
		if( GUI.Button(new Rect(156*screenDX, 10*screenDY, 120*screenDX, 120*screenDY), string.Empty, GUIStyle.none)) 
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			gameManager.instance.SetStatusOldScene(7);
			gameManager.instance._bMoveShopForCharacter = true;
			
			int level = CheckGameLevel();
			gameManager.instance._GameLevel = level;
			gameManager.instance._GameLevelOlder = level;
			ConnectServer.Instance.ConnItemMenu();
		}


		GUI.EndGroup();
	}
	
	/// <summary>
	/// Finds the current character and level in the locale's character file and copies the six
	/// colon-separated values into _MyCurrentChar. Types 101–104 read the entries for 1–4. Text
	/// such as 3:10:5:2:100:12 sets _combotime to 3 and _fullHP to 12. The first match returns;
	/// with no match the old values stay.
	/// </summary>
	void LoadXmlCharacterHP()
	{
		StringBuilder str = new StringBuilder();
		str.AppendFormat( "StreamingAssets/Characters_{0}",gameManager.instance.GetLocale() );
		TextAsset txtCharUser = (TextAsset)Resources.Load( str.ToString() );	
		
		XmlDocument xmlDocChar = new XmlDocument();
		xmlDocChar.XmlResolver = null;
		xmlDocChar.LoadXml( txtCharUser.text.Trim() );

		string character; 
		
		switch( gameManager.instance._MyCurrentChar._type )
		{
		case "1":
			character = gameManager.instance._MyCurrentChar._type;
			break;
		case "2":
			character = gameManager.instance._MyCurrentChar._type;
			break;
		case "3":
			character = gameManager.instance._MyCurrentChar._type;
			break;
		case "4":
			character = gameManager.instance._MyCurrentChar._type;
			break;
		case "101":
			character = "1" ;
			break;
		case "102":
			character = "2" ;
			break;
		case "103":
			character = "3" ;
			break;
		case "104":
			character = "4" ;
			break;
		default:
			character = gameManager.instance._MyCurrentChar._type;
			break; 
		}
		
		
		XmlNodeList list = xmlDocChar.SelectNodes( "Characters/character" );
		
		foreach( XmlNode chchar in list )
		{
			if( chchar.Attributes.GetNamedItem("id").Value == character )
			{
				foreach( XmlNode level in chchar.SelectNodes("level") )
				{
					int ll = Convert.ToInt32( level.Attributes.GetNamedItem("id").Value );
					if( ll == gameManager.instance._MyCurrentChar._level )
					{
						string[] tmp =  level.InnerText.Split(':');
						gameManager.instance._MyCurrentChar._combotime = Convert.ToInt32( tmp[0] );
						gameManager.instance._MyCurrentChar._combobonus = Convert.ToInt32( tmp[1] );
						gameManager.instance._MyCurrentChar._burntime = Convert.ToInt32( tmp[2] );
						gameManager.instance._MyCurrentChar._bombcount = Convert.ToInt32( tmp[3] );
						gameManager.instance._MyCurrentChar._exp = Convert.ToInt32( tmp[4] );
						gameManager.instance._MyCurrentChar._fullHP = Convert.ToInt32( tmp[5] );
						return ;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the HP item effect. fFRate is reset because the gauge and tutorial effects share it.
	/// </summary>
	public void SetUseHPItem( int type )
	{
		nTypeUseHPItem = type;
		fFRate = 0f;
		bUseHPItemOK = true;
	}
	
	/// <summary>
	/// Closes the ready popup and every popup on this screen, then clears _nowOnPopup. Popup_Exp is
	/// null-checked because Start may have deactivated it, and GameObject.Find does not return
	/// inactive objects.
	/// </summary>
	public void PopOffFailedConnect()
	{
		bReadyPop = false;

		GameObject.Find("PopMsg_lackApple").GetComponent<Script_MsgLackApple>().PopupOFF();
		GameObject.Find("Popup_TotalScore").GetComponent<Script_ScoreBoard>().PopupOFF();
		GameObject.Find("PopNextLevel").GetComponent<Script_PopupNextLevel>().PopupOFF();
		GameObject.Find("Popup_UseHP").GetComponent<Script_PopupUseHP>().PopupOFF();
		GameObject.Find("Popup_Worldrank").GetComponent<Script_WorldRank>().PopupOFF();
		GameObject.Find("PopupSpecialMission").GetComponent<Script_PopupSpecialMission>().PopupOFF();
		GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupOFF();
		
		if( GameObject.Find("Popup_Exp")!= null )
		{
			GameObject.Find("Popup_Exp").GetComponent<Script_PopupExp>().PopupOFF();
		}
		
		gameManager.instance._nowOnPopup = false;
		
		GameObject.Find("TutorialB").GetComponent<TutorialB>().PopupOff();
	}
	
	/// <summary>
	/// Back action: closes any open popups, otherwise returns to the main menu.
	/// </summary>
	public void PopupOffOrBack()
	{
		if(gameManager.instance._nowOnPopup)
		{
			PopOffFailedConnect();
		}
		else
		{
			Application.LoadLevel("SC_MainMenu");
		}
	}
}
