/*
 * Wraps the ZYTools SDK. Awake initialises it with the key and app id and subscribes to its rating
 * and parameter events. Update polls until the remote parameter "ZYVersion" arrives, then calls
 * the callback registered through SetZYInfCallBack once. A rating request suspends the game
 * through HangUpGame, which sets TimeScale.HangUp, mutes the mixer and shows the ui object. The
 * SDK's success or cancel event then runs the stored callback once and resumes the game. Most
 * public entry points return at once while the game is suspended.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;


[RequireComponent(typeof(ZYTools))]
public class SDKTool : MonoBehaviour
{
    public delegate void Application_parameter();
    /// <summary>
    /// 是否开启调动
    /// </summary>
    public bool isTesting = true;
    /// <summary>
    /// 获取AppId
    /// </summary>
    public string AppId { get { return appId; } }
    /// <summary>
    /// Keeps the first instance; a later Awake does not replace it but still initialises its own
    /// ZYTools.
    /// </summary>
    static SDKTool instance;
    bool bannerAds;
    bool interstitialAds;
    bool videoAds;
    bool bannerAdsShowing;
    bool interstitialAdsShowing;
    bool videoAdsShowing;
    /// <summary>
    /// Set at the end of Awake; Rate and ShowVideo do nothing before it.
    /// </summary>
    bool inited;
    [SerializeField]
    ZYTools zyTools;
    [SerializeField]
    string zyKey;
    [SerializeField]
    string appId;
    #region 广告位名字
    const string bannnerZoneName = "banner";
    const string interstitialZoneName = "插屏";
    const string videoZoneName = "视频";
    #endregion

    int rateAskCount;
    /// <summary>
    /// 获取评论状态
    /// </summary>
    public static bool Evaluated
    {
        set
        {
            PlayerPrefs.SetInt("SDK_Evaluated", value ? 1 : 0);
            PlayerPrefs.Save();
        }
        get { return PlayerPrefs.GetInt("SDK_Evaluated", 0) > 0; }
    }
    public AudioMixer audioMixer;
    /// <summary>
    /// Name of the exposed mixer parameter that HangUpGame mutes and restores.
    /// </summary>
    public string masterVolume = string.Empty;
    /// <summary>
    /// Volume read just before muting, restored when the game resumes.
    /// </summary>
    float current_volume;
    /// <summary>
    /// Child 0 and child 1 are toggled by SetHangUp, and child 1 must carry the continue Button.
    /// </summary>
    public GameObject ui;
    /// <summary>
    /// 单例
    /// </summary>
    public static SDKTool Instance { get { return instance; } }
    /// <summary>需要外部调用的方法</summary>
    public int ZyAd { get { return 0; } }
    /// <summary>
    /// 获取聚合sdk
    /// </summary>
    public ZYTools ZyTools
    {
        get
        {
            if (zyTools == null)
                zyTools = GetComponent<ZYTools>();
            return zyTools;
        }
    }
    SDKGameEvent<bool> onVideoADFinish;
    SDKGameEvent onVideoADFailed;
    SDKGameEvent onInterstitialADClick;
    SDKGameEvent onInterstitialADClose;
    SDKGameEvent<bool> onRateSuccess;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Init runs before InitAdsdk and before any event is subscribed.
        ZyTools.Init(zyKey, "iOS", appId);
        ZyTools.InitAdsdk();
        ZyTools.kOnRateBlock += OnRateSuccess;
        // Assignment replaces any other handler on this event, unlike the += used for the others.
        ZyTools.kOnRateTipCancelBlock = OnRateCancel;
        ZyTools.kOnBigPicClose += OnBigPicAdClose;
        ZyTools.kOnGetParamBack += OnGetParamSuccess;
        zyTools.kOnGetParamError += OnGetParamError;
        Debug.LogWarning("正在初始化ZYSDK");
        inited = true;
        if (ui != null)
            ui.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(OnContinueClick);
    }
    Application_parameter back;
    public void SetZYInfCallBack(Application_parameter back)
    {
        // Re-arms the polling in Update so the new callback runs once parameters are available.
        isUpdate = false;
        instance.back = back;
    }
    void Application_Initiallise()
    {

    }
    void OnGetParamError(string msg)
    {
        Debug.LogWarning("正在获取聚合配置");
    }

    void OnGetParamSuccess(string msg)
    {
        Debug.LogWarning("正在获取聚合配置");
    }
    void OnBigPicAdClose()
    {
        Debug.Log("关闭启动大图广告");
    }
    bool isUpdate;
    private void Update()
    {
        if (isUpdate)
            return;
        // Polls only while the network is reachable and stops once the parameter is non-null.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (ZyTools.GetParamOf("ZYVersion") != null)
            {
                Application_Initiallise();
                if (back != null)
                    back();
                isUpdate = true;
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
    }
    static bool HangUpGame
    {
        get { return TimeScale.HangUp; }
        set
        {
            // Muting runs only on an actual change, so repeated sets to true do not overwrite the
            // saved volume with -80.
            if (TimeScale.HangUp != value)
            {
                if (Instance.audioMixer != null)
                {
                    if (value)
                    {
                        // If the parameter cannot be read, the volume is left unchanged.
                        if (Instance.audioMixer.GetFloat(Instance.masterVolume, out Instance.current_volume))
                        {
                            Instance.audioMixer.SetFloat(Instance.masterVolume, -80);
                        }
                    }
                    else
                    {
                        Instance.audioMixer.SetFloat(Instance.masterVolume, Instance.current_volume);
                    }
                }
            }
            TimeScale.HangUp = value;
            // The overlay follows the suspended state on every set.
            if (Instance.ui != null)
                Instance.ui.gameObject.SetActive(value);
        }
    }
    void SetHangUp(bool canBreakOut)
    {
        if (Instance.ui != null)
        {
            // With canBreakOut true the continue button (child 1) shows and child 0 hides.
            Instance.ui.transform.GetChild(1).gameObject.SetActive(canBreakOut);
            Instance.ui.transform.GetChild(0).gameObject.SetActive(!canBreakOut);
        }
        HangUpGame = true;
    }
    void OnContinueClick()
    {
        HangUpGame = false;
    }

    public static void ShowWelcomeAds() { }
    public static void ShowTriangleZYAds(bool show)
    {
    }
    public static void ShowRoundZYAds(bool show)
    {
    }

    public static void ShowBanner()
    {
        if (Instance.inited && Instance.bannerAds)
        {
        }
    }

    public static void HideBanner()
    {
    }
    /// <summary>
    /// 是否不是中文系统
    /// </summary>
    public bool IsTranslate()
    {
        // Contains matches every SystemLanguage name with "Chinese" in it, such as
        // ChineseSimplified and ChineseTraditional.
        if (Application.systemLanguage.ToString().Contains("Chinese"))
            return false;
        return true;
    }
    /// <summary>
    /// 检测网络是否已连接
    /// </summary>
    public static bool IsNetworking()
    {
        // Carrier or local network counts as connected; anything else returns false.
        if (GetNetworkReachabilityType() == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("当前为运行商网络（2g、3g、4g）");
            return true;
        }
        else if (GetNetworkReachabilityType() == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            Debug.Log("当前为Wifi网络");
            return true;
        }
        else if (GetNetworkReachabilityType() == NetworkReachability.NotReachable)
        {
            Debug.Log("没有连接网络");
            return false;
        }
        return false;
    }
    /// <summary>
    /// 获取网络连接类型
    /// </summary>
	public static NetworkReachability GetNetworkReachabilityType()
    {
        return Application.internetReachability;
    }
    /// <summary>
    /// 视频是否就绪
    /// </summary>
    public static bool VideoLoadSuccess()
    {
        return Instance.videoAds;
    }
    /// <summary>
    /// 获取开始好评
    /// </summary>
    public static bool Rate(string reteOk, SDKGameEvent<bool> callback)
    {
        // Returns false only when the game is suspended; it returns true even if the inner Rate
        // then declines to ask.
        if (HangUpGame) return false;
        // Asks with the rating texts of GameDefine, which the remote parameters may replace.
        if (Instance.IsTranslate())
            Rate(GameDefine.RateTitleEN, GameDefine.RateTextEN, AndroidSDK.RateYesButEN, AndroidSDK.RateNoButEN, reteOk, callback);
        else
            Rate(GameDefine.RateTitleCN, GameDefine.RateTextCN, AndroidSDK.RateYesButCN, AndroidSDK.RateNoButCN, reteOk, callback);
        return true;
    }
    /// <summary>
    /// 获取开始好评
    /// </summary>
    public static void Rate(string title, string text, string btnOk, string btnCanel, string reteOk, SDKGameEvent<bool> callback)
    {
        if (HangUpGame) return;
        if (!Instance.inited)
        {
            Debug.Log("SDK未初始化");
            return;
        }
        try
        {
            // An exception from IsCanRate is treated the same as not being able to rate.
            if (!Instance.ZyTools.IsCanRate())
                return;
        }
        catch (System.Exception)
        {
            return;
        }
        if (Evaluated)
            return;
        // The game is suspended before the prompt opens, and the callback is stored for
        // OnRateSuccess or OnRateCancel.
        Instance.SetHangUp(true);
        Instance.onRateSuccess = callback;
        Instance.ZyTools.RateWithTip(title, text, btnOk, btnCanel, reteOk);

    }

    public static void ShowVideo(SDKGameEvent<bool> callback, SDKGameEvent VideoPass)
    {
        if (HangUpGame) return;
        Debug.LogWarning("显示视频广告");
        if (Instance.inited)
        {
            // The callback is wrapped in AndroidSDKGameEvent for the AndroidSDK video call.
            AndroidSDK.Instance.CAll_ShowVideoAd(new AndroidSDKGameEvent<bool>(callback));
        }
    }
    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public static void ShowInterstitial()
    {
        if (HangUpGame) return;
    }
    /// <summary>
    /// 展示带回调插屏
    /// </summary>
    public static void ShowInterstitial(SDKGameEvent onClose, SDKGameEvent onClick)
    {
        if (HangUpGame) return;
        Instance.onInterstitialADClose = onClose;
        Instance.onInterstitialADClick = onClick;
    }
    void OnRateSuccess()
    {
        // Success is recorded before the callback runs, so the callback already sees Evaluated as
        // true.
        Evaluated = true;
        DoRateCallBack(true);
    }

    void OnRateCancel()
    {
        DoRateCallBack(false);
    }
    void DoRateCallBack(bool result)
    {
        if (onRateSuccess != null)
        {
            // The field is cleared before the call so each request's callback runs once; the game
            // resumes even when none was stored.
            var tmp = onRateSuccess;
            onRateSuccess = null;
            tmp(result);
        }
        HangUpGame = false;
    }
}
