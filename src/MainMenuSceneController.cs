using UnityEngine;
using TMPro;

/// <summary>
/// The first scene: shows the hi-score and the achievements met; its buttons call PlayGame,
/// ShowAchievements and ShowAbout.
/// </summary>
public class MainMenuSceneController : SceneController {

    public TextMeshProUGUI textHiScore, textAchievements;

    void Start () {
        textHiScore.text = AchievementsUtils.GetHiScore ().ToString ();
        textAchievements.text = AchievementsUtils.GetAchievementsCount () + " / " + System.Enum.GetNames (typeof (AchievementType)).Length;
    }

    /// <summary>
    /// Escape on release quits, as the other scenes read it.
    /// </summary>
    void Update () {
        if (Input.GetKeyUp (KeyCode.Escape)) {
            Application.Quit ();
        }
    }

    public void PlayGame () {
        LoadScene (SceneType.Game);
    }

    public void ShowAchievements () {
        LoadScene (SceneType.Achievements);
    }

    public void ShowAbout () {
        LoadScene (SceneType.About);
    }
}
