using UnityEngine;

/// <summary>
/// Cover the third-person player hides behind: its trigger tells the GameManager the player is at
/// this cover, and EnterCover (sent by GameManager.EnterCover) puts the player in cover until the
/// player leaves the trigger.
/// </summary>
[RequireComponent(typeof(Collider))]
public class CoverBox : MonoBehaviour
{
    private GameManager GM; //All values are shared through the Game Manager

    void Start()
    {
        GM = GameManager.GManager;
    }

    void OnTriggerEnter(Collider Other)
    {
        if (Other.tag == GM.PlayerTag)
        {
            // This becomes the cover GameManager.EnterCover sends to.
            GM.ActualCover = this;
            GM.InCover = true;
        }
    }

    void OnTriggerExit(Collider Other)
    {
        if (Other.tag == GM.PlayerTag)
        {
            // ActualCover is kept, so GameManager.EnterCover never finds it unset after a first
            // cover.
            GM.InCover = false;
            GM.Covering = false;
            GM.Player.SendMessage("CoverModeExit", SendMessageOptions.DontRequireReceiver);
        }
    }

    void EnterCover()
    {
        if (!GM.InCover) return;
        GM.Covering = true;
        // SyncSpineRoot on the player takes the hide spine while in cover.
        GM.Player.SendMessage("CoverMode", SendMessageOptions.DontRequireReceiver);
    }
}
