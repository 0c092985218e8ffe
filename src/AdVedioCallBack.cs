/*
 * Runs the reward action queued before a video ad once the Android side reports a result, and
 * schedules delayed or timed full-screen ads through Adunion4Unity. Its GameObject is created by
 * Adunion4Unity.Init, so Instance stays null until Adunion4Unity.Instance has been read. Each
 * frame Update runs a pause timer and watches taps on the video icon. A tap starts a video and
 * queues the reward that matches curIconName, and handleResult later runs that reward once.
 */
using System;
using System.Collections;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{
    private Action callback;
    private static AdVedioCallBack mInstance;
    //两次展示广告间隔
    private float normalDelay = 0.2f;

    //两次失败广告间隔
    private float overDelay = 0.2f;

    private int rewardCoinNum = 1000;

    public static AdVedioCallBack Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        GameObject.DontDestroyOnLoad(gameObject);  
    }

    /// <summary>
    /// Only a numeric result equal to 1 runs the queued action, which is then cleared, so a
    /// repeated 1 grants nothing. Null or empty input is ignored, and non-numeric text makes
    /// Int32.Parse throw.
    /// </summary>
    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: "+result);
        if (!String.IsNullOrEmpty(result))
        {
            if (Int32.Parse(result) == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
                {
                    callback();
                    callback = null;
                }
            }
        }
    }

    public void extraVideoCallback()
    {
    }

    /// <summary>
    /// In debug mode the action runs at once with no video. It also stays stored, so a later result
    /// of 1 would run it a second time.
    /// </summary>
    public void SetCallback(Action action)
    {
        callback = action;
        if (Adunion4Unity.Instance.isDebugMode)
        {
            callback();
        }
    }

    /// <summary>
    /// 开启计时器
    /// </summary>
    private bool isPause = false;

    /// <summary>
    /// 计时器启动时间
    /// </summary>
    private float timeAtPauseStart;

    /// <summary>
    /// 延时公开插屏
    /// </summary>
    /// <param name="index">插屏形式</param>
    /// <returns></returns>
    IEnumerator delayNomal(string index)
    {
        Debug.Log("+++ Ready To Show Nomal Delay");
        yield return new WaitForSeconds(normalDelay);
        Adunion4Unity.Instance.AndroidFullAd(index);
    }

    /// <summary>
    /// 延时暂停插屏
    /// </summary>
    /// <returns></returns>
    IEnumerator delayOver()
    {
        Debug.Log("+++ Ready To Show Over Delay");
        yield return new WaitForSeconds(overDelay);
        Adunion4Unity.Instance.AndroidFullAd("12");
    }




    /// <summary>
    /// CROSS PROMOTION Again Display
    /// </summary>
    /// <param name="index">插屏形式</param>
    public void showDelayFull(string index)
    {
        StartCoroutine("delayNomal", index);
    }

    /// <summary>
    /// PAUSE PROMOTION Display
    /// </summary>
    public void showDelayOver()
    {
        StartCoroutine("delayOver");
    }

    /// <summary>
    /// 开启暂停插屏计时器
    /// </summary>
    public void stratPauseTimer()
    {
        Debug.Log("+++ PauseAd Timer Started!");
        timeAtPauseStart = Time.realtimeSinceStartup;
        isPause = true;
    }

    /// <summary>
    /// 取消暂停插屏计时器
    /// </summary>
    public void stopPauseTimer()
    {
        Debug.Log("+++ PauseAd Timer Stoped!");
        isPause = false;
    }

    void Update()
    {
        //检查计时器时间
        if (isPause && Time.realtimeSinceStartup - timeAtPauseStart > 5f)
        {
            isPause = false;
            Adunion4Unity.Instance.AndroidFullAd("11");
        }

        //检查屏幕点击
        if (isPause && Input.touchCount > 0)
        {
            Debug.Log("+++ PauseAd Timer Restarted!");
            timeAtPauseStart = Time.realtimeSinceStartup;
        }

        //检查视频免费车区域
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            Adunion4Unity.Instance.ShowVideoAd("14");
            if (Adunion4Unity.Instance.curIconName == "Free_Car_Ads")
            {
                SetCallback(FreeCarIconCallBack);    
                return;
            }
            else if (Adunion4Unity.Instance.curIconName == "Get4N2OIcon")
            {
                SetCallback(Get4N2OCallback);
            }

        }

        // While Get4N2OIcon is shown, a touch outside it hides the icon.
        if (!Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            if (Adunion4Unity.Instance.curIconName == "Get4N2OIcon")
            {
                if (Input.touchCount > 0)
                {
                    Adunion4Unity.Instance.HiddenVideoIcon();
                }
            }
        }
    }

    public void Get4N2OCallback()
    {
        ToastWidget.Toast("get 4 N2Os ");
        GameSettings.AddCountN2O(4);
    }

    public void FreeCarIconCallBack()
    {
        // Runs after each finished free-car video. For example, a stored count of 4 unlocks car 3
        // and becomes 5, and 12 unlocks car 6 and becomes 13. At 13 only 2 N2O are granted and the
        // method returns before the increment, so the count stays at 13 and the icon is not shown
        // again from here.
        int freeCarIconAdsCounts = PlayerPrefs.GetInt("Free_Car_Ads_Count", 0);
        if (freeCarIconAdsCounts == 4)
        {
            getFreeCar();
        }
      
        if (freeCarIconAdsCounts == 12)
        {
            getFreeACar();
        }
        
        if (freeCarIconAdsCounts == 13)
        {
            Get2N2OCallback();
            return;
        }
        
        PlayerPrefs.SetInt("Free_Car_Ads_Count",freeCarIconAdsCounts + 1);
        Adunion4Unity.Instance.showFreeCarIcon();
    }

    public void getFreeCar()
    {
        Debug.Log("+++ Got Free Car");
        // Nothing is unlocked unless the car view object is in the scene. The view is redrawn only
        // if it is showing car 3, the car just unlocked.
        if (GameObject.Find("ViewCar(Clone)") != null)
        {
            CarInfo curCarInfo = CarInfoManager.GetCurrentCarInfo();
            Debug.Log("+++ curCarId== "+curCarInfo.Id);
            Debug.Log("+++ Upadte CarView");
            ToastWidget.Toast("Get Free Car Ravage");
            CarInfoManager.GetCarInfoById(3).UnlockCarImmediately();
            if (curCarInfo.Id == 3)
            {
                GameObject.Find("ViewCar(Clone)").GetComponent<CarView>().UpdateCar();
        }
        }
    }


    public void getFreeACar()
    {
        Debug.Log("+++ Got Free A Car");
        if (GameObject.Find("ViewCar(Clone)") != null)
        {
            CarInfo curCarInfo = CarInfoManager.GetCurrentCarInfo();
            Debug.Log("+++ curCarId== " + curCarInfo.Id);
            Debug.Log("+++ Upadte CarView");
            ToastWidget.Toast("Get Free Car Stream");
            CarInfoManager.GetCarInfoById(6).UnlockCarImmediately();
            if (curCarInfo.Id == 6)
            {
                GameObject.Find("ViewCar(Clone)").GetComponent<CarView>().UpdateCar();
            }
        }
    }



    public void Get2N2OCallback()
    {
        ToastWidget.Toast("get 2 N2Os ");
        GameSettings.AddCountN2O(2);
    }

    /// <summary>
    /// Waits half a second before calling Adunion4Unity.showMissionSelectIcon, which shows the N2O
    /// icon on a one-in-two chance.
    /// </summary>
    IEnumerator delayLevelSelectIcon()
    {
        Debug.Log("+++ Ready To Show Over Delay");
        yield return new WaitForSeconds(0.5f);
        Adunion4Unity.Instance.showMissionSelectIcon();
    }

    public void showDelayLevelSelectIcon()
    {
        StartCoroutine("delayLevelSelectIcon");
    }
}
