/*
 * Shows the after-game experience popup: a bar worth 1000 exp per level fills in animated segments
 * for the base, item-bonus and character-bonus shares of the exp just earned. The popup also shows
 * the level digits, the level mission, the next unlocks and a level-up banner. Awake snapshots
 * level and exp from gameManager, loads textures and localized XML text, then disables the
 * component so Update and OnGUI stay idle until OnPopupExp splits the earned exp and enables it.
 * Each OnGUI pass advances stepGauge from the base gauge through the optional item and character
 * animations. statusOver and statusToss tell each later gauge where the previous segment ended,
 * and effIndex with fFRate time both the gauge sparkle and the new-record sparkle. Closing, by the
 * cancel button or PopupOFF, either starts the new-record popup and effect or hands control to the
 * tutorial or back to scene status 7.
 */
using System;
using System.Collections.Generic;

using System.Xml;

using UnityEngine;

public class Script_PopupExp : MonoBehaviour
{
    /// <summary>
    /// strUI and strBtn get three slots each, so LoadXmlExpUI can only store ids 0 to 2; the other
    /// three arrays are also sized by their field initializers.
    /// </summary>
    public Script_PopupExp()
    {
        strUI = new string[3];
        strBtn = new string[3];
        rectCompleteMission = new Rect[7];
        effExpGauge = new Texture[7];
        rectUse = new Rect[5];
    }
    /// <summary>
    /// Scale factors from the 960-unit layout to the screen; every Rect below multiplies x and
    /// width by screenDX and y and height by screenDY.
    /// </summary>
    private float screenDX;
    private float screenDY;
    private Texture txPopExpBg;
    private Texture txNumberExp;
    private Texture txGaugeExp;
    private Texture txGaugeNewExp;
    private Texture txIconSet;
    private Texture txCheckMission;
    /// <summary>
    /// True while the exp popup is drawn; OnGUI checks it first, and every close path clears it.
    /// </summary>
    private bool bPopupOn;

    private string[] strUI;
    private string[] strBtn;

    private Rect rectpop;

    /// <summary>
    /// Set when the new-record sparkle sequence runs; OnGUI then advances stepNewRec each frame
    /// until step 100 closes everything.
    /// </summary>
    private bool bNewRecord;
    /// <summary>
    /// Sequence index for the new-record effect: 1 for a game record, 2 for a total record, then 99
    /// as a silent pause, 3 and finally 100, which finishes the close.
    /// </summary>
    private int stepNewRec;
    private UnityEngine.Rect rectPopNew;
    /// <summary>
    /// True while the new-record window with its stars and confirm button is on screen.
    /// </summary>
    private bool bPopNewRecord;
    private Texture txPopNewRecordBg;
    private Texture txPopNewDifficult;
    private Texture txPopNewRecordText;
    private Texture txLevelStar;
    /// <summary>
    /// Tutorial step to resume when the popup closes; stays -1 unless CheckCurrentLevel maps the
    /// new level to a step and sets bTutorOn.
    /// </summary>
    private int nTutorStep = -1;

    private Texture txUseItem;
    /// <summary>
    /// Records which segments lie before the character share: 0 or 1 from the base gauge (1 means
    /// it passed 1000), 2, 3 or 4 from the item gauge; copied into statusOver when the character
    /// icon animation ends.
    /// </summary>
    private int statusToss = -1;

    public GUISkin btnNormal;

    private int nMyLevel;
    /// <summary>
    /// Exp inside the current level after the game; the drawing code treats 1000 as a full bar.
    /// </summary>
    private int nExp;
    /// <summary>
    /// Exp inside the level before the game; a value larger than nExp means the level rolled over
    /// during the game.
    /// </summary>
    private int nExpOld;
    /// <summary>
    /// Total exp earned this game, rebuilt from nExp and nExpOld in Awake and again in OnPopupExp.
    /// </summary>
    private int earnExp;
    private int subExpTotal;
    /// <summary>
    /// Shares of earnEmp drawn as separate segments: base, item bonus and character bonus;
    /// OnPopupExp derives them so the base gauge is followed by the bonus gauges in that order.
    /// </summary>
    private int expForNormal;
    private int expForItem;
    private int expForChar;

    /// <summary>
    /// Fill fractions of the 1000-exp bar: dOldExp is the exp held before the game, the others grow
    /// by Time.deltaTime / 10 per frame toward their share, so filling a whole bar takes ten
    /// seconds.
    /// </summary>
    private float dOldExp;
    private float dExpNormal;
    private float dExpItem;
    private float dExpChar;

    /// <summary>
    /// Decide whether the item and character segments follow the base gauge; only OnPopupExp sets
    /// them.
    /// </summary>
    private bool haveItem = false;
    private bool haveChar = false;

    /// <summary>
    /// Turns on the unlock list and the level-up banner; set by LoadXmlUnlock and by any gauge
    /// segment whose total passes 1000.
    /// </summary>
    private bool bLevelUp = false;
    private Texture txLevelUp;
    /// <summary>
    /// facScale is the 0 to 100 progress inside one banner phase, and aniStatus is the phase number
    /// used by EffectLevelUp.
    /// </summary>
    private float facScale;
    private int aniStatus;
    /// <summary>
    /// Banner rectangles in screen space: the banner grows from rectStart to rectMax, settles to
    /// rectDefault, pulses back to rectMax and rests at rectDefault.
    /// </summary>
    private Rect rectDefault;
    private Rect rectMax;
    private Rect rectStart;

    /// <summary>
    /// Unlock entries for the new level filled by LoadXmlUnlock; the array stays null until then,
    /// and cntUnlockElement counts the filled slots.
    /// </summary>
    private UpElement[] UnlockElement;

    private int cntUnlockElement;

    /// <summary>
    /// The completion stamp plays only when both flags are true: a level mission was completed this
    /// game and the last gauge segment has finished.
    /// </summary>
    private bool bCompleteLevelMission;
    private bool bExpGaugeEnd;
    private Texture txCompleteMission;
    private Texture txFullExp;
    private Rect[] rectCompleteMission = new Rect[7];
    
    /// <summary>
    /// Drives the completion stamp frames at three per second; statusComplete is 0 for no mission,
    /// nonzero to show the mission title, and 2 once the stamp has landed.
    /// </summary>
    private float fTimeCompleteMission;
    private int statusComplete;

    /// <summary>
    /// Shared by the gauge sparkle and the new-record sparkle: fFRate grows five units a second and
    /// effIndex is its frame number, so every starter of a sparkle resets both to 0.
    /// </summary>
    private float fFRate;
    private int effIndex;
    /// <summary>
    /// Seven sparkle frames loaded by LoadFrameForCustomize.
    /// </summary>
    private Texture[] effExpGauge = new Texture[7];

    /// <summary>
    /// Five icon rectangles; stepping through them at two per second makes the item or character
    /// icon pulse, and index 4 is the size it rests at.
    /// </summary>
    private Rect[] rectUse = new Rect[5];    

    public GUISkin skinText;
    public GUISkin skinCancel;

    /// <summary>
    /// Background dimmer on the same object; its bBg flag tells Update that a popup is still open.
    /// </summary>
    private Script_NothingBG nothingBG;

    /// <summary>
    /// bTutorOn chooses between resuming the tutorial and returning to the game-select screen on
    /// close; fTimeUse times the two-second icon animations.
    /// </summary>
    private bool bTutorOn;
    private float fTimeUse;
    /// <summary>
    /// Gauge phase: 0 base gauge, 2 item icon animation, 3 item gauge, 4 character icon animation,
    /// 5 character gauge.
    /// </summary>
    private int stepGauge;
    /// <summary>
    /// Tells ViewGaugeItem and ViewGaugeCharacter which earlier segments were drawn and whether the
    /// bar already restarted past 1000.
    /// </summary>
    private int statusOver;
    /// <summary>
    /// Latched once a gauge has finished and chosen the next phase, so the finished gauge keeps
    /// drawing during the icon animation without starting the next phase again.
    /// </summary>
    private bool bMoveOn;
    /// <summary>
    /// True when the character step follows the base gauge directly, so step 4 keeps drawing the
    /// base gauge instead of the item gauge.
    /// </summary>
    private bool bMoveToChar;

    private Texture txCharIcon;

    /// <summary>
    /// Top-left UV of the character icon cell in a 5 by 5 sheet, set by LoadCharacterIcon.
    /// </summary>
    private Vector2 uvCharIcon = Vector2.zero;
    
    void Awake()
    {
        // The level and exp values are read only here, so the popup works with whatever
        // gameManager holds when this object wakes.
        this.nMyLevel = gameManager.instance._MyLv;
        this.nExp = gameManager.instance._MyExp;
        this.nExpOld = gameManager.instance._MyExpOld;
        this.earnExp = gameManager.instance._nowGetExp;

        // A negative difference means the level rolled over: with 900 before and 150 after,
        // earnExp becomes 1000 - 900 + 150 = 250.
        this.subExpTotal = this.nExp - this.nExpOld;

        if (this.subExpTotal >= 0)
        {
            this.earnExp = subExpTotal;
        }
        else
        {
            this.earnExp = 1000 - this.nExpOld + this.nExp;
        }

        // Both scales come from Screen.width, so screenDY equals screenDX and the 960-unit layout
        // keeps its aspect ratio.
        screenDX = ((float)Screen.width / 960.0f);
        screenDY = (float)(2 * Screen.width) / 1920f;

        // nothingBG is fetched before InitLoad and OnGUI use it.
        nothingBG = GetComponent<Script_NothingBG>();

        InitLoad();

        // Disabled right away so Update and OnGUI do nothing until OnPopupExp turns the component
        // back on.
        enabled = false;
    }
    void Destroy()
    {
        Resources.UnloadUnusedAssets();
    }
	// Update is called once per frame
	void Update () 
    {
        // While the dimmer is on, the popup flag in gameManager is set every frame, which keeps
        // other screens treating a popup as open.
        if (nothingBG.bBg == true)
        {
            gameManager.instance._nowOnPopup = true;
        }
	}

