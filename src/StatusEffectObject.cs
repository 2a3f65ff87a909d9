/*
 * Holds status effect definitions that XmlSerializer reads from a StatusEffectData root with
 * Status elements, plus runtime effect instances that point at a definition by statusID. An
 * instance looks up its definition through GameLoader on first use, fills placeholders in the
 * description with its own numbers, and converts to and from a dictionary for saving.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using ObriTro;
using System.Xml.Serialization;

[XmlRoot("StatusEffectData")]
public class StatusEffectData
{

    [XmlElement("Status")]
    public List<Status> statuses = new List<Status>();

    /// <summary>
    /// Linear search that returns the first Status with the ID, or null when none matches.
    /// </summary>
    public Status GetStatusWithID(int id)
    {
        foreach (Status s in statuses)
        {
            if (s.id == id)
                return s;
        }
        return null;
    }
}

public class Status
{
    [XmlAttribute("id")]
    public int id;

    [XmlAttribute("name")]
    public string name;

    [XmlAttribute("description")]
    public string description;

    [XmlAttribute("image")]
    public string image;
}

		

public class StatusEffectObject 
{
	public enum DisplayNumberType 
    {
		None,
		Duration,
		Stacks,
	}
		
	public int statusID;
	public bool isActive;
	public float value1;
	public float value2;
	public int stacks;

    public float duration;

    // for combatants
    public int targetID;
    public int sourceID;

    public DisplayNumberType displayNumberType;

    private Status status;

    public string GetConvertedDescription()
    {
        string result = GetStatus().description;

        // The lazy .*? stops at the first closing brace, so each {$name} is a separate match, and
        // Substring(2, Length - 3) strips the "{$" and "}". With value1 5 and duration 3, "Deals
        // {$value1} over {$duration}s" becomes "Deals 5 over 3s", and other names stay unchanged.
        var matches = new Regex("{\\$.*?}").Matches(result);

        for (int i = 0; i < matches.Count; i++)
        {
            Match match = matches[i];
            string key = match.Value.Substring(2, match.Value.Length - 3);
            if (key.Equals("value1"))
            {
                result = result.Replace(match.Value, value1.ToString());
            }
            else if (key.Equals("duration"))
            {
                result = result.Replace(match.Value, duration.ToString());
            }
        }

        return result;
    }

    public Status GetStatus()
    {
        if (status == null)
            status = GameLoader.Instance.StatusEffectData.GetStatusWithID(statusID);

        return status;
    }
    public Dictionary<string, object> ToDict () 
    {
		return new Dictionary<string, object>(){
			{ "statusID", statusID},
			{ "isActive", isActive},
			{ "value1", value1},
			{ "value2", value2},
			{ "duration", duration},
		};
	}

	public void FromDict (Dictionary<string, object> info) 
    {
		// statusID needs a boxed int, while the float fields accept any convertible number.
		statusID = (int)info["statusID"];
		isActive = (bool)info["isActive"];
		value1 = System.Convert.ToSingle(info["value1"]);
		value2 = System.Convert.ToSingle(info["value2"]);
		duration = System.Convert.ToSingle(info["duration"]);
	}
}
