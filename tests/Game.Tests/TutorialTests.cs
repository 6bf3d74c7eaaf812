using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The tutorials: a new player's first run (main menu, game select, SC_TutorPlay, the first
/// game, the end movie), the guest tutorial SC_TutorPlayB, an in-game tutorial stop, the shop's
/// character tutorial and a new-feature page from the next-level goals.</summary>
public class TutorialTests
{
	// The tutorial scripts' rects on a 960x640 screen: the touch button is 264 wide around the point
	// the finger points at, the Next button 105x61 in the message box, TutorStop's OK 148x60.
	static Rect Drawn(string kind, float width, float height)
	{
		Rect found = new Rect(-1, -1, 0, 0);
		foreach (DrawnControl c in GUI.LastFrame)
			if (c.Kind == kind && c.Rect.width == width && c.Rect.height == height) found = c.Rect;
		Assert.True(found.width > 0, "no " + kind + " " + width + "x" + height + " on screen");
		return found;
	}

	static void Click(Run run, Rect r, int frames)
	{
		run.Click(r.x + r.width / 2, r.y + r.height / 2);
		run.Frames(frames);
	}

	/// <summary>Taps where the finger points: the centre of the touch button, where the finger's
	/// picture starts.</summary>
	static void Touch(Run run, int frames = 3) { Click(run, Drawn("Button", 264, 264), frames); }

	static void Next(Run run, int frames = 3) { Click(run, Drawn("Button", 105, 61), frames); }

	static string Fte(Run run)
	{
		string steps = "";
		foreach (string line in run.Output.ToString().Split('\n'))
			if (line.Contains("fte_date.php")) steps += line.Substring(line.IndexOf("Step=") + 5).Trim() + " ";
		return steps.Trim();
	}

	static void ToGameSelect(Run run)
	{
		run.LogIn();
		run.Click(800, 450);
		Assert.True(run.Until("SC_GameSelect"));
		run.Frames(60);
	}

	// ---- the first run ----

	[Fact]
	public void FirstRunLeadsThroughTheTutorialPlayTheFirstGameAndTheEndMovieAndASecondStartSkipsThem()
	{
		Run first = new Run();
		using (first)
		{
			first.LogIn();
			first.Frames(40);
			Assert.Contains("Welcome to the juice stand", first.Screen());
			Touch(first);
			Assert.True(first.Until("SC_GameSelect"));
			first.Frames(30);
			Assert.Contains("Tap the highlighted level", first.Screen());
			Touch(first);
			Assert.True(first.Until("SC_TutorPlay"));

			// The preview plays the match by itself; then two messages and four taps where the finger points.
			first.Frames(300);
			Next(first);
			Next(first);
			for (int i = 0; i < 4; i++) Touch(first);
			first.Frames(100);
			Next(first);
			Next(first);
			Assert.True(first.Until("SC_Play_Single24"));
			Assert.Equal(6, gameManager.instance._GameLevel);
			Assert.Equal(30, PlayerPrefs.GetInt("TutorStep"));

			// The first game runs out; its result page's Next goes to the end movie, which ends in game select.
			for (int i = 0; i < 4000 && GameObject.Find("ResultPage_Sgl(Clone)") == null; i++) first.Frames(1);
			first.Frames(200);
			first.Click(813, 565);
			Assert.True(first.Until("SC_TutorEnd"));
			Assert.True(first.Until("SC_GameSelect", 3000));
			Assert.Equal("10 20 30 31 32 33 34 35 36 37 40 50 60", Fte(first));
			Assert.Equal(32, PlayerPrefs.GetInt("TutorStep"));
			Assert.Empty(first.Errors);
			first.KeepPrefs = true;
		}
		using (Run second = new Run(first))
		{
			ToGameSelect(second);
			Assert.DoesNotContain("[txTouchFinger", second.Screen());
			Assert.DoesNotContain("fte_date.php", second.Output.ToString());
			Assert.Empty(second.Errors);
		}
	}

	// ---- the guest tutorial ----

	/// <summary>The guests served so far (Script_Guest.CheckJuiceColorForTutorial puts them in state 10).</summary>
	static int Served()
	{
		int n = 0;
		foreach (GameObject go in Engine.AllObjects)
			if (go.GetComponent<Script_Guest>() != null && go.GetComponent<Script_Guest>().iStatus == 10) n++;
		return n;
	}

