using UnityEngine;

public class Utilities
{
    /// <summary>
    /// This returns the color indicated, but with another value of Transparency
    /// </summary>
    public static Color SetAlphaColor(Color EditColor, float TargetAlpha , float Speed)
    {
        // Speed is scaled by 75 and deltaTime, so one frame at 75 fps moves the alpha by Speed.
        EditColor = new Color(EditColor.r, EditColor.g, EditColor.b, Mathf.MoveTowards(EditColor.a, TargetAlpha, Speed * Time.deltaTime * 75F));
        return EditColor;
    }
    /// <summary>
    /// Smooths the position and rotation of a transform
    /// </summary>
    public static Transform SetSmoothTransform(ref Transform CurrentTransform, Vector3 TargetPos , Vector3 TargetRot, float Speed)
    {
        CurrentTransform.position = Vector3.MoveTowards(CurrentTransform.position, TargetPos, Speed * Time.deltaTime * 75F);
        CurrentTransform.rotation = Quaternion.RotateTowards(CurrentTransform.rotation , Quaternion.Euler(TargetRot) , Speed * Time.deltaTime * 75F);

        return CurrentTransform;
    }
    /// <summary>
    /// Smooths the position and rotation of a transform using different speed for each factor
    /// </summary>
    public static Transform SetSmoothTransform(ref Transform CurrentTransform, Vector3 TargetPos, Vector3 TargetRot, float PosSpeed , float RotSpeed)
    {
        CurrentTransform.position = Vector3.MoveTowards(CurrentTransform.position, TargetPos, PosSpeed * Time.deltaTime * 75F);
        CurrentTransform.rotation = Quaternion.RotateTowards(CurrentTransform.rotation, Quaternion.Euler(TargetRot), RotSpeed * Time.deltaTime * 75F);

        return CurrentTransform;
    }
    /// <summary>
    /// Uses the approximately function on each axis of Vector2
    /// </summary>
    public static bool Vector2Approximately(Vector2 a, Vector2 b)
    {
        return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y);
    }
    /// <summary>
    /// Uses the approximately function on each axis of Vector3
    /// </summary>
    public static bool Vector3Approximately(Vector3 a, Vector3 b)
    {
        return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
    }
    /// <summary>
    /// Checks if one Rect is approximately equal to another measuring the values of x, y, width, height
    /// </summary>
    public static bool RectApproximately(Rect a, Rect b)
    {
        return Mathf.Approximately(a.x, b.x)
            && Mathf.Approximately(a.y, b.y)
            && Mathf.Approximately(a.width, b.width)
            && Mathf.Approximately(a.height, b.height);
    }
    /// <summary>
    /// An empty array returns 0.
    /// </summary>
    public static int Min(int[] list)
    {
        int Value = list.Length > 0 ? list[0] : 0;
        int FValue = Value;

        for (int i = 0; i < list.Length; i++)
        {
            // Every element is compared with list[0], so the result is still the smallest element.
            if (Mathf.Min(list[0], list[i]) < Value)
            {
                FValue = Mathf.Min(list[0], list[i]);
                Value = FValue;
            }
        }

        return FValue;
    }

    public static int Max(int[] list)
    {
        int Value = list.Length > 0 ? list[0] : 0;
        int FValue = Value;

        for (int i = 0; i < list.Length; i++)
        {
            if (Mathf.Max(list[0], list[i]) > Value)
            {
                FValue = Mathf.Max(list[0], list[i]);
                Value = FValue;
            }
        }

        return FValue;
    }
}
