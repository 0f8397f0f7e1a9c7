/*
 * Connects the Unity game to an Android activity and to a PelmeVel component, covering ads,
 * payment, rating prompts, analytics events and server-fetched parameters. Awake sets the static
 * Instance, records the first launch, initializes PelmeVel and subscribes to its callbacks; Start
 * then calls Login on the activity. Outgoing requests call a named method on
 * UnityPlayer.currentActivity. Results come back through public string methods such as
 * OnInterstitialAdClick, OnVideoAdCallBack and VideoInitSucc, which invoke the stored delegates or
 * set flags. When parameters arrive, GetParam overwrites the static switches (BANNER,
 * INTERSTITIAL, VIDEO and others) and GameDefine values. Persistent state (first launch, run time,
 * rated flag, countdown) lives in PlayerPrefs behind static properties that read Instance, so
 * Awake must run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 最终SDK类
/// </summary>
[RequireComponent(typeof(PelmeVel))]
public class AndroidSDK : MonoBehaviour
{
    /// <summary>
    /// Set by VideoInitSucc, and only while VIDEO is "1". CAll_ShowVideoAd asks the activity for a
    /// video only when this is true, and Call_InitVideoAd skips initializing once it is true.
    /// </summary>
    [NonSerialized]
    public bool videoLoadAd = false;
    /// <summary>
    /// Gates the countdown in Update_ThreeMinutes. The FirstStartTime setter turns it on at the
    /// very first launch, resuming reloads it from PlayerPrefs, and SetTiming saves it as 1 or 0.
    /// </summary>
    [NonSerialized]
    public bool if_timing = false;
    /// <summary>
    /// Seconds gathered from Time.deltaTime. Once it reaches 1, the next Update_ThreeMinutes call
    /// removes one from timing and sets this back to 0.
    /// </summary>
    private float nexttime = 0;
    [NonSerialized]
    public int starttime;
    /// <summary>
    /// Remaining countdown in seconds; ShowTime formats it as minutes and seconds. SetTiming saves
    /// it on pause and quit, and GetTiming reloads it on resume.
    /// </summary>
    private int timing = 0;
    /// <summary>
    /// Picks which part of the time span TDOA returns. The member names are used exactly as
    /// spelled.
    /// </summary>
    public enum _time
    {
        days,
        housrs,
        minutes,
        seconds,
    }
    /// <summary>
    /// The prompt texts for Chinese system languages, chosen by IsTranslate. GetParam replaces any
    /// of them with a non-empty server value.
    /// </summary>
    public static string RateTitleCN = "玩的开心吗？";
    public static string RateTextCN = "给我们一个评价吧，祝你好运！\n";
    public static string RateYesButCN = "现在就去";
    public static string RateNoButCN = "以后再说";
    public static string RateSuccButCN = "感谢您的评价";

    /// <summary>
    /// The prompt texts for every other system language, also replaceable by GetParam.
    /// </summary>
    public static string RateTitleEN = "RATE US！";
    public static string RateTextEN = "Please give us a review.And good luck！\n";
    public static string RateYesButEN = "GO";
    public static string RateNoButEN = "No";
    public static string RateSuccButEN = "Thank you for your comment.";

    /// <summary>
    /// The server switches are kept as strings and compared against "1" exactly, so banner,
    /// interstitial and video stay off until parameters arrive. TIME_INTERVAL is the number of
    /// minutes after first launch before a passive rating prompt may show. RateNumber caps how many
    /// passive prompts this instance allows. TIME_RANGE is parsed by JudgeTimeRange.
    /// </summary>
    public static string TIME_INTERVAL = "30";
    public static string RateNumber = "3";
    public static string BANNER = "0";
    public static string INTERSTITIAL = "0";
    public static string VIDEO = "0";
    public static string TIME_RANGE = "0-24";

    /// <summary>
    /// Parsed by InterstitialIfShow: a negative or non-numeric value turns the interstitial off, 0
    /// shows it every time, and n shows it every (n+1)th session.
    /// </summary>
    public static string InterstitialNumber = "-1";
    /// <summary>
    /// Seconds between banner requests in Update_BannerIsShow. The server can override it through
    /// BannerIntervalTime.
    /// </summary>
    public static float bannernexttime = 10;//每次间隔时间
    public static string AddMoneyText = "请阅读广告信息";
    /// <summary>
    /// Server value that GetParam parses as a float in the invariant culture and passes to the
    /// activity's SetNumber.
    /// </summary>
    public static string random = "0";
    public static string ProvinceControl = string.Empty;
    /// <summary>
    /// Assigned in Awake. The static properties below read and write through it, so using them
    /// before Awake throws a NullReferenceException.
    /// </summary>
    private static AndroidSDK _instance;
    public static AndroidSDK Instance { get { return _instance; } }
    public PelmeVel pelmeVel;
    /// <summary>
    /// Passed as the first argument to pelmeVel.Init in Awake.
    /// </summary>
    public string zyKey;

    /// <summary>
    /// Turned on only by OpenPause("1"), and nothing here turns it off. While it is true, a resume
    /// after a long enough pause shows an ad.
    /// </summary>
    private bool isPause;
    /// <summary>
    /// Start of the current session for the RunTime minute count. It is reset on every resume.
    /// </summary>
    private DateTime start = DateTime.Now;

    /// <summary>
    /// These handlers are removed with the same delegates Awake added, so PelmeVel's events no
    /// longer call into a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        // You should unregister methods when you disable component.
        pelmeVel.kOnGetParamBack -= OnGetParamSuccess;
        pelmeVel.kOnRateBlock -= OnRateSuccess;
    }


    /// <summary>
    /// 在线参数获取错误回调
    /// </summary>
    /// <param name="errorMessage">错误信息</param>
    void OnGetParamError(string errorMessage)
    {
        Debug.Log("在线参数错误：" + errorMessage);
    }

    /// <summary>
    /// 在线参数获取成功回调
    /// </summary>
    /// <param name="msg">返回信息</param>
    void OnGetParamSuccess(string msg)
    {
        // The message is only logged. GetParam reads each value from pelmeVel by key.
        Debug.Log("在线参数：" + msg);
        GetParam();
    }

    void OnRateSuccess()
    {
        // Does nothing unless Rate has stored a callback.
        RateSuccess();
    }

    void Awake()
    {
        _instance = this;  //必须配置 中转Instance参数
        // This runs after _instance is set, because the FirstStartTime setter writes through
        // Instance. It is stored only on the very first launch, since later calls see the key and
        // keep the original value. It is stored as text in the invariant culture, and
        // CommentWhether parses it back with Convert.ToDateTime in the same culture.
        FirstStartTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

        // Falls back to the component on the same GameObject when none is assigned in the
        // inspector. RequireComponent makes sure one exists.
        if (pelmeVel == null)
        {
            pelmeVel = GetComponent<PelmeVel>();
        }

        // Passes the key, the platform text "android" and an empty third argument.
        pelmeVel.Init(zyKey, "android", string.Empty);
        pelmeVel.InitAdsdk();
        pelmeVel.kOnGetParamBack += OnGetParamSuccess;
        pelmeVel.kOnRateBlock += OnRateSuccess;
        pelmeVel.kOnGetParamError += OnGetParamError;

    }

    void Start()
    {
        // Instance is this object here, because Awake has already run.
        Instance.CAll_Login();//start中预初始化 防止闪退
    }
    void Update()
    {

    }

    /// <summary>
    /// On pause, saves the session's minutes and the countdown. On resume, restores the countdown
    /// flag and value and restarts the session clock. When isPause is set, the pause length also
    /// picks an ad: 20 s gives an interstitial, 45 s gives the open ad, and 10 s or less gives
    /// nothing.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // The whole minutes of the session are added, so a session of 1 h 10 min adds 70, and
            // anything under a minute adds 0. start is the launch until a resume sets it.
            RunTime += (int)(DateTime.Now - start).TotalMinutes;
            SetTiming(timing);
        }
        else
        {
            // A missing key counts as false.
            if_timing = (PlayerPrefs.HasKey("if_timing") ? (PlayerPrefs.GetInt("if_timing") == 1 ? true : false) : false);
            // GetTiming also writes the field, and falls back to starttime when nothing was saved.
            timing = GetTiming();

            start = DateTime.Now;
        }
        if (isPause == true)
        {
            if (pause)
            {
                Debug.Log("挂起");
                // Marks when the app went to the background, for the length check on resume.
                dt = DateTime.Now;
            }
            else
            {
                TimeSpan ts = (DateTime.Now - dt);
                Debug.Log("挂起时间: " + ts.TotalSeconds);
                // A pause of exactly 30 s falls in this band, since the upper bound is inclusive.
                // No callback is passed, so the interstitial shows only while INTERSTITIAL is "1".
                if (ts.TotalSeconds > 10 && ts.TotalSeconds <= 30)
                {
                    Debug.Log("Android_挂起插屏");
                    Instance.CAll_ShowInterstitialAd(null);
                    // Resets the mark to the resume time after an ad is requested.
                    dt = DateTime.Now;
                }
                else if (ts.TotalSeconds > 30)
                {
                    Debug.Log("Android_挂起开屏");
                    Instance.CAll_ShowOpenAd();
                    dt = DateTime.Now;
                }

            }
        }
        else
        {
            Debug.Log("1");
        }
    }


    #region 启动开屏广告
    /// <summary>
    /// 启动开屏广告
    /// </summary>
    public void CAll_ShowOpenAd()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowSplash");
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }
    /// <summary>
    /// Only the exact text "1" enables the resume ads; any other value leaves isPause as it is. A
    /// null argument throws a NullReferenceException here.
    /// </summary>
    public void OpenPause(string str)
    {
        if (str.Equals("1"))
        {
            isPause = true;
        }
    }
    #endregion

    #region SDK数据统计方法
    /// <summary>
    /// Performs the same save as pausing, so the minutes and countdown survive a normal quit.
    /// </summary>
    void OnApplicationQuit()
    {
        RunTime += (int)(DateTime.Now - start).TotalMinutes;
        SetTiming(timing);
    }

    #endregion

    #region 支付方法

    /// <summary>
    /// 支付接口
    /// </summary>
    /// <param name="money">价格字符串（2.0）</param>
    /// <param name="verification">支付验证码</param>
    /// <param name="paytype">支付方式(余额、微信、支付宝)</param>
    public void Call_Pay(string money, string verification, string productid, string paytype, AndroidSDKGameEvent<string> PayCallBack)
    {
        try
        {
            if (PayCallBack != null)
            {
                PayEvent = PayCallBack;
            }
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Pay", money, verification, productid, paytype);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Same as above, but without a pay type, so Pay receives three arguments.
    /// </summary>
    public void Call_Pay(string money, string verification, string productid, AndroidSDKGameEvent<string> PayCallBack)
    {
        try
        {
            if (PayCallBack != null)
            {
                PayEvent = PayCallBack;
            }
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Pay", money, verification, productid);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Same as above, with only amount and verification passed to Pay.
    /// </summary>
    public void Call_Pay(string money, string verification, AndroidSDKGameEvent<string> PayCallBack)
    {
        try
        {
            if (PayCallBack != null)
            {
                PayEvent = PayCallBack;
            }
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Pay", money, verification);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Called by PayCallBack with the result text. Unlike the ad callbacks, it is not cleared after
    /// use, so it stays attached for later payments.
    /// </summary>
    public AndroidSDKGameEvent<string> PayEvent;


    #endregion

    #region 广告相关
    /// <summary>
    /// One-shot interstitial result handler. OnInterstitialAdClick calls it once and then clears
    /// it.
    /// </summary>
    public AndroidSDKGameEvent<bool> onAdByCallBack;
    /// <summary>
    /// One-shot video result handler, cleared by OnVideoAdCallBack after it is called.
    /// </summary>
    public AndroidSDKGameEvent<bool> onVideoAdCallBack;
    /// <summary>
    /// Pending rating handler. RateSuccess calls it once and then clears it.
    /// </summary>
    public AndroidSDKGameEvent<bool> onRateSuccess;
    /// <summary>
    /// Time of the last tracked pause. Until the first pause it holds the object's creation time.
    /// </summary>
    private DateTime dt = DateTime.Now;
    /// <summary>
    /// Called from Start; any exception from the Java call is logged.
    /// </summary>
    void CAll_Login()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Login");
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 退出自检Ad
    /// </summary>
    public void CAll_AppQuit()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("AppQuit");
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 展示BannerAd
    /// </summary>
    public void CAll_ShowBannerAd()
    {
        try
        {
            if (BANNER.Equals("1"))
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("ShowBannerAd");
            }

        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 关闭BannerAd
    /// </summary>
    public void CAll_DestroyBannerAd()
    {
        try
        {
            if (BANNER.Equals("1"))
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("DestroyBannerAd");
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 展示InterstitialAd
    /// </summary>
    /// <param name="interstitialAdByCallBack">插屏广告回调方法</param>
    public void CAll_ShowInterstitialAd(AndroidSDKGameEvent<bool> interstitialAdByCallBack)
    {
        try
        {
            if (interstitialAdByCallBack != null)
            {
                onAdByCallBack = interstitialAdByCallBack;
            }

            if (INTERSTITIAL.Equals("1"))
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (interstitialAdByCallBack == null)
                {
                    Debug.Log("插屏回调为空");
                    jo.Call("ShowInterstitialAd", "0");
                }
                else
                {
                    Debug.Log("插屏回调执行");
                    onAdByCallBack = interstitialAdByCallBack;
                    jo.Call("ShowInterstitialAd", "1");
                }
            }
            else
            {
                if (interstitialAdByCallBack != null)
                {
                    OnInterstitialAdClick("0");
                }}

        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Takes one of three paths. When VIDEO is "1" and a video is loaded, it asks the activity for
    /// ShowVideoAd. When VIDEO is "1" but nothing is loaded, or when VIDEO is off, a given callback
    /// gets false at once. For example, with VIDEO "1" and videoLoadAd false, the callback receives
    /// false.
    /// </summary>
    public void CAll_ShowVideoAd(AndroidSDKGameEvent<bool> videoAdByCallBack)
    {
        try
        {
            if (videoAdByCallBack != null)
            {
                onVideoAdCallBack = videoAdByCallBack;
            }

            if (VIDEO.Equals("1"))
            {
                if (videoLoadAd)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("ShowVideoAd");

                }
                else if (videoAdByCallBack != null)
                {
                    OnVideoAdCallBack("0");
                }}
            else if (videoAdByCallBack != null)
            {
                OnVideoAdCallBack("0");
            }

        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 初始化视频广告
    /// </summary>
    public void Call_InitVideoAd()
    {
        try
        {
            if (VIDEO.Equals("1") && !videoLoadAd)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("InitVideoAd");
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }


    /// <summary>
    /// 弹出Toast 吐司
    /// </summary>
    /// <param name="text">吐司内容</param>
    public void ShowToast(string text)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowToast", text);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }


    /// <summary>
    /// 强制退出应用
    /// </summary>
    /// <param name="str"></param>
    public void AppQuit(string str)
    {
        Application.Quit();
    }

    /// <summary>
    /// Passes the activity's result text to PayEvent unchanged.
    /// </summary>
    public void PayCallBack(string succ)
    {
        if (PayEvent != null)
        {
            PayEvent(succ);
        }
    }
    /// <summary>
    /// Sets timeScale back to 1 first, whether or not a handler is waiting. Only the exact "1"
    /// counts as success; any other text, including null, gives false. The handler is cleared
    /// afterwards, so a second report does nothing.
    /// </summary>
    public void OnInterstitialAdClick(string click)
    {
        Time.timeScale = 1;
        if (onAdByCallBack != null)
        {
            if ("1".Equals(click))
            {
                onAdByCallBack(true);
            }
            else
            {
                onAdByCallBack(false);
            }
            onAdByCallBack = null;
        }
    }
    /// <summary>
    /// Follows the same one-shot pattern as OnInterstitialAdClick, for the video handler.
    /// </summary>
    public void OnVideoAdCallBack(string show)
    {
        Time.timeScale = 1;
        if (onVideoAdCallBack != null)
        {
            if ("1".Equals(show))
            {
                onVideoAdCallBack(true);
            }
            else
            {
                onVideoAdCallBack(false);
            }
            onVideoAdCallBack = null;
        }
    }

    /// <summary>
    /// Ignored when VIDEO is not "1", so videoLoadAd keeps its earlier value. Otherwise only the
    /// exact "1" marks a video as loaded.
    /// </summary>
    public void VideoInitSucc(string succ)
    {
        if (VIDEO.Equals("1"))
        {
            videoLoadAd = "1".Equals(succ);
        }

    }
    /// <summary>
    /// 评价
    /// </summary>
    /// <param name="callback">回调</param>
    public void Rate(AndroidSDKGameEvent<bool> callback, bool proactive)
    {
        try
        {
            if (!proactive)
            {
                if (CommentWhether() == false)
                {
                    if (InterstitialIfShow())
                    {
                        CAll_ShowInterstitialAd(null);
                    }
                    return;
                }
            }
            if (IsTranslate())
            {
                pelmeVel.RateWithTip(RateTitleCN, RateTextCN, RateYesButCN, RateNoButCN, RateSuccButCN);
                if (callback != null)
                {
                    onRateSuccess = callback;
                }
            }
            else
            {
                pelmeVel.RateWithTip(RateTitleEN, RateTextEN, RateYesButEN, RateNoButEN, RateSuccButEN);
                if (callback != null)
                {
                    onRateSuccess = callback;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            if (callback != null)
            {
                callback(false);
            }
        }

    }

    /// <summary>
    /// 评分成功回调方法
    /// </summary>
    public void RateSuccess()
    {
        if (onRateSuccess != null)
        {
            IsRated = true;
            onRateSuccess(true);
            onRateSuccess = null;
        }
    }
    /// <summary>
    /// \n两个时间的时间差,DOA=Difference of Time and Time Continues
    /// </summary>
    /// <param name="starttime">开始时间</param>
    /// <param name="endtime">结束时间</param>
    /// <param name="time">显示属性</param>
    /// <returns>DOA=int</returns>
    int TDOA(DateTime starttime, DateTime endtime, _time time)
    {
        DateTime t1 = starttime;
        DateTime t2 = endtime;
        TimeSpan ts1 = new TimeSpan(t1.Ticks);
        TimeSpan ts2 = new TimeSpan(t2.Ticks);
        // Duration makes the result non-negative, so argument order does not matter. For 09:00 and
        // 11:45 the span is 2:45:00, giving Days 0, Hours 2, Minutes 165 (the whole span), Seconds 0.
        TimeSpan ts3 = ts1.Subtract(ts2).Duration();
        switch (time)
        {
            case _time.days:
                return ts3.Days;
            case _time.housrs:
                return ts3.Hours;
            case _time.minutes:
                return (int)ts3.TotalMinutes;
            case _time.seconds:
                return ts3.Seconds;
            default:
                return -1;
        }
    }

    /// <summary>
    /// 评价是否展示
    /// </summary>
    /// <returns>true:展示</returns>
    bool CommentWhether()
    {
        if (IsRated == false)
        {
            // The whole minutes elapsed since first launch are used: 2 h 5 min yields 125. With the
            // default interval of 30, the prompt is allowed from half an hour after first launch.
            int a = TDOA(Convert.ToDateTime(FirstStartTime, CultureInfo.InvariantCulture), DateTime.Now, _time.minutes);
            // Non-numeric server text falls back to the defaults here: 30 minutes and 3 prompts.
            int timeNum = (int.TryParse(TIME_INTERVAL, out timeNum) ? timeNum : 30);
            int RateNum = (int.TryParse(RateNumber, out RateNum) ? RateNum : 3);
            if (a != -1 && rateCountOnDay < RateNum && a >= timeNum)
            {
                rateCountOnDay++;
                return true;
            }
        }
        Debug.Log("评价不能展示");
        return false;
    }
    #endregion

    #region 拉去服务器参数
    /// <summary>
    /// 服务器参数控制，必须跟iaap需求匹配
    /// </summary>
    void GetParam()
    {
        try
        {
            // Each key is read and applied only when it is non-empty, so missing parameters keep
            // their current values. Numbers are read in the invariant culture. Everything shares one
            // try block, so the first value that fails to parse stops every assignment after it, and
            // the error is logged.
            if (pelmeVel.GetParamOf("BannerIntervalTime") != string.Empty)
            {
                bannernexttime = float.Parse(pelmeVel.GetParamOf("BannerIntervalTime"), CultureInfo.InvariantCulture);//获取间隔
                Debug.Log("后台加载Banner间隔时间: " + bannernexttime);
            }
            if (pelmeVel.GetParamOf("AddMoneyText") != string.Empty)
            {
                AddMoneyText = pelmeVel.GetParamOf("AddMoneyText");
            }
            if (pelmeVel.GetParamOf("InterstitialNumber") != string.Empty)
            {
                InterstitialNumber = pelmeVel.GetParamOf("InterstitialNumber");
            }
            if (pelmeVel.GetParamOf("RateTitleCN") != string.Empty)
            {
                RateTitleCN = pelmeVel.GetParamOf("RateTitleCN");
            }

            if (pelmeVel.GetParamOf("RateTextCN") != string.Empty)
            {
                RateTextCN = pelmeVel.GetParamOf("RateTextCN");
            }

            if (pelmeVel.GetParamOf("RateYesButCN") != string.Empty)
            {
                RateYesButCN = pelmeVel.GetParamOf("RateYesButCN");
            }

            if (pelmeVel.GetParamOf("RateNoButCN") != string.Empty)
            {
                RateNoButCN = pelmeVel.GetParamOf("RateNoButCN");
            }

            if (pelmeVel.GetParamOf("RateSuccButCN") != string.Empty)
            {
                RateSuccButCN = pelmeVel.GetParamOf("RateSuccButCN");
            }

            if (pelmeVel.GetParamOf("RateTitleEN") != string.Empty)
            {
                RateTitleEN = pelmeVel.GetParamOf("RateTitleEN");
            }

            if (pelmeVel.GetParamOf("RateTextEN") != string.Empty)
            {
                RateTextEN = pelmeVel.GetParamOf("RateTextEN");
            }

            if (pelmeVel.GetParamOf("RateYesButEN") != string.Empty)
            {
                RateYesButEN = pelmeVel.GetParamOf("RateYesButEN");
            }

            if (pelmeVel.GetParamOf("RateNoButEN") != string.Empty)
            {
                RateNoButEN = pelmeVel.GetParamOf("RateNoButEN");
            }

            if (pelmeVel.GetParamOf("RateSuccButEN") != string.Empty)
            {
                RateSuccButEN = pelmeVel.GetParamOf("RateSuccButEN");
            }

            if (pelmeVel.GetParamOf("TimeInterval") != string.Empty)
            {
                TIME_INTERVAL = pelmeVel.GetParamOf("TimeInterval");
            }

            if (pelmeVel.GetParamOf("RateNumber") != string.Empty)
            {
                RateNumber = pelmeVel.GetParamOf("RateNumber");
            }
            if (pelmeVel.GetParamOf("Banner") != string.Empty)
            {
                BANNER = pelmeVel.GetParamOf("Banner");
            }
            if (pelmeVel.GetParamOf("Interstitial") != string.Empty)
            {
                INTERSTITIAL = pelmeVel.GetParamOf("Interstitial");
            }
            if (pelmeVel.GetParamOf("Video") != string.Empty)
            {
                VIDEO = pelmeVel.GetParamOf("Video");
                // Initialization is requested right after the switch changes, so the value "1"
                // starts a video loading. Any other value makes Call_InitVideoAd do nothing.
                Call_InitVideoAd();
            }
            if (pelmeVel.GetParamOf("TimeRange") != string.Empty)
            {
                TIME_RANGE = pelmeVel.GetParamOf("TimeRange");
            }

            #region 游戏数值
            if (pelmeVel.GetParamOf("CameraFocalLength") != string.Empty)
            {
                GameDefine.CameraFocalLength = float.Parse(pelmeVel.GetParamOf("CameraFocalLength"), CultureInfo.InvariantCulture);
            }

            if (pelmeVel.GetParamOf("Magnetic_radius") != string.Empty)
            {
                GameDefine.Magnetic_radius = float.Parse(pelmeVel.GetParamOf("Magnetic_radius"), CultureInfo.InvariantCulture);
            }

            if (pelmeVel.GetParamOf("ItemLerpSpeed") != string.Empty)
            {
                GameDefine.ItemLerpSpeed = float.Parse(pelmeVel.GetParamOf("ItemLerpSpeed"), CultureInfo.InvariantCulture);
            }
            if (pelmeVel.GetParamOf("ComboForwardSecond") != string.Empty)
            {
                GameDefine.ComboForwardSecond = float.Parse(pelmeVel.GetParamOf("ComboForwardSecond"), CultureInfo.InvariantCulture);
            }
            if (pelmeVel.GetParamOf("ComboBackSecond") != string.Empty)
            {
                GameDefine.ComboBackSecond = float.Parse(pelmeVel.GetParamOf("ComboBackSecond"), CultureInfo.InvariantCulture);
            }

            if (pelmeVel.GetParamOf("GodLikeTimeCount") != string.Empty)
            {
                GameDefine.GodLikeTimeCount = float.Parse(pelmeVel.GetParamOf("GodLikeTimeCount"), CultureInfo.InvariantCulture);
            }

            //Pay_车皮肤购买页面
            if (pelmeVel.GetParamOf("Car_PayCountRate") != string.Empty)
            {
                // The int.Parse calls here use the current culture, unlike the float values above.
                GameDefine.Car_PayCountRate = int.Parse(pelmeVel.GetParamOf("Car_PayCountRate"));
            }
            //Pay_涂装购买页面
            if (pelmeVel.GetParamOf("Corlor_PayCountRate") != string.Empty)
            {
                GameDefine.Corlor_PayCountRate = int.Parse(pelmeVel.GetParamOf("Corlor_PayCountRate"));
            }

            if (pelmeVel.GetParamOf("Damage_Impulse") != string.Empty)
            {
                GameDefine.Damage_Impulse = float.Parse(pelmeVel.GetParamOf("Damage_Impulse"), CultureInfo.InvariantCulture);
            }

            if (pelmeVel.GetParamOf("DAMAGE_POINT") != string.Empty)
            {
                GameDefine.DAMAGE_POINT = int.Parse(pelmeVel.GetParamOf("DAMAGE_POINT"));
            }

            if (pelmeVel.GetParamOf("HEAL_POINT") != string.Empty)
            {
                GameDefine.HEAL_POINT = int.Parse(pelmeVel.GetParamOf("HEAL_POINT"));
            }

            if (pelmeVel.GetParamOf("Score_Probe_Size") != string.Empty)
            {
                GameDefine.Score_Probe_Size = float.Parse(pelmeVel.GetParamOf("Score_Probe_Size"), CultureInfo.InvariantCulture);
            }

            if (pelmeVel.GetParamOf("PLAYER_MAX_HP") != string.Empty)
            {
                GameDefine.PLAYER_MAX_HP = int.Parse(pelmeVel.GetParamOf("PLAYER_MAX_HP"));
            }
            //敌人价值常量
            if (pelmeVel.GetParamOf("ENEMY_MAX_HP") != string.Empty)
            {
                GameDefine.ENEMY_MAX_HP = int.Parse(pelmeVel.GetParamOf("ENEMY_MAX_HP"));
            }
            //敌人预留的浮动空间比率
            if (pelmeVel.GetParamOf("ENEMY_SPAWN_AHEAD_RATE") != string.Empty)
            {
                GameDefine.ENEMY_SPAWN_AHEAD_RATE = float.Parse(pelmeVel.GetParamOf("ENEMY_SPAWN_AHEAD_RATE"), CultureInfo.InvariantCulture);
            }
            //敌人难度系数
            if (pelmeVel.GetParamOf("ENEMY_Set_Count") != string.Empty)
            {
                GameDefine.ENEMY_Set_Count = int.Parse(pelmeVel.GetParamOf("ENEMY_Set_Count"));
            }

            //G系数
            if (pelmeVel.GetParamOf("Item_Gold_Weight") != string.Empty)
            {
                GameDefine.Item_Gold_Weight = float.Parse(pelmeVel.GetParamOf("Item_Gold_Weight"), CultureInfo.InvariantCulture);
            }
            //S系数
            if (pelmeVel.GetParamOf("Item_Speed_Weight") != string.Empty)
            {
                GameDefine.Item_Speed_Weight = float.Parse(pelmeVel.GetParamOf("Item_Speed_Weight"), CultureInfo.InvariantCulture);
            }
            //R系数
            if (pelmeVel.GetParamOf("Item_Repair_Weight") != string.Empty)
            {
                GameDefine.Item_Repair_Weight = float.Parse(pelmeVel.GetParamOf("Item_Repair_Weight"), CultureInfo.InvariantCulture);
            }
            //总系数
            if (pelmeVel.GetParamOf("Item_total_Weight") != string.Empty)
            {
                GameDefine.Item_total_Weight = float.Parse(pelmeVel.GetParamOf("Item_total_Weight"), CultureInfo.InvariantCulture);
            }
            //CD
            if (pelmeVel.GetParamOf("PlayerSpeedUpCD") != string.Empty)
            {
                GameDefine.PlayerSpeedUpCD = float.Parse(pelmeVel.GetParamOf("PlayerSpeedUpCD"), CultureInfo.InvariantCulture);
            }

            if (pelmeVel.GetParamOf("EnemyDeathReward") != string.Empty)
            {
                GameDefine.EnemyDeathReward = int.Parse(pelmeVel.GetParamOf("EnemyDeathReward"));
            }

            if (pelmeVel.GetParamOf("ProvinceControl") != string.Empty)
            {
                ProvinceControl = pelmeVel.GetParamOf("ProvinceControl");
            }
            // Reads ENEMY_CONFIG_0 up to ENEMY_Set_Count - 1 and stops at the first empty key.
            // Each value is split on commas with empty pieces dropped, and the first four numbers
            // build one config. For example, "1,2,3,4" gives ENEMY_CONFIG(1,2,3,4). The inner
            // catch stops the loop on a bad entry without error, keeping the configs already
            // parsed.
            List<GameDefine.ENEMY_CONFIG> ENEMY_CONFIGs = new List<GameDefine.ENEMY_CONFIG>();
            try
            {
                // The count comes from GameDefine.ENEMY_Set_Count, which may just have been
                // updated above.
                for (int i = 0; i < GameDefine.ENEMY_Set_Count; i++)
                {
                    if (pelmeVel.GetParamOf("ENEMY_CONFIG_" + i) == string.Empty)
                    {
                        break;
                    }
                    string str = pelmeVel.GetParamOf("ENEMY_CONFIG_" + i);
                    string[] items = str.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                    ENEMY_CONFIGs.Add(new GameDefine.ENEMY_CONFIG(
                        int.Parse(items[0]),
                        int.Parse(items[1]),
                        int.Parse(items[2]),
                        int.Parse(items[3])
                    ));
                }
            }
            catch
            {
            }

            // An empty list leaves the existing GameDefine.ENEMY_CONFIGs unchanged.
            if (ENEMY_CONFIGs.Count > 0)
            {
                GameDefine.ENEMY_CONFIGs = ENEMY_CONFIGs.ToArray();
            }

            if (pelmeVel.GetParamOf("random") != string.Empty)
            {
                random = pelmeVel.GetParamOf("random");
                // The inner catch logs a bad float or a failed Java call. random keeps the new
                // text either way, and GetParam continues.
                try
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("SetNumber", float.Parse(random, CultureInfo.InvariantCulture));
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                }
            }

            #endregion 游戏数值
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    #endregion

    #region 对外访问接口
    public AndroidSDKGameEvent AddParamCallBack;

    /// <summary>
    /// A null argument leaves the stored AddParamCallBack unchanged.
    /// </summary>
    public void AddParam(AndroidSDKGameEvent addParam)
    {
        if (addParam != null)
        {
            AddParamCallBack = addParam;
        }
    }

    /// <summary>
    /// Also writes the result into timing, so callers can use the field right after calling.
    /// </summary>
    private int GetTiming()
    {
        if (PlayerPrefs.HasKey("timing"))
        {
            timing = PlayerPrefs.GetInt("timing");
        }
        else
        {
            timing = starttime;
        }
        return timing;
    }

    /// <summary>
    /// Saves the countdown value and the flag together, then flushes PlayerPrefs so they survive
    /// the app being killed.
    /// </summary>
    private void SetTiming(int time)
    {
        timing = time;
        PlayerPrefs.SetInt("timing", time);
        PlayerPrefs.SetInt("if_timing", if_timing ? 1 : 0);
        PlayerPrefs.Save();
    }
    #endregion

    #region 访问属性
    /// <summary>
    /// The getter prefers the saved PlayerPrefs value and otherwise returns the in-memory field.
    /// The setter writes only when no key exists, and only then turns on the countdown flag.
    /// </summary>
    private static string FirstStartTime
    {
        get
        {
            if (PlayerPrefs.HasKey("FirstStartTime"))
            {
                Instance.firstStartTime = PlayerPrefs.GetString("FirstStartTime");
            }
            return Instance.firstStartTime;
        }
        set
        {
            if (!PlayerPrefs.HasKey("FirstStartTime"))
            {
                Instance.firstStartTime = value;
                PlayerPrefs.SetString("FirstStartTime", Instance.firstStartTime);
                PlayerPrefs.Save();
                Instance.if_timing = true;
            }
        }
    }

    /// <summary>
    /// Total run time in minutes. The getter reloads it from PlayerPrefs on every read, so "+="
    /// adds to the saved total.
    /// </summary>
    private static int RunTime
    {
        get
        {
            if (PlayerPrefs.HasKey("RunTime"))
            {
                Instance.runTime = PlayerPrefs.GetInt("RunTime");
            }
            return Instance.runTime;
        }
        set
        {
            Instance.runTime = value;
            PlayerPrefs.SetInt("RunTime", Instance.runTime);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Saved as the text of bool.ToString and read back with bool.Parse. The setter changes the
    /// in-memory value only while it is false, so once true it stays true. It still writes and
    /// saves on every call.
    /// </summary>
    private static bool IsRated
    {
        get
        {
            if (PlayerPrefs.HasKey("IsRated"))
            {
                Instance.isRated = bool.Parse(PlayerPrefs.GetString("IsRated"));
            }
            return Instance.isRated;
        }
        set
        {
            if (!Instance.isRated)
            {
                Instance.isRated = value;
            }
            PlayerPrefs.SetString("IsRated", Instance.isRated.ToString());
            Debug.Log(Instance.isRated.ToString());
            PlayerPrefs.Save();
        }
    }

    #endregion

    #region 统计事件

    /// <summary>
    /// 事件统计（Android ）
    /// </summary>
    /// <param name="name">事件名</param>
    /// <param name="dic">带格式内容</param>
    /// <param name="du">时长毫秒</param>
    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name, Dictionary<string, string> dic, int du)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject jo1 = DicToMap(dic);
            jo.Call("GA_Event", name, jo1, du);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 事件统计（Android ）
    /// </summary>
    /// <param name="name">事件名</param>
    /// <param name="dic">带格式内容</param>
    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name, Dictionary<string, string> dic)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject jo1 = DicToMap(dic);
            jo.Call("GA_Event", name, jo1);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 事件统计（Android ）
    /// </summary>
    /// <param name="name">事件名</param>
    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("GA_Event", name);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// A null dictionary gives null, which is then passed to Java. The generic string form of Call
    /// is used because HashMap.put returns the previous value.
    /// </summary>
    AndroidJavaObject DicToMap(Dictionary<string, string> dictionary)
    {

        if (dictionary == null)
        {
            return null;
        }
        AndroidJavaObject jo = new AndroidJavaObject("java.util.HashMap");
        foreach (KeyValuePair<string, string> d in dictionary)
        {
            jo.Call<string>("put", d.Key, d.Value);
        }
        return jo;
    }

    #endregion

    #region 特殊
    /// <summary>
    /// 退出监察
    /// </summary>
    /// <returns></returns>
    public bool ClickBack()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            return true;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// true:系统语言为中文
    /// </summary>
    /// <returns></returns>
    public bool IsTranslate()
    {
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.Chinese ||
           Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 判断当前网络状态，true=网络正常
    /// </summary>
    /// <returns></returns>
    public bool IsNetworking()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("当前为运行商网络（2g、3g、4g）");
            return true;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("没有连接网络");
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 显示剩余时间
    /// </summary>
    /// <returns></returns>
    public string ShowTime()
    {
        int a = timing / 60;
        int b = timing % 60;
        string x = (a < 10 ? "0" + a : "" + a);
        string y = (b < 10 ? "0" + b : "" + b);
        return string.Format("{0}:{1}", x, y);
    }

    /// <summary>
    /// 是否在服务器要求的时间段
    /// </summary>
    /// <returns></returns>
    public bool JudgeTimeRange()
    {
        int time = System.DateTime.Now.Hour;
        string timeRange = TIME_RANGE;
        try
        {
            string[] a = timeRange.Split('|');
            for (int i = 0; i < a.Length; i++)
            {
                string[] b = a[i].Split('-');
                if (time - int.Parse(b[0]) >= 0 && time - int.Parse(b[1]) <= 0)
                {
                    return true;
                }
            }
        }
        catch (Exception)
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    public void Update_ThreeMinutes()
    {
        if (if_timing)
        {
            if (timing > 0)
            {
                if (nexttime >= 1)
                {
                    timing--;
                    nexttime = 0;
                }
                else
                {
                    nexttime += Time.deltaTime;
                }
            }
            else
            {

                if_timing = false;
                timing = starttime;
            }
        }
    }

    /// <summary>
    /// Set by BannerSuccessShow; a true value stops the banner polling.
    /// </summary>
    bool banner_succ = false;

    public void BannerSuccessShow(string str)
    {
        banner_succ = "1".Equals(str);
    }

    /// <summary>
    /// Countdown to the next banner request. It starts at 0, so the first poll requests a banner at
    /// once.
    /// </summary>
    float bannertime = 0;
    /// <summary>
    /// 每间隔 后台拉去Banner 防止在初始化的时候网络不顺畅
    /// </summary>
    public void Update_BannerIsShow()
    {
        try
        {
            //只是轮询BANNER没有收到 成功回调无法停止
            if (!banner_succ && BANNER.Equals("1"))
            {
                if (bannertime <= 0)
                {
                    Debug.Log("调用Banner");
                    bannertime = bannernexttime;
                    Instance.CAll_ShowBannerAd();
                }
                else
                {
                    bannertime -= Time.deltaTime;
                }
            }
        }
        catch (Exception)
        {
            Debug.LogError("实时更新横幅广告加载错误");
        }

    }

    /// <summary>
    /// 通用插屏设定时候展示
    /// </summary>
    /// <returns></returns>
    public bool InterstitialIfShow()
    {
        int number = (int.TryParse(InterstitialNumber, out number) ? number : -1);

        if (number < 0)
        {
            return false;
        }
        if (number == 0)
        {
            return true;
        }
        if (TheGameSession % (number + 1) == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断当前版本号，比传入参数高返回true
    /// </summary>
    /// <param name="version"></param>
    /// <returns></returns>
    [Obsolete("It's no use!Please")]
    public bool JudgeVersion(string version)
    {
        string[] versionSelf = Application.version.Split('.');
        string[] serviceVertion = version.Split('.');

        if (serviceVertion.Length != 2)
        {
            for (int i = 0; i < versionSelf.Length; i++)
            {
                if (int.Parse(versionSelf[i]) <= int.Parse(serviceVertion[i]))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 提示广告信息
    /// </summary>
    /// <param name="s"></param>
    public void ShowToastAddMoneyText(string s)
    {
        ShowToast(AddMoneyText);
    }
    #endregion

    #region 成员变量
    /// <summary>
    /// Backing fields for the static properties, reached through Instance. rateCountOnDay is kept
    /// only in memory and counts the passive rating prompts that passed CommentWhether.
    /// </summary>
    int runTime;
    string firstStartTime;
    bool isRated;
    int rateCountOnDay;
    /// <summary>
    /// 游戏次数统计
    /// </summary>
    public static int TheGameSession = 0;
    #endregion
}
