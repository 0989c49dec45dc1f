/*
 * Adds 100000 to the GameManager's currency and sets the money key so SaveTutor grants it only
 * once.
 */
using UnityEngine;

public class IfYouBuyItIGiveYouMoney : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    public void getMoney()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().playerInfo.xpCurrency += 100000;

        PlayerPrefs.SetInt("money", 100);
    }
}
