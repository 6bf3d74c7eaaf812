/*
 * Keeps one persistent component that runs the client's HTTP calls to the game server, with one
 * coroutine for each kind of request. Update checks a set of boolean request flags every frame and
 * starts the coroutine that matches each flag that is true. A timer built from bCountStart and
 * fTimeConnect adds up frame time. After 14 seconds it resets itself and calls
 * ProccessingFailedConnect, which closes the spinner and shows a failure popup chosen from
 * gameManager's current scene status. Each coroutine here calls OKConnect when its response
 * arrives, which stops the timer, and then reads the colon-separated reply. ConnStartServer also
 * stores the download and main server URLs from that reply.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;

//----------------------------
// Comment    : 서버 컨넥션
// Lastupdate : 2014.02.21
//----------------------------
public partial class ConnectServer : MonoBehaviour 
{
    #region [서버 Url]
	/// <summary>
	/// Both URLs stay empty until ConnStartServer gets a successful reply. A later reply whose
	/// field count is neither four nor five sets them back to empty.
	/// </summary>
	public string url_Down = string.Empty;
	public string url_Main = string.Empty;
    #endregion

    /// <summary>
    /// Cached by Instance on the first read. FindObjectOfType returns null when no ConnectServer is
    /// loaded, so Instance can be null and is searched for again on the next read.
    /// </summary>
    private static ConnectServer c_instance = null;
    public static ConnectServer Instance 
    {
        get
        {
            if (c_instance == null)
            {
                c_instance = FindObjectOfType(typeof(ConnectServer)) as ConnectServer;
            }
            return c_instance;
        }
    }

    void OnApplicationQuit()
    {
        // Dropping the cached reference at quit means any later read of Instance searches again
        // instead of returning the old object.
        c_instance = null;
    }

    void Awake()
    {
        // Keeps this object alive across scene loads, such as the SC_GameSelect loads in the
        // failure handler, so running coroutines and set flags survive the change.
        DontDestroyOnLoad( this );
    }
    
    #region [서버통신 쓰는 변수]
    #region [접속 확인]
    /// <summary>
    /// While bCountStart is true, Update adds each frame's time to fTimeConnect. OKConnect clears
    /// both, and it runs on every response and on timeout.
    /// </summary>
    private bool bCountStart = false;
    private float fTimeConnect = 0;
    #endregion
    #region [서버 통신 전역함수]
    /// <summary>
    /// Each flag set to true makes the next Update start the matching coroutine. The coroutines in
    /// this part clear their own flag before their first yield, so one request starts one
    /// coroutine.
    /// </summary>
    private bool isConnStart = false;           //시작
    private bool isConnMain = false;			   //캐릭터 리턴패스
    private bool isConnAppleOnOff = false;      //강화 온오프
    private bool isConnBuyMoney = false;		   //돈 구매
    private bool isConnBuyJewel = false;		   //보석 구매
    private bool isConnFriendMenu = false;      //친구
    private bool isConnFriendInfo = false;      //친구
    private bool isConnFriendReward = false;    //친구 보상
    private bool isConnInviteFriend = false;    //친구 요청
    private bool isConnGiftMenu = false;        //선물 목록
    private bool isConnGiftRecieve = false;     //선물 받기
    private bool isConnSendAppleToFriend = false; //친구에게 우유 보내기
    private bool isConnStartSingleGame = false;  //게임 표
    private bool isConnEndSingleGame = false;    //게임 종료
    private bool isConnStopSingleGame = false;   //게임 포기
    private bool isConnItemMenu = false;         //아이템 리스트
    private bool isConnItemBuy = false;          //아이템 구매
    private bool isConnGreetBuy = false;         //인사 구매
    private bool isConnGreetEquip = false;       //인사 착용
    private bool isConnMixLucky = false;         //루키시드 뽑기
    private bool isConnGenApple = false;         //강화
    private bool isConnMissionMenu = false;      //퀘스트
    private bool isConnMissionGet = false;       //퀘스트
    private bool isConnNetgameWait = false;      //네트워크대기
    private bool isConnNetgameWait1vs3 = false;  //네트워크대기
    private bool isConnEquipItemSlot = false;    //아이템 끼기
    private bool isConnUnregister = false;       //등록해제
    private bool isConnWorldRank = false;        //세계랭킹
    private bool isConnCharOnOff = false;        //착용
    private bool isConnCharBuyUpgrade = false;   //구매 , 업그레이드
    private bool isConnCharUseHPItem = false;    //보호막
    private bool isConnCharConfirm = false;      //확정
    
    private bool isConnGoogleYesOrNo = false;        //구글연결문의
    private bool isConnFacebookState = false;        //페이스북 연결상태보기
    private bool isConnFacebookYesOrNo = false;      //페이스북 상태문의
    private bool isConnFriendBox = false;        //친구상자
    private bool isConnNotice = false;               //공지
    private bool isConnGetAppleFromFriend = false;   //보낸 우유 갖고오기
    private bool isConnGlobalRank = false;   //그룹 랭킹
    private bool isConnScoreRank = false;   //점수 랭킹
    private bool isConnUserScore = false;   //유저 점수
    private bool isConnLvMission = false;   //레벨 달성 미션
    private bool isConnHaveChar = false;   //케릭 보유
    private bool isConnRemainAdCount = false; //광고 카운트 보기
    private bool isConnUpdateAdCount = false; //광고 카운트 갱신
    private bool isConnChangeNick = false; //닉네임 변경
    private bool isConnGCM = false; //gcm 보내기
    #endregion
    
    #region [fte를 위한 변수]
    /// <summary>
    /// Works like the isConn flags. While it is true, Update starts ConnSetFte.
    /// </summary>
    bool bConnFte = false;
    int statusFteSep;
    #endregion
    
    private string unregisterFactor = string.Empty;
    #endregion

    #region [인/아웃/업데이트]
    /// <summary>
    /// The timeout check runs first and returns early. On the frame it fires, no request coroutines
    /// start, but set flags stay true and are handled on the next frame, because the timer is off
    /// by then. When several flags are true in one frame, their coroutines all start in the order
    /// listed below.
    /// </summary>
    void Update()
    {
        #region [접속확인]
        if (bCountStart)
        {
            fTimeConnect += Time.deltaTime;
            // At 60 frames per second each deltaTime is about 0.0167, so the limit is passed after
            // roughly 840 frames.
            if (fTimeConnect > 14.0f)
            {
                // The timer is reset before the failure handling so that it does not fire again on
                // the next frame.
                OKConnect();
                ProccessingFailedConnect(); // 웹 통신 실패 처리 함수 호출
                return;
            }
        }
        #endregion

        if (isConnStart)// entrance
        {
            // StartCoroutine runs the coroutine at once up to its first yield, so ConnStartServer
            // has cleared isConnStart before this frame ends. Without that it would be started
            // again every frame.
            StartCoroutine(ConnStartServer());
        }

        if (isConnGoogleYesOrNo)
        {
            StartCoroutine(ConnStartGoogleYesOrNo());
        }

        if (isConnFacebookState)
        {
            StartCoroutine(ConnStartFacebookState());
        }

        if (isConnFacebookYesOrNo)
        {
            StartCoroutine(ConnStartFacebookYesOrNo());
        }

        if (isConnNotice)
        {
            StartCoroutine(ConnNoticeView());
        }

        if (isConnMain)
        {
            StartCoroutine(ConnMainPageForCharacternPass());
        }

        if (isConnGenApple)
        {
            StartCoroutine(ConnAppleGen());
        }

        if (isConnFriendInfo)
        {
            StartCoroutine(ConnInfoFriend());
        }

        if(isConnAppleOnOff)
        {
            StartCoroutine(ConnAppleOnOff());
        }

        if (isConnBuyJewel)
        {
            StartCoroutine(ConnJewelBuy());
        }

        if (isConnBuyMoney)
        {
            StartCoroutine(ConnMoneyBuy());
        }

        if(isConnFriendBox)
        {
            StartCoroutine(ConnMenuFriendBox());
        }

        if (isConnFriendMenu)
        {
            StartCoroutine(ConnMenuFriend());
        }

        if (isConnFriendReward)
        {
            StartCoroutine(ConnRewardFriend());
        }

        if (isConnInviteFriend)
        {
            StartCoroutine(ConnFriendInvite());
        }

        if (isConnGiftMenu)
        {
            StartCoroutine(ConnMenuGift());
        }

        if (isConnGiftRecieve)
        {
            StartCoroutine(ConnRecieveGift());
        }

        if (isConnSendAppleToFriend)
        {
            StartCoroutine(ConnSendAppleToFriend());
        }

        if (isConnGetAppleFromFriend)
        {
            StartCoroutine(ConnGetAppleToFriend());
        }

        if (isConnUserScore)
        {
            StartCoroutine(ConnUserScore());
        }

        if (isConnStartSingleGame)
        {
            StartCoroutine(ConnSingleGameStartForChar());
        }

        if (isConnEndSingleGame)
        {
            StartCoroutine(ConnSingleGameEndLv());
        }

        if (isConnStopSingleGame)
        {
            StartCoroutine(ConnSingleStop());
        }

        if (isConnWorldRank)
        {
            StartCoroutine(ConnWorldRank());
        }

        if (isConnItemMenu)
        {
            StartCoroutine(ConnMenuItemForExpCharacter());
        }

        if (isConnItemBuy)
        {
            StartCoroutine(ConnBuyItem());
        }

        if (isConnGreetBuy)
        {
            StartCoroutine(ConnBuyGreeting());
        }

        if (isConnGreetEquip)
        {
            StartCoroutine(ConnEquipGreeting());
        }

        if (isConnEquipItemSlot)
        {
            StartCoroutine(ConnEquipItemOnSlot());
        }

        if (isConnHaveChar)
        {
            StartCoroutine(ConnHaveCharacter());
        }

        if (isConnCharOnOff)
        {
            StartCoroutine(ConnEquipCharacterOnOff());
        }

        if (isConnCharBuyUpgrade)
        {
            StartCoroutine(ConnBuyOrUpgradeCharacterWithDewJewel());
        }

        if (isConnCharUseHPItem)
        {
            StartCoroutine(ConnCharacterHPItemUse());
        }

        if (isConnCharConfirm)
        {
            StartCoroutine(ConnConfirmCharacter());
        }

        if (isConnGlobalRank)
        {
            StartCoroutine(ConnGlobalRankView());
        }

        if (isConnScoreRank)
        {
            StartCoroutine(ConnScoreRankView());
        }
        
        if (isConnMixLucky)
        {
            StartCoroutine(ConnLucky());
        }

        if (isConnMissionMenu)
        {
            StartCoroutine(ConnMenuMission());
        }

        if (isConnMissionGet)
        {
            StartCoroutine(ConnGetMission());
        }

        if (isConnNetgameWait)
        {
            StartCoroutine(ConnNetWaitForCharacter());
        }

        if (isConnNetgameWait1vs3)
        {
            StartCoroutine(ConnNetWait1vs3ForCharacter());
        }

        if (isConnUnregister)
        {
            StartCoroutine(ConnUnregisterGame());
        }

        if (isConnLvMission)
        {
            StartCoroutine(ConnLevelMission());
        }

        if (isConnChangeNick)
        {
            StartCoroutine(ConnChangeNick());
        }

        if (isConnGCM)
        {
            StartCoroutine(ConnSendGCMToken());
        }

		if(isConnRemainAdCount)
        {
            StartCoroutine(ConnMovieAdRemain());
        }

		if(isConnUpdateAdCount)
        {
            StartCoroutine(ConnMovieAdRemainForUpdate());
        }

        if(bConnFte)
        {
            StartCoroutine(ConnSetFte());
        }
    }
    #endregion

    #region [클라이언트 서버 함수]
    /// <summary>
    /// Stops the timeout timer and sets its count back to zero. A later request that turns
    /// bCountStart on again starts counting from 0.
    /// </summary>
    void OKConnect()
    {
        fTimeConnect = 0.0f;
        bCountStart = false;
    }

    /// <summary>
    /// Runs after a timeout or a transport error. The Spinner and AppleJewelNum objects are
    /// optional and checked for null. Each switch case instead looks up its camera and PopUpWindow
    /// objects by name with no check, so those objects must exist in the scene for that status.
    /// </summary>
    void ProccessingFailedConnect()
    {
        // Spinner 작동 중지
        if (GameObject.Find ("Spinner") != null)
        {
            GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().HideSpinner ();
        }

        if (GameObject.Find ("AppleJewelNum") != null)
        {
            GameObject.Find ("AppleJewelNum").GetComponent<Script_CountAppleJewel> ().DisconnectNetworkForLucky ();
        }
        
        //현재 씬 상태 가져오기
        int currentStatus = gameManager.instance.GetStatusScene();
        
        // Status 0, and any value without a case, does nothing beyond the spinner and jewel steps
        // above. Statuses 8, 12, 16 and 17 reload SC_GameSelect. Cases 13 and 41 set the status to
        // 7 after closing the game select popup, so a later failure there takes the case 7 path.
        switch (currentStatus)
        {
            case 0 :
            break;
            
            case 1 :
                GameObject.Find ("Camera_Mainmenu").GetComponent<Script_MainMenu>().PopOffFailedConnect ();
                GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage (3, 7);
            break;
            
            case 2 :
                GameObject.Find ("Camera_Friend").GetComponent<Script_Friends>().PopOffFailedConnect ();
                GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage (3, 7);
            break;
            
            case 3 :
                GameObject.Find ("Camera_Shop").GetComponent<Script_Shop>().PopOffFailedConnect ();
                GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage (3, 7);
            break;
            
            case 4 :
                GameObject.Find ("Camera_Gifts").GetComponent<Script_Gift>().PopOffFailedConnect ();
                GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage (3, 7);
            break;
            
            case 5 :
                GameObject.Find ("Camera_Option").GetComponent<Script_Option>().PopOffFailedConnect ();
                GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage (3, 7);
            break;
            
            case 6 :
                GameObject.Find ("Camera_Achieve").GetComponent<Script_Achievement>().PopOffFailedConnect ();
                GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage (3, 7);
            break;
            
            case 7 :
                // If the previous status is 11, the game select scene is reloaded instead of
                // showing the popups on Camera_GameSel.
                if(gameManager.instance.GetStatusOldScene() == 11) //싱글, 미션
                {
                    //Persistent scene -> game select scene
                    Application.LoadLevel ("SC_GameSelect");
                }
                else
                {
                    //Game select
                    GameObject.Find ("Camera_GameSel").GetComponent<Script_GameSelect>().PopOffFailedConnect ();
                    GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage (3, 7);
                }
            break;
            
            case 8 :
                //Persistent scene -> game select scene
				Application.LoadLevel ("SC_GameSelect");
			break;
            
            case 12 :
                /**Game start -> Game select scene*/
                Application.LoadLevel ("SC_GameSelect");
            break;
            
            case 13 :
                /**Fail lucky seed ticket mix -> Game select scene*/
                GameObject.Find ("Camera_GameSel").GetComponent<Script_GameSelect>().PopOffFailedConnect ();
                gameManager.instance.SetStatusScene(7);
                GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage (3, 7);
            break;
            
            case 16 :
                /**Game start -> Game select scene*/
                Application.LoadLevel ("SC_GameSelect");
            break;
            
            case 17 :
                Application.LoadLevel ("SC_GameSelect");
            break;
            
            case 27 :
                /**Friends -> Friends*/
                GameObject.Find ("Camera_Friend").GetComponent<Script_FriendForApp>().PopOffFailedConnect ();
                GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage (3, 7);
            break;
            
            case 41 :
                /**Game select -> mission game select scene*/
                GameObject.Find ("Camera_GameSel").GetComponent<Script_GameSelect>().PopOffFailedConnect ();
                gameManager.instance.SetStatusScene(7);
                GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage (3, 7);
            break;
            
            default:
            break;
        }
    }
    #endregion

    #region [구글 정보 연결]
    /// <summary>
    /// Sends the player's IDs and _connGoogleYesOrNo as query values and splits the reply on ':'.
    /// When the first field is numeric, ConnStart runs again, and it also logs out first if that
    /// field is 1. For example, a reply of "1" logs out and then calls ConnStart, "0" only calls
    /// ConnStart, and a non-numeric reply does nothing more, since the timer is already stopped.
    /// </summary>
    IEnumerator ConnStartGoogleYesOrNo()
    {
        isConnGoogleYesOrNo = false;
        string urlStart = "http://203.0.113.10:4000/google/common/googleyesorno.php?";
        string url = urlStart + "AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
                                + "&FacebookID=" + gameManager.instance._IDForFacebook + "&GoogleYesOrNo=" + gameManager.instance._connGoogleYesOrNo;

        WWW www = new WWW(url);
        yield return www;
        OKConnect();
        if (www.error == null)
        {
            string[] receiveData = www.text.Split(':');
            int statusGoogleYesOrNo = -2;
            bool resultparse0 = int.TryParse(receiveData[0], out statusGoogleYesOrNo);
            if (resultparse0 == true)
            {
                if (statusGoogleYesOrNo == 1)
                {
                    gameManager.instance.GoAheadLogOut();
                }
                ConnStart();
            }
        }
        else
        {
            ProccessingFailedConnect();
        }
    }
    #endregion

    #region [페이스북에 연결된 구글 계정 확인]
    /// <summary>
    /// The body of a successful reply is not read. Any response without a transport error goes
    /// straight to ConnFacebookYes, and a transport error goes to the shared failure handler.
    /// </summary>
    IEnumerator ConnStartFacebookState()
    {
        isConnFacebookState = false;
        string urlStart = "http://203.0.113.10:4000/google/common/facebookstate.php?";
        string url = urlStart + "AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
                                + "&FacebookID=" + gameManager.instance._IDForFacebook;
        WWW www = new WWW(url);
        yield return www;
        OKConnect();
        if (www.error == null)
        {
            //facebook 연결 대화창 출력
            ConnFacebookYes();
        }
        else
        {
            ProccessingFailedConnect();
        }
    }
    #endregion

    #region [페이스북에 연결만 확인]
    /// <summary>
    /// Sends _connFacebookYesOrNo with the IDs. On success it runs ConnStart again whatever the
    /// reply says, and on a transport error it uses the shared failure handler.
    /// </summary>
    IEnumerator ConnStartFacebookYesOrNo()
    {
        isConnFacebookYesOrNo = false;
        string urlStart = "http://203.0.113.10:4000/google/common/facebookyesorno.php?";
        string url = urlStart + "AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
                                + "&FacebookID=" + gameManager.instance._IDForFacebook + "&FacebookYesOrNo=" + gameManager.instance._connFacebookYesOrNo;
        WWW www = new WWW(url);
        yield return www;
        OKConnect();
        if (www.error == null)
        {
            ConnStart();
        }
        else
        {
            ProccessingFailedConnect();
        }
    }
    #endregion

    #region [서버접속]
    /// <summary>
    /// The login request, which sends the IDs and the locale code. The reply's first field is a
    /// status, with -1 meaning an error and "3" asking for the Facebook prompt. Otherwise the
    /// second field is the server's app version and the remaining fields give the server URLs.
    /// </summary>
    IEnumerator ConnStartServer()
    {
        isConnStart = false;
        string urlStart = "http://203.0.113.10:4000/google/common/first.php?";
        string url = urlStart + "AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
                                + "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
        WWW www = new WWW(url);

        yield return www;
        OKConnect(); 
        if (www.error == null)
        {
            string[] s = www.text.Split(':');
            int recieveLength = s.Length;
            int statusConn;
            // A first field that is not a number, such as an HTML error page, counts as -1 and
            // takes the error branch below.
            if (!int.TryParse(s[0], out statusConn))
                statusConn = -1; // 숫자가 아닌 응답(오류 페이지)도 오류로 처리
            if (statusConn != -1) // 오류체크
            {
                string faceState = s[0]; // 페이스북문의 될 수 있는 상태
                if ("3".Equals(faceState)) // 페이스북상태문의 될 수 있는 상태
                { // only facebook yes or no
                    if (GameObject.Find("Spinner") != null)
                    {
                        GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
                    }
                    // Only the popup is shown here. No URL or version fields are read, and no
                    // further request is started.
                    GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessageFailedConnect(7, 10);
                }
                else
                {
                    // Resets the stored Google choice to -1 once a normal login reply arrives.
                    gameManager.instance._connGoogleYesOrNo = -1; //정상일 때 초기화
                    // The reply must carry a numeric second field here. Convert.ToInt32 throws on
                    // text that is not a number, and indexing throws on a one-field reply, and
                    // either exception ends the coroutine.
                    int verApp = Convert.ToInt32(s[1]);

                    if (recieveLength == 4)
                    {
                        url_Down = Encoding.UTF8.GetString(Convert.FromBase64String(s[2]));
                        url_Main = Encoding.UTF8.GetString(Convert.FromBase64String(s[3]));
                    }
                    else if (recieveLength == 5)
                    {
                        url_Down = "http://" + s[2];
                        url_Main = "http://" + s[3]+ ":" + s[4];
                    }
                    else
                    {
                        url_Down = string.Empty;
                        url_Main = string.Empty;
                    }


                    // A version of -1 marks the server as under maintenance. A version higher than
                    // the local _verApp marks that an app update is needed. Each case shows its
                    // own spinner state and popup.
                    if (verApp == -1) //-1이면 서버점검중/ 강제업데이트도 마찬가지
                    {
                        gameManager.instance._IsCheckingServer = true;
                        GameObject.Find("Spinner").GetComponent<Script_Spinner>().LoadingSpinner(false, 3);
                        GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage(1, 4);
                    }
                    else if (verApp > gameManager.instance._verApp)
                    {
                        gameManager.instance._isUpdateApp = true;
                        GameObject.Find("Spinner").GetComponent<Script_Spinner>().LoadingSpinner(false, 3);
                        GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage(5, 8);
                    }

                    // This check reads the two gameManager flags. Once either is set, the
                    // inventory query, the nickname request and the character load are all
                    // skipped.
                    if (!gameManager.instance._isUpdateApp && !gameManager.instance._IsCheckingServer)
                    {
                        // Asks the Android side to run requestQueryInventory with an empty
                        // argument.
                        AndroidManager.GetInstance().CallJavaFunc("requestQueryInventory", string.Empty);

                        // When _logInFacebook is set, it is only cleared and the profile load is
                        // skipped. Otherwise the profile load is marked as started, the nickname
                        // coroutine starts, and ConnMain is called.
                        if (gameManager.instance._logInFacebook)
                        {
                            gameManager.instance._logInFacebook = false;
                        }
                        else
                        {
                            gameManager.instance.bLoadMyProfile = true; // 내 프로파일 가져오기 시작
                            // Started directly instead of through isConnChangeNick, so it begins
                            // in this frame rather than at the next Update.
                            StartCoroutine(ConnChangeNick());
                            ConnMain(); // 캐릭터 정보 가져오는 연결 함수 호출
                        }
                    }
                }

            }
            else // 일단 오류
            {
                // The request itself worked but the server reported an error. After a one-second
                // wait the spinner is hidden and gameManager shows its "LogIn" error message.
                yield return new WaitForSeconds(1);
                GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
                gameManager.instance.ErrorMessage("LogIn");
            }
        }
        else // 실패
        {
            // On a transport error this coroutine does not use ProccessingFailedConnect. After one
            // second it tells StartTitle that login failed, hides the spinner and shows its own
            // popup, which needs Camera_Title to be in the scene.
            yield return new WaitForSeconds(1f);
            GameObject.Find("Camera_Title").GetComponent<StartTitle>().FailedLogIn();
            GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
            GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage(0, 3);
        }
    }
    #endregion
}
