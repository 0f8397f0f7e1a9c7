/*
 * Game-over panel. Init stores the continue callback, wires the buttons, subscribes to the
 * GameSave score events, shows both scores and makes an automatic rate request. UIGameEndExit
 * removes those listeners and subscriptions, so the two must be called in pairs. Restart and
 * choice both set GameInfo.mainState before calling the same callback, and a share or a finished
 * video adds diamonds.
 */
using UnityEngine;
using UnityEngine.UI;

internal class UI_GameEnd : AUIBase
{
    [SerializeField] private Button ReStart;

    [SerializeField] private Text currentScore;

    [SerializeField] private Text bestScore;

    [SerializeField] private Button Rate;

    /// <summary>
    /// 分享
    /// </summary>
    [SerializeField] private Button Share;

    [SerializeField] private Button video;

    [SerializeField] private Button choice;


    /// <summary>
    /// Unlike AUIBase.onGoNext, this is not cleared after firing, so it can run on every click
    /// until UIGameEndExit.
    /// </summary>
    private GameEvent goNext;

    public void Init(GameEvent gameEvent)
    {
        goNext = gameEvent;

        // Listeners and score handlers are added on every Init. UIGameEndExit removes them between
        // openings, so they do not pile up.
        ReStart.onClick.AddListener(ReStartButtonClick);

        choice.onClick.AddListener(OnChoiceBtnClick);

        Share.onClick.AddListener(ShareBtnClick);

        video.onClick.AddListener(SeeVideo);

        Rate.onClick.AddListener(RateBtn);

        GameSave.Instance.CurrentScoreShow += ShowCurrentScore;
        GameSave.Instance.BestScoreShow += ShowBestScore;

        ShowCurrentScore(GameSave.Instance.CurrentScore);
        // Showing the best score also reports it to GameCenterManager every time.
        ShowBestScore();
        ShowAdvertisement();
    }

    public void UIGameEndExit()
    {
        GameSave.Instance.CurrentScoreShow -= ShowCurrentScore;
        GameSave.Instance.BestScoreShow -= ShowBestScore;
        ReStart.onClick.RemoveAllListeners();
        choice.onClick.RemoveAllListeners();
        Share.onClick.RemoveAllListeners();
        video.onClick.RemoveAllListeners();
        Rate.onClick.RemoveAllListeners();
        goNext = null;
    }

    private void ReStartButtonClick()
    {
        // The value written to GameInfo.mainState is the only thing that differs between the
        // restart and choice buttons.
        GameInfo.mainState = false;
        if (goNext != null)
        {
            goNext();
        }
    }

    private void OnChoiceBtnClick()
    {
        GameInfo.mainState = true;
        if (goNext != null)
        {
            goNext();
        }
    }

    private void ShowCurrentScore(int score)
    {
        currentScore.text = score.ToString();
    }

    private void ShowBestScore()
    {
        bestScore.text = GameSave.Instance.BestScore.ToString();
        GameCenterManager.Instance.ReportScore(GameSave.Instance.BestScore, RePortCallBack);
        Debug.Log("展示最高分");
    }

    private void RePortCallBack(bool result)
    {
    }

    private void ShowAdvertisement()
    {
        // Init passes false as the second argument here, while the Rate button passes true. Each
        // automatic call adds one to RateCountForDay.
        AndroidSDK.Instance.Rate(new AndroidSDKGameEvent<bool>(RateBack), false);
        GameSave.Instance.RateCountForDay++;
    }

    private void RateBack(bool isSuccess)
    {
    }

    private void OnShootFinsh()
    {
    }

    private void ShareOk()
    {
        // The share reward is 10 diamonds. The button is then disabled, and nothing here enables
        // it again for this instance.
        GameSave.Instance.DiamondCount += 10;
        Share.interactable = false;
    }

    private void ShareFail()
    {
    }

    private void RateBtn()
    {
        AndroidSDK.Instance.Rate(new AndroidSDKGameEvent<bool>(RateBack), true);
    }

    private void ShareBtnClick()
    {
        GALRALOR_Share.Instance.StartShotScreen(new GameEvent(ShareOk), new GameEvent(ShareFail), GALRALOR_Share.Instance.OnShareImage);
    }

    private void SeeVideo()
    {
        SDKTool.ShowVideo(VideoCallBack, VideoCancelBack);
    }

    private void VideoCallBack(bool result)
    {
        Debug.Log("UI_GameEnd VideoCallBack" + result);
        // The 20 diamonds are granted only when the video reports success.
        if (result)
        {
            GameSave.Instance.DiamondCount += 20;
        }
    }

    private void VideoCancelBack()
    {
        Debug.Log("UI_GameEnd VideoCancelBack");
    }
}
