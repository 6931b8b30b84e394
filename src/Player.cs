/*
 * Drives the player each FixedUpdate: destroys enemies ahead through KillEnemy, reads the input
 * axes and hands them to the PermeateController, mirrors its stamina and in-ground state into
 * static fields, and plays permeate sounds on entering and leaving the ground. Health and stamina
 * start from the selected Difficulty and sit in static fields so other code can read them through
 * the static getters. Health falls over time with no stamina in the ground, by 2 on spikes, and to
 * 0 on level bounds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : PermeateBehaviour {

    #region Static
    /// <summary>
    /// Static, so every Player instance shares them and the last one to run Start sets them.
    /// </summary>
    private static float curHealth;
    private static float maxHealth;
    private static float curStamina;
    private static float maxStamina;
    private static Difficulty difficulty;
    private static bool inTheGround;

    #endregion


    private PermeateController playerController;

    //*********** PERMEATE STAFF ***************
    private float horizInput;
    private float vertInput;
    private float permInput;
    private bool jumpInput;
    //**************************************

    // Audio Staff
    PlayerAudioManager playerAudio;
    private bool canPlayStartPermeate;
    private bool canPlayReleasePermeate;
    

    void Start() {
        difficulty = Difficulty.GetDifficulty();
        curHealth = maxHealth = difficulty.GetMaxHealth();
        curStamina = maxStamina = difficulty.GetMaxStamina();
        playerController = gameObject.GetComponent<PermeateController>();
        playerController.SetMaxStamina(maxStamina);
        playerController.setStamina(maxStamina);
        playerAudio = gameObject.GetComponent<PlayerAudioManager>();
        canPlayStartPermeate = true;
        canPlayReleasePermeate = false;
    }

    void FixedUpdate()
    {
        playerController.KillEnemy();
        inTheGround = playerController.getInTheGround();
        FetchInputs();
        PlayAudio();
        // Unity gives no fixed order between components' FixedUpdate calls, so the controller may
        // use these inputs this step or the next.
        playerController.updateInputs(horizInput,vertInput, permInput, jumpInput);
        curStamina = playerController.getStamina();
        if (curStamina <= 0 && playerController.getInTheGround()) {
            // Drains one health per second; with a 0.02 s step that is 0.02 per step.
            curHealth -= Time.fixedDeltaTime;
        }

    }

    // Fetches inputs
    void FetchInputs() {
        horizInput = Input.GetAxis("Horizontal");
        vertInput = Input.GetAxis("Vertical");
        permInput = Input.GetAxis("Permeate");
        jumpInput = Input.GetButton("Jump");
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.layer == LayerMask.NameToLayer("LevelBounds")) {
            curHealth = 0;
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Spikes") || collision.collider.gameObject.layer == LayerMask.NameToLayer("PermatterSpikes")) {
            curHealth -= 2.0f;
            playerAudio.PlayTakeDamageAudio();
            // Bounces from the controller's previous velocity: toward a wall x flips, otherwise y
            // flips, both scaled by wallBouncePercent, so (3, -8) at 0.5 with no wall gives (1.5,
            // 4).
            Vector2 curVelo = playerController.GetPrevVelo();
            Vector2 newVelo = new Vector2();
            if (playerController.GetGoingToHitWall()) {
                newVelo.y = curVelo.y * playerController.wallBouncePercent;
                newVelo.x = curVelo.x * -1 * playerController.wallBouncePercent;
            } else {
                newVelo.x = curVelo.x * playerController.wallBouncePercent;
                newVelo.y = curVelo.y * -1 * playerController.wallBouncePercent;
            }
            playerController.SetVelocity(newVelo);

        }
    }

    /// <summary>
    /// The two flags alternate, so each entry into the ground plays the start sound once and each
    /// exit plays the release sound once, starting with an entry.
    /// </summary>
    void PlayAudio() {
        if (playerController.getInTheGround() && canPlayStartPermeate) {
            playerAudio.PlayStartPermeateAudio();
            canPlayStartPermeate = false;
            canPlayReleasePermeate = true;
        }
        if (!playerController.getInTheGround() && canPlayReleasePermeate) {
            playerAudio.PlayReleasePermeateAudio();
            canPlayReleasePermeate = false;
            canPlayStartPermeate = true;
        }
    }

    public bool IsPermeating() {
        // Any nonzero axis value counts, including negative.
        return permInput != 0;
    }

    // Applies damage and plays the damage sound
    public void DamagePlayer(float damage) {
        curHealth -= damage;
        playerAudio.PlayTakeDamageAudio();
    }

    #region Static_Methods
    public static float GetHealth() {
        return curHealth;
    }

    public static float GetMaxHealth() {
        return maxHealth;
    }

    public static float GetStamina() {
        return curStamina;
    }

    public static float GetMaxStamina() {
        return maxStamina;
    }

    public static bool GetPlayerInGround() {
        return inTheGround;
    }
    #endregion

    #region PermeateData Methods

    /// <summary>
    /// Registered with PermeateData but reads no keys.
    /// </summary>
    public override void DataStart() {
    }

    public override void DataUpdate() {
    }

    #endregion
}
