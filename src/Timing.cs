using UnityEngine;

/// <summary>
/// Representa una marca de tiempo en la escala del tiempo del reloj.
/// </summary>
[System.Serializable]
public class Timing : ISerializationCallbackReceiver
{
    /// <summary>
    /// Fields are serialized under their own names; the read-only properties below expose them.
    /// </summary>
    [SerializeField]
    private int Year;
    [SerializeField]
    private int Month;
    [SerializeField]
    private int Day;
    [SerializeField]
    private int Hour;
    [SerializeField]
    private int Minute;
    [SerializeField]
    private int Second;

    /// <summary>
    /// Stores the values as given; they are only clamped when Unity serializes the object.
    /// </summary>
    public Timing(int Year, int Month, int Day, int Hour, int Minute, int Second)
    {
        this.Year = Year;
        this.Month = Month;
        this.Day = Day;
        this.Hour = Hour;
        this.Minute = Minute;
        this.Second = Second;
    }

    public int year { get { return Year; } }
    public int month { get { return Month; } }
    public int day { get { return Day; } }
    public int hour { get { return Hour; } }
    public int minute { get { return Minute; } }
    public int second { get { return Second; } }

    #region ----------- Serialización -----------

    /// <summary>
    /// Clamps every field into a calendar range before Unity writes it, so a saved stamp never
    /// holds a negative or oversized value.
    /// </summary>
    public void OnBeforeSerialize()
    {
        //Asegurar coherencia de los valores.

        Year = Mathf.Clamp(Year, 0, int.MaxValue);
        // Zero is allowed for month and day, so a stamp can also hold a duration such as the
        // result of subtraction.
        Month = Mathf.Clamp(Month, 0, 12);

        // Years divisible by 4 let February reach 29 days. Other even months up to July, and odd
        // months from August, cap at 30; the rest at 31. For example, year 8, month 2, day 31 is
        // stored as day 29, and month 12 keeps day 31.
        if (Year % 4 == 0)
        {
            if (Month % 2 == (Month < 8 ? 0 : 1))
            {
                if (Month == 2)
                {
                    Day = Mathf.Clamp(Day, 0, 29);
                }
                else
                {
                    Day = Mathf.Clamp(Day, 0, 30);
                }
            }
            else
            {
                Day = Mathf.Clamp(Day, 0, 31);
            }
        }
        else
        {
            if (Month % 2 == (Month < 8 ? 0 : 1))
            {
                if (Month == 2)
                {
                    Day = Mathf.Clamp(Day, 0, 28);
                }
                else
                {
                    Day = Mathf.Clamp(Day, 0, 30);
                }
            }
            else
            {
                Day = Mathf.Clamp(Day, 0, 31);
            }
        }

        // Hour may reach 24, matching the carry limit used in the addition helpers.
        Hour = Mathf.Clamp(Hour, 0, 24);

        Minute = Mathf.Clamp(Minute, 0, 59);

        Second = Mathf.Clamp(Second, 0, 59);
    }
    /// <summary>
    /// Nothing to restore: the values were already clamped when they were written.
    /// </summary>
    public void OnAfterDeserialize()
    {

    }

    #endregion

