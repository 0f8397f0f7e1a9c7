namespace StateMachines
{
    /// <summary>
    /// One state of a StateMachine. The machine enters it, ticks it, and asks it for the next state.
    /// </summary>
    interface IState
    {
        IState NextState { get; }
        void EnterState(StateMachine stateMachine);
        void EnterState(IState lastState, StateMachine stateMachine);
        void ExitState();
        void UpdateState(float deltaTime);
    }
}
