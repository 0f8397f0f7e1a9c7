// Stand-in for the game's Android side behind AndroidJavaClass/AndroidJavaObject: the activity shows
// ads (answered as shown, by message to the object named AndroidSDK on the next frame), answers every
// payment as failed (billing answers unpaid), prints toasts and quits; other calls print a line.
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
                        Answer("OnInterstitialAdClick", "1");
                    }
                    break;
                case "ShowBannerAd":
                    Debug.Log("Platform: banner ad shown");
                    Answer("BannerSuccessShow", "1");
                    break;
                case "Pay":
                    Debug.Log("Platform: payment of " + args[0] + " for " + args[1] + " not made");
                    Answer("PayCallBack", "fail");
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

        private static void Answer(string method, string value)
        {
            Engine.Post(() =>
            {
                GameObject sdk = GameObject.Find("AndroidSDK");
                if (sdk != null)
                {
                    sdk.SendMessage(method, value);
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
