/*
 * Wraps the door's Animator with Open and Close triggers; a door flagged in the Inspector opens
 * itself on Start, while the others wait for RoomManager.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    Animator m_anim;

    [SerializeField]
    private bool openAtBegining;

    // Start is called before the first frame update
    void Start()
    {
        m_anim = GetComponent<Animator>();
        if (openAtBegining) { 
            open();
        }
    }

    public void open()
    {
        m_anim.SetTrigger("Open");
    }

    public void close()
    {
        m_anim.SetTrigger("Close");
    }
}
