/*
 * Entering this animator state starts the magic ray on the first Dave found.
 */
using UnityEngine;

public class MagicRayBehavior : StateMachineBehaviour
{
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        FindObjectOfType<Dave>().activeMagicRay();
    }
}
