using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Button))]
public class ButtonExternalSound : MonoBehaviour {

	/// <summary>
	/// The audio.
	/// </summary>
	public AudioSource Audio;
	/// <summary>
	/// The sound.
	/// </summary>
	[Space (5f)]public AudioClip Sound;
	/// <summary>
	/// The main button.
	/// </summary>
	Button MainButton;
	// Use this for initialization
	void Start () {
		MainButton = GetComponent<Button>();

		// The sound is hooked once at Start, so the AudioSource can live on another object.
		if(MainButton){MainButton.onClick.AddListener(PlaySound);}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Plays the sound.
	/// </summary>
	void PlaySound(){
		// If either the source or the clip is unset, the click stays silent.
		if(Audio && Sound){Audio.PlayOneShot(Sound);}
	}
}
