/*
 * Shows a short on-screen message that fades out by itself. Awake loads the localized message and
 * item tables and sets the font before any caller uses them. Each public Message method sets the
 * box rect, chooses the text in strMsgSelect (and strMsgItem for item messages), raises bMsg and
 * its own mode flag, clears most of the other flags, resets fAlpha to 1, loads the background
 * texture and enables the component. DoWindow draws the background faded by fAlpha plus the labels
 * for the raised flags, lowering fAlpha on every call. Once fAlpha drops below zero it clears the
 * strings and flags and disables itself, and MessageOff hides the message at once.
 */
using UnityEngine;
using System.Xml;

public class Script_MsgNoChoise : MonoBehaviour
{
	private	float screenDX;
	private	float screenDY;
	
	public GUISkin skinText;
	
	private string strMsgSelect;
	private string strMsgItem;
	
	// 텍스쳐
	private Texture txMsg;
	
	// Msg 윈도우
	private bool bMsg;
	private bool bMsgLevel;			// 레벨 Open 알림
	private bool bMsgSelect;		// Next 선택 알림
	private bool bMsgNoSpecialMission;// 특정 미션만 스킵
	private bool bMsgUseHPItemForChar;
	private bool bMsgOpenInfo;		// 정보 저장
	private bool bMsgItemUnlock;
	private bool bMsgItemDescript;
	private Rect rectMsg;
	/// <summary>
	/// This holds the localized choice messages keyed by XML id. Slot 7 is used by MessageNoChice
	/// and MessageSoonOpen, and slot 0 is formatted with a level number.
	/// </summary>
	private string[] strMsg = new string[8];
	/// <summary>
	/// Item titles and descriptions are filled in document order, not by id, so index i is the i-th
	/// item node.
	/// </summary>
	private string[] strItem = new string[15];
	private string[] strItemDes = new string[15];
	private float fAlpha = 1.0f;

	/// <summary>
	/// rectItem holds two stacked 40-unit rows: the item title on top and the message below.
	/// </summary>
	private Rect[] rectItem = new Rect[2];
	
	private void Awake () 
	{
		// 해상도 처리
		screenDX = (float) Screen.width / 960f;
		// As with screenDX, this is width/960, so vertical positions also scale with screen width.
		screenDY = (((float) Screen.width)*2f) / 1920f;
		
		//XML 파일을 로딩 
		LoadXmlMsgChoice();
		LoadXmlItemDescription();
		
		skinText.label.font = gameManager.instance.m_localFont;
		// 255/255f is 1 for each channel, so the label text is white; every branch of DoWindow
		// sets this same colour again before drawing.
		skinText.label.normal.textColor = new Color(255/255f,255/255f,255/255f);
		
		this.enabled = false;
	}
	
	
	
	void OnGUI(){
		
	    if( bMsg ){
			// 배경 화면
			Rect GUIWindow = new Rect(0,0,Screen.width,Screen.height);
			// GUIStyle.none gives window id 4 no frame of its own, so only what DoWindow draws
			// appears.
			GUIWindow = GUI.Window(4,GUIWindow,DoWindow,"",GUIStyle.none);
		}

	}
	
