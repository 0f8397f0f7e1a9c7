/*
 * Base for game states: entering stores the owning machine, cast to GameStateMachine so subclasses
 * can reach its rule and rebirth fields, then calls InitState. The two-argument overload first
 * records the previous state; a machine of another type makes the cast throw.
 */
using UnityEngine;

namespace StateMachines.Game
{
    abstract class AState : IState
    {
        private AState lastState;
        protected GameStateMachine stateMachine;

        #region 状态机属性
        public abstract IState NextState { get; }
        #endregion

        protected AState() { }
        #region 状态机方法
        public void EnterState(StateMachine stateMachine)
        {
            this.stateMachine = (GameStateMachine)stateMachine;
            InitState();
        }

        public void EnterState(IState lastState, StateMachine stateMachine)
        {
            this.lastState = (AState)lastState;
            EnterState(stateMachine);
        }
        internal abstract void InitState();
        public abstract void ExitState();
        public abstract void UpdateState(float deltaTime);
        #endregion

    }
}
