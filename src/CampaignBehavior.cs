/*
 * Animator state callbacks for campaign character animations, each reaching the character's UI or
 * controller through the animator's GameObject. Entering the endure state ends the current
 * campaign action of the parent character controller. Entering the hurt state switches the UI
 * controller back to the idle sprite state.
 */
using UnityEngine;
using ObriTro;

public class CampaignAttackBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        CampaignCharacterUIController controller = animator.gameObject.GetComponent<CampaignCharacterUIController>();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        CampaignCharacterUIController controller = animator.gameObject.GetComponent<CampaignCharacterUIController>();
    }
}

public class CampaignCheerBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }
}

public class CampaignDefendBehaviour : StateMachineBehaviour
{
    
}

public class CampaignEndureBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The lookup runs from the UI controller on the animated object to its direct parent, so
        // the CampaignCharacterController must sit on that parent transform.
        animator.gameObject.GetComponent<CampaignCharacterUIController>().transform.parent.GetComponent<CampaignCharacterController>().CurrentCampaignAction.End();
    }
}

public class CampaignHurtBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // GetComponent is called on the Animator itself, so the UI controller must share its
        // GameObject; without one the next line throws a null reference.
        var controller = animator.GetComponent<CampaignCharacterUIController>();
        controller.ChangeState(CampaignSpriteStates.IDLE, false);
    }
}
