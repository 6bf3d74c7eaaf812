// Stand-in for the game's server: the net-game State protocol (1vs1game_android.php, 1vs1game.php, 1vs3game.php) with a stand-in opponent.
using System;
using System.Collections.Generic;

public sealed partial class GameServer
{
	public const int StateGameRetry = 7;
	public const int StateGameWinResult = 8;

	/// <summary>The stand-in opponent: nick, GP, greeting and win streak.</summary>
	public string OpponentNick = "Rival";
	public int OpponentGP = 1000;
	public int OpponentGreeting = 0;
	public int OpponentWins = 0;

	/// <summary>The opponent's pace: each State 4 step (a second of the match) it matches this many
	/// fruits and serves this many guests, weighed by the room's level as the client's bar weighs them;
	/// its total against the player's own score decides the match. At step AttackAtStep it sends its
	/// pineapple attack. With LeavesAfterSteps above 0 it leaves the room after that many steps, and
	/// the room answers no more.</summary>
	public int OpponentFruitsPerStep = 1;
	public int OpponentServesPerStep = 0;
	public int OpponentAttackAtStep = 10;
	public int OpponentLeavesAfterSteps = 0;

	/// <summary>Points of a fruit and of a serve by the room's level (server numbering 1-8, index 0
	/// unused): the weights of Script_Play_NetCompetition for the game level the client maps it to
	/// (1 is game 6, 2 game 1, 3 game 2, 4 game 5, 5 game 3, 6 game 4, 7 and 8 the same).</summary>
	static readonly int[][] LevelPoints = {
		new[] { 0, 0 }, new[] { 450, 0 }, new[] { 500, 0 }, new[] { 600, 0 }, new[] { 200, 550 },
		new[] { 300, 700 }, new[] { 450, 800 }, new[] { 2500, 2500 }, new[] { 1500, 1500 } };

	/// <summary>GP and exp for a win and a loss; apples a challenge retry costs.</summary>
	public int WinGP = 20;
	public int LoseGP = 10;
	public int ApplesPerRetry = 2;

	int nextRoom = 1;

	void AddNetGameRoutes()
	{
		routes["1vs1game_android.php"] = NetGame;
		routes["1vs1game.php"] = NetGame;
		routes["1vs3game.php"] = NetGame;
	}

	/// <summary>The reward of the n-th win in a row in the player's reward currency.</summary>
	static int RewardForWin(string currency, int streak)
	{
		int n = Math.Max(1, streak);
		return currency == "Coin" ? 100 * n : n;
	}

	string NetGame(Request request)
	{
		PlayerState p = PlayerOf(request);
		int state = request.GetInt("State", 0);
		switch (state)
		{
			case 1: return NetEnter(p, request.FileName == "1vs3game.php");
			case 2: return NetHello(p, request.FileName == "1vs3game.php");
			case -1: return NetLeave(p, request.Get("RoomNum") != string.Empty);
			case 3: return "4";
			case 4: return NetPlaying(p, request);
			case 5: return NetEnding(p, request);
			case 6: return NetResult(p);
			case StateGameRetry: return NetRetry(p);
			case StateGameWinResult: return NetStop(p);
			default: return "-1";
		}
	}

	// State 1: a room; status 2 = the room is kept, then the reward table that Script_NetStartView
	// shows: the reward currency, then for each final rank {rank points, reward, currency} (two ranks
	// in 1vs1, four in 1vs3).
	string NetEnter(PlayerState p, bool fourPlayers)
	{
		NetGameState g = p.NetGame;
		g.RoomNumber = nextRoom++;
		g.Ended = false;
		g.Won = false;
		g.Rival = new int[8];
		g.RivalFruits = 0;
		g.RivalServes = 0;
		g.Steps = 0;
		g.Level = Random.Next(1, 9);
		List<string> f = new List<string> { "2", g.RoomNumber.ToString(), g.Reward };
		int[] points = fourPlayers ? new[] { WinGP, WinGP / 2, -LoseGP / 2, -LoseGP } : new[] { WinGP, -LoseGP };
		for (int rank = 0; rank < points.Length; rank++)
		{
			f.Add(points[rank].ToString());
			f.Add(rank == 0 ? RewardForWin(g.Reward, p.WinStreak + 1).ToString() : "0");
			f.Add(g.Reward);
		}
		return Join(f);
	}

