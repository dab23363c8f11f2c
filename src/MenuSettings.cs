/*
 * Ties the music and effects sliders to two sets of AudioSources and raises OnFxVolumeChange
 * whenever the effects volume changes. Both slider values are stored under one key, loaded in
 * Start, and saved by the save button and at quit.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MenuSettings : MonoBehaviour
{
	const string savePath = "SettingsCData";

	public Slider MusicScroll;
	public Slider FXScroll;

	public static event EventHandler<AudioArg> OnFxVolumeChange;

	[Space(10)]
	[Tooltip("This button is optional")] 
	public Button LoadButton;
	public Button ButtonSave;

	[Space(10)]
	public AudioSource[] MusicSources;
	public AudioSource[] FXSources;

	// Use this for initialization
	void Start ()
	{
		// Runs before the slider listeners are added, which is why LoadConfiguration applies the
		// volumes itself instead of relying on the sliders' change events.
		LoadConfiguration ();

		if(LoadButton)
		{
			LoadButton.onClick.AddListener (LoadConfiguration);
		}
		ButtonSave.onClick.AddListener (SaveConfiguration);

		MusicScroll.onValueChanged.AddListener (delegate {
			SetMusicValues(MusicScroll.value);
		});
		FXScroll.onValueChanged.AddListener (delegate {
			SetFXValues(FXScroll.value);
		});
	}


	void CallEvent (float volume)
	{
		// Copying to a local keeps the handler from turning null between the check and the call if
		// a subscriber leaves.
		EventHandler<AudioArg> handler = OnFxVolumeChange;
		if(handler != null)
		{
			handler (this, new AudioArg(volume));
		}
	}

	void SetMusicValues(float value)
	{
		for (int i = 0; i < MusicSources.Length; i++)
		{
			MusicSources [i].volume = value;
		}
	}
	void SetFXValues(float value)
	{
		for (int i = 0; i < FXSources.Length; i++)
		{
			FXSources [i].volume = value;
		}
		CallEvent (value);
	}

	void LoadConfiguration()
	{
		if(SerializationManager.DataExist (savePath))
		{
			SettingsConf newData = new SettingsConf();
			// Passes the empty instance with the key and casts the loaded result back to
			// SettingsConf.
			newData = (SettingsConf)SerializationManager.LoadData (newData, savePath);

			MusicScroll.value = newData.MusicValue;
			FXScroll.value = newData.FXValue;

			SetMusicValues (MusicScroll.value);
			SetFXValues (FXScroll.value);
		}
	}
	void SaveConfiguration()
	{
		SettingsConf newData = new SettingsConf(MusicScroll.value, FXScroll.value);
		SerializationManager.SaveData(newData, savePath);
	}


	void OnApplicationQuit(){
		SaveConfiguration ();
	}

	[Serializable]
	public class SettingsConf
	{
		public float MusicValue;
		public float FXValue;

		public SettingsConf(float MusicValue, float FXValue)
		{
			this.MusicValue = MusicValue;
			this.FXValue = FXValue;
		}
		/// <summary>
		/// Builds the empty instance that LoadConfiguration passes to SerializationManager.
		/// </summary>
		public SettingsConf()
		{
		}
	}
}

public class AudioArg : EventArgs
{
	float Volume;
	public AudioArg(float Volume)
	{
		this.Volume = Volume;
	}
	public float volume
	{
		get{ return Volume;}
	}
}
