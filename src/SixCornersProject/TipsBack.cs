/*
 * Pulses the TextMesh's alpha without end while keeping the RGB read in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
    public class TipsBack : MonoBehaviour
    {
        TextMesh mText;
        Color mColor;

        void Awake()
        {
            mText = GetComponent<TextMesh>();
            mColor = mText.color;
        }

        private void OnDisable()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {
            // Each cycle takes 3 s: alpha is 1 at time 0 (1.2 clamped), falls to 0 at 1.5 s and
            // returns to 1 at 3 s.
            mColor.a = Mathf.Clamp( 1.2f - Mathf.PingPong(Time.time * 0.8f, 1.2f), 0f, 1f);
            mText.color = mColor;
        }
    }
}
