// The engine's part: starts the game side as the game does, puts the garage's car view into the
// scene, shows the free car icon, taps inside it and runs frames until the video's answer has come.
using UnityEngine;

Adunion4Unity ads = Adunion4Unity.Instance;
GameObject viewCar = new GameObject();
viewCar.name = "ViewCar(Clone)";
viewCar.AddComponent<CarView>();

ads.showFreeCarIcon();
Engine.Frame(0.02f, new Touch { phase = TouchPhase.Began, position = new Vector2(200, 150) });
while (PlayerPrefs.GetInt("Free_Car_Ads_Count") == 0)
{
    Engine.Frame(0.02f);
}
