/*
 * Animator behaviour that fires its owner's hit once per state entry, once playback reaches a
 * configured point in the clip.
 */
using UnityEngine;

public class AttackBehavior : StateMachineBehaviour
{
    [SerializeField] private float m_activeFrame;
    
    private Entity m_owner;
    private bool m_attacked;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_owner = animator.GetComponent<Entity>();
        m_attacked = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // normalizedTime keeps growing past 1 on loops, so the flag stops repeat hits.
        if (!m_attacked && stateInfo.normalizedTime >= m_activeFrame)
        {
            m_owner.Hit.Active();
            m_attacked = true;
        }
    }
}
