/*
 * Keeps a RectTransform at a set aspect while gizmos draw in the editor. One side of sizeDelta
 * becomes AspectPorcent percent of the other, with Respect choosing which side leads.
 * PorcentResult is filled with the percentage that a WidthPixels by HeightPixels image would need.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class UIAdvanceAspect : MonoBehaviour 
{
	public enum Respects
	{
		Width,
		Height
	}

	private RectTransform MainRectT;

	public Respects Respect = Respects.Width;

	[Space(10)]
	public float PorcentResult = 0f;

	[Space(10)]
	public float AspectPorcent = 100f;

	[Space(10)]
	[Header("Help")]
	public float WidthPixels = 512f;
	public float HeightPixels = 512f;
	
	// Use this for initialization
	void Start () 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{

	}

	void OnDrawGizmos()
	{
		// The first call only caches the RectTransform, so resizing starts from the next gizmo
		// draw.
		if (!MainRectT)
		{
			MainRectT = GetComponent<RectTransform> ();
		}
		else
		{
			if (Respect == Respects.Width)
			{
				// Example: a width of 200 with AspectPorcent 50 gives a height of 100.
				MainRectT.sizeDelta = new Vector2 (MainRectT.sizeDelta.x, (AspectPorcent * MainRectT.sizeDelta.x) / 100);
			}
			else if (Respect == Respects.Height)
			{

				MainRectT.sizeDelta = new Vector2 (AspectPorcent * MainRectT.sizeDelta.y / 100, MainRectT.sizeDelta.y);
			}
		}



		if (Respect == Respects.Width)
		{
			// Example: an image 1024 wide and 512 high gives 50. These are float divisions, so a
			// zero divisor yields infinity or NaN rather than an exception.
			PorcentResult = ((HeightPixels * 100) / WidthPixels);
		}
		else if (Respect == Respects.Height)
		{
			PorcentResult = ((WidthPixels * 100) / HeightPixels);
		}
	}


}
