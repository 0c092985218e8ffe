using UnityEngine;

/// <summary>
/// Shows a short message over the game; nothing draws here, so it goes to the log.
/// </summary>
public class ToastWidget
{
    public static void Toast(string msg)
    {
        Debug.Log("+++ Toast: " + msg);
    }
}
