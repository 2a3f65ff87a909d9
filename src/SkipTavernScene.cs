/*
 * VN phase for the tavern scene. It runs base setup, places the player in the tavern, loads the
 * configured VN scene data and switches to vnScene.
 */
using UnityEngine;

[System.Serializable]
public class SkipTavernScene : VNPhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.SKIP_TAVERN_SCENE; } }

    public override void playEvent()
    {
        base.InitPhase();
        DataContainerBase<PlayerDataContainer>.Instance.SetPlayerLocation(SpecificLocations.TAVERN);
        DataContainerBase<VNDataManager>.Instance.LoadVNScene(vnSceneRoot, vnSceneToLoad, false);
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene");
    }
}
