/*
 * Runs one side of a one-versus-one match by polling an HTTP endpoint from coroutines, with
 * boolean flags acting as a state machine that Update reads each frame. Public methods called by
 * gameplay and UI code store scores and raise flags. Update starts the coroutine that matches each
 * raised flag; each coroutine clears its own flag before its first yield and raises it again to
 * retry or repeat. When fTimeConn is not reset for 10 seconds, the component switches from the
 * server path (bAlive) to a local path (bDeath), which builds an opponent from the player's own
 * numbers. Results go to the UI camera script picked by game level, to the NetComp object, to the
 * result page and to gameManager.instance.
 */
using UnityEngine;
using System.Collections;

public class ConnectNetplay : MonoBehaviour 
{
    /// <summary>
    /// Gates the watchdog timer in Update. It is cleared when the timer expires, when a result
    /// reply with status 7 arrives, or when the leave request succeeds; LeaveNetGameRoom sets it
    /// again.
    /// </summary>
    bool isGamePlaying = true;

    /// <summary>
    /// bAlive selects the server branch of Update and bDeath selects the local fallback branch.
    /// They are switched together by ForcedMatchAI or the watchdog, and nothing here switches them
    /// back.
    /// </summary>
    bool bAlive = true;
    bool bDeath = false;

    /// <summary>
    /// Opponent ID, read in Awake only when _TypeMulGame is true and otherwise left empty; it is
    /// passed to the result page and to NetComp.EndMsg.
    /// </summary>
    string strClient2ID = string.Empty;

    /// <summary>
    /// strMyUseItem is captured when the final scores arrive and goes with the State=5 upload.
    /// strNowUseItem goes with each State=4 poll and is emptied after a successful poll, so each
    /// item is reported once.
    /// </summary>
    string strMyUseItem = string.Empty;
    string strNowUseItem = string.Empty;

    /// <summary>
    /// Request flags for the server-path coroutines, consumed by Update. bOK_PlayEnd is a latch
    /// that stops GamePlaying from scheduling itself again after EndGame.
    /// </summary>
    bool bOK_WaitStart = false;
	bool bOK_Start = false;
	bool bOK_Play = false;
	bool bOK_PlayEnd = false;
    bool bOK_End = false;
    bool bOK_Result = false;
    bool bOK_Leave = false;

    /// <summary>
    /// Seconds since the last sign of progress. Successful steps reset it to zero; reaching 10
    /// triggers the switch to the fallback path.
    /// </summary>
    float fTimeConn = 0.0f;

    /// <summary>
    /// Pending steps for the fallback path. The server-path methods arm them ahead of time, so that
    /// if the switch happens mid-match the fallback resumes at the matching step.
    /// </summary>
    bool bFailed_Start = false;
    bool bFailed_Play = false;
    bool bFailed_PlayEnd = false;
    bool bFailed_End = false;
    bool bFailed_Result = false;

    /// <summary>
    /// Keeps the large result parse in GameEndResult from being applied twice when repeated
    /// status-7 replies arrive.
    /// </summary>
    bool bOnceSendToResult = false;

    /// <summary>
    /// Live counts from SendMyScore, sent on every poll; the two combo counts come from the finish
    /// methods.
    /// </summary>
    int cntMyFruit = 0;
    int cntMyGuest = 0;
    int cntMyCombo = 0;
    int cntMyMaxCombo = 0;

    /// <summary>
    /// Opponent counts, parsed from server replies or synthesized at 1.2 times the player's own
    /// counts on the fallback path.
    /// </summary>
    int cntYourFruit = 0;
    int cntYourGuest = 0;

    /// <summary>
    /// Final score breakdown from SendMyFinishScore or SendMyFinishScoreForMission, uploaded with
    /// State=5 and shown on the result page.
    /// </summary>
    int scoreMyFruit = 0;
    int scoreMyGuest = 0;
    int scoreMyBonus = 0;
    int scoreMyCombo = 0;
    int scoreMyEtc = 0;
    int scoreMyTotal = 0;
    int scoreMyMission = 0;

    /// <summary>
    /// Set to 1 by SendPineApple, sent as the Pineapple parameter and reset to 0 only after a
    /// successful poll, so a failed request sends it again.
    /// </summary>
    int attackPine = 0;

    Script_Play_NetCompetition NetComp = null;

    /// <summary>
    /// Only one of these is looked up in Awake: levels 1, 3 and 8 use UICamera and all other levels
    /// use UICamera24. Every UI call repeats the same level test, so the other reference stays
    /// null.
    /// </summary>
    Script_Play_Net_UI UICamera = null;
    Script_Play_Net_UI24 UICamera24 = null;
    int nGameLevel = 0;

    /// <summary>
    /// Resolves scene objects by name. If an object is absent, GameObject.Find returns null and the
    /// GetComponent call that follows throws.
    /// </summary>
    void Awake()
    {
        if(gameManager.instance._TypeMulGame == true)
            strClient2ID = gameManager.instance._connGamerID;

        nGameLevel = gameManager.instance._GameLevel;

        if (nGameLevel == 1 || nGameLevel == 3 || nGameLevel == 8)
            UICamera = GameObject.Find("Camera_UI_Net").GetComponent<Script_Play_Net_UI>();
        else
            UICamera24 = GameObject.Find("Camera_UI24").GetComponent<Script_Play_Net_UI24>();
        
        NetComp = GameObject.Find("NetComp").GetComponent<Script_Play_NetCompetition>();
    }

    /// <summary>
    /// Stores the running fruit and serving counts; GamePlaying sends them on its next poll.
    /// </summary>
    public void SendMyScore(int nFScore, int nGScore)
    {
        cntMyFruit = nFScore;
        cntMyGuest = nGScore;
    }

