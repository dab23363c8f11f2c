using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// The game's in-app purchase handler: asks the billing store for a product and raises
/// PurchaseEvent with the product's name and sprite only when the purchase completes.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public static event UnityAction<string, Sprite> PurchaseEvent;

    [SerializeField]
    private Product[] Products;		// The products on sale.

    // A shop button calls this with the index of its product.
    public void BuyProduct(int Index)
    {
        // An unpaid or failed purchase raises nothing.
        if (Store.Purchase(Products[Index].ID))
        {
            PurchaseEvent?.Invoke(Products[Index].Name, Products[Index].ProductSprite);
        }
    }

    [System.Serializable]
    public class Product
    {
        public string ID;		// The store's id for the product.
        public string Name;		// The name shown to the player.
        public Sprite ProductSprite;		// The icon for the product.
    }
}
