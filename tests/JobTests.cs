using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, played through the example's scenes.
/// </summary>
public class JobTests {

    [Fact]
    public void MainMenuShowsTheStatsAndItsButtonsAndEscapeLeadOn () {
        Play.Launch (SceneType.MainMenu, (StatsType.HiScore, 42), (StatsType.TotalGames, 100));
        StandIn.RunFrames (1);
        var menu = Play.Find<MainMenuSceneController> ();
        Assert.Equal ("42", menu.textHiScore.text);
        Assert.Equal ("1 / 12", menu.textAchievements.text);

        menu.PlayGame ();
        StandIn.RunFrames (1);
        Assert.NotNull (Play.Find<GameSceneController> ());
        Play.Launch (SceneType.MainMenu);
        Play.Find<MainMenuSceneController> ().ShowAchievements ();
        StandIn.RunFrames (1);
        Assert.NotNull (Play.Find<AchievementsSceneController> ());
        Play.Launch (SceneType.MainMenu);
        Play.Find<MainMenuSceneController> ().ShowAbout ();
        StandIn.RunFrames (1);
        Assert.NotNull (Play.Find<AboutSceneController> ());

        Play.Launch (SceneType.MainMenu);
        Play.Tap (KeyCode.Escape);
        Assert.True (StandIn.HasQuit);
    }

    [Fact]
    public void ARoundCountsDownAndEndsInTheMainMenu () {
        Play.Launch (SceneType.Game, (StatsType.TotalGames, 4));
        StandIn.RunFrames (1);
        Assert.Equal ("0", Play.Text<PointsController> ());
        Assert.Equal ("60", Play.Text<TimerController> ());
        StandIn.RunSeconds (1);
        Assert.Equal ("59", Play.Text<TimerController> ());
        StandIn.RunSeconds (58.9f);
        Assert.Equal ("1", Play.Text<TimerController> ());
        Assert.False (Play.Find<GameSceneController> ().gameObjectGameOver.activeSelf);

        StandIn.RunSeconds (0.2f);
        Assert.Equal ("0", Play.Text<TimerController> ());
        Assert.True (Play.Find<GameSceneController> ().gameObjectGameOver.activeSelf);
        StandIn.RunSeconds (2.5f);
        Assert.Empty (UnityEngine.Object.FindObjectsOfType<MushroomController> ());
        StandIn.RunSeconds (0.5f);
        Assert.NotNull (Play.Find<MainMenuSceneController> ());

        // the stats were saved: a new run reads them from the file
        StandIn.Launch (SceneType.MainMenu.ToString ());
        Assert.Equal (5, Play.Stat (StatsType.TotalGames));

        Play.Launch (SceneType.Game);
        StandIn.RunSeconds (1);
        Play.Tap (KeyCode.Escape);
        StandIn.RunFrames (1);
        Assert.NotNull (Play.Find<MainMenuSceneController> ());
    }

