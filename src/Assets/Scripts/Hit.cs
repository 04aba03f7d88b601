/*
 * Tracks the opposing entities currently inside an attack's trigger collider and damages them all
 * when Active is called. Owner must be set before any trigger event, since both the team check and
 * the damage read it. Successive hits alternate between two sound clips.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hit : MonoBehaviour
{
    private Entity m_owner;
    private List<Entity> m_entities;
    AudioSource m_audio;
    [SerializeField]
    private AudioClip hit1, hit2;
    private int indexHit;
    public Entity Owner {  set { m_owner = value; }  }

    void Start()
    {
        m_entities = new List<Entity>();
        m_audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Each tracked entity takes the owner's full strength; destroyed entries are removed after the
    /// loop, because the list cannot change during foreach.
    /// </summary>
    public void Active()
    {
        if(m_entities.Count==0)
        {
            return;
        }

        List<Entity> entities_to_delete = new List<Entity>();
        foreach(Entity entity in m_entities)
        {
            if(entity == null)
            {
                entities_to_delete.Add(entity);
                continue;
            }
            if (m_audio != null)
            {
                m_audio.clip = indexHit == 0 ? hit1 : hit2;
                m_audio.Play();
                indexHit = indexHit == 0 ? 1 : 0;
            }
            entity.takeDamages(m_owner.Strength);
        }

        foreach(Entity entity in entities_to_delete)
        {
            m_entities.Remove(entity); 
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Entity>())
        {
            Entity entity = other.GetComponent<Entity>();
            // Skips the owner and its own team, so enemies never hit each other.
            if (entity != m_owner && entity.Team != m_owner.Team)
            {
                m_entities.Add(entity);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Entity>())
        {
            Entity entity = other.GetComponent<Entity>();
            if (m_entities.Contains(entity)) 
                m_entities.Remove(entity);
        }
    }
}
