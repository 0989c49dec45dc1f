/*
 * Calls Blast on the blaster at the given array index.
 */
using UnityEngine;


public class BlasterController : MonoBehaviour
{
    public Blaster[] blasters;
    
    void Blast(int blasterNumber)
    {
        blasters[blasterNumber].Blast();
    }
}
