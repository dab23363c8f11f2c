using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// First-run language prompt: the panels stay off until the accept button saves the key.
/// </summary>
public class AskLanguage : MonoBehaviour 
{
	private static AskLanguage ALanguage;								//Save the reference of this script.

	public static AskLanguage aLanguage 
	{
		get { return ALanguage; }
	}

	[SerializeField]
	private Button ButtonAccept;										//Aceppt button reference.

	[Space(10)]
	[SerializeField]
	private GameObject[] Panels;										//Deactivae panels of this UI.
		
	public Button buttonAccept 
	{
		get { return ButtonAccept; }
	}

	public GameObject[] panels 
	{
		get { return Panels; }
	}

	private static bool IsFirstTime;									//If is first time?

	private static string SaveDataFirst = "FirstEnter";			

	public static bool isFirstTime 
	{
		get { return IsFirstTime; }
	}

	public static string saveDataFirst 
	{
		get { return SaveDataFirst; }
	}

	void Awake() 
	{
		ALanguage = this;
	}

	void Start() 
	{
		ButtonAccept.onClick.AddListener (AcceptLanguage);

		LoadData ();
		SetPanels ();
	}
		
	void SetPanels() 
	{
		foreach (GameObject GO in Panels) 
		{
			// Panels are active only when the key exists in saved data.
			GO.SetActive (!IsFirstTime);
		}
	}
		
	void LoadData() 
	{
		IsFirstTime = SerializationManager.DataExist (SaveDataFirst);
	}

	void AcceptLanguage() 
	{
		bool Value = true;

		// Only the key's presence matters; the stored value is never read here.
		SerializationManager.SaveData (Value, SaveDataFirst);

		LoadData ();
		SetPanels ();
	}
}
