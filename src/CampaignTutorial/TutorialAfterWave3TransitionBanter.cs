/*
 * Narration step with four lines that links to phase33. Keyboard navigation, the report and the
 * controls are switched off while it plays. On exit, keyboard navigation is enabled before base
 * teardown and the report is shown. The controls stay off until a later phase enables them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CampaignTutorial
{
public class TutorialAfterWave3TransitionBanter : CampaignNarratePhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();

        // The existing list is cleared in place, so calling this method again does not duplicate
        // the four lines.
        if (narrateDialogue != null)
            narrateDialogue.Clear();
        else
            narrateDialogue = new List<CampaignSayParams>();

        narrateDialogue.Add(new CampaignSayParams("Hugh", "That’s weird... There’s a lot more Porinqs today!", "TUTORIALBANTERS_HUGH_012"));
        narrateDialogue.Add(new CampaignSayParams("Squire", "Hah! More gold for us!", "TUTORIALBANTERS_SQUIRE_006"));
        narrateDialogue.Add(new CampaignSayParams("Hugh", "Hmm… It’d be good if we could kill them in one blow.", "TUTORIALBANTERS_HUGH_013"));
        narrateDialogue.Add(new CampaignSayParams("Squire", "Hey, I have an idea!", "TUTORIALBANTERS_SQUIRE_007"));

        nextPhase = CampaignTutorialPhases.phase33;
    }

    public override void InitPhase()
    {
        base.InitPhase();
        InputService.Instance.isKBNavActive = false;
        CampaignController.Instance.CampaignUIController.HideReport();
        CampaignController.Instance.SetControlsActive(false);
    }

    public override void DeInitPhase()
    {
        // Keyboard navigation is turned back on before base.DeInitPhase runs, the same order used
        // by the before-player-select banter.
        InputService.Instance.isKBNavActive = true;
        base.DeInitPhase();
        CampaignController.Instance.CampaignUIController.ShowReport("");
    }
}
}
