/*
 * Applies cosmetic choices (hat, skin texture and jetpack trail) by toggling GameObjects and
 * swapping renderer textures, records the chosen indices, and asks the hat or trail shop to
 * refresh the price for the chosen item. Awake publishes the static instance. Start shows hat 0,
 * fetches both shop singletons, hides every trail, and can pick a random hat, skin and trail.
 * Update keeps simulating the particle systems cached from the active trail.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeController : MonoBehaviour
{
    public static CustomizeController instance;
    public bool randomizate;

    public GameObject[] availableHats;
    public int selectedHat;

    public int selectedSkin;

	public int selectedJetpackTrail;

    public HatsShopController hatsShopController;
	public TrailsShopController trailsShopController;
	public GameObject[] availableTrails;
	public bool rocketTrail;

	
    public Texture2D[] textures;
	public ParticleSystem[] particleSystems;
    public Renderer[] skinChangeRenderers;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        
	    // This runs before hatsShopController is assigned, so UpdateHat takes its else branch and
	    // only caches the shop instead of updating a price.
	    UpdateHat(0);
	    
	    
	    hatsShopController = HatsShopController.instance;
	    trailsShopController = TrailsShopController.instance;

	    for (int i = 0; i < availableTrails.Length; i++)
	    {
		    availableTrails[i].SetActive(false);
	    }
	    
        if (randomizate)
        {
            UpdateHat(Random.Range(0, availableHats.Length));
            UpdateSkin(Random.Range(0, textures.Length));
            UpdateTrail(Random.Range(0, availableTrails.Length));
        }
	    
    }

	private void Update()
	{
		if (particleSystems != null)	{
			for (int i = 0; i < particleSystems.Length; i++)	{
				// Every frame each cached trail system is simulated 10 seconds forward;
				// particleSystems stays null until UpdateTrail first runs, so nothing happens
				// before that.
				particleSystems[i].Simulate(10f);
			}
		}
	}

	public void UpdateHat(int select)
    {
        selectedHat = select;

        for (int i = 1; i < availableHats.Length; i++)
        {
            availableHats[i].SetActive(false);
        }

        availableHats[selectedHat].SetActive(true);

	    if (hatsShopController != null)
	    {
		    hatsShopController.UpdatePrice(select);
	    }
	    else
	    {
		    hatsShopController = HatsShopController.instance;
	    }
    }

    public void UpdateSkin(int select)
    {
        selectedSkin = select;
        // Renderer.material gives each renderer its own material instance, so the texture swap
        // affects only these renderers; select must be a valid index into textures.
        for (int i = 0; i < skinChangeRenderers.Length; i++)
        {
            skinChangeRenderers[i].material.mainTexture = textures[select];
        }
    }
	
	
    public void UpdateTrail(int select)
	{
		selectedJetpackTrail = select;
		for (int i = 0; i < availableTrails.Length; i++)
		{
			availableTrails[i].SetActive(false);
		}

		availableTrails[selectedJetpackTrail].SetActive(true);
		
		// The particle systems are looked up on the trail root first and in its children only when
		// the root has none, so both prefab layouts work; Update and OffTrails use this cache.
		particleSystems = availableTrails[selectedJetpackTrail].GetComponents<ParticleSystem>();
		if (particleSystems.Length == 0)	{
			particleSystems = availableTrails[selectedJetpackTrail].GetComponentsInChildren<ParticleSystem>();
		}

		if (trailsShopController != null)
		{
			trailsShopController.UpdatePrice(select);
		}
		else
		{
			trailsShopController = TrailsShopController.instance;
		}
	}

	public void OffTrails()
	{
		for (int i = 0; i < availableTrails.Length; i++)
		{
			availableTrails[i].SetActive(false);
		}

		if (particleSystems != null)
		{
			for (int i = 0; i < particleSystems.Length; i++)
			{
				particleSystems[i].Stop();
			}
		}
	}

	/// <summary>
	/// Only the selected trail is shown or hidden here; the particle cache and selectedJetpackTrail
	/// stay as they were.
	/// </summary>
	public void ToggleJetpack()
	{
		if (rocketTrail)
		{
			rocketTrail = false;
			availableTrails[selectedJetpackTrail].SetActive(false);
		}
		else
		{
			rocketTrail = true;
			availableTrails[selectedJetpackTrail].SetActive(true);

		}
	}

}
