/*
 * Shows a spinning loading indicator only after the object has stayed enabled for 0.1 s, so short
 * loads show nothing; both enable and disable reset the timer and hide the indicator.
 */
using UnityEngine;

namespace SixCornersProject
{
    public class Loading : MonoBehaviour
    {
        public GameObject Loadim;
        public SpriteRenderer Cover;
        private float t;

        private void OnEnable()
        {
            Cover.enabled = false;
            Loadim.SetActive(false);
            t = 0;
        }

        private void OnDisable()
        {
            Cover.enabled = false;
            Loadim.SetActive(false);
            t = 0;
        }

        private void Update()
        {
            if (t < .1f)
            {
                t += Time.deltaTime;
                return;
            }

            if (!Loadim.activeSelf) Loadim.SetActive(true);
            if (!Cover.enabled) Cover.enabled = true;
            // Turns in 30° steps ten times a second: at Time.time 1.25, int 12 repeats to 0 (0°);
            // at 1.35, 13 gives 1 (-30°). Twelve steps make a full turn.
            Loadim.transform.SetLocalEulerAnglesZ(Mathf.Repeat((int) (Time.time * 10), 12)*-30);
        }
    }
}
