/*
 * Base class for enemies: it sets team 1 so Hit ignores teammates and finds Dave as its target. On
 * defeat it raises onEnnemyDefeated for its RoomManager and destroys the body 10 seconds later.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnEnnemyDefeated : UnityEvent<Ennemy> { }

public class Ennemy : Entity
{
    [SerializeField]
    protected float m_speed = 15;

    protected Dave m_dave;

    protected bool m_canAttack;

    private RoomManager m_room;

    /// <summary>
    /// Created in the field initializer, so RoomManager can subscribe right after Instantiate,
    /// before Start runs.
    /// </summary>
    public OnEnnemyDefeated onEnnemyDefeated=new OnEnnemyDefeated();

    [SerializeField]
    protected EnnemyType m_type;

    public EnnemyType TypeEnnemy { get { return m_type; } }
    protected override void Start()
    {
        base.Start();
        m_team = 1;
        m_dave = FindObjectOfType<Dave>();
        m_canAttack = true;
    }

    private System.Collections.IEnumerator WaitAndDisapear()
    {
        yield return new WaitForSeconds(10);
        Destroy(gameObject);

    }

    protected override void defeated()
    {
        base.defeated();
        StartCoroutine(WaitAndDisapear());
        onEnnemyDefeated.Invoke(this);
    }


}
