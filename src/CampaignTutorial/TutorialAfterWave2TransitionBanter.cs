/*
 * Narration step with two lines that links to phase24. While it runs, keyboard navigation, the
 * report and the controls are off. On exit, navigation and the report are restored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CampaignTutorial
{
public class TutorialAfterWave2TransitionBanter : CampaignNarratePhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();

        if (narrateDialogue != null)
            narrateDialogue.Clear();
        else
            narrateDialogue = new List<CampaignSayParams>();

        narrateDialogue.Add(new CampaignSayParams("Hugh", "Fine. If you don’t wanna take a break, then at least drink a potion first!", "TUTORIALBANTERS_HUGH_009"));
        narrateDialogue.Add(new CampaignSayParams("Squire", "Awww, that’s cute! You’re worried!", "TUTORIALBANTERS_SQUIRE_005"));

        nextPhase = CampaignTutorialPhases.phase24;
    }

    public override void InitPhase()
    {
        base.InitPhase();
        InputService.Instance.isKBNavActive = false;
        CampaignController.Instance.CampaignUIController.HideReport();
        // The controls are left off when the phase ends, so a later phase has to enable them
        // again.
        CampaignController.Instance.SetControlsActive(false);
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        InputService.Instance.isKBNavActive = true;
        CampaignController.Instance.CampaignUIController.ShowReport("");
    }
}
}
