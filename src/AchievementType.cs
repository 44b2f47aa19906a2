/// <summary>
/// The twelve achievements; their count is the total shown on the main menu.
/// </summary>
public enum AchievementType {
    OneHundredRedMushrooms,
    OneThousandRedMushrooms,
    TenThousandRedMushrooms,
    OneHundredFreezes,
    OneThousandFreezes,
    OneHourOfGamePlay,
    TenHoursOfGamePlay,
    X64HoursOfGamePlay,
    OneThousandPoints,
    TenThousandPoints,
    OneHoundredGames,
    OneThousandGames
}
