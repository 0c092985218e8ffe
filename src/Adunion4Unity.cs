/*
 * Wraps the Android ad and pay Java classes behind a lazily built singleton and tracks the single
 * video icon that can be on screen. The first read of Instance runs Init. Init resolves the Java
 * classes and the current activity, gives the Java side the names of two new GameObjects, and
 * attaches AdVedioCallBack and AdPayCallback to them, so results come back to those components.
 * Ad, video, pay and icon methods forward to static Java calls. ShowVideoIcon sets curIconName and
 * isShowVideoIcon, HiddenVideoIcon clears them, and AdVedioCallBack reads them each frame to
 * decide which reward a tap earns.
 */
using UnityEngine;

public class Adunion4Unity
{
    private static Adunion4Unity mInstance;

    private AndroidJavaClass mAndroidAdClass;
    private AndroidJavaClass mAndroidPayClass;
    private AndroidJavaObject mAndroidGameObj;
    private AndroidJavaObject mActivity;
    private AndroidJavaObject mWindow;

    // 是否显示遮罩
    private bool isShowMask = false;
    private bool isShowVideoIcon = false;
	
	public string curIconName = string.Empty;
	public string iconHeadFreeCarIcon = "freeCarIcon";

    public bool isDebugMode = false;

    public static Adunion4Unity Instance
    {
        get
        {
            // mInstance is assigned before Init runs, so a read of Instance made during Init gets
            // the partly built object instead of building a second one.
            if (mInstance == null)
            {
                mInstance = new Adunion4Unity();
                mInstance.Init();
            }
            return mInstance;
        }
    }

    public bool isFromLevelComplete = false;

    private void Init()
    {
        if (mAndroidAdClass == null)
        {
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
        }

        if (mAndroidPayClass == null)
        {
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        }

        if (mActivity == null)
        {
            using (AndroidJavaClass jcls = new AndroidJavaClass(UnityPlayerName))
            {
                // The activity is read from UnityPlayer's currentActivity static field and is
                // passed to most later ad calls.
                mActivity = jcls.GetStatic<AndroidJavaObject>("currentActivity");
            }			
        }

        if (mAndroidAdClass != null && mActivity != null)
        {
            mAndroidAdClass.CallStatic("init", mActivity);
        }

        if (mAndroidPayClass != null && mActivity != null)
        {
            mAndroidPayClass.CallStatic("onCreate", mActivity);
        }

        if (mWindow == null && mActivity != null)
        {//创建一个遮罩窗口
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
        }

        {//广告回调函数发送HandleObj
            // The name is registered with the Java side before the component is added.
            // AddComponent runs Awake at once, and Awake sets AdVedioCallBack.Instance.
            GameObject AdVediocallbackObj = new GameObject();
            AdVediocallbackObj.name = "AdVedioCallBack";
            SetHandleName(AdVediocallbackObj.name);
            AdVediocallbackObj.AddComponent<AdVedioCallBack>();
        }
        {//支付回调函数发送HandleObj
            GameObject PayCallbackObj = new GameObject();
            PayCallbackObj.name = "PayCallback";
            // The pay class receives only the name, with no activity, unlike SetHandleName.
            if (mAndroidPayClass != null)
                mAndroidPayClass.CallStatic("setHandleName", PayCallbackObj.name);
            PayCallbackObj.AddComponent<AdPayCallback>();
        }

        isFromLevelComplete = false;
    }

    //设置广告回调函数发送HandleObj
    private void SetHandleName(string name)
    {
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }

    //显示Banner广告
    public void ShowBanner(string position)
    {
    }

    //关闭Banner，
    public void CloseBanner()
    {
        Debug.Log("+++ Close banner For init");
    }

    //Facebook分享
    public void FbShare()
    {
        Debug.Log("+++ Share To Fb");
        mAndroidAdClass.CallStatic("shareFb", mActivity);
    }

    //展示插屏广告
    public void AndroidFullAd(string type)
    {
        // A stored ADS_IS_FREE of 1 skips the ad. A missing key reads as 0, so ads show by
        // default.
        if (PlayerPrefs.GetInt("ADS_IS_FREE") == 1)
        {
            Debug.Log("+++ FullScreenAd: " + type + " Is Free");
        }
        else
        {
            Debug.Log("+++ ShowFullScreenAd: " + type);
            mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
        }
    }

