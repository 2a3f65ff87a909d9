/*
 * Narration phase shown after the Bessy step. On start it plays a relationship sound, marks the
 * Bessy farmable item at the farm house exterior unavailable, and grants one of item 92, logging
 * it to analytics as loot. On end it chains to GIFT_NARRATE_FEEDBACK.
 */
using UnityEngine;

[System.Serializable]
public class GiftBessyFeedback : NarratePhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.GIFT_BESSY_FEEDBACK; } }

    public override void InitPhase()
    {
        base.InitPhase();
        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SFX_RelationshipIncrease");
        DataContainerBase<FarmableItemDataContainer>.Instance.SetAvailable(SpecificLocations.FARM_HOUSE_EXTERIOR, "Bessy", ItemObject.GetItemWithClassAndTier(26, 0).id, false);
        // The analytics call is made before the item is added, and both use item id 92.
        BELRENEXSingletonBase<AnalyticsService>.Instance.ItemObtained(92, AnalyticsService.ObtainedFrom.LOOT);
        DataContainerBase<InventoryDataContainer>.Instance.AddItem(92, 1);
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.GIFT_NARRATE_FEEDBACK);
    }

}
