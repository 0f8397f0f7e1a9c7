/*
 * Base for round states. EnterState stores the machine cast to GameRoundStateMachine, a cast that
 * throws for any other type, and then runs InitState. The overload that takes a previous state
 * records it first.
 */
namespace StateMachines.Game.GameRound
{
	/// <summary>
	/// State.
	/// </summary>
	abstract class AState:IState
	{
		protected GameRoundStateMachine stateMachine;
		protected AState lastState;
		
		public abstract IState NextState{get;}
		
		protected abstract void InitState();
		public abstract void ExitState();
		public abstract void UpdateState(float deltaTime);

		
		protected AState()
		{
		}
		
		public void EnterState(StateMachine stateMachine)
		{
			this.stateMachine = (GameRoundStateMachine)stateMachine;
			this.InitState();
		}
		
		public void EnterState(IState lastState, StateMachine stateMachine)
		{
			this.lastState = (AState)lastState;
			this.EnterState(stateMachine);
		}
	}
}
