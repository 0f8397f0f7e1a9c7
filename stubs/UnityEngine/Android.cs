// Stand-in for the game's Android side behind AndroidJavaClass/AndroidJavaObject: the activity shows
// ads and videos (answered as shown, by message to the object named AndroidSDK on the next frame),
// shares an image file (answered to GALRALOR_Share: "Success" when the file exists, else "Fail"),
// answers every payment as failed (billing answers unpaid), prints toasts and quits; other calls
// print a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string className;
        private readonly Dictionary<object, object> map = new Dictionary<object, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "ShowInterstitialAd":
                    Debug.Log("Platform: interstitial ad shown");
                    if ("1".Equals(args[0]))
                    {
                        Answer("AndroidSDK", "OnInterstitialAdClick", "1");
                    }
                    break;
                case "ShowBannerAd":
                    Debug.Log("Platform: banner ad shown");
                    Answer("AndroidSDK", "BannerSuccessShow", "1");
                    break;
                case "InitVideoAd":
                    Debug.Log("Platform: video ad loaded");
                    Answer("AndroidSDK", "VideoInitSucc", "1");
                    break;
                case "ShowVideoAd":
                    Debug.Log("Platform: video ad shown");
                    Answer("AndroidSDK", "OnVideoAdCallBack", "1");
                    break;
                case "Share":
                    string file = (string)args[0];
                    Debug.Log("Platform: shared " + file);
                    Answer("GALRALOR_Share", "ShareCallBack", System.IO.File.Exists(file) ? "Success" : "Fail");
                    break;
                case "Pay":
                    Debug.Log("Platform: payment of " + args[0] + " for " + args[1] + " not made");
                    Answer("AndroidSDK", "PayCallBack", "fail");
                    break;
                case "ShowToast":
                    Debug.Log("Toast: " + args[0]);
                    break;
                case "AppQuit":
                    Application.Quit();
                    break;
                case "put":
                    object previous;
                    map.TryGetValue(args[0], out previous);
                    map[args[0]] = args[1];
                    return (T)previous;
                default:
                    Debug.Log("Platform: " + methodName + "(" + string.Join(", ", args) + ")");
                    break;
            }
            return default(T);
        }

        private static void Answer(string target, string method, string value)
        {
            Engine.Post(() =>
            {
                GameObject receiver = GameObject.Find(target);
                if (receiver != null)
                {
                    receiver.SendMessage(method, value);
                }
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
