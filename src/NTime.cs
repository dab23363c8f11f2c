/*
 * Defines a calendar-like time value built on 365-day years and 30-day months, plus a plain
 * six-field holder. NTime converts to and from a count of seconds and ticks itself forward one
 * second per real second. It can also compare two times, add them field by field and take the time
 * left between them. GameTime keeps one NTime as its shared clock and calls ExecuteTime on it.
 */
using UnityEngine;

[System.Serializable]
public class NTimeSerializable {
	int Years;
	int Months;
	int Days;

	int Hours;
	int Minutes;
	int Seconds;

	public NTimeSerializable () {}

	public NTimeSerializable (int Years, int Months, int Days, int Hours, int Minutes, int Seconds) {
		this.Years = Years;
		this.Months = Months;
		this.Days = Days;
		this.Hours = Hours;
		this.Minutes = Minutes;
		this.Seconds = Seconds;
	}

	/// <summary>
	/// Order is years, months, days, hours, minutes, seconds.
	/// </summary>
	public int[] GetTime () {
		return new int[6] {Years ,Months, Days, Hours, Minutes, Seconds};
	}
}

[System.Serializable]
public class NTime {
	[SerializeField] int Year;
	[SerializeField] int Month;
	[SerializeField] int Day;

	[SerializeField] int Hour;
	[SerializeField] int Minutes;
	[SerializeField] int Seconds;

	/// <summary>
	/// Not serialized and starts at 0, so the first ExecuteTime call ticks at once.
	/// </summary>
	float NextSecond;

	public NTime () {}
	public NTime (int Year, int Month, int Day, int Hour, int Minits, int Seconds) {
		this.Year = Year;
		this.Month = Month;
		this.Day = Day;

		this.Hour = Hour;
		this.Minutes = Minits;
		this.Seconds = Seconds;
	}

	/// <summary>
	/// 31536000 is 365×86400 and 2592000 is 30×86400; for example, 90061 gives 0 years, 0 months, 1
	/// day, 1 hour, 1 minute and 1 second. The last 5 days of a 365-day year come out as month 12.
	/// </summary>
	public NTime (long sec) {
		long totalsec = sec;

		int years = 0;
		int months = 0;
		int days = 0;
		int hours = 0;
		int mins = 0;
		int secs = 0;

		years = (int)(totalsec / 31536000);
		months = (int)((totalsec % 31536000) / 2592000);
		days = (int)((totalsec % 31536000 % 2592000) / 86400);
		hours = (int)((totalsec % 86400) / 3600);
		mins = (int)((totalsec % 3600) / 60);
		secs = (int)(totalsec % 60);

		Year = years;
		Month = months;
		Day = days;
		Hour = hours;
		Minutes = mins;
		Seconds = secs;
	}
	/// <summary>
	/// Same split as the long constructor, in int arithmetic.
	/// </summary>
	public NTime (int sec) {
		int totalsec = sec;

		int years = 0;
		int months = 0;
		int days = 0;
		int hours = 0;
		int mins = 0;
		int secs = 0;

		years = (totalsec / 31536000);
		months = (totalsec % 31536000) / 2592000;
		days = (totalsec % 31536000 % 2592000) / 86400;
		hours = (totalsec % 86400) / 3600;
		mins = (totalsec % 3600) / 60;
		secs = totalsec % 60;

		Year = years;
		Month = months;
		Day = days;
		Hour = hours;
		Minutes = mins;
		Seconds = secs;
	}

	public int year {get{return Year;} set{Year = value;}}
	public int month {get{return Month;} set{Month = value;}}
	public int day {get{return Day;} set{Day = value;}}
	public int hour {get{return Hour;} set{Hour = value;}}
	public int minutes {get{return Minutes;} set{Minutes = value;}}
	public int seconds {get{return Seconds;} set{Seconds = value;}}

	public bool IsZero()
	{
		return (year == 0 && month == 0 && day == 0 && hour == 0 && minutes == 0 && seconds == 0);
	}

