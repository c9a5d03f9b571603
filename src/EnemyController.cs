/*
 * Drives one enemy: Start sets its facing from the move type (or snaps it to the first waypoint)
 * and deactivates it, and it stays idle until StartEnemy gives it speed and enables play.
 * FixedUpdate then slides it horizontally along faceDir, while Update turns it at each waypoint. A
 * player touching its trigger kills it for a boost and ten coins; a solid collision kills the
 * player instead. Death runs once, disabling colliders, spawning a drop and destroying the object
 * after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    [Header("Movement Properties")]
    public float moveSpeed = 4f;

    [Header("Gravity Properties")]
    public float jumpForce = 391f;
    public float gravityWhenJump = 1.2f;
    public float gravityWhenFall = 2f;

    [Header("AI Properties")]
    public ParticleType DropItem;

    public EnemyMoveType enemyMoveType;

    public List<Transform> T_WayPoints;
    private const float WAYPOINT_DISTANCE_REACHED_THRESHOLD = 0.2f;
    /// <summary>
    /// Index of the waypoint being headed for; it wraps to 0 past the last entry.
    /// </summary>
    private int currWPIndex;

    /// <summary>
    /// Either -1 or 1; it is the sign of both horizontal movement and localScale.x.
    /// </summary>
    private int faceDir;

    public LayerMask LayerGround;
    public Transform T_CheckGround;
    private const float CHECK_DISTANCE_GROUND = 0.2f;

    private Rigidbody2D rb;
    private bool IsGrounded;
    private bool play;
    private float curr_speed;
    private float gravity;
    private bool die;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        play = false;
        curr_speed = 0f;
        gravity = Physics2D.gravity.y;
        die = false;
        if (enemyMoveType == EnemyMoveType.ONE_WAY_LEFT)
        {
            ChangeFaceDirection(true);
        }
        else if (enemyMoveType == EnemyMoveType.ONE_WAY_RIGHT)
        {
            ChangeFaceDirection(false);
        }
        else
        { 
            if (enemyMoveType == EnemyMoveType.WAY_POINT && T_WayPoints.Count > 0)
            {
                // Starting index 0 is passed through ReachedCurrentWP, so the first target is
                // waypoint 1, or 0 again with a single waypoint.
                transform.position = T_WayPoints[0].position;
                currWPIndex = 0;
                ReachedCurrentWP();
            }
        }
        // Start runs only once, so a later SetActive(true) does not repeat this setup.
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (die || !play)
            return;

        Update_Movement();
    }

    void Update()
    {
        if (enemyMoveType == EnemyMoveType.WAY_POINT)
        {
            //check if it is already reach the waypoint
            if (Mathf.Abs(transform.position.x - T_WayPoints[currWPIndex].position.x) <= WAYPOINT_DISTANCE_REACHED_THRESHOLD)
            {
                ReachedCurrentWP();
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (die)
            return;

        if (col.tag == "Player")
        {
            PlayerController player = col.GetComponent<PlayerController>();
            if (player && !player.IsPlayerDead())
            {
                // Trigger contact rewards the player; the non-trigger collision below kills the
                // player instead.
                KillEnemy();//player boost up
                player.BoostPlayer();
                GameManager.Instance.IncreaseCoin(10);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (die)
            return;

        if (col.gameObject.tag == "Player")
        {
            PlayerController player = col.gameObject.GetComponent<PlayerController>();
            if (player && !player.IsPlayerDead())
            {
                player.KillPlayer(); //player died
            }
        }
    }

    IEnumerator Die()
    {
        AudioManager.Instance.PlaySound(SoundType.EnemyHurt);
        // die is set before the first yield, so it is already true when StartCoroutine returns and
        // repeat kills are ignored.
        die = true;
        play = false;
        rb.gravityScale = 1.3f;

        // Disable Collier
        BoxCollider2D[] boxCo = gameObject.GetComponents<BoxCollider2D>();
        // Disabling every box and circle collider stops further contacts with the player.
        foreach (var c in boxCo)
        {
            c.enabled = false;
        }
        CircleCollider2D[] CirCo = gameObject.GetComponents<CircleCollider2D>();
        foreach(var d in CirCo)
        {
            d.enabled = false;
        }
        //spawn in particle
        CollectableStuff drop = ObjectPoolingManager.Instance.Spawn_A_Specific_ParticlePrefab(DropItem, transform.position).GetComponent<CollectableStuff>();
        
        // The drop is spawned at the enemy's position and immediately starts rising and fading.
        drop.TouchObject();
        yield return new WaitForSeconds(3f); //wait for 3 seconds
        Destroy(gameObject); //finally destroy monster
    }

    public void KillEnemy()
    {
        if (!die)
            StartCoroutine(Die());
    }

    public void StartEnemy()
    {
        play = true;
        curr_speed = moveSpeed;
    }

    private void ReachedCurrentWP()
    {
        currWPIndex++;
        if (currWPIndex > T_WayPoints.Count - 1)
        {
            currWPIndex = 0;
        }

        ChangeFaceDirection(IsNextWayPoint_Left());
    }
    private bool IsNextWayPoint_Left()
    {
        int nextIndex = currWPIndex + 1;
        if (nextIndex > T_WayPoints.Count - 1)
        {
            nextIndex = 0;
        }
        // Negative when the waypoint after the current one has a larger x; e.g. current x 2 and
        // next x 5 give -3, so true.
        float distance = T_WayPoints[currWPIndex].position.x - T_WayPoints[nextIndex].position.x;
        if (distance < 0)
        {
            return true;
        }
        return false;
    }
    private void ChangeFaceDirection(bool faceLeft)
    {
        if (faceLeft)
        {
            faceDir = -1; //face left
        }
        else
        {
            faceDir = 1; //face right
        }

        // A scale x of -1 mirrors the sprite to match faceDir.
        gameObject.transform.localScale = new Vector3(faceDir, 1, 1);
    }

    private void Update_Movement()
    {
        if (Time.timeScale == 0) //prevent movement while pausing
            return;

        //we move the object by updating the transform instead of using the rigidbody to prevent it running out of control
        gameObject.transform.Translate(new Vector3(faceDir * curr_speed * Time.deltaTime, 0, 0));

        // Ground is detected by any LayerGround collider within 0.2 units of T_CheckGround.
        Collider2D colliderGround = Physics2D.OverlapCircle(T_CheckGround.position, CHECK_DISTANCE_GROUND, LayerGround);
        if (colliderGround)
        {
            IsGrounded = true;
        }
        else
        {
            IsGrounded = false;
        }
    }
    
}
