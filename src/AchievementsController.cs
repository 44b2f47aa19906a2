/*
 * Shows a pop-up sprite whenever an achievement's unlocked status changes during play. Start maps
 * each achievement to its inspector sprite and starts a polling coroutine. That coroutine compares
 * AchievementsUtils.GetStatuses snapshots until the base class sets gameOver. Each detected change
 * starts a fade-in and fade-out coroutine on this object's single Image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsController : BaseGameController {

    public Sprite spriteOneHundredRedMushrooms, spriteOneThousandRedMushrooms, spriteTenThousandRedMushrooms;
    public Sprite spriteOneHundredFreezes, spriteOneThousandFreezes, spriteOneHourOfGamePlay, spriteTenHoursOfGamePlay;
    public Sprite spriteX64HoursOfGamePlay, spriteOneThousandPoints, spriteTenThousandPoints;
    public Sprite spriteOneHoundredGames, spriteOneThousandGames;

    private Image image;
    private Dictionary<AchievementType, Sprite> achivementToSprite;

    void Start () {
        image = GetComponent<Image> ();
        // The Image starts fully transparent so nothing is visible until an achievement fires.
        image.color = Color.clear;

        // The checker indexes both snapshots only through this map's keys, so an achievement left
        // out here is never announced. Add throws if a type is listed twice.
        achivementToSprite = new Dictionary<AchievementType, Sprite> ();
        achivementToSprite.Add (AchievementType.OneHundredRedMushrooms, spriteOneHundredRedMushrooms);
        achivementToSprite.Add (AchievementType.OneThousandRedMushrooms, spriteOneThousandRedMushrooms);
        achivementToSprite.Add (AchievementType.TenThousandRedMushrooms, spriteTenThousandRedMushrooms);
        achivementToSprite.Add (AchievementType.OneHundredFreezes, spriteOneHundredFreezes);
        achivementToSprite.Add (AchievementType.OneThousandFreezes, spriteOneThousandFreezes);
        achivementToSprite.Add (AchievementType.OneHourOfGamePlay, spriteOneHourOfGamePlay);
        achivementToSprite.Add (AchievementType.TenHoursOfGamePlay, spriteTenHoursOfGamePlay);
        achivementToSprite.Add (AchievementType.X64HoursOfGamePlay, spriteX64HoursOfGamePlay);
        achivementToSprite.Add (AchievementType.OneThousandPoints, spriteOneThousandPoints);
        achivementToSprite.Add (AchievementType.TenThousandPoints, spriteTenThousandPoints);
        achivementToSprite.Add (AchievementType.OneHoundredGames, spriteOneHoundredGames);
        achivementToSprite.Add (AchievementType.OneThousandGames, spriteOneThousandGames);

        StartCoroutine (AchievementsChecker ());
    }

    IEnumerator AchievementsChecker () {
        // set initial data as previous 
        var prevStatuses = AchievementsUtils.GetStatuses ();

        // wait for the first check
        yield return new WaitForSeconds (0.5f);

        // Being a do-while, the body runs at least once even if gameOver is already true. It stops
        // after the first pass that sees gameOver set.
        do {
            var statuses = AchievementsUtils.GetStatuses ();
            foreach (var item in achivementToSprite) {
                var type = item.Key;
                // Any difference counts, including a status going from true back to false. Several
                // changes in one pass start overlapping fades on the same Image, and the last one
                // to set the sprite is the one shown.
                if (prevStatuses[type] != statuses[type]) {
                    Debug.Log ("Changed achievement " + item.Key.ToString ());
                    StartCoroutine (ShowAchievement (item.Value));
                }
            }
            // Replacing the snapshot makes each change fire only once.
            prevStatuses = statuses;
            // check every 0.2 seconds, wait for the next check
            yield return new WaitForSeconds (0.2f);
        } while (!gameOver);
    }

    /// <summary>
    /// Color.Lerp moves the fraction t of the remaining gap each frame, so alpha approaches 1 and 0
    /// without reaching them, hence the 0.99 and 0.01 thresholds. At 60 fps t is about 0.067 going
    /// in, so the fade-in takes about 66 frames, and t is about 0.033 going out, so the fade-out
    /// takes about 136 frames.
    /// </summary>
    IEnumerator ShowAchievement (Sprite sprite) {
        image = GetComponent<Image> ();
        image.sprite = sprite;

        float t;
        do {
            t = Time.deltaTime * 4;
            image.color = Color.Lerp (image.color, Color.white, t);
            yield return null;
        } while (image.color.a < 0.99f);

        do {
            t = Time.deltaTime * 2;
            image.color = Color.Lerp (image.color, Color.clear, t);
            yield return null;
        } while (image.color.a > 0.01f);

        // set transparent back
        image.color = Color.clear;
    }
}
