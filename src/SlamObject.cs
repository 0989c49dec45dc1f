/*
 * Works as a timed slam effect: it plays its particles when enabled and turns itself off
 * timeToDisable seconds later. Any Animal-tagged collider that enters its trigger is set to zero
 * health, knocked away and counted toward the player's slam kills.
 */
using UnityEngine;

public class SlamObject : MonoBehaviour
{

    public float timeToDisable = 3;
    private ParticleSystem particle;
    private float enableTime;
    void Awake()
    {
        particle = GetComponentInChildren<ParticleSystem>();
    }
    void OnEnable()
    {
        // The deadline is reset on each enable, so reusing the object restarts the timer.
        enableTime = Time.time + timeToDisable;
        particle.Play();
    }

	// Update is called once per frame
	void Update ()
    {
	    if(Time.time > enableTime)
        {
            gameObject.SetActive(false);
            particle.Stop();
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Animal"))
        {
            // Assumes every Animal-tagged collider has a BotController.
            BotController bot = col.GetComponent<BotController>();
            bot.healthCurrent = 0;
            bot.Punch(transform,10000);
			PlayerController.Instance.currentSlamKilledAliens++;
        }
    }
}
