/*
 * Inspector entry giving where ShowHideButton places its button when this mission and task pair
 * becomes current.
 */
using UnityEngine;

[System.Serializable]
public class SHPanel
{

	[SerializeField] private int MissionIndex;
	[SerializeField] private int TaskIndex;
	[SerializeField] private Vector2 Position;


	public int missionIndex
	{
		get
		{
			return MissionIndex;
		}
	}

	public int taskIndex
	{
		get
		{
			return TaskIndex;
		}
	}

	public Vector2 position
	{
		get
		{
			return Position;
		}
	}
}
