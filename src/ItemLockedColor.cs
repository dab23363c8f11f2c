/*
 * Tints ImageTarget every frame with LockedColor or UnlockedColor according to IsLocked on the
 * Item of the same GameObject, which RequireComponent guarantees for the lookup in Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Item))]
public class ItemLockedColor : MonoBehaviour
{
    [Space(10f)]
    [SerializeField] Image ImageTarget;
    [SerializeField] Color LockedColor = Color.black;

    [SerializeField] Color UnlockedColor = Color.white;
    
    Item MainItem;

    public Color lockedColor
    {
        get
        {
            return LockedColor;
        }
    }

    public Color unlockedColor
    {
        get
        {
            return UnlockedColor;
        }
    }

    void Start()
    {
        MainItem = GetComponent<Item>();
    }
	
	void Update ()
    {
        // Update order between this and Item is not fixed, so the tint can trail Item's lock state
        // by one frame.
        if (MainItem.IsLocked())
            ImageTarget.color = LockedColor;
        else
            ImageTarget.color = UnlockedColor;
    }
}
