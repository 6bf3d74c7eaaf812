// Stand-in for the game's server: notices, video-ad counts, unregister, push token, tutorial steps and the net-game entry (1vs1start, 1vs3start).
using System;
using System.Collections.Generic;

public sealed partial class GameServer
{
	/// <summary>Apples a net game costs.</summary>
	public int ApplesPerNetGame = 2;

	void AddMiscRoutes()
	{
		routes["notice.php"] = Notice;
		routes["vungle_remain.php"] = MovieAdRemain;
		routes["vungle_update.php"] = MovieAdUpdate;
		routes["exit.php"] = Zero;
		routes["gcm.php"] = Zero;
		routes["fte_date.php"] = Zero;
		routes["1vs1start.php"] = NetStart;
		routes["1vs3start.php"] = NetStart;
	}

	// notice.php: count, 2 unused, then 7 x {type, title, base64 body, unused} (main.php 210-239 shifted by -210).
	string Notice(Request request)
	{
		PlayerState p = PlayerOf(request);
		string[] f = new string[31];
		for (int i = 0; i < f.Length; i++)
			f[i] = string.Empty;
		int count = Math.Min(7, p.Notices.Count);
		f[0] = count.ToString();
		for (int i = 0; i < count; i++)
		{
			NoticeState n = p.Notices[i];
			f[3 + 4 * i] = n.Type.ToString();
			f[4 + 4 * i] = n.Title;
			f[5 + 4 * i] = Base64(n.Body);
		}
		return string.Join(":", f);
	}

	// vungle_remain.php: video ads left today.
	string MovieAdRemain(Request request)
	{
		return PlayerOf(request).MovieAdsLeft.ToString();
	}

	// vungle_update.php: one video ad watched: ads left, -1 when none was left.
	string MovieAdUpdate(Request request)
	{
		PlayerState p = PlayerOf(request);
		if (p.MovieAdsLeft <= 0)
			return "-1";
		p.MovieAdsLeft--;
		return p.MovieAdsLeft.ToString();
	}

	// exit.php (unregister; the whole reply is a number), gcm.php (push token) and fte_date.php
	// (tutorial step; the client ignores both replies): "0".
	string Zero(Request request)
	{
		return "0";
	}

	// 1vs1start.php / 1vs3start.php: pays the net game's apples and keeps the reward currency:
	// apples left:base64 net-server base URL:current character type:HP:timer (or type 0); -1 if refused.
	string NetStart(Request request)
	{
		PlayerState p = PlayerOf(request);
		RefillApples(p);
		if (p.Apples < ApplesPerNetGame)
			return "-1";
		p.Apples -= ApplesPerNetGame;
		RefillApples(p);
		string currency = request.Get("Currency");
		p.NetGame.Reward = currency == "Jewel" || currency == "Coin" || currency == "Apple" ? currency : "Apple";
		p.NetGame.RoomNumber = -1;
		string url = Base64("http://" + Address + "/developer/");
		CharacterState c = p.Character(p.CurrentCharacter);
		if (c == null || c.Level <= 0)
			return p.Apples + ":" + url + ":0";
		return p.Apples + ":" + url + ":" + c.Type + ":" + c.CurrentHP + ":" + c.HPTimer;
	}
}
