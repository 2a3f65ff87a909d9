/*
 * Helper step whose click ends the phase and runs SKIP_SHOW_SKIP_DIALOG. It adds no setup of its
 * own beyond the base phase.
 */
using UnityEngine;

[System.Serializable]
public class SkipOutOfTavernPhase : HelperPhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.SKIP_OUT_OF_TAVERN; } }

    public override void InitPhase()
    {
        base.InitPhase();
    }

    public override void OnTargetClick()
    {
        base.OnTargetClick();
        EndPhase();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.SKIP_SHOW_SKIP_DIALOG);
    }
}
