/*
 * Rocks the object about z by up to rotationScale degrees, on a sine of time scaled by
 * rotationSpeed.
 */
using UnityEngine;

public class Wobble : MonoBehaviour
{
    public float rotationScale;
    public float rotationSpeed;

    void Start()
    {

    }

    void Update()
    {
        Vector3 rotation = transform.rotation.eulerAngles;
        rotation.z = Mathf.Sin(Time.time * rotationSpeed) * rotationScale;
        transform.rotation = Quaternion.Euler(rotation);
    }
}
