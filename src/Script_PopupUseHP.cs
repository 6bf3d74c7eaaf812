/*
 * Draws an immediate-mode GUI popup for using one of two HP items, with a two-step purchase flow
 * when the player owns none of an item. Awake loads localized strings from three XML text
 * resources, caches the background component and disables itself. OnPopUseHPItem loads textures,
 * sets fonts and enables the component so OnGUI runs. OnGUI draws a window for each of bPopup,
 * bPopupBuy and bBuyConfirm that is set, and buttons inside each window flip those flags to move
 * from the item window to the quantity window to the confirm window. Global state on
 * gameManager.instance (_nowOnPopup, selected item fields) and nothingBG.bBg are set when the
 * popup opens and cleared by its close paths, while server requests go through
 * ConnectServer.Instance.
 */
using UnityEngine;
using System.Xml;

public class Script_PopupUseHP : MonoBehaviour
{
    /// <summary>
    /// Layout is authored for a 960-wide screen, and every rect multiplies its design coordinates
    /// by these factors.
    /// </summary>
    private float  screenDX;
    private float  screenDY;
    /// <summary>
    /// Component on this same GameObject, whose bBg flag is raised while the popup is open and
    /// lowered when it closes.
    /// </summary>
    private Script_NothingBG nothingBG;
    public GUIStyle 	stylePop;
    public GUISkin 	btnCancel;
    /// <summary>
    /// Index 0 and 1 match shop slots 8 and 9, so code picks the skin with nSelectedItem - 8.
    /// </summary>
    public GUISkin[] btnHPItem;
    public GUISkin btnMoveHelp;
    
    private Texture 	txPopBg;
    private Texture	txMsgBg;
    private Texture txNumber;
    private Texture txLock;
    
    private bool		bPopup;
    /// <summary>
    /// Index 0 holds the XML item with id 11 and index 1 the item with id 12, which are also the
    /// entries for shop slots 8 and 9.
    /// </summary>
    private string[] strItemTitle = new string[2];
    private string[] strItemMsg = new string[2];
    /// <summary>
    /// Filled by button id: index 2 labels the use button in the item window, index 0 the buy and
    /// OK buttons, index 1 the cancel button of the confirm window.
    /// </summary>
    private string[] strBtn = new string[3];
    /// <summary>
    /// At the end of each DoWindowPop pass at most one entry is true, because whichever is found
    /// selected clears the other.
    /// </summary>
    private bool[] 	bSelect = new bool[2];
    /// <summary>
    /// Stays -1 until a buy button stores 8 or 9; DoWindowBuy and DoWindowBuyOk index shop arrays
    /// with it, so they must only be shown after that.
    /// </summary>
    private int		nSelectedItem = -1;
   
    private bool		bBuyConfirm;
    private bool		bPopupBuy;
    public GUISkin btnPopMinus;
    public GUISkin btnPopPlus;
    public GUISkin btnNormal;
    
    private Texture txPopUpItemBg;
    private Texture txMoneyType;
    private Texture txPopUpOkBg;
    private Texture txPopInsideText;
    private Texture txMoneyPopBig;
    private Texture txItems;

	/// <summary>
	/// Kept between 1 and 99 by the minus and plus buttons, and carried over from one purchase to
	/// the next.
	/// </summary>
	private int		cntPopupBuy = 1;
    /// <summary>
    /// Filled by message id: 0 is the confirm title, 1 and 2 are item names, 3 is the confirm
    /// format string and 4 is the item window title.
    /// </summary>
    private string[] strBuyItem = new string[5];
    	
	private void Awake() {
   		screenDX = Screen.width / 960.0f;
		// Equals Screen.width / 960 as well, so vertical positions also scale with width; on a
		// 1920-wide screen both factors are 2.0.
		screenDY = 2.0f*Screen.width / 1920.0f;

   		// Xml 데이터를 배열에 저장
		LoadXmlCharHPItemDescription();
   		LoadXmlCharHPMsg();
   		LoadXmlCharHPButton();
   		
   		// Looked up before this.enabled is cleared so the open and close methods can use it right
   		// away.
   		nothingBG = this.GetComponent < Script_NothingBG > ();
   		
   		this.enabled = false;		//어웨이크에 있어야 에너블 플레이 실행됨.	
	}
	
