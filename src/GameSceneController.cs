/*
 * Runs the game scene. On enable it removes the on-screen controls on non-mobile builds and
 * listens for TimeOut. Start resets points and the timer through events and then raises GameStart.
 * Each frame it checks Escape and moves the parallax layers from the camera position. A TimeOut
 * leads to GameOver, which adds to and saves the game count, raises GameOver, shows the game-over
 * object and loads the main menu after a delay.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class GameSceneController : BaseGameController
{
    public GameObject player;
    public Camera currentCamera;
    public GameObject gameObjectGameOver;
    public GameObject forest;
    public GameObject ground;
    public GameObject grass;
    public GameObject gamefieldLimit;
    public GameObject onScreenControls;

    /// <summary>
    /// Each layer has a base Y and a factor, and UpdateParlaxPlanes offsets the layer by the camera
    /// position times that factor. A smaller factor, such as the forest's 0.1, moves less and so
    /// reads as farther away than grass at 0.5.
    /// </summary>
    private readonly float grassParalaxY = -4.4f;
    private readonly float grassParalaxFactor = 0.5f;
    private readonly float groundParalaxY = -4.7f;
    private readonly float groundParalaxFactor = 0.2f;
    private readonly float forestParalaxY = -1.5f;
    private readonly float forestParalaxFactor = 0.1f;
    private readonly float gamfieldLimitParalaxY = -4f;
    private readonly float gamfieldLimitParalaxFactor = 0.2f;

    private System.Random random;

    public override void OnEnable()
    {
        var platform = Application.platform;
        // The controls are kept on Android, on iPhone and in the Editor. Only a standalone
        // non-mobile build destroys them, and it does so before base.OnEnable runs.
        if (platform != RuntimePlatform.Android && platform != RuntimePlatform.IPhonePlayer && (!Application.isEditor && onScreenControls.gameObject != null))
            DestroyImmediate(onScreenControls);
        base.OnEnable();
        BaseEventManager<GameEventName>.StartListening(GameEventName.TimeOut, OnEventTimeOut);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BaseEventManager<GameEventName>.StopListening(GameEventName.TimeOut, OnEventTimeOut);
    }

    void Start()
    {
        random = new System.Random();

        gameOver = false;
        gameObjectGameOver.SetActive(false);

        BaseEventManager<GameEventName>.TriggerEvent(GameEventName.ResetPoints);
        BaseEventManager<GameEventName>.TriggerEvent(GameEventName.SetTimer, GameConsts.startTimeSeconds);
        BaseEventManager<GameEventName>.TriggerEvent(GameEventName.GameStart);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
            LoadScene(SceneType.MainMenu);

        UpdateParlaxPlanes();
    }

    void FixedUpdate()
    {
    }

    private void UpdateParlaxPlanes()
    {
        Vector3 cameraPosition = currentCamera.transform.position;

        Vector3 grassPosition = grass.transform.position;
        Vector3 groundPosition = ground.transform.position;
        Vector3 forestPosition = forest.transform.position;
        Vector3 gamefieldLimitPosition = gamefieldLimit.transform.position;

        // Example: a camera at (10, 2) puts grass at x = -10 * 0.5 = -5 and y = -4.4 - 2 * 0.5 =
        // -5.4, while the forest only shifts to x = -1, y = -1.7.
        grassPosition.y = grassParalaxY - cameraPosition.y * grassParalaxFactor;
        grassPosition.x = -cameraPosition.x * grassParalaxFactor;
        groundPosition.y = groundParalaxY - cameraPosition.y * groundParalaxFactor;
        groundPosition.x = -cameraPosition.x * groundParalaxFactor;
        forestPosition.y = forestParalaxY - cameraPosition.y * forestParalaxFactor;
        forestPosition.x = -cameraPosition.x * forestParalaxFactor;
        // The gamefield limit follows the camera only vertically; its x keeps whatever value it
        // already had.
        gamefieldLimitPosition.y = gamfieldLimitParalaxY - cameraPosition.y * gamfieldLimitParalaxFactor;

        grass.transform.position = grassPosition;
        ground.transform.position = groundPosition;
        forest.transform.position = forestPosition;
        gamefieldLimit.transform.position = gamefieldLimitPosition;
    }

    private void GameOver()
    {
        // The stat is added and saved before the GameOver event and the delayed scene change.
        AchievementsUtils.AddStatsValue(StatsType.TotalGames);
        AchievementsUtils.Save();

        BaseEventManager<GameEventName>.TriggerEvent(GameEventName.GameOver);
        gameObjectGameOver.SetActive(true);
        StartCoroutine(this.GameOverGoToMainMenu());
    }

    private void OnEventTimeOut()
    {
        GameOver();
    }

    private IEnumerator GameOverGoToMainMenu()
    {
        // Keeps the game-over object on screen for GameConsts.gameOverSeconds before returning to
        // the main menu.
        yield return new WaitForSeconds(GameConsts.gameOverSeconds);
        LoadScene(SceneType.MainMenu);
    }
}
