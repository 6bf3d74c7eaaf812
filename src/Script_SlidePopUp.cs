/*
 * Shows a slide-down notice banner at the top of the screen for mission rewards, coins, jelly,
 * gifts and related events. SetSlidePopup enables the component, loads textures, places the banner
 * just above the screen and, for mission types, grants the reward of the first mission in
 * gameManager's completed list. Update then steps it through four states: slide in, hold, slide
 * out, finish. OnGUI draws it each frame through SlidePopWindow. For mission banners,
 * FinishPopupSlide removes the shown mission and restarts the cycle while more remain, so one call
 * can chain several banners.
 */
using UnityEngine;
using System.Xml;

public class Script_SlidePopUp : MonoBehaviour {
	/// <summary>
	/// Both scale factors derive from screen width over a 960-wide layout, so all positions and
	/// sizes below are in 960-unit coordinates.
	/// </summary>
	private float screenDX;
	private float screenDY;
	
	private Texture txSlideBg;	// 팝업 베이스 배경
	private Texture txItemSet;
	private Texture txNum;
	private Texture txIcon;

	public GUIStyle styleContents;
	public GUIStyle styleTitle;
	/// <summary>
	/// Seconds spent in the hold state; reset when the hold ends.
	/// </summary>
	private float fSlideTime = 0.0f;
	
	// 팝업 창.
	private Rect rectSlide;			
	private bool bSlideOn = false;	// 팝업창 On/Off
	private int statusSlide = 0;	// 팝업창 상태 (0 - in / 1 - 유지 / 2 - out / 3 - 끝)
	/// <summary>
	/// Set by SetSlidePopup. Mission calls (1 or 2) replace it with the mission number minus 1000,
	/// and chained missions keep that value.
	/// </summary>
	private int typePop = -1;		// 업적/미션/선물/코인/스피드/약속 팝업
	private string[] strMsg = new string[5];	// 팝업 본문
	private string[] strTitle = new string[6];	// 팝업 타이틀
	
	void Awake(){
		screenDX = Screen.width / 960.0f;
		// 2*width/1920 equals width/960, so vertical scaling also follows width; on a 1920-wide
		// screen both factors are 2.
		screenDY = 2 * Screen.width / 1920.0f;
		LoadXmlSlideMsg();
		// Disabled so Update and OnGUI do not run until SetSlidePopup enables the component.
		enabled = false;
	}

	void Destroy(){
		// Frees loaded assets that nothing references any more, such as textures replaced by
		// LoadBgTexture.
		Resources.UnloadUnusedAssets();
	}

	//////////////////////////////////////////////////////////////////////////////////////
	// Update
	//////////////////////////////////////////////////////////////////////////////////////
	void Update() {
		if (bSlideOn) {
			switch (statusSlide) {
			case 0:
				// Speed is 284*screenDY per second, so the 142-unit banner slides in within about
				// half a second. Once y reaches -10 it snaps to 0, so a large frame step cannot
				// overshoot.
				if (rectSlide.y < -10) {
					rectSlide.y = rectSlide.y + (142 * screenDY * (2 * Time.deltaTime));
				} else {
					rectSlide.y = 0;
					statusSlide++;
				}
				break;
			case 1:
				fSlideTime += Time.deltaTime;
				// The banner stays fully shown for three seconds before sliding out.
				if (fSlideTime > 3.0f) {
					statusSlide++;
					fSlideTime = 0.0f;
				}
				break;
			case 2:
				// Stops once the banner is fully above the screen; that position is also the start
				// point if FinishPopupSlide chains another mission.
				if (rectSlide.y > -142 * screenDY) {
					rectSlide.y = rectSlide.y - (142 * screenDY * (2 * Time.deltaTime));
				} else {
					statusSlide++;
				}
				break;
			case 3:
				// Runs every frame while the state stays 3. Each branch of FinishPopupSlide that
				// changes bSlideOn, enabled or statusSlide ends these calls.
				FinishPopupSlide(typePop);
				break;
			default:
				break;
			}
		}
	}

