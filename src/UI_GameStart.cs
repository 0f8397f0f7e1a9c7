/*
 * Runs the start screen and sets the next-step, car-choice and game-mode callbacks that Init
 * receives. Start connects the buttons and toggles, and Init loads the current task and subscribes
 * to diamond updates. When the current task is already complete, Update plays a two-second
 * animation, finishes the task, shows the new-car tips, loads the next task and repeats while
 * tasks are still complete. The next button does nothing during this animation. Exit removes the
 * diamond subscription that Init adds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 开始游戏UI界面
/// </summary>
internal class UI_GameStart : AUIBase
{
    /// <summary>
    /// 下一步按钮
    /// </summary>
    [SerializeField] private Button nextButton;

    /// <summary>
    /// 选车按钮
    /// </summary>
    [SerializeField] private Button choiceButton;

    /// <summary>
    /// 设置按钮
    /// </summary>
    [SerializeField] private Button settingButton;

    /// <summary>
    /// 排行榜按钮
    /// </summary>
    [SerializeField] private Button openReport;

    /// <summary>
    /// 切换游戏模式
    /// </summary>
    [SerializeField] private Button changePlayGameModelBtn;

    /// <summary>
    /// 切换游戏模式事件 
    /// </summary>
    private GameEvent changePlayGameModel;

    /// <summary>
    /// 任务描述
    /// </summary>
    [SerializeField] private Text taskText;

    /// <summary>
    /// 任务进度旁边显示
    /// </summary>
    [SerializeField] private Text taskIndex;

    /// <summary>
    /// 任务进度条
    /// </summary>
    [SerializeField] private Slider taskProgress;

    /// <summary>
    /// 任务完成
    /// </summary>
    [SerializeField] private Image taskDone;

    /// <summary>
    /// 摇杆模式
    /// </summary>
    public Toggle choice_01;

    /// <summary>
    /// 点击模式
    /// </summary>
    public Toggle choice_02;

    /// <summary>
    /// Called after Close when the car-choice button is pressed; Init assigns it, and it is invoked
    /// without a null check.
    /// </summary>
    private GameEvent goChoice;

    /// <summary>
    /// 广告获取20钻石
    /// </summary>
    [SerializeField] private Button ADAddMoney;
    /// <summary>
    /// 任务
    /// </summary>
    private bool isUpdatingTask;

    /// <summary>
    /// 任务起始时间
    /// </summary>
    private float taskChangeTime;

    // Use this for initialization
    private void Start()
    {
        // Start runs once per component, so these listeners are added only once, whatever the
        // number of Init calls.
        choiceButton.onClick.AddListener(OnChoiceButtonClick);
        changePlayGameModelBtn.onClick.AddListener(OnChangePlayGameModel);
        nextButton.onClick.AddListener(OnGoNextButtonClick);
        openReport.onClick.AddListener(OpenReportBtnClick);
        choice_01.onValueChanged.AddListener(OnModelClick_1);
        choice_02.onValueChanged.AddListener(OnModelClick_2);
        settingButton.onClick.AddListener(OnSettingButtonClick);
        // The ad button is optional here, so its listener is added only when it is assigned.
        if (ADAddMoney != null)
        {
            ADAddMoney.onClick.AddListener(CilckInterstitialAd);
        }

        // Picks the EU or CN child layout to match the language check.
        InternationalizationFit();
    }

    /// <summary>
    /// 游戏模式切换
    /// </summary>
    private void OnChangePlayGameModel()
    {
        // The label is refreshed only after the callback runs, on the assumption that the callback
        // has changed PlayGameModel.
        if (changePlayGameModel != null)
        {
            changePlayGameModel();

            ModelButtonUpdate();
        }
    }

    /// <summary>
    /// 播放全屏广告
    /// </summary>
    private void CilckInterstitialAd()
    {
        // The ad SDK reports through CilckAdAddMoney whether the ad was shown.
        AndroidSDK.Instance.CAll_ShowInterstitialAd(CilckAdAddMoney);
    }

    private void CilckAdAddMoney(bool cilck)
    {
        if (cilck)
        {
            // Each successful ad adds 20 diamonds.
            GameSave.Instance.DiamondCount += 20;
        }
        else
        {
            AndroidSDK.Instance.ShowToast("请稍后再试！");
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="gonextstate">开始状态</param>
    /// <param name="gochoicestate">选择状态</param>
    public void Init(GameEvent gonextstate, GameEvent gochoicestate, GameEvent playGameModelChange)
    {
        onGoNext = gonextstate;
        goChoice = gochoicestate;
        changePlayGameModel = playGameModelChange;
        // Task
        isUpdatingTask = false;

        // 模式初始化
        ToggleInit();

        // 任务
        taskDone.fillAmount = 0;
        // Resets the animation clock so that a completed task animates from zero.
        taskChangeTime = 0.0f;

        // TaskManager passes the task description to ShowTaskText, which also fills in the level
        // label and the progress bar.
        TaskManager.Instance.UpdateUI(GameSave.Instance.TaskIndex, ShowTaskText);
        // A task that is already complete starts the completion animation in Update.
        if (TaskManager.Instance.IsCurrentDone())
        {
            isUpdatingTask = true;
        }
        // HandleTipInfo runs once right away so the tip matches the current diamond count; Exit
        // removes this handler.
        GameSave.Instance.DiamondShow += HandleTipInfo;
        HandleTipInfo();

        ModelButtonUpdate();
    }

    /// <summary>
    /// 游戏模式按钮更新
    /// </summary>
    private void ModelButtonUpdate()
    {
        //20190107:更新游戏模式
        switch (GameSave.Instance.PlayGameModel)
        {
            // Any mode besides these two leaves the label text unchanged.
            case PlayGameModel.Normal:
                changePlayGameModelBtn.GetComponentInChildren<Text>().text = "普通模式";
                break;
            case PlayGameModel.Snake:
                changePlayGameModelBtn.GetComponentInChildren<Text>().text = "贪吃蛇模式";
                break;
        }
    }

    private void OnEnable()
    {
        // The ad button is visible only when the INTERSTITIAL setting equals "1".
        ADAddMoney.gameObject.SetActive(AndroidSDK.INTERSTITIAL.Equals("1"));
        // 数数统计：游戏暂停
        AndroidSDK.Instance.OpenPause("1");
    }

    // Update is called once per frame
    private void Update()
    {
        // On Android, Escape quits the app unless the settings panel is open.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!UIManager.Instance.IsOpend("UI_Setting"))
                {
                    AndroidSDK.Instance.CAll_AppQuit();
                }
            }
        }

        // 任务
        if (isUpdatingTask && taskChangeTime < 2.0f)
        {
            // Timeline: from 0 to 1.2 s the bar fills 0→1, and after that the done image fills
            // over 0.5 s. At 0.6 s the bar is 0.5, and at 1.45 s the fill is 0.5. From 1.7 to 2.0
            // s Lerp clamps, so the fill stays at 1.
            if (taskChangeTime < 1.2f)
            {
                taskProgress.value = Mathf.Lerp(0, 1, taskChangeTime / 1.2f);
            }
            else
            {
                taskDone.fillAmount = Mathf.Lerp(0, 1, (taskChangeTime - 1.2f) / 0.5f);
            }
            // When the timer passes 2.0 s, the finishing block below runs once and the outer check
            // stops the animation.
            taskChangeTime += Time.deltaTime;
            if (taskChangeTime >= 2.0f)
            {
                // The done image is cleared before the next task is loaded.
                taskDone.fillAmount = 0;

                // 完成任务
                TaskManager.Instance.FinishJob();

                //如果获得新的车，显示（从任务1的生命车）
                if (GameInfo.isGetANewCar)
                {
                    // Children 1 and 2 of GetTips are the two language versions of the tip, and
                    // only the one that matches is shown, along with children 3, 4 and 0.
                    if (SDKTool.Instance.IsTranslate())
                    {
                        transform.Find("GetTips").GetChild(2).gameObject.SetActive(true);
                        transform.Find("GetTips").GetChild(1).gameObject.SetActive(false);
                    }
                    else
                    {
                        transform.Find("GetTips").GetChild(1).gameObject.SetActive(true);
                        transform.Find("GetTips").GetChild(2).gameObject.SetActive(false);
                    }
                    transform.Find("GetTips").GetChild(3).gameObject.SetActive(true);
                    transform.Find("GetTips").GetChild(4).gameObject.SetActive(true);
                    transform.Find("GetTips").GetChild(0).gameObject.SetActive(true);

                    // Clearing the flag means the new-car tip is not shown again at the next
                    // completion.
                    GameInfo.isGetANewCar = false;
                }
                else
                {
                    // Child 0 is left as it is here; HandleTipInfo controls it.
                    transform.Find("GetTips").GetChild(1).gameObject.SetActive(false);
                    transform.Find("GetTips").GetChild(2).gameObject.SetActive(false);
                    transform.Find("GetTips").GetChild(3).gameObject.SetActive(false);
                }

                // If the newly loaded task is also complete, the timer restarts, so completions
                // play back to back.
                TaskManager.Instance.UpdateUI(GameSave.Instance.TaskIndex, ShowTaskText);
                if (TaskManager.Instance.IsCurrentDone())
                {
                    isUpdatingTask = true;
                    taskChangeTime = 0;
                }
                else
                {
                    isUpdatingTask = false;
                }
            }
        }
    }

    // 选车按钮按下
    private void OnChoiceButtonClick()
    {
        // The start screen closes before the car-choice callback runs.
        Close();
        goChoice();
    }

    // 下一步按钮
    private void OnGoNextButtonClick()
    {
        // Presses during the completion animation are ignored, so the finishing step cannot be
        // skipped.
        if (!isUpdatingTask)
            GoNext();
    }

    /// <summary>
    /// 模式1
    /// </summary>
    /// <param name="click">模式1是否点击</param>
    private void OnModelClick_1(bool click)
    {
        // Toggles also fire with false when they turn off, and those events are ignored, so only
        // the toggle being turned on sets the mode.
        if (click)
            GameSave.Instance.GameModel = GameModel.ScreenJoystick;
    }

    /// <summary>
    /// 模式2
    /// </summary>
    /// <param name="click">模式2是否点击</param>
    private void OnModelClick_2(bool click)
    {
        if (click)
            GameSave.Instance.GameModel = GameModel.ScreenClick;
    }

    internal void Exit()
    {
        GameSave.Instance.DiamondShow -= HandleTipInfo;
        transform.Find("GetTips").GetChild(0).gameObject.SetActive(false);
    }

    private void ToggleInit()
    {
        // Every mode other than ScreenClick turns on the joystick toggle.
        if (GameSave.Instance.GameModel == GameModel.ScreenClick)
        {
            choice_02.isOn = true;
            choice_01.isOn = false;
        }
        else
        {
            choice_02.isOn = false;
            choice_01.isOn = true;
        }
    }

    // 设置按钮
    private void OnSettingButtonClick()
    {
        // Opens the settings panel and then requests an interstitial ad without a result callback.
        UIManager.Instance.GetUI("UI_Setting", true);

        // 显示全屏广告
        AndroidSDK.Instance.CAll_ShowInterstitialAd(null);
    }

    //任务描述显示
    private void ShowTaskText(string _Text)
    {
        // For example, TaskIndex 3 shows "LEVEL  3", and the saved TaskBest sets the progress bar.
        taskIndex.text = "LEVEL  " + GameSave.Instance.TaskIndex;
        taskProgress.value = GameSave.Instance.TaskBest;
        taskText.text = _Text;
    }
    /// <summary>
    /// 签到
    /// </summary>
    /// <param name="count"></param>
    internal void ShowCheck( int count, GameEvent callBack)
    {
        // GetUI returns the panel as a base type, so it is cast to UI_Sign before the count and
        // callback are passed on.
        UI_Sign sign = (UI_Sign)UIManager.Instance.GetUI("UI_Sign", true);
        sign.InIt(count, callBack);
    }

    private void InternationalizationFit()
    {
        if (SDKTool.Instance.IsTranslate())
        {
            // Only one of the EU and CN layouts is active at a time.
            transform.Find("EU").gameObject.SetActive(true);
            transform.Find("CN").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("EU").gameObject.SetActive(false);
            transform.Find("CN").gameObject.SetActive(true);
        }
    }

    private void OpenReportBtnClick()
    {
        GameCenterManager.Instance.ShowLeaderboardUI();
    }

    /// <summary>
    /// 处理提示信息
    /// </summary>
    private void HandleTipInfo()
    {
        // Child 0 is shown when some car is affordable but is never hidden here, while children
        // 1–4 are always hidden.
        if (HandleTip())
        {
            transform.Find("GetTips").GetChild(0).gameObject.SetActive(true);
        }
        transform.Find("GetTips").GetChild(1).gameObject.SetActive(false);
        transform.Find("GetTips").GetChild(2).gameObject.SetActive(false);
        transform.Find("GetTips").GetChild(3).gameObject.SetActive(false);
        transform.Find("GetTips").GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// 是否可点击
    /// </summary>
    /// <returns></returns>
    private bool HandleTip()
    {
        // Returns true at the first car whose unlock cost is no more than the diamond count. With
        // costs {100, 300} and 150 diamonds, it returns true; an empty list gives false.
        foreach (KeyValuePair<int, int> item in PropertyManager.Instance.GetAllCarUnlockNeedGoldCount())
        {
            if (GameSave.Instance.DiamondCount >= item.Value)
            {
                return true;
            }
        }
        return false;
    }
}
