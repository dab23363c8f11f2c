using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// First-run language prompt: the panels show until the accept button saves the key.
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

	private static bool IsLanguageSaved;								//If the language was accepted before.

	private static string SaveDataFirst = "FirstEnter";			

	public static bool isLanguageSaved 
	{
		get { return IsLanguageSaved; }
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
			// Panels are active only while the key is missing from saved data.
			GO.SetActive (!IsLanguageSaved);
		}
	}
		
	void LoadData() 
	{
		IsLanguageSaved = SerializationManager.DataExist (SaveDataFirst);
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
