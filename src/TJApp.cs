/*
 * Static helpers over the TJ app API: channel and Quit forward to APP.Api, and ShowToast calls a
 * Java helper on Android but only logs the message elsewhere.
 */
using TJ;
using UnityEngine;

public static class TJApp {

    public static string channel {
        get {
            return APP.Api.channel;
        }
    }

    public static void ShowToast(string msg) {
        if (Application.platform == RuntimePlatform.Android) {
            using (AndroidJavaClass jc = new AndroidJavaClass("tj.tools.unity.AppHelper")) {
                jc.CallStatic("ShowToast", msg);
            }
        } else {
            Debug.Log("ShowToast = " + msg);
        }
    }

    public static void Quit() {
        APP.Api.Quit();
    }
}