    [Fact]
    public void TheCharacterWalksAndJumpsFromTheGroundOnly () {
        Play.Launch (SceneType.Game);
        StandIn.RunSeconds (0.5f);
        var move = Play.Find<MoveController> ();
        var character = move.transform;
        Assert.Equal (-3, character.position.y, 2);

        StandIn.Press (KeyCode.LeftArrow);
        StandIn.RunSeconds (0.5f);
        Assert.True (character.position.x < -2);
        Assert.True (character.localScale.x > 0);
        // both held change nothing: it walks on to the left
        var x = character.position.x;
        StandIn.Press (KeyCode.RightArrow);
        StandIn.RunSeconds (0.2f);
        Assert.True (character.position.x < x - 0.5f);
        Assert.True (character.localScale.x > 0);
        StandIn.Release (KeyCode.LeftArrow);
        StandIn.RunSeconds (0.5f);
        Assert.True (character.position.x > x);
        Assert.True (character.localScale.x < 0);
        StandIn.Release (KeyCode.RightArrow);
        StandIn.RunFrames (1);
        x = character.position.x;
        StandIn.RunSeconds (0.2f);
        Assert.Equal (x, character.position.x);

        Play.Tap (KeyCode.Z);
        StandIn.RunSeconds (0.3f);
        Assert.True (character.position.y > -1.5f);
        Assert.True (character.position.x < x);
        Assert.True (character.localScale.x > 0);
        // in the air X does nothing
        Play.Tap (KeyCode.X);
        StandIn.RunSeconds (0.3f);
        Assert.True (character.localScale.x > 0);
        Assert.True (character.position.y > -3);
        StandIn.RunSeconds (1.5f);
        Assert.Equal (-3, character.position.y, 2);
        // landed on GameFieldBottomLimit: grounded again
        Play.Tap (KeyCode.X);
        StandIn.RunSeconds (0.3f);
        Assert.True (character.position.y > -1.5f);
        Assert.True (character.localScale.x < 0);
        StandIn.RunSeconds (2);

        character.gameObject.SetActive (false);
        move.demoMode = true;
        character.gameObject.SetActive (true);
        StandIn.Press (KeyCode.RightArrow);
        StandIn.RunSeconds (0.3f);
        x = character.position.x;
        BaseEventManager<GameEventName>.TriggerEvent (GameEventName.PlayerLeft);
        StandIn.RunSeconds (0.3f);
        Assert.True (character.position.x < x - 1);
        BaseEventManager<GameEventName>.TriggerEvent (GameEventName.PlayerStop);
        StandIn.RunFrames (1);
        x = character.position.x;
        BaseEventManager<GameEventName>.TriggerEvent (GameEventName.PlayerJumpRight);
        StandIn.RunSeconds (0.3f);
        Assert.True (character.position.y > -1.5f);
        Assert.True (character.position.x > x);
    }

    [Fact]
    public void MushroomsFallAtTheirIntervalsSpinAndFlattenOnTheGround () {
        Play.Launch (SceneType.Game);
        var start = Time.time;
        var seen = new Dictionary<MushroomController, float> ();
        var generator = Play.Find<MushroomGenerator> ();
        while (Time.time - start < 10.01f) {
            StandIn.RunFrames (1);
            foreach (var mushroom in UnityEngine.Object.FindObjectsOfType<MushroomController> ().Where (m => !seen.ContainsKey (m))) {
                seen[mushroom] = Time.time - start;
                Assert.Equal (generator.topLimitY, mushroom.transform.position.y);
                Assert.InRange (mushroom.transform.position.x, generator.leftLimitX, generator.rightLimitX);
            }
        }
        float[] Seconds (MushroomColor color) => seen.Where (s => s.Key.GetColor () == color).Select (s => (float) Math.Round (s.Value, 1)).OrderBy (s => s).ToArray ();
        Assert.Equal (Enumerable.Range (1, 10).Select (s => (float) s), Seconds (MushroomColor.RED));
        Assert.Equal (new float[] { 5, 10 }, Seconds (MushroomColor.BLACK));
        Assert.Equal (new float[] { 10 }, Seconds (MushroomColor.BLUE));

        var fallen = Play.Mushroom (MushroomColor.RED, -8, -2);
        StandIn.RunSeconds (1);
        Assert.True (fallen.position.y < -2.2f);
        Assert.NotEqual (Quaternion.identity.w, fallen.rotation.w);
        StandIn.RunSeconds (1.5f);
        Assert.True (fallen.localScale.y < 0.5f);
        Assert.True (fallen.localScale.x > 1);
        StandIn.RunSeconds (2);
        Assert.True (fallen == null);
    }

