/*
 * Narration step with three lines that links to phase15 and hides the report while it plays. When
 * it ends, it runs the pending action stored by CampaignTutorialPhases, puts the squire's parked
 * animation-end event back and fires it. Work that was held back during the previous phase
 * therefore resumes only after this dialogue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CampaignTutorial
{
public class TutorialAfterTauntBanter : CampaignNarratePhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();

        if (narrateDialogue != null)
            narrateDialogue.Clear();
        else
            narrateDialogue = new List<CampaignSayParams>();

        narrateDialogue.Add(new CampaignSayParams("Hugh", "Hey, don’t get killed by a slime, Kiddo!", "TUTORIALBANTERS_HUGH_003"));
        narrateDialogue.Add(new CampaignSayParams("Hugh", "Get back here!", "TUTORIALBANTERS_HUGH_004"));
        narrateDialogue.Add(new CampaignSayParams("Squire", "Ugh, fine...", "TUTORIALBANTERS_SQUIRE_002"));

        nextPhase = CampaignTutorialPhases.phase15;
    }

    public override void InitPhase()
    {
        base.InitPhase();
        CampaignController.Instance.CampaignUIController.HideReport();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        // Runs whatever action and completion event were last stored with SetPendingActionConfig.
        CampaignTutorialPhases.DoPendingAction();
        // Restores the animation-end event that was parked when the enemy's action was
        // intercepted.
        CampaignController.Instance.squire.characterSpriteController.OnAnimationEndEvent = CampaignTutorialPhases.PendingAnimationEvent();
		// Fires the restored event at once with the argument 3, as if the squire's animation had
		// just ended.
		CampaignController.Instance.squire.characterSpriteController.OnAnimationEndEvent.Invoke(3);
    }
}
}
