/*
 * Shows a modal popup saying one of three resources is lacking. PopUpLackApple, PopupLackCoin and
 * PopupLackJewel set the index to 0, 1 or 2, and that index picks the title, message and icon.
 * Start computes the scale factors, loads the textures and the localized strings from
 * locale-specific XML, and sets the fonts. It then disables the component, so OnGUI stays idle
 * until a Popup method re-enables it, raises bPop, shows the NothingBg backdrop and sets the
 * shared gameManager popup flag. DoWindowLackApple draws the panel and handles the two buttons,
 * and each button clears those flags again.
 */
using UnityEngine;
using System.Xml;

public class Script_MsgLackApple : MonoBehaviour
{
	private	float screenDX;
	private	float screenDY;
	
	// 텍스쳐
	private Texture txPopBg;
	private Texture txPopUpInside;
	private Texture txItems;

	//폰트
	public GUISkin btnNormal;
	public GUISkin textTitle;
	public GUIStyle skinNothing ;
	
	// Msg 윈도우
	private Rect rectPop;
	private bool bPop;
	private string[] strBtn = new string[3];
	
	private Script_NothingBG NothingBg;
	
	private string[] strLackApple = new string[3];
	private string[] strLackMsg = new string[4];

	/// <summary>
	/// Every Popup method sets this index together with bPop, and OnGUI draws only while bPop is
	/// true, so the initial -1 is never used as an array index while drawing.
	/// </summary>
	private int indexWhich = -1;
	
	private void Destroy(){Resources.UnloadUnusedAssets();}
	
	private void Start () 
	{
		// 해상도 처리
		screenDX = (float) Screen.width / 960f;
		// This is derived from Screen.width, so it equals screenDX (width*2/1920 = width/960) and
		// both axes scale by width; e.g. a 1920-wide screen gives 2 for both.
		screenDY = (((float) Screen.width)*2f) / 1920f;
	    
	
		// The panel is 562x414 at (203,173) in 960-wide units. Because DoWindowLackApple wraps its
		// drawing in BeginGroup(rectPop), every rect drawn there is relative to this corner.
		rectPop 	= new Rect(203 * screenDX, 173 * screenDY, 562 * screenDX, 414 * screenDY);
		
		// 메시지창
		txPopBg 	= (Texture) Resources.Load("Shopmenu/PopupBG");
		txPopUpInside = (Texture)Resources.Load("Popup_Pause/PopupBG_Text");
		txItems	= (Texture) Resources.Load("Items/Items");
		
		NothingBg 	= GetComponent<Script_NothingBG>();
		
		//XML 파일을 로딩 
		LoadXmlMsgLack();
		LoadXmlLackButton();
		
		textTitle.label.font = gameManager.instance.m_localFont;
		btnNormal.label.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		
		// Font sizes scale with screen height against a 480 baseline; e.g. at height 960 the title
		// is 60 and the buttons are 32.
		textTitle.label.fontSize = (int)(Screen.height * 30.0f / 480.0f);				
		btnNormal.label.fontSize = (int)(Screen.height * 16.0f / 480.0f);	
		btnNormal.button.fontSize = (int)(Screen.height * 16.0f / 480.0f);
		
		// OnGUI is not called on a disabled behaviour, so nothing is drawn until a Popup method
		// sets enabled back to true.
		this.enabled = false; // Start단계이기 때문에 enable 값을 false로 해준다.
	}
	
	
	void OnGUI(){
		
		if( bPop ){
			
			GUI.depth = 2;
			
			// 배경 화면
			Rect GUIWindow	= new Rect(0,0,Screen.width,Screen.height);
			// A full-screen window with id 2 and the skinNothing style hosts the panel, and its
			// contents come from DoWindowLackApple on each GUI pass.
			GUIWindow = GUI.Window(2,GUIWindow,DoWindowLackApple,"",skinNothing);
			
			GUI.depth = 6;
		}
	} 
	

	// 사과  부족할때 메시지 보내기
	public void PopUpLackApple()
	{
		indexWhich = 0;
		
		bPop = true;
		NothingBg.bBg = true;

		gameManager.instance._nowOnPopup = true;
		
		this.enabled = true;
	}
	
	// 코인 na  부족할때 메시지 보내기
	public void PopupLackCoin()
	{
		indexWhich = 1;
		
		bPop = true;
		NothingBg.bBg = true;

		gameManager.instance._nowOnPopup = true;
		
		this.enabled = true;
	}
	