    [Fact]
    public void CaughtMushroomsScoreAndBlackOnesWipeOutTheField () {
        Play.Launch (SceneType.Game, (StatsType.HiScore, 3), (StatsType.TotalPoints, 10));
        Play.Find<MushroomGenerator> ().enabled = false;
        StandIn.RunSeconds (0.5f);
        var character = Play.Find<MoveController> ().transform;
        var points = Play.Find<PointsController> ().transform.position;

        var red = Play.Mushroom (MushroomColor.RED, 0, -1.5f);
        var distance = Math.Abs ((points - red.position).x);
        StandIn.RunFrames (5);
        Assert.True (Math.Abs ((points - red.position).x) < distance);
        StandIn.RunSeconds (1);
        Assert.True (red == null);
        Assert.Equal ("1", Play.Text<PointsController> ());
        Assert.Equal (1, Play.Stat (StatsType.TotalRedMushrooms));
        Assert.Equal (11, Play.Stat (StatsType.TotalPoints));
        Assert.Equal (3, AchievementsUtils.GetHiScore ());

        // caught in a jump: 4 more, one every 0.1 s
        Play.Mushroom (MushroomColor.RED, 1, 0);
        Play.Tap (KeyCode.X);
        StandIn.RunSeconds (0.6f);
        Assert.Equal ("2", Play.Text<PointsController> ());
        StandIn.RunSeconds (0.1f);
        Assert.Equal ("3", Play.Text<PointsController> ());
        StandIn.RunSeconds (0.5f);
        Assert.Equal ("6", Play.Text<PointsController> ());
        Assert.Equal (16, Play.Stat (StatsType.TotalPoints));
        Assert.Equal (6, AchievementsUtils.GetHiScore ());
        StandIn.RunSeconds (1.5f);

        var others = new[] { Play.Mushroom (MushroomColor.RED, -8, 3), Play.Mushroom (MushroomColor.BLUE, 8, 3) };
        Play.Mushroom (MushroomColor.BLACK, character.position.x, character.position.y + 1.5f);
        StandIn.RunSeconds (3);
        Assert.All (others, m => Assert.True (m == null));
        Assert.Equal ("6", Play.Text<PointsController> ());
        Assert.Equal (0, Play.Stat (StatsType.TotalBlueMushrooms));
    }

    [Fact]
    public void ACaughtBlueMushroomFreezesTimeForAWhile () {
        Play.Launch (SceneType.Game);
        StandIn.RunSeconds (2.02f);
        var character = Play.Find<MoveController> ().transform;
        var hanging = Play.Mushroom (MushroomColor.RED, -8, 3);
        var forest = Play.Find<GameSceneController> ().forest.GetComponent<SpriteRenderer> ();
        var sky = Play.Find<BackgroundColorController> ().spriteRenderers[0];
        var overlay = Play.Find<FreezeController> ();
        Play.Mushroom (MushroomColor.BLUE, character.position.x, character.position.y + 1.5f);
        StandIn.RunFrames (2);

        Assert.True (overlay.GetComponent<AudioSource> ().isPlaying);
        Assert.Equal (1, overlay.GetComponent<Image> ().color.a);
        Assert.Equal (0.5f, forest.color.a);
        Assert.Equal (1, Play.Stat (StatsType.TotalBlueMushrooms));
        var timer = Play.Text<TimerController> ();
        var position = hanging.position;
        var skyColor = sky.color;
        var clouds = UnityEngine.Object.FindObjectsOfType<CloudController> ().Select (c => c.transform.position).ToList ();
        var mushrooms = UnityEngine.Object.FindObjectsOfType<MushroomController> ().Length;
        StandIn.RunSeconds (6.5f);
        Assert.Equal (timer, Play.Text<TimerController> ());
        Assert.Equal (position, hanging.position);
        Assert.Equal (skyColor, sky.color);
        Assert.Equal (clouds, UnityEngine.Object.FindObjectsOfType<CloudController> ().Select (c => c.transform.position));
        Assert.True (UnityEngine.Object.FindObjectsOfType<MushroomController> ().Length < mushrooms);

        StandIn.RunSeconds (1.5f);
        Assert.Equal (0, overlay.GetComponent<Image> ().color.a);
        Assert.Equal (1, forest.color.a);
        Assert.True (hanging.position.y < position.y);
        Assert.NotEqual (skyColor, sky.color);
        Assert.NotEqual (timer, Play.Text<TimerController> ());
    }

