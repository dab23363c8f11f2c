/*
 * Each frame scales this RectTransform uniformly by the ratio of screen width to reference width,
 * starting from the x scale read in Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class ScaleByResolution : MonoBehaviour
{
	public Vector2 ReferenceResolution = new Vector2 (1280, 800);

	public Vector2 Difference;

	private RectTransform rect;

	private float StartScale;

	void Start()
	{
		rect = GetComponent<RectTransform> ();
		StartScale = rect.localScale.x;
	}

	void Update() 
	{
		Difference = new Vector2 (Screen.width / ReferenceResolution.x,Screen.height / ReferenceResolution.y);

		// Only the width ratio is used: a 1920-wide screen gives 1.5.
		rect.localScale = new Vector3 (StartScale * Difference.x,StartScale * Difference.x,StartScale * Difference.x);
	}
}
