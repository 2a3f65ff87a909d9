/*
 * Ties a scene to one girl from column 8; with column 9 set to "1", the scene also counts as a
 * location event in the manager's girl projection. Evaluate tests the manager's SelectedGirl, or
 * this target when none is selected.
 */
using UnityEngine;

[System.Serializable]
public class TalkTargetGirlCondition : LEEventSceneConditionBase
{
    [SerializeField] private Girls targetGirl;
    [SerializeField] private int affectionReq;
    public bool overridePosition = false;
    public override bool Evaluate()
    {
        Girls girlToCheck = DataContainerBase<EventScenesManager>.Instance.SelectedGirl == Girls.NOTGIRL ?
            this.targetGirl : DataContainerBase<EventScenesManager>.Instance.SelectedGirl;

        return this.EvaluteGirl(girlToCheck);
    }

    public bool EvaluteGirl(Girls grill)
    {
        try
        {
            if (this.IsConditionActive && grill != Girls.NOTGIRL && targetGirl != Girls.NOTGIRL)
            {
                // Passes only for the target girl with affection at least affectionReq; a failing
                // girl lookup is caught, logged and treated as a fail.
                return grill == this.targetGirl && DataContainerBase<GirlsDataContainer>.Instance.GetGirl(grill).girlData.Affection >= this.affectionReq;
            }else
            {
                return false;
            }


        }catch
        {
            Debug.LogError("Sometinh went f " + grill + " : " + this.targetGirl + " : " + this.affectionReq);
            return false;
        }

    
    }

    public Girls TargetGirl { get { return this.targetGirl; } }

    public override bool EvaluateForNewDayPooling()
    {
        // An inactive condition passes pooling; an active one needs the target girl's affection to
        // meet the requirement today.
        return EvaluteGirl(this.targetGirl) || !this.IsConditionActive;
    }

    #region Config

    public override void SetConfig(string[] config)
    {
        //This just means cancel evaluation
        if (string.IsNullOrEmpty(config[8]))
        {
            this.isConditionActive = false;
            return;
        }
        else
        {
            this.isConditionActive = true;
        }

        this.targetGirl = LEStringConvUtils.StringToGirl(config[8]);
        // Column 9 must exist whenever column 8 is filled, or the indexing throws.
        this.overridePosition = config[9].Trim().Equals("1") ? true : false;
        if (string.IsNullOrEmpty(config[9].Trim()))
        {
            overridePosition = false;
        }
    }
    #endregion
}
