/*
 * VN phase for the farm house living room that does not call base.InitPhase. It loads the VN scene
 * with a fade-out when the last tutorial phase was not ZERO, and without one otherwise.
 */
using UnityEngine;

[System.Serializable]
public class TwentyForthPhase : VNPhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.TWENTYFORTH; } }

    public override void playEvent()
    {
        DataContainerBase<PlayerDataContainer>.Instance.SetPlayerLocation(SpecificLocations.FARM_HOUSE_LIVINGROOM);
        DataContainerBase<VNDataManager>.Instance.LoadVNScene(vnSceneRoot, vnSceneToLoad, false);
        if(BELRENEXSingletonBase<TutorialManager>.Instance.LastTutorialPhase != TUTORIAL_PHASES.ZERO)
            BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene");
        else
            BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene", fadeOut: false);
    }
}
