using UnityEngine;
using UnityEngine.UI;

public class VibrateModule : MonoBehaviour 
{
	[SerializeField]
	private Toggle TargetToggle;								//Toggle of the UI.

	private static string SavePath = "VibratePath" ;			//Path of data.

	public static string savePath {								//Return the path.
		get{ return SavePath; }
	}

	void Start() 
	{
		LoadData ();
	}

	private bool LastValue;

	void Update () 
	{
		//Enable or disable vibration.
		if (TargetToggle.isOn) 
		{
			// Pushed every frame, so the toggle always wins over other writers.
			VibrationManager.SetVibration (true);
		} 
		else 
		{
			VibrationManager.SetVibration (false);
		}



		// LastValue starts false, so a loaded true value is saved again on the first frame.
		if (LastValue != TargetToggle.isOn) 
		{
			SerializationManager.SaveData (TargetToggle.isOn, SavePath);	//Save the data.

			Debug.Log ("Saved data");

			LastValue = TargetToggle.isOn;
		}
	}

	void LoadData() 
	{
		if (SerializationManager.DataExist (SavePath)) 
		{
			TargetToggle.isOn = SerializationManager.LoadData<bool> (SavePath);			//Loas data.
		}	
	}
}
