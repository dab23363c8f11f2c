using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades in to the alpha each renderer had at Start and fades out from its current alpha; also
/// pulses its scale between scaleRange.min and max.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class ComboUI : MonoBehaviour {
	public Text TextInfo;					// Actual message to show
	public float MoveSpeed = 30.0f;			// Speed of move effect
	public float FadeOutSpeed = 0.03f;		// Speed of fade out effect
	public Vector2 TargetPos;				// Target position
	public Vector2 targetResolution = new Vector2(1024f, 600f);	//Target resolution for dynamic position calculations
	public bool DynamicScreenResolution;

    
	[Space(10)]
	public CanvasRenderer[] Renderers;		// All renderer for current message

	// Provate variables
	private float[] RAlpha;					// Aux variable

    [Space(10)]
    public bool ScaleFrecuency;				// Scale frecuency
    public float ScaleRate = 0.35f;			// Scale rate
	public float scalePower = 0.02f;		// Scale power
	private float nextScale;				// Aux variable

    [Serializable]
    public class ScaleRange {
		public float min = 0.75f;
		public float max = 1.15f;
    }

	public ScaleRange scaleRange;
    private bool ScaleI;

	private GameManagerIsometric GMI;
	private PlayerIsometric player;			// Local PlayerIsometric

    private RectTransform rectTransform;	// RT
	private bool StartMove;					// Aux variable
	private bool Off;						// Aux variable
	private Vector2 scaledTargetPos;		// Target position for the current screen size

	void Start () {
		GMI = GameManagerIsometric.GManagerI;
		rectTransform = GetComponent(typeof(RectTransform)) as RectTransform;

		// RAlpha[i] keeps the authored alpha of Renderers[i], so both arrays must keep the same
		// length and order.
		RAlpha = new float[Renderers.Length];
		for(int i = 0; i < Renderers.Length; i++){
			RAlpha[i] = Renderers[i].GetAlpha();
		}
		foreach(CanvasRenderer Render in Renderers){
			Render.SetAlpha(0.0f);
		}
	}

	void Update () {
		scaledTargetPos = TargetPos;
		if(DynamicScreenResolution){
			// The factor is applied to a copy of TargetPos each frame, so it does not compound.
			scaledTargetPos.x *= Screen.width / targetResolution.x;
			scaledTargetPos.y *= Screen.height / targetResolution.y;
		}
		if(!player && GMI.Player){
			player = GMI.Player;
		}
		
		if(StartMove){
			MoveToTargetP();
		}
		if(Off){
			Fade(false);
		}else if(StartMove){
			Fade(true);
		}

		if(ScaleFrecuency){
			// Every ScaleRate seconds the scale target flips, so with the default 0.35 a full
			// shrink-and-grow takes 0.7 seconds.
			if(Time.time > nextScale){
				nextScale = Time.time + ScaleRate;
				ScaleI = !ScaleI;
			}
		}

		if(ScaleI){
			// The step is scaled by deltaTime * 75, so scalePower is tuned as a per-frame amount
			// at about 75 frames per second.
			rectTransform.localScale = Vector3.MoveTowards(
				rectTransform.localScale, 
				new Vector3(scaleRange.min, scaleRange.min, scaleRange.min), 
				scalePower * Time.deltaTime * 75
			);
		}else{
			rectTransform.localScale = Vector3.MoveTowards(
				rectTransform.localScale, 
				new Vector3(scaleRange.max, scaleRange.max, scaleRange.max), 
				scalePower * Time.deltaTime * 75
			);
		}
	}

	// Fade
	private void Fade(bool state){
		if(state){
			for(int i = 0; i < Renderers.Length; i++){
				// Fading in is instant: the stored alpha is set directly rather than approached.
				Renderers[i].SetAlpha(RAlpha[i]);
			}						
		}
		foreach(CanvasRenderer Render in Renderers){
			if(!state)
				Render.SetAlpha(Mathf.MoveTowards(Render.GetAlpha(),0.0f,FadeOutSpeed * Time.deltaTime * 75));
		}
	}

	// Smooth move to target position
	private void MoveToTargetP(){
		rectTransform.anchoredPosition = Vector2.MoveTowards(
		rectTransform.anchoredPosition,
		scaledTargetPos,
		MoveSpeed * Time.deltaTime * 75);
	}

	// Set configuration and start the action
	public void StartAction(string message){
		if(TextInfo)
			TextInfo.text = message;
		
		if(player){
			// The screen point from WorldToScreenPoint is in pixels, with its origin at the bottom
			// left, and is used as the anchored position directly.
			rectTransform.anchoredPosition = GMI.PlayerCamera.WorldToScreenPoint(player.transform.position);
			StartMove = true;
			Off = false;
		}
	}

	// End action
	public void EndAction(){
		// Clearing StartMove stops the movement, and Off makes Update fade the renderers toward
		// zero.
		StartMove = false;
		Off = true;
	}
}
