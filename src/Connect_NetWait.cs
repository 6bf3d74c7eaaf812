/*
 * Runs the matchmaking wait for a 1-vs-1 or 1-vs-3 network game by polling a web server over HTTP
 * GET and passing the results to the waiting-screen script. Each request is a coroutine, and
 * Update starts it whenever its boolean flag is set. The coroutine clears its own flag at once and
 * sets it again to ask for a retry or the next poll, so the flags act as a small state machine.
 * First a join request repeats until the server reports status 2 with a room number. Then greeting
 * polls report the opponents and greetings, and cancel or pause requests leave the room. All steps
 * share one retry counter, countTryConnect, and failures beyond its limits end in FailedConnect.
 */
using UnityEngine;
using System;
using System.Collections;

public class Connect_NetWait : MonoBehaviour
{	
	/// <summary>
	/// Set in Awake from the manager's nick conversion and sent as the NickName parameter of the
	/// join request only.
	/// </summary>
	private string strMyNick = "Anonymous";

	/// <summary>
	/// Each b-flag below is read by Update, which starts the matching coroutine on every frame the
	/// flag is true; each coroutine clears its flag before its first yield so it starts only once
	/// per raising.
	/// </summary>
	private bool bConnectFirst;
	private bool bConnectSecond_client2;
	private bool bDisconnect_Cancel;
	private bool bDisconnect_Pause;
	private bool bReConnect;
	private bool bWaitGreetingTime;
	/// <summary>
	/// Shared by every request coroutine: reset on success or on a new user action, raised by one
	/// on each failed request, and checked against 5 (10 for 1-vs-3 greeting polls) in the
	/// coroutines and against 8 in Update.
	/// </summary>
	private int  countTryConnect;
	/// <summary>
	/// Greeting code sent as the Greet parameter of every greeting poll; changed only through
	/// SendHelloType.
	/// </summary>
	private int  nTypeHello;
	/// <summary>
	/// Holds the first colon-separated field of the latest response, since TryParse writes it even
	/// when parsing fails.
	/// </summary>
	private int  statusGame = -1;
	/// <summary>
	/// True once a rival has been added from a greeting response, so the member setup and the
	/// 4-second greeting timer run once per rival.
	/// </summary>
	private bool bOnceStart;

	private string UrlGamer  = string.Empty;
	/// <summary>
	/// Copied from the manager in Awake and used to pick between the 1vs1 and 1vs3 server scripts
	/// and coroutines.
	/// </summary>
	private bool   bTypeGame = true;				// true: 1vs1, false: 1vs3

	void Awake()
	{
		strMyNick  = gameManager.instance.SetStringForNick(gameManager.instance._MyUserID, "sixaronim");
		bTypeGame  = gameManager.instance._TypeMulGame;
	
		// A room number of -1 means no room is held yet, so the join request runs first; any other
		// value skips straight to greeting polls for that room.
		if(gameManager.instance._MulGameConnRoomNo == -1)
		{
			countTryConnect = 0;
			bConnectFirst   = true;
		}
		else
		{
			countTryConnect 	  = 0;
			bConnectFirst         = false;
			bConnectSecond_client2  = true;
		}
	}
	
	void FailedConnect()
	{
		countTryConnect 		= 0;
		bConnectFirst 		 	= false;
		bConnectSecond_client2  = false;
		bDisconnect_Cancel 		= false;
		bWaitGreetingTime 		= false;
		
		GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().PauseFailedConnect();
		GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessageFailedConnect(4, 6);
	}
	
	void Update()
	{
		// Acts as a ceiling across all coroutines because they share the counter; FailedConnect
		// resets it to 0, so this fires once per run of failures.
		if(countTryConnect > 8)
		{
			FailedConnect();
			return;
		}
		
		if (bConnectFirst)
		{
			if(bTypeGame)
			{
				StartCoroutine(ConnectServerGet());
			}
			else
			{
				StartCoroutine(ConnectServerGet1vs3());
			}
		}
		
		if (bConnectSecond_client2)
		{
			if(bTypeGame)
			{
				StartCoroutine(ConnectServerHello());
			}
			else
			{
				StartCoroutine(ConnectServerHello1vs3());
			}
		}
		
		if (bDisconnect_Cancel)
		{
			if(bTypeGame)
			{		
				StartCoroutine(DisconnectNetWait());
			}
			else
			{
				StartCoroutine(DisconnectNetWait1vs3());
			}
		}

		if (bDisconnect_Pause)
		{
			if(bTypeGame)
			{	
				StartCoroutine(DisconnectNetWaitForPause());
			}
			else
			{
				StartCoroutine(DisconnectNetWaitForPause1vs3());
			}
		}
		
		if (bWaitGreetingTime)
		{			
			StartCoroutine(WaitHelloTime());
		}
	}

