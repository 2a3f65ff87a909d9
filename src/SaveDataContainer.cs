/*
 * Holds the metadata shown for a save slot, all as strings, and converts it to and from a
 * string-keyed dictionary for storage. ToDict and FromDict use the same keys, so a dictionary
 * written by one can be read back by the other. The small classes after it are plain data holders.
 */
using System.Collections.Generic;

public class SaveDataContainer
{
    public string mcName = "";
    public string month = "0";
    public string day = "0";
    public string highestGirl = "";
    public string timeCreatedEpoch = "0";
    public string difficulty = "1";
    public string saveDataVer = "";
    public string hasClearData = "0";

    /// <summary>
    /// Fields not passed in keep their defaults: difficulty "1", saveDataVer empty and hasClearData
    /// "0".
    /// </summary>
    public SaveDataContainer(string mcName, string month, string day, string highestGirl, string timeCreatedEpoch)
    {
        this.mcName = mcName;
        this.month = month;
        this.day = day;
        this.highestGirl = highestGirl;
        this.timeCreatedEpoch = timeCreatedEpoch;
    }


    public SaveDataContainer()
    {

    }
    /// <summary>
    /// The version field is stored under the key "firstSaveVer" rather than its field name, and
    /// FromDict reads back the same key.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            { "mcName", mcName },
            { "month", month },
            { "day", day },
            { "highestGirl", highestGirl },
            { "timeCreatedEpoch", timeCreatedEpoch },
            { "difficulty", difficulty },
            { "firstSaveVer", saveDataVer },
            { "hasClearData", hasClearData }
        };
    }

    /// <summary>
    /// A missing key leaves the current field value untouched, so an older dictionary without
    /// "hasClearData" keeps "0". Each value is cast to string, so a value of any other type throws
    /// InvalidCastException.
    /// </summary>
    public void FromDict(Dictionary<string, object> info)
    {
        if (info.ContainsKey("mcName"))
        {
            this.mcName = (string)info["mcName"];
        }

        if (info.ContainsKey("month"))
        {
            this.month = (string)info["month"];
        }

        if (info.ContainsKey("day"))
        {
            this.day = (string)info["day"];
        }

        if (info.ContainsKey("highestGirl"))
        {
            this.highestGirl = (string)info["highestGirl"];
        }

        if (info.ContainsKey("timeCreatedEpoch"))
        {
            this.timeCreatedEpoch = (string)info["timeCreatedEpoch"];
        }

        if (info.ContainsKey("difficulty"))
        {
            this.difficulty = (string)info["difficulty"];
        }
        if (info.ContainsKey("firstSaveVer"))
        {
            this.saveDataVer = (string)info["firstSaveVer"];
        }

        if (info.ContainsKey("hasClearData"))
        {
            this.hasClearData = (string)info["hasClearData"];
        }
    }
}

public class DateDataContainer
{
    public int month;
    public int day;
}

public class MCDataContainer
{
    public string playerName;
    public int str;
    public int intl; //don't cahnge it do not becasue we will lose our previous save data
    public int cha;
    public int gold;
}

public class RelationshipDataContainer
{
    public int girlId;
    public float stat;
}

public class VNVariablesDataContainer
{
    /// <summary>
    /// Each variable is stored by name, with its value as a string.
    /// </summary>
    public Dictionary<string, string> variables = new Dictionary<string, string>();
}
