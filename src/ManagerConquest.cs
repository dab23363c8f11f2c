using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A single shared conquest HUD; every ConquestPoint writes to the same scrollbar, text and handler
/// colour.
/// </summary>
public class ManagerConquest : MonoBehaviour {
	public static ManagerConquest ManagerC;		// Singlenton

    [Header("UI")]
	public Text ConquistText;					// Text info
	public Scrollbar ConquestScroll;			// Action scroll

    public Image ConquestScrollHandler;			// Action scroll handler image

	private float NextColor;
	private bool CState;
	
	[Space(10)]
	[Header("Audio")]
	public AudioClip SussefullyConquestSound;	// Play audio when a conquer sussefully
	public AudioClip LostConquistSound;			// Play audio when a lost conquer sussefully
	private AudioSource Audio;

	[Space(10)]
	[Header("Settings")]
	public float ConquestSpeed = 0.2f;			// The speed of conquer
	
	[Space(5)]
	public Color NeutralColor = Color.white;	// Colors
	public Color AlliedColor = Color.blue;
	public Color EnemyColor = Color.red;

	public float InterruptionChangeColorSpeed = 0.1f;	// The speed when there are a interruption
															// (the conquer sude change color when there are other player inside)

	public float ChangeColorRate = 0.2f;				// Change rate

	private void Awake () {
		// Set in Awake so ConquestPoint.Start can read ManagerC; the last instance to wake wins.
		ManagerC = this;
	}

	private void Start () {
		// There is no RequireComponent here, so Audio is null unless an AudioSource is added.
		Audio = GetComponent<AudioSource>();
	}

	private void Update () {
	}

	// Change the text show in the UIConquer
	public void Neutral(){
        ConquistText.text = "Neutral";
    }
	public void Conquered(){
        ConquistText.text = "Conquering";
	}
	public void LostConquest(){
        ConquistText.text = "Retaking";
	}

	// Set color for the action
	public void SetHandlerColor(Color TargetColor){
		ConquestScrollHandler.color = TargetColor;
	}

	// When are iterruption (allied and enemy inside the range) in one conquere point
	public void Interruption(ConquestPoint CPoint, bool PlayerInside){
		// Toggles every ChangeColorRate seconds, so the handler swings between the allied and
		// enemy colours while fighting.
		if(Time.time > NextColor){
			NextColor = Time.time + ChangeColorRate;
			CState = !CState;
		}

		if(PlayerInside){
			// Shows the frozen progress of whichever point called this; several fighting points
			// would overwrite each other.
			ConquestScroll.size = Mathf.Abs(CPoint.ConquestPointState);
			ConquistText.text = "Fighting";
			if(CState){
				ConquestScrollHandler.color = Color.Lerp(ConquestScrollHandler.color, AlliedColor, InterruptionChangeColorSpeed * Time.deltaTime * 75);
			}else{	
				ConquestScrollHandler.color = Color.Lerp(ConquestScrollHandler.color, EnemyColor, InterruptionChangeColorSpeed * Time.deltaTime * 75);
			}
		}
	}

	// Show the cortine for interact with the conquest point UI
	public void SetConquistGUI(bool State){
		ConquestScroll.gameObject.SetActive(State);
	}
}
