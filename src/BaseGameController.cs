/*
 * Base for objects that react to the shared game events. On enable it resets the started, over and
 * freeze flags and subscribes to game start, game over, freeze and unfreeze, and it unsubscribes
 * on disable. Each handler sets its flag before calling a virtual hook for subclasses.
 */
using UnityEngine;

public class BaseGameController : SceneController {
    
    /// <summary>
    /// Subclasses read these flags, usually in Update, to pause or stop their work.
    /// </summary>
    protected bool gameStarted, gameOver, timeFreeze;

    /// <summary>
    /// An override must call base, or the flags are not reset and no events are received.
    /// </summary>
    public virtual void OnEnable () {
        gameStarted = false;
        gameOver = false;
        timeFreeze = false;

        BaseEventManager<GameEventName>.SetDebug (false);
        BaseEventManager<GameEventName>.StartListening (GameEventName.GameStart, OnEventGameStart);
        BaseEventManager<GameEventName>.StartListening (GameEventName.GameOver, OnEventGameOver);
        BaseEventManager<GameEventName>.StartListening (GameEventName.TimeFreeze, OnEventTimeFreeze);
        BaseEventManager<GameEventName>.StartListening (GameEventName.TimeUnFreeze, OnEventTimeUnFreeze);
    }

    /// <summary>
    /// Removal matches because method-group delegates with the same target and method compare
    /// equal.
    /// </summary>
    public virtual void OnDisable () {
        BaseEventManager<GameEventName>.StopListening (GameEventName.GameStart, OnEventGameStart);
        BaseEventManager<GameEventName>.StopListening (GameEventName.GameOver, OnEventGameOver);
        BaseEventManager<GameEventName>.StopListening (GameEventName.TimeFreeze, OnEventTimeFreeze);
        BaseEventManager<GameEventName>.StopListening (GameEventName.TimeUnFreeze, OnEventTimeUnFreeze);
    }

    protected virtual void OnGameStart () {

    }

    protected virtual void OnGameOver () {

    }

    protected virtual void OnTimeFreeze () {

    }

    protected virtual void OnTimeUnFreeze () {

    }

    private void OnEventGameStart () {
        // A second start event is logged and ignored, so OnGameStart runs at most once per enable.
        if (gameStarted) {
            Debug.LogError (GetType ().Name + "::OnEventGameStart() .. game is already started");
            return;
        }
        gameStarted = true;
        OnGameStart ();
    }

    private void OnEventGameOver () {
        // Game over and the freeze events are not guarded, so repeated events run their hooks
        // again.
        gameOver = true;
        OnGameOver ();
    }

    private void OnEventTimeFreeze () {
        timeFreeze = true;
        OnTimeFreeze ();
    }

    private void OnEventTimeUnFreeze () {
        timeFreeze = false;
        OnTimeUnFreeze ();
    }

}
