/*
 * Scales the anchored positions (in Awake) and the sizes (each frame) of a set of RectTransforms
 * by the ratio of the current screen size to ReferenceResolution. The original positions and sizes
 * are stored, so scaling always starts from them and never compounds. Null entries in Rects are
 * skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class RectByResolution : MonoBehaviour
{
    Vector2 Difference;
    public Vector2 ReferenceResolution = new Vector2(1280, 800);
    
    [Space(5)]
    public RectTransform[] Rects;


    [Space(10)]
    [Header("Settings")]
    public bool ModifyPosition;
    public bool ModifySize;

    Vector2[] StartSize;
    Vector2[] StartPositions;

    void Awake()
    {
        // For example, with a 1920×1200 screen and a 1280×800 reference, the ratio is (1.5, 1.5).
        // A stored position of (100, 50) becomes (150, 75); the code scales the y value by the x
        // ratio.
        Difference = new Vector2(Screen.width / ReferenceResolution.x, Screen.height / ReferenceResolution.y);

        StartPositions = new Vector2[Rects.Length];
        
        for (int i = 0; i < StartPositions.Length; i++)
        {
            if (Rects[i])
            {
                StartPositions[i] = Rects[i].anchoredPosition;
            }
        }

        if (ModifyPosition)
        {
            for (int i = 0; i < StartPositions.Length; i++)
            {
                if (Rects[i] != null)
                {
                    Rects[i].anchoredPosition = new Vector2(StartPositions[i].x * Difference.x, StartPositions[i].y * Difference.x);
                }
            }
        }
    }

    void Start()
    {
        // Sizes are captured in Start, after Awake has moved positions but before any Update has
        // resized anything.
        StartSize = new Vector2[Rects.Length];

        for (int i = 0; i < StartSize.Length; i++)
        {
            if (Rects[i])
            {
                StartSize[i] = Rects[i].sizeDelta;
            }
        }
    }
    
    void Update()
    {
        // Recomputed every frame, so when ModifySize is on, sizes follow window size changes while
        // positions stay as Awake set them.
        Difference = new Vector2(Screen.width / ReferenceResolution.x, Screen.height / ReferenceResolution.y);

        if (ModifySize)
        {
            for (int i = 0; i < StartSize.Length; i++)
            {
                if (Rects[i] != null)
                {
                    Rects[i].sizeDelta = new Vector2(StartSize[i].x * Difference.x, StartSize[i].y * Difference.x);
                }
            }
        }
    }
}