	/// <summary>
	/// Inverse of the second-count constructors, with the same year and month lengths; the int sum
	/// only holds up to about 68 years.
	/// </summary>
	public int GetSeconds () {
		int sum = 0;

		int syears = year * 31536000;
		int smonths = month * 2592000;
		int sdays = day * 86400;
		int shours = hour * 3600;
		int sminutes = minutes * 60;

		sum = syears + smonths + sdays + shours + sminutes + seconds;

		return sum;
	}
	public void ExecuteTime () {
		// Advances at most one second per call, so calling it less than once a second lets the
		// clock fall behind real time.
		if (Time.time > NextSecond) {
			NextSecond = Time.time + 1;

			if (seconds < 59) {
				seconds += 1;
			} else {
				seconds = 0;
				if (minutes < 59) {
					minutes += 1;
				} else {
					minutes = 0;
					// Hour wraps after 23, day from 30 to 1, and month from 12 to 1 of the next
					// year.
					if (hour < 23) {
						hour += 1;
					} else {
						hour = 0;
						if (day < 30) {
							day += 1;
						} else {
							day = 1;

							if (month < 12) {
								month += 1;
							} else {
								month = 1;
								year += 1;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// True when currentTime is at or after targetTime, comparing from year down to seconds, and
	/// equal times count as ready. For example, 10:05:00 against 10:04:59 on the same date is
	/// decided true at the minutes check.
	/// </summary>
	public static bool Ready(NTime currentTime, NTime targetTime) {
		bool Status = false;

		if (currentTime.year > targetTime.year)
			Status = true;
		else if (currentTime.year == targetTime.year)
		{
			if (currentTime.month > targetTime.month)
				Status = true;
			else if (currentTime.month == targetTime.month) {
				if (currentTime.day > targetTime.day)
					Status = true;
				else if (currentTime.day == targetTime.day) {
					if (currentTime.hour > targetTime.hour)
						Status = true;
					else if (currentTime.hour == targetTime.hour) {
						if (currentTime.minutes > targetTime.minutes) {
							Status = true;
						}
						else if (currentTime.minutes == targetTime.minutes) {
							if (currentTime.seconds >= targetTime.seconds)
								Status = true;
							else
								Status = false;
						}
						else if (currentTime.minutes < targetTime.minutes) {
							Status = false;
						}
					} else if (currentTime.hour < targetTime.hour)
						Status = false;
				}
				else if (currentTime.day < targetTime.day)
					Status = false;
			}
			else if (currentTime.month < targetTime.month)
				Status = false;
		}
		else if (currentTime.year < targetTime.year)
			Status = false;

		return Status;
	}

	/// <summary>
	/// Each carry subtracts from the limit, e.g. minutes 50 plus 20 give 10 and one more hour; the
	/// carry is not checked again against the next limit.
	/// </summary>
	public static NTime operator +(NTime a, NTime b) {
		NTime time;
		int sumy = a.year + b.year;
		int summonth;
		int sumday;
		int sumhour;
		int summin;
		int sumsec;

		// For example, months 11 and 3 sum to 14, so the year goes up by one and the month becomes
		// 3 - (12 - 11) = 2.
		if (a.month + b.month > 12) {
			sumy += 1;
			int nextDiff = 12 - a.month;
			summonth = b.month - nextDiff;
		} else {
			summonth = a.month + b.month;
		}
		if (a.day + b.day > 30) {
			int nextDiff = 30 - a.day;
			sumday = b.day - nextDiff;
			summonth += 1;
		} else {
			sumday = a.day + b.day;
		}
		// Hours carry only above 24, so a sum of exactly 24 stays as hour 24.
		if (a.hour + b.hour > 24) {
			int nextDiff = 24 - a.hour;
			sumhour = b.hour - nextDiff;
			sumday += 1;
		} else {
			sumhour = a.hour + b.hour;
		}
		if (a.minutes + b.minutes > 59) {
			int nextDiff = 60 - a.minutes;
			summin = b.minutes - nextDiff;
			sumhour += 1;
		} else {
			summin = a.minutes + b.minutes;
		}
		if (a.seconds + b.seconds > 59) {
			int nextDiff = 60 - a.seconds;
			sumsec = b.seconds - nextDiff;
			summin += 1;
		} else {
			sumsec = a.seconds + b.seconds;
		}

		time = new NTime (sumy, summonth, sumday, sumhour, summin, sumsec);
		return time;
	}

	/// <summary>
	/// Gives the time left from "from" to "to", field by field. At the first field where "from" is
	/// larger, that field and every smaller one stay 0.
	/// </summary>
	public static NTime GetLessTime(NTime from, NTime to) {
		NTime Less;
		int Diffy = 0; 	// Years Diff
		int Diffmonth = 0;	// Months Diff
		int Diffday = 0;	// Days Diff
		int Diffhour = 0;	// Hours Diff
		int Diffmin = 0;	// Minutes Diff
		int Diffsec = 0;	// Seconds Diff

		if (from.year > to.year) {	// Years
			Diffy = 0;

		} else {
			Diffy = to.year - from.year;

			if (from.month > to.month) { // Months
				Diffmonth = 0;

			} else {
				Diffmonth = to.month - from.month;

				if (from.day > to.day) { // Days
					Diffday = 0;

				} else {
					Diffday = to.day - from.day;

					if (from.hour > to.hour) { // Hours
						Diffhour = 0;

					} else {
						Diffhour = to.hour - from.hour;

						if (from.minutes > to.minutes) {	// Minutes
							Diffmin = 0;

						} else {
							bool First = (((to.minutes - from.minutes) - 1) <= 0) ? ((59 - from.seconds) == 0 ? true : false) : false;
							// Minutes and seconds are combined before splitting, so from 10:50:30
							// to 10:52:10 gives 100 seconds, which is 1 minute 40 seconds.
							int SecondsLeft = (to.minutes - from.minutes) * 60 + to.seconds - from.seconds;
							Diffmin = SecondsLeft / 60;
							Diffsec = SecondsLeft % 60;
						}
					}
				}
			}
		}

		Less = new NTime(Diffy, Diffmonth, Diffday, Diffhour, Diffmin, Diffsec);
		return Less;
	}

}
