/*
 * A ground enemy that walks between randomly picked moveSpots, pausing startWaitTime at each, and
 * switches to a horizontal chase when the Player is within lookAheadRange, not in the ground, not
 * behind an obstacle and on the side it faces. Start looks up the Player's Transform,
 * PermeateController and Player by tag, so a Player-tagged object must exist by then. Touching the
 * Player deals EnemyDamageDelt.
 */
using UnityEngine;

public class MoveEnemyGround : MonoBehaviour
{
    const float shellRadius = 0.1f;

    public Transform[] moveSpots;
    public float patrolSpeed = 2f;
    public float patrolDistance = 0.5f;
    public float startWaitTime = 1f;
    public float moveSpeed = 2f;
    public float lookAheadRange = 5f;
    public Transform enemy;
    public float EnemyDamageDelt = 5f;

    PermeateController targetPhysics;
    Transform target;

    bool facingRight;
    /// <summary>
    /// Index into moveSpots; Random.Range with ints excludes the maximum, so it lands in 0 to
    /// Length - 1.
    /// </summary>
    int randomSpot; 
    float waitTime;

    Player player;

    Rigidbody2D rb2d;
    ContactFilter2D contactFilter;
    RaycastHit2D[] hitBuffer = new RaycastHit2D[16];
    /// <summary>
    /// X change of the last patrol step; its sign is read as the facing direction, and 0 counts as
    /// facing both ways.
    /// </summary>
    float lastMove;

    bool wasChase = false;

    Animator animator;

    void OnCollisionEnter2D(Collision2D collision)
    {
      if (collision.collider.tag == "Player")
        collision.gameObject.GetComponent<Player>().DamagePlayer(EnemyDamageDelt);
    }

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        targetPhysics = GameObject.FindGameObjectWithTag("Player").GetComponent<PermeateController>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        animator = gameObject.GetComponent<Animator>();

        rb2d = GetComponent<Rigidbody2D>();
        waitTime = startWaitTime;
        facingRight = false;
        randomSpot = Random.Range(0, moveSpots.Length);
        // Cast hits are limited to the layers that layer 16 collides with in the physics collision
        // matrix.
        contactFilter.SetLayerMask(Physics2D.GetLayerCollisionMask(16));
    }


    private void FixedUpdate()
    {
        // manage target tracking
        float distance = Vector2.Distance(transform.position, target.position);
        // Uses the player's x but the enemy's own y, so both the look-ahead and the chase stay
        // horizontal.
        Vector2 lookAheadPosition = new Vector2(target.gameObject.transform.position.x, transform.position.y);
        bool blocked = false, facingTarget = false;
        // Compares the sign of the last patrol step with the side the target is on; wasChase is
        // only ever set true, so after the first chase this test always passes.
        if ((lastMove >= 0 && target.gameObject.transform.position.x >= transform.position.x)
            || (lastMove <= 0 && target.gameObject.transform.position.x <= transform.position.x) || wasChase) facingTarget = true;

        Vector2 lookAheadDirection = (lookAheadPosition - (Vector2)transform.position).normalized * lookAheadRange;
        // Any hit from the rigidbody cast toward the player's side marks the way as blocked, which
        // rules out a chase this step.
        if (rb2d.Cast(lookAheadDirection, contactFilter, hitBuffer, shellRadius) != 0) blocked = true;


        if (distance <= lookAheadRange && !targetPhysics.getInTheGround() && !blocked && facingTarget)
        {
            if (!targetPhysics.getInTheGround())
            {
                // chase the player
                if (target.position.x > transform.position.x)
                {
                    if (!facingRight)
                    {
                        // Negating localScale.x mirrors the sprite, and facingRight makes the flip
                        // happen once per turn; the chase flips this object's own scale while
                        // patrol flips the enemy Transform, both sharing facingRight.
                        transform.localScale = new Vector3(transform.localScale.x * -1,
                                           transform.localScale.y,
                                           transform.localScale.z);
                        facingRight = true;
                    }
                }
                else if (target.position.x < transform.position.x && facingRight)
                {
                    transform.localScale = new Vector3(transform.localScale.x*-1,
                                       transform.localScale.y,
                                       transform.localScale.z);
                    facingRight = false;
                }
                // In FixedUpdate, Time.deltaTime returns the fixed step, so with moveSpeed 2 and a
                // 0.02 s step the enemy moves 0.04 units per step.
                transform.position = Vector2.MoveTowards(transform.position, lookAheadPosition, moveSpeed * Time.deltaTime);
                wasChase = true;
            }
        }
        else
        {
            // Patrolling

            if (moveSpots[randomSpot].position.x > transform.position.x)
            {
                if (!facingRight)
                {
                    enemy.localScale = new Vector3(enemy.localScale.x * -1,
                                       enemy.localScale.y,
                                       enemy.localScale.z);
                    facingRight = true;
                }
            }
            else if (moveSpots[randomSpot].position.x < transform.position.x && facingRight)
            {
                enemy.localScale = new Vector3(enemy.localScale.x * -1,
                                   enemy.localScale.y,
                                   enemy.localScale.z);
                facingRight = false;
            }

            Vector2 position = new Vector2(transform.position.x, transform.position.y);
            transform.position = Vector2.MoveTowards(
                transform.position,
                moveSpots[randomSpot].position,
                patrolSpeed * Time.deltaTime
            );
            Vector2 new_position = new Vector2(transform.position.x, transform.position.y);
            // Recorded only while patrolling, so after a chase lastMove still holds the last
            // patrol step.
            lastMove = new_position.x - position.x;

            if (Vector2.Distance(transform.position, moveSpots[randomSpot].position) < patrolDistance)
            {
                // The wait counts down only while within patrolDistance of the spot; with
                // startWaitTime 1 and a 0.02 s step that is about 50 steps.
                if (waitTime <= 0)
                {
                    // The new pick may be the same spot, which simply starts another wait there.
                    randomSpot = Random.Range(0, moveSpots.Length);
                    waitTime = startWaitTime;
                }
                else
                {
                    waitTime -= Time.deltaTime;
                }
            }
        }
    }
}
