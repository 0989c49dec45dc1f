using UnityEngine;

public class iDontNeed : MonoBehaviour
{

	public GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        // Disables itself in GameMode 0; gm must be assigned in the inspector.
        if (gm.playerInfo.GameMode == 0)
            gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
