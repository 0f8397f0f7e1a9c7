/*
 * Tracks the roles and items inside a trigger sphere on a role, draws a combo gauge, and pulls
 * nearby items toward the role. The enter and exit callbacks keep both lists free of duplicates.
 * For the player in Normal mode, a background fades in while any role is inside, and the range
 * gauge fills faster with more roles. When the gauge is full, the probe activates and marks the
 * role undamaged until the gauge drains. Init sets the scale and which probes collide for the
 * current mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 探头系统组件 组合挂在player/enemy 进行重力，连击消除等相关处理
/// </summary>
public class ProbeTrigger : MonoBehaviour {
    private PlayerType targetType;

    Image bg;
    Image range;

    private Color zeroPoint;
    private Color fullPoint;

    [SerializeField]
    internal List<AGameRole> enemylists = new List<AGameRole>();
    [SerializeField]
    internal List<AItem> itemLists = new List<AItem>();

    /// <summary>
    /// 探头变色时间
    /// </summary>
    float changeColorTimeMax = 0.5f;
    /// <summary>
    /// 变色时间
    /// </summary>
    private float changeColorTimeCount;
    /// <summary> magnetic field's radius </summary>
    private float playerMagneticRadius = GameDefine.Magnetic_radius;
    /// <summary> Magnetic Adsorption speed </summary>
    private float itemLerpSpeed = GameDefine.ItemLerpSpeed;

    /// <summary> color of nromal situation </summary>
    [SerializeField]
    private Color normalColor;
    /// <summary> color of active situation </summary>
    [SerializeField]
    private Color activeColor;

    [SerializeField]
    private Transform FillAmount;
    bool isActivation;
    /// <summary>
    /// Acts only when the value changes. It then recolors the gauge and passes the new state to
    /// SetUnDamaged on the parent role.
    /// </summary>
    private bool IsActivation
    {
        get
        {
            return isActivation;
        }
        set
        {
            if (isActivation != value)
            {
                isActivation = value;
                if (isActivation)
                {
                    range.color = activeColor;
                }
                else
                {
                    range.color = normalColor;
                }
                GetComponentInParent<AGameRole>().SetUnDamaged(isActivation);
            }
        }
    }
    private void Awake()
    {
        // Needs children named "Bg" and "Range" under FillAmount, and FillAmount must be assigned
        // before Awake.
        bg = FillAmount.Find("Bg").GetComponent<Image>();
        range = FillAmount.Find("Range").GetComponent<Image>();
        //设置默认颜色
        range.color = normalColor;
    }

    void Start()
    {
        zeroPoint = new Color(1, 1, 1, 0);
        fullPoint = new Color(1, 1, 1, 1);

        // Read in Start, so the parent role's MyType must already be set.
        targetType = GetComponentInParent<AGameRole>().MyType;
    }

    private void OnTriggerEnter(Collider other)
    {
        //敌人进入探头范围，将敌人存储
        AGameRole enemyPlayer = other.GetComponentInParent<AGameRole>();
        // A collider under both an AGameRole and an AItem is added to both lists.
        if (enemyPlayer != null && !enemylists.Contains(enemyPlayer))
        {
            enemylists.Add(enemyPlayer);
        }

        //收集物进入探头范围，将收集物存储
        AItem itemController = other.GetComponentInParent<AItem>();
        if (itemController != null && !itemLists.Contains(itemController))
        {
            itemLists.Add(itemController);
        }
    }

    public void Init()
    {
        transform.localScale = Vector3.one * GameDefine.Score_Probe_Size;

        switch (GameSave.Instance.PlayGameModel)
        {
            case PlayGameModel.Normal:
                // In Normal mode, only the current player's probe collides and shows its gauge. In
                // Snake mode, every probe collides and the gauge is hidden.
                if (GetComponentInParent<AGameRole>() != PlayerInfo.Instance.CurretPlayer)
                {
                    GetComponent<SphereCollider>().enabled = false;
                    FillAmount.gameObject.SetActive(false);
                }
                else
                {
                    GetComponent<SphereCollider>().enabled = true;
                    FillAmount.gameObject.SetActive(true);
                }
                break;
            case PlayGameModel.Snake:
                this.GetComponent<SphereCollider>().enabled = true;
                FillAmount.gameObject.SetActive(false);
                break;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        //敌人离开探头范围，将敌人删除
        AGameRole enemyPlayer = other.GetComponentInParent<AGameRole>();
        if (enemyPlayer != null && enemylists.Contains(enemyPlayer))
        {
            enemylists.Remove(enemyPlayer);
        }

        //收集物离开探头范围，将收集物删除
        AItem item = other.GetComponentInParent<AItem>();
        if (item != null && itemLists.Contains(item))
        {
            itemLists.Remove(item);
        }
    }

    void Update()
    {
        UpdateBg();
        UpdateRange();
        UpdateItemMagnetic();
    }

    void UpdateBg()
    {
        if (targetType == PlayerType.Player && GameSave.Instance.PlayGameModel == PlayGameModel.Normal)
        {
            if (enemylists.Count > 0)
            {
                // The counter stays in [0, 0.5] and sets the background alpha, so the background
                // fades in over 0.5 s while roles are inside and fades out over 0.5 s after they
                // leave.
                changeColorTimeCount += Time.deltaTime;
                changeColorTimeCount = Mathf.Min(changeColorTimeCount, changeColorTimeMax);
            }
            else
            {
                changeColorTimeCount -= Time.deltaTime;
                changeColorTimeCount = Mathf.Max(changeColorTimeCount, 0);
            }
            bg.color = Color.Lerp(zeroPoint, fullPoint, changeColorTimeCount / changeColorTimeMax);
        }
    }

    void UpdateRange()
    {
        if (targetType == PlayerType.Player && GameSave.Instance.PlayGameModel == PlayGameModel.Normal)
        {
            if (IsActivation == false)
            {
                if (enemylists.Count > 0)
                {
                    // With two roles inside, the gauge fills in ComboForwardSecond / 2 seconds;
                    // with none, a full gauge drains in ComboBackSecond. IsTimes becomes true at 1
                    // and false at 0, and is left unchanged in between.
                    range.fillAmount = Mathf.Min(1, range.fillAmount + Time.deltaTime * enemylists.Count / GameDefine.ComboForwardSecond);
                    PlayerInfo.Instance.IsTimes = range.fillAmount == 1 ? true : PlayerInfo.Instance.IsTimes;
                }
                else
                {
                    range.fillAmount = Mathf.Max(0, range.fillAmount - Time.deltaTime / GameDefine.ComboBackSecond);
                    PlayerInfo.Instance.IsTimes = range.fillAmount == 0 ? false : PlayerInfo.Instance.IsTimes;
                }
                IsActivation = range.fillAmount == 1 ? true : IsActivation;
            }
            else
            {
                // Once active, the gauge drains over GodLikeTimeCount seconds regardless of roles.
                // Activation and IsTimes both end when it reaches 0.
                range.fillAmount = Mathf.Max(0, range.fillAmount - Time.deltaTime / GameDefine.GodLikeTimeCount);
                IsActivation = range.fillAmount == 0 ? false : IsActivation;
                PlayerInfo.Instance.IsTimes = range.fillAmount == 0 ? false : PlayerInfo.Instance.IsTimes;

            }
        }
    }


    void UpdateItemMagnetic()
    {
        // Items within the magnetic radius of the parent role move toward it by itemLerpSpeed
        // units each frame, a step not scaled by time.
        foreach (var item in itemLists)
        {
            float distance = Vector3.Distance(GetComponentInParent<AGameRole>().transform.position, item.transform.position);
            if (Mathf.Abs(distance) < playerMagneticRadius) item.transform.position = Vector3.MoveTowards(item.transform.position, GetComponentInParent<AGameRole>().transform.position, itemLerpSpeed);
        }
    }

    /// <summary>
    /// Clears the roles and resets the gauge visuals, but leaves the item list and the activation
    /// state as they are.
    /// </summary>
    internal void Clear()
    {
        enemylists.Clear();
        bg.color = new Color(1, 1, 1, 0);
        range.fillAmount = 0f;
        changeColorTimeCount = 0;

    }
    /// <summary>
    /// Both lists are emptied, so the probe starts empty when it is enabled again.
    /// </summary>
    private void OnDisable()
    {
        enemylists.Clear();
        itemLists.Clear();
    }
}
