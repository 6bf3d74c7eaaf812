// Stand-in for the game's server: currency and shop requests (apples, money, jewels, items, greetings, slots, lucky mix, characters).
using System;
using System.Collections.Generic;

public sealed partial class GameServer
{
	/// <summary>What a lucky-seed mix may give, drawn at random: type, count, message.</summary>
	public List<string[]> LuckyRewards = new List<string[]>
	{
		new string[] { "Apple", "3", "3 Apples" },
		new string[] { "Coin", "200", "200 Coins" },
		new string[] { "Item_1", "1", "One Item_1" },
		new string[] { "Jewel", "1", "One Jewel" },
		new string[] { "Item_2", "1", "One Item_2" },
	};

	void AddShopRoutes()
	{
		routes["applegen.php"] = AppleGen;
		routes["moneybuying.php"] = MoneyBuying;
		routes["jewelbuyingandroid.php"] = JewelBuying;
		routes["item.php"] = ItemMenu;
		routes["ch.php"] = HaveCharacter;
		routes["itembuying.php"] = ItemBuying;
		routes["greetbuying.php"] = GreetBuying;
		routes["greetwear.php"] = GreetWear;
		routes["sloton.php"] = SlotOn;
		routes["lucky.php"] = Lucky;
		routes["charonoff.php"] = CharOnOff;
		routes["charbuy.php"] = CharBuy;
		routes["itemuse.php"] = ItemUse;
		routes["charconfirm.php"] = CharConfirm;
		routes["appleonoff.php"] = AppleOnOff;
	}

	/// <summary>Adds the apples the refill timer has earned since it started (one per AppleRefillSeconds, up to MaxApples).</summary>
	void RefillApples(PlayerState p)
	{
		DateTime now = Clock();
		if (p.Apples >= p.MaxApples)
		{
			p.AppleTimerStart = DateTime.MinValue;
			return;
		}
		if (p.AppleTimerStart == DateTime.MinValue)
		{
			p.AppleTimerStart = now;
			return;
		}
		int step = Math.Max(1, p.AppleRefillSeconds);
		int earned = (int)((now - p.AppleTimerStart).TotalSeconds / step);
		if (earned <= 0)
			return;
		p.Apples = Math.Min(p.MaxApples, p.Apples + earned);
		p.AppleTimerStart = p.Apples >= p.MaxApples ? DateTime.MinValue : p.AppleTimerStart.AddSeconds(earned * step);
	}

	int AppleSecondsLeft(PlayerState p)
	{
		if (p.Apples >= p.MaxApples || p.AppleTimerStart == DateTime.MinValue)
			return p.AppleRefillSeconds;
		int passed = (int)(Clock() - p.AppleTimerStart).TotalSeconds;
		return Math.Max(1, p.AppleRefillSeconds - passed);
	}

	// applegen.php: "1:<apples>" when the refill added apples, "-1" when the box is full (timer off),
	// "0:<seconds>" while the refill runs.
	string AppleGen(Request request)
	{
		PlayerState p = PlayerOf(request);
		int before = p.Apples;
		RefillApples(p);
		if (p.Apples > before)
			return "1:" + p.Apples;
		if (p.Apples >= p.MaxApples)
			return "-1";
		return "0:" + AppleSecondsLeft(p);
	}

	string Totals(PlayerState p)
	{
		return p.Tickets + ":" + p.TicketGauge + ":" + p.Jewels + ":" + p.Coins + ":" + p.Apples;
	}

	// moneybuying.php: coins or apples for jewels, at the price of the offer with that count; "-1" if refused.
	string MoneyBuying(Request request)
	{
		PlayerState p = PlayerOf(request);
		string type = request.Get("Currency");
		int count = request.GetInt("CurrencyNum", 0);
		List<MoneyOffer> offers = type == "Coin" ? CoinOffers : type == "Apple" ? AppleOffers : null;
		if (offers == null)
			return "-1";
		MoneyOffer offer = offers.Find(o => o.Count == count);
		if (offer == null || p.Jewels < offer.Cost)
			return "-1";
		p.Jewels -= offer.Cost;
		p.Add(type, offer.Count);
		return Totals(p);
	}

