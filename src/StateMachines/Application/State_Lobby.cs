/*
 * Hosts the lobby. InitState creates a LobbyStateMachine that UpdateState ticks, and when it calls
 * GoNext the application machine switches to a new State_Game through NextState.
 */
using UnityEngine;
using StateMachines.Lobby;
namespace StateMachines.Application
{
	class State_Lobby:AState
	{
		private LobbyStateMachine lobbyStateMachine;
		public State_Lobby ():base()
		{
			
		}
		public override IState NextState
		{
			get {
				return new State_Game();
			}
		}
		public override void ExitState ()
		{
			
		}
		public override void UpdateState (float deltaTime)
		{
			lobbyStateMachine.Update (deltaTime);
		}
		protected override void InitState ()
		{
			lobbyStateMachine = new LobbyStateMachine(GoNext);
		
		}
		private void GoNext()
		{
			//进入下一个状态机
			stateMachine.ChangeState (this);
		}
		
	}
}
