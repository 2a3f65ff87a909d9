/*
 * On state exit, fetches the CampaignCharacterUIController; animator parameters stay untouched.
 */
using UnityEngine;

public class CampaignTauntBehaviour : StateMachineBehaviour
{
	[SerializeField]
	private int protectBool;

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CampaignCharacterUIController CCUI = animator.gameObject.GetComponent<CampaignCharacterUIController>();
	}
}
