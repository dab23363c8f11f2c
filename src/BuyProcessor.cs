/*
 * Runs a purchase dialog for one shop item. SetBuyProcessor stores the item, price, sprite, label
 * and currency, then sets ProcessorState so that Update shows the panel. Every frame Update
 * refreshes the panel contents and balance, and enables the buy button only when the chosen
 * currency covers Price: diamonds when BuyType is true, cash otherwise. Buying plays a sound,
 * calls the item's Buy, deducts the price from the static balance in GeneralGameManager and hides
 * the panel. The exit button only hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class BuyProcessor : MonoBehaviour
{
	[Space(10)]
	[Header("UI")]
	public Text TextCurrentMoney;
	public Text TextPrice;
	public Image ImageTargetItem;
	public Text TextTargetItem;

	[Space(5)]
	public Image[] ImagesBuyType;

	[Space(10)]
	public Button ButtonBuy, ButtonExit;

	[Space(10)]
	public GameObject BuyProcessorPanel;

	[Space(10)]
	[Header("AudioSource")]
	public AudioClip BuySound;
	private AudioSource Audio;

	private bool ProcessorState;
	private int Price;

	private Sprite SpriteTargetItemImage;
	private string TextTargetItemName;

	private bool BuyType;
	private ShopItem TargetItem;

	private GeneralGameManager GGM;

	private bool Possible;

	void Start()
	{
		GGM = GeneralGameManager.GGManager;
		Audio = GetComponent<AudioSource> ();

		// The button starts hidden; DetectingPosibility sets its real state on the first Update.
		ButtonBuy.gameObject.SetActive (false);

		ButtonBuy.onClick.AddListener (() => BuyItem ());
		ButtonExit.onClick.AddListener (() => CloseBuyProcessor ());
	}

	void Update()
	{
		if (ProcessorState) {
			SetProcesor (true);
		} else {
			SetProcesor (false);
		}
		DetectingPosibility ();
	}

	void DetectingPosibility()
	{
		if (BuyType)
		{
			if (GeneralGameManager.CurrentDiamonds >= Price) {
				Possible = true;
			} else {
				Possible = false;
			}
		} else
		{
			if (GeneralGameManager.CurrentCash >= Price) {
				Possible = true;
			} else {
				Possible = false;
			}
		}

		//Estado del boton buy
		ButtonBuy.gameObject.SetActive(Possible);
	}

	private void SetProcesor(bool state)
	{
		BuyProcessorPanel.gameObject.SetActive (true);
					
		// The price gets a "$" suffix only when the item's CointType is false.
		if (TargetItem) {
			if (TargetItem.CointType) {
				TextPrice.text = Price.ToString ();
			} else {
				TextPrice.text = Price.ToString () + "$";
			}
		}
			
		if(SpriteTargetItemImage)
			ImageTargetItem.sprite = SpriteTargetItemImage;

		TextTargetItem.text = TextTargetItemName;

		BuyProcessorPanel.gameObject.SetActive (state);

		// Each buy-type image gets the currency icon. The balance text is rewritten with the same
		// value on every pass.
		foreach(Image I in ImagesBuyType)
		{
			if (BuyType) {
				TextCurrentMoney.text = GeneralGameManager.CurrentDiamonds.ToString ();
				I.sprite = GGM.DiamondSprite;
			} else {
				TextCurrentMoney.text = GeneralGameManager.CurrentCash.ToString () + "$";
				I.sprite = GGM.CashSprite;
			}
		}
	}

	public void SetBuyProcessor(ShopItem item, Sprite spriteItem, string itemFeatures, bool buyType)
	{
		TargetItem = item;
		Price = item.ItemPrice;
		SpriteTargetItemImage = spriteItem;
		TextTargetItemName = itemFeatures;
		BuyType = buyType;

		ProcessorState = true;
	}

	void BuyItem()
	{
		// Funds are checked again here instead of trusting the button state, and ProcessBuy runs
		// before the deduction. For example, 120 diamonds with Price 100 leaves 20; with 90
		// diamonds nothing happens.
		if (BuyType)
		{
			if (GeneralGameManager.CurrentDiamonds >= Price) {
				ProcessBuy ();
				GeneralGameManager.CurrentDiamonds -= Price;
			}
		} else
		{
			if (GeneralGameManager.CurrentCash >= Price) {
				ProcessBuy ();
				GeneralGameManager.CurrentCash -= Price;
			}
		}
	}

	void ProcessBuy()
	{
		if (BuySound)
			Audio.PlayOneShot (BuySound);

		// ProcessBuy needs TargetItem set, so SetBuyProcessor must be called before the buy button
		// can work.
		TargetItem.Buy ();
		ProcessorState = false;
	}

	void CloseBuyProcessor()
	{
		ProcessorState = false;
	}
}
