/*
 * Every frame, shows or hides a set of objects depending on whether a scrollbar's value lies
 * within ActiveRange.
 */
using SolsaVex;
using UnityEngine;
using UnityEngine.UI;

public class ActiveByScrollValue : MonoBehaviour
{
    [SerializeField]
    private Scrollbar TargetScroll;
    [Space(10)]
    [SerializeField]
    private GameObject[] GObjects;
    [SerializeField]
    private Vector2 ActiveRange = new Vector2(0,1);

    /// <summary>
    /// These expose the scrollbar value and the range ends read-only to other code; the range
    /// itself stays set in the inspector.
    /// </summary>
    public float currentValue { get { return TargetScroll.value; } }
    public float min { get { return ActiveRange.x; } }
    public float max { get { return ActiveRange.y; } }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        foreach (GameObject GO in GObjects)
        {
            GO.SetActive(
                Tools.IsInRange(TargetScroll.value, ActiveRange, RangeMode.IncludeLimits));
        }
    }
}
