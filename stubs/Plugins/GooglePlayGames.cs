// Stand-in for Google Play Games' multiplayer types, used only by the game's delegate declarations.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch { }

	public class Invitation { }
}
