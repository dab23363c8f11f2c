using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the dialog and talker image to the left or right layout when a listed mission and task
/// begins.
/// </summary>
public class DialogSide : MonoBehaviour
{

	#region Private variables


	// Serialize: This

	[SerializeField] private DialogBox DBox;

	[Space( 10 )]
	[SerializeField] private DynamicUI DialogUI;
	[SerializeField] private DynamicUI TalkerUI;

	[Space( 10 )]
	[SerializeField] private Image ImageDialogBox;
	[SerializeField] private Image ImageTalker;

	[SerializeField] private DialogSidePanel[] DialogSides;



	// Serialize: MainVector

	[Space( 5 )]
	[SerializeField] private Sprite SpriteDialogRight;
	[SerializeField] private Sprite SpriteDialogLeft;


	[Space( 10 )]
	[SerializeField] private Rect StartRightRect; // Posición inicial en la parte derecha del campo
	[SerializeField] private Rect RightRect; // Posición en la parte derecha del campo
	[Space( 5 )]
	[SerializeField] private Rect LeftRect; // Posición en la parte izquierda del campo
	[SerializeField] private Rect StartLeftRect; // Posición inicial en la parte izquierda del campo


	[Space( 20 )]
	[SerializeField] private Rect RightRectTalker; // Posición en la parte derecha del campo
	[SerializeField] private Rect LeftRectTalker; // Posición en la parte izquierda del campo
	#endregion


	#region Public properties

	public Rect startRightRect
	{
		get
		{
			return StartRightRect;
		}
	}

	public Rect rightRect
	{
		get
		{
			return RightRect;
		}
	}

	public Rect leftRect
	{
		get
		{
			return LeftRect;
		}
	}

	public Rect startLeftRect
	{
		get
		{
			return StartLeftRect;
		}
	}

	public Rect rightRectTalker
	{
		get
		{
			return RightRectTalker;
		}
	}

	public Rect leftRectTalker
	{
		get
		{
			return LeftRectTalker;
		}
	}

	#endregion


	#region Start

	private void Awake()
	{
		// Awake, so the first event, fired from TutorialManager.Start, is not missed.
		TutorialManager.OnMissionAndTaskChange += MissionAndTaskChange;
	}


	private void OnDestroy()
	{
		TutorialManager.OnMissionAndTaskChange -= MissionAndTaskChange;
	}


	/// <summary>
	/// Método que tiene como parámetro el index de la misión y tarea
	/// para cambiar posición del cuadro de dialogo hacia la izquierda o la derecha (dependiendo del index que mande)
	/// </summary>
	/// <param name="mIndex">Index de la misión</param>
	/// <param name="tIndex">Index de la tarea</param>
	private void MissionAndTaskChange( int mIndex, int tIndex )
	{
		for( int i = 0; i < DialogSides.Length; i++ )
		{
			// Several matching entries are all applied in array order, so the last one wins; no
			// match leaves the side unchanged.
			if( DialogSides[ i ].missionIndex == mIndex && DialogSides[ i ].taskIndex == tIndex )
			{
				switch( DialogSides[ i ].Orientation )
				{
					case DialogOrientation.Right:
						SetRightParams();
						break;
					case DialogOrientation.Left:
						SetLeftParams();
						break;
				}
			}
		}
	}

	#endregion


	#region Set Parameters

	private void SetRightParams()
	{
		ImageTalker.rectTransform.anchoredPosition = RightRectTalker.position;
		ImageTalker.rectTransform.sizeDelta = RightRectTalker.size;

		ImageDialogBox.sprite = SpriteDialogRight;

		// A visible box jumps straight to its shown rect; a hidden one is parked at its start rect
		// so the next show slides in from the new side.
		if( DBox.state )
			DialogUI.SetImmediateRect( RightRect, true );
		else
			DialogUI.SetImmediateRect( StartRightRect, false );

		// The start and end rects are passed on for later transitions.
		DialogUI.SetRects( StartRightRect, RightRect );
	}


	private void SetLeftParams()
	{
		ImageTalker.rectTransform.anchoredPosition = LeftRectTalker.position;
		ImageTalker.rectTransform.sizeDelta = LeftRectTalker.size;

		ImageDialogBox.sprite = SpriteDialogLeft;

		if( DBox.state )
			DialogUI.SetImmediateRect( LeftRect, true );
		else
			DialogUI.SetImmediateRect( StartLeftRect, false );

		DialogUI.SetRects( StartLeftRect, LeftRect );
	}

	#endregion


}
