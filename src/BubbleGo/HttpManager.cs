/*
 * A coroutine, run through StartCoroutine, that fetches a URL with WWW and then calls onFinish. It
 * passes the finished WWW on success and null otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace BubbleGo
{
    public class HttpManager
    {
        public static IEnumerator RequestURL(string url, Action<WWW> onFinish)
        {
            // With no network, the callback gets null and no request is made.
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (onFinish != null)
                   onFinish(null);
                yield return null;
                
            }
            else
            {
                WWW www = new WWW(url);
                yield return www;
                // Success means error is null; on any error the error is logged and null is
                // passed, so callers only need a null check.
                if (www.error == null)
                {
                    if (onFinish != null)
                        onFinish(www);
                }
                else
                {
                    Debug.LogError("Request URL error : " + www.error);
                    if (onFinish != null)
                        onFinish(null);
                }
            }
        }
    }
}
