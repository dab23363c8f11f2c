using UnityEngine;

/// <summary>
/// Contains all dynamic areas available.
/// </summary>
public enum DynamicArea { RightSide, LeftSide, RightTopCorner, RightBottomCorner, LeftTopCorner, LeftBottomCorner}
