// Stand-ins for the ad service (GBNHZshow) and the analytics service (LANRIDORFlurry). Neither
// service is here: each sits in the scene and writes what it was asked to the log.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    public static GBNHZshow Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void ShowNow()
    {
        Debug.Log("Ad: ShowNow");
    }
}

public class LANRIDORFlurry : MonoBehaviour
{
    public void pSetEventKeyVal(string key, string value)
    {
        Debug.Log("Analytics: " + key + " = " + value);
    }

    public void pSetEventStr(string name)
    {
        Debug.Log("Analytics: " + name);
    }
}
