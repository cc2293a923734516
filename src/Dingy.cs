/*
 * Draws a rope as a two-point line. It runs from just above this object to the SpringJoint2D's
 * connected anchor and is redrawn every frame to follow the swing.
 */
using UnityEngine;

public class Dingy : MonoBehaviour
{
    LineRenderer lineRenderer;
    SpringJoint2D spring;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        spring = GetComponent<SpringJoint2D>();
    }

    void Update()
    {
        lineRenderer.SetPosition(0, transform.position + new Vector3(0, 0.5f, 0.1f));
        lineRenderer.SetPosition(1, new Vector3(spring.connectedAnchor.x, spring.connectedAnchor.y, transform.position.z + 0.1f));
    }
}
