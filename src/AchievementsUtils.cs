/*
 * Keeps play statistics in PlayerPrefs under the StatsType member names and derives achievement
 * unlocks from them. GetStatuses reads every stat and marks each achievement true once its stat
 * reaches a fixed threshold. The counting, hi-score, increment and delete helpers all work on the
 * same name keys. Save flushes the stored values to disk.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AchievementsUtils {

    public static Dictionary<StatsType, int> GetStatsValues () {
        var statsValues = new Dictionary<StatsType, int> ();
        // Each enum name doubles as the PlayerPrefs key, and a missing key reads as 0. The name is
        // parsed back to the enum value to key the result.
        foreach (var statsType in System.Enum.GetNames (typeof (StatsType))) {
            var value = PlayerPrefs.GetInt (statsType, 0);
            statsValues.Add ((StatsType) System.Enum.Parse (typeof (StatsType), statsType), value);
        }
        return statsValues;
    }

    public static Dictionary<AchievementType, bool> GetStatuses () {
        var statuses = new Dictionary<AchievementType, bool> ();
        var statsValues = GetStatsValues ();

        // For example, a TotalRedMushrooms value of 150 unlocks OneHundredRedMushrooms but not
        // OneThousandRedMushrooms. The gameplay-time thresholds of 3600, 36000 and 230400 equal 1,
        // 10 and 64 hours counted in seconds.
        AddAchievementStatus (statuses, statsValues, StatsType.TotalRedMushrooms, AchievementType.OneHundredRedMushrooms, 100);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalRedMushrooms, AchievementType.OneThousandRedMushrooms, 1000);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalRedMushrooms, AchievementType.TenThousandRedMushrooms, 10000);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalBlueMushrooms, AchievementType.OneHundredFreezes, 100);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalBlueMushrooms, AchievementType.OneThousandFreezes, 1000);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalGameplayTime, AchievementType.OneHourOfGamePlay, 3600);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalGameplayTime, AchievementType.TenHoursOfGamePlay, 36000);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalGameplayTime, AchievementType.X64HoursOfGamePlay, 230400);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalPoints, AchievementType.OneThousandPoints, 1000);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalPoints, AchievementType.TenThousandPoints, 10000);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalGames, AchievementType.OneHoundredGames, 100);
        AddAchievementStatus (statuses, statsValues, StatsType.TotalGames, AchievementType.OneThousandGames, 1000);

        return statuses;
    }

    /// <summary>
    /// The result is the number of true entries, so it ranges from 0 to the number of achievements
    /// added in GetStatuses.
    /// </summary>
    public static int GetAchievementsCount () {
        var statuses = GetStatuses ();
        var count = 0;
        foreach (var item in statuses) {
            count += item.Value ? 1 : 0;
        }
        return count;
    }

    public static void UpdateValue (AchievementType achievementType, int value) {
        PlayerPrefs.SetInt (achievementType.ToString (), value);
    }

    public static int GetHiScore () {
        return PlayerPrefs.GetInt (StatsType.HiScore.ToString (), 0);
    }

    public static void UpdateHiScoreValue (int score) {
        var prevHiScore = GetHiScore ();
        // Only a strictly higher score is written, so equal or lower scores leave the stored value
        // unchanged.
        if (score > prevHiScore) {
            PlayerPrefs.SetInt (StatsType.HiScore.ToString (), score);
        }
    }

    /// <summary>
    /// The stat is read, then written back increased by add, which defaults to 1. A key that was
    /// never set starts from 0.
    /// </summary>
    public static void AddStatsValue (StatsType statsType, int add = 1) {
        var value = PlayerPrefs.GetInt (statsType.ToString (), 0);
        PlayerPrefs.SetInt (statsType.ToString (), value + add);
    }

    /// <summary>
    /// Only keys named after StatsType members are deleted, HiScore included. Keys written by
    /// UpdateValue under achievement names are left in place.
    /// </summary>
    public static void Reset () {
        foreach (var statsType in System.Enum.GetNames (typeof (StatsType))) {
            PlayerPrefs.DeleteKey (statsType);
        }
    }

    public static void Save () {
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// Add throws if an achievement type is added twice in one call. The stats lookup succeeds
    /// because GetStatsValues fills every StatsType.
    /// </summary>
    static void AddAchievementStatus (Dictionary<AchievementType, bool> statuses, Dictionary<StatsType, int> stats, StatsType statsKey, AchievementType achievementType, int minValue) {
        var value = stats[statsKey];
        statuses.Add (achievementType, value >= minValue);
    }
}
