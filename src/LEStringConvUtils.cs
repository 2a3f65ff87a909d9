/*
 * Turns names from text into Girls, SpecificLocations and Days values. Known character names and
 * the alias "infirmary" are checked first, then case-insensitive Enum.Parse is tried, and a parse
 * failure gives NOTGIRL or NONE. StringToLocation matches only exact lowercase keys, with aliases,
 * and never parses. StringToDay parses with no fallback.
 */
using UnityEngine;

public static class LEStringConvUtils
{
	/// <summary>
	/// The name is trimmed, and the switch is case-sensitive; "Amelie" and "Amy" both give FARMER.
	/// Any other text is matched against enum member names ignoring case, so "nurse" gives NURSE.
	/// Enum.Parse also accepts numeric text.
	/// </summary>
	public static Girls StringToGirl(this string grill)
	{
		string text = grill.Trim();
		Girls result = Girls.NOTGIRL;
		switch (text)
		{
		case "Giselle":
			result = Girls.NURSE;
			break;
		case "Vel":
			result = Girls.WARRIOR;
			break;
		case "Beatrice":
			result = Girls.PRINCESS;
			break;
		case "Kamala":
			result = Girls.HANDMAIDEN;
			break;
		case "Amelie":
		case "Amy":
			result = Girls.FARMER;
			break;
		default:
			try
			{
				return (Girls)System.Enum.Parse(typeof(Girls), text, ignoreCase: true);
			}
			catch
			{
				return Girls.NOTGIRL;
			}
		}
		return result;
	}

	/// <summary>
	/// The text is lowercased before the check, so "Infirmary" also gives CLINIC; everything else
	/// is parsed ignoring case.
	/// </summary>
	public static SpecificLocations StringToSpecificLocation(this string loc)
	{
		string text = loc.ToLower();
		SpecificLocations result = SpecificLocations.NONE;
		if (text.Equals("infirmary"))
		{
			result = SpecificLocations.CLINIC;
		}
		else
		{
			try
			{
				return (SpecificLocations)System.Enum.Parse(typeof(SpecificLocations), text, ignoreCase: true);
			}
			catch
			{
				return SpecificLocations.NONE;
			}
		}
		return result;
	}

	/// <summary>
	/// The match is exact and case-sensitive: "Tavern" and any unlisted key give NONE. "castle" and
	/// "farm" are aliases for the gate and the house exterior.
	/// </summary>
	public static SpecificLocations StringToLocation(string loc)
	{
		SpecificLocations result = SpecificLocations.NONE;
		switch (loc)
		{
		case "archives":
			result = SpecificLocations.ARCHIVES;
			break;
		case "barracks":
			result = SpecificLocations.BARRACKS;
			break;
		case "castle":
		case "castle_gate":
			result = SpecificLocations.CASTLE_GATE;
			break;
		case "castle_hall":
			result = SpecificLocations.CASTLE_HALL;
			break;
		case "castle_throne":
			result = SpecificLocations.CASTLE_THRONE;
			break;
		case "clinic":
		case "infirmary":
			result = SpecificLocations.CLINIC;
			break;
		case "farm":
		case "farm_house_exterior":
			result = SpecificLocations.FARM_HOUSE_EXTERIOR;
			break;
		case "farm_house_livingroom":
			result = SpecificLocations.FARM_HOUSE_LIVINGROOM;
			break;
		case "farm_house_room":
			result = SpecificLocations.FARM_HOUSE_ROOM;
			break;
		case "market":
			result = SpecificLocations.MARKET;
			break;
		case "outskirts":
			result = SpecificLocations.OUTSKIRTS;
			break;
		case "plaza":
			result = SpecificLocations.PLAZA;
			break;
		case "tavern":
			result = SpecificLocations.TAVERN;
			break;
		}
		return result;
	}

	/// <summary>
	/// Text that names no Days member throws from Enum.Parse, because nothing catches it here.
	/// </summary>
	public static Days StringToDay(this string day)
	{
		return (Days)System.Enum.Parse(typeof(Days), day, ignoreCase: true);
	}
}
