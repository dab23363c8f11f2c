/*
 * Tests whether the pointer lies in this instance's screen region. Left accepts x up to
 * AllowRect's width from its origin and Right accepts x beyond it. Both sides require y to be
 * within the height. On desktop the mouse is tested. With IsMobileI, the touch tested is one not
 * listed in the shared UsedTouches, and it is kept until NonTouchedState releases it. GetAccess
 * and CheckAllowPosition apply the same test to a given touch or point.
 */
using UnityEngine;
using System.Collections.Generic;


public class MousePositionLimit : MonoBehaviour 
{

	public enum SideChoice
	{
		Right,
		Left
	}

	[Space(10)]
	public bool ValidPosition;
	/// <summary>
	/// The list is static, so it is shared by every instance, and any index listed here is skipped
	/// by every instance's touch search.
	/// </summary>
	private static List<int> UsedTouches = new List<int>();
	public SideChoice Side = SideChoice.Left;
	public Rect AllowRect = new Rect (new Vector2 (0f, 0f), new Vector2 (640, 500));

	public bool UseCurrentScreen = true;

	public float WidthCoefficient = .5f;

	public float HeightCoefficient = .6f;

	public bool IsAllowPosition
	{
		get
		{
			return ValidPosition;
		}
	}

	bool FindedTouch;
	int indexTouch;


	// Use this for initialization
	void Start () 
	{

	}
	
	public void UseTouch(int index)
	{
		UsedTouches.Add (index);
	}

	public void ClearTouch(int index)
	{
		int deleteIndex = index;

		// List.Remove drops only the first match, so an index added twice must be cleared twice.
		UsedTouches.Remove (deleteIndex);
	}

	public void NonTouchedState()
	{
		FindedTouch = false;
	}

	[SerializeField] private bool IsMobileI = false;



	// Update is called once per frame
	void Update ()
	{
		if (UseCurrentScreen)
		{
			// Example: a 1280x720 screen with coefficients 0.5 and 0.6 gives a 640 by 432 rect at
			// the origin.
			AllowRect = new Rect (new Vector2 (0f, 0f), new Vector2 (Screen.width * WidthCoefficient, Screen.height * HeightCoefficient));
		}

		if (!IsMobileI)
		{
			if (Side == SideChoice.Left)
			{
				// Only upper bounds are compared, so with width 640, x = 700 gives false for Left
				// and true for Right.
				ValidPosition = Input.mousePosition.x - AllowRect.position.x <= AllowRect.width && Input.mousePosition.y - AllowRect.position.y <= AllowRect.height;
			}
			else if (Side == SideChoice.Right)
			{
				ValidPosition = Input.mousePosition.x - AllowRect.position.x > AllowRect.width && Input.mousePosition.y - AllowRect.position.y <= AllowRect.height;
			}
		}
		else
		{
			if (Input.touchCount > 0)
			{
				// Touch 0 is the default, so t holds a value even when no free touch is found.
				Touch t = Input.GetTouch (0);

				for (int i = 0; i < Input.touches.Length; i++)
				{
					if (!FindedTouch)
					{
						
						// This picks the lowest index that is not in UsedTouches. Once a touch is
						// found, the later loop passes and frames reread indexTouch while it is
						// still below touchCount.
						if (System.Array.IndexOf (MousePositionLimit.UsedTouches.ToArray (), i) == -1)
						{
							t = Input.GetTouch (i);
							indexTouch = i;
							FindedTouch = true;
						}


					}
					else if (indexTouch < Input.touchCount)
					{
						t = Input.GetTouch(indexTouch);
					}
				}
					
			
				if (Side == SideChoice.Left)
				{
					ValidPosition = t.position.x - AllowRect.position.x <= AllowRect.width && t.position.y - AllowRect.position.y <= AllowRect.height;
				}
				else if (Side == SideChoice.Right)
				{
					ValidPosition = t.position.x - AllowRect.position.x > AllowRect.width && t.position.y - AllowRect.position.y <= AllowRect.height;
				}
			}
		}


	}

	public bool GetAccess(Touch currentTouch)
	{
		bool Allow = false;

		if (Side == SideChoice.Left)
		{
			Allow = currentTouch.position.x - AllowRect.position.x <= AllowRect.width && currentTouch.position.y - AllowRect.position.y <= AllowRect.height;
		}
		else if (Side == SideChoice.Right)
		{
			Allow = currentTouch.position.x - AllowRect.position.x > AllowRect.width && currentTouch.position.y - AllowRect.position.y <= AllowRect.height;
		}

		return Allow;
	}

	public bool CheckAllowPosition(Vector2 position)
	{
		bool Allow = false;

		if (Side == SideChoice.Left)
		{
			Allow = position.x - AllowRect.position.x <= AllowRect.width && position.y - AllowRect.position.y <= AllowRect.height;
		}
		else if (Side == SideChoice.Right)
		{
			Allow = position.x - AllowRect.position.x > AllowRect.width && position.y - AllowRect.position.y <= AllowRect.height;
		}

		return Allow;
	}
}
