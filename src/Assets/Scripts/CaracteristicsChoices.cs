/*
 * Drives the stat-selection menu: the player picks a power and one of three preset stat
 * configurations. The menu shows each stat as a bar of enabled images, plus a warning text for the
 * chosen power's side effect. OnOpenCaracMenus must run first, since it creates the Caracteristics
 * object that ChoosePower and chooseConfig write into. Once both choices are made, validCaracs
 * hands the stats to Dave and GameManager, reactivates Dave, hides the menu and starts the fight
 * music.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaracteristicsChoices : MonoBehaviour
{
    private Caracteristics m_currentCaracs;

    [SerializeField]
    private Image[] m_attackImages;
    
    [SerializeField]
    private Image[] m_resistanceImages;

    [SerializeField]
    private Image[] m_lifeImages;
    private bool m_configChosen;
    private bool m_powerChosen;

    [SerializeField]
    private Text m_sideEffectText;

    private Dave m_dave;

    /// <summary>
    /// Hides every bar image so a new choice starts from empty bars; chooseConfig relies on this
    /// before it re-enables a prefix of each array.
    /// </summary>
    private void disableAllImages()
    {
        for (int i = 0; i < m_attackImages.Length; i++)
        {
            m_attackImages[i].enabled = false;
        }
        for (int i = 0; i < m_resistanceImages.Length; i++)
        {
            m_resistanceImages[i].enabled = false;
        }
        for (int i = 0; i < m_lifeImages.Length; i++)
        {
            m_lifeImages[i].enabled = false;
        }
    }

    /// <summary>
    /// Resets the menu state; both flags go false, so validCaracs refuses to proceed until a power
    /// and a config are chosen again.
    /// </summary>
    public void OnOpenCaracMenus()
    {
        m_currentCaracs = new Caracteristics();

        disableAllImages();
        m_sideEffectText.text = string.Empty;
        m_powerChosen = m_configChosen = false;
    }

    /// <summary>
    /// index is cast straight to Power; a value matching none of the three cases still sets the
    /// power but leaves the side-effect text as it was.
    /// </summary>
    public void ChoosePower(int index)
    {
        m_powerChosen = true;
        m_currentCaracs.Power = (Power)index;

        switch(m_currentCaracs.Power)
        {
            case Power.Heal:
                m_sideEffectText.text = "You will become really slow after using your power";
                break;
            case Power.MagicRay:
                
                m_sideEffectText.text = "Random pictures of boat will pass in front of your screen";
                break;
            case Power.Shockwave :
                m_sideEffectText.text = "You will DAB for 10 seconds after using your power";
                break;
        }
    }
    /// <summary>
    /// Each preset trades one stat for another, and the bars show this by lighting all, half or a
    /// quarter of each image array; with 8 images per bar, config 0 lights 8 attack, 4 resistance
    /// and 2 life. An index other than 0, 1 or 2 still marks the config as chosen but leaves the
    /// stats as they were and every bar empty.
    /// </summary>
    public void chooseConfig(int index)
    {
        m_configChosen = true;
        disableAllImages();
        switch (index)
        {
            case 0:
                m_currentCaracs.Attack = 30;
                m_currentCaracs.Resistance = 4;
                m_currentCaracs.LifeAmount = 50;



                for (int i = 0; i < m_attackImages.Length; i++)
                {
                    m_attackImages[i].enabled = true;
                }
                // Integer division rounds down, so an odd count of 5 lights only 2 images, and
                // fewer than 4 images makes a quarter bar show nothing.
                for (int i = 0; i < m_resistanceImages.Length / 2; i++)
                {
                    m_resistanceImages[i].enabled = true;
                }
                for (int i = 0; i < m_lifeImages.Length/4; i++)
                {
                    m_lifeImages[i].enabled = true;
                }
                break;
            case 1:
                m_currentCaracs.Attack = 7;
                m_currentCaracs.Resistance = 9;
                m_currentCaracs.LifeAmount = 75;


                for (int i = 0; i < m_attackImages.Length/4; i++)
                {
                    m_attackImages[i].enabled = true;
                }
                for (int i = 0; i < m_resistanceImages.Length; i++)
                {
                    m_resistanceImages[i].enabled = true;
                }
                for (int i = 0; i < m_lifeImages.Length/2; i++)
                {
                    m_lifeImages[i].enabled = true;
                }
                break;
            case 2:
                m_currentCaracs.Attack = 15;
                m_currentCaracs.Resistance = 0;
                m_currentCaracs.LifeAmount = 100;

                for (int i = 0; i < m_attackImages.Length/2; i++)
                {
                    m_attackImages[i].enabled = true;
                }
                for (int i = 0; i < m_resistanceImages.Length/4; i++)
                {
                    m_resistanceImages[i].enabled = true;
                }
                for (int i = 0; i < m_lifeImages.Length; i++)
                {
                    m_lifeImages[i].enabled = true;
                }
                break;

        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // While Activated is false, Dave's Update and LateUpdate return at once, so he ignores
        // input behind the menu.
        m_dave = FindObjectOfType<Dave>();
        m_dave.Activated = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void validCaracs()
    {
        // Both a config and a power must have been picked since the last OnOpenCaracMenus;
        // otherwise the call does nothing.
        if (!m_configChosen || !m_powerChosen) { return; }

        m_dave.initDave(m_currentCaracs);
        // The stats go into a static field that keeps its value across a scene reload, so
        // GameManager.Start can reapply them instead of opening this menu again.
        GameManager.m_caracteristics = m_currentCaracs;
        m_dave.Activated = true;
        gameObject.SetActive(false);

        // Setting m_gameStarted changes RoomManager's trigger check, so from now on only Dave's
        // collider activates rooms.
        GameManager.m_gameStarted = true;
        FindObjectOfType<GameManager>().startFight();
    }


}
