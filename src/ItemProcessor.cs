using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Purchase confirmation panel: shows the selected item and its currency, and charges the player
/// when Buy is pressed.
/// </summary>
public class ItemProcessor : MonoBehaviour
{
    public DynamicPanel ProcessorPanel;
    public Image ContenProcessor;
	
	[Space (10)]
	public Text TextItemName;
	public Text TextPrice;
	public Image ImageItem;
	
	[Space (5)]
	public Text TextCurrentMoney;
	public Image[] ImageMoney;
	
	[Space (10)]
	public Button ButtonBuy;
	public Button ButtonCancel;
	
	Item CurrentI;
	
	ItemsManager IM;
	
	bool StatePanel;
	
	void Start () 
	{
		IM = ItemsManager.IManager;
		
		//Create linsters outside the unity editor
		ButtonBuy.onClick.AddListener(Buy);
		ButtonCancel.onClick.AddListener(CancelBuy);
	}

	void Update()
	{
		//Exec coroutine depending of state
		if (StatePanel)
			ProcessorPanel.OpenPanel();
		else
			ProcessorPanel.ClosePanel();

		//Enable o disable the content of the panel	
		ContenProcessor.enabled = StatePanel;
		
		//Update the state of the button when buy the item
		if (CurrentI)
			ButtonBuy.gameObject.SetActive(IM.IsEnough(CurrentI.Price,CurrentI.MoneyType));
	}

    /// <summary>
    /// MoneyType true means gems and false means coins; this only picks the shown balance and
    /// icons, while the charge uses the item's own MoneyType.
    /// </summary>
    public void ProcessBuy(Item currentItem, bool MoneyType)
    {
        ImageItem.sprite = currentItem.sprite2;

        if (MoneyType)
        {
			TextCurrentMoney.text =  ItemsManager.Gems.ToString();
				
			foreach (Image image in ImageMoney)
			{
				image.sprite = IM.GemSprite;
			}
			
        }
        else
        {
			TextCurrentMoney.text = ItemsManager.Coins.ToString();

			foreach (Image image in ImageMoney)
			{
				image.sprite = IM.CoinSprite;
			}         
        }
		
		TextItemName.text = currentItem.Name;
		TextPrice.text = currentItem.Price.ToString();
		CurrentI = currentItem;
		
		StatePanel = true;
    }
	
	void Buy()
	{		
		//Check if is posible buy the item
		if (IM.IsEnough(CurrentI.Price,CurrentI.MoneyType))
		{
			//We need to unequip one random element if we don´t have enough slots for equip the item
			if (!IM.IsPosibleEquip(CurrentI.ItemIndex))
			{
				int RIndex = Random.Range(0,IM.Data[CurrentI.ItemIndex].EquipedI.Length);
				IM.Data[CurrentI.ItemIndex].EquipedI[RIndex].Unequip();
			}
			
			//Buy the item and spend the amount of the price
			CurrentI.BuyItem();
			// Only the target balance drops here; the shown balance counts down over later
			// FixedUpdates.
			IM.BuySomething(CurrentI.Price,CurrentI.MoneyType);
			
			//Check if we have a free slot for equip the item and assign it
			IM.EquipEvent(ref CurrentI.currentEquip,CurrentI,CurrentI.ItemIndex);
			
			//Close the panel
			StatePanel = false;
		}
	}
	
	void CancelBuy()
	{		
		StatePanel = false;
	}	
}
