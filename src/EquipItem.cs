/*
 * One equipment slot that shows an item's name and sprite and saves itself under a key made from
 * EquipIndex and EquipOrder. SetEquip fills the slot, marks the item equipped and saves. Unequip
 * releases the item, clears the slot and saves the empty state. On load the item is found again by
 * GameObject name, and the sprite by its index in IM.ItemSprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipItem : MonoBehaviour {


	public UnityEngine.UI.Text TextItemName;

	public UnityEngine.UI.Image ImageShowItem;

	[Space (10f)]
	public UnityEngine.UI.Button ButtonAction;

	[Space (10f)]
	public int IndexPrefab;

	Item CurrentItem;

     ItemsManager IM;
     [System.NonSerialized]public bool Used;

    public int EquipIndex;

    public int EquipOrder;

    [Space (10f)]
    public bool DeleteData;

    string SaveDataPath;
    // Use this for initialization
    void Start () {

        IM = ItemsManager.IManager;

        // Clear runs first so that a slot with no saved data starts empty; it needs IM set above.
        Clear();

        // EquipIndex 1 and EquipOrder 2 give "Equiped12".
        SaveDataPath = "Equiped" + EquipIndex.ToString() + EquipOrder.ToString();

        // With DeleteData set, the record is removed and nothing is loaded.
        if (!DeleteData){LoadData();}else{ SerializationManager.DestroyData(SaveDataPath); }

    }

    public void DestroyData() {

        SerializationManager.DestroyData(SaveDataPath);

    }

    private void LoadData()
    {
        EquipedData Data = new EquipedData();

        if (SerializationManager.DataExist(SaveDataPath))
        {

            Data = (EquipedData)SerializationManager.LoadData(Data, SaveDataPath);

            // An empty name means the slot held no item. Otherwise the object is looked up by name
            // in the scene, and a missing object leaves CurrentItem null.
            GameObject targetObject = string.IsNullOrEmpty(Data.targetItem) ? null : GameObject.Find(Data.targetItem);

            CurrentItem = targetObject ? targetObject.GetComponent<Item>() : null;

            Used = Data.Use;

            TextItemName.text = Data.ItemName;

            if (Data.HasSprite)
            {
                ImageShowItem.sprite = IM.ItemSprites[Data.SpriteIndex];
            }

            IndexPrefab = Data.IndexPrefab;
        }

    }

    private void SaveData()
    {

        EquipedData DData;

        if (!ImageShowItem.sprite)
        {
            DData = CurrentItem ? new EquipedData(Used, CurrentItem.name, TextItemName.text, 0, false, IndexPrefab)
                : new EquipedData(Used, string.Empty, TextItemName.text, 0, false, IndexPrefab);

        }else

        {
            // The sprite is saved as its position in IM.ItemSprites; System.Array.IndexOf gives -1
            // when it is not there.
            DData = CurrentItem ? new EquipedData(Used, CurrentItem.name, TextItemName.text, System.Array.IndexOf(IM.ItemSprites, ImageShowItem.sprite), true, IndexPrefab)
     : new EquipedData(Used, string.Empty, TextItemName.text, System.Array.IndexOf(IM.ItemSprites, ImageShowItem.sprite), true, IndexPrefab);
        }

        SerializationManager.SaveData(DData, SaveDataPath);

    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Unequip this instance.
    /// </summary>
    public void Unequip()
    {
        // An empty slot has nothing to release, so nothing is saved either.
        if (CurrentItem)
        {

            CurrentItem.Equip(false);

            Clear();

            // The cleared slot is saved, so the empty slot persists.
            SaveData();
        }

    }

    public bool IsUsed() {
        return Used;
    
    }
    /// <summary>
    /// Sets the equip.
    /// </summary>
    /// <param name="targetItem">Target item.</param>
	public void SetEquip(Item targetItem, int Iprefab){
		
		CurrentItem = targetItem;

		targetItem.Equip(true);

		TextItemName.text = targetItem.Name;

		ImageShowItem.sprite = targetItem.sprite2;

		IndexPrefab = Iprefab;

        Used = true;

        SaveData();


	}
		
	void Clear(){
		CurrentItem = null;

		TextItemName.text = string.Empty;

		ImageShowItem.sprite = IM.ClearSprite;

        Used = false;
    }
}
