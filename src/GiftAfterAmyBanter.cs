/*
 * Narration phase for the banter after the gift. When it ends, it runs the ZERO tutorial phase and
 * then shows the game menu's skip-time panel.
 */
using UnityEngine;

[System.Serializable]
public class GiftAfterAmyBanter : NarratePhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.GIFT_END_SCENE_BANTER; } }

    public override void InitPhase()
    {
        base.InitPhase();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.ZERO);
        BELRENEXSingletonBase<GameMenuUI>.Instance.skipTimePanel.SetActive(true);
    }
}
