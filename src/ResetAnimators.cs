/*
 * On state enter, only fetches the CampaignCharacterUIController; no animator parameters change.
 */
using UnityEngine;

public class ResetAnimators : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CampaignCharacterUIController CCUI = animator.gameObject.GetComponent<CampaignCharacterUIController>();
	}
}