    public void SendNowUseItem(string useitem)
    {
        strNowUseItem = useitem;
    }

    /// <summary>
    /// Stores the final breakdown for the State=5 upload and the result page, and captures the item
    /// used this game at the moment of the call.
    /// </summary>
    public void SendMyFinishScore(int scoreFruit, int scoreServ, int comboStop, int comboMax, int scoreCombo, int scoreBonus, int scoreExt, int scoreTotal, int mission)
    {
        scoreMyFruit = scoreFruit;
        scoreMyGuest = scoreServ;
        cntMyMaxCombo = comboMax;
        scoreMyBonus = scoreBonus;
        scoreMyEtc = scoreExt;
        scoreMyTotal = scoreTotal;
        cntMyCombo = comboStop;
        scoreMyCombo  = scoreCombo;
        scoreMyMission = mission;
        strMyUseItem = gameManager.instance._nowGameUsedItem;
    }

    /// <summary>
    /// Mission-mode variant that reuses the regular fields. Match goes into fruit, part into guest,
    /// bonusAdd into max combo, silver into the combo count and gold into the combo score, while
    /// etc and mission are zeroed, so the upload and result page show these values under the
    /// regular names.
    /// </summary>
    public void SendMyFinishScoreForMission(int scoreMatch, int scorePart, int bonusGold, int bonusSilver, int bonusAdd, int scoreBonus, int scoreTotal)
    {
        scoreMyFruit = scoreMatch;
        scoreMyGuest = scorePart;
        cntMyMaxCombo = bonusAdd;
        scoreMyBonus = scoreBonus;
        scoreMyEtc = 0;
        scoreMyTotal = scoreTotal;
        cntMyCombo = bonusSilver;
        scoreMyCombo = bonusGold;
        scoreMyMission = 0;
        strMyUseItem = gameManager.instance._nowGameUsedItem;
    }

    /// <summary>
    /// Raises the flag that the next State=4 poll sends as Pineapple=1.
    /// </summary>
    public void SendPineApple(int nWho)
    {
        attackPine = 1;
    }

    /// <summary>
    /// Ends play polling. bOK_PlayEnd keeps an in-flight GamePlaying from scheduling another poll,
    /// and bOK_End starts the State=5 upload. On the fallback side, bFailed_PlayEnd stops the
    /// DeathGamePlaying loop and bFailed_End arms DeathEnd.
    /// </summary>
    public void EndGame()
    {
        bOK_End = true;
        bOK_PlayEnd = true;
        bOK_Play = false;
        fTimeConn = 0.0f;

        bFailed_Start = false;
        bFailed_Play = false;

        bFailed_End = true;
        bFailed_PlayEnd = true;
        bFailed_Result = false;
    }

    /// <summary>
    /// Starts the State=6 result fetch and arms DeathFinishResult in case the fallback path takes
    /// over before a result arrives.
    /// </summary>
    public void FinishGameScore()
    {
        bOK_Result = true;
        fTimeConn = 0.0f;

        bFailed_Start = false;
        bFailed_Play = false;
        bFailed_End = false;
        
        bFailed_Result = true;
        
    }

    /// <summary>
    /// Handled in either mode, because Update checks bOK_Leave outside both branches. isGamePlaying
    /// is set again so the watchdog runs during the leave request. The fallback flags are cleared
    /// so a later switch does not produce a result screen.
    /// </summary>
    public void LeaveNetGameRoom()
    {
        isGamePlaying = true;
        bOK_Leave = true;

        fTimeConn = 0.0f;

        bFailed_Start = false;
        bFailed_Play = false;
        bFailed_End = false;
        bFailed_Result = false;
    }

    /// <summary>
    /// Starts the 5-second WaitStarting delay on the next Update.
    /// </summary>
    public void StartingWating()
    {
        bOK_WaitStart = true;
        fTimeConn = 0.0f;
    }

    /// <summary>
    /// Starts the State=4 polling loop and arms the fallback play loop in case the connection is
    /// lost mid-match.
    /// </summary>
    public void StartGame()
    {
        bOK_Play = true;
        fTimeConn = 0.0f;

        bFailed_Start = false;
        bFailed_Play = true;
        bFailed_End = false;
        bFailed_Result = false;
    }

    /// <summary>
    /// Switches to the fallback path at once; later Updates skip every server-path flag.
    /// </summary>
    public void ForcedMatchAI()
    {
        bAlive = false;
        bDeath = true;
    }

    void Update()
    {
        // StartCoroutine runs each coroutine until its first yield within this call, so each flag
        // is cleared in the same frame it is seen and starts at most one coroutine per raise.
        if (bAlive == true)
        {
            if (bOK_WaitStart == true)
                StartCoroutine(WaitStarting());
            
            if (bOK_Start == true)
                StartCoroutine(GameStarting());

            if (bOK_Play == true)
                StartCoroutine(GamePlaying());

            if (bOK_End == true)
                StartCoroutine(GameEnding());

            if (bOK_Result == true)
                StartCoroutine(GameEndResult());
        }

        // The fallback path still honors the 5-second start delay, then drives the pending steps
        // locally instead of contacting the server.
        if (bDeath == true)
        {
            if (bOK_WaitStart == true)
                StartCoroutine(WaitStarting());

            // Lets the player start immediately without a server handshake; the flag is cleared
            // first so the UI call happens once.
            if (bFailed_Start == true)
            {
                bFailed_Start = false;

                if (nGameLevel == 1 || nGameLevel == 3 || nGameLevel == 8)
                    UICamera.AllowStartNet();
                else
                    UICamera24.AllowStartNet();
            }

            if (bFailed_Play == true)
                StartCoroutine(DeathGamePlaying());

            if (bFailed_End == true)
                DeathEnd();

            if (bFailed_Result == true)
                StartCoroutine(DeathFinishResult());
        }

        // Checked regardless of bAlive or bDeath, so leaving works after a switch to the fallback
        // path.
        if (bOK_Leave == true)
        {
            StartCoroutine(QuitGame());
        }

        // Example: with the server unreachable, each failed request waits 1 second and retries
        // without resetting fTimeConn, so after about ten such retries the component switches to
        // the fallback path and stops the timer.
        if (isGamePlaying == true)
        {
            if (fTimeConn < 10.0f)
            {
                fTimeConn += Time.deltaTime;
            }
            else
            {
                bAlive = false;
                bDeath = true;
                isGamePlaying = false;
            }
        }
    }

