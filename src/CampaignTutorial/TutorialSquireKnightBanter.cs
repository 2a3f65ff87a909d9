/*
 * Narration step that fills the base phase's dialogue list with three lines, each made of a
 * speaker, the text and a localization key, and links to phase12. While it runs, keyboard
 * navigation, the report panel and the battle controls are switched off. When it ends, navigation
 * and the report come back on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CampaignTutorial
{
public class TutorialSquireKnightBanter : CampaignNarratePhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();

        // Clearing the existing list instead of replacing it means repeated calls never pile up
        // duplicate lines.
        if (narrateDialogue != null)
            narrateDialogue.Clear();
        else
            narrateDialogue = new List<CampaignSayParams>();

        narrateDialogue.Add(new CampaignSayParams("Squire", "Step back, Hugh. I’ll show you what I can do!", "TUTORIALBANTERS_SQUIRE_001"));
        narrateDialogue.Add(new CampaignSayParams("Hugh", "W-Wait!", "TUTORIALBANTERS_HUGH_001"));
        narrateDialogue.Add(new CampaignSayParams("Hugh", "Oh boy...", "TUTORIALBANTERS_HUGH_002"));
        nextPhase = CampaignTutorialPhases.phase12;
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
        base.DeInitPhase();
        InputService.Instance.isKBNavActive = true;
        // SetControlsActive is not reverted here, so the controls stay off until a later phase
        // turns them on.
        CampaignController.Instance.CampaignUIController.ShowReport("");
    }
}
}
