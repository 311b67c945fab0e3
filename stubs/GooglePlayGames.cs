// Stand-in for Google Play Games, a sign-in service that can't be had here: sign-in always
// succeeds and is remembered until the platform is activated again.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        private bool authenticated;

        public static void Activate() { Instance = new PlayGamesPlatform(); }

        public void Authenticate() { authenticated = true; }

        public bool IsAuthenticated() { return authenticated; }

        public void ShowLeaderboardUI(string leaderboardId) { System.Console.WriteLine("leaderboard " + leaderboardId + " shown"); }

        public void ShowAchievementsUI() { System.Console.WriteLine("achievements shown"); }
    }
}
