/*
 * Waits for the knight's next action and holds back its result. When an action whose source is the
 * knight is assigned, the action's completion event is swapped for a new one whose only listener
 * ends this phase. On completion, the action and its original completion event are stored as the
 * pending action, and teardown starts phase21 directly. Unlike the taunt step, the squire's
 * animation event is left alone here.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using ObriTro;

namespace CampaignTutorial
{
public class TutorialWaitForKnightAttackEnd1 : TutorialPhase
{
    private CampaignCharacterController targetController;
    private CharacterSpriteController targetUIController;
    private UnityAction preStartHandler;
    private UnityOnActionComplateEvent preComplateHandler;

    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();
        nextPhase = CampaignTutorialPhases.phase21;
    }

    public override void InitPhase()
    {
        base.InitPhase();
        targetController = CampaignController.Instance.knight;
        targetUIController = CampaignController.Instance.knight.characterSpriteController;

        CampaignController.Instance.OnAssignCurrentAction += Instance_OnAssignCurrentAction;
    }

    private void Instance_OnAssignCurrentAction(CampaignAction currentAction)
    {
        // Only the knight's first assigned action after InitPhase is caught, because the handler
        // unsubscribes on that match.
        if (currentAction.Source == targetController)
        {
            CampaignController.Instance.OnAssignCurrentAction -= Instance_OnAssignCurrentAction;
			// The original completion event is saved before being replaced, so the pending action
			// can still complete through it later.
			preComplateHandler = currentAction.OnActionCompleteEvent;
            currentAction.OnActionCompleteEvent = new UnityOnActionComplateEvent();
            currentAction.OnActionCompleteEvent.AddListener(WaitForAnimationEnd);
        }
    }

    public void WaitForAnimationEnd(object[] param)
    {
        // If param[0] is not an action, the as cast gives null and RemoveListener throws.
        CampaignAction currentAction = param[0] as CampaignAction;
        currentAction.OnActionCompleteEvent.RemoveListener(WaitForAnimationEnd);

        // A later phase finishes the knight's action by calling
        // CampaignTutorialPhases.DoPendingAction.
        CampaignTutorialPhases.SetPendingActionConfig(currentAction, preComplateHandler);
        EndPhase();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        nextPhase.InitPhase();
    }
}
}
