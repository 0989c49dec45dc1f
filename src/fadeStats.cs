using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the image out at 1.1 alpha per second, then flashes back to opaque white sas more times.
/// </summary>
public class fadeStats : MonoBehaviour
{
	public int sas;
	Image im;
    // Start is called before the first frame update
    void Start()
    {
		im = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        
			if (im.color.a > 0)
			{
				Color col = im.color;
				col.a -= Time.deltaTime * 1.1f;
				im.color = col;
			}
			else if (sas > 0)
			{
				im.color = new Color(1, 1, 1, 1);
				sas -= 1;
			}
        
    }
}
