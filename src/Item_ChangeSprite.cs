/*
 * Switches ItemImage between the selected and normal sprites whenever ItemsEvent.OnItemSelected
 * fires. The choice comes from isSelected on the Item of the same GameObject; the sprite is set
 * only on those events, never per frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Item))]
public class Item_ChangeSprite : MonoBehaviour
{
    [SerializeField] Image ItemImage;
    [SerializeField] Sprite SelectedSprite;
    [SerializeField] Sprite NormalSprite;
    Item mainItem;

    public Image itemImage { get { return ItemImage; } }

    public Sprite selectedSpriet { get { return SelectedSprite; } }

    public Sprite normalSprie { get { return NormalSprite; } }

    void Start()
    {
        mainItem = GetComponent<Item>();

        ItemsEvent.OnItemSelected += SelectItem;
    }

    void Update()
    {

    }

    void SelectItem()
    {
        if (mainItem)
            ItemImage.sprite = mainItem.isSelected ? SelectedSprite : NormalSprite;
    }
}
