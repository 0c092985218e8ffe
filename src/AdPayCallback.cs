using System;
using UnityEngine;

/// <summary>
/// Receives payment results from the Android side by GameObject name; one instance survives scene
/// loads.
/// </summary>
public class AdPayCallback : MonoBehaviour
{
    private Action<bool> callback;
    private static AdPayCallback mInstance;

    public static AdPayCallback Instance { get { return mInstance; } }

    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        GameObject.DontDestroyOnLoad(gameObject);  
    }

    /// <summary>
    /// In debug mode the payment reports success at once without charging.
    /// </summary>
    public void SetCallback(Action<bool> action)
    {
        callback = action;
        if (Adunion4Unity.Instance.isDebugMode)
        {
            callback(true);
        }
    }

    /// <summary>
    /// The pay SDK's answer: "1" paid, anything else not paid; the callback runs at most once.
    /// </summary>
    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (callback != null)
        {
            callback(result == "1");
            callback = null;
        }
    }
}
