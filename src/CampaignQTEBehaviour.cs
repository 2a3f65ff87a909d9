/*
 * Applies a QTE result on entering an animator state and may end the character's campaign action
 * on exit. The result is applied only while State is 13: QTEResult 0 zeroes PlayerProtectMult, and
 * 1 sets IsProtecting. On exit, PlayerProtectMult at or below 0 together with QTEResult 0 ends
 * CurrentCampaignAction.
 */
using UnityEngine;

public class CampaignQTEBehaviour : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CampaignCharacterUIController CCUI = animator.gameObject.GetComponent<CampaignCharacterUIController>();

		if (animator.GetInteger("State") == 13)
		{
			if (animator.GetInteger("QTEResult") == 0)
			{
				animator.SetInteger("PlayerProtectMult", 0);
			}
			else if (animator.GetInteger("QTEResult") == 1)
			{
				animator.SetBool("IsProtecting", true);
			}
		}
	}
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CampaignCharacterUIController CCUI = animator.gameObject.GetComponent<CampaignCharacterUIController>();

		if (animator.GetInteger("PlayerProtectMult") <= 0)
		{
			if (animator.GetInteger("QTEResult") == 0)
			{
				// The parent of the UI object must carry the CampaignCharacterController.
				CCUI.gameObject.transform.parent.GetComponent<CampaignCharacterController>().CurrentCampaignAction.End();
			}
		}

		// Resetting to -1 on each exit means the next entry matches neither 0 nor 1 until a new
		// result is written.
		animator.SetInteger("QTEResult", -1);
	}
}
