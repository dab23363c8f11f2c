/*
 * Decides whether a new calendar day has begun by comparing the year, then the month, then the day
 * of two timestamps.
 */
using System;
using UnityEngine;

public class DailyRestore : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Only later components count, so equal timestamps return false.
    /// </summary>
    public static bool IsNewDay(DateTime Last, DateTime Current)
    {
        if (Current.Year > Last.Year)
        {
            return true;
        }
        else if (Current.Month > Last.Month)
        {
            return true;
        }
        else if(Current.Day > Last.Day)
        {
            return true;
        }
        return false;
    }
}
