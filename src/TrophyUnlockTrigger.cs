using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Is assigned to the trophy object to control its unlocking.
/// </summary>
public class TrophyUnlockTrigger : MonoBehaviour {
    private UnlockInfoManager UIM;

    [SerializeField] private int ActivityIndex;

    [Space(10), SerializeField] private Button ButtonTrophy;//This button open trophy index object

    // Use this for initialization
    void Start () {
        // This relies on UnlockInfoManager.Awake having run before this Start.
        UIM = UnlockInfoManager.uInfoManager;

        ButtonTrophy.onClick.AddListener(SetFalse);
    }
	
	void Update () {
		
	}

    /// <summary>
    /// Set the state of the unlock trigger to true.
    /// </summary>
    public void SetTrophyUnlocked(int count) {
        // Shows the trophy badge with count. The state and the counter are both saved.
        UIM.SetActivity(ActivityIndex, true, count);
    }

    /// <summary>
    /// It is used when the  button was clicked.
    /// </summary>
    private void SetFalse() {
        // Hides the badge. The saved counter is left unchanged.
        UIM.SetActivityState(ActivityIndex, false);
    }
}
