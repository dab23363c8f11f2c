/*
 * Shows PanelLock and the required-level text while LevelManager.CurrentLevel is below
 * LevelRequire. On the frame the level is reached, SendAction is called once; Lock turns true
 * again if the level drops back below.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLocker : MonoBehaviour
{
	[Header ("Settings")]
	public int LevelRequire;
	
	[Space (10)] [Header ("UI")]
	public GameObject PanelLock;
	public Text TextLock;
	
	[Space (5)]
	public Sprite ItemSprite;
	
	bool Lock = true;
	
	void Start () 
	{
	}

    void Update()
    {
		TextLock.text = string.Format("Require level {0}", LevelRequire);
		
		if (LevelManager.CurrentLevel >= LevelRequire)
		{
			if (Lock)
			{
				SendAction();
				Lock = false;
			}
		}
		else
			Lock = true;
		
		PanelLock.SetActive(Lock);
		TextLock.enabled = Lock;
    }
	
	void SendAction ()
	{
	}
}
