using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Game select: the single and net tabs, the level choice, the ready popup, items, the character and starting a game.</summary>
public class GameSelectTests
{
	// Points on a 960x640 screen, from Script_GameSelect's OnGUI rects (the tab pages sit in a group at 91,79).
	const float SingleTabX = 50, SingleTabY = 150, NetTabX = 50, NetTabY = 400;
	const float ReadyX = 770, ReadyY = 510, StartX = 883, StartY = 568;

	/// <summary>From the start through the main menu's Game button into game select, on the given tab;
	/// the level mission popup that opens on entry is closed.</summary>
	internal static void Open(Run run, bool net = false)
	{
		run.LogIn();
		run.Click(800, 450);
		Assert.True(run.Until("SC_GameSelect"), "the Game button did not reach game select");
		run.Frames(5);
		if (run.Screen().Contains("Special Mission"))
			run.Click(780, 160);
		// The tab is kept in a static field across scene loads, so each test picks its own.
		if (net) run.Click(NetTabX, NetTabY);
		else run.Click(SingleTabX, SingleTabY);
		run.Frames(2);
	}

	// Taps a level arrow (x 200 down, 850 up); the big star then shows the star count less one.
	static void Step(Run run, float x, string stars)
	{
		run.Click(x, 290);
		run.Frames(1);
		Assert.Contains("[Common/num_innerstar]" + stars, run.Screen());
	}

	static int Count(string screen, string text)
	{
		return Regex.Matches(screen, Regex.Escape(text)).Count;
	}