	[Fact]
	public void GuestTutorialServesTwoGuestsAndStartsLevelThree()
	{
		using (Run run = new Run(null, "PolicyOK", 1, "TutorStep", 90, "stopTutorStep", 10))
		{
			run.Player.Level = 8;
			ToGameSelect(run);
			Assert.Contains("Some guests order more than one juice.", run.Screen());
			Next(run, 30);
			Next(run, 30);
			Touch(run, 30);
			Touch(run);
			Assert.True(run.Until("SC_TutorPlayB"));
			Assert.Equal(100, PlayerPrefs.GetInt("TutorStep"));
			run.Frames(60);

			// Two messages, the four taps of the match, then the juice of guest one and guest two.
			Next(run);
			Next(run);
			for (int i = 0; i < 4; i++) Touch(run);
			run.Frames(150);
			Next(run);
			Touch(run);
			Touch(run);
			Assert.Equal(1, Served());
			run.Frames(150);
			Touch(run);
			Touch(run);
			Assert.Equal(2, Served());
			Next(run);
			Next(run);
			Touch(run);
			Next(run);
			Assert.True(run.Until("SC_Play_Single"));
			Assert.Equal(3, gameManager.instance._GameLevel);
			Assert.Equal(110, gameManager.instance._nowTutorStep);
			Assert.Empty(run.Errors);
		}
	}

	// ---- an in-game tutorial stop ----

