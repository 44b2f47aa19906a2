/*
 * Handles a mushroom's trigger contacts. Any collider not named like a mushroom disables the
 * circle collider and starts a coroutine that animates the mushroom away and then destroys it.
 * Contact with the character plays a sound, updates stats, raises events that depend on the color,
 * flies the mushroom toward the points display and awards points, with bonus points if the
 * character is airborne. Contact with anything else just fades the mushroom out. Whether the
 * character is airborne comes from the CharacterJumps and CharacterGrounded events.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
using System.Dynamic;

public class MushroomColliderController : MonoBehaviour
{
    public float destroySpeedForPlayer = 6f;
    public float destroySpeed = 3f;
    private GameObject canvasPoints;
    /// <summary>
    /// True between a CharacterJumps event and the next CharacterGrounded event. It is read only
    /// after the collect animation ends, so it reflects the character's state at that moment.
    /// </summary>
    private bool playerJumps;


    private void OnEnable()
    {
        BaseEventManager<GameEventName>.StartListening(GameEventName.CharacterJumps, OnEventCharacterJumps);
        BaseEventManager<GameEventName>.StartListening(GameEventName.CharacterGrounded, OnEventCharacterGrounded);
    }

    private void OnDisable()
    {
        BaseEventManager<GameEventName>.StopListening(GameEventName.CharacterJumps, OnEventCharacterJumps);
        BaseEventManager<GameEventName>.StopListening(GameEventName.CharacterGrounded, OnEventCharacterGrounded);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetInitialParams(GameObject canvasPoints)
    {
        this.canvasPoints = canvasPoints;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.name.StartsWith(GameConsts.mushroomNamePrefix)) return;

        // Disabling the collider first keeps later trigger contacts from starting a second destroy
        // coroutine.
        GetComponent<CircleCollider2D>().enabled = false;
        StartCoroutine(DestroyMushroom(collider.name.StartsWith(GameConsts.characterNamePrefix)));
    }

    void OnTriggerExit2D(Collider2D collider)
    {
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
    }

    void OnCollisionExit2D(Collision2D collision)
    {
    }

    private IEnumerator DestroyMushroom(bool collideWithPlayer)
    {
        Rigidbody2D rigidbody = this.GetComponent<Rigidbody2D>();
        if (rigidbody)
        {
            // to avoid colliding with other object
            Destroy(rigidbody);
        }

        SpriteRenderer mushroomSpriteRenderer = GetComponent<SpriteRenderer>();
        float amount;
        if (collideWithPlayer)
        {
            PlayPlayerCollideSound();

            MushroomController controller = GetComponent<MushroomController>();
            MushroomColor mushroomColor = controller.mushroomColor;

            switch (mushroomColor)
            {
                case MushroomColor.RED:
                    AchievementsUtils.AddStatsValue(StatsType.TotalRedMushrooms);
                    break;
                case MushroomColor.BLUE:
                    AchievementsUtils.AddStatsValue(StatsType.TotalBlueMushrooms);
                    BaseEventManager<GameEventName>.TriggerEvent(GameEventName.TimeFreeze);
                    break;
                case MushroomColor.BLACK:
                    BaseEventManager<GameEventName>.TriggerEvent(GameEventName.WipeOutMushrooms);
                    break;
            }


            do
            {
                // Each Lerp step moves a fixed share of the remaining distance. At 60 fps amount
                // is 0.1, so alpha loses a tenth per frame and drops below 0.1 after about 22
                // frames. A slow frame with amount of 1 or more reaches the target at once,
                // because Lerp clamps t.
                amount = Time.deltaTime * destroySpeedForPlayer;

                // Black mushrooms, and any mushroom without a points canvas, fade and shrink in
                // place.
                if (canvasPoints != null && mushroomColor != MushroomColor.BLACK)
                {
                    gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, canvasPoints.transform.position, amount);
                }

                mushroomSpriteRenderer.color = Color.Lerp(mushroomSpriteRenderer.color, Color.clear, amount);
                gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, Vector3.zero, amount);

                yield return null;
            } while (mushroomSpriteRenderer.color.a > 0.1);

            // number of pionts are different for mushroom colors; black mushroom doesn't give a point
            if (mushroomColor != MushroomColor.BLACK)
            {
                BaseEventManager<GameEventName>.TriggerEvent(GameEventName.UpdatePoints, GameConsts.mushroomPoints);

                // let's see if player jumps with this mushroom
                if (playerJumps)
                {
                    // Bonus points are sent as single-point updates 0.1 s apart, so the object
                    // stays alive until all of them have been raised.
                    int additionalPoints = mushroomColor == MushroomColor.BLUE ? GameConsts.mushroomBlueJumpPoints : GameConsts.mushroomRedJumpPoints;
                    for (int i = 0; i < additionalPoints; ++i)
                    {
                        yield return new WaitForSeconds(0.1f);
                        BaseEventManager<GameEventName>.TriggerEvent(GameEventName.UpdatePoints, 1);
                    }
                }

            }
            else
            {
                // Black mushrooms give no points; this wait only delays the destroy after the
                // fade.
                yield return new WaitForSeconds(0.5f);
            }
        }
        else
        {
            // jsut quietly destroy it
            Destroy(gameObject.GetComponent<MushroomController>().spyArrowGameObject);
            // The target scale stretches the width fivefold while flattening y and z to zero. At
            // destroySpeed 3 and 60 fps, alpha needs about 90 frames to reach 0.01.
            Vector3 destScale = new Vector3(gameObject.transform.localScale.x * 5, 0, 0);
            do
            {
                amount = Time.deltaTime * destroySpeed;

                mushroomSpriteRenderer.color = Color.Lerp(mushroomSpriteRenderer.color, Color.clear, amount);
                gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, destScale, amount);

                yield return null;
            } while (mushroomSpriteRenderer.color.a > 0.01);
        }

        // Destroying the object also removes its arrow through MushroomController.OnDestroy if one
        // is still attached.
        Destroy(gameObject);
    }

    private void OnEventCharacterJumps()
    {
        playerJumps = true;
    }

    private void OnEventCharacterGrounded()
    {
        playerJumps = false;
    }

    private void PlayPlayerCollideSound()
    {
        GetComponent<AudioSource>().Play();
    }
}
