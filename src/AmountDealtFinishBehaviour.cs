/*
 * Entering the attached animator state calls Destroy on the InfoParticleController found on the
 * animator's parent transform.
 */
using UnityEngine;

public class AmountDealtFinishBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.parent.GetComponent<InfoParticleController>().Destroy();
    }
}
