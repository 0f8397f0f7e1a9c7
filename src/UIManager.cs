/*
 * Keeps one GameObject per panel name under this canvas, and shows, stacks and hides those panels.
 * Awake registers every existing child and closes it. Later requests go through LoadUI, which
 * reuses a child with the requested name or instantiates a prefab from Resources/UI, then caches
 * it in loadedUI. GetUI activates a panel and sets its sibling order, and CloseUI calls the
 * panel's AUIBase.Close. The touch helpers tell whether mouse or touch input is over UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first UIManager to wake; a later one leaves it unchanged.
    /// </summary>
    private static UIManager instance;

    /// <summary>
    /// Maps a panel name to its GameObject. The key matches the child's name, which the Find
    /// lookups in LoadUI rely on.
    /// </summary>
    private Dictionary<string, GameObject> loadedUI = new Dictionary<string, GameObject>();

    public static UIManager Instance
    {
        get
        {
            return instance;
        }
    }

    internal Canvas Canvas
    {
        get
        {
            return GetComponent<Canvas>();
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Each child panel is registered and then hidden at start-up, because CloseUI goes through
        // the child's AUIBase.Close.
        for (int i = 0; i < transform.childCount; i++)
        {
            string uiName = transform.GetChild(i).gameObject.name;
            // A second child whose name is already registered is skipped, so only one entry per
            // name is tracked.
            if (!loadedUI.ContainsKey(uiName))
            {
                LoadUI(uiName);
                CloseUI(uiName);
            }
        }
    }

    private AUIBase LoadUI(string name)
    {
        if (!loadedUI.ContainsKey(name))
        {
            GameObject uiPrefab;
            //首先先查找
            if (transform.Find(name) == null)
            {
                //若界面不存在查找Resources目录下加载预设
                uiPrefab = Resources.Load<GameObject>("UI/" + name);
                if (uiPrefab != null)
                {
                    //生成一个预设体的副本
                    uiPrefab = Instantiate(uiPrefab, transform);
                    // Renamed to drop Unity's "(Clone)" suffix, so later Find(name) calls and
                    // dictionary lookups use the same name.
                    uiPrefab.name = name;
                }
            }
            else
            {
                uiPrefab = transform.Find(name).gameObject;
            }

            //判断生成是否成功
            if (uiPrefab != null)
            {
                loadedUI.Add(name, uiPrefab);
            }
            else
            {
                return null;
            }
        }
        return loadedUI[name].GetComponent<AUIBase>();
    }

    /// <summary>
    /// 快捷获取UI
    /// </summary>
    /// <param name="name">名字</param>
    internal AUIBase GetUI(string name)
    {
        AUIBase tip = LoadUI(name);
        if (!loadedUI[name].activeInHierarchy)
        {
            loadedUI[name].SetActive(true);
        }

        // The first sibling is drawn first in a Canvas, so a panel opened this way sits beneath
        // its siblings. The two-argument GetUI can move it to the top.
        loadedUI[name].transform.SetAsFirstSibling();
        return tip;
    }

    internal bool IsOpend(string name)
    {
        try
        {
            // A name that was never loaded throws KeyNotFoundException, which is reported as not
            // open.
            return loadedUI[name].activeInHierarchy;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 快捷获取UI
    /// </summary>
    /// <param name="name">名字</param>
    /// <param name="onTop">是否置顶</param>
    internal AUIBase GetUI(string name, bool onTop)
    {
        AUIBase tip = GetUI(name);
        // Only this overload applies the device-specific text effect offsets.
        TextFit(tip);
        if (onTop)
        {
            // The last sibling is drawn last, which puts the panel above every other panel under
            // this canvas.
            loadedUI[name].transform.SetAsLastSibling();
        }
        return tip;
    }

    internal void CloseUI(string name)
    {
        if (loadedUI.ContainsKey(name))
        {
            loadedUI[name].GetComponent<AUIBase>().Close();
        }
    }

    internal bool TouchUI()
    {
        // This covers the mouse pointer. The loop below adds each active touch, since touches are
        // checked by finger id.
        bool touched = EventSystem.current.IsPointerOverGameObject();

        //检测移动端的触摸
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
            {
                touched = true;
                break;
            }
        }

        return touched;
    }

    internal bool IsTouchDownOutUI()
    {
        // True only on the frame a press starts (left mouse button down, or the first touch
        // beginning) while no pointer or touch is over UI.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            if (!TouchUI())
            {
                return true;
            }
        }
        return false;
    }

    internal bool IsTouchOutUI()
    {
        // Held phase: the left button is held, or the first touch has moved or is stationary.
        if (Input.GetMouseButton(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)))
        {
            if (!TouchUI())
            {
                return true;
            }
        }
        return false;
    }

    internal bool IsTouchUpOutUI()
    {
        // Release phase: the left button is released, or the first touch has ended or been
        // cancelled.
        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)))
        {
            if (!TouchUI())
            {
                return true;
            }
        }
        return false;
    }

    private void TextFit(AUIBase ui)
    {
        // Inactive children are included (true), so hidden parts of the panel get the same
        // offsets.
        Shadow[] shadow = ui.GetComponentsInChildren<Shadow>(true);
        Outline[] outline = ui.GetComponentsInChildren<Outline>(true);

        // Device-model matching sets larger text effect offsets on iPhone than on iPad. Any other
        // device keeps the prefab's values.
        if (SystemInfo.deviceModel.Contains("iPhone"))
        {
            foreach (Shadow item in shadow)
            {
                item.effectDistance = new Vector2(0, -5);
            }
            foreach (Outline item in outline)
            {
                item.effectDistance = new Vector2(5, 0);
            }
        }
        else if (SystemInfo.deviceModel.Contains("iPad"))
        {
            foreach (Shadow item in shadow)
            {
                item.effectDistance = new Vector2(0, -2);
            }
            foreach (Outline item in outline)
            {
                item.effectDistance = new Vector2(2, 0);
            }
        }
    }
}
