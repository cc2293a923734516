/*
 * Shows a random sprite from clouds, then moves right by speed units every frame.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Cloud : MonoBehaviour
{
    public float speed;
    public Sprite[] clouds;

    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = clouds[Random.Range(0, clouds.Length)];
    }

    void Update()
    {
        transform.Translate(new Vector3(speed, 0, 0));
    }
}
