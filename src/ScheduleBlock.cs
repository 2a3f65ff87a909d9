/*
 * Describes where a character is during a span of time, plus a weekly list of such spans keyed by
 * day. Blocks are read-only through their properties; their fields are set by Unity serialization
 * or by the WeeklyScheduleBlock constructor. WeeklySchedule looks up a block by comparing times
 * converted with MedivalDateTime.ConvTimeToInt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScheduleBlock
{
    [SerializeField]
    protected SpecificLocations _Location;
    [SerializeField]
    protected int _StartHour;
    [SerializeField]
    protected int _StartMin;
    [SerializeField]
    protected int _EndHour;
    [SerializeField]
    protected int _EndMin;
    [SerializeField]
    protected bool _Available;

    public string name = "Nano"; //its for debugging
    /// <summary>
    /// The label is built from the location alone; the weekly subclass adds the day.
    /// </summary>
    public virtual string name2 {
        get
        {
            return this.Location + "";
        }
    }

    public SpecificLocations Location { get { return this._Location; }  }
    public int StartHour { get { return this._StartHour; }  }
    public int StartMin { get { return this._StartMin; } }
    public int EndHour { get { return this._EndHour; }  }
    public int EndMin { get { return this._EndMin; }  }
    public bool Available { get { return this._Available; } }
    /// <summary>
    /// Both conversions go through ConvTimeToInt, so start and end can be compared with a query
    /// time as plain ints.
    /// </summary>
    public int ConvertStartTimeToInt()
    {
        return MedivalDateTime.ConvTimeToInt(this.StartHour, this.StartMin);
    }
    public int ConverEndTimeToInt()
    {
        return MedivalDateTime.ConvTimeToInt(this.EndHour, this.EndMin);
    }
}

[Serializable]
public class WeeklyScheduleBlock: ScheduleBlock
{
    [SerializeField]
    protected Days _Day;

    public override string name2 {
        get
        {
            return this.Location + "" + this.Day + "";
        }
    }

    public Days Day { get { return this._Day; } }

    public WeeklyScheduleBlock(Days day, int startHr, int startMin, int endHr, int endMin, SpecificLocations location)
    {
        this._Day = day;
        this._StartHour = startHr;
        this._StartMin = startMin;
        this._EndHour = endHr;
        this._EndMin = endMin;
        this._Location = location;
        // New blocks are always marked as available.
        this._Available = true;
        // Minutes are padded to two digits but hours are not, so 9:30 to 17:00 gives "...:
        // 930-1700".
        this.name = this.Location + "-" + day + ": " + startHr + startMin.ToString("00") + "-" + endHr + endMin.ToString("00");
    }
}

[Serializable]
public class WeeklySchedule
{
    public List<WeeklyScheduleBlock> _Schedule = new List<WeeklyScheduleBlock>();
    public List<WeeklyScheduleBlock> GetSchedForDay(Days day)
    {
        // Returns a new list, which is empty if the day has no blocks.
        return this._Schedule.FindAll(x => x.Day == day);
    }

    public WeeklyScheduleBlock GetSched(Days day, int hr, int min)
    {
        int t_timeInt = MedivalDateTime.ConvTimeToInt(hr, min);
        // The start time is inclusive and the end time exclusive, so a block ending at 12:00 does
        // not match 12:00, while a block starting then does. The first match in list order wins,
        // and the result is null if nothing matches.
        return this._Schedule.Find(x => x.Day == day && x.ConvertStartTimeToInt() <= t_timeInt && x.ConverEndTimeToInt() > t_timeInt);
    }
    
    public void AddSchedule(Days day, int startHr, int startMin, int endHr, int endMin, SpecificLocations location)
    {
        WeeklyScheduleBlock block = new WeeklyScheduleBlock(day, startHr, startMin, endHr, endMin, location);
        this._Schedule.Add(block);
    }
}