    [Fact]
    public void SpyArrowsPointAtMushroomsOutOfView () {
        Play.Launch (SceneType.Game);
        Play.Find<MushroomGenerator> ().enabled = false;
        StandIn.RunSeconds (0.5f);
        var character = (Vector2) Play.Find<MoveController> ().transform.position;
        var mushrooms = new[] { Play.Mushroom (MushroomColor.RED, -11, 0), Play.Mushroom (MushroomColor.BLUE, 11, 1), Play.Mushroom (MushroomColor.BLACK, 2, 8) };
        var edges = new[] { -8.89f + 0.25f, 8.89f - 0.25f, 5 - 0.25f };
        StandIn.RunFrames (1);

        for (int i = 0; i < 3; i++) {
            var controller = mushrooms[i].GetComponent<MushroomController> ();
            var arrow = controller.spyArrowGameObject;
            Assert.True (arrow.activeSelf);
            Assert.Equal (mushrooms[i].GetComponent<SpriteRenderer> ().color, arrow.GetComponent<SpriteRenderer> ().color);
            Vector2 at = arrow.transform.position, toMushroom = (Vector2) mushrooms[i].position - character;
            Assert.Equal (edges[i], i < 2 ? at.x : at.y, 2);
            Assert.Equal (0, toMushroom.x * (at.y - character.y) - toMushroom.y * (at.x - character.x), 2);
            var pointing = Quaternion.AngleAxis (Mathf.Atan2 (toMushroom.y, toMushroom.x) * Mathf.Rad2Deg - 90, Vector3.forward);
            Assert.Equal (pointing.z, arrow.transform.rotation.z, 3);
            Assert.Equal (pointing.w, arrow.transform.rotation.w, 3);
        }

        mushrooms[0].position = new Vector3 (-3, 0, 0);
        StandIn.RunFrames (1);
        Assert.False (mushrooms[0].GetComponent<MushroomController> ().spyArrowGameObject.activeSelf);
    }

    [Fact]
    public void AStatCrossingAThresholdShowsItsAchievement () {
        Play.Launch (SceneType.Game, (StatsType.TotalGameplayTime, 3599));
        var popUp = Play.Find<AchievementsController> ();
        StandIn.RunSeconds (0.9f);
        Assert.Equal (0, popUp.GetComponent<Image> ().color.a);
        StandIn.RunSeconds (0.6f);
        Assert.Same (popUp.spriteOneHourOfGamePlay, popUp.GetComponent<Image> ().sprite);
        Assert.True (popUp.GetComponent<Image> ().color.a > 0.3f);
        StandIn.RunSeconds (3);
        Assert.Equal (0, popUp.GetComponent<Image> ().color.a);
    }

    [Fact]
    public void TheAchievementsScreenColoursEachAchievement () {
        Play.Launch (SceneType.Achievements, (StatsType.TotalRedMushrooms, 100), (StatsType.TotalGames, 1000));
        StandIn.RunFrames (1);
        var scene = Play.Find<AchievementsSceneController> ();
        var achieved = new[] { scene.imageOneHundredRedMushrooms, scene.imageOneHoundredGames, scene.imageOneThousandGames };
        var images = UnityEngine.Object.FindObjectsOfType<Image> ();
        Assert.Equal (12, images.Length);
        Assert.All (images, image => Assert.Equal (achieved.Contains (image) ? scene.colorAchieved : scene.colorNotAchieved, image.color));

        Play.Tap (KeyCode.Escape);
        StandIn.RunFrames (1);
        Assert.NotNull (Play.Find<MainMenuSceneController> ());
    }

    [Fact]
    public void EscapeLeavesTheAboutScreen () {
        Play.Launch (SceneType.About);
        StandIn.RunFrames (1);
        Play.Tap (KeyCode.Escape);
        StandIn.RunFrames (1);
        Assert.NotNull (Play.Find<MainMenuSceneController> ());
    }

