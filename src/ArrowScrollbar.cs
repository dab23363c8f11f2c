/*
 * Fades a group of CanvasRenderers in while a ScrollRect's vertical position lies within a range,
 * and out when it leaves that range. Start hides them all. Update reads the position each frame,
 * and State makes a fade begin only when the position crosses a range edge. Fades are either
 * instant or stepped by a coroutine, and a newer fade replaces the running one. The Range struct
 * holds the serializable bounds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ArrowScrollbar : MonoBehaviour
{
    [SerializeField]
    private Range Range = new Range(0.5f,1);
    [Space(5)]
    [SerializeField]
    private ScrollRect Scrollbar;
    [Space(10)]
    [SerializeField]
    private bool IsSmoothOff;
    [SerializeField]
    private CanvasRenderer[] Renderers;
    [SerializeField]
    private float SmoothSpeed = 0.2f;

    public float VerticalValue;
    /// <summary>
    /// True while the position was last seen inside the range, so alpha changes only on a
    /// transition and not every frame.
    /// </summary>
    private bool State;

    private Coroutine SavedCoroutine;

    public Range range { get { return Range; } }
    public bool isSmoothOff { get { return IsSmoothOff; } }
    public float smoothSpeed { get { return SmoothSpeed; } }
    public CanvasRenderer[] renderers { get { return Renderers; } }

    // Use this for initialization
    void Start()
    {
        SetStartValues();
    }

    // Update is called once per frame
    void Update()
    {
        CheckRanges();
    }

    void SetStartValues ()
    {
        for (int i = 0; i < Renderers.Length; i++)
        {
            Renderers[i].SetAlpha(0);
        }
    }

    void CheckRanges ()
    {
        VerticalValue = Scrollbar.verticalNormalizedPosition;

        // Both ends are inclusive: with the default Range(0.5, 1), a position of exactly 0.5 shows
        // the renderers.
        if (Scrollbar.verticalNormalizedPosition >= Range.min && Scrollbar.verticalNormalizedPosition <= Range.max)
        {
            if (!State)
            {
                SetAlpha(true);
                State = true;
            }
        }
        else
        {
            if (State)
            {
                SetAlpha(false);
                State = false;
            }
        }
    }

    void SetAlpha (bool state)
    {
        // When IsSmoothOff is set, the change is animated by a coroutine; otherwise alpha jumps
        // straight to 0 or 1.
        if (IsSmoothOff)
        {
            // Stopping the earlier coroutine keeps a fade-in and a fade-out from stepping the same
            // alpha in opposite directions.
            if (SavedCoroutine != null)
            {
                StopCoroutine(SavedCoroutine);
            }
            SavedCoroutine = StartCoroutine(SetRenderers(state));
        }
        else
        {
            for (int i = 0; i < Renderers.Length; i++)
            {
                if(state)
                {
                    Renderers[i].SetAlpha(1);
                }
                else
                {
                    Renderers[i].SetAlpha(0);
                }
            }
        }
    }

    IEnumerator SetRenderers (bool state)
    {
        // Renderers fade one after another, not together: each must reach its target alpha before
        // the next one starts.
        for (int i = 0; i < Renderers.Length; i++)
        {
            if (state)
            {
                while (!Mathf.Approximately(Renderers[i].GetAlpha(), 1))
                {
                    // Alpha moves by SmoothSpeed every 0.02 seconds: at 0.2, one renderer goes
                    // from 0 to 1 in five steps, about 0.1 seconds.
                    Renderers[i].SetAlpha(Mathf.MoveTowards(Renderers[i].GetAlpha(), 1, SmoothSpeed));
                    yield return new WaitForSeconds(0.02f);
                }
            }
            else
            {
                while (!Mathf.Approximately(Renderers[i].GetAlpha(), 0))
                {
                    Renderers[i].SetAlpha(Mathf.MoveTowards(Renderers[i].GetAlpha(), 0, SmoothSpeed));
                    yield return new WaitForSeconds(0.02f);
                }
            }            
        }
    }
}

/// <summary>
/// A min and max pair serialized for the inspector; the constructor stores them as given and does
/// not order them.
/// </summary>
[System.Serializable]
public struct Range
{
    [SerializeField]
    private float Min;
    [SerializeField]
    private float Max;

    public Range (float Min, float Max)
    {
        this.Min = Min;
        this.Max = Max;
    }

    public float min { get { return Min; } }
    public float max { get { return Max; } }
}
