/*
 * Lists the three powers: shockwave, magic ray and heal.
 */
using UnityEngine;

public enum Power 
{
    Shockwave,
    MagicRay,
    Heal
}
