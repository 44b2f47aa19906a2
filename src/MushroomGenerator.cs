using UnityEngine;

/// <summary>
/// Drops mushrooms of each colour at its own interval, at a random x above the field, while the
/// round runs and time is not frozen.
/// </summary>
public class MushroomGenerator : BaseGameController {

    public GameObject mushroomRedPrefab;
    public GameObject mushroomBluePrefab;
    public GameObject mushroomBlackPrefab;
    public GameObject character;
    public GameObject canvasPoints;
    public float leftLimitX;
    public float rightLimitX;
    public float topLimitY;

    private float redTime, blueTime, blackTime;

    void Update () {
        if (!gameStarted || gameOver || timeFreeze) {
            return;
        }

        redTime = Generate (redTime, GameConsts.mushroomRedTimeInterval, mushroomRedPrefab, MushroomColor.RED);
        blackTime = Generate (blackTime, GameConsts.mushroomBlackTimeInterval, mushroomBlackPrefab, MushroomColor.BLACK);
        blueTime = Generate (blueTime, GameConsts.mushroomBlueTimeInterval, mushroomBluePrefab, MushroomColor.BLUE);
    }

    /// <summary>
    /// Returns the time gathered toward the next mushroom of this colour.
    /// </summary>
    float Generate (float time, float interval, GameObject prefab, MushroomColor mushroomColor) {
        time += Time.deltaTime;
        if (time < interval) {
            return time;
        }
        var position = new Vector3 (Random.Range (leftLimitX, rightLimitX), topLimitY, 0);
        this.Instantiate (prefab, position, character, mushroomColor, canvasPoints);
        return time - interval;
    }
}
