using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Net play from game select: the waiting room, the match against the stand-in rival, its result and
/// the challenge after it (play again or stop).</summary>
public class NetPlayTests
{
	// Each lane's front at column 5 (Script_PlayBoard.LaneAt: 480 + 39 x), at a height inside the board.
	/// <summary>Moves fruits as a single game does (SinglePlayTests' move choice on the net lanes, three
	/// unless given); the number of moves made.</summary>
	static int PlayMoves(Run run, int moves, float[] lanes = null)
	{
		lanes = lanes ?? SinglePlayTests.Lanes3;
		int made = 0;
		for (int i = 0; i < moves && Engine.LoadedScene.StartsWith("SC_Play_Net"); i++)
		{
			int[] m = SinglePlayTests.NextMove(SinglePlayTests.Board(lanes.Length), -1, i);
			if (m == null) { run.Frames(5); continue; }
			SinglePlayTests.Move(run, lanes, m[0], m[1]);
			made++;
		}
		return made;
	}

	/// <summary>From the start to the net tab of game select with apples as the reward: the main menu's
	/// Game button, the special mission popup closed, the net tab, the apple reward.</summary>
	static void ToNetTab(Run run)
	{
		GameSelectTests.Open(run, true);
		run.Click(850, 335);
		run.Frames(2);
	}

	/// <summary>Ready, then Start in the ready popup: the net game's start request, then the waiting room.</summary>
	static void Start(Run run)
	{
		run.Click(770, 510);
		run.Frames(40);
		run.Click(880, 560);
		Assert.True(run.Until("SC_Game_Net_WaitingRoom"));
	}

	/// <summary>The State 4 requests' own fruit counts, in order.</summary>
	static List<int> SentFruits(Run run)
	{
		return Regex.Matches(run.Output.ToString(), "State=4&RoomNum=\\d+&Fruit=(\\d+)").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList();
	}

	// SC_Challenge: the stop panel's button, the challenge panel's button, the reward window's take
	// button, the result page's next button.
	static void StopPanel(Run run) { run.Click(216, 154); run.Frames(5); }
	static void ChallengePanel(Run run) { run.Click(506, 154); }
	static void TakeReward(Run run) { run.Click(492, 489); run.Frames(5); }
	static void ResultNext(Run run) { run.Click(762, 565); }

