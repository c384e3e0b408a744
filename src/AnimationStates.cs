/*
 * Animator state callback for objects with an Animals component: it sets the agent's stopping
 * distance to zero on entering the walking state and restores the stored distance on leaving it.
 */
using UnityEngine;

public class AnimationStates : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName("walking") && animator.transform.GetComponent<Animals>())
        {
            animator.transform.GetComponent<Animals>().StopingdistanceForWavePoints();
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName("walking") && animator.transform.GetComponent<Animals>())
        {
            animator.transform.GetComponent<Animals>().StopingdistanceForAttack();
        }
    }
}
