/*
 * Shows or hides an interaction button and a set of extra buttons. Each extra button sends its
 * named message from ButtonMessages to the current InteractionObject, so ButtonMessages needs an
 * entry for every button.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GameManager))]
public class InteractionManager : MonoBehaviour 
{
    
    public static InteractionManager IManager;

    public Button InteractionButton;

    public Button[] OtherButtons;

    public string[] ButtonMessages;

    [System.NonSerialized]
    public GameObject InteractionObject;

    [System.NonSerialized]
    public bool Interacting;

    void Awake()
    {
        IManager = this;
    }

	// Use this for initialization
	void Start () {
        // The per-iteration copy below matters because the for variable is shared by all lambdas.
        // Without it, every button would use the final i, which is past the end of ButtonMessages.
        for(int i = 0; i < OtherButtons.Length; i ++)
        {
            // Each button sends only the message at its own index in ButtonMessages.
            int index = i;
            OtherButtons[i].onClick.AddListener(() => OtherButtonsMessage(index));
        }
	}
	
	// Update is called once per frame
	void Update () {

        foreach (Button b in OtherButtons)
        {
            // While Interacting is false, every extra button is forced off each frame, so
            // SetOtherButton(true) only lasts while Interacting is true.
            if(!Interacting)
            {
                b.gameObject.SetActive(false);
            }
        }
	}

    public void SetOtherButton(bool ButtonState, int Index)
    {
        OtherButtons[Index].gameObject.SetActive(ButtonState);
    }

    void OtherButtonsMessage(int i)
    {
        if (InteractionObject)
        {
            InteractionObject.SendMessage(ButtonMessages[i], SendMessageOptions.DontRequireReceiver);
        }
    }

    public void SetInteractionButton(bool State)
    {
        InteractionButton.gameObject.SetActive(State);
    }
}
