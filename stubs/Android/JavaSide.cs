// Stand-in for the game's Android Java side (banners, video ads, Google sign-in, achievements,
// leaderboards, billing, invites). It records every call; sign-in answers with a test player,
// billing answers unpaid, and ads show nothing. Answers reach the game's AndroidManager through
// UnitySendMessage, in the next frame.
using System.Collections.Generic;
using UnityEngine;

public sealed class JavaSide
{
	public const string Receiver = "AndroidManager";

	/// <summary>Every call, as "method(argument)", in order.</summary>
	public readonly List<string> Calls = new List<string>();

	/// <summary>Called with each call as it is recorded.</summary>
	public System.Action<string> Called;

	// The test player on this device.
	public string AppCenterId = "T-100001";
	public string GoogleId = "g-100001";
	public string Nick = "Tester";
	public string LocaleCode = "1";
	public int VersionCode = 1;
	public string VersionName = "1.0.0";
	/// <summary>Whether the device is signed in to Google when the game asks.</summary>
	public bool SignedIn = true;
	/// <summary>The signed-in player's Google friends, each {id, name}; sent with the sign-in's answers.</summary>
	public readonly List<string[]> GoogleFriends = new List<string[]> {
		new[] { "g-100002", "Minsu" },
		new[] { "g-100003", "Hana" },
	};

	public object Call(string className, string method, object[] args)
	{
		if (args == null) return method == "currentActivity" ? "currentActivity" : null;
		string arg = args.Length > 0 ? (string)args[0] : "";
		string call = method + "(" + arg + ")";
		Calls.Add(call);
		if (Called != null) Called(call);
		switch (method)
		{
		case "getCurrentUserInfo":
			Send("OnCurrentUserInfo", string.Join("|", AppCenterId, SignedIn ? GoogleId : "", "", Nick, LocaleCode, VersionCode.ToString(), VersionName));
			if (SignedIn) SendFriends();
			break;
		case "signin":
			SignedIn = true;
			Send("OnSignIn", GoogleId + "|" + Nick);
			SendFriends();
			break;
		case "signOut":
			SignedIn = false;
			Send("OnSignOut", "");
			break;
		case "selectProduct":
			Send("OnPurchase", "");
			break;
		}
		return null;
	}

	// The Google friends: "id,name" entries joined with '|'.
	void SendFriends()
	{
		List<string> list = new List<string>();
		foreach (string[] f in GoogleFriends) list.Add(f[0] + "," + f[1]);
		Send("OnGoogleFriends", string.Join("|", list));
	}

	static void Send(string receiver, string value)
	{
		Engine.Post(() => {
			GameObject target = GameObject.Find(Receiver);
			if (target != null) target.SendMessage(receiver, value);
		});
	}
}
