/*
 * Runs the options screen with Unity's immediate-mode GUI: sound toggles, help and support links,
 * a nickname editor, and three modal popups for language choice, sign-in and a two-step unregister
 * confirmation. Start loads textures, fonts and localized strings from XML, and OnGUI then redraws
 * everything on every GUI event, scaling a 960x640 layout by screenDX and screenDY. The popups are
 * driven by bPopChangeLang, bPopLogInOut and bPopKakao. gameManager.instance._nowOnPopup is
 * checked by every main-screen button, so clicks behind an open popup do nothing, and
 * nothingBg.bBg is cleared together with the popup flags. Settings go both to gameManager and to
 * PlayerPrefs, and server requests are handed to ConnectServer.
 */
using UnityEngine;
using System.Xml;

public class Script_Option : MonoBehaviour
{
    /// <summary>
    /// Start and ChangeLanguageLocale overwrite fonts and font sizes on these skins at runtime, and
    /// OnGUI changes btnNormal's label colour. Values set on the skin assets for those styles are
    /// therefore replaced.
    /// </summary>
    public GUISkin		btnNormal;
    public GUISkin      btnLong;
    public GUISkin      btnCancel;
    public GUISkin      btnClose;

    /// <summary>
    /// Opened by the customer-centre button. Start builds it, and it is rebuilt after each language
    /// switch because it embeds gameManager.instance.m_localeCode.
    /// </summary>
    string				urlCS					= string.Empty;
    /// <summary>
    /// Every layout coordinate is written in 960x640 units and multiplied by these factors, which
    /// Start sets.
    /// </summary>
    float				screenDX;				//기준 해상도는 960*640
    float				screenDY;				//기준 해상도는 960*640
    Texture				txPopBg;				//오른쪽 하단의 Awake Bg 
    Texture				txPopUpInside;			//Popup UI 내부 Bg 

    Texture             txPopBgSmall;
    public GUIStyle     stylePop;
    /// <summary>
    /// Unregister confirmation stage read by DoWindowConfirmKakao: 1 shows strMsg[3], 2 shows
    /// strMsg[4], and 0 shows neither. Pressing Yes moves it from 1 to 2, then from 2 back to 0.
    /// </summary>
    int                 stepUnregister      = 0;
    /// <summary>
    /// While true, OnGUI shows the unregister confirmation window built by DoWindowConfirmKakao.
    /// </summary>
    bool                bPopKakao           = false;

    string				strNick				= string.Empty;
    /// <summary>
    /// The last nickname that was saved. Leaving the screen compares strNick with it to decide
    /// whether the edited name still needs to be stored.
    /// </summary>
    string				strOldNick			= string.Empty;

    Texture				txNickBg;				//닉네임 배경 이미지
    Texture				txIconSound;				//Effect Snd Icon Img
    Texture				txIconMusic;				//BGM Icon Img
    Texture				txIconHelp;				//Help Icon Img
    Texture				txIconCS;					//CS Icon Img
    Texture             txIconLang;
    Texture             txIconLog;

    /// <summary>
    /// Filled by id from the localized XML files. The array lengths bound the usable ids: 0-15 for
    /// buttons and 0-9 for messages and UI labels.
    /// </summary>
    string[]            strBtn              = new string[16];
    string[]            strMsg              = new string[10];
    string[]            strUI               = new string[10];

    bool                bPopChangeLang      = false;
    /// <summary>
    /// After Start matches a known locale, or after any choice in the language popup, exactly one
    /// entry is true. The index order matches txLang, and the true entry's row is drawn as an inert
    /// box.
    /// </summary>
    bool[]              bSelLang            = new bool[3];  // ko, en, ja
    bool                bPopLogInOut        = false;

    Texture             txIconGoogle;
    Texture             txIconFacebook;

    Texture[]           txLang              = new Texture[3];

    Script_NothingBG    nothingBg;

    /// <summary>
    /// Awake runs before Start. It records the current scene with gameManager and caches the
    /// Script_NothingBG on the same GameObject, whose bBg flag every popup open and close path sets
    /// or clears.
    /// </summary>
    private void Awake()
    {
        gameManager.instance.SetStatusScene((int)gameManager.StatusScene.STATUS_SCENE_OPTION);          //처음 꺼짐이기 때문에 게임상황 체크

        nothingBg               = this.GetComponent<Script_NothingBG>();
    }

