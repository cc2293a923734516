/*
 * An animator state behaviour whose OnStateExit hook does nothing.
 */
using UnityEngine;

public class splashController : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
