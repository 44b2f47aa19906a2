using UnityEngine;
using TMPro;

/// <summary>
/// The points display that caught mushrooms fly to. Points are written to the stats as they come,
/// since achievements are polled during the round and the stats are saved as it ends.
/// </summary>
public class PointsController : MonoBehaviour {

    private int points;

    private void OnEnable () {
        BaseEventManager<GameEventName>.StartListening (GameEventName.ResetPoints, OnEventResetPoints);
        BaseEventManager<GameEventName>.StartListening (GameEventName.UpdatePoints, OnEventUpdatePoints);
    }

    private void OnDisable () {
        BaseEventManager<GameEventName>.StopListening (GameEventName.ResetPoints, OnEventResetPoints);
        BaseEventManager<GameEventName>.StopListening (GameEventName.UpdatePoints, OnEventUpdatePoints);
    }

    private void OnEventResetPoints () {
        points = 0;
        ShowPoints ();
    }

    private void OnEventUpdatePoints (int add) {
        points += add;
        AchievementsUtils.AddStatsValue (StatsType.TotalPoints, add);
        AchievementsUtils.UpdateHiScoreValue (points);
        ShowPoints ();
    }

    private void ShowPoints () {
        GetComponent<TextMeshProUGUI> ().text = points.ToString ();
    }
}
