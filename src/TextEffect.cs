/*
 * Floating text that moves, scales or stays in place according to Mode. It can count up to a
 * numeric message and eases its color toward targetColor. The SetParams overloads only store
 * motion settings, FixedUpdate applies them each physics step, and the OffEffect coroutine started
 * in Start owns the lifetime. Start runs after Instantiate returns, so a duration set right after
 * spawning is the one OffEffect waits for. After that wait the alpha fades to zero and the object
 * destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (ScaleFrecuency), typeof (RectTransform), typeof (AudioSource))]
public class TextEffect : MonoBehaviour {

	public enum TextEffectMode {
		Static,
		ChangePosition,
		ChangeScale
	}

	[SerializeField]
	private TextEffectMode Mode;

	public Text TextShow;

	[SerializeField]
	private bool IsScaleFrecuency, NumericInterpolation;

	[Space(5)]
	[SerializeField]
	private string NumericPrefix;
	/// <summary>
	/// The number currently displayed while counting; it starts at 0.
	/// </summary>
	private int TNumber;
	private string targetMessage;

	[Space(5)]
	private float Duration = 1.5f;

	[Space(10)]
	[SerializeField]
	private bool SmoothColor = true;


	[Space(10)]
	[SerializeField]
	private AudioClip EffectSound;


	private ScaleFrecuency SF;
	private RectTransform rect;
	private AudioSource Audio;

	public float duration {
		get { return Duration; }
		set { Duration = value; }
	}

	public float smoothColorSpeed { get; set; }
	public float interpolationSpeed { get; set; }

	//Effect params
	public float moveSpeed{ get; set; }
	public float changeScaleSpeed{ get; set; }
	public Vector2 showPosition{ get; set; }
	public Vector2 targetPosition{ get; set; }
	public Vector3 targetScale{ get; set; }
	public Color targetColor{ get; set; }

	void Start () {
		SF = GetComponent <ScaleFrecuency> ();
		rect = GetComponent <RectTransform> ();
		Audio = GetComponent <AudioSource> ();


		StartCoroutine (OffEffect ());
	}

	public void SetSound (AudioClip clip) {
		EffectSound = clip;
	}

	public void SetParams (string message) {
		TextShow.text = message;
		targetMessage = message;
	}

	/// <summary>
	/// With NumericInterpolation the text is left alone here, and FixedUpdate writes it from the
	/// running count.
	/// </summary>
	public void SetParams (string message, float moveSpeed, float changeScaleSpeed, Vector2 showPosition, Vector2 targetPosition, Vector3 targetScale){		
		targetMessage = message;
		if (!NumericInterpolation) {
			TextShow.text = message;
		}
		this.moveSpeed = moveSpeed;
		this.changeScaleSpeed = changeScaleSpeed;
		this.showPosition = showPosition;
		this.targetPosition = targetPosition;
		this.targetScale = targetScale;
	}

	public void SetParams (string message, float moveSpeed, float changeScaleSpeed, Vector2 showPosition, Vector2 targetPosition, Vector3 targetScale, float interpolationSpeed){		
		targetMessage = message;
		if (!NumericInterpolation) {
			TextShow.text = message;
		}
		this.moveSpeed = moveSpeed;
		this.changeScaleSpeed = changeScaleSpeed;
		this.showPosition = showPosition;
		this.targetPosition = targetPosition;
		this.targetScale = targetScale;
		this.interpolationSpeed = interpolationSpeed;
	}

	public void SetParams (string message, float moveSpeed, float changeScaleSpeed, Vector2 showPosition, Vector2 targetPosition, Vector3 targetScale, float interpolationSpeed, Color targetColor){		
		targetMessage = message;
		if (!NumericInterpolation) {
			TextShow.text = message;
		}
		this.moveSpeed = moveSpeed;
		this.changeScaleSpeed = changeScaleSpeed;
		this.showPosition = showPosition;
		this.targetPosition = targetPosition;
		this.targetScale = targetScale;
		this.interpolationSpeed = interpolationSpeed;
		this.targetColor = targetColor;
		this.smoothColorSpeed = smoothColorSpeed;
	}

	public void SetParams (string message, float moveSpeed, float changeScaleSpeed, Vector2 showPosition, Vector2 targetPosition, Vector3 targetScale, float interpolationSpeed, Color targetColor, float smoothColorSpeed){		
		targetMessage = message;
		if (!NumericInterpolation) {
			TextShow.text = message;
		}
		this.moveSpeed = moveSpeed;
		this.changeScaleSpeed = changeScaleSpeed;
		this.showPosition = showPosition;
		this.targetPosition = targetPosition;
		this.targetScale = targetScale;
		this.interpolationSpeed = interpolationSpeed;
		this.targetColor = targetColor;
		this.smoothColorSpeed = smoothColorSpeed;
	}


	void FixedUpdate () {

		// ScaleFrecuency is switched on or off every step from the inspector flag.
		SF.enabled = IsScaleFrecuency;


		if (Mode == TextEffectMode.Static) {
			rect.anchoredPosition = showPosition;
		} else if (Mode == TextEffectMode.ChangePosition) {
			// MoveTowards moves at most moveSpeed per fixed step, so a speed of 20 covers a
			// distance of 100 in five steps.
			rect.anchoredPosition = Vector2.MoveTowards (rect.anchoredPosition, targetPosition, moveSpeed);
		} else if (Mode == TextEffectMode.ChangeScale) {
			rect.localScale = Vector3.MoveTowards (rect.localScale, targetScale, changeScaleSpeed);
		}

		if (NumericInterpolation) {
			int intMess = 0;
			// Only a message that parses as an integer is counted; otherwise this block leaves the
			// text unchanged.
			if (int.TryParse (targetMessage, out intMess)) {
				// With target 50 and speed 10 the count reads 10, 20, 30, 40, 50, shown after
				// NumericPrefix and a space.
				TNumber = (int)Mathf.MoveTowards (TNumber, intMess, interpolationSpeed);
				TextShow.text = string.Format ("{0} {1}", NumericPrefix, TNumber);
			}
		}

		if (SmoothColor) {
			// Lerp clamps its factor to 0..1, so a speed of 1 or more snaps to targetColor and
			// smaller values close that fraction of the gap each step.
			TextShow.color = Color.Lerp (TextShow.color, targetColor, smoothColorSpeed);
		} else {
			TextShow.color = targetColor;
		}
	}


	IEnumerator OffEffect () {
		yield return new WaitForSeconds (Duration);

		// Alpha drops 0.1 every 0.1 s, so a fully opaque text fades out in about one second;
		// MoveTowards lands exactly on 0, which ends the loop.
		while (!Mathf.Approximately (TextShow.color.a, 0)) {
			yield return new WaitForSeconds (0.1f);
			TextShow.color = new Color (TextShow.color.r, TextShow.color.g, TextShow.color.b, Mathf.MoveTowards (TextShow.color.a, 0, 0.1f));
			// targetColor follows the fading alpha so the color easing in FixedUpdate does not
			// bring it back.
			targetColor = new Color (targetColor.r, targetColor.g, targetColor.b, TextShow.color.a);
		}
		Destroy (gameObject);
	}

}
