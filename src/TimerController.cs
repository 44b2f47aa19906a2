using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// The round's clock: counts whole seconds down while the game runs and time is not frozen, and
/// ends a freeze GameConsts.timeFreezeSeconds after it began.
/// </summary>
public class TimerController : BaseGameController {

    private int seconds;
    private float elapsed;

    public override void OnEnable () {
        base.OnEnable ();
        BaseEventManager<GameEventName>.StartListening (GameEventName.SetTimer, OnEventSetTimer);
    }

    public override void OnDisable () {
        base.OnDisable ();
        BaseEventManager<GameEventName>.StopListening (GameEventName.SetTimer, OnEventSetTimer);
    }

    /// <summary>
    /// Each elapsed second also counts as gameplay time; TimeOut is raised once, at 0.
    /// </summary>
    void Update () {
        if (!gameStarted || gameOver || timeFreeze || seconds <= 0) {
            return;
        }

        elapsed += Time.deltaTime;
        if (elapsed < 1) {
            return;
        }
        elapsed -= 1;
        seconds--;
        ShowSeconds ();
        AchievementsUtils.AddStatsValue (StatsType.TotalGameplayTime);

        if (seconds == 0) {
            BaseEventManager<GameEventName>.TriggerEvent (GameEventName.TimeOut);
        }
    }

    protected override void OnTimeFreeze () {
        StartCoroutine (UnFreeze ());
    }

    IEnumerator UnFreeze () {
        yield return new WaitForSeconds (GameConsts.timeFreezeSeconds);
        BaseEventManager<GameEventName>.TriggerEvent (GameEventName.TimeUnFreeze);
    }

    void OnEventSetTimer (int seconds) {
        this.seconds = seconds;
        this.elapsed = 0;
        ShowSeconds ();
    }

    void ShowSeconds () {
        GetComponent<TextMeshProUGUI> ().text = seconds.ToString ();
    }
}
