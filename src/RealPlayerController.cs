/*
 * Handles the player's physical body: each frame it lifts the player back onto layer-12 ground it
 * has sunk below and returns it to the start position after a fall. While PlayerController reports
 * a slam, the slam ends either when RaycastSlam sees the ground distance stop shrinking or when
 * the body touches terrain-tagged colliders. Slam then moves the player to the impact point, shows
 * the reused slam effect and zeroes jetpack speed. InAir and Walking swap the capsule between 1.5
 * times its original size and its original size.
 */
using UnityEngine;

public class RealPlayerController : MonoBehaviour
{
    private static RealPlayerController instance;
    public static RealPlayerController Instance
    {
        get
        {
            // A scene search is used only when Awake hasn't run yet; the property returns null if
            // no such component exists.
            if(!instance)
            {
                instance = FindObjectOfType<RealPlayerController>();
            }
            return instance;
        }
    }

    private PlayerController pc;
    public GameObject slamObjectPrefab;
    public GameObject jetpack;
    public Rigidbody head;
    [Header("Positions")]
    public Transform followCam;
    public Transform trForward;
    public Transform trCenter;
    public Transform trJump;
    private Vector3? slamPoint;
    private GameObject slamObject;
    private CapsuleCollider capsule;
    private float originCapsuleHeight, originCapsuleRadius;
    private Animation anim;
    private Animator animator;
    /// <summary>
    /// Holds the smallest ground distance RaycastSlam has seen during the current slam; Slam resets
    /// it to infinity.
    /// </summary>
    private float lastDistance = Mathf.Infinity;
    void Awake()
    {
        instance = this;
    }

    public void HeadPunch()
    {
        if(head != null)
        {
            // Applies force 100 from a point one unit in front of the player, with radius 5.
            head.AddExplosionForce(100, transform.position + transform.forward, 5);
        }
    }

	// Use this for initialization
	void Start ()
    {
        pc = PlayerController.Instance;       
        // One slam effect object is made per player and reused, switched on for each slam.
        slamObject = Instantiate(slamObjectPrefab);
        slamObject.SetActive(false);


        anim = GetComponent<Animation>();
        animator = GetComponent<Animator>();
        
        capsule = GetComponent<CapsuleCollider>();
        // The original sizes are kept so InAir can scale them by 1.5 and Walking can restore them.
        originCapsuleHeight = capsule.height;
        originCapsuleRadius = capsule.radius;
	}

    public void InAir()
    {
        capsule.height = originCapsuleHeight * 1.5f;
        capsule.radius = originCapsuleRadius * 1.5f;
    }

    public void Walking()
    {
        capsule.height = originCapsuleHeight;
        capsule.radius = originCapsuleRadius;
    }

	// Update is called once per frame
	void Update ()
    {
        // The ray runs from 5 units above the player down to the player's own height, so it only
        // finds layer-12 ground the player has sunk below.
        Ray r = new Ray(transform.position + Vector3.up * 5, Vector3.down);
        Debug.DrawRay(r.origin, r.direction);
        RaycastHit hit;
        Physics.Raycast(r, out hit, 5, 1 << 12);

        if(hit.collider != null)
        {
            Ray r2 = new Ray(transform.position, Vector3.up);
            RaycastHit hit2;
            Physics.Raycast(r2, out hit2, 10, 1 << 21);
            // Snapping is skipped when a layer-21 collider lies within 10 units above the player.
            if(hit2.collider == null)
            {
                if(transform.position.y < hit.point.y)
                {
                    transform.position = hit.point;
                }
            }
        }
        else if(transform.position.y < -4)
        {
            // Below y = -4 with no ground just above, the player goes back to the start position.
            transform.position = PlayerController.Instance.stPos.position;
        }
	}

    public void RaycastSlam()
    {
        Ray r = new Ray(transform.position + 10 * Vector3.up, Vector3.down);
        RaycastHit hit;
        Physics.Raycast(r, out hit, Mathf.Infinity, (1 << 12));

        if (hit.collider == null)
        {
            // If nothing is found below, it casts upward and puts the player 1 unit above the
            // surface found there, if any.
            r = new Ray(transform.position, Vector3.up);

            // Reuses hit, so a failed upward cast leaves no collider and no slam point is set.
            Physics.Raycast(r, out hit, Mathf.Infinity, (1 << 12));

            if (hit.collider != null)
            {
                transform.position = hit.point + Vector3.up;
            }
        }

        if (hit.collider != null)
        {
            slamPoint = hit.point;

            // While the distance keeps shrinking the player is still falling toward the ground;
            // the first call where it doesn't shrink slams. For example, distances 8, 5, 5 slam on
            // the third call.
            if (hit.distance < lastDistance)
            {
                lastDistance = hit.distance;
            }
            else
            {
                Slam();
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (pc.slam)
        {
            if (col.collider.CompareTag("terrain"))
            {
                // Uses the first contact point as the slam point.
                slamPoint = col.contacts[0].point;
                Slam();
            }
        }
    }

    private void Slam()
    {
        // slamPoint must be set before this runs or Value throws; the method clears slamPoint and
        // lastDistance at the end so the next slam starts fresh.
        pc.EndSlam();
        transform.position = slamPoint.Value;
        slamObject.transform.position = slamPoint.Value;
        slamObject.transform.rotation = Quaternion.identity;
        slamObject.SetActive(true);
        PlayerController.Instance.jetpackSpeed = 0;
        slamPoint = null;
        lastDistance = Mathf.Infinity;
    }

    void OnCollisionStay(Collision col)
    {
        if (pc.slam)
        {
            if (col.collider.CompareTag("terrain"))
            {
                // Repeats the enter check each physics step, so a slam that begins while already
                // touching terrain still ends.
                slamPoint = col.contacts[0].point;
                Slam();
            }
        }
    }
}
