namespace StateMachines.Game.GameRound
{
	/// <summary>
	/// Game round state machine.
	/// </summary>
	class GameRoundStateMachine : StateMachine
	{
		private GameEvent onGameOver;
		/// <summary>
		/// Initializes a new instance of the <see cref="GameRoundStateMachine"/> class.
		/// </summary>
		/// <param name="onGameOverCall">On game over call.</param>
		public GameRoundStateMachine(GameEvent onGameOverCall)
		{
			this.onGameOver = onGameOverCall;
		}

		/// <summary>
		/// Games the over.
		/// </summary>
		internal void GameOver()
		{
			// Runs at most once. The machine is closed first, then the callback runs and is
			// cleared.
			if (onGameOver != null)
			{
				this.CloseStateMachin();
				onGameOver();
				onGameOver = null;

			}
		}
	}
}
