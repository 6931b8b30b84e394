/*
 * Drives a player body that runs, jumps and can pass through ground, spending stamina while inside
 * it. DataStart and DataUpdate read the tuning values from PermeateData by key. getMovement
 * applies acceleration, friction, wall bounces, jumps, animator flags and sprite flipping, and
 * does nothing while inside ground. getPermeate switches the physics layer and time scale and
 * drains or regains stamina. On release inside ground, it pushes the body along the stored
 * direction. Other components read and set velocity and stamina through the public accessors.
 */
using UnityEngine;

public class PermeateController : PermeatePhysics
{
    /// <summary>
    /// Inspector defaults; DataStart overwrites each of these with its PermeateData value.
    /// </summary>
    public float jumpVelo = 15;
    public float permForce = 125;
    public float moveVelo = 10;
    public float wallBouncePercent = .75f;
    public float slowDownMomentRate = .95f;
    public float slowDownMomentRateAir = .95f;
    public float speedUpMomentRate = .1f;
    public float minMoveStick = .015f;
    public float stamPermCooldown = 3;
    public float maxPermSpeed = 25;
    /// <summary>
    /// Direction of the permeate push, taken from stick input or from the reversed velocity;
    /// cleared when permeation ends outside ground.
    /// </summary>
    private Vector2 permForceVector;
    /// <summary>
    /// Seconds left before stamina starts to regain; reset to stamPermCooldown on each call while
    /// permeating with stamina.
    /// </summary>
    private float curStamCooldown;
    private float maxStamina;
    private float curStamina;
    private bool curPermeateStatus;
    /// <summary>
    /// Set when permeation starts with no input, so the first release inside ground reverses and
    /// halves the velocity once.
    /// </summary>
    private bool killVelocityFlag;
    private Vector2 prevVelo;
    private Animator playerAnimator;
    private bool lookingRight;
    private SpriteRenderer curSprite;
    private ArrowPointForPermeate permeateArrow;
    private SpriteRenderer permeateArrowRenderer;
    private PlayerAudioManager playerAudio;

    public override void DataStart()
    {
        jumpVelo = PermeateData.GetFloat("jumpVelo");
        permForce = PermeateData.GetFloat("permForce");
        moveVelo = PermeateData.GetFloat("moveVelo");
        wallBouncePercent = PermeateData.GetFloat("wallBouncePercent");
        slowDownMomentRate = PermeateData.GetFloat("slowDownMomentRate");
        slowDownMomentRateAir = PermeateData.GetFloat("slowDownMomentRateAir");
        speedUpMomentRate = PermeateData.GetFloat("speedUpMomentRate");
        minMoveStick = PermeateData.GetFloat("minMoveStick");
        stamPermCooldown = PermeateData.GetFloat("stamPermCooldown");
        maxPermSpeed = PermeateData.GetFloat("maxPermSpeed");
        jumpGracePeriod = PermeateData.GetFloat("jumpGracePeriod");
    }
    public override void DataUpdate()
    {
        jumpVelo = PermeateData.GetFloat("jumpVelo");
        permForce = PermeateData.GetFloat("permForce");
        moveVelo = PermeateData.GetFloat("moveVelo");
        wallBouncePercent = PermeateData.GetFloat("wallBouncePercent");
        slowDownMomentRate = PermeateData.GetFloat("slowDownMomentRate");
        slowDownMomentRateAir = PermeateData.GetFloat("slowDownMomentRateAir");
        speedUpMomentRate = PermeateData.GetFloat("speedUpMomentRate");
        minMoveStick = PermeateData.GetFloat("minMoveStick");
        stamPermCooldown = PermeateData.GetFloat("stamPermCooldown");
        maxPermSpeed = PermeateData.GetFloat("maxPermSpeed");
        jumpGracePeriod = PermeateData.GetFloat("jumpGracePeriod");
    }

