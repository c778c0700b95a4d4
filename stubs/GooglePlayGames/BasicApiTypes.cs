// Stand-in for the Google Play Games plugin's BasicApi types that src/GooglePlayGames names but does not hold: bare types.
namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
	}

	public class Invitation
	{
	}
}