    /// <summary>
    /// Waits 5 seconds, then requests the State=3 handshake and arms bFailed_Start with the other
    /// fallback steps cleared, so a later switch goes straight to allowing the start.
    /// </summary>
    IEnumerator WaitStarting()
    {
        bOK_WaitStart = false;

        yield return new WaitForSeconds(5.0f);
        bOK_Start = true;
        fTimeConn = 0.0f;

        bFailed_Start = true;
        bFailed_Play = false;
        bFailed_End = false;
        bFailed_Result = false;

        // The gameManager flag is consumed here. After ForcedMatchAI, Update skips bOK_Start and
        // handles bFailed_Start on the next frame instead.
        if (gameManager.instance._IsMulDisconnectWhileStarting == true)
        {
            ForcedMatchAI();
            gameManager.instance._IsMulDisconnectWhileStarting = false;
        }
    }

    /// <summary>
    /// Sends State=3 with the room number and locale, and decides what to do from the first
    /// colon-separated field of the reply.
    /// </summary>
    IEnumerator GameStarting()
    {
        bOK_Start = false;

        string url = string.Empty;

        // An empty _NetgameServerURL selects the built-in endpoint; otherwise the configured URL
        // gets the same query string.
        if (gameManager.instance._NetgameServerURL == string.Empty)
            url = "http://203.0.113.10/developer/1vs1game_android.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&State=" + 3.ToString() + "&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString() + "&Lang=" + gameManager.instance.m_localeCode;
        else 
            url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&State=" + 3.ToString() + "&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString() + "&Lang=" + gameManager.instance.m_localeCode;

        WWW webSite = new WWW(url);
        yield return webSite;

        if (webSite.error == null)
        {
            string[] temp = webSite.text.Split(':');
            int statusGame = System.Convert.ToInt32(temp[0]);

            // A reply of 4 lets the UI start the match and ends this polling without raising
            // bOK_Start.
            if (statusGame == 4)
            {
                fTimeConn = 0.0f;

                if (nGameLevel == 1 || nGameLevel == 3 || nGameLevel == 8)
                    UICamera.AllowStartNet();
                else
                    UICamera24.AllowStartNet();
            }
            else if (statusGame == 3)
            {
                // A reply of 3 retries after 1 second and resets the watchdog, so this reply alone
                // never triggers the fallback.
                yield return new WaitForSeconds(1.0f);

                fTimeConn = 0.0f;
                bOK_Start = true;
            }
            else
            {
                // Any other numeric reply retries without resetting the watchdog, so about 10
                // seconds of such replies lead to the fallback path.
                yield return new WaitForSeconds(1.0f);

                bOK_Start = true;
            }
        }
        else
        {
            // A request error is retried every second until the watchdog switches paths.
            yield return new WaitForSeconds(1.0f);

            bOK_Start = true;
        }
    }

    /// <summary>
    /// Sends State=4 with the live counts, the pineapple flag and the current item, then hands the
    /// opponent's counts to the UI and to NetComp. While the match runs it repeats about once a
    /// second.
    /// </summary>
    IEnumerator GamePlaying()
    {
        bOK_Play = false;

        string url = string.Empty;
        if(gameManager.instance._NetgameServerURL == string.Empty)
            url = "http://203.0.113.10/developer/1vs1game_android.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&State=" + 4.ToString() + "&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString() + "&Fruit=" + cntMyFruit.ToString() + "&Serving=" + cntMyGuest.ToString() + "&Pineapple=" + attackPine.ToString() + "&NowUseItem=" + strNowUseItem + "&Lang=" + gameManager.instance.m_localeCode;
        else 
            url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&State=" + 4.ToString() + "&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString() + "&Fruit=" + cntMyFruit.ToString() + "&Serving=" + cntMyGuest.ToString() + "&Pineapple=" + attackPine.ToString() + "&NowUseItem=" + strNowUseItem + "&Lang=" + gameManager.instance.m_localeCode;

        WWW webSite = new WWW(url);
        yield return webSite;

        if (webSite.error == null)
        {
            // Cleared only after a successful request, so a pending pineapple survives a failed
            // one.
            if (attackPine == 1)
                attackPine = 0;

            string[] temp = webSite.text.Split(':');

            int tempLength = temp.Length;
            int Rvpineapple = 0;

            // The reply layout depends on its length. With 2 fields only the opponent's fruit is
            // read; with 3 fields the fruit and the pineapple value; otherwise fruit, serving and
            // pineapple. Empty fields read as 0. Example: "4:12:1" has length 3, giving fruit 12,
            // serving 0 and pineapple 1.
            if (tempLength == 2)
            {
                if (temp[1] == string.Empty)
                    cntYourFruit = 0;
                else
                    cntYourFruit = System.Convert.ToInt32(temp[1]);

                cntYourGuest = 0;
                Rvpineapple = 0;
            }
            else if (tempLength == 3)
            {
                if (temp[1] == string.Empty)
                    cntYourFruit = 0;
                else
                    cntYourFruit = System.Convert.ToInt32(temp[1]);

                cntYourGuest = 0;

                if (temp[2] == string.Empty)
                    Rvpineapple = 0;
                else
                    Rvpineapple = System.Convert.ToInt32(temp[2]);
            }
            else
            {
                if (temp[1] == string.Empty)
                    cntYourFruit = 0;
                else
                    cntYourFruit = System.Convert.ToInt32(temp[1]);

                if (temp[2] == string.Empty)
                    cntYourGuest = 0;
                else
                    cntYourGuest = System.Convert.ToInt32(temp[2]);

                if (temp[3] == string.Empty)
                    Rvpineapple = 0;
                else
                    Rvpineapple = System.Convert.ToInt32(temp[3]);
            }

            // The UI receives the player's own live counts alongside the opponent's parsed values.
            if (nGameLevel == 1 || nGameLevel == 3 || nGameLevel == 8)
                UICamera.RecieveGamerScore(cntMyFruit, cntMyGuest, cntYourFruit, cntYourGuest, Rvpineapple);
            else
                UICamera24.RecieveGamerScore(cntMyFruit, cntMyGuest, cntYourFruit, cntYourGuest, Rvpineapple);

            NetComp.SetGamerLocationFor1VS1(cntMyFruit, cntMyGuest, cntYourFruit, cntYourGuest, Rvpineapple);

            // The item is reported once, so it is emptied after the successful send.
            strNowUseItem = string.Empty;

            yield return new WaitForSeconds(1.0f);

            // EndGame may have latched bOK_PlayEnd during the wait; the loop then stops here
            // instead of polling again.
            if (bOK_PlayEnd == false)
                bOK_Play = true;

            fTimeConn = 0.0f;            
        }
        else
        {
            // On a request error it retries after 1 second without resetting the watchdog.
            yield return new WaitForSeconds(1.0f);

            bOK_Play = true;
        }
    }

