/*
 * Revive-offer panel with a countdown. Init stores the callback, wires the yes and no buttons,
 * shows the current score and restarts the timer. Update shows one sprite per remaining second and
 * calls the callback with false when the timer runs out. Yes shows an interstitial ad and forwards
 * its result; no forwards false.
 */
using UnityEngine;
using UnityEngine.UI;

internal class UI_GameReborn : AUIBase
{
    [SerializeField] private Sprite[] Numbers;

    [SerializeField] private Image nowNumber;

    [SerializeField] private Button rebornYes;

    [SerializeField] private Button rebornNo;

    [SerializeField] private Text score;

    private GameEvent<bool> goNext;

    [SerializeField] private float maxTime;

    private float times;

    private void Start()
    {
        times = maxTime;

        InternationalizationFit();
    }

    public void Init(GameEvent<bool> gameEvent)
    {
        goNext = gameEvent;
        rebornYes.onClick.AddListener(GoRebornYes);
        rebornNo.onClick.AddListener(GoRebornNo);
        ShowScore();
        times = maxTime;
    }

    public void UIRebornExit()
    {
        rebornYes.onClick.RemoveAllListeners();
        rebornNo.onClick.RemoveAllListeners();
        goNext = null;
    }

    private void Update()
    {
        try
        {
            // times is decremented and truncated toward zero in one step. With maxTime 5 the
            // sprites go 4, 3, 2, 1, then 0 for the whole span from 1 down to -1. At -1 the index
            // is out of range, and that exception is the timeout signal.
            nowNumber.sprite = Numbers[(int)(times -= Time.deltaTime)];
        }
        catch
        {
            goNext(false);
        }
    }

    private void GoRebornYes()
    {
        //开始复活逻辑
        AndroidSDK.Instance.CAll_ShowInterstitialAd(YesReborn);
    }

    private void YesReborn(bool result)
    {
        Debug.Log(" UI_GameReborn  YesReborn" + result);
        if (goNext != null)
        {
            goNext(result);
            if (!result)
            {
                // The callback has already been given false at this point; the toast only tells
                // the player.
                AndroidSDK.Instance.ShowToast("复活失败！");
            }
        }
    }

    private void GoRebornNo()
    {
        Debug.Log(" UI_GameReborn  GoRebornNo");
        if (goNext != null)
        {
            goNext(false);
        }
    }

    private void ShowScore()
    {
        score.text = GameSave.Instance.CurrentScore.ToString();
    }

    /// <summary>
    /// 国际化适配
    /// </summary>
    private void InternationalizationFit()
    {
        if (SDKTool.Instance.IsTranslate())
        {
            transform.Find("BG/EU").gameObject.SetActive(true);
            transform.Find("BG/CN").gameObject.SetActive(false);
            transform.Find("RebornYes/EU").gameObject.SetActive(true);
            transform.Find("RebornYes/CN").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("BG/EU").gameObject.SetActive(false);
            transform.Find("BG/CN").gameObject.SetActive(true);
            transform.Find("RebornYes/EU").gameObject.SetActive(false);
            transform.Find("RebornYes/CN").gameObject.SetActive(true);
        }
    }
}
