/*
 * Makes the UI RectTransform copy some of targetTransform's anchored position, local rotation and
 * local scale every frame. Mode picks which of the three properties are copied. Type picks whether
 * they jump straight to the target (Immediate) or step toward it through MoveToTarget (Smooth).
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowUITransform : MonoBehaviour
{
    public enum TransitionType { Immediate, Smooth }
    public enum FollowMode { Position, Rotation, Scale, PositionAndRotation, PositionAndScale, RotationAndScale, All }
    public TransitionType Type;
    
    [SerializeField] RectTransform targetTransform;
    [Space(5)]
    public FollowMode Mode;

    [Space(10)]
    [SerializeField] RectTransform UI;
    [SerializeField] float SmoothSpeed = 20;
    
    void Start()
    {
        
    }  
    
    /// <summary>
    /// Immediate mode copies the chosen values outright each frame, so UI matches the target
    /// exactly with no lag.
    /// </summary>
    void Update()
    {
        if (Type == TransitionType.Immediate)
        {
            if (Mode == FollowMode.Position)
            {
                UI.anchoredPosition = targetTransform.anchoredPosition;
            }
            else if (Mode == FollowMode.Rotation)
            {
                UI.localRotation = targetTransform.localRotation;
            } 
            else if (Mode == FollowMode.Scale)
            {
                UI.localScale = targetTransform.localScale;
            }
            else if (Mode == FollowMode.PositionAndRotation)
            {
                UI.anchoredPosition = targetTransform.anchoredPosition;
                UI.localRotation = targetTransform.localRotation;
            }
            else if (Mode == FollowMode.PositionAndScale)
            {
                UI.anchoredPosition = targetTransform.anchoredPosition;
                UI.localScale = targetTransform.localScale;
            }
            else if (Mode == FollowMode.RotationAndScale)
            {
                UI.localRotation = targetTransform.localRotation;
                UI.localScale = targetTransform.localScale;
            }
            else if (Mode == FollowMode.All)
            {
                UI.anchoredPosition = targetTransform.anchoredPosition;
                UI.localRotation = targetTransform.localRotation;
                UI.localScale = targetTransform.localScale;
            }
        }
        else if (Type == TransitionType.Smooth)
        {
            // Each mode maps to a flag triple (position, rotation, scale). For example,
            // PositionAndScale passes (true, false, true).
            if (Mode == FollowMode.Position)
            {
                MoveToTarget(true, false, false);
            }
            else if (Mode == FollowMode.Rotation)
            {
                MoveToTarget(false, true, false);
            } 
            else if (Mode == FollowMode.Scale)
            {
                MoveToTarget(false, false, true);
            }
            else if (Mode == FollowMode.PositionAndRotation)
            {
                MoveToTarget(true, true, false);
            }
            else if (Mode == FollowMode.PositionAndScale)
            {
                MoveToTarget(true, false, true);
            }
            else if (Mode == FollowMode.RotationAndScale)
            {
                MoveToTarget(false, true, true);
            }
            else if (Mode == FollowMode.All)
            {
                MoveToTarget(true, true, true);
            }
        }
    }

    /// <summary>
    /// Every enabled property steps at most SmoothSpeed per call, and the step is not scaled by
    /// frame time, so the speed follows frame rate. With SmoothSpeed 20 and a target 50 units away,
    /// the position goes 20, 40, then 50 over three frames. The same number acts as degrees for
    /// rotation and as scale units for scale, so with a value of 20 a scale change smaller than 20
    /// completes in one frame.
    /// </summary>
    void MoveToTarget(bool position, bool rotation, bool scale)
    {
        if (position)
        {
            UI.anchoredPosition = Vector2.MoveTowards(UI.anchoredPosition, targetTransform.anchoredPosition, SmoothSpeed);
        }

        if (rotation)
        {
            UI.localRotation = Quaternion.RotateTowards(UI.localRotation, targetTransform.localRotation, SmoothSpeed);
        }

        if (scale)
        {
            UI.localScale = Vector3.MoveTowards(UI.localScale, targetTransform.localScale, SmoothSpeed);
        }
    }
}
