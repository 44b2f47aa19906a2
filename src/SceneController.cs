/*
 * Loads a scene by its SceneType name, the name Scenes registers each builder under.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour {

    protected void LoadScene (SceneType sceneType) {
        SceneManager.LoadScene (sceneType.ToString ());
    }
}
