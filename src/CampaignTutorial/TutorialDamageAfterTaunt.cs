/*
 * Waits for the character in enemy slot 0 to act, then holds back the result of that action. When
 * that enemy's action is assigned, the phase replaces the action's completion event with a new one
 * whose only listener ends this phase. It also parks the squire's animation-end event in
 * CampaignTutorialPhases and gives the squire an empty event. On completion, the action and its
 * original completion event are stored as the pending action for a later phase to run, and
 * teardown starts phase14 directly.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CampaignTutorial
{
public class TutorialDamageAfterTaunt : TutorialPhase
{
    private CampaignCharacterController targetController;
    private CharacterSpriteController targetUIController;
    private UnityAction preStartHandler;
    private UnityOnActionComplateEvent preComplateHandler;

    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();

        nextPhase = CampaignTutorialPhases.phase14;
    }

    public override void InitPhase()
    {
        base.InitPhase();
        // The target is read once, when the phase starts, so enemy slot 0 must already have an
        // assigned character.
        targetController = CampaignController.Instance.enemyPositions[0].AssignedCharacterController;
        targetUIController = CampaignController.Instance.enemyPositions[0].AssignedCharacterController.characterSpriteController;

        CampaignController.Instance.OnAssignCurrentAction += Instance_OnAssignCurrentAction;
    }

    private void Instance_OnAssignCurrentAction(CampaignAction currentAction)
    {
        // Actions from any other source are ignored and the handler stays subscribed; it
        // unsubscribes on the first match, so only that enemy's first action is intercepted.
        if (currentAction.Source == targetController)
        {
            CampaignController.Instance.OnAssignCurrentAction -= Instance_OnAssignCurrentAction;
			// The original completion event is kept, so its listeners can be handed on rather than
			// lost when the new event replaces it.
			preComplateHandler = currentAction.OnActionCompleteEvent;
            currentAction.OnActionCompleteEvent = new UnityOnActionComplateEvent();
            currentAction.OnActionCompleteEvent.AddListener(WaitForAnimationEnd);

            // The squire's existing animation-end listeners are parked and then replaced with an
            // empty event, so none of them fire until a later phase restores the parked event.
            CampaignTutorialPhases.SetPendingCharacterAnimationEvent(CampaignController.Instance.squire.characterSpriteController.OnAnimationEndEvent);
            CampaignController.Instance.squire.characterSpriteController.OnAnimationEndEvent = new UnityIntEvent();
        }
    }

    public void WaitForAnimationEnd(object[] param)
    {
        // param[0] must be the action; the as cast yields null for anything else, and the next
        // line would then throw.
        CampaignAction currentAction = param[0] as CampaignAction;
        currentAction.OnActionCompleteEvent.RemoveListener(WaitForAnimationEnd);

        // The action is handed over with its original completion event, so whichever phase runs
        // the pending action can finish it normally.
        CampaignTutorialPhases.SetPendingActionConfig(currentAction, preComplateHandler);
        EndPhase();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        // Unlike the narration phases, this phase starts the next phase itself once its own
        // teardown is done.
        nextPhase.InitPhase();
    }
}
}
