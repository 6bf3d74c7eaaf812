/*
 * Queues server requests for ConnectServer. Nearly every public Conn method raises one
 * pending-request boolean, sets bCountStart and zeroes fTimeConnect, so the request and its
 * elapsed-time count start together. Many of them also show the loading spinner first. These
 * methods only record intent and return at once; they send nothing themselves. Two coroutines do
 * send directly: ConnSendGCMToken posts the push token and version, and ConnSetFte posts the step
 * stored by ConnFteDate. Each coroutine clears its own trigger flag at its start, so one raise
 * gives one send.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class ConnectServer : MonoBehaviour {
	#region About Connect
	/// <summary>
	/// Sends the push token with the user ids, locale and version as query parameters, then calls
	/// OKConnect whether or not the request failed.
	/// </summary>
	IEnumerator ConnSendGCMToken()
	{
		// Cleared before the first yield, so each raise of isConnGCM by ConnSendGCM leads to one
		// send.
		isConnGCM = false;
		
		// 버전정보
		string ver = gameManager.instance._verName;
		// Strips the dots from the version name, e.g. "1.2.3" becomes "123" for the Ver parameter.
		ver = ver.Replace(".", string.Empty);
		
		string url = string.Empty;
		// An empty url_Main selects the fixed fallback endpoint. Otherwise "gcm.php" is appended
		// directly to url_Main, so url_Main is expected to end with '/'.
		if(url_Main == string.Empty)
		{
			url = "http://203.0.113.10:2004/google/gcm.php" +
					"?AppCenterID=" + gameManager.instance._MyNo +
					"&GoogleID=" + gameManager.instance._IDForGoogle +
					"&Token=" + gameManager.instance._GCMToken +
					"&Lang=" + gameManager.instance.m_localeCode +
					"&Ver=" + ver;
		}
		else
		{
			url = url_Main + "gcm.php" +
					"?AppCenterID=" + gameManager.instance._MyNo +
					"&GoogleID=" + gameManager.instance._IDForGoogle +
					"&Token=" + gameManager.instance._GCMToken +
					"&Lang=" + gameManager.instance.m_localeCode +
					"&Ver=" + ver;
		}
		
		WWW www = new WWW(url);
		yield return www;
		
		// OKConnect runs on success and on error alike; an error only adds a one-second wait
		// before the coroutine ends.
		OKConnect();
		
		if(www.error != null)
		{
			yield return new WaitForSeconds(1.0f);
		}
	}
	#endregion
	
	#region About FTE
	/// <summary>
	/// Posts statusFteSep as the Step parameter; the response is not read.
	/// </summary>
	IEnumerator ConnSetFte()
	{
		// Clearing bConnFte first makes each ConnFteDate call produce a single post.
		bConnFte = false;
		
		string url = "http://203.0.113.10:3000/fte_date.php" + 
						"?AppCenterID=" + gameManager.instance._MyNo +
						"&Step=" + statusFteSep.ToString();
		
		WWW www = new WWW(url);
		yield return www;
	}
	
	/// <summary>
	/// Stores the step before raising bConnFte, so ConnSetFte sends the value from this call.
	/// </summary>
	public void ConnFteDate(int step)
	{
		statusFteSep = step;
		bConnFte = true;
	}
	#endregion 
	
	public void ConnStart()
	{
		isConnStart = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnStatusGoogleYesOrNo()
	{
		isConnGoogleYesOrNo = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnMain()
	{
		// Expects an active object named Spinner; otherwise GameObject.Find returns null and the
		// GetComponent call throws.
		GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnMain = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnAppleRecieveOnOff()
	{
		isConnAppleOnOff = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnBuyMoney()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnBuyMoney = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnBuyJewel()
	{
		isConnBuyJewel = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	/// <summary>
	/// Does nothing while the scene status is 0. Otherwise it shows the no-popup spinner variant,
	/// if a Spinner exists, and then raises isConnGenApple.
	/// </summary>
	public void ConnGenApple()
	{
		if(gameManager.instance.GetStatusScene() == 0)
			return;
		
		GameObject spinner =  GameObject.Find ("Spinner");
		if(spinner != null)
			spinner.GetComponent<Script_Spinner> ().LoadingSpinnerForNoPopup (true, 0);
		
		isConnGenApple = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}

	/// <summary>
	/// Raises the same isConnGenApple flag as ConnGenApple, but with no scene check and no spinner.
	/// </summary>
	public void ConnGenAppleForTime()
	{
		isConnGenApple = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnFriendMenu()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnFriendMenu = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnFriendReward()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnFriendReward = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnInviteFriend()
	{
		isConnInviteFriend = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnGiftMenu()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnGiftMenu = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnGiftRecieve()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnGiftRecieve = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnSendApple()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnSendAppleToFriend = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}

	public void ConnGetApple()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnGetAppleFromFriend = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnCompetition()
	{
		// The spinner is skipped when the previous scene was either result scene. The request is
		// raised in every case.
		if(gameManager.instance.GetStatusOldScene() != (int)gameManager.StatusScene.STATUS_SCENE_RESULT &&
		   gameManager.instance.GetStatusOldScene() != (int)gameManager.StatusScene.STATUS_SCENE_NETRESULT)
		{
			if(GameObject.Find ("Spinner") != null)
				UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		}
		
		isConnUserScore = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnStartSingleGame()
	{
		isConnStartSingleGame = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnStopSingleGame()
	{
		isConnStopSingleGame = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnEndSingleGame()
	{
		isConnEndSingleGame = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnWorldRankList()
	{
		isConnWorldRank = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnItemMenu()
	{
		// The spinner is optional here, unlike most methods in this file.
		if(GameObject.Find ("Spinner") != null)
			UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnItemMenu = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnItemBuy()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnItemBuy = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnFriendInfo()
	{ 	
		isConnFriendInfo = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnGreetBuy()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnGreetBuy = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnGreetEquip()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnGreetEquip = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	/// <summary>
	/// The three _earnLucky fields are reset to empty text and zero at the moment the request is
	/// raised.
	/// </summary>
	public void ConnMixLucky()
	{
		isConnMixLucky = true;
		gameManager.instance._earnLucky._earnType = string.Empty;
		gameManager.instance._earnLucky._cntEarn = 0;
		gameManager.instance._earnLucky._msgEarn = string.Empty;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnMissionMenu()
	{			
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnMissionMenu = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnMissionGet()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnMissionGet = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnNetgameWait()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnNetgameWait = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnNetgameWait1vs3()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnNetgameWait1vs3 = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnEquipItemSlot()
	{
		isConnEquipItemSlot = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}

	/// <summary>
	/// Keeps temp in unregisterFactor for the request raised next; a second call overwrites the
	/// stored value.
	/// </summary>
	public void ConnUnregister(string temp)
	{
		unregisterFactor = temp;
		
		isConnUnregister = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnEquipCharacter()
	{
		isConnCharOnOff = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnBuyUpgradeCharacter()
	{
		isConnCharBuyUpgrade = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnUseHPItemForCharacter()
	{
		isConnCharUseHPItem = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnCharacterConfirm()
	{
		isConnCharConfirm = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnConfirmLevelMission()
	{
		isConnLvMission = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	/// <summary>
	/// Raises isConnFriendBox and shows the spinner, but leaves bCountStart and fTimeConnect
	/// unchanged.
	/// </summary>
	public void ConnFriendBoxForGoogle()
	{
		UnityEngine.GameObject.Find ("Spinner").GetComponent<Script_Spinner> ().LoadingSpinner (true, 0);
		isConnFriendBox = true;
	}
	
	public void ConnChangeNickname()
	{
		isConnChangeNick = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnNowConfirmCharacter()
	{
		isConnHaveChar = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnShowGlobalRank()
	{
		isConnGlobalRank = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnShowScoreRank()
	{
		isConnScoreRank = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	/// <summary>
	/// Raises isConnGCM, the flag that ConnSendGCMToken clears when it runs.
	/// </summary>
	public void ConnSendGCM()
	{
		isConnGCM = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnFacebookState()
	{
		isConnFacebookState = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnFacebookYes()
	{
		isConnFacebookYesOrNo = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnRemainCountForMovieAd()
	{
		isConnRemainAdCount = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	public void ConnUpdateRemainCountForMovieAd()
	{
		isConnUpdateAdCount = true;
		bCountStart = true;
		fTimeConnect = 0f;
	}
	
	/// <summary>
	/// Raises isConnNotice alone, with no spinner and no timer reset.
	/// </summary>
	public void ConnNoticeForChangeLanguage()
	{
		isConnNotice = true;
	}
}