    void Start()
    {
        permForceVector = Vector2.zero;
        // Stamina starts full only if SetMaxStamina ran before Start; otherwise maxStamina is
        // still 0.
        curStamina = maxStamina;
        killVelocityFlag = false;
        playerAnimator = this.gameObject.GetComponent<Animator>();
        curSprite = this.gameObject.GetComponent<SpriteRenderer>();
        lookingRight = true;

        permeateArrow = GameObject.FindGameObjectWithTag("PermeateArrow").GetComponent<ArrowPointForPermeate>();
        permeateArrowRenderer = GameObject.FindGameObjectWithTag("PermeateArrow").GetComponent<SpriteRenderer>();

        playerAudio = this.gameObject.GetComponent<PlayerAudioManager>();
    }

    protected override void getMovement(float horizontalInput, bool jumpInput)
    {
        if (!getInTheGround())
        {
            Vector2 newVelo = rb2d.velocity;
            float moveX = horizontalInput;

            // Inside the dead zone the x velocity decays each call: at rate 0.95, 10 becomes 9.5.
            // It snaps to 0 once it falls within minMoveStick.
            if (Mathf.Abs(moveX) <= minMoveStick)
            {
                if (grounded)
                {
                    newVelo.x *= slowDownMomentRate;
                }

                else
                {
                    newVelo.x *= slowDownMomentRateAir;
                }

                if (Mathf.Abs(newVelo.x) <= minMoveStick)
                {
                    newVelo.x = 0;
                }
            }

            else
            {
                // Speed is checked against moveVelo before adding, so it can end slightly above
                // it. With moveVelo 10, rate 0.1 and full stick, a grounded call adds 1 and an
                // airborne call adds 0.25.
                if (!goingToHitWall && Mathf.Abs(newVelo.x) < moveVelo)
                {
                    if (grounded)
                        newVelo.x += moveX * (moveVelo * speedUpMomentRate);
                    else
                        newVelo.x += moveX * (moveVelo * .25f * speedUpMomentRate);
                }

                else if (goingToHitWall && !grounded)
                {
                    // Hitting a wall in the air reverses and scales the x velocity: 8 becomes -6
                    // at 0.75.
                    newVelo.x = (newVelo.x * -1) * wallBouncePercent;
                }

                // On the ground against a wall, acceleration is still added with no cap check.
                if (goingToHitWall && grounded)
                {
                    newVelo.x += moveX * (moveVelo * speedUpMomentRate);
                }

            }
            // prevVelo keeps the velocity from before this call's change, for GetPrevVelo.
            prevVelo = rb2d.velocity;
            rb2d.velocity = newVelo;

            if (jumpInput && canJump)
            {
                prevVelo = rb2d.velocity;
                // A jump adds jumpVelo to upward speed but replaces falling or zero speed. With
                // jumpVelo 15, vy 3 becomes 18 and vy -4 becomes 15.
                Vector2 newJumpVelo = new Vector2(prevVelo.x, prevVelo.y > 0 ? prevVelo.y + jumpVelo : jumpVelo);
                rb2d.velocity = newJumpVelo;

                playerAudio.PlayJumpAudio();
            }

            //******ANIMATIONS*******
            playerAnimator.SetFloat("xMovement", Mathf.Abs(rb2d.velocity.x));
            playerAnimator.SetBool("PressJump", jumpInput);
            playerAnimator.SetBool("IsGrounded", grounded);
            playerAnimator.SetBool("IsGoingToHitGround", goingToHitGround);

            // Faces left below -0.1 and right at or above shellRadius; between those values the
            // current facing is kept.
            if (rb2d.velocity.x <= -0.1f && lookingRight == true)
            {
                curSprite.flipX = true;
                lookingRight = false;
            }

            else if (rb2d.velocity.x >= shellRadius && lookingRight == false)
            {
                curSprite.flipX = false;
                lookingRight = true;
            }
        }
    }

