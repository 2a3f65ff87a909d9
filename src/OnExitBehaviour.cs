/*
 * On entering the state, sets State to 4 if the parent CampaignCharacterController's CharacterData
 * reports IsDead, otherwise to 1. The animator's object needs a CampaignCharacterUIController and
 * a parent with CampaignCharacterController. Exiting the state only looks up the UI controller.
 */
using UnityEngine;

public class OnExitBehaviour : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CampaignCharacterUIController CCUI = animator.gameObject.GetComponent<CampaignCharacterUIController>();
		GameObject parentComponent = CCUI.gameObject.transform.parent.gameObject;

		if (parentComponent.GetComponent<CampaignCharacterController>().CharacterData.IsDead)
		{
			animator.SetInteger("State", 4);
		}
		else
		{
			animator.SetInteger("State", 1);
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CampaignCharacterUIController CCUI = animator.gameObject.GetComponent<CampaignCharacterUIController>();
	}
}
