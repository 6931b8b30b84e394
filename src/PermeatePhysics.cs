/*
 * Shared physics checks for a character that can pass into the ground. Each FixedUpdate casts the
 * Rigidbody2D to set grounded, goingToHitGround and goingToHitWall, updates the jump grace timer,
 * checks inGround while a permeate is in progress, then calls getMovement and getPermeate, empty
 * hooks for subclasses. Inputs arrive through updateInputs, and the two normal thresholds are
 * reloaded from PermeateData.
 */
using System.Collections.Generic;
using UnityEngine;

public class PermeatePhysics : PermeateBehaviour {

    public float minGroundNormalY = 0.65f;
    public float minHorizNormalX = 0.65f;

    /// <summary>
    /// Filters by the collision mask of this object's layer at Start, and a later layer change is
    /// not reflected; contactFilter, used by the ground and wall checks, is not set up in this
    /// class.
    /// </summary>
    protected ContactFilter2D SolidContactFilter;

    protected Rigidbody2D rb2d;
    protected ContactFilter2D contactFilter;

    protected const float shellRadius = 0.1f;
    /// <summary>
    /// One buffer is shared by the checks and keeps at most 16 hits per cast; KillEnemy uses its
    /// own pair so it does not touch them.
    /// </summary>
    protected RaycastHit2D[] hitBuffer = new RaycastHit2D[16];
    protected List<RaycastHit2D> hitBufferList = new List<RaycastHit2D>(16);
    protected RaycastHit2D[] hitBufferEnemyCheck = new RaycastHit2D[16];
    protected List<RaycastHit2D> hitBufferListEnemyCheck = new List<RaycastHit2D>(16);

    protected bool grounded;
    protected bool inGround;
    protected bool goingToHitWall;
    protected bool checkIfInGround;
    


    protected bool pressedJumpFromGround;
    public float jumpGracePeriod = 0.25f;
    // To stop Jumping multiple times
    protected float curJumpGrace = 0f;
    protected bool canJump;
    protected bool hasJumped;
    protected bool goingToHitGround;



    // Inputs
     float horizontalInput;
     bool jumpInput ;
     float verticalInput;
     float permeateInput;
    #region PermeateData Methods
    public override void DataStart() {
        // Overwrites the inspector values; a missing key yields 0, which lets any upward normal
        // count as ground and any sideways component count as a wall.
        minGroundNormalY = PermeateData.GetFloat("minGroundNormalY");
        minHorizNormalX = PermeateData.GetFloat("minHorizNormalX");
    }

    public override void DataUpdate() {
        minGroundNormalY = PermeateData.GetFloat("minGroundNormalY");
        minHorizNormalX = PermeateData.GetFloat("minHorizNormalX");
    }

    #endregion
    
    void Start()
    {
        SolidContactFilter.SetLayerMask(Physics2D.GetLayerCollisionMask(gameObject.layer));
        checkIfInGround = false;
        hasJumped = false;
    }

    void OnEnable() {
        // OnEnable runs before Start, so rb2d is set before the first FixedUpdate.
        rb2d = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        isGrounded();
        isGoingToHitGround(rb2d.velocity);

        // canJump uses the previous step's timer and hasJumped; with jumpGracePeriod 0.25 and a
        // 0.02 s step the timer reads 0.24 on the 13th airborne step and 0.26 after it, so a jump
        // is accepted for 13 steps after leaving the ground.
        if (curJumpGrace >= jumpGracePeriod || hasJumped) {
            canJump = false;
        } else {
            canJump = true;
        }

        if (!grounded && !hasJumped) {
            curJumpGrace += Time.fixedDeltaTime;
        }

        if (grounded) {
            curJumpGrace = 0.0f;
            hasJumped = false;
        }

        if (jumpInput && canJump) {
            // Only records the jump; applying it is left to getMovement.
            hasJumped = true;
        }

        isGoingToHitWall(rb2d.velocity);
        if (permeateInput != 0) {
            // Once set, in-ground checks continue every step until isInTheGround finds no hit,
            // even after the input is released.
            checkIfInGround = true;
        }

        if (checkIfInGround) {
            isInTheGround();
        }
        getMovement(horizontalInput, jumpInput);
        getPermeate(horizontalInput, verticalInput, permeateInput);

    }

    /// <summary>
    /// The stored values are used by the next FixedUpdate of this component.
    /// </summary>
    public void updateInputs(float horizontalInput, float verticalInput, float permeateInput, bool jumpInput) {
        this.horizontalInput = horizontalInput;
        this.jumpInput = jumpInput;
        this.verticalInput = verticalInput;
        this.permeateInput = permeateInput;
    }

