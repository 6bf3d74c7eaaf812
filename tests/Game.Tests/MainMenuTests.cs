using System;
using UnityEngine;
using Xunit;

/// <summary>The main menu: its buttons, the currency bar, the daily check, notices, rankings, the rating popup and the back key.</summary>
public class MainMenuTests
{
	// Menu buttons on a 960x640 screen (Script_MainMenu.OnGUI rects).
	const float ShopX = 270, ShopY = 590, GiftX = 166, GiftY = 585, FriendsX = 60, FriendsY = 580;
	const float OptionX = 388, OptionY = 586, AchieveX = 890, AchieveY = 105, DailyX = 890, DailyY = 205;
	const float GameX = 830, GameY = 470, ScoreRankX = 587, ScoreRankY = 230, PvPRankX = 587, PvPRankY = 421;

	static string Since(Run run, int mark) { return run.Output.ToString().Substring(mark); }

	// Clicks a menu button, waits for its scene, then goes back to the main menu with the back key.
	static void Visit(Run run, float x, float y, string request, string scene)
	{
		int mark = run.Output.ToString().Length;
		run.Click(x, y);
		Assert.True(run.Until(scene), scene + " did not load");
		if (request != null) Assert.Contains("GET /google/" + request + "?AppCenterID=T-100001", Since(run, mark));
		run.Host.Execute("back");
		Assert.True(run.Until("SC_MainMenu"), "back from " + scene + " did not reach the main menu");
		run.Frames(5);
	}

	[Fact]
	public void EachMenuButtonAsksTheServerAndOpensItsScene()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			Visit(run, ShopX, ShopY, "item.php", "SC_Shop");
			Visit(run, GiftX, GiftY, "giftbox.php", "SC_Gifts");
			Visit(run, FriendsX, FriendsY, "friendbox.php", "SC_FriendsForApp");
			Visit(run, AchieveX, AchieveY, "normalmission.php", "SC_Achievement");
			Visit(run, OptionX, OptionY, null, "SC_Option");
			int mark = run.Output.ToString().Length;
			run.Click(GameX, GameY);
			Assert.True(run.Until("SC_GameSelect"));
			Assert.Contains("GET /google/userscore.php?", Since(run, mark));
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void GoogleButtonsSignInFirstThenShowAchievementsAndLeaderboards()
	{
		using (Run run = Run.Veteran())
		{
			run.Host.Java.SignedIn = false;
			run.LogIn();
			Assert.Equal("", gameManager.instance._IDForGoogle);
			Assert.Contains("Button (753,67,76,77)", run.Screen());
			run.Click(790, 105);
			run.Frames(2);
			// The sign-in goes on to the achievements that the button asked for.
			Assert.Equal(new[] { "signin()", "showAchievements()" }, run.Host.Java.Calls.GetRange(run.Host.Java.Calls.Count - 2, 2));
			Assert.Equal(0, gameManager.instance._statusViewForGoogle);
			Assert.Equal("g-100001", gameManager.instance._IDForGoogle);
			// Signed in: the two Google buttons replace the sign-in button.
			Assert.Contains("Box (753,67,76,77)", run.Screen());
			run.Click(639, 106);
			run.Click(698, 106);
			Assert.Equal(new[] { "showAchievements()", "showLeaderboardAll()" }, run.Host.Java.Calls.GetRange(run.Host.Java.Calls.Count - 2, 2));
		}
	}

