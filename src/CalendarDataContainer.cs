/*
 * Keeps a map from variable name to the moment that entry was unlocked, plus whether it happened
 * with save-clear data present, and answers calendar queries against it. UnlockCalendarDesc stamps
 * entries with the current time from TimeDataContainer. The lookup methods either compare month
 * and day only, or also consult VNDataManager booleans. ToDict and Load round-trip each node
 * through a nested dictionary. OverrideInstance must run before any other call because it creates
 * the map.
 */
using System.Collections.Generic;

public class CalendarDataContainer : DataContainerBase<CalendarDataContainer>, IDataContainer
{

    /// <summary>
    /// Stays null until OverrideInstance or Load creates it; every other method reads it without a
    /// null check.
    /// </summary>
    Dictionary<string, CalendarDataNode> calendarData;
    public Dictionary<string, CalendarDataNode> GetCalendarData
    {
        get
        {
            return calendarData;
        }
    }

    //Set instance of self on base class.
    public override void OverrideInstance()
    {
        Instance = this;

        // Always replaces the map with a new empty one, so calling OverrideInstance after Load
        // discards the loaded entries.
        calendarData = new Dictionary<string, CalendarDataNode>();
    }

    /// <summary>
    /// Unlocks calendar description by adding into the calendar data
    /// </summary>
    /// <param name="vnVar"></param>
    public void UnlockCalendarDesc(string vnVar)
    {
        // A name that is already present is logged and ignored, so the first unlock date is kept.
        if (!calendarData.ContainsKey(vnVar))
        {
            calendarData.Add(vnVar, new CalendarDataNode(TimeDataContainer.Instance.CurrentDateTime, LEDataContainerManager.Instance.HasSaveClearData));
        }
        else
        {
            UnityEngine.Debug.LogError("Data already contains variable!");
        }
    }

    public List<string> GetEventsForDate(MedivalDateTime date)
    {
        List<string> result = new List<string>();
        foreach (KeyValuePair<string, CalendarDataNode> keyValue in calendarData)
        {
            // The year is ignored: an entry unlocked on month 3, day 5 matches month 3, day 5 of
            // any year.
            if (keyValue.Value.unlockDate.Month == date.Month && keyValue.Value.unlockDate.Day == date.Day)
            {
                result.Add(keyValue.Key);
            }
        }

        return result;
    }
    
    public bool IsUnlocked(string vnVar, MedivalDateTime date)
    {
        if (calendarData.ContainsKey(vnVar))
        {
            if (calendarData[vnVar].unlockDate.Month == date.Month && calendarData[vnVar].unlockDate.Day == date.Day)
                return true;
            else
                return false;
        }

        return false;
    }

    /// <summary>
    /// A null or empty name counts as unlocked. A name is locked only when it is both absent from
    /// the map and false in VNDataManager.
    /// </summary>
    public bool IsUnlocked(string vnVar)
    {
        bool result = true;
        if (!vnVar.IsNullOrEmpty())
        {
            if (!calendarData.ContainsKey(vnVar) && !VNDataManager.Instance.GetBool(vnVar))
            {
                result = false;
            }
        }

        return result;
    }

    public bool FromNGPlus(string vnVar)
    {
        bool result = false;
        if (!vnVar.IsNullOrEmpty())
        {
            // Returns the stored isNGPlus flag only when the entry exists and its VN variable is
            // also true; otherwise it returns false.
            if (calendarData.ContainsKey(vnVar))
            {
                if (VNDataManager.Instance.GetBool(vnVar))
                {
                    result = calendarData[vnVar].isNGPlus;
                }
            }
        }

        return result;
    }

    public bool IsChanged(string vnVar)
    {
        bool result = false;
        // A value such as "a|b" returns true if either "a" or "b" is in the map or true in
        // VNDataManager; an empty string yields one empty element, which is still checked.
        string[] variables = vnVar.Split('|');
        if(!variables.IsNullOrEmpty())
        {
            foreach(string variable in variables)
            {
                if (calendarData.ContainsKey(variable) || VNDataManager.Instance.GetBool(variable))
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    public void RemoveEntry(string vnVar)
    {
        if(!vnVar.IsNullOrEmpty())
        {
            if(calendarData.ContainsKey(vnVar))
            {
                calendarData.Remove(vnVar);
            }
        }
    }


    //Must make a dictionary of all data to save.
    public override Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> saveData = new Dictionary<string, object>();

        foreach (KeyValuePair<string, CalendarDataNode> data in calendarData)
        {
            Dictionary<string, int> convertedData = data.Value.ConvertToData();
            // Each value is the int dictionary from ConvertToData, keyed by the variable name;
            // Load rebuilds nodes through the CalendarDataNode constructor.
            saveData.Add(data.Key, convertedData);
        }
        return saveData;
    }

    //Loading data.
    public override void Load(Dictionary<string, object> info)
    {
        if (calendarData == null)
        {
            calendarData = new Dictionary<string, CalendarDataNode>();
        }
        else
        {
            // Clearing rather than reallocating keeps the dictionary instance that GetCalendarData
            // may already have returned.
            calendarData.Clear();
        }

        foreach (KeyValuePair<string, object> calendarValue in info)
        {
            // Every stored value must be a Dictionary<string, object>, otherwise this cast throws.
            Dictionary<string, object> calendarDetails = (Dictionary<string, object>)calendarValue.Value;
            calendarData.Add(calendarValue.Key, new CalendarDataNode(calendarDetails));
        }
    }
}
