/*
 * Gives the player free choice among the skill buttons except button 3. It rebuilds the input
 * manager over all the skill button objects with up/down navigation set between them. It then ends
 * on the next turn end and starts phase31_4.
 */
using System.Collections.Generic;
using UnityEngine;
using ObriTro;

namespace CampaignTutorial
{
public class TutorialPlayerFreeSelect : TutorialPhase
{
    private CampaignController campaignController;

    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();
        nextPhase = CampaignTutorialPhases.phase31_4;
    }

    public override void InitPhase()
    {
        campaignController = CampaignController.Instance;
        // Any restricted navigation set left by earlier steps is cleared before the full list is
        // installed.
        campaignController.inputManager.DeInit(true);
        CampaignUIController controller = campaignController.CampaignUIController;

        // Button 3 is disabled here and nothing in this phase enables it again.
        controller.SkillButtons[3].IsInteractable = false;

        List<GameObject> objs = controller.SkillButtonObjs;
        // Passing the local variable by ref lets the utility replace the list that Init receives
        // without changing the controller's SkillButtonObjs property.
        ObriTroUtilities.SetupListNavUpDown(ref objs);
        campaignController.inputManager.Init(objs, true);

        // base.InitPhase runs only after navigation has been set up, which is later than in the
        // other phases.
        base.InitPhase();
        campaignController.OnTurnEndEvent.AddListener(CampaignController_OnTurnEndEvent);
    }

    private void CampaignController_OnTurnEndEvent()
    {
        campaignController.OnTurnEndEvent.RemoveListener(CampaignController_OnTurnEndEvent);
        EndPhase();
    }


    public override void DeInitPhase()
    {
        base.DeInitPhase();
        nextPhase.InitPhase();
    }
}
}
