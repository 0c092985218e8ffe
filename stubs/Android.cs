// Stand-ins for the Android side, which can't run here: Unity's player, the ad SDK bridge (an ad
// service) and the pay SDK bridge (a billing service). Each prints one line for what a device would
// show, and answers through UnityPlayer.UnitySendMessage.
using System;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayerActivity
    {
        public object getWindow()
        {
            return new object();
        }
    }

    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        /// <summary>
        /// Queued and delivered in the next frame, as on a device.
        /// </summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            Engine.messages.Enqueue(new[] { gameObjectName, methodName, message });
        }
    }
}

namespace com.sdkUnityH
{
    using com.unity3d.player;

    public class UnityApiNovH
    {
        public static object activity;
        public static string handleName;
        // x, y, w, h of the icon shown, or null
        public static float[] icon;

        static void Show(string what)
        {
            Console.WriteLine("[ad sdk] " + what);
        }

        public static void init(object activity)
        {
            UnityApiNovH.activity = activity;
        }

        public static void setHandleName(object activity, string name)
        {
            handleName = name;
        }

        public static void shareFb(object activity)
        {
            Show("share to Facebook");
        }

        public static void showFullAd(object activity, string type)
        {
            Show("full-screen ad " + type);
        }

        /// <summary>
        /// Plays the video to its end and answers "1".
        /// </summary>
        public static void showVideo(object activity, string type)
        {
            Show("video " + type + " played");
            UnityPlayer.UnitySendMessage(handleName, "handleResult", "1");
        }

        public static void showExitDialog(object activity, string message)
        {
            Show("exit dialog: " + message);
        }

        public static void toast(string message)
        {
            Show("toast: " + message);
        }

        public static void showAlertDialog(string message)
        {
            Show("alert: " + message);
        }

        public static void showVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
        {
            icon = new float[] { x, y, w, h };
            Show("icon " + imgName + " at " + x + ", " + y + ", " + w + ", " + h);
        }

        public static void hiddenVideoIcon()
        {
            icon = null;
            Show("icon hidden");
        }

        public static bool checkVideoIconClick(float x, float y)
        {
            return icon != null && x >= icon[0] && y >= icon[1] && x < icon[0] + icon[2] && y < icon[1] + icon[3];
        }
    }
}

namespace pay.unity
{
    using com.unity3d.player;

    public class UnityPayNovH
    {
        public static object activity;
        public static string handleName;

        public static void onCreate(object activity)
        {
            UnityPayNovH.activity = activity;
        }

        public static void setHandleName(string name)
        {
            handleName = name;
        }

        /// <summary>
        /// A billing stand-in: it always answers unpaid ("0").
        /// </summary>
        public static void doCharge(int payId, string payStr)
        {
            Console.WriteLine("[pay sdk] charge " + payId + " with " + payStr + ": not paid");
            UnityPlayer.UnitySendMessage(handleName, "handleResult", "0");
        }
    }
}
