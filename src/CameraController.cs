/*
 * Eases the camera toward a followed transform plus an offset, clamped so the view stays inside a
 * world rectangle. Start turns that rectangle into limits for the camera centre by shrinking it by
 * half the view size.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public Transform transformToFollow;

    public float timeOffset;
    public Vector2 positionOffset;

    public Vector2 bottomLeftLimit;
    public Vector2 topRightLimit;

    public Vector2 bottomLeftCameraLimit;
    public Vector2 topRightCameraLimit;

    void Start () {
        // This needs a camera tagged as main. The limits are computed once, so a later change of
        // view size is not reflected.
        var cam = Camera.main;
        var bottomLeftPoint = cam.ViewportToWorldPoint (new Vector2 (0, 0));
        var topRightPoint = cam.ViewportToWorldPoint (new Vector2 (1, 1));
        // For example, a view 16 by 9 units gives a half size of (8, 4.5). Limits of (0,0) to
        // (40,20) then give centre limits of (8,4.5) to (32,15.5).
        var camRectSize = (Vector2) (topRightPoint - bottomLeftPoint) / 2;
        Debug.Log (bottomLeftPoint + " -----> " + topRightPoint);
        bottomLeftCameraLimit = bottomLeftLimit + (camRectSize);
        topRightCameraLimit = topRightLimit - (camRectSize);
    }

    void Update () {
        var currentPos = transform.position;
        var destPos = transformToFollow.position;
        destPos.x += positionOffset.x;
        destPos.y += positionOffset.y;
        // Keeping the camera's own z leaves its depth unchanged.
        destPos.z = transform.position.z;

        // A larger timeOffset closes more of the gap each frame, and Vector3.Lerp clamps a
        // fraction above 1 to 1.
        transform.position = Vector3.Lerp (currentPos, destPos, timeOffset * Time.deltaTime);
        transform.position = new Vector3 (
            Mathf.Clamp (transform.position.x, bottomLeftCameraLimit.x, topRightCameraLimit.x),
            Mathf.Clamp (transform.position.y, bottomLeftCameraLimit.y, topRightCameraLimit.y),
            transform.position.z
        );
    }

    void OnDrawGizmos () {
        Gizmos.color = Color.black;
        Gizmos.DrawLine (new Vector2 (bottomLeftCameraLimit.x, topRightCameraLimit.y), topRightCameraLimit);
        Gizmos.DrawLine (topRightCameraLimit, new Vector2 (topRightCameraLimit.x, bottomLeftCameraLimit.y));
        Gizmos.DrawLine (new Vector2 (topRightCameraLimit.x, bottomLeftCameraLimit.y), bottomLeftCameraLimit);
        Gizmos.DrawLine (bottomLeftCameraLimit, new Vector2 (bottomLeftCameraLimit.x, topRightCameraLimit.y));
    }

}
