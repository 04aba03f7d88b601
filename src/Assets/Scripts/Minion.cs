/*
 * Melee enemy AI: each frame it runs toward Dave until within 3 units, then attacks whenever its
 * cooldown allows, cycling through attack animations. When inactive it only sets idle animation
 * parameters, and only while its Animator is still enabled, since defeat disables it.
 */
using UnityEngine;

public class Minion : Ennemy
{
    private int m_combo;
    private int m_index;

    [SerializeField]
    private int m_maxIndexAttack;

    [SerializeField]
    private float m_delayAtack=1;
    


    void followDave()
    {
        m_anim.SetBool("Running", true);
        transform.LookAt(m_dave.transform);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
        // The Lerp factor is m_speed * deltaTime: at 15 and 60 fps it covers a quarter of the
        // remaining distance each frame, and once the factor exceeds 1 the minion snaps onto Dave.
        transform.position = Vector3.Lerp(transform.position, m_dave.transform.position, m_speed * Time.deltaTime);
    }

    float distanceToDave()
    {
        return Vector3.Distance(transform.position,m_dave.transform.position);
    }

    protected override void attack()
    {
        base.attack();
        m_anim.SetBool("Running", false);
        m_anim.SetTrigger("Attack");

        // m_index cycles 1 up to m_maxIndexAttack, then back to 0.
        if(m_index < m_maxIndexAttack)
        {
            m_index++;
        }
        else
        {
            m_index = 0;
        }

        m_anim.SetInteger("index",m_index);
        m_anim.SetInteger("Combo",1);

        // The cooldown coroutine re-enables attacking after m_delayAtack seconds.
        m_canAttack = false;
        StartCoroutine(WaitAndAttackAgain());

    }

    private System.Collections.IEnumerator WaitAndAttackAgain()
    {
        yield return new WaitForSeconds(m_delayAtack);
        m_canAttack = true;
    }

    void Update()
    {

        if (!m_active)
        {
            if (m_anim.enabled)
            {
                m_anim.SetBool("Idle", true);
                m_anim.SetBool("Running", false);
            }
            return;
        }
        m_anim.SetBool("Idle", false);
        
        if (distanceToDave()>3)
        {
            followDave();
        }else if (m_canAttack)
        {
            attack();
        }
    }
}
