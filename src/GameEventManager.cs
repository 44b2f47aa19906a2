/*
 * Binds the generic event manager to GameEventName and does nothing on application quit.
 */
using UnityEngine;

public class GameEventManager : BaseEventManager<GameEventName> {

    protected override void OnApplicationQuitCallback () {
        
    }
}
