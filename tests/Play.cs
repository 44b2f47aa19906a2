using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Runs the example's scenes as the game joins them, with PlayerPrefs in a file of the tests' own.
/// </summary>
static class Play {

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Initialize () {
        Environment.SetEnvironmentVariable ("UNITY_STANDIN_PREFS", Path.Combine (Path.GetTempPath (), "standin-tests.prefs"));
        Scenes.Register ();
    }

    /// <summary>
    /// A new run of the game in that scene, with these stats saved and all others cleared.
    /// </summary>
    public static void Launch (SceneType scene, params (StatsType type, int value)[] stats) {
        AchievementsUtils.Reset ();
        foreach (var stat in stats) {
            AchievementsUtils.AddStatsValue (stat.type, stat.value);
        }
        AchievementsUtils.Save ();
        Application.platform = RuntimePlatform.LinuxPlayer;
        UnityEngine.Random.InitState (1);
        StandIn.Launch (scene.ToString ());
    }

    public static T Find<T> () where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T> ();

    public static string Text<T> () where T : Component => Find<T> ().GetComponent<TextMeshProUGUI> ().text;

    /// <summary>
    /// Presses and releases a key within one frame.
    /// </summary>
    public static void Tap (KeyCode key) {
        StandIn.Press (key);
        StandIn.Release (key);
        StandIn.RunFrames (1);
    }

    /// <summary>
    /// A mushroom made as the game's spawner makes one, from the running scene's prefab.
    /// </summary>
    public static Transform Mushroom (MushroomColor color, float x, float y) {
        var generator = Find<MushroomGenerator> ();
        var prefab = color == MushroomColor.RED ? generator.mushroomRedPrefab : color == MushroomColor.BLUE ? generator.mushroomBluePrefab : generator.mushroomBlackPrefab;
        var mushroom = (GameObject) generator.Instantiate (prefab, new Vector3 (x, y, 0), generator.character, color, generator.canvasPoints);
        return mushroom.transform;
    }

    public static int Stat (StatsType type) => AchievementsUtils.GetStatsValues ()[type];
}
