/*
 * Round state whose init, update and exit do nothing. RoundEnd hands control to the machine's
 * GameOver, which closes the round machine and fires its game-over callback once.
 */
using UnityEngine;
namespace StateMachines.Game.GameRound
{
	/// <summary>
	/// State game round.
	/// </summary>
	class State_GameRound:AState
	{
		private IState next;

		public State_GameRound():base()
		{
		}
		
		public override IState NextState
		{
			get { 
				return next;
			}
		}
		
		public override void ExitState ()
		{
			
		}
		
		public override void UpdateState (float deltaTime)
		{
			//Do nothing
		}
		
		protected override void InitState ()
		{
			
		}
		private void RoundEnd()
		{
			stateMachine.GameOver();
		}
	}
}
