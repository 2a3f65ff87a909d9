/*
 * Sets the animator's NextState integer to 1 whenever this state is entered.
 */
using UnityEngine;

public class SetDefaultStateBehaviour : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger("NextState", 1);
	}
}