	void OnGUI() {
		if (bSlideOn) {
			// Window id 2 identifies this window to IMGUI; SlidePopWindow draws its contents in
			// window-local coordinates.
			GUI.Window(2, rectSlide, SlidePopWindow, string.Empty, styleContents);
		}
	}

	//////////////////////////////////////////////////////////////////////////////////////
	// Slide Pop up (Mission)
	//////////////////////////////////////////////////////////////////////////////////////
	// 팝업 background
	void SlidePopWindow(int windowID) {
		// Drawing the background first keeps it behind the title, text and icons drawn below.
		Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, 716*screenDX, 142*screenDY), txSlideBg);
		
		// 업적/미션 보상 팝업
		if (typePop == 1 || typePop == 2) {
			if (typePop == 1) {
				GUI.Label(new Rect(144*screenDX, 10*screenDY, 240*screenDX, 50*screenDY), strTitle[1], styleTitle);
			} else {
				GUI.Label(new Rect(144*screenDX, 10*screenDY, 240*screenDX, 50*screenDY), strTitle[0], styleTitle);
			}
			
			// The mission branch always shows the head of the completed list, which is the entry
			// whose reward SetSlidePopup or FinishPopupSlide just granted.
			if (gameManager.instance._completedMissionAfterGame.Count > 0) {
				GUI.Label(new Rect(165*screenDX, 45*screenDY, 370*screenDX, 50*screenDY), gameManager.instance._completedMissionAfterGame[0]._descript, styleContents);
				
				Vector2 vec = Vector2.zero;
				vec = SetRecieveIcon(gameManager.instance._completedMissionAfterGame[0]._rewardType);
				// The item atlas is read as 5 columns by 4 rows of 0.2 by 0.25 UV cells, and vec
				// from SetRecieveIcon is a cell's corner.
				Graphics.DrawTexture(new Rect(575*screenDX, 68*screenDY, 34*screenDX, 31*screenDY), txItemSet, new Rect(vec.x, vec.y, 0.2f, 0.25f), 0,0,0,0);
	
					
				int cntReward = gameManager.instance._completedMissionAfterGame[0]._cntReward;
				// Digits are drawn right to left, with the ones digit at x 629 and each higher
				// digit 14 units further left. Each digit d picks cell d of a 12-cell strip (u =
				// d/12). For 205: 5 at 629, 0 at 615, 2 at 601. A reward of 0 draws no digits.
				int cntRew_Unit = cntReward % 10;
				int i = 0;
				
				while (cntReward != 0) {
					GUI.DrawTextureWithTexCoords(new Rect((629 - (14*i))*screenDX, 77*screenDY, 14*screenDX, 19*screenDY), txNum, new Rect(cntRew_Unit/12.0f, 0, 1.0f/12, 1));	
					cntReward = cntReward / 10;
					cntRew_Unit = cntReward % 10;
					i++;
				}
			}
		} else if (typePop == 3) {		// 코인
			GUI.Label(new Rect(144*screenDX, 10*screenDY, 240*screenDX, 50*screenDY), strTitle[5], styleTitle);
			
			Graphics.DrawTexture(new Rect(31*screenDX, 42*screenDY, 66*screenDX, 66*screenDY), txIcon);
			GUI.Label(new Rect(165*screenDX, 45*screenDY, 370*screenDX, 50*screenDY), strMsg[0], styleContents);
		} else if (typePop == 4) {		// 젤리
			GUI.Label(new Rect(144*screenDX, 10*screenDY, 240*screenDX, 50*screenDY), strTitle[4], styleTitle);

			Graphics.DrawTexture(new Rect(31*screenDX, 42*screenDY, 66*screenDX, 66*screenDY), txIcon);
			GUI.Label(new Rect(165*screenDX, 45*screenDY, 370*screenDX, 50*screenDY), strMsg[1], styleContents);
		} else if (typePop == 5) {
			GUI.Label(new Rect(144*screenDX, 10*screenDY, 240*screenDX, 50*screenDY), strTitle[3], styleTitle);
			
			// Types 5 to 7 share title 3 and a taller icon, and differ only in message index.
			Graphics.DrawTexture(new Rect(34*screenDX, 24*screenDY, 64*screenDX, 95*screenDY), txIcon);
			GUI.Label(new Rect(165*screenDX, 45*screenDY, 370*screenDX, 50*screenDY), strMsg[2], styleContents);
		} else if (typePop == 6) {
			GUI.Label(new Rect(144*screenDX, 10*screenDY, 240*screenDX, 50*screenDY), strTitle[3], styleTitle);
			
			Graphics.DrawTexture(new Rect(34*screenDX, 24*screenDY, 64*screenDX, 95*screenDY), txIcon);
			GUI.Label(new Rect(165*screenDX, 45*screenDY, 370*screenDX, 50*screenDY), strMsg[3], styleContents);
		} else if (typePop == 7) {
			GUI.Label(new Rect(144*screenDX, 10*screenDY, 240*screenDX, 50*screenDY), strTitle[3], styleTitle);
			
			Graphics.DrawTexture(new Rect(34*screenDX, 24*screenDY, 64*screenDX, 95*screenDY), txIcon);
			GUI.Label(new Rect(165*screenDX, 45*screenDY, 370*screenDX, 50*screenDY), strMsg[4], styleContents);
		} else if (typePop == 8) {		// 선물
			GUI.Label(new Rect(144*screenDX, 10*screenDY, 240*screenDX, 50*screenDY), strTitle[2], styleTitle);

			Graphics.DrawTexture(new Rect(31*screenDX, 42*screenDY, 66*screenDX, 66*screenDY), txIcon);
			// Gift banners reuse message 0, the same text as the coin banner, under title 2.
			GUI.Label(new Rect(165*screenDX, 45*screenDY, 370*screenDX, 50*screenDY), strMsg[0], styleContents);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////////////////
	// Slide Popup - Function
	//////////////////////////////////////////////////////////////////////////////////////
	// 팝업 설정
	public void SetSlidePopup(int ntype) {
		enabled = true;
		typePop = ntype;

		styleContents.font = gameManager.instance.m_localFont;
		styleTitle.font = gameManager.instance.m_localFont;

		// Font sizes scale with screen height against a 480-high layout. On a 960-high screen,
		// body text is 28 and the title is 40.
		styleContents.fontSize = (int)((Screen.height * 14f) / 480f);
		styleTitle.fontSize = (int)((Screen.height * 20f) / 480f);

		if (typePop == 1 || typePop == 2) {		// 미션 성공 - 1: 메인 / 2: 서브
			if (gameManager.instance._completedMissionAfterGame.Count > 0) {			// 완료된 업적/미션이 없을 경우 종료
				// Mission numbers are offset by 1000, so mission 1001 gives type 1 and 1002 gives
				// type 2, and this type picks both the reward rule and the background.
				int typePop_T = gameManager.instance._completedMissionAfterGame[0]._no - 1000;
				
				// The reward is applied as soon as the banner is set up, before it is shown.
				EarnCompletedMissionReward(typePop_T, gameManager.instance._completedMissionAfterGame[0]);	// 미션 보상 적용

				LoadBgTexture(typePop_T);
				typePop = typePop_T;
			} else {
				bSlideOn = false;
				enabled = false;
				return;
			}
		} else {
			LoadBgTexture(typePop);
		}

		txNum = (Texture)Resources.Load("Common/number_apple");
		txItemSet = (Texture)Resources.Load("DayTicket/DayEarnItemSet");

		// x 122 centres the 716-wide banner in 960 units, since (960 - 716) / 2 = 122. y equal to
		// minus its height starts it just above the screen.
		rectSlide = new Rect(122*screenDX, -(142*screenDY), 716*screenDX, 142*screenDY);
		bSlideOn = true;
		statusSlide = 0;
	}
	
	// 팝업 베이스 background 로드
	void LoadBgTexture(int ntype) {
		// Types 3 to 8 share the plain background and differ only in icon; types 1 and 2 need no
		// icon.
		switch (ntype) {
		case 1:
			txSlideBg = (Texture)Resources.Load("Achivement/Slide_SpecialMissionBg");
			break;
		case 2:
			txSlideBg = (Texture)Resources.Load("Achivement/Slide_NormalMissionBg");
			break;
		case 3:
			txSlideBg = (Texture)Resources.Load("Achivement/Slide_NormalBg");
			txIcon = (Texture)Resources.Load("Giftmenu/Icon_Gift");
			break;
		case 4:
			txSlideBg = (Texture)Resources.Load("Achivement/Slide_NormalBg");
			txIcon = (Texture)Resources.Load("Giftmenu/Icon_Gift");
			break;
		case 5:
			txSlideBg = (Texture)Resources.Load("Achivement/Slide_NormalBg");
			txIcon = (Texture)Resources.Load("Achivement/Slide_Icon");
			break;
		case 6:
			txSlideBg = (Texture)Resources.Load("Achivement/Slide_NormalBg");
			txIcon = (Texture)Resources.Load("Achivement/Slide_Icon");
			break;
		case 7:
			txSlideBg = (Texture)Resources.Load("Achivement/Slide_NormalBg");
			txIcon = (Texture)Resources.Load("Achivement/Slide_Icon");
			break;
		case 8:
			txSlideBg = (Texture)Resources.Load("Achivement/Slide_NormalBg");
			txIcon = (Texture)Resources.Load("Giftmenu/Icon_Gift");
			break;
		// An unknown type discards the head mission, if any, and turns the banner off, so an entry
		// with an unknown type is dropped rather than shown.
		default:
			if (gameManager.instance._completedMissionAfterGame.Count > 0) {
				gameManager.instance._completedMissionAfterGame.RemoveAt(0);
			}
			bSlideOn = false;
			
			enabled = false;
			break;
		}
	}
	
	// 팝업 슬라이드 종료
	void FinishPopupSlide(int ntype) {
		switch (ntype) {
		case 1:		// 연속 달성 체크
			// Removes the mission whose banner just finished, then promotes the next one: grants
			// its reward, loads its background and sets the state to 0 so Update slides it in from
			// where the last one left off.
			gameManager.instance._completedMissionAfterGame.RemoveAt(0);
			
			if (gameManager.instance._completedMissionAfterGame.Count > 0) {
				int typePop_T = gameManager.instance._completedMissionAfterGame[0]._no - 1000;
				EarnCompletedMissionReward(typePop_T, gameManager.instance._completedMissionAfterGame[0]);
				
				LoadBgTexture(typePop_T);
				statusSlide = 0;
			} else {
				bSlideOn = false;
				enabled = false;
			}
			break;
		case 2:		// 달성 체크 
			gameManager.instance._completedMissionAfterGame.RemoveAt(0);
			
			if (gameManager.instance._completedMissionAfterGame.Count > 0) {
				int typePop_T = gameManager.instance._completedMissionAfterGame[0]._no - 1000;
				EarnCompletedMissionReward(typePop_T, gameManager.instance._completedMissionAfterGame[0]);
				
				LoadBgTexture(typePop_T);
				statusSlide = 0;
			} else {
				bSlideOn = false;
				enabled = false;
			}
			break;
		case 3:		// 코인
			bSlideOn = false;
			enabled = false;
			break;
		case 4:		// 젤리
			// Does not change bSlideOn, enabled or statusSlide, so the state stays 3.
			break;
		default:
			bSlideOn = false;
			enabled = false;
			break;
		}
	}
	
	// 선물 아이콘
	Vector2 SetRecieveIcon(string sType) {
		Vector2 vec;
		switch(sType){
		// Values are UV offsets into the 5 by 4 atlas. Item_5 shares Item_4's cell and Item_7
		// shares Item_6's. Any unlisted reward type gets the cell at (0.2, 0.5).
		case "Ticket": 	vec = new Vector2(0, 0.25f);	break;
		case "Jewel": 	vec = new Vector2(0.4f, 0);		break;
		case "Coin":	vec = new Vector2(0.2f, 0);		break;
		case "Apple":	vec = new Vector2(0f, 0);	break;
		case "Item_2":	vec = new Vector2(0.6f, 0f);	break;
		case "Item_1":	vec = new Vector2(0.8f, 0f);	break;
		case "Item_3":	vec = new Vector2(0.2f, 0.25f);	break;
		case "Item_4":	vec = new Vector2(0.4f, 0.25f);	break;
		case "MyBuddy":	vec = new Vector2(0.6f, 0.25f);	break;
		case "Item_5":	vec = new Vector2(0.4f, 0.25f);	break;
		case "Item_6":	vec = new Vector2(0.6f, 0.50f);	break;
		case "Item_7":	vec = new Vector2(0.6f, 0.50f);	break;
		case "Item_8":	vec = new Vector2(0, 0.75f);		break;
		case "Item_9":	vec = new Vector2(0.2f, 0.75f);	break;
		case "Item_10":	vec = new Vector2(0.4f, 0.75f);	break;
		case "Dew":		vec = new Vector2(0.6f, 0.75f);	break;
		default: vec = new Vector2(0.2f, 0.5f);		break;
		}		

		return vec;
	}
	
	// 업적/미션 완료에 따른 보상
	void EarnCompletedMissionReward(int type, _InfoAchieve mission) {
		// Only type 1 grants anything here. Ticket, Jewel, Coin and Apple leave counts unchanged
		// in this method.
		if (type != 1) 	return;		// 미션
		
		switch (mission._rewardType) {
		case "Ticket":
			break;
		case "Jewel":	
			break;
		case "Coin":	
			break;
		case "Apple":	
			break;	
		case "Item_1":	
			// Shop item indices do not follow the item numbers: Item_1 maps to 1, Item_2 to 0,
			// Item_4 to 12 and MyBuddy to 4. Check the list order before adding a type.
			gameManager.instance._MyShopItem[1]._cntItem += mission._cntReward;
			break;	
		case "Item_2":	
			gameManager.instance._MyShopItem[0]._cntItem += mission._cntReward;
			break;	
		case "Item_3":	
			gameManager.instance._MyShopItem[2]._cntItem += mission._cntReward;
			break;	
		case "Item_4":	
			gameManager.instance._MyShopItem[12]._cntItem += mission._cntReward;
			break;	
		case "Item_5":	
			gameManager.instance._MyShopItem[3]._cntItem += mission._cntReward;				
			break;	
		case "Item_6":	
			gameManager.instance._MyShopItem[5]._cntItem += mission._cntReward;				
			break;	
		case "Item_7":	
			gameManager.instance._MyShopItem[6]._cntItem += mission._cntReward;				
			break;	
		case "Item_8":	
			gameManager.instance._MyShopItem[7]._cntItem += mission._cntReward;				
			break;			
		case "Item_9":	
			gameManager.instance._MyShopItem[8]._cntItem += mission._cntReward;				
			break;	
		case "Item_10":	
			gameManager.instance._MyShopItem[9]._cntItem += mission._cntReward;				
			break;	
		case "Dew":	
			gameManager.instance._MyShopItem[10]._cntItem += mission._cntReward;				
			break;
		case "MyBuddy" :
			gameManager.instance._MyShopItem[4]._cntItem += mission._cntReward;
			break;
		default:
			break;
		}
	}
	
	// 팝 업 xml 로드
	void LoadXmlSlideMsg() {
		// Resources.Load takes a path under a Resources folder, so the file is found in a
		// StreamingAssets subfolder there, with the locale code in its name.
		string strPlayerData = string.Format("StreamingAssets/PopXML_{0}", gameManager.instance.GetLocale());
		TextAsset txtAsset = (TextAsset)Resources.Load(strPlayerData);
		XmlDocument doc = new XmlDocument();
		// Trimming removes leading whitespace, which would otherwise make XmlDocument reject a
		// leading XML declaration.
		doc.LoadXml(txtAsset.text.Trim());
		
		foreach (XmlNode node in doc.SelectNodes("Pops/SlidePops/msg")) {
			// The id attribute is used directly as an array index. msg ids must be 0 to 4 and ui
			// ids 0 to 5, or the store throws; a non-numeric id makes ToInt16 throw.
			int index = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strMsg[index] = node.InnerText;
		}

		foreach (XmlNode node in doc.SelectNodes("Pops/SlidePops/ui")) {
			int index = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strTitle[index] = node.InnerText;
		}
	}
		
}
