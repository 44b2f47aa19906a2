/*
 * Keeps a fixed number of cloud objects within a band of heights, and draws the game and cloud
 * limits as editor gizmos. HandleClouds runs on Start and on every started, unfrozen frame before
 * game over. It destroys clouds that have moved past the left or right limit, then spawns random
 * clouds just outside either edge until the count matches maxClouds. Spawned prefabs move on their
 * own.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundController : BaseGameController {

    public float bottomLimitY;
    public float topLimitY;
    public float leftLimitX;
    public float rightLimitX;

    public GameObject cloudsParent;
    public float cloudTopLimitY;
    public float cloudBottomLimitY;
    public int maxClouds = 3;
    public GameObject cloundAPrefab;
    public GameObject cloundBPrefab;

    /// <summary>
    /// Only clouds spawned here are tracked, removed and counted.
    /// </summary>
    private LinkedList<GameObject> clouds;

    void Start () {
        this.clouds = new LinkedList<GameObject> ();

        HandleClouds();
    }

    void Update () {
        // While this returns early, clouds that drift out are neither destroyed nor replaced.
        if (!gameStarted || gameOver || timeFreeze) {
            return;
        }

        HandleClouds();
    }

    void OnDrawGizmos () {
        // draw clouds limits
        Gizmos.color = Color.blue;
        Gizmos.DrawLine (new Vector2 (leftLimitX - 5, cloudTopLimitY), new Vector2 (rightLimitX + 5, cloudTopLimitY));
        Gizmos.DrawLine (new Vector2 (leftLimitX - 5, cloudBottomLimitY), new Vector2 (rightLimitX + 5, cloudBottomLimitY));

        // draw game limits
        Gizmos.color = Color.green;
        Gizmos.DrawLine (new Vector2 (leftLimitX, topLimitY), new Vector2 (rightLimitX, topLimitY));
        Gizmos.DrawLine (new Vector2 (rightLimitX, topLimitY), new Vector2 (rightLimitX, bottomLimitY));
        Gizmos.DrawLine (new Vector2 (rightLimitX, bottomLimitY), new Vector2 (leftLimitX, bottomLimitY));
        Gizmos.DrawLine (new Vector2 (leftLimitX, bottomLimitY), new Vector2 (leftLimitX, topLimitY));
    }

    GameObject RandomCloud () {
        // The integer Range call returns -9 to 9, so the ≤0 test picks prefab A in 10 of 19 cases.
        GameObject cloudObject = (Random.Range (-9, 10) <= 0) ? cloundAPrefab : cloundBPrefab;

        // The half width is measured on the prefab, before the instance is placed.
        var spriteWidth = cloudObject.GetComponent<SpriteRenderer> ().bounds.size.x / 2;
        var yPos = Random.Range (cloudBottomLimitY, cloudTopLimitY);
        // The centre sits half a width outside the limit, so the cloud's near edge just touches
        // the limit.
        var xPos = (Random.Range (-9, 10) <= 0) ? (leftLimitX - spriteWidth) : (rightLimitX + spriteWidth);
        var startPos = new Vector3 (xPos, yPos, 0);

        return Object.Instantiate (cloudObject, startPos, Quaternion.identity, cloudsParent.transform);
    }

    void HandleClouds () {

        // Removals are collected first, because removing from a LinkedList while enumerating it
        // throws.
        var cloudsToRemove = new LinkedList<GameObject> ();

        // find clouds to remove
        foreach (var cloudObject in clouds) {
            var spriteWidth = cloudObject.GetComponent<SpriteRenderer> ().bounds.size.x / 2;
            var pos = cloudObject.transform.position;
            // The comparisons are strict, so a freshly spawned cloud sitting exactly on this
            // margin is not removed at once.
            if (pos.x < leftLimitX - spriteWidth || pos.x > rightLimitX + spriteWidth) {
                cloudsToRemove.AddLast (cloudObject);
            }
        }

        // remove clouds
        foreach (var cloudObject in cloudsToRemove) {
            clouds.Remove (cloudObject);
            Destroy (cloudObject);
        }

        // add clouds 
        while (clouds.Count != maxClouds) {
            clouds.AddLast (RandomCloud ());
        }
    }
}
