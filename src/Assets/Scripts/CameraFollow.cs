using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private Dave m_dave;
    [SerializeField]
    private float m_altitude = 25;
    [SerializeField]
    private float m_distance = 10;

  // Start is called before the first frame update
  private void Start()
    {
        m_dave = FindObjectOfType<Dave>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Keeps the camera m_altitude above and m_distance behind Dave along world -Z. For
        // example, Dave at (0,0,0) gives a target of (0,25,-10).
        Vector3 target = m_dave.transform.position + Vector3.forward * -m_distance + Vector3.up* m_altitude;
        // Lerp clamps t to 1, so on very slow frames the camera snaps straight to the target.
        transform.position = Vector3.Lerp(transform.position, target , 15 * Time.deltaTime);
        transform.LookAt(m_dave.transform);
    }
}
