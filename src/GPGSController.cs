using GooglePlayGames;

/// <summary>
/// Handles Google Play Games: sign-in, leaderboards and achievements
/// </summary>
public static class GPGSController
{
    public static void Initialize()
    {
        PlayGamesPlatform.Activate();

        // sign in again when the player chose it before
        if (GamePersistence.gameData.gpgsLogin)
            SignIn();
    }

    public static void SignIn()
    {
        PlayGamesPlatform.Instance.Authenticate();
    }

    public static bool IsSignedIn()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public static void ShowLeaderboards()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSResources.leaderboard_best_score);
    }

    public static void ShowAchievements()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }
}
