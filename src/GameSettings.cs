using UnityEngine;

/// <summary>
/// The player's settings and stock, kept in PlayerPrefs.
/// </summary>
public class GameSettings
{
    public static void AddCountN2O(int count)
    {
        PlayerPrefs.SetInt("CountN2O", PlayerPrefs.GetInt("CountN2O", 0) + count);
    }
}
