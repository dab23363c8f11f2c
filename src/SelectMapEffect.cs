/*
 * Blinks the alpha of a renderer's material colour. Every Frecuency seconds the direction flips,
 * and each fixed step the alpha named by PropertyName moves by at most SmoothFrecuency toward the
 * high or low end of AlphaRangeValue. The RGB values are kept.
 */
using UnityEngine;

public class SelectMapEffect : MonoBehaviour 
{

	public string PropertyName = "_Color";

	[Space(10)]
	public Vector2 AlphaRangeValue = new Vector2 (0.1f, 0.25f);

	public float SmoothFrecuency = 0.02f;
	public float Frecuency = 0.18f;

	public Renderer CurrentRenderer;

	bool State;
	float NextFrecuency;

	// Use this for initialization
	void Start () 
	{
	
	}

	void FixedUpdate ()
	{
		if (Time.time > NextFrecuency)
		{
			NextFrecuency = Time.time + Frecuency;

			State = !State;
		}
			

		if (State)
		{
			// Renderer.material returns this renderer's own material instance, so other renderers
			// sharing the material do not blink. With SmoothFrecuency 0.02, the default 0.1 to
			// 0.25 range takes 8 steps to cross.
			CurrentRenderer.material.SetColor (PropertyName, new Color (GetMC ().r, GetMC ().g, GetMC ().b, Mathf.MoveTowards (GetMC ().a, AlphaRangeValue.y, SmoothFrecuency)));
		}
		else
		{
			CurrentRenderer.material.SetColor (PropertyName, new Color (GetMC ().r, GetMC ().g, GetMC ().b, Mathf.MoveTowards (GetMC ().a, AlphaRangeValue.x, SmoothFrecuency)));
		}
	}

	Color GetMC () 
	{
		return CurrentRenderer.material.GetColor (PropertyName);
	}
}
