using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CalendarDataNode
{
    public CalendarDataNode(Dictionary<string, object> obj)
    {
        FromDict(obj);
    }

    public CalendarDataNode(MedivalDateTime _unlockDate, bool _isNGPlus)
    {
        unlockDate = _unlockDate;
        isNGPlus = _isNGPlus;
    }

    public bool isNGPlus = false;
    public MedivalDateTime unlockDate = new MedivalDateTime(0, 0, 0, 0);
    public void FromDict(Dictionary<string, object> obj)
    {
        int month = 0, day = 0, isNG = 0;
        Int32.TryParse(obj["Month"].ToString(), out month);
        Int32.TryParse(obj["Day"].ToString(), out day);
        if (obj.ContainsKey("isNG"))
        {
            Int32.TryParse(obj["isNG"].ToString(), out isNG);
        }

        unlockDate = new MedivalDateTime(month, day, 6, 0);
        isNGPlus = isNG == 1;
    }

    public Dictionary<string, int> ConvertToData()
    {
        return new Dictionary<string, int>
        {
            { "Month", unlockDate.Month },
            { "Day", unlockDate.Day },
            { "isNG", isNGPlus ? 1 : 0 }
        };
    }
}