	// State 2: the opponent is in the room at once: 1vs1 status:room:nick:GP:greeting:wins:level;
	// 1vs3 status:room:3 x {nick, GP, greeting, wins}:level. The room's level was drawn at State 1.
	string NetHello(PlayerState p, bool fourPlayers)
	{
		string nick = NickCode.Encode(OpponentNick, NickCode.NetKey);
		List<string> f = new List<string> { "0", p.NetGame.RoomNumber.ToString() };
		int seats = fourPlayers ? 3 : 1;
		for (int i = 0; i < seats; i++)
		{
			f.Add(fourPlayers ? NickCode.Encode(OpponentNick + (i + 1), NickCode.NetKey) : nick);
			f.Add(OpponentGP.ToString());
			f.Add(OpponentGreeting.ToString());
			f.Add(OpponentWins.ToString());
		}
		f.Add(p.NetGame.Level.ToString());
		return Join(f);
	}

	// State -1: with RoomNum the player leaves the waiting room; without it the player quits a game (a loss).
	string NetLeave(PlayerState p, bool waitingRoom)
	{
		NetGameState g = p.NetGame;
		if (!waitingRoom && g.RoomNumber >= 0 && !g.Ended)
		{
			p.Losses++;
			p.WinStreak = 0;
			g.PendingReward = 0;
		}
		g.RoomNumber = -1;
		return "0";
	}

	/// <summary>A room whose opponent has left answers no more (HTTP 404); the match is booked once as
	/// the loss the client shows.</summary>
	void CheckRival(PlayerState p)
	{
		NetGameState g = p.NetGame;
		if (OpponentLeavesAfterSteps <= 0 || g.Steps < OpponentLeavesAfterSteps)
			return;
		if (!g.Ended)
		{
			g.Won = false;
			g.Ended = true;
			BookNetGame(p, string.Empty, 0);
		}
		throw new RoomGone();
	}

	// State 4: the opponent plays a step; its fruit and serving counts and 1 at the step of its pineapple attack.
	string NetPlaying(PlayerState p, Request request)
	{
		NetGameState g = p.NetGame;
		CheckRival(p);
		g.Steps++;
		g.RivalFruits += OpponentFruitsPerStep;
		g.RivalServes += OpponentServesPerStep;
		return "0:" + g.RivalFruits + ":" + g.RivalServes + ":" + (g.Steps == OpponentAttackAtStep ? "1" : "0");
	}

	// State 5: the player's final numbers; the match is decided and booked once, the opponent's score
	// from its counts. Any status but 5 lets the client finish.
	string NetEnding(PlayerState p, Request request)
	{
		NetGameState g = p.NetGame;
		CheckRival(p);
		if (!g.Ended)
		{
			int score = Math.Max(0, request.GetInt("Score", 0));
			g.Rival = new int[8];
			g.Rival[0] = g.RivalFruits * LevelPoints[g.Level][0];
			g.Rival[1] = g.RivalServes * LevelPoints[g.Level][1];
			g.Rival[3] = g.Rival[0] + g.Rival[1];
			g.Won = score > g.Rival[3];
			g.Ended = true;
			BookNetGame(p, request.Get("UseItem"), Math.Max(0, request.GetInt("BestCombo", 0)));
		}
		return "0:" + g.RivalFruits + ":" + g.RivalServes + ":0";
	}

