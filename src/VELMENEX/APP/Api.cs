/*
 * Reads app identity values and triggers app-level actions through static calls on a Java class
 * when running on Android. Each getter creates a new AndroidJavaClass on every read and returns
 * the Java result directly. On other platforms the getters return fixed values instead: empty
 * strings, 0 for versionCode and "test" for channel. Quit falls back to Application.Quit there,
 * and the agreement and policy actions open a web page.
 */
using UnityEngine;

namespace VELMENEX.APP
{
    /// <summary>
    /// All members are static and nothing is cached, so each read crosses into Java again.
    /// </summary>
    public class Api
    {
        /// <summary>
        /// Quit calls the Java class on Android and Application.Quit on other platforms.
        /// </summary>
        public static void Quit()
        {
            if(RuntimePlatform.Android == Application.platform)
            {
                AndroidJavaClass jc = new AndroidJavaClass("tj.APP.ExApi");
                jc.CallStatic("Quit");
            }
            else
            {
                Application.Quit();
            }
        }

        public static string companyName
        {
            get
            {
                if(RuntimePlatform.Android == Application.platform)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("tj.APP.ExApi");
                    return jc.CallStatic<string>("CompanyName");
                }
                return "";
            }
        }

        public static string productName
        {
            get
            {
                if(RuntimePlatform.Android == Application.platform)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("tj.APP.ExApi");
                    return jc.CallStatic<string>("ProductName");
                }
                return "";
            }
        }

        public static string packageName
        {
            get
            {
                if(RuntimePlatform.Android == Application.platform)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("tj.APP.ExApi");
                    return jc.CallStatic<string>("PackageName");
                }
                return "";
            }
        }

        public static string versionName
        {
            get
            {
                if(RuntimePlatform.Android == Application.platform)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("tj.APP.ExApi");
                    return jc.CallStatic<string>("VersionName");
                }
                return "";
            }
        }

        public static int versionCode
        {
            get
            {
                if(RuntimePlatform.Android == Application.platform)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("tj.APP.ExApi");
                    return jc.CallStatic<int>("VersionCode");
                }
                return 0;
            }
        }
        
        /// <summary>
        /// The only string getter with a non-empty value off Android, so editor runs report "test".
        /// </summary>
        public static string channel
        {
            get
            {
                if(RuntimePlatform.Android == Application.platform)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("tj.APP.ExApi");
                    return jc.CallStatic<string>("Channel");
                }
                return "test";
            }
        }
        
        public static void UserAgreement()
        {
            if(RuntimePlatform.Android == Application.platform)
            {
                AndroidJavaClass jc = new AndroidJavaClass("tj.APP.ExApi");
                jc.CallStatic("UserAgreement");
            }
            else
            {
                // Off Android the user agreement and the privacy policy open the same page.
                Application.OpenURL("www.baidu.com");
            }
        }
        
        public static void PrivacyPolicy()
        {
            if(RuntimePlatform.Android == Application.platform)
            {
                AndroidJavaClass jc = new AndroidJavaClass("tj.APP.ExApi");
                jc.CallStatic("PrivacyPolicy");
            }
            else
            {
                Application.OpenURL("www.baidu.com");
            }
        }
    }
}
