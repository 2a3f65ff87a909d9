/*
 * Narration phase for the new game plus tutorial. When it ends, it runs the ZERO phase and sets
 * the ngPlusTut and hasPlayedNGTut VN data values to 1.
 */
using UnityEngine;

[System.Serializable]
public class NGPlusNarrate : NarratePhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.NG_PLUS_TUTORIAL; } }

    public override void InitPhase()
    {
        base.InitPhase();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.ZERO);
        DataContainerBase<VNDataManager>.Instance.SetData("ngPlusTut", 1);
        DataContainerBase<VNDataManager>.Instance.SetData("hasPlayedNGTut", 1);
    }
}
