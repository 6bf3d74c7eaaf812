// Stand-in for the game's server: one player's net game (room, reward and the stand-in opponent).
/// <summary>The player's net game. RoomNumber -1 means no room.</summary>
public sealed class NetGameState
{
	public int RoomNumber = -1;
	public string Reward = "Coin";
	public int Polls;
}
