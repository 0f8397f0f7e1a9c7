/*
 * Turns an image into a PNG in the temporary cache and hands its path to an Android activity
 * method for sharing. A capture either reads pixels from a serialized render texture or encodes a
 * fixed serialized texture. Either way it runs as a coroutine after the frame ends, writes the
 * file, stores its path in imageUrl and then fires a one-shot callback. StartShotScreen stores the
 * success and failure callbacks, and ShareCallBack uses them later when it receives a result
 * string. Awake publishes the single instance through a static property.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class GALRALOR_Share : MonoBehaviour
{
    private static GALRALOR_Share _instance;

    //成功回调
    GameEvent OkShareCallBack;

    //失败回调
    GameEvent FailShareCallBack;

    GameEvent ShotSuccessCallBAck;

    //输出图像尺寸
    int capWidth = 0;
    int capHeight = 0;
    [SerializeField]
    Texture2D noShootShare;
    [SerializeField]
    RenderTexture targettexture;

    [SerializeField]
    string shareTitle ;

    string imageUrl;
    [SerializeField]
    string shareUrl;
    Texture2D screenshot;
   
    public static GALRALOR_Share Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public int CapWidth
    {
        get
        {
            // A width of 0 or less falls back to the screen: capWidth 0 on a 1080-wide display
            // reads as 1080. CapHeight works the same way.
            return capWidth > 0 ? capWidth : Screen.width;
        }
        set { capWidth = value; }
    }

    void Start()
    {
        // The buffer is sized once from targettexture, so that field must be assigned, and every
        // later render-texture capture reads exactly that many pixels.
        this.screenshot = new Texture2D(this.targettexture.width, this.targettexture.height, TextureFormat.RGB24, false);
    }
    public int CapHeight
    {
        get
        {
            return capHeight > 0 ? capHeight : Screen.height;
        }
        set
        {
            capHeight = value;
        }
    }
    /// <summary>
    /// Captures from the render texture; the caller's shot callback runs after the file is written,
    /// and no share call is made here.
    /// </summary>
    internal void StartShotScreen(GameEvent ok, GameEvent fail, GameEvent shot)
    {
        this.OkShareCallBack = ok;
        this.FailShareCallBack = fail;
        this.ShotSuccessCallBAck = shot;
        StartCoroutine(ScreenShot(true));
    }

    /// <summary>
    /// Uses the fixed texture and sets OnShareImage as the shot callback, so sharing starts as soon
    /// as the PNG exists.
    /// </summary>
    internal void StartShotScreen(GameEvent ok, GameEvent fail)
    {
        this.OkShareCallBack = ok;
        this.FailShareCallBack = fail;
        this.ShotSuccessCallBAck = OnShareImage;
        StartCoroutine(ScreenShot(false));
    }

    IEnumerator ScreenShot(bool ishoot)
    {
        yield return new WaitForEndOfFrame();
        string ssname = "lastss.png";
        string sspath = Path.Combine(Application.temporaryCachePath, ssname);
        if (File.Exists(sspath))
        {
            File.Delete(sspath);
            Debug.Log(ssname + " deleted first!");
        }
        Texture2D image = this.screenshot;
        if (ishoot)
        {

            // The active render texture is swapped in for ReadPixels and restored afterwards, so
            // later rendering keeps its own target.
            RenderTexture rt = RenderTexture.active;
            RenderTexture.active = this.targettexture;
            this.screenshot.ReadPixels(new Rect(0.0f, 0.0f, this.targettexture.width, this.targettexture.height), 0, 0);
            RenderTexture.active = rt;

        }
        else
        {
            // Apply and EncodeToPNG then run on this asset, so it must be a readable texture. The
            // capture texture stays for the next capture.
            image = noShootShare;
        }
        image.Apply();
        yield return 0;
        byte[] bytes = image.EncodeToPNG();
        File.WriteAllBytes(sspath, bytes);
        imageUrl = sspath;
        yield return 0;
        // Cleared after use, so a later capture that sets no new callback does not fire this one
        // again.
        if (ShotSuccessCallBAck != null)
        {
            this.ShotSuccessCallBAck();
            this.ShotSuccessCallBAck = null;
        }
    }
    public void ShareCallBack(string result)
    {
        // A "Success" result with no success callback stored falls through to the failure branch.
        if (result == "Success" && OkShareCallBack != null)
        {
            Debug.Log("分享成功");
            OkShareCallBack();
            OkShareCallBack = null;
        }
        else if (FailShareCallBack != null)
        {
            Debug.Log("分享失败");
            FailShareCallBack();
            FailShareCallBack = null;
        }
    }
    public void OnShareImage()
    {
        Debug.Log("打开分享");
        // With no capture yet, a full-screen screenshot is requested to persistentDataPath and
        // that path is shared instead.
        if (string.IsNullOrEmpty(imageUrl))
        {
            ScreenCapture.CaptureScreenshot(Application.persistentDataPath + "/Screenshot.png", 0);
            imageUrl = Application.persistentDataPath + "/Screenshot.png";
            Debug.Log("*****截屏");
        }
        try
        {
            // Calls a Share method on the current Android activity with the image path, title and
            // link. Any exception from the Java bridge is logged and the share does not happen.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Share", imageUrl, shareTitle, shareUrl);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }
    public void OnShareUrl()
    {
        Debug.Log("打开分享");
        if (string.IsNullOrEmpty(imageUrl))
        {
            ScreenCapture.CaptureScreenshot(Application.persistentDataPath + "/Screenshot.png", 0);
            imageUrl = Application.persistentDataPath + "/Screenshot.png";
            Debug.Log("*****截屏");
        }
    }

    public void OpenComments(string appId)
    {
        if (appId != null)
        {
        }
    }
    /// <summary>
    /// Pressing R starts a render-texture capture without setting callbacks, so any shot callback
    /// still pending from StartShotScreen fires when it finishes.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            StartCoroutine(ScreenShot(true));
        }
    }
}
