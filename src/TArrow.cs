using System.Collections;
using UnityEngine;


/// <summary>
/// Arrow that fades in and bobs between its rest position and Distance units along Direction while
/// its mission and task pair is current.
/// </summary>
[RequireComponent( typeof( RectTransform ) )]
public class TArrow : MonoBehaviour
{

	/// <summary>
	/// La direccion de la flecha
	/// </summary>
	public ArrowDirection Direction;

	#region Private variables

	// Serialize: This

	[SerializeField] private float Distance = 7f;
	[SerializeField] private float Speed = 20;

	[Space( 10 )]
	[SerializeField] private int ArrowIndex; // Index de la misión que mostrara la flecha
	[SerializeField] private int ArrowTaskIndex; // Index de la tarea que mostrara la flecha


	// Serialize: Reference

	[Space( 10 )]
	[SerializeField] private float ArrowRate = 0.3f;

	[Space( 10 )]
	[SerializeField] private CanvasRenderer[] Renderers;


	// Bias
	private Vector2 StartPos;
	private Vector2 TargetPos;

	private float NextPos;

	private RectTransform rTransform;
	private bool Active;

	private Coroutine MoveCoroutine;

	private bool State = false;
	#endregion


	#region Public properties

	public float distance
	{
		get
		{
			return Distance;
		}
	}

	public float speed
	{
		get
		{
			return Speed;
		}
	}


	public int arrowIndex
	{
		get
		{
			return ArrowIndex;
		}
	}

	public int arrowTaskIndex
	{
		get
		{
			return ArrowTaskIndex;
		}
	}


	public float arrowRate
	{
		get
		{
			return ArrowRate;
		}
	}


	public CanvasRenderer[] renderers
	{
		get
		{
			return Renderers;
		}
	}


	public RectTransform rectTransform
	{
		get
		{
			return rTransform;
		}
	}

	public bool active
	{
		get
		{
			return Active;
		}
	}
	#endregion


	#region Awake

	private void Awake()
	{
		// Hidden in Awake, before any mission event from TutorialManager.Start can show it.
		Unabled();

		// Subscribed in Awake so the first event, fired from TutorialManager.Start, is not missed.
		TutorialManager.OnMissionAndTaskChange += MissionAndTaskChange;
	}

	#endregion


	#region Start - Update

	private void Start()
	{
		rTransform = GetComponent<RectTransform>();
		// The rest position is read once; moving the arrow elsewhere later leaves it bobbing
		// around the old spot.
		StartPos = rTransform.anchoredPosition;
	}


	private void Update()
	{
		if( Active )
		{
			// Every ArrowRate seconds the direction flips, so a full bob at 0.3 takes 0.6 s.
			if( Time.time > NextPos )
			{
				NextPos = Time.time + ArrowRate;

				State = !State;

				if( MoveCoroutine != null )
				{
					StopCoroutine( MoveCoroutine );
				}

				// Only one move runs; the previous one is stopped mid-way.
				MoveCoroutine = StartCoroutine( ChangePosition( State ) );
			}
		}
	}


	private IEnumerator ChangePosition( bool state )
	{
		switch( Direction )
		{
			case ArrowDirection.Top:
				TargetPos = new Vector2( StartPos.x, StartPos.y + Distance );
				break;
			case ArrowDirection.Bottom:
				TargetPos = new Vector2( StartPos.x, StartPos.y - Distance );
				break;
			case ArrowDirection.Right:
				TargetPos = new Vector2( StartPos.x + Distance, StartPos.y );
				break;
			case ArrowDirection.Left:
				TargetPos = new Vector2( StartPos.x - Distance, StartPos.y );
				break;
		}

		if( state )
		{
			while( !Utilities.Vector2Approximately( rTransform.anchoredPosition, TargetPos ) )
			{
				// Speed is units per 0.02 s step: Distance 7 and Speed 20 reach the target in one
				// step.
				rTransform.anchoredPosition = Vector2.MoveTowards( rTransform.anchoredPosition, TargetPos, Speed );
				yield return new WaitForSeconds( 0.02f );
			}
		}
		else
		{
			while( !Utilities.Vector2Approximately( rTransform.anchoredPosition, StartPos ) )
			{
				rTransform.anchoredPosition = Vector2.MoveTowards( rTransform.anchoredPosition, StartPos, Speed );
				yield return new WaitForSeconds( 0.02f );
			}
		}
	}

	#endregion


	#region Unabled arrow

	/// <summary>
	/// Desactiva la flecha
	/// </summary>
	private void Unabled()
	{
		foreach( CanvasRenderer cRend in Renderers )
		{
			cRend.SetAlpha( 0 );
		}
	}

	#endregion


	#region Enable / Unable arrow

	/// <summary>
	/// Método que tiene como parámetro dos números correspondientes a la misión y una tarea especifica (respectivamente)
	/// y si son iguales a los parámetros predefinidos de la clase, mostrara la flecha
	/// </summary>
	/// <param name="MIndex">Número correspondiente a la/s misión/es</param>
	/// <param name="TIndex">Número correspondiente a la/s tarea/s de la misión</param>
	private void MissionAndTaskChange( int MIndex, int TIndex )
	{
		if( ArrowIndex == MIndex && ArrowTaskIndex == TIndex )
		{
			Active = true;
			if( Renderers.Length > 0 )
			{
				// Stopping the opposite fade keeps both from running at once on the same
				// renderers.
				StopCoroutine( "UnabledArrow" );
				StartCoroutine( "EnabledArrow" );
			}
		}
		else
		{
			Active = false;
			if( Renderers.Length > 0 )
			{
				StopCoroutine( "EnabledArrow" );
				StartCoroutine( "UnabledArrow" );
			}
		}
	}

	#endregion


	#region Coroutines to Enable / Unable

	/// <summary>
	/// Corrutina: Hace que la flecha tenga Alpha de 1
	/// </summary>
	/// <returns>Una corrutina</returns>
	private IEnumerator EnabledArrow()
	{
		while( !Mathf.Approximately( Renderers[ 0 ].GetAlpha(), 1f ) )
		{
			foreach( CanvasRenderer cRend in Renderers )
			{
				// 0.05 per 0.02 s step fades fully in twenty steps, about 0.4 s.
				cRend.SetAlpha( Mathf.MoveTowards( cRend.GetAlpha(), 1f, 0.05f ) );
			}

			yield return new WaitForSeconds( 0.02f );
		}
	}


	/// <summary>
	/// Corrutina: Hace que la flecha tenga Alpha de 0
	/// </summary>
	/// <returns>Una corrutina</returns>
	private IEnumerator UnabledArrow()
	{
		while( !Mathf.Approximately( Renderers[ 0 ].GetAlpha(), 0f ) )
		{
			foreach( CanvasRenderer cRend in Renderers )
			{
				cRend.SetAlpha( Mathf.MoveTowards( cRend.GetAlpha(), 0f, 0.05f ) );
			}

			yield return new WaitForSeconds( 0.02f );
		}
	}

	#endregion


	#region Destroy Event

	private void OnDestroy()
	{
		// The event is static, so without this a destroyed arrow would still receive calls.
		TutorialManager.OnMissionAndTaskChange -= MissionAndTaskChange;
	}

	#endregion

}
