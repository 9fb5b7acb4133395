/*
 * Stretches this object's local scale once at start so a layout built for a 720x1280 reference
 * fills other aspect ratios, widening x on wider screens and y on taller ones.
 */
using UnityEngine;

namespace BecueTogether
{
    public class FitScreen : MonoBehaviour
    {
        public static int Width = 720;
        public static int Height = 1280;

        private void Start()
        {
            float set = (float)Width / Height;
            Vector3 min = transform.localScale;
            if ((float)Screen.width / Screen.height > set)
            {
                // Example: a 1440x1920 screen has ratio 0.75 > 0.5625, so x is multiplied by
                // (1280/1920)*1440/720 = 1.333.
                min.x *= ((float)Height / Screen.height) * Screen.width / Width;
            }
            else
            {
                min.y *= (((float)Width / Screen.width) * Screen.height) / Height;
            }
            transform.localScale = min;
        }
    }
}
