/*
 * Holds a year-to-second timestamp as plain integers, built either from separate values or copied
 * from a Timing. The fields have no SerializeField, so Unity's own serializer leaves them out; the
 * Serializable mark serves other serializers.
 */
using UnityEngine;

[System.Serializable]
public class SerializedTiming
{
    private int Year;
    private int Month;
    private int Day;
    private int Hour;
    private int Minute;
    private int Second;

    public SerializedTiming(int Year, int Month, int Day, int Hour, int Minute, int Second)
    {
        this.Year = Year;
        this.Month = Month;
        this.Day = Day;
        this.Hour = Hour;
        this.Minute = Minute;
        this.Second = Second;
    }

    /// <summary>
    /// Copies each value through Timing's read-only accessors without clamping.
    /// </summary>
    public SerializedTiming(Timing time)
    {
        Year = time.year;
        Month = time.month;
        Day = time.day;
        Hour = time.hour;
        Minute = time.minute;
        Second = time.second;
    }

    public int year { get { return Year; } }
    public int month { get { return Month; } }
    public int day { get { return Day; } }
    public int hour { get { return Hour; } }
    public int minute { get { return Minute; } }
    public int second { get { return Second; } }
}
