/*
 * Short-lived damage volume: it hits each enemy entering its trigger for 50 damage and destroys
 * itself after the next physics step, so only overlaps detected in that window count.
 */
using UnityEngine;

public class Shockwave : MonoBehaviour
{

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(WaitAndDestroy());
    }

    private System.Collections.IEnumerator WaitAndDestroy()
    {
        yield return new WaitForFixedUpdate();
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        Ennemy ennemy = other.GetComponent<Ennemy>();
        if (ennemy == null)
        {
            return;
        }
        ennemy.takeDamages(50);
    }
}
