/*
 * Shows a scrollable popup of upcoming level goals read from a locale-specific XML file, marking
 * each row as reached or not and giving it a help button. Awake loads the two status strings and
 * disables the component. PopUpNextLevelGoal reads the player level and computes the screen scale.
 * On first use it loads textures and the goal list, then raises bPopNext and enables the
 * component. OnGUI draws through DoWindowNextPop and ScrollWindow, while Update and LateUpdate
 * turn mouse drags into scrollPosition changes plus a decaying fling. The close button, a row's
 * help button or PopupOFF lower bPopNext and the shared background flag nothingBG.bBg.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

/// <summary>
/// One row of the goal list, built from a goal node in LoadXmlNextLevel.
/// </summary>
public class ListNextGoal
{
	/// <summary>
	/// Taken from the node's id attribute; rows whose level is above the player level get the new
	/// background and strUI[0].
	/// </summary>
	public int _level;			// 레벨
	public string _title;		// 타이틀
	/// <summary>
	/// Top-left texture coordinate of the row's icon cell, the location "x:y" divided by 6, so
	/// "2:3" gives (0.333, 0.5).
	/// </summary>
	public Vector2 _uv;			// uv좌표
	/// <summary>
	/// Passed to TutorialB.ShowNewfeatureFromNextLevel when the help button of this row is pressed.
	/// </summary>
	public int _feature;		// 새 기능 팝업
}

public class Script_PopupNextLevel : MonoBehaviour
{
	/// <summary>
	/// Update divides the time since release by this to get the lerp fraction t, and zeroes the
	/// velocity once t reaches this same value, which with 0.5 happens 0.25 s after release.
	/// </summary>
	private const float inertiaDuration = 0.5f;
	
	/// <summary>
	/// Both factors scale by screen width, since 2 * width / 1920 equals width / 960; a 1920-wide
	/// screen gives 2 for each.
	/// </summary>
	private float screenDX;		// 기준해상도 에따른 비율 x
	private float screenDY;		// 기준해상도 에따른 비율 y
	
	/////////////////////////////////////// BG 및 node 정보 //////////////////////////////////////
	private Texture txPopNextBg;			// 배경		
	private Texture txOldBg;				// 이미 해금된 스테이지 background
	private Texture txNewBg;				// 해금되지 못한 스테이지 background
	private Texture txNumLevel;				// 레벨
	private Texture txOverHidden;			// hidden
	private Rect rectPop;					// 팝업창 영역
	
	/// <summary>
	/// Gates drawing and all drag and fling handling.
	/// </summary>
	private bool bPopNext = false;			// 팝업창 on/off
	/// <summary>
	/// Lets textures and the goal list load only on the first open.
	/// </summary>
	private bool bFirstLoad = false;		// xml 첫 로딩 체크
	/// <summary>
	/// Refreshed on every open, but the rows and start scroll are built only on the first open, so
	/// later opens only change which rows count as reached.
	/// </summary>
	private int nMyLevel = 0;				// 현재 레벨
	/////////////////////////////////////////////////////////////////////////////////////////////
	
	private Texture txNextIconSet;			// 다음스테이지 icon
	
	public GUISkin btnHelp;					// 도움말버튼
	public GUISkin skinText;				// 팝업창 텍스트
	public GUISkin btnClose;				// 닫기버튼
	public GUIStyle stylePop;				// 팝업창 new/old 문구
	
	private Script_NothingBG nothingBG;
	/// <summary>
	/// Index 0 labels levels not yet reached and index 1 labels reached ones, filled by XML id in
	/// LoadXmlNextUI.
	/// </summary>
	private string[] strUI = new string[2];
	/////////////////////////////////////// 스크롤 관련 ///////////////////////////////////////
	private List<ListNextGoal> NextLevel = new List<ListNextGoal>();	// 스테이지 리스트
	
	/// <summary>
	/// Fling speed in pixels per second, set on release in LateUpdate and decayed in Update.
	/// </summary>
	private float scrollVelocity = 0f;
	private float timeTouchPhaseEnded = 0f;
	private Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Row under the press, or -1.
	/// </summary>
	private int selected = -1;
	private Vector2 curMousePosition = Vector2.zero;
	private int numRows = 0;
	/// <summary>
	/// A 400 by 170 row scaled to the screen, shared by layout and hit testing.
	/// </summary>
	private Vector2 rowSize;
	//////////////////////////////////////////////////////////////////////////////////////////
	
	void Awake()
	{
		nothingBG = GetComponent<Script_NothingBG>();
		
		bFirstLoad = false;
		
		LoadXmlNextUI();
		
		// Stays off until PopUpNextLevelGoal enables it; the string load above needs
		// gameManager.instance to exist already.
		enabled = false;
	}
	
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	void OnGUI()
	{
		if(bPopNext == true)
		{
			GUI.depth = 1;
			// This local shadows the rectPop field; the window keeps this fixed rect, and the
			// field is the inner group.
			Rect rectPop = new Rect(228f * screenDX,80f * screenDY,469f * screenDX,457f * screenDY);	
			rectPop = GUI.Window (1,rectPop, DoWindowNextPop, string.Empty, stylePop);
			GUI.depth = 6;
		}
	}
	
	void Update()
	{
		// popup window가 있을때만...
		if(Input.GetMouseButtonDown(0) && bPopNext == true) 
		{  
			// Runs only on the press frame; later frames take the else branch, which clears
			// selected and applies the fling.
			selected = TouchToRowIndex((Vector2)Input.mousePosition);

			// 전 터치 위치 기억
			curMousePosition = (Vector2)Input.mousePosition;
		}
		else if(!Input.GetMouseButtonDown(0) && bPopNext == true) 
		{ 
			// Update runs before LateUpdate, so the early return on release only happens when
			// press and release fall in the same frame.
			selected = -1;
			
			// Slide gesture...
			if (scrollVelocity != 0.0f) 
			{      
		        // slow down over time
		        float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
		        // Mathf.Lerp clamps t to 0..1; with velocity 800, 0.1 s after release t is 0.2 and
		        // this frame moves at 640.
		        float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
		        scrollPosition.y += frameVelocity * Time.deltaTime;
		
		        // after N seconds, we've stopped
		        if (t >= inertiaDuration) scrollVelocity = 0.0f;
			}
		}
	}
	
	void LateUpdate()
	{
		// popup window가 있을때만...
		if (Input.GetMouseButton(0) && bPopNext == true) 
		{
			// While the button is held, any fling stops and content follows the vertical mouse
			// delta; screen y grows upward, so dragging up raises scrollPosition.y.
			scrollVelocity = 0f;
            scrollPosition.y += Input.mousePosition.y - curMousePosition.y;
            curMousePosition = Input.mousePosition;
        }
	
		// popup window가 있을때만...
        if(Input.GetMouseButtonUp(0) && bPopNext == true)
		{    
			if(selected > -1) 
			{
				return;
			}
			else if(Mathf.Abs(Input.mousePosition.y - curMousePosition.y) >= 10.0f) 
			{
                // A fling starts only if the release moved at least 10 px since the last held
                // frame; moving 20 px in a 0.02 s frame gives 1000, truncated to an int.
                scrollVelocity = (int)((Input.mousePosition.y - curMousePosition.y) / Time.deltaTime);
            }
            
            // Start time that the decay in Update measures from.
            timeTouchPhaseEnded = Time.time;
        }
	}
	
	void DoWindowNextPop(int windowID) 
	{
		// Set on every GUI pass while the window shows.
		gameManager.instance._nowOnPopup = true;
		
		// Uses the field rect set on first open, offset 7 scaled pixels down.
		GUI.BeginGroup(rectPop);
		
		Graphics.DrawTexture(new Rect(0f,7f * screenDY, 450f * screenDX, 450f * screenDY),txPopNextBg);
		
		ScrollWindow();
		
		GUI.EndGroup();
		
		GUI.skin = btnClose;
		// Clearing enabled stops OnGUI and Update, so the window vanishes on the next frame.
		if(GUI.Button(new Rect(403f * screenDX,1f * screenDY,63f*screenDX,63f*screenDY),string.Empty) == true)
		{
			bPopNext = false;
			gameManager.instance._nowOnPopup = false;
			nothingBG.bBg = false;
			enabled = false;
		}
		
	}
	
	public void PopUpNextLevelGoal()
	{
		nMyLevel = gameManager.instance._MyLv;
		
		screenDX = (float)Screen.width / 960f;
		screenDY = (2 * (float)Screen.width) / 1920f;
		
		if(bFirstLoad == false)
		{
			skinText.label.font = gameManager.instance.m_localFont;
			stylePop.font = gameManager.instance.m_localFont;
			
			// Sizes scale from a 480-pixel height, so a 960-high screen gives 32 and 24.
			skinText.label.fontSize = (int)(Screen.height * 16 / 480);
			stylePop.fontSize = (int)(Screen.height * 12 / 480);
			
			// 팝업 영역
			rectPop = new Rect(0f * screenDX, 7f * screenDY, 450f * screenDX, 450f * screenDY);
			
			// 텍스쳐 로딩
			txNextIconSet = (Texture)Resources.Load("Gamemenu/Icon_LevelUnlock2");
			txPopNextBg = (Texture)Resources.Load("Gamemenu/Pop_NextLvBg");
			txNumLevel = (Texture)Resources.Load("Common/number_levelnum");
			txOldBg = (Texture)Resources.Load("Gamemenu/Pop_NextLvEleOldBg");
			txNewBg = (Texture)Resources.Load("Gamemenu/Pop_NextLvEleNewBg");
			txOverHidden = (Texture)Resources.Load("Gamemenu/Pop_NextLvEle_Hidden");
			// Must follow the screenDY assignment, because the start scroll position is derived
			// from screenDY.
			LoadXmlNextLevel();
			bFirstLoad = true;
		}
		
		// Recomputed on every open, so the row layout follows the current screen width.
		rowSize = new Vector2(400f * screenDX, 170f * screenDY);
		// The touch that opens the popup is the start of any drag, so its release flings nothing.
		curMousePosition = Input.mousePosition;
			
		bPopNext = true;
		nothingBG.bBg = true;
		
		gameManager.instance._nowOnPopup = true;
		enabled = true;
	}
	
	void ScrollWindow()
	{
		Rect scrollvieweRect = new Rect(27f * screenDX,27f * screenDY,400f * screenDX,383f * screenDY);
		// A 300-pixel band after the last row holds the hidden-stage image, and the content height
		// adds it to rows times row height.
		Rect rectOver = new Rect(0f,(numRows * rowSize.y),rowSize.x,300f * screenDY);
		Rect contentRect = new Rect(0,0,rowSize.x,(numRows * rowSize.y) + rectOver.height);
		
		GUI.skin = skinText;
		
		scrollPosition = GUI.BeginScrollView(scrollvieweRect, 
											 scrollPosition, 
                                         	 contentRect, false, false);
		
		Rect rect = new Rect(0,0,rowSize.x,rowSize.y);
		for(int nNumRow = 0; nNumRow < numRows; nNumRow++)
		{
			// Draws only rows that overlap the visible band; with row height 170, scroll 340 and
			// view height 383, rows 1 to 4 pass, row 1 only by touching the top edge.
			if(rect.yMax >= scrollPosition.y && rect.yMin <= (scrollPosition.y + scrollvieweRect.height))
			{
				GUI.BeginGroup(rect);
				DrawNextLevelElement(nNumRow);
				GUI.EndGroup();
			}
			rect.y += rowSize.y;
		}
		
		GUI.BeginGroup(rectOver);
		
		GUI.DrawTexture(new Rect(165f * screenDX, 45f * screenDY, 68f * screenDX, 245f * screenDY), txOverHidden);
		
		GUI.EndGroup();
		
		GUI.EndScrollView();
	}
		
	void DrawNextLevelElement(int num)
	{
		////////////////
		//bg
		if(NextLevel[num]._level > nMyLevel)
		{
			// A level equal to the player level counts as reached and takes the old background.
			GUI.DrawTexture(new Rect(0f,0f,400f * screenDX,170f * screenDY), txNewBg);
			GUI.Label(new Rect(25f * screenDX, 30f * screenDY, 180f * screenDX, 30f * screenDY), strUI[0], stylePop);
		}
		else
		{
			GUI.DrawTexture(new Rect(0f,0f,400f * screenDX,170f * screenDY), txOldBg);
			GUI.Label(new Rect(25f * screenDX, 30f * screenDY, 180f * screenDX, 30f * screenDY), strUI[1], stylePop);
		}
		
		
		////////////////
		//icon
		GUI.DrawTextureWithTexCoords(new Rect(28f * screenDX,86f * screenDY,58 * screenDX,58 * screenDY),txNextIconSet, new Rect(0f,0f,1f/6f,1f/6f));
		// Draws cell (0,0) of the 6 by 6 icon sheet as a base, then the row's own cell one pixel
		// to the right.
		GUI.DrawTextureWithTexCoords(new Rect(29f * screenDX,86f * screenDY,58 * screenDX,58 * screenDY),txNextIconSet, new Rect(NextLevel[num]._uv.x,NextLevel[num]._uv.y,1f/6f,1f/6f));
		
		GUI.skin = skinText;
		////////////////
		//title		
		if(NextLevel[num]._title != string.Empty)
			GUI.Label(new Rect(90f * screenDX, 98f * screenDY, 250f * screenDX, 55f * screenDY), NextLevel[num]._title);

		////////////////
		//level num
		int n, re, count;
		// Draws digits right to left, 13 px apart from x 346, each using u = digit / 10 of a
		// ten-cell strip; 23 puts '3' at 346 and '2' at 333, and level 0 draws nothing.
		n = NextLevel[num]._level;
		re = n % 10;
		count = 0;
		while(n != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((346 - 13 * count) * screenDX, 37f * screenDY, 13f * screenDX, 18f * screenDY), txNumLevel, new Rect((re/10f), 0f, 1f/10f, 1f));
			n /= 10;
			re = n % 10;
			count++;
		}


		////////////////
		//help
		GUI.skin = btnHelp;
		// Closes the popup but leaves _nowOnPopup set, then passes the row's feature to the
		// TutorialB object found by name.
		if(GUI.Button(new Rect(240f * screenDX,21f * screenDY,79f * screenDX,65f*screenDY),string.Empty) == true)
		{
			bPopNext = false;
			nothingBG.bBg = false;
			
			//InGame에 해금 알림
			GameObject.Find("TutorialB").GetComponent<TutorialB>().ShowNewfeatureFromNextLevel(NextLevel[num]._feature);
				
			enabled = false;
		}
	}
	
	int TouchToRowIndex(Vector2 touchPos) 
	{
        // Flips screen y to a top origin, adds the scroll offset and divides by row height; on a
        // 640-high screen, a touch at y 500 with scroll 340 gives (140 + 340) / 170, which is row
        // 2, capped at numRows.
        float y = Screen.height - touchPos.y;
        // add the scrollbar offset
        y += scrollPosition.y;

        int rowIndex = (int)(y / rowSize.y);
        rowIndex = Mathf.Min(rowIndex, numRows);

        return rowIndex;
    }
	
	////////// XML 로딩 //////////
	
	private void LoadXmlNextLevel()
	{
		string strFileName = string.Format("StreamingAssets/NextGoalXML_{0}", gameManager.instance.GetLocale());
		TextAsset data = (TextAsset)Resources.Load(strFileName);
	    XmlDocument xml = new XmlDocument();
	    xml.LoadXml(data.text.Trim());
	    
	    // Counts every goal below the player level, filtered or not, and the start scroll is 160
	    // scaled pixels per counted goal.
	    int nCheckNextLevel = 0;
		
	    foreach (XmlNode node in xml.SelectNodes("Goals/goal")) 
	    {
			ListNextGoal list;
			list = new ListNextGoal();
		
			int nAttrId = 0;
			nAttrId = Convert.ToInt32(node.Attributes.GetNamedItem("id").Value);
			list._level = nAttrId;
			if(nAttrId < nMyLevel)
				nCheckNextLevel++;
		
			if(node.SelectSingleNode("title").InnerText == string.Empty)
				list._title = string.Empty;
			else
				list._title = node.SelectSingleNode("title").InnerText;
			
			// The location text is "x:y" in icon-sheet cells, and both parts must parse as
			// integers.
			string[] strLoc = node.SelectSingleNode("location").InnerText.Split(':');
			float fX = Convert.ToInt32(strLoc[0]) / 6.0f;
			float fY = Convert.ToInt32(strLoc[1]) / 6.0f;
			
			list._uv = new Vector2(fX, fY);
			list._feature = Convert.ToInt32(node.SelectSingleNode("feature").InnerText);
		
			// Keeps goals below player level + 5 and below 51, in XML order; at level 10 that
			// means ids up to 14.
			if((nMyLevel + 5 > list._level) && (51 > list._level))
				NextLevel.Add(list);
		}
		
		//시작위치
		scrollPosition = new Vector2(0,160 * nCheckNextLevel * screenDY);
		numRows = NextLevel.Count;
	}
	
	private void LoadXmlNextUI()
	{
		string strFileName = string.Format("StreamingAssets/PopXML_{0}", gameManager.instance.GetLocale());
		
		TextAsset data = (TextAsset)Resources.Load(strFileName);
	    XmlDocument xml = new XmlDocument();
	    xml.LoadXml(data.text.Trim());
		
		foreach (XmlNode node in xml.SelectNodes("Pops/Nexts/ui")) 
	    {
			int nAttrId = 0;
			nAttrId = Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);

			// The id indexes strUI directly, so only ids 0 and 1 fit.
			strUI[nAttrId] = node.InnerText;
		}
	}
		
	
	// 팝업창 닫기 (fbログインの場合)
	public void PopupOFF() 
	{
		// Leaves the component enabled; OnGUI and the input code do nothing while bPopNext is
		// false.
		bPopNext = false;
		nothingBG.bBg = false;
		gameManager.instance._nowOnPopup = false;
	}
}
