/*
 * Clears the Recovering bool on entering the state; exiting the state only fetches the
 * CampaignCharacterUIController.
 */
using UnityEngine;

public class RecoverBehaviour : StateMachineBehaviour
{

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("Recovering", false);
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CampaignCharacterUIController CCUI = animator.gameObject.GetComponent<CampaignCharacterUIController>();
	}
}
