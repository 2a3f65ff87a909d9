/*
 * Lets a scene play only while the VN variable named in column 3 is false; a blank column disables
 * the condition.
 */
using UnityEngine;

[System.Serializable]
public class HasAlreadyPlayedCondition : LEEventSceneConditionBase
{
    [SerializeField] private string hasPlayedVariable;
    /// <summary>
    /// Read by AllGenericCampaignScenes, which treats a scene with a played flag as non-generic.
    /// </summary>
    public string HasPlayerVariable { get { return this.hasPlayedVariable; } }
    public override bool Evaluate()
    {
        return !DataContainerBase<VNDataManager>.Instance.GetBool(this.hasPlayedVariable);
    }

    #region IConfigReadable

    public override void SetConfig(string[] config)
    {
        //This just means cancel evaluation
        if (string.IsNullOrEmpty(config[3]))
        {
            this.isConditionActive = false;
            return;
        }
        else
        {
            this.isConditionActive = true;
        }

        this.hasPlayedVariable = config[3];
       
    }
    #endregion
}
