/*
 * Shows a short Android toast from Unity by calling into the Java activity, so it works only on
 * Android.
 */
using UnityEngine;
namespace BubbleGo {
public class MessageTip : MonoSingleMode<MessageTip>
{
    void Start ()
    {
    }
	void Update ()
    {
    }

    public void ToastText(object str)
    {
        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
        // The toast is built and shown on Android's UI thread through runOnUiThread, not on
        // Unity's thread.
        jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // str must not be null; its ToString result becomes the message.
            AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", str.ToString());
            Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT")).Call("show");
        }));
    }
}
}