	[Fact]
	public void BuyingCoinsAndApplesWithJewelsTakesTheServersTotalsAndTooFewJewelsShowsTheLack()
	{
		using (Run run = Run.Veteran())
		{
			run.Player.Jewels = 12;
			run.LogIn();
			// The bar reads apples, tickets, jewels, coins.
			Assert.Equal(new[] { 5, 1, 12, 1000 }, run.Numbers("cntNum").ToArray());
			run.Click(480, 30);           // coins: the buy popup on its coin tab
			run.Click(140, 250);          // 1000 coins for 5 jewels
			Assert.Contains("Buy 1000 Coin for 5 Jewel?", run.Screen());
			run.Click(600, 530);          // OK
			run.Frames(3);
			Assert.Contains("GET /google/moneybuying.php?AppCenterID=T-100001&GoogleID=g-100001&Currency=Coin&CurrencyNum=1000", run.Output.ToString());
			Assert.Contains("You got 1000 Coin!", run.Screen());
			Assert.Equal(new[] { 5, 1, 7, 2000 }, run.Numbers("cntNum").ToArray());

			run.Click(400, 110);          // apple tab
			run.Click(160, 250);          // 5 apples for 5 jewels
			run.Click(600, 530);
			run.Frames(3);
			Assert.Equal(new[] { 10, 1, 2, 2000 }, run.Numbers("cntNum").ToArray());
			Assert.Equal(2, run.Player.Jewels);
			Assert.Equal(2000, run.Player.Coins);
			Assert.Equal(10, run.Player.Apples);

			// 11 apples cost 10 jewels: not asked of the server.
			int mark = run.Output.ToString().Length;
			run.Click(300, 250);
			run.Frames(2);
			Assert.Contains("Not enough jewels.", run.Screen());
			Assert.DoesNotContain("moneybuying.php", Since(run, mark));
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void APurchaseTheServerRefusesShowsTheNetworkErrorAndChangesNothing()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			// Spent elsewhere since the login: the client still counts 10 jewels.
			run.Player.Jewels = 3;
			run.Click(480, 30);
			run.Click(140, 250);
			run.Click(600, 530);
			run.Frames(3);
			Assert.Contains("moneybuying.php", run.Output.ToString());
			Assert.Contains("Network connection failed.", run.Screen());
			Assert.Equal(1000, run.Player.Coins);
			Assert.Equal(new[] { 5, 1, 10, 1000 }, run.Numbers("cntNum").ToArray());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void BuyingJewelsGoesToBillingWhichAnswersUnpaidSoNothingIsCredited()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			run.Click(250, 30);           // jewels
			run.Click(90, 250);           // the first jewel offer
			run.Frames(3);
			Assert.Contains("selectProduct(jewel_10)", run.Host.Java.Calls);
			Assert.DoesNotContain("jewelbuyingandroid.php", run.Output.ToString());
			Assert.False(gameManager.instance.bPurchasingJewel);
			Assert.Equal(10, run.Player.Jewels);
			Assert.Equal(new[] { 5, 1, 10, 1000 }, run.Numbers("cntNum").ToArray());
			// The popup closes again once the purchase is over.
			run.Click(900, 150);
			run.Frames(1);
			Assert.DoesNotContain("MoneyPageBg", run.Screen());
		}
	}

	[Fact]
	public void ApplesRefillWhenTheTimerRunsOut()
	{
		using (Run run = Run.Veteran())
		{
			run.Player.Apples = 2;
			run.Player.AppleRefillSeconds = 10;
			run.LogIn(true);
			Assert.Contains("GET /google/applegen.php?", run.Output.ToString());
			Assert.Contains(") 0:10", run.Screen());
			run.Frames(10 * 30 + 10);
			Assert.Equal(3, run.Player.Apples);
			Assert.Equal(new[] { 3, 1, 10, 1000 }, run.Numbers("cntNum").ToArray());
			// The next apple's timer starts again at 7 minutes.
			Assert.Contains(") 7:00", run.Screen());
		}
	}

