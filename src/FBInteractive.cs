using UnityEngine;

/// <summary>
/// The game's use of the Facebook SDK: init, login, logout and invites.
/// </summary>
public class FBInteractive : MonoBehaviour
{
	private static FBInteractive s_instance = null;
	public static FBInteractive GetInstance()
	{
		return s_instance;
	}
	
	bool	bInit = false;
	
	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public void CallFBInit()
	{
		if(!bInit)
			FB.Init(OnInitComplete);
	}
	
	void OnInitComplete()
	{
		bInit = true;
	}
	
	public void CallFBLogin()
	{
		FB.Login("email,publish_actions", OnLogin);
	}
	
	/// <summary>
	/// A login from the friends screen goes on to the Facebook friends; any other one ties the
	/// Facebook id to the account through first.php, without reloading the main menu.
	/// </summary>
	void OnLogin(FBResult result)
	{
		gameManager.instance._isLogInOutStatus = false;
		if(result.Error != null || !FB.IsLoggedIn)
		{
			gameManager.instance._logInFacebookAtFriendApp = false;
			return;
		}
		gameManager.instance._IDForFacebook = FB.UserId;
		if(gameManager.instance._logInFacebookAtFriendApp)
		{
			gameManager.instance._logInFacebookAtFriendApp = false;
			ConnectServer.Instance.ConnFriendMenu();
		}
		else
		{
			gameManager.instance._logInFacebook = true;
			ConnectServer.Instance.ConnStart();
		}
	}
	
	public void CallFBLogout()
	{
		FB.Logout();
		gameManager.instance._isLogInOutStatus = false;
	}
	
	public void CallAppRequestForInvite(string friendID)
	{
		gameManager.instance._bSendingProccess = true;
		FB.AppRequest("Come and make juice with me!", new string[] { friendID }, "Invite", delegate(FBResult result) {
			gameManager.instance._bSendingProccess = false;
			if(result.Error == null)
			{
				gameManager.instance._FriendIDSelectedInvite = friendID;
				ConnectServer.Instance.ConnInviteFriend();
			}
		});
	}
}
