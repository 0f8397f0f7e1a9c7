/*
 * Holds the direction chosen in the decision state and waits for OnDone. OnDone(true) switches to
 * a fresh State_GameRound_Decision, which starts another cycle of deciding and resolving.
 * OnDone(false) ends the round through GameOver.
 */
using UnityEngine;
namespace StateMachines.Game.GameRound
{
	/// <summary>
	/// State game round_ consequence.
	/// </summary>
	class State_GameRound_Consequence:AState
	{
		Vector3 dirction;
		float timeCount;
		
		public State_GameRound_Consequence(Vector3 dirction):base()
		{
			this.dirction = dirction;
		}
		
		public override IState NextState
		{
			get { return new State_GameRound_Decision(); }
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
		private void ShowSpeedUp()
		{
		}
		private void OnSpeedUp()
		{
		}
		private void AllBallRecycled()
		{
			
		}
		private void OnDone(bool goOn)
		{
			
			if(goOn)
			{
				
				stateMachine.ChangeState(this);
			}else 
			{
				stateMachine.GameOver();
			}
		}
	}
}