	/// <summary>
	/// Sends the join request (State=1) and reads a colon-separated reply whose field 0 is the
	/// status and field 1 the room number. For example "2:15" stores room 15, saves the whole text
	/// "2:15" as the reward table, resets the counter and starts greeting polls. "1:15" stores room
	/// 15 and sets bConnectFirst so Update sends the request again on the next frame.
	/// </summary>
	IEnumerator ConnectServerGet()
	{
		bConnectFirst = false;
		
		string url;
		
		// An empty server URL in the manager selects the built-in default script; otherwise the
		// configured URL gets the same query string.
		if(gameManager.instance._NetgameServerURL == string.Empty)
		    url = "http://203.0.113.10/developer/1vs1game_android.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&NickName="+strMyNick+"&State="+1.ToString()+"&MissionMode=1&Lang=" + gameManager.instance.m_localeCode;
		else
		    url = gameManager.instance._NetgameServerURL+"?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&NickName="+strMyNick+"&State="+1.ToString()+"&MissionMode=1&Lang=" + gameManager.instance.m_localeCode;
			
		WWW webSite = new WWW(url);
		
		yield return webSite;
		
		if(webSite.error == null)
		{
			bConnectFirst = false;
			
			string[] temp = webSite.text.Split(':');
			bool resultparse = Int32.TryParse(temp[0], out statusGame);

			// A reply with no colon, or with a non-numeric status, changes nothing and leaves
			// bConnectFirst false, so polling stops until something else raises a flag.
			if(resultparse && temp.Length > 1)
			{
				statusGame = Convert.ToInt32(temp[0]);
				gameManager.instance._MulGameConnRoomNo = ResponseNumber(temp, 1);
				
				if(statusGame != 2)
				{
					
					bConnectFirst = true;
				}
				else
				{				
					countTryConnect 		= 0;
					gameManager.instance._RewardTable = webSite.text;
					bConnectSecond_client2 	= true;
				}
			}			
		}
		else
		{
			// A network error waits one second before counting, so at most 5 retries are made
			// about a second apart before FailedConnect is called on the sixth error.
			yield return new WaitForSeconds(1);
			
			countTryConnect++;
			if(countTryConnect > 5)
			{
				bConnectFirst = false;
				FailedConnect();
			}
			else
			{
				bConnectFirst = true;
			}
		}
	}
	
	/// <summary>
	/// Same join flow as ConnectServerGet, but against the 1vs3 script; status and room number are
	/// read the same way.
	/// </summary>
	IEnumerator ConnectServerGet1vs3()
	{
		bConnectFirst = false;
		
		string url;
		
		if(gameManager.instance._NetgameServerURL == string.Empty)
		    url = "http://203.0.113.10/developer/1vs3game.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&NickName="+strMyNick+"&State="+1.ToString()+"&MissionMode=1&Lang=" + gameManager.instance.m_localeCode;
		else
		    url = gameManager.instance._NetgameServerURL+"?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&NickName="+strMyNick+"&State="+1.ToString()+"&MissionMode=1&Lang=" + gameManager.instance.m_localeCode;

		WWW webSite = new WWW(url);
		yield return webSite;
		
		if(webSite.error == null)
		{
			bConnectFirst = false;
			
			string[] temp = webSite.text.Split(':');
			bool resultparse = Int32.TryParse(temp[0], out statusGame);	
			
			if(resultparse && temp.Length > 1)
			{
				gameManager.instance._MulGameConnRoomNo = ResponseNumber(temp, 1);
				
				if(statusGame != 2)
				{					
					bConnectFirst = true;
				}
				else
				{				
					countTryConnect 			= 0;
					gameManager.instance._RewardTable = webSite.text;
					bConnectSecond_client2 		= true;
				}
			}			
		}
		else
		{
			yield return new WaitForSeconds(1);
			
			countTryConnect++;
			if(countTryConnect > 5)
			{
				bConnectFirst = false;
				FailedConnect();
			}
			else
			{
				bConnectFirst = true;
			}
		}
	}
	
