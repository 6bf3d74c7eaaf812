// Stand-in for the game's server: one player's net game (room, reward and the stand-in opponent).
/// <summary>The player's net game. RoomNumber -1 means no room.</summary>
public sealed class NetGameState
{
	public int RoomNumber = -1;
	// The reward currency chosen at 1vs1start (Jewel, Coin or Apple) and the reward won so far in this challenge.
	public string Reward = "Apple";
	public int PendingReward;
	// The match: ended once State 5 came; Won is its outcome.
	public bool Ended;
	public bool Won;
	public int GPChange;
	public int RankChange;
	public string UsedItem = string.Empty;
	public System.Collections.Generic.List<MissionState> MissionsDone = new System.Collections.Generic.List<MissionState>();
	public bool LevelMissionDone;
	// The room's level (server numbering 1-8), the stand-in opponent's counts so far and the State 4 steps it played.
	public int Level = 2;
	public int RivalFruits;
	public int RivalServes;
	public int Steps;
	// The stand-in opponent's final numbers: fruit, serving, bonus, total, combo score, combo count, max combo, etc bonus.
	public int[] Rival = new int[8];
}
