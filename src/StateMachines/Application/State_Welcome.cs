/*
 * Shows the startup screen while assets load. LoadAssets reports progress to the UI slider and
 * calls GoNext when done, which switches to State_Lobby. Leaving closes UI_GameInit and shows the
 * welcome ads.
 */
using UnityEngine;

namespace StateMachines.Application
{
	class State_Welcome:AState
	{
		private Ui_GameInit ui;
		public State_Welcome ():base()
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
			UIManager.Instance.CloseUI("UI_GameInit");
			SDKTool.ShowWelcomeAds();
		}
		public override void UpdateState (float deltaTime)
		{
			//do nothing
		}
		protected override void InitState ()
		{	
			
			ui = (Ui_GameInit)UIManager.Instance.GetUI("UI_GameInit");
			Debug.Log(AssetsManager.Instance);
			ui.Init();
			AssetsManager.Instance.LoadAssets(ui.ChangeSlider,GoNext);
		}
		private void GoNext()
		{
			//进入下一个状态机
			stateMachine.ChangeState (this);
		}
		

		
	}
}
