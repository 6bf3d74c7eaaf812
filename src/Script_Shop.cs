/*
 * Runs a two-tab shop screen drawn with Unity's immediate-mode GUI. Tab 1 sells consumable items,
 * fills the three equip slots and sells or equips greeting images. Tab 2 lists characters to buy,
 * upgrade, equip or try. Start loads textures and localized XML text, builds width-scaled rects
 * and reads player state from gameManager.instance, which nearly every method reads and writes.
 * OnGUI draws the active tab and then PopUpGroup draws whichever popup flags are set, while Update
 * and LateUpdate turn drags over the list areas into scroll offsets with a short fling. Purchases
 * and equips are sent through ConnectServer.Instance, and the public methods apply a finished
 * character purchase, close every popup or step back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Script_Shop : MonoBehaviour {

	/// <summary>
	/// Divisor for the fling decay in Update: t = elapsed / 0.5, and the speed is cleared once t
	/// reaches 0.5. So a fling lasts 0.25 s, and by then Lerp has cut it to half its start speed.
	/// </summary>
	private const float inertiaDuration = 0.5f;

	public GUISkin btnCancelS, btnCloseS;
	public GUISkin btnItemOFF,btnItemON;
	public GUISkin btnInvenOFF, btnInvenON;
	private Texture txBoardItem, txBoardItemEquip;
	public GUISkin[] itemType;
	public GUISkin haveHelloCheck;
	public GUISkin textEquip;
	private Texture txItems;
	private Texture txIconGreet;
	private Texture txNumberItem;
	private Texture txLockItem;
	public GUISkin itemSlot1,itemSlot2,itemSlot3;
	private Texture txMoneyType;
	/// <summary>
	/// These flags start the seven-frame star animation held in aniBuy, drawn at rectBuyOk. Both
	/// flags share frameAni, so starting one restarts the shared counter.
	/// </summary>
	private bool bBuyOKEff,bEquipEff;
	private Rect rectBuyOk;
	/// <summary>
	/// Grows by 5 × Time.deltaTime on each OnGUI pass that shows an effect, and its integer part
	/// picks the aniBuy frame. Past 6 the effect ends, so with one pass per frame it lasts about 7
	/// / 5 = 1.4 s.
	/// </summary>
	private float frameAni;

	/// <summary>
	/// One flag per shop cell. Every click handler clears all 13 before setting one, so at most one
	/// is true, and DoWindowBuy reads the last true index as the cell being bought.
	/// </summary>
	private bool[] bSelItem = new bool[13];
	/// <summary>
	/// Cell rectangles in item-list group coordinates, filled by InitItemRect.
	/// </summary>
	private Rect[] rectItem = new Rect[13];

	/// <summary>
	/// A cell is usable when _myLevel &gt; lockItem[cell], and the lock message shows
	/// lockItem[cell] + 1 as the level needed. For example, cell 0 holds 2, so it opens at level 3.
	/// </summary>
	private int[] lockItem = {2, 5, 3, 5, 26, 22, 22, 0, 0, 45, 0, 0, 5};
	/// <summary>
	/// Maps each shop cell to the item type number stored in _MyShopItem._nTypeItem and passed to
	/// the message box. For cells 0 to 9, nItemType[cell] − 1 is also the _MyShopItem index that
	/// DoWindowBuy picks; for example, cell 2 gives type 9 and index 8.
	/// </summary>
	private int[] nItemType = {1, 2, 9, 10, 4, 6, 7, 8, 11, 3, 5, 12, 13};
	/// <summary>
	/// Filled in XML document order and read with index type − 1, so the n-th &lt;item&gt; element
	/// must describe item type n.
	/// </summary>
	private List<string> titleItems = new List<string>();
	private List<string> dspItems = new List<string>();
	
	/// <summary>
	/// Both scales equal Screen.width / 960, because 2 × width / 1920 reduces to the same value.
	/// Every layout number is in a 960-wide reference space scaled by width alone; for example, a
	/// 1920-pixel-wide screen gives 2.0 for both.
	/// </summary>
	private float screenDX, screenDY; 
	
	private Texture txBoardInv;
	private Texture[] aniBuy = new Texture[7];

	public GUISkin btnCusHelloBuy, btnCusHelloHave, btnCusHelloBg;
	
	private Rect rectCusHello, rectCusHaveHello;
	
	/// <summary>
	/// Greetings the player does not own yet, built by LoadHelloSet and trimmed by ResetHelloList.
	/// ShowHelloList draws one row per entry.
	/// </summary>
	private List<_InfoHello> _HelloSetNo = new List<_InfoHello>();
	
	/// <summary>
	/// _No of the greeting toggled in ShowHelloList; DoWindowBuyHello sends it as the greeting ID.
	/// </summary>
	private int nSelectedHelloNo = -1;
	
	/// <summary>
	/// Only bUseHello is allocated here, with 22 entries, one per row of the owned-greeting popup.
	/// bSelectHello gets its array in LoadHelloSet, sized to the _HelloNoBuy count.
	/// </summary>
	private bool[] bSelectHello,bUseHello = new bool[22];
	
	/// <summary>
	/// Localized labels read by id: [0] is the owned-greeting button text and [1] is the buy button
	/// text.
	/// </summary>
	private string[] strHaveHello = new string[2];
	
	private Texture txHelloBg;

	private Vector2 scrollPosition = new Vector2(0, 0);
	
	private Vector2 scrollPositionHave = new Vector2(0, 0);

	/// <summary>
	/// Row index from TouchToRowIndex. LateUpdate turns a release into a fling only while it is
	/// negative, and Update sets it back to -1 on every frame without a press inside the greeting
	/// area.
	/// </summary>
	private int selected = -1;
	
	private bool bPopHelloHave,bPopHelloBuy;
	
	/// <summary>
	/// Last recorded pointer position. Each held frame adds the change since this point to the
	/// active scroll offset and then moves this point forward.
	/// </summary>
	private Vector2 curMousePosition;
	
	/// <summary>
	/// Fling speed of the greeting list in pixels per second. It is set on release, zeroed while
	/// the pointer is held and decayed in Update.
	/// </summary>
	private float scrollVelocity = 0;
	
	/// <summary>
	/// One release time shared by all three lists, so a release in one area also sets the decay
	/// clock for any other list still coasting.
	/// </summary>
	private float timeTouchPhaseEnded;
	
	public GUIStyle BuyPopup;
	
	private Texture txPopUpBg, txPopInsideChoice1, txPopInsideChoice2, txPopInsideText, txPopInsideItem;
	
	/// <summary>
	/// Localized button labels from the Button XML, indexed by the id attribute (0 to 10).
	/// </summary>
	private string[] strBtn = new string[11];
	
	public GUISkin btnExpChar,btnNormal, btnLong, btnCharBuy;
	
	private Texture txPopUpItemBg;
	
	public GUISkin btnPopMinus,btnPopPlus;

	/// <summary>
	/// Copied from the item popup when Buy is pressed: a 1-based item type, a money type (1 to 3)
	/// and a quantity. DoWindowBuyOK shows them and hands them to BuyItem.
	/// </summary>
	private int selectedItem, selectedCnt, selectedMoney;
	
	/// <summary>
	/// Payment choice in the greeting and character popups: true picks the upper option (ticket or
	/// dew) and false picks the lower one. Each popup sets it back to true when it closes normally.
	/// </summary>
	private bool togSelectedTicket = true;
	
	/// <summary>
	/// Item popup, purchase confirmation and shortfall notice. PopUpGroup draws a window for each
	/// flag that is set.
	/// </summary>
	private bool bBuyPopUp, bLackPopup, bBuyConfirm;
	
	/// <summary>
	/// Quantity shown in the item popup. It starts at 1 on open and its buttons keep it between 1
	/// and 99.
	/// </summary>
	private int cntPopupBuy;
	
	/// <summary>
	/// While set, the tab buttons, the close button and the item and greeting list scrolling ignore
	/// input.
	/// </summary>
	private bool bPopupOn;
	
	private string[] stringLack = new string[4];
	
	private string[] strTitle = new string[6];
	
	private string[] strBuy = new string[7];
	
	private string[] strMoney = new string[5];
	
	/// <summary>
	/// Picks the shortfall text: 1 to 3 match the money types used in BuyItem, and 4 means no equip
	/// slot could take the item. For 4 the notice has no second button.
	/// </summary>
	private int ntypeLack;
	
	public GUISkin btnChoice;
	
	private string[] strUI = new string[3];
	
	private Texture txMonyTicketSet;
	
	/// <summary>
	/// Its bBg is raised with each popup and lowered when the popup closes; the item list also sets
	/// its guiDepth.
	/// </summary>
	private Script_NothingBG nothingBg;
	
	/// <summary>
	/// Cached in Awake so that Start's slot unlocking and every lock check in the GUI use the same
	/// value.
	/// </summary>
	private int _myLevel;
	
	/// <summary>
	/// Row from the item-list or owned-greeting touch mapping. A release turns into a fling only
	/// while it is negative.
	/// </summary>
	private int selectedForHavehello = -1;
	
	/// <summary>
	/// Row indices of ticked owned greetings, in the order they were first seen. DoWindowHaveHello
	/// drops the oldest once more than five are ticked.
	/// </summary>
	private List<int> SetCheckSelected = new List<int>();
	
	private Vector2 scrollItemPosition;
	
	/// <summary>
	/// rectItemList is the scroll area inside the item panel group. rectItemListTouch is about the
	/// same area in screen coordinates, moved by the panel group's origin, and is used for hit
	/// tests in Update and LateUpdate.
	/// </summary>
	private Rect rectItemList, rectItemListTouch;
	
	private float scrollVelocityForHavehello = 0;
	
	public GUISkin bgCharSel;
	
	private Vector2 scrollCharacter = new Vector2(0, 0);
	
	/// <summary>
	/// CharSet index for the preview panel, 0 to 7. Entries 4 to 7 are the level-10 copies that
	/// LoadXMLCharacterSet links to server types "101" to "104".
	/// </summary>
	private int nSelCharacter;
	
	/// <summary>
	/// Highlighted row of the character list, set by a touch or by the character buttons.
	/// </summary>
	private int selectedForChar = -1;
	
	private float scrollVelocityForChar = 0;
	
	/// <summary>
	/// Screen-space hit area of the character list, with y counted from the top.
	/// </summary>
	private Rect rectSelCharacter = new Rect();
	
	/// <summary>
	/// Per-row highlight. ShowCharacterList clears every other row when one is marked.
	/// </summary>
	private bool[] bSelectChar = new bool[4];
	
	/// <summary>
	/// Per-row flag that the "101" to "104" version of that character is in use. It makes the list
	/// and the preview read entry row + 4 and the level-10 sprite cell.
	/// </summary>
	private bool[] bSelectCharExp = new bool[4];
	
	private string[] strCharStat = new string[6];
	
	private Texture txCharacterBg, txCharInfoBg, txCharHPoint, txCharStatBg, txCharStatPoint;
	
	private Texture txNumberCharLv, txCharUsing, txCharHPItemSet, txCharLevelBg;
	
	private Texture[] txCharacterSet = new Texture[4], txCharIconSet = new Texture[4];
	
	/// <summary>
	/// Eight entries with per-level stats (25 levels each). Entries 0 to 3 match types "1" to "4",
	/// and entries 4 to 7 hold the same stats for types "101" to "104".
	/// </summary>
	private _InfoEachChar[] CharSet = new _InfoEachChar[8];

	private Texture2D txCharNormalBg, txCharSelectedBg;
	
	private Texture txCharBuyMoneyDewPlusJewel, txNextLevelTxt;
	
	/// <summary>
	/// Shows the character purchase popup. While set, the character list does not scroll or take
	/// taps.
	/// </summary>
	private bool bCharBuynUpgrade;
	
	private bool bWhichBuynUpgrade;	// true is Buy, false is Upgrade
	
	public GUISkin btnMoveHelp;
	
	/// <summary>
	/// Row that the character panels draw as if owned even when it is not.
	/// </summary>
	private int nSelectedCharForTutor = -1;
	
	/// <summary>
	/// Grows by 2 × Time.deltaTime on each drawing pass of the highlighted character. Its integer
	/// part (0 to 5) sets the size of the celebration effect, and the effect resets after that part
	/// passes 4.
	/// </summary>
	private float fTimeOKChar = 0;
	
	private bool bOKForBuyChar = false;
	
	private int indexOKChar = -1;
	
	private Texture txOKForBuyChar;
	
	/// <summary>
	/// Six sprite rects that differ only in y. The effect step picks one, so the sprite bounces
	/// while the effect grows; the sixth rect covers the last step, 5, drawn on the frame the
	/// effect ends.
	/// </summary>
	private Rect[] rectCharSet = new Rect[6];
	
	/// <summary>
	/// Runs before Start, so _myLevel is ready for the slot unlocking there; it also records scene
	/// status 3 with the manager.
	/// </summary>
	void Awake()
	{
		_myLevel = gameManager.instance._MyLv;
		gameManager.instance.SetStatusScene(3);
	}
	
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Draws the active tab, any popups on top of it, and the close button; m_iStatus picks the
	/// tab.
	/// </summary>
	void OnGUI()
	{
		// Depth 6 is the baseline. Popup code lowers it to 2 while drawing its window and then
		// puts it back.
		GUI.depth = 6;
		
		// 1 is the item tab and 2 is the character tab; any other value falls back to 1.
		switch ( m_iStatus )
		{
		case 1 :
			GUI.skin = btnInvenOFF;
			// Switches to the character tab unless an item popup is open, and closes any level
			// message first.
			if (GUI.Button(new Rect(6*screenDX, 209*screenDY, 80*screenDX, 243*screenDY), "")&&!bPopupOn){		// Inventory On
				Script_SoundManager.Instance.Effect_MenuBtn();
				transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOff();
				m_iStatus = 2;
			}

			GUI.skin = btnItemON;
			// The active tab is drawn as a button with no handler, so it shows its own skin but
			// does nothing.
			GUI.Button(new Rect(6*screenDX, 70*screenDY, 80*screenDX, 243*screenDY), "");	// Item
			// Inside this group, ShowItemShop, ViewEquipItems and ShowHelloList use panel
			// coordinates, with (0,0) at the panel's top-left corner.
			GUI.BeginGroup(new Rect(86*screenDX, 70*screenDY, 869*screenDX, 552*screenDY));
			ShowItemShop();
			ViewEquipItems();
			ShowHelloList();
			GUI.EndGroup();

			// The equip or purchase star effect is drawn in screen coordinates at whatever
			// rectBuyOk the triggering action set.
			if (bEquipEff){
				frameAni += 5.0f * Time.deltaTime;
				if ((int)frameAni > 6){
					bEquipEff = false;
					frameAni = 0.0f;
				}
				else
					Graphics.DrawTexture(rectBuyOk, aniBuy[(int)frameAni]);
			}
			break;
		// Character tab: the list panel on the left and the preview of nSelCharacter in a separate
		// right-hand group.
		case 2 :
			GUI.skin = btnItemOFF;
			if (GUI.Button(new Rect(6*screenDX, 70*screenDY, 80*screenDX, 243*screenDY), "")&&!bPopupOn){
				Script_SoundManager.Instance.Effect_MenuBtn();
				transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOff();
				m_iStatus = 1;
			}

			GUI.skin = btnInvenON;
			GUI.Button(new Rect(6*screenDX, 209*screenDY, 80*screenDX, 243*screenDY), "");
			GUI.BeginGroup(new Rect(86*screenDX, 68*screenDY, 870*screenDX, 552*screenDY));
			GUI.DrawTexture(new Rect(0, 0, 870*screenDX, 552*screenDY), txBoardInv);
			
			ShowCharacterList();
			ShowDewCount();
			GUI.EndGroup();

			GUI.BeginGroup(new Rect(679*screenDX, 83*screenDY, 250*screenDX, 513*screenDY));
			DrawPreviewCharacter(nSelCharacter);
			GUI.EndGroup();
			
			if (bEquipEff){
				frameAni += 5.0f * Time.deltaTime;
				if ((int)frameAni > 6){
					bEquipEff = false;
					frameAni = 0.0f;
				}
				else
					Graphics.DrawTexture(rectBuyOk, aniBuy[(int)frameAni]);
			}
			break;
		default:
			m_iStatus = 1;
			break;
		}

		// Called after the tab content on either tab, so popup windows sit above it.
		PopUpGroup();

		// Close button. When the previous scene status is 7 or 41 it sets m_localeRefresh and asks
		// the server for competition data; otherwise it loads the main menu.
		GUI.skin = btnCancelS;
		if (GUI.Button(new Rect(896*screenDX, 568*screenDY, 64*screenDX, 63*screenDY), "")&&!bPopupOn)
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			if (gameManager.instance.GetStatusOldScene() == 7){
				gameManager.instance.m_localeRefresh = true;
				ConnectServer.Instance.ConnCompetition();
			}
			else if (gameManager.instance.GetStatusOldScene() == 41){
				gameManager.instance.m_localeRefresh = true;
				ConnectServer.Instance.ConnCompetition();
			}
			else
				Application.LoadLevel("SC_MainMenu");
		}
	}

	// Use this for initialization
	void Start () 
	{
		// The reference layout is 960 wide. For example, Screen.width 1280 gives screenDX =
		// screenDY = 1.333, and every rect below is multiplied by these values.
		screenDX = Screen.width/960.0f;
		screenDY = 2*Screen.width/1920.0f;
		// The inset is centered on the GUITexture's position: half of the 960×640 reference box on
		// each side.
		transform.Find("BackGround_All").Find ("Background_Allgrey").guiTexture.pixelInset = new Rect(-480*screenDX,-320*screenDY,960*screenDX,640*screenDY);
		transform.FindChild("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();
		txBoardItem = Resources.Load("Shopmenu/Shop_ItemBg") as Texture;
		txBoardInv = Resources.Load("Shopmenu/CustomSelBg") as Texture;
		txItems = Resources.Load("Items/Items") as Texture;
		txIconGreet = Resources.Load("Items/Icon_Greet") as Texture;
		txMonyTicketSet = Resources.Load("Items/item_Event") as Texture;
		txNumberItem = Resources.Load("Common/number_apple") as Texture;
		txLockItem = Resources.Load("Items/item_lock") as Texture;
		txPopUpBg = Resources.Load("Shopmenu/PopupBG") as Texture;
		txPopUpItemBg = Resources.Load("Popup_Pause/PopupItemBG") as Texture;
		txPopInsideChoice1 = Resources.Load("Popup_Pause/PopupBG_SelTicket") as Texture;
		txPopInsideChoice2 = Resources.Load("Popup_Pause/PopupBG_SelMoney") as Texture;
		txPopInsideText = Resources.Load("Popup_Pause/PopupBG_Text") as Texture;
		txPopInsideItem = Resources.Load("Popup_Pause/PopupBG_Item") as Texture;
		txMoneyType = Resources.Load("Shopmenu/MoneyIcon_small") as Texture;
		txHelloBg = Resources.Load("Shopmenu/CusHello_HaveBg") as Texture;
		nothingBg = GetComponent<Script_NothingBG>();
		
		// The XML text must be loaded before the first OnGUI, which indexes these string arrays
		// with no null checks.
		LoadXmlShopMsg();
		LoadXmlShopButton();
		LoadXmlItemDescription();
		InitItemRect();

		for ( int i = 0; i < 13 ; ++i ) bSelItem[i] = false;

		// Slot unlock thresholds: level above 22 opens three slots, above 5 two, above 2 one, and
		// otherwise none. For example, level 6 gives (true, true, false).
		if (_myLevel > 22)	gameManager.instance.UnLockItemSlot(true, true, true);
		else if (_myLevel > 5) gameManager.instance.UnLockItemSlot(true, true, false);
		else if (_myLevel > 2) gameManager.instance.UnLockItemSlot(true, false, false);
		else gameManager.instance.UnLockItemSlot(false, false, false);

		// LoadHelloSet reads the manager's greeting lists, so they must already be filled when
		// this screen starts.
		LoadFrameForCustomize();
		LoadHelloSet();
		// Also parses the character XML and copies ownership into CharSet. It has to run after the
		// scaling above because it builds scaled rects.
		InitLoadTextureForChar();

		// A one-shot request to open on the character tab. Clearing the flag makes later visits
		// start on the item tab.
		if ( gameManager.instance._bMoveShopForCharacter )
		{
			m_iStatus = 2;
			gameManager.instance._bMoveShopForCharacter = false;
		}
		else
			m_iStatus = 1;

		// Screen-space rects for touch tests. rectCusHaveHello is also the owned-greeting window
		// rect and takes back whatever GUI.Window returns.
		rectCusHello = new Rect(561*screenDX, 118*screenDY, 351*screenDX, 330*screenDY);
		rectCusHaveHello = new Rect(260*screenDX, 94*screenDY, 434*screenDX, 531*screenDY);
		
		rectSelCharacter = new Rect(100*screenDX, 85*screenDY, 560*screenDX, 500*screenDY);
		
		// Every shared skin gets the locale font. Sizes scale with Screen.height / 480: for
		// example, 15 becomes 30 on a 960-pixel-tall screen.
		BuyPopup.font = gameManager.instance.m_localFont;
		btnLong.button.font = gameManager.instance.m_localFont;
		btnLong.box.font = gameManager.instance.m_localFont;
		btnExpChar.button.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		btnNormal.label.font = gameManager.instance.m_localFont;
		btnCharBuy.button.font = gameManager.instance.m_localFont;
		btnCusHelloBuy.button.font = gameManager.instance.m_localFont;
		btnCusHelloHave.button.font = gameManager.instance.m_localFont;
		textEquip.label.font = gameManager.instance.m_localFont;
		bgCharSel.label.font = gameManager.instance.m_localFont;
		btnMoveHelp.label.font = gameManager.instance.m_localFont;
		
		btnLong.box.fontSize = (int)(Screen.height * 15 / 480.0f);
		btnLong.button.fontSize = (int)(Screen.height * 15 / 480.0f);
		btnExpChar.button.fontSize = (int)(Screen.height * 15 / 480.0f);
		btnNormal.button.fontSize = (int)(Screen.height * 15 / 480.0f);
		btnNormal.label.fontSize = (int)(Screen.height * 13 / 480.0f);
		btnCharBuy.button.fontSize = (int)(Screen.height * 15 / 480.0f);
		btnCusHelloBuy.button.fontSize = (int)(Screen.height * 15 / 480.0f);
		btnCusHelloHave.button.fontSize = (int)(Screen.height * 15 / 480.0f);
		textEquip.label.fontSize = (int)(Screen.height * 18 / 480.0f);
		bgCharSel.label.fontSize = (int)(Screen.height * 11 / 480.0f);
		btnMoveHelp.label.fontSize = (int)(Screen.height * 11 / 480.0f);
		
		// Tutorial step 900 forces the character tab and skips the ConnGenApple request that every
		// other entry sends.
		if (gameManager.instance._nowTutorStep == 900 )	m_iStatus = 2;
		else
			ConnectServer.Instance.ConnGenApple();
	}

	// Update is called once per frame
	void Update () 
	{
		// Character tab. On every frame without a fresh press, including held frames where
		// LateUpdate has zeroed the speed, a fling over the list keeps coasting and the method
		// returns.
		if (m_iStatus == 2)
		{
			if (!Input.GetMouseButtonDown(0) && !bCharBuynUpgrade && !gameManager.instance._nowTutorIng)
			{
				// Mouse y is flipped against Screen.height, so the hit rects line up with the GUI
				// rects, which count from the top.
				if (rectSelCharacter.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				{
					// Lerp(v, 0, t) is v × (1 − t). For example, a 1000 px/s fling 0.1 s after
					// release has t = 0.2, so it moves 800 × deltaTime this frame.
					if (scrollVelocityForChar != 0.0f){
						// slow down over time
						float t = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
						float frameVelocity = Mathf.Lerp(scrollVelocityForChar, 0, t);
						scrollCharacter.y += frameVelocity * Time.deltaTime;
						if (t >= 0.5f) scrollVelocityForChar = 0.0f;
					}
					return;
				}
			}
			
			// On the press frame, records the tapped row and the starting point for the drag in
			// LateUpdate.
			if (Input.GetMouseButtonDown(0) && !bCharBuynUpgrade && !gameManager.instance._nowTutorIng)
			{
				if (rectSelCharacter.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				{
					selectedForChar = TouchToRowIndexCharacterList(Input.mousePosition);
					curMousePosition = Input.mousePosition;
				}
			}
		}
		else
		{
			// Item tab. The item list and greeting list coast only while no popup is open, and the
			// owned-greeting list coasts only inside its own popup. The item list and that popup
			// share one fling speed.
			if (!Input.GetMouseButtonDown(0))
			{
				if (!bPopupOn && !bPopHelloHave)
				{
					if (rectItemListTouch.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						// Clearing selected on every frame without a press means it is already -1
						// when LateUpdate sees the release, so the greeting-list fling test
						// passes.
						selected = -1;
						
						if (scrollVelocityForHavehello != 0.0f){
							// slow down over time
							float t = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
							float frameVelocity = Mathf.Lerp(scrollVelocityForHavehello, 0, t);
							scrollItemPosition.y += frameVelocity * Time.deltaTime;
							if (t >= 0.5f) scrollVelocityForHavehello = 0.0f;
						}
						return;
					}
					else if (rectCusHello.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						selected = -1;
						if (scrollVelocity != 0.0f){
							// slow down over time
							float t = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
							float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
							scrollPosition.y += frameVelocity * Time.deltaTime;
							if (t >= 0.5f) scrollVelocity = 0.0f;
						}
						return;
					}
				}
				if (bPopHelloHave)
				{
					if (rectCusHaveHello.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						selected = -1;
						if (scrollVelocityForHavehello != 0.0f){
							// slow down over time
							float t = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
							float frameVelocity = Mathf.Lerp(scrollVelocityForHavehello, 0, t);
							scrollPositionHave.y += frameVelocity * Time.deltaTime;
							if (t >= 0.5f) scrollVelocityForHavehello = 0.0f;
						}
						return;
					}
				}
			}	
		
			// On the press frame, stores the row under the pointer for the area hit and starts the
			// drag from here.
			if (Input.GetMouseButtonDown(0))
			{
				if (!bPopupOn && !bPopHelloHave)
				{
					if (rectItemListTouch.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						selectedForHavehello = TouchToRowIndexItemList(Input.mousePosition);
						curMousePosition = Input.mousePosition;
					}
					else if (rectCusHello.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						selected = TouchToRowIndex(Input.mousePosition);
						curMousePosition = Input.mousePosition;
					}
				}
				if (bPopHelloHave)
				{
					if (rectCusHaveHello.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						selectedForHavehello = TouchToRowIndexHaveHello(Input.mousePosition);
						curMousePosition = Input.mousePosition;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs after Update each frame. It applies drag movement while the button is held and sets the
	/// fling speed on release.
	/// </summary>
	void LateUpdate()
	{
		if (m_iStatus == 2)
		{
			// While held over the list, the scroll moves by the pointer's vertical change. Upward
			// movement raises Input.mousePosition.y and raises the offset, so the content follows
			// the finger. Any coasting speed is dropped.
			if (Input.GetMouseButton(0) && !bCharBuynUpgrade && !gameManager.instance._nowTutorIng)
			{
				if (rectSelCharacter.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				{
					scrollVelocityForChar = 0.0f;
					scrollCharacter.y += Input.mousePosition.y - curMousePosition.y;
					curMousePosition = Input.mousePosition;
				}
			}
			
			if (Input.GetMouseButtonUp(0) && !bCharBuynUpgrade && !gameManager.instance._nowTutorIng)
			{
				if (rectSelCharacter.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) && selectedForChar < 0)
				{
					// A release that moved at least 10 px since the last recorded point becomes a
					// fling of that distance divided by the frame time, cut to an integer. For
					// example, 15 px over 0.016 s gives 937 px/s. Shorter moves leave the speed at
					// zero.
					if (Mathf.Abs(Input.mousePosition.y - curMousePosition.y) >= 10)
					{
						// Fling speed is the drag distance of the final frame divided by the frame's
						// time.
						scrollVelocityForChar = (int)((Input.mousePosition.y - curMousePosition.y) / Time.deltaTime);
					}
					
					// Stamped even without a fling; it starts the decay clock that Update reads.
					timeTouchPhaseEnded = Time.time;
				}
			}
		}	
		else
		{
			// Item-tab drag: the same rules as the character list, applied to whichever area the
			// pointer is over. The item and greeting lists count only with no popup open.
			if (Input.GetMouseButton(0))
			{
				if (!bPopupOn && !bPopHelloHave)
				{
					if (rectItemListTouch.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						scrollVelocityForHavehello = 0.0f;
						scrollItemPosition.y += Input.mousePosition.y - curMousePosition.y;
						curMousePosition = Input.mousePosition;
					}
					else if (rectCusHello.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						scrollVelocity = 0.0f;
						scrollPosition.y += Input.mousePosition.y - curMousePosition.y;
						curMousePosition = Input.mousePosition;
					}
				}
				if (bPopHelloHave)
				{
					if (rectCusHaveHello.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						scrollVelocityForHavehello = 0.0f;
						scrollPositionHave.y += Input.mousePosition.y - curMousePosition.y;
						curMousePosition = Input.mousePosition;
					}
				}
			}
			
			// Release on the item tab: each area turns its last movement into a fling only when
			// its own row index is negative.
			if (Input.GetMouseButtonUp(0))
			{
				if (!bPopupOn && !bPopHelloHave)
				{
					if (rectItemListTouch.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						if (selectedForHavehello < 0)
						{
							if (Mathf.Abs(Input.mousePosition.y - curMousePosition.y) >= 10)
							{
								scrollVelocityForHavehello = (int)((Input.mousePosition.y - curMousePosition.y) / Time.deltaTime);
							}
							
							timeTouchPhaseEnded = Time.time;
						}
					}
					else if (rectCusHello.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) && selected < 0)
					{
						if (Mathf.Abs(Input.mousePosition.y - curMousePosition.y) >= 10)
						{
							scrollVelocity = (int)((Input.mousePosition.y - curMousePosition.y) / Time.deltaTime);
						}
						
						timeTouchPhaseEnded = Time.time;
					}
				}
				
				if (bPopHelloHave)
				{
					if (rectCusHaveHello.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) && selectedForHavehello < 0)
					{
						if (Mathf.Abs(Input.mousePosition.y - curMousePosition.y) >= 10)
						{
							scrollVelocityForHavehello = (int)((Input.mousePosition.y - curMousePosition.y) / Time.deltaTime);
						}
						
						timeTouchPhaseEnded = Time.time;
					}
				}
			}	
		}	
	}
	
	/// <summary>
	/// Maps a screen point to a greeting-list row. It flips y to count from the top, adds the
	/// scroll offset, divides by 80 and multiplies by screenDY, then caps the result at the list
	/// count, so Count itself can come back. For example, y = 200 from the top with no scroll and
	/// screenDY 1 gives row 2.
	/// </summary>
	int TouchToRowIndex(Vector2 touchPos)
	{
		float y = Screen.height - touchPos.y;
		y += scrollPosition.y;

		int row = (int)(y / 80 * screenDY);
		row = Mathf.Min(row, gameManager.instance._HelloNoBuy.Count);

		return row;
	}
	
	/// <summary>
	/// Row mapping for the owned-greeting popup: 55-pixel unscaled rows, capped at the owned count.
	/// </summary>
	int TouchToRowIndexHaveHello(Vector2 touchPos)
	{
		float y = Screen.height - touchPos.y;
		y += scrollPositionHave.y;

		int row = (int)(y / 55);
		row = Mathf.Min(row, gameManager.instance._HelloBuy.Count);

		return row;
	}
	
	/// <summary>
	/// Row mapping for the item list: 55-pixel unscaled rows, capped at 4.
	/// </summary>
	int TouchToRowIndexItemList(Vector2 touchPos)
	{
		float y = Screen.height - touchPos.y;
		y += scrollItemPosition.y;

		int row = (int)(y / 55);
		row = Mathf.Min(row, 4);

		return row;
	}
	
	int TouchToRowIndexCharacterList(Vector2 touchPos)
	{
		float screenMax = Screen.height - 100*screenDY;
		float y = screenMax - touchPos.y;
		y += scrollCharacter.y;

		int row = (int)(y / (275*screenDY));
		row = Mathf.Min(row, 4);

		return row;
	}
	
	/// <summary>
	/// Builds the touch and group rects for the item list and lays cells 0 to 11 out as four rows
	/// of three 92×114 cells. Cells sit 102 apart across from x 26 and 119 apart down from y 2. For
	/// example, cell 4 is row 1, column 1, at (128, 121). Cell 12 is placed on its own.
	/// </summary>
	void InitItemRect()
	{
		rectItemListTouch	= new Rect(138*screenDX, 123*screenDY, 375*screenDX, 262*screenDY);
		rectItemList 		= new Rect(54*screenDX, 54*screenDY, 375*screenDX, 262*screenDY);
		
		for ( int i = 0; i < 3 ; ++i )
			rectItem[i] = new Rect((26+102*i)*screenDX, 2*screenDY, 92*screenDX, 114*screenDY);
		for ( int i = 3; i < 6 ; ++i )
			rectItem[i] = new Rect((26+102*(i-3))*screenDX, 121*screenDY, 92*screenDX, 114*screenDY);
		for ( int i = 6; i < 9 ; ++i )
			rectItem[i] = new Rect((26+102*(i-6))*screenDX, 240*screenDY, 92*screenDX, 114*screenDY);
		for ( int i = 9; i < 12 ; ++i )
			rectItem[i] = new Rect((26+102*(i-9))*screenDX, 359*screenDY, 92*screenDX, 114*screenDY);

		rectItem[12] = new Rect(45*screenDX, 388*screenDY, 92*screenDX, 114*screenDY);
	}
	
	/// <summary>
	/// Loads each unowned greeting texture that is still null and reloads every owned one. It then
	/// fills _HelloSetNo with the unowned entries that are not already owned.
	/// </summary>
	void LoadHelloSet()
	{
		bSelectHello = new bool[gameManager.instance._HelloNoBuy.Count];
		
		for(int i = 0; i < gameManager.instance._HelloNoBuy.Count; i++)
		{
			_InfoHello HelData = new _InfoHello();
			HelData = gameManager.instance._HelloNoBuy[i];
			if ( gameManager.instance._HelloNoBuy[i]._txSrc == null )
				HelData._txSrc = Resources.Load(HelData._strPath) as Texture;
			
			gameManager.instance._HelloNoBuy[i] = HelData;
			
			bSelectHello[i] = false;
		}
		for(int i = 0; i < gameManager.instance._HelloBuy.Count; i++)
		{
			_InfoHello HelData = new _InfoHello();
			HelData = gameManager.instance._HelloBuy[i];
			HelData._txSrc = Resources.Load(HelData._strPath) as Texture;
			
			gameManager.instance._HelloBuy[i] = HelData;
		}

		// An entry counts as owned when some owned greeting's _No equals its position i in
		// _HelloNoBuy. The check assumes the unowned list is ordered by number, and it scans the
		// owned list once for each entry.
		for ( int i = 0; i < gameManager.instance._HelloNoBuy.Count; i++)
		{
			bool isIn = false;
			
			for( int j = 0; j < gameManager.instance._HelloBuy.Count; j++)
			{
				if ( gameManager.instance._HelloBuy[j]._No == i)
				{
					isIn = true;
					break;
				}
			}
			
			if ( !isIn)
			{
				_InfoHello HelData = new _InfoHello();
				HelData = gameManager.instance._HelloNoBuy[i];
				_HelloSetNo.Add(HelData);
			}
		}
	}
	
	/// <summary>
	/// Draws the item panel background and two header labels, then the scrollable item grid, then
	/// the purchase star effect.
	/// </summary>
	void ShowItemShop()
	{
		GUI.depth = 6;
		GUI.DrawTexture(new Rect(0, 0, 869*screenDX, 552*screenDY), txBoardItem);
		btnNormal.label.normal.textColor = new Color(0.34509805f, 0.17254902f, 0.5764706f);
		GUI.skin = btnNormal;
		GUI.Label(new Rect(96*screenDX, 26*screenDY, 290*screenDX, 25*screenDY), strUI[0]);
		GUI.Label(new Rect(503*screenDX, 15*screenDY, 290*screenDX, 25*screenDY), strUI[1]);
		
		GUI.BeginGroup(rectItemList);
		ShowItemList();
		GUI.EndGroup();
		
		// The purchase effect shares frameAni with the equip effect and uses the rect that BuyItem
		// set around the bought cell.
		if (bBuyOKEff){
			frameAni += 5.0f * Time.deltaTime;
			if ((int)frameAni > 6){
				bBuyOKEff = false;
				frameAni = 0.0f;
			}
			else
				Graphics.DrawTexture(rectBuyOk, aniBuy[(int)frameAni]);
		}
	}
	
	/// <summary>
	/// Scroll view of four rows, each 118 tall, plus 20 of padding. Only rows that overlap the
	/// viewport are drawn. Rows 0 to 2 hold cells 0 to 8, row 3 holds only cell 9, and cells 10 to
	/// 12 are not drawn here.
	/// </summary>
	void ShowItemList()
	{
		Vector2 size = new Vector2(366,118);
		
		Rect modalRect = new Rect(0f,0f,rectItemList.width,rectItemList.height);
		
		int nItems = 4;
		Rect outerRect = new Rect(0,0,size.x * screenDX, (nItems * size.y + 20) * screenDY);
		
		GUI.skin = btnCusHelloBg;
		scrollItemPosition = GUI.BeginScrollView(modalRect,scrollItemPosition,outerRect,false, true);
		
		Rect insideRect = new Rect(0,0,size.x * screenDX,size.y * screenDY);
		
		for(int i = 0; i < nItems; i++)
		{
			if (insideRect.yMax >= scrollItemPosition.y && insideRect.yMin <= scrollItemPosition.y+modalRect.height)
			{
				if (i == 0)
				{
					// line 1
					for (int j=0; j<3; j++)
					{
						// While its popup is open, the chosen cell is drawn as a plain box, so it
						// cannot be clicked again.
						if (bSelItem[j])
						{
							GUI.depth = 1;
							GUI.skin = itemType[j];
							GUI.Box(rectItem[j],"");
							nothingBg.guiDepth = 5;
							GUI.depth = 6;
						}
						else
						{
							GUI.skin = itemType[j];
							// An unlocked cell opens the item popup: other selections are cleared,
							// the quantity resets to 1, and the popup and dimmed background are
							// raised.
							if (_myLevel > lockItem[j])
							{
								if (GUI.Button(rectItem[j], ""))
								{
									Script_SoundManager.Instance.Effect_PopupWindow();
									transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOff();
									
									for ( int k = 0; k < 13 ; ++k )	bSelItem[k] = false;
									bSelItem[j] = true;
									cntPopupBuy = 1;
									bBuyPopUp = true;
									bPopupOn = true;
									
									nothingBg.bBg = true;
									gameManager.instance._nowOnPopup = true;
								}
							}
							else
							{
								// A locked cell's button only shows the level needed, lockItem +
								// 1; the box and padlock are drawn over it.
								if (GUI.Button(rectItem[j], ""))
								{
									transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageItemOpenLevel(nItemType[j], (lockItem[j]+1));
								}
								
								GUI.Box(rectItem[j], "");
								GUI.DrawTexture( new Rect(rectItem[j].x + 23*screenDX, rectItem[j].y + 19*screenDY, 46*screenDX, 52*screenDY), txLockItem);
							}
						}
						// Draws the owned count and price inside the cell, using the cell's item
						// type.
						CountItemOwnedHave ( nItemType[j], rectItem[j]);
					}
				}
				else if (i == 1)
				{
					// line 2
					for (int j=3; j<6; j++)
					{
						if (bSelItem[j])
						{
							GUI.depth = 1;
							GUI.skin = itemType[j];
							GUI.Box(rectItem[j],"");
							nothingBg.guiDepth = 5;
							GUI.depth = 6;
						}
						else
						{
							GUI.skin = itemType[j];
							if (_myLevel > lockItem[j])
							{
								if (GUI.Button(rectItem[j], ""))
								{
									Script_SoundManager.Instance.Effect_PopupWindow();
									transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOff();
									
									for ( int k = 0; k < 13 ; ++k )	bSelItem[k] = false;
									bSelItem[j] = true;
									cntPopupBuy = 1;
									bBuyPopUp = true;
									bPopupOn = true;
									
									nothingBg.bBg = true;
									gameManager.instance._nowOnPopup = true;
								}
							}
							else
							{
								if (GUI.Button(rectItem[j], ""))
								{
									transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageItemOpenLevel(nItemType[j], (lockItem[j]+1));
								}
	
								GUI.Box(rectItem[j], "");
								GUI.DrawTexture( new Rect(rectItem[j].x + 23*screenDX, rectItem[j].y + 19*screenDY, 46*screenDX, 52*screenDY), txLockItem);
							}
						}
						CountItemOwnedHave ( nItemType[j], rectItem[j]);
					}
				}
				else if (i == 2)
				{
					// line 3
					for (int j=6; j<9; j++)
					{
						if (bSelItem[j])
						{
							GUI.depth = 1;
							GUI.skin = itemType[j];
							GUI.Box(rectItem[j],"");
							nothingBg.guiDepth = 5;
							GUI.depth = 6;
						}
						else
						{
							GUI.skin = itemType[j];
							if (_myLevel > lockItem[j])
							{
								if (GUI.Button(rectItem[j], ""))
								{
									// In row 3 only cells 7 and 8 react, and they show a
									// description; cells 6 to 8 never open the buy popup.
									if (j == 7 || j == 8)
									transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageItemDescription(nItemType[j]);
								}
							}
							else
							{
								if (GUI.Button(rectItem[j], ""))
								{
									transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageItemOpenLevel(nItemType[j], (lockItem[j]+1));
								}
	
								GUI.Box(rectItem[j], "");
								GUI.DrawTexture( new Rect(rectItem[j].x + 23*screenDX, rectItem[j].y + 19*screenDY, 46*screenDX, 52*screenDY), txLockItem);
							}
						}
						CountItemOwnedHave ( nItemType[j], rectItem[j]);
					}
				}
				else
				{
					// line 4
					for (int j=9; j<10; j++)
					{
						if (bSelItem[j])
						{
							GUI.depth = 1;
							GUI.skin = itemType[j];
							GUI.Box(rectItem[j],"");
							nothingBg.guiDepth = 5;
							GUI.depth = 6;
						}
						else
						{
							GUI.skin = itemType[j];
							if (_myLevel > lockItem[j])
							{
								// The j == 9 test matches the loop's only value, so cell 9 opens
								// the popup like the cells in rows 1 and 2.
								if (GUI.Button(rectItem[j], "") && j == 9)
								{
									Script_SoundManager.Instance.Effect_PopupWindow();
									transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOff();
									
									for ( int k = 0; k < 13 ; ++k ) bSelItem[k] = false;
									bSelItem[j] = true;
									cntPopupBuy = 1;
									bBuyPopUp = true;
									bPopupOn = true;
									
									nothingBg.bBg = true;
									gameManager.instance._nowOnPopup = true;
								}
							}
							else
							{
								if (GUI.Button(rectItem[j], ""))
								{
									transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageItemOpenLevel(nItemType[j], (lockItem[j]+1));
								}

								GUI.Box(rectItem[j], "");
								GUI.DrawTexture( new Rect(rectItem[j].x + 23*screenDX, rectItem[j].y + 19*screenDY, 46*screenDX, 52*screenDY), txLockItem);
							}
						}
						CountItemOwnedHave ( nItemType[j], rectItem[j]);
					}
				}
			}
			// Advances for every row, drawn or not, so each later row's visibility test stays
			// correct.
			insideRect.y += size.y * screenDY;
		}
		
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// Draws each popup whose flag is set, in a fixed order, all with window ID 0. Depth is lowered
	/// to 2 for each one and then restored to 6.
	/// </summary>
	void PopUpGroup()
	{
		if (bBuyPopUp)
		{
			GUI.depth = 2;
			Rect windowRectBuy = new Rect(149*screenDX, 60*screenDY, 654*screenDX, 397*screenDY);
			
			windowRectBuy = GUI.Window (0, windowRectBuy, DoWindowBuy, "", BuyPopup);
			GUI.depth = 6;
		}
		
		if (bBuyConfirm)
		{
			GUI.depth = 2;
			Rect windowRectBuyOK = new Rect(203*screenDX, 113*screenDY, 562*screenDX, 414*screenDY);
			
			windowRectBuyOK = GUI.Window (0, windowRectBuyOK, DoWindowBuyOK, "", BuyPopup);
			GUI.depth = 6;
		}
		
		if (bLackPopup)
		{
			GUI.depth = 2;
			Rect windowRectLack = new Rect(203*screenDX, 113*screenDY, 562*screenDX, 414*screenDY);
			
			windowRectLack = GUI.Window (0, windowRectLack, DoWindowLack, "", BuyPopup);
			GUI.depth = 6;
		}
		
		if (bPopHelloHave)
		{
			GUI.depth = 2;
			
			rectCusHaveHello = GUI.Window (0, rectCusHaveHello, DoWindowHaveHello, "", BuyPopup);
			GUI.depth = 6;
		}
		
		if (bPopHelloBuy)
		{
			GUI.depth = 2;
			Rect rectPopupBuy = new Rect(203*screenDX, 113*screenDY, 562*screenDX, 414*screenDY);
			
			rectPopupBuy = GUI.Window (0, rectPopupBuy, DoWindowBuyHello, "", BuyPopup);
			GUI.depth = 6;
		}
		
		if (bCharBuynUpgrade)
		{
			GUI.depth = 2;
			Rect rectPopupBuy = new Rect(203*screenDX, 113*screenDY, 562*screenDX, 414*screenDY);
			
			rectPopupBuy = GUI.Window (0, rectPopupBuy, DoWindowBuyCharacter, "", BuyPopup);
			GUI.depth = 6;
		}
	}

	/// <summary>
	/// Finds the first of 14 shop entries with this type; if none matches, count, money type and
	/// price stay 0. It then draws the count and price inside rItem.
	/// </summary>
	void CountItemOwnedHave( int ntype, Rect rItem)
	{
		int cnt = 0;
		int moneyType = 0;
		int price = 0;
		
		for ( int i = 0; i < 14 ; ++i)
		{
			if ( gameManager.instance._MyShopItem[i]._nTypeItem == ntype )
			{
				cnt = gameManager.instance._MyShopItem[i]._cntItem;
				moneyType = gameManager.instance._MyShopItem[i]._nTypeMoney;
				price = gameManager.instance._MyShopItem[i]._nPrice;
				break;
			}	
		}
		
		GUI.BeginGroup(rItem);
		
		// Digits are drawn from right to left starting at x 65, 18 px apart, each taken from a
		// 12-cell strip at u = digit / 12. For example, 203 puts 3 at 65, 0 at 47 and 2 at 29. A
		// count of 0 would skip the loop, so the line above draws a single 0.
		int cntTemp = cnt;
		int num = cntTemp%10;
		int shiftx = 0;

		if ( cntTemp == 0 )
			GUI.DrawTextureWithTexCoords(new Rect(65*screenDX, 7*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect(0,0,1/12.0f,1));
		
		while(cntTemp != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((65-shiftx*18)*screenDX, 7*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect((float)num/12.0f,0,1/12.0f,1));
			cntTemp /= 10;
			num = cntTemp%10;
			shiftx += 1;
		}
		
	 	// The price shows only when the money type is nonzero and the type is not 7. The icon
	 	// comes from a three-cell strip at cell moneyType − 1.
	 	if ( moneyType != 0 && ntype != 7)		// Money type is not Item
	 	{	
	 		GUI.DrawTextureWithTexCoords(new Rect(10*screenDX,88*screenDY, 20*screenDX,20*screenDY), txMoneyType, new Rect((float)(moneyType-1)/3.0f,0,1/3.0f,1));
	 		textEquip.label.normal.textColor = new Color(1,1,1,1);
			textEquip.label.fontSize = (int)(Screen.height * 15 / 480.0f);
	 		GUI.skin = textEquip;
	 		GUI.Label(new Rect(29*screenDX,87*screenDY,60*screenDX,25*screenDY), price.ToString());
	 	}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws owned counts and prices for shop entries 0 to 4 at fixed screen positions (three on
	/// the first row, two on the second), and only the price for entry 6. It uses
	/// Graphics.DrawTexture, so the coordinates are absolute.
	/// </summary>
	void CountItemOwned()
	{	
		
		for ( int j = 0; j < 3 ; ++j )
		{
			int cnt = gameManager.instance._MyShopItem[j]._cntItem;
			int moneyType = gameManager.instance._MyShopItem[j]._nTypeMoney;
			int price = gameManager.instance._MyShopItem[j]._nPrice;
			int num = cnt%10;
			int tempCnt = cnt;
			int shiftx = 0;

			if ( tempCnt == 0 )
				Graphics.DrawTexture(new Rect((100 + j*103 - shiftx*18)*screenDX, 33*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect(0,0,1/12.0f,1), 0, 0, 0, 0);
			
			while(tempCnt != 0)
			{
				Graphics.DrawTexture(new Rect((100 + j*103 - shiftx*18)*screenDX, 33*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect((float)num/12.0f,0,1/12.0f,1), 0, 0, 0, 0);
				tempCnt /= 10;
				num = tempCnt%10;
				shiftx += 1;
			}
			
			Graphics.DrawTexture(new Rect((47+j*103)*screenDX,114*screenDY,20*screenDX,20*screenDY), txMoneyType, new Rect((float)(moneyType-1)/3.0f,0,1/3.0f,1), 0, 0, 0, 0);
			textEquip.label.normal.textColor = new Color(1,1,1,1);
			textEquip.label.fontSize = (int)(Screen.height * 15 / 480.0f);
			GUI.skin = textEquip;
			GUI.Label(new Rect((67+j*103)*screenDX,115*screenDY,60*screenDX,25*screenDY), price.ToString());
		}
		for ( int j = 0; j < 2 ; ++j )
		{
			int cnt = gameManager.instance._MyShopItem[j+3]._cntItem;
			int moneyType = gameManager.instance._MyShopItem[j+3]._nTypeMoney;
			int price = gameManager.instance._MyShopItem[j+3]._nPrice;
			int num = cnt%10;
			int tempCnt = cnt;
			int shiftx = 0;

			if ( tempCnt == 0 )
				Graphics.DrawTexture(new Rect((100 + j*103 - shiftx*18)*screenDX, 157*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect(0,0,1/12.0f,1), 0, 0, 0, 0);
			
			while(tempCnt != 0)
			{
				Graphics.DrawTexture(new Rect((100 + j*103 - shiftx*18)*screenDX, 157*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect((float)num/12.0f,0,1/12.0f,1), 0, 0, 0, 0);
				tempCnt /= 10;
				num = tempCnt%10;
				shiftx += 1;
			}
			
			Graphics.DrawTexture(new Rect((47+j*103)*screenDX,238*screenDY,20*screenDX,20*screenDY), txMoneyType, new Rect((float)(moneyType-1)/3.0f,0,1/3.0f,1), 0, 0, 0, 0);
			GUI.Label(new Rect((67+j*103)*screenDX,239*screenDY,60*screenDX,25*screenDY), price.ToString());
		}
		for ( int j = 0; j < 1 ; ++j )
		{
			int moneyType = gameManager.instance._MyShopItem[j+6]._nTypeMoney;
			int price = gameManager.instance._MyShopItem[j+6]._nPrice;
			Graphics.DrawTexture(new Rect((46+j*103)*screenDX,440*screenDY,23*screenDX,20*screenDY), txMoneyType, new Rect((float)(moneyType-1)/3.0f,0,1/3.0f,1), 0, 0, 0, 0);
			GUI.Label(new Rect((66+j*103)*screenDX,441*screenDY,60*screenDX,25*screenDY), price.ToString());
		}
		// Puts back the label color that the popups also restore after drawing with white.
		textEquip.label.normal.textColor = new Color(1,0.93333334f,0,1);
	}
	
	/// <summary>
	/// Equips or unequips a 1-based shop item type. Equipping fills the first free slot that
	/// accepts the item and sends ConnEquipItemSlot; if none fits, it opens shortfall notice 4.
	/// Unequipping clears every slot holding the type.
	/// </summary>
	void EquipItemToEquip(int typeitem, bool isequip)
	{
		if (isequip)
		{
			bool isValid = false;
			// Open slots from level: 23 and up gives 3, 6 to 22 gives 2, 2 to 5 gives 1, and below
			// 2 gives 0.
			int nSlot = 3;
			if (_myLevel < 23)	nSlot = 2;
			if (_myLevel < 6)	nSlot = 1;
			if (_myLevel < 2)	nSlot = 0;
			
			for ( int i = 0; i < nSlot; ++i)
			{
				if ( !gameManager.instance._MyEquipItem[i]._bEquip )
				{
					// Types 1 to 3 go only into slots 0 and 1, and types above 3 only into slot 2.
					// For example, at level 10 a type-2 item with slot 0 full lands in slot 1,
					// which sends slot 2 and ID "Item_1".
					if (gameManager.instance._MyShopItem[typeitem-1]._nTypeItem < 4 && i < 2)
					{
						// Effect
						bEquipEff = true;
						frameAni = 0;
						// The star is centered over slot i; the slots are 130 px apart in this
						// rect's scale.
						rectBuyOk = new Rect((77+i*130)*screenDX, 380*screenDY, 256*screenDX, 256*screenDY);
						Script_SoundManager.Instance.Effect_CompFruits();
						
						isValid = true;
						gameManager.instance._MyEquipItem[i]._bEquip = true;
						gameManager.instance._MyEquipItem[i]._nTypeItem = gameManager.instance._MyShopItem[typeitem-1]._nTypeItem;
						gameManager.instance._MyEquipItem[i]._cntItem = gameManager.instance._MyShopItem[typeitem-1]._cntItem;
						gameManager.instance._MyEquipItem[i]._IDItem = gameManager.instance._MyShopItem[typeitem-1]._IDItem;
						gameManager.instance._selectedEquipSlot = i+1;
						// Turns the item type into the protocol ID sent to the server. The two
						// switches cover different types, and any type without a case sends an
						// empty ID.
						switch(gameManager.instance._MyEquipItem[i]._nTypeItem)
						{
						case 1:	gameManager.instance._selectedEquipItem = "Item_2"; break;
						case 2:	gameManager.instance._selectedEquipItem = "Item_1"; break;
						case 3:	gameManager.instance._selectedEquipItem = "Item_3";break;
						case 4:	gameManager.instance._selectedEquipItem = "Item_5";break;
						case 5: gameManager.instance._selectedEquipItem = "MyBuddy";break;
						case 9:	gameManager.instance._selectedEquipItem = "Item_9"; break;
						case 13:gameManager.instance._selectedEquipItem = "Item_4"; break;
						default:	gameManager.instance._selectedEquipItem = "";	break;
						}
						ConnectServer.Instance.ConnEquipItemSlot();			
						break;
					}
					if (gameManager.instance._MyShopItem[typeitem-1]._nTypeItem > 3 && i == 2)
					{
						// Effect
						bEquipEff = true;
						frameAni = 0;
						rectBuyOk = new Rect((77+i*130)*screenDX, 380*screenDY, 256*screenDX, 256*screenDY);
						Script_SoundManager.Instance.Effect_CompFruits();
						
						isValid = true;
						gameManager.instance._MyEquipItem[i]._bEquip = true;
						gameManager.instance._MyEquipItem[i]._nTypeItem = gameManager.instance._MyShopItem[typeitem-1]._nTypeItem;
						gameManager.instance._MyEquipItem[i]._cntItem = gameManager.instance._MyShopItem[typeitem-1]._cntItem;
						gameManager.instance._MyEquipItem[i]._IDItem = gameManager.instance._MyShopItem[typeitem-1]._IDItem;
						gameManager.instance._selectedEquipSlot = i+1;
						switch(gameManager.instance._MyEquipItem[i]._nTypeItem)
						{
						case 1:	gameManager.instance._selectedEquipItem = "Item_2"; break;
						case 2:	gameManager.instance._selectedEquipItem = "Item_1"; break;
						case 3:	gameManager.instance._selectedEquipItem = "Item_3";break;
						case 4:	gameManager.instance._selectedEquipItem = "Item_5";break;
						case 5: gameManager.instance._selectedEquipItem = "MyBuddy";break;
						case 6:	gameManager.instance._selectedEquipItem = "Item_6"; break;
						case 8:	gameManager.instance._selectedEquipItem = "Item_7"; break;
						case 13:gameManager.instance._selectedEquipItem = "Item_4"; break;
						default:	gameManager.instance._selectedEquipItem = "";	break;
						}
						ConnectServer.Instance.ConnEquipItemSlot();			
						break;
					}
				}
			}
			// With no free fitting slot, the item popup gives way to the "no slot" notice (type
			// 4).
			if ( !isValid ) 
			{
				ntypeLack = 4;
				
				for ( int i = 0; i < 13 ; ++i) bSelItem[i] = false;
				
				bLackPopup = true;
				bBuyPopUp = false;
				bPopupOn = false;
				
				nothingBg.bBg = true;
			}
		}
		else
		{
			// Sends one ConnEquipItemSlot per cleared slot. _selectedEquipSlot holds the slot
			// being cleared at each send.
			for ( int i = 0; i < 3 ; ++i)
			{
				if ( gameManager.instance._MyEquipItem[i]._nTypeItem == typeitem )
				{
					gameManager.instance._MyEquipItem[i]._bEquip = false;
					gameManager.instance._MyEquipItem[i]._cntItem = 0;
					gameManager.instance._MyEquipItem[i]._nTypeItem = 0;
					gameManager.instance._MyEquipItem[i]._IDItem = "";
					gameManager.instance._selectedEquipSlot = i+1;
					gameManager.instance._selectedEquipItem = "";
					ConnectServer.Instance.ConnEquipItemSlot();
				}
			}
		}
	}
	
	/// <summary>
	/// Draws the three equip slots. A true _bMyEquipLock entry with an equipped item shows that
	/// item, its count and a button that reopens its popup. A false entry draws a padlock and a
	/// level message, and any other state draws an empty box.
	/// </summary>
	void ViewEquipItems()
	{
		GUI.skin = itemSlot1;
		if ( gameManager.instance._MyEquipItem[0]._bEquip && gameManager.instance._bMyEquipLock[0] )
		{
			// Type minus one is used both as the bSelItem cell and as the _MyShopItem index whose
			// count is copied into the slot each pass.
			int type = gameManager.instance._MyEquipItem[0]._nTypeItem-1;
			if (GUI.Button(new Rect(72*screenDX, 361*screenDY, 98*screenDX, 120*screenDY), ""))
			{
				Script_SoundManager.Instance.Effect_PopupWindow();
				transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOff();
				
				for ( int k = 0; k < 13 ; ++k ) bSelItem[k] = false;
				bSelItem[type] = true;
				cntPopupBuy = 1;
				bBuyPopUp = true;
				bPopupOn = true;
				
				nothingBg.bBg = true;
			}
			
			// The item atlas is 3 columns by 4 rows. The row is worked out with integer division
			// before the /4.0f. For example, type index 7 gives column 1 (x = 1/3) and row 2 (y =
			// 0.5).
			float x = (float)(type%3)/3.0f;
			float y = type/3/4.0f;
			Graphics.DrawTexture(new Rect(87*screenDX, 383*screenDY, 70*screenDX, 66*screenDY), txItems, new Rect(x,y,1/3.0f,1/4.0f), 0, 0, 0, 0); 
			
			gameManager.instance._MyEquipItem[0]._cntItem = gameManager.instance._MyShopItem[type]._cntItem;
			
			int cnt = gameManager.instance._MyEquipItem[0]._cntItem;
			int num = cnt%10;
			int tempCnt = cnt;
			int shiftx = 0;

			if ( tempCnt == 0 )
				Graphics.DrawTexture(new Rect(137*screenDX, 373*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect(0,0,1/12.0f,1), 0, 0, 0, 0);
			
			while(tempCnt != 0)
			{
				Graphics.DrawTexture(new Rect((137-shiftx*18)*screenDX, 373*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect((float)num/12.0f,0,1/12.0f,1), 0, 0, 0, 0);
				tempCnt /= 10;
				num = tempCnt%10;
				shiftx += 1;
			}
		}
		else if ( !gameManager.instance._bMyEquipLock[0] )
		{
			if (GUI.Button(new Rect(72*screenDX, 361*screenDY, 98*screenDX, 120*screenDY), ""))
			{
				// 3, 6 and 23 below are the first levels at which Start opens slots 1, 2 and 3.
				transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 3);
			}
				
			GUI.Box(new Rect(72*screenDX, 361*screenDY, 98*screenDX, 120*screenDY),"");
			Graphics.DrawTexture(new Rect(98*screenDX, 388*screenDY, 46*screenDX, 52*screenDY), txLockItem);
		}
		else
			GUI.Box(new Rect(72*screenDX, 361*screenDY, 98*screenDX, 120*screenDY),"");
		
		GUI.skin = itemSlot2;
		if ( gameManager.instance._MyEquipItem[1]._bEquip && gameManager.instance._bMyEquipLock[1] )
		{
			int type = gameManager.instance._MyEquipItem[1]._nTypeItem-1;
			if (GUI.Button(new Rect(185*screenDX, 361*screenDY, 98*screenDX, 120*screenDY), ""))
			{
				Script_SoundManager.Instance.Effect_PopupWindow();
				transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOff();
				
				for ( int k = 0; k < 13 ; ++k ) bSelItem[k] = false;
				bSelItem[type] = true;
				cntPopupBuy = 1;
				bBuyPopUp = true;
				bPopupOn = true;
				
				nothingBg.bBg = true;
			}
			
			float x = (float)(type%3)/3.0f;
			float y = type/3/4.0f;
			Graphics.DrawTexture(new Rect(200*screenDX, 383*screenDY, 70*screenDX, 66*screenDY), txItems, new Rect(x,y,1/3.0f,1/4.0f), 0, 0, 0, 0);
			
			gameManager.instance._MyEquipItem[1]._cntItem = gameManager.instance._MyShopItem[type]._cntItem;
			
			int cnt = gameManager.instance._MyEquipItem[1]._cntItem;
			int num = cnt%10;
			int tempCnt = cnt;
			int shiftx = 0;

			if ( tempCnt == 0 ){
				Graphics.DrawTexture(new Rect(250*screenDX, 373*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect(0,0,1/12.0f,1), 0, 0, 0, 0);
			}
			
			while(tempCnt != 0)
			{
				Graphics.DrawTexture(new Rect((250-shiftx*18)*screenDX, 373*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect((float)num/12.0f,0,1/12.0f,1), 0, 0, 0, 0);
				tempCnt /= 10;
				num = tempCnt%10;
				shiftx += 1;
			}
		}
		else if ( !gameManager.instance._bMyEquipLock[1] )
		{
			if (GUI.Button(new Rect(185*screenDX, 361*screenDY, 98*screenDX, 120*screenDY), ""))
			{
				transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 6);
			}
				
			GUI.Box(new Rect(185*screenDX, 361*screenDY, 98*screenDX, 120*screenDY),"");
			Graphics.DrawTexture(new Rect(211*screenDX, 388*screenDY, 46*screenDX, 52*screenDY), txLockItem);
		}
		else
			GUI.Box(new Rect(185*screenDX, 361*screenDY, 98*screenDX, 120*screenDY),"");
		
		GUI.skin = itemSlot3;
		if ( gameManager.instance._MyEquipItem[2]._bEquip && gameManager.instance._bMyEquipLock[2] )
		{
			int type = gameManager.instance._MyEquipItem[2]._nTypeItem-1;
			if (GUI.Button(new Rect(298*screenDX, 344*screenDY, 98*screenDX, 136*screenDY), ""))
			{
				Script_SoundManager.Instance.Effect_PopupWindow();
				transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOff();
				
				for ( int k = 0; k < 13 ; ++k ) bSelItem[k] = false;
				bSelItem[type] = true;
				cntPopupBuy = 1;
				bBuyPopUp = true;
				bPopupOn = true;
				
				nothingBg.bBg = true;
			}			
			
			float x = (float)(type%3)/3.0f;
			float y = type/3/4.0f;
			Graphics.DrawTexture(new Rect(313*screenDX, 383*screenDY, 70*screenDX, 66*screenDY), txItems, new Rect(x,y,1/3.0f,1/4.0f), 0, 0, 0, 0);
			
			gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[type]._cntItem;
			
			int cnt = gameManager.instance._MyEquipItem[2]._cntItem;
			int num = cnt%10;
			int tempCnt = cnt;
			int shiftx = 0;

			if ( tempCnt == 0 )
				Graphics.DrawTexture(new Rect(363*screenDX, 373*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect(0,0,1/12.0f,1), 0, 0, 0, 0);
			
			while(tempCnt != 0)
			{
				Graphics.DrawTexture(new Rect((363-shiftx*18)*screenDX, 373*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect((float)num/12.0f,0,1/12.0f,1), 0, 0, 0, 0);
				tempCnt /= 10;
				num = tempCnt%10;
				shiftx += 1;
			}
		}
		else if ( !gameManager.instance._bMyEquipLock[2] )
		{
			if (GUI.Button(new Rect(298*screenDX, 344*screenDY, 98*screenDX, 136*screenDY), ""))
			{
				transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 23);
			}
				
			GUI.Box(new Rect(298*screenDX, 344*screenDY, 98*screenDX, 136*screenDY),"");
			Graphics.DrawTexture(new Rect(324*screenDX, 388*screenDY, 46*screenDX, 52*screenDY), txLockItem);
		}
		else
			GUI.Box(new Rect(298*screenDX, 344*screenDY, 98*screenDX, 136*screenDY),"");
	}
	
	/// <summary>
	/// Draws the scrollable list of unowned greetings as single-choice toggles, then the Buy and
	/// Owned buttons.
	/// </summary>
	void ShowHelloList()
	{
		bool bSelect = false;
		
		Vector2 size = new Vector2(324,80);
		
		Rect modalRect = new Rect(475*screenDX, 45*screenDY, 351*screenDX, 330*screenDY);
		
		int nHelloNoCount = _HelloSetNo.Count;
		
		// The content height is one row more than the entry count, so the last row can scroll
		// fully into view.
		Rect outerRect = new Rect(475*screenDX, 45*screenDY,size.x * screenDX, (nHelloNoCount+1) * size.y*screenDY);
		
		GUI.skin = btnCusHelloBg;
		
		// Stops an upward fling from leaving a negative offset.
		if (scrollPosition.y < 0)
			scrollPosition.y = 0;
		
		scrollPosition = GUI.BeginScrollView(modalRect,scrollPosition,outerRect,false, true);
		
		Rect insideRect = new Rect(0,0,size.x * screenDX,size.y * screenDY);
		for(int i = 0; i < nHelloNoCount; i++)
		{
			if (insideRect.yMax >= scrollPosition.y && insideRect.yMin <= scrollPosition.y+modalRect.height)
			{
				Rect imageRect = new Rect(475*screenDX,(45 + 80*i)*screenDY, 324*screenDX, 80*screenDY);
				bSelectHello[i] = GUI.Toggle(imageRect, bSelectHello[i], "");
				GUI.DrawTexture(new Rect(imageRect.x + 20*screenDX, imageRect.y + 18*screenDY, imageRect.width -45*screenDX, imageRect.height -26*screenDY), _HelloSetNo[i]._txSrc);
				
				// Turning one row on clears every other row. Only rows inside the viewport are
				// checked, so a choice scrolled out of view leaves bSelect false, and Buy then
				// asks for a choice.
				if (bSelectHello[i])
				{	
					nSelectedHelloNo = _HelloSetNo[i]._No;
					for(int j = 0; j < nHelloNoCount; j++)
						if(j != i)
							bSelectHello[j] = false;
					
					bSelect = true;
				}
			}
			insideRect.y += size.y * screenDY;
		}
		
		GUI.EndScrollView();
		
		GUI.skin = btnCusHelloBuy;
		
		// Buy
		if (GUI.Button(new Rect(478*screenDX,414*screenDY, 158*screenDX, 79*screenDY), strHaveHello[1]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			// Buy: level 1 shows the level-2 message, a missing choice shows a select message, and
			// otherwise the greeting purchase popup opens.
			if ( _myLevel < 2 )
			{
				transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 2);
				return;
			}
			else
			{
				if(!bSelect)
				{
					transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageSelectitem(1);
					return;
				}
				
				if (bSelect)
				{
					transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOff();
			
					bPopHelloBuy = true;
					
					nothingBg.bBg = true;
					gameManager.instance._nowOnPopup = true;
				}
			}
		}
		
		GUI.skin = btnCusHelloHave;
		
		// Have
		if (GUI.Button(new Rect(647*screenDX,414*screenDY, 158*screenDX, 79*screenDY), strHaveHello[0] + " (" + gameManager.instance._HelloBuy.Count.ToString() + ")"))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOff();
			// Owned rows whose _status is 2 start ticked. Entries past bUseHello's 22 slots have
			// no tick state.
			for ( int i = 0; i < bUseHello.Length ; ++i ) bUseHello[i] = false;
			
			for(int i = 0; i < gameManager.instance._HelloBuy.Count; i++)
			{
				if ( gameManager.instance._HelloBuy[i]._status == 2)
					bUseHello[i] = true;
			}
			
			// Leaves SetCheckSelected as a new empty list, so the popup rebuilds the tick order
			// from the current ticks.
			int nC = SetCheckSelected.Count;
			SetCheckSelected.RemoveRange(0, nC);
			SetCheckSelected.Clear();
			SetCheckSelected = new List<int>();
			
			bPopHelloHave = true;
			
			nothingBg.bBg = true;
			gameManager.instance._nowOnPopup = true;
		}
	}

	/// <summary>
	/// Greeting purchase popup. With at least one item in shop entry 7, the player picks the ticket
	/// (upper option) or gold (lower option); with none, gold is forced. Confirm sends ConnGreetBuy
	/// with the chosen greeting number.
	/// </summary>
	void DoWindowBuyHello(int windowID)
	{
		Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY,562*screenDX, 414*screenDY),txPopUpBg);
		Graphics.DrawTexture(new Rect(146*screenDX, 113*screenDY,397*screenDX, 219*screenDY),txPopInsideItem);
		
		Graphics.DrawTexture(new Rect(26*screenDX,22*screenDY,70*screenDX,66*screenDY), txIconGreet);
		
		textEquip.label.normal.textColor = new Color(1,1,1,1);
		textEquip.label.fontSize = (int)(Screen.height * 22 / 480.0f);
		GUI.skin = textEquip;
		GUI.Label(new Rect(164*screenDX,14*screenDY,370*screenDX,60*screenDY), strTitle[4]);
		
		textEquip.label.fontSize = (int)(Screen.height * 18 / 480.0f);
		
		// The selected option is drawn as a box and the other as a button that switches to it.
		if ( gameManager.instance._MyShopItem[7]._cntItem > 0 )
		{
			if ( !togSelectedTicket )
			{
				Graphics.DrawTexture(new Rect(16*screenDX, 113*screenDY, 130*screenDX, 219*screenDY),txPopInsideChoice2);
				
				GUI.skin = btnChoice;
				if (GUI.Button (new Rect(23*screenDX, 153*screenDY, 101*screenDX, 72*screenDY), "")){
					togSelectedTicket = true;
				}
				
				Graphics.DrawTexture(new Rect(37*screenDX,153*screenDY,70*screenDX,70*screenDY), txMonyTicketSet, new Rect(0,0,0.2f,0.5f), 0, 0, 0, 0);
				
				GUI.skin = btnChoice;
				GUI.Box (new Rect(23*screenDX, 233*screenDY, 101*screenDX, 72*screenDY), "");
				
				Graphics.DrawTexture(new Rect(37*screenDX,233*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0.33333334f,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
				
				
				GUI.skin = textEquip;
				GUI.Label(new Rect(140*screenDX,135*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[1], gameManager.instance._MyGreetItem._nPrice.ToString(), strMoney[1]));
			}
			else
			{
				Graphics.DrawTexture(new Rect(16*screenDX, 113*screenDY, 130*screenDX, 219*screenDY),txPopInsideChoice1);
				
				GUI.skin = btnChoice;
				GUI.Box (new Rect(23*screenDX, 153*screenDY, 101*screenDX, 72*screenDY), "");
				
				Graphics.DrawTexture(new Rect(37*screenDX,153*screenDY,70*screenDX,70*screenDY), txMonyTicketSet, new Rect(0,0,0.2f,0.5f), 0, 0, 0, 0);
				
				GUI.skin = btnChoice;
				if (GUI.Button (new Rect(23*screenDX, 233*screenDY, 101*screenDX, 72*screenDY), "")){
					togSelectedTicket = false;
				}
				
				Graphics.DrawTexture(new Rect(37*screenDX,233*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0.33333334f,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
				
				GUI.skin = textEquip;
				GUI.Label(new Rect(140*screenDX,135*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[2], strMoney[3]));
			}
		}
		else
		{
			Graphics.DrawTexture(new Rect(16*screenDX, 113*screenDY, 130*screenDX, 219*screenDY),txPopInsideChoice2);
			
			togSelectedTicket = false;
			
			GUI.skin = btnChoice;
			GUI.Label (new Rect(23*screenDX, 153*screenDY, 101*screenDX, 72*screenDY), "");
			
			Graphics.DrawTexture(new Rect(37*screenDX,153*screenDY,70*screenDX,70*screenDY), txMonyTicketSet, new Rect(0,0.5f,0.2f,0.5f), 0, 0, 0, 0);
			
			GUI.skin = btnChoice;
			GUI.Box (new Rect(23*screenDX, 233*screenDY, 101*screenDX, 72*screenDY), "");
			
			Graphics.DrawTexture(new Rect(37*screenDX,233*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0.33333334f,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
			
			GUI.skin = textEquip;
			GUI.Label(new Rect(140*screenDX,135*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[1], gameManager.instance._MyGreetItem._nPrice.ToString(), strMoney[1]));
		}
		
		textEquip.label.normal.textColor = new Color(1,0.93333334f,0,1);
		
		GUI.skin = btnNormal;
		if (GUI.Button(new Rect(77*screenDX,335*screenDY,148*screenDX,60*screenDY), strBtn[4]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			togSelectedTicket = true;
			bPopHelloBuy = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
		
		GUI.skin = btnNormal;
		if (GUI.Button(new Rect(327*screenDX,335*screenDY,148*screenDX,60*screenDY), strBtn[0]))
		{
			Script_SoundManager.Instance.Effect_CompFruits();
			
			// A ticket purchase sends money type "Item_8" with no balance check here. A gold
			// purchase first checks _MyGoldCnt against _MyGreetItem._nPrice and switches to
			// shortfall notice 2 when it is short.
			if (togSelectedTicket)
			{
				gameManager.instance._selectedBuyMoneyType = "Item_8";	//Ticket
				gameManager.instance._selectedGreetingID = nSelectedHelloNo.ToString();
				ConnectServer.Instance.ConnGreetBuy();
				rectBuyOk = new Rect(740*screenDX, 417*screenDY, 170*screenDX, 170*screenDY);
				bEquipEff = true;
			}
			else
			{
				if (gameManager.instance._MyGoldCnt >= gameManager.instance._MyGreetItem._nPrice)
				{
					gameManager.instance._selectedGreetingID = nSelectedHelloNo.ToString();
					gameManager.instance._selectedBuyMoneyType = "Coin"; // 2 is type Gold
					ConnectServer.Instance.ConnGreetBuy();
					rectBuyOk = new Rect(740*screenDX, 417*screenDY, 170*screenDX, 170*screenDY);
					bEquipEff = true;
				}
				else
				{
					ntypeLack = 2;	// is not sufficient Gold
					bLackPopup = true;
					bPopHelloBuy = false;
					return;
				}
			}
			
			// A successful send closes the popup and resets the option; the shortfall path
			// returned earlier and left the dimmed background up for the notice.
			togSelectedTicket = true;
			bPopHelloBuy = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
	}

	/// <summary>
	/// Clears the greeting choices and removes from _HelloSetNo the last entry whose _No is now
	/// owned. One call removes at most one entry.
	/// </summary>
	public void ResetHelloList()
	{
		for(int i = 0; i < gameManager.instance._HelloNoBuy.Count; i++)
		{
			bSelectHello[i] = false;
		}
		
		int indexdel = -1;
		
		for(int i = 0; i < _HelloSetNo.Count; i++)
		{
			for(int j = 0; j < gameManager.instance._HelloBuy.Count; j++)
			{
				if ( _HelloSetNo[i]._No == gameManager.instance._HelloBuy[j]._No )
				{
					indexdel = i;
				}
			}
		}

		if ( indexdel > -1 )
			_HelloSetNo.RemoveAt(indexdel);
	}
	
	/// <summary>
	/// Owned-greeting popup: one 60-pixel row per owned greeting, with a tick box. At most five
	/// ticks are kept, and Equip sends the ticked numbers.
	/// </summary>
	void DoWindowHaveHello(int windowID)
	{	
		Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY,434*screenDX, 531*screenDY),txHelloBg);
		
		Vector2 size = new Vector2(320,60);
		
		Rect modalRect = new Rect(40*screenDX, 84*screenDY, 344*screenDX, 326*screenDY);
		
		int nHaveHelloCount = gameManager.instance._HelloBuy.Count;
		Rect outerRect = new Rect(40*screenDX, 84*screenDY,size.x*screenDX, nHaveHelloCount*size.y*screenDY);
		
		GUI.skin = btnCusHelloBg;
		scrollPositionHave = GUI.BeginScrollView(modalRect, scrollPositionHave, outerRect,false,false);
		
		Rect insideRect = new Rect(0,0,size.x*screenDX,size.y*screenDY);
		
		for(int i = 0; i < nHaveHelloCount; i++)
		{
			if (insideRect.yMax >= scrollPositionHave.y && insideRect.yMin <= scrollPositionHave.y+modalRect.height)
			{
				GUI.DrawTexture(new Rect(40*screenDX, (85+i*60)*screenDY, 279*screenDX, 55*screenDY), gameManager.instance._HelloBuy[i]._txSrc);
				GUI.skin = haveHelloCheck;
				bUseHello[i] = GUI.Toggle (new Rect(325*screenDX, (96+i*60)*screenDY, 33*screenDX, 33*screenDY), bUseHello[i], "");
				
				// Ticked rows are added in the order first seen. For example, with rows 0 to 4
				// ticked, ticking row 6 gives [0, 1, 2, 3, 4, 6], and the loop below then unticks
				// row 0.
				if (bUseHello[i]){
					bool isHave = false;
					for(int j = 0; j < SetCheckSelected.Count; j++){
						if ( SetCheckSelected[j] == i )
							isHave = true;
					}
					if (!isHave)
						SetCheckSelected.Add(i);
				}
			}

			insideRect.y += size.y * screenDY;
		}
		
		while(SetCheckSelected.Count > 5)
		{
			bUseHello[SetCheckSelected[0]] = false;
			SetCheckSelected.RemoveAt(0);
		}
		
		GUI.EndScrollView();
		
		GUI.skin = btnNormal;
		
		// Equip
		if (GUI.Button(new Rect(134*screenDX,450*screenDY,148*screenDX,60*screenDY), strBtn[3]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			string strHello = "";
			
			// Builds "No:" for each ticked row, so two ticks with numbers 3 and 7 give "3:7:".
			for(int i = 0; i < nHaveHelloCount; i++)
			{
				if (bUseHello[i])
					strHello += (gameManager.instance._HelloBuy[i]._No.ToString() + ":");
			}
			
			gameManager.instance._selectedEquipGreetingIDSet = strHello;
			ConnectServer.Instance.ConnGreetEquip();

			bPopHelloHave = false;
			
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
	}
	
	/// <summary>
	/// Purchase confirmation: shows the icon, the total (unit price × quantity) and the currency.
	/// Cancel clears every selection, and OK hands the stored choice to BuyItem.
	/// </summary>
	void DoWindowBuyOK(int windowID)
	{	
		Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY,562*screenDX, 414*screenDY),txPopUpBg);
		Graphics.DrawTexture(new Rect(17*screenDX, 113*screenDY,526*screenDX, 219*screenDY),txPopInsideText);
		
		textEquip.label.normal.textColor = new Color(1,1,1,1);
		textEquip.label.fontSize = (int)(Screen.height * 22 / 480.0f);
		GUI.skin = textEquip;
		GUI.Label(new Rect(164*screenDX,14*screenDY,370*screenDX,60*screenDY), strTitle[0]);
		
		textEquip.label.fontSize = (int)(Screen.height * 18 / 480.0f);
		GUI.skin = textEquip;
		int indexItem = selectedItem - 1;
		int nPriceAll = gameManager.instance._MyShopItem[indexItem]._nPrice*selectedCnt;
		
		// Icon cell from the 0-based index on the 3×4 atlas; indices 8 and 9 use fixed cells
		// instead. For example, index 4 gives (1/3, 0.25).
		float x = (float)(indexItem % 3) / 3.0f;
		float y = (float)(indexItem / 3) / 4.0f;
		if (indexItem == 8)
		{
			x = 0.33333334f;
			y = 0.75f;
		}
		else if (indexItem == 9)
		{
			x = 0.6666667f;
			y = 0.75f;
		}
		
		Graphics.DrawTexture(new Rect(26*screenDX, 22*screenDY, 70*screenDX, 66*screenDY), txItems,new Rect(x,y,1/3.0f,1/4.0f), 0, 0, 0, 0);
		
		GUI.skin = btnChoice;
		GUI.Label(new Rect(35*screenDX, 194*screenDY, 101*screenDX, 72*screenDY), "");
		
		Graphics.DrawTexture(new Rect(54*screenDX, 199*screenDY,60*screenDX,60*screenDY), txItems, new Rect((float)(selectedMoney-1)/3.0f,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
		GUI.skin = textEquip;
		// For the "en" locale with a quantity above 1, an "s" is added to the item title.
		if (gameManager.instance.GetLocale() == "en" && selectedCnt > 1)
			GUI.Label(new Rect(140*screenDX,140*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[0], titleItems[indexItem]+"s", selectedCnt.ToString(), nPriceAll.ToString(), strMoney[selectedMoney-1]));
		else
			GUI.Label(new Rect(140*screenDX,140*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[0], titleItems[indexItem], selectedCnt.ToString(), nPriceAll.ToString(), strMoney[selectedMoney-1]));
		
		textEquip.label.normal.textColor = new Color(1,0.93333334f,0,1);
		
		GUI.skin = btnNormal;
		if (GUI.Button(new Rect(77*screenDX,335*screenDY,148*screenDX,60*screenDY), strBtn[4]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			for ( int i = 0; i < 13 ; ++i)
			{
				bSelItem[i] = false;
			}
			
			bLackPopup = false;
			bPopupOn = false;
			bBuyConfirm = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
		
		GUI.skin = btnNormal;
		if (GUI.Button(new Rect(327*screenDX,335*screenDY,148*screenDX,60*screenDY), strBtn[0]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			bLackPopup = false;
			bBuyConfirm = false;
			BuyItem(selectedItem, selectedMoney, selectedCnt);
			bPopupOn = false;
		}
	}
	
	/// <summary>
	/// Shortfall notice. Types 1 to 3 show a currency icon and message; type 4 shows the "no slot"
	/// message and title. Cancel clears selection and popup state.
	/// </summary>
	void DoWindowLack(int windowID)
	{
		Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY,562*screenDX, 414*screenDY),txPopUpBg);
		Graphics.DrawTexture(new Rect(17*screenDX, 113*screenDY,526*screenDX, 219*screenDY),txPopInsideText);
		
		textEquip.label.normal.textColor = new Color(1,1,1,1);
		textEquip.label.fontSize = (int)(Screen.height * 22 / 480.0f);
		GUI.skin = textEquip;
		if ( ntypeLack == 4 )
			GUI.Label(new Rect(164*screenDX,14*screenDY,370*screenDX,60*screenDY), strTitle[3]);
		else
			GUI.Label(new Rect(164*screenDX,14*screenDY,370*screenDX,60*screenDY), strTitle[2]);
		
		textEquip.label.fontSize = (int)(Screen.height * 18 / 480.0f);
		GUI.skin = textEquip;
		switch ( ntypeLack)
		{
		case 1:
			Graphics.DrawTexture(new Rect(26*screenDX, 22*screenDY, 70*screenDX, 66*screenDY), txItems,new Rect(0,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
			GUI.Label(new Rect(140*screenDX,195*screenDY,300*screenDX,45*screenDY), stringLack[0]);
			break;
		case 2:
			Graphics.DrawTexture(new Rect(26*screenDX, 22*screenDY, 70*screenDX, 66*screenDY), txItems,new Rect(0.33333334f,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
			GUI.Label(new Rect(140*screenDX,195*screenDY,300*screenDX,45*screenDY), stringLack[1]);
			break;
		case 3:
			Graphics.DrawTexture(new Rect(26*screenDX, 22*screenDY, 70*screenDX, 66*screenDY), txItems,new Rect(0.6666667f,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
			GUI.Label(new Rect(140*screenDX,195*screenDY,300*screenDX,32*screenDY), stringLack[2]);
			break;
		case 4:
			GUI.Label(new Rect(140*screenDX,195*screenDY,300*screenDX,45*screenDY), stringLack[3]);
			break;	
		default:
			break;
		}
		textEquip.label.normal.textColor = new Color(1,0.93333334f,0,1);
		
		GUI.skin = btnNormal;
		if (GUI.Button(new Rect(77*screenDX,335*screenDY,148*screenDX,60*screenDY), strBtn[4]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			for ( int i = 0; i < 13 ; ++i)
			{
				bSelItem[i] = false;
			}
			
			bLackPopup = false;
			bPopupOn = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
		
		// For currency shortfalls, the second button passes ntypeLack − 1 (0 to 2) to
		// SetBuyMoneyForLack on the AppleJewelNum object.
		if (ntypeLack != 4)
		{
			GUI.skin = btnNormal;
			if (GUI.Button(new Rect(327*screenDX,335*screenDY,148*screenDX,60*screenDY), strBtn[0]))
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				Script_CountAppleJewel appleJ = GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>();
				
				appleJ.SetBuyMoneyForLack(ntypeLack-1);

				for ( int i = 0; i < 13 ; ++i)
				{
					bSelItem[i] = false;
				}

				bLackPopup = false;
				bPopupOn = false;
				nothingBg.bBg = false;
			}
		}
	}
	
	/// <summary>
	/// Item popup for the selected cell: shows the owned count, quantity, total price, title and
	/// description. It offers quantity buttons, equip or unequip for items marked _bEquip, Buy
	/// (which moves to the confirmation) and close.
	/// </summary>
	void DoWindowBuy(int windowID)
	{
		int type = 0;
		for ( int i = 0; i < 13 ; ++i)
		{
			if ( bSelItem[i])
				type = i;
		}
		
		// Turns the cell into its _MyShopItem index, nItemType[cell] − 1. For example, cell 2
		// becomes index 8. Cells 10 to 12 fall to the default, keep their own number as the index
		// and leave the skin unchanged.
		switch(type)
		{
		case 0:	type = 0;	GUI.skin = itemType[0]; break;
		case 1:	type = 1;	GUI.skin = itemType[1]; break;
		case 2:	type = 8;	GUI.skin = itemType[2]; break;
		case 3:	type = 9;	GUI.skin = itemType[3]; break;
		case 4:	type = 3;	GUI.skin = itemType[4]; break;
		case 5:	type = 5;	GUI.skin = itemType[5]; break; 
		case 6:	type = 6;	GUI.skin = itemType[6]; break;
		case 7:	type = 7;	GUI.skin = itemType[7]; break;
		case 8:	type = 10;	GUI.skin = itemType[8]; break;
		case 9:	type = 2;	GUI.skin = itemType[9]; break;
		default:	break;
		}
		
		int price = gameManager.instance._MyShopItem[type]._nPrice;
		int moneytype = gameManager.instance._MyShopItem[type]._nTypeMoney;
		bool isEquip = gameManager.instance._MyShopItem[type]._bEquip;
		int cntOwned = gameManager.instance._MyShopItem[type]._cntItem;
		
		// From here on, type is the 1-based item type used for titles, slot checks and the stored
		// choice.
		type += 1;
		
		Graphics.DrawTexture(new Rect(0*screenDX, 23*screenDY, 624*screenDX, 367*screenDY),txPopUpItemBg);
		GUI.Box(new Rect(260*screenDX, 62*screenDY, 92*screenDX, 114*screenDY),"");
		
		int num = cntOwned%10;
		int tempCnt = cntOwned;
		int shiftx = 0;

		if ( tempCnt == 0 )
			Graphics.DrawTexture(new Rect((328 - shiftx*18)*screenDX, 69*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect(0,0,1/12.0f,1), 0, 0, 0, 0);
		
		while(tempCnt != 0)
		{
			Graphics.DrawTexture(new Rect((328 - shiftx*18)*screenDX, 69*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect((float)num/12.0f,0,1/12.0f,1), 0, 0, 0, 0);
			tempCnt /= 10;
			num = tempCnt%10;
			shiftx += 1;
		}
		
		GUI.skin = textEquip;
		textEquip.label.fontSize = (int)(Screen.height * 15 / 480.0f);
		GUI.Label(new Rect(285*screenDX, 149*screenDY, 44*screenDX, 23*screenDY), "X" + cntPopupBuy.ToString());
		
		Graphics.DrawTexture(new Rect(267*screenDX,186*screenDY,23*screenDX,20*screenDY), txMoneyType, new Rect((float)(moneytype-1)/3.0f,0,1/3.0f,1), 0, 0, 0, 0);
		textEquip.label.normal.textColor = new Color(1,1,1,1);
		textEquip.label.fontSize = (int)(Screen.height * 14 / 480.0f);
		GUI.skin = textEquip;
		GUI.Label(new Rect(290*screenDX, 186*screenDY, 60*screenDX, 20*screenDY), (cntPopupBuy*price).ToString());
		
		textEquip.label.fontSize = (int)(Screen.height * 16 / 480.0f);
		GUI.Label(new Rect(80*screenDX,233*screenDY,440*screenDX,30*screenDY), titleItems[type-1].ToString());
		
		textEquip.label.fontSize = (int)(Screen.height * 14 / 480.0f);
		GUI.Label(new Rect(41*screenDX,253*screenDY,530*screenDX,70*screenDY), dspItems[type-1].ToString());
		textEquip.label.normal.textColor = new Color(1,0.93333334f,0,1);
		
		GUI.skin = btnPopMinus;
		if (GUI.Button(new Rect(197*screenDX, 80*screenDY, 58*screenDX, 84*screenDY), ""))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			cntPopupBuy -= 1;
			if (cntPopupBuy < 1)	cntPopupBuy = 1;
		}
		
		GUI.skin = btnPopPlus;
		if (GUI.Button(new Rect(360*screenDX, 80*screenDY, 58*screenDX, 84*screenDY), ""))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			cntPopupBuy += 1;
			if (cntPopupBuy > 99)	cntPopupBuy = 99;
		}
		
		// The button shows unequip when any equipped slot holds this type, and equip otherwise.
		if( isEquip )
		{
			bool isSelected = false;
			for ( int i = 0 ; i < 3 ; ++i )
			{
				if ( gameManager.instance._MyEquipItem[i]._bEquip && gameManager.instance._MyEquipItem[i]._nTypeItem == type )
				{
					isSelected = true;
				}
			}
			
			if ( isSelected )
			{
				GUI.skin = btnNormal;
				if (GUI.Button(new Rect(32*screenDX,106*screenDY,148*screenDX,60*screenDY), strBtn[2]))
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					EquipItemToEquip(type, false);
				}
			}
			else
			{
				GUI.skin = btnNormal;
				if (GUI.Button(new Rect(32*screenDX,106*screenDY,148*screenDX,60*screenDY), strBtn[1]))
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					EquipItemToEquip(type, true);
				}
			}
		}
		
		GUI.skin = btnNormal;
		if (GUI.Button(new Rect(435*screenDX,106*screenDY,148*screenDX,60*screenDY), strBtn[0]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			// The quantity buttons keep it at least 1, so Buy always moves on to the confirmation.
			if (cntPopupBuy != 0)
			{
				selectedItem = type;
				selectedMoney = moneytype;
				selectedCnt = cntPopupBuy;
				
				bBuyPopUp = false;
				bBuyConfirm = true;
			}
		}
		
		GUI.skin = btnCloseS;
		if (GUI.Button(new Rect(580*screenDX, 0*screenDY, 63*screenDX, 64*screenDY), ""))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			for ( int i = 0; i < 13 ; ++i)
			{
				bSelItem[i] = false;
			}
			bBuyPopUp = false;
			bPopupOn = false;
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
	}
	
	/// <summary>
	/// Checks the balance for a 1-based item type and quantity and sends ConnItemBuy. On a
	/// shortfall it opens the matching notice and returns before sending anything.
	/// </summary>
	void BuyItem(int typeitem, int money, int cnt)
	{
		if ( cnt == 0 )	return;
		
		gameManager.instance._selectedBuyItemCount = cnt;
		int type = typeitem - 1;
		int price = gameManager.instance._MyShopItem[type]._nPrice * cnt;
		// type chage for protocol
		switch(type)
		{
		case 0:	gameManager.instance._selectedBuyItemID = "Item_2";	break;
		case 1:	gameManager.instance._selectedBuyItemID = "Item_1";	break;
		case 2:	gameManager.instance._selectedBuyItemID = "Item_3";	break;
		case 3:	gameManager.instance._selectedBuyItemID = "Item_5";	break;
		case 4:	gameManager.instance._selectedBuyItemID = "MyBuddy";	break;
		case 5:	gameManager.instance._selectedBuyItemID = "Item_6";	break;
		case 8:	gameManager.instance._selectedBuyItemID = "Item_9";	break;
		case 9:	gameManager.instance._selectedBuyItemID = "Item_10";	break;
		default:	gameManager.instance._selectedBuyItemID = "";	break;
		}
		
		// Money type 1 is checked against jewels, 2 against gold and 3 against apples, and
		// ntypeLack takes the same number. Any other money type sends with no check.
		switch(money)
		{
		case 1:
			if ( gameManager.instance._MyJewelCnt >= price)			gameManager.instance._selectedBuyMoneyType = "Jewel";
			else { ntypeLack = 1;bLackPopup = true;bBuyPopUp = false;return;}
			break;
		case 2:
			if ( gameManager.instance._MyGoldCnt >= price)			gameManager.instance._selectedBuyMoneyType = "Coin";
			else { ntypeLack = 2;bLackPopup = true;bBuyPopUp = false;return;}
			break;
		case 3:
			if ( gameManager.instance._MyAppleCnt >= price)			gameManager.instance._selectedBuyMoneyType = "Apple";
			else { ntypeLack = 3;bLackPopup = true;bBuyPopUp = false;return;}
			break;
		default:
			break;
		}
		
		ConnectServer.Instance.ConnItemBuy();
		
		for ( int i = 0; i < 13 ; ++i )
			bSelItem[i] = false;
		
		// Centers the 256-pixel star on a 92×114 cell: (256 − 92) / 2 = 82 and (256 − 114) / 2 =
		// 71.
		rectBuyOk = new Rect(rectItem[type].x - 82*screenDX, rectItem[type].y - 71*screenDY, 256*screenDX, 256*screenDY);
		bBuyOKEff = true;
		Script_SoundManager.Instance.Effect_CompFruits();

		gameManager.instance._nowOnPopup = false;
		nothingBg.bBg = false;
	}
	
	
	/// <summary>
	/// Reads item titles and descriptions for the current locale from a Resources text asset. If
	/// the asset is missing, Resources.Load gives null and reading ta.text throws, so each
	/// supported locale needs this asset.
	/// </summary>
	void LoadXmlItemDescription()
	{
		string locale = gameManager.instance.GetLocale();
		string locale2 = string.Format("StreamingAssets/ItemDescriptXML_{0}",locale);
		
		TextAsset ta = (TextAsset)Resources.Load(locale2);
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(ta.text.Trim());
		XmlNodeList xmlNodeList = xmlDoc.SelectNodes("Items/item");
	
		foreach(XmlNode xmlNode in xmlNodeList)
	 	{
			titleItems.Add(xmlNode.SelectSingleNode("title").InnerText);
			dspItems.Add(xmlNode.SelectSingleNode("description").InnerText);
		}
	}
	
	/// <summary>
	/// Fills the shop message arrays from the locale message asset. Each element's id attribute is
	/// the array slot, so ids must stay within each array's size (hello 0–1, ui 0–2, title 0–5,
	/// lack 0–3, buy 0–6, money 0–4, charstat 0–5), or an index exception is thrown. When an id
	/// repeats, the later element wins.
	/// </summary>
	void LoadXmlShopMsg()
	{
		string locale = gameManager.instance.GetLocale();
		string locale2 = string.Format("StreamingAssets/Message_{0}",locale);
		
		// Load Hello Msg
		TextAsset ta = (TextAsset)Resources.Load(locale2);
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(ta.text.Trim());
		XmlNodeList xmlNodeList = xmlDoc.SelectNodes("Messages/Shops/hello");
		
		foreach(XmlNode xmlNode in xmlNodeList)
	 	{
			int id =  System.Convert.ToInt16(xmlNode.Attributes.GetNamedItem("id").Value);
			strHaveHello[id] = xmlNode.InnerText;
		}
		
		//GUI
		xmlNodeList = xmlDoc.SelectNodes("Messages/Shops/ui");
		
		foreach(XmlNode xmlNode in xmlNodeList)
	 	{
			int id =  System.Convert.ToInt16(xmlNode.Attributes.GetNamedItem("id").Value);
			strUI[id] = xmlNode.InnerText;
		}
		
		//Title
		xmlNodeList = xmlDoc.SelectNodes("Messages/Shops/title");
		
		foreach(XmlNode xmlNode in xmlNodeList)
	 	{
			int id =  System.Convert.ToInt16(xmlNode.Attributes.GetNamedItem("id").Value);
			strTitle[id] = xmlNode.InnerText;
		}
		
		// Lack type
		xmlNodeList = xmlDoc.SelectNodes("Messages/Shops/lack");
		foreach(XmlNode xmlNode in xmlNodeList)
	 	{
			int id =  System.Convert.ToInt16(xmlNode.Attributes.GetNamedItem("id").Value);
			stringLack[id] = xmlNode.InnerText;
		}
		
		// Buy and Equip
		xmlNodeList = xmlDoc.SelectNodes("Messages/Shops/buy");
		foreach(XmlNode xmlNode in xmlNodeList)
	 	{
			int id =  System.Convert.ToInt16(xmlNode.Attributes.GetNamedItem("id").Value);
			strBuy[id] = xmlNode.InnerText;
		}
		
		// money
		xmlNodeList = xmlDoc.SelectNodes("Messages/Shops/money");
		foreach(XmlNode xmlNode in xmlNodeList)
	 	{
			int id =  System.Convert.ToInt16(xmlNode.Attributes.GetNamedItem("id").Value);
			strMoney[id] = xmlNode.InnerText;
		}
		
		// character status
		xmlNodeList = xmlDoc.SelectNodes("Messages/Shops/charstat");
		foreach(XmlNode xmlNode in xmlNodeList)
	 	{
			int id =  System.Convert.ToInt16(xmlNode.Attributes.GetNamedItem("id").Value);
			strCharStat[id] = xmlNode.InnerText;
		}
	}
	
	/// <summary>
	/// Fills strBtn from the locale button asset; the same id rules apply, with a range of 0 to 10.
	/// </summary>
	void LoadXmlShopButton()
	{
		string locale = gameManager.instance.GetLocale();
		string locale2 = string.Format("StreamingAssets/Button_{0}",locale);
		
		TextAsset ta = (TextAsset)Resources.Load(locale2);
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(ta.text.Trim());
		
		XmlNodeList xmlNodeList = xmlDoc.SelectNodes("Buttons/Shops/button");
		
		foreach(XmlNode xmlNode in xmlNodeList)
	 	{
			int id =  System.Convert.ToInt16(xmlNode.Attributes.GetNamedItem("id").Value);
			strBtn[id] = xmlNode.InnerText;
		}
	}
	
	
	/// <summary>
	/// Loads the seven star frames, named with suffixes 1 to 7, into aniBuy[0] to aniBuy[6].
	/// </summary>
	public void LoadFrameForCustomize()
	{
		for ( int i = 0; i < 7; ++i )
			aniBuy[i] = Resources.Load("FruitEff/Cml_star_Lv2_" + (i+1).ToString()) as Texture2D;
	}

	/// <summary>
	/// Parses the character XML into CharSet. Each &lt;character&gt; fills entry i at level 1 and
	/// entry i + 4 at level 10 with the same 25-level stats. Ownership and use are then copied from
	/// _MyHaveCharacter. More than four characters or 25 levels would run past the arrays.
	/// </summary>
	void LoadXMLCharacterSet()
	{
		string locale = gameManager.instance.GetLocale();
		string locale2 = string.Format("StreamingAssets/Characters_{0}",locale);
		
		TextAsset ta = (TextAsset)Resources.Load(locale2);
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(ta.text.Trim());
		
		for ( int i = 0; i < 4 ; ++i)
		{
			CharSet[i]._combotime  = new int[25];
			CharSet[i]._combobonus = new int[25];
			CharSet[i]._burntime   = new int[25];
			CharSet[i]._bombcount  = new int[25];
			CharSet[i]._exp        = new int[25];
			CharSet[i]._hp          = new int[25];
			CharSet[i]._caption       = new string[25];
			CharSet[i]._uv          = new Vector2[25];
			
			CharSet[i+4]._combotime  = new int[25];
			CharSet[i+4]._combobonus = new int[25];
			CharSet[i+4]._burntime   = new int[25];
			CharSet[i+4]._bombcount  = new int[25];
			CharSet[i+4]._exp        = new int[25];
			CharSet[i+4]._hp          = new int[25];
			CharSet[i+4]._caption       = new string[25];
			CharSet[i+4]._uv          = new Vector2[25];
		}
		
		int charindex = 0;
		XmlNodeList xmlNodeList = xmlDoc.SelectNodes("Characters/character");
		
		foreach(XmlNode xmlNode in xmlNodeList)
	 	{
			CharSet[charindex]._type = xmlNode.SelectSingleNode("title").InnerText;
			CharSet[charindex]._explain = xmlNode.SelectSingleNode("description").InnerText;
			CharSet[charindex]._have = false;
			CharSet[charindex]._using = false;
			CharSet[charindex]._level = 1;
			
			CharSet[charindex+4]._type = xmlNode.SelectSingleNode("title").InnerText;
			CharSet[charindex+4]._explain = xmlNode.SelectSingleNode("description").InnerText;
			CharSet[charindex+4]._have = false;
			CharSet[charindex+4]._using = false;
			CharSet[charindex+4]._level = 10;
			
			int ind = 0;
			foreach(XmlNode xmllevel in xmlNode.SelectNodes("level"))
			{
				// Each level is seven ':'-separated fields: combo time, combo bonus, burn time,
				// bomb count, exp, hp and caption. A caption containing ':' keeps only its first
				// piece.
				string[] strs = xmllevel.InnerText.Split(':');
				
				CharSet[charindex]._combotime[ind] = System.Convert.ToInt32(strs[0]);
				CharSet[charindex]._combobonus[ind] = System.Convert.ToInt32(strs[1]);
				CharSet[charindex]._burntime[ind] = System.Convert.ToInt32(strs[2]);
				CharSet[charindex]._bombcount[ind] = System.Convert.ToInt32(strs[3]);
				CharSet[charindex]._exp[ind] = System.Convert.ToInt32(strs[4]);
				CharSet[charindex]._hp[ind] = System.Convert.ToInt32(strs[5]);
				CharSet[charindex]._caption[ind] = strs[6];
				
				CharSet[charindex+4]._combotime[ind] = System.Convert.ToInt32(strs[0]);
				CharSet[charindex+4]._combobonus[ind] = System.Convert.ToInt32(strs[1]);
				CharSet[charindex+4]._burntime[ind] = System.Convert.ToInt32(strs[2]);
				CharSet[charindex+4]._bombcount[ind] = System.Convert.ToInt32(strs[3]);
				CharSet[charindex+4]._exp[ind] = System.Convert.ToInt32(strs[4]);
				CharSet[charindex+4]._hp[ind] = System.Convert.ToInt32(strs[5]);
				CharSet[charindex+4]._caption[ind] = strs[6];
				
				// Level sprites sit on a 5×5 atlas. For example, level 12 (ind 11) is column 1,
				// row 2, which gives (0.2, 0.4).
				float x = (float)(ind % 5)/5.0f;
				float y = (float)(ind/5)/5.0f;
				
				CharSet[charindex]._uv[ind] = new Vector2(x,y);
				CharSet[charindex+4]._uv[ind] = new Vector2(x,y);
				
				ind++;
			}
			
			charindex++;
		}
		
		// Types "1" to "4" copy ownership and level. Types "101" to "104" count only when
		// _currentHP is nonzero and are fixed at level 10; when in use they also set the row's
		// bSelectCharExp.
		for( int i = 0; i < gameManager.instance._MyHaveCharacter.Length; i++)
		{
			if ( gameManager.instance._MyHaveCharacter[i]._have ) 
			{
				switch( gameManager.instance._MyHaveCharacter[i]._type )
				{
				case "1" : CharSet[0]._have = true;	CharSet[0]._level = gameManager.instance._MyHaveCharacter[i]._level; break;
				case "2" : CharSet[1]._have = true;	CharSet[1]._level = gameManager.instance._MyHaveCharacter[i]._level; break;
				case "3" : CharSet[2]._have = true;	CharSet[2]._level = gameManager.instance._MyHaveCharacter[i]._level; break;
				case "4" : CharSet[3]._have = true;	CharSet[3]._level = gameManager.instance._MyHaveCharacter[i]._level; break;
				case "101" : if(gameManager.instance._MyHaveCharacter[i]._currentHP != 0) {CharSet[4]._have = true;	CharSet[4]._level = 10; }break;
				case "102" : if(gameManager.instance._MyHaveCharacter[i]._currentHP != 0) {CharSet[5]._have = true;	CharSet[5]._level = 10; }break;
				case "103" : if(gameManager.instance._MyHaveCharacter[i]._currentHP != 0) {CharSet[6]._have = true;	CharSet[6]._level = 10; }break;
				case "104" : if(gameManager.instance._MyHaveCharacter[i]._currentHP != 0) {CharSet[7]._have = true;	CharSet[7]._level = 10; }break;
				default : break;
				}
			}
			if ( gameManager.instance._MyHaveCharacter[i]._using ) 
			{
				switch( gameManager.instance._MyHaveCharacter[i]._type )
				{
				case "1" : CharSet[0]._using = true; break;
				case "2" : CharSet[1]._using = true; break;
				case "3" : CharSet[2]._using = true; break;
				case "4" : CharSet[3]._using = true; break;
				case "101"  : if(gameManager.instance._MyHaveCharacter[i]._currentHP != 0){ CharSet[4]._using = true; bSelectCharExp[0] = true; }break;
				case "102"  : if(gameManager.instance._MyHaveCharacter[i]._currentHP != 0){ CharSet[5]._using = true; bSelectCharExp[1] = true; }break;
				case "103"  : if(gameManager.instance._MyHaveCharacter[i]._currentHP != 0){ CharSet[6]._using = true; bSelectCharExp[2] = true; }break;
				case "104"  : if(gameManager.instance._MyHaveCharacter[i]._currentHP != 0){ CharSet[7]._using = true; bSelectCharExp[3] = true; }break;
				default : break;
				}
			}
		}
	}
	
	/// <summary>
	/// Loads the character atlases and panel textures, parses the character XML and builds the
	/// bounce rects. It must run after screenDX and screenDY are set.
	/// </summary>
	void InitLoadTextureForChar()
	{
		txCharacterSet[0] = Resources.Load("Character/char_orange") as Texture;
		txCharIconSet[0] = Resources.Load("Character/char_icon_orange5x5") as Texture;
		txCharacterSet[1] = Resources.Load("Character/char_berry") as Texture;
		txCharIconSet[1] = Resources.Load("Character/char_icon_berry5x5") as Texture;
		txCharacterSet[2] = Resources.Load("Character/char_bb") as Texture;
		txCharIconSet[2] = Resources.Load("Character/char_icon_bb5x5") as Texture;
		txCharacterSet[3] = Resources.Load("Character/char_kiwi") as Texture;
		txCharIconSet[3] = Resources.Load("Character/char_icon_kiwi5x5") as Texture;
		
	 	txCharacterBg = Resources.Load("Character/charbg") as Texture;
		txCharInfoBg = Resources.Load("Character/char_background_info") as Texture;
		txCharHPoint = Resources.Load("Character/char_hppoint") as Texture;
		txCharStatBg = Resources.Load("Character/char_statbg") as Texture;
		txCharStatPoint = Resources.Load("Character/char_statpoint") as Texture;
		txCharLevelBg = Resources.Load("Character/char_txt_Lv") as Texture;
		txNextLevelTxt = Resources.Load("Shopmenu/txt_nextlevel") as Texture;
		txNumberCharLv = Resources.Load("Common/number_charlv") as Texture;
		txCharUsing = Resources.Load("Character/char_use") as Texture;
		txCharHPItemSet = Resources.Load("Character/char_HPitemSet") as Texture;
		
		txCharNormalBg = Resources.Load("Character/char_background_normal") as Texture2D;
		txCharSelectedBg  = Resources.Load("Character/char_background_select") as Texture2D;
		
		txOKForBuyChar = Resources.Load("Character/char_new_effect_1") as Texture2D;
		
		txCharBuyMoneyDewPlusJewel = Resources.Load("Shopmenu/char_plusjewelicon") as Texture2D;
		
		LoadXMLCharacterSet();
		
		rectCharSet[0] = new Rect(89*screenDX, 36*screenDY, 120*screenDX, 120 *screenDY);
		rectCharSet[1] = new Rect(89*screenDX, 46*screenDY, 120*screenDX, 120 *screenDY);
		rectCharSet[2] = new Rect(89*screenDX, 31*screenDY, 120*screenDX, 120 *screenDY);
		rectCharSet[3] = new Rect(89*screenDX, 39*screenDY, 120*screenDX, 120 *screenDY);
		rectCharSet[4] = new Rect(89*screenDX, 35*screenDY, 120*screenDX, 120 *screenDY);
		rectCharSet[5] = new Rect(89*screenDX, 36*screenDY, 120*screenDX, 120 *screenDY);
	}
	
	/// <summary>
	/// Draws four 270-pixel character rows in a scroll view. The highlighted row gets the selected
	/// background, marks bSelectChar and sets nSelCharacter, using row + 4 when its bSelectCharExp
	/// flag is set.
	/// </summary>
	void ShowCharacterList()
	{
		Vector2 size = new Vector2(529,270);
		
		Rect modalRect = new Rect(27*screenDX, 31*screenDY, 546*screenDX, 484*screenDY);
		
		int nCharCount = 4;
		Rect outerRect = new Rect(27*screenDX,31*screenDY,size.x*screenDX, (nCharCount*size.y + 20)*screenDY);
		
		GUI.skin = btnCusHelloBg;
		scrollCharacter = GUI.BeginScrollView(modalRect,scrollCharacter,outerRect,false, true);
		
		Rect insideRect = new Rect(0,0,size.x*screenDX,size.y*screenDY);
		for(int i = 0; i < nCharCount; i++)
		{
			if (insideRect.yMax >= scrollCharacter.y && insideRect.yMin <= scrollCharacter.y+modalRect.height)
			{
				Rect imageRect = new Rect(27*screenDX,(31 + 270*i)*screenDY, 529*screenDX, 270*screenDY);
				
				GUI.BeginGroup(imageRect);
				if ( i == selectedForChar)	// selected
				{
					// bgCharSel is a shared skin, so its box background is reassigned before every
					// row is drawn.
					bgCharSel.box.normal.background = txCharSelectedBg;
					
					GUI.skin = bgCharSel;
					bSelectChar[i] = true;
					
					GUI.Box(new Rect(0*screenDX,0*screenDY, 529*screenDX, 250*screenDY),"");
					
					DrawCharacterSet(i);
				}
				else
				{
					bgCharSel.box.normal.background = txCharNormalBg;

					GUI.skin = bgCharSel;
					GUI.Box(new Rect(0*screenDX,0*screenDY, 529*screenDX, 250*screenDY),"");
					
					DrawCharacterSet(i);
				}
				GUI.EndGroup();
				
				if (bSelectChar[i])
				{	
					if ( bSelectCharExp[i] )
						nSelCharacter = i + 4;
					else
						nSelCharacter = i;
					
					for(int j = 0; j < nCharCount; j++)
						if(j != i)
							bSelectChar[j] = false;
				}
			}
			insideRect.y += size.y * screenDY;
		}

		GUI.EndScrollView();
	}

	/// <summary>
	/// Draws one character row: background, name, level, next-level caption, the equip or release
	/// button and upgrade for owned rows, or the description, try and buy buttons for others. It
	/// also draws the sprite with the bounce effect.
	/// </summary>
	void DrawCharacterSet(int num)
	{
		Vector2 charIndex = CharSet[num]._uv[CharSet[num]._level-1];
		// With the row's "101"-series version in use, the sprite uses the level-10 cell, index 9.
		if ( bSelectCharExp[num] )	charIndex = CharSet[num]._uv[9];
		GUI.DrawTextureWithTexCoords(new Rect(69*screenDX, 16*screenDY, 166*screenDX, 166*screenDY), txCharacterBg, new Rect((float)(num % 3)/3.0f,0,1/3.0f,1));
		
		if ( CharSet[num]._have || nSelectedCharForTutor == num )
		{
			GUI.DrawTexture(new Rect(306*screenDX, 67*screenDY, 215*screenDX, 110*screenDY), txCharInfoBg);
			
			BuyPopup.fontSize = (int)(Screen.height * 17 / 480.0f);
			BuyPopup.normal.textColor = new Color(1,0.99215686f,0.047058824f);
			GUI.Label(new Rect(306*screenDX, 21*screenDY, 200*screenDX, 35*screenDY), CharSet[num]._type, BuyPopup);
	
			GUI.DrawTexture(new Rect(13*screenDX, 21*screenDY, 31*screenDX, 21*screenDY), txCharLevelBg);
			// Level digits come from a 10-cell strip. For example, 17 draws 1 at x 48 and 7 at x
			// 65, while a single digit sits at x 57.
			int nTen = CharSet[num]._level / 10;
			int nThree = CharSet[num]._level % 10;
			
			if ( nTen == 0 )
				GUI.DrawTextureWithTexCoords(new Rect(57*screenDX, 22*screenDY, 17*screenDX, 21*screenDY), txNumberCharLv, new Rect((float)(nThree)/10.0f,0,1/10.0f,1));
			else
			{
				GUI.DrawTextureWithTexCoords(new Rect(65*screenDX, 22*screenDY, 17*screenDX, 21*screenDY), txNumberCharLv, new Rect((float)(nThree)/10.0f,0,1/10.0f,1));
				GUI.DrawTextureWithTexCoords(new Rect(48*screenDX, 22*screenDY, 17*screenDX, 21*screenDY), txNumberCharLv, new Rect((float)(nTen)/10.0f,0,1/10.0f,1));
			}
			
			if ( CharSet[num]._level < 25 )
			{
				BuyPopup.fontSize = (int)(Screen.height * 15 / 480.0f);
				GUI.Label(new Rect(316*screenDX, 80*screenDY, 202*screenDX, 25*screenDY), "Next Level : ", BuyPopup);
				// The caption index is the stored level itself, which is the 0-based slot of the
				// next level.
				GUI.Label(new Rect(316*screenDX, 105*screenDY, 202*screenDX, 70*screenDY), CharSet[num]._caption[gameManager.instance._MyHaveCharacter[num]._level], BuyPopup);
			}

			if ( CharSet[num]._using )
			{
				GUI.skin = btnNormal;
				// Release: clears use locally and sends ConnEquipCharacter with a copy of the
				// entry whose _type is "0".
				if (GUI.Button(new Rect(74*screenDX, 181*screenDY, 148*screenDX, 60*screenDY), strBtn[9]))
				{
					nSelCharacter = num;
					selectedForChar = num;
					
					gameManager.instance._MyHaveCharacter[num]._using = false;
					
					gameManager.instance._selectedCharacterForBuy = gameManager.instance._MyHaveCharacter[num];
					gameManager.instance._selectedCharacterForBuy._type = "0";
					ConnectServer.Instance.ConnEquipCharacter();
					
					CharSet[num]._using = false;
				}
				
				GUI.DrawTexture(new Rect(200*screenDX, 119*screenDY, 95*screenDX, 60*screenDY), txCharUsing);
			}
			else
			{
				GUI.skin = btnNormal;
				if (GUI.Button(new Rect(74*screenDX, 181*screenDY, 148*screenDX, 60*screenDY), strBtn[8]))
				{
					nSelCharacter = num;
					selectedForChar = num;
					
					gameManager.instance._MyHaveCharacter[num]._using = true;
					
					gameManager.instance._selectedCharacterForBuy = gameManager.instance._MyHaveCharacter[num];
					gameManager.instance._selectedCharacterForBuy._uvChar = CharSet[num]._uv[gameManager.instance._selectedCharacterForBuy._level - 1];
					ConnectServer.Instance.ConnEquipCharacter();
					
					CharSet[num]._using = true;
					indexOKChar = num;
					bOKForBuyChar = true;
					
					
					// Equipping clears use on every other _MyHaveCharacter entry and on the
					// CharSet entry with the same index, and clears all four bSelectCharExp flags.
					for ( int i = 0; i < gameManager.instance._MyHaveCharacter.Length; ++i )
					{
						if ( num != i )
						{
							gameManager.instance._MyHaveCharacter[i]._using = false;
							CharSet[i]._using = false;
						}
						
						if ( i < 4 )	bSelectCharExp[i] = false;
					}
				}
			}

			GUI.skin = btnLong;
			// Upgrade is offered only while the character's level is below both the player's level
			// and 25, and no popup is open. The popup receives the entry with its level raised by
			// one.
			if ( gameManager.instance._MyHaveCharacter[num]._level < _myLevel && gameManager.instance._MyHaveCharacter[num]._level < 25)
			{
				if (GUI.Button(new Rect(321*screenDX, 181*screenDY, 198*screenDX, 60*screenDY), strBtn[6]) && !gameManager.instance._nowOnPopup)
				{
					nSelCharacter = num;
					selectedForChar = num;
					gameManager.instance._selectedCharacterForBuy = gameManager.instance._MyHaveCharacter[num];
					gameManager.instance._selectedCharacterForBuy._level += 1;
					
					bWhichBuynUpgrade = true;	// Buy
					bCharBuynUpgrade = true;
					
					nothingBg.bBg = true;
					gameManager.instance._nowOnPopup = true;
				}
			}
			else
					GUI.Box(new Rect(321*screenDX, 181*screenDY, 198*screenDX, 60*screenDY), strBtn[6]);
		}
		else
		{
			GUI.DrawTexture(new Rect(306*screenDX, 67*screenDY, 215*screenDX, 110*screenDY), txCharInfoBg);
			BuyPopup.fontSize = (int)(Screen.height * 17 / 480.0f);
			BuyPopup.normal.textColor = new Color(1,1,1);
			GUI.Label(new Rect(306*screenDX, 21*screenDY, 200*screenDX, 35*screenDY), CharSet[num]._type, BuyPopup);
			
			BuyPopup.fontSize = (int)(Screen.height * 15 / 480.0f);
			GUI.Label(new Rect(316*screenDX, 74*screenDY, 202*screenDX, 100*screenDY), CharSet[num]._explain, BuyPopup);
			
			// An unowned row whose "101"-series version is in use with HP left shows the in-use
			// label. If that version is owned with HP but not in use, a try button is shown, which
			// needs player level 4 and equips it at level 10.
			if ( bSelectCharExp[num] && gameManager.instance._MyHaveCharacter[num+4]._currentHP != 0 )
			{
				GUI.DrawTexture(new Rect(200*screenDX, 119*screenDY, 95*screenDX, 60*screenDY), txCharUsing);
				BuyPopup.fontSize = (int)(Screen.height * 15 / 480.0f);
				BuyPopup.normal.textColor = new Color(1,1,1);
				GUI.Label(new Rect(74*screenDX, 181*screenDY, 148*screenDX, 60*screenDY), strUI[2], BuyPopup);
			}
			else if (gameManager.instance._MyHaveCharacter[num+4]._have && gameManager.instance._MyHaveCharacter[num+4]._currentHP != 0)
			{
				GUI.skin = btnExpChar;
				if (GUI.Button(new Rect(74*screenDX, 181*screenDY, 148*screenDX, 60*screenDY), strBtn[7]) && !gameManager.instance._nowOnPopup)
				{
					nSelCharacter = num + 4;
					selectedForChar = num;
					
					if ( _myLevel < 4 )
					{
						transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 4);
					}
					else
					{
						gameManager.instance._MyHaveCharacter[num+4]._using = true;
						gameManager.instance._selectedCharacterForBuy = gameManager.instance._MyHaveCharacter[num+4];
						gameManager.instance._selectedCharacterForBuy._level = 10;
						gameManager.instance._selectedCharacterForBuy._uvChar = CharSet[num]._uv[gameManager.instance._selectedCharacterForBuy._level - 1];
						ConnectServer.Instance.ConnEquipCharacter();
						
						CharSet[num+4]._using = true;
					
						for ( int i = 0; i < gameManager.instance._MyHaveCharacter.Length; ++i )
						{
							if ( num != i )
							{
								gameManager.instance._MyHaveCharacter[i]._using = false;
								CharSet[i]._using = false;							
							}
							
							if ( i < 4 )	bSelectCharExp[i] = false;
						}
	
						bSelectCharExp[num] = true;
						indexOKChar = num;
						bOKForBuyChar = true;
						Script_SoundManager.Instance.Effect_RenewRecord();
					}
				}
			}
			
			GUI.skin = btnCharBuy;
			// Buy needs player level 4. It opens the purchase popup with bWhichBuynUpgrade false
			// and the entry's current level.
			if (GUI.Button(new Rect(321*screenDX, 181*screenDY, 198*screenDX, 60*screenDY), strBtn[5]) && !gameManager.instance._nowOnPopup)
			{
				nSelCharacter = num;
				selectedForChar = num;
				if ( _myLevel < 4 )
				{
					transform.FindChild("Msg_OpenLevel").GetComponent<Script_MsgNoChoise>().MessageOpenLevel(1, 4);
				}
				else
				{
					gameManager.instance._selectedCharacterForBuy = gameManager.instance._MyHaveCharacter[num];
					
					bWhichBuynUpgrade = false;
					bCharBuynUpgrade = true;
					
					nothingBg.bBg = true;
					gameManager.instance._nowOnPopup = true;
				}
			}
		}
		
		// The effect has steps 0 to 5. The star grows by 100 px per step around (146, 100) and
		// fades by 0.1 per step; for example, step 2 draws it at x 46, 200 wide. The step that
		// passes 4 ends the effect but is still drawn once, with rectCharSet[5].
		if ( bOKForBuyChar && indexOKChar == num)
		{
			fTimeOKChar += 2.0f * Time.deltaTime;
			int size = (int)fTimeOKChar;
			
			if (size > 4)
			{
				fTimeOKChar = 0.0f;
				indexOKChar = -1;
				bOKForBuyChar = false;
			}
			
			// Entries 4 to 7 reuse the base character's atlas at index num − 4.
			if (num>3)
				GUI.DrawTextureWithTexCoords(rectCharSet[size], txCharacterSet[num-4], new Rect(charIndex.x,charIndex.y,0.2f,0.2f));
			else
				GUI.DrawTextureWithTexCoords(rectCharSet[size], txCharacterSet[num], new Rect(charIndex.x,charIndex.y,0.2f,0.2f));
			
			Graphics.DrawTexture(new Rect((146-size*50)*screenDX, (100-size*50)*screenDY, size*100*screenDX, size*100*screenDY), txOKForBuyChar, new Rect(0.0f, 0.0f, 1.0f, 1.0f), 0, 0, 0, 0, new Color(0.5f,0.5f,0.5f, 1.0f -size*0.1f));
		}
		else
		{
			if (num>3)
				GUI.DrawTextureWithTexCoords(rectCharSet[0], txCharacterSet[num-4], new Rect(charIndex.x,charIndex.y,0.2f,0.2f));
			else
				GUI.DrawTextureWithTexCoords(rectCharSet[0], txCharacterSet[num], new Rect(charIndex.x,charIndex.y,0.2f,0.2f));
		}
	}
	
	/// <summary>
	/// Sets only CharSet[0]'s level, which changes the sprite cell and stats shown for the first
	/// row.
	/// </summary>
	public void SetCharacterLevelForTutor(int lv)
	{
		CharSet[0]._level = lv;
	}
	
	public void SetSelectCharacterForTutor(int sel)
	{
		selectedForChar = sel;
	}
	
	public void SetTutorForChar(int sel)
	{
		nSelectedCharForTutor = sel;
	}

	/// <summary>
	/// Static, so one value is shared by every instance of the component. Start sets it on each
	/// load.
	/// </summary>
	private static int m_iStatus = 1;
	
	public void SetViewShopOrCharacter(int n)
	{
		m_iStatus = n;
	}
	
	/// <summary>
	/// Runs the try-button equip for the first character's level-10 version, with no level check or
	/// popup test.
	/// </summary>
	public void SetExperienceCharForTutor()
	{
		nSelCharacter = 4;
		selectedForChar = 0;
		gameManager.instance._MyHaveCharacter[4]._using = true;
		gameManager.instance._selectedCharacterForBuy = gameManager.instance._MyHaveCharacter[4];
		gameManager.instance._selectedCharacterForBuy._level = 10;
		gameManager.instance._selectedCharacterForBuy._uvChar = CharSet[0]._uv[gameManager.instance._selectedCharacterForBuy._level - 1];
		ConnectServer.Instance.ConnEquipCharacter();
		CharSet[4]._using = true;
		
		for ( int i = 0; i < gameManager.instance._MyHaveCharacter.Length; ++i )
		{
			if ( 0 != i )
			{
				gameManager.instance._MyHaveCharacter[i]._using = false;
				CharSet[i]._using = false;							
			}
			
			if ( i < 4 )	bSelectCharExp[i] = false;
		}

		bSelectCharExp[0] = true;
		indexOKChar = 0;
		bOKForBuyChar = true;
		Script_SoundManager.Instance.Effect_RenewRecord();
	}
	
	/// <summary>
	/// Draws the count from shop entry 10 right-aligned at x 651, 18 px per digit, using the same
	/// digit strip as the item cells.
	/// </summary>
	void ShowDewCount()
	{
		int cntDew = gameManager.instance._MyShopItem[10]._cntItem;
		
		int num = cntDew%10;
		int shiftx = 0;

		if ( cntDew == 0 )
			GUI.DrawTextureWithTexCoords(new Rect(651*screenDX, 0*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect(0,0,1/12.0f,1));
		
		while(cntDew != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((651 - shiftx*18)*screenDX, 0*screenDY, 18*screenDX, 23*screenDY), txNumberItem,new Rect((float)num/12.0f,0,1/12.0f,1));
			cntDew /= 10;
			num = cntDew%10;
			shiftx += 1;
		}
	}
	
	/// <summary>
	/// Right-hand preview for a CharSet index: icon, HP pips, level, HP timer and one panel per
	/// stat that is nonzero at level 25, each with a help button.
	/// </summary>
	void DrawPreviewCharacter(int num)
	{
		GUI.skin = btnMoveHelp;
		Vector2 charIndex = CharSet[num]._uv[CharSet[num]._level-1];

		if ( num> 3)
			Graphics.DrawTexture(new Rect(167*screenDX, 16*screenDY, 60*screenDX, 60*screenDY), txCharIconSet[num-4], new Rect(charIndex.x,charIndex.y,0.2f,0.2f), 0, 0, 0, 0);
		else
			Graphics.DrawTexture(new Rect(167*screenDX, 16*screenDY, 60*screenDX, 60*screenDY), txCharIconSet[num], new Rect(charIndex.x,charIndex.y,0.2f,0.2f), 0, 0, 0, 0);
		
		if ( CharSet[num]._have || nSelectedCharForTutor == num)
		{
			Graphics.DrawTexture(new Rect(13*screenDX, 124*screenDY, 116*screenDX, 21*screenDY), txNextLevelTxt);
			
			// Twenty empty pips, then the maximum HP for this level, then current HP drawn over
			// them; the three cells come from a six-cell strip.
			for ( int i = 0; i < 20; ++i)
			{
				Graphics.DrawTexture(new Rect((23+10*i)*screenDX, 86*screenDY, 9*screenDX, 27*screenDY), txCharHPoint, new Rect(2.0f/3.0f,0,1/6.0f,1), 0, 0, 0, 0);
			}
			for ( int i = 0; i < CharSet[num]._hp[CharSet[num]._level-1]; ++i)
			{
				Graphics.DrawTexture(new Rect((23+10*i)*screenDX, 86*screenDY, 9*screenDX, 27*screenDY), txCharHPoint, new Rect(0,0,1/6.0f,1), 0, 0, 0, 0);
			}
			
			int charHp = CalculateCurrentHP(num);
			
			for ( int i = 0; i < charHp; ++i)
			{
				Graphics.DrawTexture(new Rect((23+10*i)*screenDX, 86*screenDY, 9*screenDX, 27*screenDY), txCharHPoint, new Rect(1/6.0f,0,1/6.0f,1), 0, 0, 0, 0);
			}
			
			// A positive timer shows as h:mm:00. For example, 3725 seconds shows 1:02:00.
			if ( gameManager.instance._MyHaveCharacter[num]._remainHPTime > 0.0f)
			{
				btnMoveHelp.label.fontSize = (int)(Screen.height * 7 / 480.0f);
				int h = (int)gameManager.instance._MyHaveCharacter[num]._remainHPTime/3600;
				int m = (int)gameManager.instance._MyHaveCharacter[num]._remainHPTime%3600/60;
				GUI.Label(new Rect(130*screenDX, 53*screenDY, 40*screenDX, 20*screenDY), h.ToString()+":"+m.ToString("D2")+":00");
				Graphics.DrawTexture(new Rect(25*screenDX, 82*screenDY, 47*screenDX, 47*screenDY), txCharHPItemSet, new Rect(2.0f/3.0f,0,1/3.0f,1), 0, 0, 0, 0);
				btnMoveHelp.label.fontSize = (int)(Screen.height * 11 / 480.0f);
			}
			else
			{
				GUI.Label(new Rect(133*screenDX, 53*screenDY, 37*screenDX, 18*screenDY), charHp.ToString());
			}
			
			GUI.Label(new Rect(133*screenDX, 32*screenDY, 37*screenDX, 18*screenDY), CharSet[num]._level.ToString());
		}
		else
		{
			for ( int i = 0; i < 20; ++i)
			{
				Graphics.DrawTexture(new Rect((23+10*i)*screenDX, 86*screenDY, 9*screenDX, 27*screenDY), txCharHPoint, new Rect(2.0f/3.0f,0,1/6.0f,1), 0, 0, 0, 0);
			}
			for ( int i = 0; i < CharSet[num]._hp[24]; ++i)
			{
				Graphics.DrawTexture(new Rect((23+10*i)*screenDX, 86*screenDY, 9*screenDX, 27*screenDY), txCharHPoint, new Rect(0,0,1/6.0f,1), 0, 0, 0, 0);
			}
		}
		
		// Stat panels stack 88 px apart in the order they appear. A stat that is zero at level 25
		// takes no panel and does not push later panels down.
		int statCount = 0;

		if ( CharSet[num]._combotime[24] != 0)
		{
			Graphics.DrawTexture(new Rect(9*screenDX, 152*screenDY, 230*screenDX, 76*screenDY), txCharStatBg,new Rect(0,2/3.0f,1,1/3.0f), 0, 0, 0, 0);
			GUI.Label(new Rect(15*screenDX, 160*screenDY, 118*screenDX, 23*screenDY), strCharStat[1]);
			
			for ( int i = 0; i < CharSet[num]._combotime[24]; ++i)
			{
				Graphics.DrawTexture(new Rect((20 + i*21)*screenDX, 189*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(0,2/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
			}
			
			if ( CharSet[num]._have || nSelectedCharForTutor == num)
			{
				for ( int i = 0; i < CharSet[num]._combotime[CharSet[num]._level-1]; ++i )
				{
					Graphics.DrawTexture(new Rect((20 + i*21)*screenDX, 189*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(1/3.0f,2/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
				}
				
				// For levels below 25, pips between this level's value and the next level's are
				// drawn in the third cell as a preview. For example, combo time 2 at level 3 and 4
				// at level 4 previews pips 2 and 3.
				if ( CharSet[num]._level < 25 && CharSet[num]._combotime[CharSet[num]._level-1] != CharSet[num]._combotime[CharSet[num]._level] )
				{
					for ( int i = 0; i < CharSet[num]._combotime[CharSet[num]._level]-CharSet[num]._combotime[CharSet[num]._level-1]; ++i )
					{
						Graphics.DrawTexture(new Rect((20 + (i+CharSet[num]._combotime[CharSet[num]._level-1])*21)*screenDX, 189*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(2/3.0f,2/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
					}
				}
			}
			
			if ( GUI.Button(new Rect(190*screenDX, 141*screenDY, 79*screenDX, 65*screenDY), "") )
			{
				// Any stat's help button opens the help scene with page 4.
				gameManager.instance._openPageHelp = 4;	//character
				Application.LoadLevel("SC_HelpPage");
			}
			
			statCount += 1;
		}
		if ( CharSet[num]._combobonus[24] != 0)
		{
			Graphics.DrawTexture(new Rect(9*screenDX, (152+statCount*88)*screenDY, 230*screenDX, 76*screenDY), txCharStatBg,new Rect(0,2/3.0f,1,1/3.0f), 0, 0, 0, 0);
			GUI.Label(new Rect(15*screenDX, (160+statCount*88)*screenDY, 118*screenDX, 23*screenDY), strCharStat[2]);
			
			for ( int i = 0; i < CharSet[num]._combobonus[24]; ++i)
			{
				Graphics.DrawTexture(new Rect((20 + i*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(0,2/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
			}
			
			if ( CharSet[num]._have || nSelectedCharForTutor == num)
			{
				for ( int i = 0; i < CharSet[num]._combobonus[CharSet[num]._level-1]; ++i )
				{
					Graphics.DrawTexture(new Rect((20 + i*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(1/3.0f,2/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
				}
				
				if ( CharSet[num]._level < 25 && CharSet[num]._combobonus[CharSet[num]._level-1] != CharSet[num]._combobonus[CharSet[num]._level] )
				{
					for ( int i = 0; i < CharSet[num]._combobonus[CharSet[num]._level]-CharSet[num]._combobonus[CharSet[num]._level-1]; ++i )
					{
						Graphics.DrawTexture(new Rect((20 + (i+CharSet[num]._combobonus[CharSet[num]._level-1])*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(2/3.0f,2/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
					}
				}
			}
			
			if ( GUI.Button(new Rect(190*screenDX, (141+statCount*88)*screenDY, 79*screenDX, 65*screenDY), "") )
			{
				gameManager.instance._openPageHelp = 4;	//character
				Application.LoadLevel("SC_HelpPage");
			}
			
			statCount += 1;
		}
		
		if ( CharSet[num]._burntime[24] != 0)
		{
			Graphics.DrawTexture(new Rect(9*screenDX, (152+statCount*88)*screenDY, 230*screenDX, 76*screenDY), txCharStatBg,new Rect(0,1/3.0f,1,1/3.0f), 0, 0, 0, 0);
			GUI.Label(new Rect(15*screenDX, (160+statCount*88)*screenDY, 118*screenDX, 23*screenDY), strCharStat[3]);
			
			for ( int i = 0; i < CharSet[num]._burntime[24]; ++i)
			{
				Graphics.DrawTexture(new Rect((20 + i*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(0,1/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
			}
			
			if ( CharSet[num]._have || nSelectedCharForTutor == num)
			{
				for ( int i = 0; i < CharSet[num]._burntime[CharSet[num]._level-1]; ++i )
				{
					Graphics.DrawTexture(new Rect((20 + i*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(1/3.0f,1/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
				}
				
				if ( CharSet[num]._level < 25 && CharSet[num]._burntime[CharSet[num]._level-1] != CharSet[num]._burntime[CharSet[num]._level] )
				{
					for ( int i = 0; i < CharSet[num]._burntime[CharSet[num]._level]-CharSet[num]._burntime[CharSet[num]._level-1]; ++i )
					{
						Graphics.DrawTexture(new Rect((20 + (i+CharSet[num]._burntime[CharSet[num]._level-1])*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(2/3.0f,1/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
					}
				}
			}
			
			if ( GUI.Button(new Rect(190*screenDX, (141+statCount*88)*screenDY, 79*screenDX, 65*screenDY), "") )
			{
				gameManager.instance._openPageHelp = 4;	//character
				Application.LoadLevel("SC_HelpPage");
			}
			
			statCount += 1;
		}
		if ( CharSet[num]._bombcount[24] != 0)
		{
			Graphics.DrawTexture(new Rect(9*screenDX, (152+statCount*88)*screenDY, 230*screenDX, 76*screenDY), txCharStatBg,new Rect(0,1/3.0f,1,1/3.0f), 0, 0, 0, 0);
			GUI.Label(new Rect(15*screenDX, (160+statCount*88)*screenDY, 118*screenDX, 23*screenDY), strCharStat[4]);
			
			for ( int i = 0; i < CharSet[num]._bombcount[24]; ++i)
			{
				Graphics.DrawTexture(new Rect((20 + i*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(0,1/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
			}
			
			if ( CharSet[num]._have || nSelectedCharForTutor == num)
			{	
				for ( int i = 0; i < CharSet[num]._bombcount[CharSet[num]._level-1]; ++i )
				{
					Graphics.DrawTexture(new Rect((20 + i*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(1/3.0f,1/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
				}
				
				if ( CharSet[num]._level < 25 && CharSet[num]._bombcount[CharSet[num]._level-1] != CharSet[num]._bombcount[CharSet[num]._level] )
				{
					for ( int i = 0; i < CharSet[num]._bombcount[CharSet[num]._level]-CharSet[num]._bombcount[CharSet[num]._level-1]; ++i )
					{
						Graphics.DrawTexture(new Rect((20 + (i+CharSet[num]._bombcount[CharSet[num]._level-1])*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(2/3.0f,1/3.0f,1/3.0f,1/3.0f), 0, 0, 0, 0);
					}
				}
			}
			
			if ( GUI.Button(new Rect(190*screenDX, (141+statCount*88)*screenDY, 79*screenDX, 65*screenDY), "") )
			{
				gameManager.instance._openPageHelp = 4;	//character
				Application.LoadLevel("SC_HelpPage");
			}
			
			statCount += 1;
		}
		
		if ( CharSet[num]._exp[24] != 0)
		{
			Graphics.DrawTexture(new Rect(9*screenDX, (152+statCount*88)*screenDY, 230*screenDX, 76*screenDY), txCharStatBg,new Rect(0,0,1,1/3.0f), 0, 0, 0, 0);
			GUI.Label(new Rect(15*screenDX, (160+statCount*88)*screenDY, 118*screenDX, 23*screenDY), strCharStat[5]);
			
			for ( int i = 0; i < CharSet[num]._exp[24]; ++i)
			{
				Graphics.DrawTexture(new Rect((20 + i*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(0,0,1/3.0f,1/3.0f), 0, 0, 0, 0);
			}
			
			if ( CharSet[num]._have || nSelectedCharForTutor == num)
			{	
				for ( int i = 0; i < CharSet[num]._exp[CharSet[num]._level-1]; ++i )
				{
					Graphics.DrawTexture(new Rect((20 + i*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(1/3.0f,0,1/3.0f,1/3.0f), 0, 0, 0, 0);
				}
				
				if ( CharSet[num]._level < 25 && CharSet[num]._exp[CharSet[num]._level-1] != CharSet[num]._exp[CharSet[num]._level] )
				{
					for ( int i = 0; i < CharSet[num]._exp[CharSet[num]._level]-CharSet[num]._exp[CharSet[num]._level-1]; ++i )
					{
						Graphics.DrawTexture(new Rect((20 + (i+CharSet[num]._exp[CharSet[num]._level-1])*21)*screenDX, (189+statCount*88)*screenDY, 20*screenDX, 29*screenDY), txCharStatPoint, new Rect(2/3.0f,0,1/3.0f,1/3.0f), 0, 0, 0, 0);
					}
				}
			}
			
			if ( GUI.Button(new Rect(190*screenDX, (141+statCount*88)*screenDY, 79*screenDX, 65*screenDY), "") )
			{
				gameManager.instance._openPageHelp = 4;	//character
				Application.LoadLevel("SC_HelpPage");
			}
		}
	}
	
	/// <summary>
	/// Character buy or upgrade popup. The cost is the target level in units, paid in dew (shop
	/// entry 10), in jewels, or in dew with jewels making up the rest. It sends
	/// ConnBuyUpgradeCharacter or opens shortfall notice 1.
	/// </summary>
	void DoWindowBuyCharacter(int windowID)
	{
		Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY,562*screenDX, 414*screenDY),txPopUpBg);
		Graphics.DrawTexture(new Rect(146*screenDX, 113*screenDY,397*screenDX, 219*screenDY),txPopInsideItem);
		
		// Types other than "1" to "4" fall back to the first character's icon.
		int charType = 0;
		switch( gameManager.instance._selectedCharacterForBuy._type )
		{
		case "1" : charType = 0;break;
		case "2" : charType = 1;break;
		case "3" : charType = 2;break;
		case "4" : charType = 3;break;
		default : break;
		}
		
		Vector2 charIndex = CharSet[charType]._uv[gameManager.instance._selectedCharacterForBuy._level-1];
		Graphics.DrawTexture(new Rect(26*screenDX,22*screenDY,70*screenDX,70*screenDY), txCharIconSet[charType], new Rect(charIndex.x,charIndex.y,0.2f,0.2f), 0, 0, 0, 0);

		textEquip.label.normal.textColor = new Color(1,1,1,1);
		textEquip.label.fontSize = (int)(Screen.height * 22 / 480.0f);
		GUI.skin = textEquip;
		
		if ( bWhichBuynUpgrade )	// Which is Buy or Upgrade
			GUI.Label(new Rect(164*screenDX,14*screenDY,370*screenDX,60*screenDY), "Lv." + gameManager.instance._selectedCharacterForBuy._level.ToString() + " " + strTitle[1]);
		else
			GUI.Label(new Rect(164*screenDX,14*screenDY,370*screenDX,60*screenDY), strTitle[5]);
		textEquip.label.fontSize = (int)(Screen.height * 18 / 480.0f);
		
		// Dew at least equal to the level allows a choice between dew and jewels, no dew forces
		// jewels, and partial dew offers jewels or dew plus jewels.
		if ( gameManager.instance._MyShopItem[10]._cntItem > gameManager.instance._selectedCharacterForBuy._level-1 )
		{
			if ( !togSelectedTicket )
			{
				Graphics.DrawTexture(new Rect(16*screenDX, 113*screenDY, 130*screenDX, 219*screenDY),txPopInsideChoice2);
				
				GUI.skin = btnChoice;
				if (GUI.Button (new Rect(23*screenDX, 153*screenDY, 101*screenDX, 72*screenDY), "")){
					togSelectedTicket = true;
				}
				
				Graphics.DrawTexture(new Rect(37*screenDX,153*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0,0.75f,0.33333334f,0.25f), 0, 0, 0, 0);
				
				GUI.skin = btnChoice;
				GUI.Box (new Rect(23*screenDX, 233*screenDY, 101*screenDX, 72*screenDY), "");
				
				Graphics.DrawTexture(new Rect(37*screenDX,233*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
				
				
				GUI.skin = textEquip;
				if ( bWhichBuynUpgrade )
					GUI.Label(new Rect(140*screenDX,130*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[4], gameManager.instance._selectedCharacterForBuy._level.ToString(), strMoney[0]));
				else
					GUI.Label(new Rect(140*screenDX,130*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[3], gameManager.instance._selectedCharacterForBuy._level.ToString(), strMoney[0]));
			}
			else
			{
				Graphics.DrawTexture(new Rect(16*screenDX, 113*screenDY, 130*screenDX, 219*screenDY),txPopInsideChoice1);
				
				GUI.skin = btnChoice;
				GUI.Box (new Rect(23*screenDX, 153*screenDY, 101*screenDX, 72*screenDY), "");
				
				Graphics.DrawTexture(new Rect(37*screenDX,153*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0,0.75f,0.33333334f,0.25f), 0, 0, 0, 0);
				
				GUI.skin = btnChoice;
				if (GUI.Button (new Rect(23*screenDX, 233*screenDY, 101*screenDX, 72*screenDY), "")){
					togSelectedTicket = false;
				}
				
				Graphics.DrawTexture(new Rect(37*screenDX,233*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
				
				GUI.skin = textEquip;
				if ( bWhichBuynUpgrade )
					GUI.Label(new Rect(140*screenDX,130*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[4], gameManager.instance._selectedCharacterForBuy._level.ToString(), strMoney[4]));
				else
					GUI.Label(new Rect(140*screenDX,130*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[3], gameManager.instance._selectedCharacterForBuy._level.ToString(), strMoney[4]));
			}
		}
		else if ( gameManager.instance._MyShopItem[10]._cntItem == 0 )
		{
			Graphics.DrawTexture(new Rect(16*screenDX, 113*screenDY, 130*screenDX, 219*screenDY),txPopInsideChoice2);
			
			togSelectedTicket = false;
			
			GUI.skin = btnChoice;
			GUI.Label (new Rect(23*screenDX, 153*screenDY, 101*screenDX, 72*screenDY), "");
			
			Graphics.DrawTexture(new Rect(37*screenDX,153*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0,0.75f,0.33333334f,0.25f), 0, 0, 0, 0);
			
			GUI.skin = btnChoice;
			GUI.Box (new Rect(23*screenDX, 233*screenDY, 101*screenDX, 72*screenDY), "");
			
			Graphics.DrawTexture(new Rect(37*screenDX,233*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
			
			GUI.skin = textEquip;
			if ( bWhichBuynUpgrade )
				GUI.Label(new Rect(140*screenDX,130*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[4], gameManager.instance._selectedCharacterForBuy._level.ToString(), strMoney[0]));
			else
				GUI.Label(new Rect(140*screenDX,130*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[3], gameManager.instance._selectedCharacterForBuy._level.ToString(), strMoney[0]));
		}
		else
		{
			if ( !togSelectedTicket )
			{
				Graphics.DrawTexture(new Rect(16*screenDX, 113*screenDY, 130*screenDX, 219*screenDY),txPopInsideChoice2);
				
				GUI.skin = btnChoice;
				if (GUI.Button (new Rect(23*screenDX, 153*screenDY, 101*screenDX, 72*screenDY), "")){
					togSelectedTicket = true;
				}
				
				Graphics.DrawTexture(new Rect(37*screenDX,153*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0,0.75f,0.33333334f,0.25f), 0, 0, 0, 0);
				
				GUI.skin = btnChoice;
				GUI.Box (new Rect(23*screenDX, 233*screenDY, 101*screenDX, 72*screenDY), "");
				
				Graphics.DrawTexture(new Rect(37*screenDX,233*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
				
				GUI.skin = textEquip;
				if ( bWhichBuynUpgrade )
					GUI.Label(new Rect(140*screenDX,130*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[4],gameManager.instance._selectedCharacterForBuy._level.ToString() ,strMoney[0]));
				else
					GUI.Label(new Rect(140*screenDX,130*screenDY,360*screenDX,120*screenDY), string.Format(strBuy[3],gameManager.instance._selectedCharacterForBuy._level.ToString() ,strMoney[0]));
			}
			else
			{
				Graphics.DrawTexture(new Rect(16*screenDX, 113*screenDY, 130*screenDX, 219*screenDY),txPopInsideChoice1);
				
				GUI.skin = btnChoice;
				GUI.Box (new Rect(23*screenDX, 153*screenDY, 101*screenDX, 72*screenDY), "");
				
				Graphics.DrawTexture(new Rect(37*screenDX,153*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0,0.75f,0.33333334f,0.25f), 0, 0, 0, 0);
				
				GUI.skin = btnChoice;
				if (GUI.Button (new Rect(23*screenDX, 233*screenDY, 101*screenDX, 72*screenDY), "")){
					togSelectedTicket = false;
				}
				
				Graphics.DrawTexture(new Rect(37*screenDX,233*screenDY,70*screenDX,70*screenDY), txItems, new Rect(0,0.5f,0.33333334f,0.25f), 0, 0, 0, 0);
				
				// The jewel share when dew is short. For example, upgrading to level 5 with 3 dew
				// needs 2 jewels.
				int remainCnt = gameManager.instance._selectedCharacterForBuy._level-gameManager.instance._MyShopItem[10]._cntItem;
				
				GUI.skin = textEquip;
				if ( bWhichBuynUpgrade)
					GUI.Label(new Rect(140*screenDX,130*screenDY,360*screenDX,130*screenDY), string.Format(strBuy[6], gameManager.instance._MyShopItem[10]._cntItem.ToString(), strMoney[4], 
															remainCnt.ToString(), strMoney[0]) );
				else
					GUI.Label(new Rect(140*screenDX,130*screenDY,360*screenDX,130*screenDY), string.Format(strBuy[5], gameManager.instance._MyShopItem[10]._cntItem.ToString(), strMoney[4], 
															remainCnt.ToString(), strMoney[0]) );
				
				Graphics.DrawTexture(new Rect(254*screenDX,275*screenDY,116*screenDX,42*screenDY), txCharBuyMoneyDewPlusJewel);
			}
		}
		
		int cntDew = gameManager.instance._MyShopItem[10]._cntItem;
		
		int num = cntDew%10;
		int shiftx = 0;

		if ( cntDew == 0 )
			GUI.DrawTextureWithTexCoords(new Rect(106*screenDX, 154*screenDY, 15*screenDX, 20*screenDY), txNumberItem,new Rect(0,0,1/12.0f,1));
		
		while(cntDew != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((106 - shiftx*13)*screenDX, 154*screenDY, 15*screenDX, 20*screenDY), txNumberItem,new Rect((float)num/12.0f,0,1/12.0f,1));
			cntDew /= 10;
			num = cntDew%10;
			shiftx += 1;
		}
		
		textEquip.label.normal.textColor = new Color(1,0.93333334f,0,1);
		
		GUI.skin = btnNormal;
		if (GUI.Button(new Rect(77*screenDX,335*screenDY,148*screenDX,60*screenDY), strBtn[4]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			togSelectedTicket = true;
			bCharBuynUpgrade = false;
			
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
		
		GUI.skin = btnNormal;
		if (GUI.Button(new Rect(327*screenDX,335*screenDY,148*screenDX,60*screenDY), strBtn[0]))
		{
			Script_SoundManager.Instance.Effect_CompFruits();
			
			// The upper option pays fully in dew when it covers the level. Otherwise it needs
			// jewels for the remainder and records both amounts in _selectedBuyWithJewelnDew as
			// [jewels, dew].
			if ( togSelectedTicket )
			{
				if ( gameManager.instance._MyShopItem[10]._cntItem > gameManager.instance._selectedCharacterForBuy._level-1)
				{
					gameManager.instance._selectedBuyWithJewelnDew[1] = gameManager.instance._selectedCharacterForBuy._level;
					gameManager.instance._selectedBuyWithJewelnDew[0] = 0;
					
					gameManager.instance._selectedBuyMoneyType = "Dew";
				}
				else
				{
					int remainCntBlue = gameManager.instance._selectedCharacterForBuy._level - gameManager.instance._MyShopItem[10]._cntItem;
					if (gameManager.instance._MyJewelCnt >= remainCntBlue)
					{
						gameManager.instance._selectedBuyWithJewelnDew[0] = remainCntBlue;
						gameManager.instance._selectedBuyWithJewelnDew[1] = gameManager.instance._MyShopItem[10]._cntItem;
					}
					else
					{
						ntypeLack = 1;	// is not sufficient blue
						bLackPopup = true;
						bCharBuynUpgrade = false;
						return;
					}
				}
				
				ConnectServer.Instance.ConnBuyUpgradeCharacter();
				rectBuyOk = new Rect(787*screenDX, 65*screenDY, 170*screenDX, 170*screenDY);
				bEquipEff = true;
			}
			else
			{	// Buy or Upgrade, when is not sufficient Dews
				// The lower option pays the full level in jewels, or opens shortfall notice 1.
				if (gameManager.instance._MyJewelCnt >= gameManager.instance._selectedCharacterForBuy._level)
				{
					gameManager.instance._selectedBuyWithJewelnDew[0] = gameManager.instance._selectedCharacterForBuy._level;
					gameManager.instance._selectedBuyWithJewelnDew[1] = 0;
					
					gameManager.instance._selectedBuyMoneyType = "Jewel"; // 1 is type blue
					ConnectServer.Instance.ConnBuyUpgradeCharacter();
					rectBuyOk = new Rect(787*screenDX, 65*screenDY, 170*screenDX, 170*screenDY);
					bEquipEff = true;
				}
				else
				{
					ntypeLack = 1;	// is not sufficient blue
					bLackPopup = true;
					bCharBuynUpgrade = false;
					return;
				}
			}
			
			togSelectedTicket = true;
			bCharBuynUpgrade = false;
			
			nothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
	}
	
	private int CalculateCurrentHP(int num)
	{
		return gameManager.instance._MyHaveCharacter[num]._currentHP;
	}
	
	/// <summary>
	/// Records a finished purchase or upgrade of CharSet index num at level lv. It refreshes HP and
	/// sprite, updates the current character when it matches, and resets the purchase selection
	/// fields.
	/// </summary>
	public void CompleteBuyOrUpgradeCharacter(int num, int lv)
	{
		CharSet[num]._have = true;
		bSelectCharExp[num] = false;
		gameManager.instance._MyHaveCharacter[num]._have = true;
		CharSet[num]._level = lv;
		gameManager.instance._MyHaveCharacter[num]._level = lv;
		gameManager.instance._MyHaveCharacter[num]._currentHP = CharSet[num]._hp[lv-1];
		gameManager.instance._MyHaveCharacter[num]._uvChar = CharSet[num]._uv[lv-1];
		
		if ( gameManager.instance._MyCurrentChar._using )
		{
			// Types are decimal strings: num 2 matches "3" here and "103" below. In the second
			// case the "101"-series entry loses ownership and the current character is marked
			// unused.
			if ( "" + (num + 1) == gameManager.instance._MyCurrentChar._type)
			{
				gameManager.instance._MyCurrentChar._level = lv;
				gameManager.instance._MyCurrentChar._currentHP = CharSet[num]._hp[lv-1];
				gameManager.instance._MyCurrentChar._uvChar = CharSet[num]._uv[lv-1];
			}
		}
		
		if ( gameManager.instance._MyCurrentChar._using )
		{
			if ( "" + (num + 101) == gameManager.instance._MyCurrentChar._type)
			{
				gameManager.instance._MyHaveCharacter[num+4]._have = false;
				gameManager.instance._MyCurrentChar._using = false;
			}
		}
		
		indexOKChar = num;
		bOKForBuyChar = true;
		Script_SoundManager.Instance.Effect_RenewRecord();
		
		gameManager.instance._selectedBuyWithJewelnDew[0] = 0;
		gameManager.instance._selectedBuyWithJewelnDew[1] = 0;
		gameManager.instance._selectedBuyMoneyType = "";
		
		gameManager.instance._selectedCharacterForBuy._type = "";
		gameManager.instance._selectedCharacterForBuy._level = 1;
		gameManager.instance._selectedCharacterForBuy._have = false;
		gameManager.instance._selectedCharacterForBuy._using = false;
	}
	
	/// <summary>
	/// Closes every popup, clears the item selection and lowers the dimmed background.
	/// </summary>
	public void PopOffFailedConnect()
	{
		bPopHelloHave = false;
		bPopHelloBuy = false;
		bPopupOn = false;
		bBuyPopUp = false;
		bBuyConfirm = false;
		bLackPopup = false;
		bCharBuynUpgrade = false;
		for( int i = 0; i < 13; ++i ) bSelItem[i] = false;
		
		nothingBg.bBg = false;
		gameManager.instance._nowOnPopup = false;
	}
	
	/// <summary>
	/// Steps back one level: the purchase confirmation returns to the item popup, any other popup
	/// closes everything, and with nothing open it loads the game-select scene for previous status
	/// 7 or 41, or the main menu otherwise.
	/// </summary>
	public void PopupOffOrBack()
	{
		if ( bPopHelloHave || bPopHelloBuy || bPopupOn || bBuyPopUp || bBuyConfirm || bLackPopup || bCharBuynUpgrade || nothingBg.bBg )
		{
			if ( bBuyConfirm)
			{
				bBuyConfirm = false;
				bBuyPopUp = true;
			}
			else
				PopOffFailedConnect();
		}
		else
		{
			int nOldScene = gameManager.instance.GetStatusOldScene();
			
			if (nOldScene == 7){
				Application.LoadLevel("SC_GameSelect");
			}
			else if (nOldScene == 41){
				Application.LoadLevel("SC_GameSelect");
			}
			else
				Application.LoadLevel("SC_MainMenu");
		}
	}
}
