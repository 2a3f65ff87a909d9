/*
 * Waits for the controller's wave-start event, then removes its listener, ends itself and starts
 * phase23.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CampaignTutorial
{
public class TutorialWaitForWaveTransition : TutorialPhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();
        nextPhase = CampaignTutorialPhases.phase23;
    }

    public override void InitPhase()
    {
        base.InitPhase();
        CampaignController.Instance.OnWaveStartEvent.AddListener(Instance_OnWaveTransitionDoneEvent);
    }

    /// <summary>
    /// The character list of the new wave is ignored; any wave start ends the phase, and only the
    /// first one counts.
    /// </summary>
    private void Instance_OnWaveTransitionDoneEvent(List<CampaignCharacterController> characters)
    {
        CampaignController.Instance.OnWaveStartEvent.RemoveListener(Instance_OnWaveTransitionDoneEvent);
        EndPhase();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        nextPhase.InitPhase();
    }
}
}
