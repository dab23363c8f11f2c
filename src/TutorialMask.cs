using UnityEngine;
using System.Collections;

/// <summary>
/// Represents a mask for elements within the tutorial.
/// </summary>
public class TutorialMask : MonoBehaviour {
    [SerializeField] private RectTransform MaskPanel;

    [Space(10), SerializeField] private MaskTask[] MaskTasks;

    public MaskMode Mode;

    [SerializeField] private float MoveSpeed = 50f;

    private Coroutine PanelTCoroutine;

    public float moveSpeed { get { return MoveSpeed; } }

    // Awake, as TArrow does, so the first event, fired from TutorialManager.Start, is not missed.
    private void Awake() {
        TutorialManager.OnMissionAndTaskChange += MissionAndTaskChange;
    }

    private void OnDestroy() {
        TutorialManager.OnMissionAndTaskChange -= MissionAndTaskChange;
    }

    /// <summary>
    /// Set the position of the mask in the UI.
    /// </summary>
    /// <param name="mIndex">Index of the mission.</param>
    /// <param name="tIndex">Index of the task.</param>
    private void MissionAndTaskChange(int mIndex, int tIndex) {
        bool state = false;

        // The mask shows only if an entry matches both indexes. Once state is true it stays true
        // for the rest of the loop. If MaskTasks is empty, the panel is left as it is.
        for (int i = 0; i < MaskTasks.Length; i++) {
            if (MaskTasks[i].missionIndex == mIndex && MaskTasks[i].taskIndex == tIndex) {
                state = true;

                if(Mode == MaskMode.Immediate) {
                    MaskPanel.anchoredPosition = MaskTasks[i].position;   
                }
                else if(Mode == MaskMode.Translation) {
                    // Stop any running move so two coroutines do not pull the panel at the same
                    // time.
                    if(PanelTCoroutine != null) {
                        StopCoroutine(PanelTCoroutine);
                    }
                    PanelTCoroutine = StartCoroutine(PanelTranslation(MaskTasks[i].position));
                }
            }

            MaskPanel.gameObject.SetActive(state);    
        }
    }
    
    private IEnumerator PanelTranslation(Vector2 pos) {
        while(!Utilities.Vector2Approximately(MaskPanel.anchoredPosition, pos)) {
            // MoveSpeed is a distance per step, not per second. With 50 units every 0.02 s, that
            // is about 2500 units per second.
            MaskPanel.anchoredPosition = Vector2.MoveTowards(MaskPanel.anchoredPosition, pos, MoveSpeed);
            yield return new WaitForSeconds(0.02f);
        }
    }
}

/// <summary>
/// Contains a position in the UI linked to a specific tutorial task.
/// </summary>
[System.Serializable]
public sealed class MaskTask {
    [SerializeField] private int MissionIndex;

    [SerializeField] public int TaskIndex;

    [Space(5), SerializeField] private Vector2 Position;

    public int missionIndex { get { return MissionIndex; } }
    public int taskIndex { get { return TaskIndex; } }
    public Vector2 position { get { return Position; } }
}
