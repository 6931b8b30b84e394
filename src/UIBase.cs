using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Score and time are static, so they survive scene loads. Start resets the score and DataStart
/// resets the time.
/// </summary>
public class UIBase : PermeateBehaviour
{
    // Static methods/values shared by anything
    private static int score;
    private static float time;

    // Methods/Values relevant to dispalying damage
    private GameObject lossHealth;
    private GameObject lossStamina;
    private float alphaHealth;
    private float alphaStamina;

    // Variables relating to the algorithms to calculate alphas for the damage renderers
    private float lastHealth;
    private float lastStamina;
    private float minHealthAlpha;
    private float minStaminaAlpha;
    private float healthDecay;
    private float staminaDecay;
    private float maxHealthOpacity;
    private float maxStaminaOpacity;

    // Start is called before the first frame update
    void Start()
    {
        // Reset time/score on restart to the level
        Time.timeScale = 1f;
        score = 0;

        // Initialize the game objects of the losshealth and losstine
        foreach (Transform transform in this.GetComponentsInChildren<Transform>())
        {
            // The children must be named exactly so. If either is missing, the color setup below
            // throws.
            if (transform.gameObject.name.Equals("Losing Health"))
            {
                lossHealth = transform.gameObject;
            }
            if (transform.gameObject.name.Equals("Losing Stamina"))
            {
                lossStamina = transform.gameObject;
            }
        }

        // Set the alpha levels to 0 at the start
        Color color = lossHealth.GetComponent<Image>().color;
        color.a = 0f;
        lossHealth.GetComponent<Image>().color = color;

        color = lossStamina.GetComponent<Image>().color;
        color.a = 0f;
        lossStamina.GetComponent<Image>().color = color;
    }

    void Update()
    {
        // Infinite update
        float delta = Time.timeScale == 0f 
                    ? 0f 
                    : Time.deltaTime/Time.timeScale;

        // Decrease time over delta time
        time -= delta;

        // Calculate by what rate to increase the loss render
        if (GetHealth() < lastHealth)
        {
            // Adds the fraction lost, with the minimum as a floor. With max 100, a drop from 100
            // to 90 adds 0.1, or the minimum if that is larger.
            alphaHealth += Mathf.Max((lastHealth-GetHealth())/GetMaxHealth(), minHealthAlpha);
        }
        if (GetStamina() < lastStamina)
        {
            alphaStamina += Mathf.Max((lastStamina-GetStamina())/GetMaxStamina(), minStaminaAlpha);
        }

        // Consistently decay the alphas
        alphaHealth -= delta/Mathf.Max(healthDecay, .1f);
        alphaStamina -= delta/Mathf.Max(staminaDecay, .1f);

        // Update history
        lastHealth = GetHealth();
        lastStamina = GetStamina();

        // Clamp alphas
        alphaHealth = Mathf.Max(0f, Mathf.Min(maxHealthOpacity, alphaHealth));
        alphaStamina = Mathf.Max(0f, Mathf.Min(maxStaminaOpacity, alphaStamina));

        // Display alphas
        Color color = lossHealth.GetComponent<Image>().color;
        color.a = alphaHealth;
        lossHealth.GetComponent<Image>().color = color;

        color = lossStamina.GetComponent<Image>().color;
        color.a = alphaStamina;
        lossStamina.GetComponent<Image>().color = color;
    }

    public override void DataStart()
    {
        // Set total time to allotted time
        time = Difficulty.GetDifficulty().GetTime()+.5f;
        SetValues();
    }

    public override void DataUpdate()
    {
        // Decrease total time if under time
        int newTime = Difficulty.GetDifficulty().GetTime();
        // Time is only ever lowered here, never raised mid-level.
        if (newTime < time)
        {
            time = newTime;
        }
        SetValues();
    }

    private void SetValues()
    {
        minHealthAlpha = PermeateData.GetFloat("minHealthAlpha");
        healthDecay = PermeateData.GetFloat("healthDecay");
        maxHealthOpacity = PermeateData.GetFloat("maxHealthOpacity");
        minStaminaAlpha = PermeateData.GetFloat("minStaminaAlpha");
        staminaDecay = PermeateData.GetFloat("staminaDecay");
        maxStaminaOpacity = PermeateData.GetFloat("maxStaminaOpacity");
    }

    public static float GetHealth()
    {
        return Player.GetHealth();
    }

    public static float GetMaxHealth()
    {
        return Player.GetMaxHealth();
    }

    public static float GetStamina()
    {
        return Player.GetStamina();
    }

    public static float GetMaxStamina()
    {
        return Player.GetMaxStamina();
    }

    public static int GetTimeRemaining()
    {
        // Time is never clamped, so this goes negative once it runs out.
        return Mathf.FloorToInt(time);
    }

    public static int AddScore(int points)
    {
        // Returns the new total.
        return score += points;
    }

    public static int GetScore()
    {
        return score;
    }
}
