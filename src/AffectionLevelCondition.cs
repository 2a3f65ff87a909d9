/*
 * Gates an event scene on relationship values. Each AffectionConditionSet holds one girl and a
 * minimum affection, and AffectionLevelCondition passes only when every set it holds passes.
 * SetConfig builds the sets from column 10 of a config row, where each '|'-separated segment reads
 * Girl=value. Evaluate then checks the sets in order against the live values in
 * GirlsDataContainer.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[System.Serializable]
public class AffectionConditionSet
{
    public float AffectionTarget = 0;
    public Girls TargetGirl = Girls.NOTGIRL;

    public bool Pass()
    {
        // The test is inclusive, so affection equal to the target passes. A target left at 0 needs
        // only a non-negative affection.
        return DataContainerBase<GirlsDataContainer>.Instance.GetGirl(this.TargetGirl).Affection >= this.AffectionTarget;
    }

    public void SetConfig(string config)
    {
        // A segment such as Name=12.5 splits into the enum name and the number, and a segment
        // without '=' keeps the target at 0. The name parse is case-sensitive, and an unknown name
        // makes Enum.Parse throw, because only the number parse below is wrapped in try/catch.
        string[] configConditions = config.Split('=');
        this.TargetGirl = (Girls)System.Enum.Parse(typeof(Girls), configConditions[0]);
        if (configConditions.Length > 1)
        {
            try
            {
                // The invariant culture makes "12.5" parse the same way under every system locale.
                // A bad number is logged and the target falls back to 0.
                this.AffectionTarget = float.Parse(configConditions[1].Trim(), CultureInfo.InvariantCulture.NumberFormat);
            }
            catch
            {
                Debug.LogError("Error Parsing affection req: " + config);
                this.AffectionTarget = 0;
            }
        }
    }
}
[System.Serializable]
public class AffectionLevelCondition : LEEventSceneConditionBase
{
    [SerializeField]
    private List<AffectionConditionSet> affectionsToCheck = new List<AffectionConditionSet>();

    public float GetReqForGirl(Girls girl)
    {
        // Returns the first set for the girl, so with duplicates only the earliest target is
        // reported. Returns 0 when the girl has no set.
        var item = affectionsToCheck.Find(x => x.TargetGirl == girl);
        if (item != null)
        {
            return item.AffectionTarget;
        }

        return 0f;
    } 

    public override bool Evaluate()
    {
        bool result = true;
        // All sets must pass. An empty list yields true, and the loop stops at the first set that
        // fails.
        for (int i = 0; i < affectionsToCheck.Count; i++)
        {
            if (!affectionsToCheck[i].Pass())
            {
                result = false;
                break;
            }
        }
        return result;
    }

    public override void SetConfig(string[] config)
    {
        // Cleared first, so reapplying a config replaces the sets instead of appending to them,
        // even when the row ends up inactive.
        affectionsToCheck.Clear();
        if (config.Length > 10)
        {
            // A blank column 10, or a row with 10 or fewer columns, leaves the condition inactive,
            // and Pass treats an inactive condition as passing.
            if (string.IsNullOrEmpty(config[10].Trim()))
            {
                this.isConditionActive = false;
                return;
            }

            this.isConditionActive = true;
            string[] affectionConditionStr = config[10].Split('|');

            for (int i=0;i<affectionConditionStr.Length;i++)
            {
                AffectionConditionSet currentCondition = new AffectionConditionSet();
                currentCondition.SetConfig(affectionConditionStr[i]);
                affectionsToCheck.Add(currentCondition);
            }

            return;
            
        }

        this.isConditionActive = false;
    }
}