    private void Destroy()
    {
        Resources.UnloadUnusedAssets();         //앱을 닫을 때는 사용되지 않는 asset을 해제
    }

	
    /// <summary>
    /// Draws the icons first so the buttons sit beside them, then the main controls, and the popup
    /// windows last so they are on top.
    /// </summary>
    void OnGUI()
	{
		GUI.depth = 5;
        DrawIconNBox();

        GUI.skin = btnNormal;
        // Sets _openPageHelp to 0 before loading the help scene so the help screen has a page
        // index to start from.
        if (GUI.Button(new Rect(282*screenDX,237*screenDY,148*screenDX,60*screenDY), strBtn[2]))       //도움말 버튼
		{
            if (!gameManager.instance._nowOnPopup)
            {
                Script_SoundManager.Instance.Effect_MenuBtn();
                gameManager.instance._openPageHelp      = 0;
                Application.LoadLevel("SC_HelpPage");
            }
		}

        if (GUI.Button(new Rect(595 * screenDX, 237 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[3]))      //고객센터
        {
            if (!gameManager.instance._nowOnPopup)
            {
                Script_SoundManager.Instance.Effect_MenuBtn();
                Application.OpenURL(urlCS);
            }
        }

        // Opens the language popup. Setting the gate here makes every other main-screen button
        // ignore clicks until a popup path clears it.
        if (GUI.Button(new Rect(282 * screenDX, 331 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[7]))
        {
            if (!gameManager.instance._nowOnPopup)
            {
                Script_SoundManager.Instance.Effect_MenuBtn();
                gameManager.instance._nowOnPopup        = true;

                nothingBg.bBg = true;
                bPopChangeLang = true;
            }
        }

        if(GUI.Button(new Rect(595 * screenDX, 331 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[9]))                                  //로그인/로그아웃 버튼
        {
            if(!gameManager.instance._nowOnPopup)
            {
                Script_SoundManager.Instance.Effect_MenuBtn();
                gameManager.instance._nowOnPopup        = true;

                nothingBg.bBg   = true;
                bPopLogInOut    = true;
            }
        }

		// The font size scales with screen height against a 480-pixel base. For example, a height
		// of 960 gives 960 * 13 / 480 = 26.
		stylePop.normal.textColor = new Color(150.0f / 255.0f, 18.0f / 255.0f, 18.0f / 255.0f);
		stylePop.fontSize = (int)(Screen.height * 13.0f / 480.0f);
		GUI.Label(new Rect(480*screenDX,393*screenDY,324*screenDX,30*screenDY), " v." + gameManager.instance._verName + " (B.071517)", stylePop);

        GUI.skin = btnNormal;
        // The button label shows the action: strBtn[0] while music is on (pressing turns it off)
        // and strBtn[1] while it is off. "TurnBGM" is stored inverted, 1 meaning off and 0 meaning
        // on.
        if (gameManager.instance._turnOnOffBGM)
		{
            if (GUI.Button(new Rect(282 * screenDX, 141 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[0]))           //bgm Off버튼
            {
                if (!gameManager.instance._nowOnPopup)
                {
                    gameManager.instance._turnOnOffBGM      = false;
                    PlayerPrefs.SetInt("TurnBGM", 1);
                    Script_SoundManager.Instance.TurnOFFBGM();
                }
            }
		}
		else
		{
            if (GUI.Button(new Rect(282 * screenDX, 141 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[1]))           //bgm On버튼
            {
                if (!gameManager.instance._nowOnPopup)
                {
                    // After enabling music, Play_BGM01 starts the track again so the change is
                    // heard at once.
                    gameManager.instance._turnOnOffBGM      = true;
                    PlayerPrefs.SetInt("TurnBGM", 0);
                    Script_SoundManager.Instance.TurnONBGM();
                    Script_SoundManager.Instance.Play_BGM01();
                }
            }
		}

		// Works like the BGM toggle, using the "TurnSound" key with the same inverted 1/0 values.
		if(gameManager.instance._turnOnOffEffectSound)
		{
            if (GUI.Button(new Rect(595 * screenDX, 141 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[0]))           //Effect Snd Off버튼
            {
                if (!gameManager.instance._nowOnPopup)
                {
                    gameManager.instance._turnOnOffEffectSound      = false;
                    PlayerPrefs.SetInt("TurnSound", 1);
                    Script_SoundManager.Instance.TurnOFFEffect();
                }
            }
		}
		else
		{
            if (GUI.Button(new Rect(595 * screenDX, 141 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[1]))           //Effect Snd On버튼
            {
                if (!gameManager.instance._nowOnPopup)
                {
                    gameManager.instance._turnOnOffEffectSound      = true;
                    PlayerPrefs.SetInt("TurnSound", 0);
                    Script_SoundManager.Instance.TurnONEffect();
                    // The menu click sound is played only after the effects are re-enabled, so the
                    // press itself becomes audible feedback.
                    Script_SoundManager.Instance.Effect_MenuBtn();
                }
            }
		}


        //nick name
        Graphics.DrawTexture(new Rect(179*screenDX,424*screenDY,591*screenDX,83*screenDY), txNickBg);

        // This sets the label colour on the shared skin every frame, overriding the black that
        // Start assigns.
        btnNormal.label.normal.textColor    = new Color(108f / 255f, 82f / 255f, 165f / 255f);
        GUI.skin                            = btnNormal;
        GUI.Label(new Rect(212 * screenDX, 449 * screenDY, 156 * screenDX, 37 * screenDY), strUI[0]);
        // The text area accepts up to 12 characters, but every save path trims the name to 8.
        strNick = GUI.TextArea(new Rect(370 * screenDX, 449 * screenDY, 202 * screenDX, 37 * screenDY), strNick, 12);

        // Saving a 10-character entry such as "abcdefghij" stores "abcdefgh" in _MyUserID and
        // PlayerPrefs before ConnChangeNickname is called. strOldNick is then updated so leaving
        // the screen does not store the name again.
        if (GUI.Button(new Rect(595 * screenDX, 437 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[8]))     //닉변경 버튼
        {
            if (!gameManager.instance._nowOnPopup)
            {
                Script_SoundManager.Instance.Effect_MenuBtn();

                if (strNick.Length > 8)
                    strNick = strNick.Substring(0, 8);

                gameManager.instance._MyUserID = strNick;
                PlayerPrefs.SetString("UserNick", strNick);
                ConnectServer.Instance.ConnChangeNickname();

                strOldNick = strNick;
            }
        }

        // The close button stores an edited nickname only locally (gameManager and PlayerPrefs)
        // without a server call, then returns to the main menu. It uses the same 8-character trim
        // as the change button.
        GUI.skin = btnCancel;
        if (GUI.Button(new Rect(785 * screenDX, 488 * screenDY, 63 * screenDX, 64 * screenDY), string.Empty))
        {
            if (!gameManager.instance._nowOnPopup)
            {
                Script_SoundManager.Instance.Effect_MenuBtn();

                if (strNick != strOldNick)
                {
                    if (strNick.Length > 8)
                        strNick = strNick.Substring(0, 8);

                    gameManager.instance._MyUserID = strNick;
                    PlayerPrefs.SetString("UserNick", strNick);
                }

                Application.LoadLevel("SC_MainMenu");
            }
        }


        //Language
        if (bPopChangeLang)
        {
            // Each popup is issued after all main-screen controls. The returned rect goes into a
            // local variable, so the window is placed at the same fixed rectangle every frame.
            GUI.depth       = 2;

            Rect wlr1       = new Rect((261) * screenDX, 96 * screenDY, 435 * screenDX, 452 * screenDY);
            wlr1            = GUI.Window(0, wlr1, DoWindowChangeLang, string.Empty, stylePop);

            GUI.depth       = 6;
        }

        //register/unregister
        if (bPopLogInOut)
        {
            GUI.depth       = 2;

            Rect wlr2       = new Rect((261) * screenDX, 96 * screenDY, 435 * screenDX, 452 * screenDY);
            wlr2            = GUI.Window(0, wlr2, DoWindowLogInOut, string.Empty, stylePop);

            GUI.depth       = 6;
        }

        //confirm unregister
        if (bPopKakao)
        {
            GUI.depth       = 2;

            Rect wlr3       = new Rect(203 * screenDX, 173 * screenDY, 562 * screenDX, 414 * screenDY);
            wlr3            = GUI.Window(0, wlr3, DoWindowConfirmKakao, string.Empty, stylePop);

            GUI.depth       = 6;
        }
    }

    void Start()
    {
        //기준 해상도 960x640 = 3:2
        screenDX                = Screen.width / 960f;
        // Both factors are derived from the screen width. For a 1920-wide screen each is 2.0, so a
        // 148-unit-wide button becomes 296 pixels wide.
        screenDY                = (2 * Screen.width / 1920f);

        // Positions the child GUITextures (board, grey background and title) in pixels using the
        // same scale factors as the GUI controls.
        transform.FindChild("BackBoardMenu").guiTexture.pixelInset              = new Rect(144 * screenDX, 83 * screenDY, 677 * screenDX, 459 * screenDY);
        transform.Find("BackGround_All").Find("Background_Allgrey").guiTexture.pixelInset       = new Rect(-480 * screenDX, -320 * screenDY, 960 * screenDX, 640 * screenDY);	//BackGround Awake
        transform.FindChild("OptionTitle").guiTexture.pixelInset                                 = new Rect((181) * screenDX, 510 * screenDY, 184 * screenDX, 70 * screenDY);		//옵션 타이틀 Text
        transform.FindChild("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();

        txPopBg                 = (Texture)Resources.Load("Shopmenu/PopupBG");					//오른쪽 하단의 Awake Bg 
        txPopUpInside           = (Texture)Resources.Load("Popup_Pause/PopupBG_Text");			//Popup UI 내부 Bg 

        // These textures are drawn every frame by OnGUI, DrawIconNBox and the popup windows, so
        // they must be loaded before the first GUI pass.
        txPopBgSmall            = (Texture)Resources.Load("Optmenu/OptMenu_popup");
        txNickBg                = (Texture)Resources.Load("Optmenu/OptMenu_NickArea");			//닉네임 배경 이미지
        txIconSound             = (Texture)Resources.Load("Optmenu/OptMenu_SoundIcon");			//Effect Snd Icon Img
        txIconMusic             = (Texture)Resources.Load("Optmenu/OptMenu_MusicIcon");			//BGM Icon Img
        txIconHelp              = (Texture)Resources.Load("Optmenu/OptMenu_HelpIcon");			//Help Icon Img
        txIconCS                = (Texture)Resources.Load("Optmenu/OptMenu_CSIcon");			//CS Icon Img
        txIconLang              = (Texture)Resources.Load("Optmenu/OptMenu_Language");
        txIconLog               = (Texture)Resources.Load("Optmenu/OptMenu_logout");

        txLang[0]               = (Texture)Resources.Load("Optmenu/txt_kor");
        txLang[1]               = (Texture)Resources.Load("Optmenu/txt_en");
        txLang[2]               = (Texture)Resources.Load("Optmenu/txt_jp");

        txIconGoogle            = (Texture)Resources.Load("Mainmenu/icon_googleuser");
        txIconFacebook          = (Texture)Resources.Load("Mainmenu/icon_facebookuser");

        // Fonts are assigned first and sizes afterwards. Sizes scale with screen height, so a
        // 720-pixel height gives button text of 720 * 15 / 480 = 22 (22.5 truncated).
        ChangeLanguageLocale();
        btnNormal.button.fontSize     = (int)(Screen.height * 15.0f / 480.0f);
        btnNormal.label.fontSize      = (int)(Screen.height * 13.0f / 480.0f);
        btnNormal.textArea.fontSize   = (int)(Screen.height * 13.0f / 480.0f);
        btnNormal.label.normal.textColor = new Color(0, 0, 0);

        btnLong.button.fontSize         = (int)(Screen.height * 15.0f / 480.0f);
        btnLong.box.fontSize            = (int)(Screen.height * 15.0f / 480.0f);


        // Marks the current locale in bSelLang. A locale other than "ko", "en" or "ja" leaves
        // every entry false, so all three language rows appear as clickable buttons.
        switch(gameManager.instance.GetLocale())
        {
            case "ko":
                bSelLang[0]     = true;
                bSelLang[1]     = false;
                bSelLang[2]     = false;
                break;
            case "en":
                bSelLang[1]     = true;
                bSelLang[0]     = false;
                bSelLang[2]     = false;
                break;
            case "ja":
                bSelLang[2]     = true;
                bSelLang[1]     = false;
                bSelLang[0]     = false;
                break;
        }

        // Both copies start equal, so leaving the screen without editing stores nothing.
        strNick     = gameManager.instance._MyUserID;
        strOldNick  = strNick;

        // Clears the popup gate on entry so the main-screen buttons respond even if the gate was
        // left set.
        gameManager.instance._nowOnPopup    = false;

        // Fills strMsg, strUI and strBtn from the current locale before OnGUI reads them by index.
        LoadXmlOptionMsg();
        LoadXmlOptionButton();

        ConnectServer.Instance.ConnGenApple();
        // Built from the user number, the Google ID and the locale code. An empty Google ID simply
        // leaves that parameter empty.
        urlCS                               = "http://203.0.113.10:4000/google/cs/main.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&Lang=" + gameManager.instance.m_localeCode;
    }

    /// <summary>
    /// Applies the locale's font to every text style of both skins that this screen draws with. It
    /// is called from Start and again after each language switch so the new script renders
    /// correctly.
    /// </summary>
    void ChangeLanguageLocale()
    {
        btnNormal.textArea.font   = gameManager.instance.m_localFont;
        btnNormal.label.font      = gameManager.instance.m_localFont;
        btnNormal.button.font     = gameManager.instance.m_localFont;

        btnLong.button.font       = gameManager.instance.m_localFont;
        btnLong.box.font          = gameManager.instance.m_localFont;
    }

    /// <summary>
    /// Draws the icons placed to the left of the main-screen buttons in scaled layout units. It is
    /// called from OnGUI before the buttons so they do not cover the buttons.
    /// </summary>
    void DrawIconNBox()
    {
        //settings
        Graphics.DrawTexture(new Rect(202 * screenDX, 138 * screenDY, 72 * screenDX, 72 * screenDY), txIconSound);
        Graphics.DrawTexture(new Rect(519 * screenDX, 138 * screenDY, 72 * screenDX, 72 * screenDY), txIconMusic);
        Graphics.DrawTexture(new Rect(200 * screenDX, 227 * screenDY, 72 * screenDX, 72 * screenDY), txIconHelp);
        Graphics.DrawTexture(new Rect(519 * screenDX, 227 * screenDY, 72 * screenDX, 72 * screenDY), txIconCS);

        Graphics.DrawTexture(new Rect(202 * screenDX, 327 * screenDY, 66 * screenDX, 72 * screenDY), txIconLang);
        Graphics.DrawTexture(new Rect(520 * screenDX, 335 * screenDY, 55 * screenDX, 54 * screenDY), txIconLog);
    }

    /// <summary>
    /// Draws the unregister confirmation window: a title from strMsg[1], a body chosen by
    /// stepUnregister, and No/Yes buttons. Unlike the main screen, these buttons do not check
    /// _nowOnPopup, because they are the popup.
    /// </summary>
    void DoWindowConfirmKakao(int widowID)
    {
        Graphics.DrawTexture(new Rect(0, 0, 562 * screenDX, 414 * screenDY), txPopBg);				            //Awake Bg 
        Graphics.DrawTexture(new Rect(17 * screenDX, 113 * screenDY, 526 * screenDX, 219 * screenDY), txPopUpInside);			    //Popup Bg


        stylePop.normal.textColor   = new Color(1, 1, 1);
        stylePop.fontSize           = (int)(Screen.height * 30f / 480f);
        GUI.Label(new Rect(164 * screenDX, 26 * screenDY, 370 * screenDX, 60 * screenDY), strMsg[1], stylePop);

        stylePop.fontSize           = (int)(Screen.height * 15f / 480f);
        if(stepUnregister == 1)
        {
            GUI.Label(new Rect(130 * screenDX, 170 * screenDY, 360 * screenDX, 120 * screenDY), strMsg[3], stylePop);
        }
        else if(stepUnregister == 2)
        {
            GUI.Label(new Rect(130 * screenDX, 180 * screenDY, 320 * screenDX, 60 * screenDY), strMsg[4], stylePop);
        }

        GUI.skin = btnNormal;

        // No cancels at either stage. It resets the stage to 0 and clears the gate, the backdrop
        // and the window flag.
        if (GUI.Button(new Rect(77 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[6]))      //No
        {
            Script_SoundManager.Instance.Effect_MenuBtn();

            stepUnregister = 0;

            gameManager.instance._nowOnPopup = false;
            nothingBg.bBg   = false;

            bPopKakao = false;
        }

        // Yes advances the confirmation. From stage 1 it sends the first ConnUnregister request
        // and shows the second message. From stage 2 it sends the second request, re-enables both
        // sound channels, closes the popup and quits. At stage 0 it does nothing.
        if (GUI.Button(new Rect(327 * screenDX, 335 * screenDY, 148 * screenDX, 60 * screenDY), strBtn[5]))      //Yes, 실제 삭제 버튼
        {
            Script_SoundManager.Instance.Effect_MenuBtn();

            if (stepUnregister == 1)
            {
                ConnectServer.Instance.ConnUnregister("333");
                stepUnregister = 2;
            }
            else if (stepUnregister == 2)
            {
                ConnectServer.Instance.ConnUnregister("444");
                
                Script_SoundManager.Instance.TurnONBGM();
                Script_SoundManager.Instance.TurnONEffect();
                
                stepUnregister = 0;

                gameManager.instance._nowOnPopup = false;
                nothingBg.bBg = false;

                bPopKakao = false;

                Application.Quit();
            }
        }
    }

    /// <summary>
    /// Shows three language rows. The selected row is an inert GUI.Box, and each other row is a
    /// button that runs the same switch sequence with its own locale code. The close button
    /// dismisses the popup without changes.
    /// </summary>
    void DoWindowChangeLang(int windowID)
    {
        Graphics.DrawTexture(new Rect(0, 14 * screenDY, 426*screenDX, 438 * screenDY), txPopBgSmall);

        GUI.skin = btnLong;

        if (bSelLang[0])
        {
            GUI.Box(new Rect(101 * screenDX, 91 * screenDY, 197 * screenDX, 60 * screenDY), string.Empty);
        }
        else
        {
            // Order matters here: the locale is saved and set first, because the XML loaders build
            // their resource paths from GetLocale(). The fonts, the jewel counter, the support URL
            // and the level missions are refreshed afterwards.
            if (GUI.Button(new Rect(101 * screenDX, 91 * screenDY, 197 * screenDX, 60 * screenDY), string.Empty))
            {
                Script_SoundManager.Instance.Effect_MenuBtn();

                bSelLang[0]     = true;
                bSelLang[1]     = false;
                bSelLang[2]     = false;
                
                PlayerPrefs.SetString("locale", "ko");
                gameManager.instance.isLoadLocal    = false;
                gameManager.instance.SetInitLocale("ko");
                LoadXmlOptionMsg();
                LoadXmlOptionButton();
                
                ChangeLanguageLocale();

                // This needs a scene object named "AppleJewelNum" carrying Script_CountAppleJewel;
                // otherwise GetComponent on a null result throws here.
                GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ChangeLanguage();
                gameManager.instance.m_localeRefresh    = true;
                
                // Rebuilt because the URL embeds the locale code that SetInitLocale has just
                // changed.
                urlCS   = "http://203.0.113.10:4000/google/cs/main.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&Lang=" + gameManager.instance.m_localeCode;

                //언어 선택하면 한 레벨 미션을 다시 받아놔야 한다.
                gameManager.instance._completedMissionAfterGame.Clear();
                ConnectServer.Instance.ConnConfirmLevelMission();
                
                ConnectServer.Instance.ConnNoticeForChangeLanguage();
                
                // Choosing a language closes the popup at once, clearing the gate and backdrop
                // just as the close button does.
                gameManager.instance._nowOnPopup = false;
                nothingBg.bBg   = false;

                bPopChangeLang  = false;
            }
        }

        // Each language name texture is drawn after its row control so it appears on top of the
        // box or button.
        Graphics.DrawTexture(new Rect(169 * screenDX, 111 * screenDY, 60 * screenDX, 20 * screenDY), txLang[0]);

        if (bSelLang[1])
        {
            GUI.Box(new Rect(101 * screenDX, 188 * screenDY, 197 * screenDX, 60 * screenDY), string.Empty);
        }
        else
        {
            if (GUI.Button(new Rect(101 * screenDX, 188 * screenDY, 197 * screenDX, 60 * screenDY), string.Empty))
            {
                Script_SoundManager.Instance.Effect_MenuBtn();

                bSelLang[1]     = true;
                bSelLang[0]     = false;
                bSelLang[2]     = false;
                
                PlayerPrefs.SetString("locale", "en");
                gameManager.instance.isLoadLocal    = false;
                gameManager.instance.SetInitLocale("en");
                LoadXmlOptionMsg();
                LoadXmlOptionButton();

                ChangeLanguageLocale();

                GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ChangeLanguage();
                gameManager.instance.m_localeRefresh    = true;

                urlCS   = "http://203.0.113.10:4000/google/cs/main.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&Lang=" + gameManager.instance.m_localeCode;

                //언어 선택하면 한 레벨 미션을 다시 받아놔야 한다.
                gameManager.instance._completedMissionAfterGame.Clear();
                ConnectServer.Instance.ConnConfirmLevelMission();
                
                ConnectServer.Instance.ConnNoticeForChangeLanguage();
                
                gameManager.instance._nowOnPopup = false;
                nothingBg.bBg   = false;

                bPopChangeLang  = false;
            }
        }

        Graphics.DrawTexture(new Rect(169 * screenDX, 208 * screenDY, 60 * screenDX, 20 * screenDY), txLang[1]);

        if (bSelLang[2])
        {
            GUI.Box(new Rect(101 * screenDX, 285 * screenDY, 197 * screenDX, 60 * screenDY), string.Empty);
        }
        else
        {
            if (GUI.Button(new Rect(101 * screenDX, 285 * screenDY, 197 * screenDX, 60 * screenDY), string.Empty))
            {
                Script_SoundManager.Instance.Effect_MenuBtn();

                bSelLang[2]     = true;
                bSelLang[0]     = false;
                bSelLang[1]     = false;
                
                PlayerPrefs.SetString("locale", "ja");
                gameManager.instance.isLoadLocal    = false;
                gameManager.instance.SetInitLocale("ja");
                LoadXmlOptionMsg();
                LoadXmlOptionButton();
                
                ChangeLanguageLocale();

                GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ChangeLanguage();
                gameManager.instance.m_localeRefresh    = true;

                urlCS   = "http://203.0.113.10:4000/google/cs/main.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&Lang=" + gameManager.instance.m_localeCode;

                //언어 선택하면 한 레벨 미션을 다시 받아놔야 한다.
                gameManager.instance._completedMissionAfterGame.Clear();
                ConnectServer.Instance.ConnConfirmLevelMission();
                
                ConnectServer.Instance.ConnNoticeForChangeLanguage();
                
                gameManager.instance._nowOnPopup = false;
                nothingBg.bBg   = false;

                bPopChangeLang  = false;
            }
        }

        Graphics.DrawTexture(new Rect(169 * screenDX, 305 * screenDY, 60 * screenDX, 20 * screenDY), txLang[2]);

        GUI.skin = btnClose;
        // The close button only hides the popup. bSelLang and the current locale stay unchanged.
        if (GUI.Button(new Rect(371 * screenDX, 0 * screenDY, 63 * screenDX, 64 * screenDY), string.Empty))
        {
            Script_SoundManager.Instance.Effect_MenuBtn();

            gameManager.instance._nowOnPopup = false;
            nothingBg.bBg   = false;

            bPopChangeLang  = false;
        }
    }

    /// <summary>
    /// Shows a Google row and a Facebook row. Each row offers register (strBtn[11]) or unregister
    /// (strBtn[12]) depending on the current sign-in state. Every action sets _isLogInOutStatus and
    /// leaves the popup open, so only the close button dismisses it.
    /// </summary>
    void DoWindowLogInOut(int windowID)
    {
        Graphics.DrawTexture(new Rect(0, 14 * screenDY, 426 * screenDX, 438 * screenDY), txPopBgSmall);

        GUI.skin = btnLong;

        // The Google state is judged only by whether _IDForGoogle is empty.
        if(gameManager.instance._IDForGoogle == string.Empty)
        {
            if (GUI.Button(new Rect(101 * screenDX, 110 * screenDY, 197 * screenDX, 60 * screenDY), strBtn[11]))               //Register
            {
                Script_SoundManager.Instance.Effect_MenuBtn();

                gameManager.instance._isLogInOutStatus  = true;
                // Sign-in and sign-out are requested through AndroidManager's Java bridge by
                // function name, with an empty argument.
                AndroidManager.GetInstance().CallJavaFunc("signin", string.Empty);
            }
        }
        else
        {
            if (GUI.Button(new Rect(101 * screenDX, 110 * screenDY, 197 * screenDX, 60 * screenDY), strBtn[12]))               //Unregister
            {
                Script_SoundManager.Instance.Effect_MenuBtn();

                gameManager.instance._isLogInOutStatus  = true;
                AndroidManager.GetInstance().CallJavaFunc("signOut", string.Empty);
            }
        }

        Graphics.DrawTexture(new Rect(112 * screenDX, 120 * screenDY, 39 * screenDX, 38 * screenDY), txIconGoogle);

        
        if(FB.IsLoggedIn)
        {
            if (GUI.Button(new Rect(101 * screenDX, 270 * screenDY, 197 * screenDX, 60 * screenDY), strBtn[12]))               //Unregister
            {
                Script_SoundManager.Instance.Effect_MenuBtn();

                gameManager.instance._isLogInOutStatus  = true;
                // _IDForFacebook is cleared right after the logout is requested, without waiting
                // for any result.
                FBInteractive.GetInstance().CallFBLogout();

                gameManager.instance._IDForFacebook     = string.Empty;
            }
        }
        else
        {
            if (GUI.Button(new Rect(101 * screenDX, 270 * screenDY, 197 * screenDX, 60 * screenDY), strBtn[11]))               //Register
            {
                Script_SoundManager.Instance.Effect_MenuBtn();

                gameManager.instance._isLogInOutStatus  = true;
                FBInteractive.GetInstance().CallFBLogin();
            }
        }

        Graphics.DrawTexture(new Rect(112 * screenDX, 280 * screenDY, 39 * screenDX, 38 * screenDY), txIconFacebook);


        // Closing clears the gate, the backdrop and bPopLogInOut. Any sign-in request already made
        // is not undone.
        GUI.skin = btnClose;
        if (GUI.Button(new Rect(371 * screenDX, 0 * screenDY, 63 * screenDX, 64 * screenDY), string.Empty))
        {
            Script_SoundManager.Instance.Effect_MenuBtn();

            gameManager.instance._nowOnPopup = false;
            nothingBg.bBg   = false;

            bPopLogInOut = false;
        }
    }

    /// <summary>
    /// Loads the "Message_" TextAsset for the current locale from Resources and copies each
    /// Messages/Options/msg and Messages/Options/ui node into strMsg and strUI at the index given
    /// by its id attribute.
    /// </summary>
    void LoadXmlOptionMsg()
    {
        string      locale                  = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
        TextAsset   textAsset               = (TextAsset)Resources.Load(locale);
        XmlDocument xml                     = new XmlDocument();
        // A null resolver stops the parser from fetching external DTDs or entities referenced by
        // the text.
        xml.XmlResolver                     = null;
        // Trimming matters because leading whitespace before an XML declaration makes LoadXml
        // throw. If the resource is missing, textAsset is null and this line throws.
        xml.LoadXml(textAsset.text.Trim());

        foreach (XmlNode node in xml.SelectNodes("Messages/Options/msg"))
        {
            // A missing id attribute throws on .Value. An id outside 0-9 throws when indexing. A
            // duplicate id overwrites the earlier text.
            int     id      = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);

            strMsg[id]      = node.InnerText;
        }

        foreach (XmlNode node in xml.SelectNodes("Messages/Options/ui"))
        {
            int     id      = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);

            strUI[id]      = node.InnerText;
        }
    }

    /// <summary>
    /// Works like LoadXmlOptionMsg but reads the "Button_" file for the current locale. Each
    /// Buttons/Option/button node fills strBtn at its id, which must be 0-15.
    /// </summary>
    void LoadXmlOptionButton()
    {
        string      locale                  = string.Format("StreamingAssets/Button_{0}", gameManager.instance.GetLocale());
        TextAsset   textAsset               = (TextAsset)Resources.Load(locale);
        XmlDocument xml                     = new XmlDocument();
        xml.XmlResolver                     = null;
        xml.LoadXml(textAsset.text.Trim());

        foreach (XmlNode node in xml.SelectNodes("Buttons/Option/button"))
        {
            int     id      = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);

            strBtn[id]      = node.InnerText;
        }
    }

    /// <summary>
    /// Public entry that closes every popup at once. It clears all three window flags, the backdrop
    /// and the popup gate, so the main-screen buttons respond again.
    /// </summary>
    public void PopOffFailedConnect()
    {
        bPopKakao               = false;

        nothingBg.bBg           = false;
        bPopChangeLang          = false;
        bPopLogInOut            = false;

        gameManager.instance._nowOnPopup    = false;
    }

    /// <summary>
    /// Handles a close-or-back request. If any popup or the backdrop is showing, it only closes
    /// them. Otherwise it stores an edited nickname locally, as the close button does, and loads
    /// the main menu, without the gate check or click sound.
    /// </summary>
    public void PopupOffOrBack()
    {
        if (bPopKakao || bPopChangeLang || bPopLogInOut || nothingBg.bBg)
        {
            PopOffFailedConnect();
        }
        else
        {
            // An edited name is trimmed to 8 characters and saved only when it differs from
            // strOldNick.
            if (strNick != strOldNick)
            {
                if (strNick.Length > 8)
                    strNick = strNick.Substring(0, 8);

                gameManager.instance._MyUserID = strNick;
                PlayerPrefs.SetString("UserNick", strNick);
            }

            Application.LoadLevel("SC_MainMenu");
        }
    }
}
