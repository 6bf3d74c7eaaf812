// Stand-in for the game's server: the start-up requests (first.php and the yes/no helpers), main.php and nickname.php.
using System;
using System.Collections.Generic;

public sealed partial class GameServer
{
	/// <summary>The shop's money lists: 6 jewel offers (real money), 6 coin and 5 apple offers (paid in jewels).</summary>
	public List<MoneyOffer> JewelOffers = new List<MoneyOffer>
	{
		new MoneyOffer("jewel_10", "Jewel", 10, 1100, "10 Jewels"),
		new MoneyOffer("jewel_33", "Jewel", 33, 3300, "33 Jewels"),
		new MoneyOffer("jewel_55", "Jewel", 55, 5500, "55 Jewels"),
		new MoneyOffer("jewel_120", "Jewel", 120, 11000, "120 Jewels"),
		new MoneyOffer("jewel_250", "Jewel", 250, 22000, "250 Jewels"),
		new MoneyOffer("jewel_650", "Jewel", 650, 55000, "650 Jewels"),
	};

	public List<MoneyOffer> CoinOffers = new List<MoneyOffer>
	{
		new MoneyOffer("coin_1000", "Coin", 1000, 5, "1000 Coins"),
		new MoneyOffer("coin_2200", "Coin", 2200, 10, "2200 Coins"),
		new MoneyOffer("coin_4500", "Coin", 4500, 20, "4500 Coins"),
		new MoneyOffer("coin_12000", "Coin", 12000, 50, "12000 Coins"),
		new MoneyOffer("coin_25000", "Coin", 25000, 100, "25000 Coins"),
		new MoneyOffer("coin_52000", "Coin", 52000, 200, "52000 Coins"),
	};

	public List<MoneyOffer> AppleOffers = new List<MoneyOffer>
	{
		new MoneyOffer("apple_5", "Apple", 5, 5, "5 Apples"),
		new MoneyOffer("apple_11", "Apple", 11, 10, "11 Apples"),
		new MoneyOffer("apple_23", "Apple", 23, 20, "23 Apples"),
		new MoneyOffer("apple_60", "Apple", 60, 50, "60 Apples"),
		new MoneyOffer("apple_125", "Apple", 125, 100, "125 Apples"),
	};

	/// <summary>Unit prices of the shop items (the same number in any currency, as the client checks it) and of a greeting.</summary>
	public Dictionary<string, int> ItemPrices = new Dictionary<string, int>
	{
		{ "Item_1", 10 }, { "Item_2", 10 }, { "Item_3", 20 }, { "Item_4", 20 }, { "Item_5", 20 },
		{ "Item_6", 30 }, { "Item_7", 30 }, { "Item_8", 10 }, { "Item_9", 5 }, { "Item_10", 10 },
		{ "MyBuddy", 30 }, { "Dew", 10 }, { "Greeting", 50 },
	};

	void AddStartRoutes()
	{
		routes["first.php"] = First;
		routes["facebookstate.php"] = FacebookState;
		routes["facebookyesorno.php"] = FacebookYesOrNo;
		routes["main.php"] = MainPage;
		routes["nickname.php"] = NickName;
	}

	// first.php: "-1" refused, else 0:version (0, no update):base64 url_Down:base64 url_Main.
	string First(Request request)
	{
		PlayerState p = PlayerOf(request);
		p.FacebookId = request.Get("FacebookID");
		if (p.LoginRefused)
			return "-1";
		string down = "http://" + Address + "/download/";
		string main = "http://" + Address + "/google/";
		return "0:0:" + Base64(down) + ":" + Base64(main);
	}

	// facebookstate.php: any reply makes the client ask facebookyesorno.php.
	string FacebookState(Request request)
	{
		PlayerState p = PlayerOf(request);
		p.FacebookId = request.Get("FacebookID");
		return p.FacebookId == string.Empty ? "0" : "1";
	}

	// facebookyesorno.php: any reply makes the client start again with first.php.
	string FacebookYesOrNo(Request request)
	{
		PlayerState p = PlayerOf(request);
		p.FacebookYesOrNo = request.GetInt("FacebookYesOrNo", 0);
		return "0";
	}

	// nickname.php: NickName is the base64 of the UTF-8 nick; the client ignores the reply.
	string NickName(Request request)
	{
		PlayerState p = PlayerOf(request);
		string nick = FromBase64(request.Get("NickName"));
		if (nick != string.Empty)
			p.NickName = nick;
		return "0";
	}

