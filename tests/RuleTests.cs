/*
 * Checks the rules that the achievement stats, the hi-score, the generic event manager and the
 * mushrooms keep, each through the game's own static calls. Achievement tests reset
 * AchievementsUtils before setting stats, since its values persist between tests. Event tests key
 * their listeners by a private enum and remove them before ending. The mushroom test launches the
 * game scene through Play and inspects two hand-made mushrooms.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests {

    /// <summary>
    /// Two keys, so the self-removing listener in one test never shares a list with the other
    /// test's listeners.
    /// </summary>
    enum Heard { Plain, Stopping }

    [Fact]
    public void EachAchievementThresholdIsInclusive () {
        var thresholds = new (StatsType stat, AchievementType achievement, int value)[] {
            (StatsType.TotalRedMushrooms, AchievementType.OneHundredRedMushrooms, 100),
            (StatsType.TotalRedMushrooms, AchievementType.OneThousandRedMushrooms, 1000),
            (StatsType.TotalRedMushrooms, AchievementType.TenThousandRedMushrooms, 10000),
            (StatsType.TotalBlueMushrooms, AchievementType.OneHundredFreezes, 100),
            (StatsType.TotalBlueMushrooms, AchievementType.OneThousandFreezes, 1000),
            (StatsType.TotalGameplayTime, AchievementType.OneHourOfGamePlay, 3600),
            (StatsType.TotalGameplayTime, AchievementType.TenHoursOfGamePlay, 36000),
            (StatsType.TotalGameplayTime, AchievementType.X64HoursOfGamePlay, 230400),
            (StatsType.TotalPoints, AchievementType.OneThousandPoints, 1000),
            (StatsType.TotalPoints, AchievementType.TenThousandPoints, 10000),
            (StatsType.TotalGames, AchievementType.OneHoundredGames, 100),
            (StatsType.TotalGames, AchievementType.OneThousandGames, 1000),
        };
        // Each row: at value minus one the achievement is locked, and the one-argument call must
        // bring the stat up to the threshold, e.g. 99 red mushrooms then 100.
        foreach (var threshold in thresholds) {
            // Without this, rows sharing a stat would start from the last total: 100 red plus 999
            // is already past 1000.
            AchievementsUtils.Reset ();
            AchievementsUtils.AddStatsValue (threshold.stat, threshold.value - 1);
            Assert.False (AchievementsUtils.GetStatuses ()[threshold.achievement]);
            AchievementsUtils.AddStatsValue (threshold.stat);
            Assert.True (AchievementsUtils.GetStatuses ()[threshold.achievement]);
        }
    }

    [Fact]
    public void OnlyAStrictlyHigherScoreRaisesTheHiScore () {
        AchievementsUtils.Reset ();
        AchievementsUtils.UpdateHiScoreValue (5);
        // An equal score and then a lower one must both leave 5 in place.
        AchievementsUtils.UpdateHiScoreValue (5);
        AchievementsUtils.UpdateHiScoreValue (4);
        Assert.Equal (5, AchievementsUtils.GetHiScore ());
        AchievementsUtils.UpdateHiScoreValue (6);
        Assert.Equal (6, AchievementsUtils.GetHiScore ());
    }

    [Fact]
    public void ResetClearsEveryStatAndSoEveryAchievement () {
        foreach (StatsType stat in System.Enum.GetValues (typeof (StatsType))) {
            // 300000 is above the highest threshold in the table (230400), so all 12 achievements
            // unlock.
            AchievementsUtils.AddStatsValue (stat, 300000);
        }
        Assert.Equal (12, AchievementsUtils.GetAchievementsCount ());
        AchievementsUtils.Reset ();
        Assert.All (AchievementsUtils.GetStatsValues ().Values, value => Assert.Equal (0, value));
        Assert.Equal (0, AchievementsUtils.GetAchievementsCount ());
    }

    [Fact]
    public void ListenersHearTheirEventWithItsValueUntilTheyStop () {
        int heard = 0, value = 0;
        UnityAction plain = () => heard++;
        UnityAction<int> withValue = v => value = v;
        BaseEventManager<Heard>.StartListening (Heard.Plain, plain);
        BaseEventManager<Heard>.StartListening (Heard.Plain, withValue);
        BaseEventManager<Heard>.TriggerEvent (Heard.Plain);
        // Only the valued listener takes 7; heard staying at 1 shows the valued trigger does not
        // call the plain listener.
        BaseEventManager<Heard>.TriggerEvent (Heard.Plain, 7);
        Assert.Equal ((1, 7), (heard, value));

        BaseEventManager<Heard>.StopListening (Heard.Plain, plain);
        BaseEventManager<Heard>.StopListening (Heard.Plain, withValue);
        BaseEventManager<Heard>.TriggerEvent (Heard.Plain);
        BaseEventManager<Heard>.TriggerEvent (Heard.Plain, 9);
        // Nothing moves once both listeners have stopped.
        Assert.Equal ((1, 7), (heard, value));
    }

    [Fact]
    public void AListenerMayStopWhileItsEventIsTriggered () {
        int stopping = 0, staying = 0;
        UnityAction once = null;
        // Removes itself mid-trigger; the other listener must still run on both triggers, giving
        // (1, 2).
        once = () => {
            stopping++;
            BaseEventManager<Heard>.StopListening (Heard.Stopping, once);
        };
        UnityAction other = () => staying++;
        BaseEventManager<Heard>.StartListening (Heard.Stopping, once);
        BaseEventManager<Heard>.StartListening (Heard.Stopping, other);
        BaseEventManager<Heard>.TriggerEvent (Heard.Stopping);
        BaseEventManager<Heard>.TriggerEvent (Heard.Stopping);
        Assert.Equal ((1, 2), (stopping, staying));
        // Clears the remaining listener so no later test hears it.
        BaseEventManager<Heard>.StopListening (Heard.Stopping, other);
    }

    [Fact]
    public void MushroomsTouchingEachOtherLeaveEachOtherAlone () {
        Play.Launch (SceneType.Game);
        // Stops spawning so only the two mushrooms below are on screen; they sit half a unit apart
        // and overlap.
        Play.Find<MushroomGenerator> ().enabled = false;
        var mushrooms = new[] { Play.Mushroom (MushroomColor.RED, -8, 2), Play.Mushroom (MushroomColor.BLACK, -8, 2.5f) };
        StandIn.RunSeconds (0.5f);
        // After half a second both keep their colliders and full opacity: neither acted on the
        // other.
        Assert.All (mushrooms, m => Assert.True (m.GetComponent<CircleCollider2D> ().enabled));
        Assert.All (mushrooms, m => Assert.Equal (1, m.GetComponent<SpriteRenderer> ().color.a));
    }
}
