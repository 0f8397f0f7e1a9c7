/*
 * In-game HUD for score, combo, HP and a special-action button. Init hooks this panel into
 * TaskManager and PlayerInfo by assigning their single callbacks, which replaces any earlier
 * handler, then resets combo and HP. HP changes are only stored, and Update eases the bar toward
 * them each frame. UpdateExCD is called from outside and gates the button that raises exEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

internal class UI_GameRounding : AUIBase
{
    /// <summary>
    /// 分数
    /// </summary>
    [SerializeField] private Text scores;

    [SerializeField] private GameObject comboTip;

    /// <summary>
    /// 连击数量
    /// </summary>
    [SerializeField] private Text comboCount;

    [SerializeField] private BasicTween comboTween;

    [SerializeField] private BasicTween taskTween;
    [SerializeField] private Button exButton;

    [SerializeField] private GameObject HP;

    private float callInterval;

    public Action exEvent;
    private float HpAmount;

    [SerializeField] private Color hp_full;

    [SerializeField] private Color hp_empty;

    private Image HPImage
    {
        get { return transform.Find("Hp/HP_img").GetComponent<Image>(); }
    }

    public void Init()
    {
        // The HP bar is shown only in Normal play mode.
        HP.gameObject.SetActive(GameSave.Instance.PlayGameModel == PlayGameModel.Normal);
        TaskManager.Instance.OnFinshedEvent = PlayFinshTaskUI;
        PlayerInfo.Instance.CurretPlayer.OnCollision = ShowHp;
        PlayerInfo.Instance.comboEvent = ShowCombo;
        InternationalizationFit();

        // The width is the fitter's aspect ratio times the height, so the banner slides across one
        // full width. For example, aspectRatio 4 and height 100 give width 400, so it moves from
        // -200 to 200.
        float taskTweenFrom = taskTween.GetComponent<AspectRatioFitter>().aspectRatio * taskTween.GetComponent<RectTransform>().rect.height;
        taskTween.from = new Vector3(-taskTweenFrom / 2, 0, 0);
        taskTween.to = new Vector3(taskTweenFrom / 2, 0, 0);

        taskTween.gameObject.SetActive(false);
        ShowCombo(0);
        ShowHp(1);
    }

    private void Start()
    {
        exButton.onClick.AddListener(OnExButtonClick);
    }

    public void UIRoundingExit()
    {
        GetComponent<Joystick>().Exit();
    }

    private void Update()
    {
        if (callInterval < 3f)
        {
            callInterval += Time.deltaTime;
        }
        else
        {
            callInterval = 0f;
        }
        HandleHp();
    }

    public void ShowScore(int score)
    {
        scores.text = score.ToString();
    }

    /// <summary>
    /// Shows the hp amount.
    /// </summary>
    /// <param name="amount">HP as a fraction of the maximum.</param>
    public void ShowHp(float amount)
    {
        HpAmount = amount;
    }

    /// <summary>
    /// 播放完成任务动画
    /// </summary>
    public void PlayFinshTaskUI()
    {
        taskTween.gameObject.SetActive(true);
        taskTween.Clear();
        taskTween.Play();
    }

    /// <summary>
    /// 展示连击信息
    /// </summary>
    private void ShowCombo(int count)
    {
        // A zero count hides the combo display; any other count restarts its tween.
        if (count == 0)
        {
            comboTip.SetActive(false);
            comboCount.text = string.Empty;
        }
        else
        {
            comboTip.SetActive(true);
            comboCount.text = "x" + count.ToString();
            comboTween.Clear();
            comboTween.Play();
        }
    }

    private void InternationalizationFit()
    {
        if (SDKTool.Instance.IsTranslate())
        {
            transform.Find("Combo/Tips").GetComponent<Text>().text = "Combo";
            taskTween.transform.Find("Text").GetComponent<Text>().text = "Mission accomplished";
        }
        else
        {
            transform.Find("Combo/Tips").GetComponent<Text>().text = "连击";
            taskTween.transform.Find("Text").GetComponent<Text>().text = "任务完成";
        }
    }

    private void HandleHp()
    {
        // Moves 20% of the remaining gap each frame, so the easing speed depends on frame rate.
        // Fill 1 moving toward 0.5 gives 0.9, then 0.82.
        HPImage.fillAmount = Mathf.Lerp(HPImage.fillAmount, HpAmount, 0.2f);
        // The color follows the displayed fill, not the target, so it shifts along with the
        // easing.
        HPImage.color = Color.Lerp(hp_empty, hp_full, HPImage.fillAmount);
    }

    public void UpdateExCD(float cd)
    {
        // The button works only at full charge. A cd of 0.4 disables it and fills 40% of its
        // image; values above 1 show it full.
        exButton.enabled = cd >= 1;
        exButton.GetComponent<Image>().fillAmount = Mathf.Clamp(cd, 0f, 1f);
    }

    public void OnExButtonClick()
    {
        if (exEvent != null)
        {
            exEvent();
        }
    }
}
