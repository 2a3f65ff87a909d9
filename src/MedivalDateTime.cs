/*
 * Holds a calendar value made of month, day, hour and minute, with 30-day months and 24-hour days.
 * Overflow is carried upward both when the value is built and when values are added. The display
 * helpers add one to the month and day for text, give either "HHmm" or twelve-hour time with
 * localized am/pm, and map the day to a six-day week. CheckIfNewDay uses a 21:00 cutoff, and
 * NewDay starts the next day at 9:00. ToMins and ConvTimeToInt flatten values into minute counts
 * for comparison.
 */
using UnityEngine;
using ObriTro;

[System.Serializable]
public class MedivalDateTime
{
	[SerializeField]
	private int _Month = 1;

	[SerializeField]
	private int _Day = 1;

	[SerializeField]
	private int _Hour;

	[SerializeField]
	private int _Mins;

	public int Month => _Month;

	public int Day => _Day;

	public Days CurrentDayOfWeek => GetCurrentDay();

	public int Hour => _Hour;

	public int Mins => _Mins;

	/// <summary>
	/// Hours 6 to 11 count as morning and 12 to 17 as afternoon; every other hour, including 0 to
	/// 5, counts as evening.
	/// </summary>
	public DayStatuses DayStatus
	{
		get
		{
			if (Hour >= 6 && Hour < 12)
			{
				return DayStatuses.MORNING;
			}
			if (Hour >= 12 && Hour < 18)
			{
				return DayStatuses.AFTERNOON;
			}
			return DayStatuses.EVENING;
		}
	}

	/// <summary>
	/// Each unit carries into the next: (0, 29, 23, 75) becomes 15 minutes, hour 24 becomes 0 with
	/// an extra day, day 30 becomes 0, and the month becomes 1. Integer division rounds toward
	/// zero, so negative inputs stay negative rather than borrowing.
	/// </summary>
	public MedivalDateTime(int month, int day, int hour, int min)
	{
		int extraHours = min / 60;
		_Mins = min - extraHours * 60;
		hour += extraHours;
		int extraDays = hour / 24;
		_Hour = hour - extraDays * 24;
		day += extraDays;
		int extraMonths = day / 30;
		_Day = day - extraMonths * 30;
		month += extraMonths;
		_Month = month;
	}

	public string GetMonthString()
	{
		return (Month + 1).ToString();
	}

	public string GetDayString()
	{
		// The shown day is one more than the stored day, padded to two digits: stored day 4 gives
		// "05".
		return (Day + 1).ToString("00");
	}

	public string GetDayString(int _day)
	{
		return (_day + 1).ToString("00");
	}

	public string GetMonthPlain()
	{
		return (Month + 1).ToString();
	}

	public string GetDayPlain()
	{
		return (Day + 1).ToString();
	}

	/// <summary>
	/// The 24-hour form has no separator, so 9:05 gives "0905". In the 12-hour form, hour 0 shows
	/// as 12 am, 12 as 12 pm and 15 as "03:00" pm.
	/// </summary>
	public string GetTimeString(bool useMilitary = true)
	{
		if (useMilitary)
		{
			return Hour.ToString("00") + Mins.ToString("00");
		}
		if (Hour < 12)
		{
			return ((Hour == 0) ? 12 : Hour).ToString("00") + ":" + Mins.ToString("00") + " " + BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("amText");
		}
		return ((Hour > 12) ? (Hour - 12) : Hour).ToString("00") + ":" + Mins.ToString("00") + " " + BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("pmText");
	}

	/// <summary>
	/// Month 2, day 4 at 9:05 gives "3/5 0905", because the month and day are shifted by one and
	/// the time uses the 24-hour form.
	/// </summary>
	public string GetAnalyticsDateTime(bool includeTime = true)
	{
		string text = GetMonthPlain() + "/" + GetDayPlain() + " ";
		if (includeTime)
		{
			text += GetTimeString();
		}
		return text;
	}

	/// <summary>
	/// Only the 12-hour path takes 24 off once, so hour 25 shows as "01:.." am. The 24-hour path
	/// prints the hour as given.
	/// </summary>
	public string GetTimeString(int _hour, int _mins, bool useMilitary = true)
	{
		if (useMilitary)
		{
			return _hour.ToString("00") + _mins.ToString("00");
		}
		if (_hour >= 24)
		{
			_hour -= 24;
		}
		if (_hour < 12)
		{
			return ((_hour == 0) ? 12 : _hour).ToString("00") + ":" + _mins.ToString("00") + " " + BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("amText");
		}
		return ((_hour > 12) ? (_hour - 12) : _hour).ToString("00") + ":" + _mins.ToString("00") + " " + BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("pmText");
	}

