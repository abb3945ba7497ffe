// Stand-in for the Google Play Games plug-in: only the Invitation type src/GooglePlayGames names.
namespace GooglePlayGames.BasicApi.Multiplayer {
	public class Invitation {
	}
}
