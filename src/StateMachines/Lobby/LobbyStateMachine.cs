/*
 * Lobby state machine: the constructor starts in State_Main unless GameInfo.mainState is set, in
 * which case it opens straight on State_Choice. Closing clears the states, then invokes the
 * completion callback and drops it, so a second close calls nothing.
 */
using UnityEngine;
using StateMachines.Lobby;

/// <summary>
/// 状态控制器
/// </summary>
namespace StateMachines.Lobby
{
    class LobbyStateMachine : StateMachine
    {
        /// <summary>
        /// 状态机运行完成后会调用这个函数
        /// </summary>
        GameEvent onStateOver;
        #region 公共方法
        /// <summary>
        /// 构建状态机
        /// </summary>
        public LobbyStateMachine(GameEvent onStateOverCall)
        {
            onStateOver = onStateOverCall;
            if (!GameInfo.mainState)
            {
                StartStateMachine(new State_Main());
            }
            else
            {
                StartStateMachine(new State_Choice());
            }
        }
        //删除状态机
        internal override void CloseStateMachin()
        {
            base.CloseStateMachin();
            if (onStateOver != null)
            {
                onStateOver();
                onStateOver = null;
            }
        }
        #endregion

    }
}
