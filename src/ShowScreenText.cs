using UnityEngine;
using UnityEngine.UI;

public class ShowScreenText : MonoBehaviour 
{

	Text mainText;

	// Use this for initialization
	void Start ()
	{
		mainText = GetComponent<Text> ();
	}

	// Update is called once per frame
	void Update () 
	{
		// Shows the current resolution as width / height, for example "1920 / 1080".
		mainText.text = string.Format ("{0} / {1}", Screen.width, Screen.height);
	}
}
