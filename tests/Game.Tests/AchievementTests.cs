using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The main menu's Achievement button: the mission list, taking a finished mission's reward, and a
/// mission that a game finished.</summary>
public class AchievementTests
{
	// SC_Achievement on a 960x640 screen: the list's rows (485x90 from y 113), the detail panel's Claim
	// button, the reward popup's OK and close buttons.
	static float RowY(int row) { return 113 + 45 + 90 * row; }
	const float RowX = 280;
	const float ClaimX = 753, ClaimY = 536;
	const float OkX = 486, OkY = 478;

	static Run AtAchievements(Action<PlayerState> before)
	{
		Run run = Run.Veteran();
		before(run.Player);
		run.LogIn();
		// The main menu's Achievement button.
		run.Click(890, 105);
		Assert.True(run.Until("SC_Achievement"), "the Achievement button did not open the missions");
		run.Frames(2);
		return run;
	}

	// The main menu's new badge on the Achievement button, which squashes and settles at (832,67).
	const string Badge = @"Box \(8[23][0-9],6[3-7],";

	static void Done(PlayerState p, int index, int status) { p.Missions[index].Status = status; }

	// A tap, and the frame that draws what it changed.
	static void Tap(Run run, float x, float y)
	{
		run.Click(x, y);
		run.Frames(1);
	}