    protected override void getPermeate(float horizontalInput, float verticalInput, float permeateInput)
    {
        setPermeating(permeateInput);
        permeateArrowRenderer.sprite = null;

        // With zero stamina, holding permeate leaves layer, time scale and cooldown unchanged.
        if (curPermeateStatus && curStamina > 0)
        {
            gameObject.layer = LayerMask.NameToLayer("Permeating");
            curStamCooldown = stamPermCooldown;

            if (inGround)
            {
                // While held inside ground, time runs at half speed and stamina drops by
                // fixedDeltaTime each call.
                Time.timeScale = .5f;
                setStamina(getStamina() - Time.fixedDeltaTime);
            }

            else
            {
                Time.timeScale = 1;
            }
        }

        if (curPermeateStatus)
        {
            // With no input and no stored direction, the direction becomes the reverse of the
            // current velocity (zero if the body is still), and the one-time velocity reversal is
            // armed.
            if (new Vector2(horizontalInput, verticalInput) == Vector2.zero && permForceVector == Vector2.zero && curPermeateStatus)
            {
                permForceVector = rb2d.velocity.normalized * -1;
                killVelocityFlag = true;
            }

            else if (new Vector2(horizontalInput, verticalInput) != Vector2.zero)
            {
                permForceVector.x = horizontalInput;
                permForceVector.y = verticalInput;

                //Renders the velocity nonsense above on arrow          
                if (getInTheGround())
                {
                    permeateArrow.renderPermeateArrow(permForceVector, this.gameObject.transform.position);
                }

            }
        }


        if (!curPermeateStatus)
        {
            // Released while still inside ground and not yet back on the Player layer, the body
            // keeps draining stamina and is pushed along permForceVector. For example, velocity
            // (4, 0) with no input stores direction (-1, 0). On release the velocity becomes (-2,
            // 0), and a force of (-125, 0) is added while speed stays under maxPermSpeed.
            if (inGround && gameObject.layer != LayerMask.NameToLayer("Player"))
            {
                setStamina(getStamina() - Time.fixedDeltaTime);

                if (killVelocityFlag)
                {
                    killVelocityFlag = false;
                    rb2d.velocity = rb2d.velocity * -.5f;
                }

                if (new Vector2(horizontalInput, verticalInput) != Vector2.zero)
                {
                    permForceVector.x = horizontalInput;
                    permForceVector.y = verticalInput;
                    permeateArrow.renderPermeateArrow(permForceVector, this.gameObject.transform.position);
                }

                if (rb2d.velocity.magnitude < maxPermSpeed)
                    rb2d.AddForce(permForceVector * permForce);

                permeateArrow.renderPermeateArrow(permForceVector, this.gameObject.transform.position);
            }

            else
            {
                // Outside ground the cooldown counts down first, then stamina regains at the same
                // rate it drains.
                if (curStamCooldown <= 0)
                {
                    setStamina(getStamina() + Time.fixedDeltaTime);
                }

                else
                {
                    curStamCooldown -= Time.fixedDeltaTime;
                }

                // Restores the normal layer and time scale and clears the stored direction, so the
                // next permeation starts fresh.
                gameObject.layer = LayerMask.NameToLayer("Player");
                Time.timeScale = 1;
                permForceVector = Vector2.zero;
            }
        }

        playerAnimator.SetBool("InGround", getInTheGround());
    }

    public void SetVelocity(Vector2 velocity)
    {
        rb2d.velocity = velocity;
    }

    public Vector2 GetVelocity()
    {
        return rb2d.velocity;
    }

    public Vector2 GetPrevVelo()
    {
        return prevVelo;
    }

    public bool GetGoingToHitWall()
    {
        return goingToHitWall;
    }

    public float getStamina()
    {
        return curStamina;
    }

    /// <summary>
    /// Clamps the stored value to the range 0 to maxStamina.
    /// </summary>
    public void setStamina(float newStamina)
    {
        curStamina = newStamina;
        if (curStamina > maxStamina)
        {
            curStamina = maxStamina;
        }
        else if (curStamina < 0)
        {
            curStamina = 0;
        }
    }

    public void SetMaxStamina(float NewMaxStamina)
    {
        maxStamina = NewMaxStamina;
    }

    private void setPermeating(float permeateInput)
    {
        // Any nonzero axis value, including a negative one, counts as held.
        if (permeateInput != 0)
        {
            curPermeateStatus = true;
        }
        else
        {
            curPermeateStatus = false;
        }

    }

    public bool getPermeating()
    {
        return curPermeateStatus;
    }

    public bool getInTheGround()
    {
        return inGround;
    }

    public bool getGrounded()
    {
        return grounded;
    }
}
