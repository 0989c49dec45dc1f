/*
 * Moves a projectile along its local forward axis at speed units per second. It is destroyed after
 * lifeTime seconds or on the first trigger it enters, whatever that trigger is. A hit spawns an
 * explosion only while PerfomanceGrade is below 3, and then either damages the player with a red
 * fade or deals double damage to an Animal's BotController (2 becomes 4).
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Laser : MonoBehaviour
{

    public GameObject explosion;
    private float instantiatedTime;
    public float speed = 30f;
    public int damage = 2;
    public float lifeTime = 3f;

    void Start()
    {
        instantiatedTime = Time.time;
    }

    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
        if (instantiatedTime + lifeTime < Time.time)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (PerfomanceChecker.PerfomanceGrade < 3)
            Instantiate(explosion, transform.position, Quaternion.identity);

        if (col.CompareTag("Player"))
        {
            PlayerController.Instance.ApplyDamage(damage);
            GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
        }
        else if (col.CompareTag("Animal"))
        {

            BotController bot = col.GetComponent<BotController>();
            if (bot != null)
            {
                bot.healthCurrent -= damage * 2;

                // At zero health or below, the bot is punched away from the laser with force 5000.
                if (bot.healthCurrent <= 0)
                {
                    bot.Punch(this.transform, 5000);
                }
            }


        }
        Destroy(gameObject);
    }
}