	/// <summary>
	/// Releases loaded assets that are no longer referenced, such as the popup textures.
	/// </summary>
	private void Destroy() {
		Resources.UnloadUnusedAssets();
	}

	void OnGUI() {
		// 팝업창
		if (bPopup) {
			// The depth is set to 1 while the window is queued and restored to 6 afterward.
			GUI.depth = 1;
			Rect _rtPop = new Rect(284*screenDX,137*screenDY,405*screenDX,364*screenDY);
			_rtPop = GUI.Window(1, _rtPop, DoWindowPop, string.Empty, stylePop);
			GUI.depth = 6;
		}
		
		//구매 팝업창
		if (bPopupBuy) {
			GUI.depth = 1;
			Rect _rtPopBuy = new Rect(155*screenDX,203*screenDY,654*screenDX,397*screenDY);
			// This window and the confirm window both use ID 0; the buy button clears bPopupBuy
			// when it sets bBuyConfirm, so the button flow shows only one of them at a time.
			_rtPopBuy = GUI.Window (0, _rtPopBuy, DoWindowBuy, string.Empty, stylePop);
			GUI.depth = 6;
		}
		if (bBuyConfirm) {
			GUI.depth = 1;
			Rect _rtPopBuyOk = new Rect(203*screenDX,113*screenDY,562*screenDX,414*screenDY);
			_rtPopBuyOk = GUI.Window (0, _rtPopBuyOk, DoWindowBuyOk, string.Empty, stylePop);
			GUI.depth = 6;
		}
	}
	
