/// <summary>
/// Holds string constants for one achievement ID and one leaderboard ID.
/// </summary>
public static class GPGSResources{
    // achievements
    public const string achievement_just_starting = "ACHIEVEMENT_JUST_STARTING_ID";

    // leaderboards
    public const string leaderboard_best_score = "LEADERBOARD_BEST_SCORE_ID";
}
