/*
 * Runs a word-collecting daily mission. Awake picks at random one saved mission of type
 * IndexMissionType, passes its word to WMission and saves the state. Letters are then spawned one
 * at a time at random InstancePoints, each only after the previous LetterObject is gone.
 * OnPreCreateLetter is raised before each spawn so listeners can swap the points. Update compares
 * the value DailyMissionsListener reports for index 2 with the word length and, the first time it
 * is reached, completes the mission through DailyMissionManager and CompleteMAction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class WordCreator : MonoBehaviour {

	[SerializeField]
	private int IndexMissionType = 2;

	[SerializeField]
	private WordMission WMission;
	[SerializeField]
	private DailyMissionsListener DailyListener;

	public string Word;

	private string currentWord;

	[Space(10)]
	public Transform[] InstancePoints;
	public GameObject InstanceEffect;

	private int currentLength;
	private LetterObject CurrentLetter;

	private LettersSpritesManager LSM;

	/// <summary>
	/// Filled in Awake; Start and Update do nothing while it is empty.
	/// </summary>
	public DailyMissionManager.DMission[] ExistMission;
	private DailyMissionManager.DMission InUseMission;
	/// <summary>
	/// Keeps completion from firing again on later frames.
	/// </summary>
	private bool SetComplete;


	/// <summary>
	/// Positions in Word whose letter has already been spawned.
	/// </summary>
	private List<int> IndexLUsed = new List<int> ();

	private int MissionIndex, RIndex;
	public static int IndexWordMission {get; set;}

	private CompleteMAction CMA;

	[System.Serializable]
	public class WordData {
		public string SavedWord = string.Empty;
		public int[] SavedIndexUsed = new int[0];
		public int SaveRandomIndex;
		public string SavedCurrentWord = string.Empty;
		public int SavedCurrentLength;

		public WordData (string savedWord, int[] savedIndexUsed, int saveRandomIndex, string savedCurrentWord, int savedCurrentLength) {
			SavedWord = savedWord;
			SavedIndexUsed = savedIndexUsed;
			SaveRandomIndex = saveRandomIndex;
			SavedCurrentWord = savedCurrentWord;
			SavedCurrentLength = savedCurrentLength;
		}
	}

	private static string SaveInfoPath = "WordCData";
	public static string saveInfoPath {
		get { return SaveInfoPath; }
	}

	public static event UnityAction OnPreCreateLetter;

	/// <summary>
	/// Random.Range with ints excludes the maximum, so RIndex is from 0 to Length - 1; the local
	/// shadows the field and is copied into it further down.
	/// </summary>
	void Awake () {
		ExistMission = DailyMissionManager.GetMission (IndexMissionType);
		if (ExistMission.Length > 0) {
			int RIndex = Random.Range (0, ExistMission.Length);
			Word = ExistMission [RIndex].word;
			currentWord = ExistMission [RIndex].word;
			InUseMission = ExistMission [RIndex];
			// The listener indexes the whole saved set, so the index is looked up there.
			bool found = false;
			IndexWordMission = DailyMissionManager.GetMissionIndex (InUseMission, ref found);
			MissionIndex = RIndex;
			this.RIndex = RIndex;
			WMission.SetWord (Word);

			// Saved before any letter exists, so the used-index list is empty and the length is 0.
			SaveData ();
		}
	}

	/// <summary>
	/// Guarda la informacion de la mision al momento de la creación de la misma.
	/// </summary>
	void SaveData () {
		SerializationManager.SaveData (new WordData (Word, IndexLUsed.ToArray (), RIndex, currentWord, currentLength), saveInfoPath);
	}

	/// <summary>
	/// Carga la informacion de la mision que se guardó previamente en la misma durante su creación.
	/// </summary>
	void LoadData () {
		WordData data = SerializationManager.LoadData<WordData> (saveInfoPath);

		Word = data.SavedWord;
		currentWord = data.SavedWord;
		// SaveRandomIndex indexes ExistMission, so this needs ExistMission loaded with the same
		// order it had when saved.
		InUseMission = ExistMission [data.SaveRandomIndex];
		IndexWordMission = data.SaveRandomIndex;
		MissionIndex = data.SaveRandomIndex;
		RIndex = data.SaveRandomIndex;
		WMission.SetWord (data.SavedWord);

		currentLength = data.SavedCurrentLength;

		// The list is grown to the saved length and then filled in, so both loops cover the same
		// count.
		for (int i = 0; i < data.SavedIndexUsed.Length; i++) {
			IndexLUsed.Add (0);
		}
		for (int i = 0; i < IndexLUsed.Count; i++) {
			IndexLUsed [i] = data.SavedIndexUsed [i];
		}
	}

	void Start () {

		LSM = LettersSpritesManager.LSManager;
		CMA = CompleteMAction.CMAction;
		if (ExistMission.Length > 0) {
			CallPreCreateEvent ();

			CreateLetter ();

		}

	}

	void CallPreCreateEvent () {
		// Copying the delegate first means an unsubscription between the check and the call cannot
		// leave it null.
		UnityAction preCreate = OnPreCreateLetter;
		if (preCreate != null) {
			preCreate ();
		}
	}

	void Update () {
		if (ExistMission.Length > 0) {
			// A destroyed letter compares as null, so the next letter spawns only after the
			// current one is gone; a three-letter word spawns three letters in all.
			if (currentLength < Word.Length && !CurrentLetter) {
				CallPreCreateEvent ();
				CreateLetter ();
			}
			if (DailyListener.GetMissionInfo (2) >= Word.Length) {
				bool exist = false;
				if (!SetComplete) {
					int MI = DailyMissionManager.GetMissionIndex (InUseMission, ref exist);
					DailyMissionManager.CompleteMission (MI);
					CMA.CompleteMission (DailyListener.MissionSprites[InUseMission.IconMission], InUseMission);

					SetComplete = true;
				}
			}
		}
	}

	void CreateLetter () {

		// The spawn point is chosen at random each time; InstancePoints may have been replaced by
		// a pre-create listener just before.
		int RandomIndex = Random.Range (0, InstancePoints.Length);

		if (InstanceEffect != null) {
			Instantiate (InstanceEffect, InstancePoints [RandomIndex].position, Quaternion.identity);
		}

		int RIndex = Random.Range (0, Word.Length); 

		/// Verifica si esta siendo usado
		while (System.Array.IndexOf (IndexLUsed.ToArray (), RIndex) != -1) {
			RIndex = Random.Range (0, Word.Length);
		}

		// Replace blanks every occurrence of that character, so picking an O from "BOOK" turns it
		// into "B  K".
		currentWord = currentWord.Replace (Word [RIndex], ' ');

		// If no prefab exists for the letter, no object is spawned, so Update moves on to the next
		// letter on the following frame.
		LetterObject prefab = LSM.GetPrefab (LSM.GetIndexLetter (Word [RIndex]));

		if (prefab != null) {
			LetterObject letter = Instantiate (prefab, InstancePoints [RandomIndex].position, Quaternion.identity) as LetterObject;
			letter.letter = Word [RIndex];
			CurrentLetter = letter;
		}

		// The position counts as used even when no prefab was found.
		IndexLUsed.Add (RIndex);
		currentLength++;

	}

	void OnDestroy () {
	}

}
