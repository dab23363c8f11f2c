using System.Collections;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Typewriter dialog that fades its renderers in and out; State is true from Write or Show until
/// the next Hide.
/// </summary>
public class DialogBox : MonoBehaviour
{

	#region Private variables


	// Serialize: This

	[SerializeField] private Text TextDialog;
	[SerializeField] private DynamicUI UI;

	[Space( 10 )]
	[SerializeField] private Image DialogImage;

	[SerializeField] private Sprite DialogSprite;

	[Space( 10 )]
	[SerializeField] private CanvasRenderer[] Renderers;



	// Bias

	private string TargetText; // Texto a mostrar en el dialogo


	// State

	private bool State;


	#endregion


	#region Public variables and properties


	// Bias

	[Space( 5 )]
	[SerializeField] private float SmoothAlpha = 0.2f; // Velocidad de transición del dialogo

	/// <summary>
	/// La velocidad (estimada) del dialogo
	/// </summary>
	[Space( 10 )]
	[SerializeField] private float WriteSpeed = 10f;



	// Properties

	public Text text
		=> TextDialog;


	public DynamicUI ui
		=> UI;


	public Image dialogImage
		=> DialogImage;


	public Sprite dialogSprite
	{
		get
		{
			return DialogSprite;
		}

		set
		{
			DialogSprite = value;
			// Reassigning the sprite pushes it onto the image at once, not only at Start.
			SetImage();
		}
	}


	public float smoothAlpha
		=> SmoothAlpha;


	public float writeSpeed
		=> WriteSpeed;


	public bool state
		=> State;


	#endregion


	#region Start

	// Awake, so a Write from TutorialManager.Start on the first frame is not cleared after it began.
	private void Awake()
	{
		ClearText();
		SetImage();
	}

	void SetImage()
	{
		// Either reference may be unassigned; the image keeps its current sprite then.
		if( DialogImage && DialogSprite )
		{
			DialogImage.sprite = DialogSprite;
		}
	}

	#endregion


	#region Define Text Inmediatly

	public void SetTextImmediate( string message )
	{
		// String-named stop only halts a WriteText started by name, which every start in this
		// class is.
		StopCoroutine( "WriteText" );
		// Clearing first keeps the new message from being appended to half-typed text.
		ClearText();
		TextDialog.text = message;
	}

	#endregion


	#region Write and Show

	/// <summary>
	/// Inicia el método para escribir el texto
	/// </summary>
	/// <param name="Text">Texto a mostrar en el cuadro de dialogo</param>
	public void Write( string Text )
	{
		// Restarting the fade lets it keep running from the current alpha after a Hide faded part
		// way.
		StopCoroutine( "AlphaOne" );
		StartCoroutine( "AlphaOne" );

		// AlphaZero must stop or it would fight AlphaOne over the same renderers every 20 ms.
		StopCoroutine( "AlphaZero" );

		StopCoroutine( "WriteText" );
		ClearText();

		TargetText = Text;

		UI.SetState( true );

		StartCoroutine( "WriteText" );

		State = true;
	}


	public void Show()
	{
		StopCoroutine( "AlphaOne" );
		StartCoroutine( "AlphaOne" );

		StopCoroutine( "AlphaZero" );

		// Show keeps the current text and retypes TargetText onto it, so text left on screen gets
		// the message appended again.
		StopCoroutine( "WriteText" );

		UI.SetState( true );

		StartCoroutine( "WriteText" );

		State = true;
	}

	#endregion


	#region Hide

	/// <summary>
	/// Oculta el cuadro de dialogo, haciendo que su Alpha valga 0
	/// y limpia el texto del cuadro de dialogo
	/// </summary>
	public void Hide()
	{
		StopCoroutine( "AlphaOne" );

		StopCoroutine( "AlphaZero" );

		StopCoroutine( "WriteText" );
		// Text is cleared at once; only the box fades out.
		ClearText();

		UI.SetState( false );

		StartCoroutine( "AlphaZero" );

		State = false;
	}

	#endregion


	#region Coroutines

	/// <summary>
	/// Corrutina: Escribe el texto en el campo del dialogo con una
	/// velocidad declarada en 'WriteSpeed'
	/// </summary>
	/// <returns>Retorna un 'IEnumerator'</returns>
	private IEnumerator WriteText()
	{
		// TargetText must be set by Write before Show or this loop reads a null string.
		for( int i = 0; i < TargetText.Length; i++ )
		{
			TextDialog.text += TargetText[ i ];

			// The per-letter delay is divided by the length, so the whole text takes about
			// 1/WriteSpeed seconds: 10 and 50 letters wait 0.002 s each, clamped to at least one
			// frame by the engine.
			yield return new WaitForSeconds( ( 1 / WriteSpeed ) / TargetText.Length );
		}
	}


	/// <summary>
	/// Corrutina: Hace que visualmente el cuadro de dialogo desaparezca con un Alpha de 0
	/// </summary>
	/// <returns>Retorna un 'IEnumerator'</returns>
	private IEnumerator AlphaZero()
	{
		// Only the first renderer is checked; the array must hold at least one and all should
		// share its alpha.
		while( !Mathf.Approximately( Renderers[ 0 ].GetAlpha(), 0f ) )
		{
			foreach( CanvasRenderer CRend in Renderers )
			{
				// Steps of SmoothAlpha every 0.02 s: 0.2 fades from 1 to 0 in five steps, about
				// 0.1 s.
				CRend.SetAlpha( Mathf.MoveTowards( CRend.GetAlpha(), 0f, SmoothAlpha ) );
			}

			yield return new WaitForSeconds( 0.02f );
		}
	}


	/// <summary>
	/// Corrutina: Hace que visualmente el cuadro de dialogo aparezca con un Alpha de 1
	/// </summary>
	/// <returns>Retorna un 'IEnumerator'</returns>
	private IEnumerator AlphaOne()
	{
		while( !Mathf.Approximately( Renderers[ 0 ].GetAlpha(), 1f ) )
		{
			foreach( CanvasRenderer CRend in Renderers )
			{
				// Fade-in is ten times the fade-out step; at 0.2 one step of 2 reaches full alpha
				// immediately.
				CRend.SetAlpha( Mathf.MoveTowards( CRend.GetAlpha(), 1f, SmoothAlpha * 10 ) );
			}

			yield return new WaitForSeconds( 0.02f );
		}
	}



	/// <summary>
	/// Limpia visualmente el texto del cuadro de dialogo
	/// </summary>
	private void ClearText() =>
		TextDialog.text = string.Empty;

	#endregion

}
