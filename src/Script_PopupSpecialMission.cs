/*
 * Shows the special mission of the current level from
 * gameManager.instance._nowLevelSpecialMission: title, level, description, reward icon and count,
 * and a completed stamp. Awake sets scale and fonts, loads localized message and button strings,
 * and disables the component until PopSpecialMission enables it. PopSpecialMission closes the
 * popup if the description is empty. Otherwise it loads textures, raises bPopup, _nowOnPopup and
 * nothingBG.bBg, and sets _IsNewLevelSpecialMission. The cancel button in WindowPopSMission lowers
 * these flags and may open the slide popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

public class Script_PopupSpecialMission : MonoBehaviour
{
	private float screenDX;					// x 해상도 조절
	private float screenDY;					// y 해상도 조절
	
	private Texture txPopupBg;				// popup 화면
	private Texture txItemSet;				// 아이템 셋
	private Texture txComplete;				// 완료표시
	
	public GUISkin btnCancel;				// 돌아가기 및 확인 버튼
	public GUIStyle styleText;				// label style
	public GUISkin btnNormal;				// 일반 버튼
	private bool bPopup;					// popup on/off
		
	private Script_NothingBG nothingBG;
	
	/// <summary>
	/// Filled by XML id, so ids must lie in 0..3.
	/// </summary>
	private string[] strBtn = new string[4];
	/// <summary>
	/// Indexed by XML id 0..9; index 9 is the title, index 0 a level format string and index 1 the
	/// reward label.
	/// </summary>
	private string[] strMsg = new string[10];
		
	/// <summary>
	/// Declared but not read.
	/// </summary>
	private static Dictionary<string, int> dicReward;
	
	
	void Awake()
	{
		screenDX = (float)Screen.width / 960f;
		screenDY = (2 * (float)Screen.width) / 1920f;
		
		// Color and size of this shared style are reset before each label group in
		// WindowPopSMission.
		styleText.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		btnNormal.button.fontSize = (int)(Screen.height * 15 / 480);
		
		// xml 로딩
		LoadXmlSpecialMsg();
		LoadXmlSpecialButton();
		
		nothingBG = GetComponent<Script_NothingBG>();
		enabled = false;
	}
	
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	void OnGUI()
	{
		if(bPopup == true)
		{
			Rect rectWindowFull = new Rect(164f * screenDX, 120f * screenDY,700f * screenDX,500f * screenDY);	
			// The returned rect is discarded, so the window stays at this fixed position.
			GUI.Window (2,rectWindowFull, WindowPopSMission, string.Empty, styleText);
		}
	}
	
	void WindowPopSMission(int windowID)
	{
		Graphics.DrawTexture(new Rect(1f * screenDX, 1f * screenDY, 620f * screenDX, 398f * screenDY), txPopupBg);
		
		// Yellow at size 20 for the title, size 13 for the level line, then white at size 16 for
		// the remaining labels.
		styleText.normal.textColor = new Color(249f/255f,253f/255f,8f/255f);
		styleText.fontSize = (int)(Screen.height * 20 / 480);
		GUI.Label(new Rect(172f * screenDX, 48f * screenDY, 320f * screenDX, 61f * screenDY),strMsg[9],styleText);
			
		styleText.fontSize = (int)(Screen.height * 13 / 480);
		// strMsg[0] is a format string whose {0} receives the player level.
		GUI.Label(new Rect(70f * screenDX, 126f * screenDY, 88f * screenDX,41f * screenDY),string.Format(strMsg[0], gameManager.instance._MyLv.ToString()),styleText);
		
		// The completed stamp appears only when _statusComplete is 2.
		if(gameManager.instance._nowLevelSpecialMission._statusComplete == 2)
			Graphics.DrawTexture(new Rect(469f * screenDX, 311f * screenDY, 85f * screenDX, 45f * screenDY), txComplete);
			
		styleText.normal.textColor = new Color(255f/255f,255f/255f,255f/255f);
		styleText.fontSize = (int)(Screen.height * 16 / 480);
		GUI.Label(new Rect(80f * screenDX,184f * screenDY,475f * screenDX,85f * screenDY),gameManager.instance._nowLevelSpecialMission._descript,styleText);
		
		// reward
		GUI.Label(new Rect(102f * screenDX,321f * screenDY,80f * screenDX, 35f * screenDY),strMsg[1],styleText);
		
		// An unmatched reward type keeps (0,0), the same cell as Apple.
		Vector2 vReward = Vector2.zero;
		//UV좌표
		switch(gameManager.instance._nowLevelSpecialMission._rewardType)
		{
			// Each case picks the corner of one cell in a 5 by 4 item sheet, such as Item_3 at
			// (1/5, 1/4); Item_4 and Item_5 share a cell, as do Item_6 and Item_7.
			case "Jewel":vReward.x = 2f/5f;vReward.y = 0f;break;
			case "Coin":vReward.x = 1f/5f;vReward.y = 0f;break;
			case "Apple":vReward.x = 0f/5f;vReward.y = 0f;break;
			case "Item_1":vReward.x = 4f/5f;vReward.y = 0f;break;
			case "Item_2":vReward.x = 3f/5f;vReward.y = 0f;break;
			case "Item_3":vReward.x = 1f/5f;vReward.y = 1f/4f;break;
			case "Item_4":vReward.x = 2f/5f;vReward.y = 1f/4f;break;
			case "Item_5":vReward.x = 2f/5f;vReward.y = 1f/4f;break;
			case "MyBuddy":vReward.x = 3f/5f;vReward.y = 1f/4f;break;
			case "Item_6":vReward.x = 3f/5f;vReward.y = 2f/4f;break;
			case "Item_7":vReward.x = 3f/5f;vReward.y = 2f/4f;break;
			case "Item_8":vReward.x = 0f/5f;vReward.y = 3f/4f;break;
			case "Item_9":vReward.x = 1f/5f;vReward.y = 3f/4f;break;
			case "Item_10":vReward.x = 2f/5f;vReward.y = 3f/4f;break;
			case "Dew":vReward.x = 3f/5f;vReward.y = 3f/4f;break;
		}
		
		// The source rect takes one cell, 1/5 wide and 1/4 high, with no borders.
		Graphics.DrawTexture(new Rect(234f * screenDX,323f * screenDY,32f * screenDX,32f * screenDY), txItemSet, new Rect(vReward.x, vReward.y, 1f/5f, 1f/4f), 0, 0, 0, 0);
		
		GUI.Label(new Rect(263f * screenDX,320f * screenDY,80f * screenDX,38f * screenDY),"X " + gameManager.instance._nowLevelSpecialMission._cntReward.ToString(),styleText);
		
		// btns
		GUI.skin = btnCancel;
		if(GUI.Button(new Rect(587f * screenDX, 8f * screenDY, 65f * screenDX,65f * screenDY),string.Empty) == true)
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			
			// When missions completed after the game are listed, closing opens slide popup type 2.
			gameManager.instance._nowOnPopup = false;
			// 스페셜미션 완료 팝업
			if(gameManager.instance._completedMissionAfterGame.Count > 0)
				GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
			
			bPopup = false;
			nothingBG.bBg = false;
			enabled = false;
		}
	}
	
	
	// 팝업 창 display
	public void PopSpecialMission()
	{
		////////////// 존재하지 않는 스페셜미션
		if(gameManager.instance._nowLevelSpecialMission._descript == string.Empty)
		{
			// An empty description means no mission, so the flags are cleared and nothing is
			// loaded.
			gameManager.instance._nowOnPopup = false;
			bPopup = false;
			nothingBG.bBg = false;
			enabled = false;
			return;
		}
		
		// A repeated call while the popup shows does nothing.
		if(bPopup == true) return;
		
		
		txPopupBg = (Texture)Resources.Load("Achivement/smission_backboard");
		txItemSet =  (Texture)Resources.Load("DayTicket/DayEarnItemSet");
		txComplete = (Texture)Resources.Load("Achivement/AchiveReward");
		
		gameManager.instance._nowOnPopup = true;
		bPopup = true;
		nothingBG.bBg = true;
		
		// Set on every successful open.
		gameManager.instance._IsNewLevelSpecialMission = true;
		
		enabled = true;
	}
	
	////////// xml 로딩 //////////
	
	private void LoadXmlSpecialButton()
	{
		string strFileName = string.Format("StreamingAssets/Button_{0}", gameManager.instance.GetLocale());
		TextAsset data = (TextAsset)Resources.Load(strFileName);
	    XmlDocument xml = new XmlDocument();
	    xml.LoadXml(data.text.Trim());
		
		foreach (XmlNode node in xml.SelectNodes("Buttons/Specials/button")) 
	    {
			int nAttrId = 0;
			// The id indexes strBtn directly.
			nAttrId = Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			
			strBtn[nAttrId] = node.InnerText;
		}
	}

	private void LoadXmlSpecialMsg()
	{
		string strFileName = string.Format("StreamingAssets/PopXML_{0}", gameManager.instance.GetLocale());
		TextAsset data = (TextAsset)Resources.Load(strFileName);
	    XmlDocument xml = new XmlDocument();
	    xml.LoadXml(data.text.Trim());
		
		foreach (XmlNode node in xml.SelectNodes("Pops/Specials/msg")) 
	    {
			int nAttrId = 0;
			// The id indexes strMsg directly.
			nAttrId = Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			
			strMsg[nAttrId] = node.InnerText;
		}
	}
	
	// 팝업창 닫기 (fb log in의 경우)
	public void PopupOFF() 
	{
		// Leaves _nowOnPopup and enabled unchanged.
		bPopup = false;
		nothingBG.bBg = false;
	}
}
