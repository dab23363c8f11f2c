/*
 * Serializable slot record written by EquipItem: the use flag, the item's GameObject name, the
 * display name, a sprite index with a flag for whether one was set, and a prefab index. The empty
 * constructor serves loading.
 */
using UnityEngine;
[System.Serializable]
public class EquipedData {//save data class

	public bool Use;

	public string targetItem;

	public string ItemName;

	public int SpriteIndex;

	public bool HasSprite;

	public int IndexPrefab;

    public EquipedData(bool Use, string targetItem, string ItemName, int SpriteIndex, bool HasSprite, int IndexPrefab)
    {

        this.Use = Use;

        this.targetItem = targetItem;

        this.ItemName = ItemName;

        this.SpriteIndex = SpriteIndex;

        this.HasSprite = HasSprite;
        
        this.IndexPrefab = IndexPrefab;

    }

    public EquipedData(){}
}
