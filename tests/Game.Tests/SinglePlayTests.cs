using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Single play on three pans (SC_Play_Single) and on four (SC_Play_Single24), from the
/// program's start through game select.</summary>
public class SinglePlayTests
{
	// Each lane's screen x at column 5 (Script_PlayBoard.LaneAt: 480 + 39 x), at a height inside the board.
	internal static readonly float[] Lanes3 = { 265.5f, 468.3f, 667.6f };
	internal static readonly float[] Lanes4 = { 265.5f, 399.7f, 533.4f, 667.6f };
	// Game select's arrows from the first selection, one star (game level 6): up steps 1 -> 2 -> 4 -> 5 (game levels 1, 5, 3)
	// at player level 10, down 1 -> 6 (game level 4) at player level 17.
	internal const float Up = 849, Down = 199;
	const float LaneY = 400;

	internal static List<Script_FruitsModel>[] Board(int lanes)
	{
		List<Script_FruitsModel>[] board = new List<Script_FruitsModel>[lanes];
		for (int i = 0; i < lanes; i++) board[i] = new List<Script_FruitsModel>();
		foreach (GameObject go in Engine.AllObjects)
		{
			Script_FruitsModel f = go.activeInHierarchy ? go.GetComponent<Script_FruitsModel>() : null;
			if (f != null && f.iRow >= 1) board[f.iRow - 1].Add(f);
		}
		foreach (List<Script_FruitsModel> lane in board) lane.Sort((a, b) => a.iColumn.CompareTo(b.iColumn));
		return board;
	}

	static int Front(List<Script_FruitsModel> lane, int k = 0) { return lane.Count > k ? lane[lane.Count - 1 - k]._Type_Fruit : -1; }

	/// <summary>A move (from, to): a match of the wanted kind, any match, a pair of the wanted kind,
	/// any pair that breaks none, else a move that changes with step.</summary>
	internal static int[] NextMove(List<Script_FruitsModel>[] board, int want = -1, int step = 0)
	{
		int n = board.Length;
		for (int pass = 0; pass < 5; pass++)
			for (int to = 0; to < n; to++)
				for (int from = 0; from < n; from++)
				{
					if (from == to || board[to].Count >= 8) continue;
					int t = Front(board[from]);
					bool wanted = want < 0 || t == want;
					bool pair = Front(board[to]) == t, triple = pair && Front(board[to], 1) == t;
					if (pass == 0 && triple && wanted) return new[] { from, to };
					if (pass == 1 && triple) return new[] { from, to };
					if (pass == 2 && pair && wanted && Front(board[from], 1) != t) return new[] { from, to };
					if (pass == 3 && pair && Front(board[from], 1) != t) return new[] { from, to };
					if (pass == 4 && (from + 2 * to + step) % n == 0 && Front(board[from], 1) != t) return new[] { from, to };
				}
		return null;
	}

	/// <summary>The front guest (nearest the counter) and the colours it waits for: a guest its one,
	/// a pudding its two; none while it is served or leaving, none for a frog.</summary>
	static int[] Wants()
	{
		GameObject front = null;
		foreach (GameObject go in Engine.AllObjects)
			if (go.activeInHierarchy && go.name.StartsWith("Guest") && go.transform.parent == null && (front == null || go.transform.position.y < front.transform.position.y)) front = go;
		if (front == null) return new int[0];
		Script_Guest guest = front.GetComponent<Script_Guest>();
		if (guest != null) return guest.iStatus == 0 ? new[] { guest._GuestStartColor } : new int[0];
		Script_Guest2 pudding = front.GetComponent<Script_Guest2>();
		if (pudding != null && pudding.iStatus == 0) return pudding._GuestStartColor;
		return new int[0];
	}

	static Script_JuicyBtn Juice(int colour)
	{
		GameObject btn = GameObject.Find("JuiceBtn0" + (colour + 1));
		return btn == null ? null : btn.GetComponent<Script_JuicyBtn>();
	}

	/// <summary>Taps a juice button, then the serve button.</summary>
	static void Serve(Run run, int colour)
	{
		Rect face = Juice(colour).transform.Find("JuiceBtnBase").guiTexture.pixelInset;
		run.Click(face.x + face.width / 2, 640 - face.y - face.height / 2);
		run.Click(853, 560);
		run.Frames(10);
	}

	internal static void Move(Run run, float[] lanes, int from, int to)
	{
		run.Click(lanes[from], LaneY);
		run.Click(lanes[to], LaneY);
		run.Frames(2);
	}

	/// <summary>Moves fruits on three pans until a juice button of a colour that ok takes holds juice; that colour.</summary>
	static int MatchUntil(Run run, System.Func<int, bool> ok)
	{
		for (int i = 0; i < 60; i++)
		{
			for (int c = 0; c < 3; c++) if (Juice(c).GetFillJuice() > 0 && ok(c)) return c;
			int[] m = NextMove(Board(3), -1, i);
			if (m == null) run.Frames(5);
			else Move(run, Lanes3, m[0], m[1]);
		}
		return -1;
	}

