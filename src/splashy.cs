using UnityEngine;

public class splashy : MonoBehaviour
{
    float start;

    // Use this for initialization
    void Start()
    {
        start = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // The object is hidden, not destroyed, one second after Start.
        if (Time.time - start > 1)
        {
            gameObject.SetActive(false);
        }
    }
}
