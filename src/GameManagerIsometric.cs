using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System;

/// <summary>
/// Drives the HUD counters, gun and health displays, and raises the pause event.
/// </summary>
public class GameManagerIsometric : MonoBehaviour
{
	//********** This script has all the principal controls of the game **********

	public static GameManagerIsometric GManagerI;

	// **** Coins Parameters
	public static int Coins;						//The coins of the game.
	private float LastValue;						//This is used to show the value.
	public float AddCoinsSpeed = 0.1f;


	public static int Gems;							//The gems of the game.
	private float LastValueG;
	public float AddGemsSpeed = 0.1f;

	private float DifferenceC;
	private float DifferenceG;



	public PlayerIsometric Player;					//This is the player.
	public Camera PlayerCamera;						//Player camera.
	private ChangeOfWeapons CH;
	//****

	//**** Gun UI parameters
	[Space (10)]
	public Text TextBullets;
	public Text TextCartridge;
	//*****
	[Space(5)]
	public Image ImageOverheat;
	//****

	[Space (10)]
	[Header ("UI")]
	//**** Player Panel parameters
	public Image ImagePlayer;
	public Text TextPlayrName;
	//****

	[Space (5)]
	public Text TextCoins;							//Coins text.
	public Text TextGems;

	//****** Health parameters
	[Space (10)]
	public Scrollbar ScrollHealth;					//Health of the player.
	public Text TextHealth;
	//****


	//Effect when the player is damaged.
	public Image ImageDamageEffect;
	//*****

	public string PlayerTag = "Player";				//Player tag to know if the player is die.
	public string[] IgnoredTags = new string[]{"Ignored"};

	//********* Game over
	[Space (10)]
	public float GameOverTime = 1;
	//***********
	#region MOBILE
	[Space(10)]
	[Header("UI")]
	//Mobile buttons
	public AxisTouchButton MobileReloadButton;
	[Space(10)]
	public bool MobileInput;

	#endregion

	[Serializable]														// Used to save data.
	public class GameAxis
	{
		public string VerticalAxis = "Vertical";
		public string HorizontalAxis = "Horizontal";
		public string MouseXAxis = "Mouse X";
		public string MouseYAxis = "Mouse Y";
	}
		
	public bool gameOverState {
		get;
		set;
	}																						//This is used by the componnets that desactivate after the game over.


	[System.NonSerialized]public bool GamePause;											//This is used to pause the game.
	private bool LastPauseState;

	public static event EventHandler<GameOverArg> OnGameOver;
	public static event EventHandler<PauseArg> OnGamePauseChanged;							//This event is called when the game has paused.

	private bool Overheat;
	private WeaponOverheating WO;
	public WeaponOverheating wOverheating {
		get { return WO; }
	}

	private bool lastGameOverState = false;

	void Awake()
	{
		GManagerI = this;
	}

	private Pause PS;

	void Start()
	{
		PS = Pause.PauseM;

		if (Player) 
		{
			CH = Player.GetComponent<ChangeOfWeapons> ();
		}
	}

	public void SetOverheat(bool state, WeaponOverheating weaponO) 
	{
		Overheat = state;
		WO = weaponO;
	}

	void Update()
	{
		// The counter rolls at a speed set by the gap recorded at the last add. With gap 500 and
		// speed 0.1, that is 0.1 * 7 * 5 = 3.5 per second.
		LastValue = Mathf.MoveTowards (LastValue, Coins, AddCoinsSpeed * Time.deltaTime * 7 * (DifferenceC / 100));

		if (TextCoins) {
			// Truncated, so the text reads 0 until LastValue reaches 1.
			TextCoins.text = ((int)LastValue).ToString ();
		}


		LastValueG = Mathf.MoveTowards (LastValueG, Gems, AddGemsSpeed * Time.deltaTime * 7 * (DifferenceG / 100));

		if (TextGems) {
			TextGems.text = ((int)LastValueG).ToString ();
		}


		if (lastGameOverState != gameOverState)
		{
			Debug.Log ("Game over event");
			lastGameOverState = gameOverState;

			if (gameOverState)
			{
				CallgameOverEvent ();
			}
		}

		if (CH) {

			#region GUN UI
			// Overheating weapons show a fill bar instead of ammo numbers.
			if (!Overheat) 
			{
				TextBullets.text = CH.Weapons [CH.ActiveWeapon].Bullets.ToString ();
				TextCartridge.text = CH.Weapons [CH.ActiveWeapon].BulletsInCartridge.ToString ();
			} 
			else 
			{
				if (WO) 
				{
					ImageOverheat.fillAmount = WO.overheatPorcent;
				}
			}
			#endregion
		}
		else 
		{
			// Keeps looking up the weapon component, since the player may be spawned after Start.
			if (Player) 
			{
				CH = Player.GetComponent<ChangeOfWeapons> ();
			}
		}

		// Skips the update when TotalHealth is 0, avoiding a division by zero.
		if (Player &&	Player.TotalHealth > 0) 
		{
			ScrollHealth.size = (float)Player.Health / (float)Player.TotalHealth;
			// Example: 37 of 120 gives 30.8, shown as "30 %".
			string HText = ((int)(Player.Health * 100f / Player.TotalHealth)).ToString () + " %";
			TextHealth.text = HText;
		}




		//****
		if (LastPauseState != GamePause)					//If the last pause sate has change.
		{
			CallPauseEvent ();

			LastPauseState = GamePause;						//Update the last pause state.
		} 
	}




	private void CallgameOverEvent()
	{
		// Copying to a local first avoids a race with unsubscribing between the check and the
		// call.
		EventHandler<GameOverArg> handler = OnGameOver;

		if (handler != null) 
		{
			handler (this, new GameOverArg (false));
		}
	}

	//****
	public int GetCoins()
	{
		return Coins;//Return the coins.
	}
		
	public void AddCoins(int CoinValue)
	{
		Coins += CoinValue;	//Increse the coins.
		DifferenceC = Mathf.Abs (Coins - LastValue);
	}

	public void SetCoins(int Value)
	{
		Coins = Value;											//Set the coins.
		DifferenceC = Mathf.Abs (Coins - LastValue);
	}
		
	public void AddGems(int GemsValue)
	{
		//Increse the gems.
		Gems += GemsValue;

		DifferenceG = Mathf.Abs (Gems - LastValueG);
	}
	//****

	void OnDestroy()
	{
		// Coins and Gems are static, so they would otherwise carry into the next scene.
		Coins = 0;
		Gems = 0;
	}

	void Revive() 
	{
		//Revive the player if there is one.
		if (Player)
		{  
			gameOverState = false;

			Player.RevivePlayer ();
		}
			
		PS.Revive ();

		GamePause = false;

		CallPauseEvent ();
	}




	//*** The event to pause the game
	private void CallPauseEvent()
	{
		//If some class is subscribe to this vent.
		EventHandler<PauseArg> handler = OnGamePauseChanged;		

		if (handler != null) 							
		{
			handler (this, new PauseArg (GamePause));			//Send the state of the pause(Paused/Continue).
		}
	}
	//***
}
