/*
 * Ties a scene to one specific location named in column 7 and compares it with the player's last
 * location when evaluated. A blank column deactivates the condition, and then any location passes.
 */
using UnityEngine;

[System.Serializable]
public class LocationCondition : LEEventSceneConditionBase
{
    #region Serialize Fields
    [SerializeField] private SpecificLocations targetLocation;
    #endregion

    #region Props

    public override EventTimings EventTiming { get { return EventTimings.IMMIDIATE; } }

    #endregion

    #region EvaluateLoc

    public bool EvaluateLocation(SpecificLocations location)
    {
        if (!this.IsConditionActive)
            return true;

        return this.targetLocation == location;
    }

    #endregion

    public override bool Evaluate()
    {
        return this.EvaluateLocation(DataContainerBase<PlayerDataContainer>.Instance.LastPlayerSpecificLocation);
    }

    public SpecificLocations TargetLocation { get { return this.targetLocation; } }

    /// <summary>
    /// The location is unknown when the pool is built, so pooling never filters on it; the check
    /// happens at entry time through Evaluate or EvaluateLocation.
    /// </summary>
    public override bool EvaluateForNewDayPooling()
    {
        return true;
    }

    #region Config

    public override void SetConfig(string[] config)
    {
        //This just means cancel evaluation
        if (string.IsNullOrEmpty(config[7]))
        {
            this.isConditionActive = false;
            return;
        }
        else
        {
            this.isConditionActive = true;
        }


        this.targetLocation = LEStringConvUtils.StringToSpecificLocation(config[7]);
    }
    #endregion
}