	/// <summary>
	/// Polls the room (State=2, sending nTypeHello) once per second. A reply with more than two
	/// fields means a rival is present: field 2 is the nick, 3 to 5 are numbers passed to
	/// AddMember, and 6 is an optional game level. Field 4 is also forwarded as the rival's
	/// greeting on every poll. A reply of two fields or fewer after a rival was added reports the
	/// rival as gone.
	/// </summary>
	IEnumerator ConnectServerHello()
	{
		string url = string.Empty;
			
		if(gameManager.instance._NetgameServerURL == string.Empty)
		    url = "http://203.0.113.10/developer/1vs1game_android.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State="+2.ToString()+"&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString()+"&Greet="+nTypeHello.ToString()+ "&Lang=" + gameManager.instance.m_localeCode;
		else
			url = gameManager.instance._NetgameServerURL+"?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State="+2.ToString()+"&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString()+"&Greet="+nTypeHello.ToString()+ "&Lang=" + gameManager.instance.m_localeCode;

		WWW  webSite = new WWW(url);
		
		// Cleared right after the request is created, in the same frame it started, so Update does
		// not start a second poll while this one waits.
		bConnectSecond_client2 = false;
				
		yield return webSite;

		if(webSite.error == null)
		{	
			bConnectSecond_client2 = false;

			string[] temp = webSite.text.Split(':');
			int lengthTemp = temp.Length;
			bool resultparse = Int32.TryParse(temp[0], out statusGame);
				
			if(resultparse)
			{
				if(lengthTemp > 2)
				{
					// Runs only for the first response that shows a rival; it also arms the
					// 4-second greeting timer and clears bReConnect so WaitHelloTime may start the
					// game.
					if(!bOnceStart)
					{
						string enemyNick = gameManager.instance.GetStringForNick(temp[2], "sixaronim");
		                gameManager.instance._connGamerID = enemyNick;
						
						int enemyGP   = ResponseNumber(temp, 3);
						int enemyHL   = ResponseNumber(temp, 4);
						int enemyCW   = ResponseNumber(temp, 5);
						
						GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().AddMember(gameManager.instance._connGamerID, enemyGP, enemyHL, enemyCW);
	
					// ResponseField gives an empty string when the reply is too short, so the
					// level is sent only when field 6 exists.
					if (ResponseField(temp, 6) != string.Empty)
					{
						int tempGLV = ResponseNumber(temp, 6);
						GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().RecieveGameLevel(tempGLV);					
					}
						
						countTryConnect 		= 0;						
		                bWaitGreetingTime 		= true;
						bReConnect				= false;
						bOnceStart				= true;
					}
					
					if(ResponseField(temp, 4) != string.Empty)
					{
						int greetNum = ResponseNumber(temp, 4);
						GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().RecieveHello(1, greetNum);
					}
				}
				else
				{
					if(bOnceStart)
					{
						GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().DisconnectRival();
						bOnceStart 		  = false;
						bWaitGreetingTime = false;
					}
				}
			}
			// Successful polls, with or without a rival, wait one second and then raise the flag
			// again, which sets the polling rate.
			yield return new WaitForSeconds(1);
			
			bConnectSecond_client2 = true;
		}
		else
		{
			yield return new WaitForSeconds(1);
			
			countTryConnect++;
			if(countTryConnect > 5)
			{
				bConnectSecond_client2 = false;
				FailedConnect();
			}
			else
			{
				bConnectSecond_client2 = true;
			}
		}
	}
	