	// main.php: the whole profile in the fixed layout of ConnMainPageForCharacternPass.
	string MainPage(Request request)
	{
		PlayerState p = PlayerOf(request);
		p.FacebookId = request.Get("FacebookID");
		RefillApples(p);

		// The daily check: the first main.php of a day by the clock counts that day and reports the popup;
		// today's reward goes to the gift box (its texts say so, and closing the board shows the gift slide
		// when gifts wait).
		DateTime day = Clock().Date;
		bool showDayCheck = p.LastDayChecked != day;
		if (showDayCheck)
		{
			p.LastDayChecked = day;
			p.DaysChecked++;
		}
		int today = Math.Max(0, Math.Min(p.DaysChecked, p.DayRewardTypes.Count) - 1);
		string todayType = p.DayRewardTypes.Count > 0 ? p.DayRewardTypes[today] : string.Empty;
		int todayCount = p.DayRewardCounts.Count > today ? p.DayRewardCounts[today] : 0;
		if (showDayCheck)
			p.Gifts.Add(new GiftState("2001", todayType, todayCount));

		string[] f = new string[360];
		for (int i = 0; i < f.Length; i++)
			f[i] = string.Empty;

		PutOffers(f, 0, JewelOffers, 6);
		PutOffers(f, 30, CoinOffers, 6);
		PutOffers(f, 60, AppleOffers, 5);

		// 90-154: 13 x {"Item", id, "", price, ""}.
		int ind = 90;
		foreach (KeyValuePair<string, int> price in ItemPrices)
		{
			if (ind > 150)
				break;
			f[ind] = "Item";
			f[ind + 1] = price.Key;
			f[ind + 3] = price.Value.ToString();
			ind += 5;
		}

		// 160-209: the 25 daily rewards.
		for (int i = 0; i < 25; i++)
		{
			if (i < p.DayRewardTypes.Count)
			{
				f[160 + 2 * i] = p.DayRewardTypes[i];
				f[161 + 2 * i] = p.DayRewardCounts[i].ToString();
			}
		}

		// 213 + 4i: up to 7 notices {type, title, base64 body}.
		for (int i = 0; i < 7 && i < p.Notices.Count; i++)
		{
			NoticeState n = p.Notices[i];
			f[213 + 4 * i] = n.Type.ToString();
			f[214 + 4 * i] = n.Title;
			f[215 + 4 * i] = Base64(n.Body);
		}

		// 240-262: money, items, greetings and slots.
		List<string> money = MoneyAndItemFields(p);
		for (int i = 0; i < money.Count; i++)
			f[240 + i] = money[i];

		// 270-310: characters and the current one.
		List<string> chars = CharacterFields(p);
		for (int i = 0; i < chars.Count; i++)
			f[270 + i] = chars[i];

		// 320-347: the score block of userscore.php; 321, 322, 336 and 337 are the daily check's.
		List<string> scores = ScoreFields(p);
		for (int i = 0; i < scores.Count; i++)
			f[320 + i] = scores[i];
		f[321] = p.DaysChecked.ToString();
		f[322] = showDayCheck ? "1" : "0";
		f[336] = todayType;
		f[337] = todayCount.ToString();

		// 350-354: the level mission.
		List<string> levelMission = LevelMissionFields(p);
		for (int i = 0; i < levelMission.Count; i++)
			f[350 + i] = levelMission[i];

		List<string> fields = new List<string>(f);
		// 360: the gifts, then the missions (open, completed, rewarded).
		fields.Add(p.Gifts.Count.ToString());
		foreach (GiftState g in p.Gifts)
		{
			fields.Add(g.Sender);
			fields.Add(g.ItemType);
			fields.Add(g.Count.ToString());
		}
		fields.AddRange(MissionFields(p));
		return Join(fields);
	}

	static void PutOffers(string[] f, int start, List<MoneyOffer> offers, int count)
	{
		for (int i = 0; i < count; i++)
		{
			// A missing offer is still needed as a parsable entry.
			MoneyOffer o = i < offers.Count ? offers[i] : new MoneyOffer("none_" + i, "None", 0, 0, string.Empty);
			f[start + 5 * i] = o.IapCode;
			f[start + 5 * i + 1] = o.Type;
			f[start + 5 * i + 2] = o.Count.ToString();
			f[start + 5 * i + 3] = o.Cost.ToString();
			f[start + 5 * i + 4] = o.Description;
		}
	}

