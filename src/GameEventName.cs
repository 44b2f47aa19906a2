/// <summary>
/// Names of the events raised and heard through BaseEventManager&lt;GameEventName&gt;.
/// </summary>
public enum GameEventName {
    GameStart,
    GameOver,
    TimeFreeze,
    TimeUnFreeze,
    TimeOut,
    SetTimer,
    ResetPoints,
    UpdatePoints,
    CharacterGrounded,
    CharacterJumps,
    WipeOutMushrooms,
    PlayerLeft,
    PlayerRight,
    PlayerJumpLeft,
    PlayerJumpRight,
    PlayerStop
}
