/*
 * Shared base for Dave and the enemies: it holds life, strength, resistance and team, applies
 * damage, and switches the body to a ragdoll on defeat. Start must run before takeDamages or
 * defeated, since it fetches the CharacterController and Animator, links the Hit back to this
 * owner, and makes the ragdoll bones kinematic.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    [SerializeField]
    protected int m_life = 1;

    [SerializeField]
    protected int m_strenght = 1;

    protected int m_team;

    protected bool m_active;
    [SerializeField]
    private Rigidbody[] m_ragdollBones;

    [SerializeField]
    protected Hit m_hit;

    protected CharacterController m_controller;

    protected Animator m_anim;
    [SerializeField]
    protected int m_maxLife;
    [SerializeField]
    protected int m_resistance;

    protected Vector3 m_moveDirection;

    public int Strength
    {
        get { return m_strenght; } 
    }
    public Hit Hit { get { return m_hit; } } 

    public int Team
    {
        get { return m_team; }
    }

    public bool Activated { get { return m_active; } set { m_active = value; } }

    protected virtual void Start()
    {
        m_controller = GetComponent<CharacterController>();
        m_anim = GetComponent<Animator>();

        m_active = true;
        m_hit.Owner = this;

        for (int i=0; i < m_ragdollBones.Length; i++)
        {
            m_ragdollBones[i].isKinematic = true;
        }
    }


    public virtual void takeDamages(int damages)
    {
        // Once life reaches 0, further hits are ignored, so defeated runs only once.
        if (m_life == 0)
        {
            return;
        }
        // Resistance is subtracted first: 30 damage against resistance 4 removes 26 life.
        m_life -= damages - m_resistance;

        if (m_life <= 0)
        {
            m_life = 0;
            defeated();
        }

    }

    protected virtual void attack()
    {

    }

    /// <summary>
    /// Disabling the controller and animator and making the bones non-kinematic hands the body to
    /// physics as a ragdoll; setting m_active to false stops subclasses' Update logic.
    /// </summary>
    protected virtual void defeated()
    {
        m_controller.enabled = false;
        m_anim.enabled = false;

        m_active = false;

        for (int i = 0; i < m_ragdollBones.Length; i++)
        {
            m_ragdollBones[i].isKinematic = false;
        }
    }

    protected virtual void initAnimator() { }
    protected virtual void linkingAnimator() { }
}
