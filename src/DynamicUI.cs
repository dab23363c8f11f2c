using UnityEngine;


/// <summary>
/// Slides its RectTransform to the end rect while shown and back to the start rect while hidden.
/// As in DynamicPanel, a rect's x and y are the anchored position and its width and height the size.
/// </summary>
[RequireComponent( typeof( RectTransform ) )]
public class DynamicUI : MonoBehaviour
{

	#region Private variables


	// Serialize: MainVector

	[SerializeField] private Rect StartRect; // Hidden position, where a show slides in from
	[SerializeField] private Rect EndRect; // Shown position

	[Space( 10 )]
	[SerializeField] private float MoveSpeed = 30f; // Transition speed



	// Bias

	private RectTransform MainRect;


	// State

	private bool State;


	#endregion


	#region Awake and Update

	// Awake, not Start, so a rect set by another Start on the first frame already has its target.
	private void Awake()
	{
		MainRect = GetComponent<RectTransform>();
	}


	private void Update()
	{
		Rect Target = State ? EndRect : StartRect;

		// Same step as DynamicPanel: MoveSpeed times 75 reads as units per frame at 75 fps.
		MainRect.anchoredPosition = Vector2.MoveTowards( MainRect.anchoredPosition, Target.position, MoveSpeed * Time.deltaTime * 75 );
		MainRect.sizeDelta = Vector2.MoveTowards( MainRect.sizeDelta, Target.size, MoveSpeed * Time.deltaTime * 75 );
	}

	#endregion


	#region State and Rects

	/// <summary>
	/// Shows (true) or hides (false) the element by sliding it to the end or start rect.
	/// </summary>
	public void SetState( bool state ) =>
		State = state;


	/// <summary>
	/// Places the element on the rect at once and sets the state; it then slides toward that
	/// state's rect, which DialogSide makes the same one through SetRects.
	/// </summary>
	public void SetImmediateRect( Rect rect, bool state )
	{
		MainRect.anchoredPosition = rect.position;
		MainRect.sizeDelta = rect.size;

		State = state;
	}


	/// <summary>
	/// Sets the rects later transitions slide between; the element moves toward the new one on
	/// the next Update.
	/// </summary>
	public void SetRects( Rect start, Rect end )
	{
		StartRect = start;
		EndRect = end;
	}

	#endregion

}
