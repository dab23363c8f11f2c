using UnityEngine;
using UnityEngine.UI;

public class UIButtonMessage : MonoBehaviour
{
	public Button Button;
	public GameObject Target;
	public string Message = "Message";



	// Use this for initialization
	void Start () 
	{
		Button.onClick.AddListener (ButtonMessage);
	}


	// Update is called once per frame
	void Update () 
	{
	
	}

	void ButtonMessage()
	{
		// With DontRequireReceiver, a Target that has no method named Message is ignored instead
		// of logging an error.
		Target.SendMessage (Message, SendMessageOptions.DontRequireReceiver);
	}
}
