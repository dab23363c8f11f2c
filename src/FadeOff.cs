/*
 * Starts two independent timers, both counted from Start: one fades all listed canvas renderers
 * after TimeToFadeOff, and the other destroys the object after TimeToDestroy.
 */
using UnityEngine;
using System.Collections;

public class FadeOff : MonoBehaviour {

	[Space(10)] public CanvasRenderer[] Renderers;
	public float TimeToFadeOff = 1.5f;
	public float FadeSmooth = 0.02f;
	public float TimeToDestroy = 2;

	void Start () {
		StartCoroutine(fadeOff(TimeToFadeOff));
		StartCoroutine(DestroyO(TimeToDestroy));
	}
	void Update () {}

	IEnumerator fadeOff(float duration)
	{
		yield return new WaitForSeconds (duration);
		// Only the first renderer's alpha ends the loop; from 1 in 0.02 steps every 0.1 s, it
		// takes 50 steps, about 5 s.
		while (!Mathf.Approximately(Renderers[0].GetAlpha(), 0f))
		{
			yield return new WaitForSeconds(0.1f);
			foreach (CanvasRenderer CR in Renderers)
			{
				CR.SetAlpha(Mathf.MoveTowards(CR.GetAlpha(), 0.0f, FadeSmooth));
			}
		}
	}
	IEnumerator DestroyO(float duration)
	{
		yield return new WaitForSeconds (duration);
		DestroyImmediate(gameObject);
	}

}