	/// <summary>main.php 240-262 = item.php 0-22: ticket, gauge, jewel, gold, apple, refill seconds,
	/// Item_1..Item_10, MyBuddy, Dew, owned and equipped greetings, slots 1-3.</summary>
	List<string> MoneyAndItemFields(PlayerState p)
	{
		List<string> f = new List<string>();
		f.Add(p.Tickets.ToString());
		f.Add(p.TicketGauge.ToString());
		f.Add(p.Jewels.ToString());
		f.Add(p.Coins.ToString());
		f.Add(p.Apples.ToString());
		f.Add(p.Apples >= p.MaxApples ? "0" : AppleSecondsLeft(p).ToString());
		foreach (string id in PlayerState.ItemIds)
			f.Add(p.ItemCount(id).ToString());
		f.Add(string.Join("/", p.Greetings));
		f.Add(string.Join("/", p.EquippedGreetings));
		f.Add(p.Slots[0]);
		f.Add(p.Slots[1]);
		f.Add(p.Slots[2]);
		return f;
	}

	/// <summary>main.php 270-310 = ch.php 0-40: 8 x {level, exp %, full HP, HP, HP timer}, then the current type.</summary>
	static List<string> CharacterFields(PlayerState p)
	{
		List<string> f = new List<string>();
		foreach (CharacterState c in p.Characters)
		{
			if (c.Level <= 0)
			{
				f.Add("0");
				f.Add(string.Empty);
				f.Add(string.Empty);
				f.Add(string.Empty);
				f.Add(string.Empty);
				continue;
			}
			f.Add(c.Level.ToString());
			f.Add(c.ExpPercent.ToString());
			f.Add(c.FullHP.ToString());
			f.Add(c.CurrentHP.ToString());
			f.Add(c.HPTimer.ToString());
		}
		f.Add(p.CurrentCharacter ?? string.Empty);
		return f;
	}

	/// <summary>main.php 320-347 = userscore.php 0-27: reset time, 2 unused, level, exp, GP, rank, old rank,
	/// wins, losses, LevelScores[5,0,1,4,2,3], 2 unused, LevelScores[6,7], TotalScores[0..7].</summary>
	static List<string> ScoreFields(PlayerState p)
	{
		List<string> f = new List<string>();
		string reset = p.MedalResetTime ?? string.Empty;
		f.Add(reset.PadLeft(6, '0'));
		f.Add(string.Empty);
		f.Add(string.Empty);
		f.Add(p.Level.ToString());
		f.Add(p.Exp.ToString());
		f.Add(p.GP.ToString());
		f.Add(p.WorldRank.ToString());
		f.Add(p.OldWorldRank.ToString());
		f.Add(p.Wins.ToString());
		f.Add(p.Losses.ToString());
		foreach (int i in new int[] { 5, 0, 1, 4, 2, 3 })
			f.Add(p.LevelScores[i].ToString());
		f.Add(string.Empty);
		f.Add(string.Empty);
		f.Add(p.LevelScores[6].ToString());
		f.Add(p.LevelScores[7].ToString());
		for (int i = 0; i < 8; i++)
			f.Add(p.TotalScores[i].ToString());
		return f;
	}

	/// <summary>main.php 350-354 = lvmission.php: status (0 open), title, desc, reward type, count.</summary>
	static List<string> LevelMissionFields(PlayerState p)
	{
		LevelMissionState m = p.LevelMission;
		return new List<string> { m.Status.ToString(), m.Title, m.Description, m.RewardType, m.RewardCount.ToString() };
	}

	/// <summary>The mission lists: open count + 4 each, completed count + 4 each, rewarded count + 4 each.</summary>
	static List<string> MissionFields(PlayerState p)
	{
		List<string> f = new List<string>();
		for (int status = 0; status < 3; status++)
		{
			List<MissionState> list = p.Missions.FindAll(m => m.Status == status);
			f.Add(list.Count.ToString());
			foreach (MissionState m in list)
			{
				f.Add(m.Title);
				f.Add(m.Description);
				f.Add(m.RewardType);
				f.Add(m.RewardCount.ToString());
			}
		}
		return f;
	}
}
