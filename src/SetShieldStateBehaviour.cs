/*
 * On state entry, writes the inspector-set setState value into the animator's State integer.
 */
using UnityEngine;

public class SetShieldStateBehaviour : StateMachineBehaviour {

	public int setState;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger("State", setState);
	}

}