	void BookNetGame(PlayerState p, string usedItem, int bestCombo)
	{
		NetGameState g = p.NetGame;
		int oldRank = p.WorldRank;
		int oldGP = p.GP;
		p.BestCombo = Math.Max(p.BestCombo, bestCombo);
		if (g.Won)
		{
			p.Wins++;
			p.WinStreak++;
			p.GP += WinGP;
			g.PendingReward += RewardForWin(g.Reward, p.WinStreak);
			AddExp(p, 20);
		}
		else
		{
			p.Losses++;
			p.WinStreak = 0;
			p.GP = Math.Max(0, p.GP - LoseGP);
			g.PendingReward = 0;
			AddExp(p, 10);
		}
		g.GPChange = p.GP - oldGP;
		List<string> used = UseItems(p, usedItem);
		g.UsedItem = used.Count > 0 ? used[0] : string.Empty;
		g.MissionsDone = CheckMissions(p, 0);
		g.LevelMissionDone = CheckLevelMission(p);
		p.OldWorldRank = oldRank;
		UpdateWorldRanks();
		g.RankChange = oldRank - p.WorldRank;
	}

	// State 6: "6" until the match is booked, then 7 and the result in the layout of ConnectNetplay.GameEndResult.
	string NetResult(PlayerState p)
	{
		NetGameState g = p.NetGame;
		CheckRival(p);
		if (!g.Ended)
			return "6";
		List<string> f = new List<string> { "7", p.WorldRank.ToString(), g.RankChange.ToString() };
		foreach (int n in g.Rival)
			f.Add(n.ToString());
		f.Add(p.GP.ToString());
		f.Add(g.GPChange.ToString());
		f.Add(p.Jewels.ToString());
		f.Add(string.Empty);
		f.Add(p.Level.ToString());
		f.Add(p.Exp.ToString());
		f.Add(p.WinStreak.ToString());
		// 18: reward currency, 19-31: the challenge's three choices {money, item, count, rank points}:
		// stopping now (the reward won so far, this match's GP), then the totals after one and two more
		// wins; 27 the win streak a next win would make.
		f.Add(g.Reward);
		f.Add(g.PendingReward.ToString());
		f.Add((g.PendingReward + RewardForWin(g.Reward, p.WinStreak + 1)).ToString());
		f.Add(string.Empty);
		f.Add("0");
		f.Add(g.GPChange.ToString());
		f.Add(string.Empty);
		f.Add("0");
		f.Add(WinGP.ToString());
		f.Add((p.WinStreak + 1).ToString());
		f.Add((g.PendingReward + RewardForWin(g.Reward, p.WinStreak + 1) + RewardForWin(g.Reward, p.WinStreak + 2)).ToString());
		f.Add(string.Empty);
		f.Add("0");
		f.Add((2 * WinGP).ToString());
		// 32, 33: the item used and its count left.
		f.Add(g.UsedItem);
		f.Add(g.UsedItem == string.Empty ? "0" : p.ItemCount(g.UsedItem).ToString());
		// Missions completed by this game {title, type, count}, then the level-mission flag.
		f.Add(g.MissionsDone.Count.ToString());
		foreach (MissionState m in g.MissionsDone)
		{
			f.Add(m.Title);
			f.Add(m.RewardType);
			f.Add(m.RewardCount.ToString());
		}
		if (g.LevelMissionDone)
		{
			f.Add("1");
			f.AddRange(LevelMissionFields(p).GetRange(1, 4));
		}
		else
			f.Add("0");
		return Join(f);
	}

	// STATE_GAME_RETRY (7): the next challenge game: status:apples left. A win plays on for free; after a
	// loss it costs ApplesPerRetry, apples -1 when there are too few.
	string NetRetry(PlayerState p)
	{
		RefillApples(p);
		if (!p.NetGame.Won)
		{
			if (p.Apples < ApplesPerRetry)
				return "0:-1";
			p.Apples -= ApplesPerRetry;
			RefillApples(p);
		}
		p.NetGame.RoomNumber = -1;
		p.NetGame.Ended = false;
		return "0:" + p.Apples;
	}

	// STATE_GAME_WIN_RESULT (8): ends the challenge and pays the reward won: currency:new total.
	string NetStop(PlayerState p)
	{
		NetGameState g = p.NetGame;
		p.Add(g.Reward, g.PendingReward);
		g.PendingReward = 0;
		g.RoomNumber = -1;
		return g.Reward + ":" + p.Amount(g.Reward);
	}
}

/// <summary>Thrown by a route for a net-game room that is gone: the server answers 404.</summary>
public sealed class RoomGone : Exception
{
}
