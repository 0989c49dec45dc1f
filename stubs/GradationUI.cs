// Stand-in for uCPf's GradationUI, a UI effect that shades a graphic with a colour at each corner.
// Nothing is drawn here: UpdateColors gives the graphic on the same object the corners' mean colour.
using UnityEngine;
using UnityEngine.UI;

namespace uCPf
{
    public class GradationUI : MonoBehaviour
    {
        public Color[] colors = { Color.white, Color.white, Color.white, Color.white };

        public void UpdateColors()
        {
            Graphic graphic = GetComponent<Graphic>();
            if (graphic == null || colors.Length == 0) return;
            Color sum = Color.clear;
            foreach (Color c in colors) sum = sum + c;
            graphic.color = sum * (1f / colors.Length);
        }
    }
}
