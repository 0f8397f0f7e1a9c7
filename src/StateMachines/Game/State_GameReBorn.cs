/*
 * Revives the player at the reborn point saved by State_GameResult. It pushes nearby rigidbodies
 * that are not items away from that point, creates the current car there with the saved rotation
 * and clears the combo flag. After a half-second countdown it moves on to State_GameRounding.
 */
using UnityEngine;

namespace StateMachines.Game
{
	class State_GameReBorn : AState
	{
		float countDown;

		IState next;
		public State_GameReBorn() : base()
		{

		}

		public override IState NextState
		{
			get
			{
				return new State_GameRounding();
			}
		}

		public override void ExitState()
		{
		}

		public override void UpdateState(float deltaTime)
		{
			// This only runs while the countdown is positive, so GoNext fires once; e.g. 0.5 with
			// frames of 0.2 s switches on the third frame.
			if (countDown > 0)
			{
				countDown -= deltaTime;
				if (countDown <= 0)
				{
					GoNext();
				}
			}
		}

		internal override void InitState()
		{
			ReBorninit();
		}

		private void GoNext()
		{
			stateMachine.ChangeState(this);
		}

		private void ReBorninit()
		{
			RaycastHit[] hits = Physics.SphereCastAll(stateMachine.rebornPos, 50, Vector3.up);
			foreach (RaycastHit hit in hits)
			{
				if (hit.rigidbody != null && hit.transform.GetComponent<AItem>() == null)
				{
					hit.rigidbody.AddExplosionForce(50, stateMachine.rebornPos, 50, 0, ForceMode.VelocityChange);
				}
			}

			Debug.Log("复活位置" + stateMachine.rebornPos);
			PlayerManager.Instance.Creat(GameSave.Instance.CurrentCarId, stateMachine.rebornPos, stateMachine.rebornAugle,Vector3.zero);
			PlayerInfo.Instance.IsTimes = false;
			countDown = 0.5f;
		}
	}
}
