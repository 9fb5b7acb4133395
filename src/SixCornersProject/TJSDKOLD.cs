/*
 * Keeps a static reference to the most recently awoken instance and fades a splash image with
 * DOTween. OpenSplash shows the splash for 2 seconds, then starts a 2-second fade of the image to
 * transparent white. The splash is hidden 1 second into that fade.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace SixCornersProject
{
    public class TJSDKOLD : MonoBehaviour
    {
        public static TJSDKOLD instance;

        public GameObject splash;
        public GameObject im;

        void Awake()
        {
            instance = this;
        }

        private IEnumerator OpenSplash()
        {
            this.splash.SetActive(true);
            yield return new WaitForSeconds(2);
            this.im.GetComponent<Image>().DOColor(new Color(1,1,1,0),2);
            yield return new WaitForSeconds(1);
            splash.SetActive(false);
        }

        public void SplashLighter()
        {
            // Starts the same 2-second fade without showing or hiding the splash.
            this.im.GetComponent<Image>().DOColor(new Color(1,1,1,0),2);
        }

        private static Action availableVideo;

        public static void PrepareVideo(Action<bool> cb, Action todo)
        {

        }
        public static void PlayInterstitial(bool show = false, Action<bool> onShow = null)
        {

        }
    }
}
