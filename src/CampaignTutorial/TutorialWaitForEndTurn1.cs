/*
 * Waits for the campaign controller's turn-end event, then ends itself and starts phase16 from its
 * own teardown. The listener removes itself when it fires, so only the first turn end after
 * InitPhase counts.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using ObriTro;
using UnityEngine.Events;

namespace CampaignTutorial
{
public class TutorialWaitForEndTurn1 : TutorialPhase
{
    private CampaignController campaignController;
    private UnityAction preStartHandler;
    private UnityOnActionComplateEvent preComplateHandler;

    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();
        nextPhase = CampaignTutorialPhases.phase16;
    }

    public override void InitPhase()
    {
        // The controller is cached so that the handler removes itself from the same event it was
        // added to.
        campaignController = CampaignController.Instance;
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
