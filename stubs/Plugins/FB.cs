// Stand-in for the Facebook SDK: Init succeeds, Login logs in a test user, Logout logs out, and an
// app request is sent to nobody. Each answer comes in the next frame, as the SDK's do.
using UnityEngine;

public class FBResult
{
	public FBResult(string text, string error) { Text = text; Error = error; }

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public static class FB
{
	/// <summary>The test user's id.</summary>
	public const string TestUserId = "100000000000001";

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
}
