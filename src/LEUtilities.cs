using UnityEngine;

public static class LEUtilities
{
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
			int num;
			int num2;
			if (strStat.Level >= 7)
			{
				num = 6;
				num2 = strStat.Level - 6;
			}
			else
			{
				num = strStat.Level;
				num2 = 0;
			}
			result += num * 10;
			if (num2 > 0)
			{
				result += num2 * 20;
			}
			result = (int)((float)result * DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentMultipliers.SquireHPMultiplier);
			break;
		}
		case CampaignCharacter.HUGH:
		{
			result = 50;
			int num;
			int num2;
			if (strStat.Level >= 7)
			{
				num = 6;
				num2 = strStat.Level - 6;
			}
			else
			{
				num = strStat.Level;
				num2 = 0;
			}
			result += num * 20;
			if (num2 > 0)
			{
				result += num2 * 40;
			}
			result = (int)((float)result * DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentMultipliers.HughHPMultiplier);
			break;
		}
		}
		return result;
	}

	public static int GetAtk(PlayerStat chaStat = null)
	{
		int result = 25;
		if (chaStat == null)
		{
			chaStat = DataContainerBase<PlayerDataContainer>.Instance.GetStat(PlayerStats.CHARISMA);
		}
		int num;
		int num2;
		if (chaStat.Level >= 7)
		{
			num = 6;
			num2 = chaStat.Level - 6;
		}
		else
		{
			num = chaStat.Level;
			num2 = 0;
		}
		result += (int)((float)num * 12.5f);
		if (num2 > 0)
		{
			result += num2 * 25;
		}
		return result;
	}

	public static int GetHeal(CampaignCharacter getChar)
	{
		int result = 0;
		PlayerStat stat = DataContainerBase<PlayerDataContainer>.Instance.GetStat(PlayerStats.INTELIGENCE);
		switch (getChar)
		{
		case CampaignCharacter.SQUIRE:
		{
			result = 1;
			int num;
			int num2;
			if (stat.Level >= 7)
			{
				num = 6;
				num2 = stat.Level - 6;
			}
			else
			{
				num = stat.Level;
				num2 = 0;
			}
			result += 3 * num;
			if (num2 > 0)
			{
				result += num2 * 5;
			}
			break;
		}
		case CampaignCharacter.HUGH:
		{
			result = 5;
			int num;
			int num2;
			if (stat.Level >= 7)
			{
				num = 6;
				num2 = stat.Level - 6;
			}
			else
			{
				num = stat.Level;
				num2 = 0;
			}
			result += 4 * num;
			if (num2 > 0)
			{
				result += num2 * 8;
			}
			break;
		}
		}
		return result;
	}

	public static float LootModifier()
	{
		float avarageStatFloat = DataContainerBase<PlayerDataContainer>.Instance.AvarageStatFloat;
		float num = 1.2f;
		return 1f + num * avarageStatFloat / 10f;
	}

	public static bool IsCampaignAvailable(DayStatuses timeOfDay)
	{
		if (timeOfDay == DayStatuses.MORNING && DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetCurrentDay() != Days.SATURDAY && (!DataContainerBase<VNDataManager>.Instance.GetBool("campafter") || DataContainerBase<VNDataManager>.Instance.GetBool("campOpen")))
		{
			return true;
		}
		return false;
	}

	public static bool IsHughCheckup()
	{
		_ = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
		return false;
	}
}
