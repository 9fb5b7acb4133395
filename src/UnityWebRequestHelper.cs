using System;
using UnityEngine.Networking;

/// <summary>
/// Sends a GET request and hands the finished request to the callback, error or not.
/// </summary>
public static class UnityWebRequestHelper {
    public static void Get(string url, Action<UnityWebRequest> action) {
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.SendWebRequest().completed += (op) => action(request);
    }
}
