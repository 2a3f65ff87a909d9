/*
 * On state exit, ends the current campaign action of the CampaignCharacterController on the
 * animator object's parent.
 */
using UnityEngine;

public class CampaignReviveBehaviour : StateMachineBehaviour
{
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CampaignCharacterUIController CCUI = animator.gameObject.GetComponent<CampaignCharacterUIController>();
		CampaignCharacterController CCC = CCUI.transform.parent.GetComponent<CampaignCharacterController>();
		CCC.CurrentCampaignAction.End();
	}
}
