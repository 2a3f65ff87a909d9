using UnityEngine;

/// <summary>
/// On entering this state with PlayerProtectMult at or below zero, sets State to 0 and IsProtecting
/// to false; otherwise both parameters are unchanged.
/// </summary>
public class CampaignTauntConditionsBehaviour : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CampaignCharacterUIController CCUI = animator.gameObject.GetComponent<CampaignCharacterUIController>();

		//end taunt animation
		if (animator.GetInteger("PlayerProtectMult") <= 0)
		{
			//player taunt failed
			animator.SetInteger("State", 0);
			animator.SetBool("IsProtecting", false);
		}
	}
}
