using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Runs the mission sequence and raises static mission events; the tutorial is skipped when its
/// save key exists.
/// </summary>
public class TutorialManager : MonoBehaviour
{

	#region Private variables

	[SerializeField] private ItemsManager IManager;
	[SerializeField] private DialogBox Dialog;

	[Space( 10 )]
	[SerializeField] private GameObject[] TutorialStuffs;

	[Space( 10 )]
	[SerializeField] private TutorialMission[] Missions;

	private static TutorialManager TManager;


	/// <summary>
	/// Static, so it carries over between scene loads until LoadData resets it in Awake.
	/// </summary>
	private static bool IsTutorialActive = true;

	private static string SaveDataTutorial = "TutorialSave";

	#endregion


	#region Public properties

	/// <summary>
	/// Propiedad que devuelve la clase gestora del tutorial
	/// </summary>
	public static TutorialManager tManager
		=> TManager;


	/// <summary>
	/// Propiedad que devuelve el dialogo encargado de hablar con el jugador
	/// </summary>
	public DialogBox dialog
		=> Dialog;


	/// <summary>
	/// Propiedad que retorna las misiones del tutorial
	/// </summary>
	public TutorialMission[] missions
		=> Missions;


	/// <summary>
	/// Propiedad que retorna la misión actual del tutorial
	/// </summary>
	public static int currentMission
		=> CurrentMission;

	private static int CurrentMission;


	/// <summary>
	/// Propiedad que devuelve o pasa la tarea actual del tutorial
	/// </summary>
	public static int currentTask
	{
		get
		{
			return CurrentTask;
		}

		set
		{
			CurrentTask = value;
		}
	}

	private static int CurrentTask;


	public static bool isTutorialActive
		=> IsTutorialActive;

	#endregion


	#region Delegates and Events

	/// <summary>
	/// Delegado que se llama cuando cambie la misión del tutorial,
	/// tiene como parámetro el index de la misión
	/// </summary>
	public static event UnityAction<int> OnMissionChanged;


	/// <summary>
	/// Delegado que se llama cuando cambie la misión Y tarea del tutorial,
	/// tiene como parámetros el index de la misión Y tarea, respectivamente
	/// </summary>
	public static event UnityAction<int, int> OnMissionAndTaskChange;


	/// <summary>
	/// Delegado que se llama cuando sucede un evento dentro del tutorial
	/// </summary>
	public static event UnityAction OnTutorialEvent;

	#endregion


	#region SaveData Keys

	/// <summary>
	/// La propiedad de acceso al key de guardado de datos del tutorial
	/// </summary>
	public static string saveDataTutorial
		=> SaveDataTutorial;

	#endregion


	#region Awake

	private void Awake()
	{
		// Last one to Awake becomes the global instance.
		TManager = this;

		LoadData();

		// Starting the tutorial wipes the item data first.
		if( IsTutorialActive )
		{
			DeleteAllData();
		}
	}


	private void DeleteAllData()
	{
		IManager.DeleteAllData();
	}

	#endregion


	#region Start

	private void Start()
	{
		if( IsTutorialActive )
		{
			InitializeMission();
			SetButtonListeners();

			SetFirstMission();

			// Fired in Start so listeners subscribed in their Awake receive mission 0, task 0.
			CallMissionChangedEvent( 0 );
			CallMissionAndTaskEvent( 0, 0 );
		}
		else
		{
			SetTutorialInactive();
		}


		// Subscribed even when inactive; the event is static, so it is unsubscribed in OnDestroy.
		TutorialMission.OnMissionComplete += MissionCompleted;
	}


	private void OnDestroy()
	{
		TutorialMission.OnMissionComplete -= MissionCompleted;

		foreach( TutorialMission M in Missions )
		{
			M.Release();
		}
	}


	private void SetTutorialInactive()
	{
		Dialog.gameObject.SetActive( false );

		foreach( GameObject Go in TutorialStuffs )
		{
			Go.gameObject.SetActive( false );
		}

	}
	#endregion


