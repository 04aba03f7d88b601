/*
 * Animator behaviour that spawns a shockwave prefab at the animator's position once playback
 * passes 80 percent of the state, then tells Dave the shockwave ended when the state exits.
 */
using UnityEngine;

public class ShockWageBehavior : StateMachineBehaviour
{
    private Dave m_dave;
    private bool m_shockwaveOn;
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_dave = FindObjectOfType<Dave>();
        m_shockwaveOn = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Setting the flag keeps it to one shockwave per entry, even if the state loops.
        if (stateInfo.normalizedTime > 0.8f && !m_shockwaveOn)
        {
            m_shockwaveOn = true;
            GameObject original = Resources.Load("Powers/Shockwave") as GameObject;
            Instantiate(original, animator.transform.position, animator.transform.rotation);

        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_dave.endShockwave();
    }
    
}
