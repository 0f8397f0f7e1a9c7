/*
 * Main lobby screen. It rebuilds the player's car at the origin, drives it with the screen's
 * AutoContrrol, wires the start, choice and mode buttons and offers the daily check-in. Start
 * closes the lobby machine, and choice moves to State_Choice.
 */
using UnityEngine;
namespace StateMachines.Lobby
{
	class State_Main:AState
	{
		private IState next;
		private UI_GameStart ui;

		public State_Main():base()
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
			ui.Exit();
			UIManager.Instance.CloseUI("UI_GameStart");
		}
		
		public override void UpdateState (float deltaTime)
		{

		}
		
		internal override void InitState ()
		{
			ui = (UI_GameStart)UIManager.Instance.GetUI("UI_GameStart");
			if (PlayerInfo.Instance.CurretPlayer != null)
			{
				// The existing player car is destroyed first, so re-running InitState replaces the
				// car rather than adding another.
				PlayerManager.Instance.Destory(PlayerInfo.Instance.CurretPlayer);
			}
			PlayerManager.Instance.Creat(GameSave.Instance.CurrentCarId,Vector3.zero,Vector3.zero, Vector3.zero);
			PlayerInfo.Instance.CurretPlayer.GetComponent<CarMovement>().controller = ui.GetComponent<AutoContrrol>();

			SoundManager.Instance.IsPlay = true;
			ui.Init(GoNext,GoChoice,OnClickPlayGameModel);

			ShowCheck();
			UIManager.Instance.GetUI("UI_Gold", true);
		}

		private void OnClickPlayGameModel()
		{
			switch(GameSave.Instance.PlayGameModel)
			{
			case PlayGameModel.Normal:
				GameSave.Instance.PlayGameModel = PlayGameModel.Snake;
				break;
			case PlayGameModel.Snake:
				GameSave.Instance.PlayGameModel = PlayGameModel.Normal;
				break;
			}
			PlayerInfo.Instance.CurretPlayer.SetPlayGameModel(GameSave.Instance.PlayGameModel);
			// Re-running InitState rebuilds the car and the UI for the new mode.
			InitState();
		}

		private void GoNext()
		{
			ExitState();

			stateMachine.CloseStateMachin();
		}
		private void GoChoice()
		{
			next = new State_Choice();
			stateMachine.ChangeState(this);
		}

		private void ShowCheck()
		{
			int count = GameSave.Instance.CheckCount + 1;
			// The check-in is offered once at least one whole day has passed since the last
			// reward; e.g. a reward taken yesterday gives Days 1.
			if ((System.DateTime.Today - GameSave.Instance.LastRewardTime).Days > 0)
			{
				ui.ShowCheck(count, AddCheckReward);

			}
		}
		private void AddCheckReward()
		{
			int count = GameSave.Instance.CheckCount + 1;
			// The reward is indexed by CheckCount + 1, the same count ShowCheck passed to the UI.
			GameSave.Instance.DiamondCount += GameDefine.SignConfig[count];
			GameSave.Instance.LastRewardTime = System.DateTime.Today;
		}
	}
}
