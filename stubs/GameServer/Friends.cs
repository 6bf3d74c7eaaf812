// Stand-in for the game's server: friends, apples between friends, invites and the gift box.
using System;
using System.Collections.Generic;

public sealed partial class GameServer
{
	/// <summary>Invite rewards: reached at 10, 20 and 30 invites, each {type, count}.</summary>
	public string[][] InviteRewards =
	{
		new string[] { "Jewel", "5" },
		new string[] { "Jewel", "10" },
		new string[] { "Jewel", "20" },
	};

	public int MaxInvites = 30;

	void AddFriendRoutes()
	{
		routes["friendbox.php"] = FriendBox;
		routes["friends.php"] = FriendsMenu;
		routes["friendinfo.php"] = FriendInfo;
		routes["friendscomp.php"] = FriendsComp;
		routes["invite.php"] = Invite;
		routes["giftbox.php"] = GiftBox;
		routes["giftget.php"] = GiftGet;
		routes["friendappleget.php"] = FriendAppleGet;
		routes["friendapplesend.php"] = FriendAppleSend;
	}

	/// <summary>The other player whose Google or Facebook id this is, or null.</summary>
	PlayerState PlayerWithId(string id)
	{
		if (id == string.Empty)
			return null;
		foreach (PlayerState other in players.Values)
		{
			if (other.GoogleId == id || other.FacebookId == id)
				return other;
		}
		return null;
	}

	/// <summary>The friend entry for an id: an existing one, or a new one when that id is a player known here.</summary>
	FriendState FriendOf(PlayerState p, string id, string network)
	{
		FriendState f = p.Friends.Find(x => x.Id == id);
		if (f != null || id == string.Empty)
			return f;
		PlayerState other = PlayerWithId(id);
		if (other == null || other == p)
			return null;
		f = new FriendState(id);
		f.Network = network;
		p.Friends.Add(f);
		return f;
	}

	/// <summary>The apple a friend sent, waiting in the gift box, or null.</summary>
	static GiftState AppleFrom(PlayerState p, string id)
	{
		return p.Gifts.Find(x => x.Sender == id && x.ItemType == "Apple");
	}

	// friendbox.php: of the Google and Facebook ids sent, those who play: n, then n x {id, "1" can send today,
	// "1" has an apple to take, Google|Facebook}. The player's own Facebook id comes with it, as with main.php.
	string FriendBox(Request request)
	{
		PlayerState p = PlayerOf(request);
		p.FacebookId = request.Get("FacebookID");
		List<FriendState> found = new List<FriendState>();
		foreach (string id in request.Get("FriendID").Split(':'))
		{
			FriendState f = FriendOf(p, id, "Google");
			if (f != null && !found.Contains(f))
				found.Add(f);
		}
		foreach (string id in request.Get("FriendIDFacebook").Split(':'))
		{
			FriendState f = FriendOf(p, id, "Facebook");
			if (f != null && !found.Contains(f))
				found.Add(f);
		}
		List<string> fields = new List<string> { found.Count.ToString() };
		foreach (FriendState f in found)
		{
			fields.Add(f.Id);
			fields.Add(f.SentToday ? "0" : "1");
			fields.Add(AppleFrom(p, f.Id) != null ? "1" : "0");
			fields.Add(f.Network == "Facebook" ? "Facebook" : "Google");
		}
		return Join(fields);
	}

	// friends.php: invites so far, then 3 x {invites needed, reward type, count, "1" = taken} (13 fields).
	string FriendsMenu(Request request)
	{
		PlayerState p = PlayerOf(request);
		List<string> fields = new List<string> { p.InvitedFriends.ToString() };
		for (int i = 0; i < 3; i++)
		{
			fields.Add(((i + 1) * 10).ToString());
			fields.Add(InviteRewards[i][0]);
			fields.Add(InviteRewards[i][1]);
			fields.Add(p.InviteRewardTaken[i] ? "1" : "0");
		}
		return Join(fields);
	}

	// friendinfo.php: FriendID is encoded with "NICK_HASH_KEY": 0:level:GP:rank:character:character level; -2 unknown.
	string FriendInfo(Request request)
	{
		PlayerState p = PlayerOf(request);
		string id = NickCode.Decode(request.Get("FriendID"), NickCode.HashKey);
		PlayerState other = PlayerWithId(id);
		if (other != null)
		{
			CharacterState c = other.Character(other.CurrentCharacter);
			bool has = c != null && c.Level > 0;
			return "0:" + other.Level + ":" + other.GP + ":" + other.WorldRank + ":" + (has ? c.Type : "0") + ":" + (has ? c.Level : 0);
		}
		FriendState f = p.Friends.Find(x => x.Id == id);
		if (f != null)
			return "0:" + f.Level + ":" + f.GP + ":" + f.Rank + ":0:0";
		return "-2";
	}