	[Fact]
	public void GiftTutorialStopPausesTheGameAtTheFirstGiftBoxAndItsButtonResumesIt()
	{
		using (Run run = new Run(null, "PolicyOK", 1, "TutorStep", 920, "stopTutorStep", 50))
		{
			run.Player.Level = 6;
			ToGameSelect(run);
			run.Click(783, 160);
			run.Frames(30);
			run.Click(SinglePlayTests.Up, 292);
			run.Frames(2);
			run.Click(771, 512);
			run.Frames(30);
			run.Click(883, 568);
			Assert.True(run.Until("SC_Play_Single", 600));
			run.Frames(220);
			// At player level 6 the first gift box comes 30 seconds into the game.
			for (int i = 0; i < 1500 && !run.Screen().Contains("You got a gift bomb!"); i++) run.Frames(1);
			Assert.Contains("You got a gift bomb!", run.Screen());
			List<int> clock = run.Numbers("Common/number_timeattack");
			run.Frames(90);
			Assert.Equal(clock, run.Numbers("Common/number_timeattack"));
			Assert.Equal(50, gameManager.instance._stopTutorStep);

			Click(run, Drawn("Button", 148, 60), 90);
			Assert.DoesNotContain("You got a gift bomb!", run.Screen());
			Assert.NotEqual(clock, run.Numbers("Common/number_timeattack"));
			Assert.Equal(61, gameManager.instance._stopTutorStep);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void LevelTwoPlayersFirstComboStopsTheGameAndItsOkResumesIt()
	{
		using (Run run = new Run(null, "PolicyOK", 1, "TutorStep", 32, "stopTutorStep", 0))
		{
			run.Player.Level = 2;
			ToGameSelect(run);
			run.Click(783, 160);
			run.Frames(30);
			// Below level 3 the big button starts the selected level at once: four pans, as the tutorial played.
			run.Click(771, 512);
			Assert.True(run.Until("SC_Play_Single24", 600));
			run.Frames(220);
			SinglePlayTests.Play(run, SinglePlayTests.Lanes4, () => gameManager.instance._nowTutorIng);
			Assert.Contains("Match fruits one after another to make a combo!", run.Screen());
			List<int> clock = run.Numbers("Common/number_timeattack");
			run.Frames(90);
			Assert.Equal(clock, run.Numbers("Common/number_timeattack"));

			Click(run, Drawn("Button", 148, 60), 45);
			Assert.NotEqual(clock, run.Numbers("Common/number_timeattack"));
			Assert.Equal(1, gameManager.instance._stopTutorStep);
			Assert.Empty(run.Errors);
		}
	}

	// ---- the shop's character tutorial, a new-feature page from the next-level goals ----

	[Fact]
	public void CharacterTutorialAtStep900LeadsFromGameSelectThroughTheShopAndEquipsTheCharacter()
	{
		using (Run run = new Run(null, "PolicyOK", 1, "TutorStep", 900, "stopTutorStep", 50))
		{
			run.Player.Level = 4;
			ToGameSelect(run);
			Assert.Contains("Your character helps you in every game.", run.Screen());
			Touch(run);
			Assert.True(run.Until("SC_Shop"));
			run.Frames(30);
			Assert.Contains("Each character has its own skills.", run.Screen());
			// Next shows the characters one by one, then their levels rising; then the finger.
			Next(run, 100);
			Assert.Contains("Characters grow stronger as they level up.", run.Screen());
			Next(run, 200);
			Next(run, 30);
			Next(run, 30);
			Touch(run, 30);
			Assert.Equal(920, PlayerPrefs.GetInt("TutorStep"));
			Assert.True(gameManager.instance._bViewSelectCharacter);
			Assert.False(gameManager.instance._nowTutorIng);
			Assert.Contains("GET /google/charonoff.php", run.Output.ToString());
			Assert.DoesNotContain("[txTouchFinger", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void NextLevelGoalsHelpOpensTheFeaturePageAndClosingItReturnsToTheGoals()
	{
		using (Run run = Run.Veteran(3))
		{
			ToGameSelect(run);
			run.Click(783, 160);
			run.Frames(30);
			run.Click(848, 124);
			run.Frames(30);
			// Row 2 of the goals (level 3, "Items") has its help button at 495,145 on screen.
			Assert.Contains("Button (495,145,79,65)", run.Screen());
			run.Click(534, 177);
			run.Frames(5);
			string page = run.Screen();
			Assert.Contains("[TutorStep/newfeature03]", page);
			Assert.Contains("Items are now in the shop.", page);
			Click(run, Drawn("Button", 64, 64), 5);
			Assert.DoesNotContain("[TutorStep/newfeature03]", run.Screen());
			Assert.Contains("Coming Up", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	// ---- tutorial rules ----

	[Fact]
	public void LevelUpToFourChainsTheFeaturePagesFriendsApplesAndRankingIntoTheCharacterTutorial()
	{
		// Level 3's in-game stops (the bomb, the colour drop) are done: the four-pan game runs to its end.
		using (Run run = new Run(null, "PolicyOK", 1, "TutorStep", 32, "stopTutorStep", 40))
		{
			run.Player.Level = 3;
			run.Player.Exp = 995;
			ToGameSelect(run);
			run.Click(783, 160);
			run.Frames(30);
			run.Click(771, 512);
			run.Frames(30);
			run.Click(883, 568);
			Assert.True(run.Until("SC_Play_Single24", 600));
			for (int i = 0; i < 4000 && GameObject.Find("ResultPage_Sgl(Clone)") == null; i++) run.Frames(1);
			run.Frames(200);
			run.Click(813, 565);
			Assert.True(run.Until("SC_GameSelect"));
			run.Frames(120);
			// The experience popup's close (639,494) hands level 4's step 1004 to TutorialB.
			run.Click(670, 526);
			run.Frames(60);
			Assert.Contains("See how your friends are doing.", run.Screen());
			Click(run, Drawn("Button", 64, 64), 60);
			Assert.Contains("Send apples to friends every day.", run.Screen());
			Click(run, Drawn("Button", 64, 64), 60);
			Assert.Contains("Beat your friends' scores!", run.Screen());
			Click(run, Drawn("Button", 64, 64), 60);
			Assert.Contains("Your character helps you in every game.", run.Screen());
			Touch(run);
			Assert.True(run.Until("SC_Shop"));
			Assert.Equal(900, gameManager.instance._nowTutorStep);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ReinstalledPlayerAboveLevelOneSkipsTheStartTutorialAndItIsSavedAsDone()
	{
		using (Run run = new Run(null, "PolicyOK", 1))
		{
			run.Player.Level = 5;
			run.LogIn();
			run.Frames(40);
			Assert.DoesNotContain("Welcome to the juice stand", run.Screen());
			Assert.Equal(32, PlayerPrefs.GetInt("TutorStep"));
			Assert.DoesNotContain("fte_date.php", run.Output.ToString());
			Assert.Empty(run.Errors);
		}
	}
}
