/*
 * One-line narration step that links to phase31_3. Keyboard navigation, the report and the
 * controls are off while it plays. On exit, keyboard navigation is turned back on before base
 * teardown, then the report is shown and the controls are re-enabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CampaignTutorial
{
public class TutorialBeforePlayerSelectBanter : CampaignNarratePhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();

        if (narrateDialogue != null)
            narrateDialogue.Clear();
        else
            narrateDialogue = new List<CampaignSayParams>();

        narrateDialogue.Add(new CampaignSayParams("Hugh", "So far so good, kiddo. Show me more of those skills!", "TUTORIALBANTERS_HUGH_011"));

        nextPhase = CampaignTutorialPhases.phase31_3;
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
        InputService.Instance.isKBNavActive = true;
        base.DeInitPhase();
        CampaignController.Instance.CampaignUIController.ShowReport("");
        // Unlike most banter steps, this one restores the controls itself, so the next phase
        // starts with them active.
        CampaignController.Instance.SetControlsActive(true);
    }
}
}
