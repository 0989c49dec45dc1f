/*
 * Cooldown overlay on a skill button. SetTimer starts a countdown scaled by CD_multiplier, and
 * Update counts it down and shows the remaining fraction as the image fill. The parent Button
 * stays disabled until the timer ends and the player has enough energy and rage. Slam and heal add
 * fixed energy thresholds of their own.
 */
using UnityEngine;
using UnityEngine.UI;

public class btnCd : MonoBehaviour
{
    public float timer;
    public float startTimer;
    public int water;
    public int energy;
    public PlayerController pl;
    public bool isSlam;
    public bool isHeal;

    private float lastDisableTime;
    private bool wasDisabled;

    Image image;
    Button button;

    public float CD_multiplier = 1;

    void Start()
    {
        pl = GameObject.Find("GameManager").GetComponent<PlayerController>();
        image = GetComponent<Image>();
        button = transform.parent.GetComponent<Button>();
    }

    /// <summary>
    /// Records when the overlay was hidden so the cooldown keeps running while inactive.
    /// </summary>
    void OnDisable()
    {
        lastDisableTime = Time.time;
        wasDisabled = true;
    }

    void OnEnable()
    {
        if (wasDisabled)
        {
            wasDisabled = false;
            // Subtracts the hidden time: hidden at 10 s with 5 s left, then shown at 13 s, leaves
            // 2 s.
            timer -= Time.time - lastDisableTime;
        }
    }

    void Update()
    {
        
        if (timer > 0)
        {
            GetComponent<Image>().enabled = true;
            timer -= Time.deltaTime;
            button.interactable = false;
        }
        else if (pl.energyCurrent >= energy && pl.rageCurrent >= water)
        {
            button.interactable = true;
        } else {
            button.interactable = false;
        }
        // Fill is the remaining fraction; once the timer drops to 0 or below, the fill is at most
        // 0 and the overlay shows nothing.
        image.fillAmount = timer / startTimer;

        if (isSlam)
        {
            // Slam also needs 35 energy and heal 80, overriding the interactable state set above.
            if (PlayerController.Instance.energyCurrent < 35)
            {
                image.fillAmount = 1;
                button.interactable = false;
            }
                
        }
        if (isHeal)
        {
            if (PlayerController.Instance.energyCurrent < 80)
            {
                image.fillAmount = 1;
                button.interactable = false;
            }
                
        }
    }

    /// <summary>
    /// CD_multiplier 0.5 turns an 8 s cooldown into 4 s.
    /// </summary>
    public void SetTimer(float xTime) 
    {
        startTimer = xTime * CD_multiplier;
        timer = startTimer;
    }
}
