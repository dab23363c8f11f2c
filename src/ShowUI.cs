/*
 * Shows a one-off message with an optional image. Each Show overload sets the sprite, text, colour
 * and mode, and the longer ones also set the pulse settings. Each overload then starts WaitToOff,
 * which waits, fades the message out and destroys the GameObject. Meanwhile, FixedUpdate pulses
 * the scale when pulsing is on and places the image beside the text according to Mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ShowUI : MonoBehaviour 
{
	public ShowMode Mode;									//Position of the image relative to the text.

	[Space (10)]
	[Header ("UI")]
	public RectTransform transform;							//Rect to scale.
	public Image image;										//Image of the message.
	public Text text;										//Text of the message.

	private float NextScale;
	private float StartScale;
	private bool State;
	private bool ScaleM;									//Scale the UI periodically.

	[Space (10)]
	[Range (0.1f, 0.5f)]
	public float ScaleRate = 0.25f;							//Time between scale changes.
	[Range (0.01f, 1f)]
	public float ScaleSmooth = 0.2f;						//Velocity of the scale.
	public float Scale = 1.1f;								//Target scale.

	public enum ShowMode {Center,Left,Right}

	void Start() 
	{
		StartScale = transform.localScale.x;
	}

	void FixedUpdate() 
	{
		if (ScaleM) 
		{
			// State flips every ScaleRate seconds. With 0.25 the rect grows toward Scale for a
			// quarter second, then shrinks toward the start scale.
			if (Time.time > NextScale) 
			{
				NextScale = Time.time + ScaleRate;
				State = !State;
			}

			Vector3 TargetScale = new Vector3 (Scale, Scale, Scale);
			Vector3 InitialScale = new Vector3 (StartScale, StartScale, StartScale);

			if (State) 
			{
				// ScaleSmooth is a step per physics tick: from 1 to 1.1 with 0.2 it arrives in one
				// tick.
				transform.localScale = Vector3.MoveTowards (transform.localScale, TargetScale, ScaleSmooth);
			} 
			else 
			{
				transform.localScale = Vector3.MoveTowards (transform.localScale, InitialScale, ScaleSmooth);
			}
		}

		//Place the image and align the text.
		if (Mode == ShowMode.Center) 
		{
			text.alignment = TextAnchor.MiddleCenter;
			// The image is raised by half its own height: at 64 tall, y is 32.
			image.rectTransform.anchoredPosition = new Vector2 (0, image.rectTransform.sizeDelta.y / 2);
		} 
		else if (Mode == ShowMode.Left) 
		{
			text.alignment = TextAnchor.MiddleLeft;
			// Half the text width plus half the image width puts their edges together: text 200
			// and image 50 give x = -125.
			image.rectTransform.anchoredPosition = new Vector2 (-(text.rectTransform.sizeDelta.x / 2 + image.rectTransform.sizeDelta.x / 2), 0);
		} 
		else if (Mode == ShowMode.Right) 
		{
			text.alignment = TextAnchor.MiddleRight;
			image.rectTransform.anchoredPosition = new Vector2 (text.rectTransform.sizeDelta.x / 2 + image.rectTransform.sizeDelta.x / 2, 0);
		}
	}

	public void Show(Sprite sprite, string message, ShowMode mode, float duration, Color color) 
	{
		if (sprite != null) 
		{
			image.sprite = sprite;
		} 
		else 
		{
			// A null sprite hides the image instead of clearing it.
			image.enabled = false;
		}

		text.text = message;
		text.color = color;
		Mode = mode;

		if (isActiveAndEnabled) 
		{
			StartCoroutine (WaitToOff (duration));
		}
	}

	public void Show(Sprite sprite, string message, ShowMode mode, bool scaleFrecuency, float duration, Color color) 
	{
		if (sprite != null) 
		{
			image.sprite = sprite;
		} 
		else 
		{
			image.enabled = false;
		}

		text.text = message;
		text.color = color;
		Mode = mode;
		ScaleM = scaleFrecuency;

		if (isActiveAndEnabled) 
		{
			StartCoroutine (WaitToOff (duration));
		}
	}

	public void Show(Sprite sprite, string message, ShowMode mode, bool scaleFrecuency, float scaleRate, float smooth, float TargetScale, float duration, Color color) 
	{
		if (sprite != null) 
		{
			image.sprite = sprite;
		} 
		else 
		{
			image.enabled = false;
		}

		text.text = message;
		text.color = color;
		Mode = mode;
		ScaleM = scaleFrecuency;
		ScaleRate = scaleRate;
		ScaleSmooth = smooth;
		Scale = TargetScale;

		if (isActiveAndEnabled) 
		{
			StartCoroutine (WaitToOff (duration));
		}
	}

	IEnumerator WaitToOff(float duration) 
	{
		if (isActiveAndEnabled) 
		{
			yield return new WaitForSeconds (duration);

			//Fade out the message.
			while (!Mathf.Approximately (text.canvasRenderer.GetAlpha (), 0)) 
			{
				yield return new WaitForSeconds (0.1f);

				// Steps of 0.05 every 0.1 seconds take a fully opaque message to zero in 20 steps,
				// about two seconds.
				text.canvasRenderer.SetAlpha (Mathf.MoveTowards (text.canvasRenderer.GetAlpha (), 0, 0.05f));
				image.canvasRenderer.SetAlpha (Mathf.MoveTowards (text.canvasRenderer.GetAlpha (), 0, 0.05f));
			}

			// Destroying the object means each message instance is shown only once.
			Destroy (gameObject);
		}
	}
}
