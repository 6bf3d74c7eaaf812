// Stand-in for the game's server: single games, scores, level, missions and the rankings.
using System;
using System.Collections.Generic;

public sealed partial class GameServer
{
	/// <summary>Apples a single game costs.</summary>
	public int ApplesPerGame = 1;

	/// <summary>Seconds shown for the HP refill of a character below its full HP.</summary>
	public int HPRefillSeconds = 600;

	void AddGameRoutes()
	{
		routes["singlestart.php"] = SingleStart;
		routes["singleend.php"] = SingleEnd;
		routes["singlestop.php"] = SingleStop;
		routes["userscore.php"] = UserScore;
		routes["lvmission.php"] = LevelMission;
		routes["normalmission.php"] = NormalMission;
		routes["missionget.php"] = MissionGet;
		routes["globalranking.php"] = GlobalRanking;
		routes["rank.php"] = GlobalRanking;
		routes["scoreranking.php"] = ScoreRanking;
	}

	/// <summary>The client's level index (0..7, _MySglLevelScore) of the server's GameMode 1..8; -1 if unknown.</summary>
	static int LevelIndexOfMode(int mode)
	{
		int[] index = { -1, 5, 0, 1, 4, 2, 3, 6, 7 };
		return mode >= 1 && mode <= 8 ? index[mode] : -1;
	}

	/// <summary>Exp needed to leave a level: the client's gauges hold 1000 a level (Script_GameSelect nExpFullRange, Script_PopupExp).</summary>
	static int ExpToNextLevel(int level)
	{
		return 1000;
	}

	/// <summary>Adds exp and raises the level; completes the level mission when its level is reached.</summary>
	static void AddExp(PlayerState p, int exp)
	{
		p.Exp += Math.Max(0, exp);
		while (p.Exp >= ExpToNextLevel(p.Level))
		{
			p.Exp -= ExpToNextLevel(p.Level);
			p.Level++;
		}
	}

	/// <summary>Completes the level mission if its level is reached; true when it was completed now (its reward is paid).</summary>
	static bool CheckLevelMission(PlayerState p)
	{
		LevelMissionState m = p.LevelMission;
		if (m.Status != 0 || p.Level < m.TargetLevel)
			return false;
		m.Status = 1;
		p.Add(m.RewardType, m.RewardCount);
		return true;
	}

	/// <summary>Marks open missions whose goal is met as completed; returns those completed now.</summary>
	static List<MissionState> CheckMissions(PlayerState p, int lastScore)
	{
		List<MissionState> done = new List<MissionState>();
		foreach (MissionState m in p.Missions)
		{
			if (m.Status != 0)
				continue;
			int value;
			switch (m.Goal)
			{
				case "Games": value = p.GamesPlayed; break;
				case "Score": value = lastScore; break;
				case "Wins": value = p.Wins; break;
				case "Combo": value = p.BestCombo; break;
				default: value = 0; break;
			}
			if (value >= m.Target)
			{
				m.Status = 1;
				done.Add(m);
			}
		}
		return done;
	}

	/// <summary>Takes the used items of a "Item_1:2:Item_3:1:" list off the state (a negative count, an item won
	/// in the game, is added); returns the ids in order.</summary>
	static List<string> UseItems(PlayerState p, string used)
	{
		List<string> ids = new List<string>();
		string[] parts = used.Split(':');
		for (int i = 0; i + 1 < parts.Length; i += 2)
		{
			string id = parts[i];
			int n = ToInt(parts[i + 1], 0);
			if (!p.Items.ContainsKey(id) || n == 0)
				continue;
			p.Items[id] = Math.Max(0, p.Items[id] - n);
			if (!ids.Contains(id))
				ids.Add(id);
		}
		return ids;
	}

	// singlestart.php: pays the game's apples: apples left, then the current character's type:HP:timer (or 0); -1 if refused.
	string SingleStart(Request request)
	{
		PlayerState p = PlayerOf(request);
		RefillApples(p);
		if (p.Apples < ApplesPerGame)
			return "-1";
		p.Apples -= ApplesPerGame;
		RefillApples(p);
		CharacterState c = p.Character(p.CurrentCharacter);
		if (c == null || c.Level <= 0)
			return p.Apples + ":0";
		if (c.CurrentHP > 0)
			c.CurrentHP--;
		c.HPTimer = c.CurrentHP < c.FullHP ? HPRefillSeconds : 0;
		return p.Apples + ":" + c.Type + ":" + c.CurrentHP + ":" + c.HPTimer;
	}