	/// <summary>Plays until done (or the result page): serves the front guest when its juice is
	/// ready, else moves fruits to match; the colours served are kept in served.</summary>
	internal static void Play(Run run, float[] lanes, System.Func<bool> done = null, List<int> served = null)
	{
		for (int i = 0; i < 2000 && GameObject.Find("ResultPage_Sgl(Clone)") == null && (done == null || !done()); i++)
		{
			int[] wants = Wants();
			int ready = -1;
			foreach (int c in wants) if (ready < 0 && Juice(c) != null && Juice(c).GetFillJuice() > 0) ready = c;
			if (ready >= 0)
			{
				Serve(run, ready);
				if (served != null) served.Add(ready);
				continue;
			}
			int[] m = NextMove(Board(lanes.Length), wants.Length > 0 ? wants[0] : -1, i);
			if (m == null) run.Frames(5);
			else Move(run, lanes, m[0], m[1]);
		}
	}

	/// <summary>From the start to the first frame of play: main menu Game, game select (the level
	/// mission's popup closed, the arrows clicked), Ready, Start, then the start banner, Ready and Go.</summary>
	internal static void StartLevel(Run run, string scene, float arrow = 0, int clicks = 0)
	{
		run.LogIn();
		run.Click(830, 470);
		Assert.True(run.Until("SC_GameSelect"));
		run.Frames(60);
		run.Click(783, 160);
		run.Frames(30);
		for (int i = 0; i < clicks; i++) { run.Click(arrow, 292); run.Frames(2); }
		run.Click(771, 512);
		run.Frames(30);
		run.Click(883, 568);
		Assert.True(run.Until(scene, 600));
		run.Frames(220);
	}

	internal static int Field(string request, string name)
	{
		return int.Parse(Regex.Match(request, "[?&]" + name + "=([0-9]+)").Groups[1].Value);
	}

	internal static string Request(Run run, string path)
	{
		Match m = Regex.Match(run.Output.ToString(), "GET /google/" + path + @"\?\S*");
		Assert.True(m.Success, path + " was not requested");
		return m.Value;
	}

	/// <summary>The result page's Next, back to game select.</summary>
	internal static void Next(Run run)
	{
		run.Frames(200);
		run.Click(813, 565);
		Assert.True(run.Until("SC_GameSelect"));
		run.Frames(60);
	}

	// ---- three pans ----

