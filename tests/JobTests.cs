/*
 * Runs each job of the game's ad and pay code the way the game and engine would, through
 * Adunion4Unity.Instance, frames that carry touches, and the SDK answers that
 * UnityPlayer.UnitySendMessage queues. Replies reach their handlers only when the next
 * Engine.Frame delivers the queue, so many checks sit on each side of a frame. Output is read by
 * counting printed lines. All tests share static state (PlayerPrefs, Engine's queues, the SDK
 * fields, Console), so they run one after another and the constructor resets that state.
 */
using System;
using System.IO;
using com.sdkUnityH;
using com.unity3d.player;
using pay.unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job run as the game and the engine run it: Adunion4Unity.Instance, frames with touches, and
/// the Android stand-ins' answers; the checks read what was printed or kept.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Console output is redirected here, so Count sees only what this test printed.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    readonly Adunion4Unity ads = Adunion4Unity.Instance;
    readonly AdVedioCallBack video = AdVedioCallBack.Instance;

    public JobTests()
    {
        // Drops the objects earlier tests created, such as ViewCar(Clone) or Garage. Only objects
        // kept by DontDestroyOnLoad survive, which is why the callback objects can still be found
        // afterwards.
        Engine.NewScene();
        PlayerPrefs.DeleteAll();
        // Runs before the redirect below, so whatever it prints stays out of this test's counts.
        ads.HiddenVideoIcon();
        Console.SetOut(output);
    }

    int Count(string line)
    {
        // Counts occurrences: text holding the line twice splits into three pieces, so the count
        // is 2.
        return output.ToString().Split(line).Length - 1;
    }

    static void Tap(float x, float y, TouchPhase phase = TouchPhase.Began)
    {
        Engine.Frame(0.02f, new Touch { phase = phase, position = new Vector2(x, y) });
    }

    [Fact]
    public void StartUpJoinsTheCallbackObjectsToTheSdks()
    {
        // The objects read in the field initializers run before NewScene, so these lookups only
        // succeed if those objects were kept.
        Assert.Same(video, GameObject.Find("AdVedioCallBack").GetComponent<AdVedioCallBack>());
        Assert.Same(AdPayCallback.Instance, GameObject.Find("PayCallback").GetComponent<AdPayCallback>());
        Assert.Same(UnityPlayer.currentActivity, UnityApiNovH.activity);
        Assert.Same(UnityPlayer.currentActivity, UnityPayNovH.activity);
        Assert.Equal("AdVedioCallBack", UnityApiNovH.handleName);
        Assert.Equal("PayCallback", UnityPayNovH.handleName);
    }

    [Fact]
    public void RewardedVideoRunsTheRewardOnceOnlyForOne()
    {
        int rewards = 0;
        video.SetCallback(() => rewards++);
        ads.ShowVideoAd("2");
        // The SDK prints at once, but its "1" answer waits in the queue, so no reward has run yet.
        Assert.Equal(1, Count("[ad sdk] video 2 played"));
        Assert.Equal(0, rewards);
        Engine.Frame(0.02f);
        Assert.Equal(1, rewards);
        // A repeated success must not run the reward again, and below, a "0" answer must not run
        // it at all.
        UnityPlayer.UnitySendMessage("AdVedioCallBack", "handleResult", "1");
        Engine.Frame(0.02f);
        Assert.Equal(1, rewards);

        video.SetCallback(() => rewards++);
        UnityPlayer.UnitySendMessage("AdVedioCallBack", "handleResult", "0");
        Engine.Frame(0.02f);
        Assert.Equal(1, rewards);

        // In debug mode the reward is expected without the SDK playing a video, so the played
        // count stays 1. The finally block restores the flag even if the call throws.
        ads.isDebugMode = true;
        try
        {
            video.SetCallback(() => rewards++);
            ads.ShowVideoAd("2");
        }
        finally
        {
            ads.isDebugMode = false;
        }
        Assert.Equal(2, rewards);
        Assert.Equal(1, Count("[ad sdk] video 2 played"));
    }

    [Fact]
    public void FullScreenAdsShowUnlessFreeAndAfterTheirDelay()
    {
        ads.AndroidFullAd("3");
        Assert.Equal(1, Count("[ad sdk] full-screen ad 3"));
        PlayerPrefs.SetInt("ADS_IS_FREE", 1);
        ads.AndroidFullAd("3");
        Assert.Equal(1, Count("[ad sdk] full-screen ad 3"));
        PlayerPrefs.SetInt("ADS_IS_FREE", 0);

        ads.ShowFullScreenAd("5");
        video.showDelayOver();
        // At 0.15 s neither ad has shown. After 0.1 s more, at 0.25 s in all, both ads 5 and 12
        // are expected.
        Engine.Frame(0.15f);
        Assert.Equal(0, Count("[ad sdk] full-screen ad 5"));
        Assert.Equal(0, Count("[ad sdk] full-screen ad 12"));
        Engine.Frame(0.1f);
        Assert.Equal(1, Count("[ad sdk] full-screen ad 5"));
        Assert.Equal(1, Count("[ad sdk] full-screen ad 12"));
    }

    [Fact]
    public void PauseAdShowsOnceAfterFiveSecondsWithoutTouches()
    {
        video.stratPauseTimer();
        Engine.Frame(4f);
        // The touch comes at 4.02 s. 4.9 s later is still under five seconds without touches, and
        // 0.2 s more passes that mark.
        Tap(300, 300, TouchPhase.Moved);
        Engine.Frame(4.9f);
        Assert.Equal(0, Count("[ad sdk] full-screen ad 11"));
        Engine.Frame(0.2f);
        Engine.Frame(6f);
        Assert.Equal(1, Count("[ad sdk] full-screen ad 11"));

        video.stratPauseTimer();
        Engine.Frame(4f);
        // Stopping the timer at 4 s means no second ad once six seconds have passed.
        video.stopPauseTimer();
        Engine.Frame(2f);
        Assert.Equal(1, Count("[ad sdk] full-screen ad 11"));
    }

    [Fact]
    public void FreeCarIconRewardsByCount()
    {
        ads.showFreeCarIcon();
        Assert.Equal(1, Count("[ad sdk] icon freeCarIcon5 at 95, 80, 283, 155"));
        // The icon's rect spans x 95 to 378 and y 80 to 235 in checkVideoIconClick, so (10, 10)
        // misses and (100, 100) hits.
        Tap(10, 10);
        Engine.Frame(0.02f);
        Assert.Equal(0, Count("[ad sdk] video 14 played"));
        Tap(100, 100);
        Assert.Equal(1, Count("[ad sdk] video 14 played"));
        // The count rises only on the frame that delivers the video's "1".
        Engine.Frame(0.02f);
        Assert.Equal(1, PlayerPrefs.GetInt("Free_Car_Ads_Count"));
        Assert.Equal(1, Count("[ad sdk] icon freeCarIcon4"));

        GameObject viewCar = new GameObject();
        viewCar.name = "ViewCar(Clone)";
        viewCar.AddComponent<CarView>();
        PlayerPrefs.SetInt("Current_Car_Id", 3);
        // With the count at 4, a watched video is expected to unlock the current car, 3, and have
        // the view log it.
        PlayerPrefs.SetInt("Free_Car_Ads_Count", 4);
        ads.showFreeCarIcon();
        Tap(100, 100);
        Engine.Frame(0.02f);
        Assert.True(CarInfoManager.GetCarInfoById(3).IsUnlocked);
        Assert.Equal(1, Count("+++ CarView UpdateCar: 3 unlocked: True"));

        PlayerPrefs.SetInt("Free_Car_Ads_Count", 12);
        Tap(100, 100);
        Engine.Frame(0.02f);
        Assert.True(CarInfoManager.GetCarInfoById(6).IsUnlocked);

        Tap(100, 100);
        Engine.Frame(0.02f);
        Assert.Equal(2, PlayerPrefs.GetInt("CountN2O"));
        Assert.Equal(13, PlayerPrefs.GetInt("Free_Car_Ads_Count"));
    }

    [Fact]
    public void MissionSelectIconGivesN2OOrHidesOnATouchOutside()
    {
        video.showDelayLevelSelectIcon();
        Engine.Frame(0.4f);
        Assert.Equal(0, Count("showMissionSelectIcon"));
        Engine.Frame(0.2f);
        Assert.Equal(1, Count("showMissionSelectIcon"));
        // Repeats the call, up to 100 tries, until the shown icon is Get4N2OIcon.
        for (int i = 0; i < 100 && ads.curIconName != "Get4N2OIcon"; i++)
        {
            ads.showMissionSelectIcon();
        }
        Assert.Equal(1, Count("[ad sdk] icon Get4N2OIcon at 50, 50, 799, 567"));
        Tap(100, 100);
        Engine.Frame(0.02f);
        Assert.Equal(4, PlayerPrefs.GetInt("CountN2O"));

        // x 900 lies beyond 50 + 799 = 849, so the touch falls outside the icon, which then hides.
        Tap(900, 900);
        Assert.Equal(string.Empty, ads.curIconName);
        Assert.Equal(1, Count("[ad sdk] icon hidden"));
    }

    [Fact]
    public void TimesIconShowsTheTimesLeft()
    {
        PlayerPrefs.SetInt("freeACarIcon", 3);
        ads.showFreeACarIcon();
        Assert.Equal(1, Count("[ad sdk] icon freeACarIcon5 at 95, 80, 283, 155"));
        PlayerPrefs.SetInt("freeACarIcon", 8);
        ads.showFreeACarIcon();
        Assert.Equal(1, Count("[ad sdk] icon hidden"));
    }

    [Fact]
    public void DialogsAndMessagesReachTheAdSdk()
    {
        ads.ExitGame();
        ads.FbShare();
        ads.ShowToast("hello");
        ads.Toast("careful");
        ads.ShowVideoRewardDlg(500);
        ads.ShowVideoIcon();
        Assert.Equal(1, Count("[ad sdk] exit dialog: Are you sure exit game?"));
        Assert.Equal(1, Count("[ad sdk] share to Facebook"));
        Assert.Equal(1, Count("[ad sdk] toast: hello"));
        Assert.Equal(1, Count("[ad sdk] alert: careful"));
        Assert.Equal(1, Count("[ad sdk] alert: Congratulations! Get a double rewards, Gold: 500"));
        Assert.Equal(1, Count("[ad sdk] icon doublereward_icon at 70, 30, 226, 165"));
    }

    [Fact]
    public void Helpers()
    {
        // Seconds since 1970 by local time; the range of ±1 allows for a second boundary between
        // the two readings.
        long now = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
        Assert.InRange(ads.getFakeServerTime(), now - 1, now + 1);
        Assert.Equal("text", ads.dealText("text"));
        GameObject go = new GameObject();
        go.name = "Garage";
        ads.LogGOsChildsName(go);
        ads.plusLog(42);
        // An object's only "children" here are its own components, and its Transform reports the
        // object's name, so the single line is "Garage".
        Assert.Equal(1, Count("+++ GameObject Garage has childs as follow: \nGarage"));
        Assert.Equal(1, Count("+++ 42"));
    }

    [Fact]
    public void PaymentAnswersTheCallbackOnce()
    {
        int unpaid = 0, paid = 0;
        AdPayCallback.Instance.SetCallback(ok => { if (ok) paid++; else unpaid++; });
        ads.Pay(73);
        // doCharge always answers "0", yet two charges are expected to call the callback only
        // once, so it must be set again for the "1" below.
        Assert.Equal(1, Count("[pay sdk] charge 15 with payStr"));
        Engine.Frame(0.02f);
        ads.Pay(5, "gold");
        Assert.Equal(1, Count("[pay sdk] charge 5 with gold"));
        Engine.Frame(0.02f);
        Assert.Equal(1, unpaid);

        AdPayCallback.Instance.SetCallback(ok => { if (ok) paid++; else unpaid++; });
        UnityPlayer.UnitySendMessage("PayCallback", "handleResult", "1");
        Engine.Frame(0.02f);
        Assert.Equal(1, paid);
        Assert.Equal(1, unpaid);
    }
}
