/// <summary>
/// Shared tuning values: start and freeze durations, spawn intervals per mushroom color, game-over
/// delay, point values, and name prefixes matched against object names. The fields are static but
/// not readonly, so any code can change them at runtime.
/// </summary>
public static class GameConsts {
	public static int startTimeSeconds = 60;
    public static string characterNamePrefix = "bone_";
	public static string mushroomNamePrefix = "Mushroom";
	public static string groundPrefix = "GameFieldBottomLimit";
	public static int timeFreezeSeconds = 7;

    public static float mushroomRedTimeInterval = 1f;
    public static float mushroomBlueTimeInterval = 10f;
    public static float mushroomBlackTimeInterval = 5f;

    public static float gameOverSeconds = 3f;

    public static int mushroomPoints = 1;
    public static int mushroomRedJumpPoints = 4;
    public static int mushroomBlueJumpPoints = 7;
}