	// 보석 na  부족할때 메시지 보내기
	public void PopupLackJewel()
	{
		indexWhich = 2;
		
		bPop = true;
		NothingBg.bBg = true;

		gameManager.instance._nowOnPopup = true;
		
		this.enabled = true;

	}
	
	
	void DoWindowLackApple(int windowID){
		
		GUI.BeginGroup(rectPop);
		
		Graphics.DrawTexture(new Rect(0*screenDX ,   			0*screenDY,	   562*screenDX  , 414*screenDY), txPopBg);
		
		Graphics.DrawTexture(new Rect(17*screenDX ,   			 113*screenDY,	   526*screenDX  , 219*screenDY), txPopUpInside);
		
		
		
		
		
		//////////////////////////
		GUI.skin = textTitle;
		GUI.Label(new Rect(164 *screenDX, 26 *screenDY,370*screenDX ,60*screenDY),strLackApple[indexWhich]);
		
		
		// Each icon is a one-third-wide, quarter-tall cell of the items atlas at v=0.5. Index 0
		// takes the right column, 1 the middle column, and anything else the left column.
		if(indexWhich == 0)
			Graphics.DrawTexture(new Rect(26 *screenDX, 22 *screenDY,70*screenDX ,66*screenDY),  txItems ,new Rect(0.666666666666667f,0.5f,0.333333333333333f,0.25f) ,0,0,0,0);
		else if(indexWhich == 1)
			Graphics.DrawTexture(new Rect(26 *screenDX, 22 *screenDY,70*screenDX ,66*screenDY),  txItems ,new Rect(0.333333333333333f,0.5f,0.333333333333333f,0.25f) ,0,0,0,0);
		else
			Graphics.DrawTexture(new Rect(26 *screenDX, 22 *screenDY,70*screenDX ,66*screenDY),  txItems ,new Rect(0f,0.5f,0.333333333333333f,0.25f) ,0,0,0,0);
		
		GUI.skin = btnNormal;

		GUI.Label(new Rect(140 *screenDX, 195 *screenDY,320*screenDX ,45*screenDY),strLackMsg[indexWhich]);
			
		// The left button shows strBtn[1]. It resets Time.timeScale to 1 and, when the scene
		// status is 17, tells the PopChallenge object to recount. It then clears the backdrop and
		// popup flags and disables the component.
		if(GUI.Button(new Rect(77*screenDX , 335 *screenDY, 148* screenDX,60*screenDY),strBtn[1])){
			
			Time.timeScale = 1.0f;
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			if( gameManager.instance.GetStatusScene() == 17 )
			{
				GameObject.Find("PopChallenge").GetComponent<Script_PopupChallenge>().ReCountBuyAppleORCancel();
			}
			
			NothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
			
			bPop = false;
			
			this.enabled = false;
		}
		
		// The right button shows strBtn[0]. It maps the index in reverse for SetBuyMoneyForLack
		// (0→2, 1→1, 2→0), and unlike the left button it leaves Time.timeScale as it is.
		if(GUI.Button(new Rect(327*screenDX , 335 *screenDY, 148* screenDX,60*screenDY),strBtn[0])){

			Script_SoundManager.Instance.Effect_MenuBtn();
						
			NothingBg.bBg = false;
			gameManager.instance._nowOnPopup = false;
			
			if(indexWhich == 0)
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().SetBuyMoneyForLack(2);
			else if(indexWhich == 1)
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().SetBuyMoneyForLack(1);
			else
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().SetBuyMoneyForLack(0);
			
			bPop =  		false;
			
			this.enabled = false;
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// This clears bPop and the shared flags but leaves the component enabled, so OnGUI keeps
	/// running and simply draws nothing.
	/// </summary>
	public void PopupOFF(){
		
		bPop = false;
		NothingBg.bBg = false;
		
		gameManager.instance._nowOnPopup = false;
		
	}
	
	/// <summary>
	/// XML 파일명 : PopXML
	/// </summary>
	void LoadXmlMsgLack() 
	{ 
		//파일명 가져오기
		string path = string.Format("StreamingAssets/PopXML_{0}", gameManager.instance.GetLocale());
		
		// The asset is loaded through Resources from "StreamingAssets/PopXML_<locale>", and its
		// text is trimmed before parsing.
		TextAsset textAsset = (TextAsset)Resources.Load(path); 
		XmlDocument xmlDoc = new XmlDocument(); 
		
		xmlDoc.LoadXml(textAsset.text.Trim());
	    
		foreach(XmlNode node in xmlDoc.SelectNodes("Pops/MsgLack/title"))
		{
			// The id attribute picks the slot, so title ids must be 0–2 and msg ids 0–3 or the
			// assignment throws. A duplicate id overwrites the earlier one, so the last node wins.
			int index = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strLackApple[index] = node.InnerText;
			
		}
		
		foreach(XmlNode node in xmlDoc.SelectNodes("Pops/MsgLack/msg"))
		{
			int index = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strLackMsg[index] = node.InnerText;
			
		}
	}
	
	
	/// <summary>
	/// XML 파일명 : ButtonXML
	/// </summary>
	void LoadXmlLackButton() 
	{ 
		//파일명 가져오기
		string path = string.Format("StreamingAssets/Button_{0}", gameManager.instance.GetLocale());
		
		TextAsset textAsset = (TextAsset)Resources.Load(path); 
		XmlDocument xmlDoc = new XmlDocument(); 
		
		xmlDoc.LoadXml(textAsset.text.Trim());
			    
		foreach(XmlNode node in xmlDoc.SelectNodes("Buttons/MsgLack/button"))
		{
			// Button ids must lie in 0–2, the size of strBtn.
			int index = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strBtn[index] = node.InnerText;
			
		}
	}
	
}
