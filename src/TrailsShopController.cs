/*
 * While enabled, the trails shop takes over the main camera: it turns SmoothFollow off and eases
 * the camera toward the trailsShopCam object each frame. On disable the follow resumes and the
 * trails are hidden unless the player is on the jetpack. Awake needs a main camera and an object
 * named trailsShopCam.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrailsShopController : MonoBehaviour {

	public static TrailsShopController instance;
	// Use this for initialization
	void Awake () {
		instance = this;
		cam = Camera.main.transform;
		trailsShopCam = GameObject.Find("trailsShopCam").transform;
		smoothFollow = cam.GetComponent<SmoothFollow>();
	}
    public Text price;
    private Vector3 prevPos;
    private Quaternion prevRot;
    public Transform cam;
    private SmoothFollow smoothFollow;
	private Transform trailsShopCam;
	private bool setCam = false;

    void Update()
    {
		// Moves 10% of the remaining gap per frame, so the speed of the move depends on frame
		// rate.
		cam.position = Vector3.Lerp(cam.position, trailsShopCam.position, 0.1f);
       	cam.rotation = Quaternion.Lerp(cam.rotation, trailsShopCam.rotation, 0.1f);
    }

    public void OnEnable()
    {
        smoothFollow.enabled = false;

        CustomizeController.instance.UpdateTrail(GameManager.instance.selectedTrail);
    }

    public void OnDisable()
    {
        smoothFollow.enabled = true;

        if (!PlayerController.Instance.isJetpack)
        {
            CustomizeController.instance.OffTrails();
        }
    }

    public void UpdatePrice(int number)
    {
        // Shows the price of the trail at number from GameManager's price list.
        price.text = GameManager.instance.trailsPrices[number].ToString();
    }
}
