/*
 * Keeps an Image reference and an isOpenAd flag for a promotional element; on Start it runs a
 * coroutine that only waits three seconds, and ActiveHuTui writes one log line.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

namespace Turkey
{
    public class TurkeyHutui : MonoBehaviour
    {
        public Image hutuiImg;
        public bool isOpenAd;
        // Start is called before the first frame update
        void Start()
        {
            WaitTimeToActiveHuTui();
        }
        public void WaitTimeToActiveHuTui()
        {
            StartCoroutine(HuTuiWaitTime());
        }
        IEnumerator HuTuiWaitTime()
        {
            yield return new WaitForSeconds(3);
        }
        public void ActiveHuTui()
        {
            Debug.Log("展示互推广告");
        }

        public void ShowHuTui()
        {
        }
        public void CloseHuTui()
        {
        }
    }
}
