/*
 * Makes this object trail Dave with hysteresis. Once it is farther than m_distance, it flies
 * toward a point 5 units above him, and it stops only after coming within m_distance again, so it
 * does not jitter at the boundary.
 */
using UnityEngine;

public class SpiritDuck : MonoBehaviour
{
    [SerializeField]
    private float m_speed = 15;

    [SerializeField]
    private float m_distance = 5;

    private Transform m_dave;

    private float m_currentSpeed;

    private bool m_mustFollow;

    private Vector3 m_target;

    // Start is called before the first frame update
    void Start()
    {
        m_dave = FindObjectOfType<Dave>().transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_mustFollow)
        {
            m_target = m_dave.position + Vector3.up * 5;
            // The Lerp factor is m_speed * deltaTime, so each frame it closes a share of the
            // remaining gap and slows as it nears the target.
            transform.position = Vector3.Lerp(transform.position, m_target, m_speed * Time.deltaTime);
            transform.LookAt(m_target);

            if (Vector3.Distance(transform.position, m_dave.position) < m_distance)
            {
                m_mustFollow = false;
            }
        }
        else
        {
            if (Vector3.Distance(transform.position, m_dave.position) > m_distance)
            {
                m_currentSpeed = 0;
                m_mustFollow = true;
            }
        }
    }
}