	// 팝업 호출/종료
	public void OnPopUseHPItem()
	{
		// Only txPopBg is tested, so the four item window textures are loaded together on the
		// first open and reused after that.
		if (txPopBg == null) {
			txPopBg = (Texture) Resources.Load("Character/cha_buyitem_back");
			txMsgBg = (Texture) Resources.Load("Character/cha_buyitem_textbox");
			txNumber = (Texture) Resources.Load("Common/number_apple");
			txLock = (Texture) Resources.Load("Items/item_lock");
		}
		
		//팝업 안의 폰트 설정.
		stylePop.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;		
		// Font sizes are relative to a 480-pixel-high screen: on a 960-high screen 14 becomes 28
		// and 15 becomes 30.
		stylePop.fontSize = (int)(Screen.height*14.0f/480.0f);
		// Orange-red text, given as 0 to 1 components.
		stylePop.normal.textColor = new Color(255.0f/255.0f,63.0f/255.0f,18.0f/255.0f);
		btnNormal.button.fontSize = (int)(Screen.height*15.0f/480.0f);		
		
		bPopup = true;
		gameManager.instance._nowOnPopup = true;
		
  		nothingBG.bBg = true;
  		this.enabled = true;
	}
	public void OffPopUseHPItem()
	{
		bPopup = false;
		gameManager.instance._nowOnPopup = false;

		nothingBG.bBg = false;
		this.enabled = false;
	}

	 
	/// <summary>
	/// Coordinates are relative to the window rect set in OnGUI.
	/// </summary>
	void DoWindowPop(int windowID)
	{
		Graphics.DrawTexture(new Rect(0,17*screenDY,392*screenDX,347*screenDY), txPopBg);
		
  		GUI.skin = btnMoveHelp;
  		
		// Help button: sets the help page index to 5 and loads the help scene, which leaves this
		// scene.
		if(GUI.Button(new Rect(-12*screenDX,18*screenDY,79*screenDX,65*screenDY),string.Empty))
		{
			gameManager.instance._openPageHelp = 5;
			Application.LoadLevel("SC_HelpPage");
		}  		

		// Offsets every control up to EndGroup by (6, 22) design units inside the window.
		GUI.BeginGroup(new Rect(6*screenDX, 22*screenDY, 386*screenDX, 342*screenDY));
		
		// 타이틀 캡셔닝
		GUI.Label(new Rect(62*screenDX,37*screenDY,258*screenDX,50*screenDY),strBuyItem[4], stylePop);
		
		// 왼쪽 아이템 그리기
		GUI.skin = btnHPItem[0];
		// Left slot (shop item 8): locked below level 4; a toggle when at least one is owned;
		// otherwise a button that opens the buy window.
		if (gameManager.instance._MyLv < 4 ) {
			GUI.Box(new Rect(49*screenDX,114*screenDY,92*screenDX,114*screenDY),string.Empty);
  			Graphics.DrawTexture(new Rect(72*screenDX,136*screenDY,46*screenDX,52*screenDY),txLock);
		}
		else if (gameManager.instance._MyShopItem[8]._cntItem > 0) {
			bSelect[0] = GUI.Toggle(new Rect(49*screenDX,114*screenDY,92*screenDX,114*screenDY),bSelect[0],string.Empty);
		}
		else {
			if (GUI.Button(new Rect(49*screenDX,114*screenDY,92*screenDX,114*screenDY),string.Empty)) {
				Script_SoundManager.Instance.Effect_MenuBtn();
				
				nSelectedItem = 8;
				LoadTextureForBuyPop();
				// Hides the item window and shows the buy window, which OnGUI draws from the next
				// pass.
				bPopup = false;
				bPopupBuy = true;
			}
		}
		
		if (bSelect[0]) {
			bSelect[1] = false;
			DrawCaption(0);
		}
		
		// 오른쪽 아이템 그리기
		GUI.skin = btnHPItem[1];
		// Right slot (shop item 9) follows the same three cases but unlocks at level 6.
		if (gameManager.instance._MyLv < 6 ) {
			GUI.Box(new Rect(226*screenDX,114*screenDY,92*screenDX,114*screenDY),string.Empty);
  			Graphics.DrawTexture(new Rect(249*screenDX,136*screenDY,46*screenDX,52*screenDY),txLock);
		}
		else if (gameManager.instance._MyShopItem[9]._cntItem > 0) {
			bSelect[1] = GUI.Toggle(new Rect(226*screenDX,114*screenDY,92*screenDX,114*screenDY),bSelect[1],string.Empty);
		}
		else {
			if (GUI.Button(new Rect(226*screenDX,114*screenDY,92*screenDX,114*screenDY),string.Empty)) {
				Script_SoundManager.Instance.Effect_MenuBtn();
				
				nSelectedItem = 9;
				LoadTextureForBuyPop();
				bPopup = false;
				bPopupBuy = true;
			}
		}
		
		if (bSelect[1]) {
			bSelect[0] = false;
			DrawCaption(1);
		}
		
		// Drawn after both slots so the owned counts sit on top of the item boxes.
		CountItemOwnedHave();
		
		// 확인/선물하기 버튼
		GUI.skin = btnNormal;
		// Slot 0 is refused with message 4 when HP is already full, and slot 1 is refused with
		// message 5 while _remainHPTime is above zero. Otherwise the server item ID and the
		// current character's type are stored for ConnUseHPItemForCharacter to read.
		if (GUI.Button(new Rect(114*screenDX,240*screenDY,148*screenDX,60*screenDY),strBtn[2])) {
			if (bSelect[0] || bSelect[1]) {
				Script_SoundManager.Instance.Effect_MenuBtn();
				
				if (bSelect[0])
				{
					if (gameManager.instance._MyCurrentChar._currentHP == gameManager.instance._MyCurrentChar._fullHP)
						GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageUseHPItem(4);
					else
					{
						gameManager.instance._selectedEquipItem = "Item_9";
						gameManager.instance._selectedCharacterForBuy._type = gameManager.instance._MyCurrentChar._type;
						ConnectServer.Instance.ConnUseHPItemForCharacter();
					}
				}
				else if (bSelect[1])
				{
					if (gameManager.instance._MyCurrentChar._remainHPTime > 0.0f)
						GameObject.Find("Msg_NotChoice").GetComponent<Script_MsgNoChoise>().MessageUseHPItem(5);
					else
					{
						gameManager.instance._selectedEquipItem = "Item_10";
						gameManager.instance._selectedCharacterForBuy._type = gameManager.instance._MyCurrentChar._type;
						ConnectServer.Instance.ConnUseHPItemForCharacter();
					}
				}
			}
		}
		
		GUI.EndGroup();
		
		// 종료 버튼(X)
		GUI.skin = btnCancel;
		// Closing clears the selected item and character globals as well as the popup flags, then
		// disables the component so OnGUI stops.
		if (GUI.Button(new Rect(347*screenDX,0*screenDY,60*screenDX,60*screenDY),string.Empty)) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			gameManager.instance._selectedCharacterForBuy._type = string.Empty;
			gameManager.instance._selectedEquipItem = string.Empty;
			
     		gameManager.instance._nowOnPopup = false;
	  		nothingBG.bBg = false;
			
			bPopup = false;
			this.enabled = false;
		}	
	}
	/// <summary>
	/// Both cases draw the bubble over x 29 to 344. Case 1 starts at 344 with a negative width,
	/// which mirrors the texture horizontally.
	/// </summary>
	void DrawCaption(int nSel) {
		switch (nSel) {
		case 0:
			Graphics.DrawTexture(new Rect(29*screenDX,27*screenDY,315*screenDX,115*screenDY),txMsgBg);
			GUI.Label(new Rect(49*screenDX,36*screenDY,284*screenDX,52*screenDY),strItemMsg[nSel],stylePop);
			break;
		case 1:
			Graphics.DrawTexture(new Rect(344*screenDX,27*screenDY,-315*screenDX,115*screenDY),txMsgBg);
			GUI.Label(new Rect(49*screenDX,36*screenDY,284*screenDX,52*screenDY),strItemMsg[nSel],stylePop);
			break;
		}
	}
	/// <summary>
	/// Draws each count right to left from a 12-cell number strip, where digit d uses UV x = d/12
	/// with width 1/12. For example, 23 draws 3 at x 117 and then 2 at x 99. A count of 0 skips the
	/// loop, so the single 0 digit is drawn by the if before it.
	/// </summary>
	void CountItemOwnedHave() {
		int cnt = 0;
		int _number = 0;
		int idx = 0;
		
		cnt = gameManager.instance._MyShopItem[8]._cntItem;
		_number = cnt % 10;
		idx = 0;
		if (cnt == 0)
			Graphics.DrawTexture(new Rect((117-idx*18)*screenDX,119*screenDY,18*screenDX,23*screenDY),txNumber,
								new Rect((float)_number/12.0f,0.0f,1.0f/12.0f,1.0f),0,0,0,0);
		while (cnt != 0) {
			Graphics.DrawTexture(new Rect((117-idx*18)*screenDX,119*screenDY,18*screenDX,23*screenDY),txNumber,
								new Rect((float)_number/12.0f,0.0f,1.0f/12.0f,1.0f),0,0,0,0);
			cnt = cnt/10;
			_number = cnt % 10;
			idx++;
		}
		
		cnt = gameManager.instance._MyShopItem[9]._cntItem;
		_number = cnt % 10;
		idx = 0;
		if (cnt == 0)
			Graphics.DrawTexture(new Rect((294-idx*18)*screenDX,119*screenDY,18*screenDX,23*screenDY),txNumber,
								new Rect((float)_number/12.0f,0.0f,1.0f/12.0f,1.0f),0,0,0,0);
		while (cnt != 0) {
			Graphics.DrawTexture(new Rect((294-idx*18)*screenDX,119*screenDY,18*screenDX,23*screenDY),txNumber,
								new Rect((float)_number/12.0f,0.0f,1.0f/12.0f,1.0f),0,0,0,0);
			cnt = cnt/10;
			_number = cnt % 10;
			idx++;
		}
	}//CountItemOwnedHave
	
	/// <summary>
	/// Runs each time a buy button is pressed and loads the textures for both the buy and confirm
	/// windows.
	/// </summary>
	void LoadTextureForBuyPop() {
		txPopUpItemBg = (Texture) Resources.Load("Popup_Pause/PopupItemBG");
		txMoneyType = (Texture) Resources.Load("Shopmenu/MoneyIcon_small");
		txPopUpOkBg = (Texture) Resources.Load("Shopmenu/PopupBG");
		txPopInsideText = (Texture) Resources.Load("Popup_Pause/PopupBG_Text");
		txMoneyPopBig = (Texture) Resources.Load("Shopmenu/MoneyIcon");
		txItems = (Texture) Resources.Load("Items/Items");
	}//LoadTextureForBuyPop
	
	/// <summary>
	/// Reads the price and owned count for the selected slot, so nSelectedItem must be 8 or 9
	/// before this window is shown.
	/// </summary>
	void DoWindowBuy(int windowID) {
		int _buyPrice = gameManager.instance._MyShopItem[nSelectedItem]._nPrice;
		int _cntItem = gameManager.instance._MyShopItem[nSelectedItem]._cntItem;

  		Graphics.DrawTexture(new Rect(0*screenDX,23*screenDY,624*screenDX,367*screenDY), txPopUpItemBg);

		GUI.skin = btnHPItem[nSelectedItem-8];
		
		GUI.Box(new Rect(260*screenDX,62*screenDY,92*screenDX,114*screenDY),string.Empty);

		// Same right-to-left digit drawing as CountItemOwnedHave, anchored at x 328.
		int _number = _cntItem % 10;
		int cnt = _cntItem;
		int idx = 0;
		if (cnt == 0)		Graphics.DrawTexture(new Rect((328-idx*18)*screenDX,69*screenDY,18*screenDX,23*screenDY),txNumber,
											new Rect((float)_number/12.0f,0.0f,1.0f/12.0f,1.0f),0,0,0,0);
		while (cnt != 0) {
			Graphics.DrawTexture(new Rect((328-idx*18)*screenDX,69*screenDY,18*screenDX,23*screenDY),txNumber,
											new Rect((float)_number/12.0f,0.0f,1.0f/12.0f,1.0f),0,0,0,0);
			cnt = cnt/10;
			_number = cnt % 10;
			idx++;
		}		

		// 아이템 개수,
		stylePop.fontSize = (int)(Screen.height*14.0f/480.0f);
		// Text in this window is white, in place of the orange-red set on open.
		stylePop.normal.textColor = new Color(255.0f/255.0f,255.0f/255.0f,255.0f/255.0f);

		// x 2개
		GUI.Label(new Rect(285*screenDX,149*screenDY,44*screenDX,23*screenDY), "X" + cntPopupBuy.ToString(), stylePop);
		
		// 작은 동전
		Graphics.DrawTexture(new Rect(267*screenDX,186*screenDY,23*screenDX,20*screenDY),txMoneyType, new Rect(1.0f/3.0f,0.0f,1.0f/3.0f,1.0f),0,0,0,0);
		// 구매 가격 타이틀 + 가격
		GUI.Label(new Rect(290*screenDX,186*screenDY,60*screenDX,20*screenDY), (cntPopupBuy*_buyPrice).ToString(), stylePop);

		stylePop.fontSize = (int)(Screen.height*16.0f/480.0f);
		GUI.Label(new Rect(80*screenDX,233*screenDY,440*screenDX,30*screenDY), strItemTitle[nSelectedItem-8].ToString(), stylePop);

		// 설명 텍스트
		stylePop.fontSize = (int)(Screen.height*14.0f/480.0f);
		GUI.Label(new Rect(41*screenDX,253*screenDY,530*screenDX,70*screenDY), strItemMsg[nSelectedItem-8], stylePop);

		// 수량 변경 버튼
		GUI.skin = btnPopMinus;
		if (GUI.Button(new Rect(197*screenDX,80*screenDY,58*screenDX,84*screenDY),string.Empty)) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			cntPopupBuy--;
			// Clamps at 1, so the count never reaches zero here.
			if (cntPopupBuy < 1) cntPopupBuy = 1;
		}
		GUI.skin = btnPopPlus;
		if (GUI.Button(new Rect(360*screenDX,80*screenDY,58*screenDX,84*screenDY),string.Empty)) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			cntPopupBuy++;
			if (cntPopupBuy > 99) cntPopupBuy = 99;
		}
			
		GUI.skin = btnNormal;
		// Moves to the confirm window without buying anything yet.
		if (GUI.Button(new Rect(435*screenDX,106*screenDY,148*screenDX,60*screenDY),strBtn[0])) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			if(cntPopupBuy!=0)
			{
				bPopupBuy = false;
				bBuyConfirm = true;
			}
		}
  	
		// 종료 버튼(X)
		GUI.skin = btnCancel;
		if (GUI.Button(new Rect(580*screenDX,0*screenDY,63*screenDX,64*screenDY),string.Empty)) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			// Closes both windows and clears the shared flags.
			bPopupBuy = false;
			bPopup = false;			
   			nothingBG.bBg = false;
     		gameManager.instance._nowOnPopup = false;
		}
		
	}//DoWindowBuy
	
	void DoWindowBuyOk(int windowID) {
  		Graphics.DrawTexture(new Rect(0*screenDX,0*screenDY,562*screenDX,414*screenDY), txPopUpOkBg);
		Graphics.DrawTexture(new Rect(17*screenDX,113*screenDY,526*screenDX,219*screenDY), txPopInsideText);
   	
   		// 팝업을 호출한 메시지 출력.
   		stylePop.fontSize = (int)(Screen.height*30.0f/480.0f);
		GUI.Label(new Rect(164*screenDX,14*screenDY,370*screenDX,60*screenDY),strBuyItem[0], stylePop);

		int element = 0;
   		string strTextBuyGift;
   		stylePop.fontSize = (int)(Screen.height*15.0f/480.0f);
   		// Maps slot 8 to 1 and slot 9 to 2, used both as the strBuyItem name index and as the icon
   		// column.
   		element = nSelectedItem - 7;
		strTextBuyGift = strBuyItem[3];
   	
		int _price = gameManager.instance._MyShopItem[nSelectedItem]._nPrice * cntPopupBuy;
	
		// The icon UV is a 1/3 by 1/4 cell. Element 1 gives x = 1/3, element 2 gives x = 2/3, and
		// v = 3/4 is the top row in Unity's bottom-up UV space.
		float _x = element%3/3.0f;
		float _y = 3.0f/4.0f;
		
		Graphics.DrawTexture(new Rect(26*screenDX,22*screenDY,70*screenDX,66*screenDY), txItems,
								new Rect(_x,_y,1.0f/3.0f,1.0f/4.0f),0,0,0,0);

		// Middle third of the large coin strip.
		Graphics.DrawTexture(new Rect(54*screenDX,189*screenDY,60*screenDX,60*screenDY), txMoneyPopBig,
								new Rect(1.0f/3.0f,0.0f,1.0f/3.0f,1.0f),0,0,0,0);
		
   		// The format string in strBuyItem[3] receives the item name, count and total price as
   		// arguments 0, 1 and 2.
   		GUI.Label(new Rect(145*screenDX,145*screenDY,360*screenDX,120*screenDY),
   					string.Format(strTextBuyGift,strBuyItem[element],cntPopupBuy.ToString(),_price.ToString()), stylePop);

		GUI.skin = btnNormal;
		// Cancel closes every window and clears the shared flags.
		if (GUI.Button(new Rect(77*screenDX,335*screenDY,148*screenDX,60*screenDY),strBtn[1])) { 
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			bPopup = false;			
			bPopupBuy = false;
			bBuyConfirm = false;
   			nothingBG.bBg = false;
     		gameManager.instance._nowOnPopup = false;
		}
		
		if (GUI.Button(new Rect(327*screenDX,335*screenDY,148*screenDX,60*screenDY),strBtn[0])) { 
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			bBuyConfirm = false;
			// Confirm hides this window and passes the slot and count on to BuyItem.
			BuyItem(nSelectedItem,2,cntPopupBuy);
		}
		
	}//DoWindowBuyOk
	
	/// <summary>
	/// Maps the shop slot to a server item ID, which only slots 8 and 9 reach from this class. It
	/// also stores the count and sends a coin purchase when gold covers the total. Example: price
	/// 50 times 3 needs at least 150 gold, otherwise the lack-of-coin popup opens.
	/// </summary>
	void BuyItem(int typeitem, int money, int cnt) {
		if (cnt == 0)	return;
		
		gameManager.instance._selectedBuyItemCount = cnt;
		int _price = gameManager.instance._MyShopItem[typeitem]._nPrice * cnt;

		switch (typeitem) {
		case 0: gameManager.instance._selectedBuyItemID = "Item_2";			break; 
		case 1: gameManager.instance._selectedBuyItemID = "Item_1";			break; 
		case 2: gameManager.instance._selectedBuyItemID = "Item_3";			break; 
		case 3: gameManager.instance._selectedBuyItemID = "Item_5";			break; 
		case 4: gameManager.instance._selectedBuyItemID = "MyBuddy";			break; 
		case 5: gameManager.instance._selectedBuyItemID = "Item_6";			break; 
		case 8: gameManager.instance._selectedBuyItemID = "Item_9";			break; 
		case 9: gameManager.instance._selectedBuyItemID = "Item_10";		break; 
		default: gameManager.instance._selectedBuyItemID = string.Empty;	break; 
		}
		
		if (gameManager.instance._MyGoldCnt >= _price) {
			gameManager.instance._selectedBuyMoneyType = "Coin";
			ConnectServer.Instance.ConnItemBuy();
		}
		else GameObject.Find("PopMsg_lackApple").GetComponent<Script_MsgLackApple>().PopupLackCoin();
		
		// The sound plays whether or not the purchase request was sent.
		Script_SoundManager.Instance.Effect_CompFruits();

		gameManager.instance._nowOnPopup = false;
   		nothingBG.bBg = false;

	}//BuyItem
	
