/*
 * Shows a timed message on UI renderers. SetAction sets the text and colour, makes every renderer
 * fully opaque and can set an animator bool true. The WaitToOff coroutine waits, fades the
 * renderers out and then sets the bool false. When ChangePosition is set, ShowPositionC slides the
 * rect to ShowPosition, holds for Duration and chains into ClosePositionC, which slides it back to
 * the position saved in Awake. Coroutines are started by name so later calls can stop them by
 * name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
[RequireComponent(typeof(RectTransform))]
public class ShowAction : MonoBehaviour 
{
	[Space (10)]
	public Text TextAction;								//Text where the message will be.
	public CanvasRenderer[] Renderers;					//Renderers to change the alpha.

	[Space (5)]
	public bool ChangePosition;		 					//?Need change position?
	public Vector2 ShowPosition;							
	private Vector2 StartPosition;						//Here save the position to return.

	[Space (10)]
	public bool UseAnimation;									//?Use animation?
	public Animator Anim;										//Reference of the animator.
	public string AnimParameterName = "DefaultParameter";		//Boolean of the animator that will change.

	public float SmoothAlpha = 0.02f;							//Velocity of the alpha.
	public float MoveSpeed = 20f;								//Move speed of the Rect.
	public float Duration = 1f;									//Show duration.

	private RectTransform rect;

	public RectTransform rectTransform 
	{
		get { return rect; }
	}

	void Awake() 
	{
		rect = GetComponent<RectTransform>();

		if (rect) 
		{
			StartPosition = rect.anchoredPosition;
		}

		if (UseAnimation) 
		{
			Anim.SetBool (AnimParameterName, false);
		}

		// Starting invisible keeps the message hidden until SetAction runs.
		foreach (CanvasRenderer CR in Renderers) 
		{
			CR.SetAlpha (0);
		}
	}

	void OnEnabled() 
	{
		rect = GetComponent<RectTransform>();

		if (rect) 
		{
			StartPosition = rect.anchoredPosition;
		}
	}

	void Start() 
	{
	}
		
	public void SetAction(string message,float duration,Color color) 
	{
		TextAction.text = message;		
		TextAction.color = color;

		foreach (CanvasRenderer CR in Renderers) 
		{
			CR.SetAlpha (1);
		}

		if (UseAnimation) 
		{
			Anim.SetBool (AnimParameterName, true);
		}

		if (isActiveAndEnabled) 
		{
			// Restarting cancels a fade still pending from an earlier message, so the new text
			// gets its full duration.
			StopCoroutine ("WaitToOff");
			StartCoroutine ("WaitToOff", duration);
		}
			
		if (ChangePosition && isActiveAndEnabled)
		{
			// Both slides are stopped first so an earlier slide-out cannot pull against the new
			// slide-in.
			StopCoroutine ("ShowPositionC");
			StopCoroutine ("ClosePositionC");
			StartCoroutine ("ShowPositionC");
		}
	}
		
	IEnumerator ShowPositionC() 
	{
		if (rect) 
		{
			while (!Utilities.Vector2Approximately (rect.anchoredPosition, ShowPosition)) 
			{
				// MoveSpeed is a distance per step, not per second; steps come about every 0.02
				// seconds, so 20 moves roughly 1000 units a second.
				rect.anchoredPosition = Vector2.MoveTowards (rect.anchoredPosition, ShowPosition, MoveSpeed);

				yield return new WaitForSeconds (0.02f);
			}

			yield return new WaitForSeconds (Duration);
				
			StartCoroutine ("ClosePositionC");
		}
	}

	IEnumerator ClosePositionC() 
	{

		while (!Utilities.Vector2Approximately (rect.anchoredPosition, StartPosition)) 
		{
			rect.anchoredPosition = Vector2.MoveTowards (rect.anchoredPosition, StartPosition, MoveSpeed);

			yield return new WaitForSeconds (0.02f);
		}
	}

	IEnumerator WaitToOff(float duration) 
	{
		yield return new WaitForSeconds (duration);

		// Only the first renderer's alpha ends the loop. With SmoothAlpha 0.02, a fade from 1
		// takes 50 steps, about one second.
		while (!Mathf.Approximately (Renderers [0].GetAlpha (), 0)) 
		{
			yield return new WaitForSeconds (0.02f);

			foreach (CanvasRenderer CR in Renderers) 
			{
				CR.SetAlpha (Mathf.MoveTowards (CR.GetAlpha (), 0, SmoothAlpha));
			}
		}

		if (UseAnimation) 
		{
			Anim.SetBool (AnimParameterName, false);
		}			
	}
}
