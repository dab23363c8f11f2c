/*
 * Keeps one character's speed and health, saves them under a key built from the sibling Item's
 * order, and pushes them to the character menu and to GameEquiped. Start wires the item button to
 * the menu, can wipe the saved record, then loads it. Update reports the character to the menu the
 * first frame it is bought. It sends the stats to GameEquiped once each time the character becomes
 * equipped, and refreshes the level text and the average bar.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Item))]
public class CharacterItem : MonoBehaviour {

	/// <summary>
	/// The main item.
	/// </summary>
	[System.NonSerialized]public Item mainItem;
	[Space (10f)]
	public int Speed = 5;
	public int Health = 100;

	public int Level;

	[Space (10f)]
	public Text TextLevel;
    /// <summary>
    /// The scroll average.
    /// </summary>
	public Scrollbar ScrollAverage;

	/// <summary>
	/// The character manager.
	/// </summary>
	CharacterMenu CM;

	bool FirstSelect;

	[Space (10f)]
	public bool DeleteData;

	public bool isSelected{get{if(mainItem){return mainItem.IsSelected();}return false;}}

	public bool isBought{get{if(mainItem){return mainItem.IsBought();}return false;}}

	GameEquiped GE;

	bool SetE;

	// Use this for initialization
	void Start () {
		CM = CharacterMenu.CMenu;

		GE = GameEquiped.GEquiped;

		mainItem = GetComponent<Item>();

		mainItem.ButtonItem.onClick.AddListener(SelectWeapon);

		// For ItemOrder 3 the key is "characterPrefix3"; Start must set it before SetDeleteData
		// and LoadData use it.
		dataPath = string.Format("characterPrefix{0}", mainItem.ItemOrder);

		if(DeleteData){
			SetDeleteData();
			DeleteData = false;
		}

		LoadData();
	}

	string dataPath;

	void SetDeleteData(){
		if(SerializationManager.DataExist(dataPath)){
			SerializationManager.DestroyData(dataPath);
		}
	}
	// Update is called once per frame
	void FixedUpdate () {
		if(ScrollAverage){
			ScrollAverage.value = 0;
		}
	}

	void Update () {

		if(mainItem.IsBought() && !FirstSelect){
			CM.SetCharacterParameters(this, mainItem.IsLocked());

			FirstSelect = true;
		}

		if(mainItem.currentEquip){
			// SetE makes the push happen once per equip; it resets while unequipped, so a later
			// re-equip sends again.
			if(!SetE){
				GE.SetCharacterParameters(Health, Speed);
				SetE = true;
			}
		}else{
			SetE = false;
		}

		if(TextLevel){
			TextLevel.text = string.Format("Level {0}", Level);

			TextLevel.enabled = this.isBought;
		}

		if(ScrollAverage){
			// An int plus a float gives float division: Speed 5, Health 100, MaxSpeed 200 and
			// MaxHealth 6 give 105 / 206, about 0.51.
			ScrollAverage.size = (this.Speed + this.Health) / (CM.MaxSpeed + CM.MaxHealth);
		}
	}

    public void SetValues(float Speed, int Health){
		this.Speed = (int)Speed;
		this.Health = Health;

		// Refreshes the menu with the new values before they are saved.
		this.SelectWeapon();

		this.SaveData();

	}

    /// <summary>
    /// Selects the weapon.
    /// </summary>
    void SelectWeapon(){

		CM.SetCharacterParameters(this, mainItem.IsLocked());
	}

    public void SaveData()
    {

        CharacterValues DData = new CharacterValues(Speed, Health)
        {
        };
        SerializationManager.SaveData(DData, dataPath);
    }


    private void LoadData()
    {
        CharacterValues Data = new CharacterValues();

        // With no saved record the Inspector values stay.
        if (SerializationManager.DataExist(dataPath))
        {
            Data = SerializationManager.LoadData(Data, dataPath) as CharacterValues;

            Speed = Data.Speed;
            Health = Data.Health;
        }
    }
}