	// jewelbuyingandroid.php (POST): billing pays no purchase, so no receipt is paid: -2 (not paid).
	string JewelBuying(Request request)
	{
		return "-2";
	}

	// item.php: main.php 240-262 on their own (23 fields).
	string ItemMenu(Request request)
	{
		PlayerState p = PlayerOf(request);
		RefillApples(p);
		return Join(MoneyAndItemFields(p));
	}

	// ch.php: main.php 270-310 on their own (41 fields).
	string HaveCharacter(Request request)
	{
		return Join(CharacterFields(PlayerOf(request)));
	}

	// itembuying.php: ticket:gauge:currency:total:item:count; "-1" if refused.
	string ItemBuying(Request request)
	{
		PlayerState p = PlayerOf(request);
		string item = request.Get("ItemID");
		string currency = request.Get("Currency");
		int count = request.GetInt("ItemNum", 0);
		int price;
		if (count <= 0 || !p.Items.ContainsKey(item) || !ItemPrices.TryGetValue(item, out price))
			return "-1";
		int cost = price * count;
		int have = p.Amount(currency);
		if (currency == item || have < cost)
			return "-1";
		p.Add(currency, -cost);
		p.Add(item, count);
		return p.Tickets + ":" + p.TicketGauge + ":" + currency + ":" + p.Amount(currency) + ":" + item + ":" + p.ItemCount(item);
	}

	// greetbuying.php: ticket:gauge:currency:total:owned greeting numbers; "-1" if refused.
	string GreetBuying(Request request)
	{
		PlayerState p = PlayerOf(request);
		int number = request.GetInt("GreetID", -1);
		string currency = request.Get("Currency");
		int cost = currency == "Item_8" ? 1 : currency == "Coin" ? ItemPrices["Greeting"] : -1;
		if (number < 0 || cost < 0 || p.Greetings.Contains(number) || p.Amount(currency) < cost)
			return "-1";
		p.Add(currency, -cost);
		if (p.Greetings.Count < 5)
			p.EquippedGreetings.Add(number);
		p.Greetings.Add(number);
		List<string> f = new List<string> { p.Tickets.ToString(), p.TicketGauge.ToString(), currency, p.Amount(currency).ToString() };
		foreach (int n in p.Greetings)
			f.Add(n.ToString());
		return Join(f);
	}

	// greetwear.php: GreetWearID is "n:n:" (raw); the reply echoes the equipped set in that form, then
	// an empty field and title:desc:rewardType:count when the level mission is completed now.
	string GreetWear(Request request)
	{
		PlayerState p = PlayerOf(request);
		p.EquippedGreetings.Clear();
		foreach (string part in request.Get("GreetWearID").Split(':'))
		{
			int n;
			if (int.TryParse(part, out n) && p.Greetings.Contains(n) && !p.EquippedGreetings.Contains(n))
				p.EquippedGreetings.Add(n);
		}
		string reply = string.Empty;
		foreach (int n in p.EquippedGreetings)
			reply += n + ":";
		// A level mission completed now follows the set after an empty field.
		if (CheckLevelMission(p))
			reply += ":" + Join(LevelMissionFields(p).GetRange(1, 4));
		return reply;
	}

	static readonly string[][] SlotItems =
	{
		new string[] { "Item_1", "Item_2", "Item_3" },
		new string[] { "Item_1", "Item_2", "Item_3" },
		new string[] { "Item_4", "Item_5", "Item_6", "Item_7", "MyBuddy" },
	};

