/*
 * Tints each achievement icon on the achievements screen by whether it is unlocked, and Escape
 * returns to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsSceneController : SceneController {

    public Image imageOneHundredRedMushrooms, imageOneThousandRedMushrooms, imageTenThousandRedMushrooms;
    public Image imageOneHundredFreezes, imageOneThousandFreezes, imageOneHourOfGamePlay, imageTenHoursOfGamePlay;
    public Image imageX64HoursOfGamePlay, imageOneThousandPoints, imageTenThousandPoints;
    public Image imageOneHoundredGames, imageOneThousandGames;

    /// <summary>
    /// colorAchieved is used for unlocked entries and colorNotAchieved for locked ones.
    /// </summary>
    public Color colorAchieved, colorNotAchieved;

    void Start () {
        // The statuses are read once, so the icons do not change while this scene stays open. The
        // indexers below rely on GetStatuses adding every achievement type they ask for.
        Dictionary<AchievementType, bool> achievements = AchievementsUtils.GetStatuses ();

        imageOneHundredRedMushrooms.color = achievements[AchievementType.OneHundredRedMushrooms] ? colorAchieved : colorNotAchieved;
        imageOneThousandRedMushrooms.color = achievements[AchievementType.OneThousandRedMushrooms] ? colorAchieved : colorNotAchieved;
        imageTenThousandRedMushrooms.color = achievements[AchievementType.TenThousandRedMushrooms] ? colorAchieved : colorNotAchieved;
        imageOneHundredFreezes.color = achievements[AchievementType.OneHundredFreezes] ? colorAchieved : colorNotAchieved;
        imageOneThousandFreezes.color = achievements[AchievementType.OneThousandFreezes] ? colorAchieved : colorNotAchieved;
        imageOneHourOfGamePlay.color = achievements[AchievementType.OneHourOfGamePlay] ? colorAchieved : colorNotAchieved;
        imageTenHoursOfGamePlay.color = achievements[AchievementType.TenHoursOfGamePlay] ? colorAchieved : colorNotAchieved;
        imageX64HoursOfGamePlay.color = achievements[AchievementType.X64HoursOfGamePlay] ? colorAchieved : colorNotAchieved;
        imageOneThousandPoints.color = achievements[AchievementType.OneThousandPoints] ? colorAchieved : colorNotAchieved;
        imageTenThousandPoints.color = achievements[AchievementType.TenThousandPoints] ? colorAchieved : colorNotAchieved;
        imageOneHoundredGames.color = achievements[AchievementType.OneHoundredGames] ? colorAchieved : colorNotAchieved;
        imageOneThousandGames.color = achievements[AchievementType.OneThousandGames] ? colorAchieved : colorNotAchieved;
    }

    /// <summary>
    /// GetKeyUp is true only on the frame the key is released.
    /// </summary>
    void Update () {
        if (Input.GetKeyUp (KeyCode.Escape)) {
            LoadScene (SceneType.MainMenu);
        }
    }
}
