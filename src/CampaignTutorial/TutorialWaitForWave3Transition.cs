/*
 * Waits for the controller's next wave-start event, then removes its listener, ends itself and
 * starts phase32.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CampaignTutorial
{
public class TutorialWaitForWave3Transition : TutorialPhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();
        nextPhase = CampaignTutorialPhases.phase32;
    }

    public override void InitPhase()
    {
        base.InitPhase();
        CampaignController.Instance.OnWaveStartEvent.AddListener(Instance_OnWaveTransitionDoneEvent);
    }

    /// <summary>
    /// The characters of the new wave are not used; this phase only needs the signal that a wave
    /// has started.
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
