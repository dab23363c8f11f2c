using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Unlocked map.
/// </summary>
public class UnlockedMap : MonoBehaviour {

	private WaveSystem WS;
	[SerializeField]
	private MapsInfo[] MapSprites;

	[Space(10)]
	[SerializeField]
	private Image MapImage;

	[SerializeField]
	private Text TextMapName;

	/// <summary>
	/// Describes the text UI component for show map description.
	/// </summary>
	[Space(5)]
	[SerializeField]
	private Text TextDescription;

	[SerializeField]
	[TextArea(1,5)]
	private string Description;

	[SerializeField]
	private float PanelShowDuration = 1.5f; 

	[Space(10)]
	[SerializeField]
	private DynamicPanel DPanel;

	/// <summary>
	/// If true, the unlock data is deleted on start.
	/// </summary>
	[Space(10)]
	[SerializeField]
	private bool DeleteData;

	Pause PS;
	int currentIndex;
	bool state;
	bool[] unlocked;

	string SaveUPath = "UnlockPath";

	/// <summary>
	/// Gets the description.
	/// </summary>
	/// <value>The description.</value>
	public string description
	{
		get{ return Description; }
	}

	/// <summary>
	/// Gets the duration.
	/// </summary>
	/// <value>The duration.</value>
	public float showDuration
	{
		get{ return PanelShowDuration; }
	}

	void Start () 
	{
		WS = WaveSystem.WaveS;
		PS = Pause.PauseM;

		// Holds three maps. Index 0 is never unlocked here, so map 0 is treated as always open.
		unlocked = new bool[3];

		if (!DeleteData)
		{
			LoadData();
		}
		else
		{
			DestroyData();
			DeleteData = false;
		}

		AddStar.StarTaked += TakeStarEvent;
	}

	void DestroyData()
	{
		if (SerializationManager.DataExist(SaveUPath))
		{
			SerializationManager.DestroyData(SaveUPath);
		}
	}

	void LoadData()
	{
		if (SerializationManager.DataExist(SaveUPath))
		{
			// A saved array replaces this one, and its length must still cover indices 1 and 2.
			unlocked = SerializationManager.LoadData(unlocked, SaveUPath) as bool[];
		}
	}

	void Update ()
	{
		if (state)
		{
			DPanel.OpenPanel();
		}
		else
		{
			DPanel.ClosePanel();
		}
	}

	/// <summary>
	/// Runs on every star pickup. A map unlocks once its required stars are reached, and the flag
	/// is saved right away so the popup doesn't show again.
	/// </summary>
	void TakeStarEvent(object sender, System.EventArgs arg)
	{
		for (int i = 0; i < 3; i++)
		{
			if (i != 0 && WS.StarCount >= MapsData.GetStarsRequire(i) && !unlocked[i])
			{
				SetUnlockMap(i);
				unlocked[i] = true;
				SerializationManager.SaveData(unlocked, SaveUPath);
			}
		}
	}

	/// <summary>
	/// Sets specific map as unlocked with animation.
	/// </summary>
	/// <param name="index"></param>
	public void SetUnlockMap(int index)
	{
		Debug.Log(string.Format("Unlocked map {0}", index));
		currentIndex = index; 
		MapImage.sprite = MapSprites[index].spriteMap;
		TextMapName.text = MapSprites[index].mapName;
		// This is the same description text for every map.
		TextDescription.text = description; 
		StartCoroutine(ShowPanel());
	}

	/// <summary>
	/// Keeps the panel open for PanelShowDuration seconds. A second unlock during that time starts
	/// another coroutine, and the first one to finish closes the panel.
	/// </summary>
	IEnumerator ShowPanel()
	{
		state = true;
		yield return new WaitForSeconds(PanelShowDuration);
		state = false;
	}

	/// <summary>
	/// Unsubscribes from the static event so a destroyed object is not called back.
	/// </summary>
	void OnDestroy()
	{
		AddStar.StarTaked -= TakeStarEvent;
	}

	/// <summary>
	/// Represents data with name and sprite for map.
	/// </summary>
	[System.Serializable]
	public class MapsInfo
	{
		[SerializeField]
		private Sprite SpriteMap;
		[SerializeField]
		private string MapName;

		/// <summary>
		/// Gets the sprite map.
		/// </summary>
		/// <value>The sprite map.</value>
		public Sprite spriteMap
		{
			get{ return SpriteMap; }
		}

		/// <summary>
		/// Gets the name of the map.
		/// </summary>
		/// <value>The name of the map.</value>
		public string mapName
		{
			get{ return MapName; }
		}
	}
}
