/*
 * Moves a cloud sideways at a random speed toward the centre: clouds starting at x ≥ 0 go left and
 * the rest go right. Motion pauses during freeze and stops after game over.
 */
using UnityEngine;

public class CloudController : BaseGameController {

    public float minSpeed = 0.1f;
    public float maxSpeed = 1f;

    private float speed;

    void Start () {
        this.speed = Random.Range (minSpeed, maxSpeed);
        if (transform.position.x >= 0) {
            this.speed = -this.speed;
        }
    }

    void Update () {
        if (timeFreeze || gameOver) {
            return;
        }

        transform.Translate (Vector3.right * speed * Time.deltaTime);
    }
}
