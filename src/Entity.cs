/*
 * Moves a spawned obstacle or chest along x at speed units per second and spins it. When a wave
 * transform is set, it rides that wave's surface, using the same tilt-based height formula as Boat
 * plus waveOffset. Its depth is the wave's z + 0.01, which makes Boat's same-depth check match.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    public int damage;
    public float speed;
    public float rotationSpeed;
    public float bobSpeed = 1.0f;
    public float bobIntensity;

    // Wave connecting properties
    public Transform waveTransform;
    public bool connectToWave;
    public float waveOffset;

    void Start()
    {

    }

    void Update()
    {
        transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, transform.position.y, transform.position.z);
        transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);

        if (waveTransform != null)
        {
            Vector3 position = transform.position - waveTransform.position;
            float angle = waveTransform.rotation.eulerAngles.z * (Mathf.PI / 180);
            float heightHelp = position.x * Mathf.Sin(angle);

            // y follows the wave each frame, while x keeps its own motion.
            transform.position = new Vector3(transform.position.x, waveTransform.position.y + heightHelp + waveOffset, waveTransform.position.z + 0.01f);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collided");
        Destroy(gameObject);
    }

}
