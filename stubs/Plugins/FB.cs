// Stand-in for the Facebook SDK: a test user who is logged in or not.
public static class FB
{
	public static bool IsLoggedIn { get; set; }
}
