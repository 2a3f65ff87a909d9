/*
 * Ties an event scene to the outcome of a campaign stage. SetConfig reads a stage ID from column
 * 11 and a win/lose/either status from column 12, and the condition is active when either one
 * differs from its default. Evaluate compares these against the last campaign result in
 * CampaignDataContainer. When no result exists, it falls back to the game player's cleared-stage
 * value for the ID check, and both checks must hold.
 */
using UnityEngine;

[System.Serializable]
public class CampaignSceneCondition : LEEventSceneConditionBase
{
    public int campaignID = -1;
    public CAMPAIGN_END_STATUS_TYPES campaign_end_status_type = CAMPAIGN_END_STATUS_TYPES.EITHER;

    public override bool EvaluateForNewDayPooling()
    {
        return true;
    }

    public override bool Evaluate()
    {
        //Initialize true
        bool campaignID_TYPE = true;
        bool campaign_victory_type = true;

        // The result may be null. An ID of -1 skips the stage check entirely, and otherwise the ID
        // must match exactly.
        CampaignResult campaignResult = DataContainerBase<CampaignDataContainer>.Instance.campaignResult;
        //Campaign ID check
        if ((campaignID != -1))
        {
            //Campaign Result exists, check stage id
            //if no game player save data check for gameplayer campaignID
            if (campaignResult != null)
            {
                Debug.Log("Cleared: " + campaignResult.stageID);
                campaignID_TYPE = (campaignID == campaignResult.stageID) ? true : false;
            }
            else
            {
                Debug.Log("Cleared: " + GameUtility.GetGamePlayer().CampaignClearedStages);
                // Without a result, the ID is compared to the game player's CampaignClearedStages
                // value instead.
                campaignID_TYPE = (campaignID == (GameUtility.GetGamePlayer().CampaignClearedStages)) ? true : false;
            }
        }

        if (campaign_end_status_type != CAMPAIGN_END_STATUS_TYPES.EITHER)
        {
            if (campaignResult != null)
            {
                // For example, status WIN with a victorious result gives true, while WIN with a
                // lost result gives false.
                campaign_victory_type = (campaignResult.isVictory && (campaign_end_status_type == CAMPAIGN_END_STATUS_TYPES.WIN)) ||
                                (!campaignResult.isVictory && (campaign_end_status_type == CAMPAIGN_END_STATUS_TYPES.LOSE)) ? true : false;
            }
            else
            {
                // A WIN or LOSE requirement fails when there is no campaign result to check.
                campaign_victory_type = false;
            }
        }

        return campaignID_TYPE && campaign_victory_type;
    }

    public override void SetConfig(string[] config)
    {
        if (config.Length > 11)
        {
            if (!string.IsNullOrEmpty(config[11]))
            {
                // A non-numeric ID falls back to -1, which means any stage.
                try { campaignID = int.Parse(config[11]); }
                catch { campaignID = -1; }
            }

            if (config.Length > 12 && !string.IsNullOrEmpty(config[12]))
            {
                // Status parsing ignores case, and an unknown name falls back to EITHER.
                try { campaign_end_status_type = (CAMPAIGN_END_STATUS_TYPES)System.Enum.Parse(typeof(CAMPAIGN_END_STATUS_TYPES), config[12], true); }
                catch { campaign_end_status_type = CAMPAIGN_END_STATUS_TYPES.EITHER; }

            }

            if ((campaignID != -1) || (campaign_end_status_type != CAMPAIGN_END_STATUS_TYPES.EITHER))
            {
                isConditionActive = true;
            }
            else
            {
                isConditionActive = false;
            }
        }
        else
        {
            isConditionActive = false;
        }
    }
}
