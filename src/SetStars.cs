/*
 * Holds a star count and an index. Both are editable in the inspector and readable or writable
 * through the starsValue and index properties, with no checks on the values.
 */
using UnityEngine;

public class SetStars : MonoBehaviour
{
    [SerializeField] private int StarsValue;

    public int starsValue
    {
        get
        {
            return StarsValue;
        }

        set
        {
            StarsValue = value;
        }
    }

    [SerializeField] private int Index;

    public int index
    {
        get
        {
            return Index;
        }

        set
        {
            Index = value;
        }
    }
}
