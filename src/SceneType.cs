/// <summary>
/// The four scenes; each name is the scene name passed to SceneManager.LoadScene.
/// </summary>
public enum SceneType {
    MainMenu,
    Game,
    Achievements,
    About
}
