/*
 * On state enter, fetches the animator object's CampaignCharacterUIController without changing any
 * animator parameter.
 */
using UnityEngine;

public class CampaignPreTauntBehaviour : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CampaignCharacterUIController CCUI = animator.gameObject.GetComponent<CampaignCharacterUIController>();
	}
}
