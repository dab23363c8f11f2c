/*
 * Each frame, copies this object's CanvasRenderer alpha onto every renderer in Target, so they all
 * fade together.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasRenderer))]
public class AlphaCopy : MonoBehaviour
{
	private CanvasRenderer CRenderer;

	public CanvasRenderer[] Target;

	void Start()
	{
		CRenderer = GetComponent<CanvasRenderer> ();
	}

	void Update()
	{
		foreach (CanvasRenderer t in Target)
			t.SetAlpha (CRenderer.GetAlpha());
	}
}
