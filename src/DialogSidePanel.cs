/*
 * Inspector entry pairing a mission and task index with the dialog orientation DialogSide applies
 * on a match.
 */
using UnityEngine;

[System.Serializable]
public sealed class DialogSidePanel
{

	public DialogOrientation Orientation;
	[Space( 10 )]
	[SerializeField] private int MissionIndex;
	[SerializeField] private int TaskIndex;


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
}