	/// <summary>
	/// 1-vs-3 version of the greeting poll: the reply carries three four-field blocks (nick,
	/// points, greeting, win count) at offsets 2, 6 and 10, with the game level at 14. A nick that
	/// is empty or "0" marks an empty slot, and that slot's numbers are forced to 0. For example,
	/// if field 6 is "0", member two is passed as an empty name with zeros.
	/// </summary>
	IEnumerator ConnectServerHello1vs3()
	{
		bConnectSecond_client2 = false;
						
			string url = string.Empty;
			
		if(gameManager.instance._NetgameServerURL == string.Empty)
		    url = "http://203.0.113.10/developer/1vs3game.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State="+2.ToString()+"&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString()+"&Greet="+nTypeHello.ToString()+ "&Lang=" + gameManager.instance.m_localeCode;
		else
			url = gameManager.instance._NetgameServerURL+"?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State="+2.ToString()+"&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString()+"&Greet="+nTypeHello.ToString()+ "&Lang=" + gameManager.instance.m_localeCode;

		WWW webSite = new WWW(url);
		
		yield return webSite;
		
		if(webSite.error == null)
		{
			string[] temp = webSite.text.Split(':');
			int lengthTemp = temp.Length;
			bool resultparse = Int32.TryParse(temp[0], out statusGame);
				
			if(resultparse)
			{
				if(lengthTemp > 2)
				{
					string[] enemyMem   = new string[3];
					int[]    enemyGP    = new int[3];
					int[]    enemyHello = new int[3];
					int[]    enemyCWin  = new int[3];
					
					//상대팀멤버1
					if(temp[2] != string.Empty && temp[2] != "0")
						enemyMem[0] = gameManager.instance.GetStringForNick(temp[2], "sixaronim");
					else
						enemyMem[0] = string.Empty;
						
					if(ResponseField(temp, 3) != string.Empty && enemyMem[0] != string.Empty)
						enemyGP[0] = ResponseNumber(temp, 3);
					else
						enemyGP[0] = 0;
						
					if(ResponseField(temp, 4) != string.Empty && enemyMem[0] != string.Empty)
						enemyHello[0] = ResponseNumber(temp, 4);
					else
						enemyHello[0] = 0;
					
					if(ResponseField(temp, 5) != string.Empty && enemyMem[0] != string.Empty)
						enemyCWin[0] = ResponseNumber(temp, 5);
					else
						enemyCWin[0] = 0;
					
					//상대팀멤버2
					if(ResponseField(temp, 6) != string.Empty && temp[6] != "0")
						enemyMem[1] = gameManager.instance.GetStringForNick(temp[6], "sixaronim");
					else
						enemyMem[1] = string.Empty;
						
					if(ResponseField(temp, 7) != string.Empty && enemyMem[1] != string.Empty)
						enemyGP[1]   = ResponseNumber(temp, 7);
					else
						enemyGP[1]   = 0;
						
					if(ResponseField(temp, 8) != string.Empty && enemyMem[1] != string.Empty)
						enemyHello[1] = ResponseNumber(temp, 8);
					else
						enemyHello[1] = 0;
						
					if(ResponseField(temp, 9) != string.Empty && enemyMem[1] != string.Empty)
						enemyCWin[1]   = ResponseNumber(temp, 9);
					else
						enemyCWin[1]   = 0;
					
					//상대팀멤버3
					if(ResponseField(temp, 10) != string.Empty&& temp[10] != "0")
						enemyMem[2] = gameManager.instance.GetStringForNick(temp[10], "sixaronim");
					else
						enemyMem[2] = string.Empty;
						
					if(ResponseField(temp, 11) != string.Empty && enemyMem[2] != string.Empty)
						enemyGP[2]   = ResponseNumber(temp, 11);
					else
						enemyGP[2]   = 0;
						
					if(ResponseField(temp, 12) != string.Empty && enemyMem[2] != string.Empty)
						enemyHello[2] = ResponseNumber(temp, 12);
					else
						enemyHello[2] = 0;
						
					if(ResponseField(temp, 13) != string.Empty && enemyMem[2] != string.Empty)
						enemyCWin[2]   = ResponseNumber(temp, 13);
					else
						enemyCWin[2]   = 0;
					
					// Unlike the 1-vs-1 poll, the full member list and all three greetings are
					// sent on every poll that shows opponents, and no greeting timer is armed
					// here.
					GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().AddMember1vs3(enemyMem[0], enemyGP[0], enemyHello[0], enemyCWin[0], 
					                                                                                         enemyMem[1], enemyGP[1], enemyHello[1], enemyCWin[1], 
					                                                                                         enemyMem[2], enemyGP[2], enemyHello[2], enemyCWin[2]);
					
					GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().RecieveHello1vs3(enemyHello[0], 
					                                                                                            enemyHello[1], 
					                                                                                            enemyHello[2]);
					
					if (ResponseField(temp, 14) != string.Empty)
					{
						int tempGLV = ResponseNumber(temp, 14);
						GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().RecieveGameLevel(tempGLV);					
					}
					
					countTryConnect 		= 0;
					bReConnect				= false;
					
				    bConnectSecond_client2 = true;
				}
				else
				{
					if(bOnceStart)
					{
						GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().DisconnectRival();
						bOnceStart 		  = false;
						bWaitGreetingTime = false;
					}
				}
			}
			yield return new WaitForSeconds(1);
			
			bConnectSecond_client2 = true;
		}
		else
		{
			yield return new WaitForSeconds(1);
			
			countTryConnect++;
			// With the shared counter, Update's limit of 8 calls FailedConnect when the count
			// reaches 9, before it can pass 10 here.
			if(countTryConnect > 10)
			{
				bConnectSecond_client2 = false;
			}
			else
			{
				bConnectSecond_client2 = true;
			}
		}	
	}
	
