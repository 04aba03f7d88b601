/*
 * Button handler that sends the player back to the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalQUit : MonoBehaviour
{
    
    public void finalQUit()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
