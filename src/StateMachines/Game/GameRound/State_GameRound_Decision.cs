/*
 * Waits for SetDecision. SetDecision stores in next a Consequence state that carries the chosen
 * direction, and it does so before calling ChangeState(this), since NextState returns next.
 */
using UnityEngine;
namespace StateMachines.Game.GameRound
{
	/// <summary>
	/// State game round_ decision.
	/// </summary>
	class State_GameRound_Decision:AState
	{
		IState next;

		public State_GameRound_Decision():base()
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
			
		}
		
		protected override void InitState ()
		{

		}
		private void SetDecision(Vector3 dirction)
		{
			
			next = new State_GameRound_Consequence(dirction);
			stateMachine.ChangeState(this);
		}
	
	}
}
