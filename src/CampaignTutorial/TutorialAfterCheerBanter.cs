/*
 * Plays a three-line closing banter between Hugh and the Squire, then moves on to phase36.
 * Starting the phase hides the campaign report panel. Ending it runs whatever action an earlier
 * phase stored with CampaignTutorialPhases, such as the knight action that TutorialCheerModify
 * holds back.
 */
using System.Collections.Generic;

namespace CampaignTutorial
{
    public class TutorialAfterCheerBanter : CampaignNarratePhase
    {
        public override void InitPhaseVariables()
        {
            base.InitPhaseVariables();
            // The existing list is cleared and reused, so running this setup again does not add
            // the banter lines twice.
            if (narrateDialogue != null)
            {
                narrateDialogue.Clear();
            }
            else
            {
                narrateDialogue = new List<CampaignSayParams>();
            }

            narrateDialogue.Add(new CampaignSayParams("Hugh", "Phew! Now that’s a wrap!", "TUTORIALBANTERS_HUGH_014"));
            narrateDialogue.Add(new CampaignSayParams("Hugh", "Let’s head back.", "TUTORIALBANTERS_HUGH_015"));
            narrateDialogue.Add(new CampaignSayParams("Squire", "Y-Yeah... I can’t feel my legs anymore!", "TUTORIALBANTERS_SQUIRE_008"));
            nextPhase = CampaignTutorialPhases.phase36;
        }

        public override void InitPhase()
        {
            base.InitPhase();
            CampaignController.Instance.CampaignUIController.HideReport();
        }

        public override void DeInitPhase()
        {
            base.DeInitPhase();
            // This runs the action and handler stored through SetPendingActionConfig, which is
            // deferred until this banter has finished.
            CampaignTutorialPhases.DoPendingAction();
        }
    }
}
