// Stand-in for the Facebook SDK: Init succeeds, Login logs in a test user, Logout logs out, an app
// request is sent to nobody, and the Graph API answers /me/friends with the test user's friends. Each
// answer comes in the next frame, as the SDK's do.
using System.Collections.Generic;
using UnityEngine;

public class FBResult
{
	public FBResult(string text, string error) { Text = text; Error = error; }

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public enum HttpMethod { GET, POST, DELETE }

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public static class FB
{
	/// <summary>The test user's id.</summary>
	public const string TestUserId = "100000000000001";

	/// <summary>The test user's friends, each {id, name, os of their device}.</summary>
	public static readonly string[][] TestUserFriends =
	{
		new[] { "100000000000002", "Mina", "Android" },
		new[] { "100000000000003", "Joon", "Android" },
		new[] { "100000000000004", "Yuki", "iOS" },
	};

	public static bool IsLoggedIn { get; set; }
	public static string UserId { get; private set; }

	public static void Init(InitDelegate onInitComplete)
	{
		Engine.Post(() => onInitComplete());
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		UserId = TestUserId;
		Engine.Post(() => callback(new FBResult("{\"user_id\":\"" + UserId + "\"}", null)));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
	}

	public static void AppRequest(string message, string[] to, string title, FacebookDelegate callback)
	{
		FBResult result = IsLoggedIn ? new FBResult("{\"request\":\"1\",\"to\":\"" + string.Join(",", to) + "\"}", null) : new FBResult("", "not logged in");
		Engine.Post(() => callback(result));
	}

	/// <summary>The Graph API: "/me/friends..." gives {"data":[{"id","name","devices":[{"os"}]}..]}; other queries
	/// give an empty object.</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		FBResult result;
		if (!IsLoggedIn)
			result = new FBResult("", "not logged in");
		else if (query.StartsWith("/me/friends"))
		{
			List<string> data = new List<string>();
			foreach (string[] f in TestUserFriends)
				data.Add("{\"id\":\"" + f[0] + "\",\"name\":\"" + f[1] + "\",\"devices\":[{\"os\":\"" + f[2] + "\"}]}");
			result = new FBResult("{\"data\":[" + string.Join(",", data) + "]}", null);
		}
		else
			result = new FBResult("{}", null);
		Engine.Post(() => callback(result));
	}
}