    void isGrounded() {
        grounded = false;
        Vector2 groundCheckDir = new Vector2(0, -1);
        int count = rb2d.Cast(groundCheckDir, contactFilter, hitBuffer, shellRadius);
        hitBufferList.Clear();
        for (int i = 0; i < count; i++) {
            hitBufferList.Add(hitBuffer[i]);
        }
        for (int i = 0; i < hitBufferList.Count; i++) {
            // With 0.65, a surface counts as ground up to a slope of about 49 degrees, since acos
            // 0.65 is about 49.5 degrees.
            if (hitBufferList[i].normal.y > minGroundNormalY) {
                grounded = true;
            }
        }
    }

    void isInTheGround() {
        inGround = false;
        Vector2 curVelocity = rb2d.velocity.normalized;
        // Casts along the unit velocity for 1 + shellRadius units; any hit on a layer other than
        // Permatter or PermatterSpikes sets inGround.
        int count = rb2d.Cast(curVelocity, SolidContactFilter, hitBuffer, curVelocity.magnitude + shellRadius);
        hitBufferList.Clear();
        for (int i = 0; i < count; i++) {
            hitBufferList.Add(hitBuffer[i]);
        }
        for (int i = 0; i < hitBufferList.Count; i++) {
            if (hitBufferList[i].collider.gameObject.layer != LayerMask.NameToLayer("Permatter") && hitBufferList[i].collider.gameObject.layer != LayerMask.NameToLayer("PermatterSpikes")) {
                inGround = true;
            }
        }
        if (!inGround) {
            checkIfInGround = false;
        }
    }

    // This is used to check if you are going to hit a wall
    void isGoingToHitWall(Vector2 velocity) {
        goingToHitWall = false;
        // Reaches shellRadius ahead; a hit whose normal has an absolute x above minHorizNormalX
        // marks a wall.
        Vector2 movement = velocity * Time.fixedDeltaTime;
        int count = rb2d.Cast(movement, contactFilter, hitBuffer, shellRadius);
        hitBufferList.Clear();
        for (int i = 0; i < count; i++) {
            hitBufferList.Add(hitBuffer[i]);
        }
        for (int i = 0; i < hitBufferList.Count; i++) {
            if (Mathf.Abs(hitBufferList[i].normal.x) > minHorizNormalX) {
                goingToHitWall = true;
            }
        }
    }

    void isGoingToHitGround(Vector2 velocity) {
        goingToHitGround = false;
        Vector2 movement = velocity.normalized;
        // At speed 10 and a 0.02 s step the cast reaches 0.2 × 25 + 0.1 = 5.1 units.
        float castDistance = velocity.magnitude * Time.fixedDeltaTime;
        castDistance = castDistance * 25; // random constant that is the max speed
        int count = rb2d.Cast(movement, contactFilter, hitBuffer, castDistance + shellRadius);
        hitBufferList.Clear();
        for (int i = 0; i < count; i++) {
            hitBufferList.Add(hitBuffer[i]);
        }
        for (int i = 0; i < hitBufferList.Count; i++) {
            if (hitBufferList[i].normal.y > minGroundNormalY) {
                goingToHitGround = true;
            }
        }
    }

    public void KillEnemy() {
        int count = rb2d.Cast(rb2d.velocity * Time.fixedDeltaTime, SolidContactFilter, hitBufferEnemyCheck, shellRadius);
        hitBufferListEnemyCheck.Clear();
        for (int i = 0; i < count; i++) {
            hitBufferListEnemyCheck.Add(hitBufferEnemyCheck[i]);
        }
        for (int i = 0; i < hitBufferListEnemyCheck.Count; i++) {
            // Destroys the hit Rigidbody2D's object only while this object is on layer 10 and the
            // collider is tagged Enemy.
            if (hitBufferListEnemyCheck[i].collider.gameObject.CompareTag("Enemy") && gameObject.layer == 10) {
                Destroy(hitBufferListEnemyCheck[i].rigidbody.gameObject);
            }
        }
    }

    /// <summary>
    /// Called every FixedUpdate after the checks, with the latest inputs; empty here.
    /// </summary>
    protected virtual void getMovement (float horizontalInput, bool jumpInput) {

    }

    protected virtual void getPermeate (float horizontalInput, float verticalInput, float permeateInput) {

    }
}
