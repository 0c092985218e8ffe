using UnityEngine;

public class CarInfoManager
{
    public static CarInfo GetCarInfoById(int id)
    {
        return new CarInfo(id);
    }

    /// <summary>
    /// The selected car, whose id PlayerPrefs keeps (0 when none is kept).
    /// </summary>
    public static CarInfo GetCurrentCarInfo()
    {
        return GetCarInfoById(PlayerPrefs.GetInt("Current_Car_Id", 0));
    }
}
