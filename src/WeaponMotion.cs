/*
 * Animates weapon models in a menu. Start records each transform's position as its start point,
 * then moves it to its configured Positions entry. While the GeneralWeaponMenu reports enabled,
 * the selected item spins and slides back to its start point, and the rest return to their
 * configured pose. Otherwise all items return to the configured pose. Transforms, Items and
 * StartPositions are indexed in step with Positions, so each needs at least as many entries.
 */
using UnityEngine;
using System;

public class WeaponMotion : MonoBehaviour
{
	[Space(10)]
	public Renderer[] Renderers;					//Renderers of items 
	public Transform[] Transforms;					//Transforms of items 
	public Item[] Items;							//Items

	public RotPos[] Positions;

	private Vector3[] StartPositions;

	[Space(5)]
	public bool SetStartRotation;

	public float RotationSpeed = 10.0f;
	public float MovePosSpeed = 0.2f;
	public float BackRotateSpeed = 10f;

	private bool Active;

	private GeneralWeaponMenu WM;

	void Start()
	{
		WM = GeneralWeaponMenu.GWeaponM;

		StartPositions = new Vector3[Positions.Length];

		for (int i = 0; i < StartPositions.Length; i++)
		{
			StartPositions[i] = Transforms[i].position;

			// This replaces every entry's rotation with this object's rotation, overriding the
			// inspector values.
			if(SetStartRotation)
				Positions[i].Rotation = transform.rotation.eulerAngles;
			
			Transforms [i].position = Positions [i].Position;
			Transforms [i].rotation = Quaternion.Euler (Positions [i].Rotation);
		}	
	}

	void Update()
	{
		if (Active)
		{
			SetTransform ();
			for(int i = 0; i < Items.Length; i++)
			{
				if (Items [i].IsSelected ()) {
				}
			}
		} else {
			ResetPositions ();
		}

		// Active is read from the menu after moving, so a change takes effect next frame and
		// overrides any SetActive call.
		Active = WM.IsEnabled ();
	}

	void RenderersState(bool State)
	{
		foreach (Renderer R in Renderers)
			R.enabled = State;
	}

	public void SetActive(bool State)
	{
		Active = State;
	}

	/// <summary>
	/// Enables only the renderer at index, using State, and disables the rest; an out-of-range
	/// index disables all of them.
	/// </summary>
	public void SetRenderer(int index, bool State)
	{
		for(int i = 0; i < Renderers.Length; i++)
		{
			if (i == index) {
				Renderers[i].enabled = State;
			} else {
				Renderers[i].enabled = false;
			}
		}
	}

	void SetTransform()
	{
		for (int i = 0; i < Positions.LongLength; i++)
		{
			if (Items [i].IsSelected ()) {
				// Spin is a fixed RotationSpeed degrees per frame, while movement scales with
				// deltaTime.
				Transforms [i].localEulerAngles += Vector3.up * RotationSpeed;

				Transforms [i].position = Vector3.MoveTowards 
					(Transforms [i].position, StartPositions [i], MovePosSpeed * Time.deltaTime * 75);
			} else {
				Transforms [i].position = Vector3.MoveTowards
					(Transforms [i].position, Positions [i].Position, MovePosSpeed * Time.deltaTime * 75);

				// The rotation step is BackRotateSpeed*deltaTime*225 degrees, so 10 at 60 fps
				// gives 37.5 degrees per frame.
				Transforms [i].rotation = Quaternion.RotateTowards (Transforms [i].rotation,
					Quaternion.Euler (Positions [i].Rotation), BackRotateSpeed * Time.deltaTime * 75 * 3);	
			}
		}
	}

	void ResetPositions()
	{
		for (int i = 0; i < Positions.LongLength; i++)
		{		
			Transforms [i].position = Vector3.MoveTowards
				(Transforms [i].position, Positions [i].Position, MovePosSpeed * Time.deltaTime * 75);

			Transforms [i].rotation = Quaternion.RotateTowards (Transforms [i].rotation,
				Quaternion.Euler (Positions [i].Rotation), BackRotateSpeed * Time.deltaTime * 75 * 3);	
		}
	}

	[Serializable]
	public class RotPos
	{		
		public Vector3 Position, Rotation;
	}
}