	[Fact]
	public void OneVsOneFindsTheRivalPlaysTheMatchAndShowsTheResultInTheChallenge()
	{
		using (Run run = Run.Veteran())
		{
			ToNetTab(run);
			Start(run);
			run.Frames(20);
			Assert.Contains("GET /google/1vs1start.php?", run.Output.ToString());
			Assert.Contains("State=1&MissionMode=1", run.Output.ToString());
			Assert.Contains("Label (726,115,170,28) Rival", run.Screen());

			Assert.True(run.Until("SC_Play_Net", 600));
			run.Frames(300);
			Assert.Contains("State=3&RoomNum=", run.Output.ToString());
			PlayMoves(run, 40);
			run.Frames(40);
			Assert.True(SentFruits(run).Max() > 0);
			// The rival's count from the last State 4 reply, as NetComp shows it (500 points a fruit in level 1).
			Assert.Contains(500 * run.Player.NetGame.RivalFruits, run.Numbers("NetComp/num_pvpscore"));

			Assert.True(run.Until("SC_Challenge", 2400));
			Assert.Contains("State=5&RoomNum=", run.Output.ToString());
			Assert.Contains("State=6&RoomNum=", run.Output.ToString());
			run.Frames(60);
			StopPanel(run);
			TakeReward(run);
			string page = run.Screen();
			Assert.Contains("You win!", page);
			Assert.Contains(" Rival", page);
			Assert.Equal(1, gameManager.instance._MyContinueWin);
			Assert.Contains(run.Player.WorldRank, run.Numbers("Common/number_resultscore"));
			// The rival's total is what the bar drew of its last counts.
			Assert.Contains(500 * run.Player.NetGame.RivalFruits, run.Numbers("Common/number_resultscore"));
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void BackInTheWaitingRoomLeavesTheRoomAndReturnsToGameSelect()
	{
		using (Run run = Run.Veteran())
		{
			ToNetTab(run);
			Start(run);
			run.Frames(10);
			run.Host.Execute("back");
			run.Frames(5);
			Assert.Contains("Leave the match?", run.Screen());
			run.Click(516, 418);
			Assert.True(run.Until("SC_GameSelect"));
			string log = run.Output.ToString();
			Assert.Matches("State=-1&RoomNum=1", log);
			Assert.Contains("GET /google/userscore.php?", log.Substring(log.IndexOf("State=-1")));
			Assert.Equal(-1, run.Player.NetGame.RoomNumber);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void AServerThatStopsAnsweringInTheWaitingRoomEndsInTheFailedConnectionMessage()
	{
		using (Run run = Run.Veteran())
		{
			ToNetTab(run);
			Start(run);
			// The room requests fail from the start: after six tries the wait stops and says so.
			run.Server.Dispose();
			run.Frames(400);
			string screen = run.Screen();
			Assert.Contains("Connection Failed", screen);
			Assert.Contains("Could not connect to the match. Please try again.", screen);
			Assert.Equal("SC_Game_Net_WaitingRoom", Engine.LoadedScene);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void OneVsThreesRetryAfterAFailedConnectionEndsInTheMessageAgain()
	{
		using (Run run = Run.Veteran(102))
		{
			ToNetTab(run);
			Start(run);
			run.Server.Dispose();
			run.Frames(400);
			Assert.Contains("Could not connect to the match. Please try again.", run.Screen());
			// OK retries with a fresh room request; that fails too and says so again.
			run.Click(600, 450);
			run.Frames(5);
			Assert.DoesNotContain("Could not connect to the match. Please try again.", run.Screen());
			run.Frames(400);
			Assert.Contains("Could not connect to the match. Please try again.", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ARivalLostWithTheConnectionIsTakenOffTheWaitingRoomsCount()
	{
		using (Run run = Run.Veteran())
		{
			ToNetTab(run);
			Start(run);
			run.Frames(20);
			Assert.Contains(" Rival", run.Screen());
			Assert.Equal(2, gameManager.instance._CountNetPlayer);
			// The hello polls fail from here: the failed-connection stop takes the rival off again.
			run.Server.Dispose();
			run.Frames(400);
			string screen = run.Screen();
			Assert.Contains("Could not connect to the match. Please try again.", screen);
			Assert.DoesNotContain(" Rival", screen);
			Assert.Equal(1, gameManager.instance._CountNetPlayer);
			Assert.Equal("SC_Game_Net_WaitingRoom", Engine.LoadedScene);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void RivalLeavingMidMatchEndsItAsALossByDisconnection()
	{
		using (Run run = Run.Veteran())
		{
			run.Server.OpponentLeavesAfterSteps = 5;
			ToNetTab(run);
			Start(run);
			Assert.True(run.Until("SC_Play_Net", 600));
			Assert.True(run.Until("SC_Challenge", 2400));
			// The rival's room answered five steps, then nothing: the watchdog's stand-in rival finished the match.
			Assert.Equal(5, run.Player.NetGame.Steps);
			Assert.DoesNotContain("State=5&", run.Output.ToString());
			run.Frames(60);
			StopPanel(run);
			TakeReward(run);
			Assert.Contains("Disconnected: you lose", run.Screen());
			Assert.Equal(0, gameManager.instance._MyContinueWin);
			// The server booked the loss the client showed: Stop pays nothing.
			int apples = run.Player.Apples;
			ResultNext(run);
			Assert.True(run.Until("SC_GameSelect"));
			Assert.Contains("State=8&RoomNum=", run.Output.ToString());
			Assert.Equal(1, run.Player.Losses);
			Assert.Equal(apples, run.Player.Apples);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void TheRivalsPineappleAttackClosesALaneUntilItBursts()
	{
		using (Run run = Run.Veteran())
		{
			ToNetTab(run);
			Start(run);
			Assert.True(run.Until("SC_Play_Net", 600));
			// The rival attacks at its tenth step: the pineapple sits on a lane, then bursts.
			for (int i = 0; i < 900 && GameObject.Find("PineAttack(Clone)") == null; i++) run.Frames(1);
			Assert.NotNull(GameObject.Find("PineAttack(Clone)"));
			for (int i = 0; i < 900 && GameObject.Find("PineAttack(Clone)") != null; i++) run.Frames(1);
			Assert.Null(GameObject.Find("PineAttack(Clone)"));
			Assert.Equal("SC_Play_Net", Engine.LoadedScene);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void OneVsThreeFillsItsThreeSeatsFromTheServer()
	{
		using (Run run = Run.Veteran(102))
		{
			// Above level 101 the 1 vs 3 toggle is open, and chosen while no 1 vs 1 game was played.
			ToNetTab(run);
			Assert.Contains("Toggle[x] (337,166,177,203)", run.Screen());
			Start(run);
			run.Frames(20);
			string screen = run.Screen();
			Assert.Contains("GET /google/1vs3start.php?", run.Output.ToString());
			Assert.Contains("/1vs3game.php?", run.Output.ToString());
			Assert.Contains(" Rival1", screen);
			Assert.Contains(" Rival2", screen);
			Assert.Contains(" Rival3", screen);
			Assert.Equal(4, gameManager.instance._CountNetPlayer);
			Assert.Empty(run.Errors);
		}
	}

	/// <summary>A match lost without a move, up to SC_Challenge.</summary>
	static void LoseAMatch(Run run)
	{
		ToNetTab(run);
		Start(run);
		Assert.True(run.Until("SC_Challenge", 3000));
		run.Frames(60);
	}

	[Fact]
	public void ChallengeAgainAfterALossSpendsTheServersApplesAndReturnsToTheWaitingRoom()
	{
		using (Run run = Run.Veteran())
		{
			LoseAMatch(run);
			int apples = run.Player.Apples;
			ChallengePanel(run);
			Assert.True(run.Until("SC_Game_Net_WaitingRoom", 200));
			Assert.Contains("State=7&RoomNum=", run.Output.ToString());
			Assert.Equal(apples - 2, run.Player.Apples);
			Assert.Equal(apples - 2, gameManager.instance._MyAppleCnt);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void AFourPanRoomIsPlayedOnTheFourPanBoardToItsResult()
	{
		using (Run run = Run.Veteran())
		{
			// Seed 1's rooms: level 2 (game 1, three pans), then level 1 (game 6, four pans).
			LoseAMatch(run);
			ChallengePanel(run);
			Assert.True(run.Until("SC_Play_Net24", 900));
			Assert.Equal(6, gameManager.instance._GameLevel);
			run.Frames(300);
			Assert.True(PlayMoves(run, 40, SinglePlayTests.Lanes4) > 0);
			Assert.True(run.Until("SC_Challenge", 2400));
			Assert.Contains("State=5&RoomNum=2", run.Output.ToString());
			run.Frames(60);
			StopPanel(run);
			TakeReward(run);
			Assert.Contains(" Rival", run.Screen());
			Assert.Contains(450 * run.Player.NetGame.RivalFruits, run.Numbers("Common/number_resultscore"));
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ChallengeAgainWithTooFewApplesShowsTheLackMessageAndAsksNothing()
	{
		using (Run run = Run.Veteran())
		{
			run.Player.Apples = 2;
			LoseAMatch(run);
			ChallengePanel(run);
			run.Frames(10);
			Assert.Contains(LackAppleText, run.Screen());
			Assert.DoesNotContain("State=7&", run.Output.ToString());
			Assert.Equal("SC_Challenge", Engine.LoadedScene);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void StopAfterAWinPaysTheRewardAndGoesBackToGameSelect()
	{
		using (Run run = Run.Veteran())
		{
			ToNetTab(run);
			Start(run);
			Assert.True(run.Until("SC_Play_Net", 600));
			run.Frames(300);
			PlayMoves(run, 40);
			Assert.True(run.Until("SC_Challenge", 2400));
			run.Frames(60);
			int apples = run.Player.Apples;
			StopPanel(run);
			TakeReward(run);
			ResultNext(run);
			Assert.True(run.Until("SC_GameSelect"));
			string log = run.Output.ToString();
			Assert.Contains("State=8&RoomNum=", log);
			Assert.Contains("GET /google/userscore.php?", log.Substring(log.IndexOf("State=8")));
			Assert.Equal(apples + 1, run.Player.Apples);
			Assert.Equal(apples + 1, gameManager.instance._MyAppleCnt);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ChallengeRefusedByTheServerShowsTheLackMessageAndStays()
	{
		using (Run run = Run.Veteran())
		{
			LoseAMatch(run);
			// The client still counts its apples; the server has none left to pay the retry.
			run.Player.Apples = 0;
			ChallengePanel(run);
			run.Frames(10);
			Assert.Contains("State=7&RoomNum=", run.Output.ToString());
			Assert.Contains(LackAppleText, run.Screen());
			Assert.Equal("SC_Challenge", Engine.LoadedScene);
			Assert.Empty(run.Errors);
		}
	}

	// PopXML_en MsgLack msg 0: the lack message of apples.
	const string LackAppleText = "Buy more apples?";
}
