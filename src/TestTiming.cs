using UnityEngine;

public class TestTiming : MonoBehaviour
{
    [SerializeField] private Timing TimeA;
    [SerializeField] private Timing TimeB;
    [Space(10), SerializeField] private Timing TimeResult;
    [Space(10), SerializeField] private bool UpdateTime;
    [SerializeField] private bool UpdateSubstraction;

    // Start is called before the first frame update
    void Start()
    {
        // Relies on the + and - operators defined for Timing.
        TimeResult = TimeA + TimeB;
    }

    // Update is called once per frame
    void Update()
    {
        // Inspector toggles act as one-shot buttons: each one computes once and then resets
        // itself.
        if (UpdateTime)
        {
            TimeResult = TimeA + TimeB;
            UpdateTime = false;
        }
        if (UpdateSubstraction)
        {
            TimeResult = TimeA - TimeB;
            UpdateSubstraction = false;
        }
    }
}
