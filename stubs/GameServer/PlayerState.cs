// Stand-in for the game's server: the small in-memory state of one player, keyed by AppCenterID.
using System.Collections.Generic;

/// <summary>One offer of the shop's money lists (main.php fields 0-84).</summary>
public sealed class MoneyOffer
{
	public string IapCode;
	public string Type;
	public int Count;
	public int Cost;
	public string Description;

	public MoneyOffer(string iapCode, string type, int count, int cost, string description)
	{
		IapCode = iapCode;
		Type = type;
		Count = count;
		Cost = cost;
		Description = description;
	}
}

/// <summary>One of the eight characters; Level 0 means not owned.</summary>
public sealed class CharacterState
{
	public string Type;
	public int Level;
	public int ExpPercent;
	public int FullHP;
	public int CurrentHP;
	public int HPTimer;

	public CharacterState(string type)
	{
		Type = type;
	}
}

/// <summary>A mission: Status 0 open, 1 completed (reward not taken), 2 rewarded.
/// Goal is what moves it: "Games" (games played), "Score" (best single score), "Wins" (net wins), "Combo" (best combo).</summary>
public sealed class MissionState
{
	public string Title;
	public string Description;
	public string RewardType;
	public int RewardCount;
	public int Status;
	public string Goal;
	public int Target;

	public MissionState(string title, string description, string rewardType, int rewardCount, string goal, int target)
	{
		Title = title;
		Description = description;
		RewardType = rewardType;
		RewardCount = rewardCount;
		Goal = goal;
		Target = target;
	}
}

/// <summary>The level mission: completed (Status 1) when the player reaches TargetLevel; the reward is paid then.</summary>
public sealed class LevelMissionState
{
	public int Status;
	public string Title = "Level up";
	public string Description = "Reach level 2";
	public string RewardType = "Item_1";
	public int RewardCount = 3;
	public int TargetLevel = 2;
}

/// <summary>A gift waiting in the gift box. Sender "1004", "2000" and "2001" are the game itself.</summary>
public sealed class GiftState
{
	public string Sender;
	public string ItemType;
	public int Count;

	public GiftState(string sender, string itemType, int count)
	{
		Sender = sender;
		ItemType = itemType;
		Count = count;
	}
}

/// <summary>A notice: Type 0 none, 3 image (Body is the URL), other types text.</summary>
public sealed class NoticeState
{
	public int Type;
	public string Title;
	public string Body;

	public NoticeState(int type, string title, string body)
	{
		Type = type;
		Title = title;
		Body = body;
	}
}

/// <summary>A friend who also plays: whether an apple went to them today (an apple from them waits in the gift box).</summary>
public sealed class FriendState
{
	public string Id;
	public string Network = "Google";
	public bool SentToday;
	public string NickName;
	public int Level = 1;
	public int GP;
	public int Rank;

	public FriendState(string id)
	{
		Id = id;
		NickName = id;
	}
}

/// <summary>The player's state. All fields are public so the host and the tests can set them.</summary>
public sealed class PlayerState
{
	public string AppCenterId;
	public string GoogleId = string.Empty;
	public string FacebookId = string.Empty;
	public string NickName = string.Empty;

	// Log-in: first.php answers -1 when LoginRefused.
	public bool LoginRefused;
	public int FacebookYesOrNo = -1;

	// Money.
	public int Tickets = 1;
	public int TicketGauge;
	public int Jewels = 10;
	public int Coins = 1000;
	public int Apples = 5;
	public int AppleRefillSeconds = 420;
	public int MaxApples = 5;
	// When the running apple refill started (DateTime.MinValue = not running).
	public System.DateTime AppleTimerStart = System.DateTime.MinValue;

	// Item counts by id: Item_1 .. Item_10, MyBuddy, Dew.
	public Dictionary<string, int> Items = new Dictionary<string, int>();
	// Equipped item slots 1-3 ("" = empty).
	public string[] Slots = new string[] { string.Empty, string.Empty, string.Empty };
	// Greeting numbers owned and equipped.
	public List<int> Greetings = new List<int>();
	public List<int> EquippedGreetings = new List<int>();

	// Characters: types 1, 2, 3, 4, 101, 102, 103, 104 (index 0..7); CurrentCharacter is a type or "" (none).
	public CharacterState[] Characters = new CharacterState[8];
	public string CurrentCharacter = "1";