	void DoWindow(int windowID){
		
		// fAlpha drops by deltaTime/4 on each call, which would take four seconds from 1 to below
		// 0 at one call per frame. OnGUI also runs for layout and input events, so the fade can
		// finish sooner.
		fAlpha -= Time.deltaTime / 4.0f;
		

		// The background is tinted mid-grey with fAlpha as its alpha, so it fades along with the
		// counter.
		Graphics.DrawTexture(rectMsg,  txMsg ,new Rect(0f,0f,1f,1f) ,0,0,0,0,new Color(0.5f,0.5f,0.5f,fAlpha));
		
		// The level, select, special-mission, HP-item and info modes all draw strMsgSelect over
		// the whole rectMsg. The two item modes split the box into the rectItem rows instead.
		if(bMsgLevel){
			
			skinText.label.normal.textColor = new Color(255/255f,255/255f,255/255f);
			
			GUI.skin = skinText;
			GUI.Label(new Rect(rectMsg.x  , rectMsg.y  ,rectMsg.width , rectMsg.height),strMsgSelect);
		}
		
		if(bMsgSelect){
			skinText.label.normal.textColor = new Color(255/255f,255/255f,255/255f);
			
			GUI.skin = skinText;
			GUI.Label(new Rect(rectMsg.x  , rectMsg.y  ,rectMsg.width , rectMsg.height),strMsgSelect);
		}
		
		if(bMsgNoSpecialMission || bMsgUseHPItemForChar)
		{
			skinText.label.normal.textColor = new Color(255/255f,255/255f,255/255f);
			
			GUI.skin = skinText;
			GUI.Label(new Rect(rectMsg.x  , rectMsg.y  ,rectMsg.width , rectMsg.height),strMsgSelect);
		}
		
		if(bMsgOpenInfo){
			skinText.label.normal.textColor = new Color(255/255f,255/255f,255/255f);
			
			GUI.skin = skinText;
			GUI.Label(new Rect(rectMsg.x  , rectMsg.y  ,rectMsg.width , rectMsg.height),strMsgSelect);
		}
		
		if(bMsgItemUnlock){			
			skinText.label.normal.textColor = new Color(255/255f,255/255f,255/255f);
			
			GUI.skin = skinText;
			GUI.Label(rectItem[0],strMsgItem);
			GUI.Label(rectItem[1],strMsgSelect);
		}
		
		if(bMsgItemDescript)
		{
			skinText.label.normal.textColor = new Color(255/255f,255/255f,255/255f);
			
			GUI.skin = skinText;
			GUI.Label(rectItem[0],strMsgItem);
			GUI.Label(rectItem[1],strMsgSelect);
		}
		
		// When alpha passes zero, everything resets, so the next Message call starts from a clean
		// state apart from the fields it sets itself.
		if(fAlpha < 0)
		{
			strMsgSelect =  string.Empty;
			strMsgItem = string.Empty;
			
			bMsg = false;
			bMsgLevel = false;
			bMsgSelect = false;
			bMsgOpenInfo = false;
			bMsgItemUnlock = false;
			bMsgItemDescript = false;
			bMsgNoSpecialMission = false;
			bMsgUseHPItemForChar = false;
			
			this.enabled = false;
		}

	}
	
	
	
	
	
	// 메시지
	public void MessageNoChice(int nRect){
		
		// nRect 0 places the box at x=186 and any other value at x=270; e.g. on a 1920-wide screen
		// that is 372 px versus 540 px.
		if(nRect == 0 )
			rectMsg = new Rect(186*screenDX , 332 * screenDY ,422 * screenDX , 40*screenDY);
		else
			rectMsg = new Rect(270*screenDX , 332 * screenDY ,422 * screenDX , 40*screenDY);
		
		strMsgSelect =strMsg[7];
		
		bMsgUseHPItemForChar = false;
		bMsgNoSpecialMission = false;
		bMsgOpenInfo = false;
		bMsgItemUnlock = false;
		bMsgItemDescript = false;
		
		
		bMsg = true;
		fAlpha = 1.0f;

		bMsgLevel = true;
		bMsgSelect = false;
		
		txMsg  = (Texture) Resources.Load("Popup_Pause/Msg_OpenLevelBg");
		
		this.enabled = true;
	}
	
	
	
	public void MessageOpenLevel(int nRect,int nLv){
		
		if(nRect == 0 )
			rectMsg = new Rect(186*screenDX , 332 * screenDY ,422 * screenDX , 40*screenDY);
		else
			rectMsg = new Rect(270*screenDX , 332 * screenDY ,422 * screenDX , 40*screenDY);
		
		// string.Format inserts the level number wherever strMsg[0] has a {0} placeholder.
		strMsgSelect = string.Format(strMsg[0],nLv.ToString());
		
		bMsg = true;
		fAlpha = 1.0f;
		
		bMsgUseHPItemForChar = false;
		bMsgNoSpecialMission = false;
		bMsgOpenInfo = false;
		bMsgItemUnlock = false;
		bMsgItemDescript = false;
		
		
		bMsgLevel = true;
		bMsgSelect = false;
			
		txMsg  = (Texture) Resources.Load("Popup_Pause/Msg_OpenLevelBg");
		
		
		this.enabled = true;
	}
	
