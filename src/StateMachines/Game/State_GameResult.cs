/*
 * Waits half a second after a round ends, then either ends the game or offers one revival. Revival
 * is skipped when the player has already revived this game or INTERSTITIAL is "0". Otherwise the
 * answer from the reborn UI picks State_GameReBorn or State_GameEnd.
 */
using UnityEngine;
namespace StateMachines.Game
{
	/// <summary>
	/// State game result.
	/// </summary>
	class State_GameResult:AState
	{
		private IState next;
		private float delaytime;
	
		public State_GameResult():base()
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
			// ui is set only when the reborn screen was shown, so there is nothing to close
			// otherwise.
			if (ui!=null)
			{
				ui.UIRebornExit();
				UIManager.Instance.CloseUI("UI_Reborn");
			}
		}
		
		public override void UpdateState (float deltaTime)
		{

			if(delaytime>0)
			{
				delaytime-=deltaTime;	
				if(delaytime<=0)
				{
					DelaySwicthState();
				}
			}

		}
		UI_GameReborn ui;
		
		
		internal override void InitState ()
		{
			delaytime = 0.5f;
			AndroidSDK.Instance.CAll_DestroyBannerAd();
		}
		private void DelaySwicthState()
		{
			if (stateMachine.reborned || AndroidSDK.INTERSTITIAL.Equals("0"))
			{
				next = new State_GameEnd();
				stateMachine.ChangeState(this);
			}
			else
			{
				ui = (UI_GameReborn)UIManager.Instance.GetUI("UI_Reborn");
				ui.Init(GoNext);
			}
		}
		
		private void GoNext(bool goon)
		{
			if(goon)
			{
				stateMachine.reborned = true;
				float r = 180; //半径
				float angle = UnityEngine.Random.Range(0,180);//角度
				float px = r * Mathf.Cos(angle * Mathf.Deg2Rad);
				float pz = r * Mathf.Sin(angle * Mathf.Deg2Rad);
				// The point lies 180 units from the world origin at an integer angle from 0 to 179
				// degrees, so z is never negative; the player keeps its current facing.
				stateMachine.rebornPos = new Vector3(px, 0,pz);
				stateMachine.rebornAugle = PlayerInfo.Instance.CurretPlayer.transform.eulerAngles;
				next = new State_GameReBorn();

			}else
			{
				next = new State_GameEnd();
			}
			stateMachine.ChangeState(this);
		}
	}
}
