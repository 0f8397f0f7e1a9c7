/*
 * Game-phase state machine: constructing it creates a GameRule and at once enters
 * State_GameRounding, so that state's InitState runs inside this constructor. Closing clears the
 * states, then invokes the completion callback and drops it, so a second close calls nothing.
 */
using UnityEngine;
using StateMachines.Game;

/// <summary>
/// 状态控制器
/// </summary>
namespace StateMachines.Game
{
    class GameStateMachine : StateMachine
    {
        /// <summary>
        /// 状态机运行完成后会调用这个函数
        /// </summary>
        GameEvent onStateOver;
        internal GameRule rule;
        /// <summary>
        /// 是否复活过
        /// </summary>
        internal bool reborned = false;
        internal Vector3 rebornPos = Vector3.zero;
        internal Vector3 rebornAugle = Vector3.zero;
        #region 公共方法
        /// <summary>
        /// 构建状态机
        /// </summary>
        /// <param name="StateOverCall">状态机结束时调用该函数</param>
        public GameStateMachine(GameEvent StateOverCall)
        {
            onStateOver = StateOverCall;
            // Must be assigned before the first state starts, because its InitState subscribes
            // rule.CreatEnemy.
            rule = new GameRule();
            StartStateMachine(new State_GameRounding());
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