	public void MessageItemOpenLevel(int itemType, int nLv){
		
		// The background rect spans both item rows: it starts at y=312 with height 80, covering
		// rows at 312 and 352 of height 40 each.
		rectMsg = new Rect(270*screenDX , 312 * screenDY ,422 * screenDX , 80*screenDY);
		
		rectItem[0] = new Rect(270 * screenDX, 312 * screenDY,422*screenDX, 40*screenDY);
		rectItem[1] = new Rect(270 * screenDX, 352 * screenDY, 422*screenDX, 40*screenDY);
		
		strMsgSelect = string.Format(strMsg[0],nLv.ToString());
		
		// itemType 1–7, 9 and 10 map to strItem[itemType-1]. Any other value, including 8 and 11,
		// leaves strMsgItem as it was, which is empty after a completed fade.
		switch(itemType)
		{
		case 1:			strMsgItem = strItem[0];		break;
		case 2:			strMsgItem = strItem[1];		break;
		case 3:			strMsgItem = strItem[2];		break;
		case 4:			strMsgItem = strItem[3];		break;
		case 5:			strMsgItem = strItem[4];		break;
		case 6:			strMsgItem = strItem[5];		break;
		case 7:			strMsgItem = strItem[6];		break;
		case 9:			strMsgItem = strItem[8];		break;
		case 10:			strMsgItem = strItem[9];		break;
		}
		
		bMsg = true;
		fAlpha = 1.0f;
		
		bMsgUseHPItemForChar = false;
		bMsgNoSpecialMission = false;
		bMsgOpenInfo = false;
		bMsgLevel = false;
		
		bMsgItemUnlock = true;
		bMsgItemDescript = false;
		
		bMsgSelect = false;
			
		txMsg  = (Texture) Resources.Load("Popup_Pause/Msg_OpenLevelBg");
		this.enabled = true;
	}
	
	public void MessageItemDescription(int itemType)
	{
		rectMsg = new Rect(270*screenDX , 312 * screenDY ,422 * screenDX , 80*screenDY);
		
		rectItem[0] = new Rect(270 * screenDX, 312 * screenDY,422*screenDX, 40*screenDY);
		rectItem[1] = new Rect(270 * screenDX, 352 * screenDY, 422*screenDX, 40*screenDY);
		
		switch(itemType)
		{
		// Only types 8 and 11 set text here; any other type keeps the previous strings.
		case 8:	strMsgItem = strItem[7];	strMsgSelect = strItemDes[7];	break;
		case 11:	strMsgItem = strItem[10];		strMsgSelect = strItemDes[10];	break;
		}
		
		bMsg = true;
		fAlpha = 1.0f;
		
		bMsgUseHPItemForChar = false;
		bMsgNoSpecialMission = false;
		bMsgOpenInfo = false;
		bMsgLevel = false;
		
		bMsgItemUnlock = false;
		bMsgItemDescript = true;
		
		bMsgSelect = false;
			
		txMsg  = (Texture) Resources.Load("Popup_Pause/Msg_OpenLevelBg");
		this.enabled = true;
		
		
	}
	
	// 캐릭터 타입 선택 불가
	public void MessageUseHPItem(int msg){
		
		
		rectMsg = new Rect(270*screenDX , 332 * screenDY ,422 * screenDX , 40*screenDY);
		// msg is used directly as an index, so it must be 0–7.
		strMsgSelect = strMsg[msg];
		
		bMsg = true;
		fAlpha = 1.0f;

		bMsgLevel = false;
		bMsgOpenInfo = false;
		bMsgItemUnlock = false;
		
		bMsgItemDescript = false;
		
		// Unlike the other methods, this one does not clear bMsgSelect.
		bMsgUseHPItemForChar = true;
		bMsgNoSpecialMission = false;
		
		txMsg  = (Texture) Resources.Load("Popup_Pause/Msg_OpenLevelBg");
		
		this.enabled = true;
	}
	
	// 코인부족
	public void MessageSelectitem(int nRect)
	{
		if(nRect == 0 )
			rectMsg = new Rect(186*screenDX , 332 * screenDY ,422 * screenDX , 40*screenDY);
		else
			rectMsg = new Rect(270*screenDX , 332 * screenDY ,422 * screenDX , 40*screenDY);
		
		strMsgSelect =strMsg[1];
		
		bMsg = true;
		fAlpha = 1.0f;

		bMsgSelect = true;

		bMsgLevel = false;
		bMsgOpenInfo = false;
		bMsgItemUnlock = false;
		
		bMsgItemDescript = false;
		bMsgUseHPItemForChar = false;
		bMsgNoSpecialMission = false;
		
		txMsg  = (Texture) Resources.Load("Popup_Pause/Msg_OpenLevelBg");
		
		this.enabled = true;
	}
	