    public void ShowFullScreenAd(string type)
    {
        // Routed through AdVedioCallBack so the ad appears after its normalDelay instead of at
        // once.
        AdVedioCallBack.Instance.showDelayFull(type);
    }

    public void ShowVideoAd(string type)
    {
        // In debug mode no video is requested, and AdVedioCallBack.SetCallback grants the reward
        // directly in that mode.
        if (isDebugMode)
        {
            Debug.Log("+++ShowVideoAd For Test");
            return;
        }
        Debug.Log("+++ ShowVideoAd: " + type);
        mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }


    //退出游戏
    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
        }
    }

    //广告支付
    public void Pay(int payid)
    {
        // Maps game pay ids to the ids sent to the Java pay class; for example, 8 becomes 6 and 74
        // becomes 14. Ids not listed, such as 5, pass through unchanged. The call sends the fixed
        // text "payStr" as its second argument.
        switch (payid)
        {
            case 8:
                {
                    payid = 6;
                    break;
                }
            case 10:
                {
                    payid = 7;
                    break;
                }
            case 13:
                {
                    payid = 8;
                    break;
                }
            case 16:
                {
                    payid = 9;
                    break;
                }
            case 17:
                {
                    payid = 10;
                    break;
                }
            case 18:
                {
                    payid = 11;
                    break;
                }
            case 20:
                {
                    payid = 12;
                    break;
                }
            case 21:
                {
                    payid = 13;
                    break;
                }
            case 73:
                {
                    payid = 15;
                    break;
                }
            case 74:
                {
                    payid = 14;
                    break;
                }
            case 75:
                {
                    payid = 16;
                    break;
                }
            case 52:
                {
                    payid = 17;
                    break;
                }
        }

        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid, "payStr");
        }
    }

    public void Pay(int payid, string payStr)
    {
        // Sends the id as given, with no mapping, together with the caller's string.
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }

    //androidBridge
    public void ShowToast(string s)
    {
        Debug.Log("+++Show Tosat：" + s);
        mAndroidAdClass.CallStatic("toast", s);
    }

    //私有域名名称
    private readonly string AndroidAdClassName = "com.sdkUnityH.UnityApiNovH";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private readonly string AndroidPayClassName = "pay.unity.UnityPayNovH";

    //服务器时间
    public long getFakeServerTime()
    {
        // Seconds since 1970 from the local clock, with no time zone conversion.
        System.DateTime dateStart = new System.DateTime(1970, 1, 1);
        // Integer division drops the fraction, so 1.9 seconds gives 1.
        return (System.DateTime.Now - dateStart).Ticks / System.TimeSpan.TicksPerSecond;
    }

    //Toast
    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        // ShowToast and Toast call different Java methods, toast and showAlertDialog.
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }

    public void ShowVideoRewardDlg(int gold)
    {
        // The gold value is placed in the message, so 200 ends it with "Gold: 200".
        string msg = System.String.Format("Congratulations! Get a double rewards, Gold: {0}", gold);
        Toast(msg);
    }


    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        isShowVideoIcon = true;
        curIconName = imgName;
        // imgName becomes curIconName, and callers such as showFreeCarIcon may overwrite it right
        // after this call.
        mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
    }

    public void HiddenVideoIcon()
    {
        isShowVideoIcon = false;
		// Clearing both fields makes CheckInVideoIconArea return false and stops Update from
		// matching an icon name.
		curIconName = string.Empty;
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }

	public void ShowVideoIcon()
	{
        // Fixed image name, position code, offsets and size for the double-reward icon.
        ShowVideoIcon("doublereward_icon", "14", 70, 30, 226, 165, true);
	}



    public bool CheckInVideoIconArea()
    {
        // Only the first touch counts, and only in the frame it begins, so a held finger reports
        // true once. The Java side decides whether the screen point falls on the icon.
        if (!isShowVideoIcon)
            return false;

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                float x = Input.GetTouch(0).position.x;
                float y = Input.GetTouch(0).position.y;
                bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
                Debug.Log("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + flag);
                return flag;
            }
        }
        return false;
    }

    /// <summary>
    /// 操作文本方法
    /// </summary>
    /// <param name="stringIn">输入字符串</param>
    /// <returns></returns>
    public string dealText(string stringIn)
    {
        // Returns the input unchanged and only adds a log line.
        Debug.Log("+++ StringIn== " + stringIn + " ---StringOut== " + stringIn);
        return stringIn;
    }

    /// <summary>
    /// 打印节点的所有子节点名字
    /// </summary>
    /// <param name="go"></param>
    public void LogGOsChildsName(GameObject go)
    {
        // GetComponentsInChildren lists go's own Transform first and leaves out inactive children
        // by default.
        Transform[] all = go.GetComponentsInChildren<Transform>();
        string str = "+++ GameObject " + go.name + " has childs as follow: ";
        foreach (Transform o in all)
        {
            str += "\n" + o.name;
        }
        Debug.Log(str);
    }

    /// <summary>
    /// 输出log
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public void plusLog(object obj)
    {
        Debug.Log("+++ " + obj);
    }

    public void showFreeCarIcon()
    {
        // The image depends on the stored Free_Car_Ads_Count. Counts 0 to 4 pick freeCarIcon5 down
        // to freeCarIcon1, counts 5 to 12 pick freeCarIcon13 down to freeCarIcon6, and any other
        // count, such as 13, picks freeCarIcon14. Every case then sets curIconName to
        // Free_Car_Ads, replacing the image name, because AdVedioCallBack matches that name to
        // queue FreeCarIconCallBack.
        int x = 95;
        int y = 80;
        int width = 283;
        int height = 155;
        bool animation = true;

        switch (PlayerPrefs.GetInt("Free_Car_Ads_Count", 0))
        {
            case 0:
                ShowVideoIcon("freeCarIcon5", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;
            case 1:
                ShowVideoIcon("freeCarIcon4", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;
            case 2:
                ShowVideoIcon("freeCarIcon3", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;
            case 3:
                ShowVideoIcon("freeCarIcon2", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;
            case 4:
                ShowVideoIcon("freeCarIcon1", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;
            case 5:
                ShowVideoIcon("freeCarIcon13", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;

            case 6:
                ShowVideoIcon("freeCarIcon12", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;

            case 7:
                ShowVideoIcon("freeCarIcon11", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;

            case 8:
                ShowVideoIcon("freeCarIcon10", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;

            case 9:
                ShowVideoIcon("freeCarIcon9", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;

            case 10:
                ShowVideoIcon("freeCarIcon8", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;

            case 11:
                ShowVideoIcon("freeCarIcon7", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;

            case 12:
                ShowVideoIcon("freeCarIcon6", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;
            default:
                ShowVideoIcon("freeCarIcon14", "14", x, y, width, height, animation);
                curIconName = "Free_Car_Ads";
                break;
        }
    }

    public void showMissionSelectIcon()
    {
        plusLog("showMissionSelectIcon");
        // Random.Range with int arguments excludes the upper bound, so randNum is 0 to 5 and the
        // icon shows on 3 of the 6 outcomes; otherwise nothing is shown.
        int randNum = Random.Range(0, 6);
        if (randNum < 3)
        {
            ShowVideoIcon("Get4N2OIcon","14",50,50,799,567,false);
        }

    }

    public void showFreeACarIcon()
    {
        // freeACarIcon serves both as the PlayerPrefs key and as the image name prefix.
        showTimesIcon("freeACarIcon", 8, 95, 80, 283, 155, true);
    }

    private void showTimesIcon(string iconHeadName, int times, int x, int y, int w, int h, bool animation)
    {
        // The image name is the key plus the remaining count. With times 8 and a stored count of 3
        // it shows freeACarIcon5, and at 8 or more the icon is hidden. Nothing here increases the
        // stored count.
        int currCount = PlayerPrefs.GetInt(iconHeadName, 0);
		plusLog("showTimesIcon("+currCount+")");
		if (times-currCount > 0)
		{
			ShowVideoIcon(iconHeadName+(times-currCount),"14",x,y,w,h,animation);
		}
		else
		{
			HiddenVideoIcon();
		}
    }
}
