/*
 * Maps detailed locations to town areas and works out combat numbers from player stat levels: HP
 * from strength, attack from charisma, and heal from intelligence. Each levels up at one rate
 * through level six and at a steeper rate for each level above it. Stats come from the
 * PlayerDataContainer singleton unless passed in. Also holds the loot multiplier and the check for
 * whether the campaign is open.
 */
using UnityEngine;

public static class LEUtilities
{
	/// <summary>
	/// MARKET has no case here, so it falls to NONE along with any other value not listed.
	/// </summary>
	public static TownLocations ConvertSpecificLocationToLocation(this SpecificLocations loc)
	{
		switch (loc)
		{
		case SpecificLocations.FARM_HOUSE_EXTERIOR:
		case SpecificLocations.FARM_HOUSE_LIVINGROOM:
		case SpecificLocations.FARM_HOUSE_ROOM:
			return TownLocations.FARM_HOUSE;
		case SpecificLocations.CASTLE_GATE:
		case SpecificLocations.CASTLE_HALL:
		case SpecificLocations.CASTLE_THRONE:
			return TownLocations.CASTLE;
		case SpecificLocations.CLINIC:
			return TownLocations.CLINIC;
		case SpecificLocations.BARRACKS:
			return TownLocations.BARRACKS;
		case SpecificLocations.PLAZA:
			return TownLocations.PLAZA;
		case SpecificLocations.TAVERN:
			return TownLocations.TAVERN;
		case SpecificLocations.ARCHIVES:
			return TownLocations.ARCHIVES;
		case SpecificLocations.OUTSKIRTS:
			return TownLocations.OUTSKIRTS;
		default:
			return TownLocations.NONE;
		}
	}

	/// <summary>
	/// With strength level 8, SQUIRE gets 2 + 6*10 + 2*20 = 102, and HUGH at level 3 gets 50 + 3*20
	/// = 110. Each total is then scaled by that character's current multiplier and truncated. Any
	/// other character gives 0.
	/// </summary>
	public static int GetHP(CampaignCharacter getChar, PlayerStat strStat = null)
	{
		int result = 0;
		if (strStat == null)
		{
			strStat = DataContainerBase<PlayerDataContainer>.Instance.GetStat(PlayerStats.STRENGTH);
		}
		switch (getChar)
		{
		case CampaignCharacter.SQUIRE:
		{
			result = 2;
			int levelsUpToSix;
			int levelsAboveSix;
			if (strStat.Level >= 7)
			{
				levelsUpToSix = 6;
				levelsAboveSix = strStat.Level - 6;
			}
			else
			{
				levelsUpToSix = strStat.Level;
				levelsAboveSix = 0;
			}
			result += levelsUpToSix * 10;
			if (levelsAboveSix > 0)
			{
				result += levelsAboveSix * 20;
			}
			result = (int)(result * DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentMultipliers.SquireHPMultiplier);
			break;
		}
		case CampaignCharacter.HUGH:
		{
			result = 50;
			int levelsUpToSix;
			int levelsAboveSix;
			if (strStat.Level >= 7)
			{
				levelsUpToSix = 6;
				levelsAboveSix = strStat.Level - 6;
			}
			else
			{
				levelsUpToSix = strStat.Level;
				levelsAboveSix = 0;
			}
			result += levelsUpToSix * 20;
			if (levelsAboveSix > 0)
			{
				result += levelsAboveSix * 40;
			}
			result = (int)(result * DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentMultipliers.HughHPMultiplier);
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// The fractional rate is truncated once for the first six levels: level 3 gives 25 + (int)37.5
	/// = 62, and level 9 gives 25 + 75 + 3*25 = 175.
	/// </summary>
	public static int GetAtk(PlayerStat chaStat = null)
	{
		int result = 25;
		if (chaStat == null)
		{
			chaStat = DataContainerBase<PlayerDataContainer>.Instance.GetStat(PlayerStats.CHARISMA);
		}
		int levelsUpToSix;
		int levelsAboveSix;
		if (chaStat.Level >= 7)
		{
			levelsUpToSix = 6;
			levelsAboveSix = chaStat.Level - 6;
		}
		else
		{
			levelsUpToSix = chaStat.Level;
			levelsAboveSix = 0;
		}
		result += (int)(levelsUpToSix * 12.5f);
		if (levelsAboveSix > 0)
		{
			result += levelsAboveSix * 25;
		}
		return result;
	}

	/// <summary>
	/// Unlike the HP and attack methods, this one always reads intelligence from the singleton. At
	/// level 7, SQUIRE gets 1 + 18 + 5 = 24 and HUGH gets 5 + 24 + 8 = 37.
	/// </summary>
	public static int GetHeal(CampaignCharacter getChar)
	{
		int result = 0;
		PlayerStat stat = DataContainerBase<PlayerDataContainer>.Instance.GetStat(PlayerStats.INTELIGENCE);
		switch (getChar)
		{
		case CampaignCharacter.SQUIRE:
		{
			result = 1;
			int levelsUpToSix;
			int levelsAboveSix;
			if (stat.Level >= 7)
			{
				levelsUpToSix = 6;
				levelsAboveSix = stat.Level - 6;
			}
			else
			{
				levelsUpToSix = stat.Level;
				levelsAboveSix = 0;
			}
			result += 3 * levelsUpToSix;
			if (levelsAboveSix > 0)
			{
				result += levelsAboveSix * 5;
			}
			break;
		}
		case CampaignCharacter.HUGH:
		{
			result = 5;
			int levelsUpToSix;
			int levelsAboveSix;
			if (stat.Level >= 7)
			{
				levelsUpToSix = 6;
				levelsAboveSix = stat.Level - 6;
			}
			else
			{
				levelsUpToSix = stat.Level;
				levelsAboveSix = 0;
			}
			result += 4 * levelsUpToSix;
			if (levelsAboveSix > 0)
			{
				result += levelsAboveSix * 8;
			}
			break;
		}
		}
		return result;
	}

	public static float LootModifier()
	{
		// An average stat of 5 gives 1 + 1.2*5/10 = 1.6; an average of 0 gives 1.
		float avarageStatFloat = DataContainerBase<PlayerDataContainer>.Instance.AvarageStatFloat;
		return 1f + 1.2f * avarageStatFloat / 10f;
	}

	public static bool IsCampaignAvailable(DayStatuses timeOfDay)
	{
		// True only in the morning and not on Saturday, and only when the "campafter" flag is
		// unset or the "campOpen" flag is set.
		if (timeOfDay == DayStatuses.MORNING && DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetCurrentDay() != Days.SATURDAY && (!DataContainerBase<VNDataManager>.Instance.GetBool("campafter") || DataContainerBase<VNDataManager>.Instance.GetBool("campOpen")))
		{
			return true;
		}
		return false;
	}

	public static bool IsHughCheckup()
	{
		// The current time is read but thrown away, and the method returns false every time.
		_ = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
		return false;
	}
}
