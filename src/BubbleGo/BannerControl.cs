/*
 * Holds a static instance whose CloseBanner removes the TJAds banner, logs the closing and hides
 * the close button.
 */
using UnityEngine;

namespace BubbleGo
{
    public class BannerControl : MonoBehaviour
    {
        public static BannerControl instance;

        public GameObject BannerCloseBtn;

        private void Awake()
        {
            instance = this;
        }

        public void CloseBanner()
        {
            TJAds.RemoveBanner(new TJAds.Param());
            Debug.Log("close banner");
            BannerCloseBtn.SetActive(false);
        }

        public void ShowCloseBannerBtn()
        {
        }
    }
}