    /// <summary>
    /// Uploads the final breakdown with State=5, without the GoogleID and Lang parameters, and
    /// keeps polling the opponent's counts until the reply status changes.
    /// </summary>
    IEnumerator GameEnding()
    {
        bOK_End = false;

        string url = string.Empty;
        if (gameManager.instance._NetgameServerURL == string.Empty)
            url = "http://203.0.113.10/developer/1vs1game_android.php?AppCenterID=" + gameManager.instance._MyNo + "&State=" + 5.ToString() + "&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString() + "&Fruit=" + scoreMyFruit.ToString() + "&Serving=" + scoreMyGuest.ToString() + "&Combo=" + cntMyCombo.ToString() + "&BestCombo=" + cntMyMaxCombo.ToString() + "&ComboScore=" + scoreMyCombo.ToString() + "&Bonus=" + scoreMyBonus.ToString() + "&ETCBonus=" + scoreMyEtc.ToString() + "&Score=" + scoreMyTotal.ToString() + "&Mission=" + scoreMyMission.ToString() + "&UseItem=" + strMyUseItem;
        else 
            url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo + "&State=" + 5.ToString() + "&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString() + "&Fruit=" + scoreMyFruit.ToString() + "&Serving=" + scoreMyGuest.ToString() + "&Combo=" + cntMyCombo.ToString() + "&BestCombo=" + cntMyMaxCombo.ToString() + "&ComboScore=" + scoreMyCombo.ToString() + "&Bonus=" + scoreMyBonus.ToString() + "&ETCBonus=" + scoreMyEtc.ToString() + "&Score=" + scoreMyTotal.ToString() + "&Mission=" + scoreMyMission.ToString() + "&UseItem=" + strMyUseItem;

        WWW webSite = new WWW(url);
        yield return webSite;

        if (webSite.error == null)
        {
            string[] temp = webSite.text.Split(':');
            int tempLength = temp.Length;


            // The first reply field selects the branch; the remaining fields use the same
            // length-dependent layout as in GamePlaying.
            int statusGame = System.Convert.ToInt32(temp[0]);

            // A reply of 5 refreshes the opponent display and raises bOK_End again with no wait,
            // so the next frame sends another upload at once.
            if (statusGame == 5)
            {
                fTimeConn = 0.0f;

                int Rvpineapple = 0;

                if (tempLength == 2)
                {
                    if(temp[1] == string.Empty)
                        cntYourFruit = 0;
                    else
                        cntYourFruit = System.Convert.ToInt32(temp[1]);

                    cntYourGuest = 0;
                    Rvpineapple = 0;
                }
                else if (tempLength == 3)
                {
                    if (temp[1] == string.Empty)
                        cntYourFruit = 0;
                    else
                        cntYourFruit = System.Convert.ToInt32(temp[1]);

                    cntYourGuest = 0;

                    if (temp[2] == string.Empty)
                        Rvpineapple = 0;
                    else
                        Rvpineapple = System.Convert.ToInt32(temp[2]);
                }
                else
                {
                    if (temp[1] == string.Empty)
                        cntYourFruit = 0;
                    else
                        cntYourFruit = System.Convert.ToInt32(temp[1]);

                    if (temp[2] == string.Empty)
                        cntYourGuest = 0;
                    else
                        cntYourGuest = System.Convert.ToInt32(temp[2]);

                    if (temp[3] == string.Empty)
                        Rvpineapple = 0;
                    else
                        Rvpineapple = System.Convert.ToInt32(temp[3]);
                }

                if (nGameLevel == 1 || nGameLevel == 3 || nGameLevel == 8)
                    UICamera.RecieveGamerScore(cntMyFruit, cntMyGuest, cntYourFruit, cntYourGuest, Rvpineapple);
                else
                    UICamera24.RecieveGamerScore(cntMyFruit, cntMyGuest, cntYourFruit, cntYourGuest, Rvpineapple);

                NetComp.SetGamerLocationFor1VS1(cntMyFruit, cntMyGuest, cntYourFruit, cntYourGuest, Rvpineapple);

                bOK_End = true;
            }
            else
            {
                // Any other numeric status lets the UI finish the match and stops this loop.
                if (nGameLevel == 1 || nGameLevel == 3 || nGameLevel == 8)
                    UICamera.AllowFinishNet();
                else
                    UICamera24.AllowFinishNet();
            }
        }
        else
        {
            // On a request error it retries after 1 second without resetting the watchdog.
            yield return new WaitForSeconds(1.0f);

            bOK_End = true;
        }
    }

