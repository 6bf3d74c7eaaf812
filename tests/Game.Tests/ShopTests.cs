using UnityEngine;
using Xunit;

/// <summary>The shop: play items, characters, greetings, and closing it.</summary>
public class ShopTests
{
	// From the main menu's Shop button to the shop (item.php, then ch.php).
	static void OpenShop(Run run)
	{
		run.LogIn();
		// LogIn has closed the notices and the daily board, so the menu's Shop button at this
		// point is reachable.
		run.Click(260, 590);
		Assert.True(run.Until("SC_Shop"));
		run.Frames(5);
	}

	// The item tile at (x, y), the buy popup's plus (count 2 when plus), its Buy, then the confirmation's Buy.
	static void BuyItem(Run run, float x, float y, bool plus)
	{
		run.Click(x, y);
		if (plus) run.Click(538, 182);
		run.Click(658, 196);
		run.Click(604, 478);
		// These frames let the server's answer reach the client before the test reads its state.
		run.Frames(5);
	}

	[Fact]
	public void ItemsShowTheirPricesAndABuyChangesCountAndCoinsByTheServersAnswer()
	{
		using (Run run = Run.Veteran())
		{
			OpenShop(run);
			string screen = run.Screen();
			// The tile at x 195 costs 10 per item, the one at x 399 costs 5; BuyItem below clicks
			// the first.
			Assert.Contains("Label (195,213,60,25) 10", screen);
			Assert.Contains("Label (399,213,60,25) 5", screen);

			BuyItem(run, 212, 183, true);
			Assert.Contains("itembuying.php?AppCenterID=T-100001&GoogleID=g-100001&ItemID=Item_2&ItemNum=2&Currency=Coin", run.Output.ToString());
			Assert.Equal(2, run.Player.Items["Item_2"]);
			// 980 is a start of 1000 coins less 2 items at 10 each; the greeting test's 1000 - 50
			// = 950 uses the same start.
			Assert.Equal(980, run.Player.Coins);
			// The client's own count must match the server's, showing it applied the answer.
			Assert.Equal(2, gameManager.instance._MyShopItem[0]._cntItem);
			// Numbers joins the coin counter's digit cells into whole numbers, with the comma cell
			// skipped.
			Assert.Contains(980, run.Numbers("cntNum"));
			Assert.Contains("[Common/number_apple]#2", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ItemWithTooFewCoinsShowsTheLackMessageAndSendsNothing()
	{
		using (Run run = Run.Veteran())
		{
			// 5 coins is below the tile's price of 10, so the client refuses before any request.
			run.Player.Coins = 5;
			OpenShop(run);
			BuyItem(run, 212, 183, false);
			Assert.Contains("You need more coins.", run.Screen());
			Assert.DoesNotContain("itembuying.php", run.Output.ToString());
			Assert.Equal(5, run.Player.Coins);
		}
	}

	[Fact]
	public void CharacterIsBoughtWornAndLevelledUpWithJewels()
	{
		using (Run run = Run.Veteran())
		{
			OpenShop(run);
			run.Click(46, 330);
			// The second character (not owned): Buy, then the popup's Buy.
			run.Click(533, 570);
			Assert.Contains("Buy for 1 Jewel?", run.Screen());
			run.Click(604, 478);
			run.Frames(5);
			// This wears the bought character; it sends the charonoff.php request checked below.
			run.Click(261, 580);
			run.Frames(5);
			run.Click(533, 570);
			Assert.Contains("Lv.2 Level Up", run.Screen());
			run.Click(604, 478);
			run.Frames(5);

			string log = run.Output.ToString();
			Assert.Contains("charbuy.php?AppCenterID=T-100001&GoogleID=g-100001&CharNum=2&Level=1&Jewel=1&Dew=0", log);
			Assert.Contains("charonoff.php?AppCenterID=T-100001&GoogleID=g-100001&CharNum=2", log);
			Assert.Contains("charbuy.php?AppCenterID=T-100001&GoogleID=g-100001&CharNum=2&Level=2&Jewel=2&Dew=0", log);
			Assert.Equal(2, run.Player.Characters[1].Level);
			Assert.Equal("2", run.Player.CurrentCharacter);
			// 7 is a start of 10 jewels less 1 for the purchase and 2 for the level up.
			Assert.Equal(7, run.Player.Jewels);
			Assert.Contains("Button (187,550,148,60) In Use", run.Screen());
			Assert.Equal(2, gameManager.instance._MyHaveCharacter[1]._level);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void CharacterWithTooFewJewelsShowsTheLackMessageAndSendsNothing()
	{
		using (Run run = Run.Veteran())
		{
			// With no jewels even the 1 Jewel price is too much.
			run.Player.Jewels = 0;
			OpenShop(run);
			run.Click(46, 330);
			run.Click(533, 570);
			run.Click(604, 478);
			run.Frames(2);
			Assert.Contains("You need more jewels.", run.Screen());
			Assert.DoesNotContain("charbuy.php", run.Output.ToString());
		}
	}

	[Fact]
	public void GreetingIsBoughtWithCoins()
	{
		using (Run run = Run.Veteran())
		{
			OpenShop(run);
			run.Click(700, 150);
			run.Click(643, 523);
			Assert.Contains("Buy this greeting for 50 Coin?", run.Screen());
			run.Click(604, 478);
			run.Frames(5);
			Assert.Contains("greetbuying.php?AppCenterID=T-100001&GoogleID=g-100001&GreetID=0&Currency=Coin", run.Output.ToString());
			Assert.Equal(new[] { 0 }, run.Player.Greetings);
			Assert.Equal(950, run.Player.Coins);
			string screen = run.Screen();
			Assert.Contains("My Greetings (1)", screen);
			// The bought greeting leaves the list on sale.
			Assert.Contains("Texture (581,133,279,54) [Hello/Hello_2]", screen);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void GreetingsAreWornAndTheCompletedLevelMissionSlidesIn()
	{
		using (Run run = Run.Veteran())
		{
			// The player owns greetings 0 and 1 and already wears 0, so Equip adds 1.
			run.Player.Greetings.AddRange(new[] { 0, 1 });
			run.Player.EquippedGreetings.Add(0);
			OpenShop(run);
			run.Click(812, 523);
			// The second owned greeting's check box, then Equip.
			run.Click(600, 265);
			run.Click(468, 574);
			run.Frames(10);
			// The worn ids go as one field, each followed by a colon.
			Assert.Contains("greetwear.php?AppCenterID=T-100001&GoogleID=g-100001&GreetWearID=0:1:", run.Output.ToString());
			Assert.Equal(new[] { 0, 1 }, run.Player.EquippedGreetings);
			Assert.Equal(2, gameManager.instance._HelloBuy.FindAll(h => h._status == 2).Count);
			Assert.Contains("Reach level 2", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ClosingReturnsToTheMainMenuOrThroughUserscoreToGameSelect()
	{
		using (Run run = Run.Veteran())
		{
			OpenShop(run);
			run.Click(928, 600);
			Assert.True(run.Until("SC_MainMenu"));

			run.Frames(5);
			run.Click(830, 470);
			Assert.True(run.Until("SC_GameSelect"));
			run.Frames(5);
			// The completed level mission's popup first, then the Shop button.
			run.Click(783, 160);
			run.Click(906, 183);
			Assert.True(run.Until("SC_Shop"));
			run.Frames(5);
			// Split gives one piece more than there are matches, so comparing before and after
			// shows closing sent exactly one userscore.php request; 2 requests give 3 pieces, 3
			// give 4.
			int before = run.Output.ToString().Split("userscore.php").Length;
			run.Click(928, 600);
			Assert.True(run.Until("SC_GameSelect"));
			Assert.Equal(before + 1, run.Output.ToString().Split("userscore.php").Length);
		}
	}
}