	[Fact]
	public void MissionListShowsEachMissionItsRewardAndWhetherItIsDone()
	{
		using (Run run = AtAchievements(p => { Done(p, 0, 1); Done(p, 2, 2); }))
		{
			Assert.Contains("GET /google/normalmission.php?AppCenterID=T-100001", run.Output.ToString());
			string screen = run.Screen();
			// Finished ones first, then open ones, then those whose reward was taken.
			Assert.Contains("Toggle[ ] (43,113,485,90) First game", screen);
			Assert.Contains("Toggle[ ] (43,203,485,90) Fruit lover", screen);
			Assert.Contains("Toggle[ ] (43,293,485,90) First win", screen);
			Assert.Contains("Label (238,544,92,36) 2 / 3", screen);

			// A finished mission: its description, reward and the Claim button.
			Tap(run, RowX, RowY(0));
			screen = run.Screen();
			Assert.Contains("Toggle[x] (43,113,485,90) First game", screen);
			Assert.Contains("Label (606,136,300,45) First game", screen);
			Assert.Contains("Label (606,193,300,120) Play a single game", screen);
			Assert.Contains("Texture (773,410,60,60) [Items/Items]#1,2", screen);
			Assert.Contains("Label (833,420,100,50) 100", screen);
			Assert.Contains("Button (679,506,148,61) Claim", screen);

			// An open one offers nothing to take.
			Tap(run, RowX, RowY(1));
			screen = run.Screen();
			Assert.Contains("Label (606,193,300,120) Score 1000 points in one game", screen);
			Assert.DoesNotContain("Claim", screen);
			Assert.DoesNotContain("Box (818,123,85,45)", screen);

			// A taken one shows the taken mark.
			Tap(run, RowX, RowY(2));
			screen = run.Screen();
			Assert.Contains("Label (606,193,300,120) Win a net game", screen);
			Assert.Contains("Box (818,123,85,45)", screen);
			Assert.DoesNotContain("Claim", screen);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void DraggingTheRowsScrollsTheListNoFurtherThanItsEnd()
	{
		using (Run run = AtAchievements(p =>
		{
			p.Missions.Add(new MissionState("Combo 30", "Make a 30 combo", "Coin", 300, "Combo", 30));
			p.Missions.Add(new MissionState("Ten games", "Play 10 games", "Apple", 3, "Games", 10));
			p.Missions.Add(new MissionState("Five wins", "Win 5 net games", "Item_1", 2, "Wins", 5));
		}))
		{
			// Six rows of 90 in a window of 414: the list scrolls by 126 at most.
			Assert.Contains("Toggle[ ] (43,563,485,90) Five wins", run.Screen());
			run.Host.Drag(RowX, 450, RowX, 350, 5);
			string screen = run.Screen();
			Assert.Contains("Toggle[ ] (43,13,485,90) First game", screen);
			Assert.Contains("Toggle[ ] (43,463,485,90) Five wins", screen);
			// A drag is no tap: nothing was chosen.
			Assert.DoesNotContain("Toggle[x]", screen);

			run.Host.Drag(RowX, 450, RowX, 250, 5);
			Assert.Contains("Toggle[ ] (43,437,485,90) Five wins", run.Screen());
			// The row scrolled into view can be chosen.
			Tap(run, RowX, 480);
			Assert.Contains("Label (606,193,300,120) Win 5 net games", run.Screen());

			run.Host.Drag(RowX, 150, RowX, 500, 5);
			Assert.Contains("Toggle[ ] (43,113,485,90) First game", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void TakingAFinishedMissionsRewardPaysItAndMarksTheRowTaken()
	{
		using (Run run = AtAchievements(p => Done(p, 0, 1)))
		{
			Tap(run, RowX, RowY(0));
			Tap(run, ClaimX, ClaimY);
			string screen = run.Screen();
			Assert.Contains("Reward Received!", screen);
			Assert.Contains("Coin x100", screen);

			run.Click(OkX, OkY);
			run.Frames(60);
			Assert.Contains("GET /google/missionget.php?AppCenterID=T-100001&GoogleID=g-100001&Title=" + Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes("First game"))), run.Output.ToString());
			Assert.Equal(2, run.Player.Missions[0].Status);
			Assert.Equal(1100, run.Player.Coins);
			Assert.Equal(1100, gameManager.instance._MyGoldCnt);
			screen = run.Screen();
			Assert.DoesNotContain("Reward Received!", screen);
			Assert.Contains(1100, run.Numbers("cntNum"));
			// The row moved to the taken ones, at the end.
			Assert.Contains("(43,293,485,90) First game", screen);
			Tap(run, RowX, RowY(2));
			screen = run.Screen();
			Assert.Contains("Box (818,123,85,45)", screen);
			Assert.DoesNotContain("Claim", screen);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ARealGameFinishingMissionsSlidesThemInAfterTheExpPopupAndReportsGoogleAchievements()
	{
		using (Run run = Run.Veteran())
		{
			SinglePlayTests.StartLevel(run, "SC_Play_Single24");
			SinglePlayTests.Play(run, SinglePlayTests.Lanes4);
			SinglePlayTests.Next(run);
			string end = SinglePlayTests.Request(run, "singleend.php");
			// The server finished "First game" and, past 1000 points, "Fruit lover".
			Assert.Equal(1, run.Player.Missions[0].Status);
			Assert.Equal(1, run.Player.Missions[1].Status);
			Assert.DoesNotContain("Mission Complete!", run.Screen());

			// The exp popup's close, the new record's OK: then each mission slides in, in turn.
			run.Click(639, 494);
			run.Frames(2);
			run.Click(490, 445);
			List<string> shown = new List<string>();
			for (int i = 0; i < 600 && shown.Count < 2; i++)
			{
				run.Frames(1);
				Match m = Regex.Match(run.Screen(), @"Label \(266,[-0-9.]+,240,50\) Mission Complete!\nLabel \(287,[-0-9.]+,370,50\) (.*)\n");
				if (m.Success && !shown.Contains(m.Groups[1].Value)) shown.Add(m.Groups[1].Value);
			}
			Assert.Equal(new List<string> { "First game", "Fruit lover" }, shown);

			// The result sent Google its combo achievement and, for the new best total, the increments.
			int combo = SinglePlayTests.Field(end, "Combo");
			int step = 0;
			foreach (int c in new[] { 25, 35, 50, 65, 80, 100, 130 }) if (combo >= c) step = c;
			Assert.True(step > 0, end);
			List<string> calls = run.Host.Java.Calls;
			Assert.Contains("achievementsUnlock(ACHIEVEMENT_ID_COMBO_" + step + ")", calls);
			Assert.Single(calls, c => c.StartsWith("achievementsUnlock(ACHIEVEMENT_ID_COMBO_"));
			Assert.Contains("achievementsIncrement(ACHIEVEMENT_ID_1:1)", calls);
			Assert.Contains("achievementsIncrement(ACHIEVEMENT_ID_3:1)", calls);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void BadgeStaysWhileAFinishedMissionIsUnclaimedAndGoesOnceTaken()
	{
		using (Run run = AtAchievements(p => Done(p, 0, 1)))
		{
			// Closed without taking: the badge stays.
			run.Click(906, 600);
			Assert.True(run.Until("SC_MainMenu"));
			run.Frames(20);
			Assert.Matches(Badge, run.Screen());

			run.Click(890, 105);
			Assert.True(run.Until("SC_Achievement"));
			run.Frames(2);
			Tap(run, RowX, RowY(0));
			Tap(run, ClaimX, ClaimY);
			run.Click(OkX, OkY);
			run.Frames(10);
			run.Click(906, 600);
			Assert.True(run.Until("SC_MainMenu"));
			run.Frames(20);
			Assert.DoesNotMatch(Badge, run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ItemRewardIsPaidByTheServerAndLeavesTheMoneyAlone()
	{
		using (Run run = AtAchievements(p => p.Missions.Add(new MissionState("Combo 30", "Make a 30 combo", "Item_1", 2, "Combo", 30) { Status = 1 })))
		{
			Tap(run, RowX, RowY(0));
			Tap(run, ClaimX, ClaimY);
			Assert.Contains("Label (457,318,200,50)  x2", run.Screen());
			run.Click(OkX, OkY);
			run.Frames(30);
			Assert.Equal(2, run.Player.ItemCount("Item_1"));
			Assert.Equal(2, run.Player.Missions[3].Status);
			Assert.Equal(10, gameManager.instance._MyJewelCnt);
			Assert.Equal(1000, gameManager.instance._MyGoldCnt);
			Assert.Equal(5, gameManager.instance._MyAppleCnt);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ClaimTheServerRefusesShowsTheNetworkErrorAndPaysNothing()
	{
		using (Run run = AtAchievements(p => Done(p, 0, 1)))
		{
			Tap(run, RowX, RowY(0));
			Tap(run, ClaimX, ClaimY);
			// Taken meanwhile on another device.
			run.Player.Missions[0].Status = 2;
			run.Click(OkX, OkY);
			run.Frames(30);
			Assert.Contains("missionget.php", run.Output.ToString());
			Assert.Contains("Network connection failed. Please check your network.", run.Screen());
			Assert.Equal(1000, run.Player.Coins);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void RewardPopupsCloseAndTheBackKeyTakeNothing()
	{
		using (Run run = AtAchievements(p => Done(p, 0, 1)))
		{
			Tap(run, RowX, RowY(0));
			Tap(run, ClaimX, ClaimY);
			Assert.Contains("Reward Received!", run.Screen());
			Tap(run, 762, 115);
			Assert.DoesNotContain("Reward Received!", run.Screen());

			Tap(run, ClaimX, ClaimY);
			Assert.Contains("Reward Received!", run.Screen());
			// The back key closes the popup first, then leaves for the main menu.
			run.Host.Execute("back");
			run.Frames(1);
			Assert.DoesNotContain("Reward Received!", run.Screen());
			Assert.Equal("SC_Achievement", Engine.LoadedScene);
			run.Host.Execute("back");
			Assert.True(run.Until("SC_MainMenu"));
			Assert.DoesNotContain("missionget.php", run.Output.ToString());
			Assert.Equal(1, run.Player.Missions[0].Status);
			Assert.Equal(1000, gameManager.instance._MyGoldCnt);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void NoServerKeepsTheMainMenuWithTheNetworkError()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			run.Server.Dispose();
			run.Click(890, 105);
			run.Frames(60);
			Assert.Equal("SC_Mainmenu", Engine.LoadedScene);
			Assert.Contains("Network connection failed. Please check your network.", run.Screen());
			Assert.Empty(run.Errors);
		}
	}
}