	[Fact]
	public void ReadyPopupStartsASingleGameOnTheServerAndLoadsItsPlayScene()
	{
		using (Run run = Run.Veteran())
		{
			Open(run);
			run.Click(ReadyX, ReadyY);
			run.Frames(30);
			string ready = run.Screen();
			Assert.Contains("[Gamemenu/GameReadyBg]", ready);
			Assert.Contains("Button (813,498,141,141) Start", ready);
			Assert.Equal(41, gameManager.instance.GetStatusScene());

			run.Click(StartX, StartY);
			Assert.True(run.Until("SC_Play_Single24"));
			Assert.Contains("GET /google/singlestart.php?AppCenterID=T-100001", run.Output.ToString());
			Assert.Equal(4, run.Player.Apples);
			Assert.Equal(6, gameManager.instance._GameLevel);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void LevelArrowsSkipLevelsNotYetOpenAndTheLevelPicksThePlayScene()
	{
		using (Run run = Run.Veteran())
		{
			Open(run);
			Assert.Contains("[Common/num_innerstar]#0", run.Screen());
			// Three stars open above level 16: up from one gives two, up from two gives four at level 10, and down gives two again.
			Step(run, 850, "#1");
			Step(run, 850, "#3");
			Step(run, 200, "#1");
			// Down from one star rounds past eight, seven and six (above 41, 31, 16) to five; up from five back to one.
			Step(run, 200, "#0");
			Step(run, 200, "#4");
			Step(run, 850, "#0");

			run.Click(ReadyX, ReadyY);
			run.Frames(30);
			run.Click(StartX, StartY);
			Assert.True(run.Until("SC_Play_Single24"));
			Assert.Equal(6, gameManager.instance._GameLevel);
		}
	}

	[Fact]
	public void BelowLevelThreeTheBigButtonStartsAtOnceWithoutTheReadyPopup()
	{
		using (Run run = Run.Veteran(2))
		{
			Open(run);
			run.Click(ReadyX, ReadyY);
			run.Frames(5);
			Assert.DoesNotContain("[Gamemenu/GameReadyBg]", run.Screen());
			Assert.True(run.Until("SC_Play_Single24"));
			Assert.Contains("singlestart.php", run.Output.ToString());
		}
	}

	[Fact]
	public void NetGameNeedsARewardChoiceThenStartsOneVsOne()
	{
		using (Run run = Run.Veteran())
		{
			Open(run, true);
			PlayerPrefs.SetInt("TypeAwardNet", 0);
			string screen = run.Screen();
			Assert.Contains("[Gamemenu/Net_RankBg]", screen);
			// No reward chosen yet: the ready button is only a box.
			Assert.Contains("Box (648,450,247,124) Ready", screen);

			run.Click(700, 330);
			run.Frames(2);
			run.Click(ReadyX, ReadyY);
			run.Frames(30);
			Assert.Contains("[Gamemenu/GameReadyMulBg]", run.Screen());
			run.Click(StartX, StartY);
			Assert.True(run.Until("SC_Game_Net_WaitingRoom"));
			Assert.Contains("GET /google/1vs1start.php?AppCenterID=T-100001&GoogleID=g-100001&Lang=1&Currency=Coin", run.Output.ToString());
			Assert.Equal(2, PlayerPrefs.GetInt("TypeAwardNet"));
		}
	}

	[Fact]
	public void AboveLevel101OneVsThreeCanBeChosenAndStartsItsOwnWait()
	{
		using (Run run = Run.Veteran(102))
		{
			Open(run, true);
			// 1 vs 1 has not been played: 1 vs 3 is the choice at hand; a tap on 1 vs 1 picks it instead.
			Assert.Contains("Toggle[x] (337,166,177,203)", run.Screen());
			run.Click(225, 268);
			run.Frames(1);
			Assert.Contains("Toggle[x] (137,166,177,203)", run.Screen());
			run.Click(425, 268);
			run.Frames(1);
			Assert.Contains("Toggle[x] (337,166,177,203)", run.Screen());

			run.Click(850, 330);
			run.Frames(2);
			run.Click(ReadyX, ReadyY);
			run.Frames(30);
			run.Click(StartX, StartY);
			Assert.True(run.Until("SC_Game_Net_WaitingRoom"));
			string log = run.Output.ToString();
			Assert.Contains("GET /google/1vs3start.php?AppCenterID=T-100001&GoogleID=g-100001&Lang=1&Currency=Apple", log);
			Assert.DoesNotContain("1vs1start.php", log);
		}
	}

	[Fact]
	public void LockedChoicesShowWhenTheyOpenAndChangeNothing()
	{
		using (Run run = Run.Veteran(1))
		{
			Open(run, true);
			// Level 1: the 1 vs 1 toggle snaps back and tells the level it opens at.
			run.Click(225, 268);
			run.Frames(2);
			string screen = run.Screen();
			Assert.Contains("Toggle[ ] (137,166,177,203)", screen);
			Assert.Contains(string.Format(OpensAtLevel, 2), screen);
		}
		using (Run run = Run.Veteran(10))
		{
			Open(run, true);
			// 1 vs 3 is not open below level 102: a "coming soon" message, and 1 vs 1 stays chosen.
			run.Click(425, 268);
			run.Frames(2);
			string screen = run.Screen();
			Assert.Contains("Toggle[x] (137,166,177,203)", screen);
			Assert.Contains(ComingSoon, screen);
		}
	}

	[Fact]
	public void BackReturnsToTheMainMenuAndTheReadyPopupsCloseStaysInGameSelect()
	{
		using (Run run = Run.Veteran())
		{
			Open(run);
			run.Click(ReadyX, ReadyY);
			run.Frames(30);
			run.Click(865, 117);
			run.Frames(2);
			Assert.DoesNotContain("[Gamemenu/GameReadyBg]", run.Screen());
			Assert.Equal(7, gameManager.instance.GetStatusScene());

			run.Click(927, 600);
			Assert.True(run.Until("SC_MainMenu"));
			Assert.DoesNotContain("singlestart.php", run.Output.ToString());
		}
	}

	[Fact]
	public void TheCharacterShowsItsLevelAndItsHPFromTheCharactersText()
	{
		Run run = Run.Veteran();
		run.Player.Characters[0].Level = 11;
		run.Player.Characters[0].CurrentHP = 3;
		using (run)
		{
			Open(run);
			string screen = run.Screen();
			// Characters_en level 11 of character 1: full HP 7 (the server says 5), 3 of them left.
			Assert.Equal(7, Count(screen, "[Character/char_hppoint]#0"));
			Assert.Equal(3, Count(screen, "[Character/char_hppoint]#1"));
			Assert.Equal(2, Count(screen, "[Common/number_charlv]#1"));
			Assert.Contains("[Character/char_orange]#0,2", screen);
			Assert.Equal(4, gameManager.instance._MyCurrentChar._combotime);
		}
	}

	[Fact]
	public void TooFewApplesShowTheLackApplePopupAndNoGameStarts()
	{
		Run run = Run.Veteran();
		run.Player.Apples = 0;
		using (run)
		{
			Open(run);
			run.Click(ReadyX, ReadyY);
			run.Frames(3);
			string screen = run.Screen();
			Assert.Contains("Not Enough Apples", screen);
			Assert.DoesNotContain("[Gamemenu/GameReadyBg]", screen);
			Assert.DoesNotContain("singlestart.php", run.Output.ToString());
		}
	}

	[Fact]
	public void TheReadyPopupShowsTheEquippedItemAndLocksSlotsByLevel()
	{
		Run run = Run.Veteran(3);
		run.Player.Items["Item_2"] = 2;
		run.Player.Slots[0] = "Item_2";
		using (run)
		{
			Open(run);
			run.Click(ReadyX, ReadyY);
			run.Frames(30);
			string screen = run.Screen();
			// Level 3 opens the first slot only: the item from the server with its count and its ItemDescriptXML text.
			Assert.Contains("Label (184,282,155,35) Color Drop", screen);
			Assert.Contains("[Common/number_apple]#2", screen);
			Assert.Equal(2, Count(screen, "[Items/item_lock]"));
			// The second slot tells the level it opens at.
			run.Click(495, 200);
			run.Frames(2);
			Assert.Contains(string.Format(OpensAtLevel, 6), run.Screen());
			// An open slot goes to the shop; the shop's back button brings the ready popup back.
			run.Click(324, 200);
			Assert.True(run.Until("SC_Shop"));
			run.Frames(5);
			run.Click(927, 600);
			Assert.True(run.Until("SC_GameSelect"));
			run.Frames(30);
			Assert.Contains("[Gamemenu/GameReadyBg]", run.Screen());
		}
	}

	[Fact]
	public void ATicketLuckyMixShowsThePrizeAndTheTicketSpent()
	{
		using (Run run = Run.Veteran())
		{
			Open(run);
			run.Click(80, 30);
			run.Frames(2);
			run.Click(720, 340);
			run.Frames(300);
			Assert.Contains("GET /google/lucky.php?AppCenterID=T-100001&GoogleID=g-100001&Currency=Ticket", run.Output.ToString());
			Assert.Equal(0, run.Player.Tickets);
			Assert.Equal(0, gameManager.instance._MyDayTicketCnt);
			Assert.Contains("Label (415,318,210,40) 0", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ACharacterOutOfHPGetsAnHPItemThroughItemUse()
	{
		Run run = Run.Veteran();
		run.Player.Characters[0].CurrentHP = 0;
		run.Player.Items["Item_9"] = 2;
		using (run)
		{
			Open(run);
			Assert.Contains("[Character/char_HPplusBtn_warning]", run.Screen());
			run.Click(190, 500);
			run.Frames(2);
			Assert.Contains("Restore HP", run.Screen());
			run.Click(385, 330);
			run.Frames(1);
			run.Click(478, 429);
			run.Frames(10);
			Assert.Contains("GET /google/itemuse.php?AppCenterID=T-100001&GoogleID=g-100001&CharNum=1&ItemID=Item_9", run.Output.ToString());
			string screen = run.Screen();
			Assert.DoesNotContain("Restore HP", screen);
			Assert.Equal(1, Count(screen, "[Character/char_hppoint]#1"));
			Assert.Equal(1, run.Player.ItemCount("Item_9"));
			Assert.Equal(1, run.Player.Characters[0].CurrentHP);
		}
	}

	[Fact]
	public void HPItemsAreRefusedWhenTheyCannotHelp()
	{
		Run run = Run.Veteran();
		run.Player.Items["Item_9"] = 2;
		using (run)
		{
			Open(run);
			// Full HP: the first item is refused on the client.
			run.Click(190, 500);
			run.Frames(2);
			run.Click(385, 330);
			run.Frames(1);
			run.Click(478, 429);
			run.Frames(3);
			Assert.Contains("HP is already full.", run.Screen());
			Assert.DoesNotContain("itemuse.php", run.Output.ToString());
		}
		Run none = Run.Veteran();
		none.Player.CurrentCharacter = string.Empty;
		using (none)
		{
			Open(none);
			// No character in use: the HP button asks for one.
			none.Click(190, 500);
			none.Frames(2);
			Assert.Contains("Equip a character first.", none.Screen());
		}
	}

	[Fact]
	public void TheOpenLevelMissionPopsUpOnEntryWithTheServersMission()
	{
		Run run = Run.Veteran(1);
		using (run)
		{
			run.LogIn();
			run.Click(800, 450);
			Assert.True(run.Until("SC_GameSelect"));
			run.Frames(5);
			string screen = run.Screen();
			Assert.Contains("GET /google/lvmission.php?", run.Output.ToString());
			Assert.Contains("Special Mission", screen);
			Assert.Contains("Reach level 2", screen);
			Assert.Contains("X 3", screen);
			run.Click(780, 160);
			run.Frames(2);
			Assert.DoesNotContain("Special Mission", run.Screen());
		}
	}

	[Fact]
	public void TheNetTabsRankButtonShowsTheWorldRanking()
	{
		using (Run run = Run.Veteran())
		{
			Open(run, true);
			run.Click(300, 120);
			run.Frames(10);
			string screen = run.Screen();
			Assert.Contains("globalranking.php", run.Output.ToString());
			Assert.Contains("[Gamemenu/Rankingboard]", screen);
			Assert.Contains("Tester", screen);
		}
	}

	[Fact]
	public void AGameTipForThePlayersLevelShowsWhileTheGameLoads()
	{
		using (Run run = Run.Veteran(7))
		{
			Open(run);
			run.Click(ReadyX, ReadyY);
			run.Frames(30);
			run.Click(StartX, StartY);
			string tip = null;
			for (int i = 0; i < 200 && tip == null; i++)
			{
				run.Frames(1);
				string screen = run.Screen();
				if (screen.Contains("Loading ...")) tip = screen;
			}
			Assert.NotNull(tip);
			// TipGameXML_en: level 7 is in 1:99, 1:10 and 6:30, not in 9:99 nor 2:5:23:99.
			Assert.Matches("Label \\([^)]*\\) (Tip|Guests|Bombs)\n", tip);
			Assert.DoesNotMatch("Label \\([^)]*\\) (Fever|Characters)\n", tip);
		}
	}

	// ---- after a single game ----

	/// <summary>A whole game on three pans from the start (the arrows step from game level 6), then the result page's Next back to game select.</summary>
	static int PlayAGame(Run run, float arrow, int clicks)
	{
		SinglePlayTests.StartLevel(run, "SC_Play_Single", arrow, clicks);
		SinglePlayTests.Play(run, SinglePlayTests.Lanes3);
		SinglePlayTests.Next(run);
		return SinglePlayTests.Field(SinglePlayTests.Request(run, "singleend.php"), "GameScore");
	}

	[Fact]
	public void AfterAGameTheExpPopupShowsTheExpGainedAndTheLevelUpWithItsGoal()
	{
		Run run = Run.Veteran(9);
		run.Player.Exp = 990;
		using (run)
		{
			int score = PlayAGame(run, SinglePlayTests.Up, 1);
			run.Frames(90);
			string screen = run.Screen();
			// The server gives 10 + score / 100: past 1000, level 10, whose goal is in NextGoalXML_en.
			Assert.Contains("Box (494,266,100,25) + " + (10 + score / 100), screen);
			Assert.Contains("[Gamemenu/LevelStatus_Up]", screen);
			Assert.Equal("10", SinglePlayTests.Strip("Common/number_level"));
			Assert.Contains("Label (428,402,225,35) Daily Check-in", screen);
			Assert.Equal(10, run.Player.Level);
			Assert.Contains("achievementsUnlock(ACHIEVEMENT_ID_LV10)", run.Host.Java.Calls);
			Assert.Empty(run.Errors);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OnceTheExpPopupIsClosedTheBackKeyLeadsToTheMainMenu(bool newRecord)
	{
		Run run = Run.Veteran();
		// A best that the game cannot beat: no new record, so the popup's close leaves at once.
		if (!newRecord) run.Player.LevelScores[0] = 1000000;
		using (run)
		{
			PlayAGame(run, SinglePlayTests.Up, 1);
			run.Frames(90);
			run.Click(639, 494);
			run.Frames(2);
			if (newRecord)
			{
				// The new record's OK, then its effect.
				run.Click(490, 445);
				run.Frames(300);
			}
			run.Host.Execute("back");
			Assert.True(run.Until("SC_MainMenu"));
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void AfterAGameTheScoreBoardShowsTheLevelsBestAndTotalOnItsRowAndNextGoalsTheComingOnes()
	{
		using (Run run = Run.Veteran())
		{
			// Level 3 is the server's GameMode 5: the board's fifth row.
			int score = PlayAGame(run, SinglePlayTests.Up, 3);
			run.Frames(90);
			Assert.DoesNotContain("[Gamemenu/LevelStatus_Up]", run.Screen());
			// The popup's close, then the new record's OK.
			run.Click(639, 494);
			run.Frames(2);
			run.Click(490, 445);
			run.Frames(300);

			Assert.Contains("Button (190,100,222,48) Scores", run.Screen());
			run.Click(190, 100);
			run.Frames(2);
			Assert.Contains("[Gamemenu/TotalScoreBg]", run.Screen());
			List<int> rows = run.Numbers("Common/number_resultscore");
			// Row 0 sums the rows; each row is this week's best, then the all-time total.
			Assert.Equal(new List<int> { score, score, 0, 0, 0, 0, 0, 0, 0, 0, score, score, 0, 0, 0, 0, 0, 0 }, rows);
			run.Click(805, 38);
			run.Frames(2);
			Assert.DoesNotContain("[Gamemenu/TotalScoreBg]", run.Screen());

			run.Click(808, 97);
			run.Frames(2);
			string screen = run.Screen();
			// Level 10: the goals of levels 9 and 10 are unlocked, 13's is coming.
			Assert.Contains("Label (345,122,250,55) Fever", screen);
			Assert.Contains("Label (345,292,250,55) Daily Check-in", screen);
			Assert.Contains("Label (280,394,180,30) Coming Up", screen);
			Assert.Contains("Label (345,462,250,55) Gift Bomb", screen);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void AGameThatCompletesTheLevelMissionLeavesGameSelectsShopButtonWorking()
	{
		Run run = Run.Veteran(1);
		run.Player.Exp = 990;
		using (run)
		{
			// Level 1's game is the first selection's four pans; its end reaches level 2, the mission's goal.
			SinglePlayTests.StartLevel(run, "SC_Play_Single24");
			SinglePlayTests.Play(run, SinglePlayTests.Lanes4);
			SinglePlayTests.Next(run);
			run.Frames(90);
			// The exp popup's close, the new record's OK, level 2's new-feature pages, then the shop button.
			run.Click(639, 494);
			run.Frames(2);
			run.Click(490, 445);
			run.Frames(300);
			Assert.Contains("More guests visit your stand.", run.Screen());
			for (int i = 0; i < 5 && run.Screen().Contains("[TutorStep/newfeature00]"); i++)
			{
				run.Click(920, 580);
				run.Frames(60);
			}
			run.Click(906, 183);
			Assert.True(run.Until("SC_Shop"));
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ClosingLevel2sSecondFeaturePagePlaysTheLevelOpeningBurstOnce()
	{
		Run run = Run.Veteran(1);
		run.Player.Exp = 990;
		using (run)
		{
			SinglePlayTests.StartLevel(run, "SC_Play_Single24");
			SinglePlayTests.Play(run, SinglePlayTests.Lanes4);
			SinglePlayTests.Next(run);
			run.Frames(90);
			run.Click(639, 494);
			run.Frames(2);
			run.Click(490, 445);
			run.Frames(300);
			run.Click(920, 580);
			run.Frames(5);
			Assert.Contains("[TutorStep/newfeature02]", run.Screen());
			run.Click(920, 580);
			run.Frames(5);
			Assert.Contains("Texture (120,243,160,160) [FruitEff/Cml_star_Lv2_1]", run.Screen());
			run.Frames(60);
			Assert.DoesNotContain("FruitEff/Cml_star_Lv2_", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	// PopXML_en / Message_en texts the scene shows.
	const string OpensAtLevel = "Unlocks at level {0}.";
	const string ComingSoon = "Not available yet.";
}
