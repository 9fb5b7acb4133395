/*
 * Gives static access to the per-platform app id, the store page link and toast messages, through
 * the instance set in Awake.
 */
using UnityEngine;
using BubbleGo;

using TJ.Unity;
using TJAPI;

namespace BubbleGo
{
    public class TJAPP : MonoBehaviour
    {
        //平台AppId
        public string AppId_android;
        public string AppId_ios;
        static TJAPP Instance;

        void Awake()
        {
            Instance = this;
        }

        static public string AppId
        {
            get
            {
                // On iPhone and Android this reads Instance, so a TJAPP must have run Awake in the
                // scene first. Other platforms return a fixed placeholder without touching it.
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        return Instance.AppId_ios;
                    case RuntimePlatform.Android:
                        return Instance.AppId_android;
                }
                return "AppId";
            }
        }

        /// <summary>
        /// Builds the App Store or Google Play page link from the same ids.
        /// </summary>
        static public string AppUrl
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        return "https://itunes.apple.com/app/id" + Instance.AppId_ios;
                    case RuntimePlatform.Android:
                        return "https://play.google.com/store/apps/details?id=" + Instance.AppId_android;
                }
                return "https://www.baidu.com/";
            }
        }

        static public void ShowMessage(string msg)
        {
            // Other platforms show nothing.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    MessageTip.mInstance.ToastText(msg);
                    break;
            }

        }

        static public void ReviewApp()
        {
        }
    }
}
