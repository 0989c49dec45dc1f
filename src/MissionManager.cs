/*
 * Tracks one mission at a time on the GameManager's object. GetMission picks a random target and
 * reward for id 1 (collect) or id 2 (defeat), and the public counters objectCurrent and
 * killCurrent are raised from outside. Update shows progress and, once the target is met, sets
 * misComplete and calls SetMission. SetMission clears the counters, pays the reward into XP and
 * xpCurrency, and returns to no mission; the next SavePlayerData stores the reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{

    public int myMisId;



    public int objectMax;
    public int objectCurrent;


    public int killMax;
    public int killCurrent;


    public int misCount;

    public Text misText;
    public Text misProgress;
    public Text misCountText;
    private bool misComplete;
    public GameObject misWindow;


    public GameObject misBtn;

    void Start()
    {

        misText.text = "Mission doesn't exist";
        misProgress.text = "?/?";
        misCountText.text = "0";


    }

    void Update()
    {

        if (myMisId == 1 && !misComplete)
        {

            misProgress.text = objectCurrent.ToString() + "/" + objectMax.ToString();
            if (objectCurrent >= objectMax)
            {
                misComplete = true;
                SetMission();
            }
        }

        if (myMisId == 2 && !misComplete)
        {
            misProgress.text = killCurrent.ToString() + "/" + killMax.ToString();
            if (killCurrent >= killMax)
            {
                misComplete = true;
                SetMission();
            }
        }

    }


    public void SetMission()
    {
        // Does nothing unless Update has already flagged the mission as complete.
        if (misComplete)
        {
            if (myMisId == 1)
            {
                objectCurrent = 0;
                objectMax = 0;
            }
            else if (myMisId == 2)
            {
                killCurrent = 0;
                killMax = 0;
            }
            else if (myMisId == 3)
            {

            }
            GetComponent<GameManager>().playerInfo.XP += misCount;

            GetComponent<GameManager>().playerInfo.xpCurrency += misCount;
            misText.text = "No task";
            misProgress.text = "?/?";
            misCountText.text = "0";
            myMisId = 0;
            misComplete = false;

        }
    }

    public void GetMission(int id, string animalName)
    {
        myMisId = id;
        if (myMisId != 0)
        {

            if (myMisId == 1)
            {
                // Random.Range with ints excludes the upper bound, so the target is 5 to 10
                // objects at 100 each; 7 objects pay 700.
                objectMax = Random.Range(5, 11);
                misCount = objectMax * 100;
                misText.text = "Collected " + objectMax.ToString() + " objects";
                misCountText.text = misCount.ToString();
            }
            else if (myMisId == 2)
            {
                // The target is 1 to 5 defeats at 125 each, so the reward is 125 to 625.
                killMax = Random.Range(1, 6);
                misCount = killMax * 125;
                misText.text = "Defent " + killMax.ToString() + " " + animalName;
                misCountText.text = misCount.ToString();
            }
            else if (myMisId == 3)
            {
            }
        }
        else
        {
            // Id 0 cancels the mission by clearing both progress counters.
            killCurrent = 0;
            objectCurrent = 0;
        }
    }
}