    [Fact]
    public void TheBackgroundCyclesItsCloudsDriftAndTheCameraFollows () {
        Play.Launch (SceneType.Game);
        StandIn.RunSeconds (0.5f);
        var colors = Play.Find<BackgroundColorController> ();
        var background = Play.Find<BackgroundController> ();
        var clouds = UnityEngine.Object.FindObjectsOfType<CloudController> ().Select (c => c.transform).ToList ();
        Assert.Equal (background.maxClouds, clouds.Count);
        var cloudsAt = clouds.Select (c => c.position).ToList ();
        StandIn.RunSeconds (1);
        Assert.All (clouds, c => Assert.NotEqual (cloudsAt[clouds.IndexOf (c)].x, c.position.x));
        clouds[0].position = new Vector3 (background.rightLimitX + 5, 2, 0);
        StandIn.RunFrames (2);
        Assert.True (clouds[0] == null);
        Assert.Equal (background.maxClouds, UnityEngine.Object.FindObjectsOfType<CloudController> ().Length);

        StandIn.Press (KeyCode.RightArrow);
        StandIn.RunSeconds (18.5f);
        Assert.Equal (colors.cycleColors[1].g, colors.spriteRenderers[0].color.g, 2);
        var scene = Play.Find<GameSceneController> ();
        var camera = scene.currentCamera.transform.position;
        Assert.Equal (13 - 8.89f, camera.x, 2);
        Assert.Equal (-camera.x * 0.5f, scene.grass.transform.position.x, 3);
        Assert.Equal (-camera.x * 0.2f, scene.ground.transform.position.x, 3);
        Assert.Equal (-camera.x * 0.1f, scene.forest.transform.position.x, 3);
        StandIn.Release (KeyCode.RightArrow);
        StandIn.Press (KeyCode.LeftArrow);
        StandIn.RunSeconds (2);
        Assert.InRange (scene.currentCamera.transform.position.x, -4.11f, camera.x - 1);
    }

    [Fact]
    public void StatsAreStoredAndThereAfterARestart () {
        Play.Launch (SceneType.MainMenu);
        AchievementsUtils.AddStatsValue (StatsType.TotalRedMushrooms, 99);
        AchievementsUtils.AddStatsValue (StatsType.TotalRedMushrooms);
        AchievementsUtils.UpdateHiScoreValue (7);
        AchievementsUtils.Save ();

        StandIn.Launch (SceneType.MainMenu.ToString ());
        StandIn.RunFrames (1);
        Assert.Equal (100, Play.Stat (StatsType.TotalRedMushrooms));
        Assert.True (AchievementsUtils.GetStatuses ()[AchievementType.OneHundredRedMushrooms]);
        Assert.Equal (1, AchievementsUtils.GetAchievementsCount ());
        Assert.Equal ("7", Play.Find<MainMenuSceneController> ().textHiScore.text);
    }

    [Fact]
    public void TheStartBannerFadesOutAndOnScreenControlsStayOnPhonesOnly () {
        Play.Launch (SceneType.Game);
        StandIn.RunFrames (1);
        var banner = Play.Find<BlendAndResizeCoroutine> ();
        StandIn.RunSeconds (0.2f);
        Assert.True (banner.transform.localScale.x > 1.5f);
        Assert.True (banner.GetComponent<Image> ().color.a < 0.5f);
        StandIn.RunSeconds (2);
        Assert.True (banner == null);
        Assert.Null (Play.Find<MobileButtons> ());

        Play.Launch (SceneType.Game);
        Application.platform = RuntimePlatform.Android;
        StandIn.Launch (SceneType.Game.ToString ());
        StandIn.RunFrames (1);
        Assert.True (Play.Find<GameSceneController> ().onScreenControls.activeSelf);

        Application.platform = RuntimePlatform.WindowsPlayer;
        var buttons = new GameObject ("Buttons");
        buttons.AddComponent<MobileButtons> ();
        StandIn.RunFrames (1);
        Assert.False (buttons.activeSelf);
    }

    [Fact]
    public void GeometryMakesLinesMeetsThemAndAlignsPositions () {
        var diagonal = new GameUtils.Line2 (new Vector2 (0, 0), new Vector2 (1, 1));
        Assert.Equal ((1f, -1f, 0f), (diagonal.A, diagonal.B, diagonal.C));
        var point = GameUtils.IntersectionPoint (diagonal, new GameUtils.Line2 (new Vector2 (0, 4), new Vector2 (4, 0)));
        Assert.Equal ((2f, 2f), (point.x, point.y));

        var aligned = GameUtils.AlignPosition (new Vector3 (3, -1, 5));
        Assert.Equal ((3f, 0f, 5f), (aligned.x, aligned.y, aligned.z));
        aligned = GameUtils.AlignPosition (new Vector3 (1, -2, 0));
        Assert.Equal ((0f, -2f), (aligned.x, aligned.y));
        aligned = GameUtils.AlignPosition (new Vector3 (-2, 2, 0));
        Assert.Equal ((0f, 2f), (aligned.x, aligned.y));
    }
}