    /// <summary>
    /// Requests the match result with State=6. A status-7 reply is parsed once into gameManager,
    /// the result page and NetComp, and ends the match session.
    /// </summary>
    IEnumerator GameEndResult()
    {
        bOK_Result = false;

        string url = string.Empty;
        if (gameManager.instance._NetgameServerURL == string.Empty)
            url = "http://203.0.113.10/developer/1vs1game_android.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&State=" + 6.ToString() + "&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString() + "&Lang=" + gameManager.instance.m_localeCode;
        else 
            url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&State=" + 6.ToString() + "&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString() + "&Lang=" + gameManager.instance.m_localeCode;

        WWW webSite = new WWW(url);
        yield return webSite;

        if (webSite.error == null)
        {
            string[] temp = webSite.text.Split(':');

            int statusGame = -1;
            // TryParse is used here, so a non-numeric first field skips both branches without
            // raising bOK_Result. In that case the watchdog then switches to the fallback and runs
            // DeathFinishResult, which FinishGameScore armed.
            bool resultparse = int.TryParse(temp[0], out statusGame);
            if (resultparse == true)
            {
                if (statusGame == 7)
                {
                    if (bOnceSendToResult == false)
                    {
                        // Fields 1 and 2 hold the player's world rank and its change.
                        gameManager.instance._MyWorldRank = System.Convert.ToInt32(temp[1]);
                        gameManager.instance._MyWorldRankUpDown = System.Convert.ToInt32(temp[2]);

                        // Fields 3 to 10 hold the opponent's breakdown in this order: fruit,
                        // serving, bonus, total, combo score, combo count, max combo, etc.
                        int scoreYourFruit = System.Convert.ToInt32(temp[3]);
                        int scoreYourGuest = System.Convert.ToInt32(temp[4]);
                        int scoreYourBonus = System.Convert.ToInt32(temp[5]);
                        int scoreYourTotal = System.Convert.ToInt32(temp[6]);
                        int scoreYourCombo = System.Convert.ToInt32(temp[7]);
                        int cntYourCombo = System.Convert.ToInt32(temp[8]);
                        int cntYourMaxCombo = System.Convert.ToInt32(temp[9]);
                        int scoreYourEtc = System.Convert.ToInt32(temp[10]);

                        // Fields 11 to 13 hold the player's points, the change in points and the
                        // jewel count.
                        gameManager.instance._MyGlobalPoint = System.Convert.ToInt32(temp[11]);
                        gameManager.instance._MyWorldGPUpDown = System.Convert.ToInt32(temp[12]);

                        gameManager.instance._MyJewelCnt = System.Convert.ToInt32(temp[13]);

                        // Fields 15 and 16 hold level and experience; field 17 is the current win
                        // streak reported by the server.
                        gameManager.instance._MyLv = System.Convert.ToInt32(temp[15]);
                        gameManager.instance._MyExp = System.Convert.ToInt32(temp[16]);

                        int nowContinue = System.Convert.ToInt32(temp[17]);

                        // Submitted only when the ID is non-empty, as an "id:value" string passed
                        // to a Java function through AndroidManager.
                        if (gameManager.instance._IDForGoogle != string.Empty)
                        {
                            string strSubmit = "LEADERBOARD_ID_PLACEHOLDER:" + gameManager.instance._MyGlobalPoint.ToString();
                            AndroidManager.GetInstance().CallJavaFunc("submitScore", strSubmit);
                        }

                        // The streak logic works as follows. A 0 resets the stored streak, and a
                        // value one above the stored streak is adopted; any other value sets it to
                        // 1. Example: stored 2 and reported 3 gives 3, while stored 2 and reported
                        // 5 gives 1.
                        if (nowContinue == 0)
                        {
                            gameManager.instance._MyContinueWin = 0;

                        }
                        else
                        {
                            if ((nowContinue == gameManager.instance._MyContinueWin + 1))
                            {
                                gameManager.instance._MyContinueWin = nowContinue;
                            }
                            else
                                gameManager.instance._MyContinueWin = 1;

                            // Any non-zero streak increments each of the four achievements by 1.
                            if (gameManager.instance._IDForGoogle != string.Empty)
                            {
                                string achieveValue = "ACHIEVEMENT_ID_1_PLACEHOLDER:" + 1.ToString();
                                AndroidManager.GetInstance().CallJavaFunc("achievementsIncrement", achieveValue);
                                achieveValue = "ACHIEVEMENT_ID_2_PLACEHOLDER:" + 1.ToString();
                                AndroidManager.GetInstance().CallJavaFunc("achievementsIncrement", achieveValue);
                                achieveValue = "ACHIEVEMENT_ID_3_PLACEHOLDER:" + 1.ToString();
                                AndroidManager.GetInstance().CallJavaFunc("achievementsIncrement", achieveValue);
                                achieveValue = "ACHIEVEMENT_ID_4_PLACEHOLDER:" + 1.ToString();
                                AndroidManager.GetInstance().CallJavaFunc("achievementsIncrement", achieveValue);
                            }
                        }

                        // Field 18 sets the award type: "Apple" gives 3 and anything else gives 2.
                        // QuitGame later reads this type to choose a reward amount.
                        if (temp[18] == "Apple")
                            gameManager.instance._TypeAwardNetGame = 3;
                        else
                            gameManager.instance._TypeAwardNetGame = 2;

                        // The reward slots occupy fields 19 to 31. Fields 19 and 20 hold money for
                        // slots 0 and 1; 21 to 23 hold slot 0's item type, count and rank point;
                        // 24 to 26 hold slot 1's. Field 27 is the next-win challenge value, and 28
                        // to 31 hold slot 2's money, item type, count and rank point.
                        gameManager.instance._RewardNetGameMoneyCount[0] = System.Convert.ToInt32(temp[19]);
                        gameManager.instance._RewardNetGameMoneyCount[1] = System.Convert.ToInt32(temp[20]);

                        gameManager.instance._TypeRewardNetGameItem = temp[21];

                        gameManager.instance._RewardNetGameItemType[0] = temp[21];
                        gameManager.instance._RewardNetGameItemCount[0] = System.Convert.ToInt32(temp[22]);

                        int nextIndex = 23;
                        if (temp[23] == string.Empty)
                            gameManager.instance._RewardRankPointForNextWin[0] = 0;
                        else
                            gameManager.instance._RewardRankPointForNextWin[0] = System.Convert.ToInt32(temp[23]);

                        gameManager.instance._RewardNetGameItemType[1] = temp[24];

                        // From here on an empty field is read as 0 instead of being converted.
                        if (temp[25] == string.Empty)
                            gameManager.instance._RewardNetGameItemCount[1] = 0;
                        else
                            gameManager.instance._RewardNetGameItemCount[1] = System.Convert.ToInt32(temp[25]);

                        if (temp[26] == string.Empty)
                            gameManager.instance._RewardRankPointForNextWin[1] = 0;
                        else
                            gameManager.instance._RewardRankPointForNextWin[1] = System.Convert.ToInt32(temp[26]);

                        if (temp[27] == string.Empty)
                            gameManager.instance._nChallengeNextWin = 0;
                        else
                            gameManager.instance._nChallengeNextWin = System.Convert.ToInt32(temp[27]);

                        if (temp[28] == string.Empty)
                            gameManager.instance._RewardNetGameMoneyCount[2] = 0;
                        else
                            gameManager.instance._RewardNetGameMoneyCount[2] = System.Convert.ToInt32(temp[28]);

                        gameManager.instance._RewardNetGameItemType[2] = temp[29];

                        if (temp[30] == string.Empty)
                            gameManager.instance._RewardNetGameItemCount[2] = 0;
                        else
                            gameManager.instance._RewardNetGameItemCount[2] = System.Convert.ToInt32(temp[30]);

                        if (temp[31] == string.Empty)
                            gameManager.instance._RewardRankPointForNextWin[2] = 0;
                        else
                            gameManager.instance._RewardRankPointForNextWin[2] = System.Convert.ToInt32(temp[31]);

                        // Field 32 names an item and field 33 is its new count. The switch maps
                        // names to _MyShopItem indices in an order unlike the names, for example
                        // Item_2 to 0 and Item_4 to 12, and an unknown name leaves the shop
                        // untouched.
                        nextIndex = 32;

                        switch (temp[nextIndex])
                        {
                            case "Item_1": gameManager.instance._MyShopItem[1]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "Item_2": gameManager.instance._MyShopItem[0]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "Item_3": gameManager.instance._MyShopItem[2]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "Item_4": gameManager.instance._MyShopItem[12]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "Item_5": gameManager.instance._MyShopItem[3]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "Item_6":  gameManager.instance._MyShopItem[5]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "Item_7":  gameManager.instance._MyShopItem[6]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "Item_8":  gameManager.instance._MyShopItem[7]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "Item_9":  gameManager.instance._MyShopItem[8]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "Item_10":  gameManager.instance._MyShopItem[9]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "Dew": gameManager.instance._MyShopItem[10]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                            case "MyBuddy": gameManager.instance._MyShopItem[4]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]); break;
                        }

                        // The same count is copied to any of the first three equipped items whose
                        // ID matches the name.
                        for (int i = 0; i < 3; i++)
                        {
                            if (gameManager.instance._MyEquipItem[i]._IDItem == temp[nextIndex])
                                gameManager.instance._MyEquipItem[i]._cntItem = System.Convert.ToInt32(temp[nextIndex + 1]);
                        }

                        // Field 34 is either a second item name or the mission count. If it does
                        // not parse as an integer, fields 34 and 35 are an item name and count,
                        // with a smaller set of accepted names, and the mission count sits at
                        // field 36.
                        int whichItemMission = -1;
                        
                        bool parse26 = int.TryParse(temp[nextIndex + 2], out whichItemMission);
                        int indexLM = nextIndex + 2;

                        if (parse26 == false)
                        {
                            switch (temp[nextIndex + 2])
                            {
                                case "Item_1": gameManager.instance._MyShopItem[1]._cntItem = System.Convert.ToInt32(temp[nextIndex + 3]); break;
                                case "Item_2": gameManager.instance._MyShopItem[0]._cntItem = System.Convert.ToInt32(temp[nextIndex + 3]); break;
                                case "Item_3": gameManager.instance._MyShopItem[2]._cntItem = System.Convert.ToInt32(temp[nextIndex + 3]); break;
                                case "Item_4": gameManager.instance._MyShopItem[12]._cntItem = System.Convert.ToInt32(temp[nextIndex + 3]); break;
                                case "Item_5": gameManager.instance._MyShopItem[3]._cntItem = System.Convert.ToInt32(temp[nextIndex + 3]); break;
                                case "MyBuddy": gameManager.instance._MyShopItem[4]._cntItem = System.Convert.ToInt32(temp[nextIndex + 3]); break;
                            }

                            for (int i = 0; i < 3; i++)
                            {
                                if (gameManager.instance._MyEquipItem[i]._IDItem == temp[nextIndex + 2])
                                    gameManager.instance._MyEquipItem[i]._cntItem = System.Convert.ToInt32(temp[nextIndex + 3]);
                            }

                            indexLM = nextIndex + 4;
                        }

                        // The mission count N is followed by N triples. The first field of each
                        // triple fills both title and description, then come the reward type and
                        // the count. Example: N=2 at field 36 reads triples at 37 to 39 and 40 to
                        // 42, leaving indexLM at 43.
                        whichItemMission = System.Convert.ToInt32(temp[indexLM]);
                        ++indexLM;

                        for(int i=0; i<whichItemMission; ++i)
                        {
                            _InfoAchieve tempLM = default(_InfoAchieve);
                            tempLM._title = temp[indexLM + (3 * i)];
                            tempLM._descript = temp[indexLM + (3 * i)];
                            tempLM._rewardType = temp[indexLM + (3 * i) + 1];
                            tempLM._cntReward = System.Convert.ToInt32(temp[indexLM + (3 * i) + 2]);
                            tempLM._statusComplete = 2;
                            tempLM._no = 1002;

                            gameManager.instance._completedMissionAfterGame.Add(tempLM);
                        }

                        indexLM += (whichItemMission * 3);
                        // A level-mission flag of 1 is followed by title, description, reward type
                        // and count. The entry is tagged 1001 rather than 1002, stored as the
                        // current special mission and also appended to the completed list.
                        int completLevelMission = System.Convert.ToInt32(temp[indexLM]);

                        if(completLevelMission == 1)
                        {
                            _InfoAchieve tempLM = default(_InfoAchieve);
                            tempLM._title = temp[indexLM + 1];
                            tempLM._descript = temp[indexLM + 2];
                            tempLM._rewardType = temp[indexLM + 3];
                            tempLM._cntReward = System.Convert.ToInt32(temp[indexLM + 4]);
                            tempLM._statusComplete = 2;
                            tempLM._no = 1001;

                            gameManager.instance._nowLevelSpecialMission = tempLM;

                            gameManager.instance._completedMissionAfterGame.Add(tempLM);
                        }

                        // The result page receives both sides; the player's counts are the live
                        // values from SendMyScore and the scores come from the finish methods.
                        GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().SetResultNetCount(scoreMyTotal, scoreMyBonus, scoreMyEtc,
                            cntMyCombo, scoreMyCombo, cntMyMaxCombo, cntMyFruit, cntMyGuest, cntYourFruit, scoreYourFruit, cntYourGuest, scoreYourGuest, scoreMyFruit, scoreMyGuest,
                            scoreYourBonus, scoreYourTotal, scoreYourCombo, cntYourCombo, cntYourMaxCombo, scoreYourEtc);

                        GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().SetResultNetScore(strClient2ID, gameManager.instance._MyWorldRank, gameManager.instance._MyWorldRankUpDown);
                        NetComp.EndMsg(strClient2ID, gameManager.instance._MyWorldRank, gameManager.instance._MyWorldRankUpDown, scoreMyTotal, scoreYourTotal);

                        // Set only after all updates, so a later status-7 reply only resets the
                        // timer and ends the session.
                        bOnceSendToResult = true;
                    }

                    // Status 7 always stops the watchdog and does not raise bOK_Result, so polling
                    // ends here.
                    fTimeConn = 0.0f;

                    isGamePlaying = false;
                }
                else
                {
                    // Any other numeric status retries after 1 second and resets the watchdog, so
                    // the server can keep answering this way without the fallback taking over.
                    yield return new WaitForSeconds(1.0f);

                    bOK_Result = true;

                    fTimeConn = 0.0f;
                }
            }
        }
        else
        {
            // On a request error it retries after 1 second without resetting the watchdog.
            yield return new WaitForSeconds(1.0f);

            bOK_Result = true;
        }
    }

    /// <summary>
    /// Sends State=-1 without a room number. On success it records a loss locally and loads the
    /// challenge scene; on error nothing here retries.
    /// </summary>
    IEnumerator QuitGame()
    {
        bOK_Leave = false;

        string url = string.Empty;

        if (gameManager.instance._NetgameServerURL == string.Empty)
            url = "http://203.0.113.10/developer/1vs1game_android.php?AppCenterID=" + gameManager.instance._MyNo + "&State=-1&GoogleID=" + gameManager.instance._IDForGoogle + "&Lang=" + gameManager.instance.m_localeCode;
        else 
            url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo + "&State=-1&GoogleID=" + gameManager.instance._IDForGoogle + "&Lang=" + gameManager.instance.m_localeCode;

        WWW webSite = new WWW(url);
        yield return webSite;

        // Stopping the watchdog first keeps a switch to the fallback path from firing during the
        // scene change.
        if (webSite.error == null)
        {
            isGamePlaying = false;
            GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupGameTip(2, 20);
            gameManager.instance.SetStatusOldScene(14);
            gameManager.instance.SetStatusScene(17);

            gameManager.instance._MyContinueWin = 0;

            // The reward slots get fixed values: slot 0 gets no money or items and -10 rank
            // points, and slot 1 gets +10 rank points.
            gameManager.instance._RewardNetGameItemType[0] = "Item_2";
            gameManager.instance._RewardNetGameMoneyCount[0] = 0;
            gameManager.instance._RewardNetGameItemCount[0] = 0;
            gameManager.instance._RewardRankPointForNextWin[0] = -10;

            // Slot 1 money depends on the award type from the last parsed result: 20 for type 2
            // and 2 for every other type, including the default.
            switch (gameManager.instance._TypeAwardNetGame)
            {
                case 1: gameManager.instance._RewardNetGameMoneyCount[1] = 2; break;
                case 2: gameManager.instance._RewardNetGameMoneyCount[1] = 20; break;
                case 3: gameManager.instance._RewardNetGameMoneyCount[1] = 2; break;
                default: gameManager.instance._RewardNetGameMoneyCount[1] = 2; break;
            }

            gameManager.instance._RewardNetGameItemType[1] = "Item_2";
            gameManager.instance._RewardNetGameItemCount[1] = 0;
            gameManager.instance._RewardRankPointForNextWin[1] = 10;

            // Restores normal time in case the game was paused before quitting.
            Time.timeScale = 1.0f;
            gameManager.instance._bNetGamePauseQuit = true;

            GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().SetResultNetScore(strClient2ID, gameManager.instance._MyWorldRank, gameManager.instance._MyWorldRankUpDown);
                        
            Application.LoadLevelAsync("SC_Challenge");
        }
    }

    /// <summary>
    /// Fallback play loop with no network. Each second it shows an opponent at 1.2 times the
    /// player's counts, truncated, until EndGame sets bFailed_PlayEnd.
    /// </summary>
    IEnumerator DeathGamePlaying()
    {
        bFailed_Play = false;

        float rndS = 1.2f;

        // Example: 10 fruit gives 12, and 7 servings give 8.4, which truncates to 8. The pineapple
        // value passed on is always 0.
        cntYourFruit = (int)((cntMyFruit * rndS));
        cntYourGuest = (int)((cntMyGuest * rndS));

        NetComp.SetGamerLocationFor1VS1(cntMyFruit, cntMyGuest, cntYourFruit, cntYourGuest, 0);

        yield return new WaitForSeconds(1.0f);

        if (bFailed_PlayEnd == false)
            bFailed_Play = true;
    }

    /// <summary>
    /// Fallback end step: lets the UI finish straight away, without an upload.
    /// </summary>
    void DeathEnd()
    {
        bFailed_End = false;

        if (nGameLevel == 1 || nGameLevel == 3 || nGameLevel == 8)
            UICamera.AllowFinishNet();
        else
            UICamera24.AllowFinishNet();
    }

    /// <summary>
    /// Fallback result, a fixed loss. After 3 seconds it builds an opponent score from the player's
    /// own final scores, sets fixed rewards and shows the loss-by-disconnection result page.
    /// </summary>
    IEnumerator DeathFinishResult()
    {
        bFailed_Result = false;

        yield return new WaitForSeconds(3.0f);

        gameManager.instance._MyContinueWin = 0;

        // Each opponent value is a fixed multiple of the player's value, truncated to int. Bonus
        // is etc plus combo score, and the total is fruit plus serving plus bonus. Example: a
        // fruit score of 1000 gives 1200, and a combo count of 4 gives 6.
        int scoreYourFruit = (int)(scoreMyFruit * 1.2f);
        int scoreYourGuest = (int)(scoreMyGuest * 1.4f);

        int cntYourMaxCombo = (int)(cntMyMaxCombo * 1.3f);
        int cntYourCombo = (int)(cntMyCombo * 1.5f);
        int scoreYourEtc = (int)(scoreMyEtc * 1.2f);
        int scoreYourCombo = (int)(scoreMyCombo * 1.3f);
        int scoreYourBonus = scoreYourEtc + scoreYourCombo;
        int scoreYourTotal = scoreYourFruit + scoreYourGuest + scoreYourBonus;

        // These rewards match the fixed loss values that QuitGame writes, apart from QuitGame's
        // award-type-dependent slot 1 money.
        gameManager.instance._RewardNetGameMoneyCount[0] = 0;
        gameManager.instance._RewardNetGameMoneyCount[1] = 2;

        gameManager.instance._TypeRewardNetGameItem = "Item_2";
        gameManager.instance._RewardNetGameItemType[0] = "Item_2";
        gameManager.instance._RewardNetGameItemType[1] = "Item_2";
        gameManager.instance._RewardNetGameItemCount[0] = 0;
        gameManager.instance._RewardNetGameItemCount[1] = 0;

        gameManager.instance._RewardRankPointForNextWin[0] = -10;
        gameManager.instance._RewardRankPointForNextWin[1] = 10;

        GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().SetResultNetCount(scoreMyTotal, scoreMyBonus, scoreMyEtc,
                            cntMyCombo, scoreMyCombo, cntMyMaxCombo, cntMyFruit, cntMyGuest, cntYourFruit, scoreYourFruit, cntYourGuest, scoreYourGuest, scoreMyFruit, scoreMyGuest,
                            scoreYourBonus, scoreYourTotal, scoreYourCombo, cntYourCombo, cntYourMaxCombo, scoreYourEtc);

        GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().SetResultNetScore(strClient2ID, gameManager.instance._MyWorldRank, gameManager.instance._MyWorldRankUpDown);
        // Marks the result page as a loss by disconnection after its counts and rank are set.
        GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().LoseForDisconnection();

        NetComp.EndMsg(strClient2ID, gameManager.instance._MyWorldRank, gameManager.instance._MyWorldRankUpDown, scoreMyTotal, scoreYourTotal);
    }
}
