/*
 * Converts gems into coins at a fixed rate through a popup. The gem amount comes from the input
 * field, parsed every frame while it is active, or from the plus and minus buttons. Update
 * previews the coins and shows the convert button only for a positive amount that the ItemsManager
 * reports as affordable. It also opens or closes the panel from State. The convert button starts
 * the GenericProcessor, and Accept performs the exchange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeManager : MonoBehaviour
{
    private static ExchangeManager EManager;

    [SerializeField] private GenericProcessor GProcessor;

    [SerializeField] private DynamicPanel ExchangePanel;

	[Space (5f)]
    [SerializeField] private GameObject BackgroundPanel;

    [Space(5f)]
    [SerializeField] private UnityEngine.UI.InputField InputGems;

    [Space(10f)]
    [SerializeField] private UnityEngine.UI.Text TextCoinsValue;

    [Space(5f)]
    [SerializeField] private UnityEngine.UI.Text TextAddedCoins, TextSubstractGems;

    [Space(10f)]
    [SerializeField] private UnityEngine.UI.Button[] OpenButtons;

    [SerializeField] private UnityEngine.UI.Button[] ExitButtons;

    [Space(5f)]
    [SerializeField] private UnityEngine.UI.Button Add, Less;

    [Space(5f)]
    [SerializeField] private UnityEngine.UI.Button ButtonConvert;

    int GemsValue, GOutResult, CoinsValue, COutResult;

    /// <summary>
    /// Coins given for each gem.
    /// </summary>
    public const float ConversionFactor = 520.0f;

    ItemsManager IManager;

    [Space(10f)]
    [Space(0.5f)]
    [SerializeField] private float TimeToClose = 2f;

    public static ExchangeManager eManager
    {
        get { return EManager; }
    }

    void Awake()
    {
        EManager = this;
    }
    
    private void Start()
    {
        IManager = ItemsManager.IManager;

        Add.onClick.AddListener(AddGems);

        Less.onClick.AddListener(SubstractGems);

        ButtonConvert.onClick.AddListener(ConverValues);

		for (int i = 0; i < OpenButtons.Length; i++)
        {
            OpenButtons[i].onClick.AddListener(Open);
        }

		for (int i = 0; i < ExitButtons.Length; i++)
        {
            ExitButtons[i].onClick.AddListener(Close);
        }

    }

    bool State;

    // Update is called once per frame
    void Update()
    {
        if (InputGems.IsActive())
        {

            // TryParse sets GOutResult to 0 for text that is not a number, so an empty field reads
            // as zero gems.
            int.TryParse(InputGems.text, out GOutResult);

            GemsValue = GOutResult;

            // The factor is cast to int, so 3 gems preview 3 * 520 = 1560 coins.
            TextCoinsValue.text = (GemsValue * (int)ConversionFactor).ToString();

        }

        if (GemsValue > 0)
        {
			TextAddedCoins.text = string.Format("+{0}", (GemsValue * (int)ConversionFactor).ToString());
            TextSubstractGems.text = (-GemsValue).ToString();
        }
        else
        {
            TextAddedCoins.text = 0.ToString();
            TextSubstractGems.text = 0.ToString();
        }

        ButtonConvert.gameObject.SetActive(GemsValue > 0);

        if (BackgroundPanel)
        {BackgroundPanel.SetActive(State);}

		if (State){ExchangePanel.OpenPanel();}else{ExchangePanel.ClosePanel();}

        // This check overrides the earlier one, so the button needs both a positive amount and
        // enough gems.
        if (GemsValue > 0){

			ButtonConvert.gameObject.SetActive(IManager.IsEnough(GemsValue, Item.Types.Gems));

		}else{

			ButtonConvert.gameObject.SetActive(false);
		}

    }

    public void Open()
    {
        State = true;
    
    }

    public void Close()
    {
        State = false;

    }
	  void NoEnoughtInfo()
    {
    }

    /// <summary>
    /// Runs as a coroutine so the field can be refocused after a short wait.
    /// </summary>
    void AddGems(){
		StartCoroutine (AddCGems());
	}

	IEnumerator AddCGems(){

		// Focus is dropped, the value is stepped, and focus is restored after 0.02 seconds.
		InputGems.DeactivateInputField();

		// Steps up only when IsEnough accepts one gem more than the current amount.
		if(IManager.IsEnough(GemsValue + 1, Item.Types.Gems)){
			GemsValue++;

			InputGems.text = GemsValue.ToString();
		} else  { NoEnoughtInfo(); }

		yield return new WaitForSeconds(0.02f);

		InputGems.ActivateInputField();
	}

	void SubstractGems(){
		StartCoroutine (SubstractCGems());
	}

	IEnumerator SubstractCGems(){

		InputGems.DeactivateInputField();

		// The amount never goes below zero.
		if(GemsValue > 0){
			GemsValue--;

			InputGems.text = GemsValue.ToString();
		}

		yield return new WaitForSeconds(0.02f);

		InputGems.ActivateInputField();

	}

	void ConverValues(){

		GProcessor.StartProcess();

	}

	public void Accept(){
		// Checks again at accept time. On success, coins rise by GemsValue * 520, gems fall by
		// GemsValue and the amount resets to 0.
		if(IManager.IsEnough(GemsValue, Item.Types.Gems)){
			IManager.AddCoins((GemsValue * (int)ConversionFactor));

			IManager.AddGems(-GemsValue);

			GemsValue = 0;

		}
	}

	public void Cancel(){
		
	}
			

}
