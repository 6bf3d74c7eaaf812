/*
 * Shows a daily check-in board as a full-screen IMGUI window: a 5x5 grid of reward icons with
 * counts, stars on the days already checked, a scrolling message strip and a blinking character.
 * PopupDayCheck loads textures and board data and opens the window; Update drives the blink, the
 * strip scroll and the stamp animation; OnGUI draws whichever windows are open. A count saved in
 * PlayerPrefs is compared with the number of checked days to decide whether today's stamp plays
 * and whether the reward popup follows it. The flags bDayCheck and bRewardOK, nothingBG.bBg and
 * gameManager.instance._nowOnPopup are set together on open and cleared together on close.
 */
using UnityEngine;
using System.Xml;

public class Script_DayCheck : MonoBehaviour  {
    //Variables
    // Top layer cover(For mint black ui)
    private float screenDX;
    /// <summary>
    /// Both scales reduce to Screen.width/960, so they are always equal; on a 1920-wide screen each
    /// is 2, and every layout number below is multiplied by one of them.
    /// </summary>
    private float screenDY;
    /// <summary>
    /// Shared by every label in both windows; its font size and text colour are reassigned right
    /// before the labels that need them, so the order of those assignments matters.
    /// </summary>
    public GUIStyle styleDay;           // Style for DayCheck contents(labels and boards)
    
    public GUISkin btnCancel;           // Style for DayCheck close btn
    public GUISkin btnOK;               // Style for OK btn
    
    private Texture txDayBg;            // Background for day check
    private Texture txChar;
    private Texture txCharClose;
    private Texture txItemSet;          // Day Item's picture
    private Texture txCheckStar;        // Checked day is displayed on the board
    private Texture txCount;            // Number for item's count
    /// <summary>
    /// bStamp runs the stamp animation. bStampStar holds back the star on the newest checked day
    /// until the animation reaches frame 10.
    /// </summary>
    private bool bStamp;
    private bool bStampStar;
    private float fTimeStamp;           // Animation of stamping is very long time, so this variable is for it
    private Rect rectStamp;             // Stamp's Transform
    private int indexStamp;             // for show animation
    private float fTime;                // Time for look this dialog.
    private bool bCharClose;            // If fTime is more then 2f, turned true.
    private Texture txPopBg;            // it's from shopMenu
    private Texture txPopUpInside;      // it's from Pop-up Pause
    private Texture txItemBox;          // it's from giftMenu(list's icon)
    private string strRewardType;       // IAP reward.
    
    private float fSlide;               // for sliding bounder of label
    private int cntCheckDay;            // Checked day count.
    private bool bDayCheck;             // for popup turn on or off
    private bool bRewardOK;             // for popup Turn on or off
    private bool bDiffCountCheck;       // Real check day condition and saved dayCheck's difference.
    
    private Script_NothingBG nothingBG;
    
    private string[] strBtn = new string[3];        // Button string
    private Texture[] txStamp = new Texture[15];    // Daily Check stamp animation
    private string[] strMsg = new string[6];        // xml strings
    private string[] strUi = new string[1];
    
    // For Daily Check Items
    private Rect[] rectDay = new Rect[25];          // 5x5
    private int[] nItemType = new int[25];          // from gameManager._dayCheckList
    private int[] cntItem = new int[25];            // from gameManager._dayCheckList

	// Use this for initialization
	private void Awake()
    {//---------------Initialization---------------
        // Example: Screen.width 854 gives 854/960 ≈ 0.89, so a 70-unit button becomes about 62
        // pixels wide.
        screenDX = Screen.width/960f;    // Because normal button's width is 70, So I changed button size 960 854 to 70 60
        screenDY = 2*Screen.width/1920f; // Orignal Y resolution is 480
        
        nothingBG = GetComponent<Script_NothingBG>();
        
        
        // Set local font
        styleDay.font = gameManager.instance.m_localFont;
        btnOK.label.font = gameManager.instance.m_localFont;
        btnOK.button.font = gameManager.instance.m_localFont;
		
		// The XML loads need gameManager's locale and fill the string arrays that OnGUI indexes,
		// so they run once here, before any window can open.
		LoadXmlDailyCheckButton();
		LoadXmlDailyCheckMsg();

        // Font sizes follow screen height with 480 as the base; at 720 pixels high the label is 18
        // and the button 27.
        btnOK.label.fontSize = (int)(Screen.height *12/480);
        btnOK.button.fontSize = (int)(Screen.height *15/480);
        
        bDayCheck = false;
	}

    private void Destroy()
    {
        Resources.UnloadUnusedAssets();
    }

