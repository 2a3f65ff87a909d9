/*
 * Restricts an event scene to a calendar window and a daily hour range read from a config row.
 * SetConfig fills the window from columns 5 and 6. EvaluateTime tests a moment against both
 * ranges, and Evaluate applies it to the current game time. EvaluateForNewDayPooling tests the
 * dates only, so a scene can join the daily pool before its hours come.
 */
using UnityEngine;

[System.Serializable]
public class EventDayCondition : LEEventSceneConditionBase
{
    /// <summary>
    /// Month and day are stored zero-based; the end defaults below stay in force when the config
    /// gives no end date or end hour.
    /// </summary>
    [SerializeField] private int targetMonth;
    [SerializeField] private int targetDay;
    [SerializeField] private int startHr;
    [SerializeField] private int endMonth = 9;
    [SerializeField] private int endDay = 30;
    [SerializeField] private int endHr = 24;

    #region Props

    public override EventTimings EventTiming { get { return EventTimings.START_DAY; } }

    public int StartHour { get { return this.startHr; } }
    public int EndHr { get { return this.endHr; } }
    public int TargetMonth { get { return targetMonth; } }
    public int TargetDay { get { return targetDay; } }

    #endregion

    public bool ProjectTime(MedivalDateTime timeToCheck)
    {
        if (!this.IsConditionActive)
            return true;

        return this.EvaluateTime(timeToCheck);
    }

    public override bool Evaluate()
    {
        return this.EvaluateTime(DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime);
    }

    /// <summary>
    /// Compares ToMins values to check that the moment lies between the start day at hour 0 and the
    /// end day at endHr, and that its hour lies in startHr..endHr inclusive. Unlike ProjectTime it
    /// ignores IsConditionActive.
    /// </summary>
    public bool EvaluateTime(MedivalDateTime timeToCheck)
    {
        MedivalDateTime t1 = new MedivalDateTime(this.targetMonth, this.targetDay, 0, 0);
        MedivalDateTime t2 = new MedivalDateTime(this.endMonth, this.endDay, this.endHr, 0);

        return t1.ToMins() <= timeToCheck.ToMins() && timeToCheck.ToMins() <= t2.ToMins()
            && this.startHr <= timeToCheck.Hour 
            && timeToCheck.Hour <= this.endHr;
    }

    public override bool EvaluateForNewDayPooling()
    {
        MedivalDateTime targetTime = new MedivalDateTime(this.targetMonth, this.targetDay, 0, 0);
        // Ends at 23:59 of the end day and ignores the hour range, so the whole last day counts
        // when pooling.
        MedivalDateTime endTime = new MedivalDateTime(this.endMonth, this.endDay, 23, 59);
        MedivalDateTime todayTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        return (targetTime.ToMins() <= todayTime.ToMins() && todayTime.ToMins() <= endTime.ToMins()) || !this.IsConditionActive;
    }

    public string ToStringTime()
    {
        // Formats the hour range; for example startHr 8 and endHr 17 give "0800-1700".
        return this.startHr.ToString("D2") + "00-" + this.endHr.ToString("D2") + "00";
    }

    #region IConfigReadable

    public override void SetConfig(string[] config)
    {
        //This just means cancel evaluation
        if (string.IsNullOrEmpty(config[5]))
        {
            this.isConditionActive = false;
            return;
        }
        else
        {
            this.isConditionActive = true;
        }

        // Column 5 holds "month/day" or "month/day-month/day"; column 6 holds "start" or
        // "start-end" hours.
        string[] dateConditions = config[5].Split('-');
        //set month
        this.SetStartEndDate(dateConditions);
        this.SetStartEndHr(config[6]);
    }

    private void SetStartEndDate(string[] datesRaw)
    {
        string[] startDate = datesRaw[0].Split('/');
        // Example: "3/15-4/2" gives targetMonth 2, targetDay 14, endMonth 3 and endDay 1.
        this.targetMonth = int.Parse(startDate[0].Trim())-1;
        targetDay = int.Parse(startDate[1].Trim())-1;

        if (datesRaw.Length > 1) //has end date
        {
            string[] endDate = datesRaw[1].Split('/');
            endMonth = int.Parse(endDate[0].Trim()) - 1;
            endDay = int.Parse(endDate[1].Trim()) - 1;
        }


    }

    private void SetStartEndHr(string hrsRaw)
    {
        if (!string.IsNullOrEmpty(hrsRaw))
        {
            string[] hrs = hrsRaw.Split('-');
            this.startHr = int.Parse(hrs[0].Trim());

            if(hrs.Length > 1)
            {
                this.endHr = int.Parse(hrs[1].Trim());
            }
        }
    }

    #endregion
}
