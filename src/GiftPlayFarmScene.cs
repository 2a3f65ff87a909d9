/*
 * VN phase for the farm scene. It runs base setup, moves the player to the farm house exterior,
 * loads the VN scene data and switches to vnScene.
 */
using UnityEngine;

[System.Serializable]
public class GiftPlayFarmScene : VNPhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.GIFT_FARM_VN_SCENE; } }

    public override void playEvent()
    {
        base.InitPhase();
        DataContainerBase<PlayerDataContainer>.Instance.SetPlayerLocation(SpecificLocations.FARM_HOUSE_EXTERIOR);
        DataContainerBase<VNDataManager>.Instance.LoadVNScene(vnSceneRoot, vnSceneToLoad, false);
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene");
        // Both the farmer girl's current and target locations are set to the farm house exterior,
        // after the scene load has been requested.
        DataContainerBase<GirlsDataContainer>.Instance.GetGirl(Girls.FARMER)._CurrentLocation = SpecificLocations.FARM_HOUSE_EXTERIOR;
        DataContainerBase<GirlsDataContainer>.Instance.GetGirl(Girls.FARMER).TargetLocation = SpecificLocations.FARM_HOUSE_EXTERIOR;
    }
}
