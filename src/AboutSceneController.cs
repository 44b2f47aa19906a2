/*
 * Goes back to the main menu scene when Escape is released.
 */
using UnityEngine;

public class AboutSceneController : SceneController {

    void Start () {

    }

    void Update () {
        if (Input.GetKeyUp (KeyCode.Escape)) {
            LoadScene (SceneType.MainMenu);
        }
    }
}
