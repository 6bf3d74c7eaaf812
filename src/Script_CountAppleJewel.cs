/*
 * Draws the top currency bar (ticket gauge and count, jewels, gold, apples, and an apple
 * regeneration timer) and runs the popups opened from it: a tabbed shop for jewels, coins and
 * apples, a purchase confirmation, the lucky mixer that spends a ticket or 100 gold for a
 * server-chosen reward, the reward popup, and a video-ad counter. Awake loads textures and
 * localized strings. Update opens popups when a bar area is tapped. OnGUI redraws the bar and
 * whichever popups their flags enable each frame. LateUpdate counts down the apple timer. Counts
 * are cached locally and re-synced from gameManager.instance or by public methods that other
 * components call after server replies.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;

public class Script_CountAppleJewel : MonoBehaviour
{
	public GUIStyle fontCost;
	public GUISkin _FontTime; // GUIskin설정 변수

	private DateTime nowTime;
	/// <summary>
	/// Message selector shared by the toasts: the buy-OK toast reads strMoney[nTypeMsg+1], so the
	/// initial -1 selects strMoney[0], while the mixer uses 2, 3 and 4 to pick its lack messages.
	/// </summary>
	private int nTypeMsg = -1;
	/// <summary>
	/// Alpha shared by every fading toast; each toast lowers it per frame and resets it to 1 once
	/// it drops below 0.
	/// </summary>
	private float fAlpha = 1.0f;

	/// <summary>
	/// Digit sheet laid out as 12 equal horizontal cells; digit d is sampled at u = d/12.
	/// </summary>
	public Texture cntNum;

	public GUISkin btnNormal;
	Texture texHave;
	Texture texNoneHave;

	public Texture txMoneyWinBG;

	Rect rectMoney;
	Rect rectTouchApple;
	Rect rectTouchGold;
	Rect rectTouchJewel;
	Rect rectTouchTicket;

	/// <summary>
	/// Every rect is written in a 960-unit-wide reference layout and multiplied by these factors.
	/// Both equal Screen.width / 960, so vertical positions also scale with width; at a width of
	/// 1920 both are 2.0.
	/// </summary>
	float screenDX;
	float screenDY;

	/// <summary>
	/// Local copies of the player's counts that the bar draws each frame. They are filled by
	/// ConnectManagerData and ShowNowAmont and changed by ChangeAmount, ConsumeApple, RecieveApple
	/// and CalculateTicketgauge.
	/// </summary>
	int cntJewel;
	int cntApple;
	int cntGold;
	int cntTicket;
	int cntTicketGauge;

	Texture txTicketGauge;
	Texture txSale;
	Texture txEarnItemSet;

	//mixer
	Texture txMixerBoardBg;
	public GUISkin btnMixCoin;
	public GUISkin btnMixTicket;
	public GUISkin btnMoveHelp;
	Texture txMixItemSet;
	Texture txMixTextSet;
	Texture txItemBox;
	/// <summary>
	/// Mixer state: bPopMix shows the mixer, and bStartRoll stays true from a mix request until the
	/// end effect finishes. bChoiceItem turns true when the item roll reaches its end, IsEarnReward
	/// is set once a server result has been mapped, and bPopReward shows the reward popup.
	/// </summary>
	bool bPopMix;
	bool bStartRoll;
	bool bChoiceItem;
	float fRollItem;
	float fRollText;
	bool IsEarnReward;
	bool bPopReward;
	/// <summary>
	/// Top-left UV of the reward's cell in txEarnItemSet, which is read as 5 columns by 4 rows
	/// (cells 0.2 wide, 0.25 high).
	/// </summary>
	Vector2 vIndexItem;
	Texture txRewardBg;
	Texture txMixerTitle;
	Texture txMixerBg;
	Texture txMixerAmount;
	Texture txMixerMix;
	Texture txMixerGauge;

	bool IsConsume = false;
	bool IsRecieve = false;

	/// <summary>
	/// True while the jewel/coin/apple shop window is shown; the shown tab is chosen by statusPop.
	/// </summary>
	bool bPopupMenu = false;

	/// <summary>
	/// Per-slot skins indexed by list position, so each array needs at least as many entries as the
	/// matching gameManager list.
	/// </summary>
	public GUISkin[] itemJewel;
	public GUISkin[] itemCoin;
	public GUISkin[] itemApple;

	private Texture txMoneyBg;
	public GUISkin btnCancel;
	public GUISkin btnClose;

	public GUISkin togJewel;
	public GUISkin togCoin;
	public GUISkin togCoin2;
	public GUISkin togApple;
	public GUISkin btnFreeJewel;
	public GUISkin btnFreeJewelMovie;

	Texture txPopUpBg;
	Texture txPopUpInside;
	Texture txMoneyPopBig;
	Texture txItems;
	
	/// <summary>
	/// Purchase confirmation state: nSelectedItem is 1 for a coin pack and 2 for an apple pack, and
	/// nSelectedIndex is the pack's position in that list.
	/// </summary>
	bool  bpopConfirm;
	int   nSelectedItem;
	int   nSelectedIndex;

	Texture txMsgBg;

	bool bMsgLack;
	bool bMsgBuyOK;
	/// <summary>
	/// Amount shown in the buy-OK toast, set by ShowMsgBuyMoney.
	/// </summary>
	int cntBuyMoney;

	/// <summary>
	/// Where the star effect is drawn on the bar; callers set it before raising bBuyOKEff.
	/// </summary>
	Rect rectBuyOK;
	Rect rectBuyOKTicket;

	bool bBuyOKEff;
	bool bBuyOKEffForTicket;

	/// <summary>
	/// Effect frame counter shared by the bar's buy effect and the mixer's end effect. Both advance
	/// it at 5 frames per second and reset it after frame 6.
	/// </summary>
	float frameAni;
	/// <summary>
	/// Seven star frames loaded by LoadFrameForCustomize.
	/// </summary>
	Texture[] aniBuy = new Texture[7];

	/// <summary>
	/// Active shop tab: 0 jewels, 1 coins, 2 apples.
	/// </summary>
	int statusPop;

	bool actJewel;
	bool actCoin;
	bool actApple;

	public GUIStyle nothingWindow; 
	Script_NothingBG nothingBg;
	Texture txNothingBg;


	/// <summary>
	/// Localized strings filled from XML by their id attribute, so each id must be below the
	/// array's length.
	/// </summary>
	string[] strTitle = new string[5];
	string[] strBuy = new string[7];
	string[] strMoney = new string[20];
	string[] strBtn = new string[3];
	string[] strUI = new string[2];
	string[] strAdMsg = new string[5];

	/// <summary>
	/// Fraction of a second accumulated toward the next decrement of the apple timer.
	/// </summary>
	float remainTimeFactor;

	bool bPopCountForAd;
	/// <summary>
	/// -1 and 0 select fixed ad messages, and a positive value is the number shown in the ad
	/// prompt.
	/// </summary>
	int cntRemainForViewAd;


	/// <summary>
	/// Vertical offset of the idle reward strip and the index of its current cell in uvIdleItem.
	/// </summary>
	private float fIdleSlide = 0.0f;
	private int indexIdle = 0;
	private Vector2[] uvIdleItem = new Vector2[12];


	
	// Use this for initialization
	void Awake () {
		// Fetched first because every popup toggles nothingBg.bBg, and Update can open one as soon
		// as the first tap arrives.
		nothingBg = GetComponent<Script_NothingBG>();
		ConnectManagerData();
		screenDX = Screen.width / 960f;
		screenDY = 2*Screen.width / 1920f;


		// Bar hit areas, left to right: ticket (x 22), jewel (168), gold (380), apple (606). They
		// share the 0–65 band at the top of the screen.
		rectMoney = new Rect(8*screenDX,5*screenDY,941*screenDX,57*screenDY);
		rectTouchApple = new Rect(606*screenDX,0*screenDY,328*screenDX,65*screenDY);
		rectTouchGold = new Rect(380*screenDX,0*screenDY,219*screenDX,65*screenDY);
		rectTouchJewel = new Rect(168*screenDX,0*screenDY,203*screenDX,65*screenDY);
		rectTouchTicket = new Rect(22*screenDX,0*screenDY,134*screenDX,65*screenDY);

		texHave = (Texture)Resources.Load("Common/AppleCountHave");
		texNoneHave = (Texture)Resources.Load("Common/AppleCountHave_gray");

		txMoneyBg = (Texture)Resources.Load("Common/MoneyPageBg");
		
		txMsgBg = (Texture)Resources.Load("Popup_Pause/Msg_OpenLevelBg");
		txItems = (Texture)Resources.Load("Items/Items");
		txPopUpBg = (Texture)Resources.Load("Shopmenu/PopupBG");
		txPopUpInside = (Texture)Resources.Load("Popup_Pause/PopupBG_Text");
		txMoneyPopBig = (Texture)Resources.Load("Shopmenu/MoneyIcon");

		txTicketGauge = (Texture)Resources.Load("DayTicket/Ticket_Gauge");
		txSale = (Texture)Resources.Load("Common/num_sale");

		txNothingBg = (Texture)Resources.Load("Common/NothingBg");

		rectBuyOKTicket = new Rect(70*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);
		
		// The strings and frames must be loaded here before OnGUI first runs, because the toasts
		// and popups index these arrays directly.
		LoadFrameForCustomize();
		LoadXmlApplenJewel();	
		LoadXmlApplenJewelButton();
		LoadXmlLuckyUI();

		_FontTime.label.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		btnNormal.label.font = gameManager.instance.m_localFont;
		fontCost.font = gameManager.instance.m_localFont;
		togCoin.label.font = gameManager.instance.m_localFont;
		togCoin2.label.font = gameManager.instance.m_localFont;

		// Font sizes are authored for a 480-pixel-high screen; at a height of 720, 15 becomes
		// 15*720/480 = 22.
		btnNormal.button.fontSize = (int)(Screen.height * 15 / 480f);
		btnNormal.label.fontSize = (int)(Screen.height * 15 / 480f);
		_FontTime.label.fontSize = (int)(Screen.height * 13 / 480f);
		fontCost.fontSize = (int)(Screen.height * 13 / 480f);
		togCoin.label.fontSize = (int)(Screen.height * 30 / 480f);
		togCoin2.label.fontSize = (int)(Screen.height * 30 / 480f);


	}
	
	// Update is called once per frame
	void Update () {
		// Touch coordinates come from Input.mousePosition, whose origin is bottom-left; each test
		// flips y as Screen.height - y to match GUI rects, whose origin is top-left.
		if(Input.GetMouseButtonDown(0))
		{
			// Each branch is skipped while _nowOnPopup is set and sets it itself, so a single tap
			// opens at most one popup even if areas touched.
			if(rectTouchApple.Contains(new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y)) && !gameManager.instance._nowOnPopup)
			{
				Script_SoundManager.Instance.Effect_PopupWindow();
				statusPop = 2;
				bPopupMenu = true;
				nothingBg.bBg = true;
				gameManager.instance._nowOnPopup = true;
			}

			if(rectTouchJewel.Contains(new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y)) && !gameManager.instance._nowOnPopup)
			{
				Script_SoundManager.Instance.Effect_PopupWindow();
				statusPop = 0;
				bPopupMenu = true;
				nothingBg.bBg = true;
				gameManager.instance._nowOnPopup = true;
			}

			if(rectTouchGold.Contains(new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y)) && !gameManager.instance._nowOnPopup)
			{
				Script_SoundManager.Instance.Effect_PopupWindow();
				statusPop = 1;
				bPopupMenu = true;
				nothingBg.bBg = true;
				gameManager.instance._nowOnPopup = true;
			}

			// The ticket area opens the mixer rather than the shop. Its textures are loaded on
			// demand by LoadChoicePopData before bPopMix lets PopUpMixer draw them.
			if(rectTouchTicket.Contains(new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y)) && !gameManager.instance._nowOnPopup)
			{
				Script_SoundManager.Instance.Effect_PopupWindow();

				AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
				LoadChoicePopData();

				SetIdleItem();
				bPopMix = true;
				nothingBg.bBg = true;
				gameManager.instance._nowOnPopup = true;
			}

		}
	
	}

	void LateUpdate()
	{
		// While regeneration is active, every whole second of accumulated frame time decrements
		// the shared timer. At 0 it restarts at 420 s (7 minutes) and asks the server to grant
		// apples. Resetting the accumulator to 0 drops any fraction beyond one second.
		if(gameManager.instance._bRecieveAppleRemain == true)
		{
			remainTimeFactor += Time.deltaTime;

			if(remainTimeFactor >= 1f)
			{
				remainTimeFactor = 0f;

				gameManager.instance._AppleRemainTime--;

				if(gameManager.instance._AppleRemainTime <= 0)
				{
					gameManager.instance._AppleRemainTime = 60 * 7;
					ConnectServer.Instance.ConnGenAppleForTime();
				}
			}
		}
	}

	void OnGUI () {

		// The bar is drawn at depth 6 and popup windows at depth 2, so popups render above the
		// bar.
		GUI.depth = 6;
		Graphics.DrawTexture(rectMoney,txMoneyWinBG);
		HaveJewel();
		HaveGold();
		HaveApple();
		HaveTicket();

		DrawAppleSample();

		AnimationConsumeApple();
		AnimationAddApple();


		GUI.skin = _FontTime;
		// The timer is shown as minutes and zero-padded seconds; 425 s becomes 7:05.
		int nCnt1 = gameManager.instance._AppleRemainTime / 60;
		int nCnt2 = gameManager.instance._AppleRemainTime % 60;
		if(gameManager.instance._bRecieveAppleRemain == true)
			GUI.Label(new Rect(618*screenDX,18*screenDY,45*screenDX,25*screenDY),nCnt1.ToString()+":"+nCnt2.ToString("D2"));

		if(bPopupMenu)
		{
			GUI.depth = 2;
			// The shop and mixer both use window id 2, and the reward, confirm and ad popups all
			// use id 1. Each fills the whole screen with the transparent nothingWindow style.
			GUI.Window (2, new Rect(0,0,Screen.width,Screen.height),PopUpBuyMoney,"",nothingWindow);
			GUI.depth = 6;
		}

		if(bPopMix)
		{
			GUI.depth = 2;
			GUI.Window (2, new Rect(0,0,Screen.width,Screen.height),PopUpMixer,"",nothingWindow);
			GUI.depth = 6;
		}

		if(bPopReward)
		{
			GUI.depth = 2;
			GUI.Window (1, new Rect(0,0,Screen.width,Screen.height),PopUpEarnReward,"",nothingWindow);
			GUI.depth = 6;
		}

		if(bpopConfirm)
		{
			GUI.depth = 2;
			GUI.Window (1, new Rect(0,0,Screen.width,Screen.height),PopUpBuyOK,"",nothingWindow);
			GUI.depth = 6;
		}

		if(bPopCountForAd)
		{
			GUI.depth = 2;
			GUI.Window (1, new Rect(0,0,Screen.width,Screen.height),PopUpCountForViewAd,"",nothingWindow);
			GUI.depth = 6;
		}




		// The effect advances 5 frames per second and ends once the frame index passes 6, after
		// about 1.4 s. The second star over the ticket area is drawn only while bBuyOKEffForTicket
		// is also set.
		if(bBuyOKEff)
		{
			frameAni += 5 * Time.deltaTime;

			if((int)frameAni > 6)
			{
				bBuyOKEff = false;
				bBuyOKEffForTicket = false;
				frameAni = 0f;
			}
			else
			{
				Graphics.DrawTexture(rectBuyOK, aniBuy[(int)frameAni]);

				if(bBuyOKEffForTicket)
				{
					Graphics.DrawTexture(rectBuyOKTicket, aniBuy[(int)frameAni]);
				}
			}
		}
	}



	/// <summary>
	/// Copies the authoritative counts from gameManager.instance into the local fields the bar
	/// draws.
	/// </summary>
	void ConnectManagerData(){
		cntApple = gameManager.instance._MyAppleCnt;
		cntJewel = gameManager.instance._MyJewelCnt;
		cntGold = gameManager.instance._MyGoldCnt;
		cntTicket = gameManager.instance._MyDayTicketCnt;
		cntTicketGauge = gameManager.instance._MyDayTicketGauge;
	}

	/// <summary>
	/// Draws the shop window. The tab toggles are reset to false before drawing each frame, so a
	/// tap makes a toggle return true for only that frame and works like a button; the active tab
	/// is drawn as a plain Box. The jewel tab refuses to switch away while a jewel purchase is
	/// pending.
	/// </summary>
	void PopUpBuyMoney(int windowID)
	{
		GUI.BeginGroup(new Rect(52*screenDX,80*screenDY,893*screenDX,331*screenDY));
		Graphics.DrawTexture(new Rect(0,66*screenDY,868*screenDX,264*screenDY),txMoneyBg);

		switch(statusPop)
		{
		case 0:
			actJewel = false;
			actCoin = false;
			actApple = false;
			
			GUI.skin = togApple;
			actApple = GUI.Toggle(new Rect(302*screenDX,0,222*screenDX,66*screenDY),actApple,"");
			GUI.skin = togCoin2;
			actCoin = GUI.Toggle(new Rect(175*screenDX,0,222*screenDX,66*screenDY),actCoin,"");
			GUI.skin = togJewel;
			GUI.Box(new Rect(0*screenDX,0,222*screenDX,66*screenDY),"");
			
			if(actCoin && gameManager.instance.bPurchasingJewel == false)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				statusPop = 1;
			}
			if(actApple && gameManager.instance.bPurchasingJewel == false)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				statusPop = 2;
			}
		
			ViewJewelList();
			break;
			
		case 1:
			actJewel = false;
			actCoin = false;
			actApple = false;
			
			GUI.skin = togJewel;
			actJewel = GUI.Toggle(new Rect(0*screenDX,0,222*screenDX,66*screenDY),actJewel,"");
			GUI.skin = togApple;
			actApple = GUI.Toggle(new Rect(302*screenDX,0,222*screenDX,66*screenDY),actApple,"");
			GUI.skin = togCoin;
			GUI.Box(new Rect(136*screenDX,0,222*screenDX,66*screenDY),"");

			if(actJewel)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				statusPop = 0;
			}
			if(actApple)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				statusPop = 2;
			}
			ViewCoinList();
			break;
			
		case 2:
			actJewel = false;
			actCoin = false;
			actApple = false;

			GUI.skin = togJewel;
			actJewel = GUI.Toggle(new Rect(0*screenDX,0,222*screenDX,66*screenDY),actJewel,"");
			GUI.skin = togCoin;
			actCoin = GUI.Toggle(new Rect(127*screenDX,0,222*screenDX,66*screenDY),actCoin,"");
			GUI.skin = togApple;
			GUI.Box(new Rect(275*screenDX,0,222*screenDX,66*screenDY),"");
			
			
			if(actJewel)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				statusPop = 0;
			}
			if(actCoin)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				statusPop = 1;
			}
			ViewAppleList();
			break;
		}





		
		// Closing is refused while a jewel purchase is pending. In scene 17 the challenge popup is
		// told about the cancel; scene 1 shows the banner and other scenes hide it.
		GUI.skin = btnClose;
		if(GUI.Button(new Rect(824*screenDX,41*screenDY,63*screenDX,64*screenDY),"") && gameManager.instance.bPurchasingJewel != true)
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			if(gameManager.instance.GetStatusScene() == 17)
				GameObject.Find("PopChallenge").GetComponent<Script_PopupChallenge>().ReCountBuyAppleORCancel();
			else if(gameManager.instance.GetStatusScene() == 1)
			{
				AndroidManager.GetInstance().CallJavaFunc("showBanner", string.Empty);
			}
			else
			{
				AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
			}

			nothingBg.bBg = false;
			bPopupMenu = false;
			gameManager.instance._nowOnPopup = false;
		}

		GUI.EndGroup();




		


		// The lack toast fades over 4 s (alpha falls by deltaTime/4) and, once gone, returns the
		// shop to the jewel tab.
		if(bMsgLack)
		{
			GUI.depth = 2;
			fAlpha -= Time.deltaTime / 4;
			Graphics.DrawTexture(new Rect(290 * screenDX, 332 * screenDY, 470 * screenDX, 40 * screenDY), txMsgBg, new Rect(0.0f,0.0f,1.0f,1.0f), 0, 0, 0, 0, new Color(0.5f,0.5f,0.5f,fAlpha));
			btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
			btnNormal.label.fontSize = (int)(Screen.height * 15 / 480f);
			GUI.skin = btnNormal;
			GUI.Label(new Rect(290*screenDX, 332*screenDY, 470*screenDX, 40*screenDY), strBuy[0]);
			if(fAlpha < 0)
			{
				bMsgLack = false;
				fAlpha = 1f;

				statusPop = 0;
			}
		}
		// The buy-OK toast fades over 5 s and fills strBuy[1] with the amount and the currency
		// name at strMoney[nTypeMsg+1].
		if(bMsgBuyOK)
		{
			GUI.depth = 2;
			fAlpha -= Time.deltaTime / 5;
			Graphics.DrawTexture(new Rect(310 * screenDX, 332 * screenDY, 430 * screenDX, 40 * screenDY), txMsgBg, new Rect(0.0f,0.0f,1.0f,1.0f), 0, 0, 0, 0, new Color(0.5f,0.5f,0.5f,fAlpha));
			btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
			btnNormal.label.fontSize = (int)(Screen.height * 15 / 480f);
			GUI.skin = btnNormal;
			GUI.Label(new Rect(315*screenDX, 332*screenDY, 420*screenDX, 40*screenDY), String.Format(strBuy[1], cntBuyMoney.ToString(), strMoney[nTypeMsg+1]));
			if(fAlpha < 0)
			{
				bMsgBuyOK = false;
				fAlpha = 1f;
			}
		}
	}

	/// <summary>
	/// Draws the mixer. A mix button sets the currency type, then calls ConnMixLucky and starts the
	/// roll at once, without waiting for the result. While rolling, the item and text reels spin
	/// until EarnAward finds a server result, then the end effect plays and the reward popup opens.
	/// Help and cancel are ignored while a roll is running.
	/// </summary>
	void PopUpMixer(int windowID)
	{
		GUI.BeginGroup(new Rect(85*screenDX,69*screenDY,803*screenDX,517*screenDY));
		Graphics.DrawTexture(new Rect(0*screenDX,0*screenDY,780*screenDX,490*screenDY), txMixerBoardBg);
		btnNormal.label.normal.textColor = new Color(0.2f,0.30196078f,0.84705883f);
		btnNormal.label.fontSize = (int)(Screen.height * 17 / 480f);

		GUI.skin = btnNormal;
		GUI.Label(new Rect(320*screenDX,201*screenDY,190*screenDX,40*screenDY),strUI[0]);
		GUI.Label(new Rect(320*screenDX,329*screenDY,190*screenDX,40*screenDY),strUI[1]);


		btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);

		//helpbutton
		GUI.skin = btnMoveHelp;
		if(GUI.Button(new Rect(31*screenDX,101*screenDY,81*screenDX,67*screenDY),""))
		{
			if(bStartRoll == false)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				gameManager.instance._openPageHelp = 9;
				Application.LoadLevel("SC_HelpPage");
			}
		}

		//buttons
		GUI.skin = btnMixTicket;
		if(GUI.Button(new Rect(564*screenDX,241*screenDY,148*screenDX,60*screenDY),""))
		{
			if(bStartRoll == false)
			{
				IsEarnReward = false;
				
				// A ticket mix needs at least one ticket; otherwise message type 2 is shown.
				if(cntTicket > 0)
				{
					gameManager.instance._selectedBuyMoneyType = "Ticket";
					ConnectServer.Instance.ConnMixLucky();
					fRollItem = 0f;
					fRollText = 0f;
					bStartRoll = true;
					bChoiceItem = false;
				}
				else
				{
					nTypeMsg = 2;
					bMsgLack = true;
					fAlpha = 1f;
				}
			}
		}

		GUI.Label(new Rect(330*screenDX, 249*screenDY, 210*screenDX, 40*screenDY), cntTicket.ToString());
		
		GUI.skin = btnMixCoin;
		if(GUI.Button(new Rect(564*screenDX,371*screenDY,148*screenDX,60*screenDY),""))
		{
			if(bStartRoll == false)
			{
				IsEarnReward = false;
				
				// A coin mix needs at least 100 gold; otherwise message type 3 is shown.
				if(cntGold > 99)
				{
					gameManager.instance._selectedBuyMoneyType = "Coin";
					ConnectServer.Instance.ConnMixLucky();
					fRollItem = 0f;
					fRollText = 0f;
					bStartRoll = true;
					bChoiceItem = false;
				}
				else
				{
					nTypeMsg = 3;
					bMsgLack = true;
					fAlpha = 1f;
				}
			}
		}
			
		GUI.Label(new Rect(330*screenDX, 382*screenDY, 210*screenDX, 40*screenDY), cntGold.ToString());



		if(IsEarnReward)
		{
			ViewEarnReward();
		}
		
		if(bStartRoll == true)
		{
			// The item reel runs at 10 steps/s up to 10 (about 1 s), then at 2 steps/s up to 20
			// (about 5 s more). After that bChoiceItem is set. The reel shows one of three
			// horizontal cells, cycling through (int)fRollItem % 3.
			if(fRollItem < 10.0f)
			{
				fRollItem += 10.0f * Time.deltaTime;
			}
			else if(fRollItem > 10.0f && fRollItem < 20.0f)
			{
				fRollItem += 2.0f * Time.deltaTime;
			}
			else
			{
				bChoiceItem = true;
			}
			
			if(bChoiceItem == false)
			{
				int indexItem = (int)fRollItem % 3;
				Graphics.DrawTexture(new Rect(334*screenDX, 71*screenDY, 51*screenDX, 101*screenDY), txMixItemSet, new Rect(indexItem/3f, 0, 1/3f, 1), 0, 0, 0, 0);
			}
			else
			{
				// EarnAward runs every frame once the reel stops. Until the server result arrives,
				// it rewinds both reels to 0, so the spin repeats while waiting.
				EarnAward();
			}
			
			// The text reel runs at 10 steps/s to 12, then 2 steps/s to 25, about 7.7 s in all. It
			// cycles vertical thirds of txMixTextSet and then plays the end effect.
			if(fRollText < 12.0f)
			{
				fRollText += 10.0f * Time.deltaTime;
				int indexItem = (int)fRollText % 3;
				Graphics.DrawTexture(new Rect(395*screenDX, 71*screenDY, 313*screenDX, 101*screenDY), txMixTextSet, new Rect(0, indexItem/3f, 1, 1/3f), 0, 0, 0, 0);
			}
			else if(fRollText > 12.0f && fRollText < 25.0f)
			{
				fRollText += 2.0f * Time.deltaTime;
				int indexItem = (int)fRollText % 3;
				Graphics.DrawTexture(new Rect(395*screenDX, 71*screenDY, 313*screenDX, 101*screenDY), txMixTextSet, new Rect(0, indexItem/3f, 1, 1/3f), 0, 0, 0, 0);
			}
			else
			{
				// frameAni is 0 only on the first effect frame, because EarnAward resets it, so
				// the award sound plays once.
				if(frameAni == 0)
				{
					Script_SoundManager.Instance.Effect_AwardNRank();
				}

				frameAni += 5 * Time.deltaTime;
				
				if((int)frameAni > 6)
				{
					bStartRoll = false;
					bPopReward = true;
					frameAni = 0f;
				}
				else
				{
					// Each effect frame moves 60 reference units to the right: frame 0 is at x 334
					// and frame 6 at 694.
					Rect rectEffBase = new Rect((334 + (int)frameAni*60)*screenDX, 71*screenDY, 100*screenDX, 100*screenDY);
					Graphics.DrawTexture(rectEffBase, aniBuy[(int)frameAni]);
				}
			}
		}
		else
		{
			// The idle strip is hidden while the reward popup is open.
			if(!bPopReward)
				DrawIdleEarnItems();
		}
		
		
		ShowDayTicket();
		
		
		
		GUI.skin = btnCancel;
		if(GUI.Button(new Rect(730*screenDX,445*screenDY,63*screenDX,64*screenDY),""))
		{
			if(bStartRoll == false)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();

				if(gameManager.instance.GetStatusScene() == 1)
				{
					AndroidManager.GetInstance().CallJavaFunc("showBanner", string.Empty);
				}
				else
				{
					AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
				}

				nothingBg.bBg = false;
				bPopMix = false;
				gameManager.instance._nowOnPopup = false;
			}
			else
			{
				// Pressing cancel during a roll shows message type 4 instead of closing.
				nTypeMsg = 4;
				bMsgLack = true;
				fAlpha = 1f;
			}
		}
		GUI.EndGroup();
		
		

		// Drawn after EndGroup, so the title uses screen coordinates rather than the mixer
		// group's.
		Graphics.DrawTexture(new Rect(123*screenDX,27*screenDY,473*screenDX,123*screenDY), txMixerTitle);


		// The mixer's lack toast fades over 3 s. Type 2 formats strBuy[2] with strMoney[0], type 3
		// with strMoney[2], and type 4 shows strBuy[4] alone.
		if(bMsgLack)
		{
			GUI.depth = 2;
			fAlpha -= Time.deltaTime / 3;
			Graphics.DrawTexture(new Rect(340 * screenDX, 332 * screenDY, 330 * screenDX, 40 * screenDY), txMsgBg, new Rect(0.0f,0.0f,1.0f,1.0f), 0, 0, 0, 0, new Color(0.5f,0.5f,0.5f,fAlpha));
			btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
			btnNormal.label.fontSize = (int)(Screen.height * 15 / 480f);
			GUI.skin = btnNormal;
			if(nTypeMsg == 2)
			{
				GUI.Label(new Rect(400*screenDX, 332*screenDY, 300*screenDX, 40*screenDY), String.Format(strBuy[2], strMoney[0]));
			}
			else if(nTypeMsg == 3)
			{
				GUI.Label(new Rect(400*screenDX, 332*screenDY, 300*screenDX, 40*screenDY), String.Format(strBuy[2], strMoney[2]));
			}
			else if(nTypeMsg == 4)
			{
				GUI.Label(new Rect(400*screenDX, 332*screenDY, 300*screenDX, 40*screenDY), strBuy[nTypeMsg]);
			}
			if(fAlpha < 0)
			{
				bMsgLack = false;
				fAlpha = 1f;
			}
		}
		
	}

	/// <summary>
	/// Clears the roll and reward flags so the mixer falls back to its idle strip when a lucky
	/// request cannot complete.
	/// </summary>
	public void DisconnectNetworkForLucky()
	{
		IsEarnReward = false;
		bStartRoll = false;
		bPopReward = false;
	}

	/// <summary>
	/// Shows the server-chosen reward using the cell picked by EarnAward and the server message.
	/// Its button credits the reward through RecieveRewardMix before closing.
	/// </summary>
	void PopUpEarnReward(int windowID)
	{
		Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height), txNothingBg);

		GUI.BeginGroup(new Rect(203 * screenDX, 205 * screenDY, 562 * screenDX, 414 * screenDY));
		Graphics.DrawTexture(new Rect(0*screenDX,0*screenDY,562*screenDX,414*screenDY),txPopUpBg);
		Graphics.DrawTexture(new Rect(17*screenDX,113*screenDY,526*screenDX,219*screenDY),txPopUpInside);

		GUI.skin = togCoin;
		GUI.Label(new Rect(164*screenDX,26*screenDY,370*screenDX,60*screenDY),strTitle[3]);

		Graphics.DrawTexture(new Rect(23*screenDX,20*screenDY,76*screenDX,75*screenDY),txItemBox);
		Graphics.DrawTexture(new Rect(51*screenDX,182*screenDY,124*screenDX,127*screenDY),txRewardBg);
		Graphics.DrawTexture(new Rect(65*screenDX,196*screenDY,100*screenDX,100*screenDY), txEarnItemSet, new Rect(vIndexItem.x, vIndexItem.y, 0.2f, 0.25f), 0, 0, 0, 0);

		btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
		btnNormal.label.fontSize = (int)(Screen.height * 15 / 480f);
		GUI.skin = btnNormal;
		GUI.Label(new Rect(200*screenDX,205*screenDY,310*screenDX,40*screenDY),gameManager.instance._earnLucky._msgEarn);

		if(GUI.Button(new Rect(202*screenDX, 335*screenDY, 148*screenDX, 60*screenDY), strBtn[1]))
		{
			RecieveRewardMix();
			IsEarnReward = false;
			bPopReward = false;
		}


		GUI.EndGroup();
	}


	/// <summary>
	/// Opens the ad popup. A count of -1 or 0 shows a fixed message, and a positive count asks
	/// whether to watch an ad.
	/// </summary>
	public void ViewPopupCountForMovieAd(int count)
	{
		cntRemainForViewAd = count;
		bPopCountForAd = true;
	}

	public void PopOffForMovieAd()
	{
		bPopCountForAd = false;
	}

	void PopUpCountForViewAd(int windowID)
	{
		Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height), txNothingBg);
		
		GUI.BeginGroup(new Rect(203 * screenDX, 105 * screenDY, 562 * screenDX, 414 * screenDY));
		Graphics.DrawTexture(new Rect(0*screenDX,0*screenDY,562*screenDX,414*screenDY),txPopUpBg);
		Graphics.DrawTexture(new Rect(17*screenDX,113*screenDY,526*screenDX,219*screenDY),txPopUpInside);
		
		GUI.skin = togCoin;
		GUI.Label(new Rect(164*screenDX,26*screenDY,370*screenDX,60*screenDY),strAdMsg[0]);
		
		btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
		btnNormal.label.fontSize = (int)(Screen.height * 15 / 480f);
		GUI.skin = btnNormal;

		// -1 and 0 offer only a close button. A positive count offers cancel and a watch button
		// that sets _isBackForViewAd before passing _MyNo to the Java ad call.
		if(cntRemainForViewAd == -1)
		{
			GUI.Label(new Rect(95*screenDX,166*screenDY,345*screenDX,120*screenDY), strAdMsg[1]);

			if(GUI.Button(new Rect(202 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[1]))
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				bPopCountForAd = false;
			}
		}
		else if(cntRemainForViewAd == 0)
		{
			GUI.Label(new Rect(95*screenDX,166*screenDY,345*screenDX,120*screenDY), strAdMsg[3]);

			if(GUI.Button(new Rect(202 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[1]))
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				bPopCountForAd = false;
			}
		}
		else
		{
			GUI.Label(new Rect(95*screenDX,166*screenDY,345*screenDX,120*screenDY),String.Format(strAdMsg[2], cntRemainForViewAd.ToString()));

			if(GUI.Button(new Rect(77 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[2]))
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				bPopCountForAd = false;
			}
			
			if(GUI.Button(new Rect(327 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[1]))
			{
				Script_SoundManager.Instance.Effect_MenuBtn();

				gameManager.instance._isBackForViewAd = true;
				string nameMy = gameManager.instance._MyNo;
				AndroidManager.GetInstance().CallJavaFunc("showVungleAdvert", nameMy);
				
				bPopCountForAd = false;
			}
		}
		
		GUI.EndGroup();
	}



	/// <summary>
	/// Confirms a coin or apple pack chosen in ViewCoinList or ViewAppleList. The title comes from
	/// strTitle[nSelectedItem], and the pack name from strMoney[nSelectedItem+1]. The icon cell
	/// sits at u = nSelectedItem/3 in txItems.
	/// </summary>
	void PopUpBuyOK(int windowID)
	{
		Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height), txNothingBg);

		GUI.BeginGroup(new Rect(203 * screenDX, 173 * screenDY, 562 * screenDX, 414 * screenDY));
		Graphics.DrawTexture(new Rect(0*screenDX,0*screenDY,562*screenDX,414*screenDY),txPopUpBg);
		Graphics.DrawTexture(new Rect(17*screenDX,113*screenDY,526*screenDX,219*screenDY),txPopUpInside);

		GUI.skin = togCoin;
		GUI.Label(new Rect(164*screenDX,26*screenDY,370*screenDX,60*screenDY),strTitle[nSelectedItem]);

		btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
		btnNormal.label.fontSize = (int)(Screen.height * 15 / 480f);
		GUI.skin = btnNormal;

		// The price shown is _costMoneyForSale truncated to int; the cost is checked against
		// jewels before this popup opens.
		int cntSale = 0;
		if(nSelectedItem == 1)
		{
			cntSale = (int)gameManager.instance._moneyCoin[nSelectedIndex]._costMoneyForSale;
			GUI.Label(new Rect(175*screenDX,150*screenDY,320*screenDX,120*screenDY),
			          String.Format(strBuy[3],
			              strMoney[nSelectedItem+1],
			              gameManager.instance._moneyCoin[nSelectedIndex]._cntMoney.ToString(),
			              cntSale.ToString(),
			              strMoney[1]));
		}
		else if(nSelectedItem == 2)
		{
			cntSale = (int)gameManager.instance._moneyApple[nSelectedIndex]._costMoneyForSale;
			GUI.Label(new Rect(175*screenDX,150*screenDY,320*screenDX,120*screenDY),
			          String.Format(strBuy[3],
			              strMoney[nSelectedItem+1],
			              gameManager.instance._moneyApple[nSelectedIndex]._cntMoney.ToString(),
			              cntSale.ToString(),
			              strMoney[1]));
		}

		Graphics.DrawTexture(new Rect(26*screenDX,22*screenDY,70*screenDX,66*screenDY), txItems, new Rect(nSelectedItem / 3f,0.5f,1f/3,0.25f), 0, 0, 0, 0);
		Graphics.DrawTexture(new Rect(33*screenDX,176*screenDY,58*screenDX,58*screenDY), txMoneyPopBig, new Rect(0.0f,0.0f,0.33333334f,1f), 0, 0, 0, 0);

		if(GUI.Button(new Rect(77 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[2]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			bpopConfirm = false;
		}
		
		// Confirming sends ConnBuyMoney and aims the star at the gold (x 454) or apple (x 740)
		// area; an apple pack also calls ConnGenApple. The star itself appears only after
		// OKBuyConfirm sets bBuyOKEff.
		if(GUI.Button(new Rect(327 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[0]))
		{
			Script_SoundManager.Instance.Effect_CompFruits();

			if(nSelectedItem == 1)
			{
				ConnectServer.Instance.ConnBuyMoney();
				rectBuyOK = new Rect(454*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);

			}
			else if(nSelectedItem == 2)
			{
				ConnectServer.Instance.ConnBuyMoney();
				rectBuyOK = new Rect(740*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);
				ConnectServer.Instance.ConnGenApple();
			}
			
			bpopConfirm = false;
		}


		GUI.EndGroup();
	}

	/// <summary>
	/// Window body with the popup backgrounds and one button that credits the pending mixer reward
	/// and closes the reward state, like the reward popup's button.
	/// </summary>
	void PopupConfirmOK(int windowID)
	{
		Graphics.DrawTexture(new Rect(0*screenDX,0*screenDY,562*screenDX,414*screenDY),txPopUpBg);
		Graphics.DrawTexture(new Rect(17*screenDX,113*screenDY,526*screenDX,219*screenDY),txPopUpInside);
		

		GUI.skin = btnNormal;
		if(GUI.Button(new Rect(327 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[1]))
		{
			RecieveRewardMix();
			IsEarnReward = false;
			bPopReward = false;
		}
	}

	/// <summary>
	/// Starts the star effect at the rect PopUpBuyOK set and closes the confirmation.
	/// </summary>
	public void OKBuyConfirm()
	{
		bBuyOKEff = true;
		bpopConfirm = false;
	}

	/// <summary>
	/// Plays the star over a bar slot: 1 ticket (x 70), 2 jewel (240), 3 gold (454), 4 apple (740).
	/// Any other value also uses the apple position.
	/// </summary>
	public void OKEarnReward(int location)
	{
		Script_SoundManager.Instance.Effect_CompFruits();
		switch(location)
		{
		case 1:
			rectBuyOK = new Rect(70*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);
			break;
		case 2:
			rectBuyOK = new Rect(240*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);
			break;
		case 3:
			rectBuyOK = new Rect(454*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);
			break;
		case 4:
			rectBuyOK = new Rect(740*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);
			break;
		default:
			rectBuyOK = new Rect(740*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);
			break;
		}     
		
		bBuyOKEff = true;
	}

	/// <summary>
	/// Lists the jewel packs. While a purchase is pending each slot is drawn as a Box, so it cannot
	/// be tapped. Otherwise a tap sends the pack's IAP code to the Java side, shows the spinner,
	/// and marks the purchase pending until StatusPurchasedJewel or PopupOffOrClose clears it.
	/// </summary>
	void ViewJewelList()
	{
		for(int i=0; i<gameManager.instance._moneyJewel.Count; i++)
		{
			GUI.skin = itemJewel[i];

			if(gameManager.instance.bPurchasingJewel == true)
			{
				GUI.Box(new Rect((30+(136*i))*screenDX,97*screenDY,121*screenDX,189*screenDY),string.Empty);

				GUI.BeginGroup(new Rect((30+(136*i))*screenDX,97*screenDY,121*screenDX,189*screenDY));
				DrawSaleCount(gameManager.instance._moneyJewel[i]._cntMoney);
				GUI.EndGroup();

				GUI.Label(new Rect((63+(136*i))*screenDX,256*screenDY,68*screenDX,20*screenDY),"$"+gameManager.instance._moneyJewel[i]._costMoneyForSale.ToString(), fontCost);
			}
			else
			{
				if(GUI.Button(new Rect((30+(136*i))*screenDX,97*screenDY,121*screenDX,189*screenDY),"") && gameManager.instance.bPurchasingJewel != true)
				{
					AndroidManager.GetInstance().CallJavaFunc("selectProduct",gameManager.instance._moneyJewel[i]._iAPCode);

					Script_SoundManager.Instance.Effect_CompFruits();
					
					GameObject.Find("Spinner").GetComponent<Script_Spinner>().ProcessingSpinner(true);
					
					bBuyOKEff = true;
					gameManager.instance.bPurchasingJewel = true;
				}
				
				GUI.BeginGroup(new Rect((30+(136*i))*screenDX,97*screenDY,121*screenDX,189*screenDY));
				DrawSaleCount(gameManager.instance._moneyJewel[i]._cntMoney);
				GUI.EndGroup();
				
				GUI.Label(new Rect((63+(136*i))*screenDX,256*screenDY,68*screenDX,20*screenDY),"$"+gameManager.instance._moneyJewel[i]._costMoneyForSale.ToString(), fontCost);
				
			}
		}
	}

	/// <summary>
	/// Lets the purchase callback set or clear the pending-jewel flag that locks the shop.
	/// </summary>
	public void StatusPurchasedJewel(bool bOn)
	{
		gameManager.instance.bPurchasingJewel = bOn;
	}

	/// <summary>
	/// Lists coin packs, priced in jewels. A pack opens the confirmation only if the local jewel
	/// count covers _costMoneyForSale; otherwise the lack toast is shown.
	/// </summary>
	void ViewCoinList()
	{
		for(int i=0; i<gameManager.instance._moneyCoin.Count; i++)
		{
			GUI.skin = itemCoin[i];
			if(GUI.Button(new Rect((30+(136*i))*screenDX,97*screenDY,121*screenDX,189*screenDY),""))
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				if(cntJewel >= gameManager.instance._moneyCoin[i]._costMoneyForSale)
				{
					gameManager.instance._selectedBuyMoneyType = "Coin";
					gameManager.instance._selectedBuyMoneyCount = gameManager.instance._moneyCoin[i]._cntMoney;
					
					nSelectedItem = 1;
					nSelectedIndex = i;
					
					bpopConfirm = true;

					nothingBg.bBg = true;
					gameManager.instance._nowOnPopup = true;

					AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
				}
				else
				{
					bMsgLack = true;
				}
			}
			
			GUI.BeginGroup(new Rect((30+(136*i))*screenDX,97*screenDY,121*screenDX,189*screenDY));
			DrawSaleCount(gameManager.instance._moneyCoin[i]._cntMoney);
			GUI.EndGroup();
			
			GUI.Label(new Rect((81+(136*i))*screenDX,256*screenDY,51*screenDX,20*screenDY),gameManager.instance._moneyCoin[i]._costMoneyForSale.ToString(), fontCost);
		}
	}

	/// <summary>
	/// Same as ViewCoinList for apple packs, with every slot shifted 70 units right.
	/// </summary>
	void ViewAppleList()
	{
		for(int i=0; i<gameManager.instance._moneyApple.Count; i++)
		{
			GUI.skin = itemApple[i];
			if(GUI.Button(new Rect((100+(136*i))*screenDX,97*screenDY,121*screenDX,189*screenDY),""))
			{
				Script_SoundManager.Instance.Effect_MenuBtn();

				if(cntJewel >= gameManager.instance._moneyApple[i]._costMoneyForSale)
				{
					gameManager.instance._selectedBuyMoneyType = "Apple";
					gameManager.instance._selectedBuyMoneyCount = gameManager.instance._moneyApple[i]._cntMoney;

					nSelectedItem = 2;
					nSelectedIndex = i;
					
					bpopConfirm = true;

					nothingBg.bBg = true;
					gameManager.instance._nowOnPopup = true;

					AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
				}
				else
				{
					bMsgLack = true;
				}
			}
			
			GUI.BeginGroup(new Rect((100+(136*i))*screenDX,97*screenDY,121*screenDX,189*screenDY));
			DrawSaleCount(gameManager.instance._moneyApple[i]._cntMoney);
			GUI.EndGroup();
			
			GUI.Label(new Rect((151+(136*i))*screenDX,256*screenDY,51*screenDX,20*screenDY),gameManager.instance._moneyApple[i]._costMoneyForSale.ToString(), fontCost);
		}
	}


	/// <summary>
	/// Draws nCount from the 11-cell sale digit sheet, centered in its slot. digit ends as the
	/// number of digits minus 1, and digits are drawn from the least significant one leftward from
	/// x = 53 + digit*9. For 150, digit is 2 and the cells land at 71 ("0"), 53 ("5") and 35 ("1").
	/// A count of 0 draws nothing.
	/// </summary>
	void DrawSaleCount(int nCount)
	{
		int p = nCount;
		int digit = -1;
		int cntd = 0;
		
		while(p != 0)
		{
			p /= 10;
			digit += 1;
		}
		
		p = nCount;
		int q = p%10;
		while(p != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((53+(digit * 9) - (cntd * 18))*screenDX, 120*screenDY, 18*screenDX, 28*screenDY), txSale, new Rect(q/11f, 0.0f, 1/11f, 1.0f));
			p /= 10;
			q = p%10;
			cntd+=1;
		}
	}


	/// <summary>
	/// Applies each delta to the local count only if the result stays non-negative; otherwise that
	/// count is unchanged. For example, 2 apples with nApple -5 stays 2. gameManager counts are not
	/// touched here.
	/// </summary>
	public void ChangeAmount(int nApple, int nJewel, int nCoin)
	{
		int cntAppleTemp = cntApple + nApple;

		if(cntAppleTemp >= 0)
			cntApple = cntAppleTemp;

		int cntJewelTemp = cntJewel + nJewel;
		
		if(cntJewelTemp >= 0)
			cntJewel = cntJewelTemp;

		int cntCoinTemp = cntGold + nCoin;
		
		if(cntCoinTemp >= 0)
			cntGold = cntCoinTemp;
		
	}

	/// <summary>
	/// Replaces all local counts at once, for a full server refresh.
	/// </summary>
	public void ShowNowAmont(int ntick, int ntickgau, int njew, int ncoi, int napp)
	{
		cntTicket = ntick;
		cntTicketGauge = ntickgau;
		cntJewel = njew;
		cntGold = ncoi;
		cntApple = napp;
	}

	/// <summary>
	/// Plays the star over a bar slot for mixer winnings: 1 jewel, 2 gold, 3 apple. Other values
	/// move the rect off-screen, so the effect runs but cannot be seen.
	/// </summary>
	public void ShowEffectEarnMoney(int nloc)
	{
		if(nloc == 1)
		{
			rectBuyOK = new Rect(240*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);
		}
		else if(nloc == 2)
		{
			rectBuyOK = new Rect(454*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);
		}
		else if(nloc == 3)
		{
			rectBuyOK = new Rect(705*screenDX, 0*screenDY, 100*screenDX, 100*screenDY);
		}
		else
		{
			rectBuyOK = new Rect(-200*screenDX, -200*screenDY, 100*screenDX, 100*screenDY);
		}

		bBuyOKEff = true;
	}

	/// <summary>
	/// Removes apples one at a time from both the shared and local counts. If the local count goes
	/// negative, both are set to 0 and the loop stops; for example, 2 apples minus 5 ends at 0
	/// after the third step.
	/// </summary>
	public void ConsumeApple(int nApple)
	{
		IsConsume = true;

		for(int i=0;i<nApple;i++)
		{
			gameManager.instance._MyAppleCnt--;
			cntApple--;

			if(cntApple < 0)
			{
				gameManager.instance._MyAppleCnt = 0;
				cntApple = 0;
				return ;
			}
		}
	}

	public void RecieveApple(int nApple)
	{
		IsRecieve = true;

		gameManager.instance._MyAppleCnt += nApple;
		cntApple += nApple;
	}


	void AnimationAddApple()
	{
		if(!IsRecieve) 
			return ;
	}

	void AnimationConsumeApple()
	{
		if(!IsConsume)
			return ;
	}



	/// <summary>
	/// Counts the digits after the first in cntd, then draws cntd+1 digits right to left from x
	/// 863, 19 units apart. Zero still draws a single "0"; 305 draws 5 at 863, 0 at 844 and 3 at
	/// 825.
	/// </summary>
	void HaveApple()
	{
		int digit = cntApple % 10;
		int p = cntApple / 10;
		int cntd = 0;
		while(p != 0)
		{
			cntd += 1;
			p /= 10;
		}
		
		digit = cntApple%10;
		p = cntApple/10;
		for(int i=0; i<cntd+1; i++) 
		{
			Graphics.DrawTexture(new Rect((863-(19*i))*screenDX, 18*screenDY, 19*screenDX, 25*screenDY), cntNum, new Rect(digit/12f, 0.0f, 1/12f, 1.0f), 0, 0, 0, 0);
			digit = p%10;
			p /= 10;
		}
	}


	/// <summary>
	/// Draws the jewel count right-aligned at x 293, 17 units per digit. Zero is handled separately
	/// because the loop does not run for it. In the loop the next digit is read after dividing; for
	/// 42, "2" goes at 293 and "4" at 276.
	/// </summary>
	void HaveJewel()
	{
		int digit = cntJewel % 10;
		int p = cntJewel;
		int cntd = 0;

		
		if(p == 0)
		{
			Graphics.DrawTexture(new Rect(293*screenDX, 20*screenDY, 17*screenDX, 22*screenDY), cntNum, new Rect(0.0f, 0.0f, 1/12f, 1.0f), 0, 0, 0, 0);
		}
		
		while(p != 0)
		{
			Graphics.DrawTexture(new Rect((293 - cntd * 17)*screenDX, 20*screenDY, 17*screenDX, 22*screenDY), cntNum, new Rect(digit/12f, 0.0f, 1/12f, 1.0f), 0, 0, 0, 0);
			p /= 10;
			digit = p%10;
			cntd+=1;
		}

	}

	void HaveTicket()
	{

		// The gauge is cropped, not stretched: both the drawn width (75 units at 100) and the
		// sampled UV width scale with the percentage. At 40 it is 30 units wide and shows the left
		// 40% of the texture.
		float cntAmount = cntTicketGauge/100f;
		Graphics.DrawTexture(new Rect(27*screenDX, 17*screenDY, 75*cntAmount*screenDX, 27*screenDY), txTicketGauge, new Rect(0.0f, 0.0f, cntAmount, 1.0f), 0, 0, 0, 0);

		// A negative ticket count is clamped to 0 before drawing.
		if(cntTicket < 0)
			cntTicket = 0;

		int digit = cntTicket % 10;
		int p = cntTicket;
		int cntd = 0;
		
		if(p == 0)
		{
			Graphics.DrawTexture(new Rect(80*screenDX, 20*screenDY, 17*screenDX, 22*screenDY), cntNum, new Rect(0.0f, 0.0f, 1/12f, 1.0f), 0, 0, 0, 0);
		}
		
		while(p != 0)
		{
			Graphics.DrawTexture(new Rect((80 - cntd * 17)*screenDX, 20*screenDY, 17*screenDX, 22*screenDY), cntNum, new Rect(digit/12f, 0.0f, 1/12f, 1.0f), 0, 0, 0, 0);
			p /= 10;
			digit = p%10;
			cntd+=1;
		}
		
	}

	/// <summary>
	/// Same digit layout as HaveApple, right-aligned at x 528 with 17-unit digits.
	/// </summary>
	void HaveGold()
	{
		int digit = cntGold % 10;
		int p = cntGold / 10;
		int cntd = 0;
		while(p != 0)
		{
			cntd += 1;
			p /= 10;
		}
		
		digit = cntGold%10;
		p = cntGold/10;
		for(int i=0; i<cntd+1; i++) 
		{
			Graphics.DrawTexture(new Rect((528-(17*i))*screenDX, 20*screenDY, 17*screenDX, 22*screenDY), cntNum, new Rect(digit/12f, 0.0f, 1/12f, 1.0f), 0, 0, 0, 0);
			digit = p%10;
			p /= 10;
		}
	}

	/// <summary>
	/// Draws one apple icon per apple, up to 6, spaced 16 units apart from x 674. With no apples it
	/// draws a single gray icon at x 754.
	/// </summary>
	void DrawAppleSample()
	{
		int cnt_level = 0;
		
		if(cntApple > 6)
		{
			cnt_level = 6;
		}
		else
		{
			cnt_level = cntApple;
		}
		
		if(cnt_level < 1)
		{
			Graphics.DrawTexture(new Rect(754*screenDX, 18*screenDY, 25*screenDX, 23*screenDY), texNoneHave);
		}
		else
		{
			for(int i=0;i<cnt_level;i++)
			{
				Graphics.DrawTexture(new Rect((674+(16*i))*screenDX, 18*screenDY, 25*screenDX, 23*screenDY), texHave);
			}
		}
		
	}

	/// <summary>
	/// Closes the shop, confirmation and mixer together. It shows the banner in scene 1 and hides
	/// it elsewhere.
	/// </summary>
	public void PopupOff()
	{
		if(gameManager.instance.GetStatusScene() == 1)
		{
			AndroidManager.GetInstance().CallJavaFunc("showBanner", string.Empty);
		}
		else
		{
			AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
		}

		nothingBg.bBg = false;
		bpopConfirm = false;
		bPopupMenu = false;
		bPopMix = false;

		gameManager.instance._nowOnPopup = false;
	}

	/// <summary>
	/// Reopens the shop on the jewel tab.
	/// </summary>
	public void PopupReOn()
	{
		statusPop = 0;
		
		bPopupMenu = true;
		nothingBg.bBg = true;
		gameManager.instance._nowOnPopup = true;
	}

	/// <summary>
	/// Adds to the gauge and turns each full 100 into one ticket. 80 + 45 = 125 gives one ticket
	/// and leaves 25. The result is written back to gameManager.
	/// </summary>
	public void CalculateTicketgauge(int nGauge)
	{
		cntTicketGauge += nGauge;

		for(int i = cntTicketGauge / 100; i!=0; i--)
		{
			cntTicket++;
			cntTicketGauge -= 100;
		}

		gameManager.instance._MyDayTicketCnt = cntTicket;
		gameManager.instance._MyDayTicketGauge = cntTicketGauge;
	}










	/// <summary>
	/// Opens the shop directly on tab typeMoney (0 jewels, 1 coins, 2 apples).
	/// </summary>
	public void SetBuyMoneyForLack(int typeMoney)
	{
		statusPop = typeMoney;
		
		bPopupMenu = true;
		nothingBg.bBg = true;
		gameManager.instance._nowOnPopup = true;
	}



	/// <summary>
	/// Loads the mixer's fonts and textures when the mixer is opened. The title texture is picked
	/// by locale, with "ko" and "en" having their own and any other locale using the English one.
	/// </summary>
	void LoadChoicePopData()
	{

		btnMixCoin.label.font = gameManager.instance.m_localFont;
		btnMixTicket.label.font = gameManager.instance.m_localFont;

		btnMixCoin.label.fontSize = (int)(Screen.height * 25 / 480f);
		btnMixTicket.label.fontSize = (int)(Screen.height * 25 / 480f);


		txMixerBoardBg = (Texture)Resources.Load("DayTicket/MixerBoardBg");
		
		txMixItemSet = (Texture)Resources.Load("DayTicket/Mixer_RollItemSet");
		txMixTextSet = (Texture)Resources.Load("DayTicket/Mixer_RollTextSet");
		txItemBox = (Texture)Resources.Load("Giftmenu/Icon_Gift");
		txMixerBg = (Texture)Resources.Load("DayTicket/Mixer_BodySet");
		txMixerAmount = (Texture)Resources.Load("DayTicket/Mixer_BodyMidSet");
		txMixerMix = (Texture)Resources.Load("DayTicket/Mixer_BodyMixSet");
		txMixerGauge = (Texture)Resources.Load("DayTicket/Mixer_Gauge");

		switch(gameManager.instance.GetLocale())
		{
		case "ko":
			txMixerTitle = (Texture)Resources.Load("DayTicket/MixerBoardBg_subject_ko");
			break;
		case "en":
			txMixerTitle = (Texture)Resources.Load("DayTicket/MixerBoardBg_subject_en");
			break;
		default:
			txMixerTitle = (Texture)Resources.Load("DayTicket/MixerBoardBg_subject_en");
			break;
		}



		txEarnItemSet = (Texture)Resources.Load("DayTicket/DayEarnItemSet");
		txRewardBg = (Texture)Resources.Load("Popup_Pause/itembackboard_popup");
	}

	/// <summary>
	/// Draws the mixer body and its ticket gauge. At rest the body shows one of four quarter-width
	/// cells by gauge: 0–24 selects u 0, 25–49 selects 0.25, 50–74 selects 0.5, and 75 or more
	/// selects 0.75. While rolling it cycles thirds of txMixerMix in step with the text reel. The
	/// gauge bar is cropped like HaveTicket, to 118 units at 100.
	/// </summary>
	void ShowDayTicket()
	{
		Graphics.DrawTexture(new Rect(87*screenDX, 149*screenDY, 138*screenDX, 233*screenDY), txMixerBg);
		
		float value = 0f;

		if(cntTicketGauge < 25)
		{
			value = 0f;
		}
		else if(cntTicketGauge > 24 && cntTicketGauge < 50)
		{
			value = 0.25f;
		}
		else if(cntTicketGauge > 49 && cntTicketGauge < 75)
		{
			value = 0.5f;
		}
		else
		{
			value = 0.75f;
		}

		if(bStartRoll == true)
		{
			int indexItem = (int)fRollText % 3;
			Graphics.DrawTexture(new Rect(87*screenDX, 149*screenDY, 138*screenDX, 234*screenDY), txMixerMix, new Rect(indexItem/3f, 0f, 1/3f, 1f), 0, 0, 0, 0);
		}
		else
		{
			Graphics.DrawTexture(new Rect(87*screenDX, 149*screenDY, 138*screenDX, 234*screenDY), txMixerAmount, new Rect(value, 0f, 0.25f, 1f), 0, 0, 0, 0);
		}


		
		float cntAmount = cntTicketGauge/100f;
		Graphics.DrawTexture(new Rect(98*screenDX, 179*screenDY, 118*cntAmount*screenDX, 22*screenDY), txMixerGauge, new Rect(0.0f, 0.0f, cntAmount, 1.0f), 0, 0, 0, 0);
		
		btnNormal.label.normal.textColor = new Color(0.18823529f, 0.25490198f, 0.45882353f);
		btnNormal.label.fontSize = (int)(Screen.height * 10 / 480f);
		GUI.skin = btnNormal;
		GUI.Label(new Rect(135*screenDX, 180*screenDY, 41*screenDX, 22*screenDY), cntTicketGauge.ToString()+" %");
	}

	/// <summary>
	/// Maps the server result to a reward cell once per roll; the IsEarnReward check makes repeat
	/// calls return early. An empty _earnType means no result yet, so the reels rewind. An unknown
	/// type keeps the previous vIndexItem. frameAni is reset so the end effect starts at frame 0.
	/// </summary>
	void EarnAward()
	{
		if(IsEarnReward == true)
			return ;

		if(gameManager.instance._earnLucky._earnType == string.Empty)
		{
			fRollItem = 0f;
			fRollText = 0f;
			bChoiceItem = false;
			
			return ;
		}

		switch(gameManager.instance._earnLucky._earnType)
		{
		case "Jewel":
			vIndexItem = new Vector2(0.4f, 0f);
			break;
		case "Coin":
			vIndexItem = new Vector2(0.2f, 0f);
			break;
		case "Apple":
			vIndexItem = new Vector2(0.0f, 0f);
			break;
		case "Item_1":
			vIndexItem = new Vector2(0.8f, 0f);
			break;
		case "Item_2":
			vIndexItem = new Vector2(0.6f, 0f);
			break;
		case "Item_3":
			vIndexItem = new Vector2(0.2f, 0.25f);
			break;
		case "Item_4":
			vIndexItem = new Vector2(0.4f, 0.25f);
			break;
		case "Item_5":
			vIndexItem = new Vector2(0.4f, 0.25f);
			break;
		case "MyBuddy":
			vIndexItem = new Vector2(0.6f, 0.25f);
			break;
		case "Item_6":
			vIndexItem = new Vector2(0.6f, 0.5f);
			break;
		case "Item_7":
			vIndexItem = new Vector2(0.6f, 0.5f);
			break;
		case "Item_8":
			vIndexItem = new Vector2(0.0f, 0.75f);
			break;
		case "Item_9":
			vIndexItem = new Vector2(0.2f, 0.75f);
			break;
		case "Item_10":
			vIndexItem = new Vector2(0.4f, 0.75f);
			break;
		case "Dew":
			vIndexItem = new Vector2(0.6f, 0.75f);
			break;
		default:
			break;
		}
		
		
		
		IsEarnReward = true;
		
		frameAni = 0f;
	}

	/// <summary>
	/// Shows the reward icon over the item reel, and the server message in the text slot once the
	/// roll has stopped.
	/// </summary>
	void ViewEarnReward()
	{
		Graphics.DrawTexture(new Rect(334*screenDX,96*screenDY,50*screenDX,50*screenDY), txEarnItemSet, new Rect(vIndexItem.x, vIndexItem.y, 0.2f, 0.25f), 0, 0, 0, 0);

		btnNormal.label.normal.textColor = new Color(1.0f,1.0f,1.0f);
		btnNormal.label.fontSize = (int)(Screen.height * 15 / 480f);
		GUI.skin = btnNormal;
		if(!bStartRoll)
		{
			GUI.Label(new Rect(395*screenDX,71*screenDY,313*screenDX,101*screenDY),gameManager.instance._earnLucky._msgEarn);
		}
		
	}

	/// <summary>
	/// Credits the current lucky result. Jewels, coins and apples update both the local and shared
	/// counts and play the star. Items add to the shop item count, and for most items also to each
	/// of the three equipped slots holding the same item type. The result is then cleared, so the
	/// next roll waits for a fresh server reply.
	/// </summary>
	void RecieveRewardMix()
	{
		int nTemp = gameManager.instance._earnLucky._cntEarn;

		Script_SoundManager.Instance.Effect_CompFruits();

		switch(gameManager.instance._earnLucky._earnType)
		{
		case "Jewel":
			ChangeAmount(0, nTemp, 0);
			ShowEffectEarnMoney(1);
			gameManager.instance._MyJewelCnt+=nTemp;
			break;
		case "Coin":
			ChangeAmount(0, 0, nTemp);
			ShowEffectEarnMoney(2);
			gameManager.instance._MyGoldCnt+=nTemp;
			break;
		case "Apple":
			ChangeAmount(nTemp, 0, 0);
			ShowEffectEarnMoney(3);
			gameManager.instance._MyAppleCnt+=nTemp;
			break;
		case "Item_1":
			gameManager.instance._MyShopItem[(int)EGameShopItem.GOLD_TREE]._cntItem += nTemp;
			for(int j=0;j<3;j++)
			{
				if(gameManager.instance._MyShopItem[(int)EGameShopItem.GOLD_TREE]._nTypeItem == gameManager.instance._MyEquipItem[j]._nTypeItem)
				{
					gameManager.instance._MyEquipItem[j]._cntItem += nTemp;
				}
			}
			break;
		case "Item_2":
			gameManager.instance._MyShopItem[(int)EGameShopItem.TELESCOPE]._cntItem += nTemp;
			for(int j=0;j<3;j++)
			{
				if(gameManager.instance._MyShopItem[(int)EGameShopItem.TELESCOPE]._nTypeItem == gameManager.instance._MyEquipItem[j]._nTypeItem)
				{
					gameManager.instance._MyEquipItem[j]._cntItem += nTemp;
				}
			}
			break;
		case "Item_3":
			gameManager.instance._MyShopItem[(int)EGameShopItem.GOLD_TREE2]._cntItem += nTemp;
			for(int j=0;j<3;j++)
			{
				if(gameManager.instance._MyShopItem[(int)EGameShopItem.GOLD_TREE2]._nTypeItem == gameManager.instance._MyEquipItem[j]._nTypeItem)
				{
					gameManager.instance._MyEquipItem[j]._cntItem += nTemp;
				}
			}
			break;
		case "Item_4":
			gameManager.instance._MyShopItem[(int)EGameShopItem.SILVER_TREE3]._cntItem += nTemp;
			for(int j=0;j<3;j++)
			{
				if(gameManager.instance._MyShopItem[(int)EGameShopItem.SILVER_TREE3]._nTypeItem == gameManager.instance._MyEquipItem[j]._nTypeItem)
				{
					gameManager.instance._MyEquipItem[j]._cntItem += nTemp;
				}
			}
			break;
		case "Item_5":
			gameManager.instance._MyShopItem[(int)EGameShopItem.ANIMAL_GROWTH]._cntItem += nTemp;
			for(int j=0;j<3;j++)
			{
				if(gameManager.instance._MyShopItem[(int)EGameShopItem.ANIMAL_GROWTH]._nTypeItem == gameManager.instance._MyEquipItem[j]._nTypeItem)
				{
					gameManager.instance._MyEquipItem[j]._cntItem += nTemp;
				}
			}
			break;
		case "MyBuddy":
			gameManager.instance._MyShopItem[(int)EGameShopItem.BUDDY_SARANG]._cntItem += nTemp;
			break;
		case "Item_6":
			gameManager.instance._MyShopItem[(int)EGameShopItem.TOUGH_MIXER]._cntItem += nTemp;
			for(int j=0;j<3;j++)
			{
				if(gameManager.instance._MyShopItem[(int)EGameShopItem.TOUGH_MIXER]._nTypeItem == gameManager.instance._MyEquipItem[j]._nTypeItem)
				{
					gameManager.instance._MyEquipItem[j]._cntItem += nTemp;
				}
			}
			break;
		case "Item_7":
			gameManager.instance._MyShopItem[(int)EGameShopItem.TOUGH_MIXER2]._cntItem += nTemp;
			for(int j=0;j<3;j++)
			{
				if(gameManager.instance._MyShopItem[(int)EGameShopItem.TOUGH_MIXER2]._nTypeItem == gameManager.instance._MyEquipItem[j]._nTypeItem)
				{
					gameManager.instance._MyEquipItem[j]._cntItem += nTemp;
				}
			}
			break;
		case "Item_8":
			gameManager.instance._MyShopItem[(int)EGameShopItem.BUDDY_HOUSE]._cntItem += nTemp;
			break;
		case "Item_9":
			gameManager.instance._MyShopItem[(int)EGameShopItem.BUDDY2_HOUSE]._cntItem += nTemp;
			break;
		case "Item_10":
			gameManager.instance._MyShopItem[(int)EGameShopItem.BUDDY3_HOUSE]._cntItem += nTemp;
			break;
		case "Dew":
			gameManager.instance._MyShopItem[(int)EGameShopItem.DRINK]._cntItem += nTemp;
			break;
		default:
			break;
		}
		
		gameManager.instance._earnLucky._earnType = string.Empty;
		gameManager.instance._earnLucky._cntEarn = 0;
		gameManager.instance._earnLucky._msgEarn = string.Empty;
	}





	/// <summary>
	/// Fills strTitle, strBuy, strAdMsg and strMoney from the locale's message XML. Each node's id
	/// attribute is parsed as an index, so ids beyond an array's size throw. If Resources.Load
	/// finds no asset it returns null, and reading .text then throws. XmlResolver is null, so the
	/// parser resolves no external references.
	/// </summary>
	void LoadXmlApplenJewel()
	{
		string strConvert = string.Format("StreamingAssets/Message_{0}",gameManager.instance.GetLocale());
		TextAsset textXml = (TextAsset)Resources.Load(strConvert);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(textXml.text.Trim());
		
		foreach (XmlNode node in xmlDoc.SelectNodes("Messages/Apples/title"))
		{
			int nList = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strTitle[nList] = node.InnerText;
		}

		foreach (XmlNode node in xmlDoc.SelectNodes("Messages/Apples/msg"))
		{
			int nList = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strBuy[nList] = node.InnerText;
		}

		foreach (XmlNode node in xmlDoc.SelectNodes("Messages/Apples/videoad"))
		{
			int nList = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strAdMsg[nList] = node.InnerText;
		}
		
		foreach (XmlNode node in xmlDoc.SelectNodes("Messages/Items/title"))
		{
			int nList = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strMoney[nList] = node.InnerText;
		}


	}

	/// <summary>
	/// Fills strBtn from the locale's button XML, following the same id-as-index rule.
	/// </summary>
	void LoadXmlApplenJewelButton()
	{
		string strConvert = string.Format("StreamingAssets/Button_{0}",gameManager.instance.GetLocale());
		TextAsset textXml = (TextAsset)Resources.Load(strConvert);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(textXml.text.Trim());
		
		foreach (XmlNode node in xmlDoc.SelectNodes("Buttons/Apples/button"))
		{
			int nList = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strBtn[nList] = node.InnerText;
		}
	}

	/// <summary>
	/// Fills strUI, the mixer's two labels, from the locale's popup XML.
	/// </summary>
	void LoadXmlLuckyUI()
	{
		string strConvert = string.Format("StreamingAssets/PopXML_{0}",gameManager.instance.GetLocale());
		TextAsset textXml = (TextAsset)Resources.Load(strConvert);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(textXml.text.Trim());
		
		foreach (XmlNode node in xmlDoc.SelectNodes("Pops/Luckys/ui"))
		{
			int nList = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strUI[nList] = node.InnerText;
		}
	}

	/// <summary>
	/// Loads star frames numbered 1 through 7 into aniBuy slots 0 through 6.
	/// </summary>
	void LoadFrameForCustomize()
	{
		for(int i=0; i<7 ; i++)
		{
			int jj = i+1;
			aniBuy[i] = (Texture2D)Resources.Load("FruitEff/Cml_star_Lv2_" + jj.ToString());
		}
	}



	/// <summary>
	/// Lists the 12 reward cells the idle strip cycles through, as top-left UVs in the 5×4
	/// txEarnItemSet grid.
	/// </summary>
	void SetIdleItem()
	{
		uvIdleItem[0] = new Vector2(0f, 0f);
		uvIdleItem[1] = new Vector2(0.2f, 0f);
		uvIdleItem[2] = new Vector2(0.6f, 0f);
		uvIdleItem[3] = new Vector2(0.8f, 0f);
		uvIdleItem[4] = new Vector2(0f, 0.25f);
		uvIdleItem[5] = new Vector2(0.2f, 0.25f);
		uvIdleItem[6] = new Vector2(0.4f, 0.25f);
		uvIdleItem[7] = new Vector2(0.6f, 0.5f);
		uvIdleItem[8] = new Vector2(0f, 0.75f);
		uvIdleItem[9] = new Vector2(0.2f, 0.75f);
		uvIdleItem[10] = new Vector2(0.4f, 0.75f);
		uvIdleItem[11] = new Vector2(0.6f, 0.75f);
	}

	/// <summary>
	/// Scrolls the idle strip upward at 20 units/s in three columns 140 apart. Each column shows
	/// the current cell at y 25 and the next at y 100. When the offset passes -75 (after about 3.75
	/// s) the strip snaps back and advances one cell. Index 11 is paired with cell 0 so the strip
	/// wraps around.
	/// </summary>
	void DrawIdleEarnItems()
	{
		GUI.BeginGroup(new Rect(334*screenDX,71*screenDY,374*screenDX,101*screenDY));
		fIdleSlide -= (20f * Time.deltaTime);

		for(int i=0; i<3; i++)
		{
			if(indexIdle == 11)
			{
				GUI.DrawTextureWithTexCoords(new Rect((20+(i*140))*screenDX, (25 + fIdleSlide)*screenDY, 50*screenDX, 50*screenDY), txEarnItemSet, new Rect(uvIdleItem[11].x, uvIdleItem[11].y, 0.2f, 0.25f));
				GUI.DrawTextureWithTexCoords(new Rect((20+(i*140))*screenDX, (100 + fIdleSlide)*screenDY, 50*screenDX, 50*screenDY), txEarnItemSet, new Rect(uvIdleItem[0].x, uvIdleItem[0].y, 0.2f, 0.25f));
			}
			else
			{
				GUI.DrawTextureWithTexCoords(new Rect((20+(i*140))*screenDX, (25 + fIdleSlide)*screenDY, 50*screenDX, 50*screenDY), txEarnItemSet, new Rect(uvIdleItem[indexIdle].x, uvIdleItem[indexIdle].y, 0.2f, 0.25f));
				GUI.DrawTextureWithTexCoords(new Rect((20+(i*140))*screenDX, (100 + fIdleSlide)*screenDY, 50*screenDX, 50*screenDY), txEarnItemSet, new Rect(uvIdleItem[indexIdle+1].x, uvIdleItem[indexIdle+1].y, 0.2f, 0.25f));
			}
		}

		if(fIdleSlide < -75f)
		{
			fIdleSlide = 0;
			indexIdle++;

			if(indexIdle > 11)
				indexIdle = 0;
		}

		GUI.EndGroup();
	}

	/// <summary>
	/// Reapplies the local font and reloads every string table after a locale change. Font sizes
	/// are not recomputed.
	/// </summary>
	public void ChangeLanguage()
	{
		_FontTime.label.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		btnNormal.label.font = gameManager.instance.m_localFont;
		fontCost.font = gameManager.instance.m_localFont;
		togCoin.label.font = gameManager.instance.m_localFont;
		togCoin2.label.font = gameManager.instance.m_localFont;

		LoadXmlLuckyUI();
		LoadXmlApplenJewelButton();
		LoadXmlApplenJewel();
	}

	/// <summary>
	/// Starts the buy-OK toast, which names the currency from strMoney[moneyType+1].
	/// </summary>
	public void ShowMsgBuyMoney(int moneyType, int cntMoney)
	{
		nTypeMsg = moneyType;
		cntBuyMoney = cntMoney;
		
		fAlpha = 1f;
		bMsgBuyOK = true;
	}













	/// <summary>
	/// Closes one layer and returns true, or returns false when no overlay is up. If a sub-popup or
	/// a jewel purchase is active, only those are cleared, and any pending mixer reward is credited
	/// first. Otherwise the shop or mixer is closed with the same banner handling as PopupOff.
	/// </summary>
	public bool PopupOffOrClose()
	{
		if(nothingBg.bBg)
		{
			//추가 버튼이 떠있는 경우
			if(bPopCountForAd || bPopReward || bpopConfirm || gameManager.instance.bPurchasingJewel)
			{
				if(bPopReward || IsEarnReward)
				{
					RecieveRewardMix();
				}

				gameManager.instance.bPurchasingJewel = false;
				IsEarnReward = false;
				bPopReward = false;
				bpopConfirm = false;
				bPopCountForAd = false;
				
				return true;
			}else{	// Apple, jewel 팝업. 
				if(gameManager.instance.GetStatusScene() == 1)
				{
					AndroidManager.GetInstance().CallJavaFunc("showBanner", string.Empty);
				}
				else
				{
					AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
				}

				gameManager.instance.bPurchasingJewel = false;
				nothingBg.bBg = false;
				bPopupMenu = false;
				bPopMix = false;
				
				gameManager.instance._nowOnPopup = false;

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Reports whether the mixer or any sub-popup is open; the shop window alone (bPopupMenu) does
	/// not count.
	/// </summary>
	public bool CheckPopupOnOff()
	{
		if(bPopReward || bPopMix || bpopConfirm || bPopCountForAd)
			return true;
		else
			return false;
	}

}
