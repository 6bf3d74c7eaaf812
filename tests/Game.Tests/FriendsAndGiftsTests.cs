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

	// From the main menu: the friends screen's Facebook button logs in, and friendbox.php, now with the
	// Facebook friends, reloads the friends screen; its Facebook button, now logged in, opens SC_Friends.
	static void FacebookFriends(Run run)
	{
		OpenFriends(run);
		run.Click(266, 455);
		run.Frames(10);
		run.Click(266, 455);
		Assert.True(run.Until("SC_Friends"));
		run.Frames(3);
	}

	[Fact]
	public void FacebookFriendsWhoDoNotPlayAreListedAfterTheLoginAndOneWhoPlaysGetsAnApple()
	{
		using (Run run = Run.Veteran())
		{
			PlayerState mina = run.Server.Player("T-100003");
			mina.FacebookId = "100000000000002";
			run.LogIn();
			FacebookFriends(run);
			Assert.Contains("friendbox.php?AppCenterID=T-100001&GoogleID=g-100001&FacebookID=100000000000001&FriendNum=2&FriendID=g-100002:g-100003:"
				+ "&FriendNumFacebook=3&FriendIDFacebook=100000000000002:100000000000003:100000000000004:", run.Output.ToString());
			// Mina plays, Yuki's device is no Android one: only Joon is left to invite.
			string screen = run.Screen();
			Assert.Contains("Label (353,98,256,45) Joon", screen);
			Assert.Contains("Button (548,83,148,60) Invite", screen);
			Assert.DoesNotContain("Mina", screen);
			Assert.DoesNotContain("Yuki", screen);

			// Back to the friends screen, where Mina is the first row: the apple lands in her gift box.
			run.Click(789, 561);
			Assert.True(run.Until("SC_FriendsForApp"));
			run.Frames(3);
			run.Click(SendX, RowY);
			Assert.Contains("Send an apple to Mina?", run.Screen());
			run.Click(600, 480);
			run.Frames(3);
			Assert.Contains("friendapplesend.php?AppCenterID=T-100001&GoogleID=g-100001&FriendID=100000000000002&GoogleOrFacebook=Facebook", run.Output.ToString());
			Assert.Contains(mina.Gifts, g => g.Sender == "100000000000001" && g.ItemType == "Apple");
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void InvitingAFacebookFriendCountsTheInviteOnTheServer()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			FacebookFriends(run);
			// Mina, the first one (she does not play here).
			run.Click(620, 110);
			run.Frames(5);
			Assert.Contains("invite.php?AppCenterID=T-100001&GooglrID=g-100001&HashID=" + NickCode.Encode("100000000000002", NickCode.HashKey), run.Output.ToString());
			Assert.Equal(1, run.Player.InvitedFriends);
			Assert.Equal(1, gameManager.instance._cntInviteFriends);
			Assert.Contains("Invitation sent.", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void GoogleInviteAsksToSignInFirst()
	{
		using (Run run = Run.Veteran())
		{
			run.Host.Java.SignedIn = false;
			run.LogIn();
			OpenFriends(run);
			// Not signed in: the plus is a box, the Google button signs in.
			Assert.Contains("Box (60,423,77,66)", run.Screen());
			run.Click(179, 455);
			run.Frames(2);
			Assert.Contains("signin()", run.Host.Java.Calls);
			Assert.DoesNotContain(run.Host.Java.Calls, c => c.StartsWith("inviteGoogle"));
			Assert.Equal("g-100001", gameManager.instance._IDForGoogle);
			Assert.Equal(2, gameManager.instance._friendsGoogle.Count);

			run.Click(98, 456);
			// The invite text, then the store link the code appends.
			Assert.Contains(run.Host.Java.Calls, c => c.StartsWith("inviteGoogle(Let's make juice together!|http://market.android.com/details?id="));
			Assert.Empty(run.Errors);
		}
	}

	static void OpenGifts(Run run)
	{
		run.Click(166, 585);
		Assert.True(run.Until("SC_Gifts"));
		run.Frames(3);
	}

	// The first row's Receive button, then the popup's OK.
	static void ReceiveFirst(Run run)
	{
		run.Click(646, 235);
		run.Click(484, 512);
		run.Frames(3);
	}

	[Fact]
	public void GiftsAreReceivedIntoTheCurrencyBarAndTheItemsUntilTheBoxIsEmpty()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			run.Player.Gifts.Clear();
			run.Player.Gifts.Add(new GiftState("2001", "Jewel", 3));
			run.Player.Gifts.Add(new GiftState("1004", "Item_3", 2));
			OpenGifts(run);
			Assert.Contains("giftbox.php?AppCenterID=T-100001", run.Output.ToString());
			string screen = run.Screen();
			Assert.Contains("Label (354,209,220,35) Bonus Reward", screen);
			Assert.Contains("Label (354,319,220,35) Game Team", screen);

			run.Click(646, 235);
			Assert.Contains("You received Jewel x3.", run.Screen());
			run.Click(484, 512);
			run.Frames(3);
			Assert.Contains("giftget.php?AppCenterID=T-100001&GoogleID=g-100001&FromFriend=2001&GiftKind=Jewel&GiftNum=3", run.Output.ToString());
			Assert.Contains(13, run.Numbers("cntNum"));
			Assert.DoesNotContain("Bonus Reward", run.Screen());

			ReceiveFirst(run);
			Assert.Equal(2, run.Player.ItemCount("Item_3"));
			Assert.Empty(run.Player.Gifts);
			Assert.Contains("No gifts yet.", run.Screen());
			Assert.False(gameManager.instance._IsNewAchieve[1]);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void FriendsAppleInTheGiftBoxCarriesTheFriendsNameAndCodedId()
	{
		using (Run run = Run.Veteran())
		{
			Minsu(run);
			run.Player.Gifts.Clear();
			run.Player.Gifts.Add(new GiftState("g-100002", "Apple", 1));
			run.LogIn();
			OpenFriends(run);
			run.Click(745, 485);
			Assert.True(run.Until("SC_MainMenu"));
			run.Frames(3);
			OpenGifts(run);
			Assert.Contains("Label (354,209,220,35) Minsu", run.Screen());

			ReceiveFirst(run);
			Assert.Contains("giftget.php?AppCenterID=T-100001&GoogleID=g-100001&FromFriend=" + NickCode.Encode("g-100002", NickCode.GiftKey) + "&GiftKind=Apple&GiftNum=1", run.Output.ToString());
			Assert.Equal(6, run.Player.Apples);
			Assert.Equal(6, gameManager.instance._MyAppleCnt);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void GiftGoneFromTheServerStaysListedAndGivesNothing()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			OpenGifts(run);
			// Taken meanwhile on another device.
			run.Player.Gifts.Clear();
			ReceiveFirst(run);
			Assert.Contains("giftget.php", run.Output.ToString());
			Assert.Contains("Label (354,209,220,35) Event Reward", run.Screen());
			Assert.Equal(5, gameManager.instance._MyAppleCnt);
			Assert.Equal(5, run.Player.Apples);
			Assert.Empty(run.Errors);
		}
	}
}
