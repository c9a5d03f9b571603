/*
 * Once StartPlayer sets play, moves the hero right each physics step, checks for ground under
 * T_CheckGround and reports progress toward the EndGoalReward to GameplayUIManager. Jump acts only
 * when grounded. Trigger contacts collect coins, start enemy encounters and hand the finish to the
 * reward. KillPlayer acts once and calls GameManager.GameOver.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [Header("Movement Properties")]
    public float moveSpeed = 4f;

    [Header("Gravity Properties")]
    public float jumpForce = 391f;
    public float gravityWhenJump = 1.2f;
    public float gravityWhenFall = 2f;

    public LayerMask LayerGround;
    public Transform T_CheckGround;
    private const float CHECK_DISTANCE_GROUND = 0.2f;

    [HideInInspector] public bool play;

    private Rigidbody2D rb;
    private bool IsGrounded;
    private bool dead;
    private float startX;
    private Transform T_Goal;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void StartPlayer()
    {
        play = true;
        startX = transform.position.x;
        // StartPlayer must run before FixedUpdate can move anything; a scene without an
        // EndGoalReward makes this line throw.
        T_Goal = FindObjectOfType<EndGoalReward>().transform;
    }

    void FixedUpdate()
    {
        if (!play)
            return;

        // Runs by its transform, as the enemies do.
        gameObject.transform.Translate(new Vector3(moveSpeed * Time.deltaTime, 0, 0));

        Collider2D colliderGround = Physics2D.OverlapCircle(T_CheckGround.position, CHECK_DISTANCE_GROUND, LayerGround);
        IsGrounded = colliderGround;

        // Lighter gravity while rising, heavier while falling.
        rb.gravityScale = rb.velocity.y > 0 ? gravityWhenJump : gravityWhenFall;

        // With startX 0 and the goal at x 70, x 35 gives 0.5; the value passes 1 beyond the goal
        // and goes below 0 behind the start.
        GameplayUIManager.Instance.UpdateProgressSlider((transform.position.x - startX) / (T_Goal.position.x - startX));
    }

    public void Jump()
    {
        if (play && IsGrounded)
        {
            rb.AddForce(Vector2.up * jumpForce);
            AudioManager.Instance.PlaySound(SoundType.PlayerJump);
        }
    }

    /// <summary>
    /// Bounces the player up off a stomped enemy.
    /// </summary>
    public void BoostPlayer()
    {
        // Clearing the vertical speed first makes each bounce the same height, whatever the fall
        // speed.
        rb.velocity = new Vector2(rb.velocity.x, 0);
        rb.AddForce(Vector2.up * jumpForce);
    }

    public void KillPlayer()
    {
        // Later calls return here, so the lose sound and GameOver happen once.
        if (dead)
            return;

        dead = true;
        play = false;
        AudioManager.Instance.PlaySound(SoundType.LoseBGM);
        GameManager.Instance.GameOver();
    }

    public bool IsPlayerDead()
    {
        return dead;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        CollectableStuff coin = col.GetComponent<CollectableStuff>();
        if (coin)
        {
            // The collider goes off, so a coin is counted once.
            col.enabled = false;
            coin.TouchObject();
            GameManager.Instance.IncreaseCoin(1);
            AudioManager.Instance.PlaySound(SoundType.Coin);
        }

        EnemyEncounter encounter = col.GetComponent<EnemyEncounter>();
        if (encounter)
        {
            encounter.SpawnEnemy();
        }

        // The reward is disabled until the player reaches it; enabled, it rises and wins the level.
        EndGoalReward reward = col.GetComponent<EndGoalReward>();
        if (reward)
        {
            play = false;
            reward.enabled = true;
        }
    }
}
