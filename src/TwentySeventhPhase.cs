/*
 * Narration phase that, when torn down, tells the tutorial manager to run whichever phase comes
 * next.
 */
using UnityEngine;

[System.Serializable]
public class TwentySeventhPhase : NarratePhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.TWENTYSEVENTH; } }

    public override void DeInitPhase ()
    {
		base.DeInitPhase();
		BELRENEXSingletonBase<TutorialManager>.Instance.RunNextPhase();
    }
}
