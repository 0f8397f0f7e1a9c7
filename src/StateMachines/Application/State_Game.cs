/*
 * Runs one play session. InitState zeroes the score, starts the current player and creates a
 * nested GameStateMachine, which UpdateState ticks each frame. When that machine reports it has
 * finished, ChangeState(this) moves on to a new State_Lobby.
 */
using UnityEngine;

namespace StateMachines.Application
{
	class State_Game:AState
	{
		private StateMachines.Game.GameStateMachine gameStateMachine;
		public State_Game ():base()
		{
			
		}
		public override IState NextState
		{
			get {
				return new State_Lobby();
			}
		}
		public override void ExitState ()
		{
			
		}
		public override void UpdateState (float deltaTime)
		{
			gameStateMachine.Update (deltaTime);
		}
		protected override void InitState ()
		{
			gameStateMachine = new StateMachines.Game.GameStateMachine(OnGameFinish);
			GameSave.Instance.CurrentScore = 0;
			PlayerInfo.Instance.CurretPlayer.StartGame();
		}
		private void ZYDataCallBack()
		{
		}
		private void OnGameFinish()
		{
			stateMachine.ChangeState (this);
		}

		
		
	}
}
