/*
 * Active play state: InitState fetches the rounding UI, wires the player's cooldown and skill
 * callbacks to it, subscribes score display and enemy creation to GameSave's score event, picks
 * the input controller, and makes player death advance the machine. Each update feeds elapsed time
 * to TaskManager and adds time-based score about once per second. ExitState undoes the UI and both
 * subscriptions; the next state is always a new State_GameResult.
 */
using UnityEngine;

namespace StateMachines.Game
{
    class State_GameRounding : AState
    {
        /// <summary>
        /// 游戏界面UI
        /// </summary>
        UI_GameRounding ui;
        float dt = 0;
        #region 状态机属性
        public override IState NextState
        {
            get
            {
                return new State_GameResult();
            }
        }
        #endregion
        #region 状态机方法
        public State_GameRounding() { }
        /// <summary>
        /// 退出时执行
        /// </summary>
        public override void ExitState()
        {
            ui.UIRoundingExit();
            UIManager.Instance.CloseUI("UI_Rounding");
            // Removes the same two handlers InitState added, so later score changes no longer
            // reach this round's UI or rule.
            GameSave.Instance.CurrentScoreShow -= ui.ShowScore;
            GameSave.Instance.CurrentScoreShow -= stateMachine.rule.CreatEnemy;
        }
        /// <summary>
        /// 运行时每一帧都会调用
        /// </summary>
        /// <param name="deltaTime">自上一帧的时间</param>
        public override void UpdateState(float deltaTime)
        {
            dt += deltaTime;
            // Score is added once dt passes one second; dt then restarts at zero, dropping any
            // excess over the second.
            if (dt > 1)
            {
                dt = 0;
                stateMachine.rule.AddScoreForTime();
            }
            TaskManager.Instance.OnActiveTime(deltaTime);
            AndroidSDK.Instance.Update_BannerIsShow();
        }

        internal override void InitState()
        {
            ui = (UI_GameRounding)UIManager.Instance.GetUI("UI_Rounding");
            PlayerInfo.Instance.CurretPlayer.CDCallBacll = ui.UpdateExCD;
            ui.exEvent = PlayerInfo.Instance.CurretPlayer.OnExClick;
            ui.Init();
            GameSave.Instance.CurrentScoreShow += ui.ShowScore;
            GameSave.Instance.CurrentScoreShow += stateMachine.rule.CreatEnemy;
            ContrrolInit();
            // Death calls GoNext, which hands this state to ChangeState; the machine only switches
            // while this is still its current state.
            PlayerInfo.Instance.CurretPlayer.OnDeath = GoNext;
            PlayerInfo.Instance.CurretPlayer.Init();
            ItemManager.Instance.IsCanCreat = true;
            AndroidSDK.Instance.CAll_ShowBannerAd();
        }
        #endregion
        /// <summary>
        /// 初始化当前游戏模式
        /// </summary>
        private void PlayModelInit()
        {
            switch (GameSave.Instance.PlayGameModel)
            {
                case PlayGameModel.Normal:
                    break;
                case PlayGameModel.Snake:
                    break;
            }
        }
        /// <summary>
        /// 初始化当前游戏操作方法
        /// </summary>
        private void ContrrolInit()
        {
            switch (GameSave.Instance.GameModel)
            {
                case GameModel.ScreenClick:
                    // The controller component comes from the UI object; any other GameModel
                    // leaves the player's controller as it was.
                    PlayerInfo.Instance.CurretPlayer.GetComponent<CarMovement>().controller = ui.GetComponent<ScreenClick>();
                    break;
                case GameModel.ScreenJoystick:
                    PlayerInfo.Instance.CurretPlayer.GetComponent<CarMovement>().controller = ui.GetComponent<Joystick>();
                    break;
            }

        }
        private void GoNext()
        {
            stateMachine.ChangeState(this);
        }
    }
}