	// singleend.php: the result of a single game: level:exp:N:N x {title, type, count}:level-mission flag
	// [:title:desc:type:count]:pairs {item, count} of the used items.
	string SingleEnd(Request request)
	{
		PlayerState p = PlayerOf(request);
		int index = LevelIndexOfMode(request.GetInt("GameMode", 0));
		int score = Math.Max(0, request.GetInt("GameScore", 0));
		int combo = Math.Max(0, request.GetInt("Combo", 0));
		if (index < 0)
			return "-1";

		p.GamesPlayed++;
		p.BestCombo = Math.Max(p.BestCombo, combo);
		p.LevelScores[index] = Math.Max(p.LevelScores[index], score);
		p.TotalScores[request.GetInt("GameMode", 0) - 1] += score;
		AddExp(p, 10 + score / 100);
		List<string> usedIds = UseItems(p, request.Get("UseItem"));
		List<MissionState> done = CheckMissions(p, score);
		bool levelMission = CheckLevelMission(p);

		List<string> f = new List<string> { p.Level.ToString(), p.Exp.ToString(), done.Count.ToString() };
		foreach (MissionState m in done)
		{
			// The client keeps this one field as both title and description.
			f.Add(m.Title);
			f.Add(m.RewardType);
			f.Add(m.RewardCount.ToString());
		}
		if (levelMission)
		{
			f.Add("1");
			f.AddRange(LevelMissionFields(p).GetRange(1, 4));
		}
		else
		{
			// With no missions done the client reads this field as the items' marker: "" lets it read them.
			f.Add(done.Count == 0 ? string.Empty : "0");
		}
		foreach (string id in usedIds)
		{
			f.Add(id);
			f.Add(p.ItemCount(id).ToString());
		}
		return Join(f);
	}

	// singlestop.php: a game quit from pause still uses its items: pairs {item, count}.
	string SingleStop(Request request)
	{
		PlayerState p = PlayerOf(request);
		List<string> f = new List<string>();
		foreach (string id in UseItems(p, request.Get("UseItem")))
		{
			f.Add(id);
			f.Add(p.ItemCount(id).ToString());
		}
		return Join(f);
	}

	// userscore.php: main.php 320-347 on their own (28 fields).
	string UserScore(Request request)
	{
		return Join(ScoreFields(PlayerOf(request)));
	}

	// lvmission.php: main.php 350-354 on their own.
	string LevelMission(Request request)
	{
		PlayerState p = PlayerOf(request);
		CheckLevelMission(p);
		return Join(LevelMissionFields(p));
	}

	// normalmission.php: the mission lists as in main.php.
	string NormalMission(Request request)
	{
		PlayerState p = PlayerOf(request);
		return Join(MissionFields(p));
	}

	// missionget.php: Title is the base64 of a completed mission's title: pays its reward once and answers the lists; -1 if none.
	string MissionGet(Request request)
	{
		PlayerState p = PlayerOf(request);
		string title = FromBase64(request.Get("Title"));
		MissionState m = p.Missions.Find(x => x.Status == 1 && x.Title == title);
		if (m == null)
			return "-1";
		m.Status = 2;
		p.Add(m.RewardType, m.RewardCount);
		return Join(MissionFields(p));
	}

	/// <summary>Up to 8 rows {rank, id, base64 nick, score} of all players known here, best first.</summary>
	string Ranking(Func<PlayerState, int> score)
	{
		List<PlayerState> list = new List<PlayerState>(players.Values);
		list.Sort((a, b) => score(b).CompareTo(score(a)));
		List<string> f = new List<string>();
		for (int i = 0; i < list.Count && i < 8; i++)
		{
			f.Add((i + 1).ToString());
			f.Add(list[i].AppCenterId);
			f.Add(list[i].NickName == string.Empty ? string.Empty : Base64(list[i].NickName));
			f.Add(score(list[i]).ToString());
		}
		return Join(f);
	}

	/// <summary>Sets each player's world rank by GP.</summary>
	void UpdateWorldRanks()
	{
		List<PlayerState> list = new List<PlayerState>(players.Values);
		list.Sort((a, b) => b.GP.CompareTo(a.GP));
		for (int i = 0; i < list.Count; i++)
			list[i].WorldRank = i + 1;
	}

	// globalranking.php and rank.php: the PvP board by GP.
	string GlobalRanking(Request request)
	{
		PlayerOf(request);
		UpdateWorldRanks();
		return Ranking(x => x.GP);
	}

	// scoreranking.php: the best-score board (sum of the best score of each level).
	string ScoreRanking(Request request)
	{
		PlayerOf(request);
		return Ranking(x =>
		{
			int sum = 0;
			foreach (int s in x.LevelScores)
				sum += s;
			return sum;
		});
	}
}
