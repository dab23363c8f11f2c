using UnityEngine;

/// <summary>
/// Sits on the first cinematic point with a trigger collider. When a CinematicPlayer enters, it keeps
/// that object and sends every cinematic message to every target; on exit it sends the exit
/// messages only if ExitTriggerMessage is set.
/// </summary>
public class CinematicTrigger : MonoBehaviour
{
	
	//THE OBJECT THAT ENTERED, READ BY CINEMATICPOINTS
	[System.NonSerialized]
	public GameObject ObjectInCinematic;
	//MESSAGES SENT WHEN THE PLAYER ENTERS
	public string[] CinematicMessages;
	//MESSAGES SENT WHEN THE PLAYER EXITS
	public string[] ExitMessages;
	//OBJECTS THAT RECEIVE THE MESSAGES
	public GameObject[] TargetMessage;
	//SEND EXIT MESSAGES WHEN THE PLAYER LEAVES THE TRIGGER
	public bool ExitTriggerMessage;
	
	void OnTriggerEnter(Collider Other)
	{
		//THE PLAYER IS THE OBJECT CINEMATICPOINTS CAN TAKE A CINEMATICPLAYER FROM
		if (Other.GetComponent<CinematicPlayer>())
		{
			
			ObjectInCinematic = Other.gameObject;
			
			SendMessages(CinematicMessages);
			
		}
	}
	
	void OnTriggerExit(Collider Other)
	{
		if (ExitTriggerMessage && Other.GetComponent<CinematicPlayer>())
		{
			
			SendMessages(ExitMessages);
			
		}
	}
	
	void SendMessages(string[] Messages)
	{
		foreach (string Message in Messages)
		{
			foreach (GameObject Target in TargetMessage)
			{
				
				Target.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
				
			}
		}
	}
	
}
