/*
 * Owns the scene's music and the state that must outlast a scene reload: static fields hold the
 * last activated room, the chosen stats, and whether the fight has begun. On Start it plays the
 * choice music and moves Dave to the saved room's respawn point. It then either reapplies the
 * saved stats or opens the stat menu. startFight switches to looping fight music, and Dave's
 * defeat is forwarded to the UI as game over.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{

    private Dave m_dave;
    private UiManager m_ui;
    public static int m_currentRoom;
    public static Caracteristics m_caracteristics;
    public static bool m_gameStarted;
    public static RoomManager m_currentRoomManager;

    [SerializeField]

    private AudioClip m_musicChoice;
    [SerializeField]
    private AudioClip m_musicFight;

    private AudioSource m_source;

    public int CurrentRoom { get { return m_currentRoom; } set { m_currentRoom = value; }  }

    /// <summary>
    /// Searches every RoomManager in the scene for the saved room id; returns null if none matches,
    /// and Start then leaves Dave where he is.
    /// </summary>
    private RoomManager GetRoomById()
    {
        RoomManager[] rooms = FindObjectsOfType<RoomManager>();

        for(int i =0; i < rooms.Length; i++)
        {
            if (rooms[i].RoomId == m_currentRoom)
            {
                return rooms[i];
            }
        }

        return null;
    }

    public void startFight()
    {
        m_source.clip = m_musicFight;
        m_source.loop = true;
        m_source.Play();
    }
    // Start is called before the first frame update
    void Start()
    {
        m_dave = FindObjectOfType<Dave>();
        m_dave.onPlayerLoose.AddListener(gameOver);
        m_ui = FindObjectOfType<UiManager>();

        m_source = GetComponent<AudioSource>();

        m_source.clip = m_musicChoice;
        m_source.loop = true;
        m_source.Play();

        if (m_currentRoom!=0 ) {
            RoomManager respawnRoom = GetRoomById();
            m_dave.transform.position = respawnRoom == null ? m_dave.transform.position : respawnRoom.RespawnPoint.transform.position;
        }

        if (m_caracteristics!=null)
        {
            m_dave.initDave(m_caracteristics);
        }
        else
        {
            m_ui.ActiveCaracChoices();
        }
    }

    void gameOver()
    {
        m_ui.GameOver();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
