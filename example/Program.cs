/*
 * Runs the game without a window from a text script of timed key presses, releases and main menu
 * clicks. Main checks the script, registers the scene builders, seeds the random generator and
 * loads MainMenu. It then loops one frame at a time: before each frame it applies every action
 * whose time has come, and after it prints one line of what is on screen for each new whole
 * second. The loop stops when the game quits or one second after the last line's time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game on the engine stand-in: loads MainMenu and runs the frames with the keys and
/// clicks of an input script, a line per action: "&lt;seconds&gt; down|up &lt;KeyCode&gt;" or
/// "&lt;seconds&gt; click &lt;method&gt;" (a main menu button), seconds counted from the start.
/// </summary>
public static class Program {

    public static int Main (string[] args) {
        if (args.Length != 1) {
            Console.Error.WriteLine ("usage: dotnet run --project example -- <input script>");
            return 2;
        }
        // Text after '#' is dropped and blank lines vanish, so "1.5 down Space # jump" becomes
        // three words.
        var actions = File.ReadAllLines (args[0])
            .Select (line => line.Split ('#')[0].Split (' ', StringSplitOptions.RemoveEmptyEntries))
            .Where (words => words.Length > 0)
            .ToList ();
        // Only the word count and the time are checked here; in Act any verb but click or down
        // counts as up.
        if (actions.Any (words => words.Length != 3 || !float.TryParse (words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _))) {
            Console.Error.WriteLine ("each line: <seconds> down|up <KeyCode>, or <seconds> click <method>");
            return 2;
        }

        Scenes.Register ();
        // A fixed seed makes each run drop mushrooms at the same places.
        UnityEngine.Random.InitState (1);
        // The last line's time plus one second: a last line at 12.5 ends the run at 13.5, and an
        // empty script runs for one second.
        float start = Time.time, end = (actions.Count > 0 ? Seconds (actions.Last ()) : 0) + 1;
        StandIn.Launch (SceneType.MainMenu.ToString ());
        int next = 0, shown = 0;
        while (!StandIn.HasQuit && Time.time - start < end) {
            // Actions fire in file order, and the 1e-4 slack lets a line at 2 fire when the summed
            // frame times read 1.99999.
            for (; next < actions.Count && Seconds (actions[next]) <= Time.time - start + 1e-4f; next++) {
                Act (actions[next]);
            }
            StandIn.RunFrames (1);
            if (Time.time - start + 1e-4f >= shown + 1) {
                Show (++shown);
            }
        }
        Console.WriteLine (StandIn.HasQuit ? "the game quit" : "the input script ended");
        return 0;
    }

    static float Seconds (string[] action) => float.Parse (action[0], CultureInfo.InvariantCulture);

    static void Act (string[] action) {
        if (action[1] == "click") {
            var menu = UnityEngine.Object.FindObjectOfType<MainMenuSceneController> ();
            if (menu == null) {
                Console.WriteLine ($"no main menu to click {action[2]} on");
            } else {
                // GetMethod finds only public methods, and Invoke with no arguments needs one
                // without parameters, such as PlayGame.
                typeof (MainMenuSceneController).GetMethod (action[2]).Invoke (menu, null);
            }
        } else if (action[1] == "down") {
            StandIn.Press (Enum.Parse<KeyCode> (action[2]));
        } else {
            StandIn.Release (Enum.Parse<KeyCode> (action[2]));
        }
    }

    /// <summary>
    /// One line of what a player would see.
    /// </summary>
    static void Show (int second) {
        var seen = UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI> ().Select (t => t.name + " " + t.text).ToList ();
        var character = UnityEngine.Object.FindObjectOfType<MoveController> ();
        if (character != null) {
            seen.Add ("character " + (Vector2) character.transform.position);
            seen.Add ("mushrooms " + UnityEngine.Object.FindObjectsOfType<MushroomController> ().Length);
        }
        var achievements = UnityEngine.Object.FindObjectOfType<AchievementsSceneController> ();
        if (achievements != null) {
            // A met achievement is an image whose colour equals colorAchieved in all four
            // channels.
            var achieved = UnityEngine.Object.FindObjectsOfType<Image> ().Where (i => i.color.Equals (achievements.colorAchieved));
            seen.Add ("achieved: " + string.Join (", ", achieved.Select (i => i.name).DefaultIfEmpty ("none")));
        }
        if (Showing<FreezeController> ()) seen.Add ("freeze overlay");
        if (Showing<AchievementsController> ()) seen.Add ("achievement " + UnityEngine.Object.FindObjectOfType<AchievementsController> ().GetComponent<Image> ().sprite.name);
        Console.WriteLine ($"[{second}s] {Scenes.Current}" + string.Concat (seen.Select (s => " | " + s)));
    }

    /// <summary>
    /// FindObjectOfType sees only active objects, so an overlay counts when its object is active
    /// and its Image is not fully transparent.
    /// </summary>
    static bool Showing<T> () where T : Component {
        var component = UnityEngine.Object.FindObjectOfType<T> ();
        return component != null && component.GetComponent<Image> ().color.a > 0;
    }
}