	[Fact]
	public void WholeGameOnThreePansServesGuestsAndSendsTheScoreTheResultPageShows()
	{
		using (Run run = Run.Veteran())
		{
			StartLevel(run, "SC_Play_Single", Up, 3);
			Assert.Equal(3, gameManager.instance._GameLevel);
			Play(run, Lanes3);
			run.Frames(200);
			string end = Request(run, "singleend.php");
			int score = Field(end, "GameScore");
			// Mode 5 is game level 3; every match is three fruits; guests were served and combos counted.
			Assert.Equal(5, Field(end, "GameMode"));
			Assert.Equal(0, Field(end, "Fruit") % 3);
			Assert.True(Field(end, "Serving") > 0 && Field(end, "ServingScore") > 0 && Field(end, "Combo") > 0, end);
			// The total is the fruits', the guests' and the bonus.
			List<int> page = run.Numbers("Common/number_resultscore");
			Assert.Contains(score, page);
			Assert.Contains(score - Field(end, "ServingScore") - Field(end, "BonusScore"), page);
			Assert.Contains(Field(end, "Serving"), page);
			Assert.Contains(score, run.Player.LevelScores);
			// Each row's label stands beside it: the fruit row (y 322) and the total (y 502).
			string screen = run.Screen();
			Assert.Contains("Label (262,309,150,40) Fruits", screen);
			Assert.Contains("Label (262,489,150,40) Total", screen);

			// Game select reads the new best from userscore.php and shows it.
			Next(run);
			Assert.Equal(score, gameManager.instance._MySglLevelScore[2]);
			Assert.Equal(score.ToString(), Strip("Common/number_ranklist"));
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void BackKeyGiveUpStopsTheGameAndReturnsToGameSelect()
	{
		using (Run run = Run.Veteran())
		{
			StartLevel(run, "SC_Play_Single", Up, 1);
			Move(run, Lanes3, 0, 2);
			run.Host.Execute("back");
			run.Frames(5);
			Assert.Contains("Give Up", run.Screen());
			run.Click(516, 418);
			Assert.True(run.Until("SC_GameSelect"));
			Request(run, "singlestop.php");
			Assert.DoesNotContain("singleend.php", run.Output.ToString());
			Assert.Equal(0, run.Player.GamesPlayed);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void AGameWithNoFruitDeliveredEndsWithNoBonusAndAScoreOfNothing()
	{
		using (Run run = Run.Veteran())
		{
			StartLevel(run, "SC_Play_Single", Up, 3);
			// No move at all: 35 fruits or fewer add no bonus, so nothing takes the score below 0.
			for (int i = 0; i < 100 && !run.Output.ToString().Contains("singleend.php"); i++) run.Frames(60);
			string end = Request(run, "singleend.php");
			Assert.Contains("&GameScore=0&", end);
			Assert.Contains("&BonusScore=0&", end);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ShuffleItemGivesEveryWaitingGuestTheColourWithJuiceReady()
	{
		using (Run run = Run.Veteran())
		{
			run.Player.Items["Item_3"] = 2;
			run.Player.Slots[0] = "Item_3";
			StartLevel(run, "SC_Play_Single", Up, 3);
			// One match: only its colour's button holds juice, and a guest waits for another colour.
			int colour = MatchUntil(run, c => true);
			Assert.Equal(1, Juice(0).GetFillJuice() + Juice(1).GetFillJuice() + Juice(2).GetFillJuice());
			Assert.Contains(GuestColours(), c => c != colour);

			run.Click(57, 387);
			run.Frames(5);
			Assert.All(GuestColours(), c => Assert.Equal(colour, c));
			Play(run, Lanes3);
			run.Frames(100);
			Assert.Contains("UseItem=Item_3:1:", Request(run, "singleend.php"));
			Assert.Equal(1, run.Player.ItemCount("Item_3"));
			Assert.Empty(run.Errors);
		}
	}

	/// <summary>The digits of a strip drawn with overlapping cells, left to right, commas left out.</summary>
	internal static string Strip(string strip)
	{
		List<DrawnControl> cells = new List<DrawnControl>(GUI.LastFrame).FindAll(c => c.Text != null && c.Text.StartsWith("[" + strip + "]#") && !c.Text.EndsWith("#10"));
		cells.Sort((a, b) => a.Rect.x.CompareTo(b.Rect.x));
		return string.Concat(cells.ConvertAll(c => c.Text.Substring(strip.Length + 3)));
	}

	static List<int> GuestColours()
	{
		List<int> colours = new List<int>();
		foreach (GameObject go in Engine.AllObjects)
			if (go.activeInHierarchy && go.GetComponent<Script_Guest>() != null) colours.Add(go.GetComponent<Script_Guest>()._GuestStartColor);
		return colours;
	}

	// ---- four pans ----

	[Fact]
	public void WholeGameOnFourPansSendsItsScoreAndReturnsToGameSelect()
	{
		using (Run run = Run.Veteran())
		{
			run.Player.Items["Item_2"] = 2;
			run.Player.Slots[0] = "Item_2";
			StartLevel(run, "SC_Play_Single24");
			Assert.Equal(6, gameManager.instance._GameLevel);
			// 19 frames on, the seeded game's gift box holds one more of the first slot's item.
			run.Frames(19);
			Play(run, Lanes4);
			run.Frames(200);
			string end = Request(run, "singleend.php");
			int score = Field(end, "GameScore");
			Assert.Equal(1, Field(end, "GameMode"));
			Assert.True(Field(end, "Fruit") >= 9, end);
			Assert.Contains("UseItem=Item_2:-1:", end);
			Assert.Equal(3, run.Player.ItemCount("Item_2"));
			Assert.Contains(score, run.Numbers("Common/number_resultscore"));
			Next(run);
			Assert.Contains(score, run.Player.LevelScores);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void GreenMatchFillsTheFourthJuiceButtonAndServesAGuestWhoWantsGreen()
	{
		using (Run run = Run.Veteran(17))
		{
			StartLevel(run, "SC_Play_Single24", Down, 1);
			Assert.Equal(4, gameManager.instance._GameLevel);
			List<int> served = new List<int>();
			Play(run, Lanes4, () => served.Contains(3), served);
			// The green juice went to the front guest, who waited for green: the serve scores.
			Assert.Contains(3, served);
			Play(run, Lanes4);
			run.Frames(100);
			Assert.True(Field(Request(run, "singleend.php"), "ServingScore") > 0);
			Assert.Empty(run.Errors);
		}
	}

	// ---- single-play rules ----

	[Fact]
	public void WrongColourServeSendsTheGuestAwayAndTheQueueStepsForward()
	{
		using (Run run = Run.Veteran())
		{
			StartLevel(run, "SC_Play_Single", Up, 3);
			int colour = MatchUntil(run, c => Wants().Length > 0 && System.Array.IndexOf(Wants(), c) < 0);
			int[] wants = Wants();
			int cups = Juice(colour).GetFillJuice();
			Serve(run, colour);
			run.Frames(30);
			// The cup is spent and the next guest waits at the front.
			Assert.Equal(cups - 1, Juice(colour).GetFillJuice());
			Assert.NotEqual(wants, Wants());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void ChainOfMatchesLightsThePansUntilTheComboGaugeRunsOut()
	{
		using (Run run = Run.Veteran())
		{
			StartLevel(run, "SC_Play_Single", Up, 1);
			Renderer pan = GameObject.Find("PAN3_sel_1").GetComponent<Renderer>();
			for (int i = 0; i < 60 && !pan.enabled; i++)
			{
				int[] m = NextMove(Board(3), -1, i);
				if (m == null) run.Frames(5);
				else Move(run, Lanes3, m[0], m[1]);
			}
			Assert.True(pan.enabled, "no chain began");
			Assert.Contains("[Common/number_combo]", run.Screen());
			// No match for five seconds: the chain breaks.
			run.Frames(150);
			Assert.False(pan.enabled);
			Assert.DoesNotContain("[Common/number_combo]", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	/// <summary>The count a bomb's two digit renderers show (each a strip of ten digits).</summary>
	static int BombCount(Script_FruitsModel fruit)
	{
		Transform bg = fruit.transform.FindChild("bombBg");
		float ten = bg.FindChild("timeTen").renderer.material.GetTextureOffset("_MainTex").x;
		float one = bg.FindChild("timeOne").renderer.material.GetTextureOffset("_MainTex").x;
		return (int)System.Math.Round(ten * 10) * 10 + (int)System.Math.Round(one * 10);
	}

	[Fact]
	public void TheFirstBombCheckRollsOnceSoFewGamesHaveABombBeforeTheSecondCheck()
	{
		// A check second (8 s elapsed, then every 5 s) rolls 15 in 100 once, not on each of its frames.
		int armed = 0;
		for (int seed = 1; seed <= 6; seed++)
			using (Run run = Run.Veteran())
			{
				StartLevel(run, "SC_Play_Single", Up, 1);
				UnityEngine.Random.seed = seed;
				int full = -1;
				for (int i = 0; i < 900; i++)
				{
					run.Frames(1);
					List<int> clock = run.Numbers("Common/number_timeattack");
					if (clock.Count == 0) continue;
					if (full < 0) full = clock[0];
					// Up to 12 s elapsed: past the first check, before the second.
					if (full - clock[0] >= 12) break;
					bool bomb = false;
					foreach (List<Script_FruitsModel> lane in Board(3))
						foreach (Script_FruitsModel f in lane) bomb |= f.IsFruitBomb();
					if (bomb) { armed++; break; }
				}
				Assert.Empty(run.Errors);
			}
		Assert.True(armed <= 2, armed + " of 6 games armed a bomb at the first check");
	}

	[Fact]
	public void BombCountsDownEachHalfSecondAndBelowFourRunsOutLeavingTheFruitInPlace()
	{
		using (Run run = Run.Veteran())
		{
			StartLevel(run, "SC_Play_Single", Up, 1);
			// Above player level 2 the UI's timer arms a bomb (15 in 100) from 8 s on, every 5 s: a lane's third fruit, at 15.
			Script_FruitsModel bomb = null;
			for (int i = 0; i < 900 && bomb == null; i++)
			{
				run.Frames(1);
				foreach (List<Script_FruitsModel> lane in Board(3))
					if (lane.Count == 5 && lane[2].IsFruitBomb()) bomb = lane[2];
			}
			Assert.NotNull(bomb);
			int lane0 = bomb.iRow, column = bomb.iColumn, kind = bomb._Type_Fruit;
			List<int> counts = new List<int>();
			bool flashed = false;
			for (int i = 0; i < 300 && bomb.IsFruitBomb(); i++)
			{
				if (counts.Count == 0 || counts[counts.Count - 1] != BombCount(bomb)) counts.Add(BombCount(bomb));
				flashed |= !bomb.renderer.material.color.Equals(new Color(1, 1, 1, 1));
				run.Frames(1);
			}
			Assert.Equal(new List<int> { 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4 }, counts);
			Assert.True(flashed);
			// Run out: the bomb and its counter are gone, the fruit stays as it was, its colour back, and the miss effect plays.
			Assert.False(bomb.transform.FindChild("bombBg").renderer.enabled);
			Assert.True(bomb.gameObject.activeInHierarchy);
			Assert.Equal(new[] { lane0, column, kind }, new[] { bomb.iRow, bomb.iColumn, bomb._Type_Fruit });
			Assert.Equal(new Color(1, 1, 1, 1), bomb.renderer.material.color);
			Assert.Contains(Engine.AllObjects, o => o.GetComponent<Script_FruitBombMissEff>() != null && o.renderer.enabled);
			Assert.Empty(run.Errors);
		}
	}
}
