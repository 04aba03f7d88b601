/*
 * Button handlers for the main menu: start the game scene, show or hide the instructions panel,
 * and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject m_instructions;
    
    public void startGame()
    {
        SceneManager.LoadScene("MainScene");
    }

    public void showInstructions()
    {
        m_instructions.SetActive(true);
    }
    
    public void hideInstructions()
    {
        m_instructions.SetActive(false);
    }

    public void quit()
    {
        // Application.Quit does nothing inside the editor.
        Application.Quit();
    }
}