    void InitLoad()
    {
        txPopExpBg = (Texture)Resources.Load("Gamemenu/LevelStatusPopBg");
        txNumberExp = (Texture)Resources.Load("Common/number_level");
        txGaugeExp = (Texture)Resources.Load("Gamemenu/Game_OpenGauge_levelpop");
        txGaugeNewExp = (Texture)Resources.Load("Shopmenu/ExpGaugeBlue");
        txIconSet = (Texture)Resources.Load("Gamemenu/Icon_LevelUnlock2");
        txLevelUp = (Texture)Resources.Load("Gamemenu/LevelStatus_Up");
        txCheckMission = (Texture)Resources.Load("Gamemenu/Icon_CompleCheck");
        txCompleteMission = (Texture)Resources.Load("Gamemenu/MissionLevelcompleteBtn");
        txFullExp = (Texture)Resources.Load("Gamemenu/levelup_epfull");

        txUseItem = (Texture)Resources.Load("Items/Items");

        txLevelStar = (Texture)Resources.Load("Gamemenu/GameLevelStarIcon");

        txPopNewRecordBg = (Texture)Resources.Load("Gamemenu/bg_newrecord");
        // Locale picks the localized new-record title and difficulty label; unknown locales fall
        // back to the English images.
        switch (gameManager.instance.GetLocale())
        {
            case "en":
                txPopNewDifficult = (Texture)Resources.Load("Gamemenu/txt_difficulty_en");
                txPopNewRecordText = (Texture)Resources.Load("Gamemenu/txt_newrecord_en");
                break;
            case "ko":
                txPopNewDifficult = (Texture)Resources.Load("Gamemenu/txt_difficulty_ko");
                txPopNewRecordText = (Texture)Resources.Load("Gamemenu/txt_newrecord_ko");
                break;
            case "ja":
                txPopNewDifficult = (Texture)Resources.Load("Gamemenu/txt_difficulty_ja");
                txPopNewRecordText = (Texture)Resources.Load("Gamemenu/txt_newrecord_ja");
                break;
            default:
                txPopNewDifficult = (Texture)Resources.Load("Gamemenu/txt_difficulty_en");
                txPopNewRecordText = (Texture)Resources.Load("Gamemenu/txt_newrecord_en");
                break;                        
        }

        // rectpop is the group for the exp popup and rectPopNew the group for the new-record
        // window; drawing inside each is relative to its top-left corner.
        rectpop = new Rect(307 * this.screenDX, 129 *this.screenDY, 395 * this.screenDX, 428 * this.screenDY);
        rectPopNew = new UnityEngine.Rect(157 * this.screenDX, 139 * this.screenDY, 647 * this.screenDX, 363 * this.screenDY);

        // rectStart is a small rectangle near the middle of rectDefault, so the banner appears to
        // grow out of its resting place.
        rectDefault = new Rect(311 * this.screenDX, 53 * this.screenDY, 382 * this.screenDX, 88 * this.screenDY);
        rectMax = new Rect(243 * this.screenDX, 40 * this.screenDY, 517 * this.screenDX, 115 * this.screenDY);
        rectStart = new Rect(475 * this.screenDX, 88 * this.screenDY, 50 * this.screenDX, 17 * this.screenDY);

        // The character icon is loaded only for an active, used character or an exam character
        // with nonzero exp, which matches the first part of the test OnPopupExp uses before
        // setting haveChar.
        if ((gameManager.instance._MyCurrentChar._using == true && gameManager.instance._MyCurrentChar._active == true)
            || gameManager.instance._UsingExamCharacter == true)
        {
            if (gameManager.instance._MyCurrentChar._exp != 0)
            {
                LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level);
            }
        }

        // Frames 1 to 4 share almost the same corner and vary in size between 58 and 62 units, so
        // cycling them makes a small pulse; frame 0 is a smaller 30-unit icon.
        rectUse[0] = new Rect(323 * this.screenDX, 78 * this.screenDY, 30 * this.screenDX, 30 * this.screenDY);
        rectUse[1] = new Rect(307 * this.screenDX, 62 * this.screenDY, 62 * this.screenDX, 62 * this.screenDY);
        rectUse[2] = new Rect(309 * this.screenDX, 64 * this.screenDY, 58 * this.screenDX, 58 * this.screenDY);
        rectUse[3] = new Rect(307 * this.screenDX, 62 * this.screenDY, 61 * this.screenDX, 61 * this.screenDY);
        rectUse[4] = new Rect(308 * this.screenDX, 63 * this.screenDY, 60 * this.screenDX, 60 * this.screenDY);

        // The UI strings and sparkle frames must be loaded before OnGUI first runs, which happens
        // only after OnPopupExp enables the component.
        LoadXmlExpUI();

        LoadFrameForCustomize();   

        skinText.label.font = gameManager.instance.m_localFont;
        skinText.box.font = gameManager.instance.m_localFont;
        btnNormal.button.font = gameManager.instance.m_localFont;

