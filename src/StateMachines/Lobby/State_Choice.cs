/*
 * Shows the car choice screen. Its callback GoNext returns to a new State_Main, and leaving closes
 * UI_ChoiceCar before calling the UI's Exit.
 */
using UnityEngine;
namespace StateMachines.Lobby
{
	class State_Choice:AState
	{
		UI_ChoiceCar ui;
		public State_Choice():base()
		{
			
		}
		
		public override IState NextState
		{
			get { return new State_Main(); }
		}
		
		public override void ExitState ()
		{
			UIManager.Instance.CloseUI("UI_ChoiceCar");
			ui.Exit();
		}
		
		public override void UpdateState (float deltaTime)
		{
			//Do nothing
		}

		internal override void InitState ()
		{
			ui = (UI_ChoiceCar)UIManager.Instance.GetUI("UI_ChoiceCar");
			ui.Init(GoNext);

		}
		private void GoNext()
		{
			//进入下一个状态机
			stateMachine.ChangeState (this);
		}
		
	}
}
