/// <summary>
/// Achievement and leaderboard ID strings kept as constants, so callers refer to them by field
/// name.
/// </summary>
public static class GPGSIds
{
    public const string achievement_a1 = "ACHIEVEMENT_ID_1";
    public const string achievement_a2 = "ACHIEVEMENT_ID_2";
    public const string achievement_a3 = "ACHIEVEMENT_ID_3";
    public const string achievement_a4 = "ACHIEVEMENT_ID_4";
    public const string achievement_a5 = "ACHIEVEMENT_ID_5";

    public const string leaderboard_scores = "LEADERBOARD_ID";
}
