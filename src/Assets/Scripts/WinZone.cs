/*
 * Any collider that enters this trigger loads the win scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinZone : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        SceneManager.LoadScene("WinScene");
    }
}