	// 특정미션만 스킵 불가능
	public void MessageNoSpecialMission(int msg)
	{
		// Message 7 gets the single-row box (height 40 at y=332); any other index gets a taller
		// 75-unit box starting at y=315.
		if(msg == 7)
			rectMsg = new Rect(270*screenDX , 332 * screenDY ,422 * screenDX , 40*screenDY);
		else
			rectMsg = new Rect(270*screenDX , 315 * screenDY ,422 * screenDX , 75*screenDY);
		
		strMsgSelect = strMsg[msg];
		
		bMsg = true;
		fAlpha = 1.0f;

		bMsgSelect = false;
		bMsgOpenInfo = false;
		bMsgLevel = false;
		bMsgItemUnlock = false;
		bMsgItemDescript = false;
		
		bMsgUseHPItemForChar = false;
		bMsgNoSpecialMission = true;
		
		txMsg  = (Texture) Resources.Load("Popup_Pause/Msg_OpenLevelBg");
		
		this.enabled = true;
	}
		
		
		
		// 정보 저장
		public void MessageOpenInfomation(int msg){
		
		
		rectMsg = new Rect(270*screenDX , 332 * screenDY ,422 * screenDX , 40*screenDY);
		strMsgSelect = strMsg[msg];
		
		bMsg = true;
		fAlpha = 1.0f;
		
		bMsgSelect = false;
		
		bMsgOpenInfo = true;
		
		bMsgLevel = false;
		bMsgItemUnlock = false;
		
		bMsgItemDescript = false;
		bMsgUseHPItemForChar = false;
		bMsgNoSpecialMission = false;
		
		txMsg  = (Texture) Resources.Load("Popup_Pause/Msg_OpenLevelBg");
		
		this.enabled = true;
	}
	
	// 사용준비중
	public void MessageSoonOpen(){
		
		rectMsg = new Rect(186*screenDX , 332 * screenDY ,422 * screenDX , 40*screenDY);
		
		
		strMsgSelect = strMsg[7];
		
		bMsg = true;
		fAlpha = 1.0f;
		
		bMsgUseHPItemForChar = false;
		bMsgNoSpecialMission = false;
		bMsgOpenInfo = false;
		bMsgItemUnlock = false;
		bMsgItemDescript = false;
		
		bMsgLevel = true;
		bMsgSelect = false;
		
		txMsg  = (Texture) Resources.Load("Popup_Pause/Msg_OpenLevelBg");
		
		this.enabled = true;
	}
	
	/// <summary>
	/// 메시지 끄기
	/// </summary>
	public void MessageOff()
	{
		// The strings and fAlpha are left as they are; the next Message call sets its own text and
		// resets fAlpha to 1.
		bMsg = false;
		
		bMsgSelect = false;
		
		bMsgOpenInfo = false;
		
		bMsgLevel = false;
		bMsgItemUnlock = false;
		
		bMsgItemDescript = false;
		bMsgUseHPItemForChar = false;
		bMsgNoSpecialMission = false;
		this.enabled = false;
	}

	void LoadXmlMsgChoice() 
	{ 
		//파일명 가져오기
		string path = string.Format("StreamingAssets/PopXML_{0}", gameManager.instance.GetLocale());
		
		TextAsset textAsset = (TextAsset)Resources.Load(path); 
		XmlDocument xmlDoc = new XmlDocument(); 
		
		xmlDoc.LoadXml(textAsset.text.Trim());
	    
		foreach(XmlNode node in xmlDoc.SelectNodes("Pops/MsgChoice/msg"))
		{
			int index = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strMsg[index] = node.InnerText;
			
		}

		

	}

	void LoadXmlItemDescription()
	{
		//파일명 가져오기
		string path = string.Format("StreamingAssets/ItemDescriptXML_{0}", gameManager.instance.GetLocale());
		
		TextAsset textAsset = (TextAsset)Resources.Load(path); 
		XmlDocument xmlDoc = new XmlDocument(); 
		
		xmlDoc.LoadXml(textAsset.text.Trim());
	    
		int i = 0;
		// At most 15 item nodes fit the arrays, and each item node is expected to have both a
		// title and a description child.
		foreach(XmlNode node in xmlDoc.SelectNodes("Items/item"))
		{
			strItem[i]		= node.SelectSingleNode("title").InnerText;
			strItemDes[i]	= node.SelectSingleNode("description").InnerText;
			i++;
			
		}
	}

}