    /// <summary>
    /// Comprueba si el día actual es superior al día que se guardó en la última sesión.
    /// </summary>
    public bool IsNewDay(Timing SavedTime, Timing CurrentTime)
    {
        // Fields are checked in the order year, month, day, and the first larger one returns true.
        // Hours, minutes and seconds never affect the result.
        if (CurrentTime.year > SavedTime.year)
        {
            return true;
        }
        else
        {
            if (CurrentTime.month > SavedTime.month)
            {
                return true;
            }
            else
            {
                if (CurrentTime.day > SavedTime.day)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Guarda una marca de tiempo.
    /// </summary>
    public void SaveTime(Timing time, string Path)
    {
        // Writes a plain copy of the six fields through SerializationManager under the given path.
        // The time argument is used rather than this instance.
        SerializedTiming SP = new SerializedTiming(time.year, time.month, time.day, time.hour, time.minute, time.second);
        SerializationManager.SaveData(SP, Path);
    }

    /// <summary>
    /// Sobrecarga del operador resta. Calcula la cantidad de tiempo y espacio entre dos marcas de tiempo.
    /// </summary>
    public static Timing operator -(Timing a, Timing b)
    {
        int year = 0;
        int month = 0;
        int day = 0;
        int hour = 0;
        int minute = 0;
        int second = 0;

        // Each field is a's value less b's, a being the later stamp. A negative field borrows one
        // unit from the field above it, from the seconds up: 10:00 less 9:59 gives 0:01.
        year = a.year - b.year;
        month = a.month - b.month;
        day = a.day - b.day;
        hour = a.hour - b.hour;
        minute = a.minute - b.minute;
        second = a.second - b.second;

        if (second < 0)
        {
            second += 60;
            minute--;
        }

        if (minute < 0)
        {
            minute += 60;
            hour--;
        }

        if (hour < 0)
        {
            hour += 24;
            day--;
        }

        // A day borrow adds the length of the month before a's, by the addition's month lengths,
        // so the 25th of March to the 5th of April gives 11 days.
        if (day < 0)
        {
            int previous = a.month == 1 ? 12 : a.month - 1;
            day += previous == 2 ? (a.year % 4 == 0 ? 29 : 28) : (previous % 2 == (previous < 8 ? 0 : 1) ? 30 : 31);
            month--;
        }

        if (month < 0)
        {
            month += 12;
            year--;
        }

        Timing memory = new Timing(year, month, day, hour, minute, second);

        return memory;
    }

    /// <summary>
    /// Sobrecarga del operador suma. Calcula el total de tiempo y espacio de dos marcas de tiempo.
    /// </summary>
    public static Timing operator +(Timing a, Timing b)
    {
        int year = 0;
        int month = 0;
        int day = 0;
        int hour = 0;
        int minute = 0;
        int second = 0;
        bool leap = false;

        year = a.year + b.year;

        // Month overflow carries into the year. Months 7 + 8 = 15 become month 3 of the next year.
        if (a.month + b.month > 12)
        {
            year++;
            month = (a.month + b.month) - 12;
        }
        else
        {
            month = a.month + b.month;
        }

        // Leap status is taken from the summed year, after the month carry.
        leap = year % 4 == 0;

        // Day overflow uses the same month lengths as OnBeforeSerialize: February 28 or 29, April,
        // June, September and November 30, the rest 31. Days 20 + 15 in month 4 give day 5 of
        // month 5.
        if (month % 2 == (month < 8 ? 0 : 1))
        {
            if (month == 2)
            {
                if (a.day + b.day > (leap ? 29 : 28))
                {
                    AddMonth(ref year, ref month);
                    day = (a.day + b.day) - (leap ? 29 : 28);
                }
                else
                {
                    day = a.day + b.day;
                }
            }
            else if (a.day + b.day > 30)
            {
                AddMonth(ref year, ref month);
                day = (a.day + b.day) - 30;
            }
            else
            {
                day = a.day + b.day;
            }
        }
        else if (a.day + b.day > 31)
        {
            AddMonth(ref year, ref month);
            day = (a.day + b.day) - 31;
        }
        else
        {
            day = a.day + b.day;
        }

        // Hours carry only above 24, so a sum of exactly 24 stays as hour 24.
        if (a.hour + b.hour > 24)
        {
            AddDay(ref year, ref month, ref day, ref leap);
            hour = (a.hour + b.hour) - 24;
        }
        else
        {
            hour = (a.hour + b.hour);
        }

        // Minute and second sums above 59 subtract 60 and carry one unit up. For example, 30 + 40
        // minutes gives minute 10 plus one hour.
        if (a.minute + b.minute > 59)
        {
            AddHour(ref year, ref month, ref leap, ref day, ref hour);
            minute = (a.minute + b.minute) - 60;
        }
        else
        {
            minute = a.minute + b.minute;
        }

        if (a.second + b.second > 59)
        {
            AddMinute(ref year, ref month, ref leap, ref day, ref hour, ref minute);
            second = (a.second + b.second) - 60;
        }
        else
        {
            second = a.second + b.second;
        }

        Timing memory = new Timing(year, month, day, hour, minute, second);

        return memory;
    }
    /// <summary>
    /// Moves one month forward and wraps 12 to month 1 of the next year.
    /// </summary>
    private static void AddMonth(ref int YearR, ref int RefMonth)
    {
        if (RefMonth + 1 > 12)
        {
            YearR += 1;
            RefMonth = 1;
        }
        else
        {
            RefMonth += 1;
        }
    }
    /// <summary>
    /// Moves one day forward and rolls into the next month using the same month lengths as the
    /// addition.
    /// </summary>
    private static void AddDay(ref int YearR, ref int MonthR, ref int RefDay, ref bool Leap)
    {
        if (MonthR % 2 == (MonthR < 8 ? 0 : 1))
        {
            if (MonthR == 2)
            {
                if (RefDay + 1 > (Leap ? 29 : 28))
                {
                    AddMonth(ref YearR, ref MonthR);
                    RefDay = 1;
                }
                else
                {
                    RefDay += 1;
                }
            }
            else if (RefDay + 1 > 30)
            {
                AddMonth(ref YearR, ref MonthR);
                RefDay = 1;
            }
            else
            {
                RefDay += 1;
            }
        }
        else if (RefDay + 1 > 31)
        {
            AddMonth(ref YearR, ref MonthR);
            RefDay = 1;
        }
        else
        {
            RefDay += 1;
        }
    }
    /// <summary>
    /// Each Add helper bumps its own unit, then cascades to the next larger one on overflow and
    /// resets its own unit.
    /// </summary>
    private static void AddHour(ref int Year,ref int Month, ref bool Leap, ref int DayR, ref int RefHour)
    {
        if (RefHour + 1 > 24)
        {
            AddDay(ref Year, ref Month, ref DayR, ref Leap);
            RefHour = 0;
        }
        else
        {
            RefHour += 1;
        }
    }
    private static void AddMinute(ref int Year, ref int Month, ref bool Leap, ref int Day, ref int HourR, ref int RefMinute)
    {
        if (RefMinute + 1 > 59)
        {
            AddHour(ref Year, ref Month, ref Leap, ref Day, ref HourR);
            RefMinute = 0;
        }
        else
        {
            RefMinute += 1;
        }
    }
    private static void AddSecond(ref int Year, ref int Month, ref bool Leap, ref int Day, ref int Hour, ref int MinuteR, ref int RefSecond)
    {
        if (RefSecond + 1 > 59)
        {
            AddMinute(ref Year, ref Month, ref Leap, ref Day, ref Hour, ref MinuteR);
            RefSecond = 0;
        }
        else
        {
            RefSecond += 1;
        }
    }
}