	/// <summary>
	/// Started once per rival by the first 1-vs-1 rival response. After 4 seconds it clears the
	/// polling flag and, unless TryReconnect has set bReConnect since then, tells the waiting
	/// screen to start the game.
	/// </summary>
	IEnumerator WaitHelloTime()
	{
		bWaitGreetingTime = false;
		
		yield return new WaitForSeconds(4);

		bConnectSecond_client2 = false;
		
		if(!bReConnect)
		{
			GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().StartReadyNet();
		}
	}
	
	/// <summary>
	/// Called from outside to leave the room and go back: it resets the counter so the leave
	/// request gets fresh retries, raises the flag for Update and shows the spinner if one exists.
	/// </summary>
	public void CancelWait()
	{
		countTryConnect = 0;
		bDisconnect_Cancel = true;
		if(GameObject.Find("Spinner") != null)
		{
			GameObject.Find("Spinner").GetComponent<Script_Spinner>().LoadingSpinner(true, 0);
		}
	}
	
	/// <summary>
	/// Restores normal time flow, because the game may be paused when this is called. Outside
	/// multiplayer game mode it drops the rival and the room and restarts from the join request.
	/// bReConnect stays set until a new rival is found, so a pending WaitHelloTime will not start
	/// the game. In game mode it only sets the manager's flag.
	/// </summary>
	public void TryReconnect()
	{
		Time.timeScale = 1;
		if(!gameManager.instance._IsMulGameMode)
		{	
			countTryConnect = 0;
			bReConnect      = true;
		
			GameObject.Find("Camera_Net_Waiting").GetComponent<Script_Game_Net_Wait>().DisconnectRival();
		
			gameManager.instance._MulGameConnRoomNo = -1;
			bConnectFirst = true;
		}
		else
		{
			gameManager.instance._IsMulDisconnectWhileStarting = true;
		}
	}
	
	/// <summary>
	/// Raises the pause-leave flag with a fresh counter; unlike CancelWait it shows no spinner and
	/// leads to no scene change.
	/// </summary>
	public void CancelWaitForPause()
	{
		countTryConnect = 0;
		bDisconnect_Pause = true;
	}
	
	/// <summary>
	/// Sends the leave request (State=-1 with the current room number). On success it clears the
	/// win streak, sets the scene status values, hides the spinner and hands over to
	/// ConnectServer.ConnCompetition. On error it retries about once a second, and on the sixth
	/// error it calls FailedConnect.
	/// </summary>
	IEnumerator DisconnectNetWait()
	{
		bDisconnect_Cancel = false;
		
		string url = string.Empty;		
		
		if(gameManager.instance._NetgameServerURL == string.Empty)
		    url = "http://203.0.113.10/developer/1vs1game_android.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State=-1&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString();
		else
			url = gameManager.instance._NetgameServerURL+"?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State=-1&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString();

		WWW webSite = new WWW (url);	

		bDisconnect_Cancel = false;
		
		yield return webSite;
		
		if(webSite.error == null)
		{			
			gameManager.instance._MyContinueWin = 0;

			gameManager.instance.SetStatusOldScene(11);
			gameManager.instance.SetStatusScene(7);
			if(GameObject.Find("Spinner") != null)
			{
				GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
			}
			
			ConnectServer.Instance.ConnCompetition();
		}
		else
		{
			yield return new WaitForSeconds(1);
			
			countTryConnect++;
			if(countTryConnect > 5)
			{
				bDisconnect_Cancel = false;
				FailedConnect();
			}
			else
			{
				bDisconnect_Cancel = true;
			}
		}
	}
	
