/*
 * Moves the player's boat among the objects tagged Wave, which are sorted by depth, and sideways
 * in steps of one unit. Between moves it rides the current wave's surface. Update takes arrow keys
 * only while no move is running and lives remain. It then runs one of three paths: WaveTransition
 * for a depth switch, MoveTransition for a sideways hop, or UpdatePosition to follow the wave.
 * Trigger hits from the kraken or from entities at the boat's depth change lives, hearts and
 * score. The dead and win flags are set after short delays, and GameManager polls them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class Boat : MonoBehaviour
{
    /// <summary>
    /// After each decrement, lives indexes the heart to drop, so hearts must hold at least this
    /// many entries.
    /// </summary>
    public int lives = 3;
    public GameObject splash;
    private GameObject[] hearts;
    public int score = 0;
    /// <summary>
    /// The win check uses ==, so the win starts only when score lands exactly on this value.
    /// </summary>
    public int winCondition = 4;
    private GameObject[] chests;
    public bool win;

    /// <summary>
    /// This divides the sine bob in UpdatePosition, so a value of 4 gives a bob of ±0.25 units.
    /// </summary>
    public float positionModifier;
    public float rotationScale;

    public Transform waveTransform;
    public Transform nextWaveTransform;
    public float waveTopOffset;

    /// <summary>
    /// Sorted by z in Start, and currentWave indexes it. GameManager also reads it to choose spawn
    /// depths.
    /// </summary>
    public GameObject[] waves;

    // Transition properties
    public bool dead = false;
    public int currentWave = 0;
    public float transitionTime = 1.0f;
    private bool waveTransitioning = false;
    /// <summary>
    /// These three hold the state of a depth switch: the start height, the target height
    /// (recomputed each frame) and the progress from 0 to 1.
    /// </summary>
    private float currentWaveY;
    private float nextWaveY;
    private float curveProgress;

    private bool positionTransitioning = false;
    private float positionStepPerSecond;
    private float positionProgress;
    private float positionChange;
    private float initialX;
    private float initialY;
    public AnimationCurve waveTransitionCurve;
    public float positionTransitionTime;
    public AnimationCurve positionTransitionCurve;

    public AudioSource deathSound;
    public AudioSource music;

    private Animator animator;

    void Start()
    {
        waves = GameObject.FindGameObjectsWithTag("Wave");

        // Sort wave array by z position (ascending)
        Array.Sort(waves, delegate (GameObject x, GameObject y)
        {
            return x.transform.position.z.CompareTo(y.transform.position.z);
        });

        // At least one object tagged Wave must exist, or this index is out of range.
        waveTransform = waves[currentWave].transform;

        hearts = GameObject.FindGameObjectsWithTag("Heart");

        // Sort heart array by x position (ascending)
        Array.Sort(hearts, delegate (GameObject x, GameObject y)
        {
            return x.transform.position.x.CompareTo(y.transform.position.x);
        });

        animator = GetComponent<Animator>();

        chests = GameObject.FindGameObjectsWithTag("Score");
    }

    void Update()
    {
        // Once lives reach 0, all input is locked and the Jumping animation stays on.
        bool transitioning = waveTransitioning || positionTransitioning || lives == 0;

        if (transitioning) {
            animator.SetBool("Jumping", true);
        }

        else {
            animator.SetBool("Jumping", false);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow) && !transitioning)
        {
            // The start point is captured so MoveTransition measures from a fixed origin rather
            // than from the moving position.
            positionChange = 1.0f;
            positionStepPerSecond = 1.0f / positionTransitionTime;
            initialX = transform.position.x;
            initialY = transform.position.y;
            positionTransitioning = true;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow) && !transitioning)
        {
            positionChange = -1.0f;
            positionStepPerSecond = 1.0f / positionTransitionTime;
            initialX = transform.position.x;
            initialY = transform.position.y;
            positionTransitioning = true;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow) && !transitioning)
        {
            // Clamp holds the index in range. With 3 waves and currentWave 2, the result stays 2,
            // the next transform equals the current one, and no switch starts.
            currentWave = Mathf.Clamp(currentWave + 1, 0, waves.Length - 1);
            nextWaveTransform = waves[currentWave].transform;

            if (nextWaveTransform != waveTransform)
            {
                waveTransitioning = true;
                curveProgress = 0.0f;
                currentWaveY = transform.position.y;
            }
        }

        if (Input.GetKeyDown(KeyCode.DownArrow) && !transitioning)
        {
            currentWave = Mathf.Clamp(currentWave - 1, 0, waves.Length - 1);
            nextWaveTransform = waves[currentWave].transform;

            if (nextWaveTransform != waveTransform)
            {
                // Moving down sets z to the new wave's depth at once. Moving up leaves z alone
                // until UpdatePosition runs after the switch.
                waveTransitioning = true;
                curveProgress = 0.0f;
                currentWaveY = transform.position.y;
                // Prevents depth collider issue
                transform.position = new Vector3(transform.position.x, transform.position.y, nextWaveTransform.position.z + 0.01f);
            }

        }

        if (waveTransitioning)
        {
            // The target is recomputed each frame because waves move. The x offset from the wave's
            // pivot times the sine of its tilt gives the surface rise. For example, 2 units with a
            // 10° tilt gives about 0.35.
            Vector3 position = transform.position - waveTransform.position;
            float angle = waveTransform.rotation.eulerAngles.z * (Mathf.PI / 180);
            float heightHelp = position.x * Mathf.Sin(angle);
            nextWaveY = nextWaveTransform.position.y + waveTopOffset + heightHelp;

            WaveTransition();
        }
        else if (positionTransitioning)
        {
            MoveTransition();
        }
        else
        {
            // This path also runs after death, but then UpdatePosition only rocks the boat and
            // leaves y to gravity.
            UpdatePosition();
        }
    }

    void OnTriggerEnter2D(Collider2D obstacle)
    {
        Debug.Log("collision");
        // A kraken costs a life only when it is not already retreating. It is then sent back so
        // one attack cannot hit twice.
        if (obstacle.tag == "Kraken")
        {
            Kraken kraken = obstacle.GetComponentInParent<Kraken>();

            if (!kraken.retreating && lives > 0)
            {
                TakeDamage();
                SpawnSplash();
                kraken.Retreat();
            }
        }

        // Entities spawn at wave z + 0.01, and the boat sits at its wave's z + 0.01, so only
        // things on the boat's own wave match this test.
        if (obstacle.transform.position.z == transform.position.z && lives > 0) //only react to objects at the same depth
        {
            Entity entity = obstacle.gameObject.GetComponent<Entity>();


                if (entity != null)
                {
                    if (entity.tag == "Chest")
                    {
                        Destroy(entity.gameObject);
                        // The score must rise before updateScore, because Number reads boat.score
                        // to choose its sprite.
                        score++;
                        updateScore();
                        SpawnSplash();

                    if (score == winCondition)
                    {
                        StartCoroutine(gameComplete());
                    }
                }
                    else
                    {
                        // Every entity that is not a chest costs a life and is removed.
                        TakeDamage();
                        SpawnSplash();

                        Destroy(entity.gameObject);
                        animator.SetBool("Damaged", true);
                        animator.SetBool("Damaged", false);
                    }
                }
        }


    }

    /// <summary>
    /// Decrements first, so lives then indexes the heart to drop. That heart is freed from its
    /// spring and rope, falls under gravity and is destroyed after 2 s. Both callers check that
    /// lives &gt; 0 first.
    /// </summary>
    void TakeDamage()
    {
        lives--;
        GameObject heart = hearts[lives];

        heart.GetComponent<Rigidbody2D>().gravityScale = 1.0f;
        heart.GetComponent<SpringJoint2D>().enabled = false;
        heart.GetComponent<LineRenderer>().enabled = false;

        Destroy(heart, 2f);

        if (lives == 0)
        {
            StartCoroutine(makeDead());
        }
        else
        {
            // Going from 3 to 2 lives, hearts[2] falls and hearts[1] gets a downward nudge.
            hearts[lives - 1].GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1.5f), ForceMode2D.Impulse);
        }
    }

    void SpawnSplash()
    {
        // The splash goes 0.001 in front of the boat on z so it draws over it.
        splash.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.001f);
        Instantiate(splash);
        splash.GetComponent<Animator>().Play("Splash_01");
    }

    void updateScore()
    { 
        FindObjectOfType<Number>().incrementSprite();
    }

    IEnumerator gameComplete()
    {
        // GameManager loads the completion scene once win is set, 2 s after the last chest.
        yield return new WaitForSeconds(2f);
        win = true;
    }

    IEnumerator makeDead()
    {
        music.Stop();
        deathSound.Play();

        splash.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.001f) ;
        GameObject sinkSplash = Instantiate(splash);
        Destroy(sinkSplash, 3f);
        splash.GetComponent<Animator>().Play("Splash_01");

        // The boat sinks slowly under low gravity, because UpdatePosition no longer sets y once
        // lives is 0.
        GetComponent<Rigidbody2D>().gravityScale = 0.03f;
        transform.Translate(new Vector3(0, 0, -0.001f));

        yield return new WaitForSeconds(5f);
        // GameManager switches to the GameOver scene once this is set, 5 s after death.
        dead = true;
    }

    void WaveTransition()
    {
        // curveProgress grows by deltaTime / transitionTime each frame and ends at 1, so the switch
        // takes transitionTime seconds.
        float progress = (1.0f / transitionTime) * Time.deltaTime;
        curveProgress += progress;
        float curveValue = waveTransitionCurve.Evaluate(curveProgress);
        // End transition if progress is complete
        if (curveProgress >= 1)
        {
            // The next wave is adopted, and UpdatePosition snaps the boat onto it in the same
            // frame.
            waveTransform = nextWaveTransform;
            waveTransitioning = false;
            UpdatePosition();
            return;
        }
        float difference = nextWaveY - currentWaveY;
        // With currentWaveY 1, nextWaveY 3 and curve value 0.5, the boat sits at y = 2.
        transform.position = new Vector3(transform.position.x, currentWaveY + (difference * curveValue), transform.position.z);
    }

    void MoveTransition()
    {
        // With positionTransitionTime 0.5, progress grows 2 per second, so a hop takes half a
        // second.
        positionProgress += positionStepPerSecond * Time.deltaTime;
        float curveValue = positionTransitionCurve.Evaluate(positionProgress);
        if (positionProgress >= 1)
        {
            // At the end the boat snaps to the exact target and progress is reset, so the next hop
            // starts from 0.
            transform.position = new Vector3(initialX + positionChange, initialY, transform.position.z);
            positionTransitioning = false;
            positionProgress = 0;
        }
 
        else
        {
            // x moves linearly, and the curve value is added height above initialY. This makes the
            // arc of the hop.
            transform.position = new Vector3(initialX + positionProgress * positionChange, initialY + curveValue, transform.position.z);
        }
    }

    void UpdatePosition()
    {
        Vector3 rotation = transform.rotation.eulerAngles;
        // The boat rocks ±rotationScale degrees with a period of about 2.1 s (2π/3).
        rotation.z = Mathf.Sin(Time.time * 3f) * rotationScale;
        transform.rotation = Quaternion.Euler(rotation);

        if (lives > 0)
        {
            Vector3 position = transform.position - waveTransform.position;
            float angle = waveTransform.rotation.eulerAngles.z * (Mathf.PI / 180);
            float heightHelp = position.x * Mathf.Sin(angle);

            float positionOffset = Mathf.Sin(Time.time) / positionModifier;
            // z is set to the wave's depth + 0.01, the same depth that entities on this wave use
            // in the collision test.
            transform.position = new Vector3(transform.position.x, waveTransform.position.y + waveTopOffset + heightHelp + positionOffset, waveTransform.position.z + 0.01f);
        }
    }
}
