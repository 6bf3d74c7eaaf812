/*
 * Runs the waiting room shown before a networked match, in either a 1:1 or a 1:3 layout chosen
 * from gameManager in Awake. Network callbacks (AddMember, AddMember1vs3, RecieveHello,
 * RecieveGameLevel, StartReadyNet, DisconnectRival, PauseFailedConnect) fill or clear the Gamers
 * list and the hello seats. OnGUI redraws the player's panel and the member boxes from that state
 * every frame. Update runs a wait timer that asks Connect_NetWait to reconnect when nobody has
 * joined, and it moves through the bStart stages. At stage 1 it waits 2 seconds and then starts
 * the countdown. When the countdown ends, OnGUI sets stage 2. Stage 2 shows a tip and loads the
 * play scene 2 seconds later, unless a reset has changed bStart in the meantime.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Script_Game_Net_Wait : MonoBehaviour 
{
    public GUISkin		btnBack;

    public GUIStyle		styleWait;

    public GUISkin		btnHaveHello;

    /// <summary>
    /// Hellos the player owns: the gameManager._HelloBuy entries with _status 2, each with its
    /// texture loaded. MyInfo draws one button for each of them.
    /// </summary>
    private List<_InfoHello>	_haveHello = new List<_InfoHello>();		// 기보유 핼로

    /// <summary>
    /// Hello textures and show flags per seat. Index 0 is the local player, set by MyInfo's
    /// buttons. Indexes 1 to 3 are the joined members in slot order.
    /// </summary>
    private Texture[]		txHelloSet = new Texture[4];
    private bool[]			bHelloMem = new bool[4];

    /// <summary>
    /// Number strips read as 13 equal-width cells. The draw code picks cell n with a source rect
    /// starting at n/13, uses cells 0 to 9 for digits, and for txNumPoint uses cell 10 in front of
    /// negative points.
    /// </summary>
    private Texture		txNumPoint;
    private Texture		txNumRank;
    private Texture		txNumInfo;

    private Texture		txMemBg;
    /// <summary>
    /// In 1:3 mode this always holds three slots, created in Awake and reset in place, and _isIn
    /// marks who is present. In 1:1 mode entry 0 is the opponent, and the list is empty while
    /// waiting.
    /// </summary>
    private List<_InfoMember>	Gamers = new List<_InfoMember>();
    /// <summary>
    /// Member box rectangles, relative to the right-hand GUI group, plus the centre of each box's
    /// loading spinner. SetRectMembers fills both.
    /// </summary>
    private Rect[]			rectMem = new Rect[4];
    private Vector2[]		pivotPoint = new Vector2[4];
    /// <summary>
    /// Spinner angle in degrees, raised by 4 on each Update call.
    /// </summary>
    private float			fRotAngle;	
    private Texture			txLoadingInd;

    /// <summary>
    /// Scale from the 960-wide layout to the screen. Start sets both values.
    /// </summary>
    private float			screenDX, screenDY;

    /// <summary>
    /// True selects the 1:1 layout and 30-second wait period. False selects the 1:3 layout, three
    /// fixed member slots and a 60-second period.
    /// </summary>
    private bool			nTypeGame;
    private int				myGlobalPoint;
    /// <summary>
    /// Start indexes this by character type for the player. The member views index it by
    /// _haveAvatar, which is 0 to 2 in 1:3 mode and 5 for a 1:1 opponent.
    /// </summary>
    public Texture[]		txAvatar;
    private Texture			txMyAvatar;
    private Texture			txPineMessage;
    private Texture[]		txPine = new Texture[3];
    /// <summary>
    /// Localised texts, indexed by the id attribute read in LoadXmlWaitMsg. The views use ids 0, 1,
    /// 3 and 4.
    /// </summary>
    private string[]		strMsg = new string[10];
    private Texture			txInfoBg2, txInfoBg;
    /// <summary>
    /// Animation clock for the waiting character, rising by 2 per second outside the countdown.
    /// </summary>
    private float			fPineLip;
    /// <summary>
    /// Alpha of the info panel background. Update sweeps it between 0 and 1 at 0.5 per second, and
    /// bMoveBg holds the sweep direction.
    /// </summary>
    private float			fMovebg;
    private bool			bMoveBg;

    private bool			bStartGame;					// 시작 할 수 있는 상태에서만 true
    private bool			bPauseFailConn;				// 연결 실패로 인한 대기 화면 멈춤 값

    /// <summary>
    /// Stage value. 0 means waiting. 1 means ready, and Update launches StartCountdown. 2 means the
    /// countdown finished, and Update launches StartNetGame. 100 means a coroutine already owns the
    /// stage, and it also makes Update return early.
    /// </summary>
    private int				bStart;						// 넷게임에서 상대와 연결이 된 뒤 시작 처리 분기용
    /// <summary>
    /// Countdown frames. Indexes 0 to 4 are drawn in turn.
    /// </summary>
    public Texture[]		txCoundown;
    private bool			bCountdown;					// 3. 2. 1 Go! 카운트 표현
    /// <summary>
    /// Seconds since the countdown began, summed in Update and read by OnGUI.
    /// </summary>
    private float			fTimeCountdown;
    private float			fWaitTime;					// 대기 화면 상태에서 타임 초과 확인

    private int				nIndexCount;				// 카운트 내부적 인덱스

    void Awake ()
    {
        // Read once, so the layout cannot change while this scene is open.
        this.nTypeGame = gameManager.instance._TypeMulGame;

        if(!this.nTypeGame)		// 1:3이면 미리 3개의 터를 만들어 놓는다
        {
            // Slot i gets avatar index i, the same value AddMember1vs3 and the reset methods use.
            // This keeps ViewVersus3's three fixed reads valid before anyone joins.
            for (int i = 0; i < 3; i++)
            {
                _InfoMember info = new _InfoMember();
                info._nameFriend = string.Empty;
                info._grobalPoint = 0;
                info._nWin = 0;
                info._haveAvatar = i;
                info._haveHello = 0;
                info._isIn = false;
                this.Gamers.Add(info);
            }
        }

        // Copied once here, so ViewMeBuddy shows the value held at scene entry.
        this.myGlobalPoint = gameManager.instance._MyGlobalPoint;

        gameManager.instance._CountNetPlayer = 1;	// 우선은 현재 본인 카운트가 1이다. 이 말은 곧 상대가 아직 없다는 뜻
        gameManager.instance._IsMulGameMode = false;
        gameManager.instance.SetStatusScene(11);	// 서버와 맞추는 작업의 부분이다.
    }	

	void Destroy()
	{
        // Asks Unity to unload assets that nothing references any more.
        Resources.UnloadUnusedAssets();
	}

    //
	// Use this for initialization
    //
	void Start () 
    {
        // Both factors come out as Screen.width / 960, so the 960x640 layout scales uniformly. For
        // example, a 1920-wide screen gives 2 for both.
        this.screenDX = (float)Screen.width / 960f;
        this.screenDY = 2 * ((float)Screen.width / 1920f);
        Script_SoundManager.Instance.Play_BGM_NetWait();
        // Offsets the inset by half the 960x640 layout size, which centres the grey background on
        // the texture's anchor.
        this.transform.FindChild("BackGround_All").FindChild("Background_Allgrey").guiTexture.pixelInset = new Rect(-960f/2 * screenDX, -640f/2 * screenDY, screenDX*960f, screenDY * 640f);
        this.transform.Find("NetWaitBg").guiTexture.pixelInset = new Rect(324*screenDX, 30*screenDY, 617*screenDX, 591*screenDY);
        this.transform.FindChild("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();

		this.txMemBg = Resources.Load("NetGame/NetGame_MemberBg") as Texture;
		this.txLoadingInd = Resources.Load("NetGame/NetGame_WaitLoading") as Texture;
		this.txInfoBg = Resources.Load("NetGame/NetGame_InfoBg") as Texture;
		this.txInfoBg2 = Resources.Load("NetGame/NetGame_InfoBg2") as Texture;

        this.txNumPoint = Resources.Load("Common/number_point") as Texture;
        this.txNumRank = Resources.Load("Common/number_netrank") as Texture;
        this.txNumInfo = Resources.Load("Common/number_level") as Texture;

        this.txPine[0] = Resources.Load("NetGame/char_tutor01") as Texture;
        this.txPine[1] = Resources.Load("NetGame/char_tutor03") as Texture;
        this.txPine[2] = Resources.Load("NetGame/char_tutor02") as Texture;
        this.txPineMessage = Resources.Load("NetGame/bg_tutortxtbox1") as Texture;

        // Maps the current character type to an avatar. For example, "2" or "102" picks
        // txAvatar[0], and any unlisted type picks txAvatar[4].
        switch (gameManager.instance._MyCurrentChar._type)
        {
        case "1": case "101":
			this.txMyAvatar = this.txAvatar[3];
            break;
        case "2": case "102":
			this.txMyAvatar = this.txAvatar[0];
            break;
        case "3": case "103":
			this.txMyAvatar = this.txAvatar[2];
            break;
        case "4": case "104":
			this.txMyAvatar = this.txAvatar[1];
            break;
        default:
			this.txMyAvatar = this.txAvatar[4];
            break;
        }

        // Start runs before the first OnGUI, so the messages, member rects and owned hellos are
        // ready before any view reads them.
        this.LoadXmlWaitMsg();
        this.SetRectMembers();						// 멤버사각을 만든다.
        this.LoadHaveHello();						// 기보유한 핼로 텍스쳐가져옴

        // The spinner stays on until AddMember or AddMember1vs3 turns it off.
        GameObject.Find("Spinner").GetComponent<Script_Spinner>().WaitNetGamer(true);

        this.styleWait.font = gameManager.instance.m_localFont;
        // For example, a 640-high screen gives 18 after the int cast.
        this.styleWait.fontSize = (int)((float)Screen.height * 14 / 480f);					// 먼저 텍스트의 최대 크기를 결정한다.

        gameManager.instance.LoadMyProfile();
        // Stops whatever music is playing, then restarts the wait music already requested above.
        Script_SoundManager.Instance.StopPlayBGM();
        Script_SoundManager.Instance.Play_BGM_NetWait();
	}

    void OnGUI()
    {
        GUI.depth = 5;

        // Coordinates inside a group are local to it. The left panel's contents, drawn by MyInfo,
        // are placed from this origin.
        GUI.BeginGroup(new Rect(25*screenDX, 14*screenDY, 290*screenDX, 603*screenDY));			// 가장 큰 그룹
        Graphics.DrawTexture(new Rect(0, 0, 290*screenDX, 603*screenDY), this.txInfoBg);				// 타이틀
        this.MyInfo();
        GUI.EndGroup();

        // rectMem and pivotPoint are relative to this group's origin.
        GUI.BeginGroup(new Rect(324*screenDX, 19*screenDY, 617*screenDX, 591*screenDY));		/// 표시값
        this.ViewMeBuddy();			// 내 캐릭터와 친구 캐릭터 정보 표시
		if(this.nTypeGame)				// 1:1 타입이면
            this.ViewVersus1();		// 친구 캐릭터 정보만 표시
		else
            this.ViewVersus3();			// 친구 3명 정보를 모두 표시
		GUI.EndGroup();

        if(this.bCountdown)			// 게임 시작 카운트를 시작해얗기 때문에
        {
            // The index advances once fTimeCountdown passes index + 1 seconds, by at most one step
            // per OnGUI call. For example, at 1.2 seconds the index goes from 0 to 1.
            float fChk = (float)(this.nIndexCount + 1);
            if(this.fTimeCountdown > fChk)
                this.nIndexCount++;
            // After frame 4 the countdown stops, and stage 2 makes the next Update start
            // StartNetGame. The return also skips the back button for this call.
            if(this.nIndexCount > 4)
            {
                this.bCountdown = false;
                this.bStart = 2;
                return;
            }
// 게임 시작 카운트를 약 2초 간격으로 화면에 뿌려줌
            Graphics.DrawTexture(new Rect(366*this.screenDX, 204*this.screenDY, 206*this.screenDX, 260*this.screenDY), this.txCoundown[this.nIndexCount]);
        } else		// 대기화면임.
        {
            // In 1:1 mode, Gamers.Count > 0 means the opponent has arrived. Stages 100 and 2 hide
            // the character once the start is under way.
            if(this.nTypeGame && this.Gamers.Count > 0 && this.bStart != 100 && this.bStart != 2)			// 1:1게임에서 현재 본인 카운트가 이하이면 대기중이니까 파인 캐릭터를 등장시킨다
            	this.DrawPineApple();
        }
        GUI.skin = this.btnBack;
        // _nowOnPopup blocks a second popup while one is open. The flag is set before the pause
        // popup is opened.
        if(GUI.Button(new Rect(885*screenDX, 567*screenDY, 63*screenDX, 64*screenDY), string.Empty))
        {
            if (gameManager.instance._nowOnPopup)
                return;
            Script_SoundManager.Instance.Effect_MenuBtn();
            gameManager.instance._nowOnPopup = true;
           	GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PauseSglGame();
        }
	}

    void Update()
    {
        this.fRotAngle += 4f;
        if(this.bCountdown)				// 카운트 중이면 경과 시간 합산
        {
            this.fTimeCountdown += Time.deltaTime;
        } else
        {
            this.fPineLip += 2f*Time.deltaTime;

            // In 1:3 mode Gamers always holds three slots, so the panel pulses from the start. In
            // 1:1 mode it pulses only after the opponent arrives.
            if(this.Gamers.Count > 0)
            {
                if(this.bMoveBg)
                {
                    this.fMovebg -= 0.5f*Time.deltaTime;
                    if(this.fMovebg < 0f)
                        this.bMoveBg = false;
                } else
                {
                    this.fMovebg += 0.5f*Time.deltaTime;
                    if(this.fMovebg > 1.0f)
                        this.bMoveBg = true;
                }
            }
            // The timer stops while a start is in progress or after PauseFailedConnect. This keeps
            // reconnect requests from firing then.
            if(!this.bStartGame && !this.bPauseFailConn)		// 게임을 시작직전이 아니고 또 연결실패로 인한 중지 상태도 아니면
                this.fWaitTime += Time.deltaTime;

            // At the end of each period the timer restarts whether or not anyone is present, and a
            // reconnect is asked only if nobody has joined. MyInfo shows the seconds left in the
            // current period.
            if(this.nTypeGame)
            {
                if(this.fWaitTime > 30f)		// 1 : 1 일 경우
                {
                    this.fWaitTime = 0f;
                    if(Gamers.Count == 0)
                        GameObject.Find("ConnectWait").GetComponent<Connect_NetWait>().TryReconnect();
                }
            } else			// 1 : 3 일 경우
            {
                if(this.fWaitTime > 60f)		// 1 : 3 일 경우
                {
                    this.fWaitTime = 0f;
                    int	nCntFriend = 0;
                    for(int i=0; i<this.Gamers.Count; i++)
                    {
                        if(this.Gamers[i]._isIn)
                            nCntFriend++;		// 들어온 친구 카운트를 센다
                    }
                    if(nCntFriend == 0)
                        GameObject.Find("ConnectWait").GetComponent<Connect_NetWait>().TryReconnect();
                }
            }
        }

        // StartCoroutine runs each coroutine up to its first yield at once. Both coroutines set
        // bStart to 100 before yielding, so each stage starts a single coroutine.
        switch(this.bStart)
        {
        case 0:
            break;
        case 1:
            StartCoroutine(this.StartCountdown());
            break;
        case 2:
            StartCoroutine(this.StartNetGame());
            break;
        case 100:		// do nothing
            return;			
        default:
            break;
        }
    }

    private void DrawPineApple()
    {
        // Speech bubble with the waiting text strMsg[0], drawn over the right-hand area in screen
        // coordinates.
        Graphics.DrawTexture(new Rect(454 * screenDX, 256 * screenDY, 260 * screenDX, 160 * screenDY), this.txPineMessage);
        this.styleWait.normal.textColor = new Color32(255, 255, 255, 255);
        GUI.Label(new Rect(471 * screenDX, 319 * screenDY, 225 * screenDX, 35 * screenDY), this.strMsg[0], this.styleWait);

        // fPineLip grows 2 per second, so (int)fPineLip % 2 alternates between 0 and 1 every half
        // second. The last branch then swaps between txPine[0] and txPine[1].
        int nChk = (int)this.fPineLip % 2;
        if(nChk == 5)
        {
            Graphics.DrawTexture(new Rect(613 * screenDX, 287 * screenDY, 201 * screenDX, 268 * screenDY), this.txPine[2]);
        }
        else if(nChk > 10)
        {
            if(nChk > 12)
                this.fPineLip = 0f;
            Graphics.DrawTexture(new Rect(613 * screenDX, 287 * screenDY, 201 * screenDX, 268 * screenDY), this.txPine[0]);
		}
        else
        {
            Graphics.DrawTexture(new Rect(613 * screenDX, 287 * screenDY, 201 * screenDX, 268 * screenDY), this.txPine[nChk]);
        }
    }

    //
    // member box 위치연산 component
    //
    void SetRectMembers()
    {
        if(this.nTypeGame)		// 1:1일 경우
        {
            // The pivot sits 165 and 54 layout units inside each box and marks the spinner centre.
            // For example, the 1:1 box at (316, 59) gives a pivot of (481, 113) before scaling.
            this.rectMem[0] = new Rect(316 * screenDX, 59 * screenDY, 299 * screenDX, 156 * screenDY);
            this.pivotPoint[0] = new Vector2(this.rectMem[0].x + 165 * screenDX, this.rectMem[0].y + 54 * screenDY);
        } else			// 1:3일 경우
        {
            // In 1:3 mode two boxes share the row at y 191 and the third sits below the first at y
            // 347.
            this.rectMem[0] = new Rect(14 * screenDX, 191 * screenDY, 299 * screenDX, 156 * screenDY);
            this.rectMem[1] = new Rect(316 * screenDX, 191 * screenDY, 299 * screenDX, 156 * screenDY);
            this.rectMem[2] = new Rect(14 * screenDX, 347 * screenDY, 299 * screenDX, 156 * screenDY);
            for(int i=0; i<3; i++)
            {
                this.pivotPoint[i] = new Vector2(this.rectMem[i].x + 165 * screenDX, this.rectMem[i].y + 54 * screenDY);
            }
        }
    }

    //
    // 핼로 보유 텍스쳐 얻기
    //
    private void LoadHaveHello()
    {
        for(int i=0; i<gameManager.instance._HelloBuy.Count; i++)
        {
            _InfoHello info = new _InfoHello();
            info = gameManager.instance._HelloBuy[i];
            // Only entries with status 2 count as owned. All others are skipped and get no texture
            // loaded.
            if(info._status == 2)
            {
                info._txSrc = Resources.Load(info._strPath) as Texture;
                this._haveHello.Add(info);
            }
        }
    }

    //
    // 맨 좌측 정보  Gui 표시
    //
    private void MyInfo()
    {
        // Drawn with a grey tint whose alpha is fMovebg, so the panel fades in and out as Update
        // sweeps that value.
        Graphics.DrawTexture(new Rect(0*screenDX, 170*screenDY, 290*screenDX, 433*screenDY), this.txInfoBg2, new Rect(0f, 0f, 1.0f, 1.0f), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, this.fMovebg));
        this.styleWait.normal.textColor = new Color32(255, 255, 255, 255);
        GUI.Label(new Rect(52 * screenDX, 178 * screenDY, 225 * screenDX, 35 * screenDY), this.strMsg[0], this.styleWait);

        if(this.nTypeGame)
        {
            // Shows members present against total seats. The right digit is the fixed total, 2
            // here, and the left digit counts the player too. With the opponent in, Gamers.Count +
            // 1 = 2 selects cell 2.
            Graphics.DrawTexture(new Rect(89*screenDX, 98*screenDY, 18*screenDX, 24*screenDY), this.txNumInfo,new Rect(2/13f, 0, 1/13f, 1), 0, 0, 0, 0);
            Graphics.DrawTexture(new Rect(51*screenDX, 98*screenDY, 18*screenDX, 24*screenDY), this.txNumInfo,new Rect((this.Gamers.Count+1)/13f, 0, 1/13f, 1), 0, 0, 0, 0);

        } else
        {
            // In 1:3 mode the total is 4, and the left digit is the slots with _isIn plus the
            // player. For example, two joined friends give cell 3.
            Graphics.DrawTexture(new Rect(89*screenDX, 98*screenDY, 18*screenDX, 24*screenDY), this.txNumInfo,new Rect(4/13f, 0, 1/13f, 1), 0, 0, 0, 0);
            int nCnt=0;
            for(int i = 0; i < Gamers.Count; i++)
            {
                if(this.Gamers[i]._isIn)
                    nCnt++;
            }
            Graphics.DrawTexture(new Rect(51*screenDX, 98*screenDY, 18*screenDX, 24*screenDY), this.txNumInfo,new Rect((nCnt+1)/13f, 0, 1/13f, 1), 0, 0, 0, 0);
        }

        // Seconds left in the current wait period, drawn from the ones digit leftward from x 193
        // in steps of 15. For example, fWaitTime 12.4 in 1:1 gives 18, drawing 8 at 193 and 1 at
        // 178. A value of 0 draws no digits.
        int	nTimeCnt;
        if(this.nTypeGame)			// 상대가 없이 씬 진입시 호출되기 때문에 대기 시간이 조금 다르다()
            nTimeCnt = 30 - (int)this.fWaitTime;
        else
            nTimeCnt = 60 - (int)this.fWaitTime;
        int	nTimeChk = nTimeCnt%10;
        int	nNo = 0;
        while(nTimeCnt != 0)
        {
            Graphics.DrawTexture(new Rect( (193 - 15*nNo) * screenDX, 98*screenDY, 18*screenDX, 24*screenDY), this.txNumInfo,new Rect(nTimeChk/13f, 0, 1/13f, 1), 0, 0, 0, 0);
            nTimeCnt /= 10;
            nTimeChk = nTimeCnt%10;
            nNo++;
        }

        nNo=0;
        // One button per owned hello, stacked 60 units apart from y 250. Clicking shows that hello
        // in the player's own seat 0 and sends its _No through Connect_NetWait.
        for(int i = 0; i < this._haveHello.Count; i++)
        {
            Rect rc = new Rect( 30 * screenDX, (250+nNo*60) * screenDY, 223 * screenDX, 55 * screenDY);
            GUI.skin = this.btnHaveHello;
            if(GUI.Button(rc, string.Empty))
            {
                this.txHelloSet[0] = this._haveHello[i]._txSrc;
                this.bHelloMem[0] = true;
                GameObject.Find("ConnectWait").GetComponent<Connect_NetWait>().SendHelloType(this._haveHello[i]._No);
            }
            // The hello picture is inset 5 units left and right and 4 units top and bottom inside
            // its button.
            Graphics.DrawTexture(new Rect(rc.x+5*screenDX, rc.y+4*screenDY, rc.width-10*screenDX, rc.height-8*screenDY), this._haveHello[i]._txSrc);
            nNo++;
        }
    }
    //
    //  맨 위의 내정보 Gui 표시
    //
    private void ViewMeBuddy()
    {
        // Uses the loaded profile image when there is one, and falls back to the avatar picked in
        // Start.
        if(gameManager.instance._MyProfileImage == null)
        {
            Graphics.DrawTexture(new Rect(21 * screenDX, 70 * screenDY, 52 * screenDX, 52 * screenDY), this.txMyAvatar);
        } else
        {
            Graphics.DrawTexture(new Rect(21 * screenDX, 70 * screenDY, 52 * screenDX, 52 * screenDY), gameManager.instance._MyProfileImage);
        }
        this.styleWait.normal.textColor = new Color32(255, 255, 255, 255);
        GUI.Label(new Rect(99 * screenDX, 96 * screenDY, 170 * screenDX, 28 * screenDY), gameManager.instance._MyUserID, this.styleWait);

        // Draws the points from the ones digit leftward from x 279. For example, 1250 puts 0 at
        // 279, 5 at 264, 2 at 249 and 1 at 234. A value of 0 draws nothing.
        int nChk = myGlobalPoint;
        int nNo = nChk % 10;
        int nCnt = 0;
        while(nChk != 0)
        {
            Graphics.DrawTexture(new Rect( (279-15*nCnt) * screenDX, 69 * screenDY, 15 * screenDX, 21 * screenDY), this.txNumPoint,new Rect(nNo/13f, 0, 1/13f, 1), 0, 0, 0, 0);
            nChk /= 10;
            nNo = nChk % 10;
            nCnt++;
        }
        // The player's hello appears only after a MyInfo button has filled seat 0.
        if(this.bHelloMem[0])
            Graphics.DrawTexture(new Rect(21 * screenDX, 151 * screenDY, 279 * screenDX, 54 * screenDY), this.txHelloSet[0]);

        GUI.Label(new Rect(81 * screenDX, 64 * screenDY, 130 * screenDX, 30 * screenDY), this.strMsg[1], this.styleWait);		// 내 이름의 명칭만 별도로표시
    }

    //
    //  1 : 1 버전의 친구 정보 Gui
    //
    private void ViewVersus1()
    {
        Graphics.DrawTexture(this.rectMem[0], this.txMemBg);
        this.styleWait.normal.textColor = new Color32(255, 255, 255, 255);
        GUI.Label(new Rect(this.rectMem[0].x + 68*screenDX, this.rectMem[0].y + 6*screenDY, 130 * screenDX, 30 * screenDY), this.strMsg[1], this.styleWait);
        // With an opponent present, Gamers[0] is drawn with txAvatar[5], because AddMember sets
        // _haveAvatar to 5.
        if(this.Gamers.Count != 0)
        {
            Graphics.DrawTexture(new Rect(this.rectMem[0].x + 8*screenDX, this.rectMem[0].y + 11*screenDY, 52 * screenDX, 52 * screenDY), this.txAvatar[this.Gamers[0]._haveAvatar]);
            GUI.Label(new Rect(this.rectMem[0].x + 86 * screenDX, this.rectMem[0].y + 37 * screenDY, 170 * screenDX, 28 * screenDY), this.Gamers[0]._nameFriend, this.styleWait);
     
            // Digits are drawn from the absolute value, and then the minus cell 10 goes one step
            // left of the last digit. For example, -305 draws 5, 0 and 3 at 264, 249 and 234, with
            // the sign at 219.
            int	nGp = this.Gamers[0]._grobalPoint;
            if(nGp < 0)
                nGp = -1 * nGp;
            int nChk = nGp;
            int nNo = nChk % 10;
            int nCnt = 0;
            while(nChk != 0)
            {
                Graphics.DrawTexture(new Rect( rectMem[0].x+(264-15*nCnt) * screenDX, rectMem[0].y+10*screenDY, 15 * screenDX, 21 * screenDY), this.txNumPoint,new Rect(nNo/13f, 0, 1/13f, 1), 0, 0, 0, 0);
                nChk /= 10;
                nNo = nChk % 10;
                nCnt++;
            }
            if(this.Gamers[0]._grobalPoint < 0)
                Graphics.DrawTexture(new Rect(rectMem[0].x+(264-15*nCnt) * screenDX, rectMem[0].y+10*screenDY, 15 * screenDX, 21 * screenDY), this.txNumPoint, new Rect(10/13f, 0, 1/13f, 1), 0, 0, 0, 0);

            // strMsg[4] is used for exactly one win and strMsg[3] for more. Both are format
            // strings that receive the win count.
            if(this.Gamers[0]._nWin > 0)
            {
                if(this.Gamers[0]._nWin == 1)
                    GUI.Label(new Rect(this.rectMem[0].x + 68 * screenDX, this.rectMem[0].y + 69 * screenDY, 170 * screenDX, 30 * screenDY), string.Format(this.strMsg[4], this.Gamers[0]._nWin.ToString()), this.styleWait);
                else
                    GUI.Label(new Rect(this.rectMem[0].x + 68 * screenDX, this.rectMem[0].y + 69 * screenDY, 170 * screenDX, 30 * screenDY), string.Format(this.strMsg[3], this.Gamers[0]._nWin.ToString()), this.styleWait);
            }
            // Needs both the seat flag and a positive _haveHello. So when RecieveHello clears
            // _haveHello, the hello is hidden even though the flag stays set.
            if(this.bHelloMem[1])
            {
                if(this.Gamers[0]._haveHello > 0)
                    Graphics.DrawTexture(new Rect(this.rectMem[0].x + 6 * screenDX, this.rectMem[0].y + 92 * screenDY, 279 * screenDX, 54 * screenDY), this.txHelloSet[1]);
            }
        }
        else					// 지금 다른 member가 들어오고 있는 중임
        {
            // RotateAroundPivot changes GUI.matrix, so the same angle is applied in reverse after
            // drawing. This keeps later GUI calls unrotated.
            GUIUtility.RotateAroundPivot(this.fRotAngle, this.pivotPoint[0]);
            GUI.DrawTexture(new Rect(this.pivotPoint[0].x - 27*screenDX, this.pivotPoint[0].y - 27*screenDY, 54*screenDX, 54*screenDY), this.txLoadingInd);
            GUIUtility.RotateAroundPivot(-1f * this.fRotAngle, this.pivotPoint[0]);
        }
    }

    //
    //  1 : 3 버전의 3명 정보 Gui
    //
    private void ViewVersus3()
    {
        // Reads Gamers[0] to Gamers[2] directly, relying on the three slots that Awake creates for
        // 1:3 mode.
        for(int i = 0; i < 3; i++)							// 0, 1, 2 세명 순서대로 처리
        {
            Graphics.DrawTexture(this.rectMem[i], this.txMemBg);
            this.styleWait.normal.textColor = new Color32(255, 255, 255, 255);				// 이하 로컬라이징
            GUI.Label(new Rect(this.rectMem[i].x + 68 * screenDX, this.rectMem[i].y + 6 * screenDY, 130 * screenDX, 30 * screenDY), this.strMsg[1], this.styleWait);
            if(this.Gamers[i]._isIn)
            {
                Graphics.DrawTexture(new Rect(this.rectMem[i].x + 8 * screenDX, this.rectMem[i].y + 11 * screenDY, 52 * screenDX, 52 * screenDY), this.txAvatar[this.Gamers[i]._haveAvatar]);
                GUI.Label(new Rect(this.rectMem[i].x + 86 * screenDX, this.rectMem[i].y + 37 * screenDY, 170 * screenDX, 28 * screenDY), this.Gamers[i]._nameFriend, this.styleWait);

                int	nGp = this.Gamers[i]._grobalPoint;
                if(nGp < 0)
                    nGp = -1*nGp;
                int nChk = nGp;
                int nNo = nChk % 10;
                int nCnt = 0;
                while(nChk != 0)
                {
                    Graphics.DrawTexture(new Rect( rectMem[i].x+(264-15*nCnt) * screenDX, rectMem[i].y+10*screenDY, 15 * screenDX, 21 * screenDY), this.txNumPoint,new Rect(nNo/13f, 0, 1/13f, 1), 0, 0, 0, 0);
                    nChk /= 10;
                    nNo = nChk % 10;
                    nCnt++;
                }
                if(this.Gamers[i]._grobalPoint < 0)
                    Graphics.DrawTexture(new Rect(rectMem[i].x+(264-15*nCnt) * screenDX, rectMem[i].y+10*screenDY, 15 * screenDX, 21 * screenDY), this.txNumPoint, new Rect(10/13f, 0, 1/13f, 1), 0, 0, 0, 0);

                if(this.Gamers[i]._nWin > 0)
                {
                    if(this.Gamers[i]._nWin == 1)
                        GUI.Label(new Rect(this.rectMem[i].x + 68 * screenDX, this.rectMem[i].y + 69 * screenDY, 170 * screenDX, 30 * screenDY), string.Format(this.strMsg[4], this.Gamers[i]._nWin.ToString()), this.styleWait);
                    else
                        GUI.Label(new Rect(this.rectMem[i].x + 68 * screenDX, this.rectMem[i].y + 69 * screenDY, 170 * screenDX, 30 * screenDY), string.Format(this.strMsg[3], this.Gamers[i]._nWin.ToString()), this.styleWait);
                }
                // Member slot i uses hello seat i + 1, because seat 0 belongs to the player.
                if(this.bHelloMem[i+1])
                {
                    if(this.Gamers[i]._haveHello > 0)
                        Graphics.DrawTexture(new Rect(this.rectMem[i].x + 6 * screenDX, this.rectMem[i].y + 92 * screenDY, 279 * screenDX, 54 * screenDY), this.txHelloSet[i+1]);
                }
            } else
            {
                GUIUtility.RotateAroundPivot(this.fRotAngle, this.pivotPoint[i]);
                GUI.DrawTexture(new Rect(this.pivotPoint[i].x - 27*screenDX, this.pivotPoint[i].y - 27*screenDY, 54*screenDX, 54*screenDY), this.txLoadingInd);
                GUIUtility.RotateAroundPivot(-1f * this.fRotAngle, this.pivotPoint[i]);
            }
        }
    }

    //
    //  ready 직후 코루틴 스타트
    private IEnumerator StartCountdown()
    {
        this.bStart = 100;		// 이중 통과 방지
        yield return new WaitForSeconds(2.0f);			// 2초간 봉인 후
        // If DisconnectRival or PauseFailedConnect sets bStart to 0 during the 2-second wait, the
        // countdown is not started.
        if(this.bStart == 100)
            this.bCountdown = true;		// 3 2 1 Go! 카운트 시작
    }

    //
    // 진입비 지급 후 시작 코루틴 스타트
    private IEnumerator StartNetGame()
    {
        // Freezes the wait timer, so no reconnect request fires during the hand-off to the play
        // scene.
        this.bStartGame = true;
        this.bStart = 100;		// 이중 통과 방지

        GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupGameTip(2, gameManager.instance._MyLv);		// 넷게임 타입 표시
        yield return new WaitForSeconds(2.0f);

        if(this.bStart == 100)		// 즉, 정상 위 코루틴 경과 완료 후 이면
        {
            gameManager.instance._IsMulGameMode = true;
            gameManager.instance._nowGamePlusCharBonus = 0;		// 혹시 몰라 처리, 보유 가능 핼로의 현황을 기본 0레벨로 처리하여 별 충전 속도를 올려준다
            System.GC.Collect();

            // Levels 1, 3 and 8 load SC_Play_Net, and every other level loads SC_Play_Net24. The
            // banner is hidden before either load.
            if(gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3 || gameManager.instance._GameLevel == 8)
            {
                AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
                Application.LoadLevel("SC_Play_Net");
            } else
            {
                AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
                Application.LoadLevel("SC_Play_Net24");
            }
        } else		// 취소된 경우 팁 팝업을 닫는다
        {
            // Lets the wait timer run again after a cancelled start.
            this.bStartGame = false;
            GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupOFF();
        }
    }

    //
    // 방에 새로운 member가 들어옴
    //
    public void AddMember(string newMem, int hisGP, int hisHello, int hisWin)
    {
        foreach(_InfoMember n in this.Gamers)
        {
            if(n._nameFriend == newMem)
            {
                return;			// 이미 있는 member임 !!!!   주의 주의 : 같은 이름이 있을 경우 !!!
            }
        }

        _InfoMember info = new _InfoMember();
        info._nameFriend = newMem;
        info._grobalPoint = hisGP;
        info._nWin = hisWin;
        // Updated only by the 1:3 code. In 1:1 mode ViewVersus1 draws this value, so the opponent
        // always gets txAvatar[5].
        info._haveAvatar = 5;			// 기본값 5로 두고, 1:3에서 누가 들어왔는가에 따라 채워줌
        info._haveHello =  hisHello;
        this.Gamers.Add(info);
        // Counts the new player in the shared total and restarts the wait period.
        gameManager.instance._CountNetPlayer++;
        this.fWaitTime = 0f;
        if(hisHello > 0)
        {
            // The new member's hello seat is the updated count minus 1. For example, the first
            // opponent moves the count from 1 to 2 and takes seat 1, the seat ViewVersus1 reads.
            // The hello number indexes _HelloNoBuy to find the texture path.
            this.bHelloMem[gameManager.instance._CountNetPlayer - 1] = true;
            string strPath = gameManager.instance._HelloNoBuy[this.Gamers[this.Gamers.Count-1]._haveHello]._strPath;
            this.txHelloSet[gameManager.instance._CountNetPlayer - 1] = Resources.Load(strPath) as Texture;
        }
        GameObject.Find("Spinner").GetComponent<Script_Spinner>().WaitNetGamer(false);		// spinner 끄기
    }

    //
    // 1 vs 3의 경우
    //
    public void AddMember1vs3(string mem1, int gp1, int hello1, int win1, string mem2, int gp2, int hello2, int win2, string mem3, int gp3, int hello3, int win3)
    {
        // A slot is filled only if it is still empty and the name is non-empty, so repeated server
        // updates add only newcomers. Slot i gets avatar index i and hello seat i + 1.
        if(!this.Gamers[0]._isIn && mem1 != string.Empty)
        {
            _InfoMember info = new _InfoMember();
            // Starts from the slot's current value and writes the changed copy back into the list
            // below.
            info = this.Gamers[0];
            info._nameFriend = mem1;
            info._grobalPoint = gp1;
            info._nWin = win1;
            info._haveAvatar = 0;
            info._haveHello = hello1;
            info._isIn = true;
            this.Gamers[0] = info;
            gameManager.instance._CountNetPlayer++;
            if(hello1 > 0)
            {
                this.bHelloMem[1] = true;
                string strPath = gameManager.instance._HelloNoBuy[this.Gamers[0]._haveHello]._strPath;
                this.txHelloSet[1] = Resources.Load(strPath) as Texture;
            }
        }
        if(!this.Gamers[1]._isIn && mem2 != string.Empty)
        {
            _InfoMember info = new _InfoMember();
            info = this.Gamers[1];
            info._nameFriend = mem2;
            info._grobalPoint = gp2;
            info._nWin = win2;
            info._haveAvatar = 1;
            info._haveHello = hello2;
            info._isIn = true;
            this.Gamers[1] = info;
            gameManager.instance._CountNetPlayer++;
            if(hello2 > 0)
            {
                this.bHelloMem[2] = true;
                string strPath = gameManager.instance._HelloNoBuy[this.Gamers[1]._haveHello]._strPath;
                this.txHelloSet[2] = Resources.Load(strPath) as Texture;
            }
        }
        if(!this.Gamers[2]._isIn && mem3 != string.Empty)
        {
            _InfoMember info = new _InfoMember();
            info = this.Gamers[2];
            info._nameFriend = mem3;
            info._grobalPoint = gp3;
            info._nWin = win3;
            info._haveAvatar = 2;
            info._haveHello = hello3;
            info._isIn = true;
            this.Gamers[2] = info;
            gameManager.instance._CountNetPlayer++;
            if(hello3 > 0)
            {
                this.bHelloMem[3] = true;
                string strPath = gameManager.instance._HelloNoBuy[this.Gamers[2]._haveHello]._strPath;
                this.txHelloSet[3] = Resources.Load(strPath) as Texture;
            }
        }
        // Turns the spinner off once anyone besides the player is counted.
        if(gameManager.instance._CountNetPlayer > 1)
            GameObject.Find("Spinner").GetComponent<Script_Spinner>().WaitNetGamer(false);		// spinner 끄기
    }

    //
    // 서버에서 들어온 레벨에 따른 분기
    //
    public void RecieveGameLevel(int nLv)
    {
        // Maps the server value to _GameLevel, for example 2 to 1, 5 to 3 and 1 to 6. Values not
        // listed leave _GameLevel unchanged. StartNetGame later sends levels 1, 3 and 8 to
        // SC_Play_Net.
        if(nLv == 2)
            gameManager.instance._GameLevel = 1;			// Game1
		else if(nLv == 5)
            gameManager.instance._GameLevel = 3;			// Game3
		else if(nLv == 1)
            gameManager.instance._GameLevel = 6;			// Game 6
		else if(nLv == 3)
            gameManager.instance._GameLevel = 2;			// Game 2
        else if(nLv == 4)
            gameManager.instance._GameLevel = 5;			// Game 5
        else if(nLv == 6)
            gameManager.instance._GameLevel = 4;			// Game 4
        else if(nLv == 7)
            gameManager.instance._GameLevel = 7;			// Game 7
        else if(nLv == 8)
            gameManager.instance._GameLevel = 8;			// Game 8
    }

    //
    // Hello
    //
    public void RecieveHello(int nWho, int indexHello)
    {
        // nWho is 1-based, so 0 or a negative number, or an empty member list, is ignored.
        if(nWho <= 0 || this.Gamers.Count <= 0)
            return;			// 상대가 없는 데이타가 들어왔다 !!

        _InfoMember info = new _InfoMember();
        info = this.Gamers[nWho-1];			// -1은 0부터 시작한 서버의 인덱스 Value 값과 보기 편하게 1부터 시작한 UI상의 배열 인덱스를 맞추기 위해서이다
        // The texture always goes into seat 1, the seat ViewVersus1 draws. A hello index of 0
        // clears _haveHello, which hides the shown hello.
        if(indexHello > 0)
        {
            info._haveHello = indexHello;
            this.bHelloMem[1] = true;
            string strPath = gameManager.instance._HelloNoBuy[indexHello]._strPath;
            this.txHelloSet[1] = Resources.Load(strPath) as Texture;
        } else
        {
            info._haveHello = 0;
        }
        this.Gamers[nWho-1] = info;
    }

    //
    // 1 : 3 Hello
    //
    public void RecieveHello1vs3(int hello1, int hello2, int hello3)
    {
        // Only present members with a positive hello number are updated. A zero or an empty slot
        // leaves that member as it was.
        if(this.Gamers[0]._isIn && hello1 > 0)
        {
            _InfoMember info = new _InfoMember();
            info = this.Gamers[0];
            info._haveHello = hello1;
            this.bHelloMem[1] = true;		// 멤버 구조체에서의 옵셋 +1 처리
            string strPath = gameManager.instance._HelloNoBuy[hello1]._strPath;
            this.txHelloSet[1] = Resources.Load(strPath) as Texture;
            this.Gamers[0] = info;
        }
        if(this.Gamers[1]._isIn && hello2 > 0)
        {
            _InfoMember info = new _InfoMember();
            info = this.Gamers[1];
            info._haveHello = hello2;
            this.bHelloMem[2] = true;
            string strPath = gameManager.instance._HelloNoBuy[hello2]._strPath;
            this.txHelloSet[2] = Resources.Load(strPath) as Texture;
            this.Gamers[1] = info;
        }
        if(this.Gamers[2]._isIn && hello3 > 0)
        {
            _InfoMember info = new _InfoMember();
            info = this.Gamers[2];
            info._haveHello = hello3;
            this.bHelloMem[3] = true;
            string strPath = gameManager.instance._HelloNoBuy[hello3]._strPath;
            this.txHelloSet[3] = Resources.Load(strPath) as Texture;
            this.Gamers[2] = info;
        }
    }
	
	private void LoadXmlWaitMsg()
	{
		// The locale string selects which message file is loaded from Resources.
		string strRoot = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
		TextAsset txtAsset = (TextAsset)Resources.Load(strRoot);
		XmlDocument	doc = new XmlDocument();
		// A null resolver stops the parser from fetching external DTDs or entities.
		doc.XmlResolver = null;
		// Trim removes leading whitespace, which LoadXml rejects when it comes before an XML
		// declaration.
		doc.LoadXml(txtAsset.text.Trim());
		XmlNodeList coins = doc.SelectNodes("Messages/NetWaits/ui");
		foreach(XmlNode msg in coins)
		{
			// Each ui node's id attribute selects its strMsg entry, so ids must lie in 0 to 9. A
			// node without an id attribute makes GetNamedItem return null, and reading Value then
			// throws.
			int id = System.Convert.ToInt16(msg.Attributes.GetNamedItem("id").Value);
            this.strMsg[id] = msg.InnerText;
		}
	}

    //
    // 네트웍 시간끊김으로 인해 다시 대기중으로 리셋해야함
    //
    public void DisconnectRival()
    {
        // Returns to the waiting stage and stops any countdown. Clearing bPauseFailConn lets the
        // wait timer run again, while fWaitTime keeps its value.
        this.bStart = 0;
        this.bCountdown = false;
        this.bPauseFailConn = false;
        this.fTimeCountdown = 0f;
        this.nIndexCount = 0;

        if(this.nTypeGame)
        {
            if(this.Gamers.Count > 0)
            {
                // 1:1 drops the opponent entry. 1:3 resets the three slots in place, so
                // ViewVersus3 still finds them, and the count returns to the player alone.
                this.Gamers.RemoveAt(0);
                gameManager.instance._CountNetPlayer--;
            }

        } else
        {
            for(int i = 0; i < 3; i++)							// 0, 1, 2 세명 순서대로 처리
            {
                _InfoMember info = new _InfoMember();
                info._nameFriend = string.Empty;
                info._grobalPoint = 0;
                info._nWin = 0;
                info._haveAvatar = i;
                info._haveHello = 0;
                info._isIn = false;
                this.Gamers[i] = info;
            }
            gameManager.instance._CountNetPlayer = 1;
        }
        // The spinner shows again while the room waits for new members.
        GameObject.Find("Spinner").GetComponent<Script_Spinner>().WaitNetGamer(true);
    }

    //
    // Ready를 만족했음 !!
    //
    public void StartReadyNet()
    {
        // The next Update launches StartCountdown, which holds for 2 seconds before the countdown
        // appears.
        this.bStart = 1;
    }

    //
    //  연결이 실패되므로 스피너 끄기 및 대기화면 실험 멈춤
    //
    public void PauseFailedConnect()
    {
        // Clears the same start state as DisconnectRival. fWaitTime is also zeroed, and the pause
        // flag keeps it at zero, so no reconnect is requested until DisconnectRival clears the
        // flag.
        this.bStart = 0;
        this.bCountdown = false;
        this.bPauseFailConn = true;
        this.fTimeCountdown = 0f;
        this.nIndexCount = 0;
        this.fWaitTime = 0f;

        if(this.nTypeGame)
        {
            if(this.Gamers.Count > 0)
            {
                this.Gamers.RemoveAt(0);
                gameManager.instance._CountNetPlayer--;
            }

        } else
        {
            for(int i = 0; i < 3; i++)							// 0, 1, 2 세명 순서대로 처리
            {
                _InfoMember info = new _InfoMember();
                info._nameFriend = string.Empty;
                info._grobalPoint = 0;
                info._nWin = 0;
                info._haveAvatar = i;
                info._haveHello = 0;
                info._isIn = false;
                this.Gamers[i] = info;
            }
            gameManager.instance._CountNetPlayer = 1;
        }

        // The spinner is hidden here, where DisconnectRival shows it instead.
        GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
    }

}