	/// <summary>
	/// True when the sum passes 21:00 or lands on a later day or month. At 20:30, adding 45 gives
	/// 21:15 and true, while adding 30 gives exactly 21:00 and false.
	/// </summary>
	public bool CheckIfNewDay(int minsToAdd)
	{
		MedivalDateTime medivalDateTime = this + minsToAdd;
		if (medivalDateTime.Hour > 21 || medivalDateTime.Month * 30 + medivalDateTime.Day > Month * 30 + Day || (medivalDateTime.Hour == 21 && medivalDateTime.Mins > 0))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The minutes become a span value that the constructor normalises, so 90 becomes 1 hour 30
	/// before the two values are added.
	/// </summary>
	public static MedivalDateTime operator +(MedivalDateTime a, int mins)
	{
		return a + new MedivalDateTime(0, 0, 0, mins);
	}

	/// <summary>
	/// Fields are added one by one with carry: 23:50 plus 0:20 gives 70 minutes, which becomes 10
	/// and one hour; hour 24 then becomes 0 and the day goes up by one.
	/// </summary>
	public static MedivalDateTime operator +(MedivalDateTime a, MedivalDateTime b)
	{
		int mins = a._Mins + b.Mins;
		int extraHours = 0;
		if (mins >= 60)
		{
			extraHours = mins / 60;
		}
		mins -= extraHours * 60;
		int hours = a.Hour + b.Hour + extraHours;
		int extraDays = 0;
		if (hours >= 24)
		{
			extraDays = hours / 24;
		}
		hours -= extraDays * 24;
		int days = a.Day + b.Day + extraDays;
		int extraMonths = 0;
		if (days >= 30)
		{
			extraMonths = days / 30;
		}
		days -= 30 * extraMonths;
		return new MedivalDateTime(a.Month + b.Month + extraMonths, days, hours, mins);
	}

	/// <summary>
	/// True only when all four stored fields are zero.
	/// </summary>
	public bool IsNull()
	{
		if (Month == 0 && Day == 0 && Hour == 0 && Mins == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Going through the constructor lets day 29 roll over to day 0 of the next month, with the
	/// time set to 9:00.
	/// </summary>
	public void NewDay()
	{
		MedivalDateTime medivalDateTime = new MedivalDateTime(Month, Day + 1, 9, 0);
		_Month = medivalDateTime.Month;
		_Day = medivalDateTime.Day;
		_Hour = medivalDateTime.Hour;
		_Mins = medivalDateTime.Mins;
	}

	/// <summary>
	/// The week is six days long and is cast by number: day 13 gives (Days)(13 % 6), which is value
	/// 1.
	/// </summary>
	public Days GetCurrentDay()
	{
		return (Days)(Day % 6);
	}

	public Days GetCurrentDay(int _day)
	{
		return (Days)(_day % 6);
	}

	/// <summary>
	/// A day with none of the six cases gives an empty string.
	/// </summary>
	public string GetCurrentDayString(bool useShortHand = false)
	{
		Days currentDayOfWeek = CurrentDayOfWeek;
		string result = "";
		switch (currentDayOfWeek)
		{
		case Days.MONDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrMondayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("mondayText"));
			break;
		case Days.TUEDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrTuesdayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("tuesdayText"));
			break;
		case Days.WEDSNESDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrWednesdayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("wednesdayText"));
			break;
		case Days.THURSDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrThursdayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("thursdayText"));
			break;
		case Days.FRIDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrFridayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("fridayText"));
			break;
		case Days.SATURDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrSaturdayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("saturdayText"));
			break;
		}
		return result;
	}

	public string GetCurrentDayString(int _day, bool useShortHand = false)
	{
		Days currentDay = GetCurrentDay(_day);
		string result = "";
		switch (currentDay)
		{
		case Days.MONDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrMondayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("mondayText"));
			break;
		case Days.TUEDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrTuesdayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("tuesdayText"));
			break;
		case Days.WEDSNESDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrWednesdayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("wednesdayText"));
			break;
		case Days.THURSDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrThursdayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("thursdayText"));
			break;
		case Days.FRIDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrFridayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("fridayText"));
			break;
		case Days.SATURDAY:
			result = (useShortHand ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrSaturdayText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("saturdayText"));
			break;
		}
		return result;
	}

	/// <summary>
	/// Counts minutes from month 0, day 0: month 1, day 2 at 10:30 gives ((30+2)*24+10)*60+30 =
	/// 46710.
	/// </summary>
	public int ToMins()
	{
		return ((Month * 30 + Day) * 24 + Hour) * 60 + Mins;
	}

	public int ConvTimeToInt()
	{
		return ConvTimeToInt(Hour, Mins);
	}

	/// <summary>
	/// Gives minutes since midnight, so 9:15 is 555.
	/// </summary>
	public static int ConvTimeToInt(int hr, int min)
	{
		return hr * 60 + min;
	}

	/// <summary>
	/// 135 gives "2" followed by the localized plural hour abbreviation, a space, and "15mins"; 1
	/// gives "1min", and 0 gives an empty string. The minute suffix is literal text and is not
	/// localized.
	/// </summary>
	public static string ConvMinsToTimeString(int i)
	{
		int hours = i / 60;
		int mins = i % 60;
		string hoursText = "";
		string minsText = "";
		if (mins != 0)
		{
			minsText = mins + "min" + ((mins > 1) ? "s" : "");
		}
		if (hours != 0)
		{
			hoursText = hours + ((hours <= 1) ? BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrHourText") : BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("abbrHoursText"));
		}
		return hoursText + (string.IsNullOrEmpty(hoursText) ? "" : (string.IsNullOrEmpty(minsText) ? "" : " ")) + minsText;
	}
}
