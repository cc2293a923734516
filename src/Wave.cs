/*
 * Moves each wave in a small circle around its start point and rocks it about z. A random offset
 * from 0 to 10 keeps the waves out of step. Boat and Entity read its position and tilt to place
 * themselves on its surface.
 */
using UnityEngine;

public class Wave : MonoBehaviour
{
    private float offset;
    public float positionScaleX;
    public float positionScaleY;
    public float rotationScale;

    private float initialY;
    private float initialX;

    void Start()
    {
        offset = Random.Range(0f, 10f);
        initialY = transform.position.y;
        initialX = transform.position.x;
        Debug.Log(initialY);
    }

    void Update()
    {
        transform.position = new Vector3(initialX + Mathf.Cos(Time.time + offset) / positionScaleX, initialY + Mathf.Sin(Time.time + offset) / positionScaleY, transform.position.z);
        Vector3 rotation = transform.rotation.eulerAngles;
        rotation.z = Mathf.Sin(Time.time + offset * 3f) * rotationScale;
        transform.rotation = Quaternion.Euler(rotation);
    }
}
