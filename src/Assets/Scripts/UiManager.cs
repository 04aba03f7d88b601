/*
 * Drives the in-game HUD by subscribing to Dave's events: life changes start a one-second eased
 * scaling of the bar, replacing any scaling still running, and boat events show or hide boat
 * icons. Buttons show game over, quit, or reload the main scene, either resetting GameManager's
 * static progress or keeping it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiManager : MonoBehaviour
{
    [SerializeField] private Image m_lifebar;
    [SerializeField] private AnimationCurve m_lifeUpdateCurve;
    [SerializeField] private GameObject m_gameOverScreen;
    [SerializeField] private GameObject CaracteristicMenu;
    [SerializeField] private Image[] m_boats;

    private Coroutine m_updateLifeCoroutine;
    private float m_lifebarMaxSize;
    private Dave m_dave;
    private GameManager m_gameManager;
    private int currentBoat;
    // Start is called before the first frame update
    void Start()
    {
        // The starting x scale counts as full life, so the bar must be full when the scene starts.
        m_lifebarMaxSize = m_lifebar.rectTransform.localScale.x;
        m_dave = FindObjectOfType<Dave>();
        m_dave.onLifeUpdated.AddListener(UpdateLifeBar);
        m_dave.onRandomBoat.AddListener(RandomBoat);
        m_dave.onRandomBoatStop.AddListener(DisableBoats);
    }
    
    public void restartLevel()
    {
        // Clearing the static progress makes the reload start again from room zero.
        GameManager.m_currentRoom = 0;
        GameManager.m_caracteristics = null;
        SceneManager.LoadScene("MainScene", LoadSceneMode.Single);
    }

    /// <summary>
    /// Statics are kept, so the reload resumes at the current room.
    /// </summary>
    public void RestartLastRoom()
    {
        SceneManager.LoadScene("MainScene", LoadSceneMode.Single);
    }
    
    public void GameOver()
    {
        m_gameOverScreen.SetActive(true);
    }

    void UpdateLifeBar(float lifeRemaining)
    {
        // lifeRemaining is treated as a percentage: 50 with a full scale of 2 gives 1.
        float valueToUpdate = lifeRemaining * m_lifebarMaxSize / 100;
        if (m_updateLifeCoroutine != null)
        {
            StopCoroutine(m_updateLifeCoroutine);
        }
        m_updateLifeCoroutine = StartCoroutine(UpdatingLife(valueToUpdate));
    }

    IEnumerator UpdatingLife(float xValue)
    {
        float time = 0;
        float wantingTIme = 1f;
        // Starting from the current scale lets an interrupted animation continue without a jump.
        float initialX = m_lifebar.transform.localScale.x;
        while (time < wantingTIme)
        {
            float valueX = Mathf.Lerp(initialX, xValue,
                m_lifeUpdateCurve.Evaluate(time / wantingTIme));
            m_lifebar.transform.localScale = new Vector3(valueX, 1f, 1f);
            time += Time.deltaTime;
            yield return null;
        }

        m_updateLifeCoroutine = null;
    }

    public void ActiveCaracChoices()
    {
        CaracteristicMenu.SetActive(true);
        CaracteristicMenu.GetComponent<CaracteristicsChoices>().OnOpenCaracMenus();
    }

    public void quit()
    {
        Application.Quit();
    }

    public void RandomBoat()
    {
        // Shows the current icon, then moves the index on and wraps to zero after the last one, so
        // repeated calls reveal icons in order.
        m_boats[currentBoat].gameObject.SetActive(true);
        if (currentBoat != m_boats.Length - 1)
        {
            currentBoat++;
        }
        else
        {
            currentBoat = 0;
        }
        
    }

    public void DisableBoats()
    {
        for (int i= 0; i < m_boats.Length; i++)
        {
            m_boats[i].gameObject.SetActive(false);
        }
    }
}
