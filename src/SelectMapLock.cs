/*
 * Blocks starting maps listed in LockedMaps. On each OnMapChanged index, a locked map disables the
 * menu's start button, moves the start panel to HidePosition and shows the lock image. An unlocked
 * map re-enables the button and restores the position saved in Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SelectMapMenu))]
public class SelectMapLock : MonoBehaviour
{
	SelectMapMenu MMenu;
	[Space(10)]
	[SerializeField]
	Image Imagelock;

	[Space(10)]
	[SerializeField]DynamicPanel StartButton;

	[SerializeField]
	Vector2 HidePosition;

	Vector2 StartPosition;

	[SerializeField]
	int [] LockedMaps = new int []  { 2 };

	public int[] lockedMaps
	{
		get{ return LockedMaps;}
	}
	public Image imageLock
	{
		get{ return Imagelock;}
	}
	public Vector2 hidePosition
	{
		get{ return HidePosition;}
	}

	// Use this for initialization
	void Start () 
	{
		MMenu = GetComponent<SelectMapMenu> ();

		SelectMapMenu.OnMapChanged += MapChanged;

		StartPosition = StartButton.OpenRect.position;

		SetButtons (0);

		// Runs after SetButtons(0), so the lock image starts hidden even if map 0 is locked.
		Imagelock.gameObject.SetActive (false);
	}

	void MapChanged(int index)
	{
		SetButtons (index);
	}

	void SetButtons(int index)
	{
		// IndexOf returns -1 when index is not in LockedMaps, so with the default array only map 2
		// counts as locked.
		if(System.Array.IndexOf(LockedMaps, index) == -1)
		{
			if(MMenu.ButtonStart){MMenu.ButtonStart.enabled = true;}
			if(StartButton){StartButton.OpenRect.position = StartPosition;}

		}
		else
		{
			if(MMenu){MMenu.ButtonStart.enabled = false;}
			if(StartButton){StartButton.OpenRect.position = HidePosition;}
		}


		if(Imagelock)
		{
			Imagelock.gameObject.SetActive (System.Array.IndexOf(LockedMaps, index) != -1);
		}
	}
}