// Xml 데이터를 배열에 저장 ----------------------------------------------
	void LoadXmlCharHPItemDescription() {
		// The resource name ends with the current locale, so each language needs its own XML file
		// under Resources.
		string path = string.Format("StreamingAssets/ItemDescriptXML_{0}",gameManager.instance.GetLocale());
		TextAsset ta = (TextAsset)Resources.Load(path);
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml (ta.text.Trim ());
		foreach (XmlNode nodePage in xmlDoc.SelectNodes("Items/item")) {
			// Only ids 11 and 12 are kept; other items are ignored. A non-numeric id makes
			// Convert.ToInt16 throw.
			int _id = System.Convert.ToInt16(nodePage.Attributes.GetNamedItem("id").Value);
			if (_id == 11) {					//nHPItem
				strItemTitle[0] = nodePage.SelectSingleNode("title").InnerText;
				strItemMsg[0] = nodePage.SelectSingleNode("description").InnerText;
			}
			else if (_id == 12) {				//uHPItem
				strItemTitle[1] = nodePage.SelectSingleNode("title").InnerText;
				strItemMsg[1] = nodePage.SelectSingleNode("description").InnerText;
			}
		}
   }//LoadXmlCharHPItemDescription
   
	void LoadXmlCharHPMsg() {
        string path = string.Format("StreamingAssets/PopXML_{0}",gameManager.instance.GetLocale());			
		TextAsset ta = (TextAsset)Resources.Load(path);
		
   		XmlDocument xmlDoc = new XmlDocument();
   		xmlDoc.LoadXml (ta.text.Trim ());
   		// Each message id is used directly as an index into strBuyItem, so only ids 0 to 4 fit.
   		foreach (XmlNode nodePage in xmlDoc.SelectNodes("Pops/CharHPs/msg")) {
   			int _id = System.Convert.ToInt16(nodePage.Attributes.GetNamedItem("id").Value);
   			strBuyItem[_id] = nodePage.InnerText;
   		}
   }//LoadXmlCharHPMsg
    
	void LoadXmlCharHPButton() {
		string path = string.Format("StreamingAssets/Button_{0}",gameManager.instance.GetLocale());
		TextAsset ta = (TextAsset)Resources.Load(path);
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml (ta.text.Trim ());
		// Each button id is used directly as an index into strBtn, so only ids 0 to 2 fit.
		foreach (XmlNode nodePage in xmlDoc.SelectNodes("Buttons/MsgLack/button")) {
			int _id = System.Convert.ToInt16(nodePage.Attributes.GetNamedItem("id").Value);
			strBtn[_id] = nodePage.InnerText;
		}
	}
	
	/// <summary>
	/// Closes all three windows from outside this class. It leaves this.enabled unchanged, so OnGUI
	/// keeps running but draws nothing.
	/// </summary>
	public void PopupOFF() {
		bPopup = false;
		bPopupBuy = false;
		bBuyConfirm = false;
	    nothingBG.bBg = false;
    	gameManager.instance._nowOnPopup = false;
	}//PopupOFF
}
