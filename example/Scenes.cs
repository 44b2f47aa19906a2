/*
 * Builds each scene in code and adds one builder per SceneType name to StandIn, so loading a scene
 * by that name runs its builder. Builders make objects with Make, give them blank sprites and box
 * colliders of a given size through Sprite and Box, and fill the public fields the game's scripts
 * read. The game scene links the character, camera, timer, points, mushroom generator, freeze
 * overlay, achievement pop-up, background and scene controller to one another, and mushrooms and
 * clouds are built as prefabs. Current names the scene whose builder ran last.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each scene in code, as the game's scene file would hold it, and
/// registers it with the engine stand-in. The art is blank placeholders of a size.
/// </summary>
public static class Scenes {

    /// <summary>The scene that loaded last.</summary>
    public static string Current { get; private set; }

    /// <summary>
    /// Each name added is the SceneType name, the same string SceneController.LoadScene passes, and
    /// Program calls this before it launches MainMenu.
    /// </summary>
    public static void Register () {
        Add (SceneType.MainMenu, MainMenu);
        Add (SceneType.Game, Game);
        Add (SceneType.Achievements, Achievements);
        Add (SceneType.About, About);
    }

    static void Add (SceneType scene, Action build) {
        // The added builder first sets Current and logs a line such as "[0.00s] scene MainMenu
        // loads", and only then makes that scene's objects.
        StandIn.AddScene (scene.ToString (), () => {
            Current = scene.ToString ();
            Console.WriteLine ($"[{Time.time:0.00}s] scene {Current} loads");
            build ();
        });
    }

    static void MainMenu () {
        // MainMenuSceneController's Start writes the hi-score and the met-of-total achievement
        // count into these two texts.
        var menu = new GameObject ("MainMenu").AddComponent<MainMenuSceneController> ();
        menu.textHiScore = new GameObject ("HiScore").AddComponent<TextMeshProUGUI> ();
        menu.textAchievements = new GameObject ("Achievements").AddComponent<TextMeshProUGUI> ();
    }

    static void Achievements () {
        var scene = new GameObject ("Achievements").AddComponent<AchievementsSceneController> ();
        scene.colorAchieved = new Color (1, 0.85f, 0.2f);
        scene.colorNotAchieved = new Color (0.3f, 0.3f, 0.3f);
        // Every public Image field of the controller gets an Image on an object named after the
        // field, which is how Program.Show names met achievements.
        foreach (var field in typeof (AchievementsSceneController).GetFields ())
            if (field.FieldType == typeof (Image))
                field.SetValue (scene, new GameObject (field.Name).AddComponent<Image> ());
    }

    static void About () {
        new GameObject ("About").AddComponent<AboutSceneController> ();
    }

    static void Game () {
        var camera = Make ("Main Camera", 0, 0).AddComponent<Camera> ();
        camera.transform.position = new Vector3 (0, 0, -10);

        var graphics = Make ("Graphics", 0, 0);
        // The sky stays a SpriteRenderer for BackgroundColorController to recolour, while forest,
        // ground, grass and the limit line go to GameSceneController as objects; all five hang
        // under Graphics, which the freeze overlay is given.
        var sky = Sprite (Make ("Sky", 0, 0, graphics), 60, 20, new Color (0.5f, 0.8f, 1));
        var forest = Sprite (Make ("Forest", 0, -1.5f, graphics), 40, 5, new Color (0.1f, 0.4f, 0.1f)).gameObject;
        var ground = Sprite (Make ("Ground", 0, -4.7f, graphics), 40, 1, new Color (0.4f, 0.3f, 0.1f)).gameObject;
        var grass = Sprite (Make ("Grass", 0, -4.4f, graphics), 40, 0.5f, Color.green).gameObject;
        var gamefieldLimit = Sprite (Make ("GamefieldLimit", 0, -4, graphics), 26, 0.1f, Color.white).gameObject;
        var clouds = Make ("Clouds", 0, 0);

        // the field: the character stands on GameFieldBottomLimit between two walls
        Box (Make (GameConsts.groundPrefix, 0, -5), 30, 2);
        // Walls 1 wide at x -12.5 and 12.5 leave the field open from -12 to 12, wider than the -11
        // to 11 range the generator drops mushrooms in.
        Box (Make ("WallLeft", -12.5f, 0), 1, 20);
        Box (Make ("WallRight", 12.5f, 0), 1, 20);

        // The character, 2 high and centred at y -2.5, has its feet at -3.5 and falls half a unit
        // onto the ground box, whose top is at -4.
        var character = Make (GameConsts.characterNamePrefix + "Character", 0, -2.5f);
        Sprite (character, 1, 2, Color.white);
        character.AddComponent<Rigidbody2D> ();
        Box (character, 1, 2);
        var move = character.AddComponent<MoveController> ();
        move.animator = character.AddComponent<Animator> ();
        move.jumpXForce = 150;
        move.jumpYForce = 400;
        character.AddComponent<CharacterColliderController> ();

        var follow = camera.gameObject.AddComponent<CameraController> ();
        follow.transformToFollow = character.transform;
        follow.timeOffset = 3;
        // The camera's x limits of -13 and 13 match the outer edges of the walls.
        follow.bottomLeftLimit = new Vector2 (-13, -5);
        follow.topRightLimit = new Vector2 (13, 5);

        var gameOver = Make ("GameOver", 0, 0);
        gameOver.AddComponent<TextMeshProUGUI> ().text = "GAME OVER";
        var onScreenControls = Make ("OnScreenControls", 0, -4);
        onScreenControls.AddComponent<MobileButtons> ();
        Make ("GameEventManager", 0, 0).AddComponent<GameEventManager> ();

        // Timer and Points get a TextMeshProUGUI before their controller, since the controllers
        // write their numbers into it through GetComponent.
        Make ("Timer", 7, 4.4f).AddComponent<TextMeshProUGUI> ().gameObject.AddComponent<TimerController> ();
        var points = Make ("Points", -7, 4.4f);
        points.AddComponent<TextMeshProUGUI> ();
        points.AddComponent<PointsController> ();

        var generator = Make ("MushroomGenerator", 0, 0).AddComponent<MushroomGenerator> ();
        generator.mushroomRedPrefab = Mushroom ("MushroomRed", Color.red);
        generator.mushroomBluePrefab = Mushroom ("MushroomBlue", Color.blue);
        generator.mushroomBlackPrefab = Mushroom ("MushroomBlack", Color.black);
        generator.character = character;
        // The generator passes the character and this points object, with the colour, into its
        // Instantiate call for each mushroom.
        generator.canvasPoints = points;
        generator.leftLimitX = -11;
        generator.rightLimitX = 11;
        generator.topLimitY = 8;

        var freeze = Make ("FreezeOverlay", 0, 0);
        // The overlay's Image starts opaque, and Program.Show reports a freeze while its alpha is
        // above zero.
        freeze.AddComponent<Image> ().color = new Color (0.6f, 0.9f, 1, 1);
        freeze.AddComponent<AudioSource> ();
        freeze.AddComponent<FreezeController> ().graphics = graphics;

        var popUp = Make ("AchievementPopUp", 0, 2);
        popUp.AddComponent<Image> ();
        var achievements = popUp.AddComponent<AchievementsController> ();
        // Each public Sprite field of AchievementsController gets a blank sprite named after the
        // field, so the pop-up's sprite name in Program.Show tells which achievement it shows.
        foreach (var field in typeof (AchievementsController).GetFields ())
            if (field.FieldType == typeof (Sprite))
                field.SetValue (achievements, new Sprite (new Vector2 (2, 2)) { name = field.Name });

        var background = Make ("Background", 0, 0);
        var backgroundController = background.AddComponent<BackgroundController> ();
        backgroundController.bottomLimitY = -5;
        backgroundController.topLimitY = 5;
        backgroundController.leftLimitX = -13;
        backgroundController.rightLimitX = 13;
        backgroundController.cloudsParent = clouds;
        backgroundController.cloudBottomLimitY = 1;
        backgroundController.cloudTopLimitY = 4;
        backgroundController.cloundAPrefab = Cloud ("CloudA", 3);
        backgroundController.cloundBPrefab = Cloud ("CloudB", 2);
        var colors = background.AddComponent<BackgroundColorController> ();
        colors.spriteRenderers = new[] { sky };
        colors.objectContainers = new[] { clouds };
        // The first cycle colour is the sky's starting colour.
        colors.cycleColors = new[] { new Color (0.5f, 0.8f, 1), new Color (1, 0.6f, 0.4f), new Color (0.2f, 0.2f, 0.5f) };
        colors.cylceSeconds = new[] { 20, 20, 20 };

        var banner = Make ("StartBanner", 0, 1);
        banner.AddComponent<Image> ();
        banner.AddComponent<BlendAndResizeCoroutine> ();

        var scene = Make ("GameScene", 0, 0).AddComponent<GameSceneController> ();
        scene.player = character;
        scene.currentCamera = camera;
        scene.gameObjectGameOver = gameOver;
        scene.forest = forest;
        scene.ground = ground;
        scene.grass = grass;
        scene.gamefieldLimit = gamefieldLimit;
        scene.onScreenControls = onScreenControls;
    }

    static GameObject Mushroom (string name, Color color) {
        // Prefabs come from StandIn.Prefab, and MushroomGenerator clones them; each mushroom is a
        // trigger circle falling at a tenth of normal gravity and carries its three spy-arrow
        // prefabs.
        var mushroom = StandIn.Prefab (name);
        Sprite (mushroom, 1, 1, color);
        var collider = mushroom.AddComponent<CircleCollider2D> ();
        collider.isTrigger = true;
        mushroom.AddComponent<Rigidbody2D> ().gravityScale = 0.1f;
        mushroom.AddComponent<AudioSource> ();
        var controller = mushroom.AddComponent<MushroomController> ();
        controller.spyArrowRedPrefab = Sprite (StandIn.Prefab ("SpyArrowRed"), 0.5f, 0.5f, Color.red).gameObject;
        controller.spyArrowBluePrefab = Sprite (StandIn.Prefab ("SpyArrowBlue"), 0.5f, 0.5f, Color.blue).gameObject;
        controller.spyArrowBlackPrefab = Sprite (StandIn.Prefab ("SpyArrowBlack"), 0.5f, 0.5f, Color.black).gameObject;
        mushroom.AddComponent<MushroomColliderController> ();
        return mushroom;
    }

    static GameObject Cloud (string name, float width) {
        var cloud = StandIn.Prefab (name);
        Sprite (cloud, width, 1, Color.white);
        cloud.AddComponent<CloudController> ();
        return cloud;
    }

    static GameObject Make (string name, float x, float y, GameObject parent = null) {
        var o = new GameObject (name);
        o.transform.position = new Vector3 (x, y, 0);
        o.transform.parent = parent?.transform;
        return o;
    }

    /// <summary>
    /// Each call makes a new blank sprite, width by height, which SpriteRenderer.bounds scales by
    /// the object's localScale.
    /// </summary>
    static SpriteRenderer Sprite (GameObject o, float width, float height, Color color) {
        var renderer = o.AddComponent<SpriteRenderer> ();
        renderer.sprite = new Sprite (new Vector2 (width, height));
        renderer.color = color;
        return renderer;
    }

    static void Box (GameObject o, float width, float height) {
        o.AddComponent<BoxCollider2D> ().size = new Vector2 (width, height);
    }
}
