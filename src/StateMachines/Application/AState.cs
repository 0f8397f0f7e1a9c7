/*
 * Base for application-level states. EnterState stores the machine cast to
 * ApplicationStateMachine, a cast that throws for any other machine, and then runs InitState. The
 * two-argument overload records the previous state first.
 */
namespace StateMachines.Application
{
	/// <summary>
	/// State.
	/// </summary>
	abstract class AState:IState
	{
		protected ApplicationStateMachine stateMachine;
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
			this.stateMachine = (ApplicationStateMachine)stateMachine;
			this.InitState();
		}
		
		public void EnterState(IState lastState, StateMachine stateMachine)
		{
			this.lastState = (AState)lastState;
			this.EnterState(stateMachine);
		}
	}
}