    private void OnGUI()
    {
        // The board and the reward popup are separate flags, so both windows can be drawn in the
        // same pass.
        if(bDayCheck)
        {
            GUI.depth = 2;

            Rect bannerPos = new Rect(0, 0, Screen.width,Screen.height);

            bannerPos = GUI.Window(1, bannerPos, DoWindowDaily, string.Empty, styleDay);
        }

        if (bRewardOK)
        {
            Rect bannerPos = new Rect(0, 0, Screen.width, Screen.height);
            bannerPos = GUI.Window(0, bannerPos, DoWindowPopOK, string.Empty, styleDay);
        }
    }

    // Tween has a bug when combined with OnGUI, so I made animation manually
    private void Update()
    {
        if(bDayCheck)
        {        
            fTime += Time.deltaTime;
            // Closed-eye texture between 4 and 4.5 seconds, then the timer resets, so the
            // character blinks once every 4.5 seconds while the board is open.
            if(fTime>4f)
            {
                bCharClose = true;
            }
            if(fTime>4.5f)
            {
                bCharClose=false;
                fTime=0f;
            }
            // Moves about 83 units per second; going from 300 to below -1100 is 1400 units, so one
            // pass takes roughly 17 seconds.
            fSlide -= 1000*Time.deltaTime/12;               // Label's speed
            if(fSlide<-1100)                                // if bounder is out of screen
            {
                fSlide = 300;                               // it's gone to right side
            }
            
            // Stamping Animation
            if(bStamp)
            {
                // Ten animation steps per second with the first seven held at frame 0: frame 0
                // lasts about 0.7 s, the newest star appears after frame 9 (about 1.7 s) and frame
                // 14 stops the animation at about 2.1 s.
                fTimeStamp += 10*Time.deltaTime;
                indexStamp = (int)(fTimeStamp-7);
                if(indexStamp<0)
                {
                    indexStamp = 0;
                }
                if(indexStamp>9)
                {
                    bStampStar = false;
                }
                if(indexStamp>=14)                  // if animation index is 14(Last picture)
                {
                    // The reward popup waits until the stamp finishes, and only opens when
                    // InitDayCheck found a changed saved count.
                    if(bDiffCountCheck)             // Call Popup for what reward taken(when real checkDay and Saved checkDay is different)
                    {
                        bRewardOK = true;
                    }

                    bStamp = false;                 // Stopping animation 
                }
            }
        }
    }

