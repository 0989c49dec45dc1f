using UnityEngine;

// Works as broad control for the gameObject's color.
public class RenderColor : MonoBehaviour {
	
	// If the attached gameObject has lots of materials with the same color, consider setting this to true.
	// This will speed up the process immensely.
	public bool useSharedMaterial = true;
	
	private Renderer _renderer;
	
	// Easy way to control entire gameObject's color.
	public Color color {
		// Reading the color with no renderer throws, unlike the setter.
		get {
			if (useSharedMaterial)
				return _renderer.sharedMaterial.color;
			else
				return _renderer.material.color;
		}
		set {
			if (_renderer == null)
				return;
			
			// Falls back to the per-instance material when no shared material exists; writing the
			// shared one changes every object using it.
			if (useSharedMaterial && _renderer.sharedMaterial != null)
				_renderer.sharedMaterial.color = value;
			else
				_renderer.material.color = value;
		}
	}
	
	void Awake() {
		_renderer = GetComponent<Renderer>();
	}
}
