/*
 * Evaluates lists of gameplay conditions against live game state: the town's average stat, the
 * current time and the month. ResolveConditions reads each condition's stat source, fetches the
 * value from PlayerDataContainer or TownController, and passes it to ResolveCondition for the
 * comparison. The list is treated as an AND, so the first failing or unsupported condition returns
 * false.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConditionManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// An empty list returns true. A CharacterStat condition whose stat has no case is skipped and
    /// so counts as met. An unmatched Environment stat, or any other stat type, returns false.
    /// </summary>
    public static bool ResolveConditions(List<Condition> conditions)
    {
        foreach (var cond in conditions)
        {
            Debug.Log(((StatType)cond.statType).ToString() + " " + cond.statType);
            switch (cond.statType)
            {
                case (int)StatType.CharacterStat:
                    switch (cond.stat)
                    {
                        case (int)(CharacterStat.AverageTownStats):

                            if (!ResolveCondition((int)PlayerDataContainer.Instance.AvarageStat, (ConditionType)cond.conditionType, cond.value))
                            {
                                return false;
                            }
                            break;
                    }
                    break;
                case (int)StatType.Environment:
                    Debug.Log(1);
                    switch (cond.stat)
                    {
                        case (int)TimeStat.Time:

                            if (!ResolveCondition((int)TownController.Instance.CurrentDateTime.ConvTimeToInt(), (ConditionType)cond.conditionType, cond.value))
                            {
                                return false;
                            }
                            break;
                        // DayOfWeek and MoonPhase conditions always fail.
                        case (int)TimeStat.DayOfWeek:
                            return false;
                        case (int)TimeStat.Month:
                            Debug.Log(2);
                            // Month is offset by one before the comparison, so a condition value
                            // of 3 with Equal passes when CurrentDateTime.Month is 2.
                            if (!ResolveCondition(TownController.Instance.CurrentDateTime.Month + 1, (ConditionType)cond.conditionType, cond.value))
                            {
                                Debug.Log(TownController.Instance.CurrentDateTime.Month + 1 + " " + (ConditionType)cond.conditionType + " " + cond.value);
                                return false;
                            }
                            break;
                        case (int)TimeStat.MoonPhase:
                            return false;
                        default:
                            return false;
                    }
                    break;
                default:
                    return false;
            }
        }
        Debug.Log("Returns true");
        return true;
    }

    /// <summary>
    /// Compares stat on the left with value on the right; for example, stat 5 with LessThan and
    /// value 7 gives true. Bool, and any condition type without a case, gives false.
    /// </summary>
    public static bool ResolveCondition(int stat, ConditionType conditionType, int value)
    {
        Debug.Log(conditionType);
        switch (conditionType)
        {
            case ConditionType.Bool:
                return false;
            case ConditionType.Equal:
                if (stat == value)
                {
                    return true;
                }
                return false;
            case ConditionType.NotEqual:
                if (stat != value)
                {
                    return true;
                }
                return false;
            case ConditionType.GreaterThanOrEqual:
                if (stat >= value)
                {
                    return true;
                }
                return false;
            case ConditionType.LessThan:
                if (stat < value)
                {
                    return true;
                }
                return false;
            case ConditionType.LessThanOrEqual:
                if (stat <= value)
                {
                    return true;
                }
                return false;
            default:
                return false;
        }
    }
}
