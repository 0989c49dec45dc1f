/*
 * Sits on a child trigger of a creature and makes its parent float. Entering a "water" trigger
 * tells the parent's bot, ally or player controller to run at half speed. It also starts a
 * coroutine that samples the surface height every 0.2 s. While inside, OnTriggerStay pushes the
 * parent Rigidbody up with a damped force that fades out floatHeight above that surface.
 * waterCount tracks overlapping water triggers, so speed returns to 1 and sampling stops only when
 * the last one is left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterExtrusion : MonoBehaviour
{
    Rigidbody rb;

    public float floatHeight = 1f;
    public float bounceDamp = 0.05f;
    public float yPos;

    /// <summary>
    /// Chosen once in Start; None means no controller matched, and the switches then do nothing.
    /// </summary>
    private enum AnimalType { None, Player, Bot, Ally }
    private AnimalType animType;

    Coroutine currentCoroutine;
    /// <summary>
    /// Number of water triggers currently overlapped.
    /// </summary>
    int waterCount;

    BotController botController;
    allyScript ally;
    PlayerController player;

    void Start()
    {
        botController = transform.parent.GetComponent<BotController>();
        rb = transform.parent.GetComponent<Rigidbody>();
        if (botController != null)
        {
            animType = AnimalType.Bot;
        }
        else
        {
            ally = transform.parent.GetComponent<allyScript>();
            if (ally != null)
            {
                animType = AnimalType.Ally;
            }
            else
            {
                player = PlayerController.Instance;
                if (player != null && transform.parent.GetComponent<RealPlayerController>() != null)
                {
                    animType = AnimalType.Player;
                }
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("water"))
        {
            switch (animType)
            {
                case AnimalType.Player:
                    player.InWaterUpdate(0.5f);
                    break;
                case AnimalType.Bot:
                    botController.InWaterUpdate(0.5f);
                    break;
                case AnimalType.Ally:
                    ally.InWaterUpdate(0.5f);
                    break;
            }
            // Uses its own height as the surface until the coroutine's first raycast.
            yPos = transform.position.y;
            waterCount++;
            // Stops the previous sampler so entering a second trigger does not leave two running.
            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }
            currentCoroutine = StartCoroutine(CheckWaterLevel());
        }
    }
    void OnTriggerExit(Collider col)
    {
        // Leaving one of two overlapping water triggers keeps the owner in water.
        if (col.gameObject.CompareTag("water") && --waterCount == 0)
        {
            switch (animType)
            {
                case AnimalType.Player:
                    player.InWaterUpdate(1f);
                    break;
                case AnimalType.Bot:
                    botController.InWaterUpdate(1f);
                    break;
                case AnimalType.Ally:
                    ally.InWaterUpdate(1f);
                    break;
            }
            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.CompareTag("water"))
        {
            // forceFactor is 1 at the surface and 0 at floatHeight above it. With floatHeight 1
            // and the object 0.4 above yPos, it is 0.6. Uplift opposes gravity, is scaled by
            // forceFactor minus velocity damping, and is multiplied by mass.
            float forceFactor = 1f - ((transform.position.y - yPos) / floatHeight);
            if (forceFactor > 0f && rb != null)
            {
                Vector3 uplift = -Physics.gravity * (forceFactor - rb.velocity.y * bounceDamp) * rb.mass;
                rb.AddForce(uplift);
            }
            else if (rb == null)
            {
                // Retries the lookup if the Rigidbody was absent at Start.
                rb = transform.parent.GetComponent<Rigidbody>();
            }
        }
    }

    private IEnumerator CheckWaterLevel()
    {
        while (true)
        {
            RaycastHit raycast;
            // Casts from 2 units above straight down for 3 units, against layer 4 only.
            Physics.Raycast(transform.position + Vector3.up * 2, Vector3.down, out raycast, 3, 1 << 4);
            yPos = raycast.point.y;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
