/*
 * Base for the panels managed by UIManager. It holds three one-shot callbacks: each is cleared
 * right after it fires, so it runs at most once per assignment. Close also hides the panel's
 * GameObject.
 */
using UnityEngine;

internal class AUIBase : MonoBehaviour
{
    public GameEvent onClose;

    public GameEvent onGoNext;

    public GameEvent onGoBack;

    /// <summary>
    /// 前进事件
    /// </summary>
    protected void GoNext()
    {
        if (onGoNext != null)
        {
            onGoNext();
            onGoNext = null;
        }
    }

    /// <summary>
    /// 后退事件
    /// </summary>
    protected void GoBack()
    {
        if (onGoBack != null)
        {
            onGoBack();
            onGoBack = null;
        }
    }

    /// <summary>
    /// 自动结束界面
    /// </summary>
    internal void Close()
    {
        if (onClose != null)
        {
            onClose();
            onClose = null;
        }
        // This runs after onClose, so the callback still sees the panel active.
        gameObject.SetActive(false);
    }
}
