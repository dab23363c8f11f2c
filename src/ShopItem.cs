using UnityEngine;
using UnityEngine.UI;

//Simple item for the store, use this as a background for set up to buy
public class ShopItem : MonoBehaviour 
{
    [Header("Settings")]
    public ItemStates ItemState;

    /// <summary>
    /// NonSerialized fields are neither saved nor shown in the Inspector, so they start false on
    /// every load.
    /// </summary>
    [System.NonSerialized]
    public bool Selected;
    [System.NonSerialized]
    public bool Bought;
    [System.NonSerialized]
    public bool Equiped;

    public ItemCoins ItemCoin;
    public int ItemPrice = 10;
    [System.NonSerialized]
    public bool CointType;

    [Space(10),Header("UI")]
    public Text TextPrice;
    public Image ImageCoin;

    [Space(5)]
    public GameObject PricePanel;

    [Space(10)]
    public Image ImageBuyIndicator;
    public Image ImageEquipedIndicator;

    GeneralGameManager GGM;

	// Use this for initialization
	void Start () 
    {
        GGM = GeneralGameManager.GGManager;

	}
	
	// Update is called once per frame
	void Update () 
    {
        if(ItemCoin == ItemCoins.Cash)
        {
            ImageCoin.sprite = GGM.CashSprite ;
            // Cash prices get a trailing "$" and diamond prices show only the number, for example
            // "10$" versus "10".
            TextPrice.text = ItemPrice.ToString() + "$";
            CointType = false;
        }
        else if(ItemCoin == ItemCoins.Diamonds)
        {
            ImageCoin.sprite = GGM.DiamondSprite;
            TextPrice.text = ItemPrice.ToString();
            CointType = true;
        }

        //Check for bought or equiped
        if (ItemState == ItemStates.Bought)
        {
            // Bought mirrors ItemState every frame, so change ItemState, for example through Buy,
            // rather than Bought.
            Bought = true;
        }
        else
        {
            Bought = false;
        }

        ImageCoin.enabled = !Bought;
        TextPrice.enabled = !Bought;

        if(PricePanel)
            PricePanel.gameObject.SetActive(!Bought);

        //Buy or equip indicators
        ImageBuyIndicator.enabled = !Bought;
        ImageEquipedIndicator.enabled = Equiped;
	}

    //Use this for set up items state as bought
    public void Buy()
    {
        ItemState = ItemStates.Bought;
    }

    public void SetEquip(bool State)
    {
        // Equip state changes only for bought items; calls for items on sale do nothing.
        if (ItemState == ItemStates.Bought)
        {
            Equiped = State;
        }
        else
        {
            return;
        }
    }

    public enum ItemStates
    {
        OnSale,
        Bought
    }

    public enum ItemCoins
    {
        Cash,
        Diamonds
    }
}
