using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawns the equipped character and copies the lobby's chosen stats onto it and its weapons.
/// </summary>
public class EquipedManager : MonoBehaviour 
{
	//*********** This script set all the parameters to GameManager based on the items that had been equipped in the equip system ***********

	public static EquipedManager EManager;							//Save the reference of this script.

	public Button ButtonChangeWeapons;								//Button reference to change weapons in the equip system.
	public Button[] ButtonsChangeWeapons;							//Buttons reference to change weapons in the equip system.

	[Space(5)]
	[Header ("Player info")]
	public PlayerUI[] playerUI;										//Player data.

	[System.Serializable]
	public class PlayerUI 
	{
		public Sprite playerSprite;									//Player icon.
		public string name;											//Player name.
	}

	private PlayerIsometric CharacterPref;							//Equiped player character.

	[System.NonSerialized]
	public int[] WeaponsIndex;										//Equiped weapon index in the-in game/weapons.
	[System.NonSerialized]
	public int WIndex;												//Weapon equiped in the game.

	[Space(10)]
	public GameManagerIsometric GM;									//GameManager of the-in game.
	private ChangeOfWeapons CH;

	[Space(10)]
	public Transform[] PlayerSpawnPoints;							//Randome player spawn points in the game.

	public GameEquiped.CharacterParameters CP;						//Character data-to set.
	public GameEquiped.WeaponParameters[] WP;						//Weapons data-to set.

	void Awake() 
	{
		EManager = this;						//Save the static reference of this manager.

		// Removes the scene's placeholder player so only the spawned one exists. It is destroyed
		// immediately so the reference is gone before Start.
		if (GM.Player) 
		{
			DestroyImmediate (GM.Player.gameObject);
		}
	}

	void Start() 
	{
		// The spawn point array must not be empty, and CharacterPref must be set through
		// SetCharacterPrefab before Start.
		int Random = UnityEngine.Random.Range (0, PlayerSpawnPoints.Length);

		GM.Player = Instantiate (CharacterPref, PlayerSpawnPoints [Random].position, PlayerSpawnPoints [Random].rotation);

		ButtonChangeWeapons.onClick.AddListener (ChangeWeapon);				//Add event to button.

		for (int i = 0; i < ButtonsChangeWeapons.Length; i++) 
		{
			ButtonsChangeWeapons [i].onClick.AddListener (ChangeWeapon);	//Add event to button.
		}

		CH = GM.Player.GetComponent<ChangeOfWeapons> ();
	}

	private bool SetParams;													//If this parameters are set.
	private int CIndex;														//Player index to show theh data.

	void Update() 
	{
		// Guards against an index past the equipped list.
		if (WIndex < WeaponsIndex.Length) 			//If the array length is lower that target weapon.
		{
			CH.ActiveWeapon = WeaponsIndex [WIndex];//Set weapon.
		}

		//********* In this part set all the parameters of the player. *************
		if (!SetParams) 
		{
			GM.Player.Health = CP.Health;
			GM.Player.TotalHealth = CP.Health;
			GM.Player.MoveSpeed = CP.MoveSpeed;

			for (int i = 0; i < WeaponsIndex.Length; i++) 
			{
				CH.Weapons[WeaponsIndex[i]].Damage = WP[i].Damage;
				// ShootSpeed is shots per second and FireRate is the delay: 4 gives 0.25.
				CH.Weapons[WeaponsIndex[i]].FireRate = 1 / WP[i].ShootSpeed;

				// Ammo splits 30/70 with truncation: 100 gives 30 and 70, but 15 gives 4 and 10.
				// WP[i] pairs with WeaponsIndex[i], so the two arrays must be the same length.
				CH.Weapons[WeaponsIndex[i]].Bullets = (int)(WP[i].Ammo * 0.30f);
				CH.Weapons[WeaponsIndex[i]].TotalBullets = (int)(WP[i].Ammo * 0.30f);

				CH.Weapons[WeaponsIndex[i]].BulletsInCartridge = (int)(WP[i].Ammo * 0.70f);
				CH.Weapons[WeaponsIndex[i]].TotalCartridge = (int)(WP[i].Ammo * 0.70f);
			}

			SetParams = true;
		}
		//*****************

		//*** Activate or deactivate the button to change weapon. ***
		if (WeaponsIndex.Length > 1) 
		{
			ButtonChangeWeapons.gameObject.SetActive (true);
		} 
		else 
		{
			ButtonChangeWeapons.gameObject.SetActive (false);
		}

		//*** In this part set the UI data.
		GM.ImagePlayer.sprite = playerUI [CIndex].playerSprite;
		GM.TextPlayrName.text = playerUI [CIndex].name;
	}

	public void SetCharacterParams(GameEquiped.CharacterParameters CParams) 
	{
		CP = CParams;		//Set parameters of the player.
	}

	public void SetWeaponsParms(GameEquiped.WeaponParameters[] WParams) 
	{
		WP = WParams;		//Set parameters of the player weapon.
	}

	public void SetCharacterPrefab(PlayerIsometric pref) 
	{
		CharacterPref = pref;	//Save the prefab of the player.
	}

	public void SetCharacterIndex(int index) 
	{
		CIndex = index;							//Index to read the character data.
	}

	public void SetWeaponsIndex(int[] arrayIndex) 
	{
		WeaponsIndex = arrayIndex;				//Index of the weapon to read the character data.
	}

	void ChangeWeapon() 
	{
		// WIndex only toggles between 0 and 1.
		if (WIndex > 0) 
		{
			WIndex -= 1;							//Change weapon to next index in the array of the weapons.
		} 
		else 
		{
			WIndex += 1;							//Change weapon to next index in the array of the weapons.
		}

		// DontRequireReceiver keeps the call quiet if no component handles it.
		GM.Player.SendMessage ("SetSwicht", GM.Player.SwichtTime, SendMessageOptions.DontRequireReceiver);
	}
}
