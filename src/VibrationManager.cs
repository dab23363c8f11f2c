using UnityEngine;

/// <summary>
/// Holds the vibration flag globally; VibrateModule sets it from the toggle each frame.
/// </summary>
public class VibrationManager  
{
	public static bool isVibrationEnabled {get;set;}				//To know if the vibration are enables.

	public static void SetVibration(bool state) 					//Enable or disable.
	{
		isVibrationEnabled = state;
	}
}
