/*
 * Shows the details of the character last picked through SetCharacterParameters and acts on it.
 * Each CharacterItem calls into the static CMenu set in Awake, which stores the stats, the chosen
 * item and its lock state. Update then eases the speed and health bars toward those values and
 * refreshes the name, level, state icon and action button text every frame. The action button
 * buys, equips or unequips the chosen item through the ItemsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterMenu : MonoBehaviour {

    public static CharacterMenu CMenu;

	public UnityEngine.UI.Text TextCharacterName;

	public UnityEngine.UI.Text CharacterLevel;

	public UnityEngine.UI.Text TextSpeedValue;

	public UnityEngine.UI.Text TextHealthValue;

	public UnityEngine.UI.Text TextLevelRequire;


	[Space (10f)]
	[Header("Character Parameters")]
	public float SmoothSpeed = 0.02f;

	[Space (5f)]
	public int MaxSpeed = 200;
	
	public float MaxHealth = 6;

	public UnityEngine.UI.Image CharacterImage;
	/// <summary>
	/// The lock.
	/// </summary>
	[Space (10f)]
	public GameObject Lock;

	public UnityEngine.UI.Image ImageState;

	public UnityEngine.UI.Scrollbar ScrollSpeed;

	public UnityEngine.UI.Scrollbar ScrollHealth;

	[Space (10f)]
	public UnityEngine.UI.Button ButtonUpgrade;

	public UnityEngine.UI.Button ActionButton;

	public UnityEngine.UI.Text TextActionButton;


	int CSpeed;
	float CHealth;

	bool locked;

	/// <summary>
	/// Static, so the chosen character is shared by every menu instance.
	/// </summary>
	public static CharacterItem currentI;

    public bool SomeItemBuy { get { return SomethingBuy; } }

    bool SomethingBuy;

    ItemsManager IM;

	// Use this for initialization
	void Awake () {

        // Set in Awake so it is ready before other components read it in their Start.
        CMenu = this;

    }
		

	void Start () {

        IM = ItemsManager.IManager;

		ButtonUpgrade.onClick.AddListener(UpgradeCharacter);

		ActionButton.onClick.AddListener(EquipUnequip);

		// Needs IM, so it runs after the lookup above.
		ClearUI();
	
	}
	
	// Update is called once per frame
	void Update () {

		if(currentI){if(currentI.isBought){ SomethingBuy = true;}}

		// A zero value leaves its bar and text alone. The int division truncates to a whole
		// percent: CSpeed 5 with MaxSpeed 200 gives 500 / 200 = 2, so a target size of 0.02.
		// MoveTowards moves the bar at most SmoothSpeed per frame.
		if(CSpeed != 0){ ScrollSpeed.size = Mathf.MoveTowards(ScrollSpeed.size, ((CSpeed * 100) / MaxSpeed) * 0.01f, SmoothSpeed);

		TextSpeedValue.text = CSpeed.ToString();}

		if(CHealth != 0){ ScrollHealth.size = Mathf.MoveTowards(ScrollHealth.size, ((CHealth * 100) / MaxHealth) * 0.01f, SmoothSpeed);

		 TextHealthValue.text = CHealth.ToString();}

		 if(currentI){

			 // Locked items show the level they need and the lock, and hide the state icon.
			 TextLevelRequire.text = locked ? "Require Level " + currentI.mainItem.LevelRequire:string.Empty;

			 Lock.SetActive(locked);

			 ImageState.enabled = !locked;

			 ImageState.sprite = currentI.mainItem.IsInUse() ? IM.SpriteCheck : IM.ClearSprite;


			TextCharacterName.text = currentI.mainItem.Name;

			if(currentI.mainItem.IsBought()){
				TextActionButton.text = currentI.mainItem.IsInUse() ? "Clear":"Equip";
			}else{
				TextActionButton.text = "Buy";
			}

			 CharacterLevel.text = "Level " + currentI.Level;

			 CharacterImage.sprite = currentI.mainItem.sprite2;

             if (!currentI.mainItem.IsInUse()){ ActionButton.gameObject.SetActive(true);}else{ ActionButton.gameObject.SetActive(false);}
		 }
	}
    /// <summary>
    /// Sets the character parameters.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="lockState">If set to <c>true</c> lock state.</param>
    public void SetCharacterParameters(CharacterItem item, bool lockState){

        CSpeed = item.Speed;

        CHealth = item.Health;

        currentI = item;

        locked = lockState;

        // Notifies any component on this object that has a CallEvent method; DontRequireReceiver
        // keeps it quiet when none exists.
        this.gameObject.SendMessage("CallEvent", SendMessageOptions.DontRequireReceiver);
    }

	void ClearUI(){
		CharacterImage.sprite = IM.ClearSprite;

		TextCharacterName.text = string.Empty;

		TextActionButton.text = string.Empty;

		CharacterLevel.text = string.Empty;

		Lock.SetActive(false);

        ImageState.enabled = false;

		ScrollSpeed.size = 0f;

		TextSpeedValue.text = 0.ToString();

		ScrollHealth.size = 0f;

		TextHealthValue.text = 0.ToString();
	}

    /// <summary>
    /// Upgrades the character.
    /// </summary>
    void UpgradeCharacter(){

	}

    /// <summary>
    /// Buys, equips or unequips the character.
    /// </summary>
    void EquipUnequip()
    {

        if (currentI)
        {
            if (!currentI.mainItem.IsBought())
            {
                // Locked items cannot be bought; the money type picks coins (false) or gems
                // (true).
                if(!currentI.mainItem.IsLocked()){
					if(currentI.mainItem.MoneyType == Item.Types.Coins){
						IM.IProcessor.ProcessBuy(currentI.mainItem, false);
					}else if(currentI.mainItem.MoneyType == Item.Types.Gems){
						IM.IProcessor.ProcessBuy(currentI.mainItem, true);
					}
                
                }

            }else{

                if(!currentI.mainItem.IsInUse()){

					// When no slot is free, a random slot of this item's category is emptied first
					// so that EquipEvent has room.
					if(!IM.IsPosibleEquip(currentI.mainItem.ItemIndex)){
						int randIndex = Random.Range(0, IM.Data[currentI.mainItem.ItemIndex].EquipedI.Length);

						IM.Data[currentI.mainItem.ItemIndex].EquipedI[randIndex].Unequip();
					}

                IM.EquipEvent(ref currentI.mainItem.currentEquip, currentI.mainItem, currentI.mainItem.ItemIndex);

                }else{
                // When the item is already in use, clicking empties its slot.
                if (currentI.mainItem.currentEquip){currentI.mainItem.currentEquip.Unequip(); }
                }

            }
        }
    }
}
