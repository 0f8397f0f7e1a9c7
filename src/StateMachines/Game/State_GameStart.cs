/*
 * Start-screen state: entering opens the UI_GameStart panel, exiting closes it, and updates do
 * nothing. GoNext closes the panel and then shuts the whole machine down rather than switching
 * states.
 */
using UnityEngine;

namespace StateMachines.Game
{
    /// <summary>
    /// 进入游戏
    /// </summary>
    class State_GameStart : AState
    {
        private IState next;
        UI_GameStart ui;
        #region 状态机属性
        public override IState NextState
        {
            get
            {
                return next;
            }
        }
        #endregion
        #region 状态机方法
        public State_GameStart() { }
        public override void ExitState()
        {
            UIManager.Instance.CloseUI("UI_GameStart");
        }
        public override void UpdateState(float deltaTime)
        {

        }
        #endregion

        internal override void InitState()
        {
            ui=(UI_GameStart)UIManager.Instance.GetUI("UI_GameStart");
        }
        void GoNext()
        {
            // Called directly because CloseStateMachin only clears the state references without
            // exiting the current state.
            ExitState();
            stateMachine.CloseStateMachin();
        }
    }
}
