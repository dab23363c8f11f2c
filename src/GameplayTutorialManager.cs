/*
 * Runs a one-time gameplay tutorial: once SmoothIntroGame reports its intro ended, it waits
 * StartTime, pauses the game, shows each panel for its duration in order, then unpauses and marks
 * the tutorial ended. A save entry, written as soon as the intro ends, makes a later Start that
 * finds it skip straight to the ended state. Locked buttons stay disabled until the tutorial ends;
 * then all panel renderer objects are deactivated once. Toggling ClearData deletes the entry on
 * the next Update or gizmo draw.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameplayTutorialManager : MonoBehaviour
{

	#region Bias

	[SerializeField] private TutorialPanel[] TutorialPanels;

	[Space( 10 )]
	[SerializeField] private bool ClearData;

	private bool StartOff;
	private bool SetCoroutine;
	private bool Off;
	private bool FirstTime;

	private GameManagerIsometric GMI;

	private bool IsWorking;

	#endregion


	#region Locked Buttons

	[Space( 10 )]
	[SerializeField] private Button[] LockedButtons;

	#endregion


	#region Private variables

	// Serialize: Bias
	[SerializeField] private float StartTime = 1f;
	[SerializeField] private float TimeToOff = 5f;
	[SerializeField] private float LerpTime = 1f;


	// Bias
	private bool Ended;
	private bool SetActiveFalse;
	private bool SetSaveData;
	private bool DataExist;

	private SmoothIntroGame SIG;

	private bool SetOn;



	#endregion


	#region Save data

	private string SaveDataPath = "GameplayTutorialSave";

	#endregion



	#region Public Properties

	public bool isWorking
	{
		get
		{
			return IsWorking;
		}
	}

	#endregion


	#region Start

	private void Start()
	{
		GMI = GameManagerIsometric.GManagerI;
		SIG = SmoothIntroGame.sIntroGame;

		SetPanels( false );

		// Read once per scene load, so the save written in Update during this session does not
		// stop the tutorial that is running.
		DataExist = SerializationManager.DataExist( SaveDataPath );

		if( DataExist )
		{
			IsWorking = false;
			Ended = true;
		}

		SetButtons();
	}

	#endregion


	#region Locked buttons

	private void SetButtons()
	{
		if( LockedButtons.Length > 0 )
		{
			for( int i = 0; i < LockedButtons.Length; i++ )
			{
				if( !Ended )
				{
					LockedButtons[ i ].enabled = false;
				}
				else
				{
					LockedButtons[ i ].enabled = true;
				}
			}
		}
	}

	#endregion


	#region Set Panels

	private void SetPanels( bool state )
	{
		for( int i = 0; i < TutorialPanels.Length; i++ )
		{
			if( !state )
			{
				TutorialPanels[ i ].Hide();
			}
			else
			{
				TutorialPanels[ i ].Show();
			}
		}
	}

	#endregion


	#region Update

	private void Update()
	{
		ClearSaveData();

		// Reset from the intro every frame; with saved data this alone sets it, but Ended already
		// being true keeps ShowPanels from starting.
		IsWorking = SIG.isEnded;

		if( !DataExist )
		{
			bool data = true;

			if( SIG.isEnded )
			{
				IsWorking = true;

				// Keeps the save to one write even though this branch runs every frame after the
				// intro ends.
				if( !SetSaveData )
				{
					SerializationManager.SaveData( data, SaveDataPath );
					SetSaveData = true;
				}
			}
		}

		// SetCoroutine keeps later frames from starting a second ShowPanels.
		if( IsWorking && !Ended && !SetCoroutine )
		{
			StartCoroutine( "ShowPanels" );
			SetCoroutine = true;
		}

		if( Ended && !SetActiveFalse )
		{
			for( int i = 0; i < TutorialPanels.Length; i++ )
			{
				for( int j = 0; j < TutorialPanels[ i ].panelRenderers.Length; j++ )
				{
					TutorialPanels[ i ].panelRenderers[ j ].gameObject.SetActive( false );
				}
			}

			SetButtons();

			SetActiveFalse = true;
		}
	}

	#endregion


	#region Save data - Clear

	private void ClearSaveData()
	{
		if( ClearData )
		{
			SerializationManager.DestroyData( SaveDataPath );
			ClearData = false;
		}
	}

	#endregion


	#region Coroutines

	private IEnumerator ShowPanels()
	{
		yield return new WaitForSeconds( StartTime );

		// With three panels of duration 2, the game stays paused for about 6 seconds.
		GMI.GamePause = true;
		for( int i = 0; i < TutorialPanels.Length; i++ )
		{
			TutorialPanels[ i ].Show();
			yield return new WaitForSeconds( TutorialPanels[ i ].duration );
			TutorialPanels[ i ].Hide();
		}
		GMI.GamePause = false;

		Ended = true;
	}


	#endregion


	#region Gizmos

	private void OnDrawGizmos()
	{
		ClearSaveData();
	}

	#endregion


	#region Nested Classes

	[System.Serializable]
	public class TutorialPanel
	{
		[SerializeField] private CanvasRenderer[] PanelRenderers;
		[SerializeField] private float Duration;


		public CanvasRenderer[] panelRenderers
		{
			get
			{
				return PanelRenderers;
			}
		}

		public float duration
		{
			get
			{
				return Duration;
			}
		}


		/// <summary>
		/// Runs within one frame with no yield: each pass lerps every renderer 10% toward 0.7 (0,
		/// then 0.07, then 0.133) until Mathf.Approximately says the first renderer's alpha equals
		/// 0.7, so the change shows at once.
		/// </summary>
		public void Show()
		{
			while( !Mathf.Approximately( PanelRenderers[ 0 ].GetAlpha(), 0.7f ) )
			{
				for( int i = 0; i < PanelRenderers.Length; i++ )
				{
					PanelRenderers[ i ].SetAlpha( Mathf.Lerp( PanelRenderers[ i ].GetAlpha(), 0.7f, 0.1f ) );
				}
			}
		}

		public void Hide()
		{
			while( !Mathf.Approximately( PanelRenderers[ 0 ].GetAlpha(), 0f ) )
			{
				for( int i = 0; i < PanelRenderers.Length; i++ )
				{
					PanelRenderers[ i ].SetAlpha( Mathf.Lerp( PanelRenderers[ i ].GetAlpha(), 0f, 0.1f ) );
				}
			}
		}
	}

	#endregion

}
