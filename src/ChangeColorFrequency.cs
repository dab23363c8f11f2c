/*
 * Animates a SpriteRenderer's color through a palette while active. Each physics step, FixedUpdate
 * eases the color toward the current entry. Every changeRate seconds it moves to the next entry in
 * order or picks one at random. When inactive, it can send the index back to the first color.
 * SetEffect switches the animation on and off, and the accessors let other components read the
 * renderer, palette, index and state.
 */
using UnityEngine;

public class ChangeColorFrequency : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer renderer;
    [SerializeField]
    private Settings Adjustment;
    
    [Space(10)]
    [SerializeField]
    private Color[] Colors;

    [Space(10)]
    [SerializeField]
    private bool TestMode;

    private bool State;
    /// <summary>
    /// Time.time at which the next palette switch is due.
    /// </summary>
    private float NextColor;
    private int ColorIndex;

    public SpriteRenderer currentRenderer { get { return renderer; } }
    public Color this[int i] { get { return Colors[i]; } }
    public Color[] GetColorArray () { return Colors; }
    public bool isActive { get { return State; } }
    public int colorIndex { get { return ColorIndex; } }

    // Use this for initialization
    void Start ()
    {
        if (TestMode)
        {
            SetEffect(true);
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (State)
        {           
            ChangeColor();
        }
        else
        {
            if (Adjustment.resetWhenIsInactive)
            {
                ResetValues();
            }
        }
    }

    void ChangeColor ()
    {
        // The color moves smoothChange of the remaining gap per step: 1 jumps straight to the
        // target, while the default of 0 leaves the color unchanged.
        renderer.color = Color.Lerp(renderer.color, Colors[ColorIndex], Adjustment.smoothChange);

        if (Time.time > NextColor)
        {
            NextColor = Time.time + Adjustment.changeRate;

            if (Adjustment.changeSequence)
            {
                // The sequence wraps around: with three colors the index runs 0, 1, 2, 0.
                if (ColorIndex < Colors.Length - 1)
                {
                    ColorIndex++;
                }
                else
                {
                    ColorIndex = 0;
                }
            }
            else
            {
                // The integer Random.Range excludes its upper bound, so the index lands from 0 to
                // Length - 1 and may repeat the current one.
                ColorIndex = Random.Range(0, Colors.Length);
            }
        }
    }

    void ResetValues ()
    {
        ColorIndex = 0;
    }

    public void SetEffect(bool state)
    {
        State = state;
    }

    /// <summary>
    /// Inspector settings for how fast colors blend and switch, whether they go in order, and
    /// whether the index resets while the animation is off.
    /// </summary>
    [System.Serializable]
    public class Settings
    {
        [SerializeField]
        private float SmoothChange;
        [SerializeField]
        private float ChangeRate = 0.2f;
        [SerializeField]
        private bool ChangeSequence = true;
        [SerializeField]
        private bool ResetWhenIsInactive = true;

        public float changeRate { get { return ChangeRate; } }
        public float smoothChange { get { return SmoothChange; } }
        public bool changeSequence { get { return ChangeSequence; } }
        public bool resetWhenIsInactive { get { return ResetWhenIsInactive; } }
    }
}
