/*
 * Sends the four net-challenge requests (retry, stop, normal exit, forced disconnect) through a
 * state number polled in Update. Public Conn methods store 1, 2, 3 or 10 in statusConn, arm an
 * eight-second timeout and show the spinner. Update then starts the matching coroutine, which sets
 * statusConn to 100 before its first yield. Failed requests, except stop, revert to their number
 * and retry each frame until they succeed or the timeout calls FailedConnPop. Replies update
 * counts in gameManager and hand control to ConnectServer.ConnCompetition or the challenge popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Connect_NetChallenge : MonoBehaviour
{
	#region 응답에러처리
	/// <summary>
	/// Seconds since the current request was armed; it only advances while bFailedConn is true.
	/// </summary>
	float fTimeConnect = 0f;
	/// <summary>
	/// True while a request awaits a reply. It keeps the timeout running and lets an erroring
	/// coroutine schedule a retry.
	/// </summary>
	bool bFailedConn = false;
	
	/// <summary>
	/// Runs once the timeout passes. It resets the request state, pauses the challenge popup if
	/// open, closes ResultPage_Mul and shows the failed-connection message.
	/// </summary>
	void FailedConnPop()
	{
		ResetFailedConnect();
		if(GameObject.Find ("PopChallenge") != null)
			GameObject.Find ("PopChallenge").GetComponent<Script_PopupChallenge>().PauseCountORButton();
		GameObject.Find ("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopOff();
		GameObject.Find ("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessageFailedConnect((int)gameManager.StatusWindow.STATUS_WINDOW_CONNECT, 
																									  (int)gameManager.StatusScene.STATUS_SCENE_NET_CHALLENGE);
	}
	
	/// <summary>
	/// Returns to idle (-1), stops the timeout and hides the spinner. The success paths set
	/// statusConn to 100 right after calling this.
	/// </summary>
	void ResetFailedConnect()
	{
		statusConn = -1;
		bFailedConn = false;
		fTimeConnect = 0f;
		GameObject.Find ("Spinner").GetComponent<Script_Spinner>().HideSpinner();
	}
	#endregion
	
	/// <summary>
	/// -1 is idle, 1/2/3/10 are requests waiting to start, and 100 means a coroutine is running or
	/// has finished.
	/// </summary>
	int statusConn = -1;
	
	void Update()
	{
		if(bFailedConn)
		{
			// The timeout spans retries. For example, three failed tries of about 3 seconds each
			// exceed 8.0 and trigger FailedConnPop, and the return stops a coroutine from starting
			// that frame.
			fTimeConnect += Time.deltaTime;
			if(fTimeConnect > 8.0f)
			{
				FailedConnPop();
				return;
			}
		}
		
		// Each case starts a coroutine by name. That coroutine's first statement sets statusConn
		// to 100, so the same case does not fire again next frame.
		switch(statusConn)
		{
		case 1:
			StartCoroutine("ConnectNetChallenge");
			break;
		case 2:
			StartCoroutine("ConnectNetStop");
			break;
		case 3:
			StartCoroutine("ConnectNetOut");
			break;
		case 10:		// 강제로 연결이 끊긴 상태
			StartCoroutine("ConnectNetForDisconnect");
			break;
		}
	}
	
	/// <summary>
	/// Unlike ConnNetStop, this re-arms the stop request whatever statusConn holds, including 100
	/// after an earlier reply.
	/// </summary>
	public void ReconnectNetStop()
	{
		bFailedConn = true;
		fTimeConnect = 0f;
		
		statusConn = 2;
		GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
	}
	
	public void ConnNetChallenge()		// 재도전
	{	
		// Success leaves statusConn at 100 rather than -1. After one request completes, this guard
		// and the others like it ignore calls until FailedConnPop resets the state.
		// ReConnNetChallenge and ReconnectNetStop still work in that state.
		if(statusConn == -1)
		{
			bFailedConn = true;
			fTimeConnect = 0f;
			
			statusConn = 1;
			GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		}
	}
	
	public void ReConnNetChallenge()		// 재도전
	{	
		bFailedConn = true;
		fTimeConnect = 0f;
		
		statusConn = 1;
		GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
	}
	
	public void ConnNetStop()
	{	
		if(statusConn == -1)
		{
			bFailedConn = true;
			fTimeConnect = 0f;
			
			statusConn = 2;
			GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		}
	}
	
	public void ConnNetOut()	// 정상 나가기
	{
		if(statusConn == -1)
		{
			bFailedConn = true;
			fTimeConnect = 0f;
			
			statusConn = 3;
			GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		}
	}
	
	/// <summary>
	/// Arms request 10, which reports State=-1 to the server.
	/// </summary>
	public void ConnNetDisConn()	// 강제로 실패한 경우(사용자 문제)
	{
		if(statusConn == -1)
		{
			bFailedConn = true;
			fTimeConnect = 0f;
			
			statusConn = 10;
			GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		}
	}
	
	IEnumerator ConnectNetChallenge()
	{
		statusConn = 100;
		
		string url = string.Empty;
		// An empty _NetgameServerURL selects the fixed fallback endpoint; otherwise the query is
		// appended directly to that URL.
		if(gameManager.instance._NetgameServerURL == string.Empty)
		{
			url = "http://203.0.113.20/developer/1vs1game.php" + 
					"?AppCenterID=" + gameManager.instance._MyNo +
					"&GoogleID=" + gameManager.instance._IDForGoogle + 
					"&State=" + ((int)gameManager.NetGameState.STATE_GAME_RETRY).ToString() +
					"&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString()	+
					"&Lang=" + gameManager.instance.m_localeCode;
		}
		else
		{
			url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo +
					"&GoogleID=" + gameManager.instance._IDForGoogle + 
					"&State=" + ((int)gameManager.NetGameState.STATE_GAME_RETRY).ToString() +
					"&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString()	+
					"&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW webSite = new WWW(url);
		yield return webSite;
		
		if(webSite.error == null)
		{
			ResetFailedConnect();
			statusConn = 100;
			
			// The second part of the reply is parsed as the apple count. A count of 5 is shown,
			// and if it differs from _MyAppleCnt it is stored and the earn effect plays. A
			// negative count calls LackAppleForChallenge.
			string[] temp = webSite.text.Split(':');
			int statusGame = -2;
			bool resultparse = int.TryParse(temp[1], out statusGame);
			
			if(resultparse)
			{
				if(statusGame >= 0)
				{
					GameObject.Find ("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(
																						gameManager.instance._MyDayTicketCnt,
																						gameManager.instance._MyDayTicketGauge,
																						gameManager.instance._MyJewelCnt,
																						gameManager.instance._MyGoldCnt,
																						statusGame);
					if(gameManager.instance._MyAppleCnt != statusGame)	// 뺏긴 애플개수와 차이가 있으면 이펙트 발생
					{
						gameManager.instance._MyAppleCnt = statusGame;
						GameObject.Find ("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowEffectEarnMoney((int)gameManager.EarnMoneyType.EARN_APPLE);
					}
					
					Time.timeScale = 1f;
					// Clears the room number and restores normal time before the popup's
					// ConsumeAppleForStartChallenge runs.
					gameManager.instance._MulGameConnRoomNo = -1;
					gameManager.instance._nowOnPopup = false;
					
					if(GameObject.Find ("PopChallenge") != null)
						GameObject.Find ("PopChallenge").GetComponent<Script_PopupChallenge>().ConsumeAppleForStartChallenge();
				}
				else
				{
					if(GameObject.Find ("PopChallenge") != null)
						GameObject.Find ("PopChallenge").GetComponent<Script_PopupChallenge>().LackAppleForChallenge();
				}
			}
			else
			{
				// When the second part is not a number, TryParse leaves statusGame at 0, so 0 is
				// shown as the apple amount. _MyAppleCnt and _nowOnPopup are left unchanged here.
				GameObject.Find ("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(
																						gameManager.instance._MyDayTicketCnt,
																						gameManager.instance._MyDayTicketGauge,
																						gameManager.instance._MyJewelCnt,
																						gameManager.instance._MyGoldCnt,
																						statusGame);
																						
				Time.timeScale = 1f;
				gameManager.instance._MulGameConnRoomNo = -1;
				
				if(GameObject.Find ("PopChallenge") != null)
					GameObject.Find ("PopChallenge").GetComponent<Script_PopupChallenge>().ConsumeAppleForStartChallenge();
			}
		}
		else
		{
			// Reverting to 1 makes Update resend next frame. After a timeout, bFailedConn is false
			// and no retry is scheduled.
			if(bFailedConn)
				statusConn = 1;
		}
	}
	
	IEnumerator ConnectNetStop()
	{
		statusConn = 100;
		
		string url = string.Empty;
		if(gameManager.instance._NetgameServerURL == string.Empty)
		{
			url = "http://203.0.113.20:80/developer/1vs1game.php" + 
					"?AppCenterID=" + gameManager.instance._MyNo +
					"&GoogleID=" + gameManager.instance._IDForGoogle + 
					"&State=" + ((int)gameManager.NetGameState.STATE_GAME_WIN_RESULT).ToString() +
					"&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString()	+
					"&Lang=" + gameManager.instance.m_localeCode;
		}
		else
		{
			url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo +
					"&GoogleID=" + gameManager.instance._IDForGoogle + 
					"&State=" + ((int)gameManager.NetGameState.STATE_GAME_WIN_RESULT).ToString() +
					"&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString()	+
					"&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW webSite = new WWW(url);
		yield return webSite;
		
		if(webSite.error == null)
		{
			ResetFailedConnect();
			statusConn = 100;
			
			// A reply such as "Jewel:12" sets _MyJewelCnt to 12 and plays the earn effect, and
			// "Coin" and "Apple" do the same for gold and apples. Other keys only refresh the
			// display, and a reply without ':' changes nothing.
			string[] temp = webSite.text.Split(':');
			int tempLength = temp.Length;
			
			if(tempLength > 1)
			{
				switch(temp[0])
				{
				case "Jewel":
					gameManager.instance._MyJewelCnt = Convert.ToInt32(temp[1]);
					GameObject.Find ("AppleJewelNum").GetComponent<Script_CountAppleJewel>().OKEarnReward((int)gameManager.EarnMoneyType.EARN_JEWEL);
					break;
				case "Coin":
					gameManager.instance._MyGoldCnt = Convert.ToInt32(temp[1]);
					GameObject.Find ("AppleJewelNum").GetComponent<Script_CountAppleJewel>().OKEarnReward((int)gameManager.EarnMoneyType.EARN_GOLD);
					break;
				case "Apple":
					gameManager.instance._MyAppleCnt = Convert.ToInt32(temp[1]);
					GameObject.Find ("AppleJewelNum").GetComponent<Script_CountAppleJewel>().OKEarnReward((int)gameManager.EarnMoneyType.EARN_APPLE);
					break;
				}
				
				GameObject.Find ("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(
																						gameManager.instance._MyDayTicketCnt,
																						gameManager.instance._MyDayTicketGauge,
																						gameManager.instance._MyJewelCnt,
																						gameManager.instance._MyGoldCnt,
																						gameManager.instance._MyAppleCnt);
			}
			
			// Both branches restore time and request the competition data. The error branch skips
			// ResetFailedConnect, so bFailedConn stays set and the timeout keeps counting.
			Time.timeScale = 1f;
			ConnectServer.Instance.ConnCompetition();
		}
		else
		{
			Time.timeScale = 1f;
			ConnectServer.Instance.ConnCompetition();
		}
	}
	
	IEnumerator ConnectNetOut()
	{
		statusConn = 100;
		
		string url = string.Empty;
		if(gameManager.instance._NetgameServerURL == string.Empty)
		{
			url = "http://203.0.113.20/developer/1vs1game_android.php" + 
					"?AppCenterID=" + gameManager.instance._MyNo +
					"&GoogleID=" + gameManager.instance._IDForGoogle + 
					"&State=" + ((int)gameManager.NetGameState.STATE_GAME_WIN_RESULT).ToString() +
					"&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString()	+
					"&Lang=" + gameManager.instance.m_localeCode;
		}
		else
		{
			url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo +
					"&GoogleID=" + gameManager.instance._IDForGoogle + 
					"&State=" + ((int)gameManager.NetGameState.STATE_GAME_WIN_RESULT).ToString() +
					"&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString()	+
					"&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW webSite = new WWW(url);
		yield return webSite;
		
		if(webSite.error == null)
		{
			ResetFailedConnect();
			statusConn = 100;
			
			Time.timeScale = 1f;
			ConnectServer.Instance.ConnCompetition();
		}
		else
		{
			// Retries by reverting to 3 while the timeout has not fired.
			if(bFailedConn)
				statusConn = 3;
		}
	}
	
	/// <summary>
	/// Same flow as ConnectNetOut, except that State is the literal -1 and retries revert to 10.
	/// </summary>
	IEnumerator ConnectNetForDisconnect()
	{
		statusConn = 100;
		
		string url = string.Empty;
		if(gameManager.instance._NetgameServerURL == string.Empty)
		{
			url = "http://203.0.113.20/developer/1vs1game_android.php" + 
					"?AppCenterID=" + gameManager.instance._MyNo +
					"&GoogleID=" + gameManager.instance._IDForGoogle + 
					"&State=-1" +
					"&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString()	+
					"&Lang=" + gameManager.instance.m_localeCode;
		}
		else
		{
			url = gameManager.instance._NetgameServerURL + "?AppCenterID=" + gameManager.instance._MyNo +
					"&GoogleID=" + gameManager.instance._IDForGoogle + 
					"&State=-1" +
					"&RoomNum=" + gameManager.instance._MulGameConnRoomNo.ToString()	+
					"&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW webSite = new WWW(url);
		yield return webSite;
		
		if(webSite.error == null)
		{
			ResetFailedConnect();
			statusConn = 100;
			
			Time.timeScale = 1f;
			ConnectServer.Instance.ConnCompetition();
		}
		else
		{
			if(bFailedConn)
				statusConn = 10;
		}
	}
}