	#region Set Data and Initial Mission

	/// <summary>
	/// Revisa si el mensaje del tutorial ya ha sido mostrado antes o no
	/// </summary>
	private void LoadData()
	{
		IsTutorialActive = !SerializationManager.DataExist( SaveDataTutorial );
	}


	/// <summary>
	/// Muestra en el cuadro de Dialogo el mensaje principal como inicial del tutorial,
	/// Lo activa.
	/// </summary>
	private void SetFirstMission()
	{
		CurrentMission = 0;
		CurrentTask = 0;
		Dialog.Write( Missions[ CurrentMission ].speech );
		Missions[ CurrentMission ].SetMission( Dialog );
	}


	/// <summary>
	/// Método que inicializa las misiones, llamando al su método Initialize.
	/// </summary>
	private void InitializeMission()
	{
		for( int i = 0; i < Missions.Length; i++ )
		{
			// Every mission gets the full array.
			Missions[ i ].Initialize( Missions );
		}
	}


	/// <summary>
	/// Método que recibe un método para cada botón en las tareas
	/// </summary>
	private void SetButtonListeners()
	{
		for( int i = 0; i < Missions.Length; i++ )
		{
			for( int j = 0; j < Missions[ i ].list.taskButtons.Length; j++ )
			{
				Missions[ i ].list.taskButtons[ j ].onClick.AddListener( ButtonEvent );
			}
		}
	}
	#endregion


	#region Events

	/// <summary>
	/// Método que corresponde a un evento de un botón
	/// </summary>
	private void ButtonEvent()
	{
		CallTutorialEvent();
	}


	/// <summary>
	/// Método que llama un evento del tutorial
	/// </summary>
	private void CallTutorialEvent()
	{
		OnTutorialEvent?.Invoke();
	}


	/// <summary>
	/// Método que llama un evento del tutorial y recibe como parámetros: el número de misión y el número de tarea
	/// </summary>
	/// <param name="MissionIndex">El número de la misión que buscará al evento</param>
	/// <param name="TaskIndex">El número de la tarea que buscará al evento</param>
	public static void CallMissionAndTaskEvent( int MissionIndex, int TaskIndex )
	{
		OnMissionAndTaskChange?.Invoke( MissionIndex, TaskIndex );
	}
	#endregion


	#region Goal Completed

	/// <summary>
	/// Ocurre cuando el objetivo actual se completo,
	/// si hay una siguiente cambia a esta, incluyendo tema de diálogos,
	/// si no lo hay, termina el tutorial.
	/// </summary>
	private void MissionCompleted()
	{
		// The events fire before the bounds check, so after the last mission listeners receive an
		// index equal to Missions.Length.
		CurrentMission++;

		CallMissionAndTaskEvent( CurrentMission, 0 );
		CallMissionChangedEvent( CurrentMission );

		if( CurrentMission < Missions.Length )
		{
			Dialog.Write( Missions[ CurrentMission ].speech );
			Missions[ CurrentMission ].SetMission( Dialog );
		}
		else
		{
			// Only after the last mission is the tutorial turned off and saved, so later loads
			// skip it.
			IsTutorialActive = false;
			Dialog.Hide();

			SaveData();
		}
	}

	#endregion


	#region Save game

	private void SaveData()
	{
		// Only the save key's existence is checked on load; the value is never read here.
		bool dataWillSave = true;

		SerializationManager.SaveData( dataWillSave, SaveDataTutorial );
	}


	#endregion


	#region Mission changed

	private void CallMissionChangedEvent( int index )
	{
		OnMissionChanged?.Invoke( index );
	}
	#endregion


	#region Destroy Data

	public void ClearData()
	{
		if( SerializationManager.DataExist( SaveDataTutorial ) )
		{
			SerializationManager.DestroyData( SaveDataTutorial );
		}
	}
	#endregion

}