	/// <summary>
	/// 1vs3 version of DisconnectNetWait, with the same request parameters, success steps and retry
	/// limit.
	/// </summary>
	IEnumerator DisconnectNetWait1vs3()
	{
		bDisconnect_Cancel = false;
		
		string url = string.Empty;
			
		if(gameManager.instance._NetgameServerURL == string.Empty)
		    url = "http://203.0.113.10/developer/1vs3game.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State=-1&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString();	
		else
			url = gameManager.instance._NetgameServerURL+"?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State=-1&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString();

		WWW   webSite = new WWW (url);	

		bDisconnect_Cancel = false;
		
		yield return webSite;
		
		if(webSite.error == null)
		{			
			
			gameManager.instance._MyContinueWin = 0;
			
			gameManager.instance.SetStatusOldScene(11);
			gameManager.instance.SetStatusScene(7);
			if(GameObject.Find("Spinner") != null)
			{
				GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
			}
			
			ConnectServer.Instance.ConnCompetition();
		}
		else
		{
			yield return new WaitForSeconds(1);
			
			countTryConnect++;
			if(countTryConnect > 5)
			{
				bDisconnect_Cancel = false;
				FailedConnect();
			}
			else
			{
				bDisconnect_Cancel = true;
			}
		}
	}
	
	/// <summary>
	/// Sends the same leave request as DisconnectNetWait but does nothing on success. On the sixth
	/// error it stops retrying without calling FailedConnect, so the failure popup is never shown
	/// from here.
	/// </summary>
	IEnumerator DisconnectNetWaitForPause()
	{
		bDisconnect_Pause = false;
		
		string url = string.Empty;		
		
		if(gameManager.instance._NetgameServerURL == string.Empty)
		    url = "http://203.0.113.10/developer/1vs1game_android.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State=-1&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString();
		else
			url = gameManager.instance._NetgameServerURL+"?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State=-1&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString();

		WWW webSite = new WWW (url);	
		
		yield return webSite;
		
		if(webSite.error == null)
		{			
		}
		else
		{
			yield return new WaitForSeconds(1);
			
			countTryConnect++;
			if(countTryConnect > 5)
			{
				bDisconnect_Pause = false;
			}
			else
			{
				bDisconnect_Pause = true;
			}
		}
	}
	
	/// <summary>
	/// 1vs3 version of DisconnectNetWaitForPause, with the same silent give-up after 5 retries.
	/// </summary>
	IEnumerator DisconnectNetWaitForPause1vs3()
	{
		bDisconnect_Pause = false;
		
		string url = string.Empty;
			
		if(gameManager.instance._NetgameServerURL == string.Empty)
		    url = "http://203.0.113.10/developer/1vs3game.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State=-1&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString();	
		else
			url = gameManager.instance._NetgameServerURL+"?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&State=-1&RoomNum="+gameManager.instance._MulGameConnRoomNo.ToString();

		WWW webSite = new WWW (url);	
		
		yield return webSite;
		
		if(webSite.error == null)
		{			
		}
		else
		{
			yield return new WaitForSeconds(1);
			
			countTryConnect++;
			if(countTryConnect > 5)
			{
				bDisconnect_Pause = false;
			}
			else
			{
				bDisconnect_Pause = true;
			}
		}
	}
	
	/// <summary>
	/// Takes effect on the next greeting poll, which sends ntype as its Greet parameter.
	/// </summary>
	public void SendHelloType(int ntype)
	{
		nTypeHello = ntype;
	}
	
	/// <summary>
	/// Reads a field of a split reply without going out of range; an index past the end gives an
	/// empty string, for example index 6 of ["2","7"].
	/// </summary>
	private static string ResponseField(string[] fields, int index)
	{
		return index < fields.Length ? fields[index] : string.Empty;
	}
	
	/// <summary>
	/// Turns a missing or non-numeric field into 0, so "abc", an empty field and an index past the
	/// end all give 0.
	/// </summary>
	private static int ResponseNumber(string[] fields, int index)
	{
		int value;
		return Int32.TryParse(ResponseField(fields, index), out value) ? value : 0;
	}
}
