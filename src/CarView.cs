using UnityEngine;

/// <summary>
/// The garage's car view ("ViewCar(Clone)"); nothing draws here, so showing the car logs it.
/// </summary>
public class CarView : MonoBehaviour
{
    public void UpdateCar()
    {
        CarInfo carInfo = CarInfoManager.GetCurrentCarInfo();
        Debug.Log("+++ CarView UpdateCar: " + carInfo.Id + " unlocked: " + carInfo.IsUnlocked);
    }
}
