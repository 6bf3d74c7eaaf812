using UnityEngine;
using System.Collections;

/// <summary>
/// The bridge to the Android Java side. CallJavaFunc calls a method of the Unity activity; the
/// Java side answers through UnitySendMessage to this object ("AndroidManager"), on the
/// receivers below.
/// </summary>
public class AndroidManager : MonoBehaviour
{
	private static AndroidManager s_instance = null;
	public static AndroidManager GetInstance()
	{
		return s_instance;
	}
	
	AndroidJavaObject	activity;
	
	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	public void CallJavaFunc(string func)
	{
		activity.Call(func);
	}
	
	public void CallJavaFunc(string func, string arg)
	{
		activity.Call(func, arg);
	}
	
	#region [Java receivers]
	/// <summary>
	/// Answer to getCurrentUserInfo: "AppCenterID|GoogleID|FacebookID|nick|localeCode|versionCode|versionName".
	/// The ids are empty when the player is not signed in. The login starts once the terms are accepted.
	/// The locale code is left to the game's own locale (SetInitLocale), which the option screen may have changed.
	/// </summary>
	void OnCurrentUserInfo(string info)
	{
		string[] s = info.Split('|');
		gameManager.instance._MyNo = s[0];
		gameManager.instance._IDForGoogle = s[1];
		gameManager.instance._IDForFacebook = s[2];
		// The nickname kept on the device (the option screen's) wins over the account's name.
		if(gameManager.instance._MyUserID == string.Empty)
			gameManager.instance._MyUserID = s[3];
		gameManager.instance._verApp = System.Convert.ToInt32(s[5]);
		gameManager.instance._verName = s[6];
		gameManager.instance._logInFacebook = false;
		
		StartCoroutine(StartAfterPolicy());
	}
	
	IEnumerator StartAfterPolicy()
	{
		while(!gameManager.instance.IsPolicyOK)
			yield return null;
		ConnectServer.Instance.ConnStart();
	}
	
	/// <summary>
	/// Answer to signin: "GoogleID|nick", or empty when the sign-in failed or was cancelled.
	/// A sign-in goes on to what the button that asked for it (_statusViewForGoogle) opens once signed in.
	/// </summary>
	void OnSignIn(string info)
	{
		gameManager.instance._isLogInOutStatus = false;
		int view = gameManager.instance._statusViewForGoogle;
		gameManager.instance._statusViewForGoogle = 0;
		if(info == string.Empty)
			return;
		string[] s = info.Split('|');
		gameManager.instance._IDForGoogle = s[0];
		if(s.Length > 1 && s[1] != string.Empty && gameManager.instance._MyUserID == string.Empty)
			gameManager.instance._MyUserID = s[1];
		
		switch(view)
		{
		case 1:
			CallJavaFunc("showLeaderboardWithId", "YOUR_BEST_SCORE_LEADERBOARD_ID");
			break;
		case 2:
			CallJavaFunc("showLeaderboardWithId", "YOUR_PVP_LEADERBOARD_ID");
			break;
		case (int)VIEWSTATUS_GOOGLEPLAYGAME.ACHIEVE:
			CallJavaFunc("showAchievements");
			break;
		case (int)gameManager.eStatusView.STATUSFORFRIENDAPP:
			// The friend box again, now with the Google friends.
			ConnectServer.Instance.ConnFriendBoxForGoogle();
			break;
		}
	}
	
	/// <summary>
	/// The Google friends, sent after the user info and the sign-in: "id,name|id,name..", empty for none.
	/// </summary>
	void OnGoogleFriends(string info)
	{
		gameManager.instance._friendsGoogle.Clear();
		if(info == string.Empty)
			return;
		foreach(string entry in info.Split('|'))
		{
			string[] s = entry.Split(',');
			_InfoFriend friend = new _InfoFriend();
			friend._friendID = s[0];
			friend._nameFriend = s[1];
			friend._urlProfile = string.Empty;
			gameManager.instance._friendsGoogle.Add(friend);
		}
	}
	
	/// <summary>
	/// Answer to signOut.
	/// </summary>
	void OnSignOut(string info)
	{
		gameManager.instance._isLogInOutStatus = false;
		gameManager.instance._IDForGoogle = string.Empty;
	}
	
	/// <summary>
	/// Answer to selectProduct: "pid|tid|signature|receiptdata" for a completed purchase, empty
	/// when it was not completed.
	/// </summary>
	void OnPurchase(string info)
	{
		if(info == string.Empty)
		{
			gameManager.instance.bPurchasingJewel = false;
			GameObject spinner = GameObject.Find("Spinner");
			if(spinner != null)
				spinner.GetComponent<Script_Spinner>().ProcessingSpinner(false);
			return;
		}
		string[] s = info.Split('|');
		gameManager.instance._iAPAndroidPid = s[0];
		gameManager.instance._iAPAndroidTid = s[1];
		gameManager.instance._iAPAndroidSignature = s[2];
		gameManager.instance._iAPAndroidReceiptdata = s[3];
		ConnectServer.Instance.ConnBuyJewel();
	}
	#endregion
}
