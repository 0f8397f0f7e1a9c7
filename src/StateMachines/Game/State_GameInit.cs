/*
 * Shows the UI_GameInit screen on entry and closes it on exit; GoNext switches the machine to a
 * new State_GameStart, the successor that NextState returns.
 */
using UnityEngine;

namespace StateMachines.Game
{
	class State_GameInit:AState
	{
		private Ui_GameInit ui;
		public State_GameInit():base()
		{
			
		}
		
		public override IState NextState
		{
			get { 
				return new State_GameStart();
			}
		}
		
		public override void ExitState ()
		{
			UIManager.Instance.CloseUI("UI_GameInit");
			
		}
		
		public override void UpdateState (float deltaTime)
		{
			
			//Do nothing
		}
		
		internal override void InitState ()
		{
			ui = (Ui_GameInit)UIManager.Instance.GetUI("UI_GameInit");
			ui.Init ();
		}
		private void GoNext()
		{
			//进入下一个状态机
			stateMachine.ChangeState(this);
		}
		
	}
}
