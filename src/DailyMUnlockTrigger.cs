using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// This class manages the opening of daily missions.
/// </summary>
public class DailyMUnlockTrigger : MonoBehaviour
{
    private UnlockInfoManager UIM;

    [Space(10), SerializeField] private Button ButtonDailyM;//This button open daily missions

    [SerializeField] private int ActivityIndex = 1;

    private void Start()
    {
        // This relies on UnlockInfoManager.Awake having set the instance before this Start runs.
        UIM = UnlockInfoManager.uInfoManager;

        ButtonDailyM.onClick.AddListener(SetFalseDaily);
    }

    /// <summary>
    /// It is used when the  button was clicked.
    /// </summary>
    private void SetFalseDaily()
    {
        // Hides the daily-missions badge. The counter value is kept.
        UIM.SetActivityState(ActivityIndex, false);
    }

    /// <summary>
    /// Sets daily missions active.
    /// </summary>
    private void SetUnlockDailyMission(int counter)
    {
        UIM.SetActivity(ActivityIndex, true, counter);
    }
}