        // Font sizes scale with screen height from a 480-pixel reference: at 960 pixels high the
        // label font is 24 and the box and button fonts are 30.
        skinText.label.fontSize = (int)((Screen.height * 12) / 480);
        skinText.box.fontSize = (int)((Screen.height * 15) / 480);
        btnNormal.button.fontSize = (int)((Screen.height * 15) / 480);
    }

    void OnGUI()
    {
        // Everything inside this block draws in rectpop coordinates except the level-up banner,
        // which EffectLevelUp draws after the group closes.
        if (bPopupOn == true)
        {
            GUI.depth = 2;

            GUI.BeginGroup(rectpop);

            PopupLevel();

            if (this.bLevelUp == true)
            {
                // The unlock list is drawn only after a level-up, because UnlockElement exists
                // only after LoadXmlUnlock.
                ViewNext1();
                ViewNext2();
            }            

            // Called every frame, but it draws nothing until a level mission is complete and the
            // last gauge segment has finished.
            this.EffectCompleteMission(this.bCompleteLevelMission, this.bExpGaugeEnd);

            GUI.skin = skinCancel;

            // Cancel button in the popup corner; clicking it at any gauge phase closes the popup
            // immediately.
            if (GUI.Button(new Rect(332 * this.screenDX, 365 * this.screenDY, 63 * this.screenDX, 64 * this.screenDY), string.Empty))
            {
                 // A pending record keeps the dimmer on and swaps to the new-record window; the
                 // tutorial or scene change waits until the record effect reaches step 100.
                 if(CheckNewRecord() == true)
                 {
                     Script_SoundManager.Instance.Effect_RenewRecord();
                     this.bPopNewRecord = true;
                     bPopupOn = false;
                 }
                 else
                 {
                     nothingBG.bBg = false;
                     bPopupOn = false;

                     // At a tutorial level-up the tutorial is resumed at nTutorStep instead of
                     // returning to scene status 7.
                     if (bTutorOn == true)
                     {
                         gameManager.instance._nowTutorStep = nTutorStep;
                         GameObject.Find("TutorialB").GetComponent<TutorialB>().ContinueTutorial(nTutorStep);    
                     }
                     else
                     {
                         gameManager.instance.SetStatusScene(7);
                         // Completed missions are announced through the slide popup before the
                         // world score is shown; both branches clear the popup flag first.
                         if (gameManager.instance._completedMissionAfterGame.Count > 0)
                         {
                             gameManager.instance._nowOnPopup = false;
			                 GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
                             GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ViewMyWorldScore();
                         }
                         else
                         {
                             gameManager.instance._nowOnPopup = false;
                             GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ViewMyWorldScore();
                         }
                     }
                     enabled = false;
                 }
            }

            GUI.EndGroup();

            // Drawn after EndGroup so the banner uses full-screen coordinates and is not clipped
            // to rectpop.
            if (this.bLevelUp == true)
            {
                EffectLevelUp();
            }
        }
        //신기록 팝업
        if (bPopNewRecord == true)
        {
            GUI.BeginGroup(rectPopNew);
            DrawNewRecordPop();
            GUI.EndGroup();
        }

        //신기록 이펙트
        if (bNewRecord == true)
        {
            GUI.depth = 2;
            // Steps 1, 2, 3 and 99 animate the sparkle; EffectNewRecord moves stepNewRec forward,
            // and step 100 ends the sequence.
            switch (stepNewRec)
            {
                case 1:
                    EffectNewRecord(1);
                    break;
                case 2:
                    EffectNewRecord(2);
                    break;
                case 3:
                    EffectNewRecord(3);
                    break;
                case 99:
                    EffectNewRecord(99);
                    break;
                case 100:
                    // Final step: resume the tutorial or return to scene status 7, then clear both
                    // record flags so CheckNewRecord returns false next time, and disable the
                    // component.
                    if (bTutorOn == true)
                    {
                        gameManager.instance._nowTutorStep = nTutorStep;
                        GameObject.Find("TutorialB").GetComponent<TutorialB>().ContinueTutorial(nTutorStep);    
                    }
                    else
                    {
                        gameManager.instance.SetStatusScene(7);
                        if (gameManager.instance._completedMissionAfterGame.Count > 0)
                        {
                            gameManager.instance._nowOnPopup = false;
			                GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
                        }
                        else
                        {
                            gameManager.instance._nowOnPopup = false;
                        }
                    }
                    nothingBG.bBg = false;
                    gameManager.instance._NewRecordGame = false;
                    gameManager.instance._NewRecordTotal = false;
                    bNewRecord = false;
                    enabled = false;
                    break;
                default:
                    break;
            }
        }
    }

    void DrawNewRecordPop()
    {
        Graphics.DrawTexture(new UnityEngine.Rect(0 * screenDX, 0 * screenDY, 647 * screenDX, 363 * screenDY), txPopNewRecordBg);

        Graphics.DrawTexture(new UnityEngine.Rect(97 * screenDX, 43 * screenDY, 459 * screenDX, 77 * screenDY), txPopNewRecordText);
        Graphics.DrawTexture(new UnityEngine.Rect(251 * screenDX, 146 * screenDY, 160 * screenDX, 37 * screenDY), txPopNewDifficult);

        int cnt = 0;        
        int num = 0;

        // Each _GameLevel value maps to a star count; any other value leaves num at 0 and no stars
        // are drawn.
        switch (gameManager.instance._GameLevel)
        {
            case 1:
                num = 2;
                break;
            case 2:
                num = 3;
                break;
            case 3:
                num = 5;
                break;
            case 4:
                num = 6;
                break;
            case 5:
                num = 4;
                break;
            case 6:
                num = 1;
                break;
            case 7:
                num = 7;
                break;
            case 8:
                num = 8;
                break;
            default:
                break;
        }

        // Stars are centred on x 295: with 3 stars the left edges are 215, 295 and 375. Seven or
        // eight stars use smaller 70-unit spacing, so 8 stars run from 50 to 540.
        if (num > 6)
        {
            for (cnt = 0; cnt < num; cnt++)
            {
                Graphics.DrawTexture(new UnityEngine.Rect((295 - (num - 1) * 35 + 70 * cnt) * screenDX, 186 * screenDY, 68 * screenDX, 65 * screenDY), txLevelStar);
            }
        }
        else
        {
            for (cnt = 0; cnt < num; cnt++)
            {
                Graphics.DrawTexture(new UnityEngine.Rect((295 - (num - 1) * 40 + 80 * cnt) * screenDX, 186 * screenDY, 70 * screenDX, 67 * screenDY), txLevelStar);
            }
        }

        GUI.skin = btnNormal;

        // Confirm starts the new-record sparkle: the shared frame counters are reset so
        // EffectNewRecord starts from frame 0, and the dimmer is released.
        if (GUI.Button(new UnityEngine.Rect(261 * screenDX, 276 * screenDY, 146 * screenDX, 60 * screenDY), strBtn[0]))
        {
            Script_SoundManager.Instance.Effect_RenewRecord();
            this.bNewRecord = true;
            nothingBG.bBg = false;
            this.bPopNewRecord = false;
            effIndex = 0;
            fFRate = 0;
        }
    }

    //Setting
    public void OnPopupExp()
    {
        // Opening resets the gauge fills and the banner phase; stepGauge, statusOver, bMoveOn and
        // the icon timers keep the values they already hold.
        bPopupOn = true;
        nothingBG.bBg = true;
        gameManager.instance._nowOnPopup = true;
        this.aniStatus = 0;
        this.dExpNormal = 0.0f;
        this.dExpItem = 0.0f;
        this.dExpChar = 0.0f;        

        // Same rollover rule as Awake: with 950 before and 200 after, earnExp is 250.
        this.subExpTotal = this.nExp - this.nExpOld;

        if (this.subExpTotal >= 0)
        {
            this.earnExp = subExpTotal;
        }
        else
        {
            this.earnExp = 1000 - this.nExpOld + this.nExp;
        }

        // A character bonus needs an active or exam character with nonzero exp and a positive
        // bonus percent; otherwise only the base and item shares are used.
        if(((gameManager.instance._MyCurrentChar._using == true && gameManager.instance._MyCurrentChar._active == true)
            || gameManager.instance._UsingExamCharacter == true) && gameManager.instance._MyCurrentChar._exp != 0 && gameManager.instance._MyCurrentChar._expPercent > 0)
        {
            if(gameManager.instance._MyCurrentChar._exp != 0 && gameManager.instance._MyCurrentChar._expPercent > 0)
            {
                this.haveChar = true;
                // Removes the character bonus: with earnExp 240 and a 20 percent bonus, temp =
                // 24000 / 120 = 200 and the character share is 40.
                int temp = (int)((this.earnExp * 100) / (100.0f + gameManager.instance._MyCurrentChar._expPercent));

                if (gameManager.instance._UseItemPlusExp == 0)
                {
                    this.expForItem = 0;

                    this.expForNormal = temp;
                    this.expForChar = this.earnExp - this.expForNormal;
                }
                else if (gameManager.instance._UseItemPlusExp == 1)
                {
                    haveItem = true;

                    // A +30 item takes its share out of temp: with temp 200, expForNormal = 20000
                    // / 130 = 153, expForItem = (int)(153 * 0.3) = 45, and the character gets 240
                    // - 153 - 45 = 42.
                    this.expForNormal = (int)((temp * 100) / 130.0f);
                    this.expForItem = (int)(this.expForNormal * 0.3f);

                    this.expForChar = this.earnExp - this.expForNormal - this.expForItem;
                }
                else
                {
                    haveItem = true;

                    // A +50 item works the same way: with temp 200, expForNormal = 133, expForItem
                    // = (int)66.5 = 66, and the character gets 240 - 133 - 66 = 41.
                    this.expForNormal = (int)((temp * 100) / 150.0f);
                    this.expForItem = (int)(this.expForNormal * 0.5f);

                    this.expForChar = this.earnExp - this.expForNormal - this.expForItem;
                }
            }
        }
        else
        {
            // Without a character that adds exp, a _UseItemPlusExp value other than 0, 1 or 2 leaves
            // expForNormal and the other parts at their previous values.
            if (gameManager.instance._UseItemPlusExp == 0)
            {
                this.expForChar = 0;
                this.expForItem = 0;

                this.expForNormal = this.earnExp;
            }
			else if (gameManager.instance._UseItemPlusExp == 1)
            {
                haveItem = true;
                this.expForChar = 0;

                // Without a character the item share is the remainder: earnExp 130 with a +30 item
                // gives expForNormal 100 and expForItem 30.
                this.expForNormal = (int)((this.earnExp * 100) / 130.0f);
                this.expForItem = this.earnExp - this.expForNormal;
            }
            else if (gameManager.instance._UseItemPlusExp == 2)
            {
                haveItem = true;
                this.expForChar = 0;

                this.expForNormal = (int)((this.earnExp * 100) / 150.0f);
                this.expForItem = this.earnExp - this.expForNormal;
            }
        }

        // Starts from the stored mission status; a completed mission numbered 1001 in this game's
        // list switches to the animated completion stamp.
        statusComplete = gameManager.instance._nowLevelSpecialMission._statusComplete;

        for (int i = 0; i < gameManager.instance._completedMissionAfterGame.Count; i++)
        {
            if(gameManager.instance._completedMissionAfterGame[i]._no == 1001)
            {
                statusComplete = 1;
                fTimeCompleteMission = 0.0f;
                this.SetRectCompleteLevelMission();                
                bCompleteLevelMission = true;
            }
        }

        // A rollover means a level-up: the tutorial step for the new level is chosen and its
        // unlock entries are loaded before the popup is drawn.
        if (this.subExpTotal < 0)
        {
            this.CheckCurrentLevel();
            this.LoadXmlUnlock();
        }
        // SetStatusScene(13) while open. Every close outside the tutorial restores it to 7.
        gameManager.instance.SetStatusScene(13);
        enabled = true;
    }

    /// <summary>
    /// Closes the popup directly, without the new-record check or tutorial hand-off that the cancel
    /// button and PopupOFF perform.
    /// </summary>
    public void EndPopupExp()
    {
        nothingBG.bBg = false;        
        bPopupOn = false;
        gameManager.instance._nowOnPopup = false;
        gameManager.instance.SetStatusScene(7);
        enabled = false;
    }

    private void PopupLevel()
    {        
        // The background covers the group origin, so every other position in PopupLevel is
        // relative to the popup corner.
        Graphics.DrawTexture(new Rect(0, 0, 375 * this.screenDX, 410 * this.screenDY), this.txPopExpBg);

        skinText.label.fontSize = (int)((Screen.height * 13) / 480);

        GUI.skin = skinText;

        GUI.Label(new Rect(33 * this.screenDX, 143 * this.screenDY, 92 * this.screenDX, 30 * this.screenDY), strUI[0]);
        GUI.Label(new Rect(33 * this.screenDX, 186 * this.screenDY, 92 * this.screenDX, 30 * this.screenDY), strUI[1]);
        GUI.Label(new Rect(33 * this.screenDX, 236 * this.screenDY, 149 * this.screenDX, 25 * this.screenDY), strUI[2]);

        skinText.label.fontSize = (int)((Screen.height * 12) / 480);

        // Only one gauge routine runs per frame; each icon animation also keeps drawing the gauge
        // that came before it so the bar does not disappear.
        switch (this.stepGauge)
        {
            #region 0 NormalGauge
            case 0:
                ViewGaugeNormal();
                break;
            #endregion

            #region 2 GaugeItem
            case 2:
                // fTimeUse grows two units a second, so the animation cycles frames 0 to 4 once
                // and ends after about two seconds, when fTimeUse passes 4.
                fTimeUse += 2.0f * Time.deltaTime;
                int indexUse = (int)fTimeUse % 5;
                Graphics.DrawTexture(rectUse[indexUse], txUseItem, new Rect(2.0f / 3.0f, 0.25f, 1.0f / 3.0f, 0.25f), 0, 0, 0, 0);
                ViewGaugeNormal();

                // Clearing bMoveOn here lets ViewGaugeItem choose the next phase when its own fill
                // completes.
                if (fTimeUse > 4.0f)
                {
                    fTimeUse = 0.0f;

                    this.stepGauge = 3;

                    this.bMoveOn = false;
                }
                break;
            #endregion

            #region 3 GaugeItemOverflow
            // The item gauge draws the base segments itself, and the icon stays at its resting
            // size while the item share fills.
            case 3:
                ViewGaugeItem();
                Graphics.DrawTexture(rectUse[4], txUseItem, new Rect(2.0f / 3.0f, 0.25f, 1.0f / 3.0f, 0.25f), 0, 0, 0, 0);
                break;
            #endregion

            #region 4 GaugeCharacter            
            case 4:
                fTimeUse += 2.0f * Time.deltaTime;
                int indexToss = (int)fTimeUse % 5;

                // Uses the 0.2-wide cell picked by LoadCharacterIcon from the 5 by 5 character
                // sheet.
                Graphics.DrawTexture(rectUse[indexToss], txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0);

                // bMoveToChar tells whether the base gauge or the item gauge was the last one
                // drawn.
                if (bMoveToChar)
                {
                    this.ViewGaugeNormal();
                }
                else
                {
                    this.ViewGaugeItem();
                }

                if (fTimeUse > 4.0f)
                {
                    fTimeUse = 0.0f;

                    // statusOver takes the segment layout recorded by the previous gauge so
                    // ViewGaugeCharacter knows where to start.
                    this.statusOver = this.statusToss;

                    this.stepGauge = 5;

                    this.bMoveOn = false;
                }
                break;
            #endregion

            #region 5 GaugeCharacterOverflow
            case 5:
                ViewGaugeCharacter();
                Graphics.DrawTexture(rectUse[4], txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0);
                break;
            #endregion
            default:
                break;
        }

        // The level digits, earned-exp box and mission row are drawn on top of the gauge every
        // frame.
        ViewLevel();

        ViewEarnExp();

        ViewLevelMissionCheck();
    }

    /// <summary>
    /// Fills the base share. Past 1000 the bar restarts from zero with only the overflow; otherwise
    /// the new exp is appended after the exp held before the game.
    /// </summary>
    private void ViewGaugeNormal()
    {
        if ((this.nExpOld + expForNormal) > 1000)//레벨업 && 비교
        {
            // Overflow example: 800 held plus 500 earned gives 1300, so the bar restarts and fills
            // to 0.3; anything more than a full extra level is clamped to a full bar.
            float factorExp = (this.nExpOld + expForNormal - 1000) / 1000.0f;

            if (factorExp > 1)
            {
                factorExp = 1;
            }

            if (this.dExpNormal < factorExp)
            {
                this.dExpNormal += Time.deltaTime / 10;
            }
            else
            {
                // When the fill is complete the next phase is chosen once: the item animation if
                // an item was used, else the character animation, else the sparkle at the bar end
                // and the completion stamp are allowed.
                if (!this.bMoveOn)
                {
                    this.statusOver = 1;
                    this.statusToss = 1;

                    this.dExpNormal = factorExp;

                    if (this.haveItem == true)
                    {
                        this.stepGauge = 2;

                        this.bMoveOn = true;
                    }
                    else if (this.haveChar == true)
                    {
                        this.bMoveToChar = true;

                        this.stepGauge = 4;

                        this.bMoveOn = true;
                    }
                    else
                    {
                        // The sparkle x is the filled length in 224-unit bar space; EffectExpGauge
                        // scales it.
                        float _x = 224.0f * this.dExpNormal;
                        EffectExpGauge(_x);
                        this.bExpGaugeEnd = true;
                    }
                }
            }

            Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpNormal * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpNormal, 1), 0, 0, 0, 0);

            // Any pass over 1000 shows the level-up banner, whether or not LoadXmlUnlock ran.
            this.bLevelUp = true;
        }
        else
        {
            // dOldExp is set only in this branch, and the item and character gauges reuse it to
            // place their segments after the earlier exp.
            this.dOldExp = this.nExpOld / 1000.0f;

            Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dOldExp * this.screenDX, 24 * this.screenDY), txGaugeExp, new Rect(0, 0, this.dOldExp, 1), 0, 0, 0, 0);



            // With 400 held and 300 earned, the old part fills 0.4 of the bar and the new part
            // grows to 0.3 starting at x 72 + 224 * 0.4.
            float factorExp = expForNormal / 1000.0f;

            if (this.dExpNormal < factorExp)
            {
                this.dExpNormal += Time.deltaTime / 10;
            }
            else
            {
                if (!this.bMoveOn)
                {
                    this.statusOver = 0;
                    this.statusToss = 0;

                    this.dExpNormal = factorExp;

                    if (this.haveItem == true)
                    {
                        this.stepGauge = 2;

                        this.bMoveOn = true;
                    }
                    else if (this.haveChar == true)
                    {
                        this.bMoveToChar = true;

                        this.stepGauge = 4;

                        this.bMoveOn = true;
                    }
                    else
                    {
                        float _x = 224.0f * (this.dOldExp + this.dExpNormal);
                        EffectExpGauge(_x);
                        this.bExpGaugeEnd = true;
                    }
                }
            }

            // The UV rectangle starts at dOldExp too, so the new segment shows the matching slice
            // of the gauge texture rather than its left end.
            Graphics.DrawTexture(new Rect(((72 + (224.0f * dOldExp)) * this.screenDX), 87 * this.screenDY, (224.0f * dExpNormal) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dOldExp, 0, dExpNormal, 1), 0, 0, 0, 0);

            // The full-exp tag appears only when the base share alone is worth a full bar.
            if (factorExp >= 1.0f)
            {
                Graphics.DrawTexture(new UnityEngine.Rect(155 * this.screenDX, 90 * this.screenDY, 50 * this.screenDX, 19 * this.screenDY), this.txFullExp);
            }
        }
    }

    /// <summary>
    /// Fills the item share after the base share. statusOver 0 means the base share stayed within
    /// the level and 1 means the bar already restarted, and a second pass over 1000 restarts it
    /// again.
    /// </summary>
    private void ViewGaugeItem()
    {
        if (this.statusOver == 0)
        {
            // With 900 held, 50 base and 100 item, the total is 1050, so the bar restarts and the
            // item part fills to 0.05; statusToss 4 then records that the bar now holds only the
            // item overflow.
            if (this.nExpOld + this.expForNormal + this.expForItem > 1000)
            {
                float factorExp = (this.nExpOld + this.expForNormal + this.expForItem - 1000) / 1000.0f;

                if (factorExp > 1)
                {
                    factorExp = 1;
                }

                if (this.dExpItem < factorExp)
                {
                    this.dExpItem += Time.deltaTime / 10;
                }
                else
                {
                    if (!this.bMoveOn)
                    {
                        // When the item fill completes, the character animation follows if there
                        // is a character bonus; otherwise the sparkle and completion stamp are
                        // enabled.
                        if (this.haveChar == true)
                        {
                            this.statusToss = 4;

                            this.dExpItem = factorExp;

                            this.stepGauge = 4;

                            this.bMoveOn = true;
                        }
                        else
                        {
                            this.statusToss = 4;

                            this.dExpItem = factorExp;

                            float _x = 224.0f * this.dExpItem;
                            EffectExpGauge(_x);
                            this.bExpGaugeEnd = true;
                        }
                    }
                }

                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpItem * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpItem, 1), 0, 0, 0, 0);

                this.bLevelUp = true;
            }
            else
            {
                // No overflow: the old and base segments are redrawn as they ended, and the item
                // segment is appended after both.
                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dOldExp * this.screenDX, 24 * this.screenDY), txGaugeExp, new Rect(0, 0, this.dOldExp, 1), 0, 0, 0, 0);

                Graphics.DrawTexture(new Rect(((72 + (224 * dOldExp)) * this.screenDX), 87 * this.screenDY, (224 * dExpNormal) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dOldExp, 0, dExpNormal, 1), 0, 0, 0, 0);



                float factorExp = expForItem / 1000.0f;

                if (this.dExpItem < factorExp)
                {
                    this.dExpItem += Time.deltaTime / 10;
                }
                else
                {
                    if (!this.bMoveOn)
                    {
                        if (this.haveChar == true)
                        {
                            // statusToss 2 records that old, base and item segments are all on the
                            // bar for the character gauge.
                            this.statusToss = 2;

                            this.dExpItem = factorExp;

                            this.stepGauge = 4;

                            this.bMoveOn = true;
                        }
                        else
                        {
                            this.statusToss = 2;

                            this.dExpItem = factorExp;

                            float _x = 224.0f * (this.dOldExp + this.dExpNormal + this.dExpItem);
                            EffectExpGauge(_x);

                            this.bExpGaugeEnd = true;
                        }
                    }
                }

                Graphics.DrawTexture(new Rect(((72 + (224 * dOldExp) + (224 * dExpNormal)) * this.screenDX), 87 * this.screenDY, (224 * dExpItem) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dOldExp + dExpNormal, 0, dExpItem, 1), 0, 0, 0, 0);

                if (factorExp >= 1.0f)
                {
                    Graphics.DrawTexture(new UnityEngine.Rect(155 * this.screenDX, 90 * this.screenDY, 50 * this.screenDX, 19 * this.screenDY), this.txFullExp);
                }
            }
        }
        else if (this.statusOver == 1)
        {
            // The bar already restarted after the base share: with 800 held and 500 base it holds
            // 300, so 800 item reaches 1100 and restarts again at 0.1.
            if (this.nExpOld + this.expForNormal - 1000 + this.expForItem > 1000)
            {
                float factorExp = (this.nExpOld + this.expForNormal - 1000 + this.expForItem - 1000) / 1000.0f;

                if (factorExp > 1)
                {
                    factorExp = 1;
                }

                if (this.dExpItem < factorExp)
                {
                    this.dExpItem += Time.deltaTime / 10;
                }
                else
                {
                    if (!this.bMoveOn)
                    {
                        if (this.haveChar == true)
                        {
                            this.statusToss = 4;

                            this.dExpItem = factorExp;

                            this.stepGauge = 4;

                            this.bMoveOn = true;
                        }
                        else
                        {
                            this.statusToss = 4;

                            this.dExpItem = factorExp;

                            float _x = 224.0f * dExpItem;
                            EffectExpGauge(_x);

                            this.bExpGaugeEnd = true;
                        }
                    }
                }

                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpItem * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpItem, 1), 0, 0, 0, 0);

                this.bLevelUp = true;
            }
            else
            {
                // The base segment now starts at x 72 because the old exp was cleared by the first
                // restart, and the item segment follows it.
                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpNormal * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpNormal, 1), 0, 0, 0, 0);



                float factorExp = expForItem / 1000.0f;

                if (this.dExpItem < factorExp)
                {
                    this.dExpItem += Time.deltaTime / 10;
                }
                else
                {
                    if (!this.bMoveOn)
                    {
                        if (this.haveChar == true)
                        {
                            // statusToss 3 records a bar that restarted once and holds the base
                            // and item segments.
                            this.statusToss = 3;

                            this.dExpItem = factorExp;

                            this.stepGauge = 4;

                            this.bMoveOn = true;
                        }
                        else
                        {
                            this.statusToss = 3;

                            this.dExpItem = factorExp;

                            float _x = 224.0f * (this.dExpNormal + this.dExpItem);
                            EffectExpGauge(_x);

                            this.bExpGaugeEnd = true;
                        }
                    }
                }

                Graphics.DrawTexture(new Rect(((72 + (224 * dExpNormal)) * this.screenDX), 87 * this.screenDY, (224 * dExpItem) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dExpNormal, 0, dExpItem, 1), 0, 0, 0, 0);

                if (factorExp >= 1.0f)
                {
                    Graphics.DrawTexture(new UnityEngine.Rect(155 * this.screenDX, 90 * this.screenDY, 50 * this.screenDX, 19 * this.screenDY), this.txFullExp);
                }
            }
        }
    }

    /// <summary>
    /// Fills the character share, which is the last segment: statusOver 0 to 4 tells which earlier
    /// segments are on the bar and how many 1000 marks were already passed. No later phase follows,
    /// so completion only enables the sparkle and stamp.
    /// </summary>
    private void ViewGaugeCharacter()
    {
        if (this.statusOver == 0)
        {
            // statusOver 0 means only old and base exp precede: 900 held, 50 base and 100
            // character give 1050, so the bar restarts at 0.05.
            if (this.nExpOld + this.expForNormal + this.expForChar > 1000)
            {
                float factorExp = (this.nExpOld + this.expForNormal + this.expForChar - 1000) / 1000.0f;

                if (factorExp > 1)
                {
                    factorExp = 1;
                }

                if (this.dExpChar < factorExp)
                {
                    this.dExpChar += Time.deltaTime / 10;
                }
                else
                {
                    // No bMoveOn latch here: once filled, the fraction is pinned and the sparkle
                    // keeps animating each frame until its frames run out.
                    this.dExpChar = factorExp;

                    float _x = 224.0f * dExpChar;
                    EffectExpGauge(_x);
                    this.bExpGaugeEnd = true;
                }

                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpChar * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpChar, 1), 0, 0, 0, 0);

                this.bLevelUp = true;
            }
            else
            {
                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dOldExp * this.screenDX, 24 * this.screenDY), txGaugeExp, new Rect(0, 0, this.dOldExp, 1), 0, 0, 0, 0);

                Graphics.DrawTexture(new Rect(((72 + (224 * dOldExp)) * this.screenDX), 87 * this.screenDY, (224 * dExpNormal) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dOldExp, 0, dExpNormal, 1), 0, 0, 0, 0);



                float factorExp = expForChar / 1000.0f;

                if (this.dExpChar < factorExp)
                {
                    this.dExpChar += Time.deltaTime / 10;
                }
                else
                {
                    this.dExpChar = factorExp;

                    float _x = 224.0f * (this.dOldExp + this.dExpNormal + this.dExpChar);
                    EffectExpGauge(_x);
                    this.bExpGaugeEnd = true;
                }

                Graphics.DrawTexture(new Rect(((72 + (224 * dOldExp) + (224 * dExpNormal)) * this.screenDX), 87 * this.screenDY, (224 * dExpChar) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dOldExp + dExpNormal, 0, dExpChar, 1), 0, 0, 0, 0);

                if (factorExp >= 1.0f)
                {
                    Graphics.DrawTexture(new UnityEngine.Rect(155 * this.screenDX, 90 * this.screenDY, 50 * this.screenDX, 19 * this.screenDY), this.txFullExp);
                }
            }
        }
        else if (statusOver == 1)
        {
            // statusOver 1: the base share already restarted the bar, so 1000 is taken off before
            // the character share is added.
            if (this.nExpOld + this.expForNormal - 1000 + this.expForChar > 1000)
            {
                float factorExp = (this.nExpOld + this.expForNormal - 1000 + this.expForChar - 1000) / 1000.0f;

                if (factorExp > 1)
                {
                    factorExp = 1;
                }

                if (this.dExpChar < factorExp)
                {
                    this.dExpChar += Time.deltaTime / 10;
                }
                else
                {
                    this.dExpChar = factorExp;

                    float _x = 224.0f * dExpChar;
                    EffectExpGauge(_x);
                    this.bExpGaugeEnd = true;
                }

                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpChar * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpChar, 1), 0, 0, 0, 0);

                this.bLevelUp = true;
            }
            else
            {
                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpNormal * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpNormal, 1), 0, 0, 0, 0);



                float factorExp = expForChar / 1000.0f;

                if (this.dExpChar < factorExp)
                {
                    this.dExpChar += Time.deltaTime / 10;
                }
                else
                {
                    this.dExpChar = factorExp;

                    float _x = 224.0f * (this.dExpChar + this.dExpNormal);
                    EffectExpGauge(_x);

                    this.bExpGaugeEnd = true;
                }

                Graphics.DrawTexture(new Rect(((72 + (224 * dExpNormal)) * this.screenDX), 87 * this.screenDY, (224 * dExpChar) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dExpNormal, 0, dExpChar, 1), 0, 0, 0, 0);

                if (factorExp >= 1.0f)
                {
                    Graphics.DrawTexture(new UnityEngine.Rect(155 * this.screenDX, 90 * this.screenDY, 50 * this.screenDX, 19 * this.screenDY), this.txFullExp);
                }
            }

        }
        else if (this.statusOver == 2)
        {
            // statusOver 2: old, base and item segments are all on the bar, and the character
            // share is tested against the sum of all four.
            if (this.nExpOld + this.expForNormal + this.expForItem + this.expForChar > 1000)
            {
                float factorExp = (this.nExpOld + this.expForNormal + this.expForItem + this.expForChar - 1000) / 1000.0f;

                if (factorExp > 1)
                {
                    factorExp = 1;
                }

                if (this.dExpChar < factorExp)
                {
                    this.dExpChar += Time.deltaTime / 10;
                }
                else
                {
                    this.dExpChar = factorExp;

                    float _x = 224.0f * dExpChar;
                    EffectExpGauge(_x);
                    this.bExpGaugeEnd = true;
                }

                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpChar * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpChar, 1), 0, 0, 0, 0);

                this.bLevelUp = true;
            }
            else
            {
                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dOldExp * this.screenDX, 24 * this.screenDY), txGaugeExp, new Rect(0, 0, this.dOldExp, 1), 0, 0, 0, 0);

                Graphics.DrawTexture(new Rect(((72 + (224 * dOldExp)) * this.screenDX), 87 * this.screenDY, (224 * dExpNormal) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dOldExp, 0, dExpNormal, 1), 0, 0, 0, 0);
                Graphics.DrawTexture(new Rect(((72 + (224 * dOldExp) + (224 * dExpNormal)) * this.screenDX), 87 * this.screenDY, (224 * dExpItem) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dOldExp + dExpNormal, 0, dExpItem, 1), 0, 0, 0, 0);



                float factorExp = expForChar / 1000.0f;

                if (this.dExpChar < factorExp)
                {
                    this.dExpChar += Time.deltaTime / 10;
                }
                else
                {
                    this.dExpChar = factorExp;

                    float _x = 224.0f * (this.dOldExp + this.dExpNormal + this.dExpItem + this.dExpChar);
                    EffectExpGauge(_x);
                    this.bExpGaugeEnd = true;
                }

                Graphics.DrawTexture(new Rect(((72 + (224 * dOldExp) + (224 * dExpNormal) + (224 * dExpItem)) * this.screenDX), 87 * this.screenDY, (224 * dExpChar) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dOldExp + dExpNormal + dExpItem, 0, dExpChar, 1), 0, 0, 0, 0);

                if (factorExp >= 1.0f)
                {
                    Graphics.DrawTexture(new UnityEngine.Rect(155 * this.screenDX, 90 * this.screenDY, 50 * this.screenDX, 19 * this.screenDY), this.txFullExp);
                }
            }
        }
        else if (this.statusOver == 3)
        {
            // statusOver 3: the bar restarted once after the base share and holds base and item
            // before the character share.
            if (this.nExpOld + this.expForNormal - 1000 + this.expForItem + this.expForChar > 1000)
            {
                float factorExp = (this.nExpOld + this.expForNormal - 1000 + this.expForItem + this.expForChar - 1000) / 1000.0f;

                if (factorExp > 1)
                {
                    factorExp = 1;
                }

                if (this.dExpChar < factorExp)
                {
                    this.dExpChar += Time.deltaTime / 10;
                }
                else
                {
                    this.dExpChar = factorExp;

                    float _x = 224.0f * dExpChar;
                    EffectExpGauge(_x);
                    this.bExpGaugeEnd = true;
                }

                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpChar * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpChar, 1), 0, 0, 0, 0);

                this.bLevelUp = true;
            }
            else
            {
                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpNormal * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpNormal, 1), 0, 0, 0, 0);
                Graphics.DrawTexture(new Rect(((72 + (224 * dExpNormal)) * this.screenDX), 87 * this.screenDY, (224 * dExpItem) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dExpNormal, 0, dExpItem, 1), 0, 0, 0, 0);



                float factorExp = expForChar / 1000.0f;

                if (this.dExpChar < factorExp)
                {
                    this.dExpChar += Time.deltaTime / 10;
                }
                else
                {
                    this.dExpChar = factorExp;

                    float _x = 224.0f * (this.dExpItem + this.dExpNormal + this.dExpChar);
                    EffectExpGauge(_x);

                    this.bExpGaugeEnd = true;
                }

                Graphics.DrawTexture(new Rect(((72 + (224 * dExpNormal) + (224 * dExpItem)) * this.screenDX), 87 * this.screenDY, (224 * dExpChar) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dExpNormal + dExpItem, 0, dExpChar, 1), 0, 0, 0, 0);

                if (factorExp >= 1.0f)
                {
                    Graphics.DrawTexture(new UnityEngine.Rect(155 * this.screenDX, 90 * this.screenDY, 50 * this.screenDX, 19 * this.screenDY), this.txFullExp);
                }
            }
        }
        else if (this.statusOver == 4)
        {
            // statusOver 4: the overflow test here subtracts 1000 after both the base and item
            // parts, and the non-overflow drawing keeps only the item segment before the character
            // share.
            if (this.nExpOld + this.expForNormal - 1000 + this.expForItem - 1000 + this.expForChar > 1000)
            {
                float factorExp = (this.nExpOld + this.expForNormal - 1000 + this.expForItem - 1000 + this.expForChar - 1000) / 1000.0f;

                if (factorExp > 1)
                {
                    factorExp = 1;
                }

                if (this.dExpChar < factorExp)
                {
                    this.dExpChar += Time.deltaTime / 10;
                }
                else
                {
                    this.dExpChar = factorExp;

                    float _x = 224.0f * dExpChar;
                    EffectExpGauge(_x);

                    this.bExpGaugeEnd = true;
                }

                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpChar * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpChar, 1), 0, 0, 0, 0);

                this.bLevelUp = true;
            }
            else
            {
                Graphics.DrawTexture(new Rect(72 * this.screenDX, 87 * this.screenDY, 224 * this.dExpItem * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(0, 0, this.dExpItem, 1), 0, 0, 0, 0);



                float factorExp = expForChar / 1000.0f;

                if (this.dExpChar < factorExp)
                {
                    this.dExpChar += Time.deltaTime / 10;
                }
                else
                {
                    this.dExpChar = factorExp;

                    float _x = 224.0f * (this.dExpItem + this.dExpChar);
                    EffectExpGauge(_x);

                    this.bExpGaugeEnd = true;
                }

                Graphics.DrawTexture(new Rect(((72 + (224 * dExpItem)) * this.screenDX), 87 * this.screenDY, (224 * dExpChar) * this.screenDX, 24 * this.screenDY), txGaugeNewExp, new Rect(dExpItem, 0, dExpChar, 1), 0, 0, 0, 0);

                if (factorExp >= 1.0f)
                {
                    Graphics.DrawTexture(new UnityEngine.Rect(155 * this.screenDX, 90 * this.screenDY, 50 * this.screenDX, 19 * this.screenDY), this.txFullExp);
                }
            }
        }
    }

    /// <summary>
    /// Draws the level as digits from a 13-cell number strip, right to left: level 27 puts 7 at x
    /// 243 and 2 at x 215.
    /// </summary>
    private void ViewLevel()
    {
        int TempLevel = this.nMyLevel;

        int TempNum = TempLevel % 10;
        int TempCnt = 0;

        // The loop below draws nothing for 0, so level 0 draws a single zero cell here.
        if (TempLevel == 0)
        {
            Graphics.DrawTexture(new Rect(243 * this.screenDX, 30 * this.screenDY, 33 * this.screenDX, 41 * this.screenDY), txNumberExp, new Rect(0, 0, 1.0f / 13.0f, 1), 0, 0, 0, 0);
        }

        while (TempLevel != 0)
        {
            Graphics.DrawTexture(new Rect((243 - 28 * TempCnt) * this.screenDX, 30 * this.screenDY, 33 * this.screenDX, 41 * this.screenDY), txNumberExp, new Rect(TempNum / 13.0f, 0, 1.0f / 13.0f, 1), 0, 0, 0, 0);

            TempLevel /= 10;
            TempNum = TempLevel % 10;
            TempCnt++;
        }
    }

    private void ViewEarnExp()
    {
        skinText.label.fontSize = (int)((Screen.height * 13) / 480);

        GUI.skin = skinText;

        // The box shows a running total that matches the segments drawn so far: base only up to
        // the item animation, base plus item through the character animation, then the full
        // earnExp.
        switch(this.stepGauge)
        {
            case 0:
            case 1:
            case 2:
                GUI.Box(new Rect(187 * this.screenDX, 137 * this.screenDY, 100 * this.screenDX, 25 * this.screenDY), "+ " + this.expForNormal.ToString());
                break;
            case 3:
            case 4:
                GUI.Box(new Rect(187 * this.screenDX, 137 * this.screenDY, 100 * this.screenDX, 25 * this.screenDY), "+ " + (this.expForNormal + this.expForItem).ToString());
                break;
            case 5:
                GUI.Box(new Rect(187 * this.screenDX, 137 * this.screenDY, 100 * this.screenDX, 25 * this.screenDY), "+ " + this.earnExp.ToString());
                break;
            default:
                break;
        }
    }    

    private void ViewLevelMissionCheck()
    {
        skinText.label.fontSize = (int)((Screen.height * 13) / 480);

        GUI.skin = skinText;

        // The title shows whenever a mission is tracked; the check mark and static badge appear
        // once the stamp animation has set statusComplete to 2.
        if (statusComplete != 0)
        {
            GUI.Box(new Rect(132 * this.screenDX, 182 * this.screenDY, 180 * this.screenDX, 25 * this.screenDY), gameManager.instance._nowLevelSpecialMission._title);

            if (statusComplete == 2)
            {
                Graphics.DrawTexture(new Rect(313 * this.screenDX, 179 * this.screenDY, 23 * this.screenDX, 23 * this.screenDY), txCheckMission);

                Graphics.DrawTexture(new Rect(20 * this.screenDX, 18 * this.screenDY, 68 * this.screenDX, 63 * this.screenDY), this.txCompleteMission);
            }
        }        
    }	

    /// <summary>
    /// Maps the new level to the tutorial step resumed on close. Some levels also store a
    /// navigation stop step in gameManager and PlayerPrefs, and levels not listed leave bTutorOn
    /// false.
    /// </summary>
    private void CheckCurrentLevel()
    {
        switch(this.nMyLevel)
        {
            case 2:
                this.nTutorStep = 1001;
                this.bTutorOn = true;
                break;
            case 3:
                //튜터리얼 네비게이션
                gameManager.instance._stopTutorStep = 10;
                PlayerPrefs.SetInt("stopTutorStep", 10);
                this.nTutorStep = 1003; 
                this.bTutorOn = true;                                
                break;
            case 4:
                //튜터리얼 네비게이션
                gameManager.instance._stopTutorStep = 40;
                PlayerPrefs.SetInt("stopTutorStep", 40);
                this.nTutorStep = 1004;
                this.bTutorOn = true;
                break;
            case 5:
                gameManager.instance._cntConnMainForRating = -1;
                this.nTutorStep = 1005; 
                this.bTutorOn = true;
                break;
            case 6:
                //튜터리얼 네비게이션
                gameManager.instance._stopTutorStep = 50;
                PlayerPrefs.SetInt("stopTutorStep", 50);
                this.nTutorStep = 1012; 
                this.bTutorOn = true;
                break;
            case 7:
                this.nTutorStep = 1016; 
                this.bTutorOn = true;
                break;
            case 8:
                this.nTutorStep = 1013; 
                this.bTutorOn = true;
                break;
            case 9:
                this.nTutorStep = 1014; 
                this.bTutorOn = true;
                break;
            case 10:
                this.nTutorStep = 1011; 
                this.bTutorOn = true;
                break;
            case 13:
                this.nTutorStep = 1019; 
                this.bTutorOn = true;
                break;
            case 17:
                this.nTutorStep = 1017; 
                this.bTutorOn = true;
                break;
            case 20:
                this.nTutorStep = 1018; 
                this.bTutorOn = true;
                break;
            case 23:
                this.nTutorStep = 1020; 
                this.bTutorOn = true;
                break;
            case 27:
                this.nTutorStep = 1021; 
                this.bTutorOn = true;
                break;
            case 30:
                this.nTutorStep = 1022; 
                this.bTutorOn = true;
                break;
            case 32:
                //튜터리얼 네비게이션
                gameManager.instance._stopTutorStep = 1001;
                PlayerPrefs.SetInt("stopTutorStep", 1001);
                this.nTutorStep = 1035; 
                this.bTutorOn = true;
                break;
            case 34:
                this.nTutorStep = 1028;
                this.bTutorOn = true;
                break;
            case 36:
                this.nTutorStep = 1023;
                this.bTutorOn = true;
                break;
            case 38:
                this.nTutorStep = 1025;
                this.bTutorOn = true;
                break;
            case 40:
                this.nTutorStep = 1027;
                this.bTutorOn = true;
                break;
            case 42:
                this.nTutorStep = 1039;
                this.bTutorOn = true;
                break;
            case 44:
                this.nTutorStep = 1031;
                this.bTutorOn = true;
                break;
            case 46:
                this.nTutorStep = 1029;
                this.bTutorOn = true;
                break;
            case 48:
                this.nTutorStep = 1034;
                this.bTutorOn = true;
                break;
            case 50:
                this.nTutorStep = 1032;
                this.bTutorOn = true;
                break;
            case 60:
                this.nTutorStep = 1036;
                this.bTutorOn = true;
                break;
            default:
                this.bTutorOn = false;
                break;
        }
    }

    private void ViewNext2()
    {
        // Second unlock row; it needs at least two entries, and the count is tested first so the
        // array is not touched when LoadXmlUnlock never ran.
        if (this.cntUnlockElement > 1
            && UnlockElement[0]._title != string.Empty)
        {
            Graphics.DrawTexture(new Rect(38 * this.screenDX, 319 * this.screenDY, 58 * this.screenDX, 58 * this.screenDY), this.txIconSet, new Rect(5.0f / 6.0f, 5.0f / 6.0f, 1.0f / 6.0f, 1.0f / 6.0f), 0, 0, 0, 0);
            Graphics.DrawTexture(new Rect(38 * this.screenDX, 319 * this.screenDY, 58 * this.screenDX, 58 * this.screenDY), this.txIconSet, new Rect(UnlockElement[1]._uv.x, UnlockElement[1]._uv.y, 1.0f / 6.0f, 1.0f / 6.0f), 0, 0, 0, 0);

            GUI.skin = skinText;

            if (UnlockElement[1]._title != string.Empty)
            {
                GUI.Label(new Rect(121 * this.screenDX, 333 * this.screenDY, 225 * this.screenDX, 35 * this.screenDY), UnlockElement[1]._title);
            }            
        }
    }

    private void ViewNext1()
    {
        // First unlock row; a zero count short-circuits before UnlockElement is read, which covers
        // level-ups shown by the gauge without LoadXmlUnlock.
        if (this.cntUnlockElement != 0
            && UnlockElement[0]._title != string.Empty)
        {
            // A frame cell from the 6 by 6 icon sheet is drawn first, then the unlock icon from
            // its own cell over it.
            Graphics.DrawTexture(new Rect(38 * this.screenDX, 259 * this.screenDY, 58 * this.screenDX, 58 * this.screenDY), this.txIconSet, new Rect(5.0f / 6.0f, 5.0f / 6.0f, 1.0f / 6.0f, 1.0f / 6.0f), 0, 0, 0, 0);
            Graphics.DrawTexture(new Rect(38 * this.screenDX, 259 * this.screenDY, 58 * this.screenDX, 58 * this.screenDY), this.txIconSet, new Rect(UnlockElement[0]._uv.x, UnlockElement[0]._uv.y, 1.0f / 6.0f, 1.0f / 6.0f), 0, 0, 0, 0);

            GUI.skin = skinText;

            if (UnlockElement[0]._title != string.Empty)
            {
                GUI.Label(new Rect(121 * this.screenDX, 273 * this.screenDY, 225 * this.screenDX, 35 * this.screenDY), UnlockElement[0]._title);
            }            
        }
    }

    /// <summary>
    /// Four banner phases at 100 units a second: grow start to max in one second, shrink to default
    /// in one second, grow back in half a second, shrink again in one second, then stay at
    /// rectDefault.
    /// </summary>
    private void EffectLevelUp()
    {
        if (this.aniStatus == 0)
        {
            this.facScale += 100.0f * Time.deltaTime;

            // Linear interpolation: facScale / 100 is the share of the way from rectStart to
            // rectMax, for example halfway after half a second.
            float _x = this.rectStart.x + (((this.rectMax.x - this.rectStart.x) / 100) * this.facScale);
            float _y = this.rectStart.y + (((this.rectMax.y - this.rectStart.y) / 100) * this.facScale);
            float _width = this.rectStart.width + (((this.rectMax.width - this.rectStart.width) / 100) * this.facScale);
            float _height = this.rectStart.height + (((this.rectMax.height - this.rectStart.height) / 100) * this.facScale);

            Graphics.DrawTexture(new Rect(_x, _y, _width, _height), txLevelUp);

            if (facScale > 100)
            {
                this.aniStatus++;
                this.facScale = 0;
            }
        }
        else if (this.aniStatus == 1)
        {
            this.facScale += 100.0f * Time.deltaTime;

            float _x = this.rectMax.x - (((this.rectMax.x - this.rectDefault.x) / 100) * this.facScale);
            float _y = this.rectMax.y - (((this.rectMax.y - this.rectDefault.y) / 100) * this.facScale);
            float _width = this.rectMax.width - (((this.rectMax.width - this.rectDefault.width) / 100) * facScale);
            float _height = this.rectMax.height - (((this.rectMax.height - this.rectDefault.height) / 100) * this.facScale);

            Graphics.DrawTexture(new Rect(_x, _y, _width, _height), this.txLevelUp);

            if (facScale > 100)
            {
                this.aniStatus++;
                this.facScale = 0;
            }
        }
        else if (this.aniStatus == 2)
        {
            this.facScale += 100.0f * Time.deltaTime;

            // Dividing by 50 with the limit at 50 makes this pulse run twice as fast as the other
            // phases.
            float _x = this.rectDefault.x + (((this.rectMax.x - this.rectDefault.x) / 50) * this.facScale);
            float _y = this.rectDefault.y + (((this.rectMax.y - this.rectDefault.y) / 50) * this.facScale);
            float _width = this.rectDefault.width + (((this.rectMax.width - this.rectDefault.width) / 50) * this.facScale);
            float _height = this.rectDefault.height + (((this.rectMax.height - this.rectDefault.height) / 50) * this.facScale);

            Graphics.DrawTexture(new Rect(_x, _y, _width, _height), this.txLevelUp);

            if (facScale > 50)
            {
                this.aniStatus++;
                this.facScale = 0;
            }
        }
        else if (this.aniStatus == 3)
        {
            this.facScale += 100.0f * Time.deltaTime;

            float _x = this.rectMax.x - (((this.rectMax.x - this.rectDefault.x) / 100) * this.facScale);
            float _y = this.rectMax.y - (((this.rectMax.y - this.rectDefault.y) / 100) * this.facScale);
            float _width = this.rectMax.width - (((this.rectMax.width - this.rectDefault.width) / 100) * facScale);
            float _height = this.rectMax.height - (((this.rectMax.height - this.rectDefault.height) / 100) * this.facScale);

            Graphics.DrawTexture(new Rect(_x, _y, _width, _height), txLevelUp);

            if (facScale > 100)
            {
                this.aniStatus++;
                this.facScale = 0;
            }
        }
        else
        {
            Graphics.DrawTexture(rectDefault, this.txLevelUp);
        }
    }

    /// <summary>
    /// Plays the sparkle once at locX in popup coordinates: frames advance five a second, and once
    /// effIndex reaches 6 the method draws nothing until a caller resets the counters.
    /// </summary>
    private void EffectExpGauge(float locX)
    {
        if (this.effIndex >= 6)
        {
            return;
        }

        this.fFRate += 5.0f * Time.deltaTime;
        // The frame index is the whole part of fFRate, so frame 6 is reached about 1.2 seconds
        // after a reset.
        this.effIndex = (int)this.fFRate % 8;

        Graphics.DrawTexture(new Rect(locX * this.screenDX, 24 * this.screenDY, 160 * this.screenDX, 160 * this.screenDY), effExpGauge[this.effIndex]);
    }

    /// <summary>
    /// One step of the new-record sequence. When the sparkle finishes, step 1 ends at 100 and step
    /// 2 moves to the 99 pause. The 99 pause moves to step 3, and step 3 plays the all-records
    /// sound and ends at 100.
    /// </summary>
    private void EffectNewRecord(int nRec)
    {
        if (nRec == 1)
        {
            if (this.effIndex >= 6)
            {
                this.stepNewRec = 100;
                GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().EffectNewRecord(false, true);
                return;
            }
        }
        else if (nRec == 2)
        {
            if (this.effIndex >= 6)
            {
                this.effIndex = 0;
                this.fFRate = 0;
                this.stepNewRec = 99;
                GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().EffectNewRecord(true, true);
                return;
            }
        }
        else if (nRec == 3)
        {
            if (this.effIndex >= 6)
            {
                Script_SoundManager.Instance.Effect_RenewRecordAll();
                this.stepNewRec = 100;
                return;
            }
        }
        else if (nRec == 99)
        {
            // Step 99 only advances the counters and draws nothing, giving a pause of about 1.2
            // seconds between the two sparkles.
            if (this.effIndex >= 6)
            {
                this.effIndex = 0;
                this.fFRate = 0;
                this.stepNewRec = 3;
                return;
            }
        }

        // Reached only while the current step's sparkle is still running; the finished cases
        // returned above.
        this.fFRate += 5.0f * Time.deltaTime;
        this.effIndex = (int)this.fFRate % 8;

        if (nRec == 1)
        {
            Graphics.DrawTexture(new Rect(493 * this.screenDX, 235 * this.screenDY, 160 * this.screenDX, 160 * this.screenDY), effExpGauge[this.effIndex]);
        }
        else if (nRec == 2)
        {
            Graphics.DrawTexture(new Rect(493 * this.screenDX, 235 * this.screenDY, 160 * this.screenDX, 160 * this.screenDY), effExpGauge[this.effIndex]);            
        }
        else if (nRec == 3)
        {
            Graphics.DrawTexture(new Rect(275 * this.screenDX, 42 * this.screenDY, 160 * this.screenDX, 160 * this.screenDY), effExpGauge[this.effIndex]);
        }
    }

    private void LoadFrameForCustomize()
    {
        // Loads sparkle frames 1 to 7 into slots 0 to 6.
        for (int i = 0; i < 7; i++)
        {
            int j = i + 1;

            this.effExpGauge[i] = (Texture2D)Resources.Load("FruitEff/Cml_star_Lv2_" + j);            
        }
    }

    /// <summary>
    /// A total record takes priority over a game record, and stepNewRec is set to the matching
    /// start step of the effect sequence.
    /// </summary>
    private bool CheckNewRecord()
    {
        if (gameManager.instance._NewRecordTotal == true)
        {
            this.stepNewRec = 2;
            return true;
        }

        if (gameManager.instance._NewRecordGame == true)
        {
            this.stepNewRec = 1;
            return true;
        }

        return false;
    }    

    /// <summary>
    /// Called only after a level rollover. It loads the localized goal list, copies every goal
    /// whose id equals the new level into UnlockElement, then plays the level-up sound, shows the
    /// banner, confirms the level mission with the server and unlocks any level achievement.
    /// </summary>
    private void LoadXmlUnlock()
    {
        string filePath;
        
        filePath = string.Format("StreamingAssets/NextGoalXML_{0}", gameManager.instance.GetLocale());

        TextAsset textAsset = (TextAsset)Resources.Load(filePath);

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text.Trim());

        // A fresh array of six slots; cntUnlockElement is not reset here and starts at its value
        // from any earlier call.
        UnlockElement = new UpElement[6];

        foreach (XmlNode noder in xmlDoc.SelectNodes("Goals/goal"))
        {
            int level = 0;

            level = System.Convert.ToInt32(noder.Attributes.GetNamedItem("id").Value);

            if (level == this.nMyLevel)
            {
                this.UnlockElement[this.cntUnlockElement]._level = level;

                if (noder.SelectSingleNode("title").InnerText == string.Empty)
                {
                    this.UnlockElement[this.cntUnlockElement]._title = string.Empty;
                }
                else
                {
                    this.UnlockElement[this.cntUnlockElement]._title = noder.SelectSingleNode("title").InnerText;
                }

                this.UnlockElement[this.cntUnlockElement]._titleLvMission = string.Empty;

                // location holds column and row in the 6 by 6 icon sheet: "2:3" gives UV (0.333,
                // 0.5).
                string[] tmpStr = noder.SelectSingleNode("location").InnerText.Split(':');
                float x = System.Convert.ToInt32(tmpStr[0]) / 6.0f;
                float y = System.Convert.ToInt32(tmpStr[1]) / 6.0f;

                this.UnlockElement[this.cntUnlockElement]._uv = new Vector2(x, y);

                this.cntUnlockElement++;
            }
        }

        Script_SoundManager.Instance.Effect_ServGood(3);
        bLevelUp = true;

        ConnectServer.Instance.ConnConfirmLevelMission();

        // Achievements are sent only when a Google id is stored, and only for the levels listed
        // below.
        if (gameManager.instance._IDForGoogle != string.Empty)
        {            
            //업적 오픈.
            if (gameManager.instance._MyLv == 5)
            {
                AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_LV5");//Lv.5
            }
            else if (gameManager.instance._MyLv == 10)
            {
                AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_LV10");//Lv.10
            }
            else if (gameManager.instance._MyLv == 15)
            {
                AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_LV15");//Lv.15
            }
            else if (gameManager.instance._MyLv == 20)
            {
                AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_LV20");//Lv.20
            }
            else if (gameManager.instance._MyLv == 25)
            {
                AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_LV25");//Lv.25
            }
            else if (gameManager.instance._MyLv == 30)
            {
                AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_LV30");//Lv.30
            }
            else if (gameManager.instance._MyLv == 35)
            {
                AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_LV35");//Lv.35
            }
            else if (gameManager.instance._MyLv == 40)
            {
                AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_LV40");//Lv.40
            }
            else if (gameManager.instance._MyLv == 50)
            {
                AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_LV50");//Lv.50
            }
        }
    }

    /// <summary>
    /// Reads the localized popup labels into strUI and the button captions into strBtn by their id
    /// attribute.
    /// </summary>
    private void LoadXmlExpUI()
    {
        string filePath;

        filePath = string.Format("StreamingAssets/PopXML_{0}", gameManager.instance.GetLocale());

        TextAsset textAsset = (TextAsset)Resources.Load(filePath);
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text.Trim());

        foreach (XmlNode noder in xmlDoc.SelectNodes("Pops/Experiences/ui"))
        {
            int _id = System.Convert.ToInt16(noder.Attributes.GetNamedItem("id").Value);

            this.strUI[_id] = noder.InnerText;        
        }

        foreach (XmlNode noder in xmlDoc.SelectNodes("Pops/Experiences/button"))
        {
            int _id = System.Convert.ToInt16(noder.Attributes.GetNamedItem("id").Value);

            this.strBtn[_id] = noder.InnerText;
        }
    }

    /// <summary>
    /// Seven shrinking and settling sizes for the completion stamp; the last one matches the badge
    /// drawn by ViewLevelMissionCheck, so the animation ends where the static badge sits.
    /// </summary>
    private void SetRectCompleteLevelMission()
    {
        this.rectCompleteMission[0] = new Rect(0 * this.screenDX, 0 * this.screenDY, 109 * this.screenDX, 102 * this.screenDY);
        this.rectCompleteMission[1] = new Rect(16 * this.screenDX, 14 * this.screenDY, 76 * this.screenDX, 71 * this.screenDY);
        this.rectCompleteMission[2] = new Rect(22 * this.screenDX, 20 * this.screenDY, 64 * this.screenDX, 59 * this.screenDY);
        this.rectCompleteMission[3] = new Rect(18 * this.screenDX, 17 * this.screenDY, 72 * this.screenDX, 65 * this.screenDY);
        this.rectCompleteMission[4] = new Rect(21 * this.screenDX, 19 * this.screenDY, 66 * this.screenDX, 61 * this.screenDY);
        this.rectCompleteMission[5] = new Rect(19 * this.screenDX, 18 * this.screenDY, 70 * this.screenDX, 64 * this.screenDY);
        this.rectCompleteMission[6] = new Rect(20 * this.screenDX, 18 * this.screenDY, 68 * this.screenDX, 63 * this.screenDY);
    }

    /// <summary>
    /// Plays the completion stamp only when a level mission was completed and the last gauge
    /// segment has finished.
    /// </summary>
    private void EffectCompleteMission(bool bComp, bool bLvup)
    {
        if (bComp == false)
        {
            return;
        }

        if (bLvup == false)
        {
            return;
        }

        fTimeCompleteMission += 3.0f * Time.deltaTime;

        // Three frames a second: frame 6 is reached after about two seconds and held from then on.
        int vIndex = (int)fTimeCompleteMission;

        if (vIndex > 6)
        {
            vIndex = 6;
            statusComplete = 2;
        }

        Graphics.DrawTexture(rectCompleteMission[vIndex], txCompleteMission);
    }

    /// <summary>
    /// Picks the icon sheet from the character type, where types 1 to 4 and 101 to 104 share the
    /// same four sheets, and unknown types leave the texture null.
    /// </summary>
    private void LoadCharacterIcon(string name, int lv)
    {
        switch(name)
        {
            case "1":
                txCharIcon = (Texture)Resources.Load("Character/char_icon_orange5x5");
                break;
            case "2":
                txCharIcon = (Texture)Resources.Load("Character/char_icon_berry5x5");
                break;
            case "3":
                txCharIcon = (Texture)Resources.Load("Character/char_icon_bb5x5");
                break;
            case "4":
                txCharIcon = (Texture)Resources.Load("Character/char_icon_kiwi5x5");
                break;
            case "101":
                txCharIcon = (Texture)Resources.Load("Character/char_icon_orange5x5");
                break;
            case "102":
                txCharIcon = (Texture)Resources.Load("Character/char_icon_berry5x5");
                break;
            case "103":
                txCharIcon = (Texture)Resources.Load("Character/char_icon_bb5x5");
                break;
            case "104":
                txCharIcon = (Texture)Resources.Load("Character/char_icon_kiwi5x5");
                break;
            default:
                txCharIcon = null;
                break;
        }

        // The level picks a cell in the 5 by 5 sheet, row by row: level 7 gives column 1 and row
        // 1, so the UV is (0.2, 0.2).
        float x = ((lv-1) % 5) / 5.0f;
        float y = ((lv - 1) / 5) / 5.0f;

        uvCharIcon = new Vector2(x, y);
    }

    /// <summary>
    /// Public close used from outside the popup. If either popup is showing, a pending record goes
    /// straight to the sparkle sequence, skipping the new-record window; otherwise it closes like
    /// the cancel button.
    /// </summary>
    public void PopupOFF()
    {
        if(bPopupOn == true || bPopNewRecord == true)
        {
            // Unlike the cancel button, the record branch also hides the new-record window and
            // resets the shared frame counters, because the sparkle starts at once.
            if (CheckNewRecord() == true)
            {
                Script_SoundManager.Instance.Effect_RenewRecord();
                bNewRecord = true;
                nothingBG.bBg = false;
                bPopupOn = false;
                bPopNewRecord = false;
                effIndex = 0;
                fFRate = 0;
            }
            else
            {
                nothingBG.bBg = false;

                bPopupOn = false;
                bPopNewRecord = false;

                if (bTutorOn == true)
                {
                    gameManager.instance._nowTutorStep = nTutorStep;
                    GameObject.Find("TutorialB").GetComponent<TutorialB>().ContinueTutorial(nTutorStep);
                }
                else
                {
                    if (gameManager.instance._completedMissionAfterGame.Count > 0)
                    {
                        gameManager.instance.SetStatusScene(7);
                        gameManager.instance._nowOnPopup = false;
                        GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
                        GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ViewMyWorldScore();
                    }
                    else
                    {
                        gameManager.instance.SetStatusScene(7);
                        gameManager.instance._nowOnPopup = false;
                        GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().ViewMyWorldScore();
                    }
                }

                enabled = false;
            }
        }
        else
        {
            // With neither popup showing, the close request is passed on to the tutorial's popup.
            GameObject.Find("TutorialB").GetComponent<TutorialB>().PopupOff();
        }
    }
}
