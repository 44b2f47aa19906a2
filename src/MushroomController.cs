/*
 * Drives one falling mushroom. It spins at a random speed, keeps an off-screen arrow that points
 * from the character toward it, and reacts to shared game events. The freeze and unfreeze hooks
 * only set flags, and the next Update either stores the rigidbody's motion and zeroes it or puts
 * it back. WipeOutMushrooms and game over darken, fade and shrink mushrooms that still have a
 * rigidbody, then destroy them together with their arrow. SetInitialParams has to run before
 * Start, which picks the arrow from the color and showArrow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Object = UnityEngine.Object;

public class MushroomController : BaseGameController
{
    public MushroomColor mushroomColor { get; private set; }
    public GameObject spyArrowRedPrefab;
    public GameObject spyArrowBluePrefab;
    public GameObject spyArrowBlackPrefab;
    public GameObject spyArrowGameObject { get; private set; }
    public int maxRotationSpeed = 120;
    public float destroySpeed = 3f;
    private float rotationSpeed;
    private GameObject character;
    /// <summary>
    /// Half the larger arrow dimension. The arrow is kept this far inside each screen edge so that
    /// it stays fully visible.
    /// </summary>
    private float margin;
    private bool showArrow = true;

    // storing/restoring during 'time-freeze'
    private Vector2 restoreVelocity;
    private float restoreAngularVelocity;
    private float restoreMass;
    private float restoreGravityScale;
    private bool doStore;
    /// <summary>
    /// The freeze hooks only set these flags and Update does the work on the next frame. If both
    /// flags are set in the same frame, the store runs before the restore.
    /// </summary>
    private bool doRestore;

    public override void OnEnable()
    {
        base.OnEnable();
        BaseEventManager<GameEventName>.StartListening(GameEventName.WipeOutMushrooms, OnEventWipeOutMushrooms);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BaseEventManager<GameEventName>.StopListening(GameEventName.WipeOutMushrooms, OnEventWipeOutMushrooms);
    }

    void Awake()
    {
        // For mushrooms made through MushroomExtensionMethod, Awake runs inside Instantiate before
        // SetInitialParams. showArrow therefore still holds its initializer, and the margin is
        // measured from the black arrow prefab.
        if (showArrow)
        {
            Vector3 arrowSize = spyArrowBlackPrefab.GetComponent<SpriteRenderer>().bounds.size;
            margin = Mathf.Max(arrowSize.x / 2.0f, arrowSize.y / 2.0f);
        }
    }

    void OnDestroy()
    {
        if (spyArrowGameObject)
        {
            Destroy(spyArrowGameObject);
        }
    }

    void Start()
    {
        doStore = false;
        doRestore = false;
        // This uses the integer overload of Random.Range, so with the default of 120 the speed is
        // a whole number from -120 to 119 degrees per second; negative values spin the other way.
        rotationSpeed = UnityEngine.Random.Range(-maxRotationSpeed, maxRotationSpeed);

        if (showArrow)
        {
            GameObject spyArrow = null;
            switch (mushroomColor)
            {
                case MushroomColor.RED:
                default:
                    spyArrow = spyArrowRedPrefab;
                    break;
                case MushroomColor.BLUE:
                    spyArrow = spyArrowBluePrefab;
                    break;
                case MushroomColor.BLACK:
                    spyArrow = spyArrowBlackPrefab;
                    break;
            }
            spyArrowGameObject = Instantiate(spyArrow);
            spyArrowGameObject.SetActive(false);
            UpdateSpyArrowPositon();
        }
    }

    void Update()
    {
        if (doStore)
        {
            doStore = false;
            StoreState();
        }

        if (doRestore)
        {
            doRestore = false;
            RestoreState();
        }

        transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime, Space.Self);

        if (showArrow) UpdateSpyArrowPositon();
    }

    public void SetInitialParams(GameObject character, MushroomColor mushroomColor, bool showArrow = true)
    {
        this.character = character;
        this.mushroomColor = mushroomColor;
        this.showArrow = showArrow;
    }

    public MushroomColor GetColor()
    {
        return mushroomColor;
    }

    private void UpdateSpyArrowPositon()
    {
        if (character == null || spyArrowGameObject == null) return;

        Camera camera = Camera.main;
        Vector2 corner1 = camera.ScreenToWorldPoint(new Vector3(0, 0, camera.nearClipPlane));
        Vector2 corner2 = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight, camera.nearClipPlane));
        Vector2 mushroom = transform.position;

        // The view is taken from the main camera's bottom-left and top-right world corners. Only
        // left, right and above count as outside, so a mushroom below the view gets no arrow.
        bool outsideCamera = corner1.x >= mushroom.x || mushroom.x >= corner2.x || mushroom.y >= corner2.y;
        spyArrowGameObject.SetActive(outsideCamera);

        if (outsideCamera)
        {
            // a, b, e and f are the bottom-left, top-left, bottom-right and top-right view
            // corners, moved inward by the margin. a-b, e-f and b-f are the left, right and top
            // edges the arrow is clipped to.
            Vector2 a = new Vector2(corner1.x + margin, corner1.y + margin);
            Vector2 f = new Vector2(corner2.x - margin, corner2.y - margin);
            Vector2 c = camera.ScreenToWorldPoint(new Vector3(0, camera.pixelHeight, camera.nearClipPlane));
            Vector2 d = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, 0, camera.nearClipPlane));
            Vector2 b = new Vector2(c.x + margin, c.y - margin);
            Vector2 e = new Vector2(d.x - margin, d.y + margin);
            Vector2 characterPosition = character.transform.position;

            // The arrow sits where the line from the character to the mushroom crosses the inset
            // edge. Example: with the character at (0, 0), the view spanning x from -8 to 8, a
            // margin of 0.5 and the mushroom at (-16, 4), the left edge at x = -7.5 gives (-7.5,
            // 1.875).
            if (mushroom.x < corner1.x)
            {
                // on the left
                mushroom = GameUtils.IntersectionPoint(new GameUtils.Line2(characterPosition, mushroom), new GameUtils.Line2(a, b));
            }
            else if (mushroom.x > corner2.x)
            {
                // on the right
                mushroom = GameUtils.IntersectionPoint(new GameUtils.Line2(characterPosition, mushroom), new GameUtils.Line2(e, f));
            }
            // The top test runs on the point already clipped to a side. A mushroom beyond a corner
            // is first clipped to the side and then, if the point is still above, to the top edge.
            if (mushroom.y > corner2.y)
            {
                // over
                mushroom = GameUtils.IntersectionPoint(new GameUtils.Line2(characterPosition, mushroom), new GameUtils.Line2(b, f));
            }

            spyArrowGameObject.transform.position = mushroom;
            // The -90 degree offset makes rotation 0 point along +y. In the example, atan2(1.875,
            // -7.5) is about 166 degrees, giving an arrow angle of about 76.
            float angle = Mathf.Atan2(mushroom.y - characterPosition.y, mushroom.x - characterPosition.x) * Mathf.Rad2Deg - 90f;
            spyArrowGameObject.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            Debug.DrawLine(transform.position, character.transform.position, Color.red);
        }
    }

    private void OnEventWipeOutMushrooms()
    {
        Rigidbody2D rigidbody = this.GetComponent<Rigidbody2D>();
        // Only mushrooms that still have a rigidbody start the wipe-out; a mushroom whose
        // rigidbody is already gone is left alone.
        if (rigidbody)
        {
            // to avoid colliding with other object
            Destroy(rigidbody);
            Destroy(this.GetComponent<CircleCollider2D>());
            StartCoroutine(this.WipeOut());
        }
    }

    private IEnumerator WipeOut()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        SpriteRenderer spriteRendererSpyArrow = spyArrowGameObject ? spyArrowGameObject.GetComponent<SpriteRenderer>() : null;
        float amount;
        do
        {
            amount = Time.deltaTime * destroySpeed * 2f;

            spriteRenderer.color = Color.Lerp(spriteRenderer.color, Color.black, amount);
            if (spriteRendererSpyArrow)
            {
                spriteRendererSpyArrow.color = Color.Lerp(spriteRendererSpyArrow.color, Color.black, amount);
            }

            yield return null;
        } while (spriteRenderer.color.r > Color.black.r + 0.01);

        // The shrink target halves the width and flattens y and z. The arrow lerps toward the same
        // scale vector.
        Vector3 destScale = new Vector3(transform.localScale.x * 0.5f, 0, 0);
        do
        {
            amount = Time.deltaTime * destroySpeed;

            spriteRenderer.color = Color.Lerp(spriteRenderer.color, Color.clear, amount);
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, destScale, amount);
            if (spriteRendererSpyArrow)
            {
                spriteRendererSpyArrow.color = Color.Lerp(spriteRendererSpyArrow.color, Color.clear, amount);
                spyArrowGameObject.transform.localScale = Vector3.Lerp(spyArrowGameObject.transform.localScale, destScale, amount);
            }

            yield return null;
        } while (spriteRenderer.color.a > 0.01);

        if (spyArrowGameObject)
        {
            Destroy(spyArrowGameObject);
        }
        Destroy(gameObject);
    }

    protected override void OnTimeFreeze()
    {
        Debug.Log("****** OnTimeFreeze on object: " + this.name);
        doStore = true;
    }

    protected override void OnTimeUnFreeze()
    {
        Debug.Log("******** OnTimeUnFreeze on object: " + this.name);
        doRestore = true;
    }

    protected override void OnGameOver()
    {
        this.OnEventWipeOutMushrooms();
    }

    private void StoreState()
    {
        var rigidbody = GetComponent<Rigidbody2D>();
        if (rigidbody)
        {
            Debug.Log("(*S*) store rigidbody (mass:" + rigidbody.mass + ")");
            restoreVelocity = rigidbody.velocity;
            restoreAngularVelocity = rigidbody.angularVelocity;
            restoreMass = rigidbody.mass;
            restoreGravityScale = rigidbody.gravityScale;

            // Zeroing velocity, spin, mass and gravity scale holds the body in place until
            // RestoreState copies the saved values back.
            rigidbody.velocity = Vector2.zero;
            rigidbody.angularVelocity = 0.0f;
            rigidbody.mass = 0;
            rigidbody.gravityScale = 0;
        }
    }

    private void RestoreState()
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        // If the rigidbody has been removed in the meantime, as after collection or a wipe-out,
        // nothing is restored.
        if (rb)
        {
            Debug.Log("(*R*) restore rigidbody (mass:" + restoreMass + ")");
            rb.velocity = restoreVelocity;
            rb.angularVelocity = restoreAngularVelocity;
            rb.mass = restoreMass;
            rb.gravityScale = restoreGravityScale;
        }
        else
            Debug.Log("(***) no rigidbody");
    }
}
