/*
 * Waits for the next turn-end event from the campaign controller, then ends itself and starts
 * phase31_2. The handler unsubscribes itself, so later turn ends do not reach this phase.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using ObriTro;
using UnityEngine.Events;

namespace CampaignTutorial
{
public class TutorialWaitForEndTurn2 : TutorialPhase
{
    private CampaignController campaignController;
    private UnityAction preStartHandler;
    private UnityOnActionComplateEvent preComplateHandler;

    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();
        nextPhase = CampaignTutorialPhases.phase31_2;
    }

    public override void InitPhase()
    {
        // Cached so that RemoveListener in the handler targets the same controller instance.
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