    private void DoWindowDaily(int windowID)
    {
        // It's group for Top cover
        GUI.BeginGroup(new Rect(291*screenDX, 42*screenDY, 445*screenDX, 572*screenDY));

        // Coordinates inside the group are relative to its top-left corner, so the board and its
        // cells move together with the group.
        Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, 431*screenDX, 561*screenDY), txDayBg);   // Backgorund
        
        styleDay.fontSize =(int)(Screen.height * 16/480);
        styleDay.normal.textColor = new Color((88f/255),(44f/255),(147f/255),1f);
        GUI.Label(new Rect(26*screenDX, 17*screenDY, 270*screenDX, 30*screenDY), strUi[0], styleDay);
        
        ShowDayItem();
        
        GUI.EndGroup();

        // The blink state set in Update picks which of the two character textures loaded in
        // PopupDayCheck is drawn; the rect has a negative width.
        if(bCharClose)
        {
            GUI.DrawTexture(new Rect(283*screenDX, 272*screenDY, -259*screenDX, 326*screenDY), txCharClose);
        }
        else
        {
            GUI.DrawTexture(new Rect(283*screenDX, 272*screenDY, -259*screenDX, 326*screenDY), txChar);
        }
        
        // Displaying Stamping animation
        if(bStamp)
        {
            // indexStamp is capped at 14 by Update, which clears bStamp at that frame, so this
            // stays within the 15 loaded frames.
            Graphics.DrawTexture(rectStamp, txStamp[indexStamp]);
        }
        
        GUI.skin = this.btnCancel;
        // GUI.Button is evaluated first, so the close button is still drawn while the reward popup
        // is open; only its click is ignored.
        if(GUI.Button(new Rect(670*screenDX, 548*screenDY, 63*screenDX, 64*screenDY),string.Empty)
           && !bRewardOK)
        {
            Script_SoundManager.Instance.Effect_MenuBtn();
            // Call Slide pop up 
            if(gameManager.instance._bShowDayCheckFirst)
            {
                if(gameManager.instance._IsNewAchieve[1])       // Call Daily Check popup
                {
                    GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(3);
                }
                gameManager.instance._bShowDayCheckFirst = false;
            }
           	AndroidManager.GetInstance().CallJavaFunc("showBanner", string.Empty);

            // Clears the same shared flags as PopupOff, but leaves bRewardOK alone because this
            // branch only runs when it is false.
            nothingBG.bBg = false;
            gameManager.instance._nowOnPopup = false;
            bDayCheck = false;
        }
    }

    private void DoWindowPopOK(int windowID)
    {
        // It's group for Top cover
        GUI.BeginGroup(new Rect(203*screenDX, 155*screenDY, 562*screenDX, 414*screenDY));

        Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, 562*screenDX, 414*screenDY), txPopBg);   // Backgorund
        Graphics.DrawTexture(new Rect(17 * screenDX, 113 * screenDY, 526 * screenDX, 219 * screenDY), txPopUpInside);

        // Draws only the middle third of the icon sheet, horizontally, across its full height.
        Graphics.DrawTexture(new Rect(23 * screenDX, 20 * screenDY, 76 * screenDX, 75 * screenDY), txItemBox, new Rect(0.3333333333333333f, 0, 0.33333333f, 1), 0,0,0,0);

        styleDay.normal.textColor = new Color(1f, 1f, 1f, 1f);
        styleDay.fontSize = (int)(Screen.height * 30 / 480);
        GUI.Label(new Rect(164 * screenDX, 26 * screenDY, 370 * screenDX, 60 * screenDY), strMsg[3], styleDay);

        styleDay.fontSize = (int)(Screen.height * 18 / 480);
        // strMsg[4] is a format string whose {0} receives the number of checked days.
        GUI.Label(new Rect(130*screenDX, 170*screenDY, 360*screenDX,32*screenDY),
                  string.Format(strMsg[4], cntCheckDay.ToString()), styleDay);

        GUI.Label(new Rect(130*screenDX, 220*screenDY, 360*screenDX,32*screenDY),
                  strMsg[5], styleDay);
                  
        GUI.skin = this.btnOK;
        // The OK button only closes the reward popup and clears the pending-reward flag; the board
        // stays open behind it.
        if(GUI.Button(new Rect(209 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[1]))
        {
            bDiffCountCheck = false;
            bRewardOK = false;
        } 

        GUI.EndGroup();
    }

	// Show Daily check item's board and pictures
    private void ShowDayItem()
    {
		// A type of -1 leaves a cell empty. Any other value picks a tile from a sheet of 5 columns
		// by 4 rows: type 7 gives column 2, row 1, the source rect (0.4, 0.25, 0.2, 0.25).
		for(int i = 0 ; i<25 ;i++)
		{
			if(nItemType[i]!=-1)
			{
				int typeX = nItemType[i]%5;
				int typeY = nItemType[i]/5;
				
				Graphics.DrawTexture(rectDay[i], txItemSet,new Rect(typeX/5f, typeY/4f, 1/5f, 1/4f),0,0,0,0);
				DrawCountItem(rectDay[i],cntItem[i]);   
			}
		}
		// Label slider
		GUI.BeginGroup(new Rect(29*screenDX, 460*screenDY, 363*screenDX, 59*screenDY));
		styleDay.normal.textColor = new Color(1f, 1f, 1f, 1f);
		// The three labels sit 300 and 400 units apart and share fSlide, so they scroll as one
		// strip, clipped by the group.
		GUI.Label(new Rect((71 + fSlide)*screenDX, 9*screenDY, 225*screenDX,40*screenDY),
				  string.Format(strMsg[0], cntCheckDay.ToString()), styleDay);
		GUI.Label(new Rect((371 + fSlide)*screenDX, 9*screenDY, 300*screenDX,40*screenDY),
				  strMsg[1], styleDay);

		GUI.Label(new Rect((771 + fSlide)*screenDX, 9*screenDY, 300*screenDX,40*screenDY),
				  strMsg[2], styleDay);
		GUI.EndGroup();

        // Display checked days
        if(bStampStar)                              // For stamp animation
        {
            // While the stamp is playing, the newest checked day's star is left out so it appears
            // when the stamp lands; with zero checked days neither loop draws.
            for(int i = 0; i < cntCheckDay-1; i++)
            {
                Graphics.DrawTexture(rectDay[i], txCheckStar);
            }
        }
        else
        {
            for(int i = 0; i < cntCheckDay; i++)
            {
                Graphics.DrawTexture(rectDay[i], txCheckStar);
            }
        }
    }
    
	// Displaying item's count
    private void DrawCountItem(Rect rbase, int cnt)
    {
        // Digits are drawn from the ones place leftward, each 14 units to the left of the last:
        // 125 draws 5 at +49, 2 at +35, 1 at +21. A count of 0 draws nothing.
        int disPic = cnt%10;
        int nCopyCnt = cnt;
        int ic = 0;
        
        while (nCopyCnt != 0) 
        {
            Graphics.DrawTexture(new Rect(rbase.x + ( 49 - ic*14 ) *screenDX, rbase.y + 44*screenDY, 14*screenDX, 17*screenDY)
                                                    , txCount, new Rect((float)disPic/10,0,1.0f/10,1.0f),0,0,0,0); 
            nCopyCnt /= 10;
            disPic = nCopyCnt%10;
            ic++ ;            
        }
    }

	//--------------Functions----------------
    // Show Daily Check Board
    public void PopupDayCheck()
    {
        AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
        
        // Stamping first
        if(gameManager.instance._bShowDayCheckFirst)
        {
            bStamp = true;
            bStampStar = true;
        }
        else
        {
            bStamp = false;
            bStampStar = false;
        }
		// The int overload returns 0, 1 or 2, so one of the three character pairs is picked each
		// time the board opens.
		int ran = Random.Range(0,3);
		
		switch(ran)
		{
			case 0 :	
			txChar = Resources.Load("TutorChar/PineDefault_") as Texture;
		txCharClose = Resources.Load("TutorChar/PineDefault_close") as Texture;
				break;
			case 1 :
			txChar = Resources.Load("TutorChar/PineDefaultInd_") as Texture;
        txCharClose = Resources.Load("TutorChar/PineDefaultInd_close") as Texture;
				break;
			case 2 :
			txChar = Resources.Load("TutorChar/PineSmile_") as Texture;
        txCharClose = Resources.Load("TutorChar/PineSmile_close") as Texture;
				break;
			default :
			txChar = Resources.Load("TutorChar/PineDefault_") as Texture;
        txCharClose = Resources.Load("TutorChar/PineDefault_close") as Texture;
				break;
		}
        
        // Texture Init
        txDayBg = Resources.Load("DayTicket/DailyBoardBg") as Texture;
        txItemSet = Resources.Load("DayTicket/DayEarnItemSet") as Texture;
        txCheckStar = Resources.Load("DayTicket/DailyCheckStamp") as Texture;
        txCount = Resources.Load("Common/number_daycount") as Texture;
        txPopBg = Resources.Load("Shopmenu/PopupBG") as Texture;
        txPopUpInside = Resources.Load("Popup_Pause/PopupBG_Text") as Texture;
        txItemBox = Resources.Load("Giftmenu/Icon_FrDcAc") as Texture;

        styleDay.fontSize = (int)(Screen.height * 18 / 480); // Daily Check board's font size

        // The 15 stamp frames are loaded only when a stamp is planned, and they are loaded before
        // InitDayCheck can clear bStamp.
        if(bStamp)
        {
            for(int i = 0; i < 15; i++)
            {
                int nStr = 100+i;
                txStamp[i] = Resources.Load("DayCheckStamp/DayCheckStamp"+nStr.ToString()) as Texture;
            }
        }
        // SetRect must run before InitDayCheck, which places rectStamp relative to the cell of the
        // last checked day.
        SetRect();
        InitDayCheck();

        // On a first showing with no new check, the board is not shown at all: the follow-up popup
        // may be queued and every popup flag is cleared instead.
        if(!bStamp && gameManager.instance._bShowDayCheckFirst) // if DLC box is empty
        {                                                       // Can't send data by network
            if(gameManager.instance._IsNewAchieve[1])           // Call next popup
            {
                GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(3);
            }
            gameManager.instance._bShowDayCheckFirst = false;   // Daily check popup is visited in this section
            nothingBG.bBg = false;
            gameManager.instance._nowOnPopup = false;
            bDayCheck = false;
        
            return;
        }

        bDayCheck = true;

        nothingBG.bBg = true;
        gameManager.instance._nowOnPopup = true;
    }
    
    // UI's position
    private void SetRect()
    {
        int nLine = 0;
        int nVal = 0;
        // Cells fill rows left to right; i = 7 is row 1, column 2, at (178, 131) before scaling,
        // with 75 units between columns and 81 between rows.
        for(int i = 0; i < 25 ; i++)
        {
            nLine = i/5;
            nVal = i%5;
            rectDay[i] = new Rect((28 + 75*nVal)*screenDX, (50 + 81*nLine)*screenDY, 64*screenDX, 64*screenDY);
        }
    }
    
    // Initializing Board.
    private void InitDayCheck()
    {
        cntCheckDay = 0;
        // The list is expected to hold at most 25 entries, matching the grid arrays; cells past
        // its length keep their earlier values.
        for(int i = 0; i < gameManager.instance._dayCheckList.Count ; i++)
        {
            nItemType[i] = gameManager.instance._dayCheckList[i]._nTypeItem;
            cntItem[i] = gameManager.instance._dayCheckList[i]._nCountItem;
            if(gameManager.instance._dayCheckList[i]._isCheckDay)
            {
                cntCheckDay++;
            }
        }
		// The stamp rect is placed from the last checked day's cell, so with no checked days it is
		// not updated.
		if(cntCheckDay>0){
        	rectStamp = new Rect(rectDay[cntCheckDay-1].x + 118 * screenDX, rectDay[cntCheckDay-1].y + -16 *screenDY, 254 * screenDX, 138 * screenDY);
		}
        
        // The saved value is the checked-day count from the previous opening; a difference means a
        // new day was checked since then.
        int nPrefs = PlayerPrefs.GetInt("DayCheck"); // For compare with CheckDay count and prefs's
        if(nPrefs != cntCheckDay)
        {
            PlayerPrefs.SetInt("DayCheck", cntCheckDay); // Save daycheck
            // A reward type of -1 updates the saved count without flagging the reward popup.
            if(gameManager.instance._nTodayRewardType != -1)    // Saving if flag is -1 is because of bug
            {
                bDiffCountCheck = true;
            }
        }
        else                                        // if prefs is same as cntCheckDay
        {
            // No new check since the last save, so the board opens with every star drawn and no
            // animation.
            bStamp = false;                         // Turn off Stamping
            bStampStar = false;
            
        }
    }
    
	private void LoadXmlDailyCheckButton()
	{	
        // Picks a localized file under Resources by the locale string, e.g.
        // StreamingAssets/Button_ followed by the locale.
        string strPath = string.Format("StreamingAssets/Button_{0}", gameManager.instance.GetLocale());
		TextAsset asset = Resources.Load(strPath) as TextAsset;
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, external entities and DTDs referenced by the XML are not fetched.
		xmlDoc.XmlResolver = null;
		
		xmlDoc.LoadXml(asset.text.Trim());
		
		foreach(XmlNode children in xmlDoc.SelectNodes("Buttons/Apples/button"))
        {
            // Each element's id attribute is used directly as the array index, so ids must fit
            // strBtn's three slots.
            int val = System.Convert.ToInt16(children.Attributes.GetNamedItem("id").Value);
            strBtn[val] = children.InnerText;
        }
	}
	
	private void LoadXmlDailyCheckMsg()
	{	
        string strPath = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
		TextAsset asset = Resources.Load(strPath) as TextAsset;
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		
		xmlDoc.LoadXml(asset.text.Trim());
		
		foreach(XmlNode children in xmlDoc.SelectNodes("Messages/DailyChecks/msg"))
        {
            int val = System.Convert.ToInt16(children.Attributes.GetNamedItem("id").Value);
            // Message ids index the six-slot strMsg; ui ids below index the one-slot strUi, so
            // only id 0 fits there.
            strMsg[val] = children.InnerText;
        }
		foreach(XmlNode children in xmlDoc.SelectNodes("Messages/DailyChecks/ui"))
        {
            int val = System.Convert.ToInt16(children.Attributes.GetNamedItem("id").Value);
            strUi[val] = children.InnerText;
        }
	}
    
    /// <summary>
    /// Closes one layer per call: if the reward popup is open it alone is closed, and a later call
    /// closes the board. Returns false when nothing is open.
    /// </summary>
    public bool CheckPopOnOff()
    {
        if(bRewardOK|| bDayCheck || nothingBG.bBg)
        {
            if(bRewardOK)
            {
                bRewardOK = false;
                return true;        
            }
            // Matches the close button: the follow-up slide popup is queued only on the first
            // showing.
            if(gameManager.instance._bShowDayCheckFirst && gameManager.instance._IsNewAchieve[1])
            {
                GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(3);
            }
            PopupOff();
	    return true;
        }
        
        return false;
    }
    
    public bool CheckPopOn()
    {
        // Reports the same condition as CheckPopOnOff but changes nothing.
        if(bRewardOK || bDayCheck || nothingBG.bBg)
        {
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Resets every flag PopupDayCheck set, marks the first showing as done and restores the banner
    /// hidden on open.
    /// </summary>
    public void PopupOff()
    {
        AndroidManager.GetInstance().CallJavaFunc("showBanner", string.Empty);
        gameManager.instance._bShowDayCheckFirst = false;
        nothingBG.bBg = false;
        gameManager.instance._nowOnPopup = false;
        bRewardOK = false;
        bDayCheck = false;
    }
}
