/*
 * Gathers the package name, one leaderboard id and six achievement ids as public compile-time
 * constants, so other code can refer to them by name; being const, their values are copied into
 * each assembly that uses them when it is compiled.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public static class KingSwingGooglePlayServices
{
    public const string package_name = "com.velvizo.kingswing";

    public const string leaderboard_kings_of_swing = "LEADERBOARD_ID_PLACEHOLDER";
    public const string achievement_baby_steps = "ACHIEVEMENT_BABY_STEPS_ID_PLACEHOLDER";
    public const string achievement_count_swing = "ACHIEVEMENT_COUNT_SWING_ID_PLACEHOLDER";
    public const string achievement_baron_swing = "ACHIEVEMENT_BARON_SWING_ID_PLACEHOLDER";
    public const string achievement_duke_swing = "ACHIEVEMENT_DUKE_SWING_ID_PLACEHOLDER";
    public const string achievement_prince_swing = "ACHIEVEMENT_PRINCE_SWING_ID_PLACEHOLDER";
    public const string achievement_king_swing = "ACHIEVEMENT_KING_SWING_ID_PLACEHOLDER";
}
