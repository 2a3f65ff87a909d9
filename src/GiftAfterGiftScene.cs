/*
 * VN phase for the scene after a gift is received. It runs base setup, places the player at the
 * farm house exterior, loads the configured VN scene data and switches to the vnScene scene.
 */
using UnityEngine;

[System.Serializable]
public class GiftAfterGiftScene : VNPhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.GIFT_RECIEVE_GIFT_VN_SCENE; } }

    public override void playEvent()
    {
        base.InitPhase();
        DataContainerBase<PlayerDataContainer>.Instance.SetPlayerLocation(SpecificLocations.FARM_HOUSE_EXTERIOR);
        DataContainerBase<VNDataManager>.Instance.LoadVNScene(vnSceneRoot, vnSceneToLoad, false);
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene");
    }
}
