using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    private Animator anim;
    private SpriteRenderer sprd;
    private Rigidbody2D rb;
    private Collider2D coll;
    public LayerMask groundLayer;
    public float gravityScale = 2.0f;
    public float moveSpeed = 1f; // Horizontal movement speed
    public float maxMoveSpeed = 5f; // Maximum horizontal movement speed
    public float accelerationRate = 0.1f; // Acceleration rate per second
    private float currentSpeedMultiplier = 1f;
    public float jumpForce = 10.0f; // The force applied when jumping
    public float maxFlyDuration = 1.0f; // Maximum fly duration

    public float dashForce = 30f; // Force applied during dash
    public float dashDuration = 0.3f; // Duration of the dash
    public float dashCooldown = 1f; // Cooldown period between dashes
    /// <summary>
    /// An infinite elapsed time makes the first dash available immediately.
    /// </summary>
    private float lastDashTime = float.NegativeInfinity;

    public float knockbackForce = -15f;
    public float invincibilityDuration = 1f; // Duration of invincibility
    public float flashInterval = 0.1f; // Interval between sprite flashes
    public Color flashColor = Color.red; // Color to flash during invincibility
    public float knockbackDuration = 0.2f; // Duration of knockback

    public UnityEngine.UI.Image dashCD;
    public AudioSource audioSource1;
    public AudioSource audioSource2;
    public AudioSource audioSource3;

    private bool isFlying = false;
    private float currentFlyDuration = 0f;
    private Vector2 initialVelocity;
    private bool isDashing = false; // Flag to indicate if dashing is in progress
    private bool isInvincible = false;
    private bool knockedBack = false;
    private Renderer renderer;
    public Renderer Renderer
    {
        get { return renderer; }
        set { renderer = value; }
    }
    private Color originalColor;

    // Start is called before the first frame update
    void Start()
    {
        // Initialize component references
        anim = GetComponent<Animator>();
        sprd = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        coll = GetComponent<Collider2D>();

        // This starting velocity is reused every flying frame as the base before the jump impulse.
        initialVelocity = rb.velocity;

        // Get the renderer component
        Renderer = GetComponent<Renderer>();
        originalColor = Renderer.material.color;

    }

    // Update is called once per frame
    void Update()
    {
        // Check position
        if (transform.position.x > 650f)
        {
            dead();
        }

        // Elapsed time over cooldown, e.g. 0.5 s after a dash with a 1 s cooldown gives 0.5.
        dashCD.fillAmount = (Time.time - lastDashTime) / dashCooldown;

        // Check if the player can dash
        if ((Time.time - lastDashTime >= dashCooldown) && Input.GetKey(KeyCode.RightArrow) && ScoreManager.HydrogenCount >= 10)
        {
            anim.SetBool("isRun", true);
            isDashing = true; // Set dashing flag to true
            ScoreManager.IncreaseHydrogen(-10);
            lastDashTime = Time.time; // Update the last dash time
            rb.velocity = transform.right * dashForce; // Apply dash force in the player's forward direction
            // EndDash restores gravity from the gravityScale field, not from the body's earlier
            // value.
            rb.gravityScale = 0; //Remove gravity during dash

            audioSource1.Play();

            // Invoke the EndDash method after dashDuration to stop the dash
            Invoke("EndDash", dashDuration);
        }

        // Check if player jump
        if (Input.GetKeyDown(KeyCode.Space) && rb.velocity.y < 0 && ScoreManager.HydrogenCount >= 5)
        {
            anim.SetBool("isJump", true);
            isFlying = true;
            currentFlyDuration = 0f;
            ScoreManager.IncreaseHydrogen(-5);
            audioSource2.Play();
        }

        if (isFlying)
        {
            // Check if the fly duration has not reached the maximum
            if (currentFlyDuration < maxFlyDuration)
            {
                rb.gravityScale = 0; // Turn off gravity while flying
                currentFlyDuration += Time.deltaTime;

                // Velocity is reset before each impulse, so impulses do not stack across frames;
                // (1,1) normalized is about (0.707, 0.707), adding about 7.07 per axis for
                // jumpForce 10 and mass 1.
                rb.velocity = initialVelocity;
                Vector2 jumpDirection = new Vector2(1f, 1f).normalized;
                rb.AddForce(jumpDirection * jumpForce, ForceMode2D.Impulse);
            }
            else
            {
                // Print the current fly duration for debugging
                Debug.Log(currentFlyDuration);

                // Stop flying when the maximum fly duration is reached
                isFlying = false;

                // Restore the original gravity value
                rb.gravityScale = gravityScale;
            }
        }


        // Ending Jumping
        if (Input.GetKeyUp(KeyCode.Space))
        {
            // Releasing space ends flight early and restores gravity.
            anim.SetBool("isJump", false);

            // Restore the original gravity value
            rb.gravityScale = gravityScale;
            // Stop flying when spacebar is released
            isFlying = false;
        }
    }

    private void FixedUpdate()
    {
        // Gradually increase the current movement speed over time
        currentSpeedMultiplier += accelerationRate * Time.deltaTime;

        // Clamp the current movement speed so it doesn't exceed the maximum
        currentSpeedMultiplier = Mathf.Clamp(currentSpeedMultiplier, 1, maxMoveSpeed / moveSpeed);

        // Calculate the horizontal velocity based on the current speed and apply it to the Rigidbody2D component
        Vector2 newVelocity = new Vector2(moveSpeed * currentSpeedMultiplier, rb.velocity.y);
        // Leaving velocity alone here keeps the dash and knockback velocities from being
        // overwritten.
        if (!isDashing && !knockedBack)
        {
            // Only apply horizontal velocity if not dashing
            rb.velocity = newVelocity;
        }
    }

    private void EndDash()
    {
        isDashing = false; // Reset dashing flag to false
        anim.SetBool("isRun", false);
        rb.gravityScale = gravityScale;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Check if collides with terrain
        if (collision.CompareTag("Terrain"))
        {
            dead();
        }

        // Hits are ignored while invincible or dashing; each hit costs 20 hydrogen.
        if (collision.CompareTag("building") && !isInvincible && !isDashing)
        {
            knockedBack = true;
            ScoreManager.IncreaseHydrogen(-20);

            audioSource3.Play();
            // knockbackForce is negative, so the push is opposite to transform.right.
            rb.velocity = transform.right * knockbackForce;
            rb.gravityScale = 0;
            Debug.Log("into building");
            isInvincible = true;
            StartCoroutine(FlashRoutine());
            Invoke("EndKnockback", knockbackDuration);
            StartCoroutine(EndInvincibility());
        }
    }

    private void EndKnockback()
    {
        knockedBack = false;
        rb.gravityScale = gravityScale;
    }

    private IEnumerator EndInvincibility()
    {
        yield return new WaitForSeconds(invincibilityDuration);
        StopCoroutine(FlashRoutine());
        // FlashRoutine leaves its loop once this is false and restores visibility and colour.
        isInvincible = false;
    }

    private IEnumerator FlashRoutine()
    {
        // Toggles visibility every flashInterval while invincible and always ends visible with the
        // original colour.
        while (isInvincible)
        {
            Renderer.enabled = !Renderer.enabled;
            Renderer.material.color = flashColor;
            yield return new WaitForSeconds(flashInterval);
        }

        Renderer.enabled = true;
        Renderer.material.color = originalColor;
    }

    private void dead()
    {
        Debug.Log("you dead");
        // ScoreLoader reads this same key in the Ending scene.
        PlayerPrefs.SetInt("CatSaved", ScoreManager.SavedCats);
        PlayerPrefs.Save();
        SceneManager.LoadScene("Ending");
    }

}
