/*
 * Places a button that toggles the tutorial dialog between shown and hidden. Each mission-and-task
 * change event is matched against ShPanels; on a match the button moves to that entry's position,
 * sliding or jumping according to MoveMode, and it stays active only while some entry matches.
 * Clicks flip a local State and call Show or Hide on the dialog held by the TutorialManager
 * instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShowHideButton : MonoBehaviour
{

	public TransitionMode MoveMode;

	#region Private variables

	// Serialize: This

	[SerializeField] private SHPanel[] ShPanels;

	[Space( 5 )]
	[SerializeField] private Button ButtonShowHide;

	// Serialize: Bias

	[SerializeField] private float TranslationSpeed = 20f;


	// Bias
	private TutorialManager TManager;
	private Coroutine MoveCoroutine;
	/// <summary>
	/// Starts true, so the first click hides the dialog.
	/// </summary>
	private bool State = true; // Estado de visualización del dialogo
	#endregion


	#region Public properties

	public float translationSpeed
	{
		get
		{
			return TranslationSpeed;
		}
	}

	#endregion


	#region Start

	// Awake, as TArrow does, so the first event, fired from TutorialManager.Start, is not missed.
	private void Awake()
	{
		// Hidden until a matching mission and task event arrives.
		ButtonShowHide.gameObject.SetActive( false );
		TutorialManager.OnMissionAndTaskChange += MissionAndTaskChange;
	}

	private void Start()
	{
		TManager = TutorialManager.tManager;

		ButtonShowHide.onClick.AddListener( ShowHideDialog );
	}

	private void OnDestroy()
	{
		TutorialManager.OnMissionAndTaskChange -= MissionAndTaskChange;
	}


	private void MissionAndTaskChange( int mIndex, int tIndex )
	{
		bool state = false;

		// With duplicate entries the last match wins in either mode, since each new move stops the
		// previous one.
		for( int i = 0; i < ShPanels.Length; i++ )
		{
			if( ShPanels[ i ].missionIndex == mIndex && ShPanels[ i ].taskIndex == tIndex )
			{
				switch( MoveMode )
				{
					case TransitionMode.Translation:
						if( MoveCoroutine != null )
						{
							StopCoroutine( MoveCoroutine );
						}
						MoveCoroutine = StartCoroutine( MoveButton( ShPanels[ i ].position ) );
						break;
					case TransitionMode.Immediate:
						ButtonShowHide.image.rectTransform.anchoredPosition = ShPanels[ i ].position;
						break;
				}
				state = true;
			}
		}

		ButtonShowHide.gameObject.SetActive( state );
	}

	private IEnumerator MoveButton( Vector2 pos )
	{
		while( !Utilities.Vector2Approximately( ButtonShowHide.image.rectTransform.anchoredPosition, pos ) )
		{
			// MoveTowards steps at most TranslationSpeed units per 0.02 second wait; at 20 units,
			// a 100-unit move takes five steps.
			ButtonShowHide.image.rectTransform.anchoredPosition = Vector2.MoveTowards( ButtonShowHide.image.rectTransform.anchoredPosition, pos, TranslationSpeed );
			yield return new WaitForSeconds( 0.02f );
		}
	}

	#endregion


	#region Change State

	/// <summary>
	/// Muestra u oculta, dependiendo del caso, el cuadro de dialogo
	/// </summary>
	private void ShowHideDialog()
	{
		State = !State;

		if( State )
		{
			TManager.dialog.Show();
		}
		else
		{
			TManager.dialog.Hide();
		}
	}
	#endregion

}
