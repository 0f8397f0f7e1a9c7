/*
 * Generic state holder: StartStateMachine enters a first state, Update forwards frame time to the
 * current state, and ChangeState moves to the current state's NextState. A transition happens only
 * when the requester is the active state, so requests from states already left return false
 * without effect.
 */
using UnityEngine;
namespace StateMachines
{
    class StateMachine
    {
        private IState mlastState;
        private IState mCurrentState;

        public StateMachine()
        {
        }

        protected void StartStateMachine(IState StartState)//开始状态机
        {
            if (StartState != null)
            {
                mCurrentState = StartState;
                mCurrentState.EnterState(this);
            }
        }

        internal virtual bool ChangeState(IState fromState)
        {
            // A null requester, no current state, or a requester other than the current state all
            // return false.
            if (fromState != null && mCurrentState != null && fromState.Equals(mCurrentState))
            {
                // NextState is read once, since getters such as State_GameRounding's build a new
                // instance on each read.
                IState state = mCurrentState.NextState;
                if (state != null)
                {
                    Debug.Log(fromState.GetType() + " 状态切换至 " + state.GetType());
                    if (mCurrentState != null)
                    {
                        mCurrentState.ExitState();
                    }
                    mlastState = mCurrentState;
                    mCurrentState = state;
                    // The old state has exited before the new one is entered with it as the
                    // previous state.
                    mCurrentState.EnterState(mlastState, this);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        internal virtual void Update(float deltaTime)
        {
            if (mCurrentState != null)
            {
                mCurrentState.UpdateState(deltaTime);
            }
        }
        internal virtual void CloseStateMachin()//关闭状态机
        {
            mlastState = null;
            mCurrentState = null;
        }
    }
}
