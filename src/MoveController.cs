/*
 * Moves a 2D character from four intent flags. Keyboard input sets these flags in normal mode, and
 * game events set them in demo mode. FixedUpdate turns the flags into jumps, walking velocity,
 * facing and animator values. Contact with the ground is known only from the CharacterGrounded
 * event, which allows jumping and walking again after each jump.
 */
using UnityEngine;
using System;

public class MoveController : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float jumpXForce;
    public float jumpYForce;
    public Animator animator;
    public bool demoMode;

    private Rigidbody2D rb;
    private SpriteRenderer spriteRenderer;
    private bool goLeft;
    private bool goRight;
    private bool jumpLeft;
    private bool jumpRight;
    /// <summary>
    /// Starts false, so the character can neither jump nor walk until the first CharacterGrounded
    /// event arrives.
    /// </summary>
    private bool isGrounded;

    private void OnEnable()
    {
        BaseEventManager<GameEventName>.StartListening(GameEventName.CharacterGrounded, OnEventCharacterGrounded);

        // The grounded listener is always registered. The movement events are wired only in demo
        // mode, where Update skips the keyboard.
        if (!demoMode) return;

        BaseEventManager<GameEventName>.StartListening(GameEventName.PlayerLeft, GoLeft);
        BaseEventManager<GameEventName>.StartListening(GameEventName.PlayerRight, GoRight);
        BaseEventManager<GameEventName>.StartListening(GameEventName.PlayerJumpLeft, JumpLeft);
        BaseEventManager<GameEventName>.StartListening(GameEventName.PlayerJumpRight, JumpRight);
        BaseEventManager<GameEventName>.StartListening(GameEventName.PlayerStop, StopBoth);
    }

    private void OnDisable()
    {
        BaseEventManager<GameEventName>.StopListening(GameEventName.CharacterGrounded, OnEventCharacterGrounded);

        if (!demoMode) return;

        BaseEventManager<GameEventName>.StopListening(GameEventName.PlayerLeft, GoLeft);
        BaseEventManager<GameEventName>.StopListening(GameEventName.PlayerRight, GoRight);
        BaseEventManager<GameEventName>.StopListening(GameEventName.PlayerJumpLeft, JumpLeft);
        BaseEventManager<GameEventName>.StopListening(GameEventName.PlayerJumpRight, JumpRight);
        BaseEventManager<GameEventName>.StopListening(GameEventName.PlayerStop, StopBoth);
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (demoMode) return;

        HandleKeybord();
    }

    private void FixedUpdate()
    {
        // A jump request is used up on this physics step whether or not the jump fires, so a press
        // while airborne is dropped rather than kept for later.
        if (jumpLeft || jumpRight)
        {
            if (isGrounded)
            {
                // Velocity is zeroed first so the jump force is not added on top of the current
                // walking speed.
                rb.velocity = Vector2.zero;
                animator.SetInteger("Jump", 1);
                Vector3 scale = this.transform.localScale;
                // A negative scale x faces right, as in the walk branch. With both jump flags set
                // the sprite faces right and the horizontal forces cancel, giving a straight-up
                // jump.
                scale.x = jumpRight ? -Math.Abs(this.transform.localScale.x) : Math.Abs(this.transform.localScale.x);
                this.transform.localScale = scale;
                Vector2 jumpForce = new Vector2(
                    (jumpLeft ? -jumpXForce : 0) + (jumpRight ? jumpXForce : 0),
                    jumpYForce);
                rb.AddForce(jumpForce);
                isGrounded = false;
                BaseEventManager<GameEventName>.TriggerEvent(GameEventName.CharacterJumps);
            }
            jumpLeft = false;
            jumpRight = false;
            return;
        }

        // when ther're no jumps
        if (!isGrounded)
        {
            // Airborne steps ignore walking input; only the falling phase, with negative y
            // velocity, changes the animator.
            if (rb.velocity.y < 0)
            {
                animator.SetInteger("Jump", -1);
            }
            return;
        }

        // when player standing on the ground
        animator.SetInteger("Walk", 0);

        // Holding both directions clears the walk animation but leaves the current velocity as it
        // is.
        if (goLeft && goRight) return;

        if (goLeft)
        {
            Vector3 scale = this.transform.localScale;
            scale.x = Math.Abs(this.transform.localScale.x);
            this.transform.localScale = scale;
            rb.velocity = new Vector2(-moveSpeed, 0);
            animator.SetInteger("Walk", 1);
        }
        if (goRight)
        {
            Vector3 scale = this.transform.localScale;
            scale.x = -Math.Abs(this.transform.localScale.x);
            this.transform.localScale = scale;
            rb.velocity = new Vector2(moveSpeed, 0);
            animator.SetInteger("Walk", 1);
        }
    }

    public void GoLeft()
    {
        goLeft = true;
    }

    public void GoRight()
    {
        goRight = true;
    }

    public void JumpLeft()
    {
        jumpLeft = true;
    }

    public void JumpRight()
    {
        jumpRight = true;
    }

    public void StopLeft()
    {
        goLeft = false;
        // Velocity is cleared only when vertical speed is exactly zero, so releasing a key in
        // mid-air keeps the jump's motion.
        if (rb.velocity.y == 0) rb.velocity = Vector2.zero;
    }

    public void StopRight()
    {
        goRight = false;
        if (rb.velocity.y == 0) rb.velocity = Vector2.zero;
    }

    private void HandleKeybord()
    {
        // Direction keys set flags on press and clear them on release. Z and X only set jump
        // requests, which FixedUpdate clears itself.
        if (Input.GetKeyDown(KeyCode.LeftArrow)) GoLeft();
        if (Input.GetKeyDown(KeyCode.RightArrow)) GoRight();
        if (Input.GetKeyDown(KeyCode.Z)) JumpLeft();
        if (Input.GetKeyDown(KeyCode.X)) JumpRight();

        if (Input.GetKeyUp(KeyCode.LeftArrow)) StopLeft();
        if (Input.GetKeyUp(KeyCode.RightArrow)) StopRight();
    }

    private void OnEventCharacterGrounded()
    {
        isGrounded = true;
        animator.SetInteger("Jump", 0);
        animator.SetInteger("Walk", 0);
    }

    private void StopBoth()
    {
        StopLeft();
        StopRight();
    }
}
