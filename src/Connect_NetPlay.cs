/*
 * Runs a one-on-one network match by polling an HTTP game server through a small state machine
 * kept in statusConn. Each frame Update starts the coroutine for the current state. Every
 * coroutine sets statusConn to 100 before its first yield, so it is not started again, and picks
 * the next state once its request returns. Game code calls the public methods to store scores as
 * strings and to move the state, and the coroutines send those strings as query parameters.
 * Replies are colon-separated fields pushed into the level-specific UI camera, the competition
 * object, the result page and gameManager; when a request fails, rival values are computed from
 * the player's own scores.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class Connect_NetPlay : MonoBehaviour
{
	/// <summary>
	/// The starting value -100 matches no case, so nothing is requested until a public method sets
	/// a state. While a request is running the value is 100.
	/// </summary>
	private int statusConn=-100;

	private int			cntFailedConn = 0;

	/// <summary>
	/// Holds the latest live counts from SendMyScore. They go out on each state-4 request and are
	/// parsed back with Convert.ToInt32, so they must stay numeric strings.
	/// </summary>
	private string		strMyCount = "0";
	private string		strMyGCount = "0";
	/// <summary>
	/// "1" marks an attack to report on the next state-4 request. A successful reply puts it back
	/// to "0", so each call is sent once.
	/// </summary>
	private string		strAttackPineApple="0";

	private int			nMyFruit = 0;
	private int			nMyGuest = 0;
	/// <summary>
	/// Last accepted rival counts from state-4 replies, kept between polls and passed to the result
	/// page at the end.
	/// </summary>
	private int			nRvFruit = 0;
	private int			nRvGuest = 0;

	/// <summary>
	/// Lets a state-4 poll that is still running switch to state 2 after its wait instead of
	/// polling again, even though EndGame already set the state.
	/// </summary>
	private bool		bFinish = false;
	/// <summary>
	/// Once set, Update stops launching ConnectEnding, and a ConnectEnding that is waiting moves on
	/// to state 3.
	/// </summary>
	private bool		bFinResult = false;

	/// <summary>
	/// Filled by SendMyFinishScore. ConnectGameFinish parses these with Convert.ToInt32, which
	/// throws on string.Empty, so SendMyFinishScore has to run before state 3 is reached.
	/// </summary>
	private string		strMyScoreFruit = string.Empty;
	private string		strMyScoreServ	= string.Empty;
	private string		strMyComboMax	= string.Empty;
	private string		strMyBonusScore	= "0";
	private string		strMyEtcBonus	= string.Empty;
	private string		strMyTotalScore	= "0";
	private string		strMyComboCount = "0";
	private string		strMyComboScore = string.Empty;
	private string		strMyMission	= "0";
	private string		strMyUseItem	= string.Empty;
	private string		strNowUseItem	= string.Empty;

	/// <summary>
	/// Read in Awake and passed to the result page and NetComp.EndMsg as the opponent identifier.
	/// </summary>
	private string		strClient2ID = string.Empty;

	/// <summary>
	/// Only one of these two is assigned, depending on the game level. Every UI call repeats the
	/// same level test to pick the assigned one.
	/// </summary>
	private Script_Play_Net_UI		UICamera;
	private Script_Play_Net_UI24	UICamera24;

	private int			nGameLevel = 0;

	/// <summary>
	/// Counts state-5 replies that asked for a resend. Once it passes 4, the finish control is
	/// enabled while polling goes on.
	/// </summary>
	private int			nFinishConn=0;

	/// <summary>
	/// Watchdog flag. OkConn sets it after every reply, and the success paths clear it again, which
	/// turns the timeout checks in Update back on.
	/// </summary>
	private bool		bFailedEnd=false;
	/// <summary>
	/// Moves from -1 to 0 the first time the watchdog forces the start, so FailedStarting runs at
	/// most once.
	/// </summary>
	private int			failedStatus=-1;
	private float		timeFailed=0f;
	private Script_Play_NetCompetition	NetComp;

	/// <summary>
	/// Rival counts computed when a state-4 request fails. ConnectGameFinish reuses them, and may
	/// raise them, if its own request fails.
	/// </summary>
	private int			failedRFruitCnt = 0;
	private int			failedRGuestCnt = 0;

	/// <summary>
	/// Makes sure NetComp.StartCompetition is called only on the first failed state-4 request.
	/// </summary>
	private bool		bFailedCompetition = false;

	void		Awake (){
		strClient2ID = gameManager.instance._connGamerID;
	}

	// Use this for initialization
	void Start ()
	{
		// Levels 1 and 3 use the Camera_UI_Net component, and every other level uses Camera_UI24.
		nGameLevel = gameManager.instance._GameLevel;

		if(nGameLevel == 1 || nGameLevel == 3){
			UICamera = GameObject.Find ("Camera_UI_Net").GetComponent<Script_Play_Net_UI>();
		}else{
			UICamera24 = GameObject.Find ("Camera_UI24").GetComponent<Script_Play_Net_UI24>();
		}

		NetComp = GameObject.Find ("NetComp").GetComponent<Script_Play_NetCompetition>();
	}
	
	// Update is called once per frame
	void Update ()
	{

		// StartCoroutine runs each coroutine up to its first yield at once. That sets statusConn
		// to 100 within this frame, so a state starts only one request.
		switch(statusConn){
		case -1:
			StartCoroutine(WaitStarting());
			break;
		case 0:
			StartCoroutine(ConnectStarting());
			break;
		case 1:
			StartCoroutine(ConnectPlaying());
			break;
		case 2:
			// Once FinishGameScore has been called, state 2 launches nothing more, so a late
			// state-2 value cannot resend the final scores.
			if(bFinResult == false){
				StartCoroutine(ConnectEnding());
			}
			break;
		case 3:
			StartCoroutine(ConnectGameFinish());
			break;
		case 99:
			StartCoroutine(DisConnecting());
			break;
		case 100:
			// Returns before the timer below, so the timeout only advances in frames whose state
			// is not 100.
			return;
		default:
			break;
		}

		// After five seconds without a reset, and while bFailedEnd is false, a first wait in state
		// -1 is pushed to state 0 and the start control is enabled. A stalled state 0 is pushed to
		// state 1 and live polling begins.
		if(timeFailed < 5f){
			timeFailed += Time.deltaTime;
		}else{
			if(bFailedEnd == false){

				if(statusConn == -1 && failedStatus == -1){
					statusConn = 0;
					FailedStarting();
					failedStatus = 0;
					timeFailed = 0f;
					return;
				}
				
				if(statusConn == 0){
					statusConn = 1;
				}
			}
		}
	}

	/// <summary>
	/// Called right after every reply, whether it succeeded or failed. It zeroes the timeout and
	/// sets bFailedEnd, so the watchdog stays idle until a success path clears the flag.
	/// </summary>
	void		OkConn(){
		bFailedEnd = true;
		cntFailedConn = 0;
		timeFailed = 0;
	}

	/// <summary>
	/// Stored as strings and sent on the next state-4 poll. ConnectPlaying converts them back to
	/// ints for the UI.
	/// </summary>
	public void		SendMyScore ( int nFScore, int nGScore ){
		strMyCount = nFScore.ToString();
		strMyGCount = nGScore.ToString();
	}

	/// <summary>
	/// Sent on the next state-4 request and cleared after a successful reply, so each item is
	/// reported once.
	/// </summary>
	public void 	SendNowUseItem(string useitem){
		strNowUseItem = useitem;
	}

	/// <summary>
	/// Stores the final breakdown for the state-5 request and the result page. comboStop is sent as
	/// Combo, and the result page later shows it minus one.
	/// </summary>
	public void		SendMyFinishScore ( int scoreFruit, int scoreServ, int comboStop, int comboMax, 
									int scoreCombo, int scoreBonus, int scoreExt, int scoreTotal, int mission ){
		strMyScoreFruit = scoreFruit.ToString();
		strMyScoreServ	= scoreServ.ToString();
		strMyComboMax	= comboMax.ToString();
		strMyBonusScore	= scoreBonus.ToString();
		strMyEtcBonus	= scoreExt.ToString();
		strMyTotalScore	= scoreTotal.ToString();
		strMyComboCount = comboStop.ToString();
		strMyComboScore = scoreCombo.ToString();
		strMyMission = mission.ToString();
		strMyUseItem = gameManager.instance._nowGameUsedItem;		
	}


	/// <summary>
	/// Only sets the flag sent as Pineapple on the next state-4 request; nWho does not change what
	/// is sent.
	/// </summary>
	public void		SendPineApple(int nWho){
		strAttackPineApple = "1";
	}

	/// <summary>
	/// Sets state 2 straight away. A poll that is still running also ends in state 2 because it
	/// checks bFinish.
	/// </summary>
	public void		EndGame ( ){
		bFinish = true;
		statusConn = 2;
	}

	public void		FinishGameScore(){
		bFinResult = true;
		statusConn = 3;
	}

	public void		LeaveNetGameRoom(){
		statusConn = 99;
	}

	/// <summary>
	/// State -1 runs WaitStarting, which holds for five seconds before the first state-3 poll.
	/// </summary>
	public void		StartingWating(){
		statusConn = -1;
	}

	public void		StartGame(){
		statusConn = 1;
	}

	/// <summary>
	/// Keeps the state at 100 during the five-second delay so Update launches nothing, then hands
	/// over to ConnectStarting.
	/// </summary>
	IEnumerator  WaitStarting(){
		statusConn = 100;

		yield return new WaitForSeconds(5f);

		statusConn = 0;
	}

	/// <summary>
	/// Sends State -1 for this player. On success the state stays 100 and polling stops. On error
	/// it goes to 0, which starts ConnectStarting polling again.
	/// </summary>
	IEnumerator  DisConnecting(){
		statusConn = 100;
		string url = string.Empty;		
		
		// When no server URL is configured, a built-in default address is used. Otherwise the
		// configured URL gets the same query string.
		if(gameManager.instance._NetgameServerURL == string.Empty){
			url = "http://203.0.113.10/developer/1vs1game.php?AppCenterID=" + gameManager.instance._MyNo + "&State=" + (-1);
		}else{
			url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo + "&State=" + (-1);
		}
		
		WWW webSite = new WWW(url);
		
		yield return webSite;
		OkConn();
		if (webSite.error == null) {
			cntFailedConn = 0;
			Debug.Log("-1=" + webSite.text);
		} 
		else {
			Debug.LogWarning(webSite.error);
			statusConn = 0;
		}		
	}

	/// <summary>
	/// Polls with State 3 and the room number. A reply whose first field is 3 means wait one second
	/// and poll again. A 4 enables the start control and leaves the state at 100, and any other
	/// number also leaves it at 100.
	/// </summary>
	IEnumerator  ConnectStarting(){
		statusConn = 100;

		string url = string.Empty;	
		

		if(gameManager.instance._NetgameServerURL == string.Empty){
			url = "http://203.0.113.10/developer/1vs1game.php?AppCenterID=" + gameManager.instance._MyNo + "&State=" + 3 
				+ "&RoomNum=" + gameManager.instance._MulGameConnRoomNo;
		}else{
			url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo + "&State=" + 3 
				+ "&RoomNum=" + gameManager.instance._MulGameConnRoomNo;
		}
		
		WWW webSite = new WWW(url);
		
		yield return webSite;
		OkConn();
		if (webSite.error == null) {
			statusConn = 100;
			cntFailedConn = 0;
			Debug.Log("3.game wait =" + webSite.text);
			string[] temp = webSite.text.Split(':');
			int statusGame = System.Convert.ToInt32(temp[0]) ;
			if(statusGame == 3){
				yield return new WaitForSeconds(1f);
				statusConn = 0;
			}else if(statusGame == 4){
				if(nGameLevel == 1 || nGameLevel == 3){
					UICamera.AllowStartNet();
				}else{
					UICamera24.AllowStartNet();
				}
			}
			// Clearing the flag turns the watchdog back on for the next stage.
			bFailedEnd = false;
		} 
		else {
			Debug.LogWarning(webSite.error);
			// A failed request still enables the start control, so the player is not left waiting
			// for the server.
			if(nGameLevel == 1 || nGameLevel == 3){
				UICamera.AllowStartNet();
			}else{
				UICamera24.AllowStartNet();
			}
		}
	}

	/// <summary>
	/// Sends the live counts, the attack flag and any item in use, then parses the rival's values
	/// from the reply and shows them. It polls again every second until bFinish sends it to state
	/// 2.
	/// </summary>
	IEnumerator  ConnectPlaying(){
		statusConn = 100;
		string url = string.Empty;		
		

		
		if(gameManager.instance._NetgameServerURL == string.Empty){
			url = "http://203.0.113.10/developer/1vs1game.php?AppCenterID=" + gameManager.instance._MyNo + "&State=" + 4 
				+ "&RoomNum=" + gameManager.instance._MulGameConnRoomNo 
				+ "&Fruit=" + strMyCount + "&Serving=" + strMyGCount + "&Pineapple=" + strAttackPineApple + "&UseItem=" + strNowUseItem;
		}else{
			url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo + "&State=" + 4 
				+ "&RoomNum=" + gameManager.instance._MulGameConnRoomNo 
				+ "&Fruit=" + strMyCount + "&Serving=" + strMyGCount + "&Pineapple=" + strAttackPineApple + "&UseItem=" + strNowUseItem;
		}
				
		WWW webSite = new WWW(url);
		
		yield return webSite;
		OkConn();
		if (webSite.error == null) {
			statusConn = 100;
			cntFailedConn = 0;

			if(strAttackPineApple == "1"){
				strAttackPineApple = "0";
			}


			Debug.Log("4. play =" + webSite.text);
			// Three reply layouts are accepted: "s:fruit", "s:fruit:pineapple", and
			// "s:fruit:guest:pineapple" with any extra fields. Empty fields count as 0. For
			// example "4:120:35:1" gives rival fruit 120, rival guest 35 and attack 1.
			string[] temp = webSite.text.Split(':');
			int tempLength = temp.Length;
			int Rvpineapple = 0;

			// The previous rival values are saved so an out-of-range reading can be rolled back
			// below.
			int tempRFruit = nRvFruit;
			int tempRGuest = nRvGuest;

			if(tempLength == 2){
				if(temp[1] == string.Empty){
					nRvFruit = 0;
				}else{
					nRvFruit = System.Convert.ToInt32(temp[1]);
				}
				nRvGuest = 0;
				Rvpineapple = 0;
			}else if(tempLength == 3){
				if(temp[1] == string.Empty){
					nRvFruit = 0;
				}else{
					nRvFruit = System.Convert.ToInt32(temp[1]);
				}
				nRvGuest = 0;
			
				if(temp[2] == string.Empty){
					Rvpineapple = 0;
				}else{
					Rvpineapple = System.Convert.ToInt32(temp[2]);
				}
			}else if(tempLength > 3){
				if(temp[1] == string.Empty){
					nRvFruit = 0;
				}else{
					nRvFruit = System.Convert.ToInt32(temp[1]);
				}
				if(temp[2] == string.Empty){
					nRvGuest = 0;
				}else{
					nRvGuest = System.Convert.ToInt32(temp[2]);
				}
				
				if(temp[3] == string.Empty){
					Rvpineapple = 0;
				}else{
					Rvpineapple = System.Convert.ToInt32(temp[3]);
				}

			}
			
			this.nMyFruit = System.Convert.ToInt32(strMyCount);
			this.nMyGuest = System.Convert.ToInt32(strMyGCount);

			// A rival fruit count above 300 or guest count above 200 is thrown out and the last
			// accepted value kept. For example, a previous value of 150 with a reply of 450 stays
			// 150.
			if(nRvFruit > 300){
				nRvFruit = tempRFruit;
			}
			if(nRvGuest > 200){
				nRvGuest = tempRGuest;
			}

			if(nGameLevel == 1 || nGameLevel == 3){
				UICamera.RecieveGamerScore( this.nMyFruit, this.nMyGuest, nRvFruit, nRvGuest, Rvpineapple );
			}else{
				UICamera24.RecieveGamerScore( this.nMyFruit, this.nMyGuest, nRvFruit, nRvGuest, Rvpineapple );
			}

			NetComp.SetGamerLocationFor1VS1(this.nMyFruit, this.nMyGuest, nRvFruit, nRvGuest, Rvpineapple);

			// Cleared only after the UI has the reply, so an item is sent on exactly one
			// successful poll.
			strNowUseItem = string.Empty;
			
			// Sets the one-second polling interval. bFinish decides whether the next state is
			// another poll (1) or the final score send (2).
			yield return new WaitForSeconds(1f);
			if(bFinish == true){

				statusConn = 2;
			}else{
				statusConn = 1;
			}
			
			bFailedEnd = false;
		} 
		else {
			Debug.LogWarning(webSite.error);
			// These locals hide the fields of the same names, so the stored nMyFruit and nMyGuest
			// keep their values from the last successful poll.
			int nMyFruit = System.Convert.ToInt32(strMyCount);
			int nMyGuest = System.Convert.ToInt32(strMyGCount);
			// Rival counts are set to 1.5 times the player's own, with the fraction dropped. For
			// example, 40 fruit gives 60 and 7 guests gives 10.
			failedRFruitCnt = (int)(nMyFruit * 1.5f);
			failedRGuestCnt = (int)(nMyGuest * 1.5f);

			if(nGameLevel == 1 || nGameLevel == 3){
				UICamera.RecieveGamerScore( nMyFruit, nMyGuest, failedRFruitCnt, failedRGuestCnt, 0);
			}else{
				UICamera24.RecieveGamerScore( nMyFruit, nMyGuest, failedRFruitCnt, failedRGuestCnt,0 );
			}

			if(bFailedCompetition == false){
				NetComp.StartCompetition();
				bFailedCompetition = true;
			}
			NetComp.SetGamerLocationFor1VS1(nMyFruit, nMyGuest, failedRFruitCnt, failedRGuestCnt, 0);
			
			// Polling goes on after a failure, so the next successful reply brings back the
			// server's rival values.
			yield return new WaitForSeconds(1f);
			
			if(bFinish == true){
			
				statusConn = 2;
			}else{
				statusConn = 1;
			}
		}
	}

	/// <summary>
	/// Sends State 5 with the final breakdown. A first field of 5 means the server wants it again:
	/// after a one-second wait it resends unless FinishGameScore arrived meanwhile, in which case
	/// it moves to state 3. Any other reply, or an error, enables the finish control and leaves the
	/// state at 100.
	/// </summary>
	IEnumerator  ConnectEnding(){
		statusConn = 100;
		string url = string.Empty;		

		
		if(gameManager.instance._NetgameServerURL == string.Empty){
			url = "http://203.0.113.10/developer/1vs1game.php?AppCenterID=" + gameManager.instance._MyNo + "&State=" + 5 
				+ "&RoomNum=" + gameManager.instance._MulGameConnRoomNo 
				+ "&Fruit=" + strMyScoreFruit + "&Serving=" + strMyScoreServ + "&Combo=" + strMyComboCount + "&BestCombo=" + strMyComboMax
				+"&ComboScore=" + strMyComboScore + "&Bonus=" + strMyBonusScore + "&ETCBonus=" + strMyEtcBonus
				+ "&Score=" + strMyTotalScore+"&Mission=" + strMyMission+ "&UseItem=" + strMyUseItem;
		}else{
			url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo + "&State=" + 5 
				+ "&RoomNum=" + gameManager.instance._MulGameConnRoomNo 
				+ "&Fruit=" + strMyScoreFruit + "&Serving=" + strMyScoreServ + "&Combo=" + strMyComboCount + "&BestCombo=" + strMyComboMax
				+"&ComboScore=" + strMyComboScore + "&Bonus=" + strMyBonusScore + "&ETCBonus=" + strMyEtcBonus
				+ "&Score=" + strMyTotalScore+"&Mission=" + strMyMission+ "&UseItem=" + strMyUseItem;
		}
		
		Debug.Log("Net Finish send Data -->" + url);
		WWW webSite = new WWW(url);
		
		yield return webSite;
		OkConn();
		if (webSite.error == null) {
			statusConn = 100; 
			cntFailedConn = 0;
			Debug.Log("5=" + webSite.text);
			string[] temp = webSite.text.Split(':');
			int statusGame = System.Convert.ToInt32(temp[0]) ;
			
			if(statusGame == 5 && bFinResult == false){ 
				yield return new WaitForSeconds(1f);
				if(bFinResult == false){
					statusConn = 2;

					// The fifth resend request makes nFinishConn 5, which is greater than 4. From
					// then on every resend also enables the finish control, while the resending
					// itself goes on.
					nFinishConn++;
					if(nFinishConn > 4){
						if(nGameLevel == 1  || nGameLevel == 3){
							UICamera.AllowFinishNet();
						}else{
							UICamera24.AllowFinishNet();
						}
					}
				}else{
					statusConn = 3;
				}
				
			}else{
				if(nGameLevel == 1  || nGameLevel == 3){
					UICamera.AllowFinishNet();
				}else{
					UICamera24.AllowFinishNet();
				}
			}
			bFailedEnd = false;
		} 
		else {
			Debug.LogWarning(webSite.error);

			if(nGameLevel == 1 || nGameLevel == 3){
				UICamera.AllowFinishNet();
			}else{
				UICamera24.AllowFinishNet();
			}
		}
	}


	/// <summary>
	/// Requests State 6. A reply whose first field is 7 and that has more than 26 fields is applied
	/// to gameManager and shown on the result page. Any other number, or a shorter reply, retries
	/// after one second. A first field that is not a number ends the coroutine with the state at
	/// 100.
	/// </summary>
	IEnumerator		ConnectGameFinish(){
		statusConn = 100;
		string url = string.Empty;		
		
		
		if(gameManager.instance._NetgameServerURL == string.Empty){
			url = "http://203.0.113.10/developer/1vs1game.php?AppCenterID=" + gameManager.instance._MyNo + "&State=" + 6 
				+ "&RoomNum=" + gameManager.instance._MulGameConnRoomNo;
		}else{
			url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo + "&State=" + 6 
				+ "&RoomNum=" + gameManager.instance._MulGameConnRoomNo;
		}
	
		WWW webSite = new WWW(url);
		
		yield return webSite;
		OkConn();
		statusConn = 100; 
		if (webSite.error == null) {
			statusConn = 100; 
			cntFailedConn = 0;
			Debug.Log("6=" + webSite.text);
			string[] temp = webSite.text.Split(':');

			int statusGame = -1;
			bool resultparse = int.TryParse(temp[0],out statusGame);

			if(resultparse == true){

				// Field layout: 1 and 2 are world rank and its change, 3 to 10 the rival's score
				// breakdown, 11 to 13 global points, their change and jewels, 15 to 17 level,
				// experience and win streak, 18 the award kind, 19 to 23 the reward money and
				// item, and 24 and 25 an item id with its new count.
				if(statusGame == 7 && temp.Length > 26){ 
					gameManager.instance._MyWorldRank = System.Convert.ToInt32(temp[1]);
					gameManager.instance._MyWorldRankUpDown = System.Convert.ToInt32(temp[2]);
					int rivalFScore = System.Convert.ToInt32(temp[3]);
					int rivalGScore = System.Convert.ToInt32(temp[4]);
					int rivalBonus = System.Convert.ToInt32(temp[5]);
					int rivalTotal = System.Convert.ToInt32(temp[6]);
					int rivalScoreCombo = System.Convert.ToInt32(temp[7]);
					int rivalCountCombo = System.Convert.ToInt32(temp[8]);
					int rivalMaxCombo = System.Convert.ToInt32(temp[9]);
					int rivalEtcBonus = System.Convert.ToInt32(temp[10]);
					
					gameManager.instance._MyGlobalPoint = System.Convert.ToInt32(temp[11]);
					gameManager.instance._MyWorldGPUpDown = System.Convert.ToInt32(temp[12]);
					gameManager.instance._MyJewelCnt = System.Convert.ToInt32(temp[13]);
					
					gameManager.instance._MyLv = System.Convert.ToInt32(temp[15]);
					gameManager.instance._MyExp = System.Convert.ToInt32(temp[16]);
					gameManager.instance._MyContinueWin = System.Convert.ToInt32(temp[17]);

					// The award type is 3 when field 18 equals the literal checked here, and 2 for
					// any other value.
					if(temp[18] == "Apple"){
						gameManager.instance._TypeAwardNetGame = 3;
					}else{
						gameManager.instance._TypeAwardNetGame = 2;
					}

					gameManager.instance._RewardNetGameMoneyCount[0] = System.Convert.ToInt32(temp[19]);
					gameManager.instance._RewardNetGameMoneyCount[1] = System.Convert.ToInt32(temp[20]);

					gameManager.instance._TypeRewardNetGameItem = temp[21];
					gameManager.instance._RewardNetGameItemCount[0] = System.Convert.ToInt32(temp[22]);
					gameManager.instance._RewardNetGameItemCount[1] = System.Convert.ToInt32(temp[23]);

					// Each item id maps to a fixed shop slot, and the mapping is not in order, for
					// example Item_2 to slot 0 and Item_4 to slot 12. An unknown id leaves the
					// shop slots unchanged.
					switch(temp[24]){
					case "Item_1":
						gameManager.instance._MyShopItem[1]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "Item_2":
						gameManager.instance._MyShopItem[0]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "Item_3":
						gameManager.instance._MyShopItem[2]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "Item_4":
						gameManager.instance._MyShopItem[12]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "Item_5":
						gameManager.instance._MyShopItem[3]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "Item_6":
						gameManager.instance._MyShopItem[5]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "Item_7":
						gameManager.instance._MyShopItem[6]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "Item_8":
						gameManager.instance._MyShopItem[7]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "Item_9":
						gameManager.instance._MyShopItem[8]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "Item_10":
						gameManager.instance._MyShopItem[9]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "Dew":
						gameManager.instance._MyShopItem[10]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					case "MyBuddy":
						gameManager.instance._MyShopItem[4]._cntItem = System.Convert.ToInt32(temp[25]);
						break;
					}
					// Any of the three equipped slots holding the same id gets the new count as
					// well.
					for(int i=0;i<3;i++){
						if(gameManager.instance._MyEquipItem[i]._IDItem == temp[24]){
							gameManager.instance._MyEquipItem[i]._cntItem = System.Convert.ToInt32(temp[25]);
						}
					}

					// Field 26 is either the item-mission count, if it is numeric, or a second
					// item id whose count is in field 27. In the second case the mission count is
					// read from field 28.
					int whichItemMission = -1;
					bool parse26 = int.TryParse(temp[26],out whichItemMission);

					int indexLM = 26;

					if(parse26 == false){
						if(temp.Length > 27){
							switch(temp[26]){
							case "Item_1":
								gameManager.instance._MyShopItem[1]._cntItem = System.Convert.ToInt32(temp[27]);
								break;
							case "Item_2":
								gameManager.instance._MyShopItem[0]._cntItem = System.Convert.ToInt32(temp[27]);
								break;
							case "Item_3":
								gameManager.instance._MyShopItem[2]._cntItem = System.Convert.ToInt32(temp[27]);
								break;
							case "Item_4":
								gameManager.instance._MyShopItem[12]._cntItem = System.Convert.ToInt32(temp[27]);
								break;
							case "Item_5":
								gameManager.instance._MyShopItem[3]._cntItem = System.Convert.ToInt32(temp[27]);
								break;
							case "MyBuddy":
								gameManager.instance._MyShopItem[4]._cntItem = System.Convert.ToInt32(temp[27]);
								break;
							}
							for(int i=0;i<3;i++){
								if(gameManager.instance._MyEquipItem[i]._IDItem == temp[26]){
									gameManager.instance._MyEquipItem[i]._cntItem = System.Convert.ToInt32(temp[27]);
								}
							}
						}
						indexLM = 28;
					}

					whichItemMission = 0;
					// With no mission-count field the count is 0. The cursor then moves past where
					// the count would be.
					if(indexLM < temp.Length){
						whichItemMission = System.Convert.ToInt32(temp[indexLM]);
					}
					indexLM++;

					// The claimed count is clamped to the number of whole three-field groups left,
					// and negatives become 0. For example, with 36 fields and the cursor at 28,
					// (36-28)/3 = 2, so a claim of 5 becomes 2.
					int maxItemMission = (temp.Length - indexLM) / 3;
					if(whichItemMission > maxItemMission){
						whichItemMission = maxItemMission;
					}
					if(whichItemMission < 0){
						whichItemMission = 0;
					}

					// Each mission uses three fields: text stored as both title and description,
					// reward type, and reward count. It is added as completed with number 1002.
					for(int i=0;i<whichItemMission;i++){
						_InfoAchieve tempLM = new _InfoAchieve();
						
						tempLM._title = temp[indexLM + 3*i];
						tempLM._descript =temp[indexLM + 3*i];
						tempLM._rewardType = temp[indexLM + 3*i+1];
						tempLM._cntReward = System.Convert.ToInt32(temp[indexLM + 3*i+2]);
						tempLM._statusComplete = 2;
						tempLM._no = 1002;
						gameManager.instance._completedMissionAfterGame.Add(tempLM);
					}

					// The cursor moves past the missions. For example, with count 2 at field 26,
					// missions fill 27 to 32 and the level-mission flag is read at 33.
					indexLM = indexLM + 3*whichItemMission;

					int completLevelMission = 0;
					if(indexLM < temp.Length){
						completLevelMission = System.Convert.ToInt32(temp[indexLM]);
					}
					// A flag of 1 followed by four more fields (title, description, reward type,
					// count) records the level mission as number 1001. It becomes the current
					// special mission and is added to the completed list.
					if(completLevelMission == 1 && indexLM + 4 < temp.Length){
						_InfoAchieve tempLM = new _InfoAchieve();
						
						tempLM._title = temp[indexLM+1];
						tempLM._descript =temp[indexLM+2];
						tempLM._rewardType = temp[indexLM+3];
						tempLM._cntReward = System.Convert.ToInt32(temp[indexLM+4]);
						tempLM._statusComplete = 2;
						tempLM._no = 1001;
						gameManager.instance._nowLevelSpecialMission = tempLM;						
						gameManager.instance._completedMissionAfterGame.Add(tempLM);
					}
					
					int my1 = System.Convert.ToInt32(strMyScoreFruit);
					int my2 = System.Convert.ToInt32(strMyScoreServ);
					int my3 = System.Convert.ToInt32(strMyComboMax);
					int my4 = System.Convert.ToInt32(strMyBonusScore);
					int my5 = System.Convert.ToInt32(strMyEtcBonus);
					int my6 = System.Convert.ToInt32(strMyTotalScore);
					// The result page gets the combo count minus one.
					int my7 = System.Convert.ToInt32(strMyComboCount) -1;
					int my8 = System.Convert.ToInt32(strMyComboScore);
					int my9 = System.Convert.ToInt32(strMyCount);
					int my10 = System.Convert.ToInt32(strMyGCount);					
					
					GameObject.Find ("ResultPage_Mul").GetComponent<Script_Net_ResultPage>()
						.SetResultNetCount ( my6, my4, my5, my7, my8, my3, my9, my10, 
					                    nRvFruit, rivalFScore, 
					                    nRvGuest, rivalGScore, 
					                    my1, my2, rivalBonus, rivalTotal, rivalScoreCombo, rivalCountCombo, rivalMaxCombo, rivalEtcBonus);
					
					GameObject.Find ("ResultPage_Mul").GetComponent<Script_Net_ResultPage>()
						.SetResultNetScore ( strClient2ID, gameManager.instance._MyWorldRank, gameManager.instance._MyWorldRankUpDown );
					// EndMsg gets the player's total my6 and the rival total from field 6.
					NetComp.EndMsg(strClient2ID, gameManager.instance._MyWorldRank, gameManager.instance._MyWorldRankUpDown, my6, rivalTotal);
				}else{
					yield return new WaitForSeconds(1f);
					statusConn = 3;
				}
			}
		} 
		else {
			Debug.LogWarning(webSite.error);
			// On error, after two seconds the result is built locally and the win streak is set to
			// 0. Rank values already in gameManager are shown unchanged.
			yield return new WaitForSeconds(2f);
				
				gameManager.instance._MyContinueWin = 0;
				int my1 = System.Convert.ToInt32(strMyScoreFruit);
				int my2 = System.Convert.ToInt32(strMyScoreServ);
				int my3 = System.Convert.ToInt32(strMyComboMax);
				int my4 = System.Convert.ToInt32(strMyBonusScore);
				int my5 = System.Convert.ToInt32(strMyEtcBonus);
				int my6 = System.Convert.ToInt32(strMyTotalScore);
				int my7 = System.Convert.ToInt32(strMyComboCount) -1;
				int my8 = System.Convert.ToInt32(strMyComboScore);
				int my9 = System.Convert.ToInt32(strMyCount);
				int my10 = System.Convert.ToInt32(strMyGCount);
				
				// Rival counts below the player's own are raised to 1.1 times (fruit) or 1.2 times
				// (guests) the player's count. For example, own fruit 50 against 40 becomes 55.
				if(failedRFruitCnt < my9){
					failedRFruitCnt = (int)(my9 * 1.1f);
				}
				
				if(failedRGuestCnt < my10){
					failedRGuestCnt = (int)(my10 * 1.2f);
				}
				

				// Each rival score is 1.2 times the player's matching score, with the fraction
				// dropped. For example, a total of 1000 gives 1200.
				int rivalFScore = (int)(my1 * 1.2f);
				int rivalGScore= (int)(my2 * 1.2f);
				int rivalBonus = (int)(my4 * 1.2f);
				int rivalTotal = (int)(my6 * 1.2f);
				int rivalScoreCombo = (int)(my8 * 1.2f);
				int rivalCountCombo = (int)(my7 * 1.2f);
				int rivalMaxCombo = (int)(my3 * 1.2f);
				int rivalEtcBonus = (int)(my5 * 1.2f);
				
				GameObject.Find ("ResultPage_Mul").GetComponent<Script_Net_ResultPage>()
					.SetResultNetCount ( my6, my4, my5, my7, my8, my3, my9, my10, 
				                    failedRFruitCnt, rivalFScore, 
				                    failedRGuestCnt, rivalGScore, 
				                    my1, my2, rivalBonus, rivalTotal, rivalScoreCombo, rivalCountCombo, rivalMaxCombo, rivalEtcBonus);
				
				GameObject.Find ("ResultPage_Mul").GetComponent<Script_Net_ResultPage>()
					.SetResultNetScore ( strClient2ID, gameManager.instance._MyWorldRank, gameManager.instance._MyWorldRankUpDown );
				NetComp.EndMsg(strClient2ID, gameManager.instance._MyWorldRank, gameManager.instance._MyWorldRankUpDown, my6, rivalTotal);
		}
	}

	/// <summary>
	/// Called by the watchdog in Update the first time the start wait times out. It enables the
	/// start control on whichever UI matches the level.
	/// </summary>
	void		FailedStarting(){
		if(nGameLevel == 1 || nGameLevel == 3){
			UICamera.AllowStartNet();
		}else{
			UICamera24.AllowStartNet();
		}		
	}
}
