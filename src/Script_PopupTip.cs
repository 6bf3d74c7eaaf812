/*
 * Shows a game tip with an animated loading bar, picking a random tip whose level condition
 * matches the given level. PopupGameTip stores the level and runs LoadXmlAchivements to choose the
 * tip text. It then loads textures and fonts, raises bPopTip and nothingBg.bBg, and enables the
 * component. While bPopTip is set, Update advances a timer that drives three tile indices, and
 * OnGUI draws the window through DoWindowTip and DrawLoading. PopupOffGameTip and PopupOFF both
 * lower the flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

public class Script_PopupTip : MonoBehaviour 
{
	private float screenDX;			// 해상도 조절
	private float screenDY;
	
	public GUIStyle styleTitle;		// 제목
	public GUIStyle styleContents;	// 내용
	
	private Texture txTipBg;		// backgorund
	private Texture txLoading;		// loading tex	
	
	private bool bPopTip;
	/// <summary>
	/// Grows by 10 per second and is not reset on close, so the animation resumes where it stopped.
	/// </summary>
	private float fTime;			// 타이머
	
	private Script_NothingBG nothingBg;
		
	/// <summary>
	/// Index 0 is the leading tile column 0..7, and indices 1 and 2 trail it by one and two, never
	/// below 0.
	/// </summary>
	private int[] indexLoad = new int[3];

	// 컨디션 자료
	private int nCondition2;		// 레벨조건
		
	private string strTitle = string.Empty;		// 제목형 문자
	private string strContents = string.Empty;	// 내용형 문자
	

	void Awake()
	{
		screenDX = (float)Screen.width / 960f;
		screenDY = (2 * (float)Screen.width) / 1920f;
			
		indexLoad[0] = 0;
		indexLoad[1] = 0;
		indexLoad[2] = 0;
		
		nothingBg = GetComponent<Script_NothingBG>();
		
		bPopTip = false;
	}	
	
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	void OnGUI()
	{
		if (bPopTip == true) 
		{
			GUI.depth = 1;
			Rect rectTemp = new Rect(214f * screenDX, 179f * screenDY, 556f * screenDX, 358f * screenDY);
			// Window id 0; the returned rect is discarded.
			rectTemp = GUI.Window (0,rectTemp, DoWindowTip, string.Empty, styleTitle);
		}
	}
	
	void Update()
	{
		if (bPopTip == true) 
		{
			fTime += 10.0f * Time.deltaTime;
			
			// At fTime 13.4, 13 % 8 gives 5, so the tiles sit at 5, 4 and 3; at 1 they sit at 1, 0
			// and 0.
			indexLoad[0] = (int)fTime % 8;
			
			if(indexLoad[0] > 0)
				indexLoad[1] = indexLoad[0] - 1;
			else
				indexLoad[1] = 0;
			
			if(indexLoad[1] > 0)
				indexLoad[2] = indexLoad[1] - 1;
			else
				indexLoad[2] = 0;
				
				
		}
	}
	
	void DoWindowTip(int windowID) 
	{
		Graphics.DrawTexture(new Rect(0f, 0f, 537f * screenDX, 244f * screenDY), txTipBg);
		
		GUI.Label(new Rect(214f * screenDX, 20f * screenDY, 292f * screenDX, 70f * screenDY), strTitle, styleTitle);
		GUI.Label(new Rect(28f * screenDX, 108f * screenDY, 486f * screenDX, 114f * screenDY), strContents, styleContents);
		
		DrawLoading();
	}
	
	private void DrawLoading()
	{
		// background
		Graphics.DrawTexture(new Rect(162f * screenDX, 328f * screenDY, 224f * screenDX, 21f * screenDY), txLoading, new Rect(0f, 0f, 1f, 0.25f), 0, 0, 0, 0);
		// 타일 4개
		Graphics.DrawTexture(new Rect((162f + (28 * indexLoad[2])) * screenDX, 328f * screenDY, 28f * screenDX, 21f * screenDY), txLoading, new Rect((float)indexLoad[2] / 8f, 0.25f, 0.125f, 0.25f), 0, 0, 0, 0);
		// Each tile takes column index/8 of its own quarter-high band and is placed 28 px per
		// column from x 162, so index 5 lands at 302 before scaling.
		Graphics.DrawTexture(new Rect((162f + (28 * indexLoad[1])) * screenDX, 328f * screenDY, 28f * screenDX, 21f * screenDY), txLoading, new Rect((float)indexLoad[1] / 8f, 0.5f, 0.125f, 0.25f), 0, 0, 0, 0);
		Graphics.DrawTexture(new Rect((162f +(28 * indexLoad[0])) * screenDX, 328f * screenDY, 28f * screenDX, 21f * screenDY), txLoading, new Rect((float)indexLoad[0] / 8f, 0.75f, 0.125f, 0.25f), 0, 0, 0, 0);
		
		GUI.Label(new Rect(154f * screenDX, 277f * screenDY, 230f * screenDX, 42f * screenDY), "Loading ...", styleContents);

	}
	
	// ntype -> 팝업 형식, nlevel -> 레벨
	public void PopupGameTip(int ntype, int nlevel)
	{
		// Must be set before LoadXmlAchivements reads it.
		nCondition2 = nlevel;
		
		LoadXmlAchivements();
			
		txTipBg = (Texture)Resources.Load("GameTips/TipBg");
		txLoading = (Texture)Resources.Load("GameTips/LoadingSet");
		
		styleTitle.font = gameManager.instance.m_localFont;
		styleContents.font = gameManager.instance.m_localFont;
		
		// Sizes scale from a 480-pixel height.
		styleTitle.fontSize = (int)(Screen.height * 22 / 480);
		styleContents.fontSize = (int)(Screen.height * 14 / 480);
		
		bPopTip = true;
		nothingBg.bBg = true;
						
		enabled = true;
	}
	
	public void PopupOffGameTip()
	{
		nothingBg.bBg = false;
		bPopTip = false;
		// Also disables the component, unlike PopupOFF, which instead clears _nowOnPopup.
		enabled = false;
	}
	
	////////// XML 로딩 //////////
	private void LoadXmlAchivements()
	{
		string strFileName = string.Format("StreamingAssets/TipGameXML_{0}", gameManager.instance.GetLocale());
		TextAsset data = (TextAsset)Resources.Load(strFileName);
	    XmlDocument xml = new XmlDocument();
	    xml.LoadXml(data.text.Trim());
		
		List<int> indexCondi = new List<int>();
		
		foreach (XmlNode node in xml.SelectNodes("Gametips/gametip")) 
	    {
			int nAttrId = 0;
			nAttrId = Convert.ToInt32(node.Attributes.GetNamedItem("id").Value);
			
			string[] strCondi = node.SelectSingleNode("condition").InnerText.Split(':');
			
			// A condition is "a:b" or "a:b:c:d", matching a level inside either inclusive range;
			// "1:5:20:30" matches 3 and 25 but not 10, and other lengths use only the first two
			// parts.
			if(strCondi.Length == 4)
			{
				if((nCondition2 >= Convert.ToInt32(strCondi[0]) && Convert.ToInt32(strCondi[1]) >= nCondition2) || 
					(nCondition2 >= Convert.ToInt32(strCondi[2]) && Convert.ToInt32(strCondi[3]) >= nCondition2))
					indexCondi.Add(nAttrId);
			}
			else
			{
				if(nCondition2 >= Convert.ToInt32(strCondi[0]) && Convert.ToInt32(strCondi[1]) >= nCondition2)
					indexCondi.Add(nAttrId);
			}
		
		}
		
		//Random
		int rndTip = 1;
		// With no match, the tip with id 1 is used; if no node has the chosen id, the previous
		// texts stay.
		if(indexCondi.Count > 0)
			rndTip = indexCondi[UnityEngine.Random.Range(0, indexCondi.Count)];
		
		foreach (XmlNode node in xml.SelectNodes("Gametips/gametip")) 
	    {
			int nAttrId = 0;
			nAttrId = Convert.ToInt32(node.Attributes.GetNamedItem("id").Value);
			
			// If several nodes share the chosen id, the last one's text wins.
			if(rndTip == nAttrId)
			{
				strTitle = node.SelectSingleNode("title").InnerText;
				strContents = node.SelectSingleNode("description").InnerText;
			}
		}
		indexCondi.Clear();
	}
	
	// 팝업창 닫기
	public void PopupOFF() 
	{
		bPopTip = false;
		nothingBg.bBg = false;
		gameManager.instance._nowOnPopup = false;
	}
}
