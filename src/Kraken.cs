/*
 * Slides the kraken between startX and finalX at a constant speed. Each leg starts when Time.time
 * passes nextSpawn, and at the end of a leg the endpoints swap. Odd-numbered legs are attacks and
 * hold for attackTime. Even legs return, hold for spawnTime and clear retreating. Retreat during
 * an attack makes the return leg start as soon as the current leg ends. A cosine sway is added to
 * x.
 */
using UnityEngine;

public class Kraken : MonoBehaviour
{
    public float positionScaleX;
    public float spawnTime;

    public float transitionTime;
    public float startX;
    public float finalX;
    public float attackTime;
    public bool retreating = false;

    private float nextSpawn;
    private int attacks;
    private float timeAttacking;
    private float endX;
    private bool transitioning;
    private bool transitioned = false;
    private float transitionInterval;
    private float initialX;

    void Start()
    {
        initialX = transform.position.x;
        startX = initialX;
        endX = finalX;

        nextSpawn = Time.time + spawnTime;
    }

    void Update()
    {
        if (Time.time > nextSpawn && !transitioning)
        {
            float totalXChange = finalX - initialX;
            transitioning = true;
            // Units per second: with initialX 10, finalX 4 and transitionTime 2, this is -3.
            transitionInterval = totalXChange / transitionTime;
            Debug.Log("Transitioning");
            attacks++;
        }

        if (transitioning)
        {
            float totalTransition = finalX - initialX;
            float currentTransition = Time.deltaTime * transitionInterval;
            // The leg ends when this frame's step would pass the remaining distance. The kraken
            // then snaps to finalX and the endpoints swap.
            if (Mathf.Abs(currentTransition) > Mathf.Abs(totalTransition))
            {
                initialX = finalX;
                finalX = startX;
                startX = initialX;
                transitioning = false;
                transitioned = true;

                if (attacks % 2 == 1)
                {
                    if (!retreating) {
                        // During a retreat, nextSpawn stays in the past, so the return leg starts
                        // next frame.
                        nextSpawn = Time.time + attackTime;
                    }
                }
                else
                {
                    nextSpawn = Time.time + spawnTime;
                    retreating = false;

                }
            }
            else
            {
                initialX += currentTransition;
            }
        }

        transform.position = new Vector3(initialX + Mathf.Cos(Time.time) / positionScaleX, transform.position.y, transform.position.z);
    }

    public void Retreat()
    {
        if (attacks % 2 == 1)
        {
            nextSpawn = Time.time;
            retreating = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Destroys any object that enters its trigger.
        Destroy(other.gameObject);
    }
}
