/*
 * Runs one arena room. When entered, it closes the entry door, restores Dave's life, records
 * itself in GameManager, and spawns enemies from Resources in order basis, masked, then master,
 * cycling through its spawners. At most m_maxEnnemy enemies are alive at once, and each defeat
 * spawns a replacement while any count remains. The room is clear once the counts are spent and no
 * enemy is alive; clearing opens the exit door and ends Dave's power side effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomManager : MonoBehaviour
{    
    [SerializeField]
    private int m_roomId;
    /// <summary>
    /// Remaining enemies to spawn per type; SpawnEnnemy decrements these counts as the room plays.
    /// </summary>
    [SerializeField]
    private int m_basisEnnemies = 5;
    [SerializeField]
    private int m_maskedEnnemies;
    [SerializeField]
    private int m_masterEnnemies;
    [SerializeField]
    private int m_maxEnnemy;

    private int m_currentEnnemies;
    [SerializeField]
    private List<Ennemy> m_initialEnnemies;
    [SerializeField]
    private GameObject[] m_spawners;

    private Dave m_dave;

    [SerializeField]
    private Door m_enterDoor;

    [SerializeField]
    private Door m_outDoor;

    [SerializeField]
    private GameObject m_PlayerRespawn;

    bool m_clear;
    private bool m_roomActivated;
    private int m_indexSpawner;

    public int RoomId { get { return m_roomId; } }

    public bool Clear { get { return m_clear; } }

    public GameObject RespawnPoint { get { return m_PlayerRespawn; } }

    /// <summary>
    /// Round-robin over m_spawners: with 3 spawners the indices go 0, 1, 2, 0; an empty array
    /// throws on the first call.
    /// </summary>
    private GameObject getNextSpawnLocation()
    {
        GameObject next = m_spawners[m_indexSpawner];
        if(m_indexSpawner < m_spawners.Length-1)
        {
            m_indexSpawner++;
        }
        else
        {
            m_indexSpawner = 0;
        }
        return next;
    }
    private void SpawnEnnemy(EnnemyType level)
    {
        GameObject ennemy = null;

        string path = "Ennemies/";

        switch (level)
        {
            case EnnemyType.MinionBasis:
                path += "MinionBasis";
                m_basisEnnemies -= 1;
                break;
            case EnnemyType.MinionMasked:
                path += "MinionMasked";
                m_maskedEnnemies -= 1;
                break;
            case EnnemyType.MinionMaster:
                path += "MinionMaster";
                m_masterEnnemies -= 1;
                break;
            default:
                path += "MinionBasis";
                break;
        }

        // Resources.Load reads the prefab by name from a Resources/Ennemies folder.
        ennemy = Resources.Load(path) as GameObject;

        GameObject spawn = getNextSpawnLocation();

        ennemy = Instantiate(ennemy, spawn.transform.position, spawn.transform.rotation);

        var spawnedEnnemy = ennemy.GetComponent<Ennemy>();

        spawnedEnnemy.Activated = true;
        spawnedEnnemy.onEnnemyDefeated.AddListener(ennemyDefeated);
 
        m_currentEnnemies += 1;
        // Recursing through trySpawnEnnemy fills the room up to m_maxEnnemy in one call; for
        // example, a cap of 3 with 5 basis enemies left spawns 3 and leaves 2.
        if (m_currentEnnemies < m_maxEnnemy) { 
            trySpawnEnnemy();
        }
    }

    public void ennemyDefeated(Ennemy e)
    {

        e.onEnnemyDefeated.RemoveListener(ennemyDefeated);
        m_currentEnnemies -= 1;

        // A defeat spawns a replacement while any count remains, which can chain further while the
        // room is below the cap; otherwise the room clears when the last live enemy falls.
        if (m_basisEnnemies>0 || m_maskedEnnemies >0 || m_masterEnnemies > 0 ) { 
                trySpawnEnnemy();
        }
        else if (m_currentEnnemies == 0)
        {
            roomClean();
        }
    }
    private void trySpawnEnnemy()
    {
        if (m_basisEnnemies > 0)
        {
            SpawnEnnemy(EnnemyType.MinionBasis);
        }else if ( m_maskedEnnemies > 0)
        {
            SpawnEnnemy(EnnemyType.MinionMasked);
        }else if (m_masterEnnemies > 0)
        {
            SpawnEnnemy(EnnemyType.MinionMaster);
        }
        else if (m_currentEnnemies == 0)
        {
            roomClean();
        }
    }
    private void roomClean()
    {
        // Ouvre les portes...
        m_clear = true;
        m_outDoor.open();
        m_dave.endSideEffect();
    }

    /// <summary>
    /// m_roomActivated makes activation happen only once per room.
    /// </summary>
    private void activeRoom()
    {
        if(m_roomActivated)
        {
            return;
        }
        m_roomActivated = true;

        // Saving the id in GameManager's static field lets a reloaded scene respawn Dave at this
        // room.
        GameManager.m_currentRoom = m_roomId;
        GameManager.m_currentRoomManager = this;
        m_dave.fullLife();

        m_enterDoor.close();
        if (m_currentEnnemies < m_maxEnnemy)
        {
            trySpawnEnnemy();
        }
    }

    public void leaveRoom()
    {
    }
    private void Start()
    {
        m_dave = FindObjectOfType<Dave>();
        m_currentEnnemies = 0;
    }

    private System.Collections.IEnumerator waitAndInitialize()
    {
        yield return new WaitForEndOfFrame();

    }

    private void OnTriggerEnter(Collider other)
    {
        // Before the game starts, any collider activates the room; afterwards, only Dave's does.
        if(other.GetComponent<Dave>()==null && GameManager.m_gameStarted)
        {
            return;
        }

        activeRoom();
    }
}
