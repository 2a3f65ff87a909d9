/*
 * Watches the actions the campaign controller assigns until one comes from the knight. That
 * action's completion event is then replaced with one that ends this phase. The original
 * completion event is kept and passed to CampaignTutorialPhases together with the action, so a
 * later phase can run it. Teardown removes the Exhausted effect from the squire and starts
 * nextPhase directly.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CampaignTutorial
{
    public class TutorialCheerModify : TutorialPhase
    {
        CampaignCharacterController targetController;
        CharacterSpriteController targetUIController;
        UnityAction preStartHandler;
        /// <summary>
        /// This is the knight action's original completion event, held while its replacement is in
        /// place.
        /// </summary>
        UnityOnActionComplateEvent preComplateHandler;

        public override void InitPhaseVariables()
        {
            base.InitPhaseVariables();
            nextPhase = CampaignTutorialPhases.phase35;

        }
        public override void InitPhase()
        {
            base.InitPhase();
            targetController = CampaignController.Instance.squire;
            targetUIController = CampaignController.Instance.squire.characterSpriteController;
            CampaignController.Instance.OnAssignCurrentAction += Instance_OnAssignCurrentAction;
        }

        private void Instance_OnAssignCurrentAction(CampaignAction currentAction)
        {
            // Actions from any other source are ignored, and the handler stays subscribed until a
            // knight action arrives.
            if (currentAction.Source == CampaignController.Instance.knight)
            {
                // Unsubscribing here means only the first knight action is intercepted.
                CampaignController.Instance.OnAssignCurrentAction -= Instance_OnAssignCurrentAction;
                preComplateHandler = currentAction.OnActionCompleteEvent;
                // A fresh event replaces the original, so its listeners do not fire when the
                // action completes. They are handed on as pending instead.
                currentAction.OnActionCompleteEvent = new UnityOnActionComplateEvent();
                currentAction.OnActionCompleteEvent.AddListener(WaitForAnimationEnd);
            }

        }
        public void WaitForAnimationEnd(object[] param)
        {
            // The completed action is expected as the first parameter.
            CampaignAction action = param[0] as CampaignAction;
            action.OnActionCompleteEvent.RemoveListener(WaitForAnimationEnd);
            CampaignTutorialPhases.SetPendingActionConfig(action, preComplateHandler);
            
            EndPhase();
        }

        public override void DeInitPhase()
        {
            base.DeInitPhase();
            CampaignController.Instance.squire.CharacterData.CharacterActiveStatusEffects.RemoveStatusEffectObject(StatusEffect.Exhuasted);
            nextPhase.InitPhase();
        }
    }

}
