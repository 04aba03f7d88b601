/*
 * Deals 15 damage to each enemy inside the ray's trigger on every physics step that it stays
 * there.
 */
using UnityEngine;

public class MagicRay : MonoBehaviour
{
    private void OnTriggerStay(Collider other)
    {
        Ennemy ennemy = other.GetComponent<Ennemy>();
        if (ennemy == null)
        {
            return;
        }
        ennemy.takeDamages(15);


    }
}
