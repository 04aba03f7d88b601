/*
 * Controls the player character: it reads movement, attack and power input, moves through the
 * CharacterController, and feeds state to the Animator. It reports life changes and defeat through
 * UnityEvents. Update clears the per-frame animator flags and reads input; LateUpdate then applies
 * damage interruptions, movement and the animator parameters, in that order. Stats come from
 * initDave. Each power can be used once until endSideEffect, which RoomManager calls when a room
 * is cleared, undoes its side effect and re-arms it.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// Carries the remaining life as a percentage from 0 to 100.
/// </summary>
public class OnLifeUpdated : UnityEvent<float> { }
public class Dave : Entity
{
    [SerializeField]
    private float m_speed = 2.5f;

    /// <summary>
    /// Time of the last standing attack press; a gap of more than 0.5 s resets the combo in
    /// InputManager.
    /// </summary>
    private float m_lastInputAttackTime;
    
    private List<Ennemy> m_ennemies;

    [SerializeField]
    private GameObject m_magicRay;

    /// <summary>
    /// Per-frame animator flags, cleared by initAnimator at the start of each Update and pushed to
    /// the Animator by linkingAnimator in LateUpdate.
    /// </summary>
    private bool m_idle;
    private bool m_running;
    private bool m_attack;
    private bool m_damaged;
    private bool m_dead;

    /// <summary>
    /// m_index flips between 0 and 1 each time a new standing combo starts; m_combo runs 1, 2, 3,
    /// then returns to 0 on the next press.
    /// </summary>
    private int m_index;
    private int m_combo;

    private Power m_power;
    /// <summary>
    /// Set by usePower and cleared by endSideEffect; while it is set, Fire2 is ignored.
    /// </summary>
    private bool m_powerUsed;

    private bool m_dabbing;
    private bool m_slower;
    private bool m_raying;
    /// <summary>
    /// Cleared after each hit taken and restored 1.5 s later, giving a short window of
    /// invulnerability.
    /// </summary>
    private bool m_canBeDamaged;

    public OnLifeUpdated onLifeUpdated;
    public UnityEvent onPlayerLoose;
    public UnityEvent onRandomBoat;
    public UnityEvent onRandomBoatStop;

    private Coroutine lastRandomBoat;

    /// <summary>
    /// Set while a power's effect is running; takeDamages ignores all damage during that time.
    /// </summary>
    private bool m_usingPower;

    public bool PowerUsed { set {  m_powerUsed = value; } }

    /// <summary>
    /// The events are created in Awake, which runs before any Start, so they exist when
    /// GameManager.Start subscribes to onPlayerLoose.
    /// </summary>
    private void Awake()
    {
        
        onLifeUpdated = new OnLifeUpdated();
        onPlayerLoose = new UnityEvent();
        onRandomBoat = new UnityEvent();
    }
    protected override void Start()
    {
        base.Start();
        m_ennemies = new List<Ennemy>(FindObjectsOfType<Ennemy>());
        m_team = 0;
        m_canBeDamaged = true;

    }


    /// <summary>
    /// Rebuilds the enemy list from the scene on each call and returns the closest activated enemy,
    /// or null when none is active. minDistance starts at -1 but is never compared while target is
    /// still null, so the first active enemy always becomes the first candidate. Null entries are
    /// removed after the loop, because changing a list inside its foreach would throw.
    /// </summary>
    private Transform getNearestEnnemy()
    {
        m_ennemies = new List<Ennemy>(FindObjectsOfType<Ennemy>());
        if(m_ennemies == null || m_ennemies.Count==0)
        {
            return null;
        }

        float minDistance = -1;
        Transform target = null;

        List<Ennemy> ennemies_toDestroy = new List<Ennemy>();

        foreach(Ennemy enemy in m_ennemies)
        {
            if(enemy == null)
            {
                ennemies_toDestroy.Add(enemy);
                continue;
            }

            if (target == null || Vector3.Distance(transform.position, enemy.transform.position)<minDistance)
            {
                if (enemy.Activated) { 
                    minDistance = Vector3.Distance(transform.position, enemy.transform.position);
                    target = enemy.transform;
                    
                }
            }
        }

        foreach(Ennemy enemy in ennemies_toDestroy)
        {
            m_ennemies.Remove(enemy);
        }
        return target;
    }

    public void initDave(Caracteristics caracs)
    {
        // Both m_life and m_maxLife take LifeAmount, so the player starts at full life;
        // takeDamages divides by m_maxLife to get the percentage.
        m_life = m_maxLife = caracs.LifeAmount;
        m_resistance = caracs.Resistance;
        m_strenght = caracs.Attack;

        m_power = caracs.Power;
    }

    protected override void initAnimator()
    {
        m_idle = false;
        m_running = false;
        m_attack = false;
        m_damaged = false;
        m_dead = false;
    }

    /// <summary>
    /// Hits are dropped while a power is running or during the post-hit cooldown. After a hit, the
    /// life percentage is broadcast, and the Damaged trigger fires unless Dave is dabbing.
    /// </summary>
    public override void takeDamages(int damages)
    {
        if(m_usingPower || !m_canBeDamaged)
        {
            return;
        }

        base.takeDamages(damages);

        // Casting to float before dividing matters: 30 life of 50 gives 60, whereas integer
        // division 30 / 50 would give 0.
        float percent = ((float)m_life / m_maxLife) * 100;
        onLifeUpdated.Invoke(percent);

        if (!m_dabbing) { 
            m_damaged = true; 
        }

        m_canBeDamaged = false;
        StartCoroutine(waitAndVeingDamadeable());
    }

    protected override void defeated()
    {
        base.defeated();

        onPlayerLoose.Invoke();
    }

    /// <summary>
    /// Restores full life and broadcasts 100 percent; RoomManager calls this when a room activates.
    /// </summary>
    public void fullLife()
    {
        m_life = m_maxLife;
        onLifeUpdated.Invoke(100);
    }

    /// <summary>
    /// The bool and integer parameters are written every frame, while the triggers are set only on
    /// frames whose flag was raised.
    /// </summary>
    protected override void linkingAnimator()
    {
        m_anim.SetBool("Idle", m_idle);
        m_anim.SetBool("Running", m_running);
        m_anim.SetInteger("Combo", m_combo);
        m_anim.SetInteger("index", m_index);

        if (m_attack) m_anim.SetTrigger("Attack");
        if (m_damaged) m_anim.SetTrigger("Damaged");
        if (m_dead) m_anim.SetTrigger("Dead");
    }


    private System.Collections.IEnumerator waitAndVeingDamadeable()
    {
        yield return new WaitForSeconds(1.5f);
        m_canBeDamaged = true;
    }

    /// <summary>
    /// Shows the ray object for 1.5 s; the coroutine then ends the power and, if the current room
    /// still has enemies, starts the boat side effect.
    /// </summary>
    public void activeMagicRay()
    {
        m_magicRay.SetActive(true);
        StartCoroutine(waitAndEndMagicRay());
    }

    private System.Collections.IEnumerator waitAndEndMagicRay()
    {
        yield return new WaitForSeconds(1.5f);
        m_raying = false;
        m_magicRay.SetActive(false);
        m_usingPower = false;
        m_anim.SetBool("Idle",true);


        // GameManager.m_currentRoomManager must have been set by a room activation before this
        // runs.
        if (!GameManager.m_currentRoomManager.Clear)
        {
            RandomBoat();
        }

    }

    /// <summary>
    /// Invokes onRandomBoat now and then again every 10 s. Each coroutine starts the next one, and
    /// only the latest handle is kept; stopping that handle is what breaks the chain in
    /// endSideEffect.
    /// </summary>
    private void RandomBoat()
    {
        onRandomBoat.Invoke();
        lastRandomBoat= StartCoroutine(waitAndRandomBoat());
    }

    private System.Collections.IEnumerator waitAndRandomBoat()
    {
        yield return new WaitForSeconds(10);
        RandomBoat();
    }

    /// <summary>
    /// Heal applies at once: life returns to full, and the side effect halves both animation speed
    /// and movement speed. MagicRay and Shockwave only fire animator triggers and leave
    /// m_usingPower set until activeMagicRay's coroutine or endShockwave clears it.
    /// </summary>
    private void usePower()
    {
        m_usingPower = true;
        m_powerUsed = true;
        switch (m_power)
        {
            case Power.Heal:
                m_life = m_maxLife;
                onLifeUpdated.Invoke(100);
                m_slower = true;
                m_anim.speed = 0.5f;
                m_usingPower = false;
                break;
            case Power.MagicRay:
                m_anim.SetTrigger("Ray");
                // While m_raying is set, InputManager only lets the axes turn Dave in place.
                m_raying = true;

                break;
            case Power.Shockwave:
                m_anim.SetTrigger("Shockwave");


                break;
        }
    }

    /// <summary>
    /// Ends Shockwave's invulnerability and starts its side effect: for 10 s, InputManager returns
    /// at once and hits no longer fire the Damaged trigger.
    /// </summary>
    public void endShockwave()
    {
        m_usingPower = false;
        m_dabbing = true;
        StartCoroutine(WaitAndStopDabbing());

    }

    private System.Collections.IEnumerator WaitAndStopDabbing()
    {
        yield return new WaitForSeconds(10);
        m_anim.SetBool("Idle", true);
        m_dabbing = false;
        
    }

    /// <summary>
    /// Does nothing unless a power was used; clearing m_powerUsed lets Fire2 work again. Shockwave
    /// has no case because its dab already ends on its own after 10 s.
    /// </summary>
    public void endSideEffect()
    {
        if (!m_powerUsed)
        {
            return;
        }

        m_powerUsed = false;
        switch (m_power)
        {
            case Power.Heal:
                m_anim.speed = 1f;
                m_slower = false;
                break;
            case Power.MagicRay:
                if (lastRandomBoat != null)
                {
                    StopCoroutine(lastRandomBoat);
                }
                onRandomBoatStop.Invoke();
                break;

        }
    }

    private void InputManager()
    {
        if (!m_active || m_dabbing)
        {
            return;
        }

        m_idle = false;
        

        // While the ray is active, the axes only turn Dave; the move is zeroed so he stays in
        // place.
        if (m_raying)
        {
            m_moveDirection.x = Input.GetAxis("Horizontal");
            m_moveDirection.z = Input.GetAxis("Vertical");

            if (m_moveDirection.x != 0 || m_moveDirection.z != 0)
            {
                transform.forward = m_moveDirection;
            }
            m_moveDirection = Vector3.zero;

            return;
        }


        // A standing combo lapses if the next attack press comes more than 0.5 s after the
        // previous one.
        if (m_combo!=0 && Time.time - m_lastInputAttackTime > 0.5f) 
        { 
            m_combo = 0;
        }
        

        m_moveDirection.x = Input.GetAxis("Horizontal");
        m_moveDirection.z = Input.GetAxis("Vertical");

        // Fire2 triggers the power; the return skips attacking and running for this frame.
        if(Input.GetButtonDown("Fire2") && !m_powerUsed)
        {
            usePower();
            return;
        }


        if (m_moveDirection.x != 0 || m_moveDirection.z != 0)
        {
            transform.forward = m_moveDirection;
            m_running = true;

            // Attacking while moving neither advances the combo nor updates m_lastInputAttackTime;
            // it only turns Dave toward the nearest enemy.
            if (Input.GetButtonDown("Fire1")) {
                m_attack = true;
                
                Transform ennemy = getNearestEnnemy();
                if (ennemy != null) { 
                    transform.LookAt(ennemy);
                    // Keeping only the Y rotation after LookAt stops Dave from tilting toward an
                    // enemy standing at a different height.
                    transform.eulerAngles = new Vector3(0,transform.eulerAngles.y, transform.eulerAngles.z);
                }
            }
        }
        else if (Input.GetButtonDown("Fire1")) {
            m_attack = true;
            // Standing presses cycle the combo: four quick presses give 1, 2, 3, 0, and a fifth
            // press starts a new combo with m_index flipped.
            if (m_combo == 0)
            {
                m_combo = 1;
                m_index = m_index == 0 ? 1 : 0;

            }
            else if (m_combo < 3)
            {
                m_combo++;
            }
            else
            {
                m_combo = 0;
            }
            m_lastInputAttackTime = Time.time;

            Transform ennemy = getNearestEnnemy();

            if (ennemy != null) { 
                transform.LookAt(ennemy);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
            }
        }
        else
        {
            m_idle = true;
        }
        
    }

    void Update()
    {
        if (!m_active)
        {
            return;
        }
        
        // initAnimator must run before InputManager, so that flags raised this frame survive until
        // LateUpdate reads them.
        initAnimator();
        InputManager();
    }

    private void LateUpdate()
    {
        if (!m_active)
        {
            return;
        }

        // A hit taken this frame cancels the attack, the running flag and the move.
        if (m_damaged)
        {
            m_attack = false;
            m_running = false;
            m_moveDirection = Vector3.zero;
        }

        // Heal's side effect halves speed; for example, 2.5 becomes 1.25.
        float speedDave = m_slower ? m_speed / 2 : m_speed;

        m_controller.Move(m_moveDirection * speedDave * Time.deltaTime);

        // Il arrive t-il de toujours dégager vers le haut le nombre n'est pas toujours le meme ()
        if (transform.position.y != 0) {
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        }
        linkingAnimator();
    }
}
