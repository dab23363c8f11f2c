using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Publishes an offset between the CanvasScaler reference and the screen for other scripts.
/// </summary>
[RequireComponent(typeof(CanvasScaler))]
public class ScreenUIScaler : MonoBehaviour 
{
	//*************** This script makes variable the UI to the height and width of your device **************

	public static ScreenUIScaler SUIScaler;

	//******** Parameters to update the UI
	public bool UseScreenResolution;		//If use the screen resolution or the reference resolution (CanvasScaler).

	[Space(10)]
	public bool UseDifference;
	public bool UpdateResolution;			//Change resolution.

	public enum UpdateTypes {UpdateBoth,UpdateX,UpdateY}

	[Space(5)]
	public UpdateTypes UpdateType;

	private CanvasScaler CScaler;
	//********



	public Vector2 CurrentResolution = new Vector2(480,854);
	[Range(0,1)]
	public float CoefficientX = 0.5f;				//This is the coefficient to pass from the value x to y.
	[Range(0,1)]
	public float CoefficientY = 0.5f;

	public Vector2 CurrentDifferenceResolution = new Vector2();	//Difference for both axis.



	void Awake() 
	{
		SUIScaler = this;
	}

	void Start() 
	{
		CScaler = GetComponent<CanvasScaler> ();

		//This is a default difference,to use in the other scripts.
		//Default values.
		CurrentDifferenceResolution = new Vector2 ((CScaler.referenceResolution.x - (Screen.width )) * CoefficientX, (CScaler.referenceResolution.y - (Screen.height ))* CoefficientY);
	}

	void Update() 
	{
		//If use the screen resolution
		if (UseScreenResolution) 
		{
			//Update this parameters with the screen.
			CurrentResolution = new Vector2 (Screen.width, Screen.height);
		}
		#region DIFERENCE
		//If use the difference.
		if (UseDifference) 
		{
			//If update both axies.
			if (UpdateType == UpdateTypes.UpdateBoth) 
			{
				//Update the CurrentDifferenceResolution.
				CurrentDifferenceResolution = new Vector2 ((CScaler.referenceResolution.x - Screen.width) * CoefficientX, (CScaler.referenceResolution.y - Screen.height) * CoefficientY);
			} 
			//X axis.
			else if (UpdateType == UpdateTypes.UpdateX) 
			{
				//Update the CurrentDifferenceResolution.
				CurrentDifferenceResolution = new Vector2 ((CScaler.referenceResolution.x - Screen.width) * CoefficientX, 0);
			} 
			//Y axis.
			else 
			{
				//Update the CurrentDifferenceResolution.
				CurrentDifferenceResolution = new Vector2 (0, (CScaler.referenceResolution.y - Screen.height) * CoefficientY);
			}
		} 
		else 
		{
			//Defaul values.
			CurrentDifferenceResolution = new Vector2 (0, 0);
		}
		#endregion
		//If update resolution change the Canvas scaler reference.
		if (UpdateResolution) 
		{
			// Once the reference equals the screen, later difference values on the updated axes
			// come out 0.
			CScaler.referenceResolution = new Vector2(Screen.width,Screen.height); //The resolution is based on the player view.
		}
	}
}
