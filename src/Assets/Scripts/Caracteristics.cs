/*
 * Holds one set of player stats chosen in the menu (attack, resistance, life amount and power) as
 * plain read/write properties, which Dave.initDave copies into the character.
 */
using UnityEngine;

public class Caracteristics : MonoBehaviour
{
    private int m_attack;
    private int m_resistance;
    private int m_life_amount;
    private Power m_power;

    public int Attack { get {return m_attack; } set {  m_attack=value; } }
    public int Resistance { get { return m_resistance; } set { m_resistance =value; } }
    public int LifeAmount { get { return m_life_amount; } set { m_life_amount =value; } }
    public Power Power { get { return m_power; } set { m_power = value; } }
}
