/*
 * Mirrors the GameManager's currency label into this object's Text every frame, so it shows
 * whatever that label shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyTextUpdater : MonoBehaviour
{
    private GameManager gm;
    private Text t;
    void Start()
    {
        gm = GameManager.instance;
        t = GetComponent<Text>();
    }

    void Update()
    {
        t.text = gm.CurrencyText.text;
    }
}
