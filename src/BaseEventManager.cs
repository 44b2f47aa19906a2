using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The game's event hub: listeners without a value and with an int, kept per event name for the
/// whole run. A listener may stop listening while its event is being triggered.
/// </summary>
public abstract class BaseEventManager<T> : MonoBehaviour {

    private static Dictionary<T, UnityAction> events = new Dictionary<T, UnityAction> ();
    private static Dictionary<T, UnityAction<int>> intEvents = new Dictionary<T, UnityAction<int>> ();
    private static bool debug;

    public static void SetDebug (bool debug) {
        BaseEventManager<T>.debug = debug;
    }

    public static void StartListening (T eventName, UnityAction listener) {
        Listen (events, eventName, listener, true);
    }

    public static void StartListening (T eventName, UnityAction<int> listener) {
        Listen (intEvents, eventName, listener, true);
    }

    public static void StopListening (T eventName, UnityAction listener) {
        Listen (events, eventName, listener, false);
    }

    public static void StopListening (T eventName, UnityAction<int> listener) {
        Listen (intEvents, eventName, listener, false);
    }

    public static void TriggerEvent (T eventName) {
        Listeners (events, eventName)?.Invoke ();
    }

    public static void TriggerEvent (T eventName, int value) {
        Listeners (intEvents, eventName)?.Invoke (value);
    }

    void OnApplicationQuit () {
        OnApplicationQuitCallback ();
    }

    protected abstract void OnApplicationQuitCallback ();

    static void Listen<A> (Dictionary<T, A> listeners, T eventName, A listener, bool start) where A : Delegate {
        A action;
        listeners.TryGetValue (eventName, out action);
        listeners[eventName] = (A) (start ? Delegate.Combine (action, listener) : Delegate.Remove (action, listener));
    }

    /// <summary>
    /// Delegates are immutable, so the listeners invoked are the ones listening when the event was
    /// triggered.
    /// </summary>
    static A Listeners<A> (Dictionary<T, A> listeners, T eventName) where A : Delegate {
        if (debug) {
            Debug.Log ("TriggerEvent " + eventName);
        }
        A action;
        listeners.TryGetValue (eventName, out action);
        return action;
    }
}
