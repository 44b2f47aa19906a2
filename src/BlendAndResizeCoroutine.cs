/*
 * Fades this object's UI Image to transparent while growing it toward scaleMultiplier times its
 * starting scale, then destroys the object. At 60 fps with speed 6, t is about 0.1 per frame, so
 * alpha falls below 0.01 in about 44 frames.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BlendAndResizeCoroutine : MonoBehaviour {

    public float speed = 6f;
    public int scaleMultiplier = 3;

    void Start () {
        StartCoroutine ("BlendAndResize", speed);
    }

    IEnumerator BlendAndResize (float speed) {
        Vector3 destScale = gameObject.transform.localScale * scaleMultiplier;
        Image image = gameObject.GetComponent<Image> ();
        float t;
        do {
            t = Time.deltaTime * speed;
            image.color = Color.Lerp (image.color, Color.clear, t);
            gameObject.transform.localScale = Vector3.Lerp (gameObject.transform.localScale, destScale, t);
            yield return null;
        } while (image.color.a > 0.01f);
        Destroy (gameObject);
    }
}
