/// <summary>
/// Each name is also the stat's PlayerPrefs key. TotalGameplayTime is in seconds.
/// </summary>
public enum StatsType {
    TotalRedMushrooms,
    TotalBlueMushrooms,
    TotalGameplayTime,
    TotalPoints,
    TotalGames,
    HiScore
}
