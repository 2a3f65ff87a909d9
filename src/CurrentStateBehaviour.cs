/*
 * Writes the inspector-set state into CurrentState on entry; state 1 also clears any pending Reset
 * trigger.
 */
using UnityEngine;

public class CurrentStateBehaviour : StateMachineBehaviour
{
	[SerializeField]
	private int state;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger("CurrentState", state);
		if (state == 1)
		{
			animator.ResetTrigger("Reset");
		}
	}
}
