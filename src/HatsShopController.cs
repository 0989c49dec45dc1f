/*
 * Takes over the camera for the hat shop while enabled. OnEnable disables SmoothFollow and moves
 * the customize model two units above the player's stPos, and Update eases the main camera toward
 * the hatsShopCam object. OnDisable puts the model back and re-enables SmoothFollow.
 */
using UnityEngine;
using UnityEngine.UI;

public class HatsShopController : MonoBehaviour
{
    public static HatsShopController instance;
    public Text price;
    private Vector3 prevPos;
    private Quaternion prevRot;
    public Transform cam;
    private SmoothFollow smoothFollow;
    private Transform hatsShopCam;
    private Vector3 restorePos;
    private Quaternion restoreRot;
    private bool setCam;
    CustomizeController customizeController;
    private GameObject joystick;




    void Awake()
    {
        instance = this;
        cam = Camera.main.transform;
        hatsShopCam = GameObject.Find("hatsShopCam").transform;
        smoothFollow = cam.GetComponent<SmoothFollow>();
    }

    void Update()
    {
        // Each frame closes 10% of the remaining gap, so the easing depends on frame rate and
        // approaches the target without landing on it exactly.
        cam.position = Vector3.Lerp(cam.position, hatsShopCam.position, 0.1f);
        cam.rotation = Quaternion.Lerp(cam.rotation, hatsShopCam.rotation, 0.1f);
    }


    public void OnEnable()
    {
        customizeController = CustomizeController.instance;
        // Saved so OnDisable can return the model to where it was.
        restorePos = customizeController.transform.position;
        restoreRot = customizeController.transform.rotation;
        customizeController.transform.position = PlayerController.Instance.stPos.position + Vector3.up * 2;
        customizeController.transform.rotation = PlayerController.Instance.stPos.rotation;
        smoothFollow.enabled = false;


        customizeController.UpdateHat(GameManager.instance.selectedHat);
    }

    public void OnDisable()
    {
        customizeController.transform.position = restorePos;
        customizeController.transform.rotation = restoreRot;
        smoothFollow.enabled = true;
    }

    public void UpdatePrice(int number)
    {
        price.text = GameManager.instance.hatsPrices[number].ToString();
    }

}
