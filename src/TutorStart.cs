/*
 * Two MonoBehaviours drive the tutorial overlays and share state through gameManager.instance.
 * TutorStart waits one second, then decides whether to run the opening tutorial. If it runs, it
 * loads the locale's talk lines from XML and draws a full-screen GUI window with a blinking
 * character, a message box and a pulsing touch target. A touch on the target saves step 10 and
 * loads the game-select scene. Otherwise TutorStart records step 32 where needed and removes
 * itself. TutorStop is a popup that other game code opens with SetStopTutor(true, step); it pauses
 * the level UI, shows that step's text, and its button advances _stopTutorStep and unpauses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// Game 시작시 튜토리얼 창 처음 한번만 보여줌
public class TutorStart : MonoBehaviour
{
    /// <summary>
    /// Style of the full-screen window that DoWindowTutor draws into.
    /// </summary>
    public GUIStyle TutorStyle;
    // buttons
    public GUISkin btnNext;
    /// <summary>
    /// Skin for the touch button, which has no label and sits over the finger animation.
    /// </summary>
    public GUISkin btnTouch;
    // rect for window, character gui
    private Rect rectWoman, rectText, rectTextDescript, rectNextBtn;
    private Rect rectTouch, rectFinger;
    // textures for character, text interface
    private Texture txWoman, txCharClose;
    // texture for animation : character open & close
    private bool bCharClose;
    private float fTimeChar;

    private Texture txTextBg;
    /// <summary>
    /// DoWindowTutor alternates between indices 0 and 1, so at least two frames must be assigned.
    /// </summary>
    public Texture[] txTouchFinger;
    /// <summary>
    /// Grows by 2 per second. The parity of its integer part selects the finger frame.
    /// </summary>
    private float fRate;
    private float screenDX, screenDY;

    /// <summary>
    /// Talk lines of the tutor node whose id is 1, in document order, indexed by textStep.
    /// </summary>
    private List<string> dspTutor = new List<string>();

    /// <summary>
    /// Starts at 0 and must stay below dspTutor.Count, or the label lookup in DoWindowTutor throws.
    /// </summary>
    private int textStep;
    /// <summary>
    /// Set by the View* methods and read each frame by Update and DoWindowTutor.
    /// </summary>
    private bool isChar, isMsg, isBtn, isTouch;
    private Script_NothingBG nothingBg;
	private int stepTutor;
	/// <summary>
	/// Counts presses of the next button and also feeds the code sent by ConnFteDate.
	/// </summary>
	private int stepStatus;
	
	void Awake()
	{
		// Awake runs before Start, so nothingBg is set before Start and CheckOnOff use it.
		nothingBg = GetComponent<Script_NothingBG>();
	}
	
	// Use this for initialization
	IEnumerator Start ()
    {
		// Both factors reduce to Screen.width/960, so vertical positions also scale by width. At
		// 1920 wide both are 2.0, and a design y of 478 becomes 956.
		screenDX = (float)Screen.width/960;
		screenDY = (float)(2*Screen.width)/1920;
        // Start runs as a coroutine, so this delay passes before gameManager's step and level are
        // read.
        yield return new WaitForSeconds(1.0f);
		
		stepTutor = gameManager.instance._nowTutorStep;
        // Only a player at tutor step 0 and below level 2 gets the tutorial.
        if(stepTutor == 0 && gameManager.instance._MyLv < 2)
        {
			AndroidManager.GetInstance().CallJavaFunc("hideBanner" ,string.Empty);
            btnNext.label.font = gameManager.instance.m_localFont;
            // Example: a 480-high screen gives 18 and a 1080-high screen gives 40 (40.5
            // truncated).
            btnNext.label.fontSize = (int)(Screen.height*18/480f);

			// nothingBg sits at depth 3 and the window at depth 2. A lower GUI.depth draws on top,
			// so the background stays behind the window.
			nothingBg.guiDepth = 3;
            nothingBg.bBg = true;
            // Stays true until the touch button clears it.
            gameManager.instance._nowOnPopup = true;
            enabled = true;

			// Must come before StartTutorial. DoWindowTutor indexes dspTutor on the first frame
			// after isMsg is set.
			LoadXmlTutorial();
			gameManager.instance._nowTutorIng = true;
			
			// Sends 10 at start. The next button sends stepStatus + 10 and the touch button sends
			// 20.
			ConnectServer.Instance.ConnFteDate(10);
            StartTutorial();
        }
        else
        {
            // Trace: step 0 at level 5, or step 12 at level 1, both reach this line and set the
            // step to 32. Step 12 at level 5 leaves the step untouched.
            if(stepTutor == 0 || gameManager.instance._MyLv < 2)
            {
                gameManager.instance._nowTutorStep = 32;
                // Same PlayerPrefs key that the touch button writes.
                PlayerPrefs.SetInt("TutorStep", gameManager.instance._nowTutorStep);
            }
			gameManager.instance._nowTutorIng = false;
            enabled = false;
            nothingBg.guiDepth = 3;
            nothingBg.bBg = false;
            // Removes only this component. The GameObject and its Script_NothingBG remain, with
            // bBg turned off above.
            Destroy(this);
        }
	    
	}


    void OnGUI()
    {
        if ( enabled )
        {
            GUI.depth = 2;
            Rect rectWindow = new Rect(0*screenDX, 0*screenDY,(float)Screen.width, (float)Screen.height);

            // Window id 0, with the window filling the screen. DoWindowTutor draws its contents
            // each GUI pass.
            rectWindow = GUI.Window(0, rectWindow, DoWindowTutor, string.Empty, TutorStyle);
        }
    }

    // Update is called once per frame
    void Update()
    {

		// stepStatus reaches 2 only after two presses of the next button. isBtn is false in every
		// ViewMsgBox call in this class, so that button is never drawn and this branch stays
		// unreached. The increment afterwards makes sure it runs only once.
		if (stepStatus == 2)
        {
            ViewMsgBox(0, true, false);
            Vector2 vTouchRect = new Vector2 (825, 458);
            ViewTouch(vTouchRect);
			stepStatus++;
        }

        // Blink cycle: eyes open for the first 4 seconds, closed from 4.0 to 4.5 seconds, then the
        // timer resets. A blink therefore happens every 4.5 seconds.
        if(isChar)
        {
            fTimeChar += Time.deltaTime;
            if(fTimeChar > 4.0f)
            {
                bCharClose = true;
            }
            if(fTimeChar > 4.5f)
            {
                bCharClose = false;
                fTimeChar = 0.0f;
            }
        }
    }

    /// <summary>
    /// Draws the character, then the text box with its label, then the touch target. Later draws
    /// cover earlier ones.
    /// </summary>
    void DoWindowTutor( int windowID )
    {
        // character animation
        if(isChar)
        {
            if(bCharClose)
                GUI.DrawTexture(rectWoman, txCharClose);
            else
                GUI.DrawTexture(rectWoman, txWoman);
        }
        if (isMsg)
        {
            Graphics.DrawTexture(rectText, txTextBg);
            // The skin is set before the button and label, so both use btnNext, whose label font
            // Start replaced.
            GUI.skin = btnNext;
            if (isBtn && GUI.Button(rectNextBtn, string.Empty))
            {
				// Example: the first press gives stepStatus 1 and textStep 1 and sends 11. The
				// second gives 2 and 12, and Update then rebuilds the box at location 0.
				stepStatus ++;
				textStep ++;
				ConnectServer.Instance.ConnFteDate(stepStatus + 10);
                Script_SoundManager.Instance.Effect_MenuBtn();
            }
            GUI.Label(rectTextDescript, dspTutor[textStep]);
        }
        // touch icon button
        if (isTouch)
        {
            GUI.skin = btnTouch;
            // The button is invisible and covers the 264-unit square that ViewTouch centred on the
            // finger.
            if (GUI.Button(rectTouch, string.Empty))
            {
                GameObject.Find("Camera_Mainmenu").GetComponent<Script_MainMenu>().TouchBtnForTutor();
                Script_SoundManager.Instance.Effect_MenuBtn();
                // These values and the PlayerPrefs write are set before LoadLevel, so they already
                // hold when SC_GameSelect starts.
                gameManager.instance._nowOnPopup = false;
                gameManager.instance._nowTutorStep = 10;
				PlayerPrefs.SetInt("TutorStep", gameManager.instance._nowTutorStep);
                gameManager.instance.SetStatusScene(7);
				ConnectServer.Instance.ConnFteDate(20);
                Application.LoadLevel("SC_GameSelect");
            }
            fRate += 2.0f * Time.deltaTime;
            // Example: fRate 1.3 gives frame 1 and fRate 2.6 gives frame 0, so the frame switches
            // every half second.
            int nTexCur = (int)fRate % 2;
            Graphics.DrawTexture(rectFinger, txTouchFinger[nTexCur]);

        }
    }

    /// <summary>
    /// With bView false, only the character is hidden and its rect and textures are kept. Otherwise
    /// bLeft picks the side and both textures are loaded again.
    /// </summary>
    public void ViewCharacter(bool bLeft, bool bView)
    {
        if (!bView)
        {
            isChar = false;
            return;
        }
        if (bLeft)
        {
            // The negative width makes the rect span leftward from x 378 to x 9, which draws the
            // character mirrored on the left side.
            rectWoman = new Rect(378 * screenDX, 146 * screenDY, -369 * screenDX, 495 * screenDY);        // pine
        }

        else
        {
            rectWoman = new Rect(584 * screenDX, 146 * screenDY, 369 * screenDX, 495 * screenDY);        // pine
        }

        txWoman = Resources.Load("TutorChar/PineDefault_") as Texture;
        txCharClose = Resources.Load("TutorChar/PineDefault_close") as Texture;
        isChar = true;
    }

    /// <summary>
    /// Location 0 puts the box bottom-left, 1 puts it at the bottom shifted right by 167 units, and
    /// 2 puts it at the top. Any other value keeps the previous rects but still shows the box. bBtn
    /// decides whether the next button is drawn.
    /// </summary>
    public void ViewMsgBox(int location, bool bView, bool bBtn)
    {
        if (!bView)
        {
            isMsg = false;
            return;
        }
        switch (location)
        {
            case 0:
                rectText = new Rect(2 * screenDX, 478 * screenDY, 599 * screenDX, 161 * screenDY);
                // Example at scale 1 for location 2: the box is at (169, 2) and the button at
                // (654, 98), 105×61, inside the box's lower-right corner.
                rectNextBtn = new Rect(rectText.x + (485 * screenDX), rectText.y + (96 * screenDY), 105 * screenDX, 61 * screenDY);
                rectTextDescript = new Rect(10 * screenDX, 483 * screenDY, 589 * screenDX, 151 * screenDY);
                break;
            case 1:
                rectText = new Rect(169 * screenDX, 478 * screenDY, 599 * screenDX, 161 * screenDY);
                rectNextBtn = new Rect(rectText.x + (485 * screenDX), rectText.y + (96 * screenDY), 105 * screenDX, 61 * screenDY);
                rectTextDescript = new Rect(178 * screenDX, 483 * screenDY, 589 * screenDX, 151 * screenDY);
                break;
            case 2:
                rectText = new Rect(169 * screenDX, 2 * screenDY, 599 * screenDX, 161 * screenDY);
                rectNextBtn = new Rect(rectText.x + (485 * screenDX), rectText.y + (96 * screenDY), 105 * screenDX, 61 * screenDY);
                rectTextDescript = new Rect(178 * screenDX, 7 * screenDY, 589 * screenDX, 151 * screenDY);
                break;
            default:
                break;
        }
        // The background texture is loaded again on every visible call, whatever the location.
        txTextBg = Resources.Load("TutorChar/TutorTextBg") as Texture;
        isBtn = bBtn;
        isMsg = true;
    }

    /// <summary>
    /// Only sets isTouch to true. No method of this class hides the touch target again.
    /// </summary>
    public void ViewTouch(Vector2 vCenter)
    {
        // Example with centre (825, 458) at scale 1: a 264-unit square from (693, 326) to (957,
        // 590).
        rectTouch = new Rect((vCenter.x - 132) * screenDX, (vCenter.y - 132) * screenDY, 264 * screenDX, 264 * screenDY);
        // The finger's top-left corner sits on the centre, so the finger extends down and right
        // from the target.
        rectFinger = new Rect(vCenter.x * screenDX, vCenter.y * screenDY, 114 * screenDX, 127 * screenDY);
        isTouch = true;
    }

    /// <summary>
    /// First screen of the tutorial: character on the left, message box at the top without a next
    /// button, and the touch target.
    /// </summary>
    private void StartTutorial()
    {
		AndroidManager.GetInstance().CallJavaFunc("hideBanner" ,string.Empty);
        ViewCharacter(true, true);
        ViewMsgBox(2, true, false);
        Vector2 vTouchRect = new Vector2 (825, 458);
        ViewTouch(vTouchRect);
    }

    private void LoadXmlTutorial()
    {
        // Loaded from Resources by a locale-suffixed name. A missing asset makes TextXml null, and
        // the next use of .text throws.
        string strTutorXml = string.Format("StreamingAssets/TutorialXML_{0}", gameManager.instance.GetLocale());
        TextAsset TextXml = Resources.Load(strTutorXml) as TextAsset;
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, DTDs and external references in the file are not fetched during
        // parsing.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(TextXml.text.Trim());
        foreach (XmlNode xs in xmlDoc.SelectNodes("Tutorials/tutor"))
        {
            // Convert.ToInt16 throws on a non-numeric id or one outside the short range. A missing
            // id attribute fails at .Value.
            int nID = System.Convert.ToInt16(xs.Attributes.GetNamedItem("id").Value);
            // Talks under other tutor ids are ignored.
            if (nID == 1)
            {
                foreach (XmlNode xstep in xs.SelectNodes("talks/talk"))
                {
                    dspTutor.Add(xstep.InnerText);
                }
            }
        }
    }

    public bool CheckOnOff()
    {
        // Returns true while any of the three holds: the dimming background, this component being
        // enabled, or the global tutoring flag.
        if (nothingBg.bBg || enabled || gameManager.instance._nowTutorIng)
        {
            return true;
        }
        return false;
    }
}

/// 튜토리얼 메시지 팝업창
/// 게임 중 튜토리얼 스텝에 맞춰서
/// 실행 이후 이 클래스를 부착.
/// SetStopTutor()를 호출하여
/// 팝업창을 활성화하고 클릭
/// gameManager에 있는 튜토리얼 관련 bool 변수를
/// false 처리하여 바로 업데이트 될 수 있도록
public class TutorStop : MonoBehaviour
{
    /// <summary>
    /// Same width-based scaling as TutorStart: both factors equal Screen.width/960.
    /// </summary>
    private float screenDX, screenDY;

    /// <summary>
    /// Hidden in Awake and again by the popup button. SetStopTutor shows it only for steps 20, 21
    /// and 40.
    /// </summary>
    private MeshRenderer _meshRender;
    private Texture txNothing, txChar, txMsgBox;
    public GUIStyle styleMsg;
    public GUISkin btnNormal;

    private bool bStopGui = false;
    /// <summary>
    /// Slots are filled by XML id. Ids 0 to 4 fit these arrays, and ids 0 to 1 fit strBtn and
    /// strMission. A larger id throws IndexOutOfRangeException while loading.
    /// </summary>
    private string[] strMsgCombo = new string[5];
    private string[] strMsgBomb = new string[5];
    private string[] strMsgBurn = new string[5];
    private string[] strMsgGift = new string[5];
    private string[] strBlack = new string[5];
    private string[] strIce = new string[5];
    private string[] strBtn = new string[2];
    private string[] strMission = new string[2];
    /// <summary>
    /// Stays -1 until the first SetStopTutor call, and -1 matches no case in OnGUI.
    /// </summary>
    private int stepCase = -1;

    void Awake()
    {
        _meshRender = GetComponent<MeshRenderer>();
        _meshRender.enabled = false;
    }

    void Destroy()
    {
        Resources.UnloadUnusedAssets();
    }

    void Start()
    {
        screenDX = (float)Screen.width / 960;
        screenDY = (float)(2 * Screen.width) / 1920;
        styleMsg.font = gameManager.instance.m_localFont;
        btnNormal.button.font = gameManager.instance.m_localFont;
        // Scaled by height. At 720 pixels both the button and message fonts become 27.
        btnNormal.button.fontSize = (int)(Screen.height * 18 / 480f);
        styleMsg.fontSize = (int)(Screen.height * 18 / 480f);

        LoadXmlStopTutorial();

        txNothing = Resources.Load("Common/NothingBg") as Texture;
        txChar = Resources.Load("NetGame/char_tutor03") as Texture;
        txMsgBox = Resources.Load("TutorEnd/bg_tutortxtbox3") as Texture;
    }

    void OnGUI()
    {
        GUI.depth = 3;
        // Nothing is drawn until SetStopTutor sets bStopGui.
        if (bStopGui)
        {
            switch (stepCase)
            {
                // Only these steps dim the whole screen behind the popup.
                case 10:
                case 11:
                case 12:
                case 41:        // 사탕 설명
                case 51:
                    Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txNothing);
                    break;
                default :
                    break;
            }
            // The character and message box are drawn for every step. A step with no label case
            // below shows an empty box.
            Graphics.DrawTexture(new Rect(750 * screenDX, 370 * screenDY, 201 * screenDX, 268 * screenDY), txChar);
            Graphics.DrawTexture(new Rect(345 * screenDX, 274 * screenDY, 460 * screenDX, 212 * screenDY), txMsgBox);

            switch (stepCase)
            {
                case 10:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMsgCombo[0], styleMsg);
                    break;
                case 11:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMsgCombo[1], styleMsg);
                    break;
                case 12:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMsgCombo[2], styleMsg);
                    break;
                case 20:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMsgBomb[0], styleMsg);
                    break;
                case 21:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMsgBomb[1], styleMsg);
                    break;
                case 25:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strBlack[0], styleMsg);
                    break;
                case 26:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strBlack[1], styleMsg);
                    break;
                case 30:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMsgBurn[0], styleMsg);
                    break;
                case 31:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMsgBurn[1], styleMsg);
                    break;
                case 40:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMsgGift[0], styleMsg);
                    break;
                case 41:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMsgGift[1], styleMsg);
                    break;
                case 50:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strIce[0], styleMsg);
                    break;
                case 51:
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strIce[1], styleMsg);
                    break;
                case 1001:      //미션수행 설명1
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMission[0], styleMsg);
                    break;
                case 1002:      //미션수행 설명2
                    GUI.Label(new Rect(365 * screenDX, 291 * screenDY, 418 * screenDX, 163 * screenDY), strMission[1], styleMsg);
                    break;
                default:
                    break;
            }

            GUI.skin = btnNormal;
            // The button always shows strBtn[0], the button text with id 0 in the XML.
            if (GUI.Button(new Rect(586 * screenDX, 486* screenDY, 148 * screenDX, 60 * screenDY), strBtn[0]))
            {
                // The popup is hidden and the tutoring flag cleared first, whatever the step. The
                // step-specific advance and unpause follow.
                bStopGui = false;
                _meshRender.enabled = false;
				gameManager.instance._nowTutorIng = false;
                switch(stepCase)
                {
                    // In each pair of steps, the first only moves _stopTutorStep in memory. The
                    // second also writes the new value to PlayerPrefs: 12→10, 21→30, 26→40, 31→50,
                    // 41→70, 51→90 and 1002→1020.
                    case 10:
                        gameManager.instance._stopTutorStep = 1;
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        break;
                    case 11:
                        gameManager.instance._stopTutorStep = 2;
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        break;
                    case 12:
                        gameManager.instance._stopTutorStep = 10;      // step for glass brake
                        PlayerPrefs.SetInt("stopTutorStep", 10);
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        break;
                    case 20:
                        gameManager.instance._stopTutorStep = 21;      // step for glass brake
                        // Tutorial objects are put back in place before the level is unpaused.
                        GameObject.Find("Camera_PlaySgl24").GetComponent<Script_Play_SglLv24>().RestorePosTutorObj();
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        break;
                    case 21:
                        gameManager.instance._stopTutorStep = 30;      // step for glass brake
                        PlayerPrefs.SetInt("stopTutorStep", 30);
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        break;
                    case 25:
                        gameManager.instance._stopTutorStep = 35;      // step for empty tile move
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorStopBlackItem(false, true);
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        break;
                    case 26:
                        gameManager.instance._stopTutorStep = 40;      // step for empty tile move
                        PlayerPrefs.SetInt("stopTutorStep", 40);
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorStopBlack(false);
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorStopBlackItem(false, false);
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        break;
                    case 30:
                        gameManager.instance._stopTutorStep = 41;      // step for candy make
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorStopBurn(false);
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        break;
                    case 31:
                        gameManager.instance._stopTutorStep = 50;      // step for candy make
                        PlayerPrefs.SetInt("stopTutorStep", 50);
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorStopBurn(false);
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        break;
                    case 40:
                        gameManager.instance._stopTutorStep = 61;       // step for star make
                        // Levels 1 and 3 use the Camera_PlaySgl and Camera_UI objects. Every other
                        // level uses the 24 variants. Steps 10 to 31 and 1001/1002 always use
                        // Camera_UI24.
                        if(gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3)
                        {
                            GameObject.Find("Camera_PlaySgl").GetComponent<Script_Play_SglLv1>().RestorePosTutorObj();
                            GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetPauseForTutor(false, stepCase);
                        }
                        else
                        {
                            GameObject.Find("Camera_PlaySgl24").GetComponent<Script_Play_SglLv24>().RestorePosTutorObj();
                            GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        }
                        break;
                    case 41:
                        gameManager.instance._stopTutorStep = 70;       // step for star make
                        PlayerPrefs.SetInt("stopTutorStep", 70);
                        if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3)
                        {
                            GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetPauseForTutor(false, stepCase);
                        }
                        else
                        {
                            GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        }
                        break;
                    case 50:
                        gameManager.instance._stopTutorStep = 71;       // step for ice remove
                        if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3)
                        {
                            GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetTutorStopIceItem(false, true);
                            GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetPauseForTutor(false, stepCase);
                        }
                        else
                        {
                            GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorStopIceItem(false, true);
                            GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        }
                        break;
                    case 51:
                        gameManager.instance._stopTutorStep = 90;       // step for ice remove
                        PlayerPrefs.SetInt("stopTutorStep", 90);
                        if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3)
                        {
                            GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetTutorStopIce(false);
                            GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetTutorStopIceItem(false, false);
                            GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetPauseForTutor(false, stepCase);
                        }
                        else
                        {
                            GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorStopIce(false);
                            GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorStopIceItem(false, false);
                            GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        }
                        break;
                    case 1001:
                        // Step 1001 leaves _stopTutorStep and the pause untouched and only calls
                        // SetTutorForMissionAct.
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorForMissionAct();
                        break;
                    case 1002:        
                        gameManager.instance._stopTutorStep = 1020;
                        PlayerPrefs.SetInt("stopTutorStep", 1020);
                        GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(false, stepCase);
                        break;
                    default :
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Opens or closes the popup for a step. stepCase is stored even for an unlisted step, and an
    /// unlisted step leaves bStopGui unchanged. Example: (true, 25) at level 2 shows the popup,
    /// sets the black item with (true, false), sets _nowTutorIng and pauses Camera_UI24 with step
    /// 25.
    /// </summary>
    public void SetStopTutor(bool bset, int step)
    {
        stepCase = step;
        switch (stepCase)
        {
            case 10:
            case 11:
            case 12:
                bStopGui = bset;
                break;
            case 20:
            case 21:
                bStopGui = bset;
                // These steps also show the MeshRenderer together with the popup.
                _meshRender.enabled = bset;
                break;
            case 25:
                bStopGui = bset;
                GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorStopBlackItem(true, false);
                break;
            case 26:
                bStopGui = bset;
                break;
            case 30:
            case 31:
                bStopGui = bset;
                break;
            case 40:
                bStopGui = bset;
                _meshRender.enabled = bset;
                break;
            case 41:
                bStopGui = bset;
                break;
            case 50:
                bStopGui = bset;
                // Picks the UI object by level in the same way as the button handler.
                if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3)
                {
                    GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetTutorStopIceItem(true, false);
                }
                else
                {
                    GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetTutorStopIceItem(true, false);
                }
                break;
            case 51:
                bStopGui = bset;
                break;
            case 1001:
                bStopGui = bset;
                break;
            case 1002:
                bStopGui = bset;
                break;
            default :
                break;
        }
        // The game is paused only when opening. Calling with bset false does not unpause; the
        // popup button does that.
        if(bset)
        {
			gameManager.instance._nowTutorIng = true;
            if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3)
            {
                GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().SetPauseForTutor(true, step);
            }
            else
            {
                GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().SetPauseForTutor(true, step);
            }
        }
    }

    /// <summary>
    /// Reads the same locale file as TutorStart, but only the nodes under Tutorials/stop. Each
    /// group's talk id is its array slot. A duplicate id is overwritten by the later node, and
    /// slots with no node stay null.
    /// </summary>
    private void LoadXmlStopTutorial()
    {
        string strTutorXml = string.Format("StreamingAssets/TutorialXML_{0}", gameManager.instance.GetLocale());
        TextAsset TextXml = Resources.Load(strTutorXml) as TextAsset;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        // Parsing fails if the asset is missing, since TextXml would then be null.
        xmlDoc.LoadXml(TextXml.text.Trim());
        foreach (XmlNode xstop in xmlDoc.SelectNodes("Tutorials/stop/button"))
        {
            int nID = System.Convert.ToInt16(xstop.Attributes.GetNamedItem("id").Value);
            // strBtn[1] is filled here as well, though OnGUI reads only strBtn[0].
            strBtn[nID] = xstop.InnerText;
        }
        foreach (XmlNode xstop in xmlDoc.SelectNodes("Tutorials/stop/combo/talk"))
        {
            int nID = System.Convert.ToInt16(xstop.Attributes.GetNamedItem("id").Value);
            strMsgCombo[nID] = xstop.InnerText;
        }
        foreach (XmlNode xstop in xmlDoc.SelectNodes("Tutorials/stop/bomb/talk"))
        {
            int nID = System.Convert.ToInt16(xstop.Attributes.GetNamedItem("id").Value);
            strMsgBomb[nID] = xstop.InnerText;
        }
        foreach (XmlNode xstop in xmlDoc.SelectNodes("Tutorials/stop/burn/talk"))
        {
            int nID = System.Convert.ToInt16(xstop.Attributes.GetNamedItem("id").Value);
            strMsgBurn[nID] = xstop.InnerText;
        }
        foreach (XmlNode xstop in xmlDoc.SelectNodes("Tutorials/stop/gift/talk"))
        {
            int nID = System.Convert.ToInt16(xstop.Attributes.GetNamedItem("id").Value);
            strMsgGift[nID] = xstop.InnerText;
        }
        foreach (XmlNode xstop in xmlDoc.SelectNodes("Tutorials/stop/black/talk"))
        {
            int nID = System.Convert.ToInt16(xstop.Attributes.GetNamedItem("id").Value);
            strBlack[nID] = xstop.InnerText;
        }
        foreach (XmlNode xstop in xmlDoc.SelectNodes("Tutorials/stop/ice/talk"))
        {
            int nID = System.Convert.ToInt16(xstop.Attributes.GetNamedItem("id").Value);
            strIce[nID] = xstop.InnerText;
        }
        foreach (XmlNode xstop in xmlDoc.SelectNodes("Tutorials/stop/mission/talk"))
        {
            int nID = System.Convert.ToInt16(xstop.Attributes.GetNamedItem("id").Value);
            strMission[nID] = xstop.InnerText;
        }
    }
}
