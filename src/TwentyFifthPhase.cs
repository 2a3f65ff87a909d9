/*
 * VN phase that runs base setup, places the player in the farm house living room, loads the VN
 * scene data and switches to vnScene without a fade-out.
 */
using UnityEngine;

[System.Serializable]
public class TwentyFifthPhase : VNPhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.TWENTYFIFTH; } }

    public override void playEvent()
    {
		base.InitPhase();
        DataContainerBase<PlayerDataContainer>.Instance.SetPlayerLocation(SpecificLocations.FARM_HOUSE_LIVINGROOM);
        DataContainerBase<VNDataManager>.Instance.LoadVNScene(vnSceneRoot, vnSceneToLoad, false);
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene", fadeOut: false);
    }

}
