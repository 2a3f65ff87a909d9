/*
 * Narration step with three lines that links to phase22 and hides the report while it plays. When
 * it ends, it runs the action last stored as pending, so the held-back result appears only after
 * the dialogue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CampaignTutorial
{
public class TutorialAfterKillSlime2Banter : CampaignNarratePhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();

        if (narrateDialogue != null)
            narrateDialogue.Clear();
        else
            narrateDialogue = new List<CampaignSayParams>();

        narrateDialogue.Add(new CampaignSayParams("Hugh", "Wanna take a break? You look like you’re about to pass out.", "TUTORIALBANTERS_HUGH_007"));
        narrateDialogue.Add(new CampaignSayParams("Squire", "Pffft, no way! I’m just getting started!", "TUTORIALBANTERS_SQUIRE_004"));
        narrateDialogue.Add(new CampaignSayParams("Hugh", "Don’t say I didn’t warn you. It’s your funeral...", "TUTORIALBANTERS_HUGH_008"));

        nextPhase = CampaignTutorialPhases.phase22;
    }

    public override void InitPhase()
    {
        base.InitPhase();
        CampaignController.Instance.CampaignUIController.HideReport();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        // Unlike the after-taunt banter, this step does not restore or fire the squire's
        // animation-end event.
        CampaignTutorialPhases.DoPendingAction();
    }
}
}
