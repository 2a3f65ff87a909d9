/*
 * Looks up background asset paths in a serialized list, either by location and time of day or by
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BELRENEXBackgroundManager : BELRENEXSingletonBase<BELRENEXBackgroundManager>
{
	[Serializable]
	public class BELRENEXBackground
	{
		public string name;
		public string path;
		public SpecificLocations location;
		public DayStatuses timeOfDay;

		public BELRENEXBackground(string name, string path)
		{
			this.name = name;
			this.path = path;
		}
	}

	[SerializeField]
	public List<BELRENEXBackground> belrenexBackgrounds = new List<BELRENEXBackground>();

    public string GetBG(SpecificLocations location, DayStatuses time)
    {
        // Falls back from an exact location and time match to any entry for that location, then to
        // the first entry; an empty list makes that index throw.
        BELRENEXBackground toFind = belrenexBackgrounds.Find(x => x.location == location && x.timeOfDay == time);
        if(toFind == null)
            toFind = belrenexBackgrounds.Find(x => x.location == location);
        if (toFind == null)
            toFind = belrenexBackgrounds[0];

		return toFind.path;
    }

    public string GetBGyName(string bg_name)
    {
        BELRENEXBackground toFind = null;
		// Only a name shared by several entries is narrowed by the current day status, and that
		// can leave no match, so null is returned.
		if (belrenexBackgrounds.FindAll (x => x.name == bg_name).Count > 1)
		{
			DayStatuses current_time_status = DataContainerBase<TimeDataContainer> .Instance.CurrentDateTime.DayStatus;
			toFind = belrenexBackgrounds.Find(x => x.name == bg_name && x.timeOfDay == current_time_status);
		}
		else
		{
			toFind = belrenexBackgrounds.Find(x => x.name == bg_name);
		}

		if(toFind != null)
			return toFind.path;

		return null;
    }
}
