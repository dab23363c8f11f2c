/*
 * Sets a shield's material colours each frame through Utilities.SetAlphaColor, toward a target
 * alpha. The target is zero while hidden, NormalAlpha while shown, and DamagedAlpha for
 * DamagedDuration seconds after an ApplyDamage message. SetShield toggles visibility. The layer
 * follows it: 0 when shown, and 2, Unity's Ignore Raycast layer, when hidden.
 */
using UnityEngine;
using System.Collections;

public class Shield : MonoBehaviour {


	public MaterialReference[] MReference;
	public float[] NormalAlpha = new float[]{ 0.3f };
	public float[] DamagedAlpha = new float[]{ 0.8f };
	public float SmoothSpeed = 0.05f;

	[Space(5)]
	public float DamagedDuration = 2;

	bool Damaged;

	[System.NonSerialized]
	bool Show;

	void Start()
	{
		
	}

	void Update()
	{
		if (Show)
		{
			gameObject.layer = 0;

			if (Damaged)
			{
				// This runs every damaged frame, so each frame starts another WaitToOff. The first
				// one to finish clears Damaged, and StopCoroutine in the else branch then cancels
				// the rest. The damaged look therefore lasts DamagedDuration from the first
				// damaged frame.
				StartCoroutine("WaitToOff");
				// The loop count comes from NormalAlpha.Length, so MReference and DamagedAlpha
				// need at least as many entries.
				for (int i = 0; i < NormalAlpha.Length; i++)
				{
					MReference[i].TargetRenderer.materials[MReference[i].MatIndex].SetColor(MReference[i].ColorProperty, Utilities.SetAlphaColor(MReference[i].TargetRenderer.materials[MReference[i].MatIndex].GetColor(MReference[i].ColorProperty), DamagedAlpha[i], SmoothSpeed * Time.deltaTime * 75));
				}
			}
			else
			{
				StopCoroutine("WaitToOff");

				for (int i = 0; i < NormalAlpha.Length; i++)
				{
					MReference[i].TargetRenderer.materials[MReference[i].MatIndex].SetColor(MReference[i].ColorProperty, Utilities.SetAlphaColor(MReference[i].TargetRenderer.materials[MReference[i].MatIndex].GetColor(MReference[i].ColorProperty), NormalAlpha[i], SmoothSpeed * Time.deltaTime * 75));
				}
			}
		}
		else
		{
			// While hidden, the colours head to alpha 0 and the shield sits on layer 2.
			gameObject.layer = 2;

			for (int i = 0; i < NormalAlpha.Length; i++)
			{
				MReference[i].TargetRenderer.materials[MReference[i].MatIndex].SetColor(MReference[i].ColorProperty, Utilities.SetAlphaColor(MReference[i].TargetRenderer.materials[MReference[i].MatIndex].GetColor(MReference[i].ColorProperty), 0, SmoothSpeed * Time.deltaTime * 75));
			}
		}
	}

	void ApplyDamage(int Dmg)
	{
		Damaged = true;
	}

	IEnumerator WaitToOff()
	{
		yield return new WaitForSeconds(DamagedDuration);
		Damaged = false;
	}

	public void SetShield(bool State)
	{
		Show = State;
	}

	[System.Serializable]
	public class MaterialReference
	{
		public Renderer TargetRenderer;
		/// <summary>
		/// MatIndex indexes the renderer's materials array.
		/// </summary>
		public int MatIndex;
		public string ColorProperty = "_Color";
	}
}
