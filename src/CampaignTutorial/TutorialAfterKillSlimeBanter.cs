/*
 * Narration step with three lines that links to phase17. When it starts, it tears down the input
 * manager's navigation, hides the report and disables the controls. When it ends, only the report
 * is shown again, so navigation and controls stay off until a later phase rebuilds them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CampaignTutorial
{
public class TutorialAfterKillSlimeBanter : CampaignNarratePhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();

        if (narrateDialogue != null)
            narrateDialogue.Clear();
        else
            narrateDialogue = new List<CampaignSayParams>();

        narrateDialogue.Add(new CampaignSayParams("Squire", "Woah, that’s a lot of gold! I’m gonna be rich in no time!", "TUTORIALBANTERS_SQUIRE_003"));
        narrateDialogue.Add(new CampaignSayParams("Hugh", "Heh, sure... ", "TUTORIALBANTERS_HUGH_005"));
        narrateDialogue.Add(new CampaignSayParams("Hugh", "So, what are you waiting for? Go pick them up!", "TUTORIALBANTERS_HUGH_006"));

        nextPhase = CampaignTutorialPhases.phase17;
    }

    public override void InitPhase()
    {
        base.InitPhase();
        // Unlike the other banter steps, this one clears the input manager rather than toggling
        // InputService keyboard navigation.
        CampaignController.Instance.inputManager.DeInit(true);
        CampaignController.Instance.CampaignUIController.HideReport();
        CampaignController.Instance.SetControlsActive(false);
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        CampaignController.Instance.CampaignUIController.ShowReport("");
    }
}
}