	// sloton.php: slot 1-3 gets Item ("" empties it); reply id1:count1:id2:count2:id3:count3; "-1" if refused.
	string SlotOn(Request request)
	{
		PlayerState p = PlayerOf(request);
		int slot = request.GetInt("SlotNum", 0);
		string item = request.Get("Item");
		if (slot < 1 || slot > 3)
			return "-1";
		if (item != string.Empty && Array.IndexOf(SlotItems[slot - 1], item) < 0)
			return "-1";
		p.Slots[slot - 1] = item;
		List<string> f = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			f.Add(p.Slots[i]);
			f.Add(p.Slots[i] == string.Empty ? string.Empty : p.ItemCount(p.Slots[i]).ToString());
		}
		return Join(f);
	}

	// lucky.php: one Ticket or 100 Coins for a reward drawn from LuckyRewards: type:count:message; "-1" if refused.
	string Lucky(Request request)
	{
		PlayerState p = PlayerOf(request);
		string currency = request.Get("Currency");
		int cost = currency == "Ticket" ? 1 : currency == "Coin" ? 100 : -1;
		if (cost < 0 || p.Amount(currency) < cost || LuckyRewards.Count == 0)
			return "-1";
		p.Add(currency, -cost);
		string[] reward = LuckyRewards[Random.Next(LuckyRewards.Count)];
		p.Add(reward[0], ToInt(reward[1], 0));
		return reward[0] + ":" + reward[1] + ":" + reward[2];
	}

	// charonoff.php: CharNum is the type to use, 0 for none; "1" = now in use, "0" = none in use.
	string CharOnOff(Request request)
	{
		PlayerState p = PlayerOf(request);
		string type = request.Get("CharNum");
		CharacterState c = p.Character(type);
		// The tutorial lets the player try a 10x character that is not owned.
		if (c == null || (c.Level <= 0 && type.Length < 3))
		{
			p.CurrentCharacter = string.Empty;
			return "0";
		}
		p.CurrentCharacter = type;
		return "1";
	}

	// charbuy.php: buys or upgrades CharNum to Level for Jewel jewels and Dew dews: 0:type:jewels:dews, or "-1".
	string CharBuy(Request request)
	{
		PlayerState p = PlayerOf(request);
		CharacterState c = p.Character(request.Get("CharNum"));
		int level = request.GetInt("Level", 0);
		int jewels = Math.Max(0, request.GetInt("Jewel", 0));
		int dews = Math.Max(0, request.GetInt("Dew", 0));
		if (c == null || level <= c.Level || jewels + dews < level || p.Jewels < jewels || p.ItemCount("Dew") < dews)
			return "-1";
		p.Jewels -= jewels;
		p.Add("Dew", -dews);
		c.Level = level;
		c.ExpPercent = 0;
		c.FullHP = 4 + level;
		c.CurrentHP = c.FullHP;
		c.HPTimer = 0;
		return "0:" + c.Type + ":" + p.Jewels + ":" + p.ItemCount("Dew");
	}

	// itemuse.php: Item_9 gives one HP, Item_10 fills it: item:count:type:HP:timer (5 fields); "-1" if refused.
	string ItemUse(Request request)
	{
		PlayerState p = PlayerOf(request);
		CharacterState c = p.Character(request.Get("CharNum"));
		string item = request.Get("ItemID");
		if (c == null || c.Level <= 0 || (item != "Item_9" && item != "Item_10") || p.ItemCount(item) <= 0)
			return "-1";
		p.Add(item, -1);
		c.CurrentHP = item == "Item_10" ? c.FullHP : Math.Min(c.FullHP, c.CurrentHP + 1);
		if (c.CurrentHP >= c.FullHP)
			c.HPTimer = 0;
		return item + ":" + p.ItemCount(item) + ":" + c.Type + ":" + c.CurrentHP + ":" + c.HPTimer;
	}

	// charconfirm.php: "0" = no character in use, else 1:HP:timer of the current one.
	string CharConfirm(Request request)
	{
		PlayerState p = PlayerOf(request);
		CharacterState c = p.Character(p.CurrentCharacter);
		if (c == null || c.Level <= 0)
			return "0";
		return "1:" + c.CurrentHP + ":" + c.HPTimer;
	}

	// appleonoff.php: whether friends' apples are accepted; the whole reply is 0 or 1.
	string AppleOnOff(Request request)
	{
		PlayerState p = PlayerOf(request);
		p.ReceiveApples = request.Get("AppleOnOff") == "1";
		return p.ReceiveApples ? "1" : "0";
	}
}
