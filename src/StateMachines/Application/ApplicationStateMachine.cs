/*
 * Begins the application flow in State_Welcome as soon as it is constructed.
 */
using UnityEngine;

namespace StateMachines.Application
{
	class ApplicationStateMachine:StateMachine
	{

		public ApplicationStateMachine ()
		{
			base.StartStateMachine (new State_Welcome());			
			
		}
	}
}
