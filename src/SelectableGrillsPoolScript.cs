/*
 * Holds the scene's list of character configurations and picks one entry for each character who
 * can currently be met. GetConfigs walks the given controllers, skips characters already added and
 * uses GetConfig to choose between several entries for the same character.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectableGrillsPoolScript : BELRENEXSingletonBase<SelectableGrillsPoolScript>
{
    [SerializeField]
    private List<SelectableGrillData> _selectableGrillData = new List<SelectableGrillData>();

    public List<SelectableGrillData> GetConfigs(List<GirlController> grills, bool overrideVel)
    {
        List<SelectableGrillData> t_data = new List<SelectableGrillData>();

        for (int i = 0; i < grills.Count; i++)
        {
            // Several controllers for the same girl still yield only one config.
            if (!t_data.Exists((SelectableGrillData x) => { return x.AssignedGirl == grills[i].GirlID; }))
            {
                if (GetConfig(grills[i].GirlID, overrideVel) != null)
                {
                    t_data.Add(GetConfig(grills[i].GirlID, overrideVel));
                }
            }
        }

        return t_data;
    }

    public SelectableGrillData GetConfig(Girls grill, bool overrideVel)
    {
        // Only meetable entries count. False takes the first match in list order and true takes
        // the last, so with two meetable entries for one girl, the flag decides which one is used.
        if (!overrideVel)
        {
            return _selectableGrillData.Find((SelectableGrillData x) => { return x.AssignedGirl == grill && x.CanMeet; });
        }

        else
        {
            return _selectableGrillData.FindLast((SelectableGrillData x) => { return x.AssignedGirl == grill && x.CanMeet; });
        }
    }

    public TopicsSelectionGreeting GetGreeting(Girls grill, bool isAvailable)
    {
        // Matches by girl only, ignoring CanMeet, and requires an entry for that girl to exist.
        return _selectableGrillData.Find((SelectableGrillData x) => { return x.AssignedGirl == grill; }).GetGreeting(isAvailable);
    }
}
