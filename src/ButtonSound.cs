using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Button))]
public class ButtonSound : MonoBehaviour {

	/// <summary>
	/// The main button.
	/// </summary>
	Button mainButton;
	/// <summary>
	/// The audio.
	/// </summary>
	AudioSource Audio;
	/// <summary>
	/// The sound.
	/// </summary>
	public AudioClip Sound;
	// Use this for initialization
	void Start () {
		Audio = GetComponent<AudioSource>();

		mainButton = GetComponent<Button>();

		// The listener is added once, and the AudioSource comes from this object.
		mainButton.onClick.AddListener(PlaySound);
	}
	
	void PlaySound(){
		// A click with no clip assigned plays nothing.
		if(Sound){Audio.PlayOneShot(Sound);}
	}
}