	// friendscomp.php: takes an invite reward reached and not taken yet: type:new total; -1 if none.
	// CompFriendNum names the tier (1-3 or 10/20/30); otherwise the first one due is taken.
	string FriendsComp(Request request)
	{
		PlayerState p = PlayerOf(request);
		int asked = request.GetInt("CompFriendNum", 0);
		int tier = asked >= 1 && asked <= 3 ? asked - 1 : asked >= 10 && asked <= 30 && asked % 10 == 0 ? asked / 10 - 1 : -1;
		if (tier < 0)
		{
			for (int i = 0; i < 3 && tier < 0; i++)
			{
				if (!p.InviteRewardTaken[i] && p.InvitedFriends >= (i + 1) * 10)
					tier = i;
			}
		}
		if (tier < 0 || p.InviteRewardTaken[tier] || p.InvitedFriends < (tier + 1) * 10)
			return "-1";
		p.InviteRewardTaken[tier] = true;
		string type = InviteRewards[tier][0];
		p.Add(type, ToInt(InviteRewards[tier][1], 0));
		return type + ":" + p.Amount(type);
	}

	// invite.php: HashID is the invited id encoded with "NICK_HASH_KEY": the new invite count; -1 already invited, -30 at the limit.
	string Invite(Request request)
	{
		PlayerState p = PlayerOf(request);
		string id = NickCode.Decode(request.Get("HashID"), NickCode.HashKey);
		if (id == string.Empty || p.InvitedIds.Contains(id))
			return "-1";
		if (p.InvitedFriends >= MaxInvites)
			return "-30";
		p.InvitedIds.Add(id);
		p.InvitedFriends++;
		return p.InvitedFriends.ToString();
	}

	// giftbox.php: n, then n x {sender, type, count}.
	string GiftBox(Request request)
	{
		PlayerState p = PlayerOf(request);
		List<string> fields = new List<string> { p.Gifts.Count.ToString() };
		foreach (GiftState g in p.Gifts)
		{
			fields.Add(g.Sender);
			fields.Add(g.ItemType);
			fields.Add(g.Count.ToString());
		}
		return Join(fields);
	}

	// giftget.php: takes one gift (or all with GiftKind=All) once: pairs {type, new total}; "0" when there is no such gift.
	string GiftGet(Request request)
	{
		PlayerState p = PlayerOf(request);
		string sender = request.Get("FromFriend");
		if (sender != "1004" && sender != "2000" && sender != "2001")
			sender = NickCode.Decode(sender, NickCode.GiftKey);
		string kind = request.Get("GiftKind");
		int count = request.GetInt("GiftNum", -1);

		List<GiftState> taken = new List<GiftState>();
		if (kind == "All")
			taken.AddRange(p.Gifts);
		else
		{
			GiftState g = p.Gifts.Find(x => x.Sender == sender && x.ItemType == kind && (count < 0 || x.Count == count));
			if (g != null)
				taken.Add(g);
		}
		if (taken.Count == 0)
			return "0";

		List<string> types = new List<string>();
		foreach (GiftState g in taken)
		{
			p.Gifts.Remove(g);
			p.Add(g.ItemType, g.Count);
			if (!types.Contains(g.ItemType))
				types.Add(g.ItemType);
		}
		List<string> fields = new List<string>();
		foreach (string type in types)
		{
			fields.Add(type);
			fields.Add(Math.Max(0, p.Amount(type)).ToString());
		}
		return Join(fields);
	}

	// friendappleget.php: takes the apple a friend sent (the gift from that friend): the new apple total; -1 if there is none.
	string FriendAppleGet(Request request)
	{
		PlayerState p = PlayerOf(request);
		FriendState f = FriendOf(p, request.Get("FriendID"), request.Get("GoogleOrFacebook"));
		GiftState g = f == null ? null : AppleFrom(p, f.Id);
		if (g == null)
			return "-1";
		p.Gifts.Remove(g);
		p.Apples += g.Count;
		return p.Apples.ToString();
	}

	// friendapplesend.php: sends a friend who plays (found by their Google or Facebook id) an apple once a day; it
	// arrives in the friend's gift box from this player's id on that network: 1 sent; -2 (the client marks 1, 0, 2
	// and -1 alike as sent, and leaves the row as it was for others) an unknown id, no id of this player's on that
	// network, or already sent today.
	string FriendAppleSend(Request request)
	{
		PlayerState p = PlayerOf(request);
		string id = request.Get("FriendID");
		FriendState f = FriendOf(p, id, request.Get("GoogleOrFacebook"));
		PlayerState other = PlayerWithId(id);
		string from = f == null ? string.Empty : f.Network == "Facebook" ? p.FacebookId : p.GoogleId;
		if (other == null || from == string.Empty || f.SentToday)
			return "-2";
		f.SentToday = true;
		if (other.ReceiveApples)
			other.Gifts.Add(new GiftState(from, "Apple", 1));
		return "1";
	}
}
