using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Friends (SC_FriendsForApp, SC_Friends) and the gift box (SC_Gifts), from the main menu.</summary>
public class FriendsAndGiftsTests
{
	// The friend list's first row (its group at 69,106 is the scroll view's top-left): send and take buttons.
	const float RowY = 142;
	const float SendX = 517, TakeX = 637;

	// A friend who plays: the other player with the Java side's first Google friend's id.
	static PlayerState Minsu(Run run)
	{
		PlayerState minsu = run.Server.Player("T-100002");
		minsu.GoogleId = "g-100002";
		return minsu;
	}

	static void OpenFriends(Run run)
	{
		run.Click(60, 580);
		Assert.True(run.Until("SC_FriendsForApp"));
		run.Frames(3);
	}

	static int Count(Run run, string path)
	{
		return Regex.Matches(run.Output.ToString(), path).Count;
	}

	[Fact]
	public void FriendsListSendsAnAppleOnceAndTakesTheFriendsApple()
	{
		using (Run run = Run.Veteran())
		{
			PlayerState minsu = Minsu(run);
			run.Player.Gifts.Add(new GiftState("g-100002", "Apple", 1));
			run.LogIn();
			OpenFriends(run);
			Assert.Contains("friendbox.php?AppCenterID=T-100001&GoogleID=g-100001&FacebookID=&FriendNum=2&FriendID=g-100002:g-100003:", run.Output.ToString());
			string screen = run.Screen();
			Assert.Contains("Label (196,123,200,45) Minsu", screen);
			Assert.DoesNotContain("Hana", screen);

			run.Click(SendX, RowY);
			Assert.Contains("Send an apple to Minsu?", run.Screen());
			run.Click(600, 480);
			run.Frames(3);
			Assert.Contains("friendapplesend.php?AppCenterID=T-100001&GoogleID=g-100001&FriendID=g-100002&GoogleOrFacebook=Google", run.Output.ToString());
			Assert.Contains(minsu.Gifts, g => g.Sender == "g-100001" && g.ItemType == "Apple");
			// Sent today: the send button is a box now.
			Assert.Contains("Box (464,113,107,58)", run.Screen());
			run.Click(SendX, RowY);
			run.Frames(3);
			Assert.DoesNotContain("Send an apple", run.Screen());
			Assert.Equal(1, Count(run, "friendapplesend.php"));

			run.Click(TakeX, RowY);
			Assert.Contains("Ask Minsu for an apple?", run.Screen());
			run.Click(600, 480);
			run.Frames(3);
			Assert.Contains("friendappleget.php?AppCenterID=T-100001&GoogleID=g-100001&FriendID=g-100002&GoogleOrFacebook=Google", run.Output.ToString());
			Assert.Equal(6, run.Player.Apples);
			Assert.Equal(6, gameManager.instance._MyAppleCnt);
			Assert.Empty(run.Player.Gifts.FindAll(g => g.Sender == "g-100002"));
			Assert.Contains("Box (584,113,107,58)", run.Screen());
			Assert.Empty(run.Errors);
		}
	}
}
