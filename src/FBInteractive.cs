using UnityEngine;
using LitJson;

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
	/// After the login the friend list is read first. A login from the friends screen reloads the friends
	/// screen through friendbox.php, which sorts the Facebook friends into those who play and those to
	/// invite; any other one ties the Facebook id to the account through first.php, without reloading the
	/// main menu.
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
		FB.API("/me/friends?fields=id,name,devices", HttpMethod.GET, OnFriends);
	}
	
	/// <summary>
	/// The friend list fills _friendsFacebook: id, name and the first device's os.
	/// </summary>
	void OnFriends(FBResult result)
	{
		gameManager.instance._friendsFacebook.Clear();
		if(result.Error == null)
		{
			JsonData data = JsonMapper.ToObject(result.Text)["data"];
			for(int i = 0; i < data.Count; i++)
			{
				_InfoFriend friend = new _InfoFriend();
				friend._friendID = (string)data[i]["id"];
				friend._nameFriend = (string)data[i]["name"];
				friend._urlProfile = string.Empty;
				friend._os = string.Empty;
				if(data[i].Keys.Contains("devices") && data[i]["devices"].Count > 0)
					friend._os = (string)data[i]["devices"][0]["os"];
				gameManager.instance._friendsFacebook.Add(friend);
			}
		}
		if(gameManager.instance._logInFacebookAtFriendApp)
		{
			gameManager.instance._logInFacebookAtFriendApp = false;
			ConnectServer.Instance.ConnFriendBoxForGoogle();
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
