using System;
namespace System
{
	/// <summary>
	/// Declared in System, so handlers need no extra using directive.
	/// </summary>
	public class PauseArg : EventArgs	//Argumets
	{

		private bool PauseState;		//Bool that indicate if the game are pause.
		
		public PauseArg(bool PauseState)	//Get the pause state.
		{
			this.PauseState = PauseState;
		}

		public bool pauseState {		//To get the pause state.
			get{ return PauseState;}
		} 
	}
}
