/*
 * Narration phase for the day-2 start scene. When it ends, it hands the tutorial manager the ZERO
 * phase, so the chain of phases stops here.
 */
using UnityEngine;

[System.Serializable]
public class Day2StartScene : NarratePhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.DAY_2_START_SCENE; } }

    public override void InitPhase()
    {
        base.InitPhase();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.ZERO);
    }
}
