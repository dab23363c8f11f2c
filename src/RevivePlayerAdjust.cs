/*
 * On each player revive, snaps the player to the WaveRestriction center raised by
 * CenterHeightOffset. It subscribes to PlayerIsometric.OnPlayerRevive in Start and unsubscribes in
 * OnDestroy. It takes the player from the shared GameManagerIsometric once one exists.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(WaveRestriction))]
public class RevivePlayerAdjust : MonoBehaviour {

    GameManagerIsometric GMI;
    WaveRestriction restriction;

    PlayerIsometric Player;
    [SerializeField]
    float Speed = 2;
    [SerializeField]
    float CenterHeightOffset = 1;

    public float speed{
        get{ return Speed; }
    }

    public float centerHeightOffset {
        get { return CenterHeightOffset; }
    }

	void Start () {
        restriction = GetComponent<WaveRestriction>();
        GMI = GameManagerIsometric.GManagerI;
        PlayerIsometric.OnPlayerRevive += PlayerRevive;
        FindPlayer();
    }

    /// <summary>
    /// Resolves the player again first, in case none was available when Start ran.
    /// </summary>
    void PlayerRevive() {
        FindPlayer();
        StartCoroutine("MoveAdjustmentC");
    }

    IEnumerator MoveAdjustmentC() {
        Vector3 targetPos = new Vector3(restriction.center.position.x, restriction.center.position.y + CenterHeightOffset, restriction.center.position.z);

        // The move happens at once, and the wait after it ends the coroutine with no further work.
        Player.transform.position = new Vector3(restriction.center.position.x, restriction.center.position.y + CenterHeightOffset, restriction.center.position.z);

        yield return new WaitForSeconds(0.02f);
    }

    void FindPlayer() {
        // Keeps an existing reference and fills it only when it is empty and the manager has a
        // player.
        if (!Player) {
            if (GMI.Player) {
                Player = GMI.Player;
            }
        }
    }

    void OnDestroy() {
        PlayerIsometric.OnPlayerRevive -= PlayerRevive;
    }
}
