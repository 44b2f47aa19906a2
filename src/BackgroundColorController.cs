/*
 * Cycles the tint of the listed sprites, and of the sprite children of the listed containers,
 * through cycleColors while the game runs unfrozen. Each step blends one color into the next over
 * the seconds at the same index in cylceSeconds, and wraps after the last color. Each sprite keeps
 * its own alpha.
 */
using UnityEngine;

public class BackgroundColorController : BaseGameController {

    public SpriteRenderer[] spriteRenderers;
    public GameObject[] objectContainers;
    public Color[] cycleColors;
    /// <summary>
    /// This needs at least as many entries as cycleColors, because NextStep indexes it by step.
    /// </summary>
    public int[] cylceSeconds;

    private float speed;
    private float lerpTime;
    private int currentStep;
    private Color startColor;
    private Color endColor;

    void Start () {
        // Starting at -1 makes the first NextStep land on step 0, blending cycleColors[0] toward
        // cycleColors[1].
        this.currentStep = -1;
        this.endColor = cycleColors[0];
        NextStep ();
        UpdateColors (startColor);
    }

    void Update () {
        if (!gameStarted || gameOver || timeFreeze) {
            return;
        }

        lerpTime += Time.deltaTime * speed;
        var currColor = Color.Lerp (startColor, endColor, lerpTime);
        UpdateColors (currColor);

        // Any overshoot past 1 is dropped, because NextStep resets lerpTime to 0.
        if (lerpTime >= 1) {
            NextStep ();
        }
    }

    /// <summary>
    /// With 3 colors the steps blend 0→1, 1→2 and 2→0, then wrap. Since speed is 1/seconds,
    /// lerpTime reaches 1 after that many seconds of unfrozen play; for example, 5 seconds gives
    /// 0.2 per second.
    /// </summary>
    void NextStep () {
        currentStep++;
        if (currentStep >= cycleColors.Length) {
            currentStep = 0;
        }

        startColor = endColor;
        endColor = (currentStep + 1) < cycleColors.Length ? cycleColors[currentStep + 1] : cycleColors[0];
        lerpTime = 0;
        var cycleSeconds = cylceSeconds[currentStep];
        this.speed = 1f / cycleSeconds;
    }

    void UpdateColors (Color color) {
        foreach (var spriteRenderer in spriteRenderers) {
            // Only RGB is replaced, so faded or hidden sprites stay that way.
            spriteRenderer.color = new Color (color.r, color.g, color.b, spriteRenderer.color.a);
        }
        foreach (var objectContainer in objectContainers) {
            foreach (Transform childTransform in objectContainer.transform) {
                var childSpriteRenderer = childTransform.GetComponent<SpriteRenderer> ();
                if (childSpriteRenderer != null) {
                    childSpriteRenderer.color = new Color (color.r, color.g, color.b, childSpriteRenderer.color.a);
                }
            }
        }
    }
}