	[Fact]
	public void TheMixerSpendsATicketAndPaysWhatTheServerDrew()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			run.Click(80, 30);            // the ticket: the mixer
			run.Click(700, 340);          // mix with a ticket
			run.Frames(400);
			Assert.Contains("GET /google/lucky.php?AppCenterID=T-100001&GoogleID=g-100001&Currency=Ticket", run.Output.ToString());
			// Seed 1's draw.
			Assert.Contains("200 Coins", run.Screen());
			run.Click(470, 560);          // take it
			run.Frames(2);
			Assert.Equal(new[] { 5, 0, 10, 1200 }, run.Numbers("cntNum").ToArray());
			// No ticket left: the mixer says so instead of asking the server.
			int mark = run.Output.ToString().Length;
			run.Click(700, 340);
			run.Frames(2);
			Assert.Contains("Not enough Ticket.", run.Screen());
			Assert.DoesNotContain("lucky.php", Since(run, mark));
		}
	}

	[Fact]
	public void DailyCheckStampsTheDaysFirstLoginAndSendsItsRewardOnce()
	{
		Run run = Run.Veteran();
		using (run)
		{
			int gifts = run.Player.Gifts.Count;
			run.LogIn(true);
			run.CloseNotices();
			run.Frames(90);
			string screen = run.Screen();
			Assert.Contains("Day 1 reward received!", screen);
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, @"\[DayTicket/DailyCheckStamp\]"));
			// Day 1 of the board is five apples, sent to the gift box.
			Assert.Equal(gifts + 1, run.Player.Gifts.Count);
			Assert.Equal("Apple", run.Player.Gifts[gifts].ItemType);
			Assert.Equal(1, PlayerPrefs.GetInt("DayCheck"));
			run.Click(450, 510);          // OK
			run.Click(700, 580);          // close the board: the gift slide follows
			run.Frames(20);
			Assert.Contains("Check your gift box.", run.Screen());

			// Opened again the same day: the board, without a new stamp or reward.
			run.Frames(200);
			run.Click(DailyX, DailyY);
			run.Frames(90);
			screen = run.Screen();
			Assert.Contains("Daily Check-in", screen);
			Assert.DoesNotContain("reward received", screen);
			Assert.DoesNotContain("DayCheckStamp/DayCheckStamp1", screen);
			Assert.Equal(gifts + 1, run.Player.Gifts.Count);
			run.KeepPrefs = true;
		}
		// A second start the same day: no board.
		using (Run again = new Run(run))
		{
			again.LogIn(true);
			again.CloseNotices();
			again.Frames(90);
			Assert.DoesNotContain("Daily Check-in", again.Screen());
		}
	}

	[Fact]
	public void ClosingTheFirstDailyBoardWithTheBackKeyLeadsToTheGiftSlideAsItsCloseButtonDoes()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn(true);
			run.CloseNotices();
			run.Frames(90);
			Assert.Contains("Day 1 reward received!", run.Screen());
			run.Click(450, 510);          // OK
			run.Host.Execute("back");     // close the board
			run.Frames(20);
			string screen = run.Screen();
			Assert.DoesNotContain("Daily Check-in", screen);
			Assert.DoesNotContain("quit the game", screen);
			Assert.Contains("Check your gift box.", screen);
			Assert.False(gameManager.instance._nowOnPopup);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void NoticesShowInTurnWithTheirImagesAndALaterTypeEndsTheRun()
	{
		using (Run run = Run.Veteran())
		{
			run.Player.Notices.Add(new NoticeState(11, "Later", "Not for today."));
			run.LogIn(true);
			run.Frames(20);
			Assert.Contains("Send your friends an apple every day!", run.Screen());
			run.Click(900, 590);          // close: the image notice is fetched
			run.Frames(20);
			Assert.Contains("GET /notice/event.png", run.Output.ToString());
			Assert.Contains("[http://" + run.Server.Address + "/notice/event.png]", run.Screen());
			run.Click(900, 590);
			run.Frames(10);
			// The notices end; the daily board follows.
			string screen = run.Screen();
			Assert.DoesNotContain("NoticeBg", screen);
			Assert.DoesNotContain("Not for today.", screen);
			Assert.Contains("Daily Check-in", screen);
			Assert.False(gameManager.instance._isTodayNotice);
		}
	}

	[Fact]
	public void RankingBoardsListThePlayersAndCloseWithTheirButtonOrTheBackKey()
	{
		using (Run run = Run.Veteran())
		{
			PlayerState rival = run.Server.Player("T-200");
			rival.NickName = "Rival";
			rival.GP = 5000;
			rival.LevelScores[0] = 9000;
			run.LogIn();
			run.Click(PvPRankX, PvPRankY);
			run.Frames(3);
			string screen = run.Screen();
			Assert.Contains("GET /google/globalranking.php?", run.Output.ToString());
			Assert.Contains(") PvP Points", screen);
			Assert.Contains(") My PvP Points", screen);
			Assert.True(screen.IndexOf(") Rival") < screen.IndexOf(") Tester"), "the rival ranks first");
			run.Click(797, 40);           // close
			run.Frames(1);
			Assert.DoesNotContain("Rankingboard", run.Screen());

			run.Click(ScoreRankX, ScoreRankY);
			run.Frames(3);
			screen = run.Screen();
			Assert.Contains("GET /google/scoreranking.php?", run.Output.ToString());
			Assert.Contains(") Best Score", screen);
			Assert.Contains(") My Best Score", screen);
			run.Host.Execute("back");
			screen = run.Screen();
			Assert.DoesNotContain("Rankingboard", screen);
			Assert.DoesNotContain("quit the game", screen);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void RatingPopupOpensTheStorePageAndIsNotAskedAgain()
	{
		using (Run run = new Run(null, "PolicyOK", 1, "TutorStep", 920, "stopTutorStep", 100, "connMainRating", -1))
		{
			run.Player.Level = 10;
			run.Player.Gifts.Clear();
			// The first entry shows the day's notices and the daily board; the next one asks.
			run.LogIn();
			Visit(run, OptionX, OptionY, null, "SC_Option");
			Assert.Contains("Rate the Game", run.Screen());
			run.Click(280, 530);          // Rate Now
			Assert.Contains("open http://market.android.com/details?id=", run.Output.ToString());
			Assert.Equal(298, PlayerPrefs.GetInt("connMainRating"));
			run.Frames(1);
			Assert.DoesNotContain("Rate the Game", run.Screen());
			Assert.False(gameManager.instance._nowOnPopup);
		}
	}

	[Fact]
	public void BackWithNothingOpenAsksToQuitAndQuitEndsTheProgram()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			run.Frames(200);
			run.Host.Execute("back");
			Assert.Contains("Do you want to quit the game?", run.Screen());
			run.Click(500, 418);          // Quit
			Assert.True(run.Host.Quit);
			Assert.Contains("application quit", run.Output.ToString());
		}
	}
}
