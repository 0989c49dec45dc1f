/*
 * Ground-contact trigger: touching layer 12 clears pl.inair and shows or hides the jump, slam and
 * attack buttons depending on pl.isJetpack. Leaving sets inair again.
 */
using UnityEngine;

public class airChecker : MonoBehaviour
{
    public PlayerController pl;
    // Start is called before the first frame update
    void Start()
    {
        pl = PlayerController.Instance;
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Runs every physics step while touching layer 12, so the buttons are re-applied continually
    /// while grounded.
    /// </summary>
    public void OnTriggerStay(Collider coll)
    {
        if (coll.gameObject.layer == 12)
        {
            pl.inair = false;
            if (!pl.isJetpack)
            {
                pl.slamButton.SetActive(false);
                pl.jumpButton.SetActive(true);
                pl.attackButton.SetActive(true);
            }
            else
            {
                pl.slamButton.SetActive(false);
                pl.attackButton.SetActive(false);
            }



        }
    }
    /// <summary>
    /// Without a jetpack, leaving the ground only sets inair, and the buttons keep their grounded
    /// state.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.layer == 12)
        {
            pl.inair = true;
            if (pl.isJetpack)
            {
                pl.jumpButton.SetActive(false);
                pl.slamButton.SetActive(true);
                pl.attackButton.SetActive(false);
            }
        }
    }
}