	// Profile.
	public int Level = 1;
	public int Exp;
	public int GP = 1000;
	public int WorldRank = 100;
	public int OldWorldRank = 100;
	public int Wins;
	public int Losses;
	public int WinStreak;
	public int GamesPlayed;
	public int BestCombo;
	public string MedalResetTime = "000000";
	// Best scores by the client's level index 0..7 (_MySglLevelScore); all-time totals by GameMode 1..8
	// (_MySglTotalScore, whose order the score board's rows read).
	public int[] LevelScores = new int[8];
	public int[] TotalScores = new int[8];

	// Daily check: 25 rewards, the number of days checked and the last day checked.
	public List<string> DayRewardTypes = new List<string>();
	public List<int> DayRewardCounts = new List<int>();
	public int DaysChecked;
	public System.DateTime LastDayChecked = System.DateTime.MinValue;

	public List<NoticeState> Notices = new List<NoticeState>();
	public LevelMissionState LevelMission = new LevelMissionState();
	public List<MissionState> Missions = new List<MissionState>();
	public List<GiftState> Gifts = new List<GiftState>();
	public List<FriendState> Friends = new List<FriendState>();

	// Invites: friends invited, and the invite rewards (3, 5 and 10 invites) already taken.
	public int InvitedFriends;
	public HashSet<string> InvitedIds = new HashSet<string>();
	public bool[] InviteRewardTaken = new bool[3];
	public bool ReceiveApples = true;
	public int MovieAdsLeft = 3;

	// The net game: room number (-1 = none), the reward chosen at 1vs1start, the stand-in rival.
	public NetGameState NetGame = new NetGameState();

	public PlayerState(string appCenterId)
	{
		AppCenterId = appCenterId;
		foreach (string id in ItemIds)
			Items[id] = 0;
		for (int i = 0; i < 8; i++)
			Characters[i] = new CharacterState(CharacterTypes[i]);
		Characters[0].Level = 1;
		Characters[0].FullHP = 5;
		Characters[0].CurrentHP = 5;

		string[] dayTypes = { "Apple", "Coin", "Jewel", "Ticket", "Item_1" };
		int[] dayCounts = { 5, 100, 1, 1, 1 };
		for (int i = 0; i < 25; i++)
		{
			DayRewardTypes.Add(dayTypes[i % dayTypes.Length]);
			DayRewardCounts.Add(dayCounts[i % dayCounts.Length] * (i / dayTypes.Length + 1));
		}

		Missions.Add(new MissionState("First game", "Play a single game", "Coin", 100, "Games", 1));
		Missions.Add(new MissionState("Fruit lover", "Score 1000 points in one game", "Jewel", 1, "Score", 1000));
		Missions.Add(new MissionState("First win", "Win a net game", "Apple", 5, "Wins", 1));

		Gifts.Add(new GiftState("2000", "Apple", 5));
	}

	public static readonly string[] ItemIds = { "Item_1", "Item_2", "Item_3", "Item_4", "Item_5", "Item_6", "Item_7", "Item_8", "Item_9", "Item_10", "MyBuddy", "Dew" };
	public static readonly string[] CharacterTypes = { "1", "2", "3", "4", "101", "102", "103", "104" };

	public CharacterState Character(string type)
	{
		foreach (CharacterState c in Characters)
		{
			if (c.Type == type)
				return c;
		}
		return null;
	}

	public int ItemCount(string id)
	{
		int n;
		return Items.TryGetValue(id, out n) ? n : 0;
	}

	/// <summary>The total of a currency or item by its protocol name; -1 for an unknown name.</summary>
	public int Amount(string type)
	{
		switch (type)
		{
			case "Jewel": return Jewels;
			case "Coin": return Coins;
			case "Apple": return Apples;
			case "Ticket": return Tickets;
			default: return Items.ContainsKey(type) ? Items[type] : -1;
		}
	}

	/// <summary>Adds to a currency or item by its protocol name (negative to spend); false for an unknown name.</summary>
	public bool Add(string type, int count)
	{
		switch (type)
		{
			case "Jewel": Jewels += count; return true;
			case "Coin": Coins += count; return true;
			case "Apple": Apples += count; return true;
			case "Ticket": Tickets += count; return true;
			default:
				if (!Items.ContainsKey(type))
					return false;
				Items[type] += count;
				return true;
		}
	}
}
