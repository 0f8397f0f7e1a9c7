/*
 * Shows the end screen and counts one more finished game on entry. GoNext calls ExitState itself,
 * which closes the UI, destroys all enemies and effects and stops item creation, and then closes
 * the game state machine. NextState is null.
 */
using UnityEngine;

namespace StateMachines.Game
{
	class State_GameEnd:AState
	{
		private UI_GameEnd ui;
		public State_GameEnd():base()
		{
			
		}
		
		public override IState NextState
		{
			get { 
				return null;
			}
		}
		
		public override void ExitState ()
		{
			ui.UIGameEndExit ();
			UIManager.Instance.CloseUI("UI_GameEnd");
			EnemyManager.Instance.DestoryAll ();
			EffectManager.Instance.DestoryAll ();
			ItemManager.Instance.IsCanCreat = false;
			
		}
		
		public override void UpdateState (float deltaTime)
		{
			//Do nothing

		}
		
		internal override void InitState ()
		{
			ui = (UI_GameEnd)UIManager.Instance .GetUI ("UI_GameEnd");
			GameSave.Instance.GameCount++;
			ui.Init(GoNext);
		}
		private void GoNext()
		{
			//进入下一个状态机
			ExitState();
			stateMachine.CloseStateMachin ();
		}
		
	}
}
