using UnityEngine;
using UnityEngine.UI;

public class AskLDeleteData : MonoBehaviour 
{
	public void DeletData() 
	{
		// Deleting the key means the next LoadData finds no saved data, so the panels show
		// again.
		SerializationManager.DestroyData (AskLanguage.saveDataFirst);
	}
}
