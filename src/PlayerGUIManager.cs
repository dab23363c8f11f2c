/*
 * Fills the player panel from the PlayerUIContent entry at IndexActivePlayer, first copying into
 * that entry the name from the ObjectID on GameManager's Player.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GameManager))]
public class PlayerGUIManager : MonoBehaviour 
{
	private GameManager GM;
    [NonSerialized]
    public int IndexActivePlayer;
    public PlayerUITarget PlayerPanel;
    ObjectID PlayerID;

    [Space (5)]
    public PlayerUIData[] PlayerUIContent;
    

    void Start () 
	{
		GM = GetComponent<GameManager>();
	}

    void Update()
    {
        if(GM.Player)
        {
            if (!PlayerID)
            {
                // The ObjectID is looked up once; the name is copied from the next frame on.
                PlayerID = GM.Player.GetComponent<ObjectID>();
            }else
            {
                PlayerUIContent[IndexActivePlayer].PlayerName = PlayerID.ObjectName;
            }
        }

        // This runs even without a player, so IndexActivePlayer must index PlayerUIContent.
        PlayerPanel.PlayerImage.sprite = PlayerUIContent[IndexActivePlayer].PlayerSprite;
        PlayerPanel.PlayerName.text = PlayerUIContent[IndexActivePlayer].PlayerName;
    }
}
