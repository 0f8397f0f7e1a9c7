/*
 * Combines three independent factors into Time.timeScale: hang-up and pause, each 0 or 1, and a
 * free zoom. Every setter recomputes the product, so time runs only when neither pause nor hang-up
 * is set. Example: zoom 0.5 with both cleared gives 0.5, and setting either one gives 0. It is a
 * plain class with a lazily created singleton.
 */
using UnityEngine;

public class TimeScale
{
    #region 变量
    private static TimeScale instance;
    /// <summary>用于挂起整个游戏功能</summary>
    private float hangUp = 1.0f;
    /// <summary>用于暂停功能</summary>
    private float pause = 1.0f;
    /// <summary>用于控制时间缩放比例</summary>
    private float timeZoom = 1.0f;
    #endregion
    /// <summary>
    /// 构造函数
    /// </summary>
    private TimeScale()
    {
        hangUp = 1.0f;
        pause = 1.0f;
        timeZoom = 1.0f;
    }

    /// <summary>
    /// 此类的单例
    /// </summary>
    public static TimeScale Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TimeScale();
            }

            return instance;
        }
    }
	/// <summary>
    /// 获取或设置游戏暂停状态
    /// </summary>
    public static bool Pasue
    {
        get
        {
            // A pause factor of 0 reads as paused.
            return Instance.pause > 0 ? false : true;
        }

        set
        {
            if (value)
            {
                Instance.pause = 0;
            }
            else
            {
                Instance.pause = 1;
            }
            
            // Unpausing restores the product of the other factors, not 1; with zoom 2 the scale
            // returns to 2.
            UnityEngine.Time.timeScale = Instance.pause * Instance.hangUp * Instance.timeZoom;
        }
    }
    /// <summary>
    /// 获取或设置游戏是否挂起
    /// </summary>
    public static bool HangUp
    {
        get
        {
            // A factor of 0 reads as suspended; SDKTool uses this to suspend the game during
            // rating prompts.
            return Instance.hangUp > 0 ? false : true;
        }

        set
        {
            if (value)
            {//停止游戏
                Instance.hangUp = 0;
            }
            else
            {
                Instance.hangUp = 1;
            }

            UnityEngine.Time.timeScale = Instance.pause * Instance.hangUp * Instance.timeZoom;
        }
    }
    /// <summary>
    /// 获取或设置游戏时间缩放比例
    /// </summary>
    public static float TimeZoom
    {
        get
        {
            return Instance.timeZoom;
        }

        set
        {
            // A zoom set while paused or suspended is kept and takes effect once both are cleared.
            Instance.timeZoom = value;
            UnityEngine.Time.timeScale = Instance.pause * Instance.hangUp * Instance.timeZoom;
        }
    }
}
