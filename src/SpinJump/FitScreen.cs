/*
 * Stretches the object's local scale so content laid out for 720x1280 fills other aspect ratios,
 * scaling X on wider screens and Y on taller ones.
 */
using UnityEngine;

namespace SpinJump
{
    public class FitScreen : MonoBehaviour
    {


        public static int Width = 720;
        public static int Height = 1280;


        // Use this for initialization
        void Start()
        {
            float rateOrignal = Width * 1.0f / Height;
            Vector3 v3 = transform.localScale;

            if ((float)Screen.width / Screen.height > rateOrignal)
            {
                // Example: 1080x1920 has the same 0.5625 ratio, takes the else branch and gets
                // factor 1; 1440x1920 (0.75) multiplies X by 1280/1920*1440/720, about 1.333.
                v3.x *= Height * 1.0f / Screen.height * Screen.width / Width;
            }
            else
            {
                v3.y *= Width * 1.0f / Screen.width * Screen.height / Height;
            }

            transform.localScale = v3;
        }


    }
}
